using System.Collections.Generic;
using TemplateObjet;
namespace fenroLix.NextGenEDI.Structure
{
    /// <summary>
    /// Paramètre d'export
    /// </summary>
    public class ParametreExport
    {
        /// <summary>
        /// Mettre les en-têtes dans les CSV
        /// </summary>
        public bool LigneEntete = false;


        /// <summary>
        /// Kept as a public field so the XML serializer writes it. The private NewLigne list is not
        /// written.
        /// </summary>
        public string DefautEntete = "";

        /// <summary>
        ///  Permet de saisir les caractéristiques des colonnes du CSV
        ///  Si vide les pramamétre gloabax son pris en compte et la longeur
        ///  non limittée
        /// </summary>
        private List<NextGenEDI.OrdreNewLigne> NewLigne = new List<NextGenEDI.OrdreNewLigne>();

        /// <summary>
        /// Wrapper that allows the settings to be read and written as a single XML root.
        /// </summary>
        public class XmlSerializer : SerializableXml<XmlSerializer>
        {
            public ParametreExport ParametreExport = new ParametreExport();
        }
    }
}
