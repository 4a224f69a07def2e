using System.Xml.Serialization;
using System.ComponentModel;

namespace torbeZo
{
    /// <summary>
    /// Défini le bon de réduction automatique
    /// </summary>
    public enum TypeChAuto
    {
        /// <summary>
        /// Aucun
        /// </summary>
        [Description("Aucun")]
        Aucun = 0,
        Aucune = Aucun,
        /// <summary>
        /// Montant fixe
        /// </summary>
        [Description("Montant fixe")]
        Montant = 1,
        /// <summary>
        /// Pourcentage du débit en cours
        /// </summary>
        [Description("Pourcentage du débit en cours")]
        PourcentageDebit = 2,
        /// <summary>
        /// Option non supportée : anciennement Selon les articles achetés
        /// </summary>
        [Description("(Cette option n'est plus supportée) Selon les articles achetés")]
        SelonArticle = 3,
        /// <summary>
        /// Pourcentage du prochain débit
        /// </summary>
        [Description("Pourcentage du prochain débit")]
        PourcentageProchainDebit = 4,
        // Noms employés par les parties 001 et 026
        aucun = Aucun,
        Unitaire = 5,
        Achat = 6,
        Pourcentage = 7,
        remise999 = 8,
        remisepr = 9,
        remiseva = 10,
    }
}
