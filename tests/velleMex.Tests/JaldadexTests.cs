using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DalvaFen;
using fenroLix.Common;
using fenroLix.Importateur;
using fenroLix.Utilitaire;
using IOLicence;
using logger;
using NetworkLayer.Tests;
using NetworkLayer.Utilitaires;
using RepDaemon;
using norroZo.Utilitaire;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using Xunit;

namespace velleMex.Tests
{
	/// <summary>
	/// The tasks of the Jaldadex plug-in (ExempleExportParamsJaldadex.cs), each loaded by the cron
	/// host from its entry and run once behind the host's licence check, on the test base
	/// (PGTEST_URL): the rows are set by the test; the files go to an FTP server on 127.0.0.1.
	/// </summary>
	[Collection("velleMex")]
	public class JaldadexTests : IDisposable
	{
		readonly DbConnection _Cnx;
		readonly List<string> _Nettoyage = new List<string>();
		readonly string _Dossier = Path.Combine(Path.GetTempPath(), "jaldadex-" + Guid.NewGuid().ToString("N"));
		static readonly Random _Hasard = new Random();

		public JaldadexTests()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			_Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			_Cnx.Open();
			Directory.CreateDirectory(_Dossier);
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
				CronTache.CronTacheRunOutArgs sortie = Executer("ralrifen-Jaldadex|velleMex.TacheJaldadex", args.ToXml());

				Assert.False(sortie.IsError, sortie.Message);
				string jour = string.Format("{0:dd/MM/yyyy}", DateTime.Today), haut = (commande >> 12).ToString("X7"), tag = (commande & 0xFFF).ToString("X3") + haut.Substring(haut.Length - 7);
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
				CronTache.CronTacheRunOutArgs sortie = Executer("ralrifen-Jaldadex|velleMex.TacheJaldadex", args.ToXml());

				Assert.True(sortie.IsError);
				Assert.Equal("Code de taille en erreur sur le modèle : JX1 de la taille M\n", sortie.Message);
				Assert.Empty(ftp.Files);
				Assert.Equal("", Sql("SELECT tag FROM entcde WHERE no_entcde = @p0", _Commande));
			}
		}

		[Fact]
		public void The_top_sales_import_names_its_work_folder_after_the_services_licence_and_stops_without_one()
		{
			CronArgsJaldadexTopVente args = new CronArgsJaldadexTopVente { URL = VNWURL.FromString("file:///" + _Dossier), URL2 = VNWURL.FromString("file:///" + _Dossier) };
			File.WriteAllText(Path.Combine(_Dossier, "VENTOP-e24-1.csv"), "1;42;JX1;3\n");
			CronTache.CronTacheRunOutArgs sortie = Executer("ralrifen-Jaldadex|velleMex.TacheJaldadexTopVente", args.ToXml());

			Assert.True(sortie.IsError);
			Assert.Empty(Directory.GetDirectories(_Dossier, "TopVte-*"));
		}

		[Fact]
		public void The_Comarch_sync_sends_the_stores_stock_in_the_referencers_codes_then_its_import_stops_without_the_services_licence()
		{
			Donnees("TAIL038");
			Sql("UPDATE param_referencier SET donneexml = @p0 WHERE no_param_referencier = @p1", new OptionImp().ToXml(), _Referencier);
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsComarch args = new CronArgsComarch { No_Param_Referencier1 = _Referencier.ToString(), No_Param_Referencier2 = _Referencier.ToString(), ListMagasin = new List<string> { _Magasin.ToString() }, URL2 = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/comarch/") };
				CronTache.CronTacheRunOutArgs sortie = Executer("ralrifen-Jaldadex|velleMex.TacheComarch", args.ToXml());

				string jour = string.Format("{0:dd/MM/yyyy}", DateTime.Today);
				Dictionary<string, string> f = ftp.Files.ToDictionary(e => Path.GetFileName(e.Key).Substring(0, 6), e => Encoding.ASCII.GetString(e.Value));
				Assert.Equal("00;00042;" + jour + ";JX1;038;+00004" + Environment.NewLine, f["STOSUI"]);
				Assert.True(sortie.IsError);
				Assert.Empty(Directory.GetDirectories(_Dossier, "import-*"));
			}
		}

		[Fact]
		public void The_Comarch_export_gives_two_orders_whose_numbers_differ_by_4096_their_own_tags()
		{
			Donnees("TAIL038");
			long autre = _Commande + 4096;
			Sql("INSERT INTO entcde (no_entcde, no_magasin, no_fournisseur, no_collection, date_ent, tag, maj, flag_type) SELECT @p0, no_magasin, no_fournisseur, no_collection, date_ent, tag, maj, flag_type FROM entcde WHERE no_entcde = @p1", autre, _Commande);
			_Nettoyage.Add("DELETE FROM entcde WHERE no_entcde = " + autre);
			object article = Sql("SELECT d.no_article FROM detcde AS d JOIN ligcde AS l USING (no_ligcde) WHERE l.no_entcde = @p0", _Commande);
			Ligne("detcde", "no_ligcde", Ligne("ligcde", "no_entcde", autre), "no_article", article, "qt_cde", 3, "qt_liv", 0, "qt_ann", 0);
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsComarch args = new CronArgsComarch { ExportCde = true, No_Param_Referencier1 = _Referencier.ToString(), No_Param_Referencier2 = _Referencier.ToString(), ListMagasin = new List<string> { _Magasin.ToString() }, URL2 = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/comarch/") };
				Executer("ralrifen-Jaldadex|velleMex.TacheComarch", args.ToXml());

				string tag1 = (string)Sql("SELECT tag FROM entcde WHERE no_entcde = @p0", _Commande), tag2 = (string)Sql("SELECT tag FROM entcde WHERE no_entcde = @p0", autre);
				Assert.NotEqual("", tag1);
				Assert.NotEqual(tag1, tag2);
			}
		}

		[Fact]
		public void The_Comarch_hourly_ticket_export_writes_each_stores_sales_of_several_days_into_its_one_file()
		{
			Donnees("TAIL038");
			long autre = Ligne("magasin", "code_magasin", 9102, "nom", "Magasin 9102");
			Ligne("ref_magasin", "no_magasin", autre, "no_param_referencier", _Referencier, "code_magasin", "43");
			object article = Sql("SELECT no_article FROM article WHERE no_magasin = @p0", _Magasin);
			DateTime[] jours = { DateTime.Today.AddDays(-2), DateTime.Today.AddDays(-1) };
			foreach (long mag in new[] { _Magasin, autre })
				foreach (DateTime jour in jours)
					Ligne("detvte", "no_ligvte", Ligne("ligvte", "no_entvte", Ligne("entvte", "no_magasin", mag, "date_vte", jour, "cloture", true)), "no_article", article, "qt_vte", 1, "heure", jour.AddHours(10));
			// The hourly file is made between 21:00 and 08:59 only: the run is moved to a zone where it is 22:00
			string tz = Environment.GetEnvironmentVariable("TZ");
			int decalage = (22 - DateTime.UtcNow.Hour + 24) % 24;
			Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (decalage > 14 ? "+" + (24 - decalage) : "-" + decalage));
			TimeZoneInfo.ClearCachedData();
			try
			{
				using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
				{
					CronArgsComarch args = new CronArgsComarch { No_Param_Referencier1 = _Referencier.ToString(), No_Param_Referencier2 = _Referencier.ToString(), ListMagasin = new List<string> { _Magasin.ToString(), autre.ToString() }, URL2 = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/comarch/") };
					Executer("ralrifen-Jaldadex|velleMex.TacheComarch", args.ToXml());

					foreach (string code in new[] { "42", "43" })
					{
						string f = Encoding.ASCII.GetString(Assert.Single(ftp.Files, e => e.Key.Contains("/TICKET-000" + code + "-")).Value);
						foreach (DateTime jour in jours)
							Assert.Contains(string.Format("{0:dd/MM/yyyy};10;{1};", jour, code), f);
					}
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", tz);
				TimeZoneInfo.ClearCachedData();
			}
		}

		[Fact]
		public void The_Comarch_export_sends_the_footfall_of_its_configured_stores()
		{
			Donnees("TAIL038");
			Ligne("compterpassage", "no_magasin", _Magasin, "date", DateTime.Today, "heure", DateTime.Today.AddHours(10), "sens", 1, "passage", 5, "idmachine", 1207, "idcapteur", 13);
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsComarch args = new CronArgsComarch { No_Param_Referencier1 = _Referencier.ToString(), No_Param_Referencier2 = _Referencier.ToString(), ListMagasin = new List<string> { _Magasin.ToString() }, URL2 = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/comarch/") };
				Executer("ralrifen-Jaldadex|velleMex.TacheComarch", args.ToXml());

				string f = Encoding.ASCII.GetString(Assert.Single(ftp.Files, e => e.Key.Contains("/TRAFIC-00042-")).Value);
				Assert.Equal(string.Format("42;{0:dd/MM/yyyy};10:00:00;073;00005;00000", DateTime.Today) + Environment.NewLine, f);
			}
		}

		/// <summary>Two stores whose referencer codes give one file name: the second store's file is reported, not dropped unsaid.</summary>
		[Fact]
		public void The_Comarch_export_reports_a_file_it_cannot_send()
		{
			Donnees("TAIL038");
			long autre = Ligne("magasin", "code_magasin", 9102, "nom", "Magasin 9102");
			Ligne("ref_magasin", "no_magasin", autre, "no_param_referencier", _Referencier, "code_magasin", "042");
			Sql("INSERT INTO article (no_article, no_critmod, no_libtaille, no_magasin, stock) SELECT @p0, no_critmod, no_libtaille, @p1, 3 FROM article WHERE no_magasin = @p2", Numero(), autre, _Magasin);
			_Nettoyage.Add("DELETE FROM article WHERE no_magasin = " + autre);
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsComarch args = new CronArgsComarch { No_Param_Referencier1 = _Referencier.ToString(), No_Param_Referencier2 = _Referencier.ToString(), ListMagasin = new List<string> { _Magasin.ToString(), autre.ToString() }, URL2 = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/comarch/") };
				CronTache.CronTacheRunOutArgs sortie = Executer("ralrifen-Jaldadex|velleMex.TacheComarch", args.ToXml());

				Assert.Single(ftp.Files, e => e.Key.Contains("/STOSUI-00042-"));
				Assert.Matches("Le fichier STOSUI-00042-\\d{12}\\.csv n'a pas pu être envoyé", sortie.Message);
			}
		}

		[Fact]
		public void The_Comarch_import_runs_fenroLix_importers_in_the_form_014_declares_on_the_referencers_settings()
		{
			OptionImp options = new OptionImp();
			InfoImportation info = options[TImp.Cat1];
			info[OptionImportion.Separateur].Donnee = TSeparateur.PointVirgule;
			info[OptionImportion.Encoding].Donnee = TEncoding.UTF8;
			info[OptionImportion.Statu].Donnee = TSeparateur.Visibilite;
			info[ChampDImportation.Code_Fournisseur].Colonne = 1;
			info[ChampDImportation.Code_Polaris].Colonne = 2;
			info.InfoChamps.RemoveAll(c => typeof(ChampDImportation).GetField(c.TypeChamp.ToString()).IsDefined(typeof(ObsoleteAttribute), false));
			long referencier = Ligne("param_referencier", "libelle", "Jaldadex", "no_fournisseur", Ligne("fournisseur", "nom", "Jaldadex"), "donneexml", options.ToXml());
			string theme = "Theme " + referencier, fichier = Path.Combine(_Dossier, "theme.csv");
			File.WriteAllText(fichier, "C01;" + theme + " A\nC02;" + theme + " B\n");
			_Nettoyage.Add("DELETE FROM categorie1 WHERE libelle LIKE '" + theme.ToLower() + "%'");
			_Nettoyage.Add("DELETE FROM ref_mapping WHERE no_param_referencier = " + referencier);
			_Nettoyage.Add("DELETE FROM filecontrol WHERE md5 = '" + Md5Hash.FormatHash(Md5Hash.Hash(fichier), false) + "'");
			Hote(ctx =>
			{
				IEReplicateur extracteur = new IEReplicateur(ctx.ProgressTraitment, ctx.SqlConnection, ctx.RepEnvironment, referencier.ToString());
				extracteur.SetLog(ctx.Logs);
				Assert.Equal(TSeparateur.Visibilite, (TSeparateur)extracteur.OptionImp[TImp.Cat1][OptionImportion.Statu].Donnee);
				new ICategorie1(extracteur, ctx.UserParams, extracteur.OptionImp, referencier.ToString()).Importer(fichier, ctx.ProgressTraitment);
			});

			long categorie = Convert.ToInt64(Sql("SELECT no_categorie1 FROM categorie1 WHERE libelle = @p0", theme.ToLower() + " a"));
			Assert.Equal(categorie, Sql("SELECT no_categorie1 FROM ref_mapping WHERE no_param_referencier = @p0 AND code_mapping = 'c01'", referencier));
			Assert.Equal(2L, Sql("SELECT count(*) FROM categorie1 WHERE libelle LIKE @p0", theme.ToLower() + "%"));
		}

		/// <summary>
		/// The task of the entry as the cron host loads it, run once in its log in a context of the
		/// host (the settings the plug-ins declare, the service's NF525 trail where exports and
		/// imports are audited); what it throws ends the run in error, as the host's Run reports it.
		/// </summary>
		CronTache.CronTacheRunOutArgs Executer(string Entree, string Config)
		{
			CronTache tache = CronHost.LoadTask(Entree, Config);
			CronTache.CronTacheRunOutArgs sortie = new CronTache.CronTacheRunOutArgs();
			Hote(ctx =>
			{
				using (ctx.UseLog(ctx.Logs.OpenLog(tache.LogName, null, false), false))
				try
				{
					typeof(CronTache).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tache, new object[] { ctx, sortie });
				}
				catch (TargetInvocationException e)
				{
					sortie.IsError = true;
					sortie.Message = e.InnerException.ToString();
				}
			});
			return sortie;
		}

		/// <summary>
		/// A context of the cron host, behind its licence check (no licence is made), its work
		/// folder in the test's.
		/// </summary>
		void Hote(Action<ContexteReplicateur> Action)
		{
			CronHost hote = new CronHost(new RepDaemonSettings { BaseURL = Environment.GetEnvironmentVariable("PGTEST_URL"), NUR = 9, NoMagasin = "1" });
			using (ContexteReplicateur ctx = hote.CreateContext(null, new Rights(true)))
			{
				ctx.Daemon.Config.TmpExePath = _Dossier + Path.DirectorySeparatorChar;
				Action(ctx);
			}
		}
	}
}
