using NetworkLayer.Utilitaires;
using TemplateObjet;

namespace RepDaemon.Utilitaires
{
	/// <summary>
	/// Téléchargement du programme d'installation de PostgreSQL proposé quand la base locale est
	/// plus ancienne que celle qu'attend le programme.
	/// </summary>
	public static class PostgreSqlDownloader
	{
		public static string GetDownloadUrl()
		{
			return "https://updates.vendor.example/postgresql/postgresql-setup.exe";
		}

		/// <summary>
		/// Télécharge le programme d'installation dans Directory et rend son chemin.
		/// </summary>
		public static string DownloadLastPostgreSqlSetup(ProgressTraitment Traitment, string Directory)
		{
			Traitment.CancelCheck();
			using (HttpClient client = new HttpClient())
				return client.DownloadFileTo(GetDownloadUrl(), Directory).Path;
		}
	}
}
