using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DalvaFen;
using IOLicence;
using logger;
using Logger.Tests;
using NetworkLayer.Tests;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using norroZo.Utilitaire;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using Xunit;

namespace velleMex.Tests
{
	/// <summary>
	/// The Jaldadex export task (TacheJaldadex) run once behind the licence, on the test base
	/// (PGTEST_URL): the service's context, its settings and the rows are set by the test; the files
	/// go to an FTP server on 127.0.0.1. Its plug-in (ExempleExportParamsJaldadex.cs) is not in the
	/// build yet, so the task is made as the cron host makes it from its entry (new, Config) and the
	/// test declares the plug-in's setting «datevteeram».
	/// </summary>
	public class JaldadexTests : IDisposable
	{
		readonly DbConnection _Cnx;
		readonly ReplicationDaemon _Daemon;
		readonly List<string> _Nettoyage = new List<string>();
		readonly string _Dossier = Path.Combine(Path.GetTempPath(), "jaldadex-" + Guid.NewGuid().ToString("N"));
		static readonly Random _Hasard = new Random();

		public JaldadexTests()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			_Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			_Cnx.Open();
			_Daemon = new ReplicationDaemon(null, new RepEnvironment { NUR = 9, NoMagasin = "1", Rights = new Rights(true) }, new SqlConnectionsPool { DbURL = VNWURL.FromString(url) });
			Directory.CreateDirectory(_Dossier);
			_Daemon.Config.TmpExePath = _Dossier + Path.DirectorySeparatorChar;
			_Nettoyage.Add("DELETE FROM parametre WHERE nom = 'datevteeram' AND no_magasin IS NULL AND no_profil IS NULL");
		}

		public void Dispose()
		{
			_Nettoyage.Reverse();
			foreach (string sql in _Nettoyage)
				Sql(sql);
			_Cnx.Dispose();
			Directory.Delete(_Dossier, true);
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

		long _Referencier, _Magasin, _Commande;

		/// <summary>
		/// Un fournisseur référencier et ses codes pour le magasin, la collection et la taille
		/// (CodeTaille : son code Jaldadex est en 5e position) ; un article en stock, une commande ouverte (5 commandés, 1 reçu) et une
		/// journée de vente close (2 vendus).
		/// </summary>
		void Donnees(string CodeTaille)
		{
			long four = Ligne("fournisseur", "nom", "Jaldadex");
			_Referencier = Ligne("param_referencier", "libelle", "Jaldadex", "no_fournisseur", four);
			_Magasin = Ligne("magasin", "code_magasin", 9101, "nom", "Magasin 9101");
			Ligne("ref_magasin", "no_magasin", _Magasin, "no_param_referencier", _Referencier, "code_magasin", "42");
			long collection = Ligne("collection", "libelle", "Été 2024");
			Ligne("ref_collection", "no_collection", collection, "no_param_referencier", _Referencier, "code_collection", "e24");
			long marque = Ligne("marque", "nom", "Jaldadex");
			Ligne("lienfourmarque", "no_fournisseur", four, "no_marque", marque);
			long critmod = Ligne("critmod", "no_modele", Ligne("modele", "code_modele", "JX1", "libelle", "Veste", "no_marque", marque), "libelle", "Veste bleue", "tag", "GR1");
			long taille = Ligne("libtaille", "libelle", "M");
			Ligne("ref_taille", "no_param_referencier", _Referencier, "libtaille", "M", "code_grille", "GR1", "code_taille", CodeTaille);
			long article = Ligne("article", "no_critmod", critmod, "no_libtaille", taille, "no_magasin", _Magasin, "stock", 4);
			// An open supplier order (5 ordered, 1 received) and a closed sales day with 2 sold
			_Commande = Ligne("entcde", "no_magasin", _Magasin, "no_fournisseur", four, "no_collection", collection, "date_ent", DateTime.Today, "tag", "", "maj", 2, "flag_type", 0);
			Ligne("detcde", "no_ligcde", Ligne("ligcde", "no_entcde", _Commande), "no_article", article, "qt_cde", 5, "qt_liv", 1, "qt_ann", 0);
			long journee = Ligne("entvte", "no_magasin", _Magasin, "date_vte", DateTime.Today, "cloture", true, "t_lastmodif", new DateTime(2030, 5, 6, 7, 8, 9));
			Ligne("detvte", "no_ligvte", Ligne("ligvte", "no_entvte", journee), "no_article", article, "qt_vte", 2, "pv", 30m, "pvt", 60m);
		}

		[Fact]
		public void The_export_writes_the_orders_sales_stock_and_backlog_of_a_store_in_the_referencers_codes_and_tags_the_orders()
		{
			Donnees("TAIL038");
			long referencier = _Referencier, mag = _Magasin, commande = _Commande;
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsJaldadex args = new CronArgsJaldadex { ExportCde = true, ExportVente = true, ExportStock = true, ExportReste = true, No_Param_Referencier = referencier.ToString(), ListMagasin = new List<string> { mag.ToString() }, URL = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/jaldadex/") };
				CronTache.CronTacheRunOutArgs sortie = Executer(new TacheJaldadex { Config = args.ToXml() });

				Assert.False(sortie.IsError, sortie.Message);
				string jour = string.Format("{0:dd/MM/yyyy}", DateTime.Today), haut = (commande >> 14).ToString("X7"), tag = (commande & 0x3FFF).ToString("X3") + haut.Substring(haut.Length - 7);
				Dictionary<string, string> f = ftp.Files.ToDictionary(e => Path.GetFileName(e.Key).Substring(0, 6), e => Encoding.ASCII.GetString(e.Value));
				Assert.Equal(new[] { "CDEORD", "RALSUI", "STOSUI", "VENSUI" }, f.Keys.OrderBy(k => k));
				Assert.Matches(@"^/jaldadex/CDEORD-00042-\d{12}\.csv$", ftp.Files.Keys.First(k => k.Contains("CDEORD")));
				Assert.Equal("00;" + tag.PadRight(10) + ";" + jour + ";00042;E24;JX1;038;" + jour + ";004" + Environment.NewLine, f["CDEORD"]);
				Assert.Equal("00;00042;" + jour + ";JX1;038;+00002;+0000006000;+0000006000" + Environment.NewLine, f["VENSUI"]);
				Assert.Equal("00;00042;" + jour + ";JX1;038;+00004" + Environment.NewLine, f["STOSUI"]);
				Assert.Equal("00;00042;" + jour + ";JX1;038;+00004" + Environment.NewLine, f["RALSUI"]);
				// The order is tagged through the replicator, so the next run leaves it out; the sales
				// watermark moves one second past the newest day exported
				Assert.Equal(tag.ToLower(), Sql("SELECT tag FROM entcde WHERE no_entcde = @p0", commande));
				Assert.Equal("2030-05-06 07:08:10", Sql("SELECT valeur FROM parametre WHERE nom = 'datevteeram' AND no_magasin IS NULL AND no_profil IS NULL"));
				Assert.Empty(Directory.GetFiles(Path.Combine(_Dossier, "JaldadexExp")));
			}
		}

		[Fact]
		public void A_size_whose_referencer_code_is_short_is_reported_and_its_rows_are_not_written()
		{
			Donnees("TAIL");
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsJaldadex args = new CronArgsJaldadex { ExportCde = true, ExportStock = true, No_Param_Referencier = _Referencier.ToString(), ListMagasin = new List<string> { _Magasin.ToString() }, URL = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/jaldadex/") };
				CronTache.CronTacheRunOutArgs sortie = Executer(new TacheJaldadex { Config = args.ToXml() });

				Assert.True(sortie.IsError);
				Assert.Equal("Code de taille en erreur sur le modèle : JX1 de la taille M\n", sortie.Message);
				Assert.Empty(ftp.Files);
				Assert.Equal("", Sql("SELECT tag FROM entcde WHERE no_entcde = @p0", _Commande));
			}
		}

		/// <summary>
		/// La tâche exécutée une fois dans son journal, avec les réglages du service (le repère des
		/// ventes «datevteeram», que déclare le plug-in de la tâche).
		/// </summary>
		CronTache.CronTacheRunOutArgs Executer(CronTache Tache)
		{
			ParamsSet set = new ParamsSet();
			set.AddParam(new Param("Jaldadex", "datevteeram", "Date de vente", ParamType.AutoDateTime, "", ParamLocation.Base, ""));
			using (ContexteReplicateur lecture = _Daemon.CreateContext(new ProgressTraitment(), _Cnx))
				_Daemon.Environment.UserParams = MetierParametre.LoadFromAllMagasinProfil(lecture, null, set, "", "");
			CronTache.CronTacheRunOutArgs sortie = new CronTache.CronTacheRunOutArgs();
			using (ContexteReplicateur ctx = _Daemon.CreateContext(new ProgressTraitment(), _Cnx))
			using (ctx.UseLog(ctx.Logs.OpenLog("velleMex|velleMex.TacheJaldadex", null, false), false))
			try
			{
				// The service's NF525 trail, where the export is audited
				TestKey.Install();
				ctx.Logs.LogSystem.OpenAuditNF525(new GestionnaireAuditNF525(9, Path.Combine(_Dossier, "piste")));
				typeof(CronTache).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Tache, new object[] { ctx, sortie });
			}
			finally
			{
				ctx.Logs.LogSystem.OpenAuditNF525(null);
				TestKey.Remove();
			}
			return sortie;
		}
	}
}
