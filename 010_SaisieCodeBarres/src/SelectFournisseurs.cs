/*
 * Shows a dialog listing each brand that has more than one candidate supplier, and has the user
 * choose one supplier per brand. The data constructor stores the brand-to-suppliers map and the
 * brand labels, then hooks Load so that ConstructionList fills the list. Editing a row narrows the
 * shared supplier search to that row's key. Validating the cell records the choice in
 * _VerifyListing. Valider closes with OK only when every row has a supplier, and callers then read
 * SelectedFournisseurs.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using AvTextBox;
using Listes;
using DalvaFen;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using VegaControl;
using VegaControl.Templates;

#endregion

namespace SaisieCodeBarres
{
    public class SelectFournisseurs : VForm
    {
        /// <summary>
        /// One search control is shared by every row's supplier cell, so its Filtre and Choix
        /// always belong to the row currently being edited.
        /// </summary>
        private AvRechFile _AvFournisseur = new AvRechFile();

        //OpCom, OpLei
        public OpRec OpRec = OpRec.OpLei;

        public string No_EntMvtBar;

        private Dictionary<string, List<string>> _MarqFourns = new Dictionary<string, List<string>>();
        private Dictionary<string, string> _Marques = new Dictionary<string, string>();
        /// <summary>
        /// Maps each brand key to its chosen supplier. It is filled only by ValideEdit and read by
        /// SelectedFournisseurs.
        /// </summary>
        public Dictionary<string, string> _VerifyListing = new Dictionary<string, string>();

        public bool Force_Update;

        private IContainer components;
        private ListeAvecBouton listeAvecBouton1;
        private BColumnHeader bColumnHeader1;
        private BColumnHeader bColumnHeader2;
        private VButtonTemplate vOk;
        private VLabel vLabelExplain;
        private VButtonTemplate vAnnuler;

        public SelectFournisseurs()
        {
            InitializeComponent();
            _AvFournisseur.TableToUse = AvRechFile.table.Fournisseur;
            listeAvecBouton1.ControlSaisies.Add(new AvRControlSaisie(_AvFournisseur));
            bColumnHeader2.FormatChamp = ColumnCasing.ccUpper;
            bColumnHeader2.procStyle = _TransformNiveau;
            // Starting at Cancel means that any close other than a successful Valider reports
            // cancellation to the caller.
            DialogResult = DialogResult.Cancel;
        }

        private string _TransformNiveau(IParamsValues UserParams, IDonneeTransform IDonneeTransform,
            object[] Reader)
        {
            // Reader[0] is cast directly, so a non-string value throws InvalidCastException.
            return FormatString.Style((string) Reader[0]);
        }

        public SelectFournisseurs(Dictionary<string, List<string>> marqFourns, Dictionary<string, string> marques,
            string no_entmvtbar, bool force) : this()
        {
            _MarqFourns = marqFourns;
            _Marques = marques;
            No_EntMvtBar = no_entmvtbar;
            Force_Update = force;
            // The rows are not built here. Load only assigns ThreadStart, and the list calls
            // ConstructionList through it.
            Load += SelectFournisseurs_Load;

            //Initialiser la listview
            listeAvecBouton1.GeneListe();
        }

        public SelectFournisseurs(Dictionary<string, List<string>> marqFourns, Dictionary<string, string> marques,
            string no_entmvtbar, bool force, OpRec OpRec) : this(marqFourns, marques, no_entmvtbar, force)
        {
            // This runs after both chained constructors have finished, so Load is already hooked
            // when OpRec is replaced.
            this.OpRec = OpRec;
        }

        public List<string> SelectedFournisseurs
        {
            get
            {
                var fournisseurs = new List<string>();
                foreach (var associationModelMarque in _VerifyListing)
                {
                    // Produces a flat list alternating brand and supplier. For example,
                    // {"M1":"F7","M2":"F3"} gives ["M1","F7","M2","F3"].
                    fournisseurs.Add(associationModelMarque.Key);
                    fournisseurs.Add(associationModelMarque.Value);
                }

                return fournisseurs;
            }
        }

        private void SelectFournisseurs_Load(object sender, EventArgs e)
        {
            listeAvecBouton1.ThreadStart = ConstructionList;
        }

        /// <summary>
        /// Brands with zero or one candidate get no row. Each listed key must also exist in
        /// _Marques, or the indexer throws KeyNotFoundException.
        /// </summary>
        private void ConstructionList(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie)
        {
            foreach (var i in _MarqFourns)
                if (i.Value.Count > 1)
                {
                    var ligne = new BListViewItem(2);
                    ligne.data[0].donnee = _Marques[i.Key];
                    ligne.data[0].Tag = i.Key;
                    // Seeding the cell with two empty strings makes the Valider check fail until a
                    // supplier is actually chosen.
                    ligne.data[1].donnee = new object[] {"", ""};
                    ItemsTrie.Add(ligne);
                }
        }

        private void listeAvecBouton1_SelectEdit(object sender, EventArgsEdit e)
        {
            var model = Convert.ToString(listeAvecBouton1.Items[e.Ligne].data[0].Tag);
            // The row's Tag holds the brand key, so the search offers only that brand's suppliers.
            _AvFournisseur.Filtre = model;
        }

        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            var pass = true;
            foreach (BListViewItem ligne in listeAvecBouton1.Items)
                if (ligne.data[1].donnee == null || !(ligne.data[1].Donnee is object[]) ||
                    Convert.ToString(((object[]) ligne.data[1].Donnees)[1]) == "")
                {
                    // Flags the supplier control and stops at the first row whose second element
                    // is missing or empty.
                    new VCtrlHotSpot(_AvFournisseur, 150994945);
                    pass = false;
                    break;
                }

            if (pass)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void listeAvecBouton1_ValideEdit(object sender, EventArgsEdit e)
        {
            var column = listeAvecBouton1.Columns[e.Colonne];
            if (listeAvecBouton1.ControlSaisies[column.TypeSaisie].OnValidating())
            {
                var marque = (string) listeAvecBouton1.Items[e.Ligne].data[0].Tag;
                // Validating the same row again overwrites the earlier choice instead of adding a
                // duplicate key.
                if (_VerifyListing.ContainsKey(marque))
                    _VerifyListing[marque] = _AvFournisseur.Choix;
                else
                    _VerifyListing.Add(marque, _AvFournisseur.Choix);
            }
        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
            // DialogResult is still the Cancel set in the constructor, so the caller sees a
            // cancellation.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            listeAvecBouton1 = new ListeAvecBouton();
            bColumnHeader1 = new BColumnHeader();
            bColumnHeader2 = new BColumnHeader();
            vOk = new VButtonTemplate();
            vLabelExplain = new VLabel();
            vAnnuler = new VButtonTemplate();
            SuspendLayout();
            // 
            // listeAvecBouton1
            // 
            listeAvecBouton1.ActiveLecture = false;
            listeAvecBouton1.AllowDrop = true;
            listeAvecBouton1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listeAvecBouton1.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            listeAvecBouton1.BackColor_ligne2 = SystemColors.Window;
            listeAvecBouton1.BCreer = null;
            listeAvecBouton1.BModifier = null;
            listeAvecBouton1.BSelect = null;
            listeAvecBouton1.BSupprimer = null;
            listeAvecBouton1.ColorDisable = SystemColors.GrayText;
            listeAvecBouton1.ColorFondTotal = SystemColors.Window;
            listeAvecBouton1.ColorGrille = Color.LightGray;
            listeAvecBouton1.ColorPreSelectFond = Color.FromArgb(233, 242, 250);
            listeAvecBouton1.ColorSelectContour = SystemColors.Highlight;
            listeAvecBouton1.ColorSelectFond = Color.FromArgb(189, 219, 248);
            listeAvecBouton1.ColorTotal = SystemColors.WindowText;
            listeAvecBouton1.Columns.AddRange(new BColumnHeader[] {bColumnHeader1, bColumnHeader2});
            listeAvecBouton1.ForeColor_ligne1 = SystemColors.WindowText;
            listeAvecBouton1.ForeColor_ligne2 = SystemColors.WindowText;
            listeAvecBouton1.Location = new Point(12, 46);
            listeAvecBouton1.Name = "listeAvecBouton1";
            listeAvecBouton1.SaisieBox = true;
            listeAvecBouton1.SelectNiveauTree = 0;
            listeAvecBouton1.Size = new Size(514, 179);
            listeAvecBouton1.TabIndex = 0;
            listeAvecBouton1.TailleHeader = 20;
            listeAvecBouton1.Tailleligne = 18;
            listeAvecBouton1.TailleSupHeader = 20;
            listeAvecBouton1.Text = "listeAvecBouton1";
            vToolTip.SetToolTip(listeAvecBouton1, "");
            listeAvecBouton1.TreeColumn = null;
            listeAvecBouton1.TypeFormSaisie = "";
            listeAvecBouton1.SelectEdit += listeAvecBouton1_SelectEdit;
            listeAvecBouton1.ValideEdit += listeAvecBouton1_ValideEdit;
            // 
            // bColumnHeader1
            // 
            bColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeader1.ColForeColor = Color.Black;
            bColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeader1.ForeColor = SystemColors.ControlText;
            bColumnHeader1.IconPackImg = null;
            bColumnHeader1.ListView = listeAvecBouton1;
            bColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
            bColumnHeader1.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeader1.Text = "Marque";
            bColumnHeader1.Width = 150;
            // 
            // bColumnHeader2
            // 
            bColumnHeader2.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeader2.ColForeColor = Color.Black;
            bColumnHeader2.ColonneEdit = true;
            bColumnHeader2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeader2.ForeColor = SystemColors.ControlText;
            bColumnHeader2.IconPackImg = null;
            bColumnHeader2.ListView = listeAvecBouton1;
            bColumnHeader2.MargeColumn = new Rectangle(0, 0, 0, 0);
            bColumnHeader2.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeader2.Text = "Fournisseurs";
            bColumnHeader2.TypeSaisie = 1;
            bColumnHeader2.Width = 220;
            // 
            // vOk
            // 
            vOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vOk.ButtonTemplate = VButtonTemplateType.Ok;
            vOk.DialogResult = DialogResult.None;
            vOk.IconSize = 32;
            vOk.Image = null;
            vOk.ImageAlign = ContentAlignment.MiddleLeft;
            vOk.ImageFromIconPack = "Ok";
            vOk.Location = new Point(370, 231);
            vOk.MultiLineLabel = true;
            vOk.Name = "vOk";
            vOk.Size = new Size(75, 23);
            vOk.TabIndex = 1;
            vOk.Text = "&Valider";
            vToolTip.SetToolTip(vOk, "Valide les modifications et ferme la fenêtre");
            vOk.UseVisualStyleBackColor = true;
            vOk.Click += vButtonTemplate1_Click;
            // 
            // vLabelExplain
            // 
            vLabelExplain.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vLabelExplain.BackColor = SystemColors.Control;
            vLabelExplain.ForeColor = SystemColors.WindowText;
            vLabelExplain.Location = new Point(12, 9);
            vLabelExplain.Name = "vLabelExplain";
            vLabelExplain.Size = new Size(514, 34);
            vLabelExplain.TabIndex = 2;
            vLabelExplain.Text =
                "Plusieurs fournisseurs sont possibles pour une marque donnée. Veuillez sélectionner un seul fournisseur pour chaque marque.";
            vToolTip.SetToolTip(vLabelExplain, "");
            // 
            // vAnnuler
            // 
            vAnnuler.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vAnnuler.ButtonTemplate = VButtonTemplateType.Annuler;
            vAnnuler.DialogResult = DialogResult.Cancel;
            vAnnuler.IconSize = 32;
            vAnnuler.Image = null;
            vAnnuler.ImageAlign = ContentAlignment.MiddleLeft;
            vAnnuler.ImageFromIconPack = "Annuler";
            vAnnuler.Location = new Point(451, 231);
            vAnnuler.MultiLineLabel = true;
            vAnnuler.Name = "vAnnuler";
            vAnnuler.Size = new Size(75, 23);
            vAnnuler.TabIndex = 3;
            vAnnuler.Text = "&Annuler";
            vToolTip.SetToolTip(vAnnuler, "");
            vAnnuler.UseVisualStyleBackColor = true;
            vAnnuler.Click += vAnnuler_Click;
            // 
            // SelectFournisseurs
            // 
            AcceptButton = vOk;
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = vAnnuler;
            ClientSize = new Size(538, 266);
            Controls.Add(vAnnuler);
            Controls.Add(vLabelExplain);
            Controls.Add(vOk);
            Controls.Add(listeAvecBouton1);
            Name = "SelectFournisseurs";
            Text = "Selection des fournisseurs par marque";
            vToolTip.SetToolTip(this, "");
            ResumeLayout(false);
        }
    }
}
