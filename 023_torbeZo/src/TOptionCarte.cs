using System.ComponentModel;
using System.Xml.Serialization;

namespace torbeZo
{
    /// <summary>
    /// The numbers are used by the serialised options and in the check rules; existing values must
    /// not be renumbered.
    /// </summary>
    public enum TypeCarte
    {
        /// <summary>
        /// Aucune
        /// </summary>
        [Description("Aucune")]
        Aucune = 0,
        /// <summary>
        /// Carte de fidélité
        /// </summary>
        [Description("Carte de fidélité")]
        CarteFidelite = 1,
        /// <summary>
        /// Carte à points
        /// </summary>
        [Description("Carte à points")]
        CartePoint = 2,
        /// <summary>
        /// Carte avec une remise automatique en caisse
        /// </summary>
        [Description("Carte avec une remise automatique en caisse")]
        CarteRemise = 3,
        // Noms employés par les parties 001 et 026 pour les mêmes cartes
        [Description("Carte à points")]
        Point = CartePoint,
        [Description("Carte de fidélité")]
        Fidelite = CarteFidelite,
        [Description("Carte avec une remise automatique en caisse")]
        Remise = CarteRemise,
        BLOQUE = 7,
        EuroFidelite = 8,
        POINT_FLOTTANT = 9,
        [Description("Carte de fidélité")]
        Passage = CarteFidelite,
        [Description("Carte à points")]
        Points = CartePoint,
        // Card actions shown by the sale panels of 031 (HTMLCarte, HTMLAlerte).
        [Description("Carte commune")]
        CarteCommun = 12,
        [Description("Carte bon d'achat")]
        CarteBonAchat = 13,
        [Description("Carte cadeau")]
        CarteCadeau = 14,
        PointCredit = CartePoint,
    }

    /// <summary>
    /// Défini le déclancheur pour un bon automatique
    /// </summary>
    public enum Declancheur
    {
        /// <summary>
        /// Aucun
        /// </summary>
        [Description("Aucun")]
        Aucun = 0,
        /// <summary>
        /// Sur le nombre de passages
        /// </summary>
        [Description("Sur le nombre de passages")]
        Passage = 1,
        /// <summary>
        /// Montant cumulé
        /// </summary>
        [Description("Sur le montant cumulé des débits")]
        MontantCumule = 2,
        /// <summary>
        /// Montant en cours
        /// </summary>
        [Description("Sur le montant du débit en cours")]
        MontantDebit = 3,
        /// <summary>
        /// Quantité cumulée
        /// </summary>
        [Description("Sur le nombre d'articles cumulé des débits")]
        ArticleCumule = 4,
        /// <summary>
        /// Quantité en cours
        /// </summary>
        [Description("Sur le nombre d'articles du débit en cours")]
        ArticleDebit = 5,
        /// <summary>
        /// Gestion extérieure
        /// </summary>
        [Description("Gestion extérieure")]
        GestionExterieur = 6,
        // Noms employés par les parties 001 et 026
        Montant = 7,
        Article = 8,
        NbArticle = 9,
        Cumul = 10,
        Noeud = 11,
        Nombre = 12,
        PrixTTC = 13,
        PassageMag = 14,
        PassageQte = 15,
        Date = 16,
        MontantFournisseur = 17,
        PassageQteFournisseur = 18,
        Semaine = 19,
        ProvenanceArticle = 20,
        ProvenanceFamille = 21,
        ProvenanceSousFamille = 22,
        TotalVente = 23,
    }

    /// <summary>
    /// Défini l'avantage du bon automatique
    /// </summary>
    public enum Avantage
    {
        /// <summary>
        /// Aucun
        /// </summary>
        [Description("Aucun")]
        Aucun = 0,
        /// <summary>
        /// Editer un message
        /// </summary>
        [Description("Editer un message")]
        TypeMessage = 1,
        /// <summary>
        /// Pourcentage de tous les achats
        /// </summary>
        [Description("Pourcentage de tous les achats")]
        PourcentageTotal = 2,
        /// <summary>
        /// Pourcentage du débit en cours
        /// </summary>
        [Description("Pourcentage du débit en cours")]
        PourcentageDebit = 3,
        /// <summary>
        /// Montant fixe
        /// </summary>
        [Description("Montant fixe")]
        Montant = 4,
        /// <summary>
        /// Option non supportée : anciennement Selon les articles achetés
        /// </summary>
        [Description("(Cette option n'est plus supportée) Selon les articles achetés")]
        SelonArticle = 5,
        /// <summary>
        /// Pourcentage du prochain débit
        /// </summary>
        [Description("Pourcentage du prochain débit")]
        PourcentageProchainDebit = 6,
        // Noms employés par les parties 001 et 026
        BonPourcentage = 7,
        Cadeau = 8,
        LePlus = 9,
        Pourcentage = 10,
        Pourcentage100 = 11,
        ACadeaux = 12,
        EnBon = 13,
        Message = 14,
        Remise = 15,
        RemiseSurMontant = 16,
        RemiseSurMontantFixe = 17,
        RemiseSurTicket = 18,
        RemiseSurTotal = 19,
        Ristourne = 20,
    }

    /// <summary>
    /// Validité des bons
    /// </summary>
    public enum Validite
    {
        /// <summary>
        /// Aucune limite dans le temps
        /// </summary>
        [Description("Aucune limite dans le temps")]
        Aucune = 0,
        /// <summary>
        /// Relative à la date de création de vente
        /// </summary>
        [Description("Relative à la date de création de vente")]
        RelativeCreation = 1,
        /// <summary>
        /// Prolonger la date de validité à chaque vente
        /// </summary>
        [Description("Prolonger la date de validité à chaque vente")]
        RelativeVente = 2,
        /// <summary>
        /// Date précise dans l'année
        /// </summary>
        [Description("Date précise dans l'année")]
        Fix = 3,
        // Noms employés par les parties 001 et 026
        DelaisApresPassage = 4,
        NombreJours = 5,
        ScriptDate = 6,
        CumulConsomme = 7,
        DATEFIX = 8,
        FinAnnee = 9,
        MinCarte = 10,
        MinMag = 11,
        NBJOURPURE = 12,
        NBJour = 13,
        NbJour = 14,
        Reset = 15,
        // Noms employés par la partie 015
        Annuelle = DelaisApresPassage,
        Script = ScriptDate,
    }
}
