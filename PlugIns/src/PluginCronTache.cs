using System;
using IOLicence;
using TemplateObjet.Interfaces;

namespace PlugIns
{
    /// <summary>
    /// Tâche automatisée : le type de la tâche, et le contrôle qui édite ses arguments
    /// </summary>
    public class PluginCronTache : PluginEntry, ICategorizableItem
    {
        private readonly string _VisualConfigObjectType;
        private string _CategoryPath;

        /// <param name="Name">Libellé de la tâche</param>
        /// <param name="TaskType">Type de la tâche lancée</param>
        /// <param name="VisualConfigObjectType">Nom du type du contrôle d'édition des arguments ("" si aucun)</param>
        /// <param name="Category">Catégorie de classement ('/' entre les niveaux)</param>
        public PluginCronTache(string Name, Type TaskType, string VisualConfigObjectType, string Category, params CSTRights[] Rights)
            : base("", Name, TaskType, Rights)
        {
            _VisualConfigObjectType = VisualConfigObjectType ?? "";
            _CategoryPath = Category;
        }

        public string VisualConfigObjectType
        {
            get { return _VisualConfigObjectType; }
        }

        /// <summary>
        /// Une tâche n'est pas une fenêtre : elle ne se lance pas depuis un menu
        /// </summary>
        public override bool IsDirectLaunchable()
        {
            return false;
        }

        #region ICategorizableItem
        public string Id
        {
            get { return GetUniqueIdentifier(); }
        }

        public string Titre
        {
            get { return Name; }
            set { }
        }

        public string Image
        {
            get { return ""; }
        }

        public string CategoryPath
        {
            get { return _CategoryPath; }
            set { _CategoryPath = value; }
        }

        public bool IsEditable
        {
            get { return false; }
        }

        public bool IsEnabled(Rights Rights)
        {
            return Rights != null && Rights.ContainsAtLeastOne(NeededRights);
        }
        #endregion
    }
}
