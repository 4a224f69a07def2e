/*
 * Domain enumerations shared across the program: code kinds, client and tariff classes, stock
 * movement and order codes, sale statuses, units, print options and file kinds. Most values carry
 * a French Description attribute. Many enums add alias members that reuse an existing value, so
 * the alias compares equal to its target and Enum.ToString or GetName may return either name.
 * Enums marked Flags are bit sets combined with | and tested with &. Others, such as TypeClient
 * and PContentAlignment, use power-of-two values without being marked Flags.
 */
using System;
using System.ComponentModel;
using TemplateObjet;

namespace DalvaFen
{
    #region Communs & Interfaces

    // Infos TChamp spécial transpo
    public interface TChamp
    {
        /// <summary>
        /// Implementers expose one read-only string, and the interface declares no setter, so each
        /// type decides how Reference gets its value.
        /// </summary>
        string Reference { get; }
    }

    #endregion

    #region Modeles

    /// <summary>
    /// Values 0 to 2 are the model kinds; Mask (0x0F) keeps the low four bits, e.g. 0x12 &amp; Mask
    /// = 0x02, which is Service.
    /// </summary>
    public enum TypeModeles
    {
        [Description("Normal")]
        Normal = 0x0000,
        [Description("Lot")]
        Lot = 0x0001,
        [Description("Service")]
        Service = 0x0002,
        Mask = 0x000F ,
        /// <summary>
        /// TypePresentation (0x03) is Lot | Service, the two low bits together, rather than a
        /// fourth kind.
        /// </summary>
        TypePresentation = 0x0003,
        // Names of the sales forms (GestionVteBis), with their value's description (Enum.GetName may give either name).
        [Description("Normal")] MODELE_NORMAL = Normal,
        [Description("Lot")] MODELE_LOT = Lot,
        [Description("Service")] MODELE_SERVICE = Service,
    }
    #endregion

    #region Articles

    public enum TTypeDeCode
    {
        /// <summary>
        /// Values after Ean13 are implicit: Gencod is 1, CodeBizarre 2, and so on up to
        /// CarteCadeaux at 11, and CpPreEncode is then set to 12 explicitly.
        /// </summary>
        Ean13 = 0,
        Gencod,
        CodeBizarre,
        CarteFidelite,
        CartePoint,
        BonCadeau,
        CarteVendeur,
        Location,
        Carte,
        Bon,
        Doublon,
        /// <summary>
        /// Carte cadeaux utilisée lors du forfait dans PolTrans pour encaisser l'acompte des cartes cadeaux 
        /// </summary>
        CarteCadeaux,
        /// <summary>
        /// Ean13 (0) and EAN13 (1, the Gencod value) differ only in case but hold different values;
        /// PRINCIPAL, Automatique and TDC_EAN all equal Ean13.
        /// </summary>
        TDC_EAN = Ean13,
        CpPreEncode = 12,
        Interne = Gencod,
        Automatique = Ean13,
        Bizarre = CodeBizarre,
        DoublonSupport = Doublon,
        PRINCIPAL = Ean13,
        EAN13 = Gencod,
        // Code kinds named by the barcode entries (SaisieCodeBarres).
        PAP = 100,
        /// <summary>
        /// PAP, PLU and SaisiBarre take 100 to 102, separate from the 0 to 12 range above.
        /// </summary>
        PLU = 101,
        // Code recorded by a barcode entry whose article data is missing (ImpressionDirect.SaisieBar).
        SaisiBarre = 102,
    }

    #endregion

    #region Comptes
    public enum SensCompta
    {
        [Description("Ventes")]
        Vente = 0,
        [Description("Achats")]
        Achats
    }
    #endregion

    #region Clients

    /// <summary>
    /// The values 0, 2, 4 and 8 are not marked Flags; because Client is 0, a bit test (x &amp;
    /// Client) is always zero, and only equality identifies it.
    /// </summary>
    public enum TypeClient
    {
        [Description("Client (Personne Physique)")]
        Client = 0,
        [Description("Prospect")]
        Prospect = 2,
        [Description("Personnel")]
        Personnel = 4,
        [Description("Client (Personne Morale)")]
        ClientMoral = 8,
        /// <summary>
        /// Particulier, PersonneParticuliere and lower-case particulier all equal Client (0), while
        /// Entreprise, PersonneMorale and professionnel equal ClientMoral (8).
        /// </summary>
        Particulier = Client,
        PersonneParticuliere = Client,
        Entreprise = ClientMoral,
        PersonneMorale = ClientMoral,
        particulier = Client,
        professionnel = ClientMoral,
    }
    /// <summary>
    /// Aucune is -1, below every letter; A to F count up implicitly from 0 to 5, so a letter's
    /// value is its index, e.g. C = 2.
    /// </summary>
    public enum Tarification
    {
        Aucune = -1,
        A = 0,
        B,
        C,
        D,
        E,
        F,
    }
    /// <summary>
    /// Les types d'adresse dont a besoin la création de client
    /// </summary>
    public enum TypeAdresses
    {
        [Description("Facturation")]
        Facturation = 0,
        [Description("Livraison")]
        Livraison = 1,
        /// <summary>
        /// Principale is the billing address, value 0.
        /// </summary>
        Principale = Facturation,
    }
    #endregion

    #region Taxes

    /// <summary>
    /// Inclus is 1 and Exclus is 10; the values are not consecutive, so converting a stored number
    /// must match these exact values, and 0 matches neither.
    /// </summary>
    public enum TypeTaxe
    {
        [Description("Inclus")]
        Inclus = 0x0001 ,
        [Description("Exclus")]
        Exclus = 10,
    }

    #endregion

    #region Magasins
    /// <summary>
    /// Sizes run implicitly from XS 0 to XL 4 in surface order, so a comparison such as size &gt;=
    /// L means at least 100 m² by the Description bands.
    /// </summary>
    public enum MagasinTailles
    {
        [Description("< 30m²")]
        XS = 0,
        [Description("30m² - 49m²")]
        S,
        [Description("50m² - 99m²")]
        M,
        [Description("100m² - 499m²")]
        L,
        [Description("> 500m²")]
        XL
    }
    #endregion

    #region Bases

    public enum TypeTable
    {
        Table = 0,
        View,
    }

    /// <summary>
    /// Cadeaux to ArticleFix count 0 to 2 implicitly, and the rest are set from 3 to 7, so the
    /// values have no gaps.
    /// </summary>
    public enum TypeSelecteur
    {
        [Description("Cadeaux")]
        Cadeaux = 0,
        [Description("Pourcentage du prix de l'article")]
        ArticleP100,
        [Description("Montant fixe")]
        ArticleFix,
        Article = 3,
        ProduitSimple = 4,
        TEXT = 5,
        // Kinds named by the card-type settings (Clients): a threshold's child row, a discount percentage.
        Fils = 6,
        Remise = 7,
    }

    #endregion

    #region Bons
    
    /// <summary>
    /// Read and Write are single bits, and 4, 8, 16 and 32 only refine them. For example, Create =
    /// Write | 4 = 6, so a Write test (x &amp; Write) != 0 also passes for Create, Update, Clone
    /// (19) and Parametrable (35).
    /// </summary>
    [Flags]
    public enum TypeRW
    {
        /// <summary>
        /// Ignore is 0, so HasFlag(Ignore) is true for any value; None, No and NONE share that
        /// value.
        /// </summary>
        Ignore = 0,
        Read = 1,
        Write = 2,
        ReadWrite = Read + Write,
        None = Ignore,
        No = Ignore,
        R = Read,
        W = Write,
        RW = ReadWrite,
        // Écrite à la création seulement
        Create = Write | 4,
        // Écrite en mise à jour seulement
        Update = Write | 8,
        Clone = ReadWrite | 16,
        Parametrable = ReadWrite | 32,
        NONE = Ignore,
        READ = Read,
        WRITE = Write,
        Lecture = Read,
        RO = Read,
        readOnly = Read,
        readWrite = ReadWrite,
        // Écrite à la création, en lecture seule ensuite
        readonlywrite = Create,
    }
    #endregion

    #region Vendeurs
    public enum TypeUser
    {
        Vendeur = 0,
        Profil
    }

    #endregion

    #region Movments

    /// <summary>
    /// Ticket 0, Facture 1, Avoir 2; the Description holds the upper-case title.
    /// </summary>
    public enum TypeDocumment
    {
        [Description("TICKET")]
        Ticket = 0,
        [Description("FACTURE")]
        Facture,
        [Description("AVOIR")]
        Avoir
    }

    /// <summary>
    /// Vente is an alias of Normal (0), and FraisDeCaisse and Annulation are 1 and 2.
    /// </summary>
    public enum TypeDebit
    {
        Normal = 0,
        FraisDeCaisse,
        Annulation,
        Vente = Normal,
    }

    /// <summary>
    /// Opération possible sur un mouvement
    /// </summary>
    [Flags]
    public enum OperationFlag : uint
    {
        /// <summary>
        /// The underlying type is uint, and the bits combine as Erreur | Differee = 0x3;
        /// JobDifferee is the same bit as Differee.
        /// </summary>
        None = 0x00000000,
        Erreur = 0x00000001,
        Differee = 0x00000002,
        JobDifferee = Differee,
    }
    #endregion

    #region Historique
    /// <summary>
    /// The codes fall into bands that the descriptions bear out: 0x01 to 0x7F are receptions
    /// (season first, restock from 0x0D), 0x80 to 0x8F are stock corrections and returns, and 0x100
    /// upward are price and label requests. ABU 0x3F, ARU 0x7F and AAU 0xFF are the cancellations,
    /// each at the top of its band.
    /// </summary>
    public enum TypeMvt
    {
        [Description("LD = Réception directe de saison")]
        LD = 0x0001,  // réception directe: CC / FF /  BL
        [Description("LC = Réception sur commande de saison")]
        LC = 0x0002, // réception : m_bon_ligne.Parent = {CC / FF / BL } et m_bon_ligne.flag_back_order = 0
        [Description("LB = Réception de saison par codes barres")]
        LB = 0x0003, 
        [Description("LBD = Réception directe de saison par cb")]
        LBD = 0x000B,
        [Description("LBC = Réception sur commande de saison par cb")]
        LBC = 0x000C,
        [Description("RLC = Réception sur commandes de réassort")]
        RLC = 0x000D,
        [Description("ABU = Annulation de bon de réception par l'utilisateur")]
        ABU = 0x003F,
        [Description("RBD = Réception directe de réassort par cb")]
        RBD = 0x0043,
        [Description("RBC = Réception sur commande de réassort par cb")]
        RBC = 0x0044,
        [Description("ARU = Annulation de bon de réassort par l'utilisateur")]
        ARU = 0x007F,
        [Description("AT = Correction de stock sur transferts")]
        AT = 0x80,
        [Description("RC = Rétrocession")]
        RC = 0x81,
        [Description("AE = Correction de stock")]
        AE = 0x82, /* aucune normalement : ou correction sur : déstockage, opération fond de caisse, retour en stock sur négatifs, */
        [Description("AI = Correction de stock sur inventaires")]
        AI = 0x83,
        [Description("AV = Correction de stock sur les ventes")]
        AV = 0x84, // Réception sur ventes -> optionelle suite à des supertests utilisateurs.
        [Description("RF = Retour fournisseur")]
        RF = 0x85,
        [Description("RB = Retour fournisseur par codes barres")]
        RB = 0x86,
        [Description("ABE = Correction de stock par codes barres")]
        ABE = 0x87,
        [Description("RS = Reprise de stock")]
        RS = 0x88, // en cours de préparation d'inventaire
        [Description("AN = Correction de stock sur stock négatif")]
        AN = 0x89, // sur stock négatifs fiabilisation
        [Description("LOT = Transfert des modèles dans les lots")]
        LOT = 0x8a, // Dans BD actuel => Plus utilisé (en attente d'effacement)
        [Description("ECL = Éclatement des lots vers leur modèle d'origine")]
        ECL = 0x8b, // Dans BD actuel => Plus utilisé (en attente d'effacement)
        [Description("RFD = Retour fournisseur des défectueux")]
        RFD = 0x8c, // Dans le sad Retour marchandise
        [Description("BDD = Bons pour destruction de défectueux")]
        BDD = 0x8d, // Dans le sad Bon de destruction défectueux
        [Description("SF = Correction de stock sur stock fixe")]
        SF = 0x8e, // Dans le sad : correction de stock fixe (en BT)
        [Description("ASM = Correction de stock du méta-central")]
        ASM = 0x8F ,
        /// <remarks> Opérations ajoutées pour l'Annulation d'un mouvement d'Inventaire </remarks>
        [Description("AAU = Annulation d'une correction de stock par l'utilisateur")]
        AAU = 0x00FF,
        /// <remarks> Fin</remarks>
        [Description("CP = Changement de prix (PCF, PV)")]
        CP = 0x0100,
        [Description("CT = Création de modèles avec tarification")]
        CT = 0x0101,
        [Description("PS = Demande d'étiquettes de soldes")]
        PS = 0x0102,
        [Description("ET = Demande d'étiquettes")]
        ET = 0x0103,
        [Description("RP = Réception prévisionnelle")]
        RP = 0x0104,

        /// <remarks> Opérations fournisseur </remarks>
        [Description("CPA = Changement de tarification fournisseur (PCF, PA et PV)")]
        CPA = 0x0105,
        /// <summary>
        /// These aliases reuse codes, e.g. Reception is RP (0x104) and Stock is SF (0x8E), so a
        /// switch cannot list an alias and its target as separate cases.
        /// </summary>
        Stock = SF,
        Reception = RP,
        RetourFournisseur = RF,
        Entree = AE,
        LivraisonDepot = LD,
        RecuFournisseur = RC,
        Facture = CPA,
        Neutre = CP,
    }

    /// <summary>
    /// None is 2, not 0, so a default-initialised value is Full.
    /// </summary>
    public enum RelationType
    {
        Full = 0,
        Partial,
        None
    }

    #endregion

    #region Codification
    /// <summary>
    /// The high byte gives the order family (0x00 season, 0x01 restock, 0x02 reception control) and
    /// the low byte gives the state, with 0xFF as each family's cancellation. For example, RCR
    /// 0x0103 is family 1, state 3, matching SCR 0x0003.
    /// </summary>
    public enum TypeCde
    {
        [Description("SCD = Commande de saison")]
        SCD = 0x0000,
        [Description("SCP = Commande de saison annulée partiellement")]
        SCP = 0x0001,
        [Description("SCA = Commande de saison annulée")]
        SCA = 0x0002,
        [Description("SCR = Commande entièrement reçue")]
        SCR = 0x0003,
        [Description("SRP = Commande reçue et annulée")]
        SRP = 0x0004,
        [Description("ASC = Annulation commande de saison")]
        ASC = 0x00FF,
        [Description("RCD = Commande de réassort")]
        RCD = 0x0100,
        [Description("RCP = Commande de réassort annulée partiellement")]
        RCP = 0x0101,
        [Description("RCA = Commande de réassort annulée")]
        RCA = 0x0102,
        [Description("RCR = Commande de réassort entièrement reçue")]
        RCR = 0x0103,
        [Description("RRP = Commande de réassort reçue et annulée")]
        RRP = 0x0104,
        [Description("ARC = Annulation Commande de réassort")]
        ARC = 0x01FF,
        [Description("CRC = Contrôle des réceptions des commandes")]
        PCD = 0x0200,
        [Description("ACR = Annulation d'un contrôle des réceptions des commandes")]
        APC = 0x02FF,
        BonCom = SCD,
        Annule = ASC,
    }

    /// <summary>
    /// Masking with Value keeps the three low bits, e.g. 0x0A &amp; 0x07 = 0x02, which is
    /// Eclatement.
    /// </summary>
    public enum TSaisieRecCdeMask
    {
        Value = 0x00000007
    }

    /// <summary>
    /// Values 0 to 2 fit inside the three mask bits, and any new value must stay at or below 7 to
    /// survive the mask.
    /// </summary>
    public enum TSaisieRecCde
    {
        [Description("Normal")]
        Normal = 0x0000,
        [Description("Multi-Magasins")]
        Multi_Magasin = 0x0001,
        [Description("Éclatement")]
        Eclatement = 0x0002,
        //Les trois derniers bits sont déjà utilisés, voir le TSaisieRecCdeMask
    }


    // Type de vente PVC / PVL
    public enum TTypeVente
    {
        [Description("Normal")]
        Normal = 0,
        [Description("Location")]
        Location = 1,
    }

    /// <summary>
    /// The four described states are 0 to 3, and 4 to 9 and 10 are set explicitly; the aliases fold
    /// into these, e.g. RemiseCaisse, Remarque and RemiseArticle are all Remise (3).
    /// </summary>
    public enum StatutVte
    {
        [Description("Normal")]
        Normal = 0,
        [Description("Soldé")]
        Solde = 1,
        [Description("Promotion")]
        Promo = 2,
        [Description("Remise article")]
        Remise = 3,
        Vente = Normal,
        Aucun = Normal,
        PdtNormal = Normal,
        ProdNormal = Normal,
        Base = Normal,
        Promotion = Promo,
        Fidelite = 4,
        RemiseCarte = 5,
        RemiseAuto = 6,
        EnPoint = 7,
        Cadeaux = 8,
        PromoModele = 9,
        AV_NORMALE = Normal,
        AV_SOLDEDEFINITIF = Solde,
        AV_PROMOTION = Promo,
        AV_REMISEACPTEE = Remise,
        RemiseCaisse = Remise,
        SoldeMag = Solde,
        Remarque = Remise,
        /// <summary>
        /// These aliases repeat the Description of Solde and Remise, so reading the attribute
        /// through either field gives the same text.
        /// </summary>
        [Description("Soldé")] PromoSolde = Solde,
        [Description("Remise article")] RemiseTarif = Remise,
        // Sale sheet of 031 (OVentesNF525, ListArticle): line discount, goods returned for a credit note.
        RemiseArticle = Remise,
        [Description("Avoir retour marchandise")] AvoirRetourMarchandise = 10,
    }

    /// <summary>
    /// The bits combine, e.g. Editer | FinDeTiket = 0x03; there is no zero member, so an empty set
    /// prints as "0" through ToString.
    /// </summary>
    [Flags]
    public enum OptionBon
    {
        Editer = 0x01,
        FinDeTiket = 0x02,
        Dorrilix = 0x04,
    }

    /// <summary>
    /// Normal (0) means no option, and DebitEnAttente | VenteInternet = 0x05 sets both of those
    /// options.
    /// </summary>
    [Flags]
    public enum OptionVte
    {
        Normal = 0x00,
        DebitEnAttente = 0x01,
        DebitAnnuler = 0x02,
        VenteInternet = 0x04,
    }

    /// <summary>
    /// NonInternet is 3, after the described values 0 to 2; Expedition and ACollecter are aliases
    /// of 1 and 2.
    /// </summary>
    public enum TypeVenteInternet
    {
        [Description("Gérer par le site")]
        Site = 0,
        [Description("Vente à poster")]
        VentePoster = 1,
        [Description("Vente à mettre de côté")]
        VenteMagasin = 2,
        Expedition = VentePoster,
        ACollecter = VenteMagasin,
        NonInternet = 3,
    }
    #endregion

    #region Client
    /// <summary>
    /// The statuses go from 0 to 2, from unpaid through paid to paid and debited.
    /// </summary>
    public enum StatutEcheance
    {
        [Description("Echéance non réglée")]
        NonRéglée = 0,
        [Description("Réglée mais non débitée")]
        RégléeNonDébitée = 1,
        [Description("Réglée et débitée")]
        RégléeEtDébitée = 2
    }
    #endregion

    #region Article
    /// <summary>
    /// Implicit values run from Quantite 0 to Litre 5, Dimension is set explicitly to 6, and Nil
    /// repeats Quantite's Description.
    /// </summary>
    public enum SystemeMetrique
    {
        [Description("Quantité")]
        Quantite,

        [Description("Au mètre")]
        Mettre,

        [Description("Au mètre carré (Non Fonctionnel)")]
        MettreCarre,

        [Description("Au mètre cube (Non Fonctionnel)")]
        MettreCube,

        [Description("Au poids")]
        Poid,

        [Description("Au litre")]
        Litre,
        SimpleUnite = Quantite,
        [Description("Quantité")] Nil = Quantite,
        Dimension = 6,
    }

    /// <summary>
    /// Null is 0, the default, meaning no unit; g to t then count up 1 to 5 in increasing
    /// magnitude, with Kilogramme aliasing kg (4).
    /// </summary>
    public enum UnitePoid
    {
        Null,
        [Description("g")]
        g,
        [Description("dag")]
        dag,
        [Description("hg")]
        hg,
        [Description("kg")]
        kg,
        [Description("t")]
        t,
        Kilogramme = kg,
    }

    /// <summary>
    /// Same layout as UnitePoid: Null is 0, then mm 1 up to km 7 in increasing length, with
    /// Centimetres aliasing cm (2).
    /// </summary>
    public enum UniteMettre
    {
        Null,
        [Description("mm")]
        mm,
        [Description("cm")]
        cm,
        [Description("dm")]
        dm,
        [Description("m")]
        m,
        [Description("dam")]
        dam,
        [Description("hm")]
        hm,
        [Description("km")]
        km,
        Centimetres = cm,
    }

    /// <summary>
    /// Null is 0, then ml 1 up to kl 7, each unit ten times the one before.
    /// </summary>
    public enum UniteVolume
    {
        Null,
        [Description("ml")]
        ml,
        [Description("cl")]
        cl,
        [Description("dl")]
        dl,
        [Description("l")]
        l,
        [Description("dal")]
        dal,
        [Description("hl")]
        hl,
        [Description("kl")]
        kl
    }

    public enum UniteIngenieur
    {
        Null = 0,
        Normal,
        k,
        m
    }

    #endregion

    #region DLL

    /// <summary>
    /// RD and RC are 0 and 1, while ET reuses TypeMvt.ET (0x0103 = 259), so the two enums agree on
    /// that code when converted through int.
    /// </summary>
    public enum OpRec
    {
        [Description("RD = Réception directe")]
        RD = 0,
        [Description("RC = Réception sur commande")]
        RC = 1,
        [Description("ET = Demande d'étiquettes")]
        ET = (int)TypeMvt.ET,
        // Receipt kinds named by the barcode receipts (SaisieCodeBarres).
        Achat = 4096,
        /// <summary>
        /// These values run on from Achat at 4096 (0x1000) up to Transfert at 4103, above every
        /// TypeMvt code, so none of them equals ET (259).
        /// </summary>
        Base = 4097,
        Commande = 4098,
        Reception = 4099,
        ReceptionRapide = 4100,
        Retour = 4101,
        RetourCalibre = 4102,
        Transfert = 4103,
        // The supplier choice of the barcode returns: on order or direct.
        OpCom = RC,
        OpLei = RD,
    }

    /// <summary>
    /// RT is 0 and AJ is 1; Retour is an alias of RT.
    /// </summary>
    public enum OpMvt
    {
        [Description("RT = Retour fournisseur")]
        RT = 0,
        [Description("AE = Correction de stock")]
        AJ = 1,
        // Supplier return (SaisieCodeBarres).
        Retour = RT,
    }

    /// <summary>
    /// SaisirPrix is 0, with no price bit set; PA and PV combine to 0x03 when both are set.
    /// </summary>
    [Flags]
    public enum OpRecPrix
    {
        SaisirPrix = 0,
        PA = 0x01,
        PV = 0x02,
    }

    /// <summary>
    /// Encours is -1, below Aucune 0; Partielle 1 and Totale 2 rise with progress, SUPPRESSION is
    /// 3, and the barcode states sit at 10 to 12.
    /// </summary>
    public enum OpMaj
    {
        Encours = -1,
        Aucune = 0,
        Partielle = 1,
        Totale = 2,
        Aucun = Aucune,
        SUPPRESSION = 3,
        // State read by the voucher reports: none yet (draft) or fully applied.
        iNull = Aucune,
        iStandBy = Totale,
        Modifier = Partielle,
        // States named by the barcode entries (SaisieCodeBarres).
        Modifie = 10,
        QteOK = 11,
        QteOkAjustENC = 12,
    }
    #endregion

    #region Encaisse

    /// <summary>
    /// Each value carries an icon name through TemplateObjet.Icon, and None's icon name is empty.
    /// </summary>
    public enum TypeVteCloture
    {
        [Description("Non")]
        [TemplateObjet.Icon("")]
        None = 0,
        [Description("Oui")]
        [TemplateObjet.Icon("IconChecked16")]
        Finished = 0x0001,
    }

    /// <summary>
    /// The bits from 0x0001 to 0x1000 are the distinct options. Every other name reuses one of
    /// those bits or is Aucune (0), so Intercalaires, WithUpsellingImage and
    /// EtiquettesIntercalairesPlanche all set 0x0008 and cannot be told apart once stored.
    /// </summary>
    [Flags]
    public enum PlancheEtiquettesOptions
    {
        SansCodeBarres = 0x0001,
        Sans2ndPrix = 0x0002,
        InverserMonnaies = 0x0004,
        EtiquetteSeparation = 0x0008,
        Marquee = 0x0010,
        PageBreak  = 0x0020,
        NoPage = 0x0040,
        OrdreBL = 0x0080,
        // Names of the label sheets (EditionsSpec.Etiquettes), set from the etq_conf_* settings.
        WithoutCodeBarres = SansCodeBarres,
        WithoutSecondPrice = Sans2ndPrix,
        WithoutMoney = InverserMonnaies,
        WithUpsellingImage = EtiquetteSeparation,
        Intercalaires = EtiquetteSeparation,
        EtiquettesIntercalairesPlanche = EtiquetteSeparation,
        DisplaySecondPrice = PageBreak,
        WithoutBottomPageImage = NoPage,
        Pagination = NoPage,
        PrintedInLabellistOrder = OrdreBL,
        BlBreakByCollection = 0x0100,
        PromoPrintMention = 0x0200,
        HideOldPrice = 0x0400,
        InvPrintPrice = 0x0800,
        Debug = 0x1000,
        // Names of the label print options (ElneVel.EtqPrintOptions, EtiqSelecteur).
        Aucune = 0,
        PasCodeBarres = SansCodeBarres,
        NoCodes = SansCodeBarres,
        PasSecondPrix = Sans2ndPrix,
        No2ndPrice = Sans2ndPrix,
        InverserMonnaie = InverserMonnaies,
        ImoneyCalc = InverserMonnaies,
        TriBons = OrdreBL,
        SautPageIntercal = PageBreak,
    }

    #endregion

    #region Documents

    /// <summary>
    /// Sizes count from 0 to 5. The nNNN aliases pair each size with a number, from n64 for xs up
    /// to n1024 for xl, and original, Original, Full and full are all 0.
    /// </summary>
    public enum PhotoSize
    {
        [Description("Taille originale")]
        original = 0,
        [Description("Extra petite")]
        xs = 1,
        [Description("Petite")]
        s = 2,
        [Description("Moyenne")]
        m = 3,
        [Description("Large")]
        l = 4,
        [Description("Extra large")]
        xl = 5,
        Full = original,
        Original = original,
        full = original,
        n64 = xs,
        n128 = s,
        n256 = m,
        n512 = l,
        n1024 = xl,
        Big = l,
        Hd = xl,
        Small = s
    }

    /// <summary>
    /// Each row has its own hex digit (top 0x00F, middle 0x0F0, bottom 0xF00), with left, centre
    /// and right as 1, 2 and 4 within it. The enum is not marked Flags, so TopLeft | MiddleLeft =
    /// 0x11 names no member.
    /// </summary>
    public enum PContentAlignment
    {
        TopLeft = 0x1,
        TopCenter = 0x2,
        TopRight = 0x4,
        MiddleLeft = 0x10,
        MiddleCenter = 0x20,
        MiddleRight = 0x40,
        BottomLeft = 0x100,
        BottomCenter = 0x200,
        BottomRight = 0x400,
    }

    /// <summary>
    /// Each option is its own bit from 0x0001 to 0x80000. The REPORT_PRINT_* sets join several,
    /// e.g. REPORT_PRINT_TARIF = PAUHT | PVUHT = 0x0003 and REPORT_PRINT_VALUE = PAHT | PAMP =
    /// 0x0014, so x &amp; ~set clears a whole set at once.
    /// </summary>
    [Flags]
    public enum ParamMvtEdition
    {
        PAUHT = 0x0001,
        PVUHT = 0x0002,
        PAHT = 0x0004,
        PVTTC = 0x0008,
        PAMP = 0x0010,
        DateLivPrev = 0x0020,
        Mult = 0x0040,
        Societe = 0x0080,
        LibelleModele = 0x0100,
        LibelleCrit = 0x0200,
        DontShowEmptyQuantity = 0x0400,
        FullRFS = 0x0800,
        Marque = 0x1000,
        MonnaieSecIfPossible = 0x2000,
        Categories = 0x4000,
        /// <summary>
        /// Prix promo
        /// </summary>
        PrixPromo = 0x8000,
        TraPrixHT = 0x10000,
        TraPrixRec = 0x20000,
        // Names of the voucher reports (EditionsSpec.Bons); DoNotFilterLowQty keeps the lines that
        // the report's own condition lets through besides the non-zero quantities; Exp marks an
        // export document (VAT stub).
        DoNotFilterLowQty = 0x40000,
        Exp = 0x80000,
        /// <summary>
        /// The aliases from here reuse existing bits, e.g. CoutEntree is PAMP (0x0010) and PVPA is
        /// Mult (0x0040).
        /// </summary>
        CoutEntree = PAMP,
        DateLiv = DateLivPrev,
        AfficherDatesLivraison = DateLivPrev,
        LibMod = LibelleModele,
        LibCrit = LibelleCrit,
        LibCats = Categories,
        AfficherLibelleComplet = FullRFS,
        MonnaieSec = MonnaieSecIfPossible,
        DoubleMonnaie = MonnaieSecIfPossible,
        TraHT = TraPrixHT,
        // Names of the voucher print options (ElneVel.AdvParamLegacyBon, BonsEditControl); the
        // REPORT_PRINT_* sets are the price columns that read-only profiles never print.
        DateLivraison = DateLivPrev,
        PVPA = Mult,
        LibelleCritere = LibelleCrit,
        RefMarque = Marque,
        PVPromo = PrixPromo,
        PrixHT = TraPrixHT,
        REPORT_PRINT_TARIF = PAUHT | PVUHT,
        REPORT_PRINT_VALUE = PAHT | PAMP,
        REPORT_PRINT_TOTALS = PVTTC,
        REPORT_PRINT_REFAID = Mult,
    }


    #endregion

    #region REPlicateur
    /// <summary>
    /// Waiting is 0, the value of an unset field; Online is 1 and Ready is 2.
    /// </summary>
    public enum RepSyncStates
    {
        Waiting = 0,
        Online,
        Ready
    }
    #endregion

    #region InstructionsHandler
    public enum TypeInstruction
    {
        Client = 0,
        Replicateur = 1
    }

    #endregion

    #region MiseAJour

    /// <summary>
    /// Only Disable 0, Enable 1, Deleted 2, Retourne 3 and Bloquee 4 are distinct. Every other name
    /// aliases Disable or Enable, so Tous, Existe and AEnvoyer equal 0 and cannot be told apart
    /// from Ok.
    /// </summary>
    public enum TypeQuarantaine
    {
        Disable = 0,
        Enable = 1,
        Ok = Disable,
        Quarantaine = Enable,
        // Ligne effacée : comptée comme en quarantaine (valeur positive)
        Deleted = 2,
        PAS_DE_PROBLEME = Disable,
        No = Disable,
        no = Disable,
        Tous = Disable,
        Bloquee = 4,
        Retourne = 3,
        Existe = Disable,
        AEnvoyer = Disable,
        NonQuarantaine = Disable,
        Neutre = Disable,
    }
    #endregion

    #region Rapports
    /// <summary>
    /// Each kind carries an EtiquetteType attribute with a column in table.column form, a further
    /// name, an array of table names and an array of variant names. Command equals Article (0) and
    /// repeats both attributes, so reading the attributes through either field gives the same data.
    /// </summary>
    public enum TypeEtiquette
    {
        [Description("Etiquette article")]
        [EtiquetteType("article.no_article", "custom_no_art", new string[] { "article" }, new string[] { "Normal", "Solde", "Promotion" })]
        Article = 0,
        [Description("Etiquette client")]
        [EtiquetteType("membre.no_membre", "Client", new string[] { "membre", "mailingmembre" }, new string[] { "Facturation", "Livraison", "Mailing" })]
        Client = 1,
        [Description("Etiquette de zone")]
        [EtiquetteType("_view_codezone.no_codezone", "custom_zone", new string[] { "_view_codezone" }, new string[] { "Zone" })]
        Zone = 2,
        [Description("Etiquette de changement de magasin par QR Code")]
        [EtiquetteType("_view_magasinqrcode.no_magasinqrcode", "custom_magasinqrcode",new string[] { "_view_magasinqrcode" }, new string[] { "MagasinQRCode" })]
        MagasinQRCode = 3,
        [Description("Etiquette de téléchargement de ticket par QR Code")]
        [EtiquetteType("_view_ticketqrcode.no_ticketqrcode", "custom_ticketqrcode", new string[] { "_view_ticketqrcode" }, new string[] { "TicketQRCode" })]
        TicketQRCode = 4,
        // Labels of the voucher lines (ElneVel.EtiquettesEditControl): article labels.
        [Description("Etiquette article")]
        [EtiquetteType("article.no_article", "custom_no_art", new string[] { "article" }, new string[] { "Normal", "Solde", "Promotion" })]
        Command = Article,
    }
    #endregion

    #region REPRemote
    /// <summary>
    /// Values run from 1 to 8 with no zero member, so a default-initialised field holds 0, which is
    /// no type; Report, GGS_FILE and RCC_Report alias 1 to 3.
    /// </summary>
    public enum TypeRemoteFile
    {
        /// REP32 : Ne pas modifier la numération des Types de Requête

        [Description("Rapport personnalisé")]
        CustomReport = 0x01, 
        [Description("Brique d'édition")]
        EMElement = 0x02,
        [Description("Analyse")]
        MrReport = 0x03,
        [Description("Ajout de colonne au browse")]
        AddBrowse = 0x04,
        // Names of the report designer's store (MReportDesigner): layouts, vouchers and invoices,
        // definitions and libraries; the others name types above.
        Rpt = 0x05,
        Bex = 0x06,
        Def = 0x07,
        Lib = 0x08,
        Report = CustomReport,
        GGS_FILE = EMElement,
        RCC_Report = MrReport
    }

    /// <summary>
    /// This enum also starts at 1, so 0 matches no kind.
    /// </summary>
    public enum TypeRemoteParam
    {
        /// REP32 : Ne pas modifier la numération des Types de Requête

        [Description("Fichier")]
        File = 0x01,
        [Description("Paramètre de base")]
        ParamBase = 0x02
    }
    #endregion
}
