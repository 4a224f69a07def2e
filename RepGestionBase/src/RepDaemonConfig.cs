using System;
using System.IO;
using DalvaFen.IO;

namespace RepGestionBase
{
	/// <summary>
	/// Réglages du service de réplication vus par ses tâches : sa zone de fichiers (pièces jointes,
	/// médias), son dossier temporaire, son mandataire réseau et sa configuration reçue à distance.
	/// </summary>
	public class RepDaemonConfig
	{
		public string ZonePath = Path.Combine(Path.GetTempPath(), "polaris-zone");
		public string TmpExePath = Path.GetTempPath();
		public string Proxy = "";
		public RepRemoteConfig RemoteConfiguration = new RepRemoteConfig();
	}

	/// <summary>
	/// Adresse publique du service : son nom de domaine, son port sécurisé et l'URL de son serveur
	/// principal (TLR).
	/// </summary>
	public class RepDaemonEnv
	{
		public string Domain = "127.0.0.1";
		public int SecuredPort = 443;
		public string TLRUrl = "";
	}
}
