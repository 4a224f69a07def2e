/*
 * Lays out two store lookup fields and a validate button, then returns OK only when the checks on
 * both fields pass and they name different stores. Callers read the two chosen numbers afterwards.
 */
using System.Windows.Forms;
using AvTextBox;
using LoadResources;
using ObnoTor;
using VegaControl;

namespace SaisieCodeBarres.Communication
{
	/// <summary>
	/// Choice of the sending and receiving stores of a transfer downloaded from a handheld: OK when both are known and differ.
	/// </summary>
	public class VMagTransfertChooser : VForm
	{
		/// <summary>
		/// Public, so callers can preset or inspect the lookups before and after ShowDialog.
		/// </summary>
		public AvRechFile Emetteur = new AvRechFile { TableToUse = AvRechFile.table.Magasin, Width = 160 };
		public AvRechFile Recepteur = new AvRechFile { TableToUse = AvRechFile.table.Magasin, Width = 160 };

		public long SelectedEmetteur { get { return Emetteur.ChoixNo; } }
		public long SelectedRecepteur { get { return Recepteur.ChoixNo; } }

		public VMagTransfertChooser()
		{
			Text = LoadPack.Translate("Magasins du transfert");
			Width = 340;
			Height = 170;
			// With two columns, the label and field added for each store fill one row, and the
			// button takes the start of the third row.
			TableLayoutPanel t = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
			t.Controls.Add(new Label { Text = LoadPack.Translate("Magasin émetteur"), AutoSize = true });
			t.Controls.Add(Emetteur);
			t.Controls.Add(new Label { Text = LoadPack.Translate("Magasin récepteur"), AutoSize = true });
			t.Controls.Add(Recepteur);
			VButton valider = new VButton { Text = LoadPack.Translate("Valider") };
			valider.Click += (s, e) =>
			{
				// The checks short-circuit, so Recepteur is checked only if Emetteur passed. On
				// any failure the form simply stays open, with nothing shown by this handler.
				if (Emetteur.CheckMustExist(true) && Recepteur.CheckMustExist(true) && SelectedEmetteur != SelectedRecepteur)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			};
			t.Controls.Add(valider);
			Controls.Add(t);
		}
	}
}
