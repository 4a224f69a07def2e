using System;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalvaFen;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using PlugIns;
using RepGestionSQL;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using Xunit;

// Les fenêtres (libgdiplus, pango) ne se partagent pas entre fils : une collection à la fois.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VentesListes.Tests
{
	/// <summary>
	/// Le programme derrière la licence sur la base de test (PGTEST_URL) : le lien posé par le test (ServiceTest),
	/// les plug-ins des ventes chargés, les réglages de l'utilisateur connecté et la fenêtre principale.
	/// Les boîtes de message sont notées et fermées aussitôt par OK.
	/// </summary>
	public class Session : IDisposable
	{
		public static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		public static readonly PluginManager Plugins = PluginManager.DefaultManager;
		/// <summary>Les lignes du journal de l'application (dont celles de la piste d'audit NF525).</summary>
		public static readonly System.Collections.Generic.List<string> Journal = new System.Collections.Generic.List<string>();
		public static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
		readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
		readonly ServiceTest _Service;
		public readonly Form Principale = new Form();
		/// <summary>Le dossier de la piste d'audit NF525 et des archives.</summary>
		static readonly string Piste = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ventes-listes-piste-" + Guid.NewGuid().ToString("N"));
		/// <summary>Le fichier où l'imprimante ticket (stubs/PortStandIn) écrit ce qu'elle reçoit.</summary>
		public static readonly string Ticket = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ventes-listes-ticket-" + Guid.NewGuid().ToString("N"));
		readonly System.Windows.Forms.Timer _Boites = new System.Windows.Forms.Timer { Interval = 200 };

		static Session()
		{
			foreach (Type t in new[] { typeof(norroZo.PluginParametrage), typeof(ralrifen_GestionStock.PluginParametres), typeof(Ventes.PluginParametrage), typeof(ImpressionDirect.PluginParametrage), typeof(evroBex.PlugInfos), typeof(ManagedReports.PluginInfos), typeof(VReport.ParametresPlugin) })
				Plugins.LoadPlugins(t.Assembly, true);
			Plugins.InitPlugins();
			// Une exception dans la boucle des messages est notée (sans gestionnaire, Mono ferme toutes les fenêtres).
			Application.ThreadException += (o, e) => Console.WriteLine("exception : " + e.Exception);
			PortStandIn.TOptionFichier.Inscrire();
		}

		public Session()
		{
			Assert.False(string.IsNullOrEmpty(Url), "PGTEST_URL is not set");
			Parametre.Params.DesignMode = false;
			SGBDM.ListeConnexions = new SqlConnectionsPool { DbURL = VNWURL.FromString(Url) };
			_Service = new ServiceTest(Url);
			// Le profil connecté : un directeur (les outils de correction ne lisent alors pas la licence).
			SGBDM.Replicateur.CurrentUser.ProfilToken = IOLicence.TokenKind.Directeur;
			Plugins.SetParamsList(Parametre.Params.Set);
			// Les options de vente que lit la fin de journée (aucun plug-in ne les déclare).
			foreach (string n in "SortieZ SortieBanque Bons RemiseEs SortieBouillard SortieFeuilleJournee EnAveugle Detailcaisse ClientBrouillard ZA4 DetailVendeur DocComptable".Split(' '))
				Parametre.Params.Set.AddParam(new Param("OptionsVente", "ParamsVente" + n, n, ParamType.Bool, false, ParamLocation.PResource, "", new object[0]));
			Parametre.Params.Set.AddParam(new Param("OptionsVente", "ParamsOuvrirLeTiroirFin", "OuvrirLeTiroirFin", ParamType.Bool, false, ParamLocation.PResource, "", new object[0]));
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, Parametre.Params.Set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
			Parametre.CurrentUser.Params.SetValue("ParamsITicket", Port.SerialiseurOption.LoadFromXML(new Port.SerialiseurOption(new PortStandIn.TOptionFichier { Fichier = Ticket }).ToXml()));
			Plugins.ApplyOptions(Parametre.CurrentUser.Params);
			Parametre.CurrentUser.ConfortParams = new TemplateObjet.UtilisateurParam("ventes-test-" + Guid.NewGuid().ToString("N"), false);
			SystemCaches.InitSystemCache(SGBDM.Caches, Parametre.Params.Set);
			// La piste d'audit NF525 du poste, comme après la connexion (ici dans un dossier temporaire).
			logger.ULog.AppLog.LogSystem.OpenAuditNF525(new logger.GestionnaireAuditNF525(Convert.ToInt32(SGBDM.Replicateur.CurrentService.NUR), Piste));
			logger.ULog.AppLog.LogSystem.LogsCallback = l =>
			{
				lock (Journal)
					Journal.Add(l.Message);
				Console.WriteLine("journal : " + l.ErrorNo + " " + l.Message + " " + l.FinalException);
			};
			RepGestionBase.Replication.InsArchive.Dossier = System.IO.Path.Combine(Piste, "archives");
			Principale.Show();
			ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
			_Boites.Tick += (o, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
				{
					Messages.Add(f.Text + " : " + Champ<object>(f, "msgbox_text"));
					Console.WriteLine("MessageBox " + Messages.Last());
					f.DialogResult = DialogResult.OK;
					f.Close();
				}
			};
			_Boites.Start();
		}

		public void Dispose()
		{
			_Boites.Dispose();
			Fermer();
			Principale.Close();
			Calme();
			SGBDM.ListeConnexions.CloseConnections(null);
			SGBDM.ListeConnexions = _Pool;
			_Service.Dispose();
			logger.ULog.AppLog.LogSystem.OpenAuditNF525(null);
			Parametre.CurrentUser.ConfortParams = null;
			Parametre.CurrentUser.Params = null;
			System.IO.File.Delete(Ticket);
			if (System.IO.Directory.Exists(Piste))
				System.IO.Directory.Delete(Piste, true);
		}

		/// <summary>Ce que l'imprimante ticket a reçu depuis le dernier appel.</summary>
		/// Le fichier n'est pas effacé : le port peut le tenir ouvert, et ce qu'il écrirait après l'effacement serait perdu.
		public static string Recu()
		{
			if (!System.IO.File.Exists(Ticket))
				return "";
			byte[] b = System.IO.File.ReadAllBytes(Ticket);
			string r = System.Text.Encoding.GetEncoding(28591).GetString(b, (int)_Lus, b.Length - (int)_Lus);
			_Lus = b.Length;
			return r;
		}

		static long _Lus;

		/// <summary>Ferme les fenêtres ouvertes par un test.</summary>
		public void Fermer()
		{
			// Une fenêtre que désactive celle qu'elle possède ne se ferme pas : les fenêtres restantes sont refermées
			for (int i = 0; i < 5 && Application.OpenForms.Cast<Form>().Any(f => f != Principale); i++)
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Principale).Reverse().ToArray())
					f.Close();
				Calme();
			}
		}

		/// <summary>Recharge les caches du système (après l'ajout d'un magasin par le test).</summary>
		public static void Caches()
		{
			SGBDM.Caches.InvalidateAll(new ContexteFrontEnd(new TemplateObjet.ProgressTraitment()));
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

		public static void Attendre(Func<bool> Condition, string Quoi)
		{
			DateTime fin = DateTime.Now.AddSeconds(30);
			while (!Condition())
			{
				Assert.True(DateTime.Now < fin, "Délai dépassé : " + Quoi);
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>Laisse passer les messages en attente (fin des lectures, minuteries).</summary>
		public static void Calme()
		{
			for (int i = 0; i < 15; i++) { Application.DoEvents(); Thread.Sleep(20); }
		}

		/// <summary>Lance l'entrée de menu comme le fait le menu et rend la fenêtre ouverte du type nommé.</summary>
		public static Form Menu(string Nom, string Fenetre)
		{
			PluginEntry entree = Plugins.GetAllEntries().First(e => e.Name == Nom);
			entree.Launch();
			Form f = null;
			Attendre(() => (f = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.GetType().Name == Fenetre)) != null, Fenetre);
			return f;
		}

		/// <summary>La liste n'a pas de lecture en cours (un GeneListe pendant une lecture est ignoré).</summary>
		public static bool Libre(Listes.ListeAvecBouton Liste)
		{
			return !Champ<bool>(Liste, "_StartThread");
		}

		public static T Champ<T>(object Objet, string Nom)
		{
			for (Type t = Objet.GetType(); t != null; t = t.BaseType)
				if (t.GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public) is FieldInfo c)
					return (T)c.GetValue(Objet);
			throw new MissingFieldException(Objet.GetType().Name, Nom);
		}
	}

	[CollectionDefinition("Session")]
	public class SessionCollection : ICollectionFixture<Session> { }
}
