using System;
using System.Globalization;
using DalvaFen;
using LoadResources;

namespace Filters.Data
{
    /// <summary>
    /// Un jour : fixé (DateFixe) ou relatif au jour du calcul (Relative, DecalageJours : 0 aujourd'hui,
    /// -1 hier).
    /// </summary>
    public class DateComplexe
    {
        public bool Relative;
        public int DecalageJours;
        public DateTime DateFixe = DateTime.Today;

        public DateTime CalculDate()
        {
            return Relative ? DateTime.Today.AddDays(DecalageJours) : DateFixe.Date;
        }

        /// <summary>
        /// Les lignes du jour : "champ &gt;= jour AND champ &lt; lendemain".
        /// </summary>
        public string CalculFiltreSQL(string SQLField)
        {
            DateTime date = CalculDate();
            return SQLField + " >= '" + StringSQL.FormatSQLDate(date) + "' AND " + SQLField + " < '" + StringSQL.FormatSQLDate(date.AddDays(1)) + "'";
        }

        public string CalculRepresentationHumaine()
        {
            if (Relative && DecalageJours == 0)
                return LoadPack.Translate("Aujourd'hui");
            if (Relative && DecalageJours == -1)
                return LoadPack.Translate("Hier");
            return CalculDate().ToString("d", CultureInfo.CurrentCulture);
        }
    }
}
