using System;
using fenroLix.Common;
using fenroLix.Importateur;
using fenroLix.Utilitaire;
using IOLicence;
using PlugIns;
using RepDaemon;
using RepGestionBase;
using Xunit;

namespace fenroLix.Tests
{
	/// <summary>
	/// The catalogue and customer imports in the cron host's context, for a task of a profile: the host
	/// gives the task its owner's settings, which the importers also read as the user's
	/// (Parametre.CurrentUser), as the program does after login.
	/// </summary>
	public partial class ImportTests
	{
		/// <summary>
		/// As the service does at its start, the plug-ins that declare the settings of the imports are loaded.
		/// </summary>
		static ImportTests()
		{
			PluginManager.DefaultManager.LoadPlugins(typeof(ralrifen_GestionStock.PluginParametres).Assembly, true);
			PluginManager.DefaultManager.LoadPlugins(typeof(torbeZo.PlugInfos).Assembly, true);
		}

		/// <summary>
		/// The cron host's context for a task of a new profile whose own settings are the given name, value pairs.
		/// </summary>
		ContexteReplicateur Hote(params string[] Reglages)
		{
			long profil = _B.Poser("profil", Base.No());
			_B.Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (@p0, @p1)", profil, "import" + profil);
			for (int i = 0; i < Reglages.Length; i += 2)
				_B.Sql("INSERT INTO parametre (no_parametre, no_profil, nom, valeur) VALUES (@p0, @p1, @p2, @p3)", _B.Poser("parametre", Base.No()), profil, Reglages[i], Reglages[i + 1]);
			Parametre.CurrentUser.Params = null;
			return new CronHost(new RepDaemonSettings { BaseURL = Environment.GetEnvironmentVariable("PGTEST_URL"), NUR = Base.NUR, NoMagasin = "16384" }).CreateContext(null, new Rights(true), profil.ToString());
		}

		[Fact]
		public void A_catalogue_file_imported_in_the_cron_hosts_context_takes_the_tax_group_its_owner_forces()
		{
			long mag = Base.No(), taxe = Base.No();
			long prm = _B.Referencier(TImp.Modele, i => Colonnes(i, ChampDImportation.Code_modele, ChampDImportation.LibModele, ChampDImportation.Groupe3, ChampDImportation.Gencod, ChampDImportation.Taille, ChampDImportation.PA, ChampDImportation.PV));
			SousFamille(prm, "rfs1", out long grille);
			string code = "h" + prm;
			_B.Nettoyer(Modeles("code_modele = '" + code + "'"));
			string f = _B.Fichier("pricat-hote.csv", code + ";Gilet;rfs1;" + Ean(prm, 8) + ";S;20,00;49,90\n");
			using (ContexteReplicateur ctx = Hote("paramforcetaxe", "True", "paramtaxedefault", taxe.ToString()))
			{
				IEReplicateur iei = new IEReplicateur(ctx, prm.ToString());
				iei.SetLog(ctx.Logs);
				new IModele(iei, ctx.UserParams, iei.OptionImp, prm, Collection(), Base.No(), 0, new System.Collections.Generic.List<long> { mag }, false, 0).Importer(f, ctx);
			}
			Assert.True(taxe.Equals(_B.Sql("SELECT no_groupe_taxe FROM modele WHERE code_modele = @p0", code)), string.Join("\n", _B.Journal));
			Assert.Equal(1L, _B.Sql("SELECT count(*) FROM article AS a JOIN critmod AS c USING (no_critmod) JOIN modele AS m USING (no_modele) WHERE m.code_modele = @p0 AND a.no_magasin = @p1", code, mag));
		}

		[Fact]
		public void A_customer_file_imported_in_the_cron_hosts_context_takes_its_owners_default_country()
		{
			long prm = _B.Referencier(TImp.Client, i => Colonnes(i, ChampDImportation.NomClient, ChampDImportation.PrenomClient, ChampDImportation.email, ChampDImportation.Ville));
			long pays = _B.Poser("pays", Base.No());
			_B.Sql("INSERT INTO pays (no_pays, pays) VALUES (@p0, 'Belgique')", pays);
			string mail = "paul" + prm + "@exemple.test";
			long fam = _B.Poser("familleclient", Base.No()), mem = _B.Poser("membre", Base.No());
			_B.Sql("INSERT INTO familleclient (no_familleclient, no_magasin) VALUES (@p0, @p1)", fam, Base.No());
			_B.Sql("INSERT INTO membre (no_membre, no_familleclient, nom, prenom, mail, chef) VALUES (@p0, @p1, 'dubois', 'paul', @p2, true)", mem, fam, mail);
			_B.Nettoyer("DELETE FROM adresses WHERE no_adresses IN (SELECT no_adresses FROM familleclient WHERE no_familleclient = " + fam + ")");
			string f = _B.Fichier("clients-hote.csv", "Dubois;Paul;" + mail + ";Namur\n");
			using (ContexteReplicateur ctx = Hote("paysdefaut", pays.ToString(), "paramscartedefaut", Base.No().ToString()))
			{
				IEReplicateur iei = new IEReplicateur(ctx, prm.ToString());
				iei.SetLog(ctx.Logs);
				new IClient(iei, ctx.UserParams, iei.OptionImp, prm, Base.No()).Importer(f, ctx);
			}
			const string Adresse = "SELECT {0} FROM familleclient AS f JOIN adresses AS a ON (a.no_adresses = f.no_adresses) WHERE f.no_familleclient = @p0";
			Assert.True("namur".Equals(_B.Sql(string.Format(Adresse, "lower(a.ville)"), fam)), string.Join("\n", _B.Journal));
			Assert.Equal(pays, _B.Sql(string.Format(Adresse, "a.no_pays"), fam));
		}
	}
}
