using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LienSGBDM;
using Polaris.Connexion;
using Polaris.Utilitaires;
using Xunit;

namespace Polaris.Tests
{
	/// <summary>
	/// Les utilitaires du programme : l'attribution du numéro de caisse, la demande de support, la restauration de la base.
	/// </summary>
	public class UtilitairesTests : IClassFixture<Session>, IDisposable
	{
		readonly Session _S;
		/// <summary>Les boîtes de message affichées ; la question de l'envoi au support reçoit Oui, les autres sont fermées.</summary>
		readonly List<string> _Messages = new List<string>();
		readonly Timer _Boites = new Timer { Interval = 200 };

		public UtilitairesTests(Session s)
		{
			_S = s;
			_Boites.Tick += (o, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
				{
					string texte = Convert.ToString(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
					_Messages.Add(texte);
					Button oui = f.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
					if (texte.Contains("Souhaitez-vous continuer") && oui != null)
						oui.PerformClick();
					else
						f.Close();
				}
			};
			_Boites.Start();
		}

		public void Dispose()
		{
			_Boites.Dispose();
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != _S.Principale).ToArray())
				f.Close();
			Application.DoEvents();
		}

		static T Champ<T>(object Objet, string Nom)
		{
			return (T)Objet.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Objet);
		}

		/// <summary>
		/// Le numéro de caisse que demande la connexion quand le service le réclame (ConnectionUtilisateur.AskForCaisse) :
		/// le numéro saisi, validé par OK, est rendu.
		/// </summary>
		[Fact]
		public void Le_numero_de_caisse_saisi_est_rendu_par_OK()
		{
			MethodInfo demande = typeof(ConnectionUtilisateur).GetMethod("AskForCaisse", BindingFlags.NonPublic | BindingFlags.Static);
			foreach (int caisse in new[] { 7, 12 })
			{
				CaisseBinder validee = null;
				using (Timer t = new Timer { Interval = 200 })
				{
					t.Tick += (o, e) =>
					{
						CaisseBinder f = Application.OpenForms.OfType<CaisseBinder>().FirstOrDefault(b => b.Visible);
						// OK resté sans effet : la fenêtre est fermée
						if (f != null && f == validee)
							f.Close();
						else if (f != null)
						{
							validee = f;
							Champ<NumericUpDown>(f, "vNoCaisse").Value = caisse;
							Champ<Button>(f, "vButtonOK").PerformClick();
						}
					};
					t.Start();
					Assert.Equal(caisse, demande.Invoke(null, new object[] { null, new object[0] }));
				}
			}
		}

		/// <summary>
		/// La demande de support (son entrée de menu, hors connexion comme la copie d'écran) part de l'adresse de
		/// l'utilisateur vers le serveur de courrier du support (mail.support.example, ici 127.0.0.1:25).
		/// </summary>
		[Fact]
		public void La_demande_de_support_part_de_l_adresse_de_l_utilisateur()
		{
			const string Serveur = "mail.support.example";
			bool nomme = !File.ReadAllText("/etc/hosts").Contains(Serveur);
			if (nomme)
				File.AppendAllText("/etc/hosts", "127.0.0.1 " + Serveur + "\n");
			PropertyInfo etat = typeof(RepClient.RepStream).GetProperty("LinkState");
			object avant = etat.GetValue(SGBDM.Replicateur);
			etat.GetSetMethod(true).Invoke(SGBDM.Replicateur, new object[] { DalvaFen.Constantes.StreamState.Disconnected });
			try
			{
				using (norroZo.Tests.SmtpResponder smtp = new norroZo.Tests.SmtpResponder(25))
				{
					foreach (string[] demande in new[] { new[] { "alice@magasin.example", "Le tiroir-caisse ne s'ouvre plus" }, new[] { "bruno@magasin.example", "Les tickets sortent blancs" } })
					{
						SGBDM.Replicateur.CurrentUser.Email = demande[0];
						Form f = Session.Menu("&Utilitaires|&Support technique", "SupportForm");
						// Les informations système, relevées sous Unix : la mémoire lue, et non la valeur maximale d'un entier
						Assert.Matches("Mémoire physique disponible : [0-9]+ Mégas", Champ<TextBox>(f, "vTextBoxIS").Text);
						Assert.DoesNotContain(int.MaxValue.ToString(), Champ<TextBox>(f, "vTextBoxIS").Text);
						Champ<TextBox>(f, "vTextBoxPB").Text = demande[1];
						int messages = _Messages.Count;
						Champ<Button>(f, "vButtonSendTo").PerformClick();
						Session.Attendre(() => f.IsDisposed || _Messages.Count > messages + 1, "envoi de la demande");
						Assert.True(f.IsDisposed, string.Join("\n", _Messages));
					}
					Assert.Equal(new[] { "From: alice@magasin.example", "From: bruno@magasin.example" }, smtp.Messages.Select(m => m.Split('\n').First(l => l.StartsWith("From:")).Trim()));
				}
			}
			finally
			{
				etat.GetSetMethod(true).Invoke(SGBDM.Replicateur, new[] { avant });
				if (nomme)
					File.WriteAllLines("/etc/hosts", File.ReadAllLines("/etc/hosts").Where(l => !l.Contains(Serveur)));
			}
		}

		/// <summary>
		/// La restauration s'ouvre sur le service (le seul, maître) ; le fichier choisi, elle demande l'autorisation d'un
		/// utilisateur, que le service vérifie à sa connexion : sans licence, elle s'arrête là (33554491).
		/// </summary>
		[Fact]
		public void La_restauration_s_ouvre_et_s_arrete_a_la_licence_de_l_autorisation()
		{
			string sauvegarde = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".polaris.sav");
			File.WriteAllText(sauvegarde, "");
			try
			{
				Form f = Session.Menu("&Utilitaires|&Base de données|R&estauration de la base", "RestoreBDD");
				for (int i = 0; i < 25; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
				Assert.False(f.IsDisposed);
				Champ<AvTextBox.AvFichier>(f, "avFichier1").Fichier = sauvegarde;
				Champ<Button>(f, "vButtonTemplateOK").PerformClick();
				DemandePW pw = null;
				Session.Attendre(() => (pw = Application.OpenForms.OfType<DemandePW>().FirstOrDefault()) != null, "autorisation");
				pw.vTextBoxMotDePasse.Text = "secret";
				pw.vButtonOK.PerformClick();
				// Le refus de la licence (0x200003B), sans texte au catalogue des erreurs
				Session.Attendre(() => _Messages.Any(m => m.Contains("0x00200003B")), "refus de la licence");
				Assert.False(pw.IsDisposed);
				Assert.False(f.IsDisposed);
			}
			finally
			{
				File.Delete(sauvegarde);
			}
		}
	}
}
