using System;
using System.ComponentModel;

namespace IOLicence
{
	/// <summary>
	/// Droits applicatifs.
	/// </summary>
	public enum CSTRights : int
	{
		/// <summary>
		/// Aucun droit nécessaire.
		/// </summary>
		[Description("")]
		NoRightsNeeded = 0,

		/// <summary>
		/// Accès à la plateforme. L'utilisateur doit avoir ce droit pour saisir ses identifiants.
		/// </summary>
		[Description("")]
		Connected = 1,

		/// <summary>
		/// Ne peut accéder à l'appli.
		/// </summary>
		[Description("")]
		NeverAccess = 2,

		#region Administration
		/// <summary>
		/// Pouvoir changer les droits des autres utilisateurs (ne peut pas donner plus de droits qu'à lui-même).
		/// </summary>
		[Description("Pouvoir changer les droits des autres utilisateurs (ne peut pas donner plus de droits qu'à lui-même)")]
		[Category("Administration")]
		Admin_ChangeOtherRigths = 3,

		/// <summary>
		/// <para>= 4 Pouvoir saisir les profils des utilisateurs</para>
		/// Pouvoir modifier les profils des utilisateurs.
		/// </summary>
		[Description("Pouvoir modifier les profils des utilisateurs")]
		[Category("Administration")]
		Admin_ChangeProfils = 4,

		/// <summary>
		/// Pouvoir rechercher et mettre à jour le logiciel.
		/// </summary>
		[Description("Pouvoir rechercher et mettre à jour le logiciel")]
		[Category("Administration")]
		Admin_SearchUpdates = 5,

		/// <summary>
		/// Pouvoir administrer et modérer les utilisateurs connectés.
		/// </summary>
		[Description("Pouvoir administrer et modérer les utilisateurs connectés")]
		[Category("Administration")]
		Admin_KillUsers = 6,

		/// <summary>
		/// Pouvoir tuer le service de réplication.
		/// </summary>
		[Description("Pouvoir tuer le service de réplication")]
		[Category("Administration\\Réplication")]
		Admin_StopService = 7,

		/// <summary>
		/// Pouvoir configurer le schéma de réplication.
		/// </summary>
		[Description("Pouvoir configurer le schéma de réplication")]
		[Category("Administration\\Réplication")]
		Admin_ConfigRep = 8,

		/// <summary>
		/// <para>= 9 Pouvoir arrêter la réplication sur l'émission</para>
		/// </summary>
		[Obsolete]//IsObsolete
		[Description("")]
		[Category("Administration\\Réplication")]
		Admin_PauseSend = 9,

		/// <summary>
		/// <para>= 10 Pouvoir arrêter la réplication sur la réception</para>
		/// </summary>
		[Obsolete]//IsObsolete
		[Description("")]
		[Category("Administration\\Réplication")]
		Admin_PauseReceive = 10,

		/// <summary>
		/// Pouvoir créer et modifier les groupes de magasins
		/// </summary>
		[Description("Pouvoir créer et modifier les groupes de magasins")]
		[Category("Administration\\Réplication")]
		Admin_ConfigGroupesMag = 312,

		/// <summary>
		/// Pouvoir consulter l'état de la réplication.
		/// </summary>
		[Description("Pouvoir consulter l'état de la réplication")]
		[Category("Administration\\Réplication")]
		Admin_ViewRep = 213,

		/// <summary>
		/// Pouvoir regénérer les jetons (en cas de perte).
		/// </summary>
		[Description("Pouvoir regénérer les jetons (en cas de perte)")]
		[Category("Administration\\Réplication")]
		Admin_RegenerateToken = 163,

		/// <summary>
		/// Pouvoir déclencher une resynchronisation générale de la base.
		/// </summary>
		[Description("Pouvoir déclencher une resynchronisation générale de la base")]
		[Category("Administration\\Réplication")]
		Admin_Resync= 164,

		/// <summary>
		/// <para>= 258 Pouvoir effectuer une resynchronisation de la base sur le serveur courant du service réplication.</para>
		/// Pouvoir déclencher une synchronisation locale du service de réplication.
		/// </summary>
		[Description("Pouvoir déclencher une synchronisation locale du service de réplication")]
		[Category("Administration\\Réplication")]
		Admin_LocalResync = 258,

		/// <summary>
		/// Autorisation de changer les mots de passe des utilisateurs.
		/// </summary>
		[Description("Autorisation de changer les mots de passe des utilisateurs")]
		[Category("Administration")]
		Admin_ChangePassword = 165,

		/// <summary>
		/// Autorisation d'effectuer une sauvegarde de la base de données.
		/// </summary>
		[Description("Autorisation d'effectuer une sauvegarde de la base de données")]
		[Category("Administration")]
		Admin_SaveBDD = 176,

		/// <summary>
		/// Autorisation de restaurer la base de données.
		/// </summary>
		[Description("Autorisation de restaurer la base de données")]
		[Category("Administration")]
		Admin_RestoreBDD = 217,

		/// <summary>
		/// Pouvoir contrôler l'isolation du service de réplication.
		/// </summary>
		[Description("Pouvoir contrôler l'isolation du service de réplication")]
		[Category("Administration")]
		Admin_ControlIsolation = 238,

		/// <summary>
		/// Pouvoir diffuser des messages instantanés.
		/// </summary>
		[Description("Pouvoir diffuser des messages instantanés")]
		[Category("Administration")]
		Admin_SayMsg = 177,

		/// <summary>
		/// 182 Pouvoir changer les paramétrages d'une machine
		/// </summary>
		[Description("Pouvoir changer les paramétrages d'une machine")]
		[Category("Administration\\Paramétrage")]
		Admin_ParamChange_Machine = 182,

		/// <summary>
		/// 183 Pouvoir changer les paramétrages systèmes d'un site
		/// </summary>
		[Description("Pouvoir changer les paramétrages systèmes d'un site")]
		[Category("Administration\\Paramétrage")]
		Admin_ParamChange_Site = 183,

		/// <summary>
		/// 184 Pouvoir changer les paramétrages systèmes globaux
		/// </summary>
		[Description("Pouvoir changer les paramétrages systèmes globaux")]
		[Category("Administration\\Paramétrage")]
		Admin_ParamChange_Bdd = 184,

		/// <summary>
		/// 205 Pouvoir consulter les tâches automatisées
		/// </summary>
		[Description("Pouvoir consulter les tâches automatisées")]
		[Category("Administration\\Paramétrage")]
		Admin_TacheCron_Read = 205,

		/// <summary>
		/// 206 Pouvoir changer les tâches automatisées
		/// </summary>
		[Description("Pouvoir changer les tâches automatisées")]
		[Category("Administration\\Paramétrage")]
		Admin_TacheCron_Write = 206,

		/// <summary>
		/// 212 Pouvoir modifier les enregistrements fantômes
		/// </summary>
		[Description("Pouvoir modifier les enregistrements fantômes")]
		[Category("Administration\\Paramétrage")]
		Admin_Fantome = 212,

		/// <summary>
		/// Pouvoir importer ou exporter son thème graphique.
		/// </summary>
		[Description("Pouvoir importer ou exporter son thème graphique")]
		[Category("Administration\\Paramétrage")]
		ImportExport_Themes = 219,

		/// <summary>
		/// Droits sur la gestion des spécifiques
		/// </summary>
		[Description("Droits sur la gestion des spécifiques")]
		[Category("Administration\\Paramétrage")]
		Specifique = 252,

		/// <summary>
		/// Pouvoir administrer les groupes d'utilisateurs
		/// </summary>
		[Description("Pouvoir administrer les groupes d'utilisateurs")]
		[Category("Administration")]
		GroupeDroits = 313,

		/// <summary>
		/// = 334
		/// </summary>
		[Description("")]
		[Category("Administration")]
		Admin_Update_SGBD = 334,
		#endregion

		#region Messagerie interne
		/// <summary>
		/// 310 Pouvoir envoyer un message à tout le monde
		/// </summary>
		[Description("Pouvoir envoyer un message à tout le monde")]
		[Category("Messagerie interne")]
		NoIMailRestrictions = 310,

		/// <summary>
		/// 311 Pouvoir créer et administrer des listes de diffusion publiques
		/// </summary>
		[Description("Pouvoir créer et administrer des listes de diffusion publiques")]
		[Category("Messagerie interne")]
		CreerListeDiffusionPublique = 311,
		#endregion

		#region Messages payants
		/// <summary>
		/// 347 Pouvoir envoyer des SMS/MessageMobile.
		/// </summary>
		[Description("Pouvoir envoyer des SMS/MessageMobile, si une passerelle est renseignée")]
		[Category("Messages payants")]
		EnvoiSMS = 347,
		#endregion

		#region Droits divers
		/// <summary>
		/// 357 Pouvoir consulter l'annuaire
		/// </summary>
		[Description("Pouvoir consulter l'annuaire")]
		[Category("Droits divers")]
		Annuaire = 357,
		#endregion

		#region Gestionnaire d'éditions
		/// <summary>
		/// Pouvoir créer, modifier ou supprimer des analyses publiques.
		/// </summary>
		[Description("Pouvoir créer, modifier ou supprimer des analyses publiques")]
		[Category("Gestionnaire d'éditions")]
		ManagedReport_Manage = 11,

		/// <summary>
		/// Pouvoir ajouter des données à une édition.
		/// </summary>
		[Description("Pouvoir ajouter des données à une édition")]
		[Category("Gestionnaire d'éditions")]
		ManagedReport_AddData = 12,

		/// <summary>
		/// Pouvoir créer, modifier ou supprimer des éléments d'analyses.
		/// </summary>
		[Description("Pouvoir créer, modifier ou supprimer des éléments d'analyses")]
		[Category("Gestionnaire d'éditions")]
		ManagedReport_ManageReportElements = 13,

		/// <summary>
		/// Exécuteur de requête.
		/// </summary>
		[Description("Exécuteur de requête")]
		[Category("Gestionnaire d'éditions")]
		ManagedReport_RequeteSQL = 197,

		/// <summary>
		/// Gestionnaire d'éditions.
		/// </summary>
		[Description("Gestionnaire d'éditions")]
		[Category("Gestionnaire d'éditions")]
		ManagedReport_GestionEdition = 198,

		/// <summary>
		/// Gestionnaire de graphiques, analyses spécifiques et analyses par liste.
		/// </summary>
		[Description("Gestionnaire de graphiques, analyses spécifiques et analyses par liste")]
		[Category("Gestionnaire d'éditions")]
		ManagedReport_Graphique = 199,

		/// <summary>
		/// Pouvoir exporter les données des listes au format CSV ou XML.
		/// </summary>
		[Description("Pouvoir exporter les données des listes au format CSV ou XML")]
		PermitBrowseDataExportation = 14,
		#endregion

		#region Etiquettes et bons
		/// <summary>
		/// Pouvoir sortir les étiquettes
		/// </summary>
		[Description("Pouvoir sortir les étiquettes")]
		[Category("Etiquettes et bons")]
		AllowEtiquette = 159,

		/// <summary>
		/// Pouvoir sortir les bons de commandes
		/// </summary>
		[Description("Pouvoir sortir les bons de commandes")]
		[Category("Etiquettes et bons")]
		AllowEditBonCde = 160,

		/// <summary>
		/// Pouvoir sortir les bons de mouvements
		/// </summary>
		[Description("Pouvoir sortir les bons de mouvements")]
		[Category("Etiquettes et bons")]
		AllowEditBonLiv = 161,

		/// <summary>
		/// Pouvoir sortir les bons de transferts
		/// </summary>
		[Description("Pouvoir sortir les bons de transferts")]
		[Category("Etiquettes et bons")]
		AllowEditBonTra = 162,
		#endregion

		#region Consultation des données
		/// <summary>
		/// Consultation des réservations, devis ou commande client.
		/// </summary>
		[Description("Consultation des réservations, devis ou commande client")]
		[Category("Consultation des données")]
		Params_ReadReservation = 288,

		/// <summary>
		/// Consultation des cartes pré-payées.
		/// </summary>
		[Description("Consultation des cartes pré-payées")]
		[Category("Consultation des données")]
		Params_ReadCartePaie= 281,

		/// <summary>
		/// Consultation des tickets services.
		/// </summary>
		[Description("Consultation des tickets services")]
		[Category("Consultation des données")]
		Params_ReadTicketService = 346,

		/// <summary>
		/// Gestion des suivis des services.
		/// </summary>
		[Description("Gestion des suivis des services")]
		[Category("Module de vente")]
		Params_ReadGestionService = 364,

		/// <summary>
		/// Consultation des comptes de comptabilité.
		/// </summary>
		[Description("Consultation des comptes de comptabilité")]
		[Category("Consultation des données")]
		Params_ReadCompta = 277,

		/// <summary>
		/// Consultation des listes de remise en banque.
		/// </summary>
		[Description("Consultation des listes de remise en banque")]
		[Category("Consultation des données")]
		Params_ReadListeRemiseBanque = 275,

		/// <summary>
		/// Consultation des comptes bancaires.
		/// </summary>
		[Description("Consultation des comptes bancaires")]
		[Category("Consultation des données")]
		Params_ReadCptBanque= 273,

		/// <summary>
		/// Consultation des banques.
		/// </summary>
		[Description("Consultation des banques")]
		[Category("Consultation des données")]
		Params_ReadBanque = 270,
		
		/// <summary>
		/// Consultation des taxes.
		/// </summary>
		[Description("Consultation des taxes")]
		[Category("Consultation des données")]
		Params_ReadTaxe = 15,

		/// <summary>
		/// Consultation des saisons.
		/// </summary>
		[Description("Consultation des saisons")]
		[Category("Consultation des données")]
		Params_ReadSaison = 16,

		/// <summary>
		/// Consultation des grilles de tailles.
		/// </summary>
		[Description("Consultation des grilles de tailles")]
		[Category("Consultation des données")]
		Params_ReadGT = 17,

		/// <summary>
		/// Consultation des mots clés de produits.
		/// </summary>
		[Description("Consultation des mots clés de produits")]
		[Category("Consultation des données")]
		Params_ReadTheme = 18,

		/// <summary>
		/// Consultation des catégories.
		/// </summary>
		[Description("Consultation des catégories")]
		[Category("Consultation des données")]
		Params_ReadCategorie = 19,

		/// <summary>
		/// Consultation des niveaux de déclinaisons.
		/// </summary>
		[Description("Consultation des niveaux de déclinaisons")]
		[Category("Consultation des données")]
		Params_ReadNiveau = 20,

		/// <summary>
		/// Consultation des sociétés.
		/// </summary>
		[Description("Consultation des sociétés")]
		[Category("Consultation des données")]
		Params_ReadSociete = 21,

		/// <summary>
		/// Consultation des magasins/boutiques.
		/// </summary>
		[Description("Consultation des magasins/boutiques")]
		[Category("Consultation des données")]
		Params_ReadMagasin = 22,

		/// <summary>
		/// Consultation des sous-familles.
		/// </summary>
		[Description("Consultation des sous-familles")]
		[Category("Consultation des données")]
		Params_ReadRFS = 23,

		/// <summary>
		/// Consultation des fournisseurs.
		/// </summary>
		[Description("Consultation des fournisseurs")]
		[Category("Consultation des données")]
		Params_ReadFournisseur = 24,

		/// <summary>
		/// Consultation des contacts fournisseurs.
		/// </summary>
		[Description("Consultation des contacts fournisseurs")]
		[Category("Consultation des données")]
		Params_ReadContactFournisseur = 25,

		/// <summary>
		/// Consultation des marques.
		/// </summary>
		[Description("Consultation des marques")]
		[Category("Consultation des données")]
		Params_ReadMarque = 26,

		/// <summary>
		/// Consultation des contacts marques.
		/// </summary>
		[Description("Consultation des contacts marques")]
		[Category("Consultation des données")]
		Params_ReadContactMarque = 27,

		/// <summary>
		/// Consultation des vendeurs.
		/// </summary>
		[Description("Consultation des vendeurs")]
		[Category("Consultation des données")]
		Params_ReadVendeur = 28,

		/// <summary>
		/// Consultation des pays.
		/// </summary>
		[Description("Consultation des pays")]
		[Category("Consultation des données")]
		Params_ReadPays = 29,

		/// <summary>
		/// Consultation des monnaies.
		/// </summary>
		[Description("Consultation des monnaies")]
		[Category("Consultation des données")]
		Params_ReadMonnaies = 30,

		/// <summary>
		/// Consultation des collections.
		/// </summary>
		[Description("Consultation des collections")]
		[Category("Consultation des données")]
		Params_ReadCollection = 31,

		/// <summary>
		/// Consultation des Listes de diffusion.
		/// </summary>
		[Description("Consultation des Listes de diffusion")]
		[Category("Consultation des données")]
		Params_ReadCliDiffusion = 371,

		/// <summary>
		/// Consultation des parités.
		/// </summary>
		[Description("Consultation des parités")]
		[Category("Consultation des données")]
		Params_ReadParite = 32,

		/// <summary>
		/// Consultation des formats d'étiquettes.
		/// </summary>
		[Description("Consultation des formats d'étiquettes")]
		[Category("Consultation des données")]
		Params_ReadEtiquette = 33,

		/// <summary>
		/// Consultation des codes postaux.
		/// </summary>
		[Description("Consultation des codes postaux")]
		[Category("Consultation des données")]
		Params_ReadCP = 34,

		/// <summary>
		/// <para>= 35 Consultation des secteurs commerciaux</para>
		/// </summary>
		[Obsolete]
		[Description("")]
		[Category("Obsolète")]
		Params_ReadSecteurCom = 35,

		/// <summary>
		/// Consultation des tarifications.
		/// </summary>
		[Description("Consultation des tarifications")]
		[Category("Consultation des données")]
		Params_ReadTarifications = 188,

		/// <summary>
		/// Consultation des grilles quantitatives.
		/// </summary>
		[Description("Consultation des grilles quantitatives")]
		[Category("Consultation des données")]
		Params_ReadGtQte = 190,

		/// <summary>
		/// Consultation des règlements.
		/// </summary>
		[Description("Consultation des règlements")]
		[Category("Consultation des données")]
		Params_ReadReglement = 192,

		/// <summary>
		/// Consultation des grilles de niveaux.
		/// </summary>
		[Description("Consultation des grilles de niveaux")]
		[Category("Consultation des données")]
		Params_ReadGrilleNiveau = 208,

		/// <summary>
		/// Consultation de la fiche stock.
		/// </summary>
		[Description("Consultation de la fiche stock")]
		[Category("Consultation des données")]
		Params_ReadFicheStock = 210,

		/// <summary>
		/// Consultation de la fiche stock photo.
		/// </summary>
		[Description("Consultation de la fiche stock photo")]
		[Category("Consultation des données")]
		Params_ReadFicheStockPhoto = 398,
		#endregion

		#region Paramétrage de la base
		/// <summary>
		/// Ajout, modification, suppression des réservations, devis ou commande client.
		/// </summary>
		[Description("Ajout, modification, suppression des réservations, devis ou commande client")]
		[Category("Paramétrage de la base")]
		Params_WriteReservation = 289,

		/// <summary>
		/// Ajout, modification, suppression des cartes pré-payées.
		/// </summary>
		[Description("Ajout, modification, suppression des cartes pré-payées")]
		[Category("Paramétrage de la base")]
		Params_WriteCartePaie= 282,

		/// <summary>
		/// Ajout, modification, suppression des tickets de services.
		/// </summary>
		[Description("Ajout, modification, suppression des tickets de services")]
		[Category("Paramétrage de la base")]
		Params_WriteTicketService = 345,

		/// <summary>
		/// Ajout, modification, suppression des suivis des services.
		/// </summary>
		[Description("Ajout, modification, suppression des suivis des services")]
		[Category("Module de vente")]
		Params_WriteGestionService = 365,

		/// <summary>
		/// Changer l'état des services.
		/// </summary>
		[Description("Changer l'état des services")]
		[Category("Module de vente")]
		Params_EtatGestionService= 366,

		/// <summary>
		/// Ajout, modification, suppression des comptes de comptabilité.
		/// </summary>
		[Description("Ajout, modification, suppression des comptes de comptabilité")]
		[Category("Paramétrage de la base")]
		Params_WriteCompta = 278,

		/// <summary>
		/// Ajout, modification, suppression des listes de remises en banques.
		/// </summary>
		[Description("Ajout, modification, suppression des listes de remises en banques")]
		[Category("Paramétrage de la base")]
		Params_WriteListRemiseBanque = 274,

		/// <summary>
		/// Ajout, modification, suppression des comptes bancaires.
		/// </summary>
		[Description("Ajout, modification, suppression des comptes bancaires")]
		[Category("Paramétrage de la base")]
		Params_WriteCptBanque= 272,

		/// <summary>
		/// Ajout, modification, suppression des banques.
		/// </summary>
		[Description("Ajout, modification, suppression des banques")]
		[Category("Paramétrage de la base")]
		Params_WriteBanque = 271,

		/// <summary>
		/// Ajout, modification, suppression des taxes.
		/// </summary>
		[Description("Ajout, modification, suppression des taxes")]
		[Category("Paramétrage de la base")]
		Params_WriteTaxe = 36,

		/// <summary>
		/// Ajout, modification, suppression des saisons.
		/// </summary>
		[Description("Ajout, modification, suppression des saisons")]
		[Category("Paramétrage de la base")]
		Params_WriteSaison = 37,

		/// <summary>
		/// Ajout, modification, suppression des grilles de tailles.
		/// </summary>
		[Description("Ajout, modification, suppression des grilles de tailles")]
		[Category("Paramétrage de la base")]
		Params_WriteGT = 38,

		/// <summary>
		/// Ajout, modification, suppression des mots clés de produits.
		/// </summary>
		[Description("Ajout, modification, suppression des mots clés de produits")]
		[Category("Paramétrage de la base")]
		Params_WriteTheme = 39,

		/// <summary>
		/// Ajout, modification, suppression des catégories.
		/// </summary>
		[Description("Ajout, modification, suppression des catégories")]
		[Category("Paramétrage de la base")]
		Params_WriteCategorie = 40,

		/// <summary>
		/// Ajout, modification, suppression des niveaux de déclinaisons.
		/// </summary>
		[Description("Ajout, modification, suppression des niveaux de déclinaisons")]
		[Category("Paramétrage de la base")]
		Params_WriteNiveau = 41,

		/// <summary>
		/// Ajout, modification, suppression des sociétés.
		/// </summary>
		[Description("Ajout, modification, suppression des sociétés")]
		[Category("Paramétrage de la base")]
		Params_WriteSociete = 42,

		/// <summary>
		/// Ajout, modification, suppression des magasins/boutiques.
		/// </summary>
		[Description("Ajout, modification, suppression des magasins/boutiques")]
		[Category("Paramétrage de la base")]
		Params_WriteMagasin = 43,

		/// <summary>
		/// Ajout, modification, suppression des sous-familles.
		/// </summary>
		[Description("Ajout, modification, suppression des sous-familles")]
		[Category("Paramétrage de la base")]
		Params_WriteRFS = 44,

		/// <summary>
		/// Ajout, modification, suppression des fournisseurs.
		/// </summary>
		[Description("Ajout, modification, suppression des fournisseurs")]
		[Category("Paramétrage de la base")]
		Params_WriteFournisseur = 45,

		/// <summary>
		/// Ajout, modification, suppression des contacts fournisseurs.
		/// </summary>
		[Description("Ajout, modification, suppression des contacts fournisseurs")]
		[Category("Paramétrage de la base")]
		Params_WriteContactFournisseur = 46,

		/// <summary>
		/// Ajout, modification, suppression des marques.
		/// </summary>
		[Description("Ajout, modification, suppression des marques")]
		[Category("Paramétrage de la base")]
		Params_WriteMarque = 47,

		/// <summary>
		/// Ajout, modification, suppression des contacts de marques.
		/// </summary>
		[Description("Ajout, modification, suppression des contacts de marques")]
		[Category("Paramétrage de la base")]
		Params_WriteContactMarque = 48,

		/// <summary>
		/// Ajout, modification, suppression des vendeurs.
		/// </summary>
		[Description("Ajout, modification, suppression des vendeurs")]
		[Category("Paramétrage de la base")]
		Params_WriteVendeur = 49,

		/// <summary>
		/// Ajout, modification, suppression des pays.
		/// </summary>
		[Description("Ajout, modification, suppression des pays")]
		[Category("Paramétrage de la base")]
		Params_WritePays = 50,

		/// <summary>
		/// Ajout, modification, suppression des monnaies.
		/// </summary>
		[Description("Ajout, modification, suppression des monnaies")]
		[Category("Paramétrage de la base")]
		Params_WriteMonnaies = 51,

		/// <summary>
		/// Ajout, modification, suppression des collections.
		/// </summary>
		[Description("Ajout, modification, suppression des collections")]
		[Category("Paramétrage de la base")]
		Params_WriteCollection = 52,

		/// <summary>
		/// Ajout, modification, suppression des listes de diffusion.
		/// </summary>
		[Description("Ajout, modification, suppression des listes de diffusion")]
		[Category("Paramétrage de la base")]
		Params_WriteCliDiffusion = 370,

		/// <summary>
		/// Ajout, modification, suppression des parités.
		/// </summary>
		[Description("Ajout, modification, suppression des parités")]
		[Category("Paramétrage de la base")]
		Params_WriteParite = 53,

		/// <summary>
		/// Ajout, modification, suppression des formats d'étiquettes.
		/// </summary>
		[Description("Ajout, modification, suppression des formats d'étiquettes")]
		[Category("Paramétrage de la base")]
		Params_WriteEtiquette = 54,

		/// <summary>
		/// Ajout, modification, suppression des codes postaux.
		/// </summary>
		[Description("Ajout, modification, suppression des codes postaux")]
		[Category("Paramétrage de la base")]
		Params_WriteCP = 55,

		/// <summary>
		/// <para>= 56 Ajout, modification, suppression des secteurs commerciaux</para>
		/// </summary>
		[Obsolete]
		[Description("")]
		[Category("Obsolète")]
		Params_WriteSecteurCom = 56,

		/// <summary>
		/// Ajout, modification, suppression des tarifications.
		/// </summary>
		[Description("Ajout, modification, suppression des tarifications")]
		[Category("Paramétrage de la base")]
		Params_WriteTarifications = 189,

		/// <summary>
		/// Ajout, modification, suppression des grilles quantitatives.
		/// </summary>
		[Description("Ajout, modification, suppression des grilles quantitatives")]
		[Category("Paramétrage de la base")]
		Params_WriteGtQte = 191,

		/// <summary>
		/// Ajout, modification, suppression des règlements.
		/// </summary>
		[Description("Ajout, modification, suppression des règlements")]
		[Category("Paramétrage de la base")]
		Params_WriteReglement = 193,

		/// <summary>
		/// Ajout, modification, suppression des grilles de niveaux.
		/// </summary>
		[Description("Ajout, modification, suppression des grilles de niveaux")]
		[Category("Paramétrage de la base")]
		Params_WriteGrilleNiveau = 209,

		/// <summary>
		/// Ajout, modification, suppression des modèles dans la fiche stock.
		/// </summary>
		[Description("Ajout, modification, suppression des modèles dans la fiche stock")]
		[Category("Paramétrage de la base")]
		Params_WriteFicheStock = 211,
		#endregion

		#region Fichier client
		/// <summary>
		/// Fusions et gestion des familles.
		/// </summary>
		[Description("Fusion des clients et gestion des familles")]
		[Category("Fichier client")]
		Client_Fusion = 355,

		/// <summary>
		/// 262 Consultation des cartes clients.
		/// </summary>
		[Description("Consultation des cartes clients")]
		[Category("Fichier client")]
		Client_ReadCarte = 262,

		/// <summary>
		/// 263 Modification des cartes clients.
		/// </summary>
		[Description("Modification des cartes clients")]
		[Category("Fichier client")]
		Client_WriteCarte =  263,

		/// <summary>
		/// Consultation de l'historique des modifications des éléments de fidélisation
		/// </summary>
		[Description("Historique des modifications des éléments de fidélisation")]
		[Category("Fichier client")]
		Client_ReadHistoriqueCarte = 368,

		/// <summary>
		/// <para>= 57 Consultation des achats clients</para>
		/// </summary>
		[Obsolete]
		[Description("")]
		[Category("Obsolète")]
		Client_ReadAchats = 57,

		/// <summary>
		/// <para>= 58 Consultation des comptes clients</para>
		/// </summary>
		[Obsolete]
		[Description("")]
		[Category("Obsolète")]
		Client_ReadCompte = 58,

		/// <summary>
		/// <para>= 59 Saisie et modification des comptes clients</para>
		/// </summary>
		[Obsolete]
		[Description("")]
		[Category("Obsolète")]
		Client_WriteCompte = 59,

		/// <summary>
		/// <para>= 187 Saisie et modification des achats clients</para>
		/// </summary>
		[Obsolete]
		[Description("")]
		[Category("Obsolète")]
		Client_WriteAchats = 187,

		/// <summary>
		/// Consultation des membres clients.
		/// </summary>
		[Description("Consultation des membres clients")]
		[Category("Fichier client")]
		Client_ReadMembres = 60,

		/// <summary>
		/// 61 Saisie et modification des membres clients
		/// </summary>
		[Description("Saisie des membres clients")]
		[Category("Fichier client")]
		Client_WriteMembres = 61,

		/// <summary>
		/// 62 Consultation des mémos sur les clients
		/// </summary>
		[Description("Consultation des mémos sur les clients")]
		[Category("Fichier client")]
		Client_ReadMemo = 62,

		/// <summary>
		/// 63 Saisie et modification des mémos sur les clients
		/// </summary>
		[Description("Saisie et modification des mémos sur les clients")]
		[Category("Fichier client")]
		Client_WriteMemo = 63,

		/// <summary>
		/// 157 Edition de factures clients
		/// </summary>
		[Description("Edition de factures clients")]
		[Category("Fichier client")]
		Client_Factures = 157,

		/// <summary>
		/// Editon de la balance client.
		/// </summary>
		[Description("Edition de la balance clients")]
		[Category("Fichier client")]
		Client_Balance = 268,

		/// <summary>
		/// Editon des relevés de compte clients.
		/// </summary>
		[Description("Edition des relevés de compte clients")]
		[Category("Fichier client")]
		Client_Releve = 269,

		/// <summary>
		/// <para>= 158 Edition de factures clients avec modification de la date d'émission</para>
		/// </summary>
		[Obsolete]
		[Description("")]
		[Category("Obsolète")]
		Client_FacturesModifEmetteur = 158,

		/// <summary>
		/// 195 Manipulation des types de cartes et des paramètrages carte
		/// </summary>
		[Description("Manipulation des types cartes et de leurs paramètrages")]
		[Category("Fichier client")]
		Client_ParametrageCarte = 195,

		/// <summary>
		/// 196 Gestion des chèques cadeaux en automatique en fin de ticket
		/// </summary>
		[Description("Gestion des bons de remise en automatique en fin de ticket")]
		[Category("Fichier client")]
		Client_ChequeAuto = 196,
		#endregion

		#region Module de vente
		/// <summary>
		/// Autoriser la saisie du fond de caisse et de la remise en banque sans le monnayeur
		/// </summary>
		[Description("Autoriser la saisie du fond de caisse et de la remise en banque sans le monnayeur")]
		[Category("Module de vente\\Autorisation")]
		Sans_monnayeur = 372,

		/// <summary>
		/// 361 Modifier la note de débit
		/// </summary>
		[Description("Autoriser la modification de la note d'un débit (liste des ventes)")]
		[Category("Module de vente\\Autorisation")]
		Autorisation_Note = 361,

		/// <summary>
		/// 367 Modifier les comptes de départs
		/// </summary>
		[Description("Modifier les comptes de départ clients")]
		[Category("Module de vente\\Autorisation")]
		Client_Compte = 367,

		/// <summary>
		/// Aucune demande de confirmation pour modifier une carte client
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la modification de carte client")]//Code: Question_MajCarteClient
		[Category("Module de vente\\Demande de confirmation")]
		Question_MajCarteClient = 349,

		/// <summary>
		/// 359 Visualiser toutes ventes de tous magasins et caisses
		/// </summary>
		[Description("Dans la liste des ventes, autoriser à voir toutes les ventes de tous les magasins et de toutes les caisses")]
		[Category("Module de vente\\Autorisation")]
		Autorisation_MagListVente = 359,

		/// <summary>
		/// Autorise les modifications de fonds de caisse et remises en banque
		/// </summary>
		[Description("Autorise les modifications de fonds de caisse et remises en banque")]//Code: Autorisation_ModificationFondCaisse
		[Category("Module de vente\\Autorisation")]
		Autorisation_ModificationFondCaisse = 369,

		/// <summary>
		/// 360 Visualiser toutes les ventes du poste
		/// </summary>
		[Description("Dans la liste des ventes, autoriser à voir toutes les ventes saisies sur le poste")]
		[Category("Module de vente\\Autorisation")]
		Autorisation_NURListVente = 360,

		/// <summary>
		/// 348 Autorise l'utilisateur à modifier la carte avant émission d'un bon
		/// </summary>
		[Description("Autoriser la modification de carte client")]//Code: Autorisation_MajCarteClient
		[Category("Module de vente\\Autorisation")]
		Autorisation_MajCarteClient = 348,

		/// <summary>
		/// 335 Autorise la saisie de remises sans autorisation
		/// </summary>
		[Description("Autoriser la saisie de remise sans justificatif")]//Code: Autorisation_ReSansjustificatif
		[Category("Module de vente\\Autorisation")]
		Autorisation_ReSansjustificatif = 335,

		/// <summary>
		/// Autoriser les ventes d'articles inexistants.
		/// </summary>
		[Description("Autoriser les ventes d'articles inexistants")]
		[Category("Module de vente\\Autorisation")]
		Autorisation_VteInexistant = 315,

		/// <summary>
		/// Mot de passe inexistant
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser les ventes d'articles Inexistants")]//Code:Question_VteInexistant
		[Category("Module de vente\\Demande de confirmation")]
		Question_VteInexistant = 316,

		/// <summary>
		/// Autoriser à saisir dans un lot en quarantaine
		/// </summary>
		[Description("Autoriser les ventes d'articles en quarantaine")]//Code:Autorisation_vtequarantaine
		[Category("Module de vente\\Autorisation")]
		Autorisation_vtequarantaine = 317,

		/// <summary>
		/// Mot de passe inexistant en quarantaine
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser les ventes d'articles en quarantaine")]//Code:Question_vtequarantaine
		[Category("Module de vente\\Demande de confirmation")]
		Question_vtequarantaine = 318,

		/// <summary>
		/// Autorise à saisir sans stock
		/// </summary>
		[Description("Autoriser les ventes d'articles sans stock")]//Code:Autorisation_VteSansStock
		[Category("Module de vente\\Autorisation")]
		Autorisation_VteSansStock = 319,

		/// <summary>
		/// Companion of Autorisation_VteSansStock (319). Like the other Question_ entries, its
		/// description states that it skips the password prompt rather than granting the sale
		/// itself. Its category puts it under "Demande de confirmation" instead of "Autorisation",
		/// so the two rights show up on separate branches of the permission screen.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser les ventes d'articles sans stock")]//Code:Question_VteSansStock
		[Category("Module de vente\\Demande de confirmation")]
		Question_VteSansStock = 320,

		/// <summary>
		/// 321 Autoriser les ventes RayonFamilleSF
		/// </summary>
		[Description("Autoriser les ventes sous-famille")]//Code:Autorisation_VteRFS
		[Category("Module de vente\\Autorisation")]
		Autorisation_VteRFS = 321,

		/// <summary>
		/// 322 Question autorisation RayonFamilleSF
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser les ventes sous-famille")]//Code:Question_VteRFS
		[Category("Module de vente\\Demande de confirmation")]
		Question_VteRFS = 322,

		/// <summary>
		/// 306 Autorise les remboursements
		/// </summary>
		[Description("Autoriser les remboursements")]//Code:Autorisation_Remboursement
		[Category("Module de vente\\Autorisation")]
		Autorisation_Remboursement = 306,

		/// <summary>
		/// 307 Mot de passe Remboursement
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser les remboursements")]//Code:Question_Remboursement
		[Category("Module de vente\\Demande de confirmation")]
		Question_Remboursement = 307,

		/// <summary>
		/// Autoriser la création du fond de caisse
		/// </summary>
		[Description("Autoriser la création du fonds de caisse")]//Code:Autorisation_CreatFondC
		[Category("Module de vente\\Autorisation")]
		Autorisation_CreatFondC = 304,

		/// <summary>
		/// Mot de passe création fond de caisse
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la création du fonds de caisse")]//Code:Question_CreatFondC
		[Category("Module de vente\\Demande de confirmation")]
		Question_CreatFondC = 305,
		#endregion

		#region Login Obsolète
		/// <summary>
		/// Autorise à saisir des recharges carte pré-paiement
		/// </summary>
		[Description("Autoriser la recharge des cartes pré-payées")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_RPP = 284,

		/// <summary>
		/// 285 Mot de passe recharge carte préarrhée
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la recharge des cartes pré-payées")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_RPP = 285,

		/// <summary>
		/// 286 Autoriser le paiement des cartes préarrhées
		/// </summary>
		[Description("Autoriser le paiement par cartes pré-payées")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_CPP = 286,

		/// <summary>
		/// 287 Mot de passe paiement par cartes pré-payées
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser le paiement par cartes pré-payées")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_CPP = 287,
		#endregion

		#region Module de vente
		/// <summary>
		/// 279 Autoriser impression des modèles articles ou RFS
		/// </summary>
		[Description("Edition des modèles vendus sur imprimante ticket")]
		[Category("Module de vente\\Autorisation")]
		EditionModeles = 279,

		/// <summary>
		/// Autoriser la consultation de saisie remise en banque
		/// </summary>
		[Description("Lecture des remises en banques")]
		[Category("Module de vente\\Autorisation")]
		RemiseBanque_Read = 266,

		/// <summary>
		/// Autoriser la modification de saisie remise en banque
		/// </summary>
		[Description("Modification des remises en banques")]
		[Category("Module de vente\\Autorisation")]
		RemiseBanque_Write = 267,

		/// <summary>
		/// 261 Autoriser l'indice (PA ou PR)
		/// </summary>
		[Description("Autoriser l'affichage de l'indice")]
		[Category("Module de vente\\Autorisation")]
		Autorisation_Indice = 261,

		/// <summary>
		/// Question autorisation Forcer validation TPE
		/// </summary>
		[Description("Ne demander aucun mot de passe pour forcer la validation sur les TPE")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_ForceTPE= 256,

		/// <summary>
		/// Autoriser Forcer validation TPE
		/// </summary>
		[Description("Forcer la validation sur les TPE")]
		[Category("Module de vente\\Autorisation")]
		ForceTPE= 257,

		/// <summary>
		///  Consulter les grilles de promotions (UserControl plus)
		/// </summary>
		[Description("Consultation des lots, ventes quantitatives et promotions")]
		[Category("Module de vente")]
		Lot_Read = 253,

		/// <summary>
		///  Ecrire dans les grilles lots et promos
		/// </summary>
		[Description("Saisie des lots, ventes quantitatives et promotions")]
		[Category("Module de vente")]
		Lot_Write= 254,

		/// <summary>
		/// Consulter les ventes et les CA des caisses
		/// </summary>
		[Description("Consultation des ventes")]
		[Category("Module de vente")]
		Ventes_Read = 64,

		/// <summary>
		/// 358 Saisie rapide
		/// </summary>
		[Description("Accès rapide à la journée de vente du jour (menu ventes + vendre)")]
		[Category("Module de vente")]
		Ventes_AutoWrite = 358,

		/// <summary>
		/// Saisir et modifier les ventes et les CA des caisses ainsi que les remises en banque et clôtures
		/// </summary>
		[Description("Création, modification des journées de ventes et des tickets")]
		[Category("Module de vente")]
		Ventes_Write = 65,

		/// <summary>
		/// Consulter les objectifs de ventes
		/// </summary>
		[Description("Consultation des objectifs")]
		[Category("Module de vente")]
		Ventes_ReadObjectif= 66,

		/// <summary>
		/// Saisir les objectifs de ventes
		/// </summary>
		[Description("Saisie des objectifs")]
		[Category("Module de vente")]
		Ventes_WriteObjectif = 67,

		/// <summary>
		/// Jouer du Z
		/// </summary>
		[Description("Edition du Z")]
		[Category("Module de vente")]
		EditZ = 245,

		/// <summary>
		/// Jouer du brouillard
		/// </summary>
		[Description("Edition du brouillard")]
		[Category("Module de vente")]
		EditBrouillard = 246,

		/// <summary>
		/// Impression de la feuille de journée
		/// </summary>
		[Description("Edition de la feuille de journée")]
		[Category("Module de vente")]
		EditFeuilleJournee = 314,

		/// <summary>
		/// Impression des listes de contrôles (mise à jour des Ventes)
		/// </summary>
		[Description("Mise à jour des ventes")]
		[Category("Module de vente")]
		MiseAJourVente = 247,

		/// <summary>
		/// Impression de l'analyse du CA Par Rayon/Famille/Sous-famille et vendeur
		/// </summary>
		[Description("C.A. Par Rayon/Famille/Sous-famille et vendeur")]
		[Category("Module de vente")]
		CaRFSV = 248,

		/// <summary>
		/// Impression de l'analyse du CA général
		/// </summary>
		[Description("C.A. Général")]
		[Category("Module de vente")]
		CaGeneral = 249,

		/// <summary>
		/// Impression de l'analyse du CA Par tranches horaires
		/// </summary>
		[Description("C.A. Par tranches horaires")]
		[Category("Module de vente")]
		CaTrancheHoraire = 250,

		/// <summary>
		/// Impression de l'analyse de CA
		/// </summary>
		[Description("Analyse C.A.")]
		[Category("Module de vente")]
		Ventes_CA = 251,

		/// <summary>
		/// Modifier une journée de vente d'une autre caisse ou magasin sur le même NUR
		/// </summary>
		[Description("Modification d'une journée de vente d'une autre caisse ou magasin sur le même NUR")]
		[Category("Module de vente\\Autorisation\\Autorisation de modification")]
		Modif_Ventes = 68,

		/// <summary>
		/// 82 Mot de passe modifier une journée de vente d'une autre caisse ou magasin sur le même NUR
		/// </summary>
		[Description("Ne demander aucun mot de passe pour modifier d'une journée de vente d'une autre caisse ou magasin sur le même NUR")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_Ventes = 82,
		#endregion

		#region Consultation des données
		/// <summary>
		/// 244 Voir le prix d'achat dans les grilles et editions.
		/// </summary>
		[Description("Voir le prix d'achat dans les grilles de données et les éditions")]
		[Category("Consultation des données\\Données sensibles")]
		PaFicheST = 244,
		#endregion

		#region Module de vente
		/// <summary>
		/// 178 Correction articles dans ticket.
		/// </summary>
		[Description("Correction d'un débit")]
		[Category("Module de vente\\Autorisation\\Autorisation de modification")]
		Modif_CorrectionVentes = 178,

		/// <summary>
		/// Voir le Pvu + TVA d'un article.
		/// </summary>
		[Description("Prix de vente unitaire (Contrôle fin de débit)")]
		[Category("Module de vente\\Autorisation\\Autorisation de modification")]
		Autorisation_PU = 105,

		/// <summary>
		/// Ne pas demander de mot de passe pour modifier le prix de vente unitaire.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour modifier le prix de vente unitaire (Contrôle fin de débit)")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_PU = 106,

		/// <summary>
		/// Donner des remises et modifier le PVU.
		/// </summary>
		[Description("Autoriser la saisie d'une remise")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_RE = 101,

		/// <summary>
		/// Ne Pas demander le mot de passe pour modifier les prix et faire des remises sur les articles.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie d'une remise")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_RE = 102,

		/// <summary>
		/// 180 Question modification article dans ticket.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour la correction d'un débit")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_CorrectionVentes = 180,

		/// <summary>
		/// 394 Correction articles dans ticket dans journées cloturées par NUR
		/// </summary>
		[Description("Correction ou suppression d'un débit dans des journées cloturées")]
		[Category("Module de vente\\Autorisation\\Autorisation de modification")]
		Modif_CorrectionVentesNonCloture = 394,

		/// <summary>
		/// 362 Autorisation d'annulation de débit
		/// </summary>
		[Description("Annulation d'un débit")]
		[Category("Module de vente\\Autorisation\\Autorisation de modification")]
		Modif_AnnulationVentes = 362,

		/// <summary>
		/// 363 Mot de passe annulation de débit
		/// </summary>
		[Description("Ne demander aucun mot de passe pour l'annulation d'un débit")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_AnnulationVentes = 363,


		/// <summary>
		/// Modifier le fond de caisse.
		/// </summary>
		[Description("Du fonds de caisse")]
		[Category("Module de vente\\Autorisation\\Autorisation de modification")]
		Modif_Fond_Caisse = 73,

		/// <summary>
		/// Ne pas demander le mot de passe pour Modifier le fond de caisse.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour modifier le fonds de caisse")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_Fond_Caisse = 74,

		/// <summary>
		/// Obsolete.
		/// </summary>
		[Description("")]
		[Category("Obsolète")]
		Modif_Date_Vente = 75,

		/// <summary>
		/// Ne pas saisir le mot de passe pour Modifier la date de vente dans les tickets.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour modifier la date de vente")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_Date_Vente = 76,

		/// <summary>
		/// Ouverture du tiroir ? Off pour ne pas saisir mot de passe.
		/// </summary>
		[Description("Ouverture du tiroir")]
		[Category("Module de vente\\Autorisation")]
		Modif_Ouverture_Tiroir = 77,

		/// <summary>
		/// Ouverture du tiroir. Pas de demande de mot de passe.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour l'ouverture du tiroir")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_Ouverture_Tiroir = 78,

		/// <summary>
		/// Read_CA_Vente.
		/// </summary>
		[Description("Voir le C.A. des journées de vente")]
		[Category("Module de vente\\Autorisation")]
		Read_CA_Vente = 79,

		/// <summary>
		/// 80 Modifier l'ordre d'un chèque pdt un ticket de vente
		/// </summary>
		[Description("L'ordre des chèques")]
		[Category("Module de vente\\Autorisation\\Autorisation de modification")]
		Modif_OrdreCheque = 80,

		/// <summary>
		/// 81 Pas de demande de mot de passe pour modifier le chèque pdt une vente.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour modifier l'ordre des chèques")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_OrdreCheque = 81,

		/// <summary>
		/// Modification de la remise en banque d'une caisse.
		/// </summary>
		[Description("Remise en banque et clôture des journées de ventes")]
		[Category("Module de vente\\Autorisation\\Autorisation de modification")]
		Modif_RemiseBanque = 83,

		/// <summary>
		/// Pas de demande de mot de passe pour modifier la Remise en Banque d'une caisse.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour effectuer la remise en banque et clôture des journées de ventess")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_RemiseBanque = 84,

		/// <summary>
		/// Brouillard caisse.
		/// </summary>
		[Description("Edition du brouillard de caisse")]
		[Category("Module de vente\\Brouillard de caisse")]
		BrouillardCaisse = 85,

		/// <summary>
		/// Brouillard vendeur.
		/// </summary>
		[Description("Edition du détail vendeur")]
		[Category("Module de vente\\Brouillard de caisse")]
		BrouillardVendeur = 86,

		/// <summary>
		/// Brouillard instit compta.
		/// </summary>
		[Description("Edition du document comptable")]
		[Category("Module de vente\\Brouillard de caisse")]
		BrouillardDocComptable = 87,

		/// <summary>
		/// Saisie des bons.
		/// </summary>
		[Description("Saisie des bons")]
		[Category("Module de vente")]
		Bons_Write = 88,

		/// <summary>
		/// Consultation des bons.
		/// </summary>
		[Description("Consultation des bons")]
		[Category("Module de vente")]
		Bons_Read = 89,

		/// <summary>
		/// 91 Autoriser enregistrement bons périmés
		/// </summary>
		[Description("Autoriser la saisie des bons invalides (quarantaine, date de validité [début et fin])")]
		[Category("Module de vente\\Autorisation")]
		Autorisation_BonPerime = 91,

		/// <summary>
		/// Mot de passe enregistrement des bons périmes.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des bons invalides (quarantaine, date de validité [début et fin])")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_BonPerime = 92,

		/// <summary>
		/// Autoriser les règlements par Retour d'avoir
		/// </summary>
		[Description("Autoriser la saisie des retours d'avoirs sans bon")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_RA = 93,

		/// <summary>
		/// Ne pas demander de mot de passe pour les règlements par Retour d'avoir
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des retours d'avoirs sans bon")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_RA = 94,

		/// <summary>
		/// Autoriser les règlements par Remboursement de chèque cadeau
		/// </summary>
		[Description("Autoriser la saisie des retours des bons de remise sans bon")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_RB = 95,

		/// <summary>
		/// Ne pas demander de mot de passe pour les règlements par Remboursement de ch.cadeau
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des retours des bons de remise sans bon")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_RB = 96,

		/// <summary>
		/// Autoriser les règlements par Retour d'arrhes
		/// </summary>
		[Description("Autoriser la saisie des retours d'arrhes sans bon")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_RR= 97,

		/// <summary>
		/// Ne pas demander de mot de passe pour les règlements par Retour d'arrhes
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des retours d'arrhes sans bon")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_RR = 98,

		/// <summary>
		/// Autoriser les règlements par Retour d'acomptes
		/// </summary>
		[Description("Autoriser la saisie des retours d'acomptes sans bon")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_RP= 99,

		/// <summary>
		/// Ne pas demander de mot de passe pour les règlements par Retour d'acomptes
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des retours d'acomptes sans bon")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_RP = 100,

		/// <summary>
		/// 103 Autorise les remises sans mot de passe sur Articles soldes dans ticket.
		/// </summary>
		[Description("Autoriser la saisie d'un article soldé")]
		[Category("Module de vente\\Autorisation")]
		Autorisation_S = 103,

		/// <summary>
		/// 104 Ne pas demander de mot de passe pour la saisie des articles soldes dans ticket.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie d'un article soldé")]
		[Category("Module de vente\\Demande de confirmation")]
		Question_S = 104,

		/// <summary>
		/// Frais de caisse.
		/// </summary>
		[Description("Autoriser la saisie des frais de caisse")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_FC = 107,

		/// <summary>
		/// Ne pas demander de mot de passe pour les frais de caisse.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des frais de caisse")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_FC = 108,

		/// <summary>
		/// Emission d'avoir.
		/// </summary>
		[Description("Autoriser la saisie des émissions d'avoirs")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_EA = 109,

		/// <summary>
		/// Ne pas demander de mot de passe pour Emission d'avoir.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions d'avoirs")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_EA = 110,

		/// <summary>
		/// Emission d'un crédit.
		/// </summary>
		[Description("Autoriser la saisie des émissions de crédits")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_EC = 111,

		/// <summary>
		/// Ne pas demander de mot de passe pour Emission d'un crédit.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions de crédits")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_EC = 112,

		/// <summary>
		/// Retour de crédit.
		/// </summary>
		[Description("Autoriser la saisie des retours de crédits sans bon")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_RC = 113,

		/// <summary>
		/// Ne pas demander de mot de passe pour Retour de crédit.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des retours de crédits sans bon")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_RC = 114,

		/// <summary>
		/// Règlement en espèces.
		/// </summary>
		[Description("Autoriser la saisie des espèces")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_ES = 115,

		/// <summary>
		/// Ne pas demander de mot de passe pour les règlements en espèces.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des espèces")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_ES = 116,

		/// <summary>
		/// 117 Règlement en Carte de Crédit
		/// </summary>
		[Description("Autoriser la saisie des cartes de crédit")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_CC = 117,

		/// <summary>
		/// Ne pas demander de mot de passe pour les règlements en Carte de Crédit.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des cartes de crédit")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_CC = 118,

		/// <summary>
		/// Détaxes.
		/// </summary>
		[Description("Autoriser la saisie des détaxes")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_DE = 119,

		/// <summary>
		/// Ne pas demander de mot de passe pour les Détaxes.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des détaxes")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_DE = 120,

		/// <summary>
		/// Retour de Détaxes.
		/// </summary>
		[Description("Autoriser la saisie des retours détaxes")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_RD = 121,

		/// <summary>
		/// Ne pas demander de mot de passe pour les retour Détaxes.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des retours détaxes")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_RD = 122,

		/// <summary>
		/// Règlement en Chèque.
		/// </summary>
		[Description("Autoriser la saisie des chèques")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_CH = 123,

		/// <summary>
		/// Ne pas demander de mot de passe pour les règlements en Chèque.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des chèques")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_CH = 124,

		/// <summary>
		/// Règlement en Chèque différé.
		/// </summary>
		[Description("Autoriser la saisie des chèques différés")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_CD = 127,

		/// <summary>
		/// Ne pas demander de mot de passe pour les règlements en Chèque différé.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des chèques différés")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_CD = 128,

		/// <summary>
		/// Autorisation permettant de définir des règlements autre
		/// </summary>
		[Description("Autoriser la saisie des règlements généraux")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_RG = 129,

		/// <summary>
		/// Permet de définir les types de règlement autre sans mot de passe
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des règlements généraux")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_RG = 130,

		/// <summary>
		/// 131 Autorisation de saisie d'une Annulation de Transaction
		/// </summary>
		[Description("Autoriser la saisie de l'annulation de transaction(AT)")]
		[Category("Module de vente\\Autorisation\\Commandes")]
		Autorisation_AT = 131,

		/// <summary>
		/// Question autorisation de saisie d'une Annulation de Transaction
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie de l'annulation de transaction")]
		[Category("Module de vente\\Demande de confirmation\\Commandes")]
		Question_AT = 132,

		/// <summary>
		/// 133 Autorisation de saisie d'un débit en Attente
		/// </summary>
		[Description("Autoriser la saisie d'un débit en attente")]
		[Category("Module de vente\\Autorisation\\Commandes")]
		Autorisation_DA = 133,

		/// <summary>
		/// Question autorisation de saisie d'un débit en Attente
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie d'un débit en attente")]
		[Category("Module de vente\\Demande de confirmation\\Commandes")]
		Question_DA = 134,

		/// <summary>
		/// Autorise le règlement des devises étrangères en espèce
		/// </summary>
		[Description("Autoriser la saisie de la seconde monnaie en espèces")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_EE = 135,

		/// <summary>
		/// Permet de ne pas demander de mot de passe pour le règlement des devises étrangères en espèce
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie de la seconde monnaie en espèces")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_EE = 136,

		/// <summary>
		/// Autorise le règlement des devises étrangères en carte de crédit
		/// </summary>
		[Description("Autoriser la saisie de la seconde monnaie en carte de crédit")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_CE = 137,

		/// <summary>
		/// Permet de ne pas demander de mot de passe pour le règlement des devises étrangères en carte de crédit
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie de la seconde monnaie en carte de crédit")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_CE = 138,

		/// <summary>
		/// Autorise le règlement des devises étrangères en chèque
		/// </summary>
		[Description("Autoriser la saisie de la seconde monnaie en chèque")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_HE = 139,

		/// <summary>
		/// Permet de ne pas demander de mot de passe pour le règlement des devises étrangères en chèque
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie de la seconde monnaie en chèque")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_HE = 140,

		/// <summary>
		/// Autorise le règlement des devises étrangères en chèque différé
		/// </summary>
		[Description("Autoriser la saisie de la seconde monnaie en chèque différé")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_UE = 141,

		/// <summary>
		/// Permet de ne pas demander de mot de passe pour le règlement des devises étrangères en chèque différé
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie de la seconde monnaie en chèque différé")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_UE = 142,

		/// <summary>
		/// Autorisation de saisi de règlment en émission d'arrhes
		/// </summary>
		[Description("Autoriser la saisie des émissions d'arrhes")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_ER = 143,

		/// <summary>
		/// Permet de ne pas demander de mot de passe lors de la saisi de règlment en émission d'arrhes
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions d'arrhes")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_ER = 144,

		/// <summary>
		/// Autorisation de saisi de règlment en émission d'acomptes
		/// </summary>
		[Description("Autoriser la saisie des émissions d'acomptes")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_EP = 145,

		/// <summary>
		/// Permet de ne pas demander de mot de passe lors de la saisi de règlment en émission d'acomptes
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions d'acomptes")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_EP = 146,

		/// <summary>
		/// Autorisation de saisi de règlment en émission des bons d'achats
		/// </summary>
		[Description("Autoriser la saisie des émissions des bons d''achats")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_EB = 147,

		/// <summary>
		/// Permet de ne pas demander de mot de passe lors de la saisi de règlment en émission des bons d'achats
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions des bons d''achats")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_EB = 148,

		/// <summary>
		/// Autorisation de saisi de règlment en émission des chèques cadeaux
		/// </summary>
		[Description("Autoriser la saisie des émissions des chèques cadeaux")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_EH = 149,

		/// <summary>
		/// Permet de ne pas demander de mot de passe lors de la saisi de règlment en émission des chèques cadeaux
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions des chèques cadeaux")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_EH = 150,

		/// <summary>
		/// Autorisation de saisi de règlment en devise étrangère.
		/// </summary>
		[Description("Autoriser la saisie d'une devise")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_DS = 151,

		/// <summary>
		/// Permet de ne pas demander de mot de passe lors de la saisi de règlment en devise étrangère.
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie d'une devise")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_DS = 152,

		/// <summary>
		/// Autorise les règlements par Remboursement de chèque cadeau
		/// </summary>
		[Description("Autoriser la saisie des retours des chèques cadeaux sans bon")]
		[Category("Module de vente\\Autorisation\\Règlements")]
		Autorisation_RH = 153,

		/// <summary>
		/// Ne pas demander de mot de passe pour les règlements par Remboursement de ch.cadeau
		/// </summary>
		[Description("Ne demander aucun mot de passe pour autoriser la saisie des retours des chèques cadeaux sans bon")]
		[Category("Module de vente\\Demande de confirmation\\Règlements")]
		Question_RH = 154,

		/// <summary>
		/// 155 Saisie des soldes
		/// </summary>
		[Description("Saisie des soldes")]
		[Category("Module de vente")]
		Solde_Write = 155,

		/// <summary>
		/// 156 Consultation des soldes
		/// </summary>
		[Description("Consultation des soldes")]
		[Category("Module de vente")]
		Solde_Read = 156,

		/// <summary>
		/// 393 Edition des étiquettes
		/// </summary>
		[Description("Edition des étiquettes de soldes")]
		[Category("Module de vente")]
		Solde_Etiquette = 393,

		/// <summary>
		/// 242 Autoriser la modification du PVU
		/// </summary>
		[Obsolete]//IsObsolete
		[Description("")]
		[Category("Obsolete")]
		Autorisation_ModifPVU = 242,

		/// <summary>
		/// 243 Ne pas demander de mot de passe pour modifier le prix de vente unitaire
		/// </summary>
		[Obsolete]//IsObsolete
		[Description("")]
		[Category("Obsolete")]
		Question_ModifPVU = 243,

		/// <summary>
		/// Gestion de la facturation (Ventes & Divers)
		/// </summary>
		[Description("Gestion de la facturation")]
		[Category("Module de vente")]
		Gest_Facturation = 350,

		/// <summary>
		/// 352 Gestion de la facturation au débit
		/// </summary>
		[Description("Modification de factures de ventes au détail")]
		[Category("Module de vente")]
		Gest_Facturation_Caisse = 352,
		#endregion

		#region Paramétrage de la base
		/// <summary>
		/// Autorisation creation/modification de format d'étiquettes
		/// </summary>
		[Description("Création de nouveaux formats d'étiquettes")]
		[Category("Paramétrage de la base")]
		Designer_Etiquettes = 69,

		/// <summary>
		/// Autorisation creation/modification de claviers
		/// </summary>
		[Description("Création de nouveaux claviers tactiles")]
		[Category("Paramétrage de la base")]
		Designer_ClavierTactil = 90,
		#endregion

		#region Inventaires
		/// <summary>
		/// Operation engagée dans l'inventaire
		/// </summary>
		[Description("Consultation des données d'inventaire")]
		[Category("Inventaires")]
		Inventaire_read = 166,

		/// <summary>
		/// 167 Mise à jour de l'inventaire (écriture dans la fiche stock)
		/// </summary>
		[Description("Création et modification d'inventaire")]
		[Category("Inventaires")]
		Inventaire_write = 167,

		/// <summary>
		/// 169 Pouvoir saisir dans un inventaire existant et préparé
		/// </summary>
		[Description("Pouvoir saisir dans un inventaire existant et préparé")]
		[Category("Inventaires")]
		Inventaire_saisie = 169,
		#endregion

		#region IMail, Extraction & Edition, Mailing & AdherentCard
		/// <summary>
		/// Consultation IMail, Mailing
		/// </summary>
		[Description("Consultation des données de Mailing")]
		[Category("Fichier client")]
		Mailing_read = 185,

		/// <summary>
		/// Création IMail, Mailing
		/// </summary>
		[Description("Création et modification de Mailing")]
		[Category("Fichier client")]
		Mailing_write = 186,
		#endregion

		#region PolarisSync
		/// <summary>
		/// 220 Utilisation du portable d'inventaire
		/// </summary>
		[Description("Utilisation de portable \"d'inventaire\" et Pocket PC")]
		[Category("Utilitaires")]
		PolarisSync_Use = 220,
		#endregion

		#region DataExport
		/// <summary>
		/// Droit "Utilisation de l'export automatique de données".
		/// </summary>
		[Description("Exportation automatique de données")]
		[Category("Exportation")]
		[PluginName("DataExport")]
		DataExport = 239,
		#endregion

		#region iCatalog
		/// <summary>
		/// 224 Droits de consultation des paramètres de sites Internet
		/// </summary>
		[Description("Consultation des paramétrages de sites Internet")]
		[Category("Sites Internet")]
		[PluginName("iCatalog")]
		SITemplate_read = 224,

		/// <summary>
		/// 225 Droits de modification des paramètres de sites Internet
		/// </summary>
		[Description("Modification des paramétrages de sites Internet")]
		[Category("Sites Internet")]
		[PluginName("iCatalog")]
		SITemplate_write = 225,

		/// <summary>
		/// 231 Droit de consultation d'un catalogue Internet
		/// </summary>
		[Description("Consultation du catalogue Internet")]
		[Category("Sites Internet")]
		[PluginName("iCatalog")]
		SICatalogue_read = 231,

		/// <summary>
		/// 232 Droit d'édition d'un catalogue Internet
		/// </summary>
		[Description("Edition du catalogue Internet")]
		[Category("Sites Internet")]
		[PluginName("iCatalog")]
		SICatalogue_write = 232,

		/// <summary>
		/// 233 Pouvoir effectuer la mise à zéro du compteur de visite des articles et du site
		/// </summary>
		[Description("Réinitialisation du compteur de visite")]
		[Category("Sites Internet")]
		[PluginName("iCatalog")]
		SIResetCritmodVisit = 233,

		/// <summary>
		/// 234 Droit d'accéder à la gestion des commandes des clients internet
		/// </summary>
		[Description("Consulter la liste des commandes Internet")]
		[Category("Sites Internet")]
		[PluginName("iCatalog")]
		SIListeCommandesClient = 234,

		/// <summary>
		/// 235 Droit d'accéder à la gestion des colis des clients internet
		/// </summary>
		[Description("Consulter la liste des colis Internet")]
		[Category("Sites Internet")]
		[PluginName("iCatalog")]
		SIListeColisClient = 235,

		/// <summary>
		/// 236 Droit d'accéder à la prise en charge des commandes des clients internet
		/// </summary>
		[Description("Prendre en charge une commande Internet")]
		[Category("Sites Internet")]
		[PluginName("iCatalog")]
		SIPrepareCommandesClient = 236,

		/// <summary>
		/// 240 Droit d'accéder à la réaffectation des cdes internet à un vendeur par exemple
		/// </summary>
		[Description("Réaffecter les commandes Internet")]
		[Category("Sites Internet")]
		[PluginName("iCatalog")]
		SIChangeCdeOwner = 240,

		/// <summary>
		/// 237 Droit d'accéder à la préparation des colis
		/// </summary>
		[Description("Préparation des colis")]
		[Category("Sites Internet")]
		[PluginName("iCatalog")]
		SIPreparationColis = 237,
		#endregion

		#region PluginAntares
		/// <summary>
		/// Pouvoir utiliser le module de gestion commerciale.
		/// </summary>
		[Description("Pouvoir utiliser le module de gestion commerciale")]
		[Category("Gestion commerciale")]
		[PluginName("HDeskHelp")]
		PluginAntares = 168,
		#endregion

		#region TFS
		/// <summary>
		///  TFS = Travaux de Fin de Saison
		/// </summary>
		[Description("Travaux de fin de saison")]
		[Category("Administration")]
		Admin_TFS = 264,
		#endregion

		#region Historique
		/// <summary>
		/// Droit de lancement manuel de la récolte des données historiques Ventes et Stocks
		/// </summary>
		[Description("Récolte des données d'historique")]
		[Category("Administration")]
		Admin_Historique = 276,
		#endregion

		#region Calcul des remises arrieres
		/// <summary>
		/// <para>= 338 Calcul des remises arrieres (à partir de la base C)</para>
		/// </summary>
		[Description("")]
		[Category("Obsolète")]
		Mouvement_Calculderemisesarrieres = 338,
		#endregion

		#region Mouvements
		/// <summary>
		/// Correction des négatifs
		/// </summary>
		[Description("Correction des négatifs")]
		[Category("Mouvements")]
		Mouvement_Correctiondesnegatifs = 339,

		/// <summary>
		/// Autorisation en saisie des commandes
		/// </summary>
		[Description("Création et modification des commandes")]
		[Category("Mouvements")]
		Mouvement_Commande= 170,

		/// <summary>
		/// <para>= 173 Autorisation en Annulation, Changement de collection... des commandes. (Ne donne pas accès à la saisie d'une commande)</para>
		/// </summary>
		[Description("Annulation, Changement de collection...  des commandes")]
		[Category("Mouvements\\Automates")]
		Mouvement_Modif_Cde= 173,

		/// <summary>
		/// Autorisation de modifier une commande clôturée. (Ne donne pas accès à la saisie d'une commande)
		/// </summary>
		[Description("Modification des commandes clôturées")]
		[Category("Mouvements")]
		Mouvement_Commande_cloture= 373,

		/// <summary>
		/// Autorisation en saisie des réceptions
		/// </summary>
		[Description("Création et modification des réceptions")]
		[Category("Mouvements")]
		Mouvement_Reception = 171,

		/// <summary>
		/// <para>= 174 Autorisation en Annulation, Changement de collection... des réceptions. (Ne donne pas accès à la saisie des réceptions)</para>
		/// </summary>
		[Description("Annulation, Changement de collection...  des réceptions")]
		[Category("Mouvements\\Automates")]
		Mouvement_Modif_Rec= 174,

		/// <summary>
		/// Autorisation en saisie des transferts
		/// </summary>
		[Description("Création et modification des transferts")]
		[Category("Mouvements")]
		Mouvement_Tra= 172,

		/// <summary>
		/// <para>= 175 Autorisation en Annulation, Changement de collection, magasin ... des transferts. (Ne donne pas accès a la saisie de transfert)</para>
		/// </summary>
		[Description("Annulation, Changement de collection, magasin ...  des transferts et des ventes en gros")]
		[Category("Mouvements\\Automates")]
		Mouvement_Modif_Tra = 175,
		/// <summary>
		/// The entries from 340 to 343 carry only a Description and a Category. Their numbers still
		/// matter like every other member's. Each value has to stay unique across the whole enum,
		/// because two members with the same number would be treated as one and the same right.
		/// </summary>
		[Description("Création et modification des devis clients en gros")]
		[Category("Mouvements")]
		Mouvement_Devis = 340,
		/// <summary>
		/// Its number, 341, directly follows Mouvement_Devis (340), even though the enum as a whole
		/// is not in numeric order. Adding a right therefore means looking for a free number across
		/// every region, not just the next number in this block.
		/// </summary>
		[Description("Création et modification des commandes clients en gros")]
		[Category("Mouvements")]
		Mouvement_CdeClient = 341,
		/// <summary>
		/// The description mentions "ventes clients en gros". That wording ties it to
		/// Mouvement_Modif_Tra (175), whose description also covers "ventes en gros", but the two
		/// remain separate rights with separate numbers.
		/// </summary>
		[Description("Création et modification des ventes clients en gros")]
		[Category("Mouvements")]
		Mouvement_VenteEnGros = 342,
		/// <summary>
		/// The description matches Mouvement_Modif_Tra_CI (295), "commandes internes", but this is
		/// a distinct value under the plain "Mouvements" category. Merging the two would change
		/// what any profile already holding one of the numbers can do.
		/// </summary>
		[Description("Création et modification des commandes internes")]
		[Category("Mouvements")]
		Mouvement_CdeInter = 343,

		#region Mouvements ET Automates
		/// <summary>
		/// 290 Autorisation en saisie des commandes de réassort (RCD)
		/// </summary>
		[Description("Création ou modification des commandes de réassort (RCD)")]
		[Category("Mouvements\\Mouvement de commandes")]
		Mouvement_Modif_Cde_RCD = 290,

		/// <summary>
		/// 291 Autorisation en saisie des commandes de saison (SCD)
		/// </summary>
		[Description("Création ou modification des commandes de saison (SCD)")]
		[Category("Mouvements\\Mouvement de commandes")]
		Mouvement_Modif_Cde_SCD = 291,

		/// <summary>
		/// 293 Autorisation en saisie des transferts directs et rétro par transfert (ETR VTR RTR ATR)
		/// </summary>
		[Description("Création ou modification des transferts directs et rétrocessions par transfert (ETR, VTR, RTR, ATR)")]
		[Category("Mouvements\\Mouvement de transfert")]
		Mouvement_Modif_Tra_TD = 293,

		/// <summary>
		/// 294 Autorisation en saisie des préparations de transfert (PTR VPT)
		/// </summary>
		[Description("Création ou modification des préparations de transfert (PTR, VPT)")]
		[Category("Mouvements\\Mouvement de transfert")]
		Mouvement_Modif_Tra_DT = 294,

		/// <summary>
		/// 295 Autorisation en saisie des commandes internes (CTR VCT)
		/// </summary>
		[Description("Création ou modification des commandes internes (CTR, VCT)")]
		[Category("Mouvements\\Mouvement de transfert")]
		Mouvement_Modif_Tra_CI = 295,

		/// <summary>
		/// 296 Autorisation en saisie des réceptions sur commandes (LC)
		/// </summary>
		[Description("Création ou modification des réceptions sur commandes (LC)")]
		[Category("Mouvements\\Mouvement de stock")]
		Mouvement_Modif_Mvt_LC = 296,

		/// <summary>
		/// 297 Autorisation en saisie des réceptions directes (LD)
		/// </summary>
		[Description("Création ou modification des réceptions directes (LD)")]
		[Category("Mouvements\\Mouvement de stock")]
		Mouvement_Modif_Mvt_LD = 297,

		/// <summary>
		/// 298 Autorisation en saisie des corrections de stock (AE)
		/// </summary>
		[Description("Création ou modification des corrections de stock (AE)")]
		[Category("Mouvements\\Mouvement de stock")]
		Mouvement_Modif_Mvt_AE = 298,

		/// <summary>
		/// 299 Autorisation en saisie des changements de prix (CP CPA)
		/// </summary>
		[Description("Création ou modification des changements de prix (CP, CPA)")]
		[Category("Mouvements\\Mouvement de stock")]
		Mouvement_Modif_Mvt_CP = 299,

		/// <summary>
		/// 300 Autorisation en saisie des créations de tarifications (CT)
		/// </summary>
		[Description("Création ou modification des créations de tarifications (CT)")]
		[Category("Mouvements\\Mouvement de stock")]
		Mouvement_Modif_Mvt_CT = 300,

		/// <summary>
		/// 301 Autorisation en saisie des demandes d'étiquettes (ET)
		/// </summary>
		[Description("Création ou modification des demandes d'étiquettes (ET)")]
		[Category("Mouvements\\Mouvement de stock")]
		Mouvement_Modif_Mvt_ET = 301,

		/// <summary>
		/// 302 Autorisation en saisie des retours fournisseurs (RF)
		/// </summary>
		[Description("Création ou modification des retours fournisseurs (RF)")]
		[Category("Mouvements\\Mouvement de stock")]
		Mouvement_Modif_Mvt_RF = 302,

		/// <summary>
		/// 303 Autorisation en saisie des reprises de stocks (RS)
		/// </summary>
		[Description("Création ou modification des reprises de stocks (RS)")]
		[Category("Mouvements\\Mouvement de stock")]
		Mouvement_Modif_Mvt_RS = 303,
		#endregion
		#endregion

		#region PLanAchat
		/// <summary>
		/// Utilisation du plan d'achat
		/// </summary>
		[Description("Consultation des données du plan d'achats")]
		[Category("Mouvements")]
		PLanAchat_read = 214,

		/// <summary>
		/// Création/Modification de plan d'achat.
		/// </summary>
		[Description("Saisie des montants du plan d'achat")]
		[Category("Mouvements")]
		PLanAchat_write = 215,

		/// <summary>
		/// Génération d'un nouveau plan d'achat.
		/// </summary>
		[Description("Création et modification d'un plan d'achats")]
		[Category("Mouvements")]
		PLanAchat_Create = 218,
		#endregion

		#region Mouvements
		/// <summary>
		/// Retour fournisseurs ou correction automatique des défectueux
		/// </summary>
		[Description("Retours fournisseurs ou corrections automatiques des défectueux")]
		[Category("Mouvements")]
		Mouvement_RetourDefectueux = 283,

		/// <summary>
		/// 333 Droit de créer un transfert avec un émetteur autre que l'entité d'origine.
		/// </summary>
		[Description("Pouvoir créer des transferts avec comme émetteur un autre magasin")]
		[Category("Mouvements")]
		Mouvement_TraOtherEmet = 333,

		/// <summary>
		/// 336 Autoriser changement de prix achat en Réception sur Commande.
		/// </summary>
		[Description("Pouvoir modifier le prix d'achat en réception sur commande")]
		[Category("Mouvements")]
		Mouvement_RepCde_Modif_PCF = 336,

		/// <summary>
		/// 337 Autoriser changement de prix vente en Réception sur Commande.
		/// </summary>
		[Description("Pouvoir modifier le prix de vente en réception sur commande")]
		[Category("Mouvements")]
		Mouvement_RepCde_Modif_PV = 337,
		#endregion

		#region Stock & Guelte
		/// <summary>
		/// Création/Modification de stocks d'alerte.
		/// </summary>
		[Description("Création et modification des stocks d'alerte")]
		[Category("Mouvements")]
		StockIdeal = 241,

		/// <summary>
		/// Création/Modification de plan de Guelte.
		/// </summary>
		[Description("Création et modification des plans de gueltes")]
		[Category("Mouvements")]
		Gueltes = 255,
		#endregion

		#region Echeanciers fournisseurs ET autorisation de modification de PAMP et Prix de Revient
		/// <summary>
		/// Création/Modification d'échéanciers fournisseurs.
		/// </summary>
		[Description("Création et modification des échéanciers fournisseurs")]
		[Category("Mouvements")]
		Echeanciers = 280,

		/// <summary>
		/// 259 Autorisation de modification PAMP.
		/// </summary>
		[Description("Autorisation de modification des prix d'achat moyens pondérés")]
		[Category("Mouvements")]
		PAMP_Modification = 259,

		/// <summary>
		/// 260 Autorisation de modification Prix de Revient.
		/// </summary>
		[Description("Autorisation de modification des prix de revient")]
		[Category("Mouvements")]
		PR_Modification = 260,
		#endregion

		#region Saisie par code barre - Modification de prix
		/// <summary>
		/// 323 Autorisation de modification du Prix d'Achat en saisie par code barres
		/// </summary>
		[Description("Autorisation de modification du prix d'achat en saisie par code barre")]
		[Category("Mouvements\\Saisie par codes barres")]
		PA_Modification = 323,

		/// <summary>
		/// 324 Autorisation de modification du Prix de Vente en saisie par code barres
		/// </summary>
		[Description("Autorisation de modification du prix de vente en saisie par code barre")]
		[Category("Mouvements\\Saisie par codes barres")]
		PV_Modification = 324,

		/// <summary>
		/// 325 Pas de demande de mot de passe pour la modification du Prix d'Achat en saisie par code barres
		/// </summary>
		[Description("Ne pas demander un mot de passe lors de la modification du prix d'achat en saisie par code barre")]
		[Category("Mouvements\\Saisie par codes barres\\Question")]
		Question_PA_Modification = 325,

		/// <summary>
		/// 326 Pas de demande de mot de passe pour la modification du Prix de Vente en saisie par code barres
		/// </summary>
		[Description("Ne pas demander un mot de passe lors de la modification du prix de vente en saisie par code barre")]
		[Category("Mouvements\\Saisie par codes barres\\Question")]
		Question_PV_Modification = 326,
		#endregion

		/// <summary>
		/// This member sits outside any region. Its "Mouvements" category still places it with the
		/// movement rights, because screens group by the Category text and not by where the member
		/// appears in the source.
		/// </summary>
		[Description("Autorisation de modification des prix d'un modèle")]
		[Category("Mouvements")]
		PrixModele_Modification = 265,

		#region
		/// <summary>
		/// 308 Autorisation d'accès à la gestion des prépaimpressions
		/// </summary>
		[Description("Autorisation de gestion des préparations d'impressions")]
		[Category("Etiquettes et bons")]
		PrepaImpression_Gestion = 308,

		/// <summary>
		/// 309 Autorisation d'accès à l'impression des prépaimpressions
		/// </summary>
		[Description("Autorisation d'impression des préparations d'impressions")]
		[Category("Etiquettes et bons")]
		PrepaImpression_Impression = 309,
		#endregion

		#region Prog de gestion de Log Hors Base
		/// <summary>
		/// Accès au Log hors base (les fichiers avec extentions *.log)
		/// </summary>
		[Description("Accès au journal de l'application")]
		[Category("Administration")]
		LogApplicatif_Read = 70,

		/// <summary>
		/// Pouvoir effacer les fichiers avec extentions *.log
		/// </summary>
		[Description("Pouvoir effacer le journal de l'application")]
		[Category("Administration")]
		LogApplicatif_Delete = 181,
		#endregion

		#region Etiquettes et la GO du Transfert
		/// <summary>
		/// Pouvoir ajouter et modifier les photos des articles
		/// </summary>
		[Description("Modification des photos des modèles")]
		Photo_Write = 71,

		/// <summary>
		/// = 72 Pouvoir lire les photos des articles
		/// </summary>
		[Obsolete]//IsObsolete
		[Description("")]
		[Category("Obsolète")]
		Photo_Read = 72,
		#endregion

		#region GoTransfert
		/// <summary>
		/// Pouvoir modifier le magasin de référence pendant la saisie par code barre des transferts
		/// </summary>
		[Description("Autoriser la saisie du magasin de référence pendant la saisie par code-barres des transferts")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_magref = 392,
		#endregion

		#region Autorisation de paramétrage de saisie automatique
		/// <summary>
		/// Droit de saisir les inventaires par saisie automatisée
		/// </summary>
		[Description("Saisie de l'inventaire")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_Inventaire = 200,

		/// <summary>
		/// Droit de saisir les Receptions par scan de code barre
		/// </summary>
		[Description("Saisie des réceptions")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_Reception = 201,

		/// <summary>
		/// Droit de saisir les Transferts par scan de code barre
		/// </summary>
		[Description("Saisie des transferts")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_Transfert = 202,

		/// <summary>
		/// Droit de saisir les retour fournisseur par scan de code barre
		/// </summary>
		[Description("Saisie des retours fournisseurs")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_RetourFournisseur = 203,

		/// <summary>
		/// Droit de saisir les changements par scan de code barre
		/// </summary>
		[Description("Saisie des changements de prix")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_ChangementPrix = 204,


		/// <summary>
		/// Droit de saisir les inventaires par saisie automatisée
		/// </summary>
		[Description("Pouvoir mettre à jour les inventaires")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_MiseAJourInv = 226,

		/// <summary>
		/// Droit de saisir les Transferts par scan de code barre
		/// </summary>
		[Description("Pouvoir mettre à jour les transferts")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_MiseAJourTra = 227,

		/// <summary>
		/// Droit de saisir les changements par scan de code barre
		/// </summary>
		[Description("Pouvoir mettre à jour les changements de prix")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_MiseAJourChgPrix = 228,

		/// <summary>
		/// Droit de saisir les retours fournisseurs par scan de code barre
		/// </summary>
		[Description("Pouvoir mettre à jour les retours fournisseur")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_MiseAJourRet = 229,

		/// <summary>
		/// Droit de saisir les receptions par scan de code barre
		/// </summary>
		[Description("Pouvoir mettre à jour les réceptions")]
		[Category("Mouvements\\Saisie par codes barres")]
		SaisieParCodeBarre_MiseAJourRec = 230,

		/// <summary>
		/// 327 Autorisation de saisir les mvts SAISIE AUTOMATIQUE En gestion Soc-Mag TD = Tra Direct
		/// </summary>
		[Description("Création ou modification de transfert direct")]
		[Category("Mouvements\\Saisie par codes barres\\Transferts")]
		SaisieParCodeBarre_TraTD = 327,

		/// <summary>
		/// 328 Autorisation de saisir les mvts SAISIE AUTOMATIQUE En gestion Soc-Mag DT = PrepaTra
		/// </summary>
		[Description("Création ou modification préparation de transfert")]
		[Category("Mouvements\\Saisie par codes barres\\Transferts")]
		SaisieParCodeBarre_TraDT = 328,

		/// <summary>
		/// 329 Autorisation de saisir les mvts SAISIE AUTOMATIQUE En gestion Soc-Mag CI = CdeInter
		/// </summary>
		[Description("Création ou modification de commande interne")]
		[Category("Mouvements\\Saisie par codes barres\\Transferts")]
		SaisieParCodeBarre_TraCI = 329,

		/// <summary>
		/// = 330 Autorisation de saisir les mvts SAISIE AUTOMATIQUE En gestion Soc-Mag CO = CdeOrigin
		/// </summary>
		[Obsolete]
		[Description("")]
		[Category("Obsolète")]
		SaisieParCodeBarre_TraC0 = 330,

		/// <summary>
		/// 331 Autorisation de saisir les mvts SAISIE AUTOMATIQUE En gestion Soc-Mag VV = Vérif Validation Transfert
		/// </summary>
		[Description("Création ou modification de vérification et mise à jour de transfert")]
		[Category("Mouvements\\Saisie par codes barres\\Transferts")]
		SaisieParCodeBarre_TraVV = 331,

		/// <summary>
		/// = 332 Autorisation de saisir les mvts SAISIE AUTOMATIQUE En gestion Soc-Mag VD = Vérif gestion Direct
		/// </summary>
		[Obsolete]
		[Description("")]
		[Category("Obsolète")]
		SaisieParCodeBarre_TraVD = 332,

		/// <summary>
		/// 356 Pouvoir saisir le coeff sur transfert par code barres
		/// </summary>
		[Description("Pouvoir saisir le coefficient sur transfert par code barres")]
		[Category("Mouvements\\Saisie par codes barres\\Transferts")]
		SaisieParCodeBarre_TraCoeff = 356,
		#endregion

		#region Utilitaire
		/// <summary>
		/// utilitaire de base.
		/// </summary>
		[Description("Utilitaire de base")]
		Utilitaire_Read = 207,
		#endregion

		#region Référencier
		/// <summary>
		/// Importation d'un réferencier.
		/// </summary>
		[Description("Importation d'un référencier")]
		[Category("Consultation des données")]
		Ref_Importation = 221,

		/// <summary>
		/// Paramétrage d'un réferencier.
		/// </summary>
		[Description("Parametrage des référenciers")]
		[Category("Consultation des données")]
		Ref_Write = 222,

		/// <summary>
		/// Consultation des réferenciers.
		/// </summary>
		[Description("Consultation des référenciers")]
		[Category("Consultation des données")]
		Ref_Read = 223,
		#endregion

		/// <summary>
		/// 351 Accès à la corbeille
		/// </summary>
		[Description("Corbeille")]
		Corbeille_ReadWrite = 351,

		/// <summary>
		/// Droit d'associer une application de soi-même.
		/// </summary>
		[Description("Pouvoir associer une application")]
		AppAssociationOwn = 353,

		/// <summary>
		/// Droit d'associer une application de n'importe qui.
		/// </summary>
		[Description("Pouvoir associer une application à n'importe quel profil")]
		AppAssociationAdmin = 354,

		#region Connect (Applications Mobiles)

		#region AppRayonnage
		/// <summary>
		/// The rights for the mobile applications are numbered from 374 upward. The backslash in
		/// "Applications\\Rayonnage" builds a two-level category path, in the same way as
		/// "Administration\\Réplication" earlier in the enum.
		/// </summary>
		[Description("Zonage")]
		[Category("Applications\\Rayonnage")]
		apprayonnage_zonage = 374,
		/// <summary>
		/// The description is the only label shown for this right, and it is shared in wording with
		/// other applications, such as "MiniFicheStock" under Compagnon. The Category is the only
		/// thing that tells them apart on screen.
		/// </summary>
		[Description("Mini-Fiche-Stock")]
		[Category("Applications\\Rayonnage")]
		apprayonnage_minifichestock = 375,
		/// <summary>
		/// The description is short because it appears under the "Applications\\Rayonnage" branch,
		/// and the branch gives it its context. Renaming it changes only the label, never the
		/// stored number 376.
		/// </summary>
		[Description("Prix de vente")]
		[Category("Applications\\Rayonnage")]
		apprayonnage_prixdevente = 376,
		/// <summary>
		/// This is the last of the Rayonnage rights, 374 to 377. The numbers that follow are taken
		/// by the other applications, so a new Rayonnage right needs a free value elsewhere.
		/// </summary>
		[Description("Promotion et solde")]
		[Category("Applications\\Rayonnage")]
		apprayonnage_promotionetsolde = 377,
		#endregion

		#region AppSortieBar
		/// <summary>
		/// This description is word for word the same as appentreebar_jaiuncodebarres (382). Only
		/// the category, "Sorties de stock" here and "Entrées de stock" there, and the number keep
		/// the two rights apart.
		/// </summary>
		[Description("J'ai un code-barres")]
		[Category("Applications\\Sorties de stock")]
		appsortiebar_jaiuncodebarres = 378,
		/// <summary>
		/// This is the transfer right of the stock-out application. It is separate from
		/// SaisieParCodeBarre_Transfert (202) and from Mouvement_Tra (172), so granting it gives
		/// neither of those.
		/// </summary>
		[Description("Transfert")]
		[Category("Applications\\Sorties de stock")]
		appsortiebar_transfert = 379,
		/// <summary>
		/// The stock-out counterpart of supplier returns. It is independent of
		/// SaisieParCodeBarre_RetourFournisseur (203) and Mouvement_Modif_Mvt_RF (302).
		/// </summary>
		[Description("Retour Fournisseur")]
		[Category("Applications\\Sorties de stock")]
		appsortiebar_retourfournisseur = 380,
		/// <summary>
		/// This description is the same as appentreebar_correctiondestock (385). The two rights
		/// differ only by category and number.
		/// </summary>
		[Description("Correction de stock")]
		[Category("Applications\\Sorties de stock")]
		appsortiebar_correctiondestock = 381,
		/// <summary>
		/// Its number, 390, is out of sequence with its neighbours (378 to 381), because every
		/// number must be unique across all the applications. Its description, "Mode gestionnaire",
		/// is repeated in the stock-in and inventory applications, which use 391 and 396.
		/// </summary>
		[Description("Mode gestionnaire")]
		[Category("Applications\\Sorties de stock")]
		appsortiebar_admin = 390,
		#endregion

		#region AppEntreeBar
		/// <summary>
		/// Same description as appsortiebar_jaiuncodebarres (378). The "Entrées de stock" category
		/// is what separates the two on screen.
		/// </summary>
		[Description("J'ai un code-barres")]
		[Category("Applications\\Entrées de stock")]
		appentreebar_jaiuncodebarres = 382,
		/// <summary>
		/// The reception right of the stock-in application. It is independent of
		/// SaisieParCodeBarre_Reception (201) and Mouvement_Reception (171).
		/// </summary>
		[Description("Réception")]
		[Category("Applications\\Entrées de stock")]
		appentreebar_reception = 383,
		/// <summary>
		/// Its number, 397, breaks the run from 382 to 385 because 386 to 396 were already taken by
		/// other members. Within the region, source order and numeric order differ.
		/// </summary>
		[Description("Commande")]
		[Category("Applications\\Entrées de stock")]
		appentreebar_commande = 397,
		/// <summary>
		/// Validation of transfers on the stock-in side. The value 384 follows reception (383),
		/// while the commande right listed just above it uses 397.
		/// </summary>
		[Description("Validation de transfert")]
		[Category("Applications\\Entrées de stock")]
		appentreebar_validationdetransfert = 384,
		/// <summary>
		/// Same description as appsortiebar_correctiondestock (381). Only the category and the
		/// number tell the two apart.
		/// </summary>
		[Description("Correction de stock")]
		[Category("Applications\\Entrées de stock")]
		appentreebar_correctiondestock = 385,
		/// <summary>
		/// Number 391 sits next to appsortiebar_admin (390), and each application's "Mode
		/// gestionnaire" right is a distinct value. Granting one does not grant another.
		/// </summary>
		[Description("Mode gestionnaire")]
		[Category("Applications\\Entrées de stock")]
		appentreebar_admin = 391,
		#endregion

		#region AppInvBar
		/// <summary>
		/// The inventory right of the mobile application. It is separate from Inventaire_saisie
		/// (169) and SaisieParCodeBarre_Inventaire (200).
		/// </summary>
		[Description("Inventaire")]
		[Category("Applications\\Inventaire")]
		appinvbar_inventaire = 386,
		/// <summary>
		/// The "Mode gestionnaire" right for inventory takes 396, after the Compagnon and Caisse
		/// numbers, 387 to 389. Its value is not adjacent to appinvbar_inventaire (386).
		/// </summary>
		[Description("Mode gestionnaire")]
		[Category("Applications\\Inventaire")]
		appinvbar_admin = 396,
		#endregion

		#region AppCompagnon
		/// <summary>
		/// The description is written "MiniFicheStock" here but "Mini-Fiche-Stock" in
		/// apprayonnage_minifichestock (375). The two are different rights under different
		/// categories.
		/// </summary>
		[Description("MiniFicheStock")]
		[Category("Applications\\Compagnon")]
		appcompagnon_minifichestock = 387,
		/// <summary>
		/// Its number, 389, follows appcaisse_vente (388), so the Compagnon values, 387 and 389,
		/// are not contiguous.
		/// </summary>
		[Description("Tâches")]
		[Category("Applications\\Compagnon")]
		appcompagnon_tache = 389,
		#endregion

		#region AppCaisse
		/// <summary>
		/// The only right in the "Applications\\Caisse" category. It is separate from all the
		/// desktop sales rights, such as Ventes_Write (65).
		/// </summary>
		[Description("Vente")]
		[Category("Applications\\Caisse")]
		appcaisse_vente = 388,
		#endregion
		#endregion

		#region Droits nommés par les parties
		// Les drapeaux que les listes joignent par | (Consultation…, Lecture…, MATRIX_…, CanCreate…, cstDroit…, UPDATE_…)
		// valent 1023 moins des bits qu'aucun autre drapeau de leur liste n'ôte : deux d'entre eux joints valent 1023,
		// au-delà du dernier droit (1022), et ne demandent aucun droit à l'utilisateur (ListeAvecBouton.GestionBouton).
		ACCES_BROWSER = 399,
		ACCES_DONNEES = 400,
		ADMINISTRER = 401,
		ANALYSEUR_MANAGER = 402,
		AUCUN = 403,
		AccesForce = 404,
		AccesVentes = 405,
		Admin = 406,
		AdminRepliqueur = 407,
		Affich_Active = 1018,
		AnalysisDesigner = 409,
		Aucun_Droit = 410,
		Autorisation1 = 411,
		Autorisation1_Annulee = 412,
		AutorisationMetierDebitAttente = 413,
		AutorisationMetierDebitAttenteAnnulee = 414,
		Autorise = 415,
		AutoriserRFSSupprimer = 416,
		AutoriserRFSSupprimerRef = 417,
		Avoir = 418,
		BonsTra = 419,
		Brouillard_de_caisse = 420,
		CABruts_bons = 421,
		CA_General = 422,
		CA_Horaires = 423,
		CA_par_Caissier = 424,
		CHARGE_SAV = 426,
		CLIMEMOINFO = 427,
		CLIPINFO = 428,
		CLIPINFO_AV = 429,
		CLIVE = 430,
		CLIVE_AV = 431,
		CLIVOIRBON = 432,
		CLIVOIRBON_AV = 433,
		CONSULTER = 434,
		CONSULTER_AUTRES_SERVICES = 435,
		CREATE = 436,
		CREATE_WRITE_EDIT_FACTURE_CLIENT = 437,
		CST_ACCESS_ALLMAG_ALLCASH_ALLDAY = 438,
		CST_ACCESS_INTETNANT_ALLCASH_ALLDAY = 439,
		CST_ACCESS_RECAP_NF525 = 440,
		CST_GestionDesVentes_GESTIONVENTE = 441,
		CST_GestionDesVentes_STAMPS = 442,
		CST_RIGHT_ETIQUETTE_EDIT = 443,
		CST_RIGHT_GESTIONETIQUETTE = 444,
		CST_SYSTEME_ADMINISTRATION = 445,
		Caisse_Autoriser_Sauter_Identification = 446,
		Caisse_Autoriser_Sauter_Identification_Question = 447,
		Caisse_SansVente = 448,
		Caisse_SansVente_hors_session = 449,
		CanCreate = 1013,
		CanDelete = 943,
		CanValid = 863,
		Cartes = 453,
		ChoixMagasin = 454,
		Commun_Pas_Acces = 455,
		Compte_comptedepart = 456,
		Consultation = 1022,
		Creation = 895,
		Création = 1021,
		DEBOGUE_DEBUGGER_LOGS = 460,
		DebitBillet = 461,
		DebitBilletRef = 462,
		DebitDroitVenteAF = 463,
		DebitDroitVenteAFref = 464,
		DebitLibelleVenteRemisier = 465,
		DebitModificationPVU = 466,
		DebitModificationPVURef = 467,
		DebitModificationProduit = 468,
		DebitModificationProduitRef = 469,
		DebitQuarantaineOui = 470,
		DebitQuarantaineOuiRef = 471,
		DebitServiceModifier = 472,
		DebitServiceModifierRef = 473,
		Devis_CommandeTAppliquer = 474,
		Devis_CommandeTStocker = 475,
		Droit_Annule_Facture = 476,
		ECRAN_CLIENT_CREATION = 477,
		ENT_CTR_SIF = 478,
		ENT_CTS_DTF = 479,
		ENT_INV_COM = 480,
		ENT_TRA_INT = 481,
		ENT_TRA_OPH = 482,
		ENT_TRA_SIF = 483,
		Edit = 484,
		EditModePaiement = 485,
		EntvteAnnulerClotureEtFinDeJournee = 486,
		EntvteAnnulerValide = 487,
		EntvteChangeStateValide = 488,
		EntvteEditer = 489,
		Extraction = 767,
		Facture_Print = 491,
		GERER_MULTIMAGASINS = 492,
		GESTION_CAISSE_CLOTURE = 493,
		GESTION_CLIENT = 494,
		GestionDesInventairesEnMagasin = 495,
		ImportDocument = 496,
		ImportDocumentPage = 497,
		Impression = 1007,
		ImpressionsEtiquettes = 499,
		LICENCE_MODE_TEST = 500,
		Lecture = 959,
		MATRIX_ADD_MODIFY = 1011,
		MATRIX_DELETE = 975,
		MATRIX_ENABLED = 1020,
		MODIF_PA_RECEPTION = 505,
		MODIF_PV_RECEPTION = 506,
		Mag_Bureau__InternalMail__StandAloneSender = 507,
		Magasin = 508,
		ManageReports = 509,
		ModifCaisse = 510,
		ModifCaisseNF525 = 511,
		ModifFondCaisse = 512,
		ModifFondCaisseNF525 = 513,
		ModifTrans = 514,
		Modification = 1019,
		ModificationVentes = 516,
		No = 517,
		None = 518,
		NumBord_Forcage = 519,
		NumBord_Forcage_Temp = 520,
		OPTION_SAISIE_MONTANT_ESPECES_MANUELLE = 521,
		PA = 522,
		PEUT_REPLIER = 523,
		PIU_ADDCARTE = 524,
		PIU_ADDCARTEINT = 525,
		PIU_BALCLI = 526,
		PIU_DETACHABLE = 527,
		PIU_MODIFCARTE = 528,
		PIU_MODIFCARTEINT = 529,
		PROFIL_ADMIN_CAT = 530,
		PROFIL_ADMIN_DOCUMENTS = 531,
		PROFIL_ADMIN_DOSSIER = 532,
		PROFIL_ADMIN_EXT = 533,
		PROFIL_ADMIN_PRESENTATION = 534,
		PROFIL_ADMIN_SYSTEME = 535,
		PROFIL_APP = 536,
		PROFIL_APP_DOSSIER = 537,
		PROFIL_GESTIONNAIRE_CAISSES = 538,
		PROFIL_MAIL_ADMIN = 539,
		PROFIL_MASTER = 540,
		PROFIL_SUPERADMIN = 541,
		PROFIL_SUPERADMIN_REFERENCES = 542,
		PV_A_LA_RECEPTION = 543,
		PackChoixTypeTransfertClassiqueChaussette = 544,
		PackChoixTypeTransfertClassiqueClassique = 545,
		PackChoixTypeTransfertClassiqueDeclassement = 546,
		PackChoixTypeTransfertClassiqueMode = 547,
		PackChoixTypeTransfertTousMagasins = 548,
		ParamPwd = 549,
		PowerUser = 550,
		PreparerImpression = 551,
		QUESTION_PA_RECEPTION = 552,
		QUESTION_PV_RECEPTION = 553,
		READ_FACTURE_CLIENT = 554,
		REFERENCE_UCRDENTETECRIT64 = 555,
		REFERENCE_UCRDENTETECRIT65 = 556,
		REFERENCE_UCRDENTETECRIT66 = 557,
		RESTORE_PDM = 558,
		RIGHT_MODULE_INTERFACE = 559,
		RP_Reference_Read = 560,
		RP_Reference_Write = 561,
		RTbuildstat = 562,
		RTbuildstudio = 563,
		RTsql = 564,
		RTstat = 565,
		R_AUTORISATION_ADMINISTRATEUR_ESSENTIELLEMENT = 566,
		R_POSSIBILITE_D_IDENTIFICATION = 567,
		ReceptionSurCdePortableInventaire = 568,
		ReferentRefundProduct = 569,
		Retour = 570,
		Right_Administrateur = 571,
		Right_RenouvellementEquipement = 572,
		RightsStatsVenteAccessAllCa = 573,
		RightsStatsVenteMaster = 574,
		Rights_FullAccess = 575,
		Rights_Military = 576,
		SAISIE_VENTES = 577,
		SUPERVISEUR = 578,
		SansRestriction = 579,
		SecuriteMouvement_Changement = 580,
		SecuriteSaisieCodeBarre_Changement_de_prix = 581,
		SecuriteSaisieCodeBarre_Inventaire = 582,
		SecuriteSaisieCodeBarre_Reception = 583,
		SecuriteSaisieCodeBarre_Retour = 584,
		SecuriteSaisieCodeBarre_Transfert = 585,
		Statistiques_Document_CagnotteTous = 586,
		Statistiques_Myshop_PageHorsSession = 587,
		Suppression = 1015,
		TLR_CFG = 589,
		TicketZ = 590,
		UPDATE = 591,
		UPDATE_ABSOLU = 989,
		UPDATE_OBJ = 1006,
		Util_BalanceClients = 594,
		Util_ExportPhotos = 595,
		VENTE_ACCESS_TACHES = 596,
		ValideCaisse = 597,
		VenteAdminCreateSql = 598,
		Vente_Demande_Question_Credit_Cadeau = 599,
		Vente_Demande_Question_Reglement = 600,
		Vente_Demande_Question_Reglement_Bon_Pourcentage = 601,
		Vente_Demande_Question_Reglement_Bon_Pourcentage_SQL = 602,
		Vente_Demande_Question_Reglement_Charge_Caisse = 603,
		Vente_Demande_Question_Reglement_Dt_Bon = 604,
		Vente_Demande_Question_Reglement_Dt_Bon_PointE_Pourcentage = 605,
		Vente_Demande_Question_Reglement_Dt_Bon_PointE_Pourcentage_SQL = 606,
		Vente_Demande_Question_Reglement_Dt_Bon_Pourcentage = 607,
		Vente_Demande_Question_Reglement_Dt_Bon_Pourcentage_SQL = 608,
		Vente_Demande_Question_Reglement_Dt_Bon_SQL = 609,
		Vente_Demande_Question_Reglement_Monnaie1 = 610,
		Vente_Demande_Question_Reglement_Monnaie2 = 611,
		Vente_Demande_Question_Reglement_Rb_Pourcentage = 612,
		Vente_Demande_Question_Reglement_Rb_Pourcentage_SQL = 613,
		Vente_Demande_Question_Reglement_Remise_1 = 614,
		Vente_Demande_Question_Reglement_Remise_CodeRemise = 615,
		Vente_Demande_Question_Reglement_Remise_Defaut = 616,
		Vente_Demande_Question_Reglement_Remise_Defaut_Pourcentage1 = 617,
		Vente_Demande_Question_Reglement_Remise_Mixte = 618,
		Vente_Demande_Question_Reglement_Remise_Pourcentage1 = 619,
		Vente_Demande_Question_Reglement_Remise_Pourcentage2 = 620,
		Vente_Demande_Question_Reglement_Remise_Pourcentage2_DontOrange = 621,
		Vente_Demande_Question_Reglement_Retour_Bon = 622,
		Vente_Demande_Question_Reglement_Retour_Bon_Pourcentage = 623,
		Vente_Demande_Question_Reglement_Retour_Bon_Pourcentage_SQL = 624,
		Vente_Demande_Question_Reglement_Vert_CodeRemise = 625,
		Vente_Demande_Question_Reglement_Vert_Pourcentage2 = 626,
		Vente_Demande_Question_Reglement_Vert_Pourcentage2_DontOrange = 627,
		Vente_Question_Credit_Cadeau = 628,
		Vente_Question_Reglement = 629,
		Vente_Question_Reglement_Bon_Pourcentage = 630,
		Vente_Question_Reglement_Bon_Pourcentage_SQL = 631,
		Vente_Question_Reglement_Charge_Caisse = 632,
		Vente_Question_Reglement_Dt_Bon = 633,
		Vente_Question_Reglement_Dt_Bon_PointE_Pourcentage = 634,
		Vente_Question_Reglement_Dt_Bon_PointE_Pourcentage_SQL = 635,
		Vente_Question_Reglement_Dt_Bon_Pourcentage = 636,
		Vente_Question_Reglement_Dt_Bon_Pourcentage_SQL = 637,
		Vente_Question_Reglement_Dt_Bon_SQL = 638,
		Vente_Question_Reglement_Monnaie1 = 639,
		Vente_Question_Reglement_Monnaie2 = 640,
		Vente_Question_Reglement_Rb_Pourcentage = 641,
		Vente_Question_Reglement_Rb_Pourcentage_SQL = 642,
		Vente_Question_Reglement_Remise_1 = 643,
		Vente_Question_Reglement_Remise_CodeRemise = 644,
		Vente_Question_Reglement_Remise_Defaut = 645,
		Vente_Question_Reglement_Remise_Defaut_Pourcentage1 = 646,
		Vente_Question_Reglement_Remise_Mixte = 647,
		Vente_Question_Reglement_Remise_Pourcentage1 = 648,
		Vente_Question_Reglement_Remise_Pourcentage2 = 649,
		Vente_Question_Reglement_Remise_Pourcentage2_DontOrange = 650,
		Vente_Question_Reglement_Retour_Bon = 651,
		Vente_Question_Reglement_Retour_Bon_Pourcentage = 652,
		Vente_Question_Reglement_Retour_Bon_Pourcentage_SQL = 653,
		Vente_Question_Reglement_Vert_CodeRemise = 654,
		Vente_Question_Reglement_Vert_Pourcentage2 = 655,
		Vente_Question_Reglement_Vert_Pourcentage2_DontOrange = 656,
		Ventes_MaJ = 657,
		Ventes_Quantites_Bon = 658,
		Visualisation = 991,
		cstDroitLecture = 1017,
		cstDroitModification = 879,
		cstDroitVisuel = 1014,
		gereCaissieres = 663,
		gereModeEcireudubanque = 664,
		permi_inventpointpoignet = 665,
		vbGenerateurPortInventaire = 666,
		Acces = 667,
		Migration = 668,
		#endregion
	}
}
