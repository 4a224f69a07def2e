/*
 * Extension and static helpers for strings: casing, UID splitting, truncation and padding,
 * escaping for SQL, JSON and HTML, joining non-empty values, and checks for numbers, e-mail
 * addresses and phone numbers. Each method builds a new string or a yes/no answer from its
 * arguments, without shared state. FormatageCodeBarre relies on IsNumeric. IsPhone reads
 * per-country patterns through the SystemCache of the IParamsValues it is given. Null handling
 * differs by method: some return "" or null, others throw.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System;
using System.Net.Mail;
using System.Web;
using System.Globalization;
using LoadResources;
using TemplateObjet.ParamsControl;
using TemplateObjet.SystemCaches;
using TemplateObjet.API;

namespace TemplateObjet.API
{
    static public class FormatString
    {
        #region Uid

        /// <summary>
        /// Fonction permettant de mettre en majuscule la premiere lettre d'une chaine de caractere.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UcFirst(this string str)
        {
            // Null gives "" rather than null. Everything after the first character is lowercased,
            // so "mcDONALD" becomes "Mcdonald".
            if (str == null)
                return "";

            if (str.Length > 0)
                str = char.ToUpper(str[0]) + str.ToLower().Substring(1);
            return str;
        }

        /// <summary>
        /// Retourne la partie "simplifié" d'un UID. C'est à dire la partie que l'on doit conserver pour avoir une chaine
        /// identifiante simple.
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static string SimpleUID(this string uid)
        {
            // The simple part is everything before the first '/', so "ABC/12" gives "ABC". Without
            // a slash the whole UID is returned, and null or "" comes back unchanged.
            if (uid == null || uid.Length == 0)
                return uid;
            int p = uid.IndexOf('/');
            if (p >= 0)
                return uid.Substring(0, p);
            return uid;
        }

        /// <summary>
        /// Tronque une chaine jusqu'à une certaine taille, en rajoutant un indicateur graphique
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="maxSize"></param>
        /// <param name="glyph"></param>
        /// <returns></returns>
        public static string Trunc(this string txt, int maxSize, char glyph='…')
        {
            // Longer text keeps maxSize - 1 characters and ends with the glyph, so the result is
            // exactly maxSize long: "abcdef" with 4 gives "abc…". A maxSize of 0 on non-empty text
            // throws from Substring.
            if (txt.Length <= maxSize)
                return txt;
            return txt.Substring(0, maxSize - 1) + glyph;
        }

        /// <summary>
        /// Retourne la partie d'information compelmentaire qui est contenu dans un UID
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static string ExtendedInfoInUID(this string uid)
        {
            if (uid == null || uid.Length == 0)
                return "";
            int p = uid.IndexOf('/');
            // Only text after the first '/' counts, and only when the slash is not the first
            // character and something follows it. "ABC/12" gives "12"; "/12" and "ABC/" give "".
            if (p > 0 && uid.Length > p + 1)
                return uid.Substring(p + 1);
            return "";
        }

        /// <summary>
        /// Escape du text pour l'affichage. Après traitement les champs sont prêt à être affiché ou passé
        /// dans des requetes SQL...
        ///  - singleQuote pour afficher du texte dans une requete
        ///  - doubleQuote pour afficher du texte en insertion dans du json
        ///  - html pour formater un texte pour du HTML
        /// </summary>
        /// <param name="text">Texte à convertir</param>
        /// <param name="singleQuote">Echappement pour une utilisation dans une requête SQL</param>
        /// <param name="doubleQuote">Echappement pour une utilisation dans un texte en JSON</param>
        /// <param name="html">Echappement HTML</param>
        /// <param name="xml">Echappement XML</param>
        /// <returns></returns>
        public static string Escape(this string text, bool singleQuote=false, bool doubleQuote=false, bool html=false, bool xml=false)
        {
            // Backslashes are doubled before any quote escaping, so the backslashes added for
            // quotes are not doubled again.
            if (singleQuote || doubleQuote)
                text = text.Replace("\\", "\\\\");
            if (singleQuote)
                text = text.Replace("'", "''");
            if (doubleQuote)
                text = Regex.Replace(text.Replace("\"", "\\\""), "[\\u0000-\\u001f]", m => "\\u" + ((int)m.Value[0]).ToString("x4"));
            if (html)
                text = HttpUtility.HtmlEncode(text);
            // The xml flag applies the same HtmlEncode as html; with both flags set the text is
            // encoded twice.
            if (xml)
                text = HttpUtility.HtmlEncode(text);
            return text;
        }

        /// <summary>
        /// Fonction permettant de mettre en majuscule chaque début de mot dans une chaine de caractere.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UcWords(this string str)
        {
            if (str == null)
                return "";

            // start marks that the next non-space character begins a word. Spaces leave it set, so
            // " jean-paul" becomes " Jean-Paul".
            Boolean start = true;
            StringBuilder sb = new StringBuilder(str.Length);

            String lowerString = str.ToLower();

            for (int i = 0; i < lowerString.Length; i++)
            {
                char c = lowerString[i];
                if ((c != ' ') && start)
                {
                    sb.Append(Convert.ToString(c).ToUpper()); // capitalize
                    start = false;
                }
                else
                    sb.Append(c);

                // Hyphens, spaces, commas and periods each start a new word.
                if (c == '-' || c == ' ' || c == ',' || c == '.')
                    start = true;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Fonction permettant de remplacer plusieurs caracteres d'une chaine par un.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="ToReplace"> tableau contenant les caracteres a remplacer</param>
        /// <param name="Replacement">Caractere de Replacement</param>
        /// <returns></returns>
        public static string Replace(this string str, char[] ToReplace, char Replacement)
        {
            // Every character found in ToReplace becomes Replacement and the others are copied, so
            // the length does not change.
            StringBuilder sb = new StringBuilder(str.Length);
            foreach (char c in str)
            {
                if (!ToReplace.Contains(c))
                    sb.Append(c);
                else
                    sb.Append(Replacement);
            }
            return sb.ToString();
        }

        public static string RemoveDiacritics(this string stIn)
        {
            // FormD splits accented letters into a base letter plus combining marks. Dropping the
            // NonSpacingMark characters and recomposing to FormC turns "é" into "e". Letters with
            // no decomposition, such as "ø", are kept.
            String stFormD = stIn.Normalize(NormalizationForm.FormD);
            StringBuilder sb = new StringBuilder();

            for (int ich = 0; ich < stFormD.Length;  ich++)
            {
                UnicodeCategory uc = CharUnicodeInfo.GetUnicodeCategory(stFormD[ich]);
                if (uc != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(stFormD[ich]);
                }
            }

            return (sb.ToString().Normalize(NormalizationForm.FormC));
        }

        public static string SqlEscape(this string str)
        {
            // Only single quotes are doubled; backslashes are left as they are.
            return str.Replace("\'", "\'\'");
        }
        #endregion

        #region Anciennes fonctions


        public static string Style(this string s)
        {
            // Gives the same result as UcFirst.
            if (s == null)
                return "";
            if (s.Length > 0)
                s = char.ToUpper(s[0]) + s.ToLower().Substring(1);
            return s;
        }

        public static string[] TransformIntoLines(string Text)
        {
            List<string> tmp = new List<string>();
            // Splitting on both '\n' and '\r' and skipping empty pieces keeps "\r\n" endings from
            // producing empty lines. Blank lines in the text disappear as well.
            foreach (string l in Text.Split(new char[] { '\n', '\r' }))
                if (l != "")
                    tmp.Add(l);
            return tmp.ToArray<string>();
        }

        public static string PremiereChaineNonVide(params string[] str)
        {
            if (str == null)
                return null;
            foreach (string s in str)
            {
                // Whitespace-only strings count as empty. The string found is returned untrimmed,
                // and null comes back when none qualifies.
                if ((s != null) && (s.Trim() != ""))
                    return s;
            }
            return null;
        }

        public static string Liste(string Separateur, IEnumerable<Object> Elements)
        {
            if (Elements == null)
                return "";
            var rst = new StringBuilder();
            // Null elements and elements converting to "" are skipped. Each kept item is preceded
            // by the separator, which is then cut from the front: ", " with 1, null, "" and 2
            // gives "1, 2".
            foreach (Object e in Elements)
                if (e != null)
                {
                    var s = Convert.ToString(e);
                    if (s != "")
                    {
                        rst.Append(Separateur);
                        rst.Append(s);
                    }
                }

            return rst.Length>0? rst.ToString(Separateur.Length, rst.Length - Separateur.Length): rst.ToString();
        }

        public static string StylePrenom(this string s)
        {
            if (s == null)
                return "";
            // Capitalizes words like UcWords, but builds the result by string concatenation.
            Boolean start = true;
            string sOut = "";
            string sl;
            sl = s.ToLower();
            for (int i = 0; i < sl.Length; i++)
            {
                char c = sl[i];
                if ((c != ' ') && start)
                {
                    sOut += Convert.ToString(c).ToUpper(); // capitalize
                    start = false;
                }
                else
                    sOut += c;

                if (c == '-' || c == ' ' || c == ',' || c == '.')
                    start = true;
            }

            return sOut;
        }


        public static bool IsInt64(string variable)
        {
            if (variable == "")
                return false;
            // Accepts an optional minus followed by any number of digits, so "-" alone matches;
            // the digit run has no length limit.
            Regex re = new Regex("^([-]{0,1})([0-9]*)$");
            return re.IsMatch(variable);
        }

        public static string Centre(string donnee, int taille)
        {
            // Longer text is returned whole, since PadRight never shortens. Shorter text gets half
            // the spare room on the left, rounded down: "ab" in 7 gives "  ab   ".
            if (donnee.Length > taille)
                return donnee.PadRight(taille);
            return donnee.PadLeft((taille - donnee.Length) / 2 + donnee.Length).PadRight(taille);
        }

        public static string SansChaineVide(params string[] donnees)
        {
            string rst = "";
            // Each piece is trimmed and blank ones are skipped; the rest are joined with one
            // space. A null element throws.
            foreach (string s in donnees)
            {
                string s1 = s.Trim();
                if (s1.Length > 0)
                    rst += s1 + " ";
            }
            return rst.Trim();
        }

        public static StringBuilder SansChaineVide(StringBuilder Builder, string Addon)
        {
            // A space goes before Addon only when a Builder was passed, even an empty one; a null
            // Builder starts a new one. A null Addon throws.
            var sb = Builder ?? new StringBuilder();
            if (Addon.Trim() != "")
            {
                if (Builder != null)
                    sb.Append(" ");
                sb.Append(Addon);
            }

            return sb;
        }



        public static string SansChaineVide(List<string> donnees)
        {
            // Joins like the params overload.
            string rst = "";
            foreach (string s in donnees)
            {
                string s1 = s.Trim();
                if (s1.Length > 0)
                    rst += s1 + " ";
            }
            return rst.Trim();
        }

        public static string FormatageCodeBarre(this string Code)
        {
            if (Code == null)
                return "";
            string rst = "";
            // Leading zeros are dropped. For numeric codes, a space goes before every third digit
            // counted from the right, so "0001234567" gives "1 234 567". Non-numeric codes come
            // back trimmed, without their leading zeros.
            Code = Code.Trim().TrimStart('0');
            if (IsNumeric(Code))
            {
                int l = 0;
                for (int i = Code.Length - 1; i >= 0; i--)
                {
                    l++;
                    if (l % 3 == 0)
                        rst = " " + Code[i] + rst;
                    else
                        rst = Code[i] + rst;
                }
            }
            else
                rst = Code;

            return rst.Trim();
        }

        public static string SuppressionEspace(string donnee)
        {
            // Only the space character is removed; tabs and other whitespace stay.
            string[] tab = donnee.Trim().Split(' ');
            string rst = "";
            foreach (string s in tab)
                rst += s;
            return rst;
        }

        public static string FiltreEtCommercial(string Donnee)
        {
            // Removes every '&' from the trimmed text.
            string[] tab = Donnee.Trim().Split('&');
            string rst = "";
            foreach (string s in tab)
                rst += s;
            return rst;
        }

        public static string Dossier(string Donnee)
        {
            // Doubles each backslash.
            return Donnee.Replace("\\", "\\\\");
        }

        public static string TruncateWithGlyph(string donnee, int size)
        {
            // Truncates like Trunc with its default glyph.
            return donnee.Length > size ? donnee.Substring(0, size - 1) + "…" : donnee;
        }

        public static string Transform2HTML(string Source)
        {
            // Carriage returns are dropped, a blank line ends a paragraph and a single newline
            // becomes <br/>. Source is inserted without HTML encoding.
            return "<p>" + Source.Replace("\r", "").Replace("\n\n", "</p><p>").Replace("\n", "<br/>") + "</p>";
        }

        public static string Max(string Donnee, int Max)
        {
            // Pads with spaces or cuts so the result is exactly Max characters long.
            return Donnee.PadRight(Max).Substring(0, Max);
        }

        public static string PadRight(string Donnee, int Taille)
        {
            return Donnee.PadRight(Taille).Substring(0, Taille);
        }

        public static string PadLeft(string Donnee, int Taille)
        {
            // Pads on the left, but cuts longer text on the right: "abcdef" with 4 gives "abcd".
            return Donnee.PadLeft(Taille).Substring(0, Taille);
        }

        public static string TruncRight(string Donnne, int Taille)
        {
            // Keeps the last Taille characters, so "abcdef" with 2 gives "ef"; shorter text is
            // returned whole.
            return Donnne.Substring(Math.Max(0, Donnne.Length - Taille), Math.Min(Taille, Donnne.Length));
        }

        public static bool IsNumeric(this string variable)
        {
            if (variable == "")
                return false;
            // The pattern is an optional minus, digits, at most one of '.', '|' or ',', then more
            // digits. Every part is optional, so "-" or "." alone also match.
            Regex re = new Regex("^([-]{0,1})([0-9]*)([\\.|,]{0,1})([0-9]*)$");
            return re.IsMatch(variable);
        }

        public static bool IsDecimal(this string variable)
        {
            if (variable == "")
                return false;
            // Uses the same pattern as IsNumeric.
            Regex re = new Regex("^([-]{0,1})([0-9]*)([\\.|,]{0,1})([0-9]*)$");
            return re.IsMatch(variable);
        }

        public static bool IsEntier(this string variable)
        {
            if (variable == "")
                return false;
            Regex re = new Regex("^([-]{0,1})([0-9]*)$");
            return re.IsMatch(variable);
        }


        public static bool IsMail(this string variable)
        {
            // Blank text counts as valid. MailAddress must parse the lowercased text and report
            // exactly the same address, so forms with a display name are refused. The host must
            // contain a dot and not end with one, and the user part must not end with a dot. A
            // null argument throws.
            var s = variable.Trim().ToLower();
            if (s != "")
            {
                try
                {
                    MailAddress m = new MailAddress(s);
                    if (m.Address != s)
                        return false;
                    if ((m.Host.IndexOf('.') < 0) || (m.Host[m.Host.Length - 1] == '.') || (m.User[m.User.Length - 1] == '.'))
                        return false;    // CQFD
                    return true;
                }
                catch (FormatException)
                {
                    return false;
                }

            }
            else
                return true;
        }
        public static bool IsMailForce(this string variable)
        {
            var s = variable.Trim().ToLower();
            if (s != "")
            {
                // Blank text is also valid here. Otherwise the address must match this pattern: a
                // quoted local part or dot-separated atoms, then either a bracketed IPv4 host or
                // domain labels ending in a 2 to 24 character top label.
                Regex re = new Regex(@"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$");
                if (!re.IsMatch(s))
                    return false;
                return true;
            }
            else
                return true;
        }
        public static bool IsPhone(this string variable, IParamsValues UserParams, long no_paysDefaut, bool Mobile = false)
        {
            // Null, blank and partial numbers marked with "?!" are accepted without checking.
            if (variable == null || variable.IndexOf("?!") >= 0) // ne pas vérifier si il manque des caracteres.
                return true;

            if (variable.Trim().Length == 0)
                return true;

            // The country is looked up from the number and no_paysDefaut, and it supplies the
            // fixed and mobile patterns. With Mobile set, only the mobile pattern is tried;
            // otherwise either pattern may match.
            var pays = UserParams.SystemCache.Pays.GetByTel(variable, no_paysDefaut, false);
            if (Mobile)
            {
                var reMobile = new Regex(pays.RegExTelMobile);
                if (reMobile.IsMatch(variable))
                    return true;
            }
            else
            {
                var reFixe = new Regex(pays.RegExTel);
                if (reFixe.IsMatch(variable))
                    return true;
                var reMobile = new Regex(pays.RegExTelMobile);
                if (reMobile.IsMatch(variable))
                    return true;
            }
            return false;
        }

        public static string PhoneNumberToSQL(this string PhoneNumber)
        {
            string rst = "";
            for (int i = 0; i < PhoneNumber.Length; i++)
            {
                var c = PhoneNumber[i];
                // Letters map to the digits of a phone keypad, for example A, B and C to 2 and W,
                // X, Y and Z to 9. Every character that is still not a digit is dropped.
                switch (c)
                {
                    case 'a':
                    case 'b':
                    case 'c':
                    case 'A':
                    case 'B':
                    case 'C':
                        c = '2';
                        break;
                    case 'd':
                    case 'e':
                    case 'f':
                    case 'D':
                    case 'E':
                    case 'F':
                        c = '3';
                        break;
                    case 'g':
                    case 'h':
                    case 'i':
                    case 'G':
                    case 'H':
                    case 'I':
                        c = '4';
                        break;
                    case 'j':
                    case 'k':
                    case 'l':
                    case 'J':
                    case 'K':
                    case 'L':
                        c = '5';
                        break;
                    case 'm':
                    case 'n':
                    case 'o':
                    case 'M':
                    case 'N':
                    case 'O':
                        c = '6';
                        break;
                    case 'p':
                    case 'q':
                    case 'r':
                    case 's':
                    case 'P':
                    case 'Q':
                    case 'R':
                    case 'S':
                        c = '7';
                        break;
                    case 't':
                    case 'u':
                    case 'v':
                    case 'T':
                    case 'U':
                    case 'V':
                        c = '8';
                        break;
                    case 'w':
                    case 'x':
                    case 'y':
                    case 'z':
                    case 'W':
                    case 'X':
                    case 'Y':
                    case 'Z':
                        c = '9';
                        break;
                }
                if (c >= '0' && c <= '9')
                    rst += c;
            }

            // If the original text holds '+', '(', '{' or '[', a single '+' is put in front of the
            // digits.
            foreach (var c in new[] { '+', '(', '{', '[' })
            {
                if (PhoneNumber.IndexOf(c) > -1)
                {

                    rst = '+' + rst;
                    break;
                }

            }
            // A "00" international prefix becomes "+", so "0033 1 23" gives "+33123". A '+'
            // already added by the step above prevents this.
            if (rst.StartsWith("00"))
                rst = '+' + rst.Substring(2);
            return rst;

        }

        #endregion

    }
}
