/*
 * Lets the user pick a postal code and city from code_postal joined to pays, narrowed by the code,
 * city and country passed in. The constructor turns these into a WHERE clause for the grid. OK or
 * Enter copies the chosen row's code and city into CPtoSend and VilleToSend with DialogResult.OK.
 * Closing or Escape leaves DialogResult.Cancel.
 */
using ObnoTor;
using Browse;
using Listes;
using System.ComponentModel;
using System.Windows.Forms;
using TemplateObjet.API;
using VegaControl.Templates;

namespace AvTextBox
{
    public class VerifCodesPostaux : VForm
    {
        private IContainer components;
        private Browse.Browse browseCheckCP;
        private VButtonTemplate vButtonTemplateClose;
        private VButtonTemplate vButtonTemplateSelect;
        private BrowseColumnHeader browseColumnHeader1;
        private BrowseColumnHeader browseColumnHeader2;
        private BrowseColumnHeader browseColumnHeader3;
        private BrowseColumnHeader browseColumnHeader4;

        public string CPtoSend = "";
        public string VilleToSend = "";

        public VerifCodesPostaux(string cp, string city, long nopays)
        {
            InitializeComponent();

            // The inputs are preloaded so a cancelled dialog still hands back what was typed.
            CPtoSend = cp;
            VilleToSend = city;

            string clauseWhere = "";

            if (cp != "")
            {
                if (city != "")
                {
                    // Both values are matched as prefixes, so "75" finds 75001 and 75016. The city
                    // is lowercased, and both values are escaped first.
                    clauseWhere = "code_poste LIKE '" + EchappeSql(cp) + "%' AND ville LIKE '" + EchappeSql(city.ToLower()) + "%' and no_pays = " + nopays;
                }
                else
                {
                    clauseWhere = "code_poste LIKE '" + EchappeSql(cp) + "%' and no_pays = " + nopays;
                }

            }
            else
            {
                if (city != "")
                {
                    // With an empty code the pattern is just '%', so only the city and the country
                    // narrow the rows.
                    clauseWhere = "code_poste LIKE '" + EchappeSql(cp) + "%' AND ville LIKE '" + EchappeSql(city.ToLower()) + "%' and no_pays = " + nopays;
                }
                else
                {
                    clauseWhere = "no_pays = " + nopays;
                }
            }

            browseCheckCP.SqlAddWhere = clauseWhere;
        }

        /// <summary>
        /// Doubles backslashes and single quotes so the value cannot end the quoted literal;
        /// "l'Isle" becomes "l''Isle". Null is returned as is.
        /// </summary>
        private static string EchappeSql(string valeur)
        {
            if (valeur == null)
                return valeur;
            return valeur.Replace("\\", "\\\\").Replace("'", "''");
        }

        private void vButtonTemplateSelect_Click(object sender, System.EventArgs e)
        {
            // Cancel is set first and stays unless a row is selected.
            DialogResult = DialogResult.Cancel;

            if(browseCheckCP.Selected >= 0)
            {
                // Column 0 is code_poste and column 1 is ville, following the order the columns
                // are added in InitializeComponent.
                CPtoSend = browseCheckCP.Items[browseCheckCP.Selected].data[0].Text;
                VilleToSend = FormatString.StylePrenom(browseCheckCP.Items[browseCheckCP.Selected].data[1].Text);
                DialogResult = DialogResult.OK;
            }
            Close();
        }

        private void vButtonTemplateClose_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            vButtonTemplateClose = new VegaControl.Templates.VButtonTemplate();
            vButtonTemplateSelect = new VegaControl.Templates.VButtonTemplate();
            browseCheckCP = new Browse.Browse();
            browseColumnHeader1 = new BrowseColumnHeader();
            browseColumnHeader2 = new BrowseColumnHeader();
            browseColumnHeader3 = new BrowseColumnHeader();
            browseColumnHeader4 = new BrowseColumnHeader();
            SuspendLayout();
            // 
            // vButtonTemplateClose
            // 
            vButtonTemplateClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
            vButtonTemplateClose.Location = new System.Drawing.Point(487, 195);
            vButtonTemplateClose.Name = "vButtonTemplateClose";
            vButtonTemplateClose.TabIndex = 4;
            vToolTip.SetToolTip(vButtonTemplateClose, "Ferme la fenêtre");
            vButtonTemplateClose.UseVisualStyleBackColor = true;
            vButtonTemplateClose.Click += vButtonTemplateClose_Click;
            // 
            // vButtonTemplateSelect
            // 
            vButtonTemplateSelect.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ok;
            vButtonTemplateSelect.Location = new System.Drawing.Point(390, 195);
            vButtonTemplateSelect.Name = "vButtonTemplateSelect";
            vButtonTemplateSelect.TabIndex = 3;
            vToolTip.SetToolTip(vButtonTemplateSelect, "Sélectionne l\'élément");
            vButtonTemplateSelect.UseVisualStyleBackColor = true;
            vButtonTemplateSelect.Click += vButtonTemplateSelect_Click;
            // 
            // browseCheckCP
            // 
            browseCheckCP.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            browseCheckCP.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            browseCheckCP.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            browseCheckCP.BClone = null;
            browseCheckCP.BCreer = null;
            browseCheckCP.BLien = null;
            browseCheckCP.BModifier = null;
            browseCheckCP.BSelect = vButtonTemplateSelect;
            browseCheckCP.BSupprimer = null;
            browseCheckCP.ColorDisable = System.Drawing.SystemColors.GrayText;
            browseCheckCP.ColorFondTotal = System.Drawing.SystemColors.Window;
            browseCheckCP.ColorGrille = System.Drawing.Color.LightGray;
            browseCheckCP.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            browseCheckCP.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            browseCheckCP.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            browseCheckCP.ColorTotal = System.Drawing.SystemColors.WindowText;
            browseCheckCP.Columns.AddRange(new BrowseColumnHeader[] { browseColumnHeader1, browseColumnHeader2, browseColumnHeader3, browseColumnHeader4 });
            browseCheckCP.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            browseCheckCP.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            browseCheckCP.GuidBrowse = "{875F9CCA-E738-43A8-9825-11F0363421DF}";
            browseCheckCP.LinkedTabForms = null;
            browseCheckCP.Location = new System.Drawing.Point(12, 12);
            browseCheckCP.Metro = false;
            browseCheckCP.Name = "browseCheckCP";
            browseCheckCP.SelectNiveauTree = 0;
            browseCheckCP.Size = new System.Drawing.Size(550, 177);
            browseCheckCP.SqlAddTable = "code_postal LEFT JOIN pays USING(no_pays)";
            browseCheckCP.SqlChampDeReference = "no_code_postal";
            browseCheckCP.SQLLien = "";
            browseCheckCP.SupportLocalization = false;
            browseCheckCP.TabIndex = 0;
            browseCheckCP.TailleHeader = 20;
            browseCheckCP.Tailleligne = 18;
            browseCheckCP.TailleSupHeader = 20;
            browseCheckCP.Text = "browseCheckCP";
            vToolTip.SetToolTip(browseCheckCP, "");
            browseCheckCP.TreeColumn = null;
            browseCheckCP.TypeFormSaisie = "";
            // 
            // browseColumnHeader1
            // 
            browseColumnHeader1.AutoGt = true;
            browseColumnHeader1.ChampSQL = "code_poste";
            browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            browseColumnHeader1.IconPackImg = null;
            browseColumnHeader1.ListView = browseCheckCP;
            browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader1.Text = "Code postal";
            browseColumnHeader1.Width = 90;
            // 
            // browseColumnHeader2
            // 
            browseColumnHeader2.AutoGt = true;
            browseColumnHeader2.ChampSQL = "ville";
            browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            browseColumnHeader2.IconPackImg = null;
            browseColumnHeader2.ListView = browseCheckCP;
            browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader2.Text = "Ville";
            browseColumnHeader2.Width = 200;
            // 
            // browseColumnHeader3
            // 
            browseColumnHeader3.AutoGt = true;
            browseColumnHeader3.ChampSQL = "pays";
            browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            browseColumnHeader3.IconPackImg = null;
            browseColumnHeader3.ListView = browseCheckCP;
            browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader3.Text = "Pays";
            browseColumnHeader3.Width = 90;
            // 
            // browseColumnHeader4
            // 
            browseColumnHeader4.AutoGt = true;
            browseColumnHeader4.ChampSQL = "province";
            browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            browseColumnHeader4.IconPackImg = null;
            browseColumnHeader4.ListView = browseCheckCP;
            browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeader4.Text = "Province";
            browseColumnHeader4.Width = 90;
            // 
            // VerifCodesPostaux
            // 
            AcceptButton = vButtonTemplateSelect;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = vButtonTemplateClose;
            ClientSize = new System.Drawing.Size(574, 230);
            Controls.Add(vButtonTemplateClose);
            Controls.Add(vButtonTemplateSelect);
            Controls.Add(browseCheckCP);
            MinimumSize = new System.Drawing.Size(590, 269);
            Name = "VerifCodesPostaux";
            Text = "Sélection code postal / ville";
            vToolTip.SetToolTip(this, "");
            ResumeLayout(false);

        }
        #endregion
    }
}
