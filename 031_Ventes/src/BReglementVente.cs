/*
 * Shows a list of ModReg payment entries in three columns: payment label, extra payment data and
 * amount. The constructor builds the columns, fills each row from its entry, and sets the edit
 * styles and euro formatting for the two editable columns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Listes;
using static evroBex.MetierDebit;

namespace Ventes
{
	public class BReglementVente : BrowseMem<ModReg>
	{
		private Listes.BColumnHeader cReg;

		private Listes.BColumnHeader cDonneeReg;

		private Listes.BColumnHeader cMontant;

		public Listes.BColumnHeader Montant => cMontant;

		public Listes.BColumnHeader DonneeReg => cDonneeReg;

		public BReglementVente()
			: base()
		{
			InitializeComponent();
			base.AppelLigneParLigne += delegate(List<ModReg> Liste, ModReg DonneeDansListe, BListViewItem Ligne)
			{
				ModReg modReg = DonneeDansListe;
				Ligne.data[cReg.Index].donnee = modReg.LibelleLongReg;
				Ligne.data[cDonneeReg.Index].donnee = (object[])modReg.DataReg;
				// The amount cell holds a two-element array, with RgSaisie first and Rg second.
				Ligne.data[cMontant.Index].donnee = new object[2] { modReg.RgSaisie, modReg.Rg };
			};
			DonneeReg.procStyle = EditBoxDonneeReg.PTDonneeReg;
			DonneeReg.FormatChamp = DalvaFen.ColumnCasing.EuroAvecMonnaie;
			Montant.procStyle = EditBoxDonneeReg.PTValeurReg;
			Montant.FormatChamp = DalvaFen.ColumnCasing.EuroAvecMonnaie;
			// This runs after InitializeComponent, so Columns.Count is already three and the total
			// row gets one cell per column.
			donneeTotal = new BListViewItem(Columns.Count);
		}

		private void InitializeComponent()
		{
			cReg = new BColumnHeader();
			cDonneeReg = new BColumnHeader();
			cMontant = new BColumnHeader();
			base.Columns.AddRange(new BColumnHeader[3] { cReg, cDonneeReg, cMontant });
			cReg.AutoTrie = false;
			cReg.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cReg.ColForeColor = System.Drawing.Color.Black;
			cReg.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cReg.ForeColor = System.Drawing.SystemColors.ControlText;
			cReg.FormatChamp = DalvaFen.ColumnCasing.Normal;
			cReg.IconPackImg = null;
			cReg.InfoToolTip = "Type de règlement";
			cReg.ListView = this;
			cReg.MargeColumn = new Rectangle(0, 0, 0, 0);
			cReg.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cReg.Text = "Règlement";
			cReg.Width = 100;
			cDonneeReg.AutoTrie = false;
			cDonneeReg.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cDonneeReg.ColForeColor = System.Drawing.Color.Black;
			cDonneeReg.ColonneEdit = true;
			cDonneeReg.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cDonneeReg.ForeColor = System.Drawing.SystemColors.ControlText;
			cDonneeReg.IconPackImg = null;
			cDonneeReg.InfoToolTip = "Données supplémentaires à fournir pour certains règlements";
			cDonneeReg.ListView = this;
			cDonneeReg.MargeColumn = new Rectangle(0, 0, 0, 0);
			cDonneeReg.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cDonneeReg.Text = "Données règlement";
			cDonneeReg.TypeSaisie = 2;
			cDonneeReg.Width = 119;
			cMontant.AutoTrie = false;
			cMontant.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			cMontant.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cMontant.ColForeColor = System.Drawing.Color.Black;
			cMontant.ColonneEdit = true;
			cMontant.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cMontant.ForeColor = System.Drawing.SystemColors.ControlText;
			cMontant.FormatChamp = DalvaFen.ColumnCasing.EuroAvecMonnaie;
			cMontant.IconPackImg = null;
			cMontant.InfoToolTip = "Montant";
			cMontant.ListView = this;
			cMontant.MargeColumn = new Rectangle(0, 0, 0, 0);
			cMontant.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cMontant.Text = "Montant";
			cMontant.TypeSaisie = 1;
			cMontant.Width = 80;
		}
	}
}
