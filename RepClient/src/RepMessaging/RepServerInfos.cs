using TemplateObjet;

namespace RepClient.RepMessaging
{
	/// <summary>
	/// Description du service de réplication, envoyée à l'ouverture de la liaison.
	/// </summary>
	public class RepServerInfos : SerializableXml<RepServerInfos>
	{
		public string HostName = "";
		public string AliasName = "";
		public string ProductRevision = "";
		public string ReleaseToInstall = "";
		public int NUR;
		public int BaseNUR;
		public int NoReplicateur;
		public string NoMagasin = "";
		public bool IsMasterRep;
		public bool TestingMode;
		public bool IsolatedMode;
		public bool ModeEcoleCaisse;
		public bool RepFiltreMagasin;
	}
}
