/*
 * Edits the background color, the text color and four font-style flags of an ElementStyle.
 * PublishDatas copies a style into the two color pickers and the Italic, Bold, Strikeout and
 * Underline boxes, and keeps a reference to that same style object. Every control change runs a
 * dry-run CheckApply(false) and raises PropertiesChanged only when some control differs from the
 * style. A later CheckApply(true) writes the differing values back into that object. A null style
 * disables the whole group and makes CheckApply return None.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using VReport.Configuration;
using ManagedReports.Params;
using LoadResources;

namespace MReportDesigner.UI.Manager
{
    /// <summary>
    /// Un objet StyleProperties permet de gérer le style appliqué aux éléments
    /// </summary>
    public class StyleProperties : VegaControl.VUserControl
    {
        /// Style à configurer
        private VReport.Configuration.ElementStyle _Style;
        /// <summary>
        /// Translated at construction. The doubled ampersand shows as a single ampersand in the
        /// group box caption instead of marking a mnemonic.
        /// </summary>
        private string _Title = LoadPack.Translate("Style && Couleurs");
        /// <summary>
        /// True by default, so the font boxes are editable unless a caller turns them off.
        /// </summary>
        private bool _FontModifOkay = true;

        private System.ComponentModel.IContainer components = null;
        private VegaControl.VGroupBox vGroupBox2;
        private VegaControl.VCheckBox vCheckBox5;
        private VegaControl.VCheckBox vCheckBox4;
        private VegaControl.VCheckBox vCheckBox2;
        private VegaControl.VCheckBox vCheckBox1;
        private AvTextBox.AvCouleurs avCouleurs2;
        private AvTextBox.AvCouleurs avCouleurs1;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VLabel vLabel2;

        #region "Accesseurs"

        /// <summary>
        /// Cet évènement est déclenché lorsque les propriétés sont changées
        /// </summary>
        [Description("Cet évènement est déclenché lorsque les propriétés sont changées"), Category("Comportement"), Browsable(true)]
        public event EventHandler PropertiesChanged;

        /// <summary>
        /// Style à configurer
        /// </summary>
        [Description("Style à configurer"), Category("Comportement"), Browsable(true)]
        public VReport.Configuration.ElementStyle Style
        {
            get { return _Style; }
            // Assigning goes through PublishDatas, so the controls are refreshed along with the
            // stored reference.
            set { PublishDatas(value); }
        }
        /// <summary>
        /// Accepte les modifications sur les fontes
        /// </summary>
        [Description("Accepte les modifications sur les fontes"), Category("Comportement"), Browsable(true)]
        public bool FontModifOkay
        {
            get { return _FontModifOkay; }
            // The new value takes effect at once on the four font boxes.
            set { _FontModifOkay = value; ApplyFontModifChoice(); }
        }
        /// <summary>
        /// Titre du contrôle
        /// </summary>
        [Description("Titre du contrôle"), Category("Design"), Browsable(true)]
        public string Title
        {
            get { return _Title; }
            // The null check lets the setter run even before the group box has been created.
            set { _Title = value; if (vGroupBox2 != null) vGroupBox2.Text = _Title; }
        }

        #endregion

        public StyleProperties()
        {
            InitializeComponent();
            // Replaces the caption written by InitializeComponent with the translated title.
            vGroupBox2.Text = _Title;
            ApplyFontModifChoice();
        }

        /// <summary>
        /// Only the four font boxes are toggled. The color pickers stay editable, and the flags
        /// stored in the style are not touched.
        /// </summary>
        private void ApplyFontModifChoice()
        {
            vCheckBox1.Enabled = _FontModifOkay;
            vCheckBox2.Enabled = _FontModifOkay;
            vCheckBox4.Enabled = _FontModifOkay;
            vCheckBox5.Enabled = _FontModifOkay;
        }

        /// Publie les données
        public void PublishDatas(VReport.Configuration.ElementStyle iStyle)
        {
            try
            {
                SuspendLayout();
                // Stored before the controls are set, so any change handlers fired by the
                // assignments below compare against this style.
                _Style = iStyle;
                if (_Style != null)
                {
                    avCouleurs1.Color = _Style.BackColor;
                    avCouleurs2.Color = _Style.TextColor;
                    // Each box mirrors one FontStyle bit. With TextStyle Bold|Underline (value 5),
                    // the Italic mask 2 gives 0 and leaves this box unchecked, while the Bold mask
                    // 1 gives 1 and checks vCheckBox2.
                    this.vCheckBox1.Checked = ((int)_Style.TextStyle & (int)FontStyle.Italic) > 0 ? true : false;
                    this.vCheckBox2.Checked = ((int)_Style.TextStyle & (int)FontStyle.Bold) > 0 ? true : false;
                    this.vCheckBox4.Checked = ((int)_Style.TextStyle & (int)FontStyle.Strikeout) > 0 ? true : false;
                    this.vCheckBox5.Checked = ((int)_Style.TextStyle & (int)FontStyle.Underline) > 0 ? true : false;
                    vGroupBox2.Enabled = true;
                }
                else
                {
                    // With no style the group is disabled, and the controls keep whatever values
                    // they last showed.
                    vGroupBox2.Enabled = false;
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// Applique les modifications dans l'objet configuré
        public ReportConfig.ReportNeeds CheckApply(bool Apply)
        {
            // With Apply false this is a dry run that only detects pending edits; with Apply true
            // each differing value is written to the style. The result is either None or
            // NeedRefresh.
            ReportConfig.ReportNeeds NeedRefresh = ReportConfig.ReportNeeds.None;

            // Without a style there is nothing to compare, so nothing is written and None is
            // returned.
            if (_Style == null) return NeedRefresh;

            // avCouleurs1 is the background picker and avCouleurs2 the text picker, matching the
            // labels placed beside them.
            if (_Style.BackColor != avCouleurs1.Color)
            {
                if (Apply)
                {
                    _Style.BackColor = avCouleurs1.Color;
                }
                NeedRefresh |= ReportConfig.ReportNeeds.NeedRefresh;
            }
            if (_Style.TextColor != avCouleurs2.Color)
            {
                if (Apply)
                {
                    _Style.TextColor = avCouleurs2.Color;
                }
                NeedRefresh |= ReportConfig.ReportNeeds.NeedRefresh;
            }
            if (this.vCheckBox1.Checked != (((int)_Style.TextStyle & (int)FontStyle.Italic) > 0 ? true : false))
            {
                // Sets or clears only the Italic bit and leaves the others as they are. Bold (1)
                // with the box checked becomes Bold|Italic (3), and unchecking turns 3 back into
                // 1.
                if (Apply) { if (this.vCheckBox1.Checked) _Style.TextStyle |= FontStyle.Italic; else _Style.TextStyle &= ~FontStyle.Italic; }
                NeedRefresh |= ReportConfig.ReportNeeds.NeedRefresh;
            }
            if (this.vCheckBox2.Checked != (((int)_Style.TextStyle & (int)FontStyle.Bold) > 0 ? true : false))
            {
                if (Apply) { if (this.vCheckBox2.Checked) _Style.TextStyle |= FontStyle.Bold; else _Style.TextStyle &= ~FontStyle.Bold; }
                NeedRefresh |= ReportConfig.ReportNeeds.NeedRefresh;
            }
            if (this.vCheckBox4.Checked != (((int)_Style.TextStyle & (int)FontStyle.Strikeout) > 0 ? true : false))
            {
                if (Apply) { if (this.vCheckBox4.Checked) _Style.TextStyle |= FontStyle.Strikeout; else _Style.TextStyle &= ~FontStyle.Strikeout; }
                NeedRefresh |= ReportConfig.ReportNeeds.NeedRefresh;
            }
            if (this.vCheckBox5.Checked != (((int)_Style.TextStyle & (int)FontStyle.Underline) > 0 ? true : false))
            {
                if (Apply) { if (this.vCheckBox5.Checked) _Style.TextStyle |= FontStyle.Underline; else _Style.TextStyle &= ~FontStyle.Underline; }
                NeedRefresh |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            return NeedRefresh;
        }

        #region "Gestion des évènements se situant sur les attributs"

        private void BindDisabled()
        {
            // Notifies only when an edit is pending. An edit that brings the controls back to the
            // style's values raises nothing.
            if (CheckApply(false) != ReportConfig.ReportNeeds.None && PropertiesChanged != null) PropertiesChanged(this, null);
        }
        private void avCouleurs2_DataChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }
        private void avCouleurs1_DataChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }
        private void vCheckBox4_CheckedChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }
        private void vCheckBox5_CheckedChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }
        private void vCheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }
        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both color pickers start at White until PublishDatas loads a style. vCheckBox1 is
        /// Italique, vCheckBox2 Gras, vCheckBox4 Barré and vCheckBox5 Souligné.
        /// </summary>
        private void InitializeComponent()
        {
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.vCheckBox5 = new VegaControl.VCheckBox();
            this.vCheckBox4 = new VegaControl.VCheckBox();
            this.vCheckBox2 = new VegaControl.VCheckBox();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.avCouleurs2 = new AvTextBox.AvCouleurs();
            this.avCouleurs1 = new AvTextBox.AvCouleurs();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox2.Controls.Add(this.vCheckBox5);
            this.vGroupBox2.Controls.Add(this.vCheckBox4);
            this.vGroupBox2.Controls.Add(this.vCheckBox2);
            this.vGroupBox2.Controls.Add(this.vCheckBox1);
            this.vGroupBox2.Controls.Add(this.avCouleurs2);
            this.vGroupBox2.Controls.Add(this.avCouleurs1);
            this.vGroupBox2.Controls.Add(this.vLabel3);
            this.vGroupBox2.Controls.Add(this.vLabel2);
            this.vGroupBox2.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(295, 101);
            this.vGroupBox2.TabIndex = 0;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Couleur et texte";
            // 
            // vCheckBox5
            // 
            this.vCheckBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox5.ImageFromIconPack = null;
            this.vCheckBox5.Location = new System.Drawing.Point(86, 77);
            this.vCheckBox5.Name = "vCheckBox5";
            this.vCheckBox5.Size = new System.Drawing.Size(75, 18);
            this.vCheckBox5.TabIndex = 5;
            this.vCheckBox5.Text = "Souligné";
            this.vCheckBox5.UseVisualStyleBackColor = true;
            this.vCheckBox5.CheckedChanged += new System.EventHandler(this.vCheckBox5_CheckedChanged);
            // 
            // vCheckBox4
            // 
            this.vCheckBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox4.ImageFromIconPack = null;
            this.vCheckBox4.Location = new System.Drawing.Point(27, 76);
            this.vCheckBox4.Name = "vCheckBox4";
            this.vCheckBox4.Size = new System.Drawing.Size(57, 18);
            this.vCheckBox4.TabIndex = 4;
            this.vCheckBox4.Text = "Barré";
            this.vCheckBox4.UseVisualStyleBackColor = true;
            this.vCheckBox4.CheckedChanged += new System.EventHandler(this.vCheckBox4_CheckedChanged);
            // 
            // vCheckBox2
            // 
            this.vCheckBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox2.ImageFromIconPack = null;
            this.vCheckBox2.Location = new System.Drawing.Point(167, 76);
            this.vCheckBox2.Name = "vCheckBox2";
            this.vCheckBox2.Size = new System.Drawing.Size(55, 19);
            this.vCheckBox2.TabIndex = 6;
            this.vCheckBox2.Text = "Gras";
            this.vCheckBox2.UseVisualStyleBackColor = true;
            this.vCheckBox2.CheckedChanged += new System.EventHandler(this.vCheckBox2_CheckedChanged);
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(228, 77);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(62, 18);
            this.vCheckBox1.TabIndex = 7;
            this.vCheckBox1.Text = "Italique";
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.CheckedChanged += new System.EventHandler(this.vCheckBox1_CheckedChanged);
            // 
            // avCouleurs2
            // 
            this.avCouleurs2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avCouleurs2.BackColor = System.Drawing.SystemColors.Control;
            this.avCouleurs2.Color = System.Drawing.Color.White;
            this.avCouleurs2.DefaultColor = System.Drawing.Color.Empty;
            this.avCouleurs2.Location = new System.Drawing.Point(200, 19);
            this.avCouleurs2.Name = "avCouleurs2";
            this.avCouleurs2.Size = new System.Drawing.Size(89, 22);
            this.avCouleurs2.TabIndex = 1;
            this.avCouleurs2.DataChanged += new System.EventHandler(this.avCouleurs2_DataChanged);
            // 
            // avCouleurs1
            // 
            this.avCouleurs1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avCouleurs1.BackColor = System.Drawing.SystemColors.Control;
            this.avCouleurs1.Color = System.Drawing.Color.White;
            this.avCouleurs1.DefaultColor = System.Drawing.Color.Empty;
            this.avCouleurs1.Location = new System.Drawing.Point(200, 47);
            this.avCouleurs1.Name = "avCouleurs1";
            this.avCouleurs1.Size = new System.Drawing.Size(89, 22);
            this.avCouleurs1.TabIndex = 3;
            this.avCouleurs1.DataChanged += new System.EventHandler(this.avCouleurs1_DataChanged);
            // 
            // vLabel3
            // 
            this.vLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(9, 47);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(185, 22);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "Couleur de fond";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(9, 19);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(185, 22);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "Couleur d'écriture";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StyleProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBox2);
            this.Name = "StyleProperties";
            this.Size = new System.Drawing.Size(295, 102);
            this.vGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
