/*
 * The constructor builds the dialog from the caller's log entry and the rights to check, and the
 * OK button drives the rest. Its handler opens a new RepStream with the typed name and password.
 * It then checks every requested right against that session's rights and closes the session.
 * Writing the log and closing with OK are chained after the check, in the OnNoError step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DesignProgress;
using IOLicence;
using LienSGBDM;
using LoadResources;
using ObnoTor;
using RepClient;
using RepMetier.MsgLog;
using TemplateObjet;
using VegaControl;

namespace Polaris.Utilitaires
{
	/// <summary>
	/// Demande d'autorisation avant une opération sensible : un utilisateur qui a les droits
	/// demandés s'identifie ; le service de réplication vérifie son mot de passe et rend ses droits.
	/// Autorisée, l'opération est journalisée et la fenêtre se ferme avec OK.
	/// </summary>
	public class DemandePW : VForm
	{
		private readonly UMsgLogCSTRights _Log;
		private readonly List<QDroit> _Droits;
		public readonly VTextBox vTextBoxUtilisateur = new VTextBox { Location = new Point(130, 8), Width = 180 };
		public readonly VTextBox vTextBoxMotDePasse = new VTextBox { Location = new Point(130, 36), Width = 180, UseSystemPasswordChar = true };
		public readonly VButton vButtonOK = new VButton { Location = new Point(154, 68), Width = 75 };
		public readonly VButton vButtonAnnuler = new VButton { Location = new Point(235, 68), Width = 75 };

		public DemandePW(ContexteFrontEnd Contexte, UMsgLogCSTRights Msglog, List<QDroit> Droits)
		{
			_Log = Msglog;
			_Droits = Droits;
			Text = LoadPack.Translate("Autorisation");
			ClientSize = new Size(320, 100);
			// The name box starts with the log entry's user; a null user gives an empty box.
			vTextBoxUtilisateur.Text = Msglog.Utilisateur ?? "";
			vButtonOK.Text = LoadPack.Translate("OK");
			vButtonAnnuler.Text = LoadPack.Translate("Annuler");
			Controls.Add(new VLabel { Text = LoadPack.Translate("Utilisateur"), Location = new Point(8, 11), AutoSize = true });
			Controls.Add(new VLabel { Text = LoadPack.Translate("Mot de passe"), Location = new Point(8, 39), AutoSize = true });
			Controls.AddRange(new Control[] { vTextBoxUtilisateur, vTextBoxMotDePasse, vButtonOK, vButtonAnnuler });
			vButtonOK.Click += vButtonOK_Click;
			vButtonAnnuler.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
		}

		private void vButtonOK_Click(object sender, EventArgs e)
		{
			// The name is trimmed but the password is taken as typed, so leading or trailing
			// spaces are part of it.
			string utilisateur = vTextBoxUtilisateur.Text.Trim(), motDePasse = vTextBoxMotDePasse.Text;
			// Host and port of the replicator are joined as "host:port"; for example, srv and 4000
			// give "srv:4000".
			string hote = SGBDM.Replicateur.Host + ":" + SGBDM.Replicateur.Port;
			new Traitment(LoadPack.Translate("Vérification de l'autorisation")).OnDo((t, s) =>
			{
				RepStream verification = new RepStream();
				try
				{
					// Opening the session with the typed credentials is the password check; with
					// an empty _Droits list it is the only check.
					verification.OpenMultiHosts(t, hote, utilisateur, motDePasse, new OpenConfig());
					// Each requested right must be fully held; the first one missing ends the
					// check with an LException naming the user.
					foreach (QDroit d in _Droits)
						if (!verification.CurrentRights.ContainsAll(d.DroitRc))
							throw new LException("L'utilisateur «{0}» n'a pas le droit demandé", utilisateur);
				}
				finally
				{
					// The verification session is closed whether the check passed or threw.
					verification.Close();
				}
			}).OnNoError(t =>
			{
				// Logging and closing are chained in OnNoError rather than in OnDo, so they come
				// after the check and not as part of it.
				_Log.InsertLog();
				DialogResult = DialogResult.OK;
				Close();
			}).BeginExecute(this);
		}
	}
}
