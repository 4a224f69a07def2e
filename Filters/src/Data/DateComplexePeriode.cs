using System.Globalization;
using Filters.Extractor;
using LoadResources;

namespace Filters.Data
{
    /// <summary>
    /// Une période fixée ou relative (mois en cours, ...), enregistrée en XML dans les options de rapports.
    /// </summary>
    public class DateComplexePeriode : FilterDateData
    {
        public string CalculRepresentationHumaine()
        {
            if (Mode == DateMode.none)
                return LoadPack.Translate("Toutes les dates");
            return LoadPack.StringFormat("du {0} au {1}", CalculDateDebut().ToString("d", CultureInfo.CurrentCulture), CalculDateFin().ToString("d", CultureInfo.CurrentCulture));
        }
    }
}
