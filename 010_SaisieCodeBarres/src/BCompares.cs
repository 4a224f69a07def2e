/*
 * Shows a comparison between expected and entered quantities per size for each Comparaison, as a
 * BrowseMem list with two layouts. With _EnList set, each size entry of a Comparaison gets its own
 * line using the Taille, Attendues and Saisies columns. Otherwise each Comparaison becomes two
 * lines, one for expected and one for entered quantities, spread across pairs of size columns
 * built at runtime. ForColonne must be called after choosing the layout, so that the matching
 * columns are shown. The QueLesErreur and Precedent flags feed FiltreLigne and the quantity
 * getters, and setting either one rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Listes;
using System.Drawing;
using DalvaFen;
using Parametre;
using TemplateObjet.ParamsControl;
using System.Data.SqlClient;
using Browse;
using System.Windows.Forms;
using static SaisieCodeBarres.CompareX;

namespace SaisieCodeBarres
{
    class BCompares : Listes.BrowseMem<Comparaison>
    {
        /// <summary>
        /// Checkbox column titled "Autres Bons", created at runtime only; it stays null in design
        /// mode.
        /// </summary>
        private BColumnHeader b1;
        private BColumnHeader bCodeModele;
        private BColumnHeader bNiveau1;
        private BColumnHeader bNiveau2;
        private BColumnHeader bNiveau3;
        private BColumnHeader bNiveau4;
        private BColumnHeader bRfs;
        private BColumnHeader bMarque;
        private BColumnHeader bType;
        private BColumnHeader bTotal;
        private BColumnHeader bTaille;
        private BColumnHeader bAtt;
        private BColumnHeader bSai;

        private bool _QueLesErreur;
        /// <summary>
        /// Setting this rebuilds the list at once, because the row filter in FiltreLigne reads it.
        /// </summary>
        public bool QueLesErreur { set { _QueLesErreur = value; GeneListeNonThread(); } }
        private bool _Precedent;
        /// <summary>
        /// The flag changes both the filter in FiltreLigne and the quantities shown, so the list is rebuilt
        /// at once.
        /// </summary>
        public bool Precedent { set { _Precedent = value; GeneListeNonThread(); } }
        /// <summary>
        /// Picks the layout used by AppelLigneParLigneArbre and ForColonne.
        /// </summary>
        private bool _EnList;
        /// <summary>
        /// Unlike the other two flags, setting this does not rebuild the list, so the new layout
        /// only appears after ForColonne and the next generation of the list.
        /// </summary>
        public bool EnList { set { _EnList = value; } }

        /// <summary>
        /// Holds two columns per size order, in creation order: index (order-1)*2 is the label
        /// column and (order-1)*2+1 is the quantity column. For example, order 3 uses entries 4 and
        /// 5. The list stays empty in design mode.
        /// </summary>
        List<BColumnHeader> _ListeTaille = new List<BColumnHeader>();

        public BCompares() : base()
        {
            #region Déclaration
            bCodeModele = new BColumnHeader(); bNiveau1 = new BColumnHeader(); bNiveau2 = new BColumnHeader(); bNiveau3 = new BColumnHeader(); bNiveau4 = new BColumnHeader(); bRfs = new BColumnHeader(); bMarque = new BColumnHeader();
            bType = new BColumnHeader(); bTotal = new BColumnHeader(); bTaille = new BColumnHeader(); bAtt = new BColumnHeader(); bSai = new BColumnHeader();

            // These fixed columns are added before the runtime size columns and b1, so they come
            // first in Columns.
            Columns.AddRange(new[] { bCodeModele, bNiveau1, bNiveau2, bNiveau3, bNiveau4, bRfs, bMarque, bType, bTotal, bTaille, bAtt, bSai });
            #endregion

            #region Réglage des colonnes
            //
            // bTaille
            //
            bTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bTaille.ColForeColor = System.Drawing.Color.Black;
            bTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bTaille.ForeColor = System.Drawing.SystemColors.ControlText;
            bTaille.IconPackImg = null;
            bTaille.ListView = this;
            bTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bTaille.Width = 60;
            // ProcStyle goes with the procStyle delegate assigned to bTaille further down, which
            // produces the displayed text.
            bTaille.FormatChamp = ColumnCasing.ProcStyle;
            bTaille.Text = "Taille";
            bTaille.Lieur = 10;
            bTaille.ImageIndex = 0;
            //
            // bAtt
            //
            bAtt.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bAtt.ColForeColor = System.Drawing.Color.Black;
            bAtt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bAtt.ForeColor = System.Drawing.SystemColors.ControlText;
            bAtt.IconPackImg = null;
            bAtt.ListView = this;
            bAtt.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bAtt.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bAtt.Width = 60;
            // Expected quantity for one size, filled only in the list layout.
            bAtt.FormatChamp = ColumnCasing.NumeriqueNormal;
            bAtt.Text = "Attendues";
            bAtt.Lieur = 11;
            bAtt.ColAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // bSai
            //
            bSai.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bSai.ColForeColor = System.Drawing.Color.Black;
            bSai.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bSai.ForeColor = System.Drawing.SystemColors.ControlText;
            bSai.IconPackImg = null;
            bSai.ListView = this;
            bSai.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bSai.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bSai.Width = 80;
            // Entered quantity for one size, filled only in the list layout; it gets style 3 when
            // it differs from the expected quantity.
            bSai.FormatChamp = ColumnCasing.NumeriqueNormal;
            bSai.Text = "Saisies";
            bSai.Lieur = 12;
            bSai.ColAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // bType
            //
            bType.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bType.ColForeColor = System.Drawing.Color.Black;
            bType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bType.ForeColor = System.Drawing.SystemColors.ControlText;
            bType.IconPackImg = null;
            bType.ListView = this;
            bType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bType.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bType.Width = 80;
            // Tells the two lines of the grid layout apart; its text comes from the procStyle
            // delegate below.
            bType.FormatChamp = ColumnCasing.ProcStyle;
            bType.Text = "Type";
            bType.Lieur = 1;
            bType.ImageIndex = 0;
            //
            // bTotal
            //
            bTotal.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bTotal.ColForeColor = System.Drawing.Color.Black;
            bTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bTotal.ForeColor = System.Drawing.SystemColors.ControlText;
            bTotal.IconPackImg = null;
            bTotal.ListView = this;
            bTotal.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bTotal.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bTotal.Width = 80;
            // Sum over all sizes, expected on the first line and entered on the second line of the
            // grid layout.
            bTotal.FormatChamp = ColumnCasing.NumeriqueNormal;
            bTotal.Text = "Total";
            bTotal.Lieur = 2;
            //
            // bCodeModele
            //
            bCodeModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bCodeModele.ColForeColor = System.Drawing.Color.Black;
            bCodeModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bCodeModele.ForeColor = System.Drawing.SystemColors.ControlText;
            bCodeModele.IconPackImg = null;
            bCodeModele.ListView = this;
            bCodeModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bCodeModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bCodeModele.Width = 180;
            bCodeModele.VideSiDouble = true;
            bCodeModele.Lieur = 3;
            bCodeModele.ImageIndex = 0;
            //
            // bNiveau1
            //
            bNiveau1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau1.ColForeColor = System.Drawing.Color.Black;
            bNiveau1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau1.ForeColor = System.Drawing.SystemColors.ControlText;
            bNiveau1.IconPackImg = null;
            bNiveau1.ListView = this;
            bNiveau1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bNiveau1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau1.Width = 90;
            bNiveau1.VideSiDouble = true;
            bNiveau1.Lieur = 4;
            //
            // bNiveau2
            //
            bNiveau2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau2.ColForeColor = System.Drawing.Color.Black;
            bNiveau2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau2.ForeColor = System.Drawing.SystemColors.ControlText;
            bNiveau2.IconPackImg = null;
            bNiveau2.ListView = this;
            bNiveau2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bNiveau2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau2.Width = 90;
            bNiveau2.VideSiDouble = true;
            bNiveau2.Lieur = 5;
            //
            // bNiveau3
            //
            bNiveau3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau3.ColForeColor = System.Drawing.Color.Black;
            bNiveau3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau3.ForeColor = System.Drawing.SystemColors.ControlText;
            bNiveau3.IconPackImg = null;
            bNiveau3.ListView = this;
            bNiveau3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bNiveau3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau3.Width = 90;
            bNiveau3.VideSiDouble = true;
            bNiveau3.Lieur = 6;
            //
            // bNiveau4
            //
            bNiveau4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau4.ColForeColor = System.Drawing.Color.Black;
            bNiveau4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau4.ForeColor = System.Drawing.SystemColors.ControlText;
            bNiveau4.IconPackImg = null;
            bNiveau4.ListView = this;
            bNiveau4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bNiveau4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bNiveau4.Width = 90;
            bNiveau4.VideSiDouble = true;
            bNiveau4.Lieur = 7;
            //
            // bRfs
            //
            bRfs.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bRfs.ColForeColor = System.Drawing.Color.Black;
            bRfs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bRfs.ForeColor = System.Drawing.SystemColors.ControlText;
            bRfs.IconPackImg = null;
            bRfs.ListView = this;
            bRfs.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bRfs.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bRfs.Width = 120;
            bRfs.VideSiDouble = true;
            bRfs.Lieur = 8;
            //
            // bMarque
            //
            bMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bMarque.ColForeColor = System.Drawing.Color.Black;
            bMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bMarque.ForeColor = System.Drawing.SystemColors.ControlText;
            bMarque.IconPackImg = null;
            bMarque.ListView = this;
            bMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bMarque.Width = 120;
            bMarque.VideSiDouble = true;
            bMarque.Lieur = 9;
            #endregion

            #region Format Auto
            AutoFormat.ForceFormat(bCodeModele, FormatHeaderType.Referenece);
            AutoFormat.ForceFormat(bNiveau1, FormatHeaderType.Niveau1);
            // The four level columns start hidden, but Affecte still fills them for every line.
            bNiveau1.Cacher();
            AutoFormat.ForceFormat(bNiveau2, FormatHeaderType.Niveau2);
            bNiveau2.Cacher();
            AutoFormat.ForceFormat(bNiveau3, FormatHeaderType.Niveau3);
            bNiveau3.Cacher();
            AutoFormat.ForceFormat(bNiveau4, FormatHeaderType.Niveau4);
            bNiveau4.Cacher();
            AutoFormat.ForceFormat(bMarque, FormatHeaderType.Desc6);
            AutoFormat.ForceFormat(bRfs, FormatHeaderType.Fournisseur);
            #endregion

            // Reader[1] is cast to string. The rows built below store a two-element array here
            // whose second element is the label, "Attendues : " or "Saisies : ".
            bType.procStyle = (UserParams, IDonneeTransform, Reader) =>
            {
                return (string)Reader[1];
            };

            // Shows the size label in upper case, taken from the second element of the {Order,
            // Libelle} array written in the list layout.
            bTaille.procStyle = (UserParams, IDonneeTransform, Reader) =>
            {
                return ((string)Reader[1]).ToUpper();
            };

            // FiltreLigne decides for each Comparaison whether it is shown at all, which happens
            // before any lines are built for it.
            ControleLigneParLigne += FiltreLigne;


            ApresRestaureColonnes += (sender, e) =>
            {
            };

            // Builds the display lines for one Comparaison. Ligne is the line already supplied,
            // and any extra line is created with the same data length and appended to Items right
            // after it.
            AppelLigneParLigneArbre += (BrowseMem, Liste, DonneeDansListe, Ligne, Items) =>
            {
                int i;
                // List layout: one line per TailleDiff. If TailleDiffs is empty, the supplied line
                // is left as it came.
                if (_EnList)
                {
                    i = 0;
                    foreach(KeyValuePair<int, TailleDiff> kv in DonneeDansListe.TailleDiffs)
                    {
                        // The first entry reuses the supplied line, and each later entry needs a
                        // fresh line.
                        if (i > 0)
                        {
                            Ligne = new BListViewItem(Ligne.data.Length);
                            Items.Add(Ligne);
                        }
                        Affecte(Ligne,DonneeDansListe);
                        // Order is stored next to the label, and the procStyle of bTaille shows
                        // only the label.
                        Ligne.data[bTaille.Index].donnee = new object[] { kv.Value.Order, kv.Value.Libelle };
                        Ligne.data[bAtt.Index].donnee = kv.Value.GetAttendu(_Precedent);
                        Ligne.data[bSai.Index].donnee = kv.Value.GetSaisie(_Precedent);

                        // The size cell and the entered cell both get style 3 when entered and
                        // expected differ for this size, and 0 otherwise. For example, expected 2
                        // and entered 1 gives 3.
                        Ligne.data[bSai.Index].Apparence = Ligne.data[bTaille.Index].Apparence = kv.Value.GetSaisie(_Precedent) != kv.Value.GetAttendu(_Precedent) ? 3 : 0;
                        // In this layout the checkbox follows the IsAutre state of each size
                        // entry.
                        Ligne.data[b1.Index].Check = (kv.Value.IsAutre()) ? CheckState.Checked : CheckState.Unchecked;
                        i++;
                    }
                }
                else
                {
                    // Grid layout, first line: expected quantities. Each size writes its label and
                    // expected count into its own column pair.
                    Affecte(Ligne, DonneeDansListe);
                    Ligne.data[bType.Index].Donnee = new object[] { 1, "Attendues : " };
                    int JAttendu = 0;
                    foreach (KeyValuePair<int, TailleDiff> kv in DonneeDansListe.TailleDiffs)
                    {
                        // Order is 1-based and must lie between 1 and NombreMaxTaille, or the
                        // index falls outside _ListeTaille. For Order 2 the label goes to entry 2
                        // and the quantity to entry 3.
                        Ligne.data[_ListeTaille[(kv.Value.Order - 1) * 2 + 0].Index].donnee = kv.Value.Libelle;
                        Ligne.data[_ListeTaille[(kv.Value.Order - 1) * 2 + 0].Index].Apparence = 2;
                        Ligne.data[_ListeTaille[(kv.Value.Order - 1) * 2 + 1].Index].donnee = kv.Value.GetAttendu(_Precedent);
                        JAttendu += kv.Value.GetAttendu(_Precedent);
                    }
                    // Only the first line of the pair carries a checkbox value, taken from
                    // IsAutrePossible.
                    Ligne.data[b1.Index].Check = (DonneeDansListe.IsAutrePossible()) ? CheckState.Checked : CheckState.Unchecked;
                    Ligne.data[bTotal.Index].donnee = JAttendu;

                    // Second line: entered quantities. Its data is written into the same pair
                    // columns, but only the quantity cell of each pair is filled, so the labels
                    // appear only on the line above.
                    Ligne = new BListViewItem(Ligne.data.Length);
                    Items.Add(Ligne);
                    Affecte(Ligne, DonneeDansListe);
                    Ligne.data[bType.Index].Donnee = new object[] { 2, "Saisies : " };
                    int JSaisie = 0;
                    foreach (KeyValuePair<int, TailleDiff> kv in DonneeDansListe.TailleDiffs)
                    {
                        Ligne.data[_ListeTaille[(kv.Value.Order - 1) * 2 + 1].Index].donnee = kv.Value.GetSaisie(_Precedent);
                        // Each entered cell that differs from its expected value gets style 3. For
                        // example, with expected {2, 3} and entered {2, 1}, only the second size
                        // is marked, and the totals are 5 and 3.
                        Ligne.data[_ListeTaille[(kv.Value.Order - 1) * 2 + 1].Index].Apparence = kv.Value.GetSaisie(_Precedent) != kv.Value.GetAttendu(_Precedent) ? 3 : 0;
                        JSaisie += kv.Value.GetSaisie(_Precedent);
                    }
                    Ligne.data[bTotal.Index].donnee = JSaisie;
                    // The total and type cells of the entered line are marked when the Comparaison
                    // as a whole reports IsErreur, which can differ from the size-by-size checks.
                    Ligne.data[bTotal.Index].Apparence = Ligne.data[bType.Index].Apparence = (DonneeDansListe.IsErreur() ? 3 : 0);
                }
            };

            #region Les colonnes supplémentaires

            // The size columns depend on the current user's NombreMaxTaille setting, so they are
            // only built at runtime. In the designer the list keeps only the fixed columns.
            if (!Parametre.Params.DesignMode)
            {
                // BeginUpdate stops redrawing while columns are added, and the finally block
                // ensures that EndUpdate always follows.
                this.BeginUpdate();
                try
                {
                    for (int i = 0; i < CurrentUser.Params.LocalComportement.NombreMaxTaille; i++)
                    {
                        BColumnHeader bCol = CreateColTaille();
                        bCol.NonVisible = false;
                        bCol.ColonneEdit = false;
                        bCol.FormatChamp = ColumnCasing.Titre;
                        bCol.TypeSaisie = TypesSaisie.Aucune;
                        bCol.AutoTrie = false;
                        // Both columns of a pair share the same 1-based header number and the same
                        // Lieur value, i + 20.
                        bCol.TitreSuperieur = (i+1).ToString();
                        bCol.Lieur = i + 20;
                        bCol.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
                        Columns.Add(bCol);
                        _ListeTaille.Add(bCol);

                        // The second column of the pair holds a quantity, so it uses numeric
                        // formatting and is centred.
                        bCol = CreateColTaille();
                        bCol.NonVisible = false;
                        bCol.ColonneEdit = false;
                        bCol.FormatChamp = ColumnCasing.NumeriqueNormal;
                        bCol.AutoTrie = false;
                        bCol.TypeSaisie = TypesSaisie.Aucune;
                        bCol.TitreSuperieur = (i + 1).ToString();
                        bCol.Lieur = i + 20;
                        bCol.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
                        bCol.ColAlign = System.Drawing.ContentAlignment.MiddleCenter;
                        Columns.Add(bCol);
                        _ListeTaille.Add(bCol);
                    }
                    b1 = CreateColTaille();
                    b1.NonVisible = false;
                    b1.ColonneEdit = false;
                    b1.FormatChamp = ColumnCasing.Normal;
                    b1.TypeSaisie = TypesSaisie.Aucune;
                    b1.AutoTrie = false;
                    b1.Text = "Autres Bons";
                    b1.TitreSuperieur = "";
                    b1.CheckBox = true;
                    b1.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    b1.CheckRond = true;
                    // Given the Lieur value right after the last pair, NombreMaxTaille + 20.
                    b1.Lieur = CurrentUser.Params.LocalComportement.NombreMaxTaille + 20;
                    b1.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    Columns.Add(b1);
                }
                finally
                {
                    this.EndUpdate();
                }
            }
            #endregion

            // For each item in the event, the handler flips the b1 check state between Checked and
            // Unchecked. Any other value becomes Checked.
            EvCheckBoxChange += (sender, e) =>
            {
                foreach (BListViewItem Bli in e.Items)
                {
                    Bli.data[b1.Index].Check = (Bli.data[b1.Index].Check == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
                }
            };

        }

        /// <summary>
        /// Shows the columns for the current layout. HOrdre holds the 1-based size orders that have
        /// data. In the list layout all size pairs are hidden and HOrdre is not read.
        /// </summary>
        public void ForColonne(HashSet<int> HOrdre)
        {
            BeginUpdate();
            try
            {
                if (_EnList)
                {
                    // Loops over every pair, so _ListeTaille must hold 2 * NombreMaxTaille
                    // columns, as the runtime constructor builds.
                    for (int i = 0; i < CurrentUser.Params.LocalComportement.NombreMaxTaille; i++)
                    {
                        _ListeTaille[i * 2 + 0].NonVisible = true;
                        _ListeTaille[i * 2 + 1].NonVisible = true;
                    }
                    bTaille.NonVisible = false;
                    bSai.NonVisible = false;
                    bAtt.NonVisible = false;
                    bType.NonVisible = true;
                    bTotal.NonVisible = true;
                }
                else
                {
                    for (int i = 0; i < CurrentUser.Params.LocalComportement.NombreMaxTaille; i++)
                    {
                        // HOrdre is 1-based and i is 0-based. For example, with HOrdre {1, 3},
                        // pairs at entries 0-1 and 4-5 are shown and every other pair is hidden.
                        if (HOrdre.Contains(i + 1))
                        {
                            _ListeTaille[i * 2 + 0].NonVisible = false;
                            _ListeTaille[i * 2 + 1].NonVisible = false;
                            _ListeTaille[i * 2 + 0].Montrer();
                            // A column shown with zero width would stay invisible, so it gets a
                            // width of 30.
                            if (_ListeTaille[i * 2 + 0].Width == 0) _ListeTaille[i * 2 + 0].Width = 30;
                            _ListeTaille[i * 2 + 1].Montrer();
                            if (_ListeTaille[i * 2 + 1].Width == 0) _ListeTaille[i * 2 + 1].Width = 30;
                        }
                        else
                        {
                            _ListeTaille[i * 2 + 0].NonVisible = true;
                            _ListeTaille[i * 2 + 1].NonVisible = true;
                        }
                    }
                    // The per-size columns of the list layout are hidden here, and the type and
                    // total columns take their place.
                    bTaille.NonVisible = true;
                    bSai.NonVisible = true;
                    bAtt.NonVisible = true;
                    bType.NonVisible = false;
                    bType.Montrer(); if (bType.Width == 0) bType.Width = 30;
                    bTotal.NonVisible = false;
                    bTotal.Montrer(); if (bTotal.Width == 0) bTotal.Width = 30;
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Fills the fields shared by every line of a Comparaison, so that lines added for extra
        /// sizes or for the entered quantities repeat the same identifying data.
        /// </summary>
        private void Affecte(BListViewItem Ligne,Comparaison DonneeDansListe)
        {
            // The model cell holds the code together with the four levels as one array.
            Ligne.data[bCodeModele.Index].donnee = new object[] { DonneeDansListe.CodeModele, DonneeDansListe.Niveau1, DonneeDansListe.Niveau2, DonneeDansListe.Niveau3, DonneeDansListe.Niveau4 };
            Ligne.data[bNiveau1.Index].donnee = DonneeDansListe.Niveau1;
            Ligne.data[bNiveau2.Index].donnee = DonneeDansListe.Niveau2;
            Ligne.data[bNiveau3.Index].donnee = DonneeDansListe.Niveau3;
            Ligne.data[bNiveau4.Index].donnee = DonneeDansListe.Niveau4;
            Ligne.data[bMarque.Index].donnee = DonneeDansListe.Marque;
            Ligne.data[bRfs.Index].donnee = DonneeDansListe.RFS;
            // The slot at Columns.Count, one past the last column index, carries the source
            // Comparaison itself for that line.
            Ligne.data[Columns.Count].donnee = DonneeDansListe;
        }

        /// <summary>
        /// Both checks only ever set AfficherLigne to false, so a line hidden earlier stays hidden,
        /// and either condition alone is enough to hide it.
        /// </summary>
        private void FiltreLigne(List<Comparaison> Liste, Comparaison DonneeDansListe, ref bool AfficherLigne)
        {
            // With QueLesErreur set, only Comparaisons that report IsErreur stay visible.
            if (_QueLesErreur && !DonneeDansListe.IsErreur())
            {
                AfficherLigne = false;
            }
            // When Precedent is off, Comparaisons flagged IsAutre are hidden.
            if (!_Precedent && DonneeDansListe.IsAutre())
            {
                AfficherLigne = false;
            }
        }
    }
}
