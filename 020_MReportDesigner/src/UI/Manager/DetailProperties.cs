/*
 * Edits one report detail in a property panel. The constructor copies the detail's values into the
 * combo boxes, the numeric box and the child style and condition panels. Every control change
 * calls OnChange. CheckApply compares the controls with the detail: it writes them back only when
 * Apply is true, and in both modes returns the ReportNeeds flags for what differs. Calling
 * CheckApply(false) reports pending needs without changing the detail.
 */
using System;
using System.Windows.Forms;

namespace MReportDesigner.UI.Manager;

public class DetailProperties : ElementPropertyGrid
{
    /// <summary>
    /// Detail being edited; it may be null, which disables the extra-data group. It is written only
    /// by CheckApply(true).
    /// </summary>
    private ManagedReports.Params.EMEditionDetail _Detail;

    private System.ComponentModel.IContainer components;

    private VegaControl.VComboBox vComboBoxLib;

    private VegaControl.VLabel vLabel1;

    private VegaControl.VGroupBox vGroupBox3;

    private StyleProperties styleProperties1;

    private ConditionProperties conditionProperties1;
    private StyleProperties styleProperties2;
    private ConditionProperties conditionProperties2;
    private VegaControl.VGroupBox vGroupBoxLimit;
    private VegaControl.VLabel vLabel2;
    private VegaControl.VNumericUpDown vNumericUpDown1;
    private VegaControl.VLabel vLabel5;
    private VegaControl.AvComboBoxEnum avComboBoxEnum3;
    private VegaControl.AvComboBoxEnum avComboBoxEnumLibFormat;
    private VegaControl.VButton vButtonMore;

    public DetailProperties()
    {
        // Builds the controls only: no detail is loaded and the style panels' PropertiesChanged
        // events are not subscribed.
        InitializeComponent();
    }

    public DetailProperties(ManagedReports.Elements.EMElementLibrary ElementsCollection, ManagedReports.Params.EMEdition Edition, ManagedReports.Params.EMEditionDetail Detail)
        : base(ElementsCollection)
    {
        InitializeComponent();
        // The style panels are subscribed here, while the condition panels are wired in
        // InitializeComponent; all of these handlers forward to OnChange.
        styleProperties1.PropertiesChanged += styleProperties_PropertiesChanged;
        styleProperties2.PropertiesChanged += styleProperties2_PropertiesChanged;
        _Detail = Detail;
        if (_Detail != null)
        {
            if (_Detail.TemplateElement != null)
            {
                // The list is filtered before the current transformation is selected, so the
                // selection is made within the template type's compatible entries.
                avComboBoxEnum3.Filter(VReport.Configuration.ElementParameter.GetCompatibleTextTransformations(_Detail.TemplateElement.Type, false));
            }

            avComboBoxEnum3.SelectedItem = _Detail.TTransform;
            if (_Detail.TemplateElement != null && _Detail.TemplateElement.Type != VReport.Constantes.ElementFieldType.Table)
            {
                // Elements other than tables may only use the Column or InLine formats.
                avComboBoxEnumLibFormat.Filter(VReport.Constantes.ReportLibFormat.Column, VReport.Constantes.ReportLibFormat.InLine);
            }

            avComboBoxEnumLibFormat.SelectedItem = _Detail.LibFormat;
            styleProperties1.Style = _Detail.NormalStyle;
            styleProperties2.Style = _Detail.StyleOnCondition;
            conditionProperties1.PublishDatas(Edition, _Detail.StyleCondition);
            conditionProperties2.PublishDatas(Edition, _Detail.ShowCondition);
            Text = LoadResources.LoadPack.StringFormat("Propriétés du détail «{0}»", _Detail.GetTitle());
            vNumericUpDown1.ValueInt = _Detail.LimitResults;
            // The list is rebuilt on each load. Selecting an item below can raise
            // SelectedIndexChanged, which is already wired to OnChange.
            vComboBoxLib.Items.Clear();
            // Row-lib queries are offered only for WebService templates that have at least one
            // query. The current one is found by UID: for queries with UIDs A, B, C and
            // UID_LibRetriever B, index 1 is selected. With no match, nothing is selected.
            if (_Detail.TemplateElement != null && _Detail.TemplateElement.Type == VReport.Constantes.ElementFieldType.WebService && _Detail.TemplateElement.SQLGetRowLibs != null && _Detail.TemplateElement.SQLGetRowLibs.Length != 0)
            {
                int num = 0;
                ManagedReports.Elements.EMSQLQuery[] sQLGetRowLibs = _Detail.TemplateElement.SQLGetRowLibs;
                foreach (ManagedReports.Elements.EMSQLQuery eMSQLQuery in sQLGetRowLibs)
                {
                    vComboBoxLib.Items.Add(eMSQLQuery);
                    if (eMSQLQuery.UID == _Detail.UID_LibRetriever)
                    {
                        vComboBoxLib.SelectedIndex = num;
                    }

                    num++;
                }

                vComboBoxLib.Enabled = true;
            }
            else
            {
                vComboBoxLib.Enabled = false;
            }

            vGroupBox3.Enabled = true;
            styleProperties1.Enabled = true;
        }
        else
        {
            // Without a detail, only the extra-data group is disabled and the normal style is
            // cleared; the other panels keep their designer state.
            vGroupBox3.Enabled = false;
            styleProperties1.Style = null;
        }
    }

    private void styleProperties2_PropertiesChanged(object sender, EventArgs e)
    {
        OnChange();
    }

    private void styleProperties_PropertiesChanged(object sender, EventArgs args)
    {
        OnChange();
    }

    /// <summary>
    /// Flags from the base class and the four child panels are combined first. Then each local
    /// difference adds a flag: a changed transformation, lib format or limit adds NeedRefresh, and
    /// a changed retriever adds NeedRecompute. For example, a limit changed from 0 to 50 adds
    /// NeedRefresh, and the detail's limit becomes 50 only when Apply is true.
    /// </summary>
    public override ReportConfig.ReportNeeds CheckApply(bool Apply)
    {
        ReportConfig.ReportNeeds reportNeeds = base.CheckApply(Apply);
        reportNeeds |= styleProperties1.CheckApply(Apply);
        reportNeeds |= styleProperties2.CheckApply(Apply);
        reportNeeds |= conditionProperties1.CheckApply(Apply);
        reportNeeds |= conditionProperties2.CheckApply(Apply);
        if (_Detail.TTransform != (VReport.Constantes.TextTransformations)avComboBoxEnum3.SelectedItem)
        {
            if (Apply)
            {
                _Detail.TTransform = (VReport.Constantes.TextTransformations)avComboBoxEnum3.SelectedItem;
            }

            reportNeeds |= ReportConfig.ReportNeeds.NeedRefresh;
        }

        VReport.Constantes.ReportLibFormat reportLibFormat = (VReport.Constantes.ReportLibFormat)avComboBoxEnumLibFormat.SelectedItem;
        if (_Detail.LibFormat != reportLibFormat)
        {
            if (Apply)
            {
                _Detail.LibFormat = reportLibFormat;
            }

            reportNeeds |= ReportConfig.ReportNeeds.NeedRefresh;
        }

        if (vNumericUpDown1.ValueInt != _Detail.LimitResults)
        {
            if (Apply)
            {
                _Detail.LimitResults = vNumericUpDown1.ValueInt;
            }

            reportNeeds |= ReportConfig.ReportNeeds.NeedRefresh;
        }

        // Checked only when the combo is enabled and has a selection, so a disabled or empty list
        // leaves UID_LibRetriever untouched.
        if (vComboBoxLib.Enabled && vComboBoxLib.SelectedItem != null && _Detail.UID_LibRetriever != (vComboBoxLib.SelectedItem as ManagedReports.Elements.EMSQLQuery).UID)
        {
            if (Apply)
            {
                _Detail.UID_LibRetriever = (vComboBoxLib.SelectedItem as ManagedReports.Elements.EMSQLQuery).UID;
            }

            reportNeeds |= ReportConfig.ReportNeeds.NeedRecompute;
        }

        return reportNeeds;
    }

    /// <summary>
    /// Each control handler below only calls OnChange.
    /// </summary>
    private void vComboBoxLib_SelectedIndexChanged(object sender, EventArgs e)
    {
        OnChange();
    }

    private void vCheckBox2_CheckedChanged(object sender, EventArgs e)
    {
        OnChange();
    }

    private void conditionProperties2_PropertiesChanged(object sender, EventArgs e)
    {
        OnChange();
    }

    private void conditionProperties1_PropertiesChanged(object sender, EventArgs e)
    {
        OnChange();
    }

    private void vNumericUpDown1_ValueChanged(object sender, EventArgs e)
    {
        OnChange();
    }

    private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
    {
        OnChange();
    }

    private void avComboBoxEnum3_SelectedIndexChanged(object sender, EventArgs e)
    {
        OnChange();
    }

    private void avComboBoxEnumLibFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
        OnChange();
    }

    /// <summary>
    /// The components container is disposed only on an explicit dispose, before the base cleanup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out the panels top to bottom: extra data, display condition, limit, normal style, style
    /// condition, conditional style. vNumericUpDown1's Maximum of 1000000 caps the result limit.
    /// </summary>
    private void InitializeComponent()
    {
        this.vComboBoxLib = new VegaControl.VComboBox();
        this.vLabel1 = new VegaControl.VLabel();
        this.vGroupBox3 = new VegaControl.VGroupBox();
        this.vButtonMore = new VegaControl.VButton();
        this.avComboBoxEnumLibFormat = new VegaControl.AvComboBoxEnum();
        this.vLabel5 = new VegaControl.VLabel();
        this.avComboBoxEnum3 = new VegaControl.AvComboBoxEnum();
        this.styleProperties1 = new MReportDesigner.UI.Manager.StyleProperties();
        this.conditionProperties1 = new MReportDesigner.UI.Manager.ConditionProperties();
        this.styleProperties2 = new MReportDesigner.UI.Manager.StyleProperties();
        this.conditionProperties2 = new MReportDesigner.UI.Manager.ConditionProperties();
        this.vGroupBoxLimit = new VegaControl.VGroupBox();
        this.vLabel2 = new VegaControl.VLabel();
        this.vNumericUpDown1 = new VegaControl.VNumericUpDown();
        this.vGroupBox3.SuspendLayout();
        this.vGroupBoxLimit.SuspendLayout();
        this.SuspendLayout();
        //
        // vComboBoxLib
        //
        this.vComboBoxLib.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
        this.vComboBoxLib.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
        this.vComboBoxLib.BackColor_ligne2 = System.Drawing.SystemColors.Window;
        this.vComboBoxLib.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.vComboBoxLib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.vComboBoxLib.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
        this.vComboBoxLib.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
        this.vComboBoxLib.FormattingEnabled = true;
        this.vComboBoxLib.Location = new System.Drawing.Point(9, 39);
        this.vComboBoxLib.Name = "vComboBoxLib";
        this.vComboBoxLib.Size = new System.Drawing.Size(269, 21);
        this.vComboBoxLib.TabIndex = 1;
        this.vComboBoxLib.SelectedIndexChanged += new System.EventHandler(this.vComboBoxLib_SelectedIndexChanged);
        //
        // vLabel1
        //
        this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
        this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
        this.vLabel1.Location = new System.Drawing.Point(6, 23);
        this.vLabel1.Name = "vLabel1";
        this.vLabel1.Size = new System.Drawing.Size(116, 13);
        this.vLabel1.TabIndex = 0;
        this.vLabel1.Text = "&Données d\'affichage :";
        //
        // vGroupBox3
        //
        this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
        this.vGroupBox3.Controls.Add(this.vButtonMore);
        this.vGroupBox3.Controls.Add(this.avComboBoxEnumLibFormat);
        this.vGroupBox3.Controls.Add(this.vLabel5);
        this.vGroupBox3.Controls.Add(this.avComboBoxEnum3);
        this.vGroupBox3.Controls.Add(this.vComboBoxLib);
        this.vGroupBox3.Controls.Add(this.vLabel1);
        this.vGroupBox3.Location = new System.Drawing.Point(5, 3);
        this.vGroupBox3.Name = "vGroupBox3";
        this.vGroupBox3.Size = new System.Drawing.Size(284, 124);
        this.vGroupBox3.TabIndex = 0;
        this.vGroupBox3.TabStop = false;
        this.vGroupBox3.Text = "Données complémentaires";
        //
        // vButtonMore
        //
        this.vButtonMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
        this.vButtonMore.Enabled = false;
        this.vButtonMore.IconSize = 32;
        this.vButtonMore.ImageFromIconPack = null;
        this.vButtonMore.Location = new System.Drawing.Point(254, 65);
        this.vButtonMore.MultiLineLabel = true;
        this.vButtonMore.Name = "vButtonMore";
        this.vButtonMore.Size = new System.Drawing.Size(24, 23);
        this.vButtonMore.TabIndex = 9;
        this.vButtonMore.Text = "+";
        this.vButtonMore.UseVisualStyleBackColor = true;
        //
        // avComboBoxEnumLibFormat
        //
        this.avComboBoxEnumLibFormat.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
        this.avComboBoxEnumLibFormat.BackColor_ligne2 = System.Drawing.SystemColors.Window;
        this.avComboBoxEnumLibFormat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.avComboBoxEnumLibFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.avComboBoxEnumLibFormat.DropDownWidth = 208;
        this.avComboBoxEnumLibFormat.Enumeration = "VReport.Constantes.ReportLibFormat";
        this.avComboBoxEnumLibFormat.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
        this.avComboBoxEnumLibFormat.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
        this.avComboBoxEnumLibFormat.FormattingEnabled = true;
        this.avComboBoxEnumLibFormat.Location = new System.Drawing.Point(10, 66);
        this.avComboBoxEnumLibFormat.Name = "avComboBoxEnumLibFormat";
        this.avComboBoxEnumLibFormat.Size = new System.Drawing.Size(238, 21);
        this.avComboBoxEnumLibFormat.SortMode = VegaControl.TypeTriEnum.No;
        this.avComboBoxEnumLibFormat.TabIndex = 2;
        this.avComboBoxEnumLibFormat.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnumLibFormat_SelectedIndexChanged);
        //
        // vLabel5
        //
        this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
        this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
        this.vLabel5.Location = new System.Drawing.Point(7, 92);
        this.vLabel5.Name = "vLabel5";
        this.vLabel5.Size = new System.Drawing.Size(99, 29);
        this.vLabel5.TabIndex = 3;
        this.vLabel5.Text = "Présentation des données :";
        //
        // avComboBoxEnum3
        //
        this.avComboBoxEnum3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
        this.avComboBoxEnum3.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
        this.avComboBoxEnum3.BackColor_ligne2 = System.Drawing.SystemColors.Window;
        this.avComboBoxEnum3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.avComboBoxEnum3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.avComboBoxEnum3.DropDownWidth = 166;
        this.avComboBoxEnum3.Enumeration = "VReport.Constantes.TextTransformations, VReport";
        this.avComboBoxEnum3.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
        this.avComboBoxEnum3.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
        this.avComboBoxEnum3.FormattingEnabled = true;
        this.avComboBoxEnum3.Location = new System.Drawing.Point(114, 96);
        this.avComboBoxEnum3.Name = "avComboBoxEnum3";
        this.avComboBoxEnum3.Size = new System.Drawing.Size(164, 21);
        this.avComboBoxEnum3.SortMode = VegaControl.TypeTriEnum.No;
        this.avComboBoxEnum3.TabIndex = 4;
        this.avComboBoxEnum3.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum3_SelectedIndexChanged);
        //
        // styleProperties1
        //
        this.styleProperties1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.styleProperties1.BackColor = System.Drawing.SystemColors.Control;
        this.styleProperties1.FontModifOkay = false;
        this.styleProperties1.Location = new System.Drawing.Point(5, 270);
        this.styleProperties1.Name = "styleProperties1";
        this.styleProperties1.Size = new System.Drawing.Size(284, 102);
        this.styleProperties1.Style = null;
        this.styleProperties1.TabIndex = 3;
        this.styleProperties1.Title = "Style && Couleurs";
        //
        // conditionProperties1
        //
        this.conditionProperties1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.conditionProperties1.BackColor = System.Drawing.SystemColors.Control;
        this.conditionProperties1.Location = new System.Drawing.Point(5, 378);
        this.conditionProperties1.Name = "conditionProperties1";
        this.conditionProperties1.Size = new System.Drawing.Size(284, 78);
        this.conditionProperties1.TabIndex = 4;
        this.conditionProperties1.Title = "Condition de style";
        this.conditionProperties1.PropertiesChanged += new System.EventHandler(this.conditionProperties1_PropertiesChanged);
        //
        // styleProperties2
        //
        this.styleProperties2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.styleProperties2.BackColor = System.Drawing.SystemColors.Control;
        this.styleProperties2.FontModifOkay = false;
        this.styleProperties2.Location = new System.Drawing.Point(5, 462);
        this.styleProperties2.Name = "styleProperties2";
        this.styleProperties2.Size = new System.Drawing.Size(284, 104);
        this.styleProperties2.Style = null;
        this.styleProperties2.TabIndex = 5;
        this.styleProperties2.Title = "Si la condition est vérifiée, appliquer ce style :";
        //
        // conditionProperties2
        //
        this.conditionProperties2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.conditionProperties2.BackColor = System.Drawing.SystemColors.Control;
        this.conditionProperties2.Location = new System.Drawing.Point(5, 133);
        this.conditionProperties2.Name = "conditionProperties2";
        this.conditionProperties2.Size = new System.Drawing.Size(284, 76);
        this.conditionProperties2.TabIndex = 1;
        this.conditionProperties2.Title = "Condition d\'affichage";
        this.conditionProperties2.PropertiesChanged += new System.EventHandler(this.conditionProperties2_PropertiesChanged);
        //
        // vGroupBoxLimit
        //
        this.vGroupBoxLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.vGroupBoxLimit.BackColor = System.Drawing.SystemColors.Control;
        this.vGroupBoxLimit.Controls.Add(this.vLabel2);
        this.vGroupBoxLimit.Controls.Add(this.vNumericUpDown1);
        this.vGroupBoxLimit.Location = new System.Drawing.Point(5, 215);
        this.vGroupBoxLimit.Name = "vGroupBoxLimit";
        this.vGroupBoxLimit.Size = new System.Drawing.Size(284, 48);
        this.vGroupBoxLimit.TabIndex = 2;
        this.vGroupBoxLimit.TabStop = false;
        this.vGroupBoxLimit.Text = "Limite de résultats";
        //
        // vLabel2
        //
        this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
        this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
        this.vLabel2.Location = new System.Drawing.Point(6, 22);
        this.vLabel2.Name = "vLabel2";
        this.vLabel2.Size = new System.Drawing.Size(167, 15);
        this.vLabel2.TabIndex = 0;
        this.vLabel2.Text = "Limiter le nombre de résultats :";
        //
        // vNumericUpDown1
        //
        this.vNumericUpDown1.BackColor = System.Drawing.SystemColors.Window;
        this.vNumericUpDown1.ForeColor = System.Drawing.SystemColors.WindowText;
        this.vNumericUpDown1.Location = new System.Drawing.Point(179, 19);
        this.vNumericUpDown1.Maximum = new decimal(new int[] {
                1000000,
                0,
                0,
                0});
        this.vNumericUpDown1.Name = "vNumericUpDown1";
        this.vNumericUpDown1.Size = new System.Drawing.Size(99, 21);
        this.vNumericUpDown1.TabIndex = 1;
        this.vNumericUpDown1.ValueChanged += new System.EventHandler(this.vNumericUpDown1_ValueChanged);
        //
        // DetailProperties
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.Controls.Add(this.vGroupBoxLimit);
        this.Controls.Add(this.conditionProperties2);
        this.Controls.Add(this.styleProperties2);
        this.Controls.Add(this.conditionProperties1);
        this.Controls.Add(this.styleProperties1);
        this.Controls.Add(this.vGroupBox3);
        this.Name = "DetailProperties";
        this.Size = new System.Drawing.Size(295, 572);
        this.vGroupBox3.ResumeLayout(false);
        this.vGroupBoxLimit.ResumeLayout(false);
        this.ResumeLayout(false);

    }
}
