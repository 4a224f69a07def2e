using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using AvTextBox;
using LienSGBDM.UIs;
using VegaControl;

namespace GestionVteBis.Cartepaiement
{
    partial class ModifCartePaiement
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

        private void InitializeComponent()
        {
            this.vLabel5 = new VLabel();
            this.vPass2 = new SchemaTextBox();
            this.vPass1 = new SchemaTextBox();
            this.vLabel4 = new VLabel();
            this.vCodeBarre = new VTextBox();
            this.vLabel3 = new VLabel();
            this.vLabel2 = new VLabel();
            this.avDebut = new AvDate();
            this.vLabel6 = new VLabel();
            this.avRechClient = new AvRechFile();
            this.vLabel1 = new VLabel();
            this.vMontant = new SchemaNumericUpDown();
            this.vLabel7 = new VLabel();
            this.avValidite = new AvDateNull();
            this.avRechTypeCarte = new AvRechFile();
            this.vLabel8 = new VLabel();
            this.vSeparator1 = new VSeparator();
            this.vVendue = new VCheckBox();
            this.vVerrou = new VCheckBox();
            this.SuspendLayout();
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = SystemColors.Control;
            this.vLabel5.ForeColor = SystemColors.WindowText;
            this.vLabel5.Location = new Point(3, 217);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new Size(153, 21);
            this.vLabel5.TabIndex = 15;
            this.vLabel5.Text = "Confirmer le m&ot de passe ";
            this.vLabel5.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // vPass2
            // 
            this.vPass2.Champs = "code";
            this.vPass2.FileSchema = this.TableSchema;
            this.vPass2.ForceColor = false;
            this.vPass2.Location = new Point(162, 217);
            this.vPass2.Name = "vPass2";
            this.vPass2.PasswordChar = '*';
            this.vPass2.Size = new Size(246, 20);
            this.vPass2.SupportTransparency = false;
            this.vPass2.TabIndex = 16;
            this.vPass2.TextInterieur = "";
            // 
            // vPass1
            // 
            this.vPass1.Champs = "code";
            this.vPass1.FileSchema = this.TableSchema;
            this.vPass1.ForceColor = false;
            this.vPass1.Location = new Point(162, 191);
            this.vPass1.Name = "vPass1";
            this.vPass1.PasswordChar = '*';
            this.vPass1.Size = new Size(246, 20);
            this.vPass1.SupportTransparency = false;
            this.vPass1.TabIndex = 14;
            this.vPass1.TextInterieur = "";
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = SystemColors.Control;
            this.vLabel4.ForeColor = SystemColors.WindowText;
            this.vLabel4.Location = new Point(3, 191);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new Size(153, 21);
            this.vLabel4.TabIndex = 13;
            this.vLabel4.Text = "&Mot de passe";
            this.vLabel4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // vCodeBarre
            // 
            this.vCodeBarre.ForceColor = false;
            this.vCodeBarre.Location = new Point(162, 148);
            this.vCodeBarre.Name = "vCodeBarre";
            this.vCodeBarre.Size = new Size(246, 20);
            this.vCodeBarre.SupportTransparency = false;
            this.vCodeBarre.TabIndex = 11;
            this.vCodeBarre.TextInterieur = "";
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = SystemColors.Control;
            this.vLabel3.ForeColor = SystemColors.WindowText;
            this.vLabel3.Location = new Point(3, 147);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new Size(153, 21);
            this.vLabel3.TabIndex = 10;
            this.vLabel3.Text = "&Code barres de la carte";
            this.vLabel3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = SystemColors.Control;
            this.vLabel2.ForeColor = SystemColors.WindowText;
            this.vLabel2.Location = new Point(3, 67);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new Size(153, 21);
            this.vLabel2.TabIndex = 4;
            this.vLabel2.Text = "&Date de début";
            this.vLabel2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // avDebut
            // 
            this.avDebut.BackColor = SystemColors.Control;
            this.avDebut.DateMin = null;
            this.avDebut.Location = new Point(162, 67);
            this.avDebut.Name = "avDebut";
            this.avDebut.Size = new Size(125, 21);
            this.avDebut.TabIndex = 5;
            this.vToolTip.SetToolTip(this.avDebut, "Date de début de validité de la carte");
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = SystemColors.Control;
            this.vLabel6.ForeColor = SystemColors.WindowText;
            this.vLabel6.Location = new Point(3, 121);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new Size(153, 21);
            this.vLabel6.TabIndex = 8;
            this.vLabel6.Text = "&Client";
            this.vLabel6.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // avRechClient
            // 
            this.avRechClient.BackColor = SystemColors.Control;
            this.avRechClient.FormSize = new Size(0, 0);
            this.avRechClient.IgnoreRef = "";
            this.avRechClient.Location = new Point(162, 121);
            this.avRechClient.MaxLength = 0;
            this.avRechClient.Name = "avRechClient";
            this.avRechClient.Size = new Size(246, 23);
            this.avRechClient.TabIndex = 9;
            this.avRechClient.TableToUse = AvRechFile.table.membre;
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = SystemColors.Control;
            this.vLabel1.ForeColor = SystemColors.WindowText;
            this.vLabel1.Location = new Point(3, 94);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new Size(153, 21);
            this.vLabel1.TabIndex = 6;
            this.vLabel1.Text = "&Montant";
            this.vLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // vMontant
            // 
            this.vMontant.BackColor = SystemColors.Window;
            this.vMontant.Champs = "valeur";
            this.vMontant.Enabled = false;
            this.vMontant.FileSchema = this.TableSchema;
            this.vMontant.ForeColor = SystemColors.WindowText;
            this.vMontant.Location = new Point(162, 94);
            this.vMontant.Name = "vMontant";
            this.vMontant.Size = new Size(125, 21);
            this.vMontant.TabIndex = 7;
            // 
            // vLabel7
            // 
            this.vLabel7.BackColor = SystemColors.Control;
            this.vLabel7.ForeColor = SystemColors.WindowText;
            this.vLabel7.Location = new Point(3, 39);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new Size(153, 21);
            this.vLabel7.TabIndex = 2;
            this.vLabel7.Text = "Date de v&alidité";
            this.vLabel7.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // avValidite
            // 
            this.avValidite.BackColor = SystemColors.Control;
            this.avValidite.IsUsed = false;
            this.avValidite.Location = new Point(162, 38);
            this.avValidite.Name = "avValidite";
            this.avValidite.Size = new Size(125, 22);
            this.avValidite.TabIndex = 3;
            // 
            // avRechTypeCarte
            // 
            this.avRechTypeCarte.BackColor = SystemColors.Control;
            this.avRechTypeCarte.FormSize = new Size(0, 0);
            this.avRechTypeCarte.IgnoreRef = "";
            this.avRechTypeCarte.Location = new Point(162, 12);
            this.avRechTypeCarte.MaxLength = 0;
            this.avRechTypeCarte.Name = "avRechTypeCarte";
            this.avRechTypeCarte.Size = new Size(272, 23);
            this.avRechTypeCarte.TabIndex = 1;
            this.avRechTypeCarte.TableToUse = AvRechFile.table.cp_param;
            this.avRechTypeCarte.DataValidated += new System.EventHandler(this.avRechTypeCarte_DataValidated);
            // 
            // vLabel8
            // 
            this.vLabel8.BackColor = SystemColors.Control;
            this.vLabel8.ForeColor = SystemColors.WindowText;
            this.vLabel8.Location = new Point(3, 12);
            this.vLabel8.Name = "vLabel8";
            this.vLabel8.Size = new Size(153, 21);
            this.vLabel8.TabIndex = 0;
            this.vLabel8.Text = "&Type de carte";
            this.vLabel8.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = SystemColors.Control;
            this.vSeparator1.ColorEnd = SystemColors.Control;
            this.vSeparator1.ColorStart = SystemColors.Control;
            this.vSeparator1.Location = new Point(6, 175);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new Size(402, 10);
            this.vSeparator1.TabIndex = 12;
            this.vSeparator1.TabStop = false;
            // 
            // vVendue
            // 
            this.vVendue.AutoSize = true;
            this.vVendue.BackColor = SystemColors.Control;
            this.vVendue.Enabled = false;
            this.vVendue.ImageFromIconPack = null;
            this.vVendue.Location = new Point(162, 243);
            this.vVendue.Name = "vVendue";
            this.vVendue.Size = new Size(63, 17);
            this.vVendue.TabIndex = 17;
            this.vVendue.Text = "Vendue";
            this.vVendue.UseVisualStyleBackColor = true;
            // 
            // vVerrou
            // 
            this.vVerrou.AutoSize = true;
            this.vVerrou.BackColor = SystemColors.Control;
            this.vVerrou.Enabled = false;
            this.vVerrou.ImageFromIconPack = null;
            this.vVerrou.Location = new Point(321, 243);
            this.vVerrou.Name = "vVerrou";
            this.vVerrou.Size = new Size(75, 17);
            this.vVerrou.TabIndex = 18;
            this.vVerrou.Text = "Verrouillée";
            this.vVerrou.UseVisualStyleBackColor = true;
            // 
            // ModifCartePaiement
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.vVerrou);
            this.Controls.Add(this.vVendue);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vLabel8);
            this.Controls.Add(this.avRechTypeCarte);
            this.Controls.Add(this.avValidite);
            this.Controls.Add(this.vLabel7);
            this.Controls.Add(this.vMontant);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vPass2);
            this.Controls.Add(this.vPass1);
            this.Controls.Add(this.vLabel4);
            this.Controls.Add(this.vCodeBarre);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.avDebut);
            this.Controls.Add(this.vLabel6);
            this.Controls.Add(this.avRechClient);
            this.Controls.Add(this.vLabel5);
            this.Name = "ModifCartePaiement";
            this.Size = new Size(419, 272);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private VLabel vLabel5;
        private SchemaTextBox vPass2;
        private SchemaTextBox vPass1;
        private VLabel vLabel4;
        private VTextBox vCodeBarre;
        private VLabel vLabel3;
        private VLabel vLabel2;
        private AvDate avDebut;
        private VLabel vLabel6;
        private AvRechFile avRechClient;
        private VLabel vLabel1;
        private SchemaNumericUpDown vMontant;
        private VLabel vLabel7;
        private AvDateNull avValidite;
        private AvRechFile avRechTypeCarte;
        private VLabel vLabel8;
        private VSeparator vSeparator1;
        private VCheckBox vVendue;
        private VCheckBox vVerrou;
    }
}
