using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using IOLicence;
using LienSGBDM;
using logger;
using RepClient;
using RepDaemon;
using Xunit;

namespace Polaris.Tests
{
	/// <summary>
	/// L'API web du service (stubs/RepDaemon) sur 127.0.0.1 et, comme après la connexion, la piste
	/// d'audit NF525 du programme qui lui transmet ses opérations (AuditNF525Forwarder).
	/// </summary>
	sealed class PisteDuService : IDisposable
	{
		readonly ServiceWeb _Service = new ServiceWeb();
		public RepDaemonSettings Reglages { get { return _Service.Reglages; } }

		public PisteDuService()
		{
			ULog.AppLog.LogSystem.OpenAuditNF525(new AuditNF525Forwarder(SGBDM.Replicateur));
		}

		/// <summary>Les lignes d'une extraction de la piste.</summary>
		public static LigneAuditNF525[] Lignes(Action<AuditNF525ExtractEventHandler> Extraction)
		{
			string texte = null;
			Extraction(s => texte = new StreamReader(s, Encoding.UTF8).ReadToEnd());
			return texte.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Where(l => !l.StartsWith("//")).Select(l => new LigneAuditNF525(l)).ToArray();
		}

		public void Dispose()
		{
			ULog.AppLog.LogSystem.OpenAuditNF525(null);
			_Service.Dispose();
		}
	}

	public class PisteAuditTests : IClassFixture<Session>
	{
		readonly Session _S;
		public PisteAuditTests(Session s) { _S = s; }

		static T Champ<T>(object Objet, string Nom)
		{
			return (T)Objet.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Objet);
		}

		/// <summary>
		/// « Insertion dans la piste JET » : un contrôle fiscal saisi et validé est transmis signé au
		/// service, qui l'inscrit dans sa piste ; l'extraction de la piste le montre, signé.
		/// </summary>
		[Fact]
		public void Un_controle_fiscal_saisi_est_inscrit_dans_la_piste_du_service_et_extrait()
		{
			using (PisteDuService piste = new PisteDuService())
			{
				string note = "contrôle " + Guid.NewGuid().ToString("N");
				Form f = Session.Menu("S&ystème|&Insertion dans la piste JET", "AuditNF525");
				Champ<ComboBox>(f, "avComboBoxEnum1").SelectedItem = FonctionExposer.ConFiscal;
				Champ<TextBox>(f, "vTextBox1").Text = note;
				Champ<Button>(f, "vok").PerformClick();

				Assert.False(f.Visible);
				// L'extraction que le programme demande au service
				LigneAuditNF525 ligne = Assert.Single(PisteDuService.Lignes(e => ULog.AppLog.NF525.Extraction(e, false)), l => l.Notes == note);
				Assert.Equal(OperationAuditNF525._280_ControleFiscal, ligne.Operation);
				Assert.True(ligne.VerifierSignature());
			}
		}
	}

	public class DeconnexionTests : IClassFixture<Session>
	{
		readonly Session _S;
		public DeconnexionTests(Session s) { _S = s; }

		/// <summary>
		/// « Se déconnecter » inscrit l'arrêt dans la piste du service, ferme la liaison au service et
		/// rouvre la fenêtre de connexion.
		/// </summary>
		[Fact]
		public void Se_deconnecter_inscrit_l_arret_ferme_la_liaison_et_rouvre_la_connexion()
		{
			using (PisteDuService piste = new PisteDuService())
			{
				DateTime avant = DateTime.UtcNow.AddSeconds(-1);
				Session.Menu("S&ystème|Se &déconnecter...", "ConnectionUtilisateur");
				Session.Attendre(() => (SGBDM.Replicateur.LinkState & DalvaFen.Constantes.StreamState.Connected) == 0, "liaison fermée");
				Assert.Contains(PisteDuService.Lignes(e => PisteAudit.Ouvrir(piste.Reglages).Extraction(e, -1)), l => l.Operation == OperationAuditNF525._40_ArretTerminal && l.Horodatage >= avant);
			}
		}
	}
}
