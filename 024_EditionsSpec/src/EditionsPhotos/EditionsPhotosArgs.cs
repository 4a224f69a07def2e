using ManagedReports.Cron;

namespace EditionsSpec.EditionsPhotos
{
    /// <summary>
    /// La regroupement des impressions par filtre
    /// </summary>
    public enum EditionsPhotosRegroupement
    {
        /// <summary>
        /// Auto = 0
        /// </summary>
        Auto = 0,

        /// <summary>
        /// Critère d'article = 1
        /// </summary>
        Critere = 1,

        /// <summary>
        /// Modèle d'articles = 2
        /// </summary>
        Modele = 2
    }

    /// <summary>
    /// Modèle d'impression
    /// </summary>
    public enum EditionsPhotosPresentations
    {
        /// <summary>
        /// UneDeFront = 0
        /// </summary>
        UneDeFront = 0,

        /// <summary>
        /// 2 de front = 1
        /// </summary>
        DeuxDeFront = 1,

        /// <summary>
        /// 4 de front = 2
        /// </summary>
        QuatreDeFront = 2
    }
}
