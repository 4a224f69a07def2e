/*
 * A form that gathers client balance report options through an embedded designer, then either
 * previews the report or schedules it. On load the designer is populated. Editer checks the
 * designer's input, then builds and previews the report from its Args in the current culture.
 * Programmer wraps the same Args in a cron argument object, serializes it to XML and creates a
 * scheduled task for the balance edition entry, while Annuler closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ObnoTor;
using System.Windows.Forms;
using EditionsSpec.BalanceClients;
using DesignProgress;
using ElneVel.LocalControls;
using LienSGBDM.Impressions;
using LienSGBDM;
using LoadResources;
using RepGestionBase;
using ElneVel;
using PlugIns;
using TemplateObjet;
using VegaControl;
using VegaControl.Templates;

namespace Clients
{
    public class BalanceClients : VForm
	{
        private IContainer components = null;
        private VButtonTemplate vButtonTemplateOK;
        private BalanceClientsArgsDesigner balanceClientsArgsDesigner1;
        private VButtonTemplate vButtonTemplateCancel;
        private VButton vButtonProg;
		
		public BalanceClients()
		{
			InitializeComponent();
            this.Load += this.BalanceClients_Start;
		}

        void BalanceClients_Start(object sender,EventArgs e)
        {
            // Filling the designer on Load rather than in the constructor means it runs only once
            // the form is about to be shown.
            this.balanceClientsArgsDesigner1.Populate();
        }

        void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            // If the designer's check fails, no report is built or previewed.
            if(balanceClientsArgsDesigner1.ControlCheck())
            {
                VReporter.BuildAndPreview(this, c => new EditionsSpec.BalanceClients.BalanceClients(c, balanceClientsArgsDesigner1.Args), LoadPack.CurrentCulture);
            
            }
        }
        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void vButtonProg_Click(object sender, EventArgs e)
        {
            // ControlCheck is not called on this path, so the options are scheduled exactly as
            // they stand in the designer.
            var args = new BalanceClientsCronArgs();
            args.BalanceOptions = this.balanceClientsArgsDesigner1.Args;
            // The cron entry is looked up by its plugin entry name, and the options travel to the
            // task as XML.
            CronTab.CreateNewCronTask(this, PluginManager.DefaultManager.SearchCronTaskByEntryName("EditionsSpec|EditionsSpec.Cron.EditBalanceClients"), args.ToXml());

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            BalanceClientsArgs balanceClientsArgs1 = new BalanceClientsArgs();
            this.vButtonTemplateOK = new VButtonTemplate();
            this.balanceClientsArgsDesigner1 = new BalanceClientsArgsDesigner();
            this.vButtonTemplateCancel = new VButtonTemplate();
            this.vButtonProg = new VButton();
            this.SuspendLayout();
            // 
            // vButtonTemplateOK
            // 
            this.vButtonTemplateOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButtonTemplateOK.ButtonTemplate = VButtonTemplateType.Imprimer;
            this.vButtonTemplateOK.DialogResult = DialogResult.OK;
            this.vButtonTemplateOK.IconSize = 32;
            this.vButtonTemplateOK.Image = null;
            this.vButtonTemplateOK.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonTemplateOK.ImageFromIconPack = "imprimer";
            this.vButtonTemplateOK.Location = new Point(405, 468);
            this.vButtonTemplateOK.MultiLineLabel = true;
            this.vButtonTemplateOK.Name = "vButtonTemplateOK";
            this.vButtonTemplateOK.Size = new Size(75, 23);
            this.vButtonTemplateOK.TabIndex = 0;
            this.vButtonTemplateOK.Text = "&Editer";
            this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et prépare l'impression des informations");
            this.vButtonTemplateOK.UseVisualStyleBackColor = true;
            this.vButtonTemplateOK.Click += new EventHandler(this.vButtonTemplate1_Click);
            // 
            // balanceClientsArgsDesigner1
            // 
            this.balanceClientsArgsDesigner1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.balanceClientsArgsDesigner1.Args = balanceClientsArgs1;
            this.balanceClientsArgsDesigner1.BackColor = SystemColors.Control;
            this.balanceClientsArgsDesigner1.Location = new Point(10, 12);
            this.balanceClientsArgsDesigner1.MinimumSize = new Size(553, 448);
            this.balanceClientsArgsDesigner1.Name = "balanceClientsArgsDesigner1";
            this.balanceClientsArgsDesigner1.Size = new Size(553, 448);
            this.balanceClientsArgsDesigner1.TabIndex = 1;
            this.vToolTip.SetToolTip(this.balanceClientsArgsDesigner1, "");
            // 
            // vButtonTemplateCancel
            // 
            this.vButtonTemplateCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButtonTemplateCancel.ButtonTemplate = VButtonTemplateType.Annuler;
            this.vButtonTemplateCancel.DialogResult = DialogResult.Cancel;
            this.vButtonTemplateCancel.IconSize = 32;
            this.vButtonTemplateCancel.Image = null;
            this.vButtonTemplateCancel.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
            this.vButtonTemplateCancel.Location = new Point(486, 468);
            this.vButtonTemplateCancel.MultiLineLabel = true;
            this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            this.vButtonTemplateCancel.Size = new Size(75, 23);
            this.vButtonTemplateCancel.TabIndex = 2;
            this.vButtonTemplateCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
            this.vButtonTemplateCancel.Click += new EventHandler(this.vButtonTemplateCancel_Click);
            // 
            // vButtonProg
            // 
            this.vButtonProg.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButtonProg.IconSize = 32;
            this.vButtonProg.ImageFromIconPack = null;
            this.vButtonProg.Location = new Point(324, 468);
            this.vButtonProg.MultiLineLabel = true;
            this.vButtonProg.Name = "vButtonProg";
            this.vButtonProg.Size = new Size(75, 23);
            this.vButtonProg.TabIndex = 3;
            this.vButtonProg.Text = "Programmer";
            this.vToolTip.SetToolTip(this.vButtonProg, "");
            this.vButtonProg.UseVisualStyleBackColor = true;
            this.vButtonProg.Click += new EventHandler(this.vButtonProg_Click);
            // 
            // BalanceClients
            // 
            this.AcceptButton = this.vButtonTemplateOK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.vButtonTemplateCancel;
            this.ClientSize = new Size(573, 503);
            this.Controls.Add(this.vButtonProg);
            this.Controls.Add(this.vButtonTemplateCancel);
            this.Controls.Add(this.balanceClientsArgsDesigner1);
            this.Controls.Add(this.vButtonTemplateOK);
            this.MinimumSize = new Size(581, 537);
            this.Name = "BalanceClients";
            this.Text = "Edition de la balance clients";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
	}
}
