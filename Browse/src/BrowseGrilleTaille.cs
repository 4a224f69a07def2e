/*
 * Rebuilds a set of size columns on the list before each list generation, from a query that
 * returns a position, a label and an optional tag per size. CreeColonnesGT first removes the
 * columns it added last time, then reads the rows into a SortedDictionary keyed by position. It
 * then appends one column per position after the existing fixed columns, and fills gaps between
 * positions with untitled columns. Every new column goes through AvantAddColonneTaille before it
 * joins Columns, and it is recorded in _ColonnesGT so the next rebuild removes exactly those
 * columns.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using LienSGBDM;
using Listes;
using RepGestionSQL;

namespace Browse
{
    /// <summary>
    /// Grille de tailles (CreeGT) : avant chaque lecture, les colonnes de tailles sont refaites
    /// d'après SELECT SqlPosGT, SqlChampGT FROM SqlTableGT WHERE SqlWhereGT ORDER BY SqlOrderGT.
    /// La taille de position p va en colonne (colonnes fixes + p - 1), son titre est le premier
    /// champ de SqlChampGT et son Tag le second ; AvantAddColonneTaille est levé pour chacune.
    /// </summary>
    public partial class Browse
    {
        /// <summary>
        /// Holds only the columns this code added, so repeated GeneListe calls replace the size
        /// columns instead of stacking new copies.
        /// </summary>
        readonly List<BrowseColumnHeader> _ColonnesGT = new List<BrowseColumnHeader>();

        public bool CreeGT { get; set; }
        public ColumnCasing FormatChamp { get; set; }
        public string SqlTableGT { get; set; } = "";
        public string SqlWhereGT { get; set; } = "";
        public string SqlChampGT { get; set; } = "";
        public string SqlChampDonneeGT { get; set; } = "";
        public string SqlDispoGT { get; set; } = "";
        public string SqlADispoGT { get; set; } = "";
        public string SqlNoGT { get; set; } = "";
        public string SqlOrderGT { get; set; } = "";
        public string SqlPosGT { get; set; } = "";

        public event PEventAddColonneTaille AvantAddColonneTaille;

        public override void GeneListe()
        {
            // The rebuild runs before base.GeneListe so the size columns already exist when the
            // list is filled; it is skipped in design mode and while the control has no form.
            if (CreeGT && !Parametre.Params.DesignMode && FindForm() != null)
                CreeColonnesGT();
            base.GeneListe();
        }

        void CreeColonnesGT()
        {
            foreach (BrowseColumnHeader Colonne in _ColonnesGT)
                Columns.Remove(Colonne);
            _ColonnesGT.Clear();
            // With a blank table or field list no size column is made, but the previous ones have
            // still been removed.
            if (SqlTableGT.Trim().Length == 0 || SqlChampGT.Trim().Length == 0)
                return;
            // Reader column 0 is the position, column 1 the title and column 2, when SqlChampGT
            // selects two fields, the Tag.
            string Sql = "SELECT " + (SqlPosGT.Trim().Length > 0 ? SqlPosGT : "0") + ", " + SqlChampGT + " FROM " + SqlTableGT
                + (SqlWhereGT.Trim().Length > 0 ? " WHERE " + SqlWhereGT : "")
                + (SqlOrderGT.Trim().Length > 0 ? " ORDER BY " + SqlOrderGT : "");
            SortedDictionary<int, object[]> Tailles = new SortedDictionary<int, object[]>();
            new SQLDirectReader(SGBDM.ListeConnexions, Sql).OnData((rd, d) =>
            {
                int Rang = 0;
                while (d.DataReader.Read())
                {
                    // A null position takes a running rank counted over null rows only, so
                    // positions NULL, 5, NULL become 1, 5, 2.
                    int Pos = d.DataReader.IsDBNull(0) ? ++Rang : Convert.ToInt32(d.DataReader.GetValue(0));
                    // When two rows share a position, the first row read wins.
                    if (!Tailles.ContainsKey(Pos))
                        Tailles.Add(Pos, new object[] { d.DataReader.GetValue(1), d.DataReader.FieldCount > 2 ? d.DataReader.GetValue(2) : null });
                }
            }).Execute(null);
            int Fixes = Columns.Count;
            int Dernier = 0;
            foreach (KeyValuePair<int, object[]> Taille in Tailles)
                for (int p = Math.Max(Dernier + 1, 1); p <= Taille.Key; p++)
                {
                    BrowseColumnHeader Colonne = new BrowseColumnHeader { AutoTrie = false };
                    if (p == Taille.Key)
                    {
                        Colonne.Text = Convert.ToString(Taille.Value[0]).Trim();
                        Colonne.Tag = Taille.Value[1];
                    }
                    AvantAddColonneTaille?.Invoke(this, new BrowseEventColonnneTaille(Colonne));
                    Columns.Add(Colonne);
                    _ColonnesGT.Add(Colonne);
                    Dernier = p;
                }
        }
    }
}
