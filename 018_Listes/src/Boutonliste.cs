using System.Windows.Forms;

namespace Listes
{
	public class Boutonliste : Button
	{
		public Boutonliste()
			: base()
		{
			// The button is not selectable, so clicking it in a list row leaves focus where it
			// was.
			SetStyle(ControlStyles.Selectable, false);
			// A flat style lets the button blend into the list row it sits in.
			FlatStyle = FlatStyle.Flat;
		}
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur -- ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.TabStop = false;  
		}
	}
}
