using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DalvaFen;
using IOLicence;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using norroZo.Utilitaire;
using PlugIns;
using RepDaemon;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using UglyToad.PdfPig;
using VReport.Constantes;
using VReport.Formaters;
using Xunit;

namespace EditionsSpec.Tests
{
	/// <summary>
	/// Les éditions spéciales sur la base de test (PGTEST_URL, sql/ chargé), derrière la licence :
	/// un contexte du service de l'hôte des tâches posé par le test, avec les réglages que déclarent les
	/// plug-ins des éditions (aucune licence n'est faite).
	/// </summary>
	public partial class EditionsSpecTests : IDisposable
	{
		readonly DbConnection _Cnx;
		readonly ContexteReplicateur _Ctx;
		readonly ReplicationDaemon _Daemon;
		readonly List<string> _Nettoyage = new List<string>();
		readonly string _Dossier = Path.Combine(Path.GetTempPath(), "editions" + Numero());
		static readonly Random _Hasard = new Random();
		static readonly CultureInfo _Fr = CultureInfo.GetCultureInfo("fr-FR");

		static EditionsSpecTests()
		{
			LoadResources.LoadPack.CurrentCulture = _Fr;
			PluginManager.DefaultManager.LoadPlugins(typeof(Common.PlugInfos).Assembly, true);
			PluginManager.DefaultManager.LoadPlugins(typeof(VReport.ParametresPlugin).Assembly, true);
			PluginManager.DefaultManager.LoadPlugins(typeof(MetierParametre).Assembly, true);
			PluginManager.DefaultManager.LoadPlugins(typeof(ralrifen_GestionStock.PluginParametres).Assembly, true);
			PluginManager.DefaultManager.InitPlugins();
		}

		public EditionsSpecTests()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			_Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			_Cnx.Open();
			_Daemon = new CronHost(new RepDaemonSettings { BaseURL = url, NUR = 5, NoMagasin = "1" }).CreateDaemon(null, new Rights(true));
			_Daemon.Config.ZonePath = Path.Combine(_Dossier, "zone");
			Directory.CreateDirectory(_Dossier);
			// Les réglages de l'utilisateur : ceux que déclarent les plug-ins chargés
			ParamsSet set = new ParamsSet();
			PluginManager.DefaultManager.SetParamsList(set);
			_Daemon.Environment.UserParams = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), null, null);
			_Ctx = _Daemon.CreateContext(new ProgressTraitment(), _Cnx);
			long mag = Magasin("Siège", 0), prof = Poser("profil", Numero());
			Sql("INSERT INTO profil (no_profil, utilisateur, no_magasin) VALUES (@p0, @p1, @p2)", prof, "edition" + prof, mag);
			_Daemon.Environment.UserParams = MetierParametre.LoadFromAllMagasinProfil(_Ctx, null, set, mag.ToString(), prof.ToString());
			_Ctx.Dispose();
			_Ctx = _Daemon.CreateContext(new ProgressTraitment(), _Cnx);
			// La piste d'audit NF525 du service (les exportations y sont inscrites)
			_Ctx.Logs.LogSystem.OpenAuditNF525(new logger.GestionnaireAuditNF525(5, Path.Combine(_Dossier, "piste")));
		}

		public void Dispose()
		{
			_Ctx.Logs.LogSystem.OpenAuditNF525(null);
			_Ctx.Dispose();
			_Nettoyage.Reverse();
			foreach (string sql in _Nettoyage)
				Sql(sql);
			_Cnx.Dispose();
			// EDITIONS_GARDER garde les éditions rendues pour les regarder
			if (Directory.Exists(_Dossier) && Environment.GetEnvironmentVariable("EDITIONS_GARDER") == null)
				Directory.Delete(_Dossier, true);
		}

		long Poser(string Table, long No)
		{
			_Nettoyage.Add(string.Format("DELETE FROM {0} WHERE no_{0} = {1}", Table, No));
			return No;
		}

		/// <summary>
		/// Pose une ligne (ses colonnes et valeurs, le numéro en premier), effacée à la fin.
		/// </summary>
		long Ligne(string Table, string Colonnes, params object[] Valeurs)
		{
			long no = Poser(Table, Numero());
			object[] args = new object[] { no }.Concat(Valeurs).ToArray();
			Sql(string.Format("INSERT INTO {0} (no_{0}, {1}) VALUES ({2})", Table, Colonnes, string.Join(", ", args.Select((v, i) => "@p" + i))), args);
			return no;
		}

		long Magasin(string Nom, long NoPays)
		{
			long mon = Ligne("monnaies", "nom, symbole", "Euro", "€");
			return Ligne("magasin", "code_magasin, nom, no_pays, no_societe, no_monnaies, no_double_monnaie, code_depot", _Hasard.Next(1, 999), Nom, NoPays, 0, mon, 0, 0);
		}

		object Sql(string Sql, params object[] Args)
		{
			using (DbCommand cmd = _Cnx.CreateCommand())
			{
				cmd.CommandText = Sql;
				for (int i = 0; i < Args.Length; i++)
				{
					DbParameter p = cmd.CreateParameter();
					p.ParameterName = "p" + i;
					p.Value = Args[i];
					cmd.Parameters.Add(p);
				}
				object o = cmd.ExecuteScalar();
				return o is DBNull ? null : o;
			}
		}

		static long Numero()
		{
			lock (_Hasard)
				return ((long)_Hasard.Next(1, int.MaxValue) << 14) | 1;
		}

		/// <summary>
		/// Rend l'édition en PDF dans le dossier du test et en donne le texte, page par page.
		/// </summary>
		string[] Pdf(IPrintableFormater Formater, string Nom)
		{
			string pdf = Path.Combine(_Dossier, Nom + ".pdf");
			new VReport.Renderer.PDF(Formater).Render(_Ctx.UserParams, pdf, Nom);
			return Texte(pdf);
		}

		static string[] Texte(string Pdf)
		{
			string[] pages;
			using (PdfDocument doc = PdfDocument.Open(Pdf))
				pages = doc.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))).ToArray();
			if (Environment.GetEnvironmentVariable("EDITIONS_GARDER") != null)
				File.WriteAllLines(Pdf + ".txt", pages);
			return pages;
		}

		static void Reussie(CronTache.CronTacheRunOutArgs Rapport)
		{
			Assert.False(Rapport.IsError, Rapport.Message);
		}

		/// <summary>
		/// Une tâche planifiée chargée par l'hôte des tâches, exécutée derrière sa licence comme le
		/// fait son Run public : dans son journal.
		/// </summary>
		CronTache.CronTacheRunOutArgs Tache(string Entree, string Config)
		{
			CronTache tache = CronHost.LoadTask(Entree, Config);
			CronTache.CronTacheRunOutArgs rapport = new CronTache.CronTacheRunOutArgs();
			using (ContexteReplicateur ctx = _Daemon.CreateContext(new ProgressTraitment(), null))
			using (ctx.UseLog(ctx.Logs.OpenLog(tache.LogName, null, false), false))
				typeof(CronTache).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tache, new object[] { ctx, rapport });
			return rapport;
		}
	}
}
