/*
 * Tests that selling a service with follow-up opens its follow-up record and saves it as already
 * paid. The fixture inserts store, member and service type 15001 and deletes them before and
 * after. The test loads the service, builds the ModifGestionService window owned by the till, and
 * gives it its browse context and data. It then waits for the record form, accepts it, and checks
 * the saved row in ts_suivis.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GestionVteBis.TicketService;
using LienSGBDM;
using ObnoTor;
using ralrifen_GestionStock.Metier.Vente;
using RepGestionBase;
using TemplateRecord;
using Xunit;

namespace GestionVteBis.Tests
{
	/// <summary>
	/// Un magasin, un client et un type de service (15001) sur la base de test.
	/// </summary>
	public class BaseService : IDisposable
	{
		public BaseService()
		{
			Vider();
			Session.Sql("INSERT INTO magasin (no_magasin, code_magasin, nom) VALUES (15001, 151, 'Retouches')");
			Session.Sql("INSERT INTO membre (no_membre, nom) VALUES (15001, 'DURAND')");
			// @p0 receives the XML that ToXml gives for the service info: title, two copies and
			// follow-up enabled.
			Session.Sql("INSERT INTO ts_params (no_ts_params, libelle, no_critmod, infoservice) VALUES (15001, 'Ourlet', 15001, @p0)",
				new MetierTicketService.CInfoService { Titre = "Retouche", NombreDeCopy = 2, Suivi = true }.ToXml());
		}

		public static void Vider()
		{
			// Follow-ups go first because they reference the type and the store. Any follow-up
			// tied to either id is removed.
			Session.Sql("DELETE FROM ts_suivis WHERE no_ts_params = 15001 OR no_magasin = 15001");
			Session.Sql("DELETE FROM ts_params WHERE no_ts_params = 15001");
			Session.Sql("DELETE FROM membre WHERE no_membre = 15001");
			Session.Sql("DELETE FROM magasin WHERE no_magasin = 15001");
		}

		public void Dispose()
		{
			Vider();
		}
	}

	[Collection("Session")]
	public class TicketServiceTests : IClassFixture<BaseService>
	{
		readonly Session _S;
		public TicketServiceTests(Session s, BaseService b) { _S = s; }

		static RecordObjectContainer Fiche(Form Liste)
		{
			RecordObjectContainer f = null;
			// Polls the till's owned forms until a RecordObjectContainer is shown and enabled. The
			// assignment inside the lambda hands that form back.
			Session.Attendre(() => (f = Liste.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown && f.Enabled, "la fiche");
			return f;
		}

		/// <summary>
		/// La vente d'un service suivi (031, OVentesNF525) ouvre la fiche de suivi avec le type, le magasin, le client,
		/// le prix de la ligne (x1000) et sa ligne de vente ; validée, elle enregistre le suivi déjà réglé.
		/// </summary>
		[Fact]
		public void LaVenteDUnServiceOuvreSonSuiviQuiSEnregistreRegle()
		{
			MetierTicketService service = MetierTicketService.LoadFromTicketService(new ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), 15001L);
			Assert.Equal("Retouche", service.InfoService.Titre);
			ModifGestionService impressionService = new ModifGestionService();
			VForm Window = impressionService.CreateRecordWindow(_S.Caisse);
			Window.Owner = _S.Caisse;
			impressionService.SetBrowseContext(new long?[5] { service.GetTicketServiceNoTSParams(), 15001L, 15001L, 12500L, 987654L });
			impressionService.Init(service);
			impressionService.SetAgainFlag(false);
			DialogResult resultat = DialogResult.None;
			// The result is read when the till becomes active again, which happens after the
			// record window closes.
			Window.ApresParentReactive += (o, e) => resultat = Window.DialogResult;
			impressionService.LoadData((object)"", false, "");
			RecordObjectContainer f = Fiche(_S.Caisse);
			f.AcceptButton.PerformClick();
			// Accepting saves the record and disposes the form. Waiting for IsDisposed ensures the
			// insert is done before the query runs.
			Session.Attendre(() => f.IsDisposed, "l'enregistrement du suivi");
			Assert.Equal(DialogResult.OK, resultat);
			// Exactly one row must match all the context values with reglementfait true.
			Assert.Equal(1L, Session.Sql("SELECT count(*) FROM ts_suivis WHERE no_ts_params = 15001 AND no_magasin = 15001 AND no_membre = 15001 AND no_detvte = 987654 AND pvt = 12.5 AND reglementfait"));
		}
	}
}
