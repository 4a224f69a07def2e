using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AvTextBox
{
	/// <summary>
	/// Liste des valeurs d'une énumération (BListeEnum) dont le double-clic sur une ligne clique le bouton DoubleClic.
	/// </summary>
	public class AvListEnum : Listes.BListeEnum
	{
		/// <value>Bouton cliqué par un double-clic dans la liste, s'il est actif.</value>
		[Category("Comportement")]
		public Button DoubleClic { get; set; }

		public AvListEnum()
		{
			DoubleClick += delegate (object sender, EventArgs e)
			{
				if (DoubleClic != null && DoubleClic.Enabled)
					DoubleClic.PerformClick();
			};
		}
	}
}
