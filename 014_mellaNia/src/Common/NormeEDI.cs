/*
 * Lists EDI norms with fixed integer values, each labelled in French through DescriptionAttribute.
 */
using System.ComponentModel;

namespace mellaNia.Common
{
    public enum NormeEDI
    {
        [Description("Aucune")]
        Aucune                      = 0,
        [Description("Eancom D96A")]
        Eancom_D96A                 = 1,
        [Description("GS1 Xml(Non supporté)")]
        GS1_Xml                     = 2,
        [Description("Eancom D96A par linéarisation")]
        Eancom_D96A_Ligne           = 3
    }
}
