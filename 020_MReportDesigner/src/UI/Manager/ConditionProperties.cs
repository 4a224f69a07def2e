/*
 * Edits one report condition: PublishDatas loads an ElementCondition, fills both operand lists
 * with the report's columns and selects those matching the stored operands. CheckApply compares
 * the controls with the condition, optionally writes the values back, and returns the refresh
 * flags the change requires. The private percMode flag, derived from the first operand's column,
 * makes a constant second operand appear multiplied by 100 and be stored divided by 100. Every
 * user change goes through OnChange, which raises PropertiesChanged. Until PublishDatas receives a
 * non-null condition, CheckApply returns None.
 */
using System;
using System.ComponentModel;
using VegaControl;
using VReport.Constantes;
using VReport.Configuration;
using ManagedReports.Params;

namespace MReportDesigner.UI.Manager
{
    public partial class ConditionProperties : VUserControl
    {
        /// <summary>
        /// Cet évènement est déclenché lorsque les propriétés sont changées
        /// </summary>
        [Description("Cet évènement est déclenché lorsque les propriétés sont changées")]
        [Category("Comportement")]
        [Browsable(true)]
        public event EventHandler PropertiesChanged;

        /// <summary>
        /// Titre du contrôle
        /// </summary>
        [Description("Titre du contrôle")]
        [Category("Design")]
        [Browsable(true)]
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                // The null check covers a set made before InitializeComponent has created the
                // group box; the constructor copies _Title onto it afterwards.
                _Title = value;
                if (vGroupBox2 != null)
                    vGroupBox2.Text = _Title;
            }
        }

        /// <summary>
        /// The translated default title is applied to the group box by the constructor.
        /// </summary>
        string _Title = LoadResources.LoadPack.Translate("Condition");

        /// <summary>
        /// The condition being edited; it is held by reference, so CheckApply(true) modifies the
        /// caller's object directly.
        /// </summary>
        ElementCondition _Condition;
        /// <summary>
        /// True when the first operand column is a percentage, so a constant second operand is
        /// displayed and entered as a value scaled by 100.
        /// </summary>
        bool percMode;

        public ConditionProperties()
        {
            InitializeComponent();
            // InitializeComponent sets the designer caption, so the current title must be
            // re-applied after it.
            vGroupBox2.Text = _Title;
        }

        public bool IsActive { get { return vCheckBox1.Checked; } }

        /// <summary>
        /// Setting the checkbox and selections here can fire the control handlers, so
        /// PropertiesChanged may be raised during loading.
        /// </summary>
        public void PublishDatas(EMEdition Report, ElementCondition iCondition)
        {
            try
            {
                SuspendLayout();
                _Condition = iCondition;
                if (_Condition != null)
                {
                    vGroupBox2.Enabled = true;
                    vCheckBox1.Checked = _Condition.IsActive;

                    // With a null report the operand lists keep their previous items.
                    if (Report != null)
                    {
                        vComboBoxOperand1.SelectedIndex = -1;
                        vComboBoxOperand2.SelectedIndex = -1;
                        vComboBoxOperand1.Items.Clear();
                        vComboBoxOperand2.Items.Clear();

                        foreach (EMEditionColumn column in Report.Columns)
                        {
                            // Columns without a template element are skipped; CheckPercMode relies
                            // on this because it reads TemplateElement.Type from the selected
                            // column.
                            if (column.TemplateElement != null)
                            {
                                vComboBoxOperand1.Items.Add(column);
                                vComboBoxOperand2.Items.Add(column);
                                if (_Condition != null)
                                {
                                    // When several columns match an operand, the last one added
                                    // stays selected.
                                    if (column.IsColumnSearchedForOperandResolution(_Condition.Operand1))
                                        vComboBoxOperand1.SelectedItem = column;
                                    if (column.IsColumnSearchedForOperandResolution(_Condition.Operand2))
                                        vComboBoxOperand2.SelectedItem = column;
                                }
                            }
                        }
                    }

                    vComboBoxOp.SelectedItem = _Condition.Operator;
                    // The first operand falls back to the first column, while an unmatched second
                    // operand is left empty so it can hold a typed constant.
                    if (vComboBoxOperand1.SelectedIndex < 0 && vComboBoxOperand1.Items.Count > 0)
                        vComboBoxOperand1.SelectedIndex = 0;

                    if (vComboBoxOperand2.SelectedIndex < 0)
                        vComboBoxOperand2.Text = "";

                    // Percent mode must be known before the constant is shown; the explicit call
                    // afterwards displays it even when the mode did not change.
                    CheckPercMode();

                    ShowConstantOperand2();

                    CheckDisabled();
                }
                else
                {
                    vGroupBox2.Enabled = false;
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        private void ShowConstantOperand2()
        {
            // Values beginning with "{" are left to the column selection; only other non-empty
            // values are written as text, e.g. "0.25" in percent mode shows as "25.00" with the
            // current culture's separator.
            if (_Condition.Operand2.Length > 0 && _Condition.Operand2.Substring(0, 1) != "{")
            {
                if (percMode)
                {
                    try
                    {
                        vComboBoxOperand2.Text = Convert.ToString(Convert.ToDecimal(_Condition.Operand2) * 100);
                    }
                    catch
                    {
                        // Text that does not parse as a decimal is shown unscaled.
                        vComboBoxOperand2.Text = _Condition.Operand2;
                    }
                }
                else
                {
                    vComboBoxOperand2.Text = _Condition.Operand2;
                }
            }
        }

        /// <summary>
        /// With Apply false nothing is written, so the result tells what applying would require.
        /// </summary>
        public ReportConfig.ReportNeeds CheckApply(bool Apply)
        {
            ReportConfig.ReportNeeds result = ReportConfig.ReportNeeds.None;
            if (_Condition == null)
                return result;

            if (vCheckBox1.Checked != _Condition.IsActive)
            {
                result |= ReportConfig.ReportNeeds.NeedRefresh;
                if (Apply)
                    _Condition.IsActive = vCheckBox1.Checked;
            }

            string op1 = "";
            // An empty first operand is produced when no column is selected.
            if (vComboBoxOperand1.SelectedIndex >= 0)
                op1 = (vComboBoxOperand1.SelectedItem as EMEditionColumn).GetUIDForOperand();

            string op2 = "";
            // A selected column wins; otherwise in percent mode typed "25" becomes "0.25",
            // unparsable text becomes empty, and outside percent mode the text is taken as is.
            if (vComboBoxOperand2.SelectedItem is EMEditionColumn)
                op2 = (vComboBoxOperand2.SelectedItem as EMEditionColumn).GetUIDForOperand();
            else if (percMode && vComboBoxOperand2.Text != "")
            {
                try
                {
                    op2 = Convert.ToString(Convert.ToDecimal(vComboBoxOperand2.Text) / 100);
                }
                catch
                {
                    op2 = "";
                }
            }
            else
                op2 = vComboBoxOperand2.Text;

            ConditionOperator op = default(ConditionOperator);
            // With no operator selected, the enum's default value is compared and stored.
            if (vComboBoxOp.SelectedIndex >= 0)
                op = (ConditionOperator)vComboBoxOp.SelectedItem;

            if (op1 != _Condition.Operand1 || op2 != _Condition.Operand2 || op != _Condition.Operator)
            {
                if (Apply)
                {
                    _Condition.Operator = op;
                    _Condition.Operand1 = op1;
                    _Condition.Operand2 = op2;
                }

                // Operand or operator changes only require refreshing when the checkbox is ticked.
                if (vCheckBox1.Checked)
                {
                    result |= ReportConfig.ReportNeeds.NeedRefresh;
                    result |= ReportConfig.ReportNeeds.NeedRefreshConditions;
                }
            }
            return result;
        }

        private void CheckDisabled()
        {
            // Only the three lists follow the checkbox; the checkbox itself stays usable to
            // re-enable them.
            bool enabled = vCheckBox1.Checked;
            vComboBoxOp.Enabled = enabled;
            vComboBoxOperand1.Enabled = enabled;
            vComboBoxOperand2.Enabled = enabled;
        }

        private void OnChange()
        {
            // Listeners receive null event arguments.
            if (PropertiesChanged != null)
                PropertiesChanged(this, null);
        }

        private void vComboBoxOperand2_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vComboBoxOp_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vComboBoxOperand1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new first operand can switch percent mode and re-render the constant.
            CheckPercMode();
            OnChange();
        }

        private void vCheckBox1_CheckedChanged_1(object sender, EventArgs e)
        {
            CheckDisabled();
            OnChange();
        }

        private void vComboBoxOperand2_Validated(object sender, EventArgs e)
        {
            // Typing a constant changes no selection, so leaving the field is what reports it.
            OnChange();
        }

        private void CheckPercMode()
        {
            bool perc = false;
            if (vComboBoxOperand1.SelectedItem != null)
            {
                EMEditionColumn col = (EMEditionColumn)vComboBoxOperand1.SelectedItem;
                // The column counts as a percentage if its presentation is one of five percent
                // operations or its template type is Percent.
                if (col.Presentation == ReportRelativeOp.Percent || col.Presentation == ReportRelativeOp.PercentOfVertical || col.Presentation == ReportRelativeOp.PercentOfHorizontal
                    || col.Presentation == ReportRelativeOp.PercentOfCategory || col.Presentation == ReportRelativeOp.PercentOfGroup || col.TemplateElement.Type == ElementFieldType.Percent)
                {
                    perc = true;
                }
            }
            // Only a change of mode re-renders the constant, taken from the stored Operand2, not
            // from unsaved typed text.
            if (perc != percMode)
            {
                percMode = perc;
                ShowConstantOperand2();
            }

        }
    }
}
