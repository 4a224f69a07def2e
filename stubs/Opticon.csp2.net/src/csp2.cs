// Stand-in for the Opticon OPN-2001 scanner driver (csp2). The scanner's memory is a text file, one scanned code a
// line, named by the app setting "OpticonCodesFile" (or the environment variable OPTICON_CODES_FILE); its device id
// is the setting "OpticonDeviceId" (or OPTICON_DEVICE_ID). ClearData empties the file.
using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Opticon
{
	public static class csp2
	{
		public class BarCodeDataPacket
		{
			public string strBarData;
		}

		static string[] _Codes = new string[0];

		static string Setting(string Nom, string Env)
		{
			return ConfigurationManager.AppSettings[Nom] ?? Environment.GetEnvironmentVariable(Env) ?? "";
		}

		static string Fichier { get { return Setting("OpticonCodesFile", "OPTICON_CODES_FILE"); } }

		public static int Init(int Port) { return File.Exists(Fichier) ? 0 : -1; }
		public static int Restore() { return 0; }
		public static int DataAvailable() { return File.Exists(Fichier) && File.ReadAllLines(Fichier).Any(l => l.Trim() != "") ? 1 : 0; }

		public static int Interrogate()
		{
			_Codes = File.ReadAllLines(Fichier).Select(l => l.Trim()).Where(l => l != "").ToArray();
			return 0;
		}

		public static int ReadData() { return _Codes.Length; }

		public static int GetPacket(ref BarCodeDataPacket Packet, int Index)
		{
			Packet = new BarCodeDataPacket { strBarData = _Codes[Index] };
			return 0;
		}

		public static int ClearData()
		{
			File.WriteAllText(Fichier, "");
			_Codes = new string[0];
			return 0;
		}

		public static int GetDeviceId(ref string Id)
		{
			Id = Setting("OpticonDeviceId", "OPTICON_DEVICE_ID");
			return Id == "" ? -1 : 0;
		}
	}
}
