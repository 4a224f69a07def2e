using System;
using System.Drawing;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using NetworkLayer.Comm;
using ObnoTor;
using RepClient;
using VegaControl;

namespace BaseSetup.Profils
{
	/// <summary>
	/// Changement du mot de passe de l'utilisateur connecté : le service de réplication, qui garde
	/// les mots de passe, reçoit l'ancien et le nouveau (requête PASSWORD).
	/// </summary>
	public class ChangePassword : VForm
	{
		public readonly VTextBox vTextBoxAncien = new VTextBox { Location = new Point(180, 8), Width = 180, UseSystemPasswordChar = true };
		public readonly VTextBox vTextBoxNouveau = new VTextBox { Location = new Point(180, 36), Width = 180, UseSystemPasswordChar = true };
		public readonly VTextBox vTextBoxConfirmation = new VTextBox { Location = new Point(180, 64), Width = 180, UseSystemPasswordChar = true };
		public readonly VButton vButtonOK = new VButton { Location = new Point(204, 96), Width = 75 };
		public readonly VButton vButtonAnnuler = new VButton { Location = new Point(285, 96), Width = 75 };

		public ChangePassword()
		{
			Text = LoadPack.Translate("Changer mon mot de passe");
			ClientSize = new Size(370, 128);
			Controls.Add(new VLabel { Text = LoadPack.Translate("Mot de passe actuel"), Location = new Point(8, 11), AutoSize = true });
			Controls.Add(new VLabel { Text = LoadPack.Translate("Nouveau mot de passe"), Location = new Point(8, 39), AutoSize = true });
			Controls.Add(new VLabel { Text = LoadPack.Translate("Confirmation"), Location = new Point(8, 67), AutoSize = true });
			vButtonOK.Text = LoadPack.Translate("OK");
			vButtonAnnuler.Text = LoadPack.Translate("Annuler");
			Controls.AddRange(new System.Windows.Forms.Control[] { vTextBoxAncien, vTextBoxNouveau, vTextBoxConfirmation, vButtonOK, vButtonAnnuler });
			vButtonOK.Click += vButtonOK_Click;
			vButtonAnnuler.Click += (s, e) => Close();
		}

		private void vButtonOK_Click(object sender, EventArgs e)
		{
			if (vTextBoxNouveau.Text == "")
			{
				new VCtrlHotSpot(vTextBoxNouveau);
				return;
			}
			if (vTextBoxConfirmation.Text != vTextBoxNouveau.Text)
			{
				new VCtrlHotSpot(vTextBoxConfirmation, LoadPack.Translate("La confirmation diffère du nouveau mot de passe"));
				return;
			}
			string ancien = vTextBoxAncien.Text, nouveau = vTextBoxNouveau.Text;
			new Traitment(LoadPack.Translate("Changement du mot de passe")).OnDo((t, s) =>
			{
				RepMessage answer = SGBDM.Replicateur.Send(t, VNWPacket.BuildQuery("PASSWORD", ancien + "\n" + nouveau));
				if (answer.AnswerCode != RepAnswerCode.OK)
					throw answer.GetException();
			}).OnNoError(t => Close()).BeginExecute(this);
		}
	}
}
