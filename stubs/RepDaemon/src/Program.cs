// Stand-in for the replicator service, which is not in the first commit: the console program.
using System;
using System.IO;
using TemplateObjet;

namespace RepDaemon
{
	public static class Program
	{
		/// <summary>
		/// RepDaemon.exe [réglages.xml] : sans argument, repdaemon.xml à côté du programme.
		/// </summary>
		public static int Main(string[] args)
		{
			string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "repdaemon.xml");
			RepDaemonSettings settings = SerializableXml<RepDaemonSettings>.LoadFromXMLWithError(File.ReadAllText(file));
			using (RepDaemonServer server = new RepDaemonServer(settings))
			{
				server.Start();
				Console.WriteLine("RepDaemon : écoute sur {0}, base {1}", server.LocalEndPoint, settings.BaseURL);
				Console.WriteLine("Ctrl+C pour arrêter.");
				System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			}
			return 0;
		}
	}
}
