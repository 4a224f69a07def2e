using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using ObnoTor;
using VegaControl;
using piu_GestionStock.Metier.Mouvement;

namespace SaisieCodeBarres.Transfert
{
	/// <summary>
	/// Choice of the pending store movements (ListTransfert) to link to a transfer entry: OK gives their numbers.
	/// </summary>
	public class SelectionTransfert : VForm
	{
		ListTransfert _Liste = new ListTransfert { Dock = DockStyle.Fill };

		public List<string> No_MvtMagasins { get { return _Liste.No_MvtMagasins; } }

		public SelectionTransfert(MetierMvt.TypeUniversalMvt Type)
		{
			Text = LoadPack.Translate("Sélection des transferts");
			Width = 800;
			Height = 500;
			VButton selection = new VButton { Text = LoadPack.Translate("Sélectionner"), Dock = DockStyle.Bottom };
			selection.Click += (s, e) =>
			{
				_Liste.Valide();
				if (DialogResult == DialogResult.OK)
					Close();
			};
			_Liste.BSelect = selection;
			_Liste.ForceTypeRealMvt = Type;
			Controls.Add(_Liste);
			Controls.Add(selection);
		}
	}
}
