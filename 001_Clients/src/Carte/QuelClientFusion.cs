/*
 * Dialog that chooses which client survives a merge. The caller puts the absorbed client's number
 * in No_Membre, and the user picks the kept client. OK runs the merge in a background treatment;
 * on success No_Membre becomes the kept number and DialogResult becomes OK.
 */
using IOLicence;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VegaControl.Templates;

namespace Clients.Carte
{
	public class QuelClientFusion : ObnoTor.VForm
	{
		/// <summary>
		/// Holds input and output, so it must hold text Convert.ToInt64 accepts before OK is
		/// clicked.
		/// </summary>
		public string No_Membre = "";

		public QuelClientFusion()
		{
			InitializeComponent();
			// Starts as Abort so any close without a successful merge reports Abort.
			this.DialogResult = DialogResult.Abort;
		}

		private void vAnnule_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void vOk_Click(object sender, EventArgs e)
		{
			// Nothing happens unless the picked client passes CheckMustExist.
			if (this.avClient1.CheckMustExist(true))
			{
				long no_membreConserver = this.avClient1.NextChoix.Value;
				long no_membreAFusionner = Convert.ToInt64(No_Membre);

				// TraitmentProc performs the merge and TraitmentComplete handles the outcome; both
				// capture the two numbers above.
				DesignProgress.Traitment traitement = new DesignProgress.Traitment();
				traitement.TraitmentProc +=
					delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
					{
						torbeZo.MetierClient.FusionUnClient(new LienSGBDM.ContexteFrontEnd(Source), no_membreConserver, no_membreAFusionner);
					};
				traitement.TraitmentComplete +=
					delegate(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
					{
						// On error the dialog stays open with its Abort result.
						if (Error == null)
						{
							this.No_Membre = no_membreConserver.ToString();
							this.DialogResult = DialogResult.OK;
							Kill();
						}
					};
				traitement.BeginExecute(this.Owner);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.vAnnule = new VegaControl.Templates.VButtonTemplate();
			this.vOk = new VegaControl.Templates.VButtonTemplate();
			this.vGroupBox1 = new VegaControl.VGroupBox();
			this.avClient1 = new AvClient();
			this.vLabel2 = new VegaControl.VLabel();
			this.vLabel1 = new VegaControl.VLabel();
			this.vGroupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// vAnnule
			// 
			this.vAnnule.ButtonTemplate = ((VegaControl.Templates.VButtonTemplateType)(2));
			this.vAnnule.Location = new System.Drawing.Point(293, 113);
			this.vAnnule.Name = "vAnnule";
			this.vAnnule.TabIndex = 2;
			this.vToolTip.SetToolTip(this.vAnnule, "Annule la modification des données et revient aux valeurs précédentes");
			this.vAnnule.UseVisualStyleBackColor = true;
			this.vAnnule.Click += new System.EventHandler(this.vAnnule_Click);
			// 
			// vOk
			// 
			this.vOk.ButtonTemplate = ((VegaControl.Templates.VButtonTemplateType)(0));
			this.vOk.Location = new System.Drawing.Point(212, 113);
			this.vOk.Name = "vOk";
			this.vOk.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
			this.vOk.UseVisualStyleBackColor = true;
			this.vOk.Click += new System.EventHandler(this.vOk_Click);
			// 
			// vGroupBox1
			// 
			this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.avClient1);
			this.vGroupBox1.Controls.Add(this.vLabel2);
			this.vGroupBox1.Controls.Add(this.vLabel1);
			this.vGroupBox1.Location = new System.Drawing.Point(12, 12);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(356, 95);
			this.vGroupBox1.TabIndex = 0;
			this.vGroupBox1.TabStop = false;
			this.vToolTip.SetToolTip(this.vGroupBox1, "");
			// 
			// avClient1
			// 
			this.avClient1.Location = new System.Drawing.Point(163, 18);
			this.avClient1.Name = "avClient1";
			this.avClient1.Size = new System.Drawing.Size(185, 21);
			this.avClient1.TabIndex = 3;
			this.vToolTip.SetToolTip(this.avClient1, "");
			// 
			// vLabel2
			// 
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(6, 53);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(342, 39);
			this.vLabel2.TabIndex = 2;
			this.vLabel2.Text = "Le programme utilisera principalement les informations du client sélectionné ici pour la fusion + [Tab]";
			this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vLabel2, "");
			// 
			// vLabel1
			// 
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(6, 19);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(160, 21);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "&Nom d\'un client";
			this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// QuelClientFusion
			// 
			this.AcceptButton = this.vOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vAnnule;
			this.ClientSize = new System.Drawing.Size(380, 139);
			this.Controls.Add(this.vGroupBox1);
			this.Controls.Add(this.vOk);
			this.Controls.Add(this.vAnnule);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "QuelClientFusion";
			this.Text = "Client pour Fusion";
			this.vToolTip.SetToolTip(this, "");
			this.vGroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private VegaControl.Templates.VButtonTemplate vAnnule;
		private VegaControl.Templates.VButtonTemplate vOk;
		private VegaControl.VGroupBox vGroupBox1;
		private VegaControl.VLabel vLabel1;
		private VegaControl.VLabel vLabel2;
		private AvClient avClient1;
	}
}
