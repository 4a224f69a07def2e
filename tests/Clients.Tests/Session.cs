using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalvaFen;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using ObnoTor;
using PlugIns;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Clients.Tests
{
	/// <summary>
	/// Le programme derrière la licence sur la base de test (PGTEST_URL) : le lien posé par le test (ServiceTest), les
	/// plug-ins des clients chargés comme au démarrage et attribués selon les droits de l'utilisateur (ce que fait
	/// PluginManager.Attrib après la connexion), ses réglages et les caches du système (SystemCaches), le magasin du
	/// jeton (n° 1) dans ses tables.
	/// </summary>
	public class Session : IDisposable
	{
		public static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		public static readonly PluginManager Plugins = PluginManager.DefaultManager;
		readonly ServiceTest _Service;
		public readonly Form Principale = new Form();
		readonly Form _AnciennePrincipale = WindowsManager.Manager.MainWindow;

		static Session()
		{
			// Les clients et les assemblages qu'ils nomment, qui déclarent leurs réglages (comme Polaris charge bin/).
			foreach (Type t in new[] { typeof(PlugInfos), typeof(norroZo.PluginParametrage), typeof(ralrifen_GestionStock.PluginParametres), typeof(torbeZo.PlugInfos), typeof(ManagedReports.PluginInfosElement) })
				Plugins.LoadPlugins(t.Assembly, true);
			foreach (AssemblyName n in typeof(PlugInfos).Assembly.GetReferencedAssemblies().Where(n => Plugins.Plugins.All(p => p.GetType().Assembly.GetName().Name != n.Name) && System.IO.File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(PlugInfos).Assembly.Location), n.Name + ".dll"))))
				Plugins.LoadPlugins(Assembly.Load(n), true);
			Plugins.InitPlugins();
		}

		public Session()
		{
			Assert.False(string.IsNullOrEmpty(Url), "PGTEST_URL is not set");
			Parametre.Params.DesignMode = false;
			Sql("INSERT INTO pays (no_pays, pays) SELECT 1, 'France' WHERE NOT EXISTS (SELECT 1 FROM pays WHERE no_pays = 1)");
			Sql("INSERT INTO monnaies (no_monnaies, nom, symbole) SELECT 1, 'Euro', '€' WHERE NOT EXISTS (SELECT 1 FROM monnaies WHERE no_monnaies = 1)");
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, no_pays, no_monnaies) SELECT 1, 1, 'Magasin 1', 1, 1 WHERE NOT EXISTS (SELECT 1 FROM magasin WHERE no_magasin = 1)");
			// L'utilisateur du profil 1 (jeton du test), que l'historique des cartes nomme.
			Sql("INSERT INTO rev_user (no_rev_user, no_profil, nom) SELECT 1, 1, 'test' WHERE NOT EXISTS (SELECT 1 FROM rev_user WHERE no_profil = 1)");
			_Service = new ServiceTest(Url);
			Plugins.SetParamsList(Parametre.Params.Set);
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, Parametre.Params.Set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
			// La carte et le pays que reçoit un nouveau client (réglages du magasin) ; le type de carte est fait par
			// son objet métier.
			if (Sql("SELECT no_typecarte FROM typecarte WHERE lower(libelle) = 'fidélité test'") == null)
			{
				torbeZo.MetierTypeCarteClient type = new torbeZo.MetierTypeCarteClient();
				type.SetTypeCarteLibelle("Fidélité test");
				type.SetMagasin(new List<long> { 1 });
				type.GetOptionCarte();
				type.Sauvegarde(new ContexteFrontEnd(new ProgressTraitment()));
			}
			Parametre.CurrentUser.Params.SetValue("ParamsCarteDefaut", Sql("SELECT no_typecarte FROM typecarte WHERE lower(libelle) = 'fidélité test'").ToString());
			Parametre.CurrentUser.Params.SetValue("PaysDefaut", "1");
			Parametre.CurrentUser.ConfortParams = new UtilisateurParam("clients-test-" + Guid.NewGuid().ToString("N"), false);
			// Les magasins que le programme lit après la connexion (formPolaris), dont celui du jeton.
			SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(new ProgressTraitment(), SGBDM.ListeConnexions, new ExtractionWindow.FrontEndFilterComponent());
			SystemCaches.InitSystemCache(SGBDM.Caches, Parametre.Params.Set);
			// Les caches du système se chargent au premier usage par le contexte qu'on leur a donné.
			SGBDM.Caches.InvalidateAll(new ContexteFrontEnd(new ProgressTraitment()));
			FieldInfo attribue = typeof(PluginEntry).GetField("_Attribue", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (PluginEntry e in Plugins.GetAllEntries())
				attribue.SetValue(e, Specifiques(e) == "" && (SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(e.NeededRights) || e.NeededRights.Length == 0));
			logger.ULog.AppLog.LogSystem.LogsCallback = l => Boites.Add("journal : " + l.ErrorNo + " " + l.Message + " " + l.FinalException);
			_Veille.Tick -= _Veiller;
			_Veille.Tick += _Veiller;
			_Veille.Start();
			Principale.Show();
			WindowsManager.Manager.SetMainWindow(Principale);
		}

		/// <summary>Les spécifiques de licence que demande le plug-in de l'entrée (aucune licence du test n'en a).</summary>
		public static string Specifiques(PluginEntry e)
		{
			return (string)typeof(Plugin).GetMethod("GetSpecificsNeed", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(e.ParentPlugin, null) ?? "";
		}

		public void Dispose()
		{
			Fermer();
			Principale.Close();
			WindowsManager.Manager.SetMainWindow(_AnciennePrincipale);
			SGBDM.ListeConnexions.CloseConnections(null);
			_Service.Dispose();
			SGBDM.Magasins = InfosReaders.InfosMagasins.Empty;
			Parametre.CurrentUser.ConfortParams = null;
			Parametre.CurrentUser.Params = null;
		}

		/// <summary>Ferme les fenêtres que le test a ouvertes, après les lectures qu'elles ont lancées.</summary>
		public void Fermer()
		{
			Boites.Clear();
			Patienter(30);
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Principale).Reverse().ToArray())
				f.Close();
			Application.DoEvents();
		}

		public static object Sql(string Sql, params object[] Args)
		{
			using (DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(Url)))
			{
				cnx.Open();
				using (DbCommand cmd = cnx.CreateCommand())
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
		}

		public static void Patienter(int Fois)
		{
			for (int i = 0; i < Fois; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		public static void Attendre(Func<bool> Condition, string Quoi)
		{
			DateTime fin = DateTime.Now.AddSeconds(20);
			while (!Condition())
			{
				if (DateTime.Now >= fin)
					Photo("echec-" + Quoi.Replace(' ', '_'));
				Assert.True(DateTime.Now < fin, "délai dépassé : " + Quoi + " ; ouvertes : " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " « " + f.Text + " »")) + " ; boîtes : " + string.Join(" | ", Boites.ToArray()));
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		/// <summary>Ce que fait le bouton Valider de la fiche (RecordObjectContainer) : SaveData de la fiche.</summary>
		public static void Valider(TemplateRecord.RecordObjectContainer Fenetre)
		{
			Fenetre.Child.SaveData();
		}

		/// <summary>L'écran (Xvfb) en PNG dans le dossier temporaire, pour le regarder.</summary>
		public static void Photo(string Nom)
		{
			Patienter(20);
			using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(1280, 1024))
			{
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
					g.CopyFromScreen(0, 0, 0, 0, b.Size);
				b.Save(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "clients-" + Nom + ".png"), System.Drawing.Imaging.ImageFormat.Png);
			}
		}

		/// <summary>Lance l'entrée comme le fait le menu et rend la fenêtre ouverte du type nommé.</summary>
		public static Form Menu(string Nom, string Fenetre)
		{
			Plugins.GetAllEntries().First(e => e.Name == Nom).Launch();
			Form f = null;
			Attendre(() => (f = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.GetType().Name == Fenetre)) != null && f.Visible, Fenetre);
			return f;
		}

		static DialogResult? _Reponse;
		/// <summary>Les boîtes modales fermées par le test (type, titre, texte).</summary>
		public static readonly List<string> Boites = new List<string>();
		static readonly Timer _Veille = new Timer { Interval = 100 };

		/// <summary>
		/// Une boîte modale bloquerait le test : la suivante reçoit la réponse attendue (Repondre), les autres sont
		/// notées dans Boites et fermées.
		/// </summary>
		static void _Veiller(object sender, EventArgs e)
		{
			Form boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
			if (boite == null)
				return;
			FieldInfo texte = boite.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			Boites.Add(boite.GetType().Name + " « " + boite.Text + " » " + texte?.GetValue(boite));
			boite.DialogResult = _Reponse ?? DialogResult.Cancel;
			_Reponse = null;
		}

		/// <summary>Répond Reponse à la prochaine boîte modale qui s'ouvre.</summary>
		public static void Repondre(DialogResult Reponse)
		{
			_Reponse = Reponse;
		}

		public static T Champ<T>(object Objet, string Nom)
		{
			for (Type t = Objet.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(Nom, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
					return (T)f.GetValue(Objet);
			}
			throw new MissingFieldException(Objet.GetType().Name, Nom);
		}

		/// <summary>Les contrôles de type T sous Parent.</summary>
		public static IEnumerable<T> Sous<T>(Control Parent)
		{
			foreach (Control c in Parent.Controls)
			{
				if (c is T t)
					yield return t;
				foreach (T s in Sous<T>(c))
					yield return s;
			}
		}
	}
}
