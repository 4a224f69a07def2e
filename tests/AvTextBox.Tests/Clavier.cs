using System;
using System.Windows.Forms;
using AvTextBox;

namespace AvTextBox.Tests
{
	static class Clavier
	{
		/// <summary>
		/// La saisie au clavier dans un champ de recherche : le texte tapé (touche relâchée), puis la tabulation.
		/// </summary>
		public static void Tape(AvAbstractRecherche Zone, string Texte)
		{
			Zone.vSaisieText.Focus();
			Zone.vSaisieText.Text = Texte;
			Message haut = Message.Create(Zone.vSaisieText.Handle, 0x0101, (IntPtr)Keys.D1, IntPtr.Zero);
			Zone.vSaisieText.WindowTarget.OnMessage(ref haut);
			Message tab = Message.Create(Zone.vSaisieText.Handle, 0x0100, (IntPtr)Keys.Tab, IntPtr.Zero);
			Zone.vSaisieText.PreProcessMessage(ref tab);
		}
	}
}
