/*
 * Builds a random password of the given length from letters and digits, leaving out lowercase l
 * and uppercase I; for each character it reads four bytes from RNGCryptoServiceProvider as a uint
 * and takes it modulo the 60-character set.
 */
using System;
using System.Text;

namespace TemplateObjet.API
{
	public class Password
	{
		public static string CreateRandomPassword(int passwordLength)
		{
			const string allowedChars = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNOPQRSTUVWXYZ0123456789";
			char[] chars = new char[passwordLength];
			using (var rd = new System.Security.Cryptography.RNGCryptoServiceProvider())
			{
				byte[] buffer = new byte[4];
				for (int i = 0; i < passwordLength; i++)
				{
					rd.GetBytes(buffer);
					uint value = BitConverter.ToUInt32(buffer, 0);
					chars[i] = allowedChars[(int)(value % (uint)allowedChars.Length)];
				}
			}

			return new string(chars);
		}

	}

}
