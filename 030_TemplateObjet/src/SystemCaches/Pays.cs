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
