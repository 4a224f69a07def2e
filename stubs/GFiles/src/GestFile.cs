// Stand-in for GFiles, the handheld's record-file reader: the .SPD files of the inventories, price changes and sales
// that the handheld (stubs/OpenNETCF.Desktop.Communication, a local folder) holds, copied to the PC. A record file is
// a run of records, each a length-prefixed UTF-8 string as BinaryWriter.Write(string) writes it: the code, ';', then
// the quantity (or the price, for a price change) typed on the handheld. Set goes back before the first record; Next
// reads the following one into dernier_lu and throws GFRecordNotFoundException after the last.
using System;
using System.IO;
using System.Text;

namespace GFiles
{
	public class GFRecordNotFoundException : Exception
	{
		public GFRecordNotFoundException(string Fichier) : base("Plus d'enregistrement dans " + Fichier) { }
	}

	public class GestFile
	{
		readonly string _Fichier;
		long _Position;
		public string dernier_lu;

		public GestFile(string Fichier)
		{
			_Fichier = Fichier;
		}

		public void Set()
		{
			_Position = 0;
			dernier_lu = null;
		}

		public void Next()
		{
			using (BinaryReader br = new BinaryReader(File.OpenRead(_Fichier), Encoding.UTF8))
			{
				if (_Position >= br.BaseStream.Length)
					throw new GFRecordNotFoundException(_Fichier);
				br.BaseStream.Position = _Position;
				dernier_lu = br.ReadString();
				_Position = br.BaseStream.Position;
			}
		}
	}
}
