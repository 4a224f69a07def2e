/*
 * Holds the settings of an import task as public fields with defaults, in a class that derives
 * from SerializableXml typed on itself. Besides source, destination and archive options, it
 * carries defaults for the stock movements an import creates: brand, season, stores, currency and
 * price coefficient.
 */
namespace mellaNia.TacheCron
{
    using global::ralrifen_GestionStock.Metier.Mouvement;
    using global::NetworkLayer.Utilitaires;
    using global::DalvaFen;
    using mellaNia.Common;
    using System.Collections.Generic;
    using TemplateObjet;

    public class CronArgsImportation : SerializableXml<CronArgsImportation>
    {
        public List<ImportFile> TypeFileImport = new List<ImportFile>();
        public TImp TypeImportations;
        public string NameFiles = "";
        public VNWURL URL;
        public string No_Param_Referencier = "";
        public bool DeleteServeur;
        public string CheminArchive = "";
        public bool Archive;

        public TypeCde TypeCde;
        
        public string No_Marque = "";
        public string No_Saison = "";
        /// <summary>
        /// Defaults to 1, so the coefficient leaves the price as it is unless the settings give
        /// another value.
        /// </summary>
        public decimal Coef_Pa = 1M;
        public string No_Sous_Famille = "";
        public string No_Vendeur = "";
        public string No_Monnaies = "";
        public bool ForcerMonnaies;
        public bool Promo;
        public bool TypeInternet;
        public bool SansModifStock;
        /// <summary>
        /// Starts true, unlike the other flags in this class, which start false.
        /// </summary>
        public bool TypeMagasin = true;
        public List<string> ListMagasin = new List<string>();
        public string No_Magasin = "";
        public string No_MagasinE = "";
        public string No_MagasinR = "";
        public MetierMvt.TypeUniversalMvt TypeUniversalMvt = MetierMvt.TypeUniversalMvt.MouvementStock;
        /// <summary>
        /// Starts true.
        /// </summary>
        public bool NonReTelechargement = true;
        public string No_Site = "";

        public CronArgsImportation() { }

        /// <summary>
        /// Pairs a TImp value with a file type string; TypeFileImport holds a list of these.
        /// </summary>
        public class ImportFile
        {
            public TImp TImp;
            public string TypeFile = "";

            public ImportFile()
            {
            }
        }
    }


}
