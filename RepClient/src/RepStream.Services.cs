using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using DalvaFen;
using DalvaFen.Constantes;
using LoadResources;
using logger;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;
using TemplateObjet;

namespace RepClient
{
	public partial class RepStream
	{
		private const int _ChunkSize = 1 << 20;
		private const int _MaxQueuedLogs = 1000;
		private readonly ConcurrentQueue<string> _Logs = new ConcurrentQueue<string>();
		private Timer _LogsPipeline;

		Api.ApiClientsManager _APIs;
		public Api.ApiClientsManager APIs { get { return _APIs ?? (_APIs = new Api.ApiClientsManager(() => WebAPI)); } }

		/// <summary>
		/// Envoie un fichier au service par blocs (PUTFILE puis APPENDFILE) et rend le nom sous
		/// lequel il le garde ; sans RemoteName le service choisit. Un bloc refusé est renvoyé
		/// jusqu'à MaxTries fois quand Retry est vrai.
		/// </summary>
		public string UploadFile(ProgressTraitment Traitment, string LocalFile, string RemoteName, bool Retry, int MaxTries)
		{
			string name = RemoteName ?? "";
			byte[] buffer = new byte[_ChunkSize];
			using (FileStream f = File.OpenRead(LocalFile))
			{
				bool first = true;
				int n;
				do
				{
					n = f.Read(buffer, 0, buffer.Length);
					VNWPacket q = VNWPacket.BuildQuery(first ? "PUTFILE" : "APPENDFILE", name);
					RepMessage answer = _SendWithRetry(Traitment, RepMessage.BuildQuery(q, Convert.ToBase64String(buffer, 0, n)), Retry ? MaxTries : 1);
					name = answer.StrErr;
					first = false;
				} while (n == buffer.Length);
			}
			return name;
		}

		public void DeleteFile(ProgressTraitment Traitment, string RemoteName)
		{
			RepMessage answer = Send(Traitment, VNWPacket.BuildQuery("DELFILE", RemoteName));
			if (answer.AnswerCode != RepAnswerCode.OK)
				throw answer.GetException();
		}

		/// <summary>
		/// Télécharge Url dans Directory ; «http://me/» désigne le serveur web du service.
		/// </summary>
		public HttpClient.DownloadedFile DownloadFile(ProgressTraitment Traitment, string Url, string Directory, bool Retry, int MaxTries)
		{
			if (Url.StartsWith("http://me/", StringComparison.OrdinalIgnoreCase))
				Url = WebAPI.WebServiceURI.TrimEnd('/') + Url.Substring(9);
			return WebAPI.Attempts(Traitment, Retry ? MaxTries : 1, delegate
			{
				using (HttpClient client = WebAPI.CreateClient())
					return client.DownloadFileTo(Url, Directory);
			});
		}

		private RepMessage _SendWithRetry(ProgressTraitment Traitment, VNWPacket Packet, int MaxTries)
		{
			for (int i = 1; ; i++)
			{
				RepMessage answer = Send(Traitment, Packet);
				if (answer.AnswerCode == RepAnswerCode.OK)
					return answer;
				if (i >= MaxTries)
					throw answer.GetException();
				Traitment.CancelableSleep(1000);
			}
		}

		/// <summary>
		/// Confie un travail au service, à exécuter à executionDate (tout de suite par défaut).
		/// </summary>
		public void EnqueueWork(ProgressTraitment Traitment, RepQueuedWork Work, DateTime executionDate)
		{
			string when = executionDate == default(DateTime) ? "" : executionDate.ToUniversalTime().ToString("o");
			RepMessage answer = Send(Traitment, RepMessage.BuildQuery(VNWPacket.BuildQuery("ENQUEUE", when), Work.ToXml()));
			if (answer.AnswerCode != RepAnswerCode.OK)
				throw answer.GetException();
		}

		/// <summary>
		/// Garde une ligne de journal pour le service (les plus anciennes sont perdues au-delà de
		/// 1000) ; StartLogsPipeline les lui envoie.
		/// </summary>
		public void QueueLogs(string LogLine)
		{
			_Logs.Enqueue(LogLine);
			while (_Logs.Count > _MaxQueuedLogs && _Logs.TryDequeue(out string _))
			{
			}
		}

		/// <summary>
		/// Envoie toutes les 5 s les lignes gardées (requête LOGS), tant que la liaison est prête.
		/// </summary>
		public void StartLogsPipeline()
		{
			lock (_Logs)
			{
				if (_LogsPipeline == null)
					_LogsPipeline = new Timer(_SendLogs, null, 5000, 5000);
			}
		}

		private void _SendLogs(object State)
		{
			if ((LinkState & StreamState.FullConnected) == 0 || _Logs.IsEmpty)
				return;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			while (_Logs.TryDequeue(out string line))
				sb.Append(line).Append('\n');
			try
			{
				Send(new ProgressTraitment(), VNWPacket.BuildQuery("LOGS", sb.ToString()));
			}
			catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
			{
			}
		}

		/// <summary>
		/// Vrai sous le .NET Framework 4 ou suivant.
		/// </summary>
		public static bool CheckNET4Framework()
		{
			return Environment.Version.Major >= 4;
		}

		public static void CheckPreRequisite()
		{
			if (!CheckNET4Framework())
				throw new FENBEZO_Exception(new PlatformNotSupportedException(LoadPack.StringFormat("Le .NET Framework 4 est nécessaire (version {0})", Environment.Version)));
		}

		private static string _ValidatedCertificatesFile
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Polaris", "validated-certificates"); }
		}

		/// <summary>
		/// Les connexions HTTPS (API web du service) acceptent un certificat valide ou validé par
		/// l'utilisateur (ValidateCertificate), sinon ce que dit Fallback.
		/// </summary>
		public static void InstallCertificatesValidation(RemoteCertificateValidationCallback Fallback)
		{
			ServicePointManager.ServerCertificateValidationCallback = delegate(object Sender, X509Certificate Certificate, X509Chain Chain, SslPolicyErrors Errors)
			{
				if (Errors == SslPolicyErrors.None)
					return true;
				if (Certificate != null && LookValidatedCertificate(new X509Certificate2(Certificate)))
					return true;
				return Fallback != null && Fallback(Sender, Certificate, Chain, Errors);
			};
		}

		public static void ValidateCertificate(ProgressTraitment Traitment, X509Certificate2 Certificate)
		{
			if (LookValidatedCertificate(Certificate))
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(_ValidatedCertificatesFile));
			File.AppendAllText(_ValidatedCertificatesFile, Certificate.Thumbprint + Environment.NewLine);
		}

		public static bool LookValidatedCertificate(X509Certificate2 Certificate)
		{
			if (Certificate == null || !File.Exists(_ValidatedCertificatesFile))
				return false;
			foreach (string line in File.ReadAllLines(_ValidatedCertificatesFile))
				if (string.Equals(line.Trim(), Certificate.Thumbprint, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}
	}
}
