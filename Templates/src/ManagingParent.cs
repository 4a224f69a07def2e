using System.ComponentModel;
using Listes;
using ObnoTor;

namespace Templates
{
    /// <summary>
    /// Fenêtre de gestion d'une liste, ouverte aussi pour choisir un enregistrement : OnSelect
    /// reçoit la ligne choisie ; Filtre, AddConditionWhere et SelectedReference préparent la liste.
    /// </summary>
    public class ManagingParent : VForm
    {
        public delegate void SelectEventHandler(object source, BrowseEventDataArgs e);

        [Description("Se produit à la sélection d'un enregistrement")]
        [Category("Comportement")]
        [Browsable(true)]
        public virtual event SelectEventHandler OnSelect;

        /// <summary>
        /// Condition SQL ajoutée à la liste.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string AddConditionWhere { get; set; } = "";

        /// <summary>
        /// Référence de la ligne à sélectionner à l'ouverture.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string SelectedReference
        {
            set { }
        }

        public virtual void Filtre(object Filtre)
        {
        }
    }
}
