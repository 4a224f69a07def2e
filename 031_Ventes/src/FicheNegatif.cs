/*
 * The form lists the current store's articles with negative stock, by model and size. The browse
 * builds its query from the table, order and column fields set in InitializeComponent plus the
 * filter added in the constructor, and it loads once the form is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using DalvaFen;
using LienSGBDM;
using Listes;
using ObnoTor;
using VegaControl.Templates;

namespace Ventes
{
	/// <summary>
	/// Articles du magasin courant en stock négatif (ceux que compte INegatifPlugin.CountNegatif).
	/// </summary>
	public class FicheNegatif : VForm
	{
		private System.ComponentModel.IContainer components;
		private Browse.Browse browse1;
		private BrowseColumnHeader bModele;
		private BrowseColumnHeader bTaille;
		private BrowseColumnHeader bStock;
		private VButtonTemplate vFermer;

		public FicheNegatif()
		{
			InitializeComponent();
			// Convert.ToInt64 turns the store number into a number before it is written into the
			// SQL text.
			browse1.SqlAddWhere = "a.stock < 0 AND a.no_magasin = " + Convert.ToInt64(SGBDM.Replicateur.CurrentToken.NoMagasin);
		}

		private void FicheNegatif_Shown(object sender, EventArgs e)
		{
			browse1.ActiveFocus = true;
			// The list is loaded only on Shown, after the constructor has set the filter.
			browse1.GeneListe();
		}

		private void vFermer_Click(object sender, EventArgs e)
		{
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
			this.components = new System.ComponentModel.Container();
			this.browse1 = new Browse.Browse();
			this.bModele = new BrowseColumnHeader();
			this.bTaille = new BrowseColumnHeader();
			this.bStock = new BrowseColumnHeader();
			this.vFermer = new VButtonTemplate();
			this.SuspendLayout();
			this.browse1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.browse1.Columns.AddRange(new BColumnHeader[] { this.bModele, this.bTaille, this.bStock });
			this.browse1.Location = new Point(12, 12);
			this.browse1.Name = "browse1";
			this.browse1.Size = new Size(460, 380);
			this.browse1.SqlAddTable = "article AS a LEFT JOIN critmod AS cm ON (cm.no_critmod = a.no_critmod) LEFT JOIN libtaille AS t ON (t.no_libtaille = a.no_libtaille)";
			this.browse1.SqlAddOrder = "cm.libelle, t.ordre";
			this.browse1.SqlChampDeReference = "a.no_article";
			this.browse1.TreeColumn = null;
			this.bModele.ChampSQL = "cm.libelle";
			this.bModele.ListView = this.browse1;
			this.bModele.Text = "Modèle";
			this.bModele.Width = 250;
			this.bTaille.ChampSQL = "t.libelle";
			this.bTaille.ListView = this.browse1;
			this.bTaille.Text = "Taille";
			this.bTaille.Width = 80;
			this.bStock.ChampSQL = "a.stock";
			this.bStock.ColAlign = ContentAlignment.MiddleRight;
			this.bStock.FormatChamp = ColumnCasing.Integer;
			this.bStock.ListView = this.browse1;
			this.bStock.Text = "Stock";
			this.bStock.Width = 80;
			this.vFermer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.vFermer.ButtonTemplate = VButtonTemplateType.Cancel;
			this.vFermer.Location = new Point(372, 400);
			this.vFermer.Name = "vFermer";
			this.vFermer.TabIndex = 1;
			this.vFermer.Click += this.vFermer_Click;
			this.ClientSize = new Size(484, 436);
			this.Controls.Add(this.browse1);
			this.Controls.Add(this.vFermer);
			this.Name = "FicheNegatif";
			this.Text = "Articles en stock négatif";
			this.Shown += this.FicheNegatif_Shown;
			this.ResumeLayout(false);
		}
	}
}
