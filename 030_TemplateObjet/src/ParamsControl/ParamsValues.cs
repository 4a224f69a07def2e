using IOLicence;
using System;
using System.ComponentModel;
using System.Drawing;
using TemplateObjet.Editors;
using TemplateObjet.SystemCaches;
using static System.Net.Mime.MediaTypeNames;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Type d'emplacement de stockage de paramétres
    /// </summary>
    public enum ParamLocation
    {
        /// <summary>
        /// N'importe ou
        /// </summary>
        AllParam = -1,
        /// <summary>
        /// Paramètre spécifique à un compte utilisateur
        /// </summary>
        CurrentProfil = ELocation.CurrentProfil,
        /// <summary>
        /// Tous les profils qui appartiennent au même site d'usage que le profil actif
        /// </summary>
        CurrentProfilForThisSite = ELocation.CurrentProfilForThisSite,
        /// <summary>
        /// Paramètre spécifique à une machine
        /// </summary>
        CurrentMachine = ELocation.CurrentMachine,
        /// <summary>
        /// même numéro de magasin
        /// </summary>
        CurrentSite = ELocation.CurrentSite,
        /// <summary>
        /// Globaux à tous les utilisateur de la base
        /// </summary>
        CurrentBase = ELocation.CurrentBase,
        /// <summary>
        /// Paramètre situé coté serveur
        /// </summary>
        RemoteConfig,

        /// <summary>
        /// Paramètre gardé hors des exports de paramètres.
        /// </summary>
        HideExport,

        /// <summary>
        /// Noms des emplacements employés par les plug-ins.
        /// </summary>
        USER = CurrentProfil,
        User = CurrentProfil,
        PResource = CurrentProfil,
        NETWORK = CurrentMachine,
        NetworkParams = CurrentMachine,
        SERVICE = CurrentSite,
        GLOBAL = CurrentBase,
        Systeme = RemoteConfig,
        Local = CurrentMachine,
        Normal = CurrentMachine,
        Station = CurrentMachine,
        Poste = CurrentMachine,
        Dossier = CurrentBase,
        Database = CurrentBase,
        Autre = CurrentSite,
        // Locations of the custom reports: user (registry or profile) and database; the three
        // together give the database level.
        userprofil = CurrentProfil,
        registry_user = CurrentProfil,
        database = CurrentBase,
        // Display locations named by the report plug-in (EditionsSpec): shown to everyone or to
        // managers and kept for the base, printer settings kept for the machine, report slots.
        Everywhere = CurrentBase,
        Managers = CurrentBase,
        Print = CurrentMachine,
        CustomReport = CurrentBase,
        // Locations named by the report designer (MReportDesigner): the base, the server side.
        Global = CurrentBase,
        Serveur = RemoteConfig,
        Base = CurrentBase,
        local = CurrentMachine,
        // Locations named by the hardware settings (ImpressionDirect): per store, per item (kept for the base).
        Magasin = CurrentSite,
        Article = CurrentBase,
    }

    /// <summary>
    /// Type de paramètre de l'application client. 
    /// </summary>
    public enum ParamType
    {
        /// <summary>
        /// Paramètre simple de type Bool
        /// </summary>
        Bool,
        Boolean = Bool,

        /// <summary>
        /// Paramètre simple de type texte
        /// </summary>
        Text,
        String = Text,

        /// <summary>
        /// Paramètre simple de type texte, Masqué
        /// </summary>
        Password,

        /// <summary>
        /// Paramètre simple de type Integer
        /// </summary>
        Integer,

        /// <summary>
        /// Paramètre simple de type  Decimal
        /// </summary>
        Decimal,

        /// <summary>
        /// Paramètre simple de type Date
        /// </summary>
        Date,

        /// <summary>
        /// Paramètre simple texte avec liste de choix de temps
        /// </summary>
        Time,

        /// <summary>
        /// Paramètre spécifique pour la sélection d'une couleur
        /// </summary>
        Color,

        /// <summary>
        /// Paramètre spécifique pour la sélection d'une police
        /// </summary>
        Font,

        /// <summary>
        /// Paramètre spécifique pour la sélection d'une enum 
        /// </summary>
        Enum,

        /// <summary>
        /// Paramètre de selection de Pays
        /// </summary>
        Pays,

        /// <summary>
        /// Paramètre de selection d'un magasin
        /// </summary>
        Magasin,

        /// <summary>
        /// Paramètre de selection d'une monnaie (Dollar, €, autres)
        /// </summary>
        Monnaie,

        /// <summary>
        /// Paramètre de selection de barème tarifaire
        /// </summary>
        TarificationObselect,

        /// <summary>
        /// Paramètre spécifique de selection d'une énumération dans une liste
        /// </summary>
        Collection,

        /// <summary>
        /// Paramètre de selection d'une societé
        /// </summary>
        Societe,

        /// <summary>
        /// Paramètre de selection d'un dépot
        /// </summary>
        Depot,

        /// <summary>
        /// Paramètre de selection d'un répertoire
        /// </summary>
        Repertoire,

        /// <summary>
        /// Selection Sélection de jour
        /// </summary>
        SelectJour,

        /// <summary>
        /// Arrondi
        /// </summary>
        Arrondi,

        /// <summary>
        /// Zone texte pour la saisie de commentaire
        /// </summary>
        Memo,

        /// <summary>
        /// Sélection d'un caissier
        /// </summary>
        Caissier,

        /// <summary>
        /// Liste de multiple de choix
        /// </summary>
        MultiList,

        /// <summary>
        /// Sélection d'un code taxe
        /// </summary>
        Taxe,

        /// <summary>
        /// Sélection d'un type de carte
        /// </summary>
        TypeCarte,

        /// <summary>
        /// Sélection d'un type de port
        /// </summary>
        TypePort,

        /// <summary>
        /// Sélection d'un type de claviers
        /// </summary>
        TypeClaviers,

        /// <summary>
        /// Sélection d'un clavier Tactile
        /// </summary>
        ClaviersTactile,

        /// <summary>
        /// Saisie d'un point (x,y)
        /// </summary>
        Point,

        /// <summary>
        /// Paramêtres Auto afficher
        /// </summary>
        AutoParametre,

        /// <summary>
        /// Multi-Liste de valeurs TREIsElement
        /// </summary>
        SortedMultiList,

        /// <summary>
        /// Etiquette Client
        /// </summary>
        EtiquetteClient,

        /// <summary>
        /// Plan Achat
        /// </summary>
        PlanAchat,

        /// <summary>
        /// Afficheur Client
        /// </summary>
        Afficheur,

        /// <summary>
        /// Url Site internet
        /// </summary>
        SiteInternet,

        /// <summary>
        /// Etiquette
        /// </summary>
        Etiquette,

        /// <summary>
        /// Grille de taille
        /// </summary>
        GrilleTaille,

        /// <summary>
        /// Saison Creation, modification
        /// </summary>
        Saison,

        /// <summary>
        /// Type De Port Eltron
        /// </summary>
        TypePortEltron,

        /// <summary>
        /// Etat personnalisé ou Rapport personnalisé
        /// </summary>
        CustomReport,

        /// <summary>
        /// Type Port tiroir
        /// </summary>
        TypePortTiroir,

        /// <summary>
        /// Decimal 6 digit
        /// </summary>
        Decimal6,

        /// <summary>
        /// Impriment
        /// </summary>
        Printer,

        /// <summary>
        /// These kinds were added after Printer; inserting values earlier in the list would shift
        /// every stored number.
        /// </summary>
        SousFamille,

        /// <summary>
        /// A second sorted multi-list kind, kept separate from SortedMultiList.
        /// </summary>
        SortedMultiList2,

        Filtre,

        /// <summary>
        /// Objet sérialisé en XML
        /// </summary>
        XMLObject,

        /// <summary>
        /// Chemin d'un fichier
        /// </summary>
        FilePath,

        /// <summary>
        /// Date et heure tenues à jour par une tâche
        /// </summary>
        AutoDateTime,

        /// <summary>
        /// Noms des types employés par les plug-ins.
        /// </summary>
        boolean = Bool,
        LogicalYesNo = Bool,
        TypeBool = Bool,
        INTEGER = Integer,
        TypeInt = Integer,
        COLOR = Color,
        FONT = Font,
        STRING = Text,
        REALTIMELIST = Enum,
        Booleen = Bool,
        Texte = Text,
        Entier = Integer,
        MotDePasse = Password,
        query_uid = CustomReport,
        List = Text,
        AvBool = Bool,
        Option = Bool,
        GridTaille = GrilleTaille,
        ParamGT = GrilleTaille,
        ParamEtiquette = Etiquette,
        ParamSaison = Saison,
        // Types named by the hardware settings (ImpressionDirect).
        Logic = Bool,
        ComPort = TypePort,
        ComPortEltron = TypePortEltron,
        TiroirPort = TypePortTiroir,
        Affiche = Afficheur,
        RegroupementTicket = Enum,
    }

}

namespace TemplateObjet.ParamsControl.TypeParametre
{

    /// <summary>
    /// Type de Packages de icones utilisé
    /// </summary>
    public enum IconPacks
    {
        /// <summary>
        /// Icone Packs interne de la séquence
        /// </summary>
        [TemplateObjet.ParamsControl.TypeParametre.IconPackDll("IconPack")]
        [Description("Thème par défaut")]
        Normal,
    }

}
