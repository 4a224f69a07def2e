/*
 * Lists the EDI standards to choose from, each carrying a human-readable label through a
 * Description attribute.
 */
using fenroLix.RepTraduction;
using DalvaFen;
using System.ComponentModel;

namespace fenroLix.Common
{
    public enum NormeEDI
    {
        /// <summary>
        /// As the first member, Aucune has value 0, the default for unassigned fields.
        /// </summary>
        [Description("Aucune")]
        Aucune,
        [Description("Eancom D96A")]
        Eancom_D96A,
        [Description("GS1 Xml(Non supporté)")]
        GS1_Xml,
        [Description("Eancom D96A par linéarisation")]
        Eancom_D96A_Ligne
    }
}
