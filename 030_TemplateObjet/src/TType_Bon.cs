/*
 * Voucher kinds, the first five described. The aliases reuse values 0 to 3.
 */
using System.ComponentModel;

namespace TemplateObjet
{
    public enum TType_Bon
    {
        [Description("Chèque cadeau")]
        ChequeCadeaux,
        [Description("Bon de remise")]
        BonCadeaux,
        [Description("Avoir")]
        Avoir,
        [Description("Arrhes")]
        Arrhes,
        [Description("Acompte")]
        Acompte,
        CHEQUECADEAU = ChequeCadeaux,
        Cheque = ChequeCadeaux,
        CODE_REMISE = BonCadeaux,
        AVOIR = Avoir,
        /// <summary>
        /// CREDIT starts at 5, after Acompte (4), so it does not collide with the described
        /// entries.
        /// </summary>
        CREDIT = 5,
        FIDELITE = 6,
        ALTERNATIF = 7,
        Montant = 8,
        Retour = 9,
        Monétaire = Montant,
    }
}
