namespace DalvaFen
{
    using System;



    /// <summary>Paramètres d'une demande de mise à jour de polaris pour un profil client.
    /// </summary>
    public class ParamMajPolaris : TemplateObjet.SerializableXml<ParamMajPolaris>
    {
        /// <summary>Numero de profil client</summary>
        public string NoProfil;

        /// <summary>
        /// Nullable, so a request may carry no wanted date.
        /// </summary>
        public DateTime? DateWanted;

        /// <summary>Version voulus</summary>
        public string VersionWanted;

        /// <summary>Construit un paramètre vide.</summary>
        public ParamMajPolaris()
        {

        }

        /// <summary>
        /// Stamps DateAsked with the current UTC time. The parameterless constructor, used by XML
        /// deserialization, leaves DateAsked at DateTime.MinValue until the serialized value is
        /// read.
        /// </summary>
        public ParamMajPolaris(string NoProfil, DateTime? DateWanted, string VersionWanted)
        {
            this.NoProfil = NoProfil;
            this.DateWanted = DateWanted;
            this.VersionWanted = VersionWanted;
            this.DateAsked = DateTime.UtcNow;
        }

        public DateTime DateAsked;
    }
}
