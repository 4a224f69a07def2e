/*
 * Defines the option objects for cards and automatic cheques, kept as XML text in the database.
 * They are plain data holders with defaults set in fields and constructors. SerialiseurOption
 * wraps a TOptionCarte, and its XmlInclude list lets the serializer write the runtime subclass:
 * TRemise, or TFidelite and TPoint, which both extend TDeclancheur. Each subclass constructor
 * replaces the Aucune card type set by TOptionCarte with its own type. TOptionChAuto is the object
 * that MetierParamCHAuto parses from paramobject and checks in ListCheckData. OptionCPXml wraps an
 * OptionCP in the same way.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TemplateObjet;
using RepGestionBase;
using Replication = RepGestionBase.Replication;

namespace torbeZo
{
    #region Validité et option maintenance
    /// <summary>
    /// Marked Obsolete, so any use of this type raises a compiler warning; it only groups public
    /// fields and has no behaviour.
    /// </summary>
    [Obsolete]
    public class DonneeCarteInterne
    {
        public String No_Membre = "";
        public String MotDePasse = "";
        public DateTime DateDeb;
        public OptionCP Option;
        public String Code = "";
        public String No_CP_Carte;
        public String No_CP_Param = "";
        public DateTime Date_Vte;
        public Decimal Montant;
        public Replication.MagicNumber MagicModReg;
        public IModReg ModReg;
  
    }

    /// <summary>
    /// Wraps one OptionCP for the SerializableXml base. The field is created at construction, so a
    /// new wrapper never holds null.
    /// </summary>
    public class OptionCPXml : SerializableXml<OptionCPXml>
    {
        public OptionCP OptionCP = new OptionCP();
    }

    /// <summary>
    /// Option bag made of public fields. When XML is read, an element that is missing leaves the
    /// default given here in place.
    /// </summary>
    public class OptionCP
    {
        public Boolean UtilisableUneFois;
        public Validite TypeValidite;
        public Boolean Rechargeable = true;
        public Boolean ImprimeLeCode = false;
        public Boolean DemanderLePW = false;
        public Boolean DemanderDateDeb = false;
        public Boolean ActiverBonus;
        /// <summary>
        /// RecalculValidite and ResetMontantSiRechercheDatePerime start true, unlike the bool
        /// fields above them that have no initialiser and start false.
        /// </summary>
        public bool RecalculValidite = true;
        public bool ResetMontantSiRechercheDatePerime = true;
        public Boolean ADateDebut = false;
        public Boolean ADateFin = false;
        public DateTime DateDebut;
        public DateTime DateFin;
        public Int32 NombreDeJour = 365;
        public String ScriptDate = "";
        public bool ValeurMax = true;
        public Decimal MaxValue = 200;

        public String TextCarte = "";
        public Boolean CreerCarte = true;
        public Decimal P100 = 0;
        public bool ForceBarre = false;
        public bool CodePre = false;
        public bool LierAvecAcheteur = true;
        public bool DebordementPlaton = true;
        public bool EncodageDefaut = true;
        public string FormatCode = "27<id>______<key>";
        public string CodeDeReconnaissance = "";
    }
    #endregion

    #region Serialisation Xml Option
    /// <summary>
    /// Serialize les options en Xml permet de stocker ceci dans une table 
    /// </summary>
    [XmlInclude(typeof(TOptionCarte)),
    XmlInclude(typeof(TRemise)),
    XmlInclude(typeof(TPoint)),
    XmlInclude(typeof(TFidelite)),
    XmlInclude(typeof(TDeclancheur))]
    [Serializable]
    public class SerialiseurOption : SerializableXml<SerialiseurOption>
    {
        /// <summary>
        /// Declared as the base type. The XmlInclude list on the class is what lets the serializer
        /// handle the subclasses, and a subclass missing from that list cannot be serialised
        /// through this field.
        /// </summary>
        public TOptionCarte OptionCarte;
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the wrapper when reading
        /// XML.
        /// </summary>
        public SerialiseurOption()
        {
        }
        public SerialiseurOption(TOptionCarte OptionCarte)
        {
            this.OptionCarte = OptionCarte;
        }
    }
    /// <summary>
    /// Option commune des cartes declancheur
    /// </summary>
    [Serializable]
    public class TDeclancheur : TOptionCarte
    {
        /// <summary>
        /// State shared by TFidelite and TPoint. NbPalier defaults to 1, and both ReturnPalier
        /// methods start scanning at index NbPalier - 1, so their tier lists must hold at least
        /// NbPalier entries or the index throws.
        /// </summary>
        private Declancheur _Declancheur;
        private bool _Repeat = false;
        private Int32 _NbPalier = 1;
        private bool _Cadeaux = false;
        private bool _Cheque = false;

        /// <summary>
        /// Virtual so TPoint can remap older trigger values on both read and write.
        /// </summary>
        public virtual Declancheur Declancheur
        {
            get { return _Declancheur; }
            set { _Declancheur = value; }
        }
        public bool Repeat
        {
            get { return _Repeat; }
            set { _Repeat = value; }
        }
        public Int32 NbPalier
        {
            get { return _NbPalier; }
            set { _NbPalier = value; }
        }
        public bool Cadeau
        {
            get { return _Cadeaux; }
            set { _Cadeaux = value; }
        }
        public bool Cheque
        {
            get { return _Cheque; }
            set { _Cheque = value; }
        }
    }

    /// <summary>
    /// Loyalty options, with tier thresholds in Paliers and separate decimal lists for gift points,
    /// percentages and amounts.
    /// </summary>
    [Serializable]
    public class TFidelite : TDeclancheur
    {
        /// <summary>
        /// The lists are exposed only through get-only properties. When reading XML, XmlSerializer
        /// adds items to the existing instance, so these initialisers keep the lists from ever
        /// being null.
        /// </summary>
        private List<Decimal> _Paliers = new List<decimal>();
        private List<Decimal> _PointCadeaux = new List<decimal>();
        private List<decimal> _ListPourcentage = new List<decimal>();
        private List<decimal> _ListMontant = new List<decimal>();
        private Avantage _Avantage;
        private bool _CompteurStrict = false;
        private bool _Reset = false;
        private bool _NoDebitEncours = false;
        private String _MessageTicket = "";

        public bool NoDebitEncours
        {
            get { return _NoDebitEncours; }
            set { _NoDebitEncours = value; }
        }
        public bool Reset
        {
            get { return _Reset; }
            set { _Reset = value; }
        }

        public bool CompteurStrict
        {
            get { return _CompteurStrict; }
            set { _CompteurStrict = value; }
        }
        public Avantage Avantage
        {
            get { return _Avantage; }
            set { _Avantage = value; }
        }
        public List<Decimal> Paliers
        {
            get { return _Paliers; }
        }
        public List<Decimal> PointCadeaux
        {
            get { return _PointCadeaux; }
        }
        public List<Decimal> ListPourcentage { get { return _ListPourcentage; } }
        public List<Decimal> ListMontant { get { return _ListMontant; } }
        public String MessageTicket { get { return _MessageTicket; } set { _MessageTicket = value; } }
        /// <summary>
        /// Runs after the base constructor has set Aucune, so a new or deserialised object starts
        /// as a loyalty card until an ActionCarte element in the XML overwrites it.
        /// </summary>
        public TFidelite()
        {
            ActionCarte = TypeCarte.CarteFidelite;
        }

        /// <summary>
        /// Scans from the top tier down and returns the first index whose threshold is at or below
        /// Ref, or -1. Example: Paliers [100, 200, 500], NbPalier 3, Ref 250: 500 fails and 200
        /// passes, so 1 is returned; with Ref 50 the result is -1.
        /// </summary>
        public Int32 ReturnPalier(Decimal Ref)
        {
            for (Int32 i = NbPalier - 1; i >= 0; i--)
            {
                if (Paliers[i] <= Ref)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Points options. Each tier is a list of decimals, and ReturnPalier reads its first item as
    /// the threshold.
    /// </summary>
    [Serializable]
    public class TPoint : TDeclancheur
    {
        private List<List<Decimal>> _Paliers = new List<List<Decimal>>();
        private List<List<Decimal>> _ListMontant = new List<List<Decimal>>();
        private List<List<Decimal>> _ListPourcentage = new List<List<Decimal>>();
        private Int32 _PointDefaut;
        private bool _Montant;
        private bool _Pourcentage;
        private bool _Reset;
        private bool _ResetPoint;
        private bool _NoDebitEncours;
        /// <summary>
        /// Default settings: 24 for NMoisPointFlottant with PointFlottant off, VenteUniquePoint on,
        /// and every other flag and counter at false or zero.
        /// </summary>
        private int _NMoisPointFlottant = 24;
        private bool _PointFlottant = false;
        private bool _VenteEnPoint = false;
        private Decimal _APoint = 0;
        private int _PointMin = 0;
        private int _CptMin = 0;
        private bool _VenteUniquePoint = true;
        private bool _AffectationAuto = false;

        /// <summary>
        /// Cette option peux être dans les anciennes version remplié par 
        /// Montant cumule, Article cumule.
        /// </summary>
        public override Declancheur Declancheur
        {
            // The getter turns MontantCumule into MontantDebit and ArticleCumule into
            // ArticleDebit; every other value passes through unchanged.
            get
            {
                Declancheur decla = base.Declancheur;
                switch (decla)
                {
                    case Declancheur.MontantCumule:
                        return Declancheur.MontantDebit;
                    case Declancheur.ArticleCumule:
                        return Declancheur.ArticleDebit;
                }
                return base.Declancheur;
            }

            // The setter applies the same mapping before storing. Because reading XML assigns
            // through this setter, a stored cumulative value is already converted once the object
            // is loaded.
            set
            {
                switch (value)
                {
                    case Declancheur.MontantCumule:
                        base.Declancheur = Declancheur.MontantDebit;
                        break;
                    case Declancheur.ArticleCumule:
                        base.Declancheur = Declancheur.ArticleDebit;
                        break;
                    default:
                        base.Declancheur = value;
                        break;
                }
            }
        }

        public bool AffectationAuto { get { return _AffectationAuto; } set { _AffectationAuto = value; } }
        public int CptMin
        {
            get { return _CptMin; }
            set { _CptMin = value; }
        }
        public bool VenteUniquePoint
        {
            get { return _VenteUniquePoint; }
            set { _VenteUniquePoint = value; }
        }
        public int PointMin
        {
            get { return _PointMin; }
            set { _PointMin = value; }
        }
        public Decimal APoint { get { return _APoint; } set { _APoint = value; } }
        public bool VenteEnPoint { get { return _VenteEnPoint; } set { _VenteEnPoint = value; } }
        public bool PointFlottant
        {
            get { return _PointFlottant; }
            set
            {
                _PointFlottant = value;
            }
        }
        public int NMoisPointFlottant
        {
            get { return _NMoisPointFlottant; }
            set { _NMoisPointFlottant = value; }
        }

        public bool NoDebitEncours
        {
            get { return _NoDebitEncours; }
            set { _NoDebitEncours = value; }
        }
        public bool ResetPoint
        {
            get { return _ResetPoint; }
            set { _ResetPoint = value; }
        }

        public bool Reset
        {
            get { return _Reset; }
            set { _Reset = value; }
        }

        public bool Montant
        {
            get { return _Montant; }
            set { _Montant = value; }
        }

        public bool Pourcentage
        {
            get { return _Pourcentage; }
            set { _Pourcentage = value; }
        }

        public List<List<Decimal>> Paliers
        {
            get { return _Paliers; }
        }
        public List<List<Decimal>> ListMontant { get { return _ListMontant; } }
        public List<List<Decimal>> ListPourcentage { get { return _ListPourcentage; } }

        public Int32 PointDefaut
        {
            get { return _PointDefaut; }
            set { _PointDefaut = value; }
        }

        public TPoint()
        {
            ActionCarte = TypeCarte.CartePoint;
        }

        /// <summary>
        /// Same top-down scan as TFidelite, with Paliers[i][0] as the threshold. Example:
        /// thresholds 50 and 150, NbPalier 2, Ref 100: index 1 fails and index 0 passes, giving 0.
        /// An empty inner list throws on [0].
        /// </summary>
        public Int32 ReturnPalier(Decimal Ref)
        {
            for (Int32 i = NbPalier - 1; i >= 0; i--)
            {
                if (Paliers[i][0] <= Ref)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Discount card options: a default percentage with its force flag, the best-price flag, and
    /// three extra discounts.
    /// </summary>
    [Serializable]
    public class TRemise : TOptionCarte
    {
        /// <summary>
        /// Pourcentage a appliquer
        /// </summary>
        private Decimal _PourcentageDefaut;

        /// <summary>
        /// Force le pourcentage
        /// </summary>
        private Boolean _ForcerPourcentageDefaut;

        /// <summary>
        /// Permet d'activer le meilleur prix
        /// </summary>
        private Boolean _MeilleurPrixDeVente;

        /// <summary>
        /// Remise appliqué a l'article si pas vente en coup
        /// </summary>
        public Boolean RemiseArt { get; set; } = false;

        /// <summary>
        /// Force le pourcentage 
        /// </summary>
        public Boolean ForcerPourcentageDefaut { get { return _ForcerPourcentageDefaut; } set { _ForcerPourcentageDefaut = value; } }

        /// <summary>
        /// Permet de réduire le montant du chéque au meilleur prix de vente
        /// </summary>
        public Boolean MeilleurPrixDeVente { get { return _MeilleurPrixDeVente; } set { _MeilleurPrixDeVente = value; } }
        /// <summary>
        /// Pourcentage a appliquer
        /// </summary>
        public Decimal PourcentageDefaut { get { return _PourcentageDefaut; } set { _PourcentageDefaut = value; } }

        /// <summary>
        /// Each extra discount is created at construction, so none is null on a new object, and XML
        /// that leaves one out keeps that default instance.
        /// </summary>
        public RemiseAdd Remise1 { get; set; } = new RemiseAdd();
        public RemiseAdd Remise2 { get; set; } = new RemiseAdd();
        public RemiseAdd Remise3 { get; set; } = new RemiseAdd();

        public TRemise()
        {
            ActionCarte = TypeCarte.CarteRemise;
        }
    }
    /// <summary>
    /// One extra discount line: Actif starts false, Filtre null and Pourcentage 0, and nothing here
    /// limits Pourcentage to a range.
    /// </summary>
    public class RemiseAdd
    {
        public bool Actif { get; set; }
        public string Filtre { get; set; }
        public decimal Pourcentage { get; set; }
    }
    /// <summary>
    /// Options pour une carte memebre ou normale
    /// </summary>
    [Serializable]
    public class TOptionCarte
    {
        /// <summary>
        /// _Version and _PluginFID are protected so subclasses can reach them. The other backing
        /// fields are private and used only through the properties.
        /// </summary>
        protected decimal _Version = 1;

        protected PluginFID _PluginFID;
        private String _FormatCode = "";
        private bool _EncodageDefaut = true;
        private TypeCarte _ActionCarte;
        private Boolean _AutoEditeEtiq;
        private Validite _Validite;
        private int _NbJour = 365;
        private String _ScriptDate = "<EndDay>/12/<Year>";
        private Boolean _Filtre;
        private String _DonneeFiltre = "";
        private bool _SansSolde;
        private String _MessageFin = "";
        private bool _SansRemise = true;
        private bool _SansRB;
        private bool _ArtErr = true;
        /// <summary>
        /// Starts from Arrondi.Empty() instead of null, so a new object always has a rounding
        /// value.
        /// </summary>
        private TemplateObjet.ParamsControl.TypeParametre.Arrondi _Arrondi =
            TemplateObjet.ParamsControl.TypeParametre.Arrondi.Empty();
        
        private bool _AutoModifValidite;
        private bool _GenerationBon;
        /// <summary>
        /// Three numbered nullable id slots for each kind; null leaves a slot unset.
        /// </summary>
        public long? NoTypeCarte1;
        public long? NoTypeCarte2;
        public long? NoTypeCarte3;

        public long? NoCritmod1;
        public long? NoCritmod2;
        public long? NoCritmod3;

        public PluginFID PluginFID
        {
            get { return _PluginFID; }
            set { _PluginFID = value; }
        }

        public bool GenerationBon
        {
            get { return _GenerationBon; }
            set { _GenerationBon = value; }
        }
        public TemplateObjet.ParamsControl.TypeParametre.Arrondi Arrondi
        {
            get { return _Arrondi; }
            set { _Arrondi = value; }
        }
        public Boolean ArtErr
        {
            get { return _ArtErr; }
            set { _ArtErr = value; }
        }
        public bool SansRemise
        {
            get { return _SansRemise; }
            set { _SansRemise = value; }
        }

        public bool SansRB
        {
            get { return _SansRB; }
            set { _SansRB = value; }
        }

        public decimal Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        public TypeCarte ActionCarte
        {
            get { return _ActionCarte; }
            set { _ActionCarte = value; }
        }
        public String FormatCode
        {
            get { return _FormatCode; }
            set { _FormatCode = value; }
        }
        
        public Boolean EncodageDefaut
        {
            get { return _EncodageDefaut; }
            set { _EncodageDefaut = value; }
        }
        public Boolean AutoEditeEtiq
        {
            get { return _AutoEditeEtiq; }
            set { _AutoEditeEtiq = value; }
        }
        public Validite Validite
        {
            get { return _Validite; }
            set { _Validite = value; }
        }
        public int NbJour
        {
            get { return _NbJour; }
            set { _NbJour = value; }
        }
        public String ScriptDate
        {
            get { return _ScriptDate; }
            set { _ScriptDate = value; }
        }
        public Boolean Filtre
        {
            get { return _Filtre; }
            set { _Filtre = value; }
        }
        public String DonneeFiltre
        {
            get { return _DonneeFiltre; }
            set { _DonneeFiltre = value; }
        }
        public bool SansSolde
        {
            get { return _SansSolde; }
            set { _SansSolde = value; }
        }
        public String MessageFin
        {
            get { return _MessageFin; }
            set { _MessageFin = value; }
        }

        public bool AutoModifValidite
        {
            get { return _AutoModifValidite; }
            set { _AutoModifValidite = value; }
        }

        /// <summary>
        /// Sets Aucune; subclass constructors run after this one and replace it with their own card
        /// type.
        /// </summary>
        public TOptionCarte()
        {
            ActionCarte = TypeCarte.Aucune;
        }

        
    }
    /// <summary>
    /// Options pour les Chéque auto
    /// </summary>
    [Serializable]
    public class TOptionChAuto : SerializableXml<TOptionChAuto>
    {
        /// <summary>
        /// Automatic-cheque options parsed and saved by MetierParamCHAuto. Version starts at 1 like
        /// TOptionCarte, but the two classes are separate.
        /// </summary>
        protected decimal _Version = 1;

        #region Declaration table principal
        private TypeChAuto _TypeChAuto;


        private Boolean _Filtre;
        private String _DonneeFiltre = "";
        private bool _SansRemise = true;

        private bool _SansFidelite = true;

        private Boolean _ArtErr = true;

        /// <summary>
        /// The parameterless constructor lets XmlSerializer rebuild tiers. The two-argument form
        /// takes Seuil first even though its body assigns Remise first.
        /// </summary>
        public class TPaliers
        {
            public decimal Seuil;
            public decimal Remise;

            public TPaliers()
            {

            }

            public TPaliers(decimal Seuil, decimal Remise)
            {
                this.Remise = Remise;
                this.Seuil = Seuil;
            }
        }

        /// <summary>
        /// Paliers starts empty while NbPalier starts at 1, and nothing here ties them together.
        /// ListCheckData tests NbPalier for code 2 but walks Paliers for code 3.
        /// </summary>
        private List<TPaliers> _Paliers = new List<TPaliers>();
        private Int32 _NbPalier = 1;

        private TemplateObjet.ParamsControl.TypeParametre.Arrondi _Arrondi =
            TemplateObjet.ParamsControl.TypeParametre.Arrondi.Empty();

        /// <summary>
        /// No initialiser, so CalculChAuto, like _TypeChAuto above, starts at its enum's zero
        /// value.
        /// </summary>
        private CalculChAuto _CalculChAuto;

        private bool _Repeat = false;

        #endregion

        #region Declaration pour la validité des chéque
        /// <summary>
        /// Two matching groups, each with a flag, a day count and a fixed date; the flags start
        /// true and the counts at 0.
        /// </summary>
        private bool _DDEnJour = true;
        private bool _DFEnJour = true;

        private int _DDNJour = 0;
        private int _DFNJour = 0;

        /// <summary>
        /// Fixed dates default to the day the object is constructed, including during
        /// deserialisation, so XML without these elements yields the load day.
        /// </summary>
        private DateTime _DDDateFixe = DateTime.Now.Date;
        private DateTime _DFDateFixe = DateTime.Now.Date;
        #endregion

        #region Propriétés Public
        public Boolean DDEnJour { get { return _DDEnJour; } set { _DDEnJour = value; } }
        public Int32 DDNJour { get { return _DDNJour; } set { _DDNJour = value; } }
        public DateTime DDDateFixe { get { return _DDDateFixe; } set { _DDDateFixe = value; } }

        public Boolean DFEnJour { get { return _DFEnJour; } set { _DFEnJour = value; } }
        public Int32 DFNJour { get { return _DFNJour; } set { _DFNJour = value; } }
        public DateTime DFDateFixe { get { return _DFDateFixe; } set { _DFDateFixe = value; } }

        public TemplateObjet.ParamsControl.TypeParametre.Arrondi Arrondi
        {
            get { return _Arrondi; }
            set { _Arrondi = value; }
        }

        public Boolean Repeat
        {
            get { return _Repeat; }
            set { _Repeat = value; }
        }
        public Int32 NbPalier
        {
            get { return _NbPalier; }
            set { _NbPalier = value; }
        }

        /// <summary>
        /// Get-only list that is filled in place when XML is read, so callers edit tiers through
        /// this same instance.
        /// </summary>
        public List<TPaliers> Paliers
        {
            get { return _Paliers; }
        }

        public CalculChAuto CalculChAuto
        {
            get { return _CalculChAuto; }
            set { _CalculChAuto = value; }
        }

        /// <summary>
        /// ListCheckData reads this value: Aucune skips every tier check, and SelonArticle adds
        /// code 4.
        /// </summary>
        public TypeChAuto TypeChAuto
        {
            get { return _TypeChAuto; }
            set { _TypeChAuto = value; }
        }

        public Boolean Filtre
        {
            get { return _Filtre; }
            set { _Filtre = value; }
        }
        public String DonneeFiltre
        {
            get { return _DonneeFiltre; }
            set { _DonneeFiltre = value; }
        }
        /// <summary>
        /// SansRemise, SansFidelite and ArtErr start true, while Filtre starts false with an empty
        /// DonneeFiltre.
        /// </summary>
        public bool SansRemise
        {
            get { return _SansRemise; }
            set { _SansRemise = value; }
        }
        public bool SansFidelite
        {
            get { return _SansFidelite; }
            set { _SansFidelite = value; }
        }
        public Boolean ArtErr
        {
            get { return _ArtErr; }
            set { _ArtErr = value; }
        }
        #endregion

    }

    #endregion

}
