/*
 * Monnaie is one cache entry. Its query selects every row of the monnaies table, and
 * LoadFromDbReader maps one row into the properties.
 */
using System.Data;
using TemplateObjet.API;

namespace TemplateObjet.SystemCaches
{
    public class Monnaie : CacheItem
    {
        public bool Quarantaine { get; private set; }
        public string Nom { get; private set; }
        public string Symbole { get; private set; }
        /// <summary>
        /// CodeIntN is kept as a string, so GetByCodeIntN turns its int argument into a string
        /// before comparing.
        /// </summary>
        public string CodeIntN { get; private set; }
        /// <summary>
        /// GetByCodeIntA lower-cases its input before comparing, so a match happens only if this
        /// column is stored in lower case.
        /// </summary>
        public string CodeIntA { get; private set; }
        public int Flag { get; private set; }

        public override string GetLoadSqlQuery()
        {
            return "SELECT * FROM monnaies";
        }

        public override void LoadFromDbReader(IDataReader dbReader)
        {
            No = dbReader.GetInt64("no_monnaies");
            Quarantaine = dbReader.GetInt32("quarantaine") > 0;
            Nom = dbReader.GetString("nom");
            Symbole = dbReader.GetString("symbole").Trim();
            CodeIntN = dbReader.GetString("code_int");
            CodeIntA = dbReader.GetString("code_int_a");
            Flag = dbReader.GetInt32("flag");
        }
    }
}
