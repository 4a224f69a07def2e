using System;
using System.IO;

namespace RepGestionBase.Utilitaire.IMessage
{
	/// <summary>
	/// Pièce jointe d'un message interne : déjà en base (NoAttachment), ou à envoyer depuis un
	/// fichier (AttachmentDataSourceFilename) ou des octets (AttachmentDataSource). Une copie
	/// téléchargée est gardée dans AttachmentDataTmpFilename.
	/// </summary>
	public class MetierMsgAttachement
	{
		public string Name { get; private set; } = "";
		public string NoAttachment { get; private set; } = "";
		public int Size { get; private set; }
		public Stream AttachmentDataSource { get; private set; }
		public string AttachmentDataSourceFilename { get; private set; } = "";
		public string AttachmentDataTmpFilename { get; set; } = "";
		bool _SupprimerSource;

		public static MetierMsgAttachement CreateFromDatabase(string NoAttachment, string Name, int Size)
		{
			return new MetierMsgAttachement { NoAttachment = NoAttachment ?? "", Name = Name, Size = Size };
		}
		/// <summary>
		/// SupprimerApres : le fichier est effacé quand la pièce jointe est terminée (Finished).
		/// </summary>
		public static MetierMsgAttachement CreateFromFile(string Filename, string Name, bool SupprimerApres)
		{
			return new MetierMsgAttachement { AttachmentDataSourceFilename = Filename, Name = Name ?? Path.GetFileName(Filename), _SupprimerSource = SupprimerApres };
		}
		public static MetierMsgAttachement CreateFromBytes(byte[] Data, string Name)
		{
			return new MetierMsgAttachement { AttachmentDataSource = new MemoryStream(Data, false), Name = Name, Size = Data.Length };
		}

		/// <summary>
		/// Libère les données de la pièce jointe (flux fermé, fichier source effacé si demandé).
		/// </summary>
		public void Finished()
		{
			AttachmentDataSource?.Dispose();
			AttachmentDataSource = null;
			if (_SupprimerSource && AttachmentDataSourceFilename != "" && File.Exists(AttachmentDataSourceFilename))
				File.Delete(AttachmentDataSourceFilename);
		}
	}
}
