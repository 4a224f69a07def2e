/*
 * Runs the meta-central synchronisation task the way the task host loads it, against a local
 * MetaCentralHub, then checks what it imported and what it sent. Synchronisation sets the
 * installation's meta id to Licence and clears the stored Meta-% entries. It then serialises the
 * hub's URL and credentials into the task's XML arguments, loads the task by its plug-in entry,
 * runs it in a replicator context and returns the filled report. The hub serves Donnees by path,
 * records the calls it received by verb and path, and its behaviour object sets the version and
 * the stores.
 */
using System;
using System.Linq;
using System.Reflection;
using MetaCentral;
using Newtonsoft.Json.Linq;
using norroZo.Utilitaire;
using RepDaemon;
using RepGestionBase;
using solsaVex.Tache;
using TemplateObjet;
using Xunit;
using static norroZo.Core.MetierAppAccess;

namespace solsaVex.Tests
{
	/// <summary>
	/// La synchronisation avec le méta-central (tâche planifiée TacheCronMeta), prise par l'hôte des
	/// tâches et lancée derrière la licence du service, contre le remplaçant du méta-central.
	/// </summary>
	public partial class solsaVexTests
	{
		/// <summary>
		/// The meta id written to internaldatas; a local movement sent to the hub is tagged with
		/// it, then "+", then its number.
		/// </summary>
		const string Licence = "site-022";

		CronTache.CronTacheRunOutArgs Synchronisation(MetaCentralHub Hub)
		{
			Sql("INSERT INTO internaldatas (data_name, data_value) VALUES ('IDMETA', @p0) ON CONFLICT (data_name) DO UPDATE SET data_value = @p0", Licence);
			// With no Meta-% entries left, every run starts without state kept by an earlier one.
			Sql("DELETE FROM internaldatas WHERE data_name LIKE 'Meta-%'");
			// The task's arguments are the XML of a MetaParametre that points at the hub's local
			// port.
			string args = new MetaParametre { AppIdResponse = new AppIdResponse { URL = "http://127.0.0.1:" + Hub.Port + "/api/Meta", Guid = "site", Secret = "secret" } }.ToXml();
			CronTache tache = CronHost.LoadTask("solsavex|solsaVex.Tache.TacheCronMeta", args);
			CronTache.CronTacheRunOutArgs rapport = new CronTache.CronTacheRunOutArgs();
			// Behind CanExecute (the service's licence), as the public Run does
			using (ContexteReplicateur ctx = _Daemon.CreateContext(new ProgressTraitment(), _Cnx))
				typeof(CronTache).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tache, new object[] { ctx, rapport });
			// Run has filled rapport; IsError and Message tell whether the synchronisation went
			// through.
			return rapport;
		}

		[Fact]
		public void The_meta_central_sync_imports_the_hubs_references_and_movements_and_sends_the_local_ones()
		{
			long mag = Magasin("Centre"), n = Numero();
			string tag = "hub-022+" + n;
			// Cleanup by tag: the grid, both models (tagged tag + "1" and tag + "2", hence LIKE)
			// and the imported movement.
			_Nettoyage.Add("DELETE FROM grille_taille WHERE tagmeta = '" + tag + "'");
			_Nettoyage.Add("DELETE FROM modele WHERE tagmeta LIKE '" + tag + "%'");
			_Nettoyage.Add("DELETE FROM mvtmagasin WHERE tagmeta = '" + tag + "'");
			long article = Poser("article", Numero()), passage = Poser("compteurpassage", Numero()), mvt = Poser("mvtmagasin", Numero());
			Sql("INSERT INTO article (no_article, no_magasin, stock, t_lastmodif) VALUES (@p0, @p1, 4, now())", article, mag);
			Sql("INSERT INTO compteurpassage (no_compteurpassage, no_magasin, date_passage, nb_entree) VALUES (@p0, @p1, now(), 37)", passage, mag);
			Sql("INSERT INTO mvtmagasin (no_mvtmagasin, no_magasin, typeent, libelle) VALUES (@p0, @p1, 2, @p2)", mvt, mag, "Retour " + n);
			// The hub serves the test store's code: the store number shifted right 14 bits, modulo
			// 100000; for 49153 that is 3.
			JObject comportement = new JObject { ["Version"] = 6, ["Magasins"] = new JArray((int)(mag >> 14) % 100000) };
			using (MetaCentralHub hub = new MetaCentralHub(PortLibre(), "hub-022", comportement))
			{
				hub.Donnees["Structure/Grilles"] = new JArray(new JObject { ["TagMeta"] = tag, ["Libelle"] = "Grille 36-46" });
				hub.Donnees["Referencier/Modeles"] = new JArray(
					new JObject { ["TagMeta"] = tag + "1", ["CodeModele"] = "R1", ["Libelle"] = "Robe", ["NoCritmod"] = 1, ["DateModif"] = new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc) },
					new JObject { ["TagMeta"] = tag + "2", ["CodeModele"] = "J2", ["Libelle"] = "Jupe", ["NoCritmod"] = 2, ["DateModif"] = new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc) });
				// A movement from the hub for the test store, tagged so that it can be found after
				// the import.
				hub.Donnees["Mouvement/Mouvement"] = new JArray(new JObject { ["Tag"] = tag, ["NoMagasin"] = mag, ["TypeEnt"] = 1, ["Libelle"] = "Transfert central" });

				CronTache.CronTacheRunOutArgs rapport = Synchronisation(hub);
				Assert.False(rapport.IsError, rapport.Message);

				Assert.Equal("Grille 36-46", Sql("SELECT libelle FROM grille_taille WHERE tagmeta = @p0", tag));
				// Both models are imported, found by the shared tag prefix.
				Assert.Equal(2L, Sql("SELECT count(*) FROM modele WHERE tagmeta LIKE @p0", tag + "%"));
				Assert.Equal("Transfert central", Sql("SELECT libelle FROM mvtmagasin WHERE tagmeta = @p0", tag));
				// The local movement was sent with PUT and afterwards holds the tag Licence + "+"
				// + its number.
				Assert.Contains(hub.Envois("PUT Mouvement/Mouvement"), m => (string)JObject.Parse(m)["Libelle"] == "Retour " + n);
				Assert.Equal(Licence + "+" + mvt, Sql("SELECT tag FROM mvtmagasin WHERE no_mvtmagasin = @p0", mvt));
				// Passages are sent as arrays and stocks as objects holding InfStocks, so each is
				// flattened before the search.
				Assert.Contains(hub.Envois("PUT Mouvement/Passage").SelectMany(p => JArray.Parse(p)), p => (int)p["NbEntree"] == 37 && (long)p["NoMagasin"] == mag);
				Assert.Contains(hub.Envois("PUT Mouvement/Stock").SelectMany(s => JObject.Parse(s)["InfStocks"]), s => (long)s["NoArticle"] == article && (int)s["Stock"] == 4);
			}
		}

		[Fact]
		public void The_meta_central_sync_runs_only_against_a_version_6_hub()
		{
			// Version 5 instead of 6: the run reports an error, and the hub records no call.
			using (MetaCentralHub hub = new MetaCentralHub(PortLibre(), "hub-022", new JObject { ["Version"] = 5, ["Magasins"] = new JArray(1) }))
			{
				Assert.True(Synchronisation(hub).IsError);
				Assert.Empty(hub.Recus);
			}
		}
	}
}
