using System.IO;
using System.Security.AccessControl;

namespace utilitaires
{
	/// <summary>
	/// Réglages du système pour le programme.
	/// </summary>
	public static class OsVersionHelper
	{
		/// <summary>
		/// Donne à User (compte ou groupe, par son nom) les droits Rights sur le répertoire et son
		/// contenu ; un nom inconnu lève IdentityNotMappedException.
		/// </summary>
		public static void AddDirectorySecurity(string Directory, string User, FileSystemRights Rights, AccessControlType ControlType)
		{
			DirectoryInfo dir = new DirectoryInfo(Directory);
			DirectorySecurity security = dir.GetAccessControl();
			security.AddAccessRule(new FileSystemAccessRule(User, Rights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, ControlType));
			dir.SetAccessControl(security);
		}
	}
}
