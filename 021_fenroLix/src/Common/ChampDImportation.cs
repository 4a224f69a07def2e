namespace fenroLix.Common
{
    using System.ComponentModel;

    using torbeZo;

    using ralrifen_GestionStock.Metier.Import;

    /// <summary>
    /// Les champs d'importation
    /// </summary>
    public enum ChampDImportation
    {
        /// <summary>
        /// Aucun Champ
        /// </summary>
        Aucun = 0,

        /// <summary>
        /// Code modèle
        /// </summary>
        [Description("Code modèle")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.ChangementDeModele | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagChamp("modele", "code_modele")]
        Code_modele = 1,

        /// <summary>
        /// Libelle modele
        /// </summary>
        [Description("Libellé modèle")]
        [TagTImp(TImp.Modele)]
        [TagChamp("modele", "libelle")]
        LibModele = 2,

        /// <summary>
        /// Groupe 0
        /// </summary>
        [Description("Groupe 0")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        Groupe0 = 3,

        /// <summary>
        /// Groupe 1
        /// </summary>
        [Description("Groupe 1 (code rayon)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        Groupe1 = 4,

        /// <summary>
        /// Groupe 2
        /// </summary>
        [Description("Groupe 2 (code famille)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        Groupe2 = 5,

        /// <summary>
        /// Groupe 3
        /// </summary>
        [Description("Groupe 3 (code sous-famille)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.Sous_Famille)]
        Groupe3 = 6,

        /// <summary>
        /// Cat1
        /// </summary>
        [Description("Categorie 1 (<Cat1>)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.categorie1)]
        Categorie1 = 7,

        /// <summary>
        /// Cat2
        /// </summary>
        [Description("Categorie 2 (<Cat2>)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.categorie2)]
        Categorie2 = 8,

        /// <summary>
        /// Cat3
        /// </summary>
        [Description("Categorie 3 (<Cat3>)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.categorie3)]
        Categorie3 = 9,

        /// <summary>
        /// Cat4
        /// </summary>
        [Description("Categorie 4 (<Cat4>)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.categorie4)]
        Categorie4 = 10,

        /// <summary>
        /// NIV1
        /// </summary>
        [Description("Niveau 1 (<Niv1>)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        Niveau1 = 11,

        /// <summary>
        /// NIV2
        /// </summary>
        [Description("Niveau 2 (<Niv2>)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        Niveau2 = 12,

        /// <summary>
        /// NIV3
        /// </summary>
        [Description("Niveau 3 (<Niv3>)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        Niveau3 = 13,

        /// <summary>
        /// NIV4
        /// </summary>
        [Description("Niveau 4 (<Niv4>)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        Niveau4 = 14,

        /// <summary>
        /// Libelle critere
        /// </summary>
        [Description("Libellé critère")]
        [TagTImp(TImp.Modele)]
        [TagChamp("critmod", "libelle")]
        LibCrit = 15,

        /// <summary>
        /// Taille
        /// </summary>
        [Description("Taille/Libellé de la taille")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.Colis | TImp.GrilleTaille | TImp.DescriptionInternet | TImp.CommandeTwo)]
        Taille = 16,

        /// <summary>
        /// Saison
        /// </summary>
        [Description("Saison")]
        [TagTImp(TImp.Modele)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.Saison)]
        Saison = 17,

        /// <summary>
        /// Collection
        /// </summary>
        [Description("Collection")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.CommandeTwo)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.Collection)]
        Collection = 18,

        /// <summary>
        /// Magasin
        /// </summary>
        [Description("Magasin")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.Magasin)]
        Magasin = 19,

        /// <summary>
        /// Etiquette
        /// </summary>
        [Description("Etiquette")]
        [TagTImp(TImp.Modele)]
        Etiquette = 20,

        /// <summary>
        /// Gencod
        /// </summary>
        [Description("Gencod")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]
        Gencod = 21,

        /// <summary>
        /// Ean
        /// </summary>
        [Description("Code barres programme")]
        [TagTImp(TImp.Vente | TImp.Inventaire | TImp.ChequeCad)]
        Ean = 22,

        /// <summary>
        /// Dfp
        /// </summary>
        [Description("Prix d'achats catalogue")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.CommandeTwo)]
        PA = 23,

        /// <summary>
        /// Dfp
        /// </summary>
        [Description("Prix de ventes")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.CommandeTwo)]
        PV = 24,

        /// <summary>
        /// Pr
        /// </summary>
        [Description("(Obsolète)Prix de revient")]
        [TagTImp(TImp.Aucun)]
        PARevient = 25,

        /// <summary>
        /// EnteteLigne
        /// </summary>
        [Description("Entête de ligne")]
        [TagTImp(TImp.All)]
        EnteteLigne = 26,

        /// <summary>
        /// Mrq
        /// </summary>
        [Description("Marque")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.Marque)]
        Marque = 27,

        /// <summary>
        /// Dft
        /// </summary>
        [Description("Quantité")]
        [TagTImp(TImp.Commande | TImp.Reception | TImp.RecCde | TImp.Vente | TImp.Inventaire | TImp.Transfert | TImp.Reservation | TImp.CommandeTwo)]
        Qte = 28,

        /// <summary>
        /// Dfp
        /// </summary>
        [Description("Date de livraison prévisionnelle")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        DateLivPre = 29,

        /// <summary>
        /// enteteDeCommandes
        /// </summary>
        [Description("Tag d'entête de commandes")]
        [TagTImp(TImp.Commande | TImp.RecCde | TImp.Transfert | TImp.AcquittementCde | TImp.CommandeTwo)]
        EnteteCde = 30,

        /// <summary>
        /// Tvu
        /// </summary>
        [Description("Prix de vente unitaire")]
        [TagTImp(TImp.Vente | TImp.Reservation)]
        PVU = 31,

        /// <summary>
        /// Tvt
        /// </summary>
        [Description("Prix de ventes PV ou PVT")]
        [TagTImp(TImp.Vente | TImp.Reservation)]
        PVT = 32,

        /// <summary>
        /// Dvt
        /// </summary>
        [Description("Date de ventes")]
        [TagTImp(TImp.Vente)]
        DateVte = 33,

        /// <summary>
        /// Entete vente
        /// </summary>
        [Description("Numéro de caisses en entête")]
        [TagTImp(TImp.Vente)]
        Caisse = 34,

        /// <summary>
        /// Entete vente
        /// </summary>
        [Description("Numéro de débits (obsolète)")]
        [TagTImp(TImp.Vente)]
        Code_debit = 35,

        /// <summary>
        /// Rg
        /// </summary>
        [Description("Règlement")]
        [TagTImp(TImp.Vente)]
        Rg = 36,

        /// <summary>
        /// TypRg
        /// </summary>
        [Description("Type règlement")]
        [TagTImp(TImp.Vente)]
        TypeRg = 37,

        /// <summary>
        /// Mrg
        /// </summary>
        [Description("Montant du règlement")]
        [TagTImp(TImp.Vente)]
        MontantRg = 38,

        /// <summary>
        /// Drg
        /// </summary>
        [Description("Devise du règlement")]
        [TagTImp(TImp.Vente)]
        DeviseRg = 39,

        /// <summary>
        /// DrG
        /// </summary>
        [Description("Date différée")]
        [TagTImp(TImp.Vente)]
        DateRg = 40,

        /// <summary>
        /// Evt
        /// </summary>
        [Description("Entête de journées de ventes")]
        [TagTImp(TImp.Vente)]
        EntVte = 41,

        /// <summary>
        /// Dvt
        /// </summary>
        [Description("Entête de détails de ventes")]
        [TagTImp(TImp.Vente)]
        DetVte = 42,

        /// <summary>
        /// Rvt
        /// </summary>
        [Description("Entête de règlements de ventes")]
        [TagTImp(TImp.Vente)]
        RegVte = 43,

        /// <summary>
        /// Heure
        /// </summary>
        [Description("Heure de ventes")]
        [TagTImp(TImp.Vente)]
        Heure = 44,

        /// <summary>
        /// Devise
        /// </summary>
        [Description("Nom de la devise devise")]
        [TagTImp(TImp.Vente)]
        Devise = 45,

        /// <summary>
        /// Tvt
        /// </summary>
        [Description("Entête de débit de ventes")]
        [TagTImp(TImp.Vente)]
        DebVte = 46,

        /// <summary>
        /// Code_deffortd
        /// </summary>
        [Description("Date de la commande")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        DateCde = 47,

        /// <summary>
        /// Code_deffortd
        /// </summary>
        [Description("Date de la réception ou de mouvement")]
        [TagTImp(TImp.Reception | TImp.RecCde | TImp.Transfert)]
        DateLiv = 48,

        /// <summary>
        /// Pamp
        /// </summary>
        [Description("PAMP")]
        [TagTImp(TImp.ChangementPrix)]
        PAMP = 49,

        /// <summary>
        /// BlocArt1
        /// </summary>
        [Description("Bloc codes barres 0")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]
        blockArt1 = 50,

        /// <summary>
        /// BlocArt2
        /// </summary>
        [Description("Bloc codes barres 1")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]
        blockArt2 = 51,

        /// <summary>
        /// BlocArt3
        /// </summary>
        [Description("Bloc codes barres 2")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]
        blockArt3 = 52,

        /// <summary>
        /// BlocArt4
        /// </summary>
        [Description("Bloc codes barres 3")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]
        blockArt4 = 53,

        /// <summary>
        /// Code_Fournisseur
        /// </summary>
        [Description("Code fournisseur")]
        [TagTImp(TImp.Structure)]
        [TagChamp("ref_mapping", "code_mapping")]
        Code_Fournisseur = 54,

        /// <summary>
        /// Code_Polaris
        /// </summary>
        [Description("Code polaris")]
        [TagTImp(TImp.Cat1 | TImp.Cat2 | TImp.Cat3 | TImp.Cat4 | TImp.RFS | TImp.Marque | TImp.Magasin | TImp.Collection | TImp.Saison | TImp.Niv1 | TImp.Niv2 | TImp.Niv3 | TImp.Niv4 | TImp.Taille)]
        Code_Polaris = 55,

        /// <summary>
        /// DateDebutCollection
        /// </summary>
        [Description("Date de début de la collection")]
        [TagTImp(TImp.Collection)]
        DateDebutCollection = 56,

        /// <summary>
        /// NomMagasin
        /// </summary>
        [Description("Nom du magasin")]
        [TagTImp(TImp.Magasin)]
        NomMagasin = 57,

        /// <summary>
        /// VilleMagasin
        /// </summary>
        [Description("Ville du magasin")]
        [TagTImp(TImp.Magasin)]
        VilleMagasin = 58,

        /// <summary>
        /// Code_Rayon
        /// </summary>
        [Description("Code rayon")]
        [TagTImp(TImp.RFS)]
        Code_Rayon = 59,

        /// <summary>
        /// Code_Famille
        /// </summary>
        [Description("Code Famille")]
        [TagTImp(TImp.RFS)]
        Code_Famille = 60,

        /// <summary>
        /// Code_SousFamille
        /// </summary>
        [Description("Code Sous-famille")]
        [TagTImp(TImp.RFS)]
        Code_Sous_Famille = 61,

        /// <summary>
        /// LibelleRayon
        /// </summary>
        [Description("Libellé rayon")]
        [TagTImp(TImp.RFS)]
        LibelleRayon = 62,

        /// <summary>
        /// LibelleFamille
        /// </summary>
        [Description("Libellé famille")]
        [TagTImp(TImp.RFS)]
        LibelleFamille = 63,

        /// <summary>
        /// LibelleSousFamille
        /// </summary>
        [Description("Libellé sous-famille")]
        [TagTImp(TImp.RFS)]
        LibelleSousFamille = 64,

        /// <summary>
        /// Photo
        /// </summary>
        [Description("Chemin des photos")]
        [TagTImp(TImp.Modele)]
        Photo = 65,

        /// <summary>
        /// CaisseDebit
        /// </summary>
        [Description("Numéro de caisses sur le débit")]
        [TagTImp(TImp.Vente)]
        CaisseDebit = 66,

        /// <summary>
        /// CodeClient
        /// </summary>
        [Description("Code clients")]
        [TagTImp(TImp.Vente | TImp.ChequeCad)]
        CodeClient = 67,

        /// <summary>
        /// NomClient
        /// </summary>
        [Description("Nom client")]
        [TagTImp(TImp.Vente | TImp.Client)]
        NomClient = 68,

        /// <summary>
        /// PrenomClient
        /// </summary>
        [Description("Prénom client")]
        [TagTImp(TImp.Vente | TImp.Client)]
        PrenomClient = 69,

        /// <summary>
        /// StockAlert
        /// </summary>
        [Description("Stock d'alerte")]
        [TagTImp(TImp.Modele)]
        StockAlert = 70,

        /// <summary>
        /// EnteteMouvement
        /// </summary>
        [Description("Tag d'entête de réception")]
        [TagTImp(TImp.Reception | TImp.RecCde)]
        EnteteMvt = 71,

        /// <summary>
        /// EnteteInventaire
        /// </summary>
        [Description("Balise d'entête de l'inventaire")]
        [TagTImp(TImp.Inventaire)]
        TagEnteteInv = 72,

        /// <summary>
        /// LibelleInventaire
        /// </summary>
        [Description("Balise de libellé de l'inventaire")]
        [TagTImp(TImp.Inventaire)]
        TagLibelleInv = 73,

        /// <summary>
        /// DateInv
        /// </summary>
        [Description("Date de l'inventaire")]
        [TagTImp(TImp.Inventaire)]
        DateInv = 74,

        /// <summary>
        /// LibelleInventaire
        /// </summary>
        [Description("Libellé de l'inventaire")]
        [TagTImp(TImp.Inventaire)]
        LibelleInv = 75,

        /// <summary>
        /// PriseEn
        /// </summary>
        [Description("Date d'émission des bons")]
        [TagTImp(TImp.ChequeCad)]
        DateBonEmis = 76,

        /// <summary>
        /// ChequeDu
        /// </summary>
        [Description("Date de validité des bons")]
        [TagTImp(TImp.ChequeCad)]
        DateBonValidite = 77,

        /// <summary>
        /// MontantBon
        /// </summary>
        [Description("Montant des bons")]
        [TagTImp(TImp.ChequeCad)]
        MontantBon = 78,

        /// <summary>
        /// MagasinE
        /// </summary>
        [Description("Magasin émetteur")]
        [TagTImp(TImp.Transfert)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.Magasin)]
        MagasinE = 79,

        /// <summary>
        /// MagasinR
        /// </summary>
        [Description("Magasin récepteur")]
        [TagTImp(TImp.Transfert)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.Magasin)]
        MagasinR = 80,

        /// <summary>
        /// EnteteTransfert
        /// </summary>
        [Description("Tag d'entête de transfert")]
        [TagTImp(TImp.Transfert)]
        EnteteTra = 81,

        /// <summary>
        /// PARevient
        /// </summary>
        [Description("Prix d'achats réel")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.CommandeTwo)]
        PA_Reel = 82,

        /// <summary>
        /// EnteteCdePolaris
        /// </summary>
        [Description("Tag d'entête de commandes de polaris")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        EnteteCdePolaris = 83,

        /// <summary>
        /// LigCdePolaris
        /// </summary>
        [Description("Tag des lignes de commandes de polaris")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        LigCdePolaris = 84,

        /// <summary>
        /// Caisier
        /// </summary>
        [Description("Caissier")]
        [TagTImp(TImp.Vente)]
        Caisier = 85,

        /// <summary>
        /// Vendeur
        /// </summary>
        [Description("Vendeur")]
        [TagTImp(TImp.Vente)]
        Vendeur = 86,

        /// <summary>
        /// CodeGrille
        /// </summary>
        [Description("Code grille")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Taille | TImp.Solde | TImp.Disponibilite | TImp.Colis | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        Code_Grille = 87,

        /// <summary>
        /// Gencodbis
        /// </summary>
        [Description("Second gencod")]
        [TagTImp(TImp.Modele)]
        Gencodbis = 88,

        /// <summary>
        /// CritModtag
        /// </summary>
        [Description("Tag CritMod")]
        [TagTImp(TImp.Modele)]
        [TagChamp("critmod", "tag")]
        TagCritMod = 89,

        /// <summary>
        /// OldCode_modele
        /// </summary>
        [Description("Vieux code modèle")]
        [TagTImp(TImp.ChangementDeModele)]
        OldCode_modele = 90,

        /// <summary>
        /// DateActive
        /// </summary>
        [Description("Date du changement")]
        [TagTImp(TImp.ChangementPrix | TImp.ChangementDeModele)]
        DateActive = 91,

        /// <summary>
        /// DateDebutSolde
        /// </summary>
        [Description("Date début des soldes ou des promotions")]
        [TagTImp(TImp.Solde)]
        DateDebutSolde = 92,

        /// <summary>
        /// DateFinSolde
        /// </summary>
        [Description("Date fin des soldes ou des promotions")]
        [TagTImp(TImp.Solde)]
        DateFinSolde = 93,

        /// <summary>
        /// Pvs
        /// </summary>
        [Description("prix de vente soldé")]
        [TagTImp(TImp.Solde)]
        PVS = 94,

        /// <summary>
        /// Promo
        /// </summary>
        [Description("Promo")]
        [TagTImp(TImp.Solde)]
        Promo = 95,

        /// <summary>
        /// SoldeEnMagasin
        /// </summary>
        [Description("Solde en magasin")]
        [TagTImp(TImp.Solde)]
        SoldeEnMagasin = 96,

        /// <summary>
        /// SoldeInternet
        /// </summary>
        [Description("Solde en boutique internet")]
        [TagTImp(TImp.Solde)]
        SoldeInternet = 97,

        /// <summary>
        /// CodePromo
        /// </summary>
        [Description("Code promo")]
        [TagTImp(TImp.Solde)]
        CodePromo = 98,

        /// <summary>
        /// Pourcentage de solde
        /// </summary>
        [Description("Pourcentage de solde")]
        [TagTImp(TImp.Solde)]
        P = 99,

        /// <summary>
        /// TypeDispo
        /// </summary>
        [Description("Type de disponibilité en vrac")]
        [TagTImp(TImp.Modele | TImp.Disponibilite)]
        TypeDispo = 100,

        /// <summary>
        /// StockFounisseur
        /// </summary>
        [Description("Stock fournisseur")]
        [TagTImp(TImp.Modele | TImp.Disponibilite)]
        StockFounisseur = 101,

        /// <summary>
        /// DateDispo
        /// </summary>
        [Description("Date dispo en vrac")]
        [TagTImp(TImp.Modele | TImp.Disponibilite)]
        DateDispo = 102,

        /// <summary>
        /// PieceColis
        /// </summary>
        [Description("Nombre de pièces d'une taille dans le colis")]
        [TagTImp(TImp.Colis)]
        PieceColis = 103,

        /// <summary>
        /// NomGrilleColis
        /// </summary>
        [Description("Nom de la grille de colis")]
        [TagTImp(TImp.Modele | TImp.Colis | TImp.GrilleTaille)]
        [TagChamp("colisgrille", "libelle")]
        NomGrille = 104,

        /// <summary>
        /// OrdreTaille
        /// </summary>
        [Description("Position dans la grille de tailles")]
        [TagTImp(TImp.Colis | TImp.GrilleTaille)]
        OrdreTaille = 105,

        /// <summary>
        /// Vrac
        /// </summary>
        [Description("Vrac")]
        [TagTImp(TImp.Modele)]
        Vrac = 106,

        /// <summary>
        /// LibVente
        /// </summary>
        [Description("Libellé des débits")]
        [TagTImp(TImp.Vente)]
        LibelleVente = 107,

        /// <summary>
        /// AnnuleEntCde
        /// </summary>
        [Description("Pointeur d'annulation de commande")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        AnnuleEntCde = 108,

        /// <summary>
        /// AnnuleLigCde
        /// </summary>
        [Description("Pointeur d'annulation de ligne commande")]
        [TagTImp(TImp.Commande | TImp.Reservation | TImp.CommandeTwo)]
        AnnuleLigCde = 109,

        /// <summary>
        /// GroupeGrille
        /// </summary>
        [System.Obsolete]
        [Description("groupe de grilles de tailles (optionnel)")]
        [TagTImp(TImp.GrilleTaille)]
        GroupeGrille = 110,

        /// <summary>
        /// Indice
        /// </summary>
        [Description("Indice d'encombrement")]
        [TagTImp(TImp.Modele)]
        [TagChamp("modele", "encombrement")]
        Indice = 111,

        /// <summary>
        /// Poids
        /// </summary>
        [Description("Poids (en g)")]
        [TagTImp(TImp.Modele)]
        Poids = 112,

        /// <summary>
        /// Longueur
        /// </summary>
        [Description("Longueur (en mm)")]
        [TagTImp(TImp.Modele)]
        Longueur = 113,

        /// <summary>
        /// Largeur
        /// </summary>
        [Description("Largeur (en mm)")]
        [TagTImp(TImp.Modele)]
        Largeur = 114,

        /// <summary>
        /// Hauteur
        /// </summary>
        [Description("Hauteur (en mm)")]
        [TagTImp(TImp.Modele)]
        Hauteur = 115,

        /// <summary>
        /// Internet Titre Modele
        /// </summary>
        [Description("Internet Titre Modèle")]
        [TagTImp(TImp.DescriptionInternet)]
        InternetTitreModele = 116,

        /// <summary>
        /// Internet Titre Critère
        /// </summary>
        [Description("Internet Titre Critère")]
        [TagTImp(TImp.DescriptionInternet)]
        InternetTitreCritere = 117,

        /// <summary>
        /// Internet Description Critère
        /// </summary>
        [Description("Internet Description Critère")]
        [TagTImp(TImp.DescriptionInternet)]
        InternetDescriptionCritere = 118,

        /// <summary>
        /// Internet Description Modele
        /// </summary>
        [Description("Internet Description Modèle")]
        [TagTImp(TImp.DescriptionInternet)]
        InternetDescriptionModele = 119,

        /// <summary>
        /// Site Internet
        /// </summary>
        [Description("Site Internet")]
        [TagTImp(TImp.DescriptionInternet)]
        SiteInternet = 120,

        /// <summary>
        /// TypeDispoPack
        /// </summary>
        [Description("Type de disponibilité en Pack")]
        [TagTImp(TImp.Modele | TImp.Disponibilite)]
        TypeDispoPack = 121,

        /// <summary>
        /// DateDispoPack
        /// </summary>
        [Description("Date dispo en Pack")]
        [TagTImp(TImp.Modele | TImp.Disponibilite)]
        DateDispoPack = 122,

        /// <summary>
        /// DateMEP
        /// </summary>
        [Description("Date de mise en production")]
        [TagTImp(TImp.Modele | TImp.Disponibilite)]
        DateMEP = 123,

        /// <summary>
        /// VracTaille
        /// </summary>
        [Description("Vrac à la taille")]
        [TagTImp(TImp.Modele | TImp.Disponibilite)]
        VracTaille = 124,

        /// <summary>
        /// NoReservation
        /// </summary>
        [Description("Code de réservation")]
        [TagTImp(TImp.Reservation)]
        NoReservation = 125,

        /// <summary>
        /// DateReservation
        /// </summary>
        [Description("Date de réservation")]
        [TagTImp(TImp.Reservation)]
        DateReservation = 126,

        /// <summary>
        /// Email
        /// </summary>
        [Description("E-mail client")]
        [TagTImp(TImp.Reservation | TImp.Client)]
        email = 127,

        /// <summary>
        /// Ecotaxe
        /// </summary>
        [Description("Montant de l'éco-participation (HT)")]
        [TagTImp(TImp.Modele)]
        ecotaxe = 128,

        /// <summary>
        /// P100
        /// </summary>
        [Description("Pourcentage du bon (exp : 30 pour 30 %)")]
        [TagTImp(TImp.ChequeCad)]
        P100Bon = 129,

        /// <summary>
        /// TagVente
        /// </summary>
        [Description("Tag de ventes (ou numéro extérieur)")]
        [TagTImp(TImp.Vente)]
        TagVente = 130,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Identifiant")]
        [TagTImp(TImp.Client)]
        Ident = 131,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Mot de passe")]
        [TagTImp(TImp.Client)]
        MotDePasse = 132,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Sexe")]
        [TagTImp(TImp.Client)]
        Sexe = 133,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Téléphone portable")]
        [TagTImp(TImp.Client)]
        Tel1 = 134,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Téléphone fixe")]
        [TagTImp(TImp.Client)]
        Tel2 = 135,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Téléphone sur l'adresse")]
        [TagTImp(TImp.Client)]
        Tel3 = 136,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Fax sur l'adresse")]
        [TagTImp(TImp.Client)]
        Fax = 137,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Adresse 1")]
        [TagTImp(TImp.Client)]
        Adresse1 = 138,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Adresse 2")]
        [TagTImp(TImp.Client)]
        Adresse2 = 139,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Adresse 3")]
        [TagTImp(TImp.Client)]
        Adresse3 = 140,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Code Postal")]
        [TagTImp(TImp.Client)]
        CodePostal = 141,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Ville")]
        [TagTImp(TImp.Client)]
        Ville = 142,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Pays")]
        [TagTImp(TImp.Client)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.Pays)]
        Pays = 143,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Jour 1")]
        [TagTImp(TImp.Client)]
        Jour1 = 144,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Mois 1")]
        [TagTImp(TImp.Client)]
        Mois1 = 145,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Année 1")]
        [TagTImp(TImp.Client)]
        Annee1 = 146,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Jour 2")]
        [TagTImp(TImp.Client)]
        Jour2 = 147,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Mois 2")]
        [TagTImp(TImp.Client)]
        Mois2 = 148,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Année 2")]
        [TagTImp(TImp.Client)]
        Annee2 = 149,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Jour 3")]
        [TagTImp(TImp.Client)]
        Jour3 = 150,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Mois 3")]
        [TagTImp(TImp.Client)]
        Mois3 = 151,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Année 3")]
        [TagTImp(TImp.Client)]
        Annee3 = 152,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Critère 1")]
        [TagTImp(TImp.Client)]
        Critere1 = 153,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Critère 2")]
        [TagTImp(TImp.Client)]
        Critere2 = 154,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Critère 3")]
        [TagTImp(TImp.Client)]
        Critere3 = 155,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Mémo")]
        [TagTImp(TImp.Client)]
        Memo = 156,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Date de création du client")]
        [TagTImp(TImp.Client)]
        DateCreation_Client = 157,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Date de création de la carte")]
        [TagTImp(TImp.Client)]
        DateCreation_Carte = 158,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Date de validité de la carte")]
        [TagTImp(TImp.Client)]
        DateValidite_Carte = 159,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Nombre d'articles sur la carte")]
        [TagTImp(TImp.Client)]
        NArticle = 160,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Nombre de passages sur la carte")]
        [TagTImp(TImp.Client)]
        NPassage = 161,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Nombre de points sur la carte")]
        [TagTImp(TImp.Client)]
        NPoint = 162,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Somme des ventes sur la carte")]
        [TagTImp(TImp.Client)]
        Vente = 163,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Montant cadeaux sur la carte")]
        [TagTImp(TImp.Client)]
        MontantCadeaux = 164,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Nombre total d'articles avec la carte")]
        [TagTImp(TImp.Client)]
        TArticle = 165,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Nombre total de passages avec la carte")]
        [TagTImp(TImp.Client)]
        TPassage = 166,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Somme totale des ventes avec la carte")]
        [TagTImp(TImp.Client)]
        TVente = 167,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Pourcentage de remise sur la carte")]
        [TagTImp(TImp.Client)]
        PRem = 168,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Type de carte")]
        [TagTImp(TImp.Client)]
        TypeCarte = 169,

        /// <summary>
        /// Client
        /// </summary>
        [Description("Compte débiteur de départ")]
        [TagTImp(TImp.Client)]
        CompteDeb = 170,

        /// <summary>
        /// Prix HT
        /// </summary>
        [Description("Prix de ventes HT")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.CommandeTwo)]
        PVHT = 171,

        /// <summary>
        /// Modèle
        /// </summary>
        [Description("Code Référence du modele")]
        [TagTImp(TImp.Modele)]
        MCodeRef = 172,

        /// <summary>
        /// Modèle
        /// </summary>
        [Description("Code Référence du critére")]
        [TagTImp(TImp.Modele)]
        CCodeRef = 173,

        /// <summary>
        /// PromoInternet
        /// </summary>
        [Description("Code promo (N,S,P,R)")]
        [TagTImp(TImp.Vente)]
        codepromo = 174,

        /// <summary>
        /// Siret
        /// </summary>
        [Description("Siret")]
        [TagTImp(TImp.Client)]
        siret = 175,

        /// <summary>
        /// RaisonSociale
        /// </summary>
        [Description("Raison Sociale")]
        [TagTImp(TImp.Client)]
        raisonsociale = 176,

        /// <summary>
        /// Code_Naf
        /// </summary>
        [Description("Code Naf (APE)")]
        [TagTImp(TImp.Client)]
        code_naf = 177,

        /// <summary>
        /// Tva_Intra
        /// </summary>
        [Description("Tva intracommunautaire")]
        [TagTImp(TImp.Client)]
        tva_intra = 178,

        /// <summary>
        /// Zonage modèle et critère
        /// </summary>
        [Description("Zonage au niveau modèle")]
        [TagTImp(TImp.Modele)]
        [TagChamp("modele", "zonage")]
        ZoneModele = 179,

        /// <summary>
        /// Zonage modèle et critère
        /// </summary>
        [Description("Zonage au niveau critère")]
        [TagTImp(TImp.Modele)]
        [TagChamp("critmod", "zonage")]
        ZoneCritmod = 180,

        /// <summary>
        /// Libellé RFS
        /// </summary>
        [Description("Libelle de la classification fournisseur 1")]
        [TagTImp(TImp.Modele)]
        libelleRFS = 181,

        /// <summary>
        /// Libellé RFS
        /// </summary>
        [Description("Libelle de la classification fournisseur 2")]
        [TagTImp(TImp.Modele)]
        libelleRFS2 = 182,

        /// <summary>
        /// Libellé RFS
        /// </summary>
        [Description("Libelle de la classification fournisseur 3")]
        [TagTImp(TImp.Modele)]
        libelleRFS3 = 183,

        /// <summary>
        /// Libellé RFS
        /// </summary>
        [Description("Libelle de la classification fournisseur 4")]
        [TagTImp(TImp.Modele)]
        libelleRFS4 = 184,

        /// <summary>
        /// EnteteCdeLien
        /// </summary>
        [Description("Tag de lien entre les commandes")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        EnteteCdeLien = 185,

        /// <summary>
        /// CodeDouane
        /// </summary>
        [Description("Code douane")]
        [TagTImp(TImp.Modele)]
        [TagChamp("modele", "codedouane")]
        CodeDouane = 186,

        /// <summary>
        /// PaysOrigine
        /// </summary>
        [Description("Pays d'origine")]
        [TagTImp(TImp.Modele)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.Pays)]
        PaysOrigine = 187,

        /// <summary>
        /// Mémo Bon
        /// </summary>
        [Description("Mémo du bon")]
        [TagTImp(TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.CommandeTwo)]
        memo = 188,

        /// <summary>
        /// Fournisseur du bon
        /// </summary>
        [Description("Fournisseur du bon")]
        [TagTImp(TImp.Commande | TImp.Reception | TImp.RecCde | TImp.CommandeTwo)]
        Fournisseur = 189,

        /// <summary>
        /// Nom de la grille de taille
        /// </summary>
        [Description("Nom de la grille de taille")]
        [TagTImp(TImp.Modele)]
        [TagTypeRefMapping(MetierRefMapping.TypeRefMapping.GrilleTaille)]
        NomGrilleTaille = 190
    }
}
