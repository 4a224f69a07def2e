namespace ManagedReports
{
	partial class QueryLauncher
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		private void InitializeComponent()
		{
			this.vTextBoxQuery = new VegaControl.VTextBox();
			this.vButtonExecute = new VegaControl.VButton();
			this.vButtonErase = new VegaControl.VButton();
			this.vSplitContainerResult = new VegaControl.VSplitContainer();
			this.bListViewResult = new Listes.ListeAvecBouton();
			this.vTextBoxErr = new VegaControl.VTextBox();
			this.vLabelIntro = new VegaControl.VLabel();
			this.vSplitContainerMain = new VegaControl.VSplitContainer();
			this.vButtonSave = new VegaControl.VButton();
			this.vButtonFromFile = new VegaControl.VButton();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.vButtonClose = new VegaControl.Templates.VButtonTemplate();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.vSplitContainerResult.Panel1.SuspendLayout();
			this.vSplitContainerResult.Panel2.SuspendLayout();
			this.vSplitContainerResult.SuspendLayout();
			this.vSplitContainerMain.Panel1.SuspendLayout();
			this.vSplitContainerMain.Panel2.SuspendLayout();
			this.vSplitContainerMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// vTextBoxQuery
			// 
			this.vTextBoxQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxQuery.BackColor = System.Drawing.SystemColors.Window;
			this.vTextBoxQuery.ForceColor = false;
			this.vTextBoxQuery.Location = new System.Drawing.Point(0, 0);
			this.vTextBoxQuery.Multiline = true;
			this.vTextBoxQuery.Name = "vTextBoxQuery";
			this.vTextBoxQuery.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.vTextBoxQuery.Size = new System.Drawing.Size(543, 38);
			this.vTextBoxQuery.TabIndex = 0;
			this.vTextBoxQuery.Text = "SELECT ";
			this.vToolTip.SetToolTip(this.vTextBoxQuery, "");
			this.vTextBoxQuery.TextChanged += new System.EventHandler(this.vTextBoxQuery_TextChanged);
			// 
			// vButtonExecute
			// 
			this.vButtonExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonExecute.IconSize = 32;
			this.vButtonExecute.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonExecute.ImageFromIconPack = "ToDo";
			this.vButtonExecute.Location = new System.Drawing.Point(468, 44);
			this.vButtonExecute.MultiLineLabel = true;
			this.vButtonExecute.Name = "vButtonExecute";
			this.vButtonExecute.Size = new System.Drawing.Size(75, 23);
			this.vButtonExecute.TabIndex = 1;
			this.vButtonExecute.Text = "&Exécuter";
			this.vToolTip.SetToolTip(this.vButtonExecute, "");
			this.vButtonExecute.UseVisualStyleBackColor = true;
			this.vButtonExecute.Click += new System.EventHandler(this.vButtonExecute_Click);
			// 
			// vButtonErase
			// 
			this.vButtonErase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonErase.IconSize = 32;
			this.vButtonErase.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonErase.ImageFromIconPack = "Annuler";
			this.vButtonErase.Location = new System.Drawing.Point(387, 44);
			this.vButtonErase.MultiLineLabel = true;
			this.vButtonErase.Name = "vButtonErase";
			this.vButtonErase.Size = new System.Drawing.Size(75, 23);
			this.vButtonErase.TabIndex = 2;
			this.vButtonErase.Text = "Eff&acer";
			this.vToolTip.SetToolTip(this.vButtonErase, "");
			this.vButtonErase.UseVisualStyleBackColor = true;
			this.vButtonErase.Click += new System.EventHandler(this.vButtonErase_Click);
			// 
			// vSplitContainerResult
			// 
			this.vSplitContainerResult.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainerResult.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainerResult.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainerResult.Name = "vSplitContainerResult";
			// 
			// vSplitContainerResult.Panel1
			// 
			this.vSplitContainerResult.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainerResult.Panel1.Controls.Add(this.bListViewResult);
			this.vToolTip.SetToolTip(this.vSplitContainerResult.Panel1, "");
			// 
			// vSplitContainerResult.Panel2
			// 
			this.vSplitContainerResult.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainerResult.Panel2.Controls.Add(this.vTextBoxErr);
			this.vToolTip.SetToolTip(this.vSplitContainerResult.Panel2, "");
			this.vSplitContainerResult.Panel2Collapsed = true;
			this.vSplitContainerResult.Size = new System.Drawing.Size(543, 90);
			this.vSplitContainerResult.SplitterDistance = 269;
			this.vSplitContainerResult.TabIndex = 4;
			this.vSplitContainerResult.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainerResult, "");
			// 
			// bListViewResult
			// 
			this.bListViewResult.ActiveLecture = false;
			this.bListViewResult.AllowDrop = true;
			this.bListViewResult.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bListViewResult.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListViewResult.BCreer = null;
			this.bListViewResult.BModifier = null;
			this.bListViewResult.BSelect = null;
			this.bListViewResult.BSupprimer = null;
			this.bListViewResult.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListViewResult.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListViewResult.ColorGrille = System.Drawing.Color.LightGray;
			this.bListViewResult.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.bListViewResult.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListViewResult.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.bListViewResult.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListViewResult.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bListViewResult.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListViewResult.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListViewResult.Location = new System.Drawing.Point(0, 0);
			this.bListViewResult.Name = "bListViewResult";
			this.bListViewResult.SelectNiveauTree = 0;
			this.bListViewResult.Size = new System.Drawing.Size(543, 90);
			this.bListViewResult.TabIndex = 0;
			this.bListViewResult.TailleHeader = 6;
			this.bListViewResult.Tailleligne = 4;
			this.vToolTip.SetToolTip(this.bListViewResult, "");
			this.bListViewResult.TreeColumn = null;
			this.bListViewResult.TypeFormSaisie = "";
			this.bListViewResult.ApresConstructionListe += new Listes.EventBrowse(this.bListViewResult_ApresConstructionListe);
			// 
			// vTextBoxErr
			// 
			this.vTextBoxErr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTextBoxErr.ForceColor = true;
			this.vTextBoxErr.ForeColor = System.Drawing.Color.DarkRed;
			this.vTextBoxErr.Location = new System.Drawing.Point(0, 0);
			this.vTextBoxErr.Multiline = true;
			this.vTextBoxErr.Name = "vTextBoxErr";
			this.vTextBoxErr.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.vTextBoxErr.Size = new System.Drawing.Size(96, 100);
			this.vTextBoxErr.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vTextBoxErr, "");
			// 
			// vLabelIntro
			// 
			this.vLabelIntro.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.vLabelIntro.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelIntro.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelIntro.Location = new System.Drawing.Point(12, 9);
			this.vLabelIntro.Name = "vLabelIntro";
			this.vLabelIntro.Size = new System.Drawing.Size(543, 37);
			this.vLabelIntro.TabIndex = 0;
			this.vLabelIntro.Text = "Ce module vous permet d'exécuter des requêtes SQL en lecture sur la base de données. Seules les requêtes de type \"Select\" sont autorisées. Une seule requête à la fois.";
			this.vToolTip.SetToolTip(this.vLabelIntro, "");
			// 
			// vSplitContainerMain
			// 
			this.vSplitContainerMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.vSplitContainerMain.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainerMain.Location = new System.Drawing.Point(12, 49);
			this.vSplitContainerMain.Name = "vSplitContainerMain";
			this.vSplitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainerMain.Panel1
			// 
			this.vSplitContainerMain.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainerMain.Panel1.Controls.Add(this.vButtonSave);
			this.vSplitContainerMain.Panel1.Controls.Add(this.vButtonFromFile);
			this.vSplitContainerMain.Panel1.Controls.Add(this.vButtonExecute);
			this.vSplitContainerMain.Panel1.Controls.Add(this.vTextBoxQuery);
			this.vSplitContainerMain.Panel1.Controls.Add(this.vButtonErase);
			this.vToolTip.SetToolTip(this.vSplitContainerMain.Panel1, "");
			// 
			// vSplitContainerMain.Panel2
			// 
			this.vSplitContainerMain.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainerMain.Panel2.Controls.Add(this.vSplitContainerResult);
			this.vToolTip.SetToolTip(this.vSplitContainerMain.Panel2, "");
			this.vSplitContainerMain.Size = new System.Drawing.Size(543, 176);
			this.vSplitContainerMain.SplitterDistance = 82;
			this.vSplitContainerMain.TabIndex = 1;
			this.vSplitContainerMain.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainerMain, "");
			// 
			// vButtonSave
			// 
			this.vButtonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonSave.Enabled = false;
			this.vButtonSave.IconSize = 32;
			this.vButtonSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonSave.ImageFromIconPack = "sauver";
			this.vButtonSave.Location = new System.Drawing.Point(136, 44);
			this.vButtonSave.MultiLineLabel = true;
			this.vButtonSave.Name = "vButtonSave";
			this.vButtonSave.Size = new System.Drawing.Size(101, 23);
			this.vButtonSave.TabIndex = 3;
			this.vButtonSave.Text = "Enregi&strer...";
			this.vToolTip.SetToolTip(this.vButtonSave, "");
			this.vButtonSave.UseVisualStyleBackColor = true;
			this.vButtonSave.Click += new System.EventHandler(this.vButtonSave_Click);
			// 
			// vButtonFromFile
			// 
			this.vButtonFromFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonFromFile.IconSize = 32;
			this.vButtonFromFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonFromFile.ImageFromIconPack = "disk";
			this.vButtonFromFile.Location = new System.Drawing.Point(0, 44);
			this.vButtonFromFile.MultiLineLabel = true;
			this.vButtonFromFile.Name = "vButtonFromFile";
			this.vButtonFromFile.Size = new System.Drawing.Size(130, 23);
			this.vButtonFromFile.TabIndex = 4;
			this.vButtonFromFile.Text = "A &partir d'un fichier...";
			this.vToolTip.SetToolTip(this.vButtonFromFile, "");
			this.vButtonFromFile.UseVisualStyleBackColor = true;
			this.vButtonFromFile.Click += new System.EventHandler(this.vButtonFromFile_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "sql.xml";
			this.openFileDialog1.Filter = "Archive de requêtes SQL|*.sql.xml";
			this.openFileDialog1.RestoreDirectory = true;
			this.openFileDialog1.Title = "Sélectionnez votre fichier de commande SQL";
			// 
			// vButtonClose
			// 
			this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
			this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonClose.IconSize = 32;
			this.vButtonClose.Image = null;
			this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonClose.ImageFromIconPack = "Fermer";
			this.vButtonClose.Location = new System.Drawing.Point(480, 231);
			this.vButtonClose.MultiLineLabel = true;
			this.vButtonClose.Name = "vButtonClose";
			this.vButtonClose.Size = new System.Drawing.Size(75, 23);
			this.vButtonClose.TabIndex = 1;
			this.vButtonClose.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
			this.vButtonClose.UseVisualStyleBackColor = true;
			this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "sql.xml";
			this.saveFileDialog1.FileName = "query";
			this.saveFileDialog1.Filter = "Archive de requêtes SQL|*.sql.xml";
			this.saveFileDialog1.RestoreDirectory = true;
			this.saveFileDialog1.Title = "Enregistrez votre fichier de commande SQL";
			// 
			// QueryLauncher
			// 
			this.AcceptButton = this.vButtonExecute;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vButtonClose;
			this.ClientSize = new System.Drawing.Size(567, 266);
			this.Controls.Add(this.vButtonClose);
			this.Controls.Add(this.vSplitContainerMain);
			this.Controls.Add(this.vLabelIntro);
			this.MinimumSize = new System.Drawing.Size(575, 300);
			this.Name = "QueryLauncher";
			this.Text = "Interrogation de la base de données";
			this.vToolTip.SetToolTip(this, "");
			this.vSplitContainerResult.Panel1.ResumeLayout(false);
			this.vSplitContainerResult.Panel2.ResumeLayout(false);
			this.vSplitContainerResult.Panel2.PerformLayout();
			this.vSplitContainerResult.ResumeLayout(false);
			this.vSplitContainerMain.Panel1.ResumeLayout(false);
			this.vSplitContainerMain.Panel1.PerformLayout();
			this.vSplitContainerMain.Panel2.ResumeLayout(false);
			this.vSplitContainerMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private VegaControl.VTextBox vTextBoxQuery;
		private VegaControl.VButton vButtonExecute;
		private VegaControl.VButton vButtonErase;
		private VegaControl.VSplitContainer vSplitContainerResult;
		private VegaControl.VTextBox vTextBoxErr;
		private VegaControl.VLabel vLabelIntro;
		private VegaControl.VSplitContainer vSplitContainerMain;
		private VegaControl.VButton vButtonFromFile;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private VegaControl.Templates.VButtonTemplate vButtonClose;
		private VegaControl.VButton vButtonSave;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private Listes.ListeAvecBouton bListViewResult;
	}
}
