using System;

namespace DalvaFen.IO
{
	/// <summary>
	/// Configuration reçue à distance par le service de réplication : sa passerelle mail (SMTP).
	/// </summary>
	[Serializable]
	public class RepRemoteConfig
	{
		public string SmtpHost = "";
		public int SmtpPort = 25;
		public bool SmtpSSL;
		public string SmtpUser = "";
		public string SmtpPassword = "";
	}
}
