using VReport;
using VReport.Configuration;
using DalvaFen;
using VReport.ReportDatas;
using VReport.Constantes;

namespace EditionsSpec.FeuilleJournee
{
    /// <summary>
    /// Raccourcie pour ajouter certains champs protégés au report
    /// </summary>
    class FeuilleJourneeColumnsDescriber
    {
        #region Constructeur
        public FeuilleJourneeColumnsDescriber()
        {
        }
        #endregion
        /// <summary>
        /// Colonnes
        /// </summary>
        public ColumnParameter Vendeur = null;
        public ColumnParameter Marque = null;
        public ColumnParameter Critere = null;
        public ColumnParameter Taille = null;
        public ColumnParameter RFS = null;
        public ColumnParameter Qte = null;
        public ColumnParameter PrixTheorique = null;
        public ColumnParameter PrixVente = null;
        public ColumnParameter RemiseCaisse = null;
        public ColumnParameter Ecart = null;
        public ColumnParameter NatureVente = null;
        public ColumnParameter MontantReglement = null;

        /// <summary>
        /// Compteur d'index interne qui sert a identifier l'ordre des channels
        /// </summary>
        int _DataIndex = 0;

        /// <summary>
        /// Ajout a un rapport d'un element en gérant les index de donnés pour les actions requises en bas niveau VR
        /// </summary>
        /// <param name="Report"></param>
        /// <param name="Column"></param>
        protected void AddColumn(VReport.VReport Report, ColumnParameter Column)
        {
            if (Column != null)
            {
                // A column's details element gets the index just before the column itself, so each
                // one takes up two data slots.
                if (Column.DetailsElement != null)
                    Column.DetailsElement.DataIndex = _DataIndex++;
                Column.DataIndex = _DataIndex++;
                Report.ColumnsDesc.Add(Column);
            }
        }
        public virtual void AddToReport(VReport.VReport Report)
        {
             // The counter is reset so that running AddToReport again gives the same indexes,
             // starting at 0.
             _DataIndex = 0;
            // This order sets the DataIndex values and has to follow the SELECT column order of
            // the main query.
            AddColumn(Report, Vendeur);
            AddColumn(Report, Marque);
            AddColumn(Report, RFS);
            AddColumn(Report, Critere);
            AddColumn(Report, Taille);
            AddColumn(Report, Qte);
            AddColumn(Report, PrixTheorique);
            AddColumn(Report, PrixVente);
            AddColumn(Report, Ecart);
            AddColumn(Report, NatureVente);
            AddColumn(Report, RemiseCaisse);
            AddColumn(Report, MontantReglement);
        }
    }
}
