/*
 * Covers two parts of the same synchronisation task, both run through Synchronisation against a
 * local MetaCentralHub: the export of till sales and the paged import of customers. The sales test
 * builds its sales in an evroBex Base and has CronHost.ClesTLR run before the task. The customer
 * test gives the daemon the user parameters the plug-ins declare for the task's profile. It then
 * runs the task on another thread with a time limit.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using evroBex;
using MetaCentral;
using norroZo.Utilitaire;
using Newtonsoft.Json.Linq;
using RepDaemon;
using RepGestionBase;
using TemplateObjet;
using Xunit;
using Base = evroBex.Tests.Base;

namespace solsaVex.Tests
{
	/// <summary>
	/// The meta-central sync's sales export (the till's sales, keyed by the top-level service) and its customer import
	/// (pages of families), against the meta-central's stand-in.
	/// </summary>
	public partial class solsaVexTests
	{
		[Fact]
		public void The_meta_central_sync_sends_the_till_sales_keyed_by_the_service()
		{
			using (Base b = new Base())
			{
				MetierJourneeVente jv = MetierJourneeVente.CreateMetierJourneeVente(b.Ctx, DateTime.Today, Base.Magasin, 1, true, false, true);
				jv.Sauvegarde(b.Ctx, true);
				// Two sales, the quantity being pv / 40: one item at 40 paid 40, then two items at
				// 40 paid 80.
				foreach (decimal pv in new[] { 40m, 80m })
				{
					MetierDebit md = jv.CreateDebit(b.Ctx, Base.Vendeur);
					md.AddDetail(b.Ctx, (long?)Base.Critmod, (long?)Base.Taille, null, piu_GestionStock.QueVeuxTu.TAction.PdtNormal, (int)(pv / 40), 40m);
					md.AddModReg("esp2", pv);
					md.SetNomLogiciel("caisse test");
					md.Sauvegarde(b.Ctx);
				}
				// The behaviour serves Base.CodeMagasin, the code the sent sales are filtered on
				// below.
				using (MetaCentralHub hub = new MetaCentralHub(PortLibre(), "hub-022", new JObject { ["Version"] = 6, ["Magasins"] = new JArray(Base.CodeMagasin) }))
				{
					// As the cron host does before its tasks
					using (ContexteReplicateur ctx = _Daemon.CreateContext(new ProgressTraitment(), _Cnx))
						CronHost.ClesTLR(ctx);
					CronTache.CronTacheRunOutArgs rapport = Synchronisation(hub);

					Assert.False(rapport.IsError, rapport.Message);
					// Sales of other stores in the shared base can be sent too; only this store's
					// are kept, in the order they were sent.
					JObject[] ventes = hub.Envois("PUT Mouvement/Vente").Select(JObject.Parse).Where(v => (int)v["CodeMagasin"] == Base.CodeMagasin).ToArray();
					// Quantities 1 and 2, and the first payments 40 and 80, match the two sales in
					// the order they were made.
					Assert.Equal(new[] { 1, 2 }, ventes.Select(v => (int)v["Details"][0]["Qte"]));
					Assert.Equal(new[] { 40m, 80m }, ventes.Select(v => (decimal)v["Reglements"][0]["Rg"]));
				}
			}
		}

		[Fact]
		public void The_meta_central_customer_import_reads_the_hubs_families_page_by_page_to_the_end()
		{
			long mag = Magasin("Clients"), pays = Poser("pays", Numero()), n = Numero(), profil = Numero();
			Sql("INSERT INTO pays (no_pays, pays) VALUES (@p0, 'France')", pays);
			// A user row with a new profile number, the profile the parameters below are built
			// for.
			Sql("INSERT INTO rev_user (no_rev_user, no_profil) VALUES (@p0, @p1)", Poser("rev_user", Numero()), profil);
			// The behaviour also sets GestionClient, the customer store code (the test store's
			// code as text) and the prefix "hub".
			JObject comportement = new JObject { ["Version"] = 6, ["Magasins"] = new JArray((int)(mag >> 14) % 100000), ["GestionClient"] = true, ["CodeMagasinCLient"] = ((int)(mag >> 14) % 100000).ToString(), ["PrefixClient"] = "hub" };
			_Nettoyage.Add("DELETE FROM membre WHERE nom LIKE 'meta" + n + "%'");
			// The settings of the task's owner (profil), as the cron host gives them: those the plug-ins declare
			TemplateObjet.ParamsControl.ParamsSet set = new TemplateObjet.ParamsControl.ParamsSet();
			foreach (PlugIns.Plugin p in new PlugIns.Plugin[] { new norroZo.PluginParametrage(), new ralrifen_GestionStock.PluginParametres(), new torbeZo.PlugInfos() })
				p.SetParamsList(set);
			// The parameters are built for the test store and the new profile; ParamsCarteDefaut
			// then gets a new number.
			_Daemon.Environment.UserParams = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil(true, null, set, new norroZo.Parametre.MetierParametre.ParamLocationParam(TemplateObjet.ParamsControl.ParamLocation.AllParam), mag.ToString(), profil.ToString());
			_Daemon.Environment.UserParams.SetValue("ParamsCarteDefaut", Numero().ToString());
			using (MetaCentralHub hub = new MetaCentralHub(PortLibre(), "hub-022", comportement))
			{
				// Two families as the meta-central sends them (the program's export: every text given)
				hub.Donnees["Client/Clients"] = new JArray(new[] { 1, 2 }.Select(i => new JObject
				{
					["Adresse1"] = i + " rue des Lilas", ["Adresse2"] = "", ["Adresse3"] = "", ["CodePostal"] = "69001", ["Ville"] = "Lyon", ["AdresseTel1"] = "", ["AdresseFax"] = "",
					["NoPays"] = pays, ["DateModif"] = new DateTime(2030, 1, i, 0, 0, 0, DateTimeKind.Utc),
					["Membres"] = new JArray(new JObject { ["NoMembre"] = i, ["Ident"] = "M.", ["RaisonSociale"] = "", ["Nom"] = "meta" + n + "-" + i, ["Prenom"] = "Paul", ["Mail"] = "", ["Tel1"] = "", ["Tel2"] = "", ["Cles"] = new JArray("hub+" + n + i) })
				}));

				// The task runs on another thread with a 60-second wait, so a paging loop that
				// never ends fails the test instead of hanging it.
				Task<CronTache.CronTacheRunOutArgs> tache = Task.Run(() => Synchronisation(hub));
				Assert.True(tache.Wait(TimeSpan.FromSeconds(60)), "la synchronisation ne finit pas");
				Assert.False(tache.Result.IsError, tache.Result.Message);
				// The members of both families are in membre, found by the name prefix that only
				// this run uses.
				Assert.Equal(2L, Sql("SELECT count(*) FROM membre WHERE nom LIKE @p0", "meta" + n + "%"));
			}
		}
	}
}
