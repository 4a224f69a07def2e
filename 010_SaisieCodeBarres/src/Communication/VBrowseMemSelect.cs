using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using ObnoTor;
using VegaControl;

namespace SaisieCodeBarres.Communication
{
	/// <summary>
	/// Choice of one line of a list held in memory (its text, its value): Selected is the line chosen with OK.
	/// </summary>
	public class VBrowseMemSelect : VForm
	{
		ListBox _Liste = new ListBox { Dock = DockStyle.Fill };

		public List<Tuple<string, object>> Liste
		{
			set
			{
				_Liste.Items.Clear();
				foreach (Tuple<string, object> t in value)
					_Liste.Items.Add(t);
				_Liste.DisplayMember = "Item1";
			}
		}

		public object Selected { get { return _Liste.SelectedItem; } }

		public VBrowseMemSelect(string Message)
		{
			Text = Message;
			Width = 420;
			Height = 300;
			VButton valider = new VButton { Text = LoadPack.Translate("Valider"), Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
			Controls.Add(_Liste);
			Controls.Add(valider);
			Controls.Add(new Label { Text = Message, Dock = DockStyle.Top, AutoSize = true });
		}
	}
}
