using System;
using TemplateObjet;
using RepGestionBase.Utilitaire.IMessage;

namespace RepGestionBase.Utilitaire.TacheCron
{
	/// <summary>
	/// Moyens d'envoi du résultat d'une tâche (combinables pour les choix offerts).
	/// </summary>
	[Flags]
	public enum SendWorkMethods
	{
		Nothing = 0,
		File = 0x01,
		Email = 0x02,
		FTP = 0x04,
		IMsg = 0x08,
		HTTP_POST = 0x10,
		FTPS_EXPLICIT = 0x20,
		WebEtFichier = File | FTP,
		INVALID = -1,
	}

	/// <summary>
	/// Panneau de configuration d'une tâche : ses arguments passent en XML.
	/// </summary>
	public interface ICronConfControl
	{
		void PostData(string NoProfil);
		string SaveToString();
		void LoadFromString(string XML);
	}

	/// <summary>
	/// Arguments d'une tâche qui envoie son résultat par message.
	/// </summary>
	public interface ISendResultCronTask
	{
		UMessageModele MsgOut { get; set; }
		UMessageSanitizer MsgSanitizer { get; }
	}

	[Serializable]
	public class CronArgsFusion : SerializableXml<CronArgsFusion>
	{
		public bool Email;
		public bool NomPrenonTel;
		public bool NomTel;
	}

	[Serializable]
	public class CronArgsMessage : SerializableXml<CronArgsMessage>
	{
		public string Message = "";
		public bool SendToAllNetwork;
	}
}
