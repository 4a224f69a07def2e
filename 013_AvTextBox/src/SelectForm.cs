/*
 * Shows a pick list whose grid columns are copies of the columns of the AvAbstractRecherche passed
 * in, with an optional FilterComponent applied. The constructor builds the grid and MiseEnForme
 * lays it out on each resize. OK, Enter or a double-click run vBok_Click, which stores the picked
 * value in ret and closes the form. Cancel or Escape closes without touching ret, so ret stays "".
 */
using System;
using System.Windows.Forms;
using Filters;
using ObnoTor;
using Listes;
using Browse;
using VegaControl.Templates;
using Parametre;

namespace AvTextBox
{
    internal class SelectForm : ObnoTor.VForm
    {
        private VButtonTemplate vBannuler;
        private VButtonTemplate vBok;
        internal Browse.Browse BSelect;
        /// <summary>
        /// Stays "" unless OK is pressed while a row is selected.
        /// </summary>
        public string ret="";

        public SelectForm(string titre, AvAbstractRecherche AvParent, FilterComponent FilterComponent)
        {
            Text = titre;
            InitializeComponent();
            // The filter is optional; with null, no filter is set here.
            if(FilterComponent != null)
            {
                BSelect.SetFilters(FilterComponent.XMLFilter, "");
                BSelect.SauveFiltre = false;
            }

            // EndUpdate sits in the finally so the grid leaves update mode even if copying a
            // column throws.
            BSelect.BeginUpdate();
            try
            {
                foreach(BrowseColumnHeader BCol in AvParent._IColumns)
                {
                    BrowseColumnHeader BColAdd = new BrowseColumnHeader();
                    BColAdd.AutoTrie = BCol.AutoTrie;
                    BColAdd.ChampSQL = BCol.ChampSQL;
                    BColAdd.ColAlign = BCol.ColAlign;
                    BColAdd.ColFont = BCol.ColFont;
                    BColAdd.ColForeColor = BCol.ColForeColor;
                    BColAdd.Font = BCol.Font;
                    BColAdd.ForeColor = BCol.ForeColor;
                    BColAdd.FormatChamp = BCol.FormatChamp;
                    BColAdd.IconPackImg = BCol.IconPackImg;
                    BColAdd.Image = BCol.Image;
                    BColAdd.ImageAlign = BCol.ImageAlign;
                    BColAdd.ImageIndex = BCol.ImageIndex;
                    BColAdd.procStyle = BCol.procStyle;
                    BColAdd.ReturnLigne = BCol.ReturnLigne;
                    BColAdd.ReturnLigneCol = BCol.ReturnLigneCol;
                    BColAdd.Text = BCol.Text;
                    BColAdd.TextAlign = BCol.TextAlign;
                    BColAdd.Width = BCol.Width;
                    BColAdd.NonVisible = BCol.NonVisible;
                    BSelect.Columns.Add(BColAdd);
                }
            }
            finally
            {
                BSelect.EndUpdate();
            }
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.BSelect = new Browse.Browse();
            this.vBannuler = new VegaControl.Templates.VButtonTemplate();
            this.vBok = new VegaControl.Templates.VButtonTemplate();
            this.SuspendLayout();
            // 
            // BSelect
            // 
            this.BSelect.ActiveLecture = false;
            this.BSelect.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.BSelect.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.BSelect.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.BSelect.BClone = null;
            this.BSelect.BCreer = null;
            this.BSelect.BLien = null;
            this.BSelect.BModifier = null;
            this.BSelect.BSelect = null;
            this.BSelect.BSupprimer = null;
            this.BSelect.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.BSelect.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.BSelect.ColorGrille = System.Drawing.Color.LightGray;
            this.BSelect.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.BSelect.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.BSelect.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.BSelect.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.BSelect.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.BSelect.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.BSelect.GuidBrowse = "{78DA5D4A-E2A8-4F4E-A84E-E6771A02B61F}";
            this.BSelect.LinkedTabForms = null;
            this.BSelect.Location = new System.Drawing.Point(12, 8);
            this.BSelect.Metro = false;
            this.BSelect.Name = "BSelect";
            this.BSelect.SelectNiveauTree = 0;
            this.BSelect.Size = new System.Drawing.Size(867, 388);
            this.BSelect.SQLLien = "";
            this.BSelect.SupportLocalization = false;
            this.BSelect.TabIndex = 0;
            this.BSelect.TailleHeader = 6;
            this.BSelect.Tailleligne = 18;
            this.BSelect.TailleSupHeader = 6;
            this.BSelect.Text = "browse1";
            this.vToolTip.SetToolTip(this.BSelect, "");
            this.BSelect.TreeColumn = null;
            this.BSelect.TypeFormSaisie = "";
            this.BSelect.UneLigneSur_2 = true;
            this.BSelect.DoubleClick += new System.EventHandler(this.BSelect_DoubleClick);
            // 
            // vBannuler
            // 
            this.vBannuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vBannuler.Location = new System.Drawing.Point(804, 402);
            this.vBannuler.Name = "vBannuler";
            this.vBannuler.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vBannuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vBannuler.UseVisualStyleBackColor = true;
            this.vBannuler.Click += new System.EventHandler(this.vBannuler_Click);
            // 
            // vBok
            // 
            this.vBok.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ok;
            this.vBok.Location = new System.Drawing.Point(707, 402);
            this.vBok.Name = "vBok";
            this.vBok.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vBok, "Sélectionne l\'élément");
            this.vBok.UseVisualStyleBackColor = true;
            this.vBok.Click += new System.EventHandler(this.vBok_Click);
            // 
            // SelectForm
            // 
            this.AcceptButton = this.vBok;
            this.CancelButton = this.vBannuler;
            this.ClientSize = new System.Drawing.Size(891, 432);
            this.Controls.Add(this.vBok);
            this.Controls.Add(this.vBannuler);
            this.Controls.Add(this.BSelect);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "SelectForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.vToolTip.SetToolTip(this, "");
            this.SizeChanged += new System.EventHandler(this.SelectForm_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.SelectForm_VisibleChanged);
            this.ResumeLayout(false);
        }
        private void SelectForm_SizeChanged(object sender, EventArgs e)
        {
            MiseEnForme();
        }
        public void MiseEnForme()
        {
            SuspendLayout();

            // The grid fills the client area less a Distance margin on each side and a button row
            // at the bottom. For example, with Distance 8 and a 24-high vBok, a 432-high client
            // area leaves the grid 432 - 24 - 24 = 384 pixels.
            BSelect.Location = new System.Drawing.Point(Params.Distance, Params.Distance);
            BSelect.Size = new System.Drawing.Size(ClientRectangle.Width - Params.Distance * 2, ClientRectangle.Height - Params.Distance * 3 - vBok.Height);
            
            vBannuler.Location = new System.Drawing.Point(ClientRectangle.Width - Params.Distance - vBannuler.Width, ClientRectangle.Height - vBannuler.Height - Params.Distance);
            // OK sits one Distance to the left of Cancel, on the same line near the bottom-right
            // corner.
            vBok.Location = new System.Drawing.Point(ClientRectangle.Width - Params.Distance * 2 - vBannuler.Width - vBok.Width, ClientRectangle.Height - vBannuler.Height - Params.Distance);

            ResumeLayout();
        }
        private void vBannuler_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vBok_Click(object sender, EventArgs e)
        {
            // With no selection (-1) the form stays open. When the grid has a reference SQL field,
            // that field's value is returned; otherwise the text of the selected row's first cell
            // is returned.
            if(BSelect.Selected != -1)
            {
                if(BSelect.SqlChampDeReference.Length > 0)
                    ret = BSelect.ChampDeReference.ToString();
                else
                    ret = BSelect.Items[BSelect.Selected].data[0].Text;
                Close();
            }
        }

        private void SelectForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                BSelect.ActiveFocus = true;
        }

        private void BSelect_DoubleClick(object sender, EventArgs e)
        {
            // Sends a double-click through the OK button so both take the same selection path.
            vBok.PerformClick();
        }
    }
}
