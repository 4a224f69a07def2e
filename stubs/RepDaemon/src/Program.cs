// Stand-in for the replicator service, which is not in the first commit: the console program.
using System;
using System.IO;
using IOLicence;
using logger;
using TemplateObjet;

namespace RepDaemon
{
	public static class Program
	{
		/// <summary>
		/// RepDaemon.exe [réglages.xml] : sans argument, repdaemon.xml à côté du programme.
		/// RepDaemon.exe réglages.xml --cron "Plugin|Type.Tache" [arguments.xml] : exécute une fois la tâche.
		/// </summary>
		public static int Main(string[] args)
		{
			string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "repdaemon.xml");
			RepDaemonSettings settings = SerializableXml<RepDaemonSettings>.LoadFromXMLWithError(File.ReadAllText(file));
			if (args.Length > 2 && args[1] == "--cron")
			{
				try
				{
					Console.WriteLine(new CronHost(settings).RunTask(args[2], args.Length > 3 ? File.ReadAllText(args[3]) : ""));
					return 0;
				}
				catch (FENBEZO_Exception ex)
				{
					Console.Error.WriteLine("RepDaemon : tâche refusée : " + ex.Message);
					return 1;
				}
			}
			// Les plug-ins du dossier du programme : les travaux confiés au service en sont, et leurs paramètres sont ceux du service.
			CronHost.LoadPlugins();
			using (RepDaemonServer server = new RepDaemonServer(settings))
			using (ApiHost api = new ApiHost(settings, server.Daemon))
			{
				server.Start();
				api.Start();
				Console.WriteLine("RepDaemon : écoute sur {0}, base {1}", server.LocalEndPoint, settings.BaseURL);
				Console.WriteLine("RepDaemon : API web sur {0}/api", api.WebServiceURI);
				Console.WriteLine("Ctrl+C pour arrêter.");
				System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			}
			return 0;
		}
	}
}
