/*
 * Defines an ElementsManager variant fixed to the ElementsType.SQL category. Like
 * OperationElementsManager, it declares nothing beyond its constructor, so whatever the base class
 * does is driven by the category passed to it here.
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
    public class SQLElementsManager : ElementsManager
    {
        /// <summary>
        /// Has no parameters and no body. Passing ElementsType.SQL to the base constructor is the
        /// whole of its work, so any change in behavior for this category has to be made in
        /// ElementsManager or through that value.
        /// </summary>
        public SQLElementsManager()
            : base(ElementsType.SQL)
        {
        }
    }
}
