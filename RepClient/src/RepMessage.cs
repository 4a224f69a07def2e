using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using logger;
using NetworkLayer.Comm;
using RepGestionBase;

namespace RepClient
{
	/// <summary>
	/// Codes réponse du service de réplication. 250 : succès ; les autres noms que les appelants
	/// donnent à ce jeu (RepAnswer, RepMessage.msgAnswerCode, ...) en héritent.
	/// </summary>
	public class RepAnswerCode
	{
		public const int Hello = 220;
		public const int OK = 250;
		public const int Ok = OK;
		public const int Answer_Ok = OK;
		public const int Executed = OK;
		public const int SucceedWithModification = OK;
		public const int GenericXmlAnswer = OK;
		public const int ProfilsList = 251;
		/// <summary>
		/// Le poste doit être lié à une caisse (OpenConfig.no_caisse / force_register).
		/// </summary>
		public const int CaisseBind = 450;
		public const int Error = 500;
		public const int NonceFailed = 535;
	}

	public class RepAnswer : RepAnswerCode { }

	/// <summary>
	/// Une trame de la liaison : requête (Query, Datas), réponse (AnswerCode, StrErr, StringDatas,
	/// ErrorCode = code FENBEZO d'un refus) ou notification (Query = nom, Datas = message) envoyée
	/// sans demande par le service.
	/// </summary>
	public class RepMessage : VNWPacket, IRepAnswer
	{
		public class eRetourResul : RepAnswerCode { }
		public class msgAnswerCode : RepAnswerCode { }
		public class AnswerCodeType : RepAnswerCode { }
		public class AnswerMessageType : RepAnswerCode { }
		public class CmdAnswerCode : RepAnswerCode { }
		public class EnumAnswerMessages : RepAnswerCode { }

		public enum MessageKind : byte
		{
			Query = 1,
			Answer = 2,
			Notice = 3
		}

		public MessageKind Kind { get; private set; } = MessageKind.Query;
		public string StrErr { get; set; } = "";
		public int ErrorCode { get; set; }
		public string[] StringDatas { get; set; } = new string[0];

		public static RepMessage BuildQuery(VNWPacket Packet, params string[] StringDatas)
		{
			return new RepMessage { Kind = MessageKind.Query, Query = Packet.Query, Datas = Packet.Datas, Crypting = Packet.Crypting, StringDatas = StringDatas };
		}

		public static RepMessage BuildAnswer(int AnswerCode, string StrErr, params string[] StringDatas)
		{
			return new RepMessage { Kind = MessageKind.Answer, AnswerCode = AnswerCode, StrErr = StrErr ?? "", StringDatas = StringDatas };
		}

		/// <summary>
		/// Refus portant le code FENBEZO ErrorCode ; le client le relève en FENBEZO_Exception.
		/// </summary>
		public static RepMessage BuildError(int ErrorCode, string StrErr)
		{
			return new RepMessage { Kind = MessageKind.Answer, AnswerCode = RepAnswerCode.Error, ErrorCode = ErrorCode, StrErr = StrErr ?? "" };
		}

		public static RepMessage BuildNotice(string Notice, string Message)
		{
			return new RepMessage { Kind = MessageKind.Notice, Query = Notice, Datas = Message ?? "" };
		}

		/// <summary>
		/// L'erreur que porte cette réponse : FENBEZO_Exception pour un code FENBEZO, sinon
		/// RepException sur StrErr.
		/// </summary>
		public Exception GetException()
		{
			if (ErrorCode != 0)
				return new FENBEZO_Exception(ErrorCode, StrErr);
			return new RepException(this);
		}

		/// <summary>
		/// Trame : longueur (Int32) puis le contenu (genre, Query, Datas, chiffrement, codes,
		/// StrErr, StringDatas), chaînes en UTF-8 préfixées de leur longueur.
		/// </summary>
		public void WriteTo(Stream Output)
		{
			MemoryStream ms = new MemoryStream();
			using (BinaryWriter w = new BinaryWriter(ms, Encoding.UTF8, true))
			{
				w.Write((byte)Kind);
				w.Write(Query ?? "");
				w.Write(Datas ?? "");
				w.Write((int)Crypting);
				w.Write(AnswerCode);
				w.Write(ErrorCode);
				w.Write(StrErr ?? "");
				w.Write(StringDatas.Length);
				foreach (string s in StringDatas)
					w.Write(s ?? "");
			}
			byte[] frame = ms.ToArray();
			byte[] len = BitConverter.GetBytes(frame.Length);
			lock (Output)
			{
				Output.Write(len, 0, 4);
				Output.Write(frame, 0, frame.Length);
				Output.Flush();
			}
		}

		/// <summary>
		/// Lit une trame ; null quand la liaison est fermée avant son début.
		/// </summary>
		public static RepMessage ReadFrom(Stream Input)
		{
			byte[] len = new byte[4];
			if (!_ReadFull(Input, len, true))
				return null;
			int length = BitConverter.ToInt32(len, 0);
			if (length < 0)
				throw new InvalidDataException();
			byte[] frame = new byte[length];
			_ReadFull(Input, frame, false);
			using (BinaryReader r = new BinaryReader(new MemoryStream(frame), Encoding.UTF8))
			{
				RepMessage m = new RepMessage();
				m.Kind = (MessageKind)r.ReadByte();
				m.Query = r.ReadString();
				m.Datas = r.ReadString();
				m.Crypting = (VNWCrypting)r.ReadInt32();
				m.AnswerCode = r.ReadInt32();
				m.ErrorCode = r.ReadInt32();
				m.StrErr = r.ReadString();
				m.StringDatas = new string[r.ReadInt32()];
				for (int i = 0; i < m.StringDatas.Length; i++)
					m.StringDatas[i] = r.ReadString();
				return m;
			}
		}

		private static bool _ReadFull(Stream Input, byte[] Buffer, bool AllowEnd)
		{
			int done = 0;
			while (done < Buffer.Length)
			{
				int n = Input.Read(Buffer, done, Buffer.Length - done);
				if (n <= 0)
				{
					if (done == 0 && AllowEnd)
						return false;
					throw new EndOfStreamException();
				}
				done += n;
			}
			return true;
		}
	}
}
