/*
 * A dialog that lists each code with its entered quantity, its planned quantity and their
 * difference. The user either goes on with the update (OK) or cancels; the caller reads
 * DialogResult after showing it. The list is public so callers can reach the rows.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using ObnoTor;
using piu_GestionStock.Metier.Mouvement;

namespace Mouvements.Mvt
{
	/// <summary>
	/// Differences between the codes entered and the planned transfers, shown before the update: OK goes on with it.
	/// </summary>
	public class ControleMaj : VForm
	{
		public ListView Liste = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

		public ControleMaj(List<MetierMvt.MetierDiff> Diffs)
		{
			Text = LoadPack.Translate("Contrôle avant mise à jour");
			Width = 520;
			Height = 360;
			Liste.Columns.Add(LoadPack.Translate("Code"), 160);
			Liste.Columns.Add(LoadPack.Translate("Saisi"), 90);
			Liste.Columns.Add(LoadPack.Translate("Prévu"), 90);
			Liste.Columns.Add(LoadPack.Translate("Ecart"), 90);
			foreach (MetierMvt.MetierDiff d in Diffs)
				Liste.Items.Add(new ListViewItem(new[] { d.Code, d.QteSaisie.ToString(), d.QtePrevue.ToString(), (d.QteSaisie - d.QtePrevue).ToString() }));
			// Right-to-left flow puts the first button added, Cancel, at the far right with the
			// update button to its left.
			FlowLayoutPanel boutons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
			Button annuler = new Button { Text = LoadPack.Translate("Annuler"), DialogResult = DialogResult.Cancel };
			Button valider = new Button { Text = LoadPack.Translate("Mettre à jour"), DialogResult = DialogResult.OK };
			annuler.Click += (s, e) => Close();
			valider.Click += (s, e) => Close();
			boutons.Controls.Add(annuler);
			boutons.Controls.Add(valider);
			Controls.Add(Liste);
			Controls.Add(boutons);
			// Enter acts as the update button and Escape as Cancel; each sets the matching
			// DialogResult.
			AcceptButton = valider;
			CancelButton = annuler;
		}
	}
}
