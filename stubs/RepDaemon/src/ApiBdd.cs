// Stand-in for the replicator service, which is not in the first commit: its /api/Bdd and /api/Files routes.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Exceptions;
using NetworkLayer.Utilitaires;
using RepClient.Constantes;
using RepDaemon.WebService2.CoreAPI.Bdd;
using WebServiceCore.RestApi;

namespace RepDaemon
{
	/// <summary>
	/// Sauvegarde de la base par pg_dump (format personnalisé de PostgreSQL) dans la zone du service,
	/// d'où le poste la télécharge (Files.Download) puis l'efface (Files.Delete).
	/// </summary>
	[RestApiDoc("Sauvegarde de la base")]
	[RestApiNeedSession]
	public class ApiBdd : IRestAPI
	{
		readonly ApiHost _Host;

		public ApiBdd(ApiHost Host)
		{
			_Host = Host;
		}

		[RestApi(Route = "LaunchBackup")]
		[RestApiDoc("Sauvegarde la base (options : SauvegardeConfig, sans Data la structure seule) et rend l'archive faite")]
		public BackupResponse GetLaunchBackup(int options, bool nocache = false)
		{
			VNWURL url = VNWURL.FromString(_Host.Settings.BaseURL);
			string nom = "sauvegarde-" + url.Path + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".backup";
			Directory.CreateDirectory(_Host.Daemon.Config.ZonePath);
			ProcessStartInfo psi = new ProcessStartInfo("pg_dump", string.Format("-Fc {0}-h \"{1}\" -p {2} -U \"{3}\" -f \"{4}\" \"{5}\"",
				((SauvegardeConfig)options & SauvegardeConfig.Data) == 0 ? "--schema-only " : "", url.Host, url.Port > 0 ? url.Port : 5432, url.User, Path.Combine(_Host.Daemon.Config.ZonePath, nom), url.Path))
			{ UseShellExecute = false, RedirectStandardError = true };
			psi.EnvironmentVariables["PGPASSWORD"] = url.Password;
			using (Process p = Process.Start(psi))
			{
				string erreurs = p.StandardError.ReadToEnd();
				p.WaitForExit();
				if (p.ExitCode != 0)
					throw new HttpErrorException(HttpStatusCode.InternalServerError, "La sauvegarde a échoué : " + erreurs, true);
			}
			return new BackupResponse { IdProcessus = nom, Done = 100, NomArchive = nom };
		}

		[RestApi(Route = "GetCurrentBackup")]
		[RestApiDoc("La sauvegarde en cours : aucune, LaunchBackup rend la sienne faite")]
		public BackupResponse GetCurrentBackup()
		{
			return null;
		}
	}

	/// <summary>
	/// Les fichiers de la zone du service.
	/// </summary>
	[RestApiDoc("Fichiers de la zone du service")]
	[RestApiNeedSession]
	public class ApiFiles : IRestAPI
	{
		readonly ApiHost _Host;

		public ApiFiles(ApiHost Host)
		{
			_Host = Host;
		}

		string _Chemin(string name)
		{
			string chemin = Path.Combine(_Host.Daemon.Config.ZonePath, Path.GetFileName(name ?? ""));
			if (Path.GetFileName(name ?? "") != name || !File.Exists(chemin))
				throw new HttpErrorException(HttpStatusCode.NotFound, "Fichier inconnu : " + name, true);
			return chemin;
		}

		[RestApi(Route = "Download")]
		[RestApiDoc("Le fichier name de la zone")]
		public Stream GetDownload(string name, HttpResponse response)
		{
			string chemin = _Chemin(name);
			// Le nom sous la forme que lit le téléchargement du poste (qui ne donne pas sa version)
			response.SetHeader("content-disposition", "attachment; filename=\"" + name + "\"");
			return File.OpenRead(chemin);
		}

		[RestApi(Route = "Delete")]
		[RestApiDoc("Efface le fichier name de la zone")]
		public void GetDelete(string name)
		{
			File.Delete(_Chemin(name));
		}
	}
}
