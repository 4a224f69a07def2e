/*
 * Shows a dialog that lists the criteria of a MetierModele in four columns and lets the user pick
 * one row. The column captions come from the current user's level names. A double-click or the
 * select button goes through Selection, which records the row index, sets OK and closes. Callers
 * read NoIndex once the dialog has closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AvTextBox 
{
	/// <summary>
	/// Description résumée de SelectCritere.
	/// </summary>
	internal class SelectCritere : ObnoTor.VForm
	{
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader2;
        private Listes.BColumnHeader bColumnHeader3;
        private VegaControl.Templates.VButtonTemplate vButtonSelect;
        private VegaControl.Templates.VButtonTemplate vButtonFermer;
        private Listes.BColumnHeader bColumnHeader4;
        private Listes.BListView BListViewListeCrit;
        ralrifen_GestionStock.Metier.Mouvement.MetierModele _ListCrit;
		/// <summary>
		/// This stays -1 when the dialog closes through Fermer or Escape, so callers can tell a
		/// cancel from a pick of row 0.
		/// </summary>
		int _NoIndex = -1;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Accesseurs
		/// <summary>
		/// Index de l'élément sélectionné dans la liste des critères
		/// </summary>
		public int NoIndex
		{
			get	{return _NoIndex;}
		}
		#endregion

		#region Constructeur & Destructeur
        public SelectCritere(ralrifen_GestionStock.Metier.Mouvement.MetierModele liste)
		{
            InitializeComponent();

            // The captions are set after InitializeComponent because the header objects are only
            // created there.
            bColumnHeader1.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau1;
            bColumnHeader2.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau2;
            bColumnHeader3.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau3;
            bColumnHeader4.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau4;

            _ListCrit = liste;

            // Each CritMod becomes one row, in the order GetCritMods yields them, so NoIndex
            // counts rows in that same order. An empty list leaves nothing to select.
            foreach (ralrifen_GestionStock.Metier.Mouvement.MetierModele.CritMod crit in liste.GetCritMods())
            {
                Listes.BListViewItem item = new Listes.BListViewItem(new Listes.BListViewModule[] { new Listes.BListViewModule(crit.Niveau1), new Listes.BListViewModule(crit.Niveau2), new Listes.BListViewModule(crit.Niveau3), new Listes.BListViewModule(crit.Niveau4) });
                BListViewListeCrit.Items.Add(item);
            }
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion

        private void Selection()
        {
            // A negative Selected means no row is chosen. In that case the dialog stays open and
            // _NoIndex keeps its value, so Enter with nothing selected does nothing.
            if (BListViewListeCrit.Selected >= 0)
            {
                _NoIndex = BListViewListeCrit.Selected;

                // DialogResult is set before Close so that a ShowDialog caller receives OK and not
                // Cancel.
                DialogResult = DialogResult.OK;
                Close();
            }

        }
		#region Code généré par le Concepteur de composants
		/// <summary>
		///Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		///le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.BListViewListeCrit = new Listes.BListView();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.bColumnHeader3 = new Listes.BColumnHeader();
            this.bColumnHeader4 = new Listes.BColumnHeader();
            this.vButtonFermer = new VegaControl.Templates.VButtonTemplate();
            this.vButtonSelect = new VegaControl.Templates.VButtonTemplate();
            this.SuspendLayout();
            // 
            // BListViewListeCrit
            // 
            this.BListViewListeCrit.AllowDrop = true;
            this.BListViewListeCrit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.BListViewListeCrit.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.BListViewListeCrit.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.BListViewListeCrit.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.BListViewListeCrit.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.BListViewListeCrit.ColorGrille = System.Drawing.Color.LightGray;
            this.BListViewListeCrit.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.BListViewListeCrit.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.BListViewListeCrit.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.BListViewListeCrit.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.BListViewListeCrit.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bColumnHeader2,
            this.bColumnHeader3,
            this.bColumnHeader4});
            this.BListViewListeCrit.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.BListViewListeCrit.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.BListViewListeCrit.Location = new System.Drawing.Point(12, 12);
            this.BListViewListeCrit.Name = "BListViewListeCrit";
            this.BListViewListeCrit.Size = new System.Drawing.Size(459, 206);
            this.BListViewListeCrit.TabIndex = 0;
            this.BListViewListeCrit.TailleHeader = 20;
            this.BListViewListeCrit.Tailleligne = 18;
            this.BListViewListeCrit.Text = "browse1";
            this.vToolTip.SetToolTip(this.BListViewListeCrit, "");
            this.BListViewListeCrit.TreeColumn = null;
            this.BListViewListeCrit.DoubleClick += new System.EventHandler(this.BListViewListeCrit_DoubleClick);
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.BListViewListeCrit;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.PosIndex = 0;
            this.bColumnHeader1.Width = 85;
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.BListViewListeCrit;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.PosIndex = 1;
            this.bColumnHeader2.Width = 85;
            // 
            // bColumnHeader3
            // 
            this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.ListView = this.BListViewListeCrit;
            this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.PosIndex = 2;
            this.bColumnHeader3.Width = 85;
            // 
            // bColumnHeader4
            // 
            this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader4.IconPackImg = null;
            this.bColumnHeader4.ListView = this.BListViewListeCrit;
            this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader4.PosIndex = 3;
            this.bColumnHeader4.Width = 85;
            // 
            // vButtonFermer
            // 
            this.vButtonFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonFermer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vButtonFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonFermer.IconSize = 32;
            this.vButtonFermer.Image = null;
            this.vButtonFermer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonFermer.ImageFromIconPack = "Fermer";
            this.vButtonFermer.Location = new System.Drawing.Point(396, 224);
            this.vButtonFermer.MultiLineLabel = true;
            this.vButtonFermer.Name = "vButtonFermer";
            this.vButtonFermer.Size = new System.Drawing.Size(75, 23);
            this.vButtonFermer.TabIndex = 2;
            this.vButtonFermer.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonFermer, "Ferme la fenêtre");
            this.vButtonFermer.UseVisualStyleBackColor = true;
            this.vButtonFermer.Click += new System.EventHandler(this.vButtonFermer_Click);
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonSelect.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.OK;
            this.vButtonSelect.IconSize = 32;
            this.vButtonSelect.Image = null;
            this.vButtonSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonSelect.ImageFromIconPack = "Ok";
            this.vButtonSelect.Location = new System.Drawing.Point(299, 224);
            this.vButtonSelect.MultiLineLabel = true;
            this.vButtonSelect.Name = "vButtonSelect";
            this.vButtonSelect.Size = new System.Drawing.Size(91, 23);
            this.vButtonSelect.TabIndex = 1;
            this.vButtonSelect.Text = "Sé&lectionner";
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            this.vButtonSelect.UseVisualStyleBackColor = true;
            this.vButtonSelect.Click += new System.EventHandler(this.vButtonSelect_Click);
            // 
            // SelectCritere
            // 
            this.AcceptButton = this.vButtonSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonFermer;
            this.ClientSize = new System.Drawing.Size(483, 259);
            this.Controls.Add(this.BListViewListeCrit);
            this.Controls.Add(this.vButtonSelect);
            this.Controls.Add(this.vButtonFermer);
            this.Name = "SelectCritere";
            this.Text = "Selection d\'un critère";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

		}
		#endregion
        private void vButtonSelect_Click(object sender, EventArgs e)
        {
            Selection();
        }

        private void BListViewListeCrit_DoubleClick(object sender, EventArgs e)
        {
            Selection();
        }

        private void vButtonFermer_Click(object sender, EventArgs e)
        {
            // The designer gives Fermer a DialogResult of Cancel and makes it the CancelButton, so
            // both this click and Escape end with Cancel and leave _NoIndex unchanged.
            Close();
        }

	}
}
