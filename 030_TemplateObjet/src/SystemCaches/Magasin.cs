/*
 * Magasin is one cache entry, filled field by field from a single data reader row by
 * LoadFromDbReader. The entries are held in CacheMagasins, which looks them up by No through
 * GetByNo or by Code through GetByCode.
 */
using System;
using System.Text;
using System.Data;
using LoadResources;
using TemplateObjet.API;

namespace TemplateObjet.SystemCaches
{
    public class Magasin : CacheItem
    {
        public int Code { get; private set; }
        public string Nom { get; private set; }

        public long NoMagasin { get; private set; }
        public long NoSociete { get; private set; }
        public long NoPays { get; private set; }
        public long NoMonnaie { get; private set; }
        public long NoDoubleMonnaie { get; private set; }
        public long NoDepot { get; private set; }
        public string SymboleMonnaie { get; private set; }
        public string SymboleDoubleMonnaie { get; private set; }
        public string NomSociete { get; private set; }
        public string Ville { get; private set; }
        public bool Exterieur { get; private set; }
        public bool EnPVHT { get; private set; }
        public string CodeFederal { get; private set; }
        public string CodeProvincial { get; private set; }
        public int OrdreMagasin { get; private set; }
        public bool Quarantaine { get; private set; }
        public string Adresse1 { get; private set; }
        public string Adresse2 { get; private set; }
        public string Adresse3 { get; private set; }
        public string CodePostal { get; private set; }
        public string EMail { get; private set; }
        public string Web { get; private set; }
        public string[] LogosMagasin { get; private set; }

        /// <summary>
        /// Builds a new array on each read, always in the order OrdreMagasin, Code, Nom, Ville,
        /// NomSociete. Callers that index into it depend on that order; for example, index 1 is
        /// Code.
        /// </summary>
        public object[] MagasinFormat
        {
            get
            {
                return new object[] { OrdreMagasin, Code, Nom, Ville, NomSociete };
            }
        }

        public override string GetLoadSqlQuery()
        {
            return "";
        }

        public override void LoadFromDbReader(IDataReader dbReader)
        {
            // No is the key that CacheItemList.GetByNo matches on. NoMagasin is copied from it, so
            // both properties always hold the same value.
            No = dbReader.GetInt64("no_magasin");
            NoMagasin = No;
            // The column is read as an int, and any value above 0 means true. A value of 0 or
            // below gives false.
            Quarantaine = dbReader.GetInt32("quarantaine") > 0;
            // Code is the value that CacheMagasins.GetByCode compares against.
            Code = dbReader.GetInt32("code_magasin");
            Nom = dbReader.GetString("nom");
            NoSociete = dbReader.GetInt64("no_societe");
            NoPays = dbReader.GetInt64("no_pays");
            NoMonnaie = dbReader.GetInt64("no_monnaies");
            NoDoubleMonnaie = dbReader.GetInt64("no_double_monnaie");
            NoDepot = dbReader.GetInt64("code_depot");
            // Only the two currency symbols are trimmed. Every other string column is stored
            // exactly as the reader returns it.
            SymboleMonnaie = dbReader.GetString("t_symbole").Trim();
            SymboleDoubleMonnaie = dbReader.GetString("t_symbole2").Trim();
            NomSociete = dbReader.GetString("t_nomsociete");
            Exterieur = dbReader.GetBoolean("exterieur");
            EnPVHT = dbReader.GetBoolean("enpvht");
            CodeFederal = dbReader.GetString("codefederal");
            CodeProvincial = dbReader.GetString("codeprovinciale");
            OrdreMagasin = dbReader.GetInt32("ordermagasin");
            Ville = dbReader.GetString("ville");
            Adresse1 = dbReader.GetString("adresse1");
            Adresse2 = dbReader.GetString("adresse2");
            Adresse3 = dbReader.GetString("adresse3");
            CodePostal = dbReader.GetString("code_postal");
            EMail = dbReader.GetString("mail1");
            Web = dbReader.GetString("web1");
            // A null from the reader is treated as an empty string. A list such as "a.png,b.png"
            // splits into two entries, and an empty value gives a zero-length array, so
            // LogosMagasin is never null after loading.
            string logos = dbReader.GetString("logosmagasin") ?? "";
            if (logos != "") LogosMagasin = logos.Split(',');
            else LogosMagasin = new string[0];
        }
    }
}
