/*
 * Tracks replication tags exchanged between this server and a Méta-Central. A tag is a lower-cased
 * licence ID, the '+' separator and a number, for example "abc+00000000042". RechercheEtatServeur
 * builds the state reported to a caller from two parts: the cached server licence from
 * GetLicenceID, and the highest sale and movement tags already stored for the caller's licence.
 * The helpers build tags (GetTagKeyTlr, GetTag, GetTagLike) and parse them back (GetKeytlr,
 * GetNo). GetNoInterne and GetNoInterneKeytlr turn a tag into a local row number, choosing the
 * lookup column by whether the tag carries this server's own licence ID.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using RepGestionBase;
using TemplateObjet;
using RepClient;
using RepMetier;
using RepGestionSQL;
using norroZo;
using LoadResources;

namespace norroZo
{
    public class MetaCentral
    {
        /// <summary>
        /// Communication version. RechercheEtatServeur stamps it onto every MetaComportement it
        /// returns, replacing whatever the caller sent.
        /// </summary>
        public const Int64 Version = 6;

        [System.ComponentModel.Description("Etat du serveur")]
        public class EtatServeur
        {
            [System.ComponentModel.Description("Numéro de licence du serveur")]
            public string ServeurLicenceID;
            [System.ComponentModel.Description("Numéri de licence de l'application appelante")]
            public string AppelLicenceID;
            [System.ComponentModel.Description("Tag du Méta-Central maximum de vente")]
            public string TagVente;
            [System.ComponentModel.Description("Tag du Méta-Central maximum de mouvement")]
            public string TagMouvement;
            [System.ComponentModel.Description("Le serveur est-il en mode isolé ou école")]
            public bool? IsolatedMode;
            [System.ComponentModel.Description("Paramétres du lien Méta-Central/TLR")]
            public MetaCentral.MetaComportement MetaComportement = new MetaCentral.MetaComportement();
        }

        [System.ComponentModel.Description("Paramétres du lien Méta-Central/TLR")]
        public class MetaComportement : DalvaFen.IAppConfig
        {
            [System.ComponentModel.Description("Nom de l'appelant")]
            public string Nom { get; set; }
            [System.ComponentModel.Description("Force le contrôle de tout le stock")]
            public bool ForceControlStock = false;
            [System.ComponentModel.Description("Force l'envoie de tout les modèles quelque soit le magasin")]
            public bool ForceAllMagasin = false;
            [System.ComponentModel.Description("Synchronise toute la structure")]
            public bool SyncroAll = false;
            [System.ComponentModel.Description("Synchronise tous les modèles")]
            public bool SyncroModele = false;
            [System.ComponentModel.Description("Synchronise tous les clients du Méta-central sur le TLR")]
            public bool SyncroClientMeta = false;
            [System.ComponentModel.Description("Synchronise tous les clients du TLR sur le Méta-Central")]
            public bool SyncroClientLocal = false;
            [System.ComponentModel.Description("Synchronise tous les compteurs de passages du TLR sur le Méta-Central")]
            public bool SyncroCompeurPassage = false;
            [System.ComponentModel.Description("Contrôle sur la catégorie 1")]
            public bool TestCat1 = false;
            [System.ComponentModel.Description("Contrôle sur la catégorie 2")]
            public bool TestCat2 = false;
            [System.ComponentModel.Description("Contrôle sur la catégorie 3")]
            public bool TestCat3 = false;
            [System.ComponentModel.Description("Contrôle sur la catégorie 4")]
            public bool TestCat4 = false;
            [System.ComponentModel.Description("Contrôle sur le niveau 3")]
            public bool TestNiv3 = false;
            [System.ComponentModel.Description("Contrôle sur le niveau 4")]
            public bool TestNiv4 = false;
            [System.ComponentModel.Description("Contrôle sur la classification")]
            public bool Testclassif = false;
            [System.ComponentModel.Description("Active la gestion des clients entre le TLR et le Métal-Central")]
            public bool GestionClient = false;
            [System.ComponentModel.Description("Préfix de la structure sur le TLR")]
            public string Prefix = "+";
            [System.ComponentModel.Description("Contrôle sur le niveau 1")]
            public bool TestNiv1 = true;
            [System.ComponentModel.Description("Contrôle sur le niveau 2")]
            public bool TestNiv2 = true;
            [System.ComponentModel.Description("Numéro de caissier sur le Méta-Central")]
            public System.Int64? NoCaisse = 16690;
            [System.ComponentModel.Description("Numéro de la classification par défaut sur le article inconnue en vente")]
            public System.Int64? NoClassification = 0x4000;
            [System.ComponentModel.Description("Préfix de clé extérieur des clients")]
            public string PrefixClient = "meta";
            [System.ComponentModel.Description("Numéro de magasin des clients sur le Méta-Central")]
            public System.Int64? NoMagasinClient = 0x4000;
            [System.ComponentModel.Description("Code de magasin des clients sur le Méta-Central")]
            public string CodeMagasinCLient = "";
            [System.ComponentModel.Description("Numéro de version de comminication")]
            public long Version = MetaCentral.Version;
            [System.ComponentModel.Description("Liste des codes magasins utiliser pour les modèles")]
            public List<int> Magasins = new List<int>();
        }

        public const string MetaComportementCfgKey = "cfg.MetaComportement";

        /// <summary>
        /// The caller's licence is lower-cased first because both tag queries compare against
        /// lower-case tag prefixes. A null LicenceID fails at the ToLower call with a
        /// NullReferenceException.
        /// </summary>
        public static EtatServeur RechercheEtatServeur(ContexteMetier ContexteMetier, MetaCentral.MetaComportement MetaComportement, string LicenceID)
        {
            EtatServeur res = new EtatServeur();
            res.ServeurLicenceID = GetLicenceID(ContexteMetier);
            res.AppelLicenceID = LicenceID.ToLower();
            res.TagVente = MaxTagVente(ContexteMetier, res.AppelLicenceID);
            res.TagMouvement = MaxTagMouvement(ContexteMetier, res.AppelLicenceID);
            // Keeps the caller's own MetaComportement instance, so setting Version on the next
            // line also changes the object the caller passed in.
            res.MetaComportement = MetaComportement;
            res.MetaComportement.Version = Version;
            // Reported as isolated when either the isolated mode or the school cash-register mode
            // is on.
            res.IsolatedMode = ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse;
            return res;
        }

        /// <summary>
        /// Process-wide cache shared by every ContexteMetier. Once set it is never re-read, so a
        /// later change of IDMETA or of the licence is not seen while the process runs.
        /// </summary>
        private static string idLicence = null;

        public static string GetLicenceID(ContexteMetier ContexteMetier)
        {
            if (idLicence == null)
            {
                // An IDMETA row in internaldatas takes precedence over the licence's own ID. Both
                // are lower-cased so they line up with lower-case tags.
                idLicence = ((string)ContexteMetier.SQLReader("SELECT data_value FROM internaldatas WHERE data_name = 'IDMETA'"))?.ToLower();
                if (idLicence == null)
                    idLicence = ContexteMetier.IOLicence.LicenceID.ToLower();
            }
            return idLicence;
        }

        /// <summary>
        /// A tag counts as present when it is neither null nor empty; a whitespace-only string
        /// counts as present.
        /// </summary>
        public static bool TagExiste(string tagmeta)
        {
            return tagmeta != null && tagmeta != "";
        }

        public static string MaxTagVente(ContexteMetier ContexteMetier, string LicenceID)
        {
            // Tags are compared as strings. With LicenceID "abc" the range is above 'abc+' and
            // below 'abc+z', which covers every "abc+<digits>" tag. Because GetTagKeyTlr zero-pads
            // to 11 digits, the string maximum equals the numeric maximum for padded tags.
            string Max = (string)ContexteMetier.SQLReader(string.Format("SELECT max(tagmeta) FROM ligvte WHERE tagmeta > '{0}' and tagmeta < '{0}z'", TemplateObjet.API.FormatString.SqlEscape(GetTagLike(LicenceID))));
            // No sale tag exists yet for this licence, so the zero tag is used instead, e.g.
            // "abc+00000000000".
            if (Max == null)
                Max = GetTagKeyTlr(0, LicenceID);
            return Max;
        }

        public static string MaxTagMouvement(ContexteMetier ContexteMetier, string LicenceID)
        {
            // Applies the same range test as MaxTagVente to entcde, entmvt and mvtmagasin. The
            // outer max picks the highest of the three per-table maxima.
            string Max = (string)ContexteMetier.SQLReader(string.Format(
@"SELECT max(tagmeta) FROM (SELECT max(tagmeta) as tagmeta FROM entcde WHERE tagmeta > '{0}' and tagmeta < '{0}z'
UNION SELECT max(tagmeta) as tagmeta FROM entmvt WHERE tagmeta > '{0}' and tagmeta < '{0}z'
UNION SELECT max(tagmeta) as tagmeta FROM mvtmagasin WHERE tagmeta > '{0}' and tagmeta < '{0}z') as r", TemplateObjet.API.FormatString.SqlEscape(GetTagLike(LicenceID))));
            if (Max == null)
                Max = GetTagKeyTlr(0, LicenceID);
            return Max;
        }

        /// <summary>
        /// Parses the number after the separator: "abc+00000000042" gives 42, and a null or empty
        /// tag gives 0. Anything other than exactly one '+' throws ArgumentException. So does a
        /// licence part that differs, ignoring case, from a non-null LicenceID. A non-numeric
        /// number part throws from Convert.ToInt64.
        /// </summary>
        public static Int64 GetKeytlr(string tagmeta, string LicenceID = null)
        {
            Int64 No = 0;
            if (TagExiste(tagmeta))
            {
                string[] TabTag = tagmeta.Split(new char[] { MetaCentral.SpeTag });
                if (TabTag.Length != 2 || (LicenceID != null && TabTag[0].ToLower() != LicenceID.ToLower()))
                    throw new ArgumentException("tagmeta  incorrecte");
                No = Convert.ToInt64(TabTag[1]);
            }
            return No;
        }

        /// <summary>
        /// Parses exactly as GetKeytlr does, with the same 0 result for a missing tag and the same
        /// exceptions.
        /// </summary>
        public static Int64 GetNo(string tagmeta, string LicenceID = null)
        {
            Int64 No = 0;
            if (TagExiste(tagmeta))
            {
                string[] TabTag = tagmeta.Split(new char[] { MetaCentral.SpeTag });
                if (TabTag.Length != 2 || (LicenceID != null && TabTag[0].ToLower() != LicenceID.ToLower()))
                    throw new ArgumentException("tagmeta  incorrecte");
                No = Convert.ToInt64(TabTag[1]);
            }
            return No;
        }

        /// <summary>
        /// Common prefix of all tags for one licence, e.g. "abc+". The max-tag queries use it as
        /// their lower bound.
        /// </summary>
        public static string GetTagLike(string LicenceID)
        {
            return string.Format("{0}{1}", LicenceID.ToLower(), MetaCentral.SpeTag);
        }

        /// <summary>
        /// Zero-pads the number to 11 digits, so 42 gives "abc+00000000042" and such tags sort
        /// correctly as strings.
        /// </summary>
        public static string GetTagKeyTlr(Int64 keytlr, string LicenceID)
        {
            return string.Format("{0}{1}{2:00000000000}", LicenceID.ToLower(), MetaCentral.SpeTag, keytlr);
        }

        /// <summary>
        /// Unpadded form, so 42 gives "abc+42". A null No gives just "abc+": TagExiste accepts
        /// that, but GetKeytlr then throws from Convert.ToInt64 on the empty number part.
        /// </summary>
        public static string GetTag(Int64? No, string LicenceID)
        {
            return string.Format("{0}{1}{2}", LicenceID.ToLower(), MetaCentral.SpeTag, No);
        }

        /// <summary>
        /// Returns null for a missing tag or when no row matches. A tag containing this server's
        /// licence ID carries this server's own key, so its number is matched directly against
        /// no_&lt;table&gt;. Any other tag is matched against the stored tagmeta column.
        /// </summary>
        public static Int64? GetNoInterne(ContexteMetier ContexteMetier, string tagmeta, string table, string Erreur)
        {
            Int64? NoInterne = null;
            if (MetaCentral.TagExiste(tagmeta))
            {
                if (tagmeta.IndexOf(MetaCentral.GetLicenceID(ContexteMetier)) >= 0)
                    NoInterne = (Int64?)ContexteMetier.SQLReader(string.Format("SELECT no_{0} FROM {0} WHERE no_{0} = '{1}'", table, MetaCentral.GetKeytlr(tagmeta, MetaCentral.GetLicenceID(ContexteMetier))));
                else
                    NoInterne = (Int64?)ContexteMetier.SQLReader(string.Format("SELECT no_{0} FROM {0} WHERE tagmeta = '{1}'", table, TemplateObjet.API.FormatString.SqlEscape(tagmeta)));

                // A null Erreur also logs a warning, since only the empty string suppresses it.
                if (NoInterne == null && Erreur != "")
                    ContexteMetier.Logs.Warning(Erreur, tagmeta);
            }

            return NoInterne;
        }

        /// <summary>
        /// Works like GetNoInterne, except that a local tag's number is matched against the keytlr
        /// column instead of no_&lt;table&gt;.
        /// </summary>
        public static Int64? GetNoInterneKeytlr(ContexteMetier ContexteMetier, string tagmeta, string table, string Erreur)
        {
            Int64? NoInterne = null;
            if (MetaCentral.TagExiste(tagmeta))
            {
                if (tagmeta.IndexOf(MetaCentral.GetLicenceID(ContexteMetier)) >= 0)
                    NoInterne = (Int64?)ContexteMetier.SQLReader(string.Format("SELECT no_{0} FROM {0} WHERE keytlr = '{1}'", table, MetaCentral.GetKeytlr(tagmeta, MetaCentral.GetLicenceID(ContexteMetier))));
                else
                    NoInterne = (Int64?)ContexteMetier.SQLReader(string.Format("SELECT no_{0} FROM {0} WHERE tagmeta = '{1}'", table, TemplateObjet.API.FormatString.SqlEscape(tagmeta)));

                if (NoInterne == null && Erreur != "")
                    ContexteMetier.Logs.Warning(Erreur, tagmeta);
            }

            return NoInterne;
        }

        /// <summary>
        /// Separator between licence ID and number in every tag. A licence ID containing '+' would
        /// split into more than two parts and make GetKeytlr throw.
        /// </summary>
        public const char SpeTag = '+';

    }
}
