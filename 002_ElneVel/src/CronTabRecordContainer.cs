/*
 * Hosts a child record editor in a resizable dialog whose bottom panel holds Valider, Annuler,
 * Sauver et tester and a single checkbox. Valider saves through the child, and a failed save
 * cancels the dialog's OK result so the form stays open. The checkbox is the one piece of shared
 * state: WantCreateAgain, SetCanGetBack and GetCanGetBack all read or write it, and InitGetBack
 * relabels it and decides whether it is shown. Init must run the base setup before this class
 * builds its own controls.
 */
using System.Windows.Forms;
using VegaControl;

namespace ElneVel
{
    public class CronTabRecordContainer : TemplateRecord.RecordObjectContainer
    {
        private System.ComponentModel.IContainer components;
        protected VegaControl.Templates.VButtonTemplate vButtonOk;
        protected VegaControl.Templates.VButtonTemplate vButtonCancel;
        protected VCheckBox vCheckBox_AutoGetBack;
        protected VPanel vPanelBottom;
        private VButton vButtonSaveAndTest;

        /// <summary>
        /// Gives the same checkbox state that GetCanGetBack and SetCanGetBack use, through a
        /// property.
        /// </summary>
        public bool WantCreateAgain
        {
            get => vCheckBox_AutoGetBack.Checked;
            set => vCheckBox_AutoGetBack.Checked = value;
        }

        public CronTabRecordContainer()
            : base()
        {

        }

        public CronTabRecordContainer(TemplateRecord.RecordObjectControl Child)
            : base(Child)
        {

        }

        protected override System.Drawing.Rectangle GetDockableElement()
        {
            // Leaves a 16-pixel margin on the left, right and top, and stops exactly at the
            // panel's top edge. For example, a Width of 804 with the panel at 567 gives
            // 16,16,772,551.
            return new System.Drawing.Rectangle(16, 16, this.Width - 32, vPanelBottom.Top - 16);
        }

        protected override void Init()
        {
            base.Init();
            // The designer code calls SetToolTip on the inherited vToolTip, so it runs after the
            // base initialization.
            InitializeComponent();
        }

        /// <summary>
        /// Save errors are logged, not shown; the dialog stays open when the save fails.
        /// </summary>
        private void vButtonOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                // When Child is null nothing is saved, and the button's OK result closes the form.
                Child?.SaveData();
            }
            catch (System.Exception ex)
            {
                logger.ULog.AppLog.Error(ex);
                // The button's OK DialogResult is already set on the form when Click fires, so
                // resetting it to None here is what cancels the close.
                this.DialogResult = DialogResult.None;
            }
        }

        private void vButtonCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                Close();
            }
            catch (System.Exception ex)
            {
                logger.ULog.AppLog.Error(ex);
            }
        }

        public override void SetCanGetBack(bool Value)
        {
            vCheckBox_AutoGetBack.Checked = Value;
        }

        public override bool GetCanGetBack()
        {
            return vCheckBox_AutoGetBack.Checked;
        }

        public override void InitGetBack()
        {
            // In creation mode the box is always shown. When editing, it stays visible only if it
            // is already checked, so an unchecked box stays hidden.
            if (Child.IsInCreation)
            {
                vCheckBox_AutoGetBack.Text = LoadResources.LoadPack.Translate("Rester en création");
                vToolTip.SetToolTip(vCheckBox_AutoGetBack, LoadResources.LoadPack.Translate("Ordonne au programme de revenir sur une page de création vierge après la validation de celle-ci"));
                vCheckBox_AutoGetBack.Visible = true;
            }
            else
            {
                vCheckBox_AutoGetBack.Text = LoadResources.LoadPack.Translate("Ligne suivante");
                vToolTip.SetToolTip(vCheckBox_AutoGetBack, LoadResources.LoadPack.Translate("Ordonne au programme de revenir sur une page de modification de la ligne sélectionnée suivante après la validation de celle-ci"));
                if (vCheckBox_AutoGetBack.Checked)
                    vCheckBox_AutoGetBack.Visible = true;
                else
                    vCheckBox_AutoGetBack.Visible = false;
            }
        }

        public override void EnableValider()
        {
            vButtonOk.Enabled = true;
        }

        public override void DisableValider()
        {
            vButtonOk.Enabled = false;
        }

        private void vButtonSaveAndTest_Click(object sender, System.EventArgs e)
        {
            // The button does nothing unless the child is a CronTabRecord.
            if (Child is CronTabRecord c)
            {
                c.SaveAndTest();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The bottom panel is docked and is 39 pixels high. AcceptButton and CancelButton map
        /// Enter and Escape to Valider and Annuler.
        /// </summary>
        private void InitializeComponent()
        {
            this.vButtonOk = new VegaControl.Templates.VButtonTemplate();
            this.vButtonCancel = new VegaControl.Templates.VButtonTemplate();
            this.vCheckBox_AutoGetBack = new VCheckBox();
            this.vPanelBottom = new VPanel();
            this.vButtonSaveAndTest = new VButton();
            this.vPanelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButtonOk
            // 
            this.vButtonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButtonOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Valider;
            this.vButtonOk.DialogResult = DialogResult.OK;
            this.vButtonOk.IconSize = 32;
            this.vButtonOk.Image = null;
            this.vButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOk.ImageFromIconPack = "Ok";
            this.vButtonOk.Location = new System.Drawing.Point(636, 4);
            this.vButtonOk.MultiLineLabel = true;
            this.vButtonOk.Name = "vButtonOk";
            this.vButtonOk.Size = new System.Drawing.Size(75, 23);
            this.vButtonOk.TabIndex = 1;
            this.vButtonOk.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonOk, "Valide les modifications et ferme la fenêtre");
            this.vButtonOk.Click += new System.EventHandler(this.vButtonOk_Click);
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButtonCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vButtonCancel.DialogResult = DialogResult.Cancel;
            this.vButtonCancel.IconSize = 32;
            this.vButtonCancel.Image = null;
            this.vButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCancel.ImageFromIconPack = "Annuler";
            this.vButtonCancel.Location = new System.Drawing.Point(717, 4);
            this.vButtonCancel.MultiLineLabel = true;
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonCancel.TabIndex = 2;
            this.vButtonCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonCancel.Click += new System.EventHandler(this.vButtonCancel_Click);
            // 
            // vCheckBox_AutoGetBack
            // 
            this.vCheckBox_AutoGetBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.vCheckBox_AutoGetBack.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox_AutoGetBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vCheckBox_AutoGetBack.ImageFromIconPack = null;
            this.vCheckBox_AutoGetBack.Location = new System.Drawing.Point(12, 4);
            this.vCheckBox_AutoGetBack.Name = "vCheckBox_AutoGetBack";
            this.vCheckBox_AutoGetBack.Size = new System.Drawing.Size(120, 24);
            this.vCheckBox_AutoGetBack.TabIndex = 0;
            this.vCheckBox_AutoGetBack.Text = "Rester en création";
            this.vToolTip.SetToolTip(this.vCheckBox_AutoGetBack, "Ordonne au programme de revenir sur une page de création vierge après la validation de celle-ci");
            this.vCheckBox_AutoGetBack.UseVisualStyleBackColor = false;
            // 
            // vPanelBottom
            // 
            this.vPanelBottom.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelBottom.Controls.Add(this.vButtonSaveAndTest);
            this.vPanelBottom.Controls.Add(this.vButtonCancel);
            this.vPanelBottom.Controls.Add(this.vButtonOk);
            this.vPanelBottom.Controls.Add(this.vCheckBox_AutoGetBack);
            this.vPanelBottom.Dock = DockStyle.Bottom;
            this.vPanelBottom.Location = new System.Drawing.Point(0, 567);
            this.vPanelBottom.MinimumSize = new System.Drawing.Size(0, 39);
            this.vPanelBottom.Name = "vPanelBottom";
            this.vPanelBottom.Size = new System.Drawing.Size(804, 39);
            this.vPanelBottom.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vPanelBottom, "");
            // 
            // vButtonSaveAndTest
            // 
            this.vButtonSaveAndTest.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButtonSaveAndTest.IconSize = 32;
            this.vButtonSaveAndTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonSaveAndTest.ImageFromIconPack = "regarder";
            this.vButtonSaveAndTest.Location = new System.Drawing.Point(523, 4);
            this.vButtonSaveAndTest.MultiLineLabel = true;
            this.vButtonSaveAndTest.Name = "vButtonSaveAndTest";
            this.vButtonSaveAndTest.Size = new System.Drawing.Size(107, 23);
            this.vButtonSaveAndTest.TabIndex = 3;
            this.vButtonSaveAndTest.Text = "&Sauver et tester";
            this.vToolTip.SetToolTip(this.vButtonSaveAndTest, "");
            this.vButtonSaveAndTest.UseVisualStyleBackColor = true;
            this.vButtonSaveAndTest.Click += new System.EventHandler(this.vButtonSaveAndTest_Click);
            // 
            // CronTabRecordContainer
            // 
            this.AcceptButton = this.vButtonOk;
            this.CancelButton = this.vButtonCancel;
            this.ClientSize = new System.Drawing.Size(804, 606);
            this.Controls.Add(this.vPanelBottom);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "CronTabRecordContainer";
            this.vToolTip.SetToolTip(this, "");
            this.vPanelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
