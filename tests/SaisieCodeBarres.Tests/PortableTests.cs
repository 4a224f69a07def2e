using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PlugIns;
using SaisieCodeBarres.MemorSync;
using Xunit;
using static SaisieCodeBarres.Tests.Session;

namespace SaisieCodeBarres.Tests
{
	/// <summary>
	/// La synchronisation du portable (PolarisSync) : les fichiers saisis sur le portable (le remplaçant
	/// stubs/OpenNETCF.Desktop.Communication, un dossier) deviennent les saisies par codes barres envoyées au réplicateur.
	/// </summary>
	public class PortableTests : IDisposable
	{
		readonly Session _Session = new Session();
		readonly string _Portable = Path.Combine(Path.GetTempPath(), "portable-" + Guid.NewGuid().ToString("N"));
		readonly string _Dossier = Environment.CurrentDirectory;

		public PortableTests()
		{
			Directory.CreateDirectory(_Portable + "/PC");
			Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", _Portable);
			// Le programme rapatrie les fichiers du portable dans son dossier de travail.
			Environment.CurrentDirectory = _Portable + "/PC";
		}

		public void Dispose()
		{
			foreach (PolarisSync f in Application.OpenForms.OfType<PolarisSync>().ToArray())
			{
				Reponses.Enqueue("No");
				f.Close();
			}
			Environment.CurrentDirectory = _Dossier;
			_Session.Dispose();
			Directory.Delete(_Portable, true);
		}

		/// <summary>
		/// Un inventaire et un changement de prix (fichiers d'enregistrements) et un transfert (fichier texte) rapatriés
		/// deviennent leurs saisies ; l'ouverture de la première saisie lit la licence et s'arrête là. A la fermeture, les
		/// fichiers rapatriés sur le PC sont effacés.
		/// </summary>
		[Fact]
		public void Les_fichiers_du_portable_deviennent_les_saisies_de_leur_type()
		{
			long t = DateTime.Now.Ticks / 10;
			long n = (t % 10000000L) * 100000 + Convert.ToInt64(Sql("SELECT coalesce(max(code_magasin), 99) + 1 FROM magasin WHERE code_magasin BETWEEN 100 AND 899"));
			Magasins(n);
			string connu = Article(n, n);
			string articles = _Portable + "/ScanMobile/Fichiers Articles/";
			Directory.CreateDirectory(articles);
			File.WriteAllLines(articles + "INV-1.SPE", new[] { "2024-05-02 10:00:00", "Inventaire " + n, (n % 100000).ToString() });
			using (BinaryWriter w = new BinaryWriter(File.Create(articles + "INV-1.SPD")))
			{
				w.Write(connu + ";3");
				w.Write("9" + n + ";1");
			}
			File.WriteAllLines(articles + "CHP-2.SPE", new[] { "2024-05-02 10:30:00", "Prix " + n, (n % 100000).ToString(), "True", "False" });
			using (BinaryWriter w = new BinaryWriter(File.Create(articles + "CHP-2.SPD")))
				w.Write(connu + ";1.012,50");
			File.WriteAllLines(articles + "TRANSF-3.SPE", new[] { "2024-05-02 11:00:00", "Transfert " + n, string.Format("D{0:000}C{1:000}", n % 100000, (n + 1) % 100000) });
			File.WriteAllLines(articles + "TRANSF-3.SPD", new[] { connu + ";2" });

			// A son affichage, la fenêtre lit l'option de la licence : sans licence elle s'arrête là.
			Assert.Null(LienSGBDM.SGBDM.Replicateur.CurrentLicence);
			Assert.Throws<NullReferenceException>(() => PluginManager.DefaultManager.GetAllEntries().Single(e => e.Name == "&Stock|Synchronisation &ScanMobile").Launch());
			PolarisSync f = Application.OpenForms.OfType<PolarisSync>().Single();
			// Derrière la licence, ce que fait la fenêtre ensuite : sa liste construite par BuildListFiles, les entêtes lus sur le portable.
			Listes.ListeAvecBouton liste = Champ<Listes.ListeAvecBouton>(f, "listeFichiers");
			liste.ThreadStart = (Listes.ListeAvecBouton.ListDelegateOrder)Delegate.CreateDelegate(typeof(Listes.ListeAvecBouton.ListDelegateOrder), f, "BuildListFiles");
			f.LoadHeaders();
			Attendre(() => liste.Enabled && liste.Items.Count == 3, "les entêtes du portable");

			liste.SelectAll();
			Champ<Button>(f, "buttonRecup").PerformClick();
			Attendre(() => Messages.Any(m => m.Contains("Traitement terminé")), "le rapatriement");
			Assert.Equal(n, Convert.ToInt64(Sql("SELECT no_magasin FROM entinvbar WHERE libelle = @p0", "Inventaire " + n)));
			Assert.Equal("3 1", Convert.ToString(Sql("SELECT string_agg(l.qte_d::text, ' ' ORDER BY l.code) FROM invcode AS l JOIN entinvbar AS e USING (no_entinvbar) WHERE e.libelle = @p0", "Inventaire " + n)));
			Assert.Equal(1012.50m, Convert.ToDecimal(Sql("SELECT l.pv FROM prixcode AS l JOIN entprixbar AS e USING (no_entprixbar) WHERE e.libelle = @p0 AND e.no_magasin IS NULL AND l.code = @p1", "Prix " + n, connu)));
			Assert.Equal(2L, Convert.ToInt64(Sql("SELECT l.qte_d FROM tracode AS l JOIN enttrabar AS e USING (no_enttrabar) WHERE e.libelle = @p0 AND l.code = @p1 AND l.no_magasin = @p2 AND l.no_magasinlien = @p3", "Transfert " + n, connu, n, n + 1)));
			Assert.True(File.Exists("INV-1.SPD"));

			Reponses.Enqueue("Yes");
			f.Close();
			Attendre(() => f.IsDisposed, "la fermeture");
			Assert.False(File.Exists("INV-1.SPE") || File.Exists("INV-1.SPD"));
		}

		/// <summary>
		/// Un inventaire saisi sur le portable pour un code de magasin que la base n'a pas : le rapatriement s'arrête sur
		/// son erreur, montrée, et ne se dit pas terminé (la suppression des fichiers du portable n'est pas proposée).
		/// </summary>
		[Fact]
		public void Le_fichier_d_un_magasin_inconnu_arrete_le_rapatriement_sur_son_erreur()
		{
			long t = DateTime.Now.Ticks / 10;
			long n = (t % 10000000L) * 100000 + Convert.ToInt64(Sql("SELECT coalesce(max(code_magasin), 99) + 1 FROM magasin WHERE code_magasin BETWEEN 100 AND 899"));
			Magasins(n);
			string connu = Article(n, n);
			long inconnu = Convert.ToInt64(Sql("SELECT coalesce(max(code_magasin), 0) + 1 FROM magasin"));
			string articles = _Portable + "/ScanMobile/Fichiers Articles/";
			Directory.CreateDirectory(articles);
			File.WriteAllLines(articles + "INV-1.SPE", new[] { "2024-05-02 10:00:00", "Inventaire " + n, inconnu.ToString() });
			using (BinaryWriter w = new BinaryWriter(File.Create(articles + "INV-1.SPD")))
				w.Write(connu + ";3");

			Assert.Throws<NullReferenceException>(() => PluginManager.DefaultManager.GetAllEntries().Single(e => e.Name == "&Stock|Synchronisation &ScanMobile").Launch());
			PolarisSync f = Application.OpenForms.OfType<PolarisSync>().Single();
			Listes.ListeAvecBouton liste = Champ<Listes.ListeAvecBouton>(f, "listeFichiers");
			liste.ThreadStart = (Listes.ListeAvecBouton.ListDelegateOrder)Delegate.CreateDelegate(typeof(Listes.ListeAvecBouton.ListDelegateOrder), f, "BuildListFiles");
			f.LoadHeaders();
			Attendre(() => liste.Enabled && liste.Items.Count == 1, "l'entête du portable");

			liste.SelectAll();
			Champ<Button>(f, "buttonRecup").PerformClick();
			Attendre(() => Messages.Any(m => m.Contains("Le magasin n'existe pas") || m.Contains("Traitement terminé")), "la fin du rapatriement");
			Assert.DoesNotContain(Messages, m => m.Contains("Traitement terminé"));
			Assert.Contains(Messages, m => m.Contains("Le magasin n'existe pas"));
		}
	}
}
