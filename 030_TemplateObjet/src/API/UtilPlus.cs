using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.IO;

namespace TemplateObjet.API
{
	public class UtilPlus
	{
		/// <summary>
		/// Gives two uppercase hex digits. Example: 0x3C gives "3C".
		/// </summary>
		public static string ToHexa2(byte hex)
		{
			string Res = "";
			int i = 0;
			while(i < 2)
			{
				byte Val = (byte)(hex & 0xf);
				if((Val >= 0) && (Val <= 15))
				{
					if(Val <= 9)
						Res = (((char)(48 + Val)).ToString() + Res);
					else
						Res = (((char)(55 + Val)).ToString() + Res);
				}
				hex >>= 4;
				i ++;
			}
			return Res;
		}
		/// <summary>
		/// Parses hex text of either case. Any other character returns 0. Values over 8 digits
		/// overflow silently.
		/// </summary>
		public static int ToStringHexa(string Hex)
		{
			int Retour = 0;
			
			Hex = Hex.ToUpper();
			for(int i = 0; i < Hex.Length;i ++)
			{
				Retour <<= 4;
				switch(Hex[i])
				{
					case '0': break;
					case '1': Retour += 1; break;
					case '2': Retour += 2; break;
					case '3': Retour += 3; break;
					case '4': Retour += 4; break;
					case '5': Retour += 5; break;
					case '6': Retour += 6; break;
					case '7': Retour += 7; break;
					case '8': Retour += 8; break;
					case '9': Retour += 9; break;
					case 'A': Retour += 10; break;
					case 'B': Retour += 11; break;
					case 'C': Retour += 12; break;
					case 'D': Retour += 13; break;
					case 'E': Retour += 14; break;
					case 'F': Retour += 15; break;
					default:
						return 0;
				}
			}
			return (Retour);
		}
		/// <summary>
		///  CheckSum( List(byte) )
		///  La dernière valeur (dans la liste) contien un nombre qui validera le contenu de la liste
		///  entre la List(0 pour count-2(
		/// </summary>
		public static bool CheckSum(List<byte> Info)
		{
			uint Val = 0;
			for(int i = 0; i < Info.Count - 2; i ++)
			{
				Val += Info[i];
			}
			byte ValH, ValL;

			ValL = (byte)(Val & 0xff);
			ValH = (byte)((Val >> 8) & 0xff);			
				
			// A checksum byte of 13 (CR) is sent as 14, because CR ends the frame. Both sides must
			// apply this rule.
			if(ValL == 13) ValL ++;
			if(ValH == 13) ValH ++;
			return ((ValL == Info[Info.Count -2]) && (ValH == Info[Info.Count -1]));
		}
		/// <summary>
		///  CheckSum( List(byte) )
		///  La dernière valeur (dans la liste) contien un nombre qui validera le contenu de la liste
		///  entre la List(0 pour count-2(
		/// </summary>
		public static void AddCheckSum(List<byte> Info)
		{
			uint Val = 0;
			for (int i = 0; i < Info.Count; i++)
			{
				Val += Info[i];
			}
			byte ValH, ValL;

			ValL = (byte)(Val & 0xff);
			ValH = (byte)((Val >> 8) & 0xff);

			if (ValL == 13) ValL++;
			if (ValH == 13) ValH++;
			Info.Add(ValL);
			Info.Add(ValH);
			Info.Add(13);
		}

		/// <summary>
		/// The last two bytes must be the ASCII hex of the sum's low byte. Example: a sum of 0x1A2
		/// means they must be 'A' then '2'.
		/// </summary>
		public static bool CheckSum8(List<byte> Info)
		{
			int Val = 0;
			if(Info.Count <= 2) return false;
			for(int i = 0; i < Info.Count - 2; i ++)
			{
				Val += Info[i];
			}
			string H = ToHexa2((byte) (Val & 0x0FF));

			return ((H[0] == Info[Info.Count - 2]) && (H[1] == Info[Info.Count - 1]));
		}
		/// <summary>
		/// Returns the low byte of the character sum. Each char is first cut to its low byte.
		/// </summary>
		public static byte CheckSum8(string Chaine)
		{
			int Val = 0;
			for(int i = 0; i < Chaine.Length;i ++)
			{
				Val += (byte)(Chaine[i]);
			}
			return((byte)(Val & 0x0FF));
		}
		/// <summary>
		/// Lit un port jusqua trouver un caractère
		/// </summary>
		/// <param name="Port"> Port a lire</param>
		/// <param name="Char"> Le caractère que l'on recherche </param>
		/// <returns>Liste de byte non traité</returns>
		public static List<byte> ReadTo(SerialPort Port, int Char)
		{			
			List<byte> Val = new List<byte>();
			byte V = 0;
			do
			{
				V= (byte)Port.ReadByte();
				if(V != Char) Val.Add(V);				
			}while(V != Char);
			return Val;
		}
		/// <summary>
		/// Converti une liste de byte en Chaine sans le premier et les 2 derniers caractères
		/// </summary>
		public static string ConvertChaine(List<byte> ListeB)
		{
			if(ListeB.Count < 3) return "";
			// Supprime les 3 caractères de la chaine ( RS, Msg, CS1, CS2, CR)
			ListeB.RemoveAt(0);
			ListeB.RemoveRange(ListeB.Count - 2, 2);
			System.Text.ASCIIEncoding List = new System.Text.ASCIIEncoding();
			string Chaine = "";
			foreach (char V in List.GetChars(ListeB.ToArray()))
			{
				if((byte)V == 0) break;
				Chaine += V.ToString();
			}
			
			return Chaine;
		}
		/// <summary>
		/// Converti une liste de byte en Chaine
		/// </summary>
		/// <param name="ListeB">Liste de byte</param>
		public static string ConvertChaineCommande(List<byte> ListeB)
		{
			// Non-ASCII bytes are decoded as '?'. Text stops at the first NUL byte.
			System.Text.ASCIIEncoding List = new System.Text.ASCIIEncoding();
			string Chaine = "";
			foreach (char V in List.GetChars(ListeB.ToArray()))
			{
				if((byte)V == 0) break;
				Chaine += V.ToString();
			}
			return Chaine;
		}
		/// <summary>
		/// Expects a command line that starts with a quoted exe path. Returns that exe's folder.
		/// </summary>
		public static string PatchExe()
		{
			int Pos = Environment.CommandLine.IndexOf('"', 1);
			FileInfo F = new FileInfo(Environment.CommandLine.Substring(1, Pos - 1));
			return (F.DirectoryName);
		}
	}
}
