namespace DalvaFen
{ 
    /// <summary>
    /// Classe de gestion des code bars et de leurs formattage pour l'impression
    /// </summary>
    public class CodeBars
    {
        /// <summary>calcule de la clef de controle d'un code bars</summary>
        /// <param name="Ean">Code Bars dont on souhaite calculer la clef</param>
        /// <returns>la valeur à accoler au code bars sans ce caractère</returns>
        public static char Cle(string Ean)
        {
            // (char)0 tells callers the key could not be computed.
            char cle = (char)0;
            try
            {
                // The input is parsed as a number and padded back to twelve digits with leading
                // zeros. Non-numeric input reaches the catch block.
                string str2 = System.Convert.ToDecimal(Ean).ToString("g12").PadLeft(12, '0');
                int num4 = 0;
                // From the left, digits at even positions count once and digits at odd positions
                // count three times. For example, "12" sums 1 + 2*3 = 7.
                for (int num = 0; num < str2.Length; num = num + 2)
                    num4 = num4 + (((byte)str2[num]) - 0x30);

                for (int num2 = 1; num2 < str2.Length; num2 = num2 + 2)
                    num4 = num4 + ((((byte)str2[num2]) - 0x30) * 3);

                // The key completes the sum to a multiple of 10, and 10 folds to 0. With the sum
                // of 7 the key is 3.
                int num3 = (10 - (num4 % 10));
                if (num3 == 10)
                    num3 = 0;

                cle = (char)(num3 + 0x30);
            }
            catch
            {
                cle = (char)0;
            }
            return cle;

        }

        /// <summary>Calcul de la Clef de vérification du code bars</summary>
        /// <param name="Ean">ce code bars qu'il faut vérifier</param>
        /// <returns>true si la clef contenu dans le code bars correspond au codebars</returns>
        public static bool VerifCle(string Ean)
        {
            // The last character is compared with the key of the rest. An empty string throws.
            return Ean[Ean.Length - 1] == CodeBars.Cle(Ean.Substring(0, Ean.Length - 1));
        }



        /// <summary>Ajoute la clef au code bars</summary>
        /// <param name="EanSansCle">code bars à qui l'on doit ajouter la clef</param>
        /// <returns>le code bars avec la clef additionné</returns>
        static private string CodeBarsAvecCle(string EanSansCle)
        {
            char num = Cle(EanSansCle);
            // Returns an empty string when the key could not be computed.
            return num != 0 ? EanSansCle + num : "";
        }



        /// <summary>Conversion du codebars pour l'envoi à l'imprimante</summary>
        static public string Format(string Ean)
        {

            string sCodeBars = "";

            // Row index is a digit. Column 0 holds the leading character, and columns 1 to 6 hold
            // bases added to the next six characters.
            byte[,] CodeParite = new byte[10, 7];
            CodeParite[0, 0] = (byte)'#';
            CodeParite[1, 0] = (byte)'$';
            CodeParite[2, 0] = (byte)'%';
            CodeParite[3, 0] = (byte)'&';
            CodeParite[4, 0] = (byte)'\'';
            CodeParite[5, 0] = (byte)'(';
            CodeParite[6, 0] = (byte)')';
            CodeParite[7, 0] = (byte)'*';
            CodeParite[8, 0] = (byte)'+';
            CodeParite[9, 0] = (byte)',';
            CodeParite[0, 1] = (byte)'0';
            CodeParite[0, 2] = (byte)'0';
            CodeParite[0, 3] = (byte)'0';
            CodeParite[0, 4] = (byte)'0';
            CodeParite[0, 5] = (byte)'0';
            CodeParite[0, 6] = (byte)'0';
            CodeParite[1, 1] = (byte)'0';
            CodeParite[1, 2] = (byte)'0';
            CodeParite[1, 3] = (byte)'A';
            CodeParite[1, 4] = (byte)'0';
            CodeParite[1, 5] = (byte)'A';
            CodeParite[1, 6] = (byte)'A';
            CodeParite[2, 1] = (byte)'0';
            CodeParite[2, 2] = (byte)'0';
            CodeParite[2, 3] = (byte)'A';
            CodeParite[2, 4] = (byte)'A';
            CodeParite[2, 5] = (byte)'0';
            CodeParite[2, 6] = (byte)'A';
            CodeParite[3, 1] = (byte)'0';
            CodeParite[3, 2] = (byte)'0';
            CodeParite[3, 3] = (byte)'A';
            CodeParite[3, 4] = (byte)'A';
            CodeParite[3, 5] = (byte)'A';
            CodeParite[3, 6] = (byte)'0';
            CodeParite[4, 1] = (byte)'0';
            CodeParite[4, 2] = (byte)'A';
            CodeParite[4, 3] = (byte)'0';
            CodeParite[4, 4] = (byte)'0';
            CodeParite[4, 5] = (byte)'A';
            CodeParite[4, 6] = (byte)'A';
            CodeParite[5, 1] = (byte)'0';
            CodeParite[5, 2] = (byte)'A';
            CodeParite[5, 3] = (byte)'A';
            CodeParite[5, 4] = (byte)'0';
            CodeParite[5, 5] = (byte)'0';
            CodeParite[5, 6] = (byte)'A';
            CodeParite[6, 1] = (byte)'0';
            CodeParite[6, 2] = (byte)'A';
            CodeParite[6, 3] = (byte)'A';
            CodeParite[6, 4] = (byte)'A';
            CodeParite[6, 5] = (byte)'0';
            CodeParite[6, 6] = (byte)'0';
            CodeParite[7, 1] = (byte)'0';
            CodeParite[7, 2] = (byte)'A';
            CodeParite[7, 3] = (byte)'0';
            CodeParite[7, 4] = (byte)'A';
            CodeParite[7, 5] = (byte)'0';
            CodeParite[7, 6] = (byte)'A';
            CodeParite[8, 1] = (byte)'0';
            CodeParite[8, 2] = (byte)'A';
            CodeParite[8, 3] = (byte)'0';
            CodeParite[8, 4] = (byte)'A';
            CodeParite[8, 5] = (byte)'A';
            CodeParite[8, 6] = (byte)'0';
            CodeParite[9, 1] = (byte)'0';
            CodeParite[9, 2] = (byte)'A';
            CodeParite[9, 3] = (byte)'A';
            CodeParite[9, 4] = (byte)'0';
            CodeParite[9, 5] = (byte)'A';
            CodeParite[9, 6] = (byte)'0';

            try
            {
                // Non-numeric input throws and ends in the catch block. The number is padded back
                // to thirteen digits with leading zeros.
                string strcoe = System.Convert.ToInt64(Ean).ToString("g13").PadLeft(13, '0');
                char[] charCodeBars = new char[16];
                int CodeParitie = strcoe[0] - '0';
                charCodeBars[0] = (char)CodeParite[CodeParitie, 0];
                charCodeBars[1] = '!';
                charCodeBars[2] = (char)(CodeParite[CodeParitie, 1] + (strcoe[1] - '0'));
                charCodeBars[3] = (char)(CodeParite[CodeParitie, 2] + (strcoe[2] - '0'));
                charCodeBars[4] = (char)(CodeParite[CodeParitie, 3] + (strcoe[3] - '0'));
                charCodeBars[5] = (char)(CodeParite[CodeParitie, 4] + (strcoe[4] - '0'));
                charCodeBars[6] = (char)(CodeParite[CodeParitie, 5] + (strcoe[5] - '0'));
                charCodeBars[7] = (char)(CodeParite[CodeParitie, 6] + (strcoe[6] - '0'));
                charCodeBars[8] = '-';
                charCodeBars[9] = (char)('a' + (strcoe[7] - '0'));
                charCodeBars[10] = (char)('a' + (strcoe[8] - '0'));
                charCodeBars[11] = (char)('a' + (strcoe[9] - '0'));
                charCodeBars[12] = (char)('a' + (strcoe[10] - '0'));
                charCodeBars[13] = (char)('a' + (strcoe[11] - '0'));
                charCodeBars[14] = (char)('a' + (strcoe[12] - '0'));
                charCodeBars[15] = '!';

                for (int i = 0; i < charCodeBars.Length; i++)

                    sCodeBars += charCodeBars[i].ToString();

            }
            catch
            {
                // Any failure gives an empty string, never a partial code.
                sCodeBars = "";
            }

            return sCodeBars;
        }
    }
}
