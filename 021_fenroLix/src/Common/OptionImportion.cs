using System;
using System.ComponentModel;
using Alma12;
using RepDescription;

namespace fenroLix.Common
{
    public enum OptionImportion
    {
        /// <summary>
        /// Aucun, défini par défaut
        /// </summary>
        Aucun,
        /// <summary>
        /// Type d'arrondi
        /// </summary>
        [System.ComponentModel.Description("Type d'arrondi")][TagTImp(TImp.All)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Arrondi)]
        TypeArrondi,
        /// <summary>
        /// Séparateur de fichier
        /// </summary>
        [System.ComponentModel.Description("Séparateur de fichier")][TagTImp(TImp.All)][TagTParam(TypeParam.Separateur)]
        Separateur,
        /// <summary>
        /// Type de prix de ventes en centièmes
        /// </summary>
        [System.ComponentModel.Description("Type de prix de ventes en centièmes")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.ChequeCad | TImp.Solde | TImp.CommandeTwo)][TagTParam(TypeParam.Boolean)]
        TypeDePrix,
        /// <summary>
        /// Type d'entête de ligne
        /// </summary>
        [System.ComponentModel.Description("Type d'entête de ligne")][TagTImp(TImp.All)][TagTParam(TypeParam.String)]
        EnteteDeLigne,
        /// <summary>
        /// Nombre de lignes à ignorer
        /// </summary>
        [System.ComponentModel.Description("Nombre de lignes à ignorer")][TagTImp(TImp.All)][TagTParam(TypeParam.Entier)]
        SautLigne,
        /// <summary>
        /// Mappage sous-familles
        /// </summary>
        [System.ComponentModel.Description("Mappage sous-familles")][TagTImp(TImp.Modele|TImp.Vente)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Sous_Famille)]
        RefSous_Famille,
        /// <summary>
        /// Mappage <Cat1>
        /// </summary>
        [System.ComponentModel.Description("Mappage <Cat1>")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Categorie1)]
        RefCategorie1,
        /// <summary>
        /// Mappage <Cat2>
        /// </summary>
        [System.ComponentModel.Description("Mappage <Cat2>")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Categorie2)]
        RefCategorie2,
        /// <summary>
        /// Mappage <Cat3>
        /// </summary>
        [System.ComponentModel.Description("Mappage <Cat3>")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Categorie3)]
        RefCategotie3,
        /// <summary>
        /// Mappage <Cat4>
        /// </summary>
        [System.ComponentModel.Description("Mappage <Cat4>")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Categorie4)]
        RefCategorie4,
        /// <summary>
        /// Mappage saisons
        /// </summary>
        [System.ComponentModel.Description("Mappage saisons")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Saison)]
        RefSaison,
        /// <summary>
        /// Mappage marques
        /// </summary>
        [System.ComponentModel.Description("Mappage marques")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Marque)]
        RefMarque,
        /// <summary>
        /// Mappage collections
        /// </summary>
        [System.ComponentModel.Description("Mappage collections")][TagTImp(TImp.Modele|TImp.Commande| TImp.Reception | TImp.RecCde | TImp.CommandeTwo)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Collection)]
        RefCollection,
        /// <summary>
        /// Mappage magasins
        /// </summary>
        [System.ComponentModel.Description("Mappage magasins")]
        [TagTImp(TImp.Modele | TImp.Commande| TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Magasin)]
        RefMagasin,
        /// <summary>
        /// Codage du fichier
        /// </summary>
        [System.ComponentModel.Description("Codage du fichier")][TagTImp(TImp.All)][TagTParam(TypeParam.Encoding)]
        Encoding,
        /// <summary>
        /// Codage de la sous-famille identique
        /// </summary>
        [System.ComponentModel.Description("Codage de la sous-famille identique")]
        [TagTImp(TImp.Modele | TImp.Commande |  TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)][TagTParam(TypeParam.Boolean)]
        RFSPolaris,
        /// <summary>
        /// Calculer la clé des codes barres
        /// </summary>
        [System.ComponentModel.Description("Calculer la clé des codes barres")]
        [TagTImp(TImp.Modele |TImp.Commande |TImp.Reception |TImp.RecCde |TImp.ChangementPrix |TImp.Vente|TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation|TImp.Client | TImp.CommandeTwo)][TagTParam(TypeParam.Boolean)]
        CalCle,
        /// <summary>
        /// Obselect
        /// </summary>
        [System.ComponentModel.Description("Obselect")][TagTImp(TImp.Aucun)]
        [TagTParam(TypeParam.Boolean)]
        EntVte,
        /// <summary>
        /// Obselect
        /// </summary>
        [System.ComponentModel.Description("Obselect")][TagTImp(TImp.Aucun)]
        [TagTParam(TypeParam.Boolean)]
        DetVte,
        /// <summary>
        /// Obselect
        /// </summary>
        [System.ComponentModel.Description("Obselect")][TagTImp(TImp.Aucun)]
        [TagTParam(TypeParam.Boolean)]
        RegVte,
        /// <summary>
        /// Type d'entête de journées de ventes
        /// </summary>
        [System.ComponentModel.Description("Type d'entête de journées de ventes")][TagTImp(TImp.Vente)]
        [TagTParam(TypeParam.String)]
        TypeEntVte,
        /// <summary>
        /// Type d'entête de détails de ventes
        /// </summary>
        [System.ComponentModel.Description("Type d'entête de détails de ventes")][TagTImp(TImp.Vente)]
        [TagTParam(TypeParam.String)]
        TypeDetVte,
        /// <summary>
        /// Type d'entête de règlements de ventes
        /// </summary>
        [System.ComponentModel.Description("Type d'entête de règlements de ventes")][TagTImp(TImp.Vente)]
        [TagTParam(TypeParam.String)]
        TypeRegVte,
        /// <summary>
        /// Type de date
        /// </summary>
        [System.ComponentModel.Description("Type de date")][TagTImp(TImp.All)][TagTParam(TypeParam.Date)]
        TypeDate,
        /// <summary>
        /// Type d'entête de débits de ventes
        /// </summary>
        [System.ComponentModel.Description("Type d'entête de débits de ventes")][TagTImp(TImp.Vente)]
        [TagTParam(TypeParam.String)]
        TypeDebVte,
        /// <summary>
        /// Numero de débit au format polaris
        /// </summary>
        [System.ComponentModel.Description("Numero de débit au format polaris")][TagTImp(TImp.Vente)]
        [TagTParam(TypeParam.Boolean)]
        DebFormat,
        /// <summary>
        /// Norme EDI
        /// </summary>
        [System.ComponentModel.Description("Norme EDI")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Cat1 | TImp.Cat2 | TImp.Cat3 | TImp.Cat4 | TImp.RFS | TImp.Marque | TImp.Magasin | TImp.Collection | TImp.Saison | TImp.Transfert | TImp.Niv1 | TImp.Niv2 | TImp.Niv3 | TImp.Niv4 | TImp.Taille | TImp.Solde | TImp.Disponibilite | TImp.Colis | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.NormeEDI)]
        NormeEDI,
        /// <summary>
        /// Emeteur de l'interchange(ID Fourniseur EDI) 
        /// </summary>
        [System.ComponentModel.Description("Emetteur de l'interchange (ID Fourniseur EDI)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Cat1 | TImp.Cat2 | TImp.Cat3 | TImp.Cat4 | TImp.RFS | TImp.Marque | TImp.Magasin | TImp.Collection | TImp.Saison | TImp.Transfert | TImp.Niv1 | TImp.Niv2 | TImp.Niv3 | TImp.Niv4 | TImp.Taille | TImp.Solde | TImp.Disponibilite | TImp.Colis | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.String)]
        ID_Fourniseur,
        /// <summary>
        /// Destinataire de l'interchange (ID Client EDI)
        /// </summary>
        [System.ComponentModel.Description("Destinataire de l'interchange (ID Client EDI)")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Cat1 | TImp.Cat2 | TImp.Cat3 | TImp.Cat4 | TImp.RFS | TImp.Marque | TImp.Magasin | TImp.Collection | TImp.Saison | TImp.Transfert | TImp.Niv1 | TImp.Niv2 | TImp.Niv3 | TImp.Niv4 | TImp.Taille | TImp.Solde | TImp.Disponibilite | TImp.Colis | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.String)]
        ID_Client,
        /// <summary>
        /// Forcer le modèle sur la norme du référencier
        /// </summary>
        [System.ComponentModel.Description("Forcer le modèle sur la norme du référencier")][TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        ForceModele,
        /// <summary>
        /// Forcer la saisie manuelle des informations
        /// </summary>
        [System.ComponentModel.Description("Forcer la saisie manuelle des informations")][TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        SaisieManuel,
        /// <summary>
        /// Codes bizarres
        /// </summary>
        [System.ComponentModel.Description("Codes bizarres")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception |TImp.RecCde | TImp.ChangementPrix | TImp.Vente  | TImp.Inventaire |TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CodeBizarre,
        /// <summary>
        /// Double lignes de prix
        /// </summary>
        [System.ComponentModel.Description("Double lignes de prix")][TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        DoubleLigne,
        /// <summary>
        /// Construction codes barres
        /// </summary>
        [System.ComponentModel.Description("Construction codes barres")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        ConstArt,
        /// <summary>
        /// Format de construction codes barres
        /// </summary>
        [System.ComponentModel.Description("Format de construction codes barres")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]
        [TagTParam(TypeParam.String)]
        FormatArt,
        /// <summary>
        /// Codes polaris
        /// </summary>
        [System.ComponentModel.Description("Codes polaris")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CodePolaris,
        /// <summary>
        /// Recherche par codes modèles
        /// </summary>
        [System.ComponentModel.Description("Recherche par codes modèles")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        RechercheModele,
        /// <summary>
        /// Support des codes barres en doublons
        /// </summary>
        [System.ComponentModel.Description("Support des codes barres en doublons")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CodeDoublon,
        /// <summary>
        /// Ne pas controler la clé <Cat1>
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé <Cat1>")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleCat1,
        /// <summary>
        /// Ne pas controler la clé <Cat2>
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé <Cat2>")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleCat2,
        /// <summary>
        /// Ne pas controler la clé <Cat3>
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé <Cat3>")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleCat3,
        /// <summary>
        /// Ne pas controler la clé <Cat4>
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé <Cat4>")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleCat4,
        /// <summary>
        /// Ne pas controler la clé <Niv1>
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé <Niv1>")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleNiv1,
        /// <summary>
        /// Ne pas controler la clé <Niv2>
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé <Niv2>")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleNiv2,
        /// <summary>
        /// Ne pas controler la clé <Niv3>
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé <Niv3>")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleNiv3,
        /// <summary>
        /// Ne pas controler la clé <Niv4>
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé <Niv4>")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleNiv4,
        /// <summary>
        /// Ne pas controler la clé sous-famille
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé sous-famille")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleRFS,
        /// <summary>
        /// Calculer le code RFS de polaris
        /// </summary>
        [System.ComponentModel.Description("Calculer le code RFS de polaris")][TagTImp(TImp.RFS)]
        [TagTParam(TypeParam.Boolean)]
        CalculRFS,
        /// <summary>
        /// Conversion alpha-numérique de la famille
        /// </summary>
        [System.ComponentModel.Description("Conversion alpha-numérique de la famille")][TagTImp(TImp.RFS)]
        [TagTParam(TypeParam.Boolean)]
        ConvertFamille,
        /// <summary>
        /// Chemin des photos
        /// </summary>
        [System.ComponentModel.Description("Chemin des photos")][TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        CheminPhotos,
        /// <summary>
        /// Séparateur de photos
        /// </summary>
        [System.ComponentModel.Description("Séparateur de photos")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Separateur)]
        SeparateurPhoto,
        /// <summary>
        /// Type d'entête
        /// </summary>
        [System.ComponentModel.Description("Type d'entête")][TagTImp(TImp.All)][TagTParam(TypeParam.String)]
        Entete,
        /// <summary>
        /// Fusion d'entête
        /// </summary>
        [System.ComponentModel.Description("Fusion d'entête")][TagTImp(TImp.All)]
        [TagTParam(TypeParam.Boolean)]
        FusionEntete,
        /// <summary>
        /// String setting that applies only to inventory imports. Like the next three members it
        /// has no summary comment, so its Description attribute is the only label it carries.
        /// </summary>
        [System.ComponentModel.Description("Type d'entête de l'inventaire")]
        [TagTImp(TImp.Inventaire)]
        [TagTParam(TypeParam.String)]
        TagEnteteInv,
        /// <summary>
        /// String setting that applies only to inventory imports. It sits between TagEnteteInv and
        /// TagLigneInv, and that order fixes its number, so moving it shifts every member after it.
        /// </summary>
        [System.ComponentModel.Description("Type d'entête de libellé d'inventaire")]
        [TagTImp(TImp.Inventaire)]
        [TagTParam(TypeParam.String)]
        TagLibelleInv,
        /// <summary>
        /// String setting that applies only to inventory imports. Unlike TagEnteteInv and
        /// TagLibelleInv, its label refers to a line rather than a header or a label.
        /// </summary>
        [System.ComponentModel.Description("Type d'entête de ligne d'inventaire")]
        [TagTImp(TImp.Inventaire)]
        [TagTParam(TypeParam.String)]
        TagLigneInv,
        /// <summary>
        /// Applies only to gift voucher imports (TImp.ChequeCad). It uses its own value kind,
        /// TypeParam.ChequeCad, rather than a string or a boolean, so whatever handles that value
        /// kind must handle this setting.
        /// </summary>
        [System.ComponentModel.Description("Type de bons (chèque cadeaux)")]
        [TagTImp(TImp.ChequeCad)]
        [TagTParam(TypeParam.ChequeCad)]
        TChequeCad,
        /// <summary>
        /// Paramètre EDI
        /// </summary>
        [System.ComponentModel.Description("Paramètre EDI")]
        [TagTImp(TImp.All)][TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.ParamEDI)]
        ParametreXMLEdi,
        /// <summary>
        /// Type d'Edi par défaut
        /// </summary>
        [System.ComponentModel.Description("Type d'Edi par défaut")][TagTImp(TImp.All)][TagTParam(TypeParam.String)]
        DefautEDI,
        /// <summary>
        /// Format du code entête et de  ligne au format Polaris
        /// </summary>
        [System.ComponentModel.Description("Format du code entête et de ligne au format Polaris")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        [TagTParam(TypeParam.String)]
        FormatCodeEnteteCde,
        /// <summary>
        /// Autoriser la modification de commandes
        /// </summary>
        [System.ComponentModel.Description("Autoriser la modification de commandes")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        ModifCde,
        /// <summary>
        /// Tenir compte de la date de réception prévisionnelle pour rechercher le modèle
        /// </summary>
        [System.ComponentModel.Description("Tenir compte de la date de réception prévisionnelle pour rechercher le modèle")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CritModCde,
        /// <summary>
        /// Codage du magasin identique
        /// </summary>
        [System.ComponentModel.Description("Codage du magasin identique")][TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.Transfert | TImp.Solde | TImp.Reservation | TImp.Client |TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        MagasinPolaris,
        /// <summary>
        /// Code <Niv1>
        /// </summary>
        [System.ComponentModel.Description("Code <Niv1>")][TagTImp(TImp.Modele | TImp.Commande  |TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire| TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CodeNiv1,
        /// <summary>
        /// Code <Niv2>
        /// </summary>
        [System.ComponentModel.Description("Code <Niv2>")][TagTImp(TImp.Modele | TImp.Commande |  TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CodeNiv2,
        /// <summary>
        /// Code <Niv3>
        /// </summary>
        [System.ComponentModel.Description("Code <Niv3>")][TagTImp(TImp.Modele  |TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente  | TImp.Inventaire| TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CodeNiv3,
        /// <summary>
        /// Code <Niv4>
        /// </summary>
        [System.ComponentModel.Description("Code <Niv4>")]
        [TagTImp(TImp.Modele  | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente  | TImp.Inventaire| TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CodeNiv4,
        /// <summary>
        /// Code Taille
        /// </summary>
        [System.ComponentModel.Description("Code Taille")]
        [TagTImp(TImp.Modele  | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente  | TImp.Inventaire| TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CodeTaille,
        /// <summary>
        /// Recherche Taille
        /// </summary>
        [System.ComponentModel.Description("Recherche Taille")]
        [TagTImp( TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        RechTaille,
        /// <summary>
        /// Ne pas controler la clé marque
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé marque")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleMarque,
        /// <summary>
        /// Ne pas controler la clé taille
        /// </summary>
        [System.ComponentModel.Description("Ne pas contrôler la clé taille")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        CrontroleTaille,
        /// <summary>
        /// Les quatités en commande sont des annulations
        /// </summary>
        [System.ComponentModel.Description("Les quantités en commandes sont des annulations")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        Qte_Ann,
        /// <summary>
        /// Auto Mapping RFS
        /// </summary>
        [System.ComponentModel.Description("Auto Mapping RFS")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Boolean)]
        AutoRFS,
        /// <summary>
        /// Le bon est une réception prévisionnelle
        /// </summary>
        [System.ComponentModel.Description("Le bon est une réception prévisionnelle")]
        [TagTImp(TImp.Reception)][TagTParam(TypeParam.Boolean)]
        MvtRp,
        /// <summary>
        /// Prix de vente supérieur seulement
        /// </summary>
        [System.ComponentModel.Description("Prix de vente supérieur seulement")][TagTImp(TImp.ChangementPrix)][TagTParam(TypeParam.Boolean)]
        PrixSup,
        /// <summary>
        /// Pointeur d'annulation de commande
        /// </summary>
        [System.ComponentModel.Description("Pointeur d'annulation de commande")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)][TagTParam(TypeParam.String)]
        AnnuleEntCde,
        /// <summary>
        /// Pointeur d'annulation de ligne commande
        /// </summary>
        [System.ComponentModel.Description("Pointeur d'annulation de ligne commande")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)][TagTParam(TypeParam.String)]
        AnnuleLigCde,
        /// <summary>
        /// Force le changement de prix
        /// </summary>
        [System.ComponentModel.Description("Force le changement de prix")]
        [TagTImp(TImp.ChangementPrix)][TagTParam(TypeParam.Boolean)]
        ForceLeBonDeChangementDePrix,
        /// <summary>
        /// Le Tag de ligne est le numero de la ligne
        /// </summary>
        [System.ComponentModel.Description("Le Tag de ligne est le numéro de la ligne")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        NumTagLigne,
        /// <summary>
        /// Ignore CR LF dans le fichier EDI
        /// </summary>
        [System.ComponentModel.Description("Ignore CR LF dans le fichier EDI")][TagTImp(TImp.All)][TagTParam(TypeParam.Boolean)]
        IgnoreCRLF,
        /// <summary>
        /// Caractère sépérateur des RFS
        /// </summary>
        [System.ComponentModel.Description("Séparateur de mappage de RFS")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]
        [TagTParam(TypeParam.String)]
        SepRFS,
        /// <summary>
        /// Type de bon de mouvement
        /// </summary>
        [System.ComponentModel.Description("Type de bon de mouvement")][TagTImp(TImp.Reception)][TagTParam(TypeParam.Bon)]
        MvtRpBon,
        /// <summary>
        /// Photo WebService centrale allemande garant
        /// </summary>
        [System.ComponentModel.Description("Photo WebService centrale allemande garant")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Boolean)]
        PhotoGarant,
        /// <summary>
        /// Auto-création de gencod, s'ils ne sont pas définis
        /// </summary>
        [System.ComponentModel.Description("Auto-création de gencod, s'ils ne sont pas définis")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Boolean)]
        AutoGencod,
        /// <summary>
        /// début du gencod pour l'auto création
        /// </summary>
        [System.ComponentModel.Description("début du gencod pour l'auto création")][TagTImp(TImp.Modele)][TagTParam(TypeParam.String)]
        DebutGencod,
        /// <summary>
        /// calcul le prix d'achat HT en fonction du PV TTC (le prix est stocké dans la colonne du PCF)
        /// </summary>
        [System.ComponentModel.Description("Calcul le prix d'achat HT en fonction du PV TTC (prix stocké dans la colonne du PCF)")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        PASurTTC,
        /// <summary>
        /// Pourcentage de PV HT pour calculer le PA HT
        /// </summary>
        [System.ComponentModel.Description("Pourcentage de PV HT pour calculer le PA HT")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Entier)]
        P100Pa,
        /// <summary>
        /// Calcul d'une clé sur le tag
        /// </summary>
        [System.ComponentModel.Description("Calcul d'une clé sur le tag")]
        [TagTImp(TImp.Commande | TImp.Reception | TImp.RecCde | TImp.Transfert | TImp.AcquittementCde | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        TagCle,
        /// <summary>
        /// Ne pas modifier ou creer de grille de taille
        /// </summary>
        [System.ComponentModel.Description("Ne pas modifier ou créer de grille de taille")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CreerGrille,
        /// <summary>
        /// Création automatiques des catégories
        /// </summary>
        [System.ComponentModel.Description("Création automatique des catégories")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        AutoCreationCategorie,
        /// <summary>
        /// Création automatiques des collections
        /// </summary>
        [System.ComponentModel.Description("Création automatique des collections")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        AutoCreationCollection,
        /// <summary>
        /// Mappage automatique des marques
        /// </summary>
        [System.ComponentModel.Description("Mappage automatique des marques")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        AutoCreationMarque,
        /// <summary>
        /// Ne pas modifier l'email des clients
        /// </summary>
        [System.ComponentModel.Description("Ne pas modifier l'E-mail")]
        [TagTImp(TImp.Client)]
        [TagTParam(TypeParam.Boolean)]
        NoModifEmail,
        /// <summary>
        /// ne pas cloturer les bons apres l'importation
        /// </summary>
        [System.ComponentModel.Description("Ne pas clôturer les bons après l'importation")]
        [TagTImp(TImp.Bons)]
        [TagTParam(TypeParam.Boolean)]
        NoCloture,
        /// <summary>
        /// Force le changement de monnaies seulement sur le PA 
        /// </summary>
        [System.ComponentModel.Description("Force le changement de monnaies seulement sur le PA")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert |TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        ChangementMonnaisPA,
        /// <summary>
        /// inverser le sens des monnaies
        /// </summary>
        [System.ComponentModel.Description("Inverser le sens des monnaies")]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert |TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        Inversermonnaies,
        /// <summary>
        /// ne pas déplacer le gencod
        /// </summary>
        [System.ComponentModel.Description("Ne pas déplacer le gencod")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        NotCodeMove,
        /// <summary>
        /// Auto transaction
        /// </summary>
        [System.ComponentModel.Description("Auto transaction")]
        [TagTImp(TImp.Commande | TImp.Reception | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        AutoTransaction,
        /// <summary>
        /// Créer automatiquement les RFS
        /// </summary>
        [System.ComponentModel.Description("Créer automatiquement les RFS")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        AutoCreateRFS,
        /// <summary>
        /// Chaine d'analyse des RFS
        /// </summary>
        [System.ComponentModel.Description("Chaine d'analyse des RFS")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ChaineRFS,
        /// <summary>
        /// Chaine d'analyse des libellés RFS
        /// </summary>
        [System.ComponentModel.Description("Chaine d'analyse des libellés RFS")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ChaineLibelleRFS,
        /// <summary>
        /// Récupération du nom du Groupe de taille en fonction des RFS
        /// </summary>
        [System.ComponentModel.Description("Groupe de taille en fonction des RFS")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        GroupeTaille,
        /// <summary>
        /// Construction du libellé RFS
        /// </summary>
        [System.ComponentModel.Description("Construction du libellé RFS")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleRFS,
        /// <summary>
        /// Construction de grille
        /// </summary>
        [System.ComponentModel.Description("Construction de grille")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleGrille,
        /// <summary>
        /// Construction de Date de début de la collection
        /// </summary>
        [System.ComponentModel.Description("Construction de Date de début de la collection")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionCollectionDateDebut,
        /// <summary>
        /// Création autoamtique des collections
        /// </summary>
        [System.ComponentModel.Description("Création automatique des collections (par expressions régulières)")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CreationCollection,
        /// <summary>
        /// Construction libelle coolection
        /// </summary>
        [System.ComponentModel.Description("Construction libelle collection")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleCollection,
        /// <summary>
        /// Construction de Date de début de la catégorie 1
        /// </summary>
        [System.ComponentModel.Description("Construction de Date de début de la catégorie 1")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        Constructioncategorie1DateDebut,
        /// <summary>
        /// création automatique de la catégorie1
        /// </summary>
        [System.ComponentModel.Description("Création automatique de la catégorie 1")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CreationCategorie1,
        /// <summary>
        /// libelle de la catégorie 1
        /// </summary>
        [System.ComponentModel.Description("Construction libelle de la catégorie 1")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleCategorie1,
        /// <summary>
        /// Construction de Date de début de la catégorie 2
        /// </summary>
        [System.ComponentModel.Description("Construction de Date de début de la catégorie 2")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        Constructioncategorie2DateDebut,
        /// <summary>
        /// création automatique de la catégorie 2
        /// </summary>
        [System.ComponentModel.Description("Création automatique de la catégorie 2")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CreationCategorie2,
        /// <summary>
        /// libelle de la catégorie 2
        /// </summary>
        [System.ComponentModel.Description("Construction libelle de la catégorie 2")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleCategorie2,
        /// <summary>
        /// Construction de Date de début de la catégorie 3
        /// </summary>
        [System.ComponentModel.Description("Construction de Date de début de la catégorie 3")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        Constructioncategorie3DateDebut,
        /// <summary>
        /// création automatique de la catégorie 3
        /// </summary>
        [System.ComponentModel.Description("Création automatique de la catégorie 3")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CreationCategorie3,
        /// <summary>
        /// libelle de la catégorie 3
        /// </summary>
        [System.ComponentModel.Description("Construction libelle de la catégorie 3")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleCategorie3,
        /// <summary>
        /// Construction de Date de début de la catégorie 4
        /// </summary>
        [System.ComponentModel.Description("Construction de Date de début de la catégorie 4")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        Constructioncategorie4DateDebut,
        /// <summary>
        /// création automatique de la catégorie 4
        /// </summary>
        [System.ComponentModel.Description("Création automatique de la catégorie 4")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CreationCategorie4,
        /// <summary>
        /// libelle de la catégorie 4
        /// </summary>
        [System.ComponentModel.Description("Construction libelle de la catégorie 4")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleCategorie4,
        /// <summary>
        /// Construction de Date de début du niveau 1
        /// </summary>
        [System.ComponentModel.Description("Construction de Date de début du niveau 1")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionNiveau1DateDebut,
        /// <summary>
        /// création automatique du niveau 1
        /// </summary>
        [System.ComponentModel.Description("Création automatique du niveau 1")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CreationNiveau1,
        /// <summary>
        /// libelle du niveau 1
        /// </summary>
        [System.ComponentModel.Description("Construction libelle du niveau 1")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleNiveau1,
        /// <summary>
        /// Construction de Date de début du niveau 2
        /// </summary>
        [System.ComponentModel.Description("Construction de Date de début du niveau 2")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionNiveau2DateDebut,
        /// <summary>
        /// création automatique du niveau 2
        /// </summary>
        [System.ComponentModel.Description("Création automatique du niveau 2")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CreationNiveau2,
        /// <summary>
        /// libelle du niveau 2
        /// </summary>
        [System.ComponentModel.Description("Construction libelle du niveau 2")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleNiveau2,
        /// <summary>
        /// Construction de Date de début du niveau 3
        /// </summary>
        [System.ComponentModel.Description("Construction de Date de début du niveau 3")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionNiveau3DateDebut,
        /// <summary>
        /// création automatique du niveau 3
        /// </summary>
        [System.ComponentModel.Description("Création automatique du niveau 3")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CreationNiveau3,
        /// <summary>
        /// libelle du niveau 3
        /// </summary>
        [System.ComponentModel.Description("Construction libelle du niveau 3")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleNiveau3,
        /// <summary>
        /// Construction de Date de début du niveau 4
        /// </summary>
        [System.ComponentModel.Description("Construction de Date de début du niveau 4")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionNiveau4DateDebut,
        /// <summary>
        /// création automatique du niveau 4
        /// </summary>
        [System.ComponentModel.Description("Création automatique du niveau 4")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        CreationNiveau4,
        /// <summary>
        /// libelle du niveau 4
        /// </summary>
        [System.ComponentModel.Description("Construction libelle du niveau 4")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        ConstructionLibelleNiveau4,
        /// <summary>
        /// Définir automatiquement la collection en fonction de la date du bon
        /// </summary>
        [System.ComponentModel.Description("Définir automatiquement la collection en fonction de la date du bon")]
        [TagTImp(TImp.Bons)]
        [TagTParam(TypeParam.Boolean)]
        AutoCollection,
        /// <summary>
        /// utiliser la date de réception prévisionelle pour déterminer la collection
        /// </summary>
        [System.ComponentModel.Description("Utiliser la date de réception prévisionnelle pour déterminer la collection")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        AutoDatePre,
        /// <summary>
        /// arreter l'importation quand la commande liée n'est pas trouvée
        /// </summary>
        [System.ComponentModel.Description("Arrêter l'importation quand la commande liée n'est pas trouvée")]
        [TagTImp(TImp.Commande | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        StopImportCde,
        /// <summary>
        /// arreter l'importation quand un gencod n'est pas trouvé
        /// </summary>
        [System.ComponentModel.Description("Arrêter l'importation quand un gencod n'est pas trouvé")]
        [TagTImp(TImp.Commande | TImp.Reception | TImp.RecCde | TImp.Transfert | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        StopImportGencod,
        /// <summary>
        /// Codage du fournisseur identique
        /// </summary>
        [System.ComponentModel.Description("Codage du fournisseur identique")]
        [TagTImp(TImp.Commande | TImp.Reception |TImp.RecCde | TImp.CommandeTwo)]
        [TagTParam(TypeParam.Boolean)]
        FournisseurPolaris,
        /// <summary>
        /// Codage de la grille de taille identique
        /// </summary>
        [System.ComponentModel.Description("Codage de la grille de taille identique")]
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        GrilleTaillePolaris,
        /// <summary>
        /// Changer la tarification totale (bon CPA)
        /// </summary>
        [System.ComponentModel.Description("Changer la tarification totale (bon CPA)")][TagTImp(TImp.ChangementPrix)][TagTParam(TypeParam.Boolean)]
        ImportCPA,
        /// <summary>
        /// Mode récupération de données
        /// </summary>
        [System.ComponentModel.Description("Mode récupération de données")][TagTImp(TImp.Vente)][TagTParam(TypeParam.Boolean)]
        Recuperation,
        [System.ComponentModel.Description("Extraction du libellé de la catégorie 1")][TagTImp(TImp.Modele)][TagTParam(TypeParam.String)]
        ExtractionLibelleCategorie1,
        [System.ComponentModel.Description("Extraction du libellé du niveau 1")][TagTImp(TImp.Modele)][TagTParam(TypeParam.String)]
        ExtractionLibelleNiveau1,
        [System.ComponentModel.Description("Création automatique des niveaux")][TagTImp(TImp.Modele)][TagTParam(TypeParam.Boolean)]
        AutoCreationNiveau,
        [System.ComponentModel.Description("Statut")][TagTImp(TImp.Cat1 | TImp.Cat2 | TImp.Cat3 | TImp.Niv1 | TImp.Niv3 | TImp.Niv4 | TImp.Reception | TImp.ChangementPrix | TImp.Disponibilite | TImp.Solde)][TagTParam(TypeParam.Separateur)]
        Statu,
    }



}
