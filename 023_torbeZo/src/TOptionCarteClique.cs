using System.ComponentModel;

namespace torbeZo
{
    /// <summary>
    /// FidCarteMultiCarteFille lets a card type pass the check with no stores; FidCarteProgressive
    /// skips the amount and percentage checks.
    /// </summary>
    public enum PluginFID {
        /// <summary>
        /// Standard
        /// </summary>
        [Description("Standard")]
        Standard = 0,

        /// <summary>
        /// Carte progressive
        /// </summary>
        [Description("Carte Progressive")]
        FidCarteProgressive = 1,
        /// <summary>
        /// Multi Carte
        /// </summary>
        [Description("Multi-cartes achetables")]
        FidCarteMultiCarte = 2,
        /// <summary>
        /// Carte Fille d'un multi carte
        /// seule à pouvoir être utilisé en caisse
        /// </summary>
        [Description("Carte d'une multi-cartes achetables")]
        FidCarteMultiCarteFille = 3,
        // Noms employés par la partie 001
        Achat = 4,
        MemoCashFix = 5,
        MemoCashPlusV2 = 6,
        SamFasterCarte = 7,
        AvPoints = 8,
        FID_Cum = 9,
        FID_MultiRemPnt = 10,
        FID_MultiSemainier = 11,
        Fidelite = 12,
        Fideliteplus = 13,
        InfosReaders = 14,
        KV_Cloture = 15,
        Lou_Carte = 16,
    }

    /// <summary>
    /// The numeric values may be stored in the serialised options, so they must stay stable.
    /// </summary>
    public enum CalculChAuto
    {
        /// <summary>
        /// Ne pas tenir compte des articles soldés ou en promotions
        /// Sur le montant hors taxe des articles 
        /// </summary>
        [Description("Ne pas tenir compte des articles soldés ou en promotions")]
        SansSolde = 0,
        /// <summary>
        /// Tenir compte des articles soldés ou en promotions
        /// Sur l'ensemble des articles
        /// </summary>
        [Description("Tenir compte des articles soldés")]
        AvecSolde = 1,
        /// <summary>
        /// Ne pas tenir compte des articles soldés ou en promotions
        /// Sur le montant TTC de la ligne article
        /// </summary>
        [Description("Ne pas tenir compte des articles soldés ou en promotions pour le calcul des bons")]
        SansSoldeMontant = 2,
        // Noms employés par la partie 026
        AvecRemiseSansSoldeNiPromo = 3,
        SansPromoNiSolde = 4,
        ToutesLesLignes = 5,
    }
}
