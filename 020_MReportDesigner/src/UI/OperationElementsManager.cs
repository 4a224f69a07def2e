/*
 * Defines an ElementsManager variant fixed to the ElementsType.Calculs category. It adds no
 * fields, methods or overrides of its own, so all of its behavior comes from the base class, which
 * receives that category through the constructor.
 */
using ReportDesigner.Model.Metier;
using ReportDesigner.Model.CustomReports.ParameterTypes;
using ReportDesigner.Model.Filters;
using ReportDesigner.Model.CustomReports;
using ReportDesigner.UI.Sections;
using System.Windows.Forms;
using ReportDesigner.UI;
using ReportDesigner.Model.ReportElements;
using ReportDesigner.Model.ReportElements.DataFormats;
using ReportDesigner.Model.ReportElements.Summaries;
using ReportDesigner.Model.ReportElements.Formulas;
using ReportDesigner.UI.FormulaEditor;
using ReportDesigner.Model;
using ReportDesigner.UI.Paths;
using ReportDesigner.UI.Wizards.TableSelection;
using ReportDesigner.UI.Wizards.TableSelection.ExpressionACH;
using ReportDesigner.Model.ReportElements.Sortings;
using ReportDesigner.Model.ReportElements.ReportObjects;
using ReportDesigner.UI.NodeState;
using ReportDesigner.UI.Paths.NodeState;
using ReportDesigner.Model.CustomReports.Operation;
using ReportDesigner.Model.ReportElements.ReportObjects.Tables;
using ReportDesigner.UI.MainWindow;
using Errors;

namespace MReportDesigner.UI
{
    public class OperationElementsManager : ElementsManager
    {
        /// <summary>
        /// Takes no arguments, so callers cannot choose the category. The ElementsType.Calculs
        /// value passed to the base constructor is the only thing that sets this class apart from
        /// SQLElementsManager.
        /// </summary>
        public OperationElementsManager()
            : base(ElementsType.Calculs)
        {
        }
    }
}
