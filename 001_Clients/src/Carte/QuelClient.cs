/*
 * Asks for a destination client and moves the member in No_Membre to it. The dialog result stays
 * Abort unless the database action reaches its second callback.
 */
using System;
using System.Windows.Forms;
using DesignProgress;
using RepGestionBase;
using LienSGBDM;
using VegaControl;
using VegaControl.Templates;
using torbeZo;

namespace Clients.Carte
{
	public partial class QuelClient : ObnoTor.VForm 
	{
		public QuelClient()
		{
			InitializeComponent();
			
			DialogResult = DialogResult.Abort;
		}
		
		private void vAnnule_Click(object sender, EventArgs e)
		{
			Close();
		}

		public string No_Membre = "";

		private void vOk_Click(object sender, EventArgs e)
		{
			if (avClient1.CheckMustExist(true)) 
			{
				// The caller must set No_Membre to a numeric string, because empty text makes
				// Convert.ToInt64 throw.
				long no_de     =	Convert.ToInt64(No_Membre);
				long no_vers   =	avClient1.NextChoix.Value;
				SGBDM.Action(this, c =>
				{
					MetierClient.ToMembre(c, no_de, no_vers);					
				}, t => 
				{
					DialogResult = DialogResult.OK;
					Kill();
				}, null);
			}
		}
	}
}
