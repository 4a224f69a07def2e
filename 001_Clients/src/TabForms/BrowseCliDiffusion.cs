/*
 * Shows a list of Diffusion entries in one checkbox column whose state mirrors each entry's Actif
 * flag. Ticking a row writes Actif back to that entry. A checkbox placed in the column header
 * checks or unchecks every row at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Listes;
using VegaControl;
using static torbeZo.MetierClient;

namespace Clients.TabForms
{
	internal class BrowseCliDiffusion : BrowseMem<Diffusion>
	{

		VCheckBox vCheckDif;
		BColumnHeader bLibelle = new BColumnHeader();

		public BrowseCliDiffusion() : base()
		{

			bLibelle.Text = "Toutes les listes de diffusion";
			bLibelle.CheckBox = true;
			bLibelle.CheckRond = false;
			bLibelle.Width = 280;
			this.Columns.Add(bLibelle);
			ActiveSelection = false;
			MultiSelect = false;

			vCheckDif = new VCheckBox();
			vCheckDif.Text = "";
			vCheckDif.Location = new Point(4, 00);
			vCheckDif.Width = 15;

			// The 15-pixel left margin matches the 15-pixel width given to vCheckDif, leaving room
			// for the header checkbox.
			bLibelle.MargeColumn = new Rectangle(15, 0, 80, 0);
			bLibelle.Font = new Font(bLibelle.Font, FontStyle.Italic);
			
			AppelLigneParLigne += delegate(System.Collections.Generic.List<Diffusion> Liste, Diffusion DonneeDansListe, BListViewItem Ligne)
				{
					// Each row's cell is Checked when the entry's Actif is true and Unchecked
					// otherwise, and its text is the entry's Libelle.
					Ligne.data[bLibelle.Index].Check = (DonneeDansListe.Actif) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
					Ligne.data[bLibelle.Index].donnee = DonneeDansListe.Libelle;
				};

			EvCheckBoxChange += delegate(object sender, EventArgsCheckBox e)
				{
					// The Diffusion object is read from the cell at index Columns.Count, one past
					// the last column. Its Actif is set to whether the changed cell is now
					// Checked.
					foreach(BListViewItem l in e.Items)
					{
						((Diffusion)l.data[this.Columns.Count].donnee).Actif = l.data[e.Column.Index].Check == System.Windows.Forms.CheckState.Checked;
					}
				};
			vCheckDif.CheckedChanged += delegate(object sender, EventArgs e)
				{
					if(vCheckDif.Checked)
						this.CheckBoxAll(bLibelle);
					else
						this.UnCheckBoxAll(bLibelle);
				};

		}

		protected override void LoadBrowse()
		{
			base.LoadBrowse();
			// The header checkbox is attached to the column only after the base load has run.
			bLibelle.AddControl(vCheckDif);
		}

		#region InitializeComponent

		private void InitializeComponent()
		{
			this.vCheckDif = new VegaControl.VCheckBox();
			this.SuspendLayout();
			// 
			// vPanelRecherche
			// 
			this.vPanelRecherche.Size = new System.Drawing.Size(0, 26);
			// 
			// vCheckDif
			// 
			this.vCheckDif.AutoSize = true;
			this.vCheckDif.ImageFromIconPack = null;
			this.vCheckDif.Location = new System.Drawing.Point(0, 0);
			this.vCheckDif.Name = "vCheckDif";
			this.vCheckDif.Size = new System.Drawing.Size(104, 24);
			this.vCheckDif.TabIndex = 0;
			this.vCheckDif.UseVisualStyleBackColor = false;
			// 
			// BrowseCliDiffusion
			// 
			this.Controls.SetChildIndex(this.vPanelRecherche, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
