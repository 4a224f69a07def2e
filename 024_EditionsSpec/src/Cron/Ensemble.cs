using System.ComponentModel;

namespace EditionsSpec.Cron
{
    /// <summary>
    /// Combinaison entre différentes sources de données
    /// </summary>
    public enum Ensemble
    {
        /// <summary>
        /// UNION
        /// </summary>
        [Description("UNION")]
        UNION = 0,

        /// <summary>
        /// INTERSECT
        /// </summary>
        [Description("INTERSECT")]
        INTERSECT = 1,

        /// <summary>
        /// EXCEPT
        /// </summary>
        [Description("EXCEPT")]
        EXCEPT = 2,

        /// <summary>
        /// UNIONALL
        /// </summary>
        [Description("UNION ALL")]
        UNIONALL = 3
    }
}
