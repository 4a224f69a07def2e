using System.IO;

namespace TemplateObjet
{
	/// <summary>
	/// Opérations sur les dossiers.
	/// </summary>
	public static class IOPlus
	{
		/// <summary>
		/// Supprime le dossier et tout son contenu (rien s'il n'existe pas).
		/// </summary>
		public static void DeleteDossier(string Dossier)
		{
			if (Directory.Exists(Dossier))
				Directory.Delete(Dossier, true);
		}
		public static void DeleteDossier(DirectoryInfo Dossier)
		{
			DeleteDossier(Dossier.FullName);
		}
	}
}
