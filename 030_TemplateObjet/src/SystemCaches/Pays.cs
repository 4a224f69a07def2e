using System.Data;
using TemplateObjet.API;

namespace TemplateObjet.SystemCaches
{
    /// <summary>
    /// Loaded from every row of the countries table. regextel1 holds the mobile pattern and
    /// regextel2 the landline one; formattel and formattelmobile are the local display formats.
    /// </summary>
    public class Pays : CacheItem
    {
        public string Nom { get; private set; }
        public string Province { get; private set; }
        public string ISO3166a2 { get; private set; }
        public string ISO3166a3 { get; private set; }
        public int ISO3166n1 { get; private set; }
        public string PrefixTelephone { get; private set; }
        public string RegExTelMobile { get; private set; }
        public string RegExTel { get; private set; }
        public string AffichageTelLocal { get; private set; }
        public string AffichageTelLocalMobile { get; private set; }

        /// <summary>
        /// International layouts: the prefix digits, then the local layout without its trunk
        /// digit, e.g. prefix +33 and "00 00 00 00 00" give "00 0 00 00 00 00".
        /// </summary>
        public string AffichageTelInter
        {
            get { return _Inter(AffichageTelLocal); }
        }

        public string AffichageTelMobileInter
        {
            get { return _Inter(AffichageTelLocalMobile); }
        }

        string _Inter(string local)
        {
            string prefix = PrefixTelephone.TrimStart('+');
            if (local.Length == 0)
                return new string('0', prefix.Length);
            return (new string('0', prefix.Length) + " " + local.Substring(1).TrimStart()).Trim();
        }

        /// <summary>
        /// Reads a phone layout such as "+33 6 00 00 00 00": a leading "+" and the digits up to the
        /// first separator are the country code and are skipped; then each "0" stands for any
        /// digit, 1-9 are fixed digits, and spaces, dots and dashes are separators. Returns the
        /// pattern of the national number (separators allowed between digits), or "" for an empty
        /// layout; Validity is "" for a usable layout, else the reason it is not.
        /// </summary>
        public static string Interpretation(string Format, out string Validity)
        {
            Validity = "";
            string f = (Format ?? "").Trim();
            int i = 0;
            if (f.StartsWith("+"))
            {
                i = 1;
                while (i < f.Length && char.IsDigit(f[i]))
                    i++;
            }
            var chiffres = new System.Collections.Generic.List<string>();
            for (; i < f.Length; i++)
            {
                char c = f[i];
                if (c == '0')
                    chiffres.Add(@"\d");
                else if (c >= '1' && c <= '9')
                    chiffres.Add(c.ToString());
                else if (c != ' ' && c != '.' && c != '-')
                {
                    Validity = LoadResources.LoadPack.StringFormat("Caractère «{0}» non reconnu dans le format «{1}»", c, f);
                    return "";
                }
            }
            return string.Join("[ .-]?", chiffres);
        }

        /// <summary>
        /// Whole-number pattern from a national pattern: the number is written either with the
        /// international prefix ("+33" or "0033") or with the trunk "0". An empty pattern or an
        /// unusable layout gives "" (no check).
        /// </summary>
        public static string FormatRegexPhone(string Regex, string Validity, string Prefix)
        {
            if (string.IsNullOrEmpty(Regex) || !string.IsNullOrEmpty(Validity))
                return "";
            string p = (Prefix ?? "").Trim().TrimStart('+');
            string debut = p == "" ? "0?" : @"(?:\+" + p + "[ .-]?|00" + p + "[ .-]?|0)";
            return "^" + debut + Regex + "$";
        }

        public override string GetLoadSqlQuery()
        {
            return "SELECT * FROM pays";
        }

        public override void LoadFromDbReader(IDataReader dbReader)
        {
            No = dbReader.GetInt64("no_pays");
            Nom = dbReader.GetStringNotNull("pays").Trim().ToLower();
            Province = dbReader.GetStringNotNull("province").Trim().ToLower();
            ISO3166a2 = dbReader.GetStringNotNull("iso_3166a2").Trim().ToLower();
            ISO3166a3 = dbReader.GetStringNotNull("iso_3166a3").Trim().ToLower();
            ISO3166n1 = dbReader.GetInt32("iso_3166n1");
            PrefixTelephone = dbReader.GetStringNotNull("phone_prefix").Trim();
            RegExTelMobile = dbReader.GetStringNotNull("regextel1");
            RegExTel = dbReader.GetStringNotNull("regextel2");
            AffichageTelLocal = dbReader.GetStringNotNull("formattel").Trim();
            AffichageTelLocalMobile = dbReader.GetStringNotNull("formattelmobile").Trim();
        }
    }

    /// <summary>
    /// Loaded from every row of the profiles table.
    /// </summary>
    public class Profil : CacheItem
    {
        public override string GetLoadSqlQuery()
        {
            return "SELECT * FROM profil";
        }

        public override void LoadFromDbReader(IDataReader dbReader)
        {
            No = dbReader.GetInt64("no_profil");
        }
    }

    /// <summary>
    /// Loaded from every row of the companies table.
    /// </summary>
    public class Societe : CacheItem
    {
        public override string GetLoadSqlQuery()
        {
            return "SELECT * FROM societe";
        }

        public override void LoadFromDbReader(IDataReader dbReader)
        {
            No = dbReader.GetInt64("no_societe");
        }
    }

    /// <summary>
    /// Loaded from every row of the collections table.
    /// </summary>
    public class Collection : CacheItem
    {
        public override string GetLoadSqlQuery()
        {
            return "SELECT * FROM collection";
        }

        public override void LoadFromDbReader(IDataReader dbReader)
        {
            No = dbReader.GetInt64("no_collection");
        }
    }
}
