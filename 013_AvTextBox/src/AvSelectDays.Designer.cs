namespace AvTextBox
{
    partial class AvSelectDays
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

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vCheckBox0 = new VegaControl.VCheckBox();
            this.vCheckBox6 = new VegaControl.VCheckBox();
            this.vCheckBox5 = new VegaControl.VCheckBox();
            this.vCheckBox4 = new VegaControl.VCheckBox();
            this.vCheckBox3 = new VegaControl.VCheckBox();
            this.vCheckBox2 = new VegaControl.VCheckBox();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Controls.Add(this.vCheckBox0);
            this.vGroupBox1.Controls.Add(this.vCheckBox6);
            this.vGroupBox1.Controls.Add(this.vCheckBox5);
            this.vGroupBox1.Controls.Add(this.vCheckBox4);
            this.vGroupBox1.Controls.Add(this.vCheckBox3);
            this.vGroupBox1.Controls.Add(this.vCheckBox2);
            this.vGroupBox1.Controls.Add(this.vCheckBox1);
            this.vGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.MinimumSize = new System.Drawing.Size(337, 63);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(337, 63);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Jours de la semaine";
            // 
            // vCheckBox0
            // 
            this.vCheckBox0.AutoSize = true;
            this.vCheckBox0.Location = new System.Drawing.Point(188, 42);
            this.vCheckBox0.Name = "vCheckBox0";
            this.vCheckBox0.Size = new System.Drawing.Size(74, 17);
            this.vCheckBox0.TabIndex = 6;
            this.vCheckBox0.Text = "Dimanche";
            this.vCheckBox0.ImageFromIconPack = null;
            this.vCheckBox0.UseVisualStyleBackColor = true;
            // 
            // vCheckBox6
            // 
            this.vCheckBox6.AutoSize = true;
            this.vCheckBox6.Location = new System.Drawing.Point(101, 42);
            this.vCheckBox6.Name = "vCheckBox6";
            this.vCheckBox6.Size = new System.Drawing.Size(61, 17);
            this.vCheckBox6.TabIndex = 5;
            this.vCheckBox6.Text = "Samedi";
            this.vCheckBox6.ImageFromIconPack = null;
            this.vCheckBox6.UseVisualStyleBackColor = true;
            // 
            // vCheckBox5
            // 
            this.vCheckBox5.AutoSize = true;
            this.vCheckBox5.Location = new System.Drawing.Point(9, 42);
            this.vCheckBox5.Name = "vCheckBox5";
            this.vCheckBox5.Size = new System.Drawing.Size(68, 17);
            this.vCheckBox5.TabIndex = 4;
            this.vCheckBox5.Text = "Vendredi";
            this.vCheckBox5.ImageFromIconPack = null;
            this.vCheckBox5.UseVisualStyleBackColor = true;
            // 
            // vCheckBox4
            // 
            this.vCheckBox4.AutoSize = true;
            this.vCheckBox4.Location = new System.Drawing.Point(285, 19);
            this.vCheckBox4.Name = "vCheckBox4";
            this.vCheckBox4.Size = new System.Drawing.Size(51, 17);
            this.vCheckBox4.TabIndex = 3;
            this.vCheckBox4.Text = "Jeudi";
            this.vCheckBox4.ImageFromIconPack = null;
            this.vCheckBox4.UseVisualStyleBackColor = true;
            // 
            // vCheckBox3
            // 
            this.vCheckBox3.AutoSize = true;
            this.vCheckBox3.Location = new System.Drawing.Point(188, 19);
            this.vCheckBox3.Name = "vCheckBox3";
            this.vCheckBox3.Size = new System.Drawing.Size(67, 17);
            this.vCheckBox3.TabIndex = 2;
            this.vCheckBox3.Text = "Mercredi";
            this.vCheckBox3.ImageFromIconPack = null;
            this.vCheckBox3.UseVisualStyleBackColor = true;
            // 
            // vCheckBox2
            // 
            this.vCheckBox2.AutoSize = true;
            this.vCheckBox2.Location = new System.Drawing.Point(101, 19);
            this.vCheckBox2.Name = "vCheckBox2";
            this.vCheckBox2.Size = new System.Drawing.Size(52, 17);
            this.vCheckBox2.TabIndex = 1;
            this.vCheckBox2.Text = "Mardi";
            this.vCheckBox2.ImageFromIconPack = null;
            this.vCheckBox2.UseVisualStyleBackColor = true;
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.Location = new System.Drawing.Point(9, 19);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(52, 17);
            this.vCheckBox1.TabIndex = 0;
            this.vCheckBox1.Text = "Lundi";
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.UseVisualStyleBackColor = true;
            // 
            // AvSelectDays
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBox1);
            this.Name = "AvSelectDays";
            this.Size = new System.Drawing.Size(337, 63);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.VCheckBox vCheckBox0;
        private VegaControl.VCheckBox vCheckBox6;
        private VegaControl.VCheckBox vCheckBox5;
        private VegaControl.VCheckBox vCheckBox4;
        private VegaControl.VCheckBox vCheckBox3;
        private VegaControl.VCheckBox vCheckBox2;
        private VegaControl.VCheckBox vCheckBox1;



    }
}
