using System.Drawing;
using System.Windows.Forms;

namespace GestionVte.Tactile
{
	/// <summary>
	/// Touch keypad of the sale sheet: one button per key, Taille pixels square, laid in one column
	/// (Vertical) or one row; a press sends the key's keystrokes to the control that has the focus.
	/// </summary>
	public class ControleTactile : UserControl
	{
		public void Build(ToucheTactiles Touches, int Taille, bool Vertical)
		{
			SuspendLayout();
			Controls.Clear();
			int i = 0;
			foreach (ToucheTactile touche in Touches)
			{
				Button b = new Touche();
				b.Text = touche.Libelle;
				b.Size = new Size(Taille, Taille);
				b.Location = Vertical ? new Point(0, i * Taille) : new Point(i * Taille, 0);
				b.TabStop = false;
				string touches = touche.Touches;
				b.Click += delegate { SendKeys.Send(touches); };
				Controls.Add(b);
				i++;
			}
			Size = Vertical ? new Size(Taille, i * Taille) : new Size(i * Taille, Taille);
			ResumeLayout();
		}

		/// <summary>A button that never takes the focus, so the keystrokes reach the entry.</summary>
		private class Touche : Button
		{
			public Touche() { SetStyle(ControlStyles.Selectable, false); }
		}
	}
}
