/*
 * A managed report that runs in a front-end context built around the given progress treatment,
 * with null rights, and creates front-end filter components.
 */
using ExtractionWindow;
using Filters;
using LienSGBDM;
using ManagedReports;
using ManagedReports.Elements;
using RepGestionBase;
using TemplateObjet;

namespace MReportDesigner
{
    public class FEManagedReport : ManagedReport
    {
        public FEManagedReport(ProgressTraitment traitment, EMElementLibrary specificCollection)
             : base(new ContexteFrontEnd(traitment), specificCollection, (IOLicence.Rights)null)
        {
        }

        /// <summary>
        /// Each call returns a new component that already holds the built-in categories.
        /// </summary>
        public override FilterComponent GetNewFilterComponent()
        {
            FrontEndFilterComponent comp = new FrontEndFilterComponent();
            comp.AddBuiltinCategories();
            return comp;
        }
    }
}
