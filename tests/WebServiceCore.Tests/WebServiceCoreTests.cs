/*
 * Each test starts a real HTTP server on the loopback address, mounts API handlers on it, and
 * calls them over HTTP to check access policies, the policy parser and the published OpenAPI
 * document. xUnit creates a new instance of the class for every test, so each test gets its own
 * server, and Dispose stops it. The user's rights and the service flag live in fields that the
 * session drain event reads. A test can therefore change them between two requests and see the
 * effect.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Utils;
using IOLicence;
using Newtonsoft.Json.Linq;
using TemplateObjet;
using WebServiceCore.API;
using WebServiceCore.RestApi;
using WebServiceCore.SecurityPolicy;
using WebServiceCore.SecurityPolicy.Parser;
using Xunit;

namespace WebServiceCore.Tests
{
	/// <summary>
	/// Its only method requires the right Params_ReadFournisseur. Once mounted by type under
	/// /core/api/, it answers at Fournisseurs.Liste.
	/// </summary>
	public class Fournisseurs : IPHCAPI
	{
		[PHCAPI("right:Params_ReadFournisseur")]
		public string Liste() { return "F1;F2"; }
	}

	[RestApiDoc("Catalogue des articles")]
	public class Catalogue : IRestAPI
	{
		/// <summary>
		/// The {no} segment of the route is bound to the long parameter, so a GET on Articles/12
		/// calls GetArticle(12).
		/// </summary>
		[RestApi(Route = "Articles/{no}")]
		[RestApiDoc("Fiche d'un article")]
		public string GetArticle(long no) { return "article " + no; }
	}

	/// <summary>
	/// Le serveur HTTP de la partie 004 sur 127.0.0.1, avec les gestionnaires d'API de la partie 032 comme le service les monte.
	/// Les droits de l'utilisateur sont donnés par l'appel du test, à la place de la session du service.
	/// </summary>
	public class WebServiceCoreTests : IDisposable
	{
		readonly HttpServer _Server;
		readonly LegacyAPIManager _Legacy;
		/// <summary>
		/// The drain event reads this on every request, so assigning a new Rights before Get
		/// changes what the next call is allowed to do.
		/// </summary>
		Rights _DroitsUtilisateur = new Rights(false);
		bool _Service;

		public WebServiceCoreTests()
		{
			// MetricsManager.App is static and shared by every test instance, so only the first
			// constructor creates it.
			if (MetricsManager.App == null)
				MetricsManager.App = new MetricsManager(null, null, false);
			_Server = new HttpServer("test", new ProgressTraitment());
			// Port 0 lets the system choose a free port; Get reads the actual port back from
			// CurrentlyListenOn.
			_Server.Configuration.BindAddresses.Add(new ListenAddressDirective(IPAddress.Loopback, 0, false));
			_Server.SetSessionManager(new HttpSessionsManager());
			_Server.RunAsync();
			_Legacy = new LegacyAPIManager(_Server, null, false);
			// The lambda captures the fields rather than their current values, so each environment
			// drained later sees the rights and service flag that are current at that time.
			_Legacy.UserSessionEnvironmentDrainEvent += env => { env.DefineRights(_DroitsUtilisateur); env.DefineIsService(_Service); };
		}

		public void Dispose()
		{
			_Server.Stop(5);
		}

		HttpResponseMessage Get(string path)
		{
			// Redirects are not followed, so the status the server sends reaches the assertion
			// unchanged. Single() relies on the constructor having added exactly one listen
			// address.
			using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(20) })
				return client.GetAsync("http://127.0.0.1:" + _Server.CurrentlyListenOn.Single().Port + path).Result;
		}

		[Fact]
		public void LaPolitiqueDAccesDUneAPIEstEvalueePourLUtilisateur()
		{
			_Legacy.AddAPIFromType(_Server, "/core/api/", typeof(Fournisseurs));

			// With Connected plus the required right, the method's return value comes back as the
			// body with 200. With Connected alone, the same call gets 401.
			_DroitsUtilisateur = new Rights(CSTRights.Connected, CSTRights.Params_ReadFournisseur);
			var r = Get("/core/api/Fournisseurs.Liste");
			Assert.Equal(HttpStatusCode.OK, r.StatusCode);
			Assert.Equal("F1;F2", r.Content.ReadAsStringAsync().Result);

			_DroitsUtilisateur = new Rights(CSTRights.Connected);
			Assert.Equal(HttpStatusCode.Unauthorized, Get("/core/api/Fournisseurs.Liste").StatusCode);
		}

		[Fact]
		public void LesOperateursEtLesBlocsDUnePolitiqueSeCombinent()
		{
			// The parser accepts both "or" and "AND". Traced: Params_ReadFournisseur as a service
			// makes the block true; the same right without service makes it false, and with no
			// admin the result is false; the administrator right alone makes it true.
			var politique = new Parser().Parse("admin or (right:Params_ReadFournisseur AND repservice)");
			Func<Rights, bool, bool> verifie = (droits, service) =>
			{
				_DroitsUtilisateur = droits;
				_Service = service;
				// The fields are set before the environment is built, so Check evaluates the
				// rights and service flag of this particular call.
				return politique.Check(new PHCAPISecurityEnvironment(new ProgressTraitment(), _Legacy, null));
			};

			Assert.True(verifie(new Rights(CSTRights.Params_ReadFournisseur), true));
			Assert.False(verifie(new Rights(CSTRights.Params_ReadFournisseur), false));
			Assert.True(verifie(new Rights(CSTRights.R_AUTORISATION_ADMINISTRATEUR_ESSENTIELLEMENT), false));
			// Un bloc suivi d'un opérateur et d'un autre terme
			politique = new Parser().Parse("(right:Params_ReadFournisseur AND repservice) or admin");
			Assert.True(verifie(new Rights(CSTRights.Params_ReadFournisseur), true));
			Assert.False(verifie(new Rights(CSTRights.Params_ReadFournisseur), false));
			Assert.True(verifie(new Rights(CSTRights.R_AUTORISATION_ADMINISTRATEUR_ESSENTIELLEMENT), false));
		}

		[Fact]
		public void UnePolitiqueMalFormeeEstRefusee()
		{
			// Both messages are compared exactly, so rewording them in the parser breaks this
			// test.
			Assert.Equal("il manque l'opérateur avant le bloc (", Assert.Throws<Exception>(() => new Parser().Parse("admin(repservice)")).Message);
			Assert.Equal("mot clé inconnu non reconnu", Assert.Throws<Exception>(() => new Parser().Parse("admin|inconnu")).Message);
			// An unknown right name makes the attribute constructor throw an Exception whose inner
			// exception is an ArgumentException.
			var ex = Assert.Throws<Exception>(() => new PHCAPIAttribute("right:DroitInexistant"));
			Assert.IsType<ArgumentException>(ex.InnerException);
		}

		[Fact]
		public void LeDocumentOpenAPIDecritLesRoutesDUneAPIEnregistree()
		{
			var api = new RestAPIManager(_Server, null);
			// The API is mounted at /api/Catalogue. PublishDoc then publishes the index of
			// documented APIs at /api.
			api.AddAPIFromType("Catalogue", "/api/Catalogue", typeof(Catalogue));
			api.PublishDoc("/api", false);

			// The return value is serialised as JSON, hence the quotes around it. Trim removes
			// surrounding whitespace such as a trailing newline.
			Assert.Equal("\"article 12\"", Get("/api/Catalogue/Articles/12").Content.ReadAsStringAsync().Result.Trim());
			var r = Get("/api/Catalogue/doc.json");
			Assert.Equal(HttpStatusCode.OK, r.StatusCode);
			var doc = JObject.Parse(r.Content.ReadAsStringAsync().Result);
			Assert.StartsWith("3.0", (string)doc["openapi"]);
			// Path keys are relative to the mount point, and the {no} route segment shows up as a
			// path parameter named no.
			var get = doc["paths"]["/Articles/{no}"]["get"];
			Assert.Equal("path", (string)get["parameters"][0]["in"]);
			Assert.Equal("no", (string)get["parameters"][0]["name"]);
			// The index links each registered API through ?doc= followed by its name.
			Assert.Contains("<a href=\"/api?doc=Catalogue\">Catalogue</a>", Get("/api").Content.ReadAsStringAsync().Result);
		}
	}
}
