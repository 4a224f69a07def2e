namespace Clients.Carte
{
	partial class QuelClient
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			vAnnule = new VegaControl.Templates.VButtonTemplate();
			vOk = new VegaControl.Templates.VButtonTemplate();
			vGroupBox1 = new VegaControl.VGroupBox();
			vLabel1 = new VegaControl.VLabel();
			avClient1 = new AvClient();
			vGroupBox1.SuspendLayout();
			SuspendLayout();
			// 
			// vAnnule
			// 
			vAnnule.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
			vAnnule.Location = new System.Drawing.Point(409, 69);
			vAnnule.Name = "vAnnule";
			vAnnule.TabIndex = 2;
			vToolTip.SetToolTip(vAnnule, "Annule la modification des données et revient aux valeurs précédentes");
			vAnnule.UseVisualStyleBackColor = true;
			vAnnule.Click += vAnnule_Click;
			// 
			// vOk
			// 
			vOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Validation;
			vOk.Location = new System.Drawing.Point(328, 69);
			vOk.Name = "vOk";
			vOk.TabIndex = 1;
			vToolTip.SetToolTip(vOk, "Valide les modifications et ferme la fenêtre");
			vOk.UseVisualStyleBackColor = true;
			vOk.Click += vOk_Click;
			// 
			// vGroupBox1
			// 
			vGroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			vGroupBox1.Controls.Add(avClient1);
			vGroupBox1.Controls.Add(vLabel1);
			vGroupBox1.Location = new System.Drawing.Point(12, 12);
			vGroupBox1.Name = "vGroupBox1";
			vGroupBox1.Size = new System.Drawing.Size(472, 51);
			vGroupBox1.TabIndex = 0;
			vGroupBox1.TabStop = false;
			vToolTip.SetToolTip(vGroupBox1, "");
			// 
			// vLabel1
			// 
			vLabel1.BackColor = System.Drawing.SystemColors.Control;
			vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			vLabel1.Location = new System.Drawing.Point(6, 19);
			vLabel1.Name = "vLabel1";
			vLabel1.Size = new System.Drawing.Size(160, 21);
			vLabel1.TabIndex = 0;
			vLabel1.Text = "&Nom d'un client du compte";
			vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			vToolTip.SetToolTip(vLabel1, "");
			// 
			// avClient1
			// 
			avClient1.Location = new System.Drawing.Point(159, 19);
			avClient1.Name = "avClient1";
			avClient1.Size = new System.Drawing.Size(307, 21);
			avClient1.TabIndex = 1;
			vToolTip.SetToolTip(avClient1, "");
			// 
			// QuelClient
			// 
			AcceptButton = vOk;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = vAnnule;
			ClientSize = new System.Drawing.Size(496, 95);
			Controls.Add(vGroupBox1);
			Controls.Add(vOk);
			Controls.Add(vAnnule);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			Name = "QuelClient";
			Text = "Client pour transfert";
			vToolTip.SetToolTip(this, "");
			vGroupBox1.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
		private VegaControl.Templates.VButtonTemplate vAnnule;
		private VegaControl.Templates.VButtonTemplate vOk;
		private VegaControl.VGroupBox vGroupBox1;
		private VegaControl.VLabel vLabel1;
		private AvClient avClient1;
	}
}
