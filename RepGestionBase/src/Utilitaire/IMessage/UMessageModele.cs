using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using TemplateObjet;

namespace RepGestionBase.Utilitaire.IMessage
{
	public enum IMailPriorities
	{
		Normal = 50,
		NORMAL = Normal,
		HIGH = 1,
		VERY_HIGH = 2,
		EtqPrepa = 3,
	}

	public enum UMessageAttachmentZipMethod
	{
		Unknown = 0,
		NONE = Unknown,
		WithoutZip = 1,
		WithZip = 2,
		PKZip = WithZip,
	}

	/// <summary>
	/// Moyen d'envoi d'un message (mail, fichier, ftp, messagerie interne...) : il reconnaît ses
	/// destinataires (Match) et s'enregistre sous son ID (UMessageModele.RegisterScheme).
	/// </summary>
	public abstract class UMessageHandler
	{
		[Flags]
		public enum Supports
		{
			None = 0,
			Attachment = 0x01,
			LinkedResources = 0x02,
			EMailLike = 0x04,
			OneByOne = 0x08,
			InternalMSG = 0x10,
			MailsSMS = 0x20,
		}

		public abstract string ID { get; }
		public abstract string SchemeName { get; }
		public abstract Supports Supporting { get; }
		public abstract bool Match(string recipient);
	}

	/// <summary>
	/// Modèle de message : destinataires, sujet, corps et pièce jointe, sans les données jointes.
	/// </summary>
	[Serializable]
	public class UMessageModele : SerializableXml<UMessageModele>
	{
		static readonly object _Mutex = new object();
		static readonly List<UMessageHandler> _Handlers = new List<UMessageHandler>();

		public string[] Recipients = new string[0];
		public string Subject = "";
		public string SmallBody = "";
		public string BigBody = "";
		public bool BigBodyIsHTML = true;
		public string AttachmentName = "";
		public bool ZipAttachement;
		public bool Advertising;
		public IMailPriorities Priority = IMailPriorities.Normal;
		[XmlIgnore]
		public Encoding Encoding;

		/// <summary>
		/// Enregistre un moyen d'envoi ; un ID déjà présent n'est remplacé qu'avec Force.
		/// </summary>
		public static bool RegisterScheme(UMessageHandler Handler, bool Force)
		{
			lock (_Mutex)
			{
				int i = _Handlers.FindIndex(h => h.ID == Handler.ID);
				if (i >= 0)
				{
					if (!Force) return false;
					_Handlers[i] = Handler;
				}
				else
					_Handlers.Add(Handler);
				return true;
			}
		}
		public static UMessageHandler GetSchemeHandler(string Scheme)
		{
			lock (_Mutex)
				return _Handlers.FirstOrDefault(h => h.ID == Scheme);
		}
		/// <summary>
		/// ID du premier moyen d'envoi qui reconnaît le destinataire.
		/// </summary>
		public static string GetScheme(string Recipient)
		{
			lock (_Mutex)
			{
				UMessageHandler h = _Handlers.FirstOrDefault(x => x.Match(Recipient));
				if (h == null)
					throw new LoadResources.LException("Destinataire '{0}' non pris en charge", Recipient);
				return h.ID;
			}
		}

		public void AddRecipient(string Recipient)
		{
			if (!string.IsNullOrWhiteSpace(Recipient))
				Recipients = Recipients.Concat(new[] { Recipient.Trim() }).ToArray();
		}
		/// <summary>
		/// Liste séparée par des ';'.
		/// </summary>
		public void AddRecipients(string Recipients)
		{
			AddRecipients((Recipients ?? "").Split(';'));
		}
		public void AddRecipients(IEnumerable<string> Recipients)
		{
			foreach (string r in Recipients)
				AddRecipient(r);
		}
		public string GetRecipients()
		{
			return string.Join(";", Recipients);
		}
		public List<string> GetSchemes()
		{
			return Recipients.Where(r => r.Trim() != "").Select(GetScheme).Distinct().ToList();
		}
	}
}
