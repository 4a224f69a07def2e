/*
 * Shows a query plan explanation as a tree. Setting Explainations rebuilds the tree recursively
 * and keeps the plan's ToString text. Selecting a node shows its message with any SQL split onto
 * lines, and the copy button puts the whole text on the clipboard and then closes the window.
 */
using LoadResources;
using ManagedReports.QueryComputer;
using System;
using System.Windows.Forms;

using static ObnoTor.VForm;

namespace MReportDesigner
{
    public partial class ExplainWindow : ObnoTor.VForm
    {
        /// <summary>
        /// Text form of the last plan that was set, empty when none; the copy button copies it.
        /// </summary>
        string _LinearForm = "";
        public ExplainWindow()
        {
            InitializeComponent();
        }

        public QueryPlanDebugger Explainations
        {
            set
            {
                treeView1.Nodes.Clear();
                if (value != null)
                {
                    Parse(treeView1.Nodes, value);
                }
                _LinearForm = value != null ? value.ToString() : "";
            }
        }

        /// <summary>
        /// Depth-first: each plan adds one node for its Msg, and its inner infos become children of
        /// that node.
        /// </summary>
        void Parse(TreeNodeCollection Collection, QueryPlanDebugger Explainations)
        {
            TreeNode Node = new TreeNode(Explainations.Msg);
            Collection.Add(Node);

            if (Explainations.HaveInners)
            {
                foreach (var item in Explainations.InnerInfos)
                {
                    Parse(Node.Nodes, item);
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on null or an empty string, so the copy is skipped when no
            // plan was set.
            if (!string.IsNullOrEmpty(_LinearForm))
                Clipboard.SetText(_LinearForm);
            Close();
        }

        /// <summary>
        /// Splits at the first SELECT: "Plan: SELECT a FROM t WHERE x" becomes "Plan: ", a ---
        /// line, a blank line, then "SELECT a ", "FROM t " and "WHERE x" on separate lines. Text
        /// without SELECT comes back unchanged.
        /// </summary>
        string FormatQuery(string Text)
        {
            int x = Text.IndexOf("SELECT");
            if (x >= 0)
            {
                return Text.Substring(0, x) + "\n---\n\n"+ Text.Substring(x).
                    Replace("FROM", "\nFROM").
                    Replace("LEFT JOIN", "\nLEFT JOIN").
                    Replace("WHERE", "\nWHERE");
            }
            return Text;
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
                vTextBoxInfos.Text = "";
            else
                vTextBoxInfos.Lines = TemplateObjet.API.FormatString.TransformIntoLines(FormatQuery(e.Node.Text));
        }
    }
}
