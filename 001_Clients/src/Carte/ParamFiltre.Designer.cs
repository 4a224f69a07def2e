namespace Clients.Carte
{
	partial class ParamFiltre
	{
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.extractComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
			this.vSeparator1 = new VegaControl.VSeparator();
			this.vLabel2 = new VegaControl.VLabel();
			this.vNumericUpDown1 = new VegaControl.VNumericUpDown();
			this.vLabel3 = new VegaControl.VLabel();
			this.vTextBox1 = new VegaControl.VTextBox();
			this.filtersControl1 = new ExtractionWindow.FiltersControl();
			this.vOk = new VegaControl.Templates.VButtonTemplate();
			this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
			this.SuspendLayout();
			// 
			// extractComponent1
			// 
			this.extractComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.WithQuarantineDatas;
			this.extractComponent1.Name_OwnedFilter = "";
			this.extractComponent1.No_OwnedFilter = "";
			this.extractComponent1.XMLFilter = "";
			// 
			// vSeparator1
			// 
			this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator1.Location = new System.Drawing.Point(3, 38);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(625, 10);
			this.vSeparator1.TabIndex = 6;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// vLabel2
			// 
			this.vLabel2.AutoSize = true;
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(343, 15);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(90, 13);
			this.vLabel2.TabIndex = 4;
			this.vLabel2.Text = "&Nombre de points";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			// 
			// vNumericUpDown1
			// 
			this.vNumericUpDown1.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDown1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDown1.Location = new System.Drawing.Point(529, 11);
			this.vNumericUpDown1.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.vNumericUpDown1.Name = "vNumericUpDown1";
			this.vNumericUpDown1.Size = new System.Drawing.Size(99, 21);
			this.vNumericUpDown1.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vNumericUpDown1, "");
			// 
			// vLabel3
			// 
			this.vLabel3.AutoSize = true;
			this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel3.Location = new System.Drawing.Point(3, 15);
			this.vLabel3.Name = "vLabel3";
			this.vLabel3.Size = new System.Drawing.Size(37, 13);
			this.vLabel3.TabIndex = 0;
			this.vLabel3.Text = "&Libellé";
			this.vToolTip.SetToolTip(this.vLabel3, "");
			// 
			// vTextBox1
			// 
			this.vTextBox1.ForceColor = false;
			this.vTextBox1.Location = new System.Drawing.Point(132, 12);
			this.vTextBox1.Name = "vTextBox1";
			this.vTextBox1.Size = new System.Drawing.Size(205, 20);
			this.vTextBox1.SupportTransparency = false;
			this.vTextBox1.TabIndex = 1;
			this.vTextBox1.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vTextBox1, "");
			// 
			// filtersControl1
			// 
			this.filtersControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.filtersControl1.BackColor = System.Drawing.SystemColors.Control;
			this.filtersControl1.ExtractComponent = this.extractComponent1;
			this.filtersControl1.Location = new System.Drawing.Point(0, 54);
			this.filtersControl1.MinimumSize = new System.Drawing.Size(507, 135);
			this.filtersControl1.Name = "filtersControl1";
			this.filtersControl1.QuarantaineDisabled = true;
			this.filtersControl1.Size = new System.Drawing.Size(628, 345);
			this.filtersControl1.TabIndex = 1;
			this.vToolTip.SetToolTip(this.filtersControl1, "");
			// 
			// vOk
			// 
			this.vOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Validation;
			this.vOk.Location = new System.Drawing.Point(472, 405);
			this.vOk.Name = "vOk";
			this.vOk.TabIndex = 7;
			this.vToolTip.SetToolTip(this.vOk, "");
			this.vOk.UseVisualStyleBackColor = true;
			this.vOk.Click += new System.EventHandler(this.vOk_Click);
			// 
			// vAnnuler
			// 
			this.vAnnuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
			this.vAnnuler.Location = new System.Drawing.Point(553, 405);
			this.vAnnuler.Name = "vAnnuler";
			this.vAnnuler.TabIndex = 8;
			this.vToolTip.SetToolTip(this.vAnnuler, "Ferme la fenêtre");
			this.vAnnuler.UseVisualStyleBackColor = true;
			this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
			// 
			// ParamFiltre
			// 
			this.AcceptButton = this.vOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.vAnnuler;
			this.ClientSize = new System.Drawing.Size(634, 440);
			this.Controls.Add(this.vAnnuler);
			this.Controls.Add(this.vOk);
			this.Controls.Add(this.filtersControl1);
			this.Controls.Add(this.vTextBox1);
			this.Controls.Add(this.vLabel3);
			this.Controls.Add(this.vNumericUpDown1);
			this.Controls.Add(this.vLabel2);
			this.Controls.Add(this.vSeparator1);
			this.Name = "ParamFiltre";
			this.vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private VegaControl.VSeparator vSeparator1;
		private VegaControl.VLabel vLabel2;
		private VegaControl.VNumericUpDown vNumericUpDown1;
		private VegaControl.VLabel vLabel3;
		private VegaControl.VTextBox vTextBox1;
		private ExtractionWindow.FrontEndFilterComponent extractComponent1;
		private ExtractionWindow.FiltersControl filtersControl1;
		private VegaControl.Templates.VButtonTemplate vOk;
		private VegaControl.Templates.VButtonTemplate vAnnuler;
	}
}
