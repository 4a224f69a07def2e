namespace RepClient
{
	/// <summary>
	/// Réglages d'une ouverture de liaison, envoyés avec la demande de connexion. MagicNumber et
	/// KnownNUR sont rendus par le service (empreinte de sa machine, NUR connu) pour l'installation
	/// d'une licence.
	/// </summary>
	public class OpenConfig
	{
		public string MagicNumber = "";
		public int KnownNUR;
		public bool ignore_certificate;
		public bool register_certificate;
		public bool force_register;
		public int no_caisse;
		public bool MaintenanceMode;
		public bool bInstallMode;
		public bool LogInEmergencyMode;
	}
}
