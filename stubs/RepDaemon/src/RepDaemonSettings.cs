// Stand-in for the replicator service, which is not in the first commit: its settings file.
using System.IO;
using TemplateObjet;

namespace RepDaemon
{
	/// <summary>
	/// Réglages du remplaçant du service de réplication (repdaemon.xml) : adresse d'écoute (et port de l'API web), URL
	/// de la base, fichier de licence du service, dossier de sa piste d'audit NF525, sa zone (ZonePath : photos servies,
	/// sauvegardes, pièces jointes ; relative au dossier de travail), identité rendue aux clients et passerelle mail des messages.
	/// </summary>
	public class RepDaemonSettings : SerializableXml<RepDaemonSettings>
	{
		public string Listen = "127.0.0.1";
		public int Port = 3000;
		public int ApiPort = 3001;
		public string BaseURL = "";
		public string LicenceFile = "licence.xml";
		public string AuditPath = "audit";
		public string ZonePath = Path.Combine(Path.GetTempPath(), "polaris-zone");
		public string HostName = "repdaemon";
		public int NUR;
		public int NoReplicateur;
		public string NoMagasin = "";
		public string SmtpHost = "127.0.0.1";
		public int SmtpPort = 25;
	}
}
