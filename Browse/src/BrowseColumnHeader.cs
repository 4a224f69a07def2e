using System;
using System.ComponentModel;
using Listes;

namespace Browse
{
    /// <summary>
    /// Colonne de Browse : une colonne de liste liée à un ou plusieurs champs SQL.
    /// </summary>
    public class BrowseColumnHeader : Listes.Headers.BaseHeader
    {
        private string _ChampSQL = "";

        public BrowseColumnHeader()
            : base()
        {
        }

        [Description("Retourne ou définit le ou les champs SQL (séparés par des virgules) affichés dans la colonne"), Category("Browse"), Browsable(true), DefaultValue("")]
        public string ChampSQL
        {
            get { return _ChampSQL; }
            set { _ChampSQL = value ?? ""; }
        }

        /// <summary>
        /// Posée par le code des concepteurs des fiches, gardée telle quelle.
        /// </summary>
        [Description("Retourne ou définit si la colonne suit la grille de tailles"), Category("Browse"), Browsable(true), DefaultValue(false)]
        public bool AutoGt { get; set; }
    }

    /// <summary>
    /// Liste des colonnes d'un Browse.
    /// </summary>
    public class BrowseColumnHeaderCollection : ListColumnHeader
    {
        public BrowseColumnHeaderCollection(BListView listParent)
            : base(listParent)
        {
        }
    }

    /// <summary>
    /// Appelée pour chaque ligne lue, après son ajout à la collection (dernier élément de Items) :
    /// Reader est placé sur la ligne, Ligne est son rang dans la lecture.
    /// </summary>
    public delegate void PTransformeGT(System.Data.IDataReader Reader, int Ligne, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection Items, BListViewItem Item);
}
