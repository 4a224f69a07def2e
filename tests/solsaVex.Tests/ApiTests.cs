/*
 * Exercises the service's web API clients end to end against the URL that Api returns for a store
 * made with Magasin. Rows are seeded through Sql before each call. Session is the shared entry: it
 * gives back the base URL through its out parameter and opens a session with full rights and an
 * optional WebConnect configuration. It then builds an ApiClientsManager whose factory gives every
 * WebAPI that same URL and token. Tests that build ClientTicket, ClientCore or ClientBarcode by
 * hand append the API's path to that URL and set a token themselves. Refusals are checked through
 * the HTTP status code that ApiException carries.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ApiPolaris.Ticket.Ticket;
using IOLicence;
using Newtonsoft.Json.Linq;
using norroZo.IMail;
using norroZo.Utilitaire;
using RepClient;
using RepClient.Api;
using RepDaemon;
using solsaVex.ClientApi.Barcode;
using solsaVex.ClientApi.Core;
using solsaVex.ClientApi.Ticket;
using solsaVex.ClientApi.WebConnect;
using TemplateObjet.API;
using WebServiceCore.SQL;
using Xunit;
using static torbeZo.MetierClient;

namespace solsaVex.Tests
{
	/// <summary>
	/// Les clients de l'API web du service (Core, Ticket, WebConnect, Barcode) contre son remplaçant sur
	/// 127.0.0.1, dans la session ouverte par le test, comme le programme les prend
	/// (APIs.GetApi, ClientTicket sur WebServiceURI + "/api/Ticket").
	/// </summary>
	public partial class solsaVexTests
	{
		/// <summary>
		/// Returns a manager for a store's API, with the URL also handed out through Uri so tests
		/// can build clients by hand or compare it; WebConnect is passed to OpenSession as given,
		/// null by default.
		/// </summary>
		ApiClientsManager Session(long Magasin, out string Uri, DalvaFen.WebConnectConfig WebConnect = null)
		{
			// The URL goes into a local as well as the out parameter because a lambda cannot
			// capture an out parameter; the lambda below uses the local.
			string uri = Uri = Api(Magasin);
			string jeton = _Api.OpenSession(new Rights(true), WebConnect);
			// The factory is a lambda, so the manager can create a WebAPI whenever it needs one,
			// and every one of them carries the token opened just above.
			return new ApiClientsManager(() => new WebAPI(uri, jeton));
		}

		[Fact]
		public void The_core_client_reads_the_services_identity_and_posts_terminal_metrics()
		{
			long mag = Magasin("Halles");
			ApiClientsManager apis = Session(mag, out string uri);
			// The store name in the identity is the name given to Magasin, which ties the answer
			// to this test's store.
			var identite = apis.GetApi<ClientCore>().ServiceGetIdentity();
			Assert.Equal("service-test", identite.HostName);
			Assert.Equal("Halles", identite.NomMagasin);
			// Passes when the post does not throw: one metric with a code and a value, sent with
			// "envoi-1" as the second argument.
			apis.GetApi<ClientCore>().TerminalPostMetrics(new System.Collections.Generic.List<MetricData> { new MetricData { Code = "poste_ecran", Value = "1280x1024" } }, "envoi-1");
		}

		[Fact]
		public void An_application_key_is_refused_without_the_services_licence_and_no_key_at_all_is_unauthorized()
		{
			string uri = Api(Magasin("Gare"));
			// Built without Session, so this client carries no session token.
			ClientCore client = new ClientCore(uri + "/api/Core");
			// Application credentials alone: the service answers 403 with
			// RepDaemonServer.ErreurLicence as its error.
			client.SetCredentials("app-guid", "secret");
			ApiException refus = Assert.Throws<ApiException>(() => client.ServiceGetIdentity());
			Assert.Equal(HttpStatusCode.Forbidden, refus.HttpResponseCode);
			Assert.Equal(RepDaemonServer.ErreurLicence, refus.ServerError.Error);
			// With no credentials at all, the call gets 401 instead of 403.
			Assert.Equal(HttpStatusCode.Unauthorized, Assert.Throws<ApiException>(() => new ClientCore(uri + "/api/Core").ServiceGetIdentity()).HttpResponseCode);
		}

		[Fact]
		public void The_ticket_client_activates_a_signed_sale_and_finds_it_again_by_its_code()
		{
			long mag = Magasin("Port");
			Session(mag, out string uri);
			long vente = Poser("ligvte", Numero());
			// The stored signature ends with SIGNATURE-A, the value the accepted call sends below,
			// and the amount 42.50 matches Montant.
			Sql("INSERT INTO ligvte (no_ligvte, signature, pvtttc) VALUES (@p0, @p1, 42.50)", vente, "v1\t2030-01-07\tSIGNATURE-A");
			ClientTicket client = new ClientTicket(uri + "/api/Ticket");
			// The hand-built ticket client needs its own session token; the manager from Session
			// is not used in this test.
			client.SetSessionToken(_Api.OpenSession(new Rights(true)));

			// A wrong signature leaves the ticket inactive and gives no PIN.
			Assert.False(client.TicketPostTicketActif(new TicketInfo { noTicket = vente, Signature = "AUTRE", Montant = 42.50m }).Activer);
			TicketInfo actif = client.TicketPostTicketActif(new TicketInfo { noTicket = vente, Signature = "SIGNATURE-A", Montant = 42.50m });
			Assert.True(actif.Activer);
			// An activated ticket gets a PIN between 1 and 9999, and that PIN finds the sale
			// again.
			Assert.InRange(actif.CodePin, 1, 9999);
			Assert.Equal(vente, client.TicketGetTicket(actif.CodePin).noTicket);
			// Activating the same sale again returns the PIN it already has, not a new one.
			Assert.Equal(actif.CodePin, client.TicketPostTicketActif(new TicketInfo { noTicket = vente, Signature = "SIGNATURE-A", Montant = 42.50m }).CodePin);
		}

		[Fact]
		public void The_webconnect_client_lists_and_reads_the_customers_of_the_database()
		{
			long mag = Magasin("Marché");
			long membre = Poser("membre", Numero());
			Sql("INSERT INTO membre (no_membre, nom, prenom, mail) VALUES (@p0, 'Martin', 'Marie', 'marie@example.test')", membre);
			// This session carries a WebConnectConfig with only its Prefix set.
			ApiClientsManager apis = Session(mag, out string uri, new DalvaFen.WebConnectConfig { Prefix = "web" });

			// Filtering on the inserted member's number gives exactly one item, whatever other
			// members the shared database holds.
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
			// A task for the TacheCronMeta plug-in entry, saved through the replicator; Numero in
			// its label keeps its row apart from those of other runs.
			CronTache tache = new CronTache { ExecutionPlan = "0 7 * * * 1", Libelle = "Meta" + Numero(), PluginEntryName = "solsavex|solsaVex.Tache.TacheCronMeta", NoProfil = "16384" };
			_Ctx.SendToReplicateur(tache.InstructionSave());
			// The lookup uses the lower-cased label, as the saved row holds it.
			long no = Poser("crontab", (long)Sql("SELECT no_crontab FROM crontab WHERE libelle = @p0", tache.Libelle.ToLower()));

			// Running the task through the client stamps lastexecution on its row.
			apis.GetApi<ClientCore>().ServicePostRunCronTask(no);
			Assert.NotNull(Sql("SELECT lastexecution FROM crontab WHERE no_crontab = @p0", no));
			// An unknown task number gives 404.
			Assert.Equal(HttpStatusCode.NotFound, Assert.Throws<ApiException>(() => apis.GetApi<ClientCore>().ServicePostRunCronTask(no + 2)).HttpResponseCode);
		}

		[Fact]
		public void The_service_publishes_the_documentation_of_its_apis()
		{
			string uri = Api(Magasin("Doc"));
			// A plain WebClient with no token: the documentation pages are read without a session.
			using (WebClient web = new WebClient())
			{
				// The index at /api names WebConnect, each API's doc.json holds a paths object
				// with its verbs, and the security topic mentions the X-API-Token header.
				Assert.Contains("WebConnect", web.DownloadString(uri + "/api"));
				JObject doc = JObject.Parse(web.DownloadString(uri + "/api/Core/doc.json"));
				Assert.NotNull(doc["paths"]["/Service/Identity"]["get"]);
				Assert.NotNull(doc["paths"]["/Service/RunCronTask"]["post"]);
				Assert.NotNull(JObject.Parse(web.DownloadString(uri + "/api/WebConnect/doc.json"))["paths"]["/Ventes/Reservations"]["get"]);
				Assert.Contains("X-API-Token", web.DownloadString(uri + "/api?doc=Core.Security"));
			}
		}

		[Fact]
		public void The_core_client_binds_an_application_access_by_its_pin_and_renews_its_pin()
		{
			long mag = Magasin("Gare du Nord");
			ApiClientsManager apis = Session(mag, out string uri);
			long no = Poser("app_access", Numero());
			string guid = "acces-" + no;
			// An access with PIN 424242 that stays valid for one hour after the insert.
			Sql("INSERT INTO app_access (no_app_access, title, guid, no_profil, pin_code, pin_validity) VALUES (@p0, 'Boutique', @p1, 16384, 424242, now() + interval '1 hour')", no, guid);
			ClientCore core = apis.GetApi<ClientCore>();

			// Binding by PIN returns the access's guid, the service URL, a secret and a shared
			// key.
			var acces = core.AppGetBinding("424242");
			Assert.Equal(guid, acces.Guid);
			Assert.Equal(uri, acces.URL);
			// The row keeps the Base64 SHA-256 hash of the secret's UTF-8 bytes, not the secret
			// itself.
			Assert.Equal(Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(acces.Secret))), Sql("SELECT app_secret FROM app_access WHERE no_app_access = @p0", no));
			Assert.Equal(acces.SharedKey, Sql("SELECT shared_key FROM app_access WHERE no_app_access = @p0", no));
			// The PIN is used up by the first binding, so a second one with it gets 404.
			Assert.Equal(HttpStatusCode.NotFound, Assert.Throws<ApiException>(() => core.AppGetBinding("424242")).HttpResponseCode);

			// Binding again by guid issues a new PIN, stored as an integer in pin_code, hence
			// int.Parse for the comparison.
			string pin = core.AppPutBinding(guid).PinCode;
			Assert.Equal(int.Parse(pin), Sql("SELECT pin_code FROM app_access WHERE no_app_access = @p0", no));
			// No applications and no web-app statuses are set up here, and an unknown web-app name
			// gives 404.
			Assert.Empty(core.AppGetApplications());
			Assert.Empty(core.ServiceGetWebAppsStatus());
			Assert.Equal(HttpStatusCode.NotFound, Assert.Throws<ApiException>(() => core.ServiceGetWebAppStatus("caisse")).HttpResponseCode);
		}

		[Fact]
		public void The_ticket_client_sends_a_signed_sale_by_mail_through_the_services_queue()
		{
			Session(Magasin("Plage"), out string uri);
			long vente = Poser("ligvte", Numero());
			Sql("INSERT INTO ligvte (no_ligvte, signature, pvtttc) VALUES (@p0, @p1, 18.00)", vente, "v1\t2030-01-07\tSIGNATURE-M");
			ClientTicket client = new ClientTicket(uri + "/api/Ticket");
			client.SetSessionToken(_Api.OpenSession(new Rights(true)));

			// Wrong signature: the call returns false and nothing is queued on the daemon.
			Assert.False(client.TicketPostTicketEmail(new TicketInfo { noTicket = vente, Signature = "AUTRE", Montant = 18.00m }, "lea@example.test"));
			Assert.Empty(_Daemon.QueuedWorks);
			// Right signature: exactly one work is queued, a UMessage to the given address whose
			// body contains the sale number.
			Assert.True(client.TicketPostTicketEmail(new TicketInfo { noTicket = vente, Signature = "SIGNATURE-M", Montant = 18.00m }, "lea@example.test"));
			UMessage mail = Assert.IsType<UMessage>(Assert.Single(_Daemon.QueuedWorks).Value);
			Assert.Equal(new[] { "lea@example.test" }, mail.Recipients);
			Assert.Contains(vente.ToString(), mail.BigBody);
		}

		[Fact]
		public void The_webconnect_client_reads_the_stock_lines_of_its_stores_page_by_page()
		{
			long mag = Magasin("Entrepôt"), autre = Magasin("Ailleurs");
			// Two articles in the test store and one in another store; the session's NoMagasins
			// lists only the test store.
			foreach (long m in new[] { mag, mag, autre })
				Sql("INSERT INTO article (no_article, no_magasin, stock, t_lastmodif) VALUES (@p0, @p1, 3, now())", Poser("article", Numero()), m);
			ApiClientsManager apis = Session(mag, out string uri, new DalvaFen.WebConnectConfig { Prefix = "web", NoMagasins = { mag } });

			// Pages of one line with TI set: TotalItems is 2, the lines of the test store only.
			var page = apis.GetApi<ClientWebConnect>().StocksGetStocks(pager: new PagerConfig { TI = true, Nb = 1 });
			Assert.Equal(2, page.TotalItems);
			Assert.Single(page.Items);
			// PagerNext gives the next page of the same size.
			var suite = apis.GetApi<ClientWebConnect>().StocksGetStocks(pager: page.PagerNext);
			Assert.Single(suite.Items);
			// En arrière jusqu'à la première ligne, puis de nouveau en avant : la seconde
			var retour = apis.GetApi<ClientWebConnect>().StocksGetStocks(pager: suite.PagerPrevious);
			Assert.Single(retour.Items);
			Assert.Single(apis.GetApi<ClientWebConnect>().StocksGetStocks(pager: retour.PagerNext).Items);
			// A last-modification date one day after now leaves no line.
			Assert.Empty(apis.GetApi<ClientWebConnect>().StocksGetStocks(derniereModification: DateTime.Now.AddDays(1)).Items);
		}

		[Fact]
		public void The_webconnect_client_reads_a_reservation_with_its_customer()
		{
			long mag = Magasin("Rivoli");
			long membre = Poser("membre", Numero()), cde = Poser("si_entcdecli", Numero());
			Sql("INSERT INTO membre (no_membre, nom, prenom, mail) VALUES (@p0, 'Durand', 'Paul', 'paul@example.test')", membre);
			// code_ent is (7 << 14) | 5, that is 114688 + 5 = 114693; the Code asserted below is
			// what the service returns for this order.
			Sql("INSERT INTO si_entcdecli (no_si_entcdecli, no_magasin, no_membre, code_ent, date_cde, date_cde_year, typecommande, totalttc) VALUES (@p0, @p1, @p2, @p3, now(), 2030, 1, 59.90)", cde, mag, membre, (7L << 14) | 5);
			ApiClientsManager apis = Session(mag, out string uri, new DalvaFen.WebConnectConfig { Prefix = "web", NoMagasins = { mag } });

			// The session lists only this store, so its one order is the single reservation.
			var reservation = Assert.Single(apis.GetApi<ClientWebConnect>().VentesGetReservations().Items);
			Assert.Equal("1300005000007", reservation.Code);
			Assert.Equal(59.90m, reservation.TotalTTC);
			Assert.Equal("Durand", reservation.Client.Nom);
			Assert.Equal(membre, reservation.Client.No);
		}

		[Fact]
		public void The_webconnect_client_reads_the_valid_prepaid_cards()
		{
			long mag = Magasin("Opéra");
			long carte = Poser("cp_carte", Numero()), code = Poser("code", Numero()), perimee = Poser("cp_carte", Numero());
			// The card's code row holds "27" followed by the card number, with the CpPreEncode
			// type.
			Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, @p1, @p2)", code, "27" + carte, (int)DalvaFen.TTypeDeCode.CpPreEncode);
			Sql("INSERT INTO cp_carte (no_cp_carte, no_code, valeur, date_emit, vendue) VALUES (@p0, @p1, 25, now() - interval '1 day', true)", carte, code);
			// A second card, worth 40, whose validity ends now and which has no code row.
			Sql("INSERT INTO cp_carte (no_cp_carte, valeur, date_emit, date_validite, vendue) VALUES (@p0, 40, now() - interval '1 day', now(), true)", perimee);
			ApiClientsManager apis = Session(mag, out string uri, new DalvaFen.WebConnectConfig { Prefix = "web" });

			// Cards changed within the last hour; only membership is checked, since other cards
			// may be in the list.
			var cartes = apis.GetApi<ClientWebConnect>().ClientsGetCartePrePayes(DateTime.Now.AddHours(-1)).Items;
			Assert.Contains(cartes, c => c.Code == "27" + carte && c.Montant == 25);
			Assert.DoesNotContain(cartes, c => c.Montant == 40);
			// Reading one card by its code gives the same amount as the list.
			Assert.Equal(25, apis.GetApi<ClientWebConnect>().ClientsGetCartePrePaye("27" + carte).Montant);
		}

		[Fact]
		public void The_barcode_clients_find_a_voucher_by_its_code_and_the_state_of_an_entry()
		{
			Session(Magasin("Scan"), out string uri);
			long bon = Poser("bon", Numero()), code = Poser("code", Numero()), saisie = Poser("entinvbar", Numero());
			// A voucher reached through a code row holding "98" followed by its number, with the
			// Bon type.
			Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, @p1, @p2)", code, "98" + bon, (int)DalvaFen.TTypeDeCode.Bon);
			Sql("INSERT INTO bon (no_bon, no_code, montant) VALUES (@p0, @p1, 10)", bon, code);
			Sql("INSERT INTO entinvbar (no_entinvbar, maj) VALUES (@p0, 0)", saisie);
			ClientBarcode scan = new ClientBarcode(uri + "/api/Barcode");
			scan.SetSessionToken(_Api.OpenSession(new Rights(true)));

			Assert.NotNull(scan.ScanGetBonParBarre("98" + bon));
			// An extra digit makes the code unknown, and the service answers 404.
			Assert.Equal(HttpStatusCode.NotFound, Assert.Throws<ApiException>(() => scan.ScanGetBonParBarre("98" + bon + "1")).HttpResponseCode);
			// The entry's closure is not finished while maj is 0, and is finished once maj is 2.
			Assert.False(scan.ScanGetBarreClotureTermine(saisie));
			Sql("UPDATE entinvbar SET maj = 2 WHERE no_entinvbar = @p0", saisie);
			Assert.True(scan.ScanGetBarreClotureTermine(saisie));
		}
	}
}
