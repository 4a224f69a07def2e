using System;

namespace IOLicence
{
    /// <summary>
    /// Every member has an explicit value, so reordering or inserting members leaves the existing
    /// numbers unchanged. Obsolete members keep their numbers instead of being deleted. Giving a
    /// new member a number already in use makes the two compare equal and parse as one another. The
    /// Description attributes hold the display text, so renaming a member does not change what is
    /// shown.
    /// </summary>
    public enum IOLicenceOptions
    {
        /// <summary>
        /// Version de la licence
        /// </summary>
        [System.ComponentModel.Description("Version de la licence")]
        Version = 0,

        /// <summary>
        /// Une phrase aléatoire
        /// </summary>
		[System.ComponentModel.Description("Une phrase aléatoire pour la vérification par internet")]
        Passphrase = 1,

        /// <summary>
        /// Version accordée
        /// </summary>
		[System.ComponentModel.Description("Version accordée")]
        Release = 2,

        /// <summary>
        /// Version maximale du produit (KIND|MAJOR.MINOR.PATCH)
        /// </summary>
        [System.ComponentModel.Description("Version accordée (plus précis)")]
        MaxVersion = 3,
        
        /// <summary>
        /// Numéro de la licence
        /// </summary>
		[System.ComponentModel.Description("Numéro de la licence")]
        Serial = 4,

        /// <summary>
        /// Nom du propriétaire
        /// </summary>
		[System.ComponentModel.Description("Propriétaire")]
        Name = 5,

        /// <summary>
        /// Nombre de boutiques/magasins
        /// </summary>
		[System.ComponentModel.Description("Nombre de boutiques/magasins")]
        NbMagasins = 6,

        /// <summary>
        /// Nombre de jetons caisse
        /// </summary>
		[System.ComponentModel.Description("Nombre de jetons caisses")]
        NbCaisses = 7,

        /// <summary>
        /// Nombre de jetons de gestion
        /// </summary>
        [System.ComponentModel.Description("Nombre de jetons de postes de gestion")]
        NbPosteGestions = 8,

		/// <summary>
		/// Nombre de jetons de consultation
		/// </summary>
		[System.ComponentModel.Description("Nombre de jetons de postes de consultation")]
        NbPosteConsultations = 9,

		/// <summary>
		/// Nombre de jetons de showroom
		/// </summary>
		[System.ComponentModel.Description("Nombre de jetons de showroom")]
        NbShowRooms = 10,

		/// <summary>
		/// Nombre de jetons console
		/// </summary>
		[System.ComponentModel.Description("Nombre de poste consoles")]
        NbConsoles = 11,

		/// <summary>
		/// Option de site internet
		/// </summary>
		[System.ComponentModel.Description("Option de site internet")]
		[Obsolete]
		OptionSiteInternet = 12,

		/// <summary>
		/// Option d'exportation des éléments d'éditions modifiés
		/// </summary>
		[System.ComponentModel.Description("Option d'exportation des éléments d'éditions modifiés")]
        OptionExportEditionElements = 13,

        /// <summary>
        /// Nombre de réplicateurs autorisés
        /// </summary>
        [System.ComponentModel.Description("Nombre de réplicateurs autorisés")]
        OptionNbReplicateurs = 14,

		/// <summary>
		/// Option de création d'étiquette
		/// </summary>
		[System.ComponentModel.Description("Option de création d'étiquettes")]
		[Obsolete("Utiliser les nouvelles options pour le format et les données !")]
		OptionCreateEtiquette = 15,

        /// <summary>
        /// Option pour pocketPC
        /// </summary>
        [System.ComponentModel.Description("Pocket PC")]
		OptionPocketPC = 16,

        /// <summary>
        /// Option pour portable d'inventaire
        /// </summary>
        [System.ComponentModel.Description("Portable d'inventaire")]
		OptionPortableInvent = 17,

		/// <summary>
		/// Option pour l'importation d'inventaire
		/// </summary>
		[System.ComponentModel.Description("Importation d'inventaires")]
		OptionImportInvent = 18,

        /// <summary>
        /// Option pour la création d'exportations de données à destination d'autres applications (SQL)
        /// </summary>
        [System.ComponentModel.Description("Exportation de données via SQL")]
        PluginDataExport = 19,

		/// <summary>
		/// Option pour la création d'exportations de données à destination d'autres applications (CSV)
		/// </summary>
		[System.ComponentModel.Description("Exportation de rapports en csv")]
		OptionCsvExportReports = 20,

		/// <summary>
		/// Option pour la création d'importations de données (CSV)
		/// </summary>
		[System.ComponentModel.Description("Importation de données")]
        PluginDataImport = 21,

        /// <summary>
        /// Fonctionnalités spécifiques accordées
        /// </summary>
        [System.ComponentModel.Description("Spécifiques accordés")]
        Specifics = 22, 

		/// <summary>
		/// Option de compteurs de passages
		/// </summary>
		[System.ComponentModel.Description("Compteurs de passages")]
		OptionCompteursPassages = 23,

        /// <summary>
        /// Nombre de jetons de console depuis polaris négoce
        /// </summary>
        [System.ComponentModel.Description("Nombre de jetons de consoles négoces")]
        NbNegoces = 24,

        /// <summary>
        /// Date d'epiration
        /// </summary>
        [System.ComponentModel.Description("Expiration de la licence")]
        ExpirationDate = 25,

        /// <summary>
        /// Option pour la tarification multiple
        /// </summary>
        [System.ComponentModel.Description("Tarifications multiples")]
        OptionMultiTarification = 26,

        /// <summary>
        /// Option IPS Store (le successeur de IPS)
        /// </summary>
        [System.ComponentModel.Description("Option iPolaris Store")]
        [Obsolete]
        OptionIPolarisStore = 27,

        /// <summary>
        /// Option autorisant le lancement de l'interface web
        /// </summary>
        [System.ComponentModel.Description("Interface web")]
        [Obsolete]
        OptionElectryon = 28,

        /// <summary>
        /// URL du proxy à utiliser pour accès données avec le central
        /// </summary>
        [System.ComponentModel.Description("Proxy lors des synchronisations")]
        BddProxy = 29,

        /// <summary>
        /// URL SQL permettant l'exportation des données
        /// </summary>
        [System.ComponentModel.Description("Sauvegardes Polaris en ligne")]
        BddRemoteSave = 30,

		/// <summary>
		/// Option autorisant le lancement du pont PrestaShop
		/// </summary>
		[System.ComponentModel.Description("Pont PrestaShop")]
        [Obsolete]
        OptionPrestaShop = 31,

        /// <summary>
        /// Option pour les listes
        /// </summary>
        [System.ComponentModel.Description("Listes de licences")]
        Lists = 32,

		/// <summary>
		/// Option de modification du format d'étiquettes
		/// </summary>
		[System.ComponentModel.Description("Option de modification de format d'étiquettes")]
		OptionFormatEtiquette = 33,

		/// <summary>
		/// Option de modification des données apparaissant sur les étiquettes
		/// </summary>
		[System.ComponentModel.Description("Option de modification de données des étiquettes")]
		OptionDonneesEtiquette = 34,

        /// <summary>
        /// Nombre de sites internet IPS autorisés
        /// </summary>
        [System.ComponentModel.Description("Nombre d'API WebConnect autorisées")]
        NbSitesInternetIPS = 35,

        /// <summary>
        /// Nombre de sites internet de consultation autorisés
        /// </summary>
        [System.ComponentModel.Description("Nombre de sites de consultations autorisés")]
        NbSitesInternetConsultation = 36,

        /// <summary>
        /// Nombre de sites internet Prestashop autorisés
        /// </summary>
        [System.ComponentModel.Description("Nombre de sites Prestashop autorisés")]
        NbSitesInternetPrestashop = 37,

        /// <summary>
        /// Nombre de sites internet autres autorisés
        /// </summary>
        [System.ComponentModel.Description("Nombre de sites autres autorisés")]
        NbSitesInternetExternes = 38,

        /// <summary>
        /// Nombre de sites à connecter en méta-central
        /// </summary>
        [System.ComponentModel.Description("Nombre de connexions autorisées au méta-Central")]
        NbMetaCentral = 39,

        AuthExportElement = 40,
        CBar_OplPhlAuAvion = 41,
        CodeOuEmail = 42,
        ExtractionSued = 43,
        ExtractionSurPhotos = 44,
        FULLCORE_CRON = 45,
        GenerateurOPL = 46,
        InventoryPortable = 47,
        LiApplicationStudio = 48,
        MaximumDiffusionAccess = 49,
        MaximumDiffusionCatalogAccess = 50,
        MaximumParallelAccess = 51,
        MaximumPieChartAccess = 52,
        None = 53,
        OPTION_MULTIDICTIONNAIRE = 54,
        Optio025_InventairesCodeBarre = 55,
        PortableInventaire = 56,
        Referencier2 = 57,
        SaisieCodeBarr = 58,
        TarificationSup = 59,
        WSUP = 60,
        WithQuarantineOption = 61,
        iPANIER_IMPORT_MAG_1 = 62,
        inventaire = 63,
        optRestoESpace = 64,
	}

	/// <summary>
	/// Type de jetons disponibles de l'application
	/// </summary>
	[System.ComponentModel.Description("Type de jetons disponibles de l'application")]
	public enum TokenKind
	{
        /// <summary>
        /// Poste caisse
        /// </summary>
        [System.ComponentModel.Description("Caisse")]
        Caisse = 0,

        /// <summary>
        /// Central
        /// </summary>
        [System.ComponentModel.Description("Central")]
        Central = 1,

		/// <summary>
		/// Poste de gestion
		/// </summary>
		[System.ComponentModel.Description("Poste de gestion")]
		Gestion = 2,

		/// <summary>
		/// Poste console
		/// </summary>
		[System.ComponentModel.Description("Console")]
		Console = 3,

		/// <summary>
		/// Showroom
		/// </summary>
		[System.ComponentModel.Description("Showroom")]
		Showroom = 4,

		/// <summary>
		/// Poste consultation
		/// </summary>
		[System.ComponentModel.Description("Poste de consultation")]
		Consultation = 5,

        /// <summary>
        /// Console depuis Polaris négoce
        /// </summary>
        [System.ComponentModel.Description("Console de négoce")]
        Negoce = 6,

        Administratif = 7,
        Administrator = 8,
        Directeur = 9,
        EQUIPE = 10,
        National = 11,
        NiveauAccesPoste = 12,
        None = 13,
        Professional = 14,
        Profil = 15,
        READER = 16,
        Revendeur = 17,
        Root = 18,
        Software = 19,
        Supervisor = 20,
        Telecharg = 21,
        Web = 22,
        _NoKind = 23,
	}

    /// <summary>
    /// Etat du jetons
    /// </summary>
    [Flags]
    public enum TokenState
    {
        /// <summary>
        /// TokenState is a [Flags] enum, so each member must be a distinct power of two. Test a
        /// state with HasFlag or a bit mask rather than ==, because a token carrying ReplaceMode
        /// fails an equality test against Available or Used alone. No member is 0, so
        /// default(TokenState) matches no named state and prints as "0".
        /// </summary>
        Available = 1,
        /// <summary>
        /// Available (1) and Used (2) are separate bits, so nothing in the type stops both being
        /// set at once. Any rule that they are exclusive must be kept by the code that assigns
        /// them.
        /// </summary>
        Used = 2,
        /// <summary>
        /// ReplaceMode sits on its own bit (8), so it can be combined with the other states: Used |
        /// ReplaceMode gives 10, and ToString() on it yields "Used, ReplaceMode". The bit for 4 has
        /// no name, so a stored value with that bit set prints as a bare number.
        /// </summary>
        ReplaceMode = 8, // Rajoute un état replace mode pour le poste a remplacer lors d'un changement de matériel (ex:Replacement)
    }

    /// <summary>
    /// Option de modification de la date d'expiration, de début ou de fin de la licence
    /// </summary>
    public enum OptionModifierType
    {
        /// <summary>
        /// Values start at 1 and no member is 0, so default(OptionModifierType) or an uninitialised
        /// field matches neither ValidUntil nor ValidSince. A switch over this type needs a default
        /// branch for that case.
        /// </summary>
        ValidUntil = 1, // Permet de rajouter un mois d'expiration sur un jeton (ex  : 2016/12/31)
        /// <summary>
        /// ValidSince and ValidUntil are plain distinct values, not flags. ValidUntil | ValidSince
        /// gives 3, which is not a defined member.
        /// </summary>
        ValidSince = 2, // Permet de rajouter un mois de début au jeton (ex  : 2016/01/01)
    }
}
