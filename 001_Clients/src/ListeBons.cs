/*
 * Lists the vouchers of one customer, or of every member of that customer's household, under the
 * host window's current customer. The browse starts on the filter "false" and lists nothing until
 * ContextControlChanged rebuilds the filter from the host. The host can be a ClientsModif, a
 * MembreModif or the customer browse, and each one supplies the reference and the household choice
 * in its own way. An empty reference removes the tab altogether.
 */
using System;
using System.Windows.Forms;
using Browse;
using DalvaFen;
using ObnoTor.FormFlottante;
using VegaControl;

namespace Clients
{
	/// <summary>
	/// Slips tab: the vouchers (table bon) of the customer, or of his whole household when the host asks for it:
	/// code, label, amount, issue, validity and return dates.
	/// </summary>
	public class ListeBons : TabForm
	{
		private Browse.Browse browseBons;

		public ListeBons()
		{
			browseBons = new Browse.Browse();
			browseBons.Columns.AddRange(new Listes.BColumnHeader[] {
				_Colonne("cod.code", "Code", 110, ColumnCasing.Upper),
				_Colonne("b.libelle", "Libellé", 150, ColumnCasing.Normal),
				_Colonne("b.montant", "Montant", 70, ColumnCasing.Monetaire),
				_Colonne("b.date_emis", "Emission", 80, ColumnCasing.Date),
				_Colonne("b.date_validite", "Validité", 80, ColumnCasing.Date),
				_Colonne("b.date_retour", "Retour", 80, ColumnCasing.Date) });
			browseBons.Dock = DockStyle.Fill;
			browseBons.Name = "browseBons";
			browseBons.GuidBrowse = "{3F7A2D1B-8C4E-4B6A-9D25-1E0F7C3A8B64}";
			browseBons.SqlAddTable = "bon AS b LEFT JOIN code AS cod ON (cod.no_code = b.no_code)";
			browseBons.SqlChampDeReference = "b.no_bon";
			// "false" matches no row; it stays the filter until a customer is known.
			browseBons.SqlAddWhere = "false";
			// An empty entry form type leaves the vouchers read-only in this tab.
			browseBons.TypeFormSaisie = "";
			browseBons.Text = "Liste des bons du client";
			Controls.Add(browseBons);
			Name = "ListeBons";
			Size = new System.Drawing.Size(650, 247);
			Titre = "Bons";
		}

		BrowseColumnHeader _Colonne(string Champ, string Titre, int Largeur, ColumnCasing Format)
		{
			return new BrowseColumnHeader { ChampSQL = Champ, Text = Titre, Width = Largeur, FormatChamp = Format, ListView = browseBons };
		}

		/// <summary>
		/// Doubles each single quote so the reference text stays within the quoted SQL literal it
		/// is placed in.
		/// </summary>
		private static string _EscapeSql(object value)
		{
			return Convert.ToString(value).Replace("'", "''");
		}

		public override void ContextControlChanged(Control ContextControl, bool IsVisible)
		{
			// Any other host gives null here, which differs from "", so the tab stays in place.
			string Ref = ContextControl is ClientsModif ? (ContextControl as ClientsModif).Reference : ContextControl is MembreModif ? (ContextControl as MembreModif).Reference : null;
			// A customer or member still being created has no slips: the tab leaves its tab control.
			if (Ref == "")
			{
				if (ModeFenetre)
					Encrage();
				if (TabPageInsert.Parent != null)
					(TabPageInsert.Parent as VTabControl).TabPages.Remove(TabPageInsert);
				return;
			}
			// A hidden tab keeps its old filter; it is rebuilt the next time it is shown.
			if (!IsVisible)
				return;
			bool famille = false;
			if (ContextControl is Browse.Browse)
			{
				Browse.Browse b = ContextControl as Browse.Browse;
				// With no valid selected row the reference becomes null, and the filter below
				// falls back to "false".
				Ref = b.SelectValide() ? Convert.ToString(b.ChampDeReference) : null;
				// A browse host is taken to be inside a ListeClients form; the household view is
				// on when vCheckBoxChefs is unchecked.
				famille = !((ListeClients)ContextControl.FindForm()).vCheckBoxChefs.Checked;
			}
			else if (ContextControl is ClientsModif)
				famille = (ContextControl as ClientsModif).vCheckCompte.Checked;
			if (Ref == null)
				browseBons.SqlAddWhere = "false";
			else if (famille)
				browseBons.SqlAddWhere = $"b.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN (SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{_EscapeSql(Ref)}'))";
			else
				browseBons.SqlAddWhere = $"b.no_membre = '{_EscapeSql(Ref)}'";
			browseBons.GeneListe();
		}
	}
}
