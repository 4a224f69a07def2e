using System;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DalvaFen;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using RepGestionSQL;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using Xunit;

// Les fenêtres (libgdiplus, pango) ne se partagent pas entre fils : une collection à la fois.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GestionVteBis.Tests
{
	/// <summary>
	/// Le programme derrière la licence sur la base de test (PGTEST_URL) : le lien posé par le test (ServiceTest),
	/// les réglages de l'utilisateur connecté et la fenêtre de caisse, propriétaire des fenêtres ouvertes.
	/// </summary>
	public class Session : IDisposable
	{
		public static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
		readonly ServiceTest _Service;
		public readonly Form Caisse = new Form();
		/// <summary>Les boîtes de message affichées (titre : texte), fermées aussitôt pour que le test continue.</summary>
		public static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
		readonly System.Windows.Forms.Timer _Boites = new System.Windows.Forms.Timer { Interval = 300 };

		public Session()
		{
			Assert.False(string.IsNullOrEmpty(Url), "PGTEST_URL is not set");
			Parametre.Params.DesignMode = false;
			SGBDM.ListeConnexions = new SqlConnectionsPool { DbURL = VNWURL.FromString(Url) };
			_Service = new ServiceTest(Url);
			ParamsSet set = new ParamsSet();
			new norroZo.PluginParametrage().SetParamsList(set);
			new ralrifen_GestionStock.PluginParametres().SetParamsList(set);
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
			Parametre.CurrentUser.ConfortParams = new TemplateObjet.UtilisateurParam("gestionvtebis-test-" + Guid.NewGuid().ToString("N"), false);
			// Les caches du système (magasins, monnaies...), posés comme à la connexion et chargés au premier usage.
			SystemCaches.InitSystemCache(SGBDM.Caches, set);
			Caches();
			logger.ULog.AppLog.LogSystem.LogsCallback = l => Console.WriteLine("journal : " + l.ErrorNo + " " + l.Message + " " + l.FinalException);
			Caisse.Show();
			ObnoTor.WindowsManager.Manager.SetMainWindow(Caisse);
			_Boites.Tick += (o, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
				{
					Messages.Add(f.Text + " : " + Champ<object>(f, "msgbox_text"));
					Console.WriteLine("MessageBox " + Messages.Last());
					f.Close();
				}
			};
			_Boites.Start();
		}

		public void Dispose()
		{
			_Boites.Dispose();
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Caisse).ToArray())
				f.Close();
			Caisse.Close();
			Calme();
			SGBDM.ListeConnexions.CloseConnections(null);
			SGBDM.ListeConnexions = _Pool;
			_Service.Dispose();
			Parametre.CurrentUser.ConfortParams = null;
			Parametre.CurrentUser.Params = null;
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

		public static T Champ<T>(object Objet, string Nom)
		{
			return (T)Objet.GetType().GetField(Nom, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)?.GetValue(Objet);
		}
	}

	[CollectionDefinition("Session")]
	public class SessionCollection : ICollectionFixture<Session> { }
}
