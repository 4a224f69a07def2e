using System;
using System.Windows.Forms;
using ManagedReports.Elements;
using ManagedReports.Params;

namespace MReportDesigner.UI.Manager
{
    /// <summary>
    /// Un ElementPropertyGrid permet de retranscrire les propriétés d'un élément
    /// </summary>
    public class ElementPropertyGrid : VegaControl.VUserControl
    {
        /// Collection d'Elements
        protected readonly ManagedReports.Elements.EMElementLibrary ElementsCollection;

        /// <summary>
        /// A grid built with this constructor leaves ElementsCollection null.
        /// </summary>
        public ElementPropertyGrid()
        {
        }

        public ElementPropertyGrid(ManagedReports.Elements.EMElementLibrary ElementsCollection)
        {
            this.ElementsCollection = ElementsCollection;
        }

        #region "Accesseurs"

        /// <summary>
        /// Evènement déclenché sur modification d'une valeur
        /// </summary>
        public event EventHandler Change;
        #endregion

        /// <summary>
        /// The base grid has nothing to compare, so it always reports None. Overrides must only
        /// modify the element when Apply is true, because the dialog also calls this with false to
        /// test for differences.
        /// </summary>
        public virtual ReportConfig.ReportNeeds CheckApply(bool Apply)
        {
            return ReportConfig.ReportNeeds.None;
        }

        protected virtual void OnChange()
        {
            // Handlers receive null EventArgs.
            if (Change != null) Change(this, null);
        }
    }
}
