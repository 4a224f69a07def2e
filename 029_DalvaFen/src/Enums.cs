using System;
using System.ComponentModel;

using TemplateObjet;

namespace DalvaFen
{
	/// <summary>
	/// Values stored as integers; keep Non at 0 as the default.
	/// </summary>
	public enum CarteDefaut
	{
		/// <summary>
		/// Indiquer que l'on n'est pas encore certain de l'origine d'une carte, il faudra eventuellement attendre d'autres événements.
		/// </summary>
		[Description("Non")]
		Non = 0,
		/// <summary>
		/// La carte part en anomalie tout de suite.
		/// </summary>
		[Description("Oui")]
		Oui = 1,
		OuiDefectueux = Oui,
	}

	/// <summary>
	/// Indique quel traitement doit être appliqué aux chaines lors d'un gel dans liste de saisie.
	/// </summary>
	public enum ColumnCasing
	{
		/// <summary>
		/// Rien ne sera appliqué
		/// </summary>
		Lower,
		/// <summary>
		/// Premiere lettre toujours en majuscule
		/// </summary>
		Normal,
		/// <summary>
		/// Tout en majuscule
		/// </summary>
		Upper,
		/// <summary>
		/// Gestion spécifiques des Noms propres (NOM Prénom)
		/// </summary>
		Style,
		/// <summary>
		/// Ajout d'un traitement spécifiques NOM propres (NOM Prénom) et recherche des saint dans leurs libellés
		/// </summary>
		StylePrenom,
		/// <summary>
		/// Date, + recherche de similitude pour correction auto
		/// </summary>
		Date,
		/// <summary>
		/// Date et Heures, + recherche de similitude pour correction auto
		/// </summary>
		DateTime,
		/// <summary>
		/// Idem DateTime mais gère le CorrectDate du RepControlGrid
		/// </summary>
		LocalizedDateTime,
		/// <summary>
		/// Heure uniquement
		/// </summary>
		Heure,
		/// <summary>
		/// Numérique
		/// </summary>
		Numeric,
		/// <summary>
		/// Entier
		/// </summary>
		Entier,
		/// <summary>
		/// Monnaie, sans le symbole de la monnaie
		/// </summary>
		Monetaire,
		/// <summary>
		/// Pourcentage
		/// </summary>
		Pourcentage,
		/// <summary>
		/// Procédure alphabetique
		/// </summary>
		ProcString,
		/// <summary>
		/// Procédure numérique
		/// </summary>
		ProcNumeric,
		/// <summary>
		/// Procédure pour GT
		/// </summary>
		ProcGT,
		/// <summary>
		/// Case à cocher en log
		/// </summary>
		Boolean,
		/// <summary>
		/// Selon un type rendu en RepGestionBase
		/// </summary>
		SelonType,
		/// <summary>
		/// Numérique avec au minimum '0'
		/// </summary>
		Numeric0,
		/// <summary>
		/// Entier avec au minimum '0'
		/// </summary>
		Entier0,
		/// <summary>
		/// Durée heures/minutes
		/// </summary>
		Duree,
		/// <summary>
		/// Texte + gestion d'ordre
		/// </summary>
		StringOrdre,
		/// <summary>
		/// nombre décimale rendu en string
		/// </summary>
		ProcMonnaies,
		/// <summary>
		/// Affiche date complète si différent du jour
		/// </summary>
		DateSiFuture,
		/// <summary>
		/// Texte + gestion d'ordre ou Numérique
		/// </summary>
		StringOrdreNumeric,
		// Formats of the list columns (Listes, Browse).
		NestedListView,
		SymboleMonetaire,
		DateHeure,
		M_Decimal,
		M_Entier,
		M_Monaie,
		M_Pourcentage,
		M_String,
		DateCivil,
		DateCourte,
		DateToCalculer,
		DefiniChaine,
		DefiniChaineIn,
		FullDate,
		Integer,
		Logical,
		Long,
		MasquerCM,
		Monaie,
		PriceD,
		PriceK,
		PriceT,
		PriceTTC,
		PriceU,
		Real,
		ShortDate,
		ShortTime,
		TauxEuros,
		Time,
		Defaut,
		M_Autocomplete,
		M_CheckBox,
		Masquer,
		Montant,
		PeriodeMois,
		Poids,
		Prix,
		PrixVrac,
		ArticleComplet,
		ArticlePersoComplet,
		CaseEtPrenom,
		Casse,
		CheckBox,
		DateTimeLocal,
		Decimal,
		DerramageProcedure,
		Double,
		DoubleSI0,
		EntierSI0,
		InsensitiveCase,
		LigneComplet,
		Majuscule,
		Minuscule,
		MonetaireAffiche,
		MonetaireFrancFrancais,
		MonetaireFrancOrigine,
		PrixVente,
		Procedure,
		ProcedureDonnee,
		ProcedureMemo,
		ProcedureObject,
		QuantiteEntiere,
		Secondes,
		String,
		// Formats of the input controls' columns (AvTextBox).
		Jour4,
		NombreEntier,
		Euro,
		Force,
		IntAvecSeparationDeMilliers,
		PlainNoCase,
		// Formats of the report designer's columns (MReportDesigner): left as they are, first letter
		// up, text, date and time, yes/no.
		InhibitsCasing = Lower,
		NOCHANGE = Lower,
		NoChange = Lower,
		Standard = Lower,
		System = Lower,
		Capitalize = Normal,
		CapsEachWord = Normal,
		FirstCap = Normal,
		FirstLetter = Normal,
		INITIALE_MAJUSCULE_PHRASE = Normal,
		CASINGSTRING = String,
		CASINGDATETIME = DateHeure,
		CASINGVRAIFAUX = Boolean,
		// Formats of the cron-task and print-preparation lists (ElneVel): Liste, Title and Majuscules
		// are columns shown by their procedure.
		Liste = Procedure,
		AllLower = Lower,
		Title = Procedure,
		Majuscules = Procedure,
		Numero = Integer,
		UpperCase = Upper,
		// Formats of the sales lists and statistics (Ventes).
		CAP = Upper,
		UC = Upper,
		Minuscules = Lower,
		Pascal = Normal,
		FirstPetit = Normal,
		PremiereMajuscule = Normal,
		Texte = String,
		Texte_Centre,
		// The tree column of the sales list holds the text of each level (day, store, till).
		ET = String,
		Money = Monetaire,
		MoneyHT = Monetaire,
		// The payments grid of the till (031 BReglementVente): amounts formatted by the column's procedure.
		EuroAvecMonnaie = ProcedureObject,
		// The enumeration lists (018 BListeEnum): each value shown by the column's procedure.
		Enum = ProcedureDonnee,
		Nombre = Numeric,
		Number = Numeric,
		Percent = Pourcentage,
		// Formats of the customer lists (Clients).
		BINAIRE = Boolean,
		Checkbox = Boolean,
		CODEMAG = ProcString,
		CONST = ProcString,
		MOYEN = ProcString,
		NumEnumToLib = ProcString,
		DATE = Date,
		TypeDate = Date,
		DateHeavy = DateTime,
		FIRSTCAP = Normal,
		NORMAL = Normal,
		PREMIEREMAJUSCULE = Normal,
		MAJUSCULE = Upper,
		TOUTMAJUSCULE = Upper,
		NOMPROPRE = Style,
		NUMERIQUE2ENT = Entier,
		numérique = Numeric,
		TypeChiffre2 = Numeric,
		Price = Monetaire,
		pourcent = Pourcentage,
		TypeTexte = Lower,
		// Formats named by the barcode entry lists (SaisieCodeBarres).
		Code = 1000,
		DateShort = 1001,
		Del_ = 1002,
		InitCap = 1003,
		LOWER_CASE = 1004,
		MultiChoix = 1005,
		Normal3 = 1006,
		NumeriqueNormal = 1007,
		ProcStyle = 1008,
		Titre = 1009,
		ToupperAll = 1010,
		Transform = 1011,
		ccUpper = 1012,
		date = 1013,
		numeric = 1014,
		// Formats of the customer screens (Clients).
		PadLeftZero7 = 1015,
		ftNumeric = Numeric,
		ftInteger = Integer,
		ftDecimal = Decimal,
		ftDate = Date,
		ftDateTime = DateTime,
		ftText = String,
		ftNone = Lower,
		ftUpper = Upper,
		ftCapitalize = Normal,
		Uppercase = Upper,
		MinuscPremMaj = Normal,
		FirstMajuscule = Normal,
		Inchange = Lower,
		Currency = Monetaire,
		PXAchatAffichage = Monetaire,
		QteAchatEntier = QuantiteEntiere,
		// Formats of the sales forms (GestionVteBis): product help, reservations (its quantity shown by its procedure),
		// service tickets.
		Metric = Procedure,
		Num4_2 = Numeric,
		UpCase = Upper,
		DUpCase = Upper,
		FormatMoney = Monetaire,
		FormatMoneyRecalcul = Monetaire,
		FormatNombreEntier = Entier,
		Capitalize_Words = Normal,
		NomPropre = Style,
		FormatDate = Date,
		SqlBool = Boolean,
		MultiLine = String,
		Format_NF525_Code_8 = String,
		PictureStock = ProcString,
		Transforme = ProcString,
		// The product help's type and size cells (GestionVteBis), shown by their procedure.
		Format = ProcString,
	}


	/// <summary>
	/// Comportement d'un règlement.
	/// </summary>
	[Flags]
	public enum ComportementReglement
	{
		/// <summary>
		/// Aucun comportement à appliquer.
		/// </summary>
		[Description("Normal")]
		Normal = 0,
		/// <summary>
		/// Effectue un contrôle de montant positif
		/// </summary>
		[Description("Ne peut être que positif")]
		Positif = 0x01,
		/// <summary>
		/// Effectue un contrôle de montant négatif
		/// </summary>
		[Description("Ne peut être que négatif")]
		Negatif = 0x02,
		/// <summary>
		/// Un seul réglement par débit de ce type peut exister.
		/// </summary>
		[Description("Unique dans un débit")]
		Unique = 0x04,
		/// <summary>
		/// Le montant du reglement est un paramètre de ce reglement à lire dans la base de donnée.
		/// Si un règlement utilise ce comportement, il ne peut plus etre utilisé dans un mode de reglement et seulement dans un mode de tiroir
		/// E.g. Il permet de gérer l'appoint
		/// </summary>
		[Description("Le montant est définit par un paramètre fixe")]
		MontantFix = 0x08,

		/// <summary>
		/// Application des items
		/// </summary>
		[Description("Comportement")]
		Comportement = 0x0F,

		/// <summary>
		/// Demande la devise à utiliser la première fois qu'un règlement est éffectué.
		/// </summary>
		[Description("Devises")]
		Devise = 0x20,
		/// <summary>
		/// Ce comportement indique que l'on doit demander une date lors de la validation du règlement.
		/// </summary>
		[Description("Demander une date")]
		Date = 0x40,
		/// <summary>
		/// Ce comportement indique que l'on doit effectuer un réglement sur un compte client
		/// </summary>
		[Description("Réglement de compte")]
		Virtuel = 0x80,
		/// <summary>
		/// Ce type de règlement tient compte de la deuxième monnaie
		/// </summary>
		[Description("Seconde monnaie")]
		SDMonnaies = 0x100,
		/// <summary>
		/// Ce type de règlement à des champs supplémentaires : compte en banque ou autre, indiqué dans description
		/// </summary>
		[Description("DoubleChamp")]
		DoubleChamp = 0x200,
		/// <summary>
		/// Ce type de règlement n'est pas modifiable
		/// </summary>
		[Description("Non-modifiable")]
		PasTouche = 0x400,
		/// <summary>
		/// Lorsqu'un règlement doit être effectué automatiquement (TVA détaxée, à toi de voir).
		/// </summary>
		[Description("Saisie automatique")]
		SaisieAuto = 0x800,
		/// <summary>
		/// Se règlement peut être utilisé dans los REM pour les remises lignes
		/// </summary>
		[Description("Remise")]
		RegRemise = 0x1000,


		/// <summary>
		/// Filter -tous les comportements
		/// </summary>
		[Description("Type Règlement")]
		Type_Reglement = 0xFF << 19,

		/// <summary>
		/// Les remises consistent à retrancher une valeur positive au débit.
		/// </summary>
		[Description("Remise caisse")]
		Remise = 1 << 19,
		/// <summary>
		/// Ce réglement permet d'effectuer un potenciel bénéfice sur un débit.
		/// </summary>
		[Description("Frais de caisse")]
		FraisCaisse = 2 << 19,
		/// <summary>
		/// Les chèques cadeaux sont des coupons débités du compte d'un client lorsqu'un bon cadeau est émis
		/// et qui peuvent être réutilisés à hauteur de la valeur du coupon, éventuellement pour plusieurs achats. 
		/// Le chèque cadeau a donc pour double objectif 
		/// de maintenir un paiement sur le compte d'un client, et de rendre possible (et facilement identifiable) la réutilisation 
		/// d'un bon cadeau a posteriori.
		/// </summary>
		[Description("Chèques cadeaux")]
		ChequeCadeaux = 3 << 19,
		/// <summary>
		/// Règlement en liquide.
		/// </summary>
		[Description("Espèces")]
		Espece = 4 << 19,
		/// <summary>
		/// Actuellement les chèques sont à traiter comme les cartes bancaires, à moins que ...
		/// </summary>
		[Description("Chèques")]
		Cheque = 5 << 19,
		/// <summary>
		/// Toutes les cartes de crédits.
		/// </summary>
		[Description("Cartes de crédits")]
		CarteCredit = 6 << 19,
		/// <summary>
		/// Avoirs dû au client, utilisé également pour les dépots de consignes.
		/// </summary>
		[Description("Avoirs")]
		Avoir = 7 << 19,
		/// <summary>
		/// Les crédits sont ajoutés au montant du compte du client.
		/// </summary>
		[Description("Crédits")]
		Credit = 8 << 19,
		/// <summary>
		/// Les acomptes sont des débits sur le compte du client.
		/// </summary>
		[Description("Acomptes")]
		Acompte = 9 << 19,
		/// <summary>
		/// Les arrhes sont des débits sur le compte du client, tout crée une vente tournante au montant de l'arrhe, et de quantitée 0
		/// </summary>
		[Description("Arrhes")]
		Arrhes = 10 << 19,
		/// <summary>
		/// Ce type de règlement pourrait servir pour l'acceptation de bons de remises, ou de tickets restaurants, pour le moment il est juste prévu mais il faudrait retouché le code.
		/// </summary>
		[Description("Bons de remise")]
		BonCadeaux = 11 << 19,
		/// <summary>
		/// Assez spécial, permet en début de ticket de retourné les montants de TVA à ne pas prendre en compte.
		/// </summary>
		[Description("Détaxes")]
		Detaxe = 12 << 19,
		/// <summary>
		/// Les remises fidélité sont systématiquement appliquées en fin de débit sur les totaux.
		/// </summary>
		[Description("Remise fidélité")]
		Remisefidelite = 13 << 19,
		/// <summary>
		/// Ces règlements sont insérés par une fonction s'ils sont nécessaire.
		/// </summary>
		[Description("Chèque automatique")]
		ChequeAuto = 14 << 19,
		/// <summary>
		/// Ces règlements sont insérés par une fonction s'ils sont nécessaire.
		/// </summary>
		[Description("Remise automatique")]
		RemiseAuto = 15 << 19,
		/// <summary>
		/// Règlement spécial.
		/// </summary>
		[Description("Recharge des cartes")]
		ReChargeCarte = 16 << 19,
		/// <summary>
		/// Cartes de stocks interne
		/// </summary>
		[Description("Cartes interne")]
		CarteInterne = 17 << 19,


		/// <summary>
		/// Les commandes sont des règlements qui peuvent être déclenché lors du déclenchement d'une touche spécial.
		/// </summary>
		[Description("Commandes")]
		Commande = 15 << 27,
		/// <summary>
		/// Ces comportements indique que le debit en cours doit être effacer en fin de règlement.
		/// </summary>
		[Description("Annulation du débit")]
		Annulation = 0x08 << 24,
		/// <summary>
		/// Ces comportement indique que le débit en cours doit être fermé en fin de règlement.
		/// </summary>
		[Description("Fin de la transaction")]
		Fin = 0x10 << 24,
		/// <summary>
		/// Indique que le ticket en cours doit être mis en attente.
		/// </summary>
		[Description("Débit en attente")]
		EnAttente = 0x18 << 24,
		MasqueTypeReglement = Type_Reglement,
		CompteurEncaissements = Type_Reglement,
		CompteurEncaissementsCarte = CarteCredit,
		CompteurEncaissementsCheques = Cheque,
		CompteurEncaissementsEspeces = Espece,
		CompteurEncaissementsDetaxe = Detaxe,
		Quarantaine = Type_Reglement,
		ReglementClient = Type_Reglement,
		All = -1,
		ReglementPreDefini = 0x00180000,
		SommeReglement = 0x00C00000,
		Monnaie = 0x07000000,
		Especes = Type_Reglement,
		Espèces = Type_Reglement,
		EspeceMonnaie = Type_Reglement,
		MonnaieRendu = 76 << 19,
		PaiementTotalEspece = Type_Reglement,
		Rendu = 0x10,
		Vert = 0x2000,
		RechercheBon = 0x4000,
		SQLRemise = 0x8000,
		TypeChargeCaisse = 0x10000,
		OperationSupprimer = 0x20000,
		CA = 0x40000,
		DontRemiseOrange = Date,
		RemisePoucentageParCaisse = RegRemise,
		EstRemise = RegRemise,
		RemiseManual = RegRemise,
		EstRemiseAuto = SaisieAuto,
		EstDevise = Devise,
		EstDeviseSD = SDMonnaies,
		EstChequeAnticipe = Date,
		DebitClient = Virtuel,
		Debit = Negatif,
		Contre = SDMonnaies,
		Monaie = Devise,
		CreditCadeau = 0x08000000,
		Ameli = 0x10000000,
		Rp = 0x10000000,
		// Payment kinds read by the customer account tab (Clients).
		flag_pour_vte = Type_Reglement,
		avoir_client = Avoir,
		credit_client = Credit,
		acompte_client = Acompte,
		perte = Arrhes,
		bon_escompte = BonCadeaux,
		cheque_cadeaux = ChequeCadeaux,
		gere_suppression_mobilite_client = OperationSupprimer,
		Monnaie1 = 2 << 19,
		BonPourcentage = 3 << 19,
		DteBonPointE = 9 << 19,
		DMinuteBonPourcentage = 10 << 19,
		RemisePoucentageRecuCaisse = 11 << 19,
		RemiseFid = Remisefidelite,
		CreditClient = Credit,
		CPCarte = ReChargeCarte,
		VenteAvoir = ReChargeCarte,
		RechargePrepaye = ReChargeCarte,
		Carte = CarteInterne,
		Prepaye = CarteInterne,
		AjoutMoins = 43 << 19,
		// Account items listed by 031 HTMLReglement (credit, credit note, deposit, down payment, deferred).
		eEnCredit = Credit,
		eEnAvoir = Avoir,
		eEnArrhes = Arrhes,
		eEnAcompte = Acompte,
		eEnDifferes = Date,
		// Sale sheet of 031 (OVentesNF525): rate entry, automatic validation, comment and loyalty-card kinds, external modules.
		TypeDevise = Devise,
		TauxFlottant = unchecked((int)0x80000000),
		AbandonAuto = SaisieAuto,
		TypeRemise = Remise,
		Commentaire = 19 << 19,
		NoCartePoint = 20 << 19,
		AppelModuleExterne = Type_Reglement,
		AppelRechercheCodePostal = 21 << 19,
		AppelReglementFinanceur = 22 << 19,
		AppelReglementDetaxe = 86 << 19,
		// Payment kinds the sale sheet tests (TypeReglementBase in OVentesNF525): card terminal, bank card, tax-free refund, loyalty.
		Tpe = 23 << 19,
		CarteBancaire = CarteCredit,
		DetaxeRemboursement = 24 << 19,
		NoCarteFidélité = 25 << 19,
		PointFidelité = 26 << 19,
		BonPack10 = 27 << 19,
		BonDegressifPourc = 28 << 19,
		BonDegressifMnt = 29 << 19,
		CartePointFidèlité = 30 << 19,
		AddMoins = AjoutMoins,
		RemisePoucentage = 32 << 19,
		RemisePoucentageTotal = 33 << 19,
		RemisePoucentageRecu = 34 << 19,
		RemisePoucentageMixte = 35 << 19,
		RemiseDontRemiseXCode = 36 << 19,
		Monnaie2 = 37 << 19,
		RemiseDefautPourcentage = 38 << 19,
		RemiseDefaut = 39 << 19,
		RetourBonPourcentage = 40 << 19,
		RbPourcentage = 41 << 19,
		DMinuteBon = 42 << 19,
		OEC = 44 << 19,
		OEV = 45 << 19,
		OEF = 46 << 19,
		Variable = 47 << 19,
		ValeurPass1 = 48 << 19,
		ValeurPass2 = 49 << 19,
		Remboursement = 50 << 19,
		MontantForce = 51 << 19,
		RAndRemise = 52 << 19,
		RAndRemiseOff = 53 << 19,
		CPCarteGratuit = 54 << 19,
		CCCadeau = 55 << 19,
		HBank = 56 << 19,
		Dbank = 57 << 19,
		Cadeaux = 58 << 19,
		ReductionUniversite = 59 << 19,
		ReamenagementArrhesDrive = 60 << 19,
		AcompteGet = 61 << 19,
		ACHAT_CADEAUX = 62 << 19,
		PromotionNF525 = 63 << 19,
		EstNuxCommercial = 64 << 19,
		EstLitige = 65 << 19,
		EstAvoirClient = 66 << 19,
		EstBonValeur = 67 << 19,
		EstValeurSortante = 68 << 19,
		EstCadeau = 69 << 19,
		EstValeurEntrante = 70 << 19,
		EstVF = 71 << 19,
		EstPointCarte = 72 << 19,
		EstCredit = 73 << 19,
		CarteFideliteValeur = 74 << 19,
		CarteFideliteQuantitatif = 75 << 19,
		// Names of the cash journal and daily sheet (EditionsSpec): the payment type mask, the
		// closing types (cash, fees, cash-drawer deposits), rounding, payments kept out of every
		// counter, and the suspended tickets.
		ModeDePaiements = Type_Reglement,
		FermetureTypeMask = Type_Reglement,
		FermetureTypeEncaissableEnEspeces = Espece,
		FermetureTypeFraisDebit = FraisCaisse,
		DepotEspece = 11 << 19,
		Arrondi = 18 << 19,
		SansAucunCompteur = unchecked((int)0x80000000),
		Ticket_Suspendu = EnAttente,
		// Discounts on cash and on the two card kinds that the receipt looks up (ImpressionDirect).
		Res_Esp = 77 << 19,
		Res_Carte0 = 78 << 19,
		Res_Carte1 = 79 << 19,
		// Invoice slip (ImpressionDirect.Facturette): article promotion and discount payment types, the
		// payment types listed with the sale's label or paid by stamp, the second-currency mode.
		Promo = 80 << 19,
		PromoArt = 81 << 19,
		RemiseArt = 82 << 19,
		AListe = 83 << 19,
		PayementTimbre = 84 << 19,
		PayementTimbreParallele = 85 << 19,
		ModeDevise = SDMonnaies,
		Nil = Normal,
	}

	/// <summary>
	/// Identifiants exclusifs de l'application
	/// </summary>
	public enum ConstId: long
	{
		/// <summary>
		/// Nb de bit necessaire pour passer a un calcul du multiple
		/// </summary>
		DecalageDroit = 14,
		/// <summary>
		/// Mask d'un multiple
		/// </summary>
		Masque = 0x3FFF,
		/// <summary>
		/// Chiffre permettant de calculer le compteur par multiple pour les RFS
		/// </summary>
		Compteur = 1 << 14,
	}

	/// <summary>
	/// Liste des éléments de saisie possibles.
	/// </summary>
	[Flags]
	public enum ElementDeSaisie
	{
		/// <summary>
		/// Aucun élement de saisie
		/// </summary>
		Aucun = 0,

		/// <summary>
		/// Sous famille d'articles.
		/// </summary>
		[Description("Sous-famille")]
		[TagFiltre("RFS")]
		[TagNInterne("no_sous_famille")]
		Sous_famille = 1,

		/// <summary>
		/// Marque des articles.
		/// </summary>
		[Description("Marque")]
		[TagFiltre("Marque")]
		[TagNInterne("no_marque")]
		Marque = 2,

		/// <summary>
		/// Magasins
		/// </summary>
		[Description("Magasin")]
		[TagFiltre("Magasin")]
		[TagNInterne("no_magasin")]
		Magasin = 4,

		/// <summary>
		/// Catégories comportementales 1
		/// </summary>
		[Description("<Cat1>")]
		[TagFiltre("Categorie1")]
		[TagNInterne("no_categorie1")]
		Cat1 = 8,

		/// <summary>
		/// Catégories comportementales 2
		/// </summary>
		[Description("<Cat2>")]
		[TagFiltre("Categorie2")]
		[TagNInterne("no_categorie2")]
		Cat2 = 16,

		/// <summary>
		/// Catégories comportementales 3
		/// </summary>
		[Description("<Cat3>")]
		[TagFiltre("Categorie3")]
		[TagNInterne("no_categorie3")]
		Cat3 = 32,

		/// <summary>
		/// Catégories comportementales 4
		/// </summary>
		[Description("<Cat4>")]
		[TagFiltre("Categorie4")]
		[TagNInterne("no_categorie4")]
		Cat4 = 64,

		/// <summary>
		/// Niveaux comportementaux 
		/// </summary>
		[Description("<Niv1>")]
		[TagFiltre("Niveau1")]
		[TagNInterne("no_niveau1")]
		Niv1 = 128,

		/// <summary>
		/// Niveaux comportementaux 2
		/// </summary>
		[Description("<Niv2>")]
		[TagFiltre("Niveau2")]
		[TagNInterne("no_niveau2")]
		Niv2 = 256,

		/// <summary>
		/// Niveaux comportementaux 3
		/// </summary>
		[Description("<Niv3>")]
		[TagFiltre("Niveau3")]
		[TagNInterne("no_niveau3")]
		Niv3 = 512,

		/// <summary>
		/// Niveaux comportementaux 4
		/// </summary>
		[Description("<Niv4>")]
		[TagFiltre("Niveau4")]
		[TagNInterne("no_niveau4")]
		Niv4 = 1024,

		/// <summary>
		/// Catégorie d'articles.
		/// </summary>
		[Description("Rayon")]
		[TagFiltre("Rayon")]
		[TagNInterne("no_rayon")]
		Rayon = 2048,

		/// <summary>
		/// Famille d'articles.
		/// </summary>
		[Description("Famille")]
		[TagFiltre("Famille")]
		[TagNInterne("no_famille")]
		Famille = 4096,

		/// <summary>
		/// Taille des articles.
		/// </summary>
		[Description("Taille")]
		[TagFiltre("")]
		[TagNInterne("no_libtaille")]
		Taille = 8192,
	}

	/// <summary>
	/// Liste des plateformes supporté par la fonction d'export FIAnet
	/// </summary>
	public enum FIAnetTypeProduits
	{
		/// <summary>
		/// Vêtement
		/// </summary>
		[Description("Vêtements et accessoires")]
		Vetements = 13,
		/// <summary>
		/// Bébé
		/// </summary>
		[Description("Articles et accessoires pour bébé")]
		Baby = 18,
	}

	/// <summary>
	/// Description des traitements effectués sur un élément lors d'une suppression
	/// Copie exact de LogicalType, mais evite a tout les projets d'inclures les librairy genre DatabaseConnector ou Npgsql
	/// </summary>
	public enum ActionRule
	{
		/// <summary>
		/// Supprime les éléments Liés
		/// </summary>
		Cascade,
		/// <summary>
		/// Défini les liens à NULL
		/// </summary>
		SetToNull,
		/// <summary>
		/// Défini les liens à DEFAULT
		/// </summary>
		SetToDefault,
		/// <summary>
		/// Refuse l'effacement
		/// </summary>
		Restrict,
		/// <summary>
		/// Ne fait rien
		/// </summary>
		NoAction,
	}

	/// <summary>
	/// Interface pour l'enregistrement de données de configuration
	/// </summary>
	public interface IAppConfig
	{
		/// <summary>
		/// Nom de la configuration
		/// </summary>
		string Nom { get; set; }
	}

	/// <summary>
	/// Interface d'un reducteur de donnée
	/// </summary>
	public interface IDonneeTransform
	{
		/// <summary>
		/// Retourne l'element applicable pour l'affichage
		/// fait redirection vers ComplementaryInfo
		/// </summary>
		object ContextAffichage
		{
			// Implementations return the object to be shown, not the raw data.
			get;
		}
	}


	/// <summary>
	/// Description de l'état d'un inventaire.
	/// </summary>
	public enum InventaireStates
	{
		/// <summary>
		/// Nouvel inventaire.
		/// </summary>
		[Description("Nouveau")]
		New = 0,

		/// <summary>
		/// Inventaire en préparation (EJ ou Comptage) .
		/// </summary>
		[Description("En préparation")]
		Opening = 1,

		/// <summary>
		/// Inventaire initialisé ou en ours.
		/// </summary>
		[Description("Ouvert")]
		Open = 2,

		/// <summary>
		/// Inventaire fermé.
		/// </summary>
		[Description("Clôturé")]
		Closed = 3
	}

	/// <summary>
	/// Représente les différents journaux éventuellement gérés.
	/// </summary>
	public enum JournauxCompta
	{
		/// <summary>
		///  Utilisé pour le paiement des ventes.
		/// </summary>
		[Description("Ventes Client")]
		Vente = 0,

		/// <summary>
		///  Utilisé pour un règlement.
		/// </summary>
		[Description("Règlement Client")]
		Reglement = 1,

		/// <summary>
		///  Gestion des frais de caisse.
		/// </summary>
		[Description("Frais de caisse")]
		Frais = 2,

		/// <summary>
		///  Facture fournisseur (bon de réception)
		/// </summary>
		[Description("(Non supporté) Facture fournisseur (bon de réception)")]
		Facture = 3,

		/// <summary>
		/// Ce journal est réservé aux commandes spéciales de type "SPEC_CDE" en GT.
		/// </summary>
		[Description("Ventes simple")]
		VenteSimple = 4,

		/// <summary>
		///  Utilisé pour le paiement des ventes.
		/// </summary>
		[Description("Espèce")]
		Espece = 5,

		/// <summary>
		///  Utilisé pour les remises.
		/// </summary>
		[Description("Remise")]
		Remise = 6,
	}

	/// <summary>
	/// Représente les différents lien possibles entre les éléments de comptage et un code comptable.
	/// </summary>
	public enum LienCompta
	{
		/// <summary>
		/// Aucun lien n'est attendu.
		/// </summary>
		[Description("Aucun")]
		Aucun = 0,

		/// <summary>
		/// Représente un lien entre une famille de client et un compte comptable.
		/// </summary>
		[Description("Familles Clients")]
		FClient = 1,

		/// <summary>
		/// Représente un lien entre un code de règlement et un compte comptable.
		/// </summary>
		[Description("Règlements")]
		Reglement = 2,

		/// <summary>
		/// Représente un lien entre un type de membre et un compte comptable.
		/// </summary>
		[Description("Membres")]
		Membre = 3,

		/// <summary>
		/// Représente un lien entre un taux de TVA et un compte comptable.
		/// </summary>
		[Description("TVA")]
		TVA = 4,

		/// <summary>
		/// Représente un lien entre un fournisseur et un compte comptable.
		/// </summary>
		[Description("Fournisseurs")]
		Fournisseur = 5,

		/// <summary>
		/// Représente un lien entre les produits et un compte comptable.
		/// </summary>
		[Description("Produits")]
		Marchandises = 6,
	}

	/// <summary>
	/// Différents niveaux de gestion des comptes comptables.
	/// </summary>
	public enum LienCompte
	{
		/// <summary>
		/// Les comptes sont gérés au niveau de la société.
		/// </summary>
		[Description("Société")]
		Societe = 0,

		/// <summary>
		/// Les comptes sont gérés au niveau du magasin.
		/// </summary>
		[Description("Magasin")]
		Magasin = 1,
	}

	/// <summary>
	/// Liste des rapports pouvant être généré depuis la lists_report.
	/// </summary>
	public enum ListReport
	{
		/// <summary>
		/// Bon de commande.
		/// </summary>
		[Description("Commandes")]
		Commandes = 0,
		/// <summary>
		/// Bon de livraison.
		/// </summary>
		[Description("Réception + Transfert")]
		Liv = 1,
		/// <summary>
		/// Bon de vente.
		/// </summary>
		[Description("Ventes")]
		Ventes = 2,
	}

	/// <summary>
	/// Différent logo d'un magasin
	/// </summary>
	public enum LogoMagasin
	{
		/// <summary>
		/// Ticket
		/// </summary>
		Ticket = 1,
		/// <summary>
		/// Etiquette
		/// </summary>
		Etiquette = 2,
		/// <summary>
		/// Magasin
		/// </summary>
		Magasin = 3,
	}

	/// <summary>
	/// Attributs complémentaires des magasins, liste de bit nullable, volontairement conservé Flags au cas où on ajoute un état en bit au magasin.
	/// </summary>
	[Flags]
	public enum MagasinAttributes
	{
		/// <summary>
		/// Par défaut, le magasin est un:
		/// </summary>
		[Description("Point de vente particuliers")]
		Normal = 0,

		/// <summary>
		/// Ce sont des magasins où la politique commerciale est l’achat direct du consommateur à l’industriel soit à partir du “stock fond de magasin”, soit à partir des “fins de collections”
		/// </summary>
		[Description("Magasin d'usine")]
		Usine = 1,

		/// <summary>
		/// Le magasin gère la clientèle professionelle sous forme d'un comportement particulier au niveau de la caisse.
		/// </summary>
		[Description("Magasin aux professionels")]
		Pro = 2,

		/// <summary>
		/// Magasin situé dans une zone dédiées aux boutiques.
		/// </summary>
		[Description("Magasin de galerie commerciale")]
		Gallerie = 4

	}

	/// <summary>
	/// Situations géographiques des magasins
	/// </summary>
	public enum MagasinSituationsGeo
	{
		/// <summary>
		/// Centre ville
		/// </summary>
		[Description("Centre ville")]
		CentreVille=0,
		/// <summary>
		/// Périphérie
		/// </summary>
		[Description("Périphérie")]
		Peripherie,
		/// <summary>
		/// Zone commerciale
		/// </summary>
		[Description("Zone commerciale")]
		ZoneCommerciale,
		/// <summary>
		/// Zone industrielle
		/// </summary>
		[Description("Zone industrielle")]
		ZoneIndustrielle,
		/// <summary>
		/// Autre
		/// </summary>
		[Description("Autre")]
		Autre=99
	};

	/// <summary>
	/// Interface à respecter afin d'encapsuler les méthodes de démarrage et d'arrêt du serveur
	/// </summary>
	public interface ISignalHandler
	{
		/// <summary>
		/// Démarre le server
		/// </summary>
		/// <param name="onStop">Agent à appeler dans le signal d'arrêt du serveur</param>
		void Start(System.Threading.ThreadStart onStop);

		/// <summary>
		/// Arrête le server
		/// </summary>
		void Stop();
	}
}
