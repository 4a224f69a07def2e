/*
 * Holds the five separator characters of an EDIFACT file, read from a leading UNA service string
 * or taken from the defaults when the file has none.
 */
using logger;
using System.IO;
using TemplateObjet;

namespace fenroLix.NextGenEDI {
    public partial class NextGenEDI {
        //Element  :  UNA:+.? '
        //            012345678
        internal class UNA
        {
            public readonly char Element;
            public readonly char Donnee;
            public readonly char Decimal;
            public readonly char Suspensif;
            public readonly char Terminaison;
            /// <summary>
            /// Takes characters 3 to 6 and 8 of the UNA text, skipping 7; throws when the text does
            /// not start with UNA in any letter case.
            /// </summary>
            public UNA(string Ligne)
            {
                if (Ligne.Substring(0, 3).ToUpper() != "UNA")
                {
                    throw new FENBEZO_Exception(16777338, string.Format("{0} - {1}", "UNA", Ligne));
                }
                Element = Ligne[3];
                Donnee = Ligne[4];
                Decimal = Ligne[5];
                Suspensif = Ligne[6];
                Terminaison = Ligne[8];
            }
            public UNA() : this("UNA:+.? '") { }

            /// <summary>
            /// Reads exactly the first nine characters; a shorter file or one not starting with UNA
            /// yields the default separators, not an error.
            /// </summary>
            public static UNA Lecture(StreamReader File)
            {
                char[] Char = new char[9];
                if ((File.Read(Char, 0, 9) == 9))
                {
                    string Ligne = "";
                    foreach (char C in Char)
                    {
                        Ligne += C;
                    }
                    if (Ligne.Substring(0, 3).ToUpper() == "UNA")
                    {
                        return new UNA(Ligne);
                    }
                }
                return new UNA();
            }

            public static UNA Lecture(string Fichier, System.Text.Encoding Encoding)
            {
                // Opens and closes its own reader, so the caller's later reader starts again from
                // the beginning of the file.
                StreamReader File = new StreamReader(Fichier, Encoding);
                try
                {
                    return Lecture(File);
                }
                finally
                {
                    File.Close();
                }
            }
        }
    }
}
