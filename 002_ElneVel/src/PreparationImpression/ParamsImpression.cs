/*
 * Holds one document's print settings, copying each constructor argument into a matching public
 * field without validating or transforming it.
 */
using System.Xml.Serialization;

namespace ElneVel.PreparationImpression
{
    /// <summary>
    /// Modèle de données pour les paramètres d’impression
    /// de différents types de documents
    /// </summary>
    public class ParamsImpression
    {
        public TypeImpression typeImpression;
        /// <summary>
        /// Kept as an unparsed string.
        /// </summary>
        public string XmlParams;
        public string libelle;
        public int nbpages;
        public int nbIntercalaires;
        /// <summary>
        /// These empty-string defaults never survive construction, because the constructor
        /// overwrites all three fields, so a null argument leaves the field null.
        /// </summary>
        public string NoPrepa = "";
        public string no_mag = "";
        public string no_etiquette = "";

        /// <summary>
        /// Counts pass through unchecked, so zero or negative values are stored as given.
        /// </summary>
        public ParamsImpression(string NoPrepa, TypeImpression typeImpression, string xmlParams, string libelle, int nbpages, int nbIntercalaires, string no_mag, string no_etiquette)
        {
            this.NoPrepa = NoPrepa;
            this.typeImpression = typeImpression;
            XmlParams = xmlParams;
            this.libelle = libelle;
            this.nbpages = nbpages;
            this.nbIntercalaires = nbIntercalaires;
            this.no_mag = no_mag;
            this.no_etiquette = no_etiquette;
        }
    }
}
