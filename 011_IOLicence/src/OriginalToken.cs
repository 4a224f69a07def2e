/*
 * Describes a token for a licence: a uid, creation and expiry dates, a generation string, a
 * TokenKind and the licence ID. SaveToXml signs these fields with SHA-1 and
 * IOLicence.ZALVARENPrivateKey, and LoadFromXml verifies them with IOLicence.ZALVARENPublicKey and
 * throws on mismatch. ToString returns the XML last written or read, or "" before either.
 * GetMasterRights builds a Rights set from a token kind and a licence.
 */
using System;
using System.Security.Cryptography;
using System.Xml;
using LoadResources;

namespace IOLicence
{
	public sealed class OriginalToken
	{
		#region Fields

		/// <summary>
		/// Appended to the tick count so that tokens created in the same tick get distinct uids,
		/// e.g. "&lt;ticks&gt;-0", then "&lt;ticks&gt;-1".
		/// </summary>
		private static int NoJetonGenUID = 0;

		public static string CurrentSupportedGeneration = "POLA3";

		private string _uid;
		private TokenKind _kind;
		private string _generation = CurrentSupportedGeneration;
		private DateTime _dateCreated;
		private DateTime _dateExpire;
		private string _licenceID;

		private string StringForm = "";

		public string Uid
		{
			get { return _uid; }
		}

		public TokenKind Kind
		{
			get { return _kind; }
		}

		public string Generation
		{
			get { return _generation; }
		}

		public DateTime DateCreated
		{
			get { return _dateCreated; }
		}

		public DateTime DateExpire
		{
			get { return _dateExpire; }
		}

		public string LicenceID
		{
			get { return _licenceID; }
		}

		#endregion

		#region Methods

		public override string ToString()
		{
			return StringForm;
		}

		public Rights GetMasterRights(IOLicence Licence)
		{
			return GetMasterRights(Licence, _kind);
		}

		/// <summary>
		/// Order matters: the call chosen by kind comes first, then the licence filter. The two
		/// rights set at the end are assigned last, so no earlier step can leave them false. Any
		/// kind not listed throws ArgumentOutOfRangeException.
		/// </summary>
		public static Rights GetMasterRights(IOLicence Licence, TokenKind Kind)
		{
			var TmpD = new Rights(true);
			switch (Kind)
			{
				case TokenKind.Caisse:
					TmpD.RevokeExcept(CSTDroitsJetons.Allowed_Caisse);
					break;

				case TokenKind.Central:
					TmpD.Revoke(CSTDroitsJetons.Revoke_Central);
					break;

				case TokenKind.Console:
					TmpD.Revoke(CSTDroitsJetons.Revoke_Console);
					break;

				case TokenKind.Negoce:
					TmpD.Revoke(CSTDroitsJetons.Revoke_Negoce);
					break;

				case TokenKind.Consultation:
					TmpD.RevokeExcept(CSTDroitsJetons.Allowed_Consultation);
					break;

				case TokenKind.Gestion:
					TmpD.Revoke(CSTDroitsJetons.Revoke_Gestion);
					break;

				case TokenKind.Showroom:
					TmpD.Revoke(CSTDroitsJetons.Revoke_Showroom);
					break;

				default:
					throw new ArgumentOutOfRangeException(LoadPack.Translate("Type de jeton inconnu"));
			}
			TmpD.Revoke(CSTDroitsJetons.GetFilteredRights(Licence));

			TmpD[CSTRights.NoRightsNeeded] = true;

			TmpD[CSTRights.Connected] = true;

			return TmpD;
		}

		/// <summary>
		/// 	Création d'un jeton
		/// </summary>
		public OriginalToken(string LicenceID, DateTime DateExpire, TokenKind Kind)
		{
			_uid = String.Format("{0}-{1}", DateTime.Now.Ticks, NoJetonGenUID++);
			_dateCreated = DateTime.Now;
			_generation = CurrentSupportedGeneration;
			_kind = Kind;
			_dateExpire = DateExpire;
			_licenceID = LicenceID;
		}

		private byte[] GetSignableBuffer()
		{
			// Field order and ';' separators must be the same when signing and verifying; _kind is
			// written as its enum name, which is what LoadFromXml parses back.
			string tmpxml =
				_uid + ";" +
				_dateCreated.Ticks + ";" +
				_dateExpire.Ticks + ";" +
				_generation + ";" +
				_kind + ";" +
				_licenceID;
			return System.Text.Encoding.ASCII.GetBytes(tmpxml);
		}

		public string SaveToXml()
		{
			if (IOLicence.ZALVARENPrivateKey == null)
			{
				throw new ArgumentException(LoadPack.Translate("Clé privée principale introuvable"));
			}
			string BaseHash =
				Convert.ToBase64String(IOLicence.ZALVARENPrivateKey.
					SignData(GetSignableBuffer(), new SHA1CryptoServiceProvider()));
			// The element names here, including "llicence", must match the cases LoadFromXml looks
			// for.
			string TmpXmlString =
				"<orgtoken hash=\"" + BaseHash + "\">" +
				"<uid>" + _uid + "</uid>" +
				"<created>" + _dateCreated.Ticks + "</created>" +
				"<expire>" + _dateExpire.Ticks + "</expire>" +
				"<generation>" + _generation + "</generation>" +
				"<kind>" + _kind + "</kind>" +
				"<llicence>" + _licenceID + "</llicence>" +
				"</orgtoken>"
				;
			StringForm = TmpXmlString;
			return TmpXmlString;
		}

		public static OriginalToken LoadFromXml(string XmlString)
		{
			var X = new XmlDocument();
			X.XmlResolver = null;
			// FirstChild must be the orgtoken element, so a string that starts with an XML
			// declaration or a comment is rejected with ArgumentException.
			X.LoadXml(XmlString);

			return LoadFromXml(X.FirstChild);
		}

		public static OriginalToken LoadFromXml(XmlNode node)
		{
			if (node.LocalName != "orgtoken")
			{
				throw new ArgumentException();
			}

			byte[] TmpHash = null;
			foreach (XmlAttribute Att in node.Attributes)
			{
				if (Att.LocalName == "hash")
				{
					TmpHash = Convert.FromBase64String(Att.InnerText);
					break;
				}
			}
			if (TmpHash == null)
			{
				throw new Exception("Hash jeton illisible!");
			}

			// This placeholder uses up one NoJetonGenUID value; any element missing from the XML
			// keeps its placeholder value, e.g. kind Consultation, and the signature check then
			// decides.
			var TmpToken = new OriginalToken("", DateTime.Now, TokenKind.Consultation);

			foreach (XmlNode x in node)
			{
				switch (x.LocalName)
				{
					case "uid":
						TmpToken._uid = x.InnerText;
						break;
					case "created":
						TmpToken._dateCreated = new DateTime(Convert.ToInt64(x.InnerText));
						break;
					case "expire":
						TmpToken._dateExpire = new DateTime(Convert.ToInt64(x.InnerText));
						break;
					case "generation":
						TmpToken._generation = x.InnerText;
						break;
					case "kind":
						// Enum.Parse accepts a member name or a numeric string and throws
						// ArgumentException for anything else.
						TmpToken._kind = (TokenKind) Enum.Parse(typeof (TokenKind), x.InnerText);
						break;
					case "llicence":
						TmpToken._licenceID = x.InnerText;
						break;
				}
			}
			
			// The buffer is rebuilt from the parsed values, so tick counts and text must
			// round-trip exactly for verification to pass.
			if (IOLicence.ZALVARENPublicKey.VerifyData(TmpToken.GetSignableBuffer(), new SHA1CryptoServiceProvider(), TmpHash)
				== false)
			{
				throw new Exception("Hash jeton incorrect!");
			}
			// Keeps the node's XML exactly as it was read, which is what ToString then returns.
			TmpToken.StringForm = node.OuterXml;
			return TmpToken;
		}

		#endregion
	}
}
