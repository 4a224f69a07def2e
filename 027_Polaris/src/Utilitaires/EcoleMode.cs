/*
 * A dialog that switches the current service into or out of school (cash register) mode. The
 * constructor keeps only the tab that matches the service's ModeEcoleCaisse flag. Each tab's
 * button starts a Traitment whose procedure sends a MODEECOLE query, ISOLATE or RESET, through
 * SGBDM.Replicateur. A shared completion handler closes the dialog only when no error came back.
 * When the dialog is shown, a database already in isolated mode triggers a warning and the dialog
 * is killed.
 */
using DesignProgress;
using LienSGBDM;
using NetworkLayer.Comm;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;
using VegaControl.Templates;
using LoadResources;

namespace Polaris.Utilitaires
{
    public class EcoleMode : ObnoTor.VForm
    {
        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components;

        private VButtonTemplate vButtonTemplateClose;
        private VExplainations vExplainations1;
        private VExplainations vExplainations2;
        private VPictureBox vPictureBox1;
        private VSeparator vSeparator1;
        private VTabControl vTabControl1;
        private VTabPage vtabPageNormal;
        private VTabPage vtabPageIsolated;
        private VLabel vLabel1;
        private VButton vButtonIsolate;
        private VButton vButtonReset;
        private VLabel vLabel2;

        public EcoleMode()
        {
            InitializeComponent();

            // Both pages are added in InitializeComponent, so this must run after it; removing one
            // leaves only the page for the current state.
            if (SGBDM.Replicateur.CurrentService.ModeEcoleCaisse)
                vTabControl1.TabPages.Remove(vtabPageNormal);
            else
                vTabControl1.TabPages.Remove(vtabPageIsolated);
        }

        private void vButtonTemplateClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vButtonReset_Click(object sender, EventArgs e)
        {
            Traitment traitment = new Traitment();
            traitment.Title = LoadPack.Translate("Retour en mode normal en cours...");
            traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Retour en mode normal en cours..."), LoadPack.Translate("La procédure de retour est entammée, annulation des tickets en cours..."), false));
            traitment.TraitmentProc += resetProc_TraitmentProc;
            // Reuses the isolate completion handler, so both actions close the dialog only on
            // success.
            traitment.TraitmentComplete += isolateProc_TraitmentComplete;
            traitment.BeginExecute(this);
        }

        private void vButtonIsolate_Click(object sender, EventArgs e)
        {
            Traitment Proc = new Traitment();

            Proc.Title = LoadPack.Translate("Mode école (caisse) cours...");
            Proc.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mode école (caisse) du service en cours..."), LoadPack.Translate("La procédure de mode école (caisse) est en cours..."), false));
            Proc.TraitmentProc += isolateProc_TraitmentProc;
            Proc.TraitmentComplete += isolateProc_TraitmentComplete;

            Proc.BeginExecute(this);
        }

        /// <summary>
        /// On error the dialog stays open and ExceptionHandled is left unchanged, so Traitment
        /// decides how the error is reported.
        /// </summary>
        private void isolateProc_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
                Close();
        }

        private void isolateProc_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // Differs from resetProc_TraitmentProc only in the action word sent.
            SGBDM.Replicateur.Send(Source, VNWPacket.BuildQuery("MODEECOLE", "ISOLATE"));
        }

        private void resetProc_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            SGBDM.Replicateur.Send(Source, VNWPacket.BuildQuery("MODEECOLE", "RESET"));
        }

        private void EcoleMode_Shown(object sender, EventArgs e)
        {
            // This check runs after the constructor has already picked a tab, so the form is built
            // even when it is about to be killed.
            if (SGBDM.Replicateur.CurrentService.IsolatedMode)
            {
                MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de passer en mode école"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Kill();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only when disposing is true, never from a finalizer
            // pass.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form and adds both tab pages; the constructor then removes one of them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EcoleMode));
            this.vButtonTemplateClose = new VegaControl.Templates.VButtonTemplate();
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vExplainations2 = new VegaControl.Templates.VExplainations();
            this.vPictureBox1 = new VegaControl.VPictureBox();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.vtabPageNormal = new VegaControl.VTabPage();
            this.vButtonIsolate = new VegaControl.VButton();
            this.vLabel1 = new VegaControl.VLabel();
            this.vtabPageIsolated = new VegaControl.VTabPage();
            this.vButtonReset = new VegaControl.VButton();
            this.vLabel2 = new VegaControl.VLabel();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
            this.vTabControl1.SuspendLayout();
            this.vtabPageNormal.SuspendLayout();
            this.vtabPageIsolated.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButtonTemplateClose
            // 
            this.vButtonTemplateClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Close;
            this.vButtonTemplateClose.Location = new System.Drawing.Point(308, 418);
            this.vButtonTemplateClose.Name = "vButtonTemplateClose";
            this.vButtonTemplateClose.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Ferme la fenêtre");
            this.vButtonTemplateClose.UseVisualStyleBackColor = true;
            this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(87, 9);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(296, 66);
            this.vExplainations1.TabIndex = 2;
            this.vExplainations1.Text = "Le mode école (caisse), vous permet de vous former à la saisie des tickets de cai" +
    "sse.";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vExplainations2
            // 
            this.vExplainations2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations2.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations2.ColorFix = true;
            this.vExplainations2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations2.Image = null;
            this.vExplainations2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations2.Location = new System.Drawing.Point(12, 78);
            this.vExplainations2.Name = "vExplainations2";
            this.vExplainations2.Size = new System.Drawing.Size(371, 88);
            this.vExplainations2.TabIndex = 3;
            this.vExplainations2.Text = resources.GetString("vExplainations2.Text");
            this.vExplainations2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations2, "");
            // 
            // vPictureBox1
            // 
            this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBox1.ImageFromIconPack = "IconDebug48";
            this.vPictureBox1.Location = new System.Drawing.Point(15, 12);
            this.vPictureBox1.Name = "vPictureBox1";
            this.vPictureBox1.Size = new System.Drawing.Size(66, 63);
            this.vPictureBox1.TabIndex = 4;
            this.vPictureBox1.TabStop = false;
            this.vToolTip.SetToolTip(this.vPictureBox1, "");
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(15, 169);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(368, 16);
            this.vSeparator1.TabIndex = 5;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.vtabPageNormal);
            this.vTabControl1.Controls.Add(this.vtabPageIsolated);
            this.vTabControl1.Location = new System.Drawing.Point(15, 191);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(368, 221);
            this.vTabControl1.TabIndex = 6;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            // 
            // vtabPageNormal
            // 
            this.vtabPageNormal.Controls.Add(this.vButtonIsolate);
            this.vtabPageNormal.Controls.Add(this.vLabel1);
            this.vtabPageNormal.Location = new System.Drawing.Point(4, 22);
            this.vtabPageNormal.Name = "vtabPageNormal";
            this.vtabPageNormal.Padding = new System.Windows.Forms.Padding(3);
            this.vtabPageNormal.Size = new System.Drawing.Size(360, 195);
            this.vtabPageNormal.TabIndex = 1;
            this.vtabPageNormal.Text = "Vous êtes en mode normal !";
            this.vToolTip.SetToolTip(this.vtabPageNormal, "");
            this.vtabPageNormal.UseVisualStyleBackColor = true;
            // 
            // vButtonIsolate
            // 
            this.vButtonIsolate.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.vButtonIsolate.IconSize = VegaControl.VButton.IconSizeType.x32;
            this.vButtonIsolate.ImageFromIconPack = null;
            this.vButtonIsolate.Location = new System.Drawing.Point(153, 87);
            this.vButtonIsolate.MultiLineLabel = true;
            this.vButtonIsolate.Name = "vButtonIsolate";
            this.vButtonIsolate.Size = new System.Drawing.Size(201, 23);
            this.vButtonIsolate.TabIndex = 1;
            this.vButtonIsolate.Text = "Entrer en mode école (caisse)";
            this.vToolTip.SetToolTip(this.vButtonIsolate, "");
            this.vButtonIsolate.UseVisualStyleBackColor = true;
            this.vButtonIsolate.Click += new System.EventHandler(this.vButtonIsolate_Click);
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 12);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(348, 61);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Votre service fonctionne en mode normal, vous pouvez passer en mode école (caisse" +
    ") en cliquant sur le bouton ci-dessous...";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vtabPageIsolated
            // 
            this.vtabPageIsolated.Controls.Add(this.vButtonReset);
            this.vtabPageIsolated.Controls.Add(this.vLabel2);
            this.vtabPageIsolated.Location = new System.Drawing.Point(4, 22);
            this.vtabPageIsolated.Name = "vtabPageIsolated";
            this.vtabPageIsolated.Padding = new System.Windows.Forms.Padding(3);
            this.vtabPageIsolated.Size = new System.Drawing.Size(360, 195);
            this.vtabPageIsolated.TabIndex = 0;
            this.vtabPageIsolated.Text = "Vous êtes en mode école (caisse)";
            this.vToolTip.SetToolTip(this.vtabPageIsolated, "");
            this.vtabPageIsolated.UseVisualStyleBackColor = true;
            // 
            // vButtonReset
            // 
            this.vButtonReset.IconSize = VegaControl.VButton.IconSizeType.x32;
            this.vButtonReset.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonReset.ImageFromIconPack = "Annuler";
            this.vButtonReset.Location = new System.Drawing.Point(165, 84);
            this.vButtonReset.MultiLineLabel = true;
            this.vButtonReset.Name = "vButtonReset";
            this.vButtonReset.Size = new System.Drawing.Size(175, 23);
            this.vButtonReset.TabIndex = 8;
            this.vButtonReset.Text = "Sortir en annulant les débits";
            this.vToolTip.SetToolTip(this.vButtonReset, "");
            this.vButtonReset.UseVisualStyleBackColor = true;
            this.vButtonReset.Click += new System.EventHandler(this.vButtonReset_Click);
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 12);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(348, 69);
            this.vLabel2.TabIndex = 7;
            this.vLabel2.Text = "Votre service fonctionne en mode école (caisse), Vous pouvez revenir en mode norm" +
    "al en cliquant sur le bouton ci-dessous... :";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // EcoleMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 453);
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vPictureBox1);
            this.Controls.Add(this.vExplainations2);
            this.Controls.Add(this.vExplainations1);
            this.Controls.Add(this.vButtonTemplateClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EcoleMode";
            this.Text = "Mode école (caisse)";
            this.vToolTip.SetToolTip(this, "");
            this.Shown += new System.EventHandler(this.EcoleMode_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
            this.vTabControl1.ResumeLayout(false);
            this.vtabPageNormal.ResumeLayout(false);
            this.vtabPageIsolated.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
