/*
 * Adds the base photo-report columns to a report, then five more columns after them.
 */
using VReport;
using VReport.Configuration;

namespace EditionsSpec.EditionsPhotos
{
    class FicheAnalytiqueColumnsDescriber : EditionsPhotosColumnsDescriber
    {
        public ColumnParameter Stocks;
        public ColumnParameter Commandes;
        public ColumnParameter Livraisons;
        public ColumnParameter Ventes;
        public ColumnParameter GrTaille;


        #region Methodes

        public override void AddToReport(VReport.VReport Report)
        {
            // The base class adds its columns first, so these five always come after them.
            // Reordering the calls below changes the printed column order.
            base.AddToReport(Report);
            AddColumn(Report, GrTaille);
            AddColumn(Report, Stocks);
            AddColumn(Report, Commandes);
            AddColumn(Report, Livraisons);
            AddColumn(Report, Ventes);
        }

        #endregion
    }
}
