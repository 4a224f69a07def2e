using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using VegaControl;

namespace SaisieCodeBarres.Communication
{
	/// <summary>
	/// A question answered by one of several buttons: the button clicked gives its value (Selected) and OK.
	/// </summary>
	public class VMultiButton : VForm
	{
		FlowLayoutPanel _Boutons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };

		public object Selected { get; private set; }

		public VMultiButton(string Titre, string Message)
		{
			Text = Titre;
			Width = 320;
			Height = 260;
			_Boutons.Controls.Add(new Label { Text = Message, AutoSize = true });
			Controls.Add(_Boutons);
		}

		public void AddButton(string Texte, Image Image, object Valeur)
		{
			VButton b = new VButton { Text = Texte, Image = Image, Width = 280 };
			b.Click += (s, e) =>
			{
				Selected = Valeur;
				DialogResult = DialogResult.OK;
			};
			_Boutons.Controls.Add(b);
		}
	}
}
