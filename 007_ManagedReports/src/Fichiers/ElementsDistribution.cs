using System;

using System.Xml.Serialization;
using System.ComponentModel;

using LoadResources;
using ManagedReports.Elements;
using TemplateObjet;
using ManagedReports.Params;

namespace ManagedReports.Fichiers
{
    /// <summary>
    /// Class de serialisation d'ensemble de rapports.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(EMSQLElement))]
    [XmlInclude(typeof(EMOperationElement))]
    [XmlInclude(typeof(EMEdition))]
    public class ElementsDistribution
    {
        /// <summary>
        /// Extension utilisée par ce type d'objet.
        /// </summary>
        public const string Extension = ".pereport.xml";
        /// <summary>
        /// Titre du paquet de briques.
        /// </summary>
        public LocalizableString Title;
        /// <summary>
        /// Description du paquet.
        /// </summary>
        public LocalizableString Description;
        /// <summary>
        /// The collection.
        /// </summary>
        public object[] Collection;
        /// <summary>
        /// Auteur du paquet.
        /// </summary>
        public string Author = "";
        /// <summary>
        /// Editeur du paquet.
        /// </summary>
        public string Editor = "";
        /// <summary>
        /// Date de création du modèle.
        /// </summary>
        public DateTime UDate = DateTime.Now.ToUniversalTime();

        /// <summary>
        /// Constructor.
        /// </summary>
        public ElementsDistribution()
        {
        }
    }
}
