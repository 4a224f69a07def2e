namespace RepGestionBase.Utilitaire.IMessage
{
	/// <summary>
	/// Valeurs par défaut d'un message de tâche : un champ vide du message prend la valeur par défaut.
	/// Sans nom de pièce jointe par défaut, la tâche ne produit pas de pièce jointe.
	/// </summary>
	public class UMessageSanitizer
	{
		public readonly string Subject;
		public readonly string BigBody;
		public readonly string Recipients;
		public readonly string AttachmentName;
		public readonly bool ZipAttachement;

		public UMessageSanitizer(string Subject, string BigBody, string Recipients, string AttachmentName, bool ZipAttachement)
		{
			this.Subject = Subject ?? "";
			this.BigBody = BigBody ?? "";
			this.Recipients = Recipients;
			this.AttachmentName = AttachmentName;
			this.ZipAttachement = ZipAttachement;
		}

		public bool ProduceAttachment { get { return !string.IsNullOrEmpty(AttachmentName); } }

		/// <summary>
		/// Copie du message (un nouveau sans message) complétée par les valeurs par défaut.
		/// </summary>
		public UMessageModele Sanitize(UMessageModele Message)
		{
			UMessageModele m = Message == null ? new UMessageModele { ZipAttachement = ZipAttachement } : UMessageModele.LoadFromXML(Message.ToXml());
			if (Message != null) m.Encoding = Message.Encoding;
			if (string.IsNullOrEmpty(m.Subject)) m.Subject = Subject;
			if (string.IsNullOrEmpty(m.BigBody))
			{
				m.BigBody = BigBody;
				m.BigBodyIsHTML = true;
			}
			if (m.Recipients.Length == 0 && !string.IsNullOrEmpty(Recipients)) m.AddRecipients(Recipients);
			if (!ProduceAttachment) m.AttachmentName = "";
			else if (string.IsNullOrEmpty(m.AttachmentName)) m.AttachmentName = AttachmentName;
			return m;
		}
	}
}
