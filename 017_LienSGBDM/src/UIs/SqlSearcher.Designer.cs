using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LienSGBDM.UIs
{
  partial class SqlSearcher
  {
    /// <summary> 
    /// Variable nécessaire au concepteur.
    /// </summary>
    private IContainer components = null;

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
      this.vTextBox1 = new VegaControl.VTextBox();
      this.vExplainations1 = new VegaControl.Templates.VExplainations();
      this.vLabel1 = new VegaControl.VLabel();
      this.webBrowser1 = new VegaControl.VWebBrowser();
      this.panel1 = new VegaControl.VPanel();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // vTextBox1
      // 
      this.vTextBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
      this.vTextBox1.ForceColor = false;
      this.vTextBox1.Location = new Point(67, 48);
      this.vTextBox1.Name = "vTextBox1";
      this.vTextBox1.Size = new Size(450, 20);
      this.vTextBox1.TabIndex = ((int)(2));
      this.vTextBox1.PressTabKey += new EventHandler<VegaControl.VTextBox.EventArgTab>(this.vTextBox1_PressTabKey);
      // 
      // vExplainations1
      // 
      this.vExplainations1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
      this.vExplainations1.BackColor = SystemColors.Control;
      this.vExplainations1.ColorFix = true;
      this.vExplainations1.ForeColor = SystemColors.Highlight;
      this.vExplainations1.Image = null;
      this.vExplainations1.ImageAlign = ContentAlignment.TopLeft;
      this.vExplainations1.Location = new Point(0, 0);
      this.vExplainations1.Name = "vExplainations1";
      this.vExplainations1.Size = new Size(517, 45);
      this.vExplainations1.TabIndex = ((int)(0));
      this.vExplainations1.Text = "Entrez votre recherche ci-dessous, tous les mots clés entrés figureront dans les ré" +
    "ponses, les groupes de mots clés indissociables sont indiqués avec des guillemets" +
    ".";
      this.vExplainations1.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // vLabel1
      // 
      this.vLabel1.AutoSize = true;
      this.vLabel1.BackColor = SystemColors.Control;
      this.vLabel1.ForeColor = SystemColors.WindowText;
      this.vLabel1.Location = new Point(3, 51);
      this.vLabel1.Name = "vLabel1";
      this.vLabel1.Size = new Size(58, 13);
      this.vLabel1.TabIndex = ((int)(1));
      this.vLabel1.Text = "&Mots clés :";
      // 
      // webBrowser1
      // 
      this.webBrowser1.AllowWebBrowserDrop = false;
      this.webBrowser1.Dock = DockStyle.Fill;
      this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
      this.webBrowser1.Location = new Point(0, 0);
      this.webBrowser1.MinimumSize = new Size(20, 20);
      this.webBrowser1.Name = "webBrowser1";
      this.webBrowser1.Size = new Size(513, 166);
      this.webBrowser1.TabIndex = ((int)(0));
      this.webBrowser1.WebBrowserShortcutsEnabled = false;
      this.webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
      // 
      // panel1
      // 
      this.panel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
      this.panel1.BorderStyle = BorderStyle.Fixed3D;
      this.panel1.Controls.Add(this.webBrowser1);
      this.panel1.Location = new Point(0, 74);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(517, 170);
      this.panel1.TabIndex = ((int)(3));
      // 
      // SqlSearcher
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.vLabel1);
      this.Controls.Add(this.vExplainations1);
      this.Controls.Add(this.vTextBox1);
      this.Name = "SqlSearcher";
      this.Size = new Size(517, 244);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private VegaControl.VTextBox vTextBox1;
    private VegaControl.Templates.VExplainations vExplainations1;
    private VegaControl.VLabel vLabel1;
    private VegaControl.VWebBrowser webBrowser1;
    private VegaControl.VPanel panel1;
  }
}
