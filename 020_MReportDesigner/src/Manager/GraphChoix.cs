/*
 * Chart choices with fixed integer values; each Description attribute holds the French label text
 * for its option.
 */
using System.ComponentModel;

namespace MReportDesigner.Manager
{
    public enum GraphChoix
    {
        [Description("Ne pas générer de graphique")]
        Aucun = 0,
        [Description("Générer un histogramme")]
        Histo = 1,
        [Description("Générer des courbes")]
        Courbe = 2,
        [Description("Générer un graph. de répartition")]
        Camembert = 3
    }
}
