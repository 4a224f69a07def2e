/*
 * Ties a licence ID and an NUR value to one machine and produces and checks the signature that
 * binds them. The machine identity is the first hardware address printed by /sbin/ifconfig on
 * Unix, or the serial number of the system volume on Windows. GetMagicNumber folds that identity
 * into a seven-character base-30 string. GetSign hashes the ";magic;licence;NUR;" buffer with MD5,
 * encrypts the digest with DES, and prints the result as dash-separated base-30 groups after the
 * NUR. SaveToDisk writes these fields as XML; the Load methods rebuild a keeper and reject it when
 * the recomputed signature differs from the stored one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using LoadResources;
using logger;

namespace IOLicence
{
	public class IOLicenceKeeper
	{
		#region Fields

		private string _licenceID;
		/// <summary>
		/// Written into the signable buffer and used as the three-digit prefix of the signature;
		/// set by the two-argument constructor or by LoadFromXml, otherwise 0.
		/// </summary>
		private int _NUR;

		[DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation", CharSet = CharSet.Auto)]
		private static extern bool GetVolumeInformation(
			string Volume,
			StringBuilder VolumeName,
			uint VolumeNameSize,
			out uint SerialNumber,
			out uint SerialNumberLength,
			out uint flags,
			StringBuilder fs,
			uint fs_size);

		public string LicenceID
		{
			get { return _licenceID; }
		}

		public int NUR
		{
			get { return _NUR; }
		}

		public string ComputerID
		{
			get { return _computerID; }
		}

		private ControlDroit ControlDroit = new ControlDroit();

		/// <summary>
		/// 	SyncProtectKey est une clé de 8 octets pour DES
		/// </summary>
		private static byte[] SyncProtectKey = new byte[]
		                                       {
		                                       	0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF
		                                       };

		/// <summary>
		/// Every constructor fills this from the current machine; LoadFromXml then overwrites it
		/// with the stored value, so a loaded signature is checked against the machine it was
		/// issued for.
		/// </summary>
		private string _computerID = "";

		/// <summary>  
		///    Encodage en base VEGA de 30 lettres
		/// </summary>
		private static char[] BaseVEGA = new[] {
		                                       	'2', '3', '4', '5', '6', '7', '8', '9', 'A',
		                                       	'B', 'C', 'D', 'E', 'F', 'G', 'H', 'J', 'K', 'L',
		                                       	'N', 'P', 'Q', 'R', 'S', 'T', 'M', 'V', 'W', 'X',
		                                       	'Y'
		                                       };

		#endregion

		#region Methods

		/// <summary>
		/// Leaves the licence ID null and NUR at 0; LoadFromXml and the static GetSign fill them in
		/// afterwards.
		/// </summary>
		public IOLicenceKeeper()
		{
			_computerID = GetComputerID();
		}

		public IOLicenceKeeper(IOLicence Licence, int NUR)
		{
			_computerID = GetComputerID();
			_NUR = NUR;
			_licenceID = Licence.LicenceID;
		}

		/// <summary>
		/// 	Obtenir le MagicNumber de cet ordinateur
		/// </summary>
		public string GetMagicNumber()
		{
			var tmpid = "";
			tmpid += _computerID + ";";
			// Each UTF-8 byte b multiplies the result by b+1, wrapping modulo 2^32 in the default
			// unchecked context, and byte order does not matter; e.g. "A;" (65, 59) gives 66*60 =
			// 3960, which becomes "ZZZZ6E2".
			uint res = 1;
			foreach (var tmp in Encoding.UTF8.GetBytes(tmpid))
			{
				res *= (uint) (tmp + 1);
			}
			return ConvertToBaseVEGA(res);
		}

		/// <summary>
		/// 	Obtenir le Computer ID (utilisé par la fonction sign
		///     pour connaitre la machine sur laquelle on travaille)
		/// </summary>
		public static string GetComputerID()
		{
			// The ID is read afresh on every call and is never cached.
			var computerId = "";
			if (computerId == "")
			{
				if (Environment.OSVersion.Platform == PlatformID.Unix)
				{
					string defmac = "unknowned";
					var R =
						new Regex("HWaddr (?<hwa>[^ ]+)", RegexOptions.IgnoreCase);
					var p = Process.Start(
						new ProcessStartInfo("/sbin/ifconfig")
						{
							CreateNoWindow = true,
							UseShellExecute = false,
							RedirectStandardOutput = true
						})
						;
					var FoundP = false;
					// Reading continues after the first match, so the redirected output is fully
					// drained before WaitForExit; with no match the ID becomes "HWA:unknowned".
					while (!p.StandardOutput.EndOfStream)
					{
						var ligne = p.StandardOutput.ReadLine();
						if (!FoundP)
						{
							foreach (Match Args in R.Matches(ligne))
							{
								defmac = Args.Groups["hwa"].Value;
								FoundP = true;
							}
						}
					}
					p.WaitForExit();

					computerId = "HWA:" + defmac;
				}
				else
				{
					try
					{
						var VolumeSerialNumber = new StringBuilder();
						var SerialNumber = (uint) 0;
						var serialNumberLength = (uint) 0;
						var fs = (uint) 0;
						var SystemDirectoryMounts = new StringBuilder(256);
						GetVolumeInformation(
							Path.GetPathRoot(
								Environment.SystemDirectory), VolumeSerialNumber,
							(uint) VolumeSerialNumber.Capacity, out SerialNumber, out serialNumberLength,
							out fs, SystemDirectoryMounts, (uint) SystemDirectoryMounts.Capacity);
						// Uppercase hex with no zero padding, e.g. serial 0x00AB gives "DSK:AB";
						// any exception in this block becomes an InvalidOperationException with a
						// translated message.
						computerId = "DSK:" + SerialNumber.ToString("X");
					}
					catch
					{
						throw new InvalidOperationException(LoadPack.Translate("Impossible de déterminer l'identifiant de la machine ! Assurez vous que le service \"Infrastructure de gestion Windows\" est bien démarré !"));
					}
				}
			}
			return computerId;
		}

		public byte[] GetSignableBuffer()
		{
			return GetSignableBuffer(GetMagicNumber());
		}

		private byte[] GetSignableBuffer(string MagicID)
		{
			string tmpxml =
				";"
				+ MagicID + ";"
				// Code de licence CS
				+ _licenceID + ";"
				// NUR
				+ _NUR.ToString() + ";"
				;

			// ASCII encoding turns every non-ASCII character of the licence ID into '?'.
			return Encoding.ASCII.GetBytes(tmpxml);
		}

		/// <summary>
		/// Repeated division by 30 prepends each remainder's symbol, e.g. 65 = 2*30+5 gives "47",
		/// padded to "ZZZZZ47"; 0 gives "ZZZZZZZ". Since 30^7 exceeds 2^32, the result is always
		/// exactly 7 characters.
		/// </summary>
		public static string ConvertToBaseVEGA(uint NbBase10)
		{
			var tmp = "";
			var inv = NbBase10;
			while (inv > 0)
			{
				tmp = BaseVEGA[inv%BaseVEGA.Length] + tmp;
				inv /= (uint) BaseVEGA.Length;
			}
			return tmp.PadLeft(7, 'Z');
		}

		/// <summary>
		/// At offsets 0, 6, 12 and so on, reads four bytes as a uint and appends its 7-character
		/// form. For the 24-byte DES output of a 16-byte digest, the offsets are 0, 6, 12 and 18,
		/// giving four groups. An empty array throws at Substring(1), and an offset whose four
		/// bytes pass the end throws.
		/// </summary>
		public static string GetVEGAKey(byte[] Data)
		{
			var retour = "";
			const int EncSize = 6;
			for (var i = 0; i < Data.Length; i += EncSize)
			{
				retour += "-";
				retour += ConvertToBaseVEGA(BitConverter.ToUInt32(Data, i));
			}
			return retour.Substring(1);
		}

		/// <summary>
		/// Signs a magic number supplied by the caller instead of this machine's; the default
		/// constructor still runs, so the local computer ID is read.
		/// </summary>
		public static string GetSign(string MagicID, string LicenceID, int NUR)
		{
			return new IOLicenceKeeper
			       	{
			       		_licenceID = LicenceID,
			       		_NUR = NUR
			       	}.GetSign(MagicID);
		}

		public string GetSign()
		{
			return GetSign(GetMagicNumber());
		}

		private string GetSign(string MagicID)
		{
			var TripleDES = new DESCryptoServiceProvider();

			TripleDES.Key = SyncProtectKey;

			// The IV is the first 8 UTF-8 bytes of the magic number, or all of them followed by
			// spaces; a seven-character magic number such as "ZZZZ6E2" gets one trailing space.
			var IV = new byte[SyncProtectKey.Length];

			var copyOfMid = Encoding.UTF8.GetBytes(MagicID);

			if (copyOfMid.Length > IV.Length)
			{
				for (var i = 0; i < IV.Length; i++)
				{
					IV[i] = copyOfMid[i];
				}
			}
			else
			{
				for (var i = 0; i < copyOfMid.Length; i++)
				{
					IV[i] = copyOfMid[i];
				}
				for (var i = copyOfMid.Length; i < IV.Length; i++)
				{
					IV[i] = (byte) ' ';
				}
			}

			TripleDES.IV = IV;

			var Md5Res = Md5Hash.Hash(GetSignableBuffer(MagicID));

			var xc = TripleDES.CreateEncryptor(SyncProtectKey, IV);
			// NUR 7 gives the prefix "007"; values above 999 stay longer, e.g. "1234".
			return NUR.ToString().PadLeft(3, '0') +
			       "-" +
			       GetVEGAKey(xc.TransformFinalBlock(Md5Res, 0, Md5Res.Length));
		}

		public void SaveToDisk(string Path, string Sign)
		{
			// LoadFromXml recomputes the hash attribute and rejects any mismatch, so Sign must be
			// this keeper's GetSign result; InstallDate is written here but never read back.
			// File.CreateText replaces an existing file.
			var XML =
				"<LicenceValidator hash=\"" + Sign + "\">" +
				"<ComputerID>" + _computerID + "</ComputerID>" +
				"<NUR>" + _NUR.ToString() + "</NUR>" +
				"<LicenceID>" + _licenceID + "</LicenceID>" +
				"<InstallDate>" + DateTime.Now.Ticks + "</InstallDate>" +
				"</LicenceValidator>";

			StreamWriter wst = null;
			try
			{
				wst = File.CreateText(Path);
				wst.WriteLine(XML);
			}
			finally
			{
				if (wst != null)
				{
					wst.Close();
				}
			}
		}

		/// <summary>
		/// 	Vérifie aussi la signature
		/// </summary>
		public static IOLicenceKeeper LoadFromDisk(string Path)
		{
			var xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;

			// FirstChild must be the LicenceValidator element, so a file that begins with an XML
			// declaration or a comment makes LoadFromXml throw ArgumentException.
			xmldoc.Load(Path);

			return LoadFromXml(xmldoc.FirstChild);
		}

		/// <summary>
		/// 	Vérifie aussi la signature
		/// </summary>
		public static IOLicenceKeeper LoadFromStream(Stream stream)
		{
			var xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;

			xmldoc.Load(stream);

			return LoadFromXml(xmldoc.FirstChild);
		}

		public bool IsCorresponding(string WantedLicenceID)
		{
			// Plain ordinal string equality; NUR plays no part in the match.
			if ((_computerID == GetComputerID()) && (_licenceID == WantedLicenceID))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 	Vérifie aussi la signature
		/// </summary>
		public static IOLicenceKeeper LoadFromXml(XmlNode node)
		{
			// Unknown child elements are ignored, and missing ones keep their defaults (null
			// licence, NUR 0, this machine's ID); a non-numeric NUR throws FormatException.
			// Because the signature is recomputed from the stored computer ID, a file copied to
			// another machine still loads, and only IsCorresponding shows the difference.
			if (node.LocalName != "LicenceValidator")
			{
				throw new ArgumentException();
			}

			var retour = new IOLicenceKeeper();

			foreach (XmlNode xc in node)
			{
				switch (xc.LocalName)
				{
					case "ComputerID":
						retour._computerID = xc.InnerText;
						break;
					case "NUR":
						retour._NUR = Convert.ToInt32(xc.InnerText);
						break;
					case "LicenceID":
						retour._licenceID = xc.InnerText;
						break;
				}
			}
			string SignMd5 = null;
			foreach (XmlAttribute xc in node.Attributes)
			{
				if (xc.LocalName == "hash")
				{
					SignMd5 = xc.InnerText;
					break;
				}
			}
			if ((SignMd5 == null) || (retour.GetSign() != SignMd5))
			{
				throw new Exception("Mauvaise signature");
			}
			return retour;
		}

		#endregion
	}
}
