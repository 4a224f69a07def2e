using System;
using TemplateObjet;

namespace RepGestionBase.Utilitaire.IMessage.Compatibilty
{
	/// <summary>
	/// Corps d'un message interne stocké en XML (imessage.message commençant par «&lt;») : le texte
	/// et des pièces jointes incluses en base64.
	/// </summary>
	[Serializable]
	public class PolarisIMailBody : SerializableXml<PolarisIMailBody>
	{
		public string RawBody = "";
		public PolarisMsgAttachment[] RawAttachments = new PolarisMsgAttachment[0];
	}

	[Serializable]
	public class PolarisMsgAttachment
	{
		public string Name = "";
		public string B64Encoded = "";
	}
}
