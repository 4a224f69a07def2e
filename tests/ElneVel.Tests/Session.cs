using System;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using DalvaFen;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using ObnoTor;
using PlugIns;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using AvControl;
using Xunit;

namespace ElneVel.Tests
{
	/// <summary>
	/// Le programme derrière la licence, sur la base de test (PGTEST_URL) : le lien posé par le test
	/// (ServiceTest), les plug-ins chargés comme au démarrage, les réglages de l'utilisateur connecté.
	/// </summary>
	public class Session : IDisposable
	{
		public static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
		readonly ServiceTest _Service;
		public readonly Form Principale = new Form();
		/// <summary>Les boîtes de message affichées (titre : texte), fermées aussitôt pour que le test continue.</summary>
		public static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
		readonly Timer _Boites = new Timer { Interval = 300 };

		static Session()
		{
			// Le registre du poste, comme l'installation le fait (Polaris.Tests), avant tout accès
			Polaris.Tests.Registre.Preparer();
			foreach (Type t in new[] { typeof(PluginInfos), typeof(MenusPolaris), typeof(EditionsSpec.Cron.EditBon), typeof(solsaVex.Tache.MetaParametre), typeof(norroZo.PluginParametrage), typeof(ralrifen_GestionStock.PluginParametres), typeof(ManagedReports.PluginInfos), typeof(ImpressionDirect.PluginParametrage) })
				PluginManager.DefaultManager.LoadPlugins(t.Assembly, true);
			PluginManager.DefaultManager.InitPlugins();
		}

		public Session()
		{
			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			Parametre.Params.DesignMode = false;
			SGBDM.ListeConnexions = new SqlConnectionsPool { DbURL = VNWURL.FromString(Url) };
			_Service = new ServiceTest(Url);
			ParamsSet set = new ParamsSet();
			PluginManager.DefaultManager.SetParamsList(set);
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
			Parametre.CurrentUser.ConfortParams = new UtilisateurParam("elnevel-test-" + Guid.NewGuid().ToString("N"), false);
			Principale.Show();
			WindowsManager.Manager.SetMainWindow(Principale);
			Messages.Clear();
			_Boites.Tick += (o, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
				{
					Messages.Add(f.Text + " : " + f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(f));
					Console.WriteLine("MessageBox " + Messages.Last());
					f.Close();
				}
			};
			_Boites.Start();
		}

		public void Dispose()
		{
			_Boites.Dispose();
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Principale).ToArray())
				f.Close();
			Principale.Close();
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			SGBDM.ListeConnexions = _Pool;
			_Service.Dispose();
			Parametre.CurrentUser.ConfortParams = null;
			Parametre.CurrentUser.Params = null;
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

		/// <summary>Un numéro de ligne propre au test.</summary>
		public static long Numero()
		{
			return (DateTime.Now.Ticks / 10) % 1000000000000L;
		}

		public static void Attendre(Func<bool> Condition, string Quoi)
		{
			DateTime fin = DateTime.Now.AddSeconds(30);
			while (!Condition())
			{
				Assert.True(DateTime.Now < fin, "Délai dépassé : " + Quoi);
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		/// <summary>Lance l'entrée de menu comme le fait le menu et rend la fenêtre ouverte.</summary>
		public static Form Menu(string Nom, Type Fenetre)
		{
			PluginManager.DefaultManager.GetAllEntries().Single(e => e.Name == Nom).Launch();
			Application.DoEvents();
			return WindowsManager.Manager.Search(Fenetre).Single();
		}

		/// <summary>
		/// La fiche d'une nouvelle tâche comme l'ouvre CronTab.CreateNewCronTask (ce qu'appelle 001
		/// BalanceClients), sa liste des tâches remplie comme FillList le fait quand la licence accepte les plug-ins.
		/// </summary>
		public static CronTabRecord NouvelleTache(VForm Appelant, PluginCronTache Tache, string Args)
		{
			CronTabRecord fiche = new CronTabRecord();
			Categoriseur liste = Controle<Categoriseur>(fiche, "bListTasks");
			foreach (PluginCronTache t in PluginManager.DefaultManager.CronTasks)
				liste.AddItem(SGBDM.Replicateur.CurrentRights, t);
			liste.GenListe();
			fiche.SetPreRecordedParams(Tache, Args);
			fiche.CreateRecordWindow(Appelant);
			fiche.LoadData("", false, "");
			return fiche;
		}

		/// <summary>Laisse finir les lectures que la fenêtre lance (elle est rendue active à leur fin).</summary>
		public static void Calme(Form Fenetre)
		{
			for (int i = 0; i < 15; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
			Attendre(() => Fenetre.Enabled, "fin des lectures de " + Fenetre.Text);
		}

		/// <summary>Les contrôles de type T sous Parent.</summary>
		public static System.Collections.Generic.IEnumerable<T> Tous<T>(Control Parent) where T : Control
		{
			foreach (Control c in Parent.Controls)
			{
				if (c is T t)
					yield return t;
				foreach (T e in Tous<T>(c))
					yield return e;
			}
		}

		public static T Controle<T>(Control Parent, string Nom) where T : Control
		{
			return (T)Parent.Controls.Find(Nom, true).First();
		}

		public static T Champ<T>(object Objet, string Nom)
		{
			return (T)Objet.GetType().GetField(Nom, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).GetValue(Objet);
		}
	}
}
