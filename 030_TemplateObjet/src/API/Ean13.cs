/*
 * EAN-13 helpers that compute the check digit of up to 12 digits, append it or verify it, test
 * that a string is all digits, and turn a 13-digit code into a 16-character string built from a
 * lookup table. CalculEan and VerificationKey both go through CalCulKey, which relies on Numeric.
 */
using System;
using System.Text;

namespace TemplateObjet.API
{
	public static class Ean13
	{
		public static bool VerificationKey(string Ean)
		{
			Ean = Ean.Trim();
			return	(Ean[Ean.Length - 1].ToString() == Ean13.CalCulKey(Ean.Substring(0, Ean.Length-1)));
		}
		/// <summary>
		/// Left-pads to 12 digits, adds the digits at even positions to three times those at odd
		/// positions, and returns the digit that brings the total to a multiple of ten; e.g.
		/// 123456789012 gives 26 + 3×22 = 92, so the key is 8. Returns "" for more than 12
		/// characters or non-numeric input.
		/// </summary>
		public static string CalCulKey(string EanSansKey)
		{
			string Ean = EanSansKey.Trim();
			if(Ean.Length > 12 || Numeric(EanSansKey) == false) return "";
			
			Ean = "000000000000".Substring(0, 12 - Ean.Length) + Ean;

			Int32 CalCul = 0;
			for(int i = 0; i < 12; i +=2)
			{
				CalCul += Convert.ToInt32(Ean[i].ToString());
			}
			for(int i = 1; i < 12; i +=2)
			{
				CalCul += Convert.ToInt32(Ean[i].ToString()) * 3;
			}
			CalCul = 10 - CalCul % 10;
			if(CalCul == 10) CalCul = 0;
			return Convert.ToChar(CalCul + 48).ToString();
		}
		public static string CalculEan(string EanSansKey)
		{
			EanSansKey = EanSansKey.Trim();
			// A 13-character input is taken as already keyed; an invalid input gets an empty key
			// and comes back unchanged.
			if(EanSansKey.Length == 13) return EanSansKey;
			return EanSansKey + Ean13.CalCulKey(EanSansKey);
		}
		public static bool Numeric(string chaine)
		{
			chaine = chaine.Trim();
			if(chaine.Length == 0) return false;
			bool Ok = true;
			for(int i = 0; i < chaine.Length; i ++)
			{
				if(Char.IsNumber(chaine, i) == false) Ok = false;
			}
			return Ok;
		}
		public static string FormatEan(string Ean)
		{
			int Val = 0;
			byte[] Bytes = new byte[16];
			byte[,] Tb = new byte[11,8];
			Tb[1,1] = 35;
			Tb[2,1] = 36;
			Tb[3,1] = 37;
			Tb[4,1] = 38;
			Tb[5,1] = 39;
			Tb[6,1] = 40;
			Tb[7,1] = 41;
			Tb[8,1] = 42;
			Tb[9,1] = 43;
			Tb[10,1] = 44;


			Tb[1,2] = 48;
			Tb[1,3] = 48;
			Tb[1,4] = 48;
			Tb[1,5] = 48;
			Tb[1,6] = 48;
			Tb[1,7] = 48;

			Tb[2,2] = 48;
			Tb[2,3] = 48;
			Tb[2,4] = 65;
			Tb[2,5] = 48;
			Tb[2,6] = 65;
			Tb[2,7] = 65;

			Tb[3,2] = 48;
			Tb[3,3] = 48;
			Tb[3,4] = 65;
			Tb[3,5] = 65;
			Tb[3,6] = 48;
			Tb[3,7] = 65;

			Tb[4,2] = 48;
			Tb[4,3] = 48;
			Tb[4,4] = 65;
			Tb[4,5] = 65;
			Tb[4,6] = 65;
			Tb[4,7] = 48;

			Tb[5,2] = 48;
			Tb[5,3] = 65;
			Tb[5,4] = 48;
			Tb[5,5] = 48;
			Tb[5,6] = 65;
			Tb[5,7] = 65;

			Tb[6,2] = 48;
			Tb[6,3] = 65;
			Tb[6,4] = 65;
			Tb[6,5] = 48;
			Tb[6,6] = 48;
			Tb[6,7] = 65;

			Tb[7,2] = 48;
			Tb[7,3] = 65;
			Tb[7,4] = 65;
			Tb[7,5] = 65;
			Tb[7,6] = 48;
			Tb[7,7] = 48;

			Tb[8,2] = 48;
			Tb[8,3] = 65;
			Tb[8,4] = 48;
			Tb[8,5] = 65;
			Tb[8,6] = 48;
			Tb[8,7] = 65;

			Tb[9,2] = 48;
			Tb[9,3] = 65;
			Tb[9,4] = 48;
			Tb[9,5] = 65;
			Tb[9,6] = 65;
			Tb[9,7] = 48;

			Tb[10,2] = 48;
			Tb[10,3] = 65;
			Tb[10,4] = 65;
			Tb[10,5] = 48;
			Tb[10,6] = 65;
			Tb[10,7] = 48;

			Ean = Ean.Trim();
			// Pads to 13 digits; a longer input makes Substring throw.
			Ean = "0000000000000".Substring(0, 13 - Ean.Length) + Ean;

			// The first digit plus one picks a row 1 to 10 of Tb; column 1 supplies the leading
			// byte and columns 2 to 7 are bases added to digits 2 to 7.
			Val = Ean[0] - 48 + 1;
			
			Bytes[0] = Tb[Val,1];
			Bytes[1] = 33;
			Bytes[2] = (byte)(Tb[Val,2] +  (Byte)(Ean[1]) - 48);
			Bytes[3] = (byte)(Tb[Val,3] +  (Byte)(Ean[2]) - 48);
			Bytes[4] = (byte)(Tb[Val,4] +  (Byte)(Ean[3]) - 48);
			Bytes[5] = (byte)(Tb[Val,5] +  (Byte)(Ean[4]) - 48);
			Bytes[6] = (byte)(Tb[Val,6] +  (Byte)(Ean[5]) - 48);
			Bytes[7] = (byte)(Tb[Val,7] +  (Byte)(Ean[6]) - 48);
			Bytes[8] = 45;
			Bytes[9] = (byte)(97 +  (Byte)(Ean[7]) - 48);
			Bytes[10] = (byte)(97 +  (Byte)(Ean[8]) - 48);
			Bytes[11] = (byte)(97 +  (Byte)(Ean[9]) - 48);
			Bytes[12] = (byte)(97 +  (Byte)(Ean[10]) - 48);
			Bytes[13] = (byte)(97 +  (Byte)(Ean[11]) - 48);
			Bytes[14] = (byte)(97 +  (Byte)(Ean[12]) - 48);
			Bytes[15] = (byte)33;
			return System.Text.ASCIIEncoding.ASCII.GetString(Bytes);		
		}

	}
}
