using System;
using System.IO;

namespace RepGestionBase.Utilitaire.IMessage
{
	/// <summary>
	/// Pièce jointe d'un message : le fichier de ses données (DataFilename) et le nom sous lequel
	/// elle est envoyée (Name). Sans nom donné (AutoName), le nom vient du modèle de message.
	/// </summary>
	[Serializable]
	public class UMessageAttachment
	{
		public string Name = "";
		public string DataFilename = "";
		public string ContentType;
		public bool DeleteAfterSent;
		public bool AutoName;
		public bool IsZippable = true;

		public UMessageAttachment() { }

		public static UMessageAttachment CreateFromFile(string Filename, string Name = null, string ContentType = null, bool DeleteAfterSent = false)
		{
			UMessageAttachment a = new UMessageAttachment
			{
				DataFilename = Filename,
				AutoName = Name == null,
				Name = Name ?? Path.GetFileName(Filename),
				DeleteAfterSent = DeleteAfterSent,
			};
			a.ContentType = ContentType ?? a.AutodetectContentType();
			return a;
		}
		/// <summary>
		/// Les données du flux (lues depuis sa position) vont dans un fichier temporaire effacé après l'envoi. Sans flux, pas de pièce jointe (null).
		/// </summary>
		public static UMessageAttachment CreateFromStream(Stream Data, string Name)
		{
			if (Data == null) return null;
			string tmp = Path.GetTempFileName();
			using (FileStream fs = File.Create(tmp))
				Data.CopyTo(fs);
			return CreateFromFile(tmp, Name, null, true);
		}

		/// <summary>
		/// Type MIME d'après l'extension du nom (ou du fichier de données).
		/// </summary>
		public string AutodetectContentType()
		{
			string ext = Path.GetExtension(string.IsNullOrEmpty(Path.GetExtension(Name ?? "")) ? DataFilename ?? "" : Name).ToLowerInvariant();
			switch (ext)
			{
				case ".pdf": return "application/pdf";
				case ".zip": return "application/zip";
				case ".csv": return "text/csv";
				case ".txt": return "text/plain";
				case ".htm":
				case ".html": return "text/html";
				case ".xml": return "application/xml";
				case ".xls": return "application/vnd.ms-excel";
				case ".xlsx": return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
				case ".jpg":
				case ".jpeg": return "image/jpeg";
				case ".png": return "image/png";
				case ".gif": return "image/gif";
				default: return "application/octet-stream";
			}
		}

		public UMessageAttachment Clone()
		{
			return (UMessageAttachment)MemberwiseClone();
		}
	}
}
