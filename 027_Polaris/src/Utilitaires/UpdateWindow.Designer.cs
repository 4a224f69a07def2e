using System;

namespace Polaris.Utilitaires
{
	partial class UpdateWindow
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private VegaControl.VWebBrowser vWebBrowser1;
		private VegaControl.VLabel vLabelMaj;
		private VegaControl.VButton vButtonDontAskAnymore;
		private VegaControl.VButton vButtonPlan;
		private VegaControl.VButton vButtonLater;
		private VegaControl.VRadioButton vRadioButtonUpdateNow;
		private VegaControl.VRadioButton vRadioButtonUpdateToday;
		private VegaControl.VRadioButton vRadioButtonUpdate;
		private ObnoTor.AvTime avTimeUpdateToday;
		private VegaControl.VDateTimePicker vDateTimePickerUpdateTime;
		private VegaControl.VButton vButtonCancel;
		private VegaControl.VLabel vLabelWarnToday;
		private VegaControl.VLabel vLabelWarnDate;
		private VegaControl.VLabel vLabelWarnNow;
		private VegaControl.VLinkLabel labelVersion;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.vWebBrowser1 = new VegaControl.VWebBrowser();
			this.vLabelMaj = new VegaControl.VLabel();
			this.vButtonDontAskAnymore = new VegaControl.VButton();
			this.vButtonPlan = new VegaControl.VButton();
			this.vButtonLater = new VegaControl.VButton();
			this.vRadioButtonUpdateNow = new VegaControl.VRadioButton();
			this.vRadioButtonUpdateToday = new VegaControl.VRadioButton();
			this.vRadioButtonUpdate = new VegaControl.VRadioButton();
			this.avTimeUpdateToday = new ObnoTor.AvTime();
			this.vDateTimePickerUpdateTime = new VegaControl.VDateTimePicker();
			this.vButtonCancel = new VegaControl.VButton();
			this.vLabelWarnToday = new VegaControl.VLabel();
			this.vLabelWarnDate = new VegaControl.VLabel();
			this.vLabelWarnNow = new VegaControl.VLabel();
			this.labelVersion = new VegaControl.VLinkLabel();
			this.SuspendLayout();
			// 
			// vWebBrowser1
			// 
			this.vWebBrowser1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vWebBrowser1.Location = new System.Drawing.Point(12, 64);
			this.vWebBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			this.vWebBrowser1.Name = "vWebBrowser1";
			this.vWebBrowser1.Size = new System.Drawing.Size(573, 296);
			this.vWebBrowser1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vWebBrowser1, "");
			// 
			// vLabelMaj
			// 
			this.vLabelMaj.AutoSize = true;
			this.vLabelMaj.Location = new System.Drawing.Point(12, 9);
			this.vLabelMaj.Name = "vLabelMaj";
			this.vLabelMaj.Size = new System.Drawing.Size(508, 13);
			this.vLabelMaj.TabIndex = 1;
			this.vLabelMaj.Text = "Une nouvelle version ({0}) de Polaris est disponible, voici les changements apport" +
				"és depuis votre version : ";
			this.vToolTip.SetToolTip(this.vLabelMaj, "");
			// 
			// vButtonDontAskAnymore
			// 
			this.vButtonDontAskAnymore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonDontAskAnymore.IconSize = 32;
			this.vButtonDontAskAnymore.ImageFromIconPack = null;
			this.vButtonDontAskAnymore.Location = new System.Drawing.Point(12, 446);
			this.vButtonDontAskAnymore.MultiLineLabel = true;
			this.vButtonDontAskAnymore.Name = "vButtonDontAskAnymore";
			this.vButtonDontAskAnymore.Size = new System.Drawing.Size(211, 23);
			this.vButtonDontAskAnymore.TabIndex = 2;
			this.vButtonDontAskAnymore.Text = "Ne plus me proposer cette mise à jour";
			this.vToolTip.SetToolTip(this.vButtonDontAskAnymore, "");
			this.vButtonDontAskAnymore.UseVisualStyleBackColor = true;
			this.vButtonDontAskAnymore.Click += new System.EventHandler(this.vButtonDontAskAnymore_Click);
			// 
			// vButtonPlan
			// 
			this.vButtonPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonPlan.IconSize = 32;
			this.vButtonPlan.ImageFromIconPack = null;
			this.vButtonPlan.Location = new System.Drawing.Point(526, 446);
			this.vButtonPlan.MultiLineLabel = true;
			this.vButtonPlan.Name = "vButtonPlan";
			this.vButtonPlan.Size = new System.Drawing.Size(59, 23);
			this.vButtonPlan.TabIndex = 3;
			this.vButtonPlan.Text = "Valider";
			this.vToolTip.SetToolTip(this.vButtonPlan, "");
			this.vButtonPlan.UseVisualStyleBackColor = true;
			this.vButtonPlan.Click += new System.EventHandler(this.vButtonPlan_Click);
			// 
			// vButtonLater
			// 
			this.vButtonLater.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonLater.IconSize = 32;
			this.vButtonLater.ImageFromIconPack = null;
			this.vButtonLater.Location = new System.Drawing.Point(420, 446);
			this.vButtonLater.MultiLineLabel = true;
			this.vButtonLater.Name = "vButtonLater";
			this.vButtonLater.Size = new System.Drawing.Size(100, 23);
			this.vButtonLater.TabIndex = 4;
			this.vButtonLater.Text = "Pas maintenant";
			this.vToolTip.SetToolTip(this.vButtonLater, "");
			this.vButtonLater.UseVisualStyleBackColor = true;
			this.vButtonLater.Click += new System.EventHandler(this.vButtonLater_Click);
			// 
			// vRadioButtonUpdateNow
			// 
			this.vRadioButtonUpdateNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vRadioButtonUpdateNow.AutoSize = true;
			this.vRadioButtonUpdateNow.Location = new System.Drawing.Point(15, 366);
			this.vRadioButtonUpdateNow.Name = "vRadioButtonUpdateNow";
			this.vRadioButtonUpdateNow.Size = new System.Drawing.Size(139, 17);
			this.vRadioButtonUpdateNow.TabIndex = 5;
			this.vRadioButtonUpdateNow.Text = "Mettre à jour maintenant";
			this.vToolTip.SetToolTip(this.vRadioButtonUpdateNow, "");
			this.vRadioButtonUpdateNow.UseVisualStyleBackColor = true;
			this.vRadioButtonUpdateNow.CheckedChanged += new System.EventHandler(this.vRadioButtonUpdateNow_CheckedChanged);
			// 
			// vRadioButtonUpdateToday
			// 
			this.vRadioButtonUpdateToday.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vRadioButtonUpdateToday.AutoSize = true;
			this.vRadioButtonUpdateToday.Checked = true;
			this.vRadioButtonUpdateToday.Location = new System.Drawing.Point(15, 389);
			this.vRadioButtonUpdateToday.Name = "vRadioButtonUpdateToday";
			this.vRadioButtonUpdateToday.Size = new System.Drawing.Size(147, 17);
			this.vRadioButtonUpdateToday.TabIndex = 6;
			this.vRadioButtonUpdateToday.TabStop = true;
			this.vRadioButtonUpdateToday.Text = "Mettre à jour aujourd\'hui à";
			this.vToolTip.SetToolTip(this.vRadioButtonUpdateToday, "");
			this.vRadioButtonUpdateToday.UseVisualStyleBackColor = true;
			this.vRadioButtonUpdateToday.CheckedChanged += new System.EventHandler(this.vRadioButtonUpdateToday_CheckedChanged);
			// 
			// vRadioButtonUpdate
			// 
			this.vRadioButtonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vRadioButtonUpdate.AutoSize = true;
			this.vRadioButtonUpdate.Location = new System.Drawing.Point(15, 412);
			this.vRadioButtonUpdate.Name = "vRadioButtonUpdate";
			this.vRadioButtonUpdate.Size = new System.Drawing.Size(95, 17);
			this.vRadioButtonUpdate.TabIndex = 7;
			this.vRadioButtonUpdate.Text = "Mettre à jour le";
			this.vToolTip.SetToolTip(this.vRadioButtonUpdate, "");
			this.vRadioButtonUpdate.UseVisualStyleBackColor = true;
			this.vRadioButtonUpdate.CheckedChanged += new System.EventHandler(this.vRadioButtonUpdate_CheckedChanged);
			// 
			// avTimeUpdateToday
			// 
			this.avTimeUpdateToday.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.avTimeUpdateToday.BackColor = System.Drawing.SystemColors.Control;
			this.avTimeUpdateToday.Enabled = false;
			this.avTimeUpdateToday.FormatTime = "HH:mm";
			this.avTimeUpdateToday.Location = new System.Drawing.Point(166, 388);
			this.avTimeUpdateToday.Name = "avTimeUpdateToday";
			this.avTimeUpdateToday.Size = new System.Drawing.Size(35, 24);
			this.avTimeUpdateToday.TabIndex = 8;
			this.avTimeUpdateToday.TimeMin = null;
			this.vToolTip.SetToolTip(this.avTimeUpdateToday, "");
			this.avTimeUpdateToday.DataChanged += new System.EventHandler(this.avTimeUpdateToday_DataChanged);
			// 
			// vDateTimePickerUpdateTime
			// 
			this.vDateTimePickerUpdateTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vDateTimePickerUpdateTime.CustomFormat = "dd/MM/yyyy HH:mm";
			this.vDateTimePickerUpdateTime.Enabled = false;
			this.vDateTimePickerUpdateTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.vDateTimePickerUpdateTime.Location = new System.Drawing.Point(166, 411);
			this.vDateTimePickerUpdateTime.Name = "vDateTimePickerUpdateTime";
			this.vDateTimePickerUpdateTime.Size = new System.Drawing.Size(125, 20);
			this.vDateTimePickerUpdateTime.TabIndex = 10;
			this.vToolTip.SetToolTip(this.vDateTimePickerUpdateTime, "");
			this.vDateTimePickerUpdateTime.Value = new System.DateTime(2015, 2, 18, 12, 26, 19, 115);
			this.vDateTimePickerUpdateTime.DataChanged += new System.EventHandler(this.vDateTimePickerUpdateTime_DataChanged);
			// 
			// vButtonCancel
			// 
			this.vButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonCancel.IconSize = 32;
			this.vButtonCancel.ImageFromIconPack = null;
			this.vButtonCancel.Location = new System.Drawing.Point(229, 446);
			this.vButtonCancel.MultiLineLabel = true;
			this.vButtonCancel.Name = "vButtonCancel";
			this.vButtonCancel.Size = new System.Drawing.Size(133, 23);
			this.vButtonCancel.TabIndex = 11;
			this.vButtonCancel.Text = "Annuler la planification";
			this.vToolTip.SetToolTip(this.vButtonCancel, "");
			this.vButtonCancel.UseVisualStyleBackColor = true;
			this.vButtonCancel.Visible = false;
			this.vButtonCancel.Click += new System.EventHandler(this.vButtonCancel_Click);
			// 
			// vLabelWarnToday
			// 
			this.vLabelWarnToday.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vLabelWarnToday.AutoSize = true;
			this.vLabelWarnToday.ColorFix = true;
			this.vLabelWarnToday.ForeColor = System.Drawing.Color.Red;
			this.vLabelWarnToday.Location = new System.Drawing.Point(217, 391);
			this.vLabelWarnToday.Name = "vLabelWarnToday";
			this.vLabelWarnToday.Size = new System.Drawing.Size(283, 13);
			this.vLabelWarnToday.TabIndex = 12;
			this.vLabelWarnToday.Text = "L\'installation de mises à jour est déconseillée le week-end !";
			this.vToolTip.SetToolTip(this.vLabelWarnToday, "");
			this.vLabelWarnToday.Visible = false;
			// 
			// vLabelWarnDate
			// 
			this.vLabelWarnDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vLabelWarnDate.AutoSize = true;
			this.vLabelWarnDate.ColorFix = true;
			this.vLabelWarnDate.ForeColor = System.Drawing.Color.Red;
			this.vLabelWarnDate.Location = new System.Drawing.Point(297, 414);
			this.vLabelWarnDate.Name = "vLabelWarnDate";
			this.vLabelWarnDate.Size = new System.Drawing.Size(283, 13);
			this.vLabelWarnDate.TabIndex = 13;
			this.vLabelWarnDate.Text = "L\'installation de mises à jour est déconseillée le week-end !";
			this.vToolTip.SetToolTip(this.vLabelWarnDate, "");
			this.vLabelWarnDate.Visible = false;
			// 
			// vLabelWarnNow
			// 
			this.vLabelWarnNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vLabelWarnNow.AutoSize = true;
			this.vLabelWarnNow.ColorFix = true;
			this.vLabelWarnNow.ForeColor = System.Drawing.Color.Red;
			this.vLabelWarnNow.Location = new System.Drawing.Point(163, 368);
			this.vLabelWarnNow.Name = "vLabelWarnNow";
			this.vLabelWarnNow.Size = new System.Drawing.Size(283, 13);
			this.vLabelWarnNow.TabIndex = 14;
			this.vLabelWarnNow.Text = "L\'installation de mises à jour est déconseillée le week-end !";
			this.vToolTip.SetToolTip(this.vLabelWarnNow, "");
			this.vLabelWarnNow.Visible = false;
			// 
			// labelVersion
			// 
			this.labelVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelVersion.BackColor = System.Drawing.Color.Transparent;
			this.labelVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelVersion.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelVersion.Location = new System.Drawing.Point(12, 36);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(573, 25);
			this.labelVersion.TabIndex = 15;
			this.labelVersion.TabStop = true;
			this.labelVersion.Text = "Cliquer ICI pour consulter notre documentation en ligne ";
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.labelVersion, "https://docs.example/documentation/Accueil");
			this.labelVersion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelVersion_LinkClicked);
			// 
			// UpdateWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(597, 481);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.vLabelWarnNow);
			this.Controls.Add(this.vLabelWarnDate);
			this.Controls.Add(this.vLabelWarnToday);
			this.Controls.Add(this.vButtonCancel);
			this.Controls.Add(this.vDateTimePickerUpdateTime);
			this.Controls.Add(this.avTimeUpdateToday);
			this.Controls.Add(this.vRadioButtonUpdate);
			this.Controls.Add(this.vRadioButtonUpdateToday);
			this.Controls.Add(this.vRadioButtonUpdateNow);
			this.Controls.Add(this.vButtonLater);
			this.Controls.Add(this.vButtonPlan);
			this.Controls.Add(this.vButtonDontAskAnymore);
			this.Controls.Add(this.vLabelMaj);
			this.Controls.Add(this.vWebBrowser1);
			this.MinimumSize = new System.Drawing.Size(613, 520);
			this.Name = "UpdateWindow";
			this.Text = "Mise à jour de Polaris";
			this.vToolTip.SetToolTip(this, "");
			this.Shown += new System.EventHandler(this.UpdateWindow_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
