/*
 * Settings object for an EDI export task. It holds public fields with default values and two lists
 * of nested entries. One list is keyed by a nullable store number and the other by a nullable
 * brand number, and each entry carries an Actif flag. It derives from SerializableXml with itself
 * as the type argument. The parameterless constructor leaves every field at the default written on
 * its declaration.
 */
using BaseObjet;
using NetworkLayer.Utilitaires;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using TemplateObjet;

namespace fenroLix.TacheCron
{
    public class CronArgsExportEDI : SerializableXml<CronArgsExportEDI>
    {
        public long? No_Fournisseur;
        public VNWURL URL = new VNWURL();
        public string IdentificationDeLEmetteur = "";
        public string IdentificationDuDestinataire = "";
        public string EmailAddress = "";
        public string EmailSubject = "";
        /// <summary>
        /// Defaults to the literal token "&lt;date&gt;" rather than to a real date.
        /// </summary>
        public string Date = "<date>";
        public Boolean RetourAlaLigne = true;
        public int XJouDebut = 0;

        public ExportationEDI.TypeExportEdit TypeExportEdit;
        public Boolean MessageEdi = false;

        public Boolean OneInsert = false;
        public bool SansBuffer = false;
        public List<DonneParMagasin> Magasins = new List<DonneParMagasin>();
        public List<DonneParMarque> Marques = new List<DonneParMarque>();

        public CronArgsExportEDI()
        {
        }

        /// <summary>
        /// One entry per store, with the identifier and code strings kept for that store.
        /// </summary>
        public class DonneParMagasin
        {
            public bool Actif = false;
            public long? No_Magasin;
            /// <summary>
            /// Defaults to a single space, whereas the other string fields default to an empty
            /// string.
            /// </summary>
            public string IdentificationDuMagasin = " ";

            public string CodeInterne_API = "";
            public string CodeArticle_ZZZ = "";
            public string CodeVte_FG = "";
            public string Code_X47 = "";
        }
        /// <summary>
        /// One entry per brand, with the supplier identifier kept for that brand.
        /// </summary>
        public class DonneParMarque
        {
            public bool Actif = false;
            public long? No_Marque;
            public string IdentificationDuFournisseur = "";
        }
    }
}
