using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using fenroLix.Common;
using fenroLix.Utilitaire;
using logger;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using RepGestionBase;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using DalvaFen;
using IOLicence;
using RepGestionSQL;

namespace fenroLix.Tests
{
	/// <summary>
	/// Behind the licence: a context of the cron host (its settings, caches and NF525 trail) on the
	/// test base (PGTEST_URL, sql/ loaded) with all rights, set by the test; a work folder for the
	/// supplier files; the log lines of the run.
	/// </summary>
	sealed class Base : IDisposable
	{
		public const int NUR = 21;
		static int _Compteur;
		public static long No() { return ((2100000L + System.Threading.Interlocked.Increment(ref _Compteur) + Environment.TickCount % 100000 * 100) << 14) | NUR; }

		public readonly DbConnection Cnx;
		public readonly ReplicationDaemon Daemon;
		public readonly ContexteReplicateur Ctx;
		public readonly MetierParametre Params;
		public readonly string Dossier = Path.Combine(Path.GetTempPath(), "fenrolix-" + Guid.NewGuid().ToString("N"));
		public readonly List<string> Journal = new List<string>();
		readonly List<string> _Nettoyage = new List<string>();

		/// <summary>
		/// As the service does at its start, the plug-ins beside it are loaded.
		/// </summary>
		static Base()
		{
			RepDaemon.CronHost.LoadPlugins();
		}

		public Base()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			Cnx.Open();
			Directory.CreateDirectory(Dossier);
			Ctx = new RepDaemon.CronHost(new RepDaemon.RepDaemonSettings { BaseURL = url, NUR = NUR, NoMagasin = "16384" }).CreateContext(null, new Rights(true));
			Daemon = Ctx.Daemon;
			Daemon.Config.TmpExePath = Dossier + Path.DirectorySeparatorChar;
			Params = (MetierParametre)Daemon.Environment.UserParams;
			Parametre.CurrentUser.Params = Params;
			Ctx.Logs.LogSystem.LogsCallback = l => { lock (Journal) Journal.Add(l.Message); };
		}

		/// <summary>
		/// Import settings of a supplier profile (param_referencier): the fields of one import type,
		/// read from a ';'-separated UTF-8 file.
		/// </summary>
		public long Referencier(TImp Type, Action<InfoImportation> Champs, long? No_Fournisseur = null)
		{
			OptionImp options = new OptionImp();
			InfoImportation info = options[Type];
			info[OptionImportion.Separateur].Donnee = TSeparateur.PointVirgule;
			info[OptionImportion.Encoding].Donnee = TEncoding.UTF8;
			Champs(info);
			// Obsolete fields are not written by the XML serializer: they are left out, as unset
			info.InfoChamps.RemoveAll(c => typeof(ChampDImportation).GetField(c.TypeChamp.ToString()).IsDefined(typeof(ObsoleteAttribute), false));
			long no = Poser("param_referencier", No());
			Sql("INSERT INTO param_referencier (no_param_referencier, libelle, donneexml, no_fournisseur) VALUES (@p0, 'Fournisseur test', @p1, @p2)", no, options.ToXml(), No_Fournisseur ?? No());
			_Nettoyage.Add("DELETE FROM ref_mapping WHERE no_param_referencier = " + no);
			return no;
		}
		/// <summary>
		/// The settings of the profile, read as the import cron reads them.
		/// </summary>
		public IEReplicateur Extracteur(long No_Param_Referencier)
		{
			IEReplicateur iei = new IEReplicateur(Ctx, No_Param_Referencier.ToString());
			iei.SetLog(Ctx.Logs);
			return iei;
		}

		public string Fichier(string Nom, string Texte)
		{
			string f = Path.Combine(Dossier, Nom);
			File.WriteAllText(f, Texte);
			_Nettoyage.Add("DELETE FROM filecontrol WHERE md5 = '" + IOLicence.Md5Hash.FormatHash(IOLicence.Md5Hash.Hash(f), false) + "'");
			return f;
		}

		/// <summary>
		/// A model of a brand of the supplier, with one size in stock in a store and its barcode
		/// (code.type: TTypeDeCode.Ean13, as the catalogue import writes it, unless given).
		/// </summary>
		public long Article(long Magasin, long Marque, long Fournisseur, string Ean, int Stock, out long Critmod, out long Taille, int TypeCode = 0)
		{
			long mod = Poser("modele", No()), code = Poser("code", No());
			Critmod = Poser("critmod", No());
			Taille = Poser("libtaille", No());
			Sql("INSERT INTO modele (no_modele, code_modele, libelle, no_marque, no_groupe_taxe, quarantaine) VALUES (@p0, @p1, 'Veste', @p2, @p3, 0)", mod, "v" + mod, Marque, No());
			Sql("INSERT INTO critmod (no_critmod, no_modele, libelle, quarantaine) VALUES (@p0, @p1, 'Veste noire', 0)", Critmod, mod);
			Sql("INSERT INTO libtaille (no_libtaille, libelle) VALUES (@p0, 'M')", Taille);
			Sql("INSERT INTO article (no_article, no_critmod, no_libtaille, no_magasin, stock, pa_hc, pva, pvaht) VALUES (@p0, @p1, @p2, @p3, @p4, 30, 80, 66.67)", Poser("article", No()), Critmod, Taille, Magasin, Stock);
			Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, @p1, @p2)", code, Ean, TypeCode);
			Sql("INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille) VALUES (@p0, @p0, @p1, @p2)", Poser("critcode", code), Critmod, Taille);
			Sql("INSERT INTO lienfourmarque (no_lienfourmarque, no_fournisseur, no_marque) VALUES (@p0, @p1, @p2)", Poser("lienfourmarque", No()), Fournisseur, Marque);
			return mod;
		}

		public long Poser(string Table, long No)
		{
			_Nettoyage.Add(string.Format("DELETE FROM {0} WHERE no_{0} = {1}", Table, No));
			return No;
		}
		public void Nettoyer(string Sql) { _Nettoyage.Add(Sql); }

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
			Ctx.Logs.LogSystem.LogsCallback = null;
			Parametre.CurrentUser.Params = null;
			Ctx.Dispose();
			_Nettoyage.Reverse();
			foreach (string s in _Nettoyage)
				Sql(s);
			Cnx.Dispose();
			try { Directory.Delete(Dossier, true); } catch { }
		}
	}
}
