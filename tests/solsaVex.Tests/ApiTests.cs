using System;
using System.Net;
using System.Threading;
using ApiPolaris.Ticket.Ticket;
using IOLicence;
using Newtonsoft.Json.Linq;
using norroZo.Utilitaire;
using RepClient;
using RepClient.Api;
using RepDaemon;
using solsaVex.ClientApi.Core;
using solsaVex.ClientApi.Ticket;
using solsaVex.ClientApi.WebConnect;
using TemplateObjet.API;
using Xunit;
using static torbeZo.MetierClient;

namespace solsaVex.Tests
{
	/// <summary>
	/// Les clients de l'API web du service (Core, Ticket, WebConnect) contre son remplaçant sur
	/// 127.0.0.1, dans la session ouverte par le test, comme le programme les prend
	/// (APIs.GetApi, ClientTicket sur WebServiceURI + "/api/Ticket").
	/// </summary>
	public partial class solsaVexTests
	{
		ApiClientsManager Session(long Magasin, out string Uri, DalvaFen.WebConnectConfig WebConnect = null)
		{
			string uri = Uri = Api(Magasin);
			string jeton = _Api.OpenSession(new Rights(true), WebConnect);
			return new ApiClientsManager(() => new WebAPI(uri, jeton));
		}

		[Fact]
		public void The_core_client_reads_the_services_identity_and_posts_terminal_metrics()
		{
			long mag = Magasin("Halles");
			ApiClientsManager apis = Session(mag, out string uri);
			var identite = apis.GetApi<ClientCore>().ServiceGetIdentity();
			Assert.Equal("service-test", identite.HostName);
			Assert.Equal("Halles", identite.NomMagasin);
			apis.GetApi<ClientCore>().TerminalPostMetrics(new System.Collections.Generic.List<MetricData> { new MetricData { Code = "poste_ecran", Value = "1280x1024" } }, "envoi-1");
		}

		[Fact]
		public void An_application_key_is_refused_without_the_services_licence_and_no_key_at_all_is_unauthorized()
		{
			string uri = Api(Magasin("Gare"));
			ClientCore client = new ClientCore(uri + "/api/Core");
			client.SetCredentials("app-guid", "secret");
			ApiException refus = Assert.Throws<ApiException>(() => client.ServiceGetIdentity());
			Assert.Equal(HttpStatusCode.Forbidden, refus.HttpResponseCode);
			Assert.Equal(RepDaemonServer.ErreurLicence, refus.ServerError.Error);
			Assert.Equal(HttpStatusCode.Unauthorized, Assert.Throws<ApiException>(() => new ClientCore(uri + "/api/Core").ServiceGetIdentity()).HttpResponseCode);
		}

		[Fact]
		public void The_ticket_client_activates_a_signed_sale_and_finds_it_again_by_its_code()
		{
			long mag = Magasin("Port");
			Session(mag, out string uri);
			long vente = Poser("ligvte", Numero());
			Sql("INSERT INTO ligvte (no_ligvte, signature, pvtttc) VALUES (@p0, @p1, 42.50)", vente, "v1\t2030-01-07\tSIGNATURE-A");
			ClientTicket client = new ClientTicket(uri + "/api/Ticket");
			client.SetSessionToken(_Api.OpenSession(new Rights(true)));

			Assert.False(client.TicketPostTicketActif(new TicketInfo { noTicket = vente, Signature = "AUTRE", Montant = 42.50m }).Activer);
			TicketInfo actif = client.TicketPostTicketActif(new TicketInfo { noTicket = vente, Signature = "SIGNATURE-A", Montant = 42.50m });
			Assert.True(actif.Activer);
			Assert.InRange(actif.CodePin, 1, 9999);
			Assert.Equal(vente, client.TicketGetTicket(actif.CodePin).noTicket);
			Assert.Equal(actif.CodePin, client.TicketPostTicketActif(new TicketInfo { noTicket = vente, Signature = "SIGNATURE-A", Montant = 42.50m }).CodePin);
		}

		[Fact]
		public void The_webconnect_client_lists_and_reads_the_customers_of_the_database()
		{
			long mag = Magasin("Marché");
			long membre = Poser("membre", Numero());
			Sql("INSERT INTO membre (no_membre, nom, prenom, mail) VALUES (@p0, 'Martin', 'Marie', 'marie@example.test')", membre);
			ApiClientsManager apis = Session(mag, out string uri, new DalvaFen.WebConnectConfig { Prefix = "web" });

			var clients = apis.GetApi<ClientWebConnect>().ClientsGetClients(new WebConnectFiltreClient { Nos = new[] { membre } });
			WebConnectClient client = Assert.Single(clients.Items);
			Assert.Equal("Martin", client.Nom);
			Assert.Equal("marie@example.test", apis.GetApi<ClientWebConnect>().ClientsGetClient(new WebConnectClientId { No = membre }).Mail);
		}

		[Fact]
		public void A_scheduled_task_run_asked_by_the_client_runs_in_the_service_and_is_stamped()
		{
			long mag = Magasin("Quai");
			ApiClientsManager apis = Session(mag, out string uri);
			CronTache tache = new CronTache { ExecutionPlan = "0 7 * * * 1", Libelle = "Meta" + Numero(), PluginEntryName = "solsavex|solsaVex.Tache.TacheCronMeta", NoProfil = "16384" };
			_Ctx.SendToReplicateur(tache.InstructionSave());
			long no = Poser("crontab", (long)Sql("SELECT no_crontab FROM crontab WHERE libelle = @p0", tache.Libelle.ToLower()));

			apis.GetApi<ClientCore>().ServicePostRunCronTask(no);
			Assert.NotNull(Sql("SELECT lastexecution FROM crontab WHERE no_crontab = @p0", no));
			Assert.Equal(HttpStatusCode.NotFound, Assert.Throws<ApiException>(() => apis.GetApi<ClientCore>().ServicePostRunCronTask(no + 2)).HttpResponseCode);
		}

		[Fact]
		public void The_service_publishes_the_documentation_of_its_apis()
		{
			string uri = Api(Magasin("Doc"));
			using (WebClient web = new WebClient())
			{
				Assert.Contains("WebConnect", web.DownloadString(uri + "/api"));
				JObject doc = JObject.Parse(web.DownloadString(uri + "/api/Core/doc.json"));
				Assert.NotNull(doc["paths"]["/Service/Identity"]["get"]);
				Assert.NotNull(doc["paths"]["/Service/RunCronTask"]["post"]);
			}
		}
	}
}
