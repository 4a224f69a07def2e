/*
 * Base prepares a PostgreSQL test database and a replication context for one test store. The
 * constructor opens the connection from PGTEST_URL and points the archive folder at a fresh temp
 * directory. It then deletes the sales and grand totals left by earlier runs and inserts the
 * reference rows with ON CONFLICT clauses, so reruns keep them. Next it builds the user settings
 * from the plug-ins, creates ContexteReplicateur and opens the NF525 audit trail under that
 * folder. Sql is the single helper for parameterised statements and scalar queries, and Tache runs
 * a cron task against a separate host context. Dispose closes the audit before the context, then
 * the connection, then removes the folder.
 */
using System;
using System.Data.Common;
using System.IO;
using DalvaFen;
using IOLicence;
using logger;
using norroZo.Parametre;
using norroZo.Utilitaire;
using TemplateObjet.ParamsControl;
using NetworkLayer.Utilitaires;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateObjet;

namespace evroBex.Tests
{
	/// <summary>
	/// Behind the licence: the service's context (ContexteReplicateur) on the test base
	/// (PGTEST_URL, sql/ loaded) for a test store, its till and its NUR, with the logged-in user's
	/// settings and all rights, set by the test.
	/// </summary>
	sealed class Base : IDisposable
	{
		/// <summary>
		/// Every key built by No carries this value in its low 14 bits.
		/// </summary>
		public const int NUR = 26;
		/// <summary>
		/// The value is shifted left 14 bits and NUR is OR-ed into the low bits, so key &amp; 16383
		/// gives NUR back; Nettoyer and the tests rely on this. Example: No(1) = 2600001 × 16384 +
		/// 26 = 42598416410.
		/// </summary>
		public static long No(int k) { return ((2600000L + k) << 14) | NUR; }
		/// <summary>
		/// Keys 1 to 28 are all distinct. Tests that need more rows use higher k, such as No(40),
		/// to stay clear of these.
		/// </summary>
		public static readonly long Magasin = No(1), Monnaie = No(2), Pays = No(3), Societe = No(4), Profil = No(5), RevUser = No(6),
			Vendeur = No(7), GroupeTaxe = No(8), SousFamille = No(9), Especes = No(10), EspecesRendu = No(11), Carte = No(12),
			Remise = No(13), VenteCarte = No(14), PaieCarte = No(15), CarteType = No(16), RevEntite = No(17),
			Collection = No(18), Modele = No(19), Critmod = No(20), Taille = No(21), Article = No(22), Membre = No(23), Code = No(24), ModeleCarte = No(25), CritmodCarte = No(26), ArticleCarte = No(27), CodeCarte = No(28);
		/// <summary>
		/// This is the store's code column, not its key; the key is Magasin.
		/// </summary>
		public const int CodeMagasin = 2601;

		public readonly DbConnection Cnx;
		public readonly ContexteReplicateur Ctx;
		public readonly MetierParametre Params;
		/// <summary>
		/// A new GUID per instance keeps each test's archives and audit trail apart.
		/// </summary>
		public readonly string Archives = Path.Combine(Path.GetTempPath(), "evrobex-" + Guid.NewGuid().ToString("N"));

		public Base()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			// The tests need a real database, so without this variable every test fails here with
			// a clear message.
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			Cnx.Open();
			// InsArchive.Dossier is static, so this redirects all archive writes to this
			// instance's folder. This is one reason why tests using Base must not run in parallel.
			InsArchive.Dossier = Archives;
			// Cleanup comes before the inserts, so leftovers from a run that failed do not affect
			// the counts and totals the tests assert.
			Nettoyer();
			Sql("INSERT INTO monnaies (no_monnaies, nom, symbole, code_int) VALUES (@p0, 'Euro', '€', 'EUR') ON CONFLICT DO NOTHING", Monnaie);
			Sql("INSERT INTO pays (no_pays, pays) VALUES (@p0, 'France') ON CONFLICT DO NOTHING", Pays);
			Sql("INSERT INTO societe (no_societe, nom) VALUES (@p0, 'Société test') ON CONFLICT DO NOTHING", Societe);
			Sql("INSERT INTO rev_entite (no_rev_entite, nom) VALUES (@p0, 'Magasin test') ON CONFLICT DO NOTHING", RevEntite);
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, ville, no_monnaies, no_pays, no_societe, no_rev_entite) VALUES (@p0, @p1, 'Magasin test', 'Lyon', @p2, @p3, @p4, @p5) ON CONFLICT DO NOTHING",
				Magasin, CodeMagasin, Monnaie, Pays, Societe, RevEntite);
			Sql("INSERT INTO rev_user (no_rev_user, no_profil) VALUES (@p0, @p1) ON CONFLICT DO NOTHING", RevUser, Profil);
			Sql("INSERT INTO profil (no_profil, utilisateur, no_magasin, no_rev_user) VALUES (@p0, 'Caisse test', @p1, @p2) ON CONFLICT DO NOTHING", Profil, Magasin, RevUser);
			Sql("INSERT INTO vendeur (no_vendeur, code_vendeur, nom, no_rev_user) VALUES (@p0, 26, 'Vendeur test', @p1) ON CONFLICT DO NOTHING", Vendeur, RevUser);
			Sql("INSERT INTO groupe_taxe (no_groupe_taxe, libelle, code_tva) VALUES (@p0, 'TVA 20', 1) ON CONFLICT DO NOTHING", GroupeTaxe);
			// The tax row reuses the tax group's key as its own key (@p0 appears twice). The rate
			// is 20.
			Sql("INSERT INTO taxe (no_taxe, no_groupe_taxe, no_pays, date_application, t_taxe1) VALUES (@p0, @p0, @p1, '2000-01-01', 20) ON CONFLICT DO NOTHING", GroupeTaxe, Pays);
			Sql("INSERT INTO sous_famille (no_sous_famille, libelle, no_groupe_taxe) VALUES (@p0, 'Divers', @p1) ON CONFLICT DO NOTHING", SousFamille, GroupeTaxe);
			// An article: its model (sub-family, tax group), model-and-colour, size and stock in the store
			Sql("INSERT INTO collection (no_collection, libelle) VALUES (@p0, 'Été') ON CONFLICT DO NOTHING", Collection);
			Sql("INSERT INTO modele (no_modele, code_modele, libelle, no_sous_famille, no_groupe_taxe) VALUES (@p0, 'M26', 'Chemise', @p1, @p2) ON CONFLICT DO NOTHING", Modele, SousFamille, GroupeTaxe);
			// niveau1 to niveau4 each get a row keyed with Critmod, so the critmod rows can point
			// all four levels at that same key.
			for (int n = 1; n <= 4; n++)
				Sql("INSERT INTO niveau" + n + " (no_niveau" + n + ", libelle) VALUES (@p0, @p1) ON CONFLICT DO NOTHING", Critmod, "Niveau " + n);
			Sql("INSERT INTO critmod (no_critmod, no_modele, libelle, no_collection, no_niveau1, no_niveau2, no_niveau3, no_niveau4) VALUES (@p0, @p1, 'Chemise bleue', @p2, @p0, @p0, @p0, @p0) ON CONFLICT DO NOTHING", Critmod, Modele, Collection);
			Sql("INSERT INTO libtaille (no_libtaille, libelle) VALUES (@p0, 'M') ON CONFLICT DO NOTHING", Taille);
			// Unlike the other inserts, this one resets stock to 5 on conflict. The customer-order
			// test expects 4 after selling one.
			Sql("INSERT INTO article (no_article, no_critmod, no_libtaille, no_magasin, pva, stock) VALUES (@p0, @p1, @p2, @p3, 40, 5) ON CONFLICT (no_article) DO UPDATE SET stock = 5", Article, Critmod, Taille, Magasin);
			Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '2600001', 0) ON CONFLICT DO NOTHING", Code);
			// The critcode row reuses the code's key as its own key and ties the barcode to the
			// model-and-colour and size.
			Sql("INSERT INTO critcode (no_critcode, no_critmod, no_libtaille, no_code) VALUES (@p0, @p1, @p2, @p0) ON CONFLICT DO NOTHING", Code, Critmod, Taille);
			// The prepaid card's article (50.00)
			Sql("INSERT INTO modele (no_modele, code_modele, libelle, no_sous_famille, no_groupe_taxe) VALUES (@p0, 'C26', 'Carte cadeau', @p1, @p2) ON CONFLICT DO NOTHING", ModeleCarte, SousFamille, GroupeTaxe);
			// The card's critmod points its four levels at Critmod's key (@p3), because those are
			// the only niveau rows inserted.
			Sql("INSERT INTO critmod (no_critmod, no_modele, libelle, no_collection, no_niveau1, no_niveau2, no_niveau3, no_niveau4) VALUES (@p0, @p1, 'Carte cadeau', @p2, @p3, @p3, @p3, @p3) ON CONFLICT DO NOTHING", CritmodCarte, ModeleCarte, Collection, Critmod);
			Sql("INSERT INTO article (no_article, no_critmod, no_libtaille, no_magasin, pva) VALUES (@p0, @p1, @p2, @p3, 50) ON CONFLICT DO NOTHING", ArticleCarte, CritmodCarte, Taille, Magasin);
			Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '2600050', 0) ON CONFLICT DO NOTHING", CodeCarte);
			Sql("INSERT INTO critcode (no_critcode, no_critmod, no_libtaille, no_code) VALUES (@p0, @p1, @p2, @p0) ON CONFLICT DO NOTHING", CodeCarte, CritmodCarte, Taille);
			Sql("INSERT INTO membre (no_membre, nom) VALUES (@p0, 'Client test') ON CONFLICT DO NOTHING", Membre);
			// Payment types: cash (with and without change), bank card, a discount, and the prepaid
			// card's sale and payment; the flag holds the type (ComportementReglement)
			Reglement(EspecesRendu, "esp", "Espèces", ComportementReglement.Especes | ComportementReglement.Rendu);
			Reglement(Especes, "esp2", "Espèces sans rendu", ComportementReglement.Especes);
			Reglement(Carte, "cb", "Carte bancaire", ComportementReglement.CarteCredit);
			Reglement(Remise, "rem", "Remise", ComportementReglement.RemisePoucentage | ComportementReglement.EstRemise);
			Reglement(VenteCarte, "rpp", "Vente carte prépayée", ComportementReglement.CPCarte);
			Reglement(PaieCarte, "cpp", "Carte prépayée", ComportementReglement.Carte);
			// The user's settings as the program makes them: those the plug-ins declare, for the store and profile
			ParamsSet set = new ParamsSet();
			// Each plug-in adds the settings it declares to set. CreateFromMagasinProfil then
			// loads their values for the store and profile.
			foreach (PlugIns.Plugin p in new PlugIns.Plugin[] { new norroZo.PluginParametrage(), new ralrifen_GestionStock.PluginParametres(), new PlugInfos(), new solsaVex.PluginpiuClient() })
				p.SetParamsList(set);
			Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), Magasin.ToString(), Profil.ToString());
			// These two values are set after loading, so whatever the base stores for them does
			// not affect the tests.
			Params.SetValue("ParamsArrondiRemise", TemplateObjet.ParamsControl.TypeParametre.Arrondi.Empty());
			Params.SetValue("ParamsArrondiSolde", TemplateObjet.ParamsControl.TypeParametre.Arrondi.Empty());
			// CodeCaisse 1 is the till that VentesTests opens its sales days on.
			RepEnvironment env = new RepEnvironment { NUR = NUR, NoMagasin = Magasin.ToString(), CodeCaisse = 1, UserParams = Params, Rights = new Rights(true) };
			Ctx = new ContexteReplicateur(new ProgressTraitment(), env, Cnx);
			// The audit trail for this NUR is written under Archives/piste, so Dispose removes it
			// with the folder.
			Ctx.Logs.LogSystem.OpenAuditNF525(new GestionnaireAuditNF525(NUR, Path.Combine(Archives, "piste")));
		}

		void Reglement(long No, string Type, string Libelle, ComportementReglement Flag)
		{
			// Each payment type is written to both rev_reglement and reglement with one key for
			// both. The enum flag is stored as its integer value.
			Sql("INSERT INTO rev_reglement (no_rev_reglement, no_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, @p1, @p2, @p3, @p4) ON CONFLICT DO NOTHING", No, Type, Libelle, (int)Flag, Monnaie);
			Sql("INSERT INTO reglement (no_reglement, no_rev_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, @p1, @p2, @p3, @p4) ON CONFLICT DO NOTHING", No, Type, Libelle, (int)Flag, Monnaie);
		}

		/// <summary>
		/// The sales of the test store and the NF525 rows of its NUR, from earlier runs.
		/// </summary>
		void Nettoyer()
		{
			// This string is a SQL subquery, not a result. Magasin is a long, so it is
			// concatenated without quoting.
			string ventes = "(SELECT no_ligvte FROM ligvte WHERE no_entvte IN (SELECT no_entvte FROM entvte WHERE no_magasin = " + Magasin + "))";
			// Rows that reference ligvte are deleted before ligvte itself, and ligvte and
			// gestioncaisse before entvte.
			foreach (string t in new[] { "detvte", "modreg", "tvavte", "grandticket", "si_lienvte", "duplicata" })
				Sql("DELETE FROM " + t + " WHERE no_ligvte IN " + ventes);
			Sql("DELETE FROM ligvte WHERE no_ligvte IN " + ventes);
			Sql("DELETE FROM gestioncaisse WHERE no_entvte IN (SELECT no_entvte FROM entvte WHERE no_magasin = @p0)", Magasin);
			Sql("DELETE FROM entvte WHERE no_magasin = @p0", Magasin);
			// The card codes are found through cp_carte, so they must be deleted before cp_carte
			// rows. cp_magasin rows go before their cp_param.
			Sql("DELETE FROM code WHERE no_code IN (SELECT no_code FROM cp_carte WHERE no_cp_param IN (SELECT no_cp_param FROM cp_param WHERE no_critmod = @p0))", CritmodCarte);
			Sql("DELETE FROM cp_carte WHERE no_cp_param IN (SELECT no_cp_param FROM cp_param WHERE no_critmod = @p0)", CritmodCarte);
			Sql("DELETE FROM cp_magasin WHERE no_cp_param IN (SELECT no_cp_param FROM cp_param WHERE no_critmod = @p0)", CritmodCarte);
			Sql("DELETE FROM cp_param WHERE no_critmod = @p0", CritmodCarte);
			Sql("DELETE FROM si_detcdecli WHERE no_si_ligcdecli IN (SELECT no_si_ligcdecli FROM si_ligcdecli WHERE no_si_entcdecli IN (SELECT no_si_entcdecli FROM si_entcdecli WHERE no_magasin = @p0))", Magasin);
			Sql("DELETE FROM si_ligcdecli WHERE no_si_entcdecli IN (SELECT no_si_entcdecli FROM si_entcdecli WHERE no_magasin = @p0)", Magasin);
			Sql("DELETE FROM si_entcdecli WHERE no_magasin = @p0", Magasin);
			// Grand-total keys carry the NUR in their low 14 bits, as No's keys do, so the mask
			// selects this NUR's rows from earlier runs.
			foreach (string t in new[] { "grandtotal", "grandtotalperiode", "grandtotalperiodeexercice", "grandticket" })
				Sql("DELETE FROM " + t + " WHERE (no_" + t + " & 16383) = @p0", NUR);
		}

		/// <summary>
		/// A cron task of the plug-in, loaded as the cron host loads it, run in a context of the
		/// service with the settings the plug-ins declare; it enters behind the host's licence check
		/// (CronTache.CanExecute), in its own log as the public Run opens it.
		/// </summary>
		public CronTache.CronTacheRunOutArgs Tache(string Entree, string Arguments)
		{
			// Entree has the form "assembly|type", as used in ArchivageAuto.
			CronTache tache = RepDaemon.CronHost.LoadTask(Entree, Arguments);
			// The host is built on the same database, NUR and store as this Base. Its context is
			// separate from Ctx.
			RepDaemon.CronHost hote = new RepDaemon.CronHost(new RepDaemon.RepDaemonSettings { BaseURL = Environment.GetEnvironmentVariable("PGTEST_URL"), NUR = NUR, NoMagasin = Magasin.ToString() });
			CronTache.CronTacheRunOutArgs sortie = new CronTache.CronTacheRunOutArgs();
			// Run is not public, so it is reached by reflection. An exception it throws arrives
			// wrapped in a TargetInvocationException.
			using (ContexteReplicateur ctx = hote.CreateContext(null, new Rights(true)))
			using (ctx.UseLog(ctx.Logs.OpenLog(tache.LogName, null, false), false))
				typeof(CronTache).GetMethod("Run", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tache, new object[] { ctx, sortie });
			// The task reports through sortie, whose IsError and Message the tests check.
			return sortie;
		}

		/// <summary>
		/// The cron task "Grand Total Période": the NF525 month closing.
		/// </summary>
		public CronTache.CronTacheRunOutArgs ArchivageAuto()
		{
			// The month-closing task takes no arguments.
			return Tache("evroBex|evroBex.TacheCronArgsGrandTotalPeriode", "");
		}

		public object Sql(string Requete, params object[] Args)
		{
			using (DbCommand cmd = Cnx.CreateCommand())
			{
				cmd.CommandText = Requete;
				for (int i = 0; i < Args.Length; i++)
				{
					DbParameter p = cmd.CreateParameter();
					p.ParameterName = "p" + i;
					p.Value = Args[i] ?? DBNull.Value;
					cmd.Parameters.Add(p);
				}
				object o = cmd.ExecuteScalar();
				return o is DBNull ? null : o;
			}
		}

		public void Dispose()
		{
			// The audit is detached before the context is disposed.
			Ctx.Logs.LogSystem.OpenAuditNF525(null);
			Ctx.Dispose();
			Cnx.Dispose();
			// Failures to delete the folder are ignored, so Dispose always completes.
			try { Directory.Delete(Archives, true); } catch { }
		}
	}
}
