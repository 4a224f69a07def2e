/*
 * Lists the kinds of line a daily sheet can contain, each with a display label read through
 * DescriptionAttribute. Having no access modifier, the enum is internal to its assembly.
 */
using System.ComponentModel;

namespace EditionsSpec.FeuilleJournee
{
    enum FeuilleJourneeTypeLigne
    {
        [Description("Normale")]
        Normale,

        [Description("Solde")]
        Solde,

        [Description("Promotion")]
        Promotion,

        [Description("Gratuit")]
        Gratuit,

        [Description("Défectueux")]
        Defectueux,

        [Description("Retour")]
        Retour,

        [Description("Annulé")]
        Annule,

        [Description("Remise article")]
        Remise
    }
}
