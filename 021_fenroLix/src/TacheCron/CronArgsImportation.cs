/*
 * Gathers the settings of an import cron task as public fields with no logic of their own. The
 * class derives from SerializableXml over its own type. The nested ImportFile pairs a TImp value
 * with a file-type string, and TypeFileImport can hold any number of them.
 */
using ralrifen_GestionStock.Metier.Mouvement;
using fenroLix.Common;
using System.Collections.Generic;
using TemplateObjet;

namespace fenroLix.TacheCron
{
    public class CronArgsImportation : SerializableXml<CronArgsImportation>
    {
        public class ImportFile
        {
            public TImp TImp;

            public string TypeFile = "";
        }
        public TImp TypeImportations;

        public NetworkLayer.Utilitaires.VNWURL URL;

        public string NameFiles = "";

        public bool DeleteServeur;

        public bool Archive;

        public string CheminArchive = "";

        public List<string> ListMagasin = new List<string>();

        public long No_Param_Referencier;

        public long No_Marque;

        public long No_Saison;

        public long No_Magasin;

        public long No_MagasinE;

        public long No_MagasinR;

        /// <summary>
        /// Starts at 1 rather than the decimal default of 0.
        /// </summary>
        public decimal Coef_Pa = 1M;

        public DalvaFen.TypeCde TypeCde;

        public bool SansModifStock;

        public long No_Sous_Famille;

        public long No_Vendeur;

        public bool ForcerMonnaies;

        public long No_Monnaies;

        public List<ImportFile> TypeFileImport = new List<ImportFile>();
        public bool Promo;

        public MetierMvt.TypeUniversalMvt TypeUniversalMvt = MetierMvt.TypeUniversalMvt.Inventaire;

        public bool TypeInternet;

        public bool TypeMagasin = true;

        public bool NonReTelechargement = true;

        /// <summary>
        /// Nullable, so an unset site stays null instead of 0, unlike the long identifiers above.
        /// </summary>
        public long? No_Site;
    }
}
