using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DalvaFen;
using GarantApi;
using IOLicence;
using ICSharpCode.SharpZipLib.Zip;
using NetworkLayer.Tests;
using NetworkLayer.Utilitaires;
using Newtonsoft.Json.Linq;
using norroZo.Utilitaire;
using PlugIns;
using RepDaemon;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using Xunit;

namespace galreTo.Tests
{
	/// <summary>
	/// The Garant export task (TacheAGFSFD) run once as the cron host loads it, behind the licence:
	/// the service's context, its settings and the rows are set by the test on the test base
	/// (PGTEST_URL); the partner's API (stubs/GarantApi) and the FTP destination listen on 127.0.0.1.
	/// The rows are dated 2090 and the partner asks for changes since then, so that the rows of
	/// other tests stay out of the files.
	/// </summary>
	public class GarantTests : IDisposable
	{
		const string Entree = "ralrifen-Garant|galreTo.TacheAGFSFD";
		readonly DbConnection _Cnx;
		readonly List<string> _Nettoyage = new List<string>();
		static readonly Random _Hasard = new Random();
		static readonly DateTime Jour = new DateTime(2090, 3, 2, 10, 30, 0);

		static GarantTests()
		{
			PluginManager.DefaultManager.LoadPlugins(typeof(norroZo.PluginParametrage).Assembly, true);
			PluginManager.DefaultManager.LoadPlugins(typeof(ralrifen_GestionStock.PluginParametres).Assembly, true);
			PluginManager.DefaultManager.LoadPlugins(typeof(TacheAGFSFD).Assembly, true);
			PluginManager.DefaultManager.InitPlugins();
		}

		public GarantTests()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			_Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			_Cnx.Open();
		}

		public void Dispose()
		{
			_Nettoyage.Reverse();
			foreach (string sql in _Nettoyage)
				Sql(sql);
			_Cnx.Dispose();
		}

		static long Numero()
		{
			lock (_Hasard)
				return ((long)_Hasard.Next(1, int.MaxValue) << 14) | 1;
		}

		/// <summary>Une ligne de Table, effacée à la fin : no_table et les colonnes données (nom = valeur).</summary>
		long Ligne(string Table, params object[] Colonnes)
		{
			long no = Numero();
			List<string> noms = new List<string> { "no_" + Table };
			List<object> valeurs = new List<object> { no };
			for (int i = 0; i < Colonnes.Length; i += 2)
			{
				noms.Add((string)Colonnes[i]);
				valeurs.Add(Colonnes[i + 1]);
			}
			Sql("INSERT INTO " + Table + " (" + string.Join(", ", noms) + ") VALUES (" + string.Join(", ", valeurs.Select((v, i) => "@p" + i)) + ")", valeurs.ToArray());
			_Nettoyage.Add(string.Format("DELETE FROM {0} WHERE no_{0} = {1}", Table, no));
			return no;
		}

		object Sql(string Requete, params object[] Args)
		{
			using (DbCommand cmd = _Cnx.CreateCommand())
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

		/// <summary>
		/// Un magasin et son activité : un fournisseur, un article (modèle classé, couleur, taxe), une
		/// vente payée avec une carte de client, une réception, une commande et des passages.
		/// </summary>
		long Magasin(int Code)
		{
			long monnaie = Ligne("monnaies", "nom", "Euro", "code_int_a", "EUR");
			long mag = Ligne("magasin", "code_magasin", Code, "nom", "Magasin " + Code, "no_monnaies", monnaie);
			long four = Ligne("fournisseur", "nom", "Tissages " + Code, "gln", "3012345000001", "siret", "44306184100047", "t_lastmodif", Jour);
			long marque = Ligne("marque", "nom", "Garance");
			Ligne("lienfourmarque", "no_fournisseur", four, "no_marque", marque);
			long racine = Ligne("classification", "libelle", "Homme", "t_niveau", 0);
			long classe = Ligne("classification", "libelle", "Chemises", "t_niveau", 1, "no_classificationlien", racine);
			long groupe = Numero(), taxe = Ligne("taxe", "no_groupe_taxe", groupe, "no_pays", 1949696L);
			Ligne("tauxtaxe", "no_taxe", taxe, "taux", 20m, "date_debut", new DateTime(2000, 1, 1), "date_fin", new DateTime(2199, 1, 1));
			long modele = Ligne("modele", "code_modele", "CH" + Code, "libelle", "Chemise lin", "no_marque", marque, "no_groupe_taxe", groupe, "no_classification", classe, "t_lastmaj", Jour);
			long bleu = Ligne("niveau2", "libelle", "Bleu"), lin = Ligne("niveau1", "libelle", "Lin"), court = Ligne("niveau4", "libelle", "Courte");
			long critmod = Ligne("critmod", "no_modele", modele, "libelle", "Chemise lin bleue", "no_niveau1", lin, "no_niveau2", bleu, "no_niveau4", court, "t_lastmaj", Jour);
			long taille = Ligne("libtaille", "libelle", "M"), dispo = Numero();
			long article = Ligne("article", "no_critmod", critmod, "no_libtaille", taille, "no_magasin", mag, "no_dispotaille", dispo, "stock", 7, "qsm", 1, "pa", 10m, "pamp", 11m, "pvaht", 25m, "pva", 30m, "t_lastmodif", Jour);
			Ligne("critcode", "no_code", Ligne("code", "code", "3700000000017", "type", 0), "no_dispotaille", dispo);

			long adresse = Ligne("adresses", "code_postal", "69001", "ville", "Lyon", "t_lastmaj", Jour);
			long membre = Ligne("membre", "nom", "Martin", "no_familleclient", Ligne("familleclient", "no_adresses", adresse), "t_lastmaj", Jour);
			long carte = Ligne("carte", "no_membre", membre, "no_typecarte", Ligne("typecarte", "libelle", "Fidélité"), "date_emit", Jour, "total_passage", 3, "t_lastmodif", Jour);
			long journee = Ligne("entvte", "no_magasin", mag, "date_vte", Jour.Date);
			long vente = Ligne("ligvte", "no_entvte", journee, "n_debit", 5L << 14, "no_carte", carte, "heure", Jour, "pvtht", 25m, "pvtttc", 30m, "t_lastmodif", Jour);
			Ligne("detvte", "no_ligvte", vente, "no_article", article, "code_ligne", 1, "qt_vte", 1, "pvtttc", 30m, "pvtht", 25m, "pamp", 11m, "taxe1", 1.2m, "tva", 5m, "remise", 0m, "remiseartttc", 0m, "defectueux", false, "t_lastmodif", Jour);
			Ligne("modreg", "no_ligvte", vente, "no_reglement", Ligne("reglement", "libelle", "Carte bancaire"), "valeurdevise", 30m, "rg", 30m, "t_lastmodif", Jour);

			long reception = Ligne("entmvt", "no_magasin", mag, "no_fournisseur", four, "flag_type", 1, "maj", 2, "date_ent", Jour.Date, "qt_liv", 4, "pa", 40m, "t_lastmodif", Jour, "annulation", false);
			Ligne("detmvt", "no_ligmvt", Ligne("ligmvt", "no_entmvt", reception), "no_article", article, "qt_liv", 4, "pa", 10m, "t_taxe1", 1.2m, "t_lastmodif", Jour);
			long commande = Ligne("entcde", "no_magasin", mag, "no_fournisseur", four, "maj", 2, "date_ent", Jour.Date, "tag", "BC-" + Code, "qt_cde", 6, "pa", 60m, "t_lastmodif", Jour, "annulation", false);
			Ligne("detcde", "no_ligcde", Ligne("ligcde", "no_entcde", commande), "no_article", article, "qt_cde", 6, "pa", 10m, "t_taxe1", 1.2m);
			Ligne("compterpassage", "no_magasin", mag, "heure", Jour, "passage", 12, "sens", 0);
			return mag;
		}

		/// <summary>
		/// La tâche telle que l'hôte la charge, exécutée une fois dans son journal, dans un contexte
		/// de l'hôte pour le magasin ; les réglages du magasin (l'adresse de l'API du partenaire,
		/// les noms des classifications) sont dans la base.
		/// </summary>
		logger.ULog Executer(long Mag, CronArgsAGFSFD Args, string AdresseApi, string AdresseApiTest = "")
		{
			Ligne("parametre", "no_magasin", Mag, "nom", "paramsgarantadresseserveur", "valeur", AdresseApi);
			Ligne("parametre", "no_magasin", Mag, "nom", "paramsgarantadresseserveurtest", "valeur", AdresseApiTest);
			Ligne("parametre", "no_magasin", Mag, "nom", "parametreclassification", "valeur", new PClassifications { ParametreClassification = new[] { new PClassification { Nom = "Rayon" }, new PClassification { Nom = "Famille" } } }.ToXml());
			CronTache tache = CronHost.LoadTask(Entree, Args.ToXml());
			CronHost hote = new CronHost(new RepDaemonSettings { BaseURL = Environment.GetEnvironmentVariable("PGTEST_URL"), NUR = 8, NoMagasin = Mag.ToString() });
			// Behind the host's licence check (RunTask), as it runs the task: no licence is made
			using (ContexteReplicateur ctx = hote.CreateContext(null, new Rights(true)))
			using (ctx.UseLog(ctx.Logs.OpenLog(tache.LogName, null, false), false))
			{
				typeof(CronTache).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tache, new object[] { ctx, new CronTache.CronTacheRunOutArgs() });
				return ctx.Logs;
			}
		}

		static JObject Adherent(params string[] Magasins)
		{
			return new JObject
			{
				["member_code"] = "A42",
				["status"] = "enabled",
				["stores"] = new JArray(Magasins.Select(m => new JObject { ["store_code"] = m.Split(':')[0], ["status"] = m.Split(':')[1], ["from_date"] = "2090-01-01", ["export_mode"] = "diff" }))
			};
		}

		static int Port()
		{
			var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			l.Start();
			int p = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return p;
		}

		static Dictionary<string, string> Extraits(byte[] Zip)
		{
			Dictionary<string, string> extraits = new Dictionary<string, string>();
			using (ZipInputStream z = new ZipInputStream(new MemoryStream(Zip)))
				for (ZipEntry e; (e = z.GetNextEntry()) != null;)
					extraits[e.Name.Split('-')[2]] = new StreamReader(z, Encoding.UTF8).ReadToEnd();
			return extraits;
		}

		[Fact]
		public void The_export_writes_the_twelve_extracts_of_an_enabled_member_store_into_one_zip_sent_by_ftp()
		{
			long mag = Magasin(8101);
			using (GarantService api = new GarantService(Port(), "member1", "secret", Adherent("S1:enabled", "S2:disabled")))
			using (FtpResponder ftp = new FtpResponder("polaris", "ftpsecret"))
			{
				CronArgsAGFSFD args = new CronArgsAGFSFD { User = "member1", MotDePasse = "secret", URL = VNWURL.FromString("pftp://polaris:ftpsecret@127.0.0.1:" + ftp.Port + "/garant/") };
				args.Magasins.Add(new MagasinAGFSFD { no_magasin = mag, codemagasin = "S1" });
				args.Magasins.Add(new MagasinAGFSFD { no_magasin = mag, codemagasin = "S2" });
				logger.ULog log = Executer(mag, args, "http://127.0.0.1:" + api.Port + "/api/");

				Assert.False(log.HasErrors);
				Assert.Single(api.Versions);
				// One zip for the enabled store only, in its own folder
				KeyValuePair<string, byte[]> envoi = Assert.Single(ftp.Files);
				Assert.Matches(@"^/garant/S1/VEGA-S1-EXP-\d{14}\.zip$", envoi.Key);
				Dictionary<string, string> f = Extraits(envoi.Value);
				Assert.Equal(new[] { "ART", "CCL", "CLI", "COM", "FLX", "FOU", "FRE", "LIG", "LIV", "MOD", "PAI", "VEN" }, f.Keys.OrderBy(k => k));
				Assert.Contains(";02/03/2090 10:30:00;\"Tissages 8101\";\"3012345000001\";\"44306184100047\"", f["FOU"]);
				Assert.Contains(";\"Chemise lin\";", f["MOD"]);
				Assert.Contains(";\"Garance\";\"\";\"CH8101\";20.0000;\"Bleu\";\"Lin\";Rayon;\"Homme\";Famille;\"Chemises\";;;", f["MOD"]);
				Assert.Contains(";\"8101-3700000000017\";\"3700000000017\";\"\";\"CH8101\";7;true;10.00;11.00;25.00;30.00;\"M\";\"Courte\";\"Chemise lin bleue\";\"\"", f["ART"]);
				Assert.Contains(";\"VEN\";", f["VEN"]);
				Assert.Contains(";5;02/03/2090 10:30:00;1;25.00;30.00;11.00;5.00;0.00;19.00;false", f["VEN"]);
				Assert.Contains(";1;1;30.00;25.00;10.00;11.00;0.2000;5.00;0.00;19.00;false;false", f["LIG"]);
				Assert.Contains(";\"EUR\";30.00;30.00;\"Carte bancaire\"", f["PAI"]);
				Assert.Contains(";\"Fidélité\";02/03/2090;;;3;true;\"0\"", f["CCL"]);
				Assert.Contains(";\"69001\";\"Lyon\";", f["CLI"]);
				Assert.Contains(";\"RCF\";02/03/2090;", f["FLX"]);
				Assert.Contains(";\"REC\";;", f["LIV"]);
				Assert.Contains(";\"ENV\";", f["COM"]);
				Assert.Contains(";02/03/2090;\"BC-8101\";6;60.00;72.00", f["COM"]);
				Assert.Contains("02/03/2090 10:30:00;12", f["FRE"]);
			}
		}

		[Fact]
		public void The_stock_movement_extract_writes_the_incl_tax_amount_its_header_names()
		{
			long mag = Magasin(8104);
			using (GarantService api = new GarantService(Port(), "member1", "secret", Adherent("S1:enabled")))
			using (FtpResponder ftp = new FtpResponder("polaris", "ftpsecret"))
			{
				CronArgsAGFSFD args = new CronArgsAGFSFD { User = "member1", MotDePasse = "secret", URL = VNWURL.FromString("pftp://polaris:ftpsecret@127.0.0.1:" + ftp.Port + "/garant/") };
				args.Magasins.Add(new MagasinAGFSFD { no_magasin = mag, codemagasin = "S1" });
				Executer(mag, args, "http://127.0.0.1:" + api.Port + "/api/");

				string[] lignes = Extraits(Assert.Single(ftp.Files).Value)["FLX"].Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
				Assert.Equal("id;date_modification;type;date_mouvement;id_article;id_livraison;quantité;montant_ht;montant_ttc", lignes[0]);
				// The reception of 4 at 10.00 with a 20 % tax, in as many columns as the header
				string reception = Assert.Single(lignes.Skip(1));
				Assert.EndsWith(";4;40.00;48.00", reception);
				Assert.Equal(9, reception.Split(';').Length);
			}
		}

		[Fact]
		public void A_disabled_member_is_not_exported_even_with_an_enabled_store()
		{
			long mag = Magasin(8103);
			JObject adherent = Adherent("S1:enabled");
			adherent["status"] = "disabled";
			using (GarantService api = new GarantService(Port(), "member1", "secret", adherent))
			using (FtpResponder ftp = new FtpResponder("polaris", "ftpsecret"))
			{
				CronArgsAGFSFD args = new CronArgsAGFSFD { User = "member1", MotDePasse = "secret", URL = VNWURL.FromString("pftp://polaris:ftpsecret@127.0.0.1:" + ftp.Port + "/garant/") };
				args.Magasins.Add(new MagasinAGFSFD { no_magasin = mag, codemagasin = "S1" });
				Executer(mag, args, "http://127.0.0.1:" + api.Port + "/api/");

				Assert.Single(api.Versions);
				Assert.Empty(ftp.Files);
			}
		}

		[Fact]
		public void Credentials_refused_at_the_partners_test_address_stop_the_run_before_any_export()
		{
			long mag = Ligne("magasin", "code_magasin", 8102, "nom", "Magasin 8102");
			using (GarantService api = new GarantService(Port(), "member1", "secret", Adherent("S1:enabled")))
			using (FtpResponder ftp = new FtpResponder("polaris", "ftpsecret"))
			{
				CronArgsAGFSFD args = new CronArgsAGFSFD { IsTest = true, User = "member1", MotDePasse = "faux", URL = VNWURL.FromString("pftp://polaris:ftpsecret@127.0.0.1:" + ftp.Port + "/garant/") };
				args.Magasins.Add(new MagasinAGFSFD { no_magasin = mag, codemagasin = "S1" });
				logger.ULog log = Executer(mag, args, "http://127.0.0.1:" + Port() + "/api/", "http://127.0.0.1:" + api.Port + "/api/");

				Assert.True(log.HasWarning);
				Assert.False(log.HasErrors);
				Assert.Empty(api.Versions);
				Assert.Empty(ftp.Files);
			}
		}
	}
}
