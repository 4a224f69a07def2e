/*
 * A dialog that lists non-cancelled supplier orders with a checkbox each. The list is filled from
 * the database when the form loads. The order number is kept in each row's Tag so GetMultiCde can
 * return the ticked orders after OK. Without Multi, ticking one row unticks the others.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LienSGBDM;
using LoadResources;
using ObnoTor;

namespace Mouvements.ReceptionSurCommande
{
	/// <summary>
	/// Choice of the supplier orders (entcde, not cancelled) a receipt is made on, those of the collection first when
	/// one is given; GetMultiCde gives the numbers of the orders ticked (one only without Multi).
	/// </summary>
	public class SelectionCde : VForm
	{
		/// <summary>
		/// Each row's Tag holds the order number as a string; the visible columns are the code,
		/// label and date.
		/// </summary>
		ListView _Liste = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };

		public SelectionCde(bool Multi, long? No_Collection)
		{
			Text = LoadPack.Translate("Sélection des commandes");
			Width = 560;
			Height = 400;
			_Liste.Columns.Add(LoadPack.Translate("Commande"), 100);
			_Liste.Columns.Add(LoadPack.Translate("Libellé"), 260);
			_Liste.Columns.Add(LoadPack.Translate("Date"), 120);
			if (!Multi)
				_Liste.ItemCheck += (s, e) => { if (e.NewValue == CheckState.Checked) foreach (ListViewItem i in _Liste.CheckedItems) i.Checked = false; };
			Button valider = new Button { Text = LoadPack.Translate("Valider"), Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
			valider.Click += (s, e) => Close();
			Controls.Add(_Liste);
			Controls.Add(valider);
			Load += (s, e) =>
			{
				// In the designer no query is made and the list stays empty.
				if (Parametre.Params.DesignMode)
					return;
				List<ListViewItem> lignes = new List<ListViewItem>();
				// Orders of the given collection sort first, then newest date, then highest
				// number. With no collection, 0 is passed as the collection number. Rows are
				// gathered in a local list and added in one AddRange in the last delegate.
				SGBDM.Action(this, c => c.SqlForEach("SELECT no_entcde, code_ent, libelle, date_ent FROM entcde WHERE annulation = false "
					+ "ORDER BY (no_collection = {0}) DESC, date_ent DESC, no_entcde DESC", d =>
					lignes.Add(new ListViewItem(new[] { Convert.ToString(d[1]), Convert.ToString(d[2]), Convert.ToString(d[3]) }) { Tag = Convert.ToString(d[0]) }),
					No_Collection ?? 0), t => _Liste.Items.AddRange(lignes.ToArray()));
			};
		}

		public List<string> GetMultiCde()
		{
			List<string> cdes = new List<string>();
			// An empty list is returned unless the dialog was closed with OK.
			if (DialogResult == DialogResult.OK)
				foreach (ListViewItem i in _Liste.CheckedItems)
					cdes.Add((string)i.Tag);
			return cdes;
		}
	}
}
