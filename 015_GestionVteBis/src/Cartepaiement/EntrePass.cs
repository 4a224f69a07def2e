/*
 * A modal dialog asks for a card password and compares the entry with the expected value given to
 * the constructor. Valider closes it with OK only on an exact match. Otherwise it shows a
 * translated error and stays open. Annuler closes it with Cancel.
 */
namespace GestionVteBis.Cartepaiement {
  using LoadResources;
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;

  public class EntrePass: ObnoTor.VForm {
    private IContainer components;
    private VegaControl.Templates.VButtonTemplate vAnnuler;
    private VegaControl.Templates.VButtonTemplate vOk;
    private VegaControl.VTextBox vTextBox1;
    private VegaControl.VLabel vLabel1;

    /// <summary>
    /// Expected password. It is empty by default, so with the parameterless constructor only an
    /// empty entry matches.
    /// </summary>
    public string _Pass = "";

    public EntrePass() {
      InitializeComponent();
    }
    /// <summary>
    /// Chains to this() so the controls exist before the password is stored.
    /// </summary>
    public EntrePass(string Pass):this() {
      _Pass = Pass;
    }
    private void vAnnuler_Click(object sender,EventArgs e) {
      // The designer also gives vAnnuler DialogResult.Cancel, and it is the form's CancelButton,
      // so Escape ends here too.
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void vOk_Click(object sender,EventArgs e) {
      // The text box keeps every typed character as entered, so this case-sensitive comparison
      // matches the expected password exactly.
      if(_Pass==vTextBox1.Text) {
        DialogResult = DialogResult.OK;
        Close();
      } else {
        // None keeps the dialog open for another try. Because vOk's own DialogResult is None,
        // pressing Enter (AcceptButton) runs this check rather than closing the dialog.
        DialogResult = DialogResult.None;
        MessageBox.Show(this,LoadPack.Translate("Le mot de passe n'est pas correct"),LoadPack.Translate("Erreur de saisie"),MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Nettoyage des ressources utilisées.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if(disposing && (components!=null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur Windows Form
    /// <summary>
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent() {
      this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
      this.vOk = new VegaControl.Templates.VButtonTemplate();
      this.vTextBox1 = new VegaControl.VTextBox();
      this.vLabel1 = new VegaControl.VLabel();
      this.SuspendLayout();
      // 
      // vAnnuler
      // 
      this.vAnnuler.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.vAnnuler .ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
      this.vAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.vAnnuler.IconSize = 32;
      this.vAnnuler.Image = null;
      this.vAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vAnnuler.ImageFromIconPack = "Annuler";
      this.vAnnuler.Location = new System.Drawing.Point(242, 53);
      this.vAnnuler.MultiLineLabel = true;
      this.vAnnuler.Name = "vAnnuler";
      this.vAnnuler.Size = new System.Drawing.Size(75, 23);
      this.vAnnuler.TabIndex = 3;
      this.vAnnuler.Text = "&Annuler";
      this.vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
      this.vAnnuler.UseVisualStyleBackColor = true;
      this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
      // 
      // vOk
      // 
      this.vOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.vOk .ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ok;
      this.vOk.DialogResult = System.Windows.Forms.DialogResult.None;
      this.vOk.IconSize = 32;
      this.vOk.Image = null;
      this.vOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vOk.ImageFromIconPack = "Ok";
      this.vOk.Location = new System.Drawing.Point(161, 53);
      this.vOk.MultiLineLabel = true;
      this.vOk.Name = "vOk";
      this.vOk.Size = new System.Drawing.Size(75, 23);
      this.vOk.TabIndex = 2;
      this.vOk.Text = "&Valider";
      this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
      this.vOk.UseVisualStyleBackColor = true;
      this.vOk.Click += new System.EventHandler(this.vOk_Click);
      // 
      // vTextBox1
      // 
      this.vTextBox1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
      this.vTextBox1.ForceColor = false;
      this.vTextBox1.Location = new System.Drawing.Point(161, 19);
      this.vTextBox1.Name = "vTextBox1";
      this.vTextBox1.PasswordChar = '*';
      this.vTextBox1.Size = new System.Drawing.Size(156, 20);
      this.vTextBox1.TabIndex = 1;
      this.vToolTip.SetToolTip(this.vTextBox1, "");
      // 
      // vLabel1
      // 
      this.vLabel1.AutoSize = true;
      this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
      this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabel1.Location = new System.Drawing.Point(12, 22);
      this.vLabel1.Name = "vLabel1";
      this.vLabel1.Size = new System.Drawing.Size(124, 13);
      this.vLabel1.TabIndex = 0;
      this.vLabel1.Text = "Mot de passe de la carte";
      this.vToolTip.SetToolTip(this.vLabel1, "");
      // 
      // EntrePass
      // 
      this.AcceptButton = this.vOk;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.CancelButton = this.vAnnuler;
      this.ClientSize = new System.Drawing.Size(329, 88);
      this.Controls.Add(this.vLabel1);
      this.Controls.Add(this.vTextBox1);
      this.Controls.Add(this.vOk);
      this.Controls.Add(this.vAnnuler);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "EntrePass";
      this.Text = "Entrer le mot de passe client";
      this.vToolTip.SetToolTip(this, "");
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
