using System.Windows.Forms;
using LoadResources;

namespace ObnoTor
{
	/// <summary>
	/// Message boxes of the program, their texts translated.
	/// </summary>
	public static class VBoxForm
	{
		public static void UErreur(string Message)
		{
			MessageBox.Show(LoadPack.Translate(Message), LoadPack.Translate("Erreur"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
