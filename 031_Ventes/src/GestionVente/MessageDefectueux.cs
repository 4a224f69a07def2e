/*
 * Edits the libelle (note) of a DetVte sale line for a defective article or an article discount.
 * The user can pick a preset reason or type free text. The constructor builds the reason list from
 * the user parameter "ParamsNoteNote". "ParamsNoteLibre" decides whether free typing is allowed.
 * Choosing a reason copies it into the text box. Valider writes the text back to the line, and
 * FormClosing refuses to close while the line's libelle is empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using VegaControl;
using VegaControl.Templates;
using evroBex;

namespace Ventes.GestionVente
{
    public class MessageDefectueux : VForm
    {
        MetierDebit.DetVte _newDetvte;
        private IContainer components;
        private VButtonTemplate vAnnuler;
        private VButtonTemplate vOk;
        private VLabel vLabel1;
        private VTextBox vTextBox1;
        private VLabel vLabel2;
        private VComboBox vRaison;

        public MessageDefectueux()
        {
            InitializeComponent();
        }
        public MessageDefectueux(MetierDebit.DetVte Detvte)
            : this()
        {
            _newDetvte = Detvte;
            vTextBox1.Text = Detvte.Libelle;
            // Surrounding separators are stripped so that the split yields no empty first or last
            // entries. For example, " Casse; Rayure |" becomes "Casse; Rayure", then the entries
            // "Casse" and "Rayure".
            string choix = Parametre.CurrentUser.Params.GetString("ParamsNoteNote").Trim().Trim(";,|".ToCharArray()).Trim();
            // Free text is allowed when the parameter permits it, or when no preset reasons exist,
            // since otherwise nothing could be entered.
            vTextBox1.Enabled = Parametre.CurrentUser.Params.GetBool("ParamsNoteLibre") || choix == "";

            string[] s = choix.Split('|', ';');
            if(Parametre.CurrentUser.Params.GetBool("ParamsNoteLibre"))
            {
                vRaison.Items.Add(LoadResources.LoadPack.Translate("Saisie libre"));
                // Selecting this entry fires vRaison_SelectedIndexChanged, which ignores "Saisie
                // libre", so the existing libelle stays in the box.
                vRaison.SelectedIndex = 0;
            }
            for (int i = 0; i < s.Length; i++)
            {
                s[i] = s[i].Trim();
            }

            vRaison.Items.AddRange(s);
            if(!Parametre.CurrentUser.Params.GetBool("ParamsNoteLibre"))
            {
                vRaison.DropDownStyle=ComboBoxStyle.DropDownList;
            }
            // With an empty list, Split returns one empty string, and the combo is disabled so
            // that blank entry can't be picked.
            vRaison.Enabled = choix != "";

            vLabel1.Text = vLabel1.Text.Trim() + " " + Detvte.FormatDescriptif(); 

        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vOk_Click(object sender, EventArgs e)
        {
            // An empty text keeps the dialog open and leaves the line untouched.
            if (vTextBox1.Text == "")
            {

                new ObnoTor.VCtrlHotSpot(vTextBox1, 150994945);
                return;
            }
            if(_newDetvte!=null)
             _newDetvte.Libelle = vTextBox1.Text;
            Close();
        }

        private void vRaison_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (vRaison.Text.Trim() != "" && vRaison.Text.Trim() != LoadResources.LoadPack.Translate("Saisie libre"))
                vTextBox1.Text = vRaison.Text.Trim();
        }

        private void MessageDefectueux_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This also runs for Annuler, which does not write the text back. A line whose libelle
            // is already empty therefore can't be closed until a note is validated. With the
            // parameterless constructor there is no line, so the check is skipped.
            if (_newDetvte != null && _newDetvte.Libelle == "")
            {
                MessageBox.Show(this.FindForm(), LoadResources.LoadPack.Translate("La saisie est obligatoire"), LoadResources.LoadPack.Translate("Alerte"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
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

        private void InitializeComponent()
        {
            this.vOk = new VButtonTemplate();
            this.vAnnuler = new VButtonTemplate();
            this.vRaison = new VComboBox();
            this.vLabel2 = new VLabel();
            this.vTextBox1 = new VTextBox();
            this.vLabel1 = new VLabel();
            this.SuspendLayout();
            // 
            // vOk
            // 
            this.vOk.ButtonTemplate = VButtonTemplateType.Ok;
            this.vOk.Location = new Point(403, 199);
            this.vOk.Name = "vOk";
            this.vOk.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new EventHandler(this.vOk_Click);
            // 
            // vAnnuler
            // 
            this.vAnnuler.ButtonTemplate = VButtonTemplateType.Annuler;
            this.vAnnuler.Location = new Point(484, 199);
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new EventHandler(this.vAnnuler_Click);
            // 
            // vRaison
            // 
            this.vRaison.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            this.vRaison.BackColor_ligne2 = SystemColors.Window;
            this.vRaison.DrawMode = DrawMode.OwnerDrawFixed;
            this.vRaison.ForeColor_ligne1 = SystemColors.WindowText;
            this.vRaison.ForeColor_ligne2 = SystemColors.WindowText;
            this.vRaison.FormattingEnabled = true;
            this.vRaison.Location = new Point(15, 32);
            this.vRaison.Name = "vRaison";
            this.vRaison.Size = new Size(544, 21);
            this.vRaison.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vRaison, "");
            this.vRaison.SelectedIndexChanged += new EventHandler(this.vRaison_SelectedIndexChanged);
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.vLabel2.AutoSize = true;
            this.vLabel2.Location = new Point(12, 204);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new Size(173, 13);
            this.vLabel2.TabIndex = 4;
            this.vLabel2.Text = "Ctrl + Enter pour retourner à la ligne";
            this.vLabel2.TextAlign = ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // vTextBox1
            // 
            this.vTextBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new Point(15, 59);
            this.vTextBox1.MaxLength = 256;
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new Size(544, 134);
            this.vTextBox1.SupportTransparency = false;
            this.vTextBox1.TabIndex = 1;
            this.vTextBox1.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBox1, "");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = SystemColors.Control;
            this.vLabel1.ForeColor = SystemColors.WindowText;
            this.vLabel1.Location = new Point(12, 16);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new Size(271, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Informations sur l'article défectueux ou la remise article : ";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // MessageDefectueux
            // 
            this.AcceptButton = this.vOk;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new Size(571, 234);
            this.Controls.Add(this.vRaison);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vTextBox1);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vOk);
            this.Controls.Add(this.vAnnuler);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "MessageDefectueux";
            this.Text = "Note sur l'article défectueux ou la remise article";
            this.vToolTip.SetToolTip(this, "");
            this.FormClosing += new FormClosingEventHandler(this.MessageDefectueux_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
