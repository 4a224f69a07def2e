using System;
using System.Collections.Generic;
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
using Xunit;

namespace Polaris.Tests
{
	/// <summary>
	/// Le programme derrière la licence, sur la base de test (PGTEST_URL) : le lien posé par le test
	/// (ServiceTest), les plug-ins du programme chargés comme au démarrage, les réglages de
	/// l'utilisateur connecté.
	/// </summary>
	public class Session : IDisposable
	{
		public static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		public static readonly PluginManager Plugins = PluginManager.DefaultManager;
		readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
		readonly ServiceTest _Service;
		public readonly Form Principale = new Form();

		static Session()
		{
			Registre.Preparer();
			foreach (Type t in new[] { typeof(MasterPlugin), typeof(LienSGBDM.PlugInfosUtils), typeof(norroZo.PluginParametrage), typeof(ralrifen_GestionStock.PluginParametres), typeof(evroBex.TacheCronControleVentes) })
				Plugins.LoadPlugins(t.Assembly, true);
			Plugins.InitPlugins();
		}

		public Session()
		{
			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			Parametre.Params.DesignMode = false;
			SGBDM.ListeConnexions = new SqlConnectionsPool { DbURL = VNWURL.FromString(Url) };
			_Service = new ServiceTest(Url);
			// Les réglages déclarés par les plug-ins, comme au démarrage (Params.Set).
			Plugins.SetParamsList(Parametre.Params.Set);
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, Parametre.Params.Set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
			Parametre.CurrentUser.ConfortParams = new UtilisateurParam("polaris-test-" + Guid.NewGuid().ToString("N"), false);
			Principale.Show();
			WindowsManager.Manager.SetMainWindow(Principale);
		}

		public void Dispose()
		{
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

		/// <summary>Lance l'entrée de menu comme le fait le menu et rend la fenêtre ouverte du type nommé.</summary>
		public static Form Menu(string Nom, string Fenetre)
		{
			PluginEntry entree = Plugins.GetAllEntries().First(e => e.Name == Nom);
			entree.Launch();
			Form f = null;
			Attendre(() => (f = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.GetType().Name == Fenetre)) != null, Fenetre);
						return f;
		}

		/// <summary>Les boîtes de message affichées : leur texte gardé dans Messages, fermées aussitôt.</summary>
		public static void FermerBoites(List<string> Messages)
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
			{
				Messages.Add(Convert.ToString(f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f)));
				f.Close();
			}
		}
	}

	/// <summary>
	/// L'API web du service (stubs/RepDaemon) sur un port libre de 127.0.0.1, donnée au programme comme après la
	/// connexion (RepStream.WebAPI, une session ouverte par le test) ; l'ancienne rendue à Dispose. Ses réglages
	/// sont lus du texte Fichier comme le programme du service lit son fichier, l'adresse et la base étant celles du test.
	/// </summary>
	public sealed class ServiceWeb : IDisposable
	{
		public readonly RepDaemon.RepDaemonSettings Reglages;
		public readonly RepDaemon.ApiHost Api;
		readonly System.Reflection.PropertyInfo _Web = typeof(RepClient.RepStream).GetProperty("WebAPI");
		readonly object _Avant;

		public ServiceWeb(string Fichier = "<RepDaemonSettings />")
		{
			System.Net.Sockets.TcpListener libre = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			libre.Start();
			int port = ((System.Net.IPEndPoint)libre.LocalEndpoint).Port;
			libre.Stop();
			Reglages = SerializableXml<RepDaemon.RepDaemonSettings>.LoadFromXMLWithError(Fichier);
			Reglages.Listen = "127.0.0.1";
			Reglages.ApiPort = port;
			Reglages.BaseURL = Session.Url;
			Reglages.NUR = 5;
			Reglages.NoMagasin = "1";
			Api = new RepDaemon.ApiHost(Reglages, new RepDaemon.CronHost(Reglages).CreateDaemon(null, new IOLicence.Rights(true)));
			Api.Start();
			Session.Attendre(() => { try { new System.Net.Sockets.TcpClient("127.0.0.1", port).Close(); return true; } catch (System.Net.Sockets.SocketException) { return false; } }, "API web du service");
			_Avant = _Web.GetValue(SGBDM.Replicateur);
			_Web.GetSetMethod(true).Invoke(SGBDM.Replicateur, new object[] { new RepClient.WebAPI(Api.WebServiceURI, Api.OpenSession(new IOLicence.Rights(true))) });
		}

		public void Dispose()
		{
			_Web.GetSetMethod(true).Invoke(SGBDM.Replicateur, new[] { _Avant });
			Api.Dispose();
		}
	}
}
