/*
 * Dialog that edits a TOptionRS232 in place. The constructor loads the three enum types into their
 * combos and lists the machine's serial ports. It then selects the option's current values, adding
 * a port name or baud rate to its list when it is missing. Valider writes every control back into
 * the same object before closing, and Annuler only closes.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;

namespace Port
{
  #region SaisieParamRS232

  public class SaisieParamRS232 : ObnoTor.VForm
  {
    TOptionRS232 _OptionRS232;
    private System.ComponentModel.IContainer components = null;
    private VegaControl.VGroupBox vGroupBox1;
    private VegaControl.Templates.VButtonTemplate vCancel;
    private VegaControl.Templates.VButtonTemplate vOk;
    private VegaControl.VLabel vLabel1;
    private VegaControl.VComboBox vVitessse;
    private VegaControl.VLabel vLabel3;
    private VegaControl.VLabel vLabel2;
    private VegaControl.AvComboBoxEnum vParite;
    private VegaControl.VComboBox vName;
    private VegaControl.VLabel vLabel5;
    private VegaControl.VLabel vLabel4;
    private VegaControl.VComboBox vNbBit;
    private VegaControl.AvComboBoxEnum vNbStop;
    private VegaControl.AvComboBoxEnum vFlux;
    private VegaControl.VLabel vLabel6;
    private VegaControl.VNumericUpDown vTimeout;
    private VegaControl.VLabel vLabel7;

    public SaisieParamRS232()
    {
      this.InitializeComponent();
    }

    public SaisieParamRS232(TOptionRS232 OptionRS232)
      : this()
    {
      vParite.Enumeration = typeof(System.IO.Ports.Parity).AssemblyQualifiedName;
      vNbStop.Enumeration = typeof(System.IO.Ports.StopBits).AssemblyQualifiedName;
      vFlux.Enumeration = typeof(System.IO.Ports.Handshake).AssemblyQualifiedName;
      _OptionRS232 = OptionRS232;
      // Names are upper-cased here and in the port list so that IndexOf matches them. This line
      // changes the option as soon as the dialog opens, even if it is then cancelled.
      _OptionRS232.PortName = _OptionRS232.PortName.ToUpper();
      foreach (string os in System.IO.Ports.SerialPort.GetPortNames())
        vName.Items.Add(os.ToUpper());
      // Example: a saved "com9" that is not present now is added as "COM9", so the selection below
      // does not fall to -1.
      if (vName.Items.IndexOf(_OptionRS232.PortName) < 0)
        vName.Items.Add(_OptionRS232.PortName);
      vName.SelectedIndex = vName.Items.IndexOf(_OptionRS232.PortName);
      // A speed not in the preset list, such as 250000, is appended so it can still be shown as
      // selected.
      if (vVitessse.Items.IndexOf(_OptionRS232.BaudRate.ToString()) < 0)
        vVitessse.Items.Add(_OptionRS232.BaudRate.ToString());
      vVitessse.SelectedIndex = vVitessse.Items.IndexOf(_OptionRS232.BaudRate.ToString());
      vParite.SelectedItem = _OptionRS232.Parity;
      // Only "7" and "8" are listed, so any other DataBits gives index -1 and leaves the combo
      // with no selection.
      vNbBit.SelectedIndex = vNbBit.Items.IndexOf(_OptionRS232.DataBits.ToString());
      vNbStop.SelectedItem = _OptionRS232.StopBits;
      vFlux.SelectedItem = _OptionRS232.Handshake;
      vTimeout.ValueInt = _OptionRS232.TimeOut;
    }

    private void vCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void vOk_Click(object sender, EventArgs e)
    {
      // vName is not a drop-down list, so a name typed by hand is accepted as it stands.
      _OptionRS232.PortName = vName.Text.ToUpper();
      // A speed typed rather than picked leaves SelectedIndex at -1, so it is read from the text.
      int vitesse;
      if (vVitessse.SelectedIndex >= 0 && vVitessse.SelectedIndex < vVitessse.Items.Count)
        _OptionRS232.BaudRate = Convert.ToInt32(vVitessse.Items[vVitessse.SelectedIndex]);
      else if (int.TryParse(vVitessse.Text, out vitesse))
        _OptionRS232.BaudRate = vitesse;
      _OptionRS232.Parity = (System.IO.Ports.Parity)vParite.SelectedItem;
      // With nothing selected, DataBits keeps its previous value.
      if (vNbBit.SelectedIndex >= 0 && vNbBit.SelectedIndex < vNbBit.Items.Count)
        _OptionRS232.DataBits = Convert.ToInt32(vNbBit.Items[vNbBit.SelectedIndex]);
      _OptionRS232.StopBits = (System.IO.Ports.StopBits)vNbStop.SelectedItem;
      _OptionRS232.Handshake = (System.IO.Ports.Handshake)vFlux.SelectedItem;
      _OptionRS232.TimeOut = vTimeout.ValueInt;
      this.Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// The buttons carry DialogResult values and are set as AcceptButton and CancelButton, so Enter
    /// triggers Valider and Escape triggers Annuler.
    /// </summary>
    private void InitializeComponent()
    {
      this.vGroupBox1 = new VegaControl.VGroupBox();
      this.vTimeout = new VegaControl.VNumericUpDown();
      this.vLabel7 = new VegaControl.VLabel();
      this.vFlux = new VegaControl.AvComboBoxEnum();
      this.vLabel6 = new VegaControl.VLabel();
      this.vNbBit = new VegaControl.VComboBox();
      this.vNbStop = new VegaControl.AvComboBoxEnum();
      this.vLabel5 = new VegaControl.VLabel();
      this.vLabel4 = new VegaControl.VLabel();
      this.vVitessse = new VegaControl.VComboBox();
      this.vLabel3 = new VegaControl.VLabel();
      this.vLabel2 = new VegaControl.VLabel();
      this.vParite = new VegaControl.AvComboBoxEnum();
      this.vName = new VegaControl.VComboBox();
      this.vLabel1 = new VegaControl.VLabel();
      this.vCancel = new VegaControl.Templates.VButtonTemplate();
      this.vOk = new VegaControl.Templates.VButtonTemplate();
      this.vGroupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // vGroupBox1
      // 
      this.vGroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
      this.vGroupBox1.Controls.Add(this.vTimeout);
      this.vGroupBox1.Controls.Add(this.vLabel7);
      this.vGroupBox1.Controls.Add(this.vFlux);
      this.vGroupBox1.Controls.Add(this.vLabel6);
      this.vGroupBox1.Controls.Add(this.vNbBit);
      this.vGroupBox1.Controls.Add(this.vNbStop);
      this.vGroupBox1.Controls.Add(this.vLabel5);
      this.vGroupBox1.Controls.Add(this.vLabel4);
      this.vGroupBox1.Controls.Add(this.vVitessse);
      this.vGroupBox1.Controls.Add(this.vLabel3);
      this.vGroupBox1.Controls.Add(this.vLabel2);
      this.vGroupBox1.Controls.Add(this.vParite);
      this.vGroupBox1.Controls.Add(this.vName);
      this.vGroupBox1.Controls.Add(this.vLabel1);
      this.vGroupBox1.Location = new System.Drawing.Point(12, 12);
      this.vGroupBox1.Name = "vGroupBox1";
      this.vGroupBox1.Size = new System.Drawing.Size(268, 201);
      this.vGroupBox1.TabIndex = 0;
      this.vGroupBox1.TabStop = false;
      this.vToolTip.SetToolTip(this.vGroupBox1, "");
      // 
      // vTimeout
      // 
      this.vTimeout.BackColor = System.Drawing.SystemColors.Window;
      this.vTimeout.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vTimeout.Increment = 1M;
      this.vTimeout.Location = new System.Drawing.Point(141, 175);
      this.vTimeout.Maximum = 1000000000M;
      this.vTimeout.Minimum = 0M;
      this.vTimeout.Name = "vTimeout";
      this.vTimeout.SelectionLength = 0;
      this.vTimeout.SelectionStart = 0;
      this.vTimeout.Size = new System.Drawing.Size(121, 21);
      this.vTimeout.TabIndex = 13;
      this.vToolTip.SetToolTip(this.vTimeout, "");
      this.vTimeout.Value = 0M;
      this.vTimeout.ValueDouble = 0D;
      this.vTimeout.ValueInt = 0;
      // 
      // vLabel7
      // 
      this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
      this.vLabel7.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabel7.Location = new System.Drawing.Point(6, 175);
      this.vLabel7.Name = "vLabel7";
      this.vLabel7.Size = new System.Drawing.Size(119, 21);
      this.vLabel7.TabIndex = 12;
      this.vLabel7.Text = "Ti&me out";
      this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vToolTip.SetToolTip(this.vLabel7, "");
      // 
      // vFlux
      // 
      this.vFlux.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
      this.vFlux.BackColor_ligne2 = System.Drawing.SystemColors.Window;
      this.vFlux.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.vFlux.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.vFlux.Enumeration = "";
      this.vFlux.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.vFlux.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.vFlux.FormattingEnabled = true;
      this.vFlux.Location = new System.Drawing.Point(141, 148);
      this.vFlux.Name = "vFlux";
      this.vFlux.Size = new System.Drawing.Size(121, 21);
      this.vFlux.TabIndex = 11;
      this.vToolTip.SetToolTip(this.vFlux, "");
      // 
      // vLabel6
      // 
      this.vLabel6.AutoSize = true;
      this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
      this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabel6.Location = new System.Drawing.Point(6, 151);
      this.vLabel6.Name = "vLabel6";
      this.vLabel6.Size = new System.Drawing.Size(80, 13);
      this.vLabel6.TabIndex = 10;
      this.vLabel6.Text = "&Contrôle de flux";
      this.vToolTip.SetToolTip(this.vLabel6, "");
      // 
      // vNbBit
      // 
      this.vNbBit.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
      this.vNbBit.BackColor_ligne2 = System.Drawing.SystemColors.Window;
      this.vNbBit.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.vNbBit.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.vNbBit.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.vNbBit.FormattingEnabled = true;
      this.vNbBit.Items.AddRange(new object[] {
            "7",
            "8"});
      this.vNbBit.Location = new System.Drawing.Point(141, 94);
      this.vNbBit.Name = "vNbBit";
      this.vNbBit.Size = new System.Drawing.Size(121, 21);
      this.vNbBit.TabIndex = 7;
      this.vToolTip.SetToolTip(this.vNbBit, "");
      // 
      // vNbStop
      // 
      this.vNbStop.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
      this.vNbStop.BackColor_ligne2 = System.Drawing.SystemColors.Window;
      this.vNbStop.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.vNbStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.vNbStop.Enumeration = "";
      this.vNbStop.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.vNbStop.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.vNbStop.FormattingEnabled = true;
      this.vNbStop.Location = new System.Drawing.Point(141, 121);
      this.vNbStop.Name = "vNbStop";
      this.vNbStop.Size = new System.Drawing.Size(121, 21);
      this.vNbStop.TabIndex = 9;
      this.vToolTip.SetToolTip(this.vNbStop, "");
      // 
      // vLabel5
      // 
      this.vLabel5.AutoSize = true;
      this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
      this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabel5.Location = new System.Drawing.Point(6, 124);
      this.vLabel5.Name = "vLabel5";
      this.vLabel5.Size = new System.Drawing.Size(57, 13);
      this.vLabel5.TabIndex = 8;
      this.vLabel5.Text = "Bit de &stop";
      this.vToolTip.SetToolTip(this.vLabel5, "");
      // 
      // vLabel4
      // 
      this.vLabel4.AutoSize = true;
      this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
      this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabel4.Location = new System.Drawing.Point(6, 97);
      this.vLabel4.Name = "vLabel4";
      this.vLabel4.Size = new System.Drawing.Size(73, 13);
      this.vLabel4.TabIndex = 6;
      this.vLabel4.Text = "Nombre de &bit";
      this.vToolTip.SetToolTip(this.vLabel4, "");
      // 
      // vVitessse
      // 
      this.vVitessse.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
      this.vVitessse.BackColor_ligne2 = System.Drawing.SystemColors.Window;
      this.vVitessse.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.vVitessse.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.vVitessse.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.vVitessse.FormattingEnabled = true;
      this.vVitessse.Items.AddRange(new object[] {
            "75",
            "110",
            "134",
            "150",
            "300",
            "600",
            "1200",
            "1800",
            "2400",
            "4800",
            "7200",
            "9600",
            "14400",
            "19200",
            "38400",
            "57600",
            "115200",
            "128000"});
      this.vVitessse.Location = new System.Drawing.Point(141, 40);
      this.vVitessse.Name = "vVitessse";
      this.vVitessse.Size = new System.Drawing.Size(121, 21);
      this.vVitessse.TabIndex = 3;
      this.vToolTip.SetToolTip(this.vVitessse, "");
      // 
      // vLabel3
      // 
      this.vLabel3.AutoSize = true;
      this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
      this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabel3.Location = new System.Drawing.Point(6, 70);
      this.vLabel3.Name = "vLabel3";
      this.vLabel3.Size = new System.Drawing.Size(34, 13);
      this.vLabel3.TabIndex = 4;
      this.vLabel3.Text = "&Parité";
      this.vToolTip.SetToolTip(this.vLabel3, "");
      // 
      // vLabel2
      // 
      this.vLabel2.AutoSize = true;
      this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
      this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabel2.Location = new System.Drawing.Point(6, 43);
      this.vLabel2.Name = "vLabel2";
      this.vLabel2.Size = new System.Drawing.Size(41, 13);
      this.vLabel2.TabIndex = 2;
      this.vLabel2.Text = "Vi&tesse";
      this.vToolTip.SetToolTip(this.vLabel2, "");
      // 
      // vParite
      // 
      this.vParite.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
      this.vParite.BackColor_ligne2 = System.Drawing.SystemColors.Window;
      this.vParite.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.vParite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.vParite.Enumeration = "";
      this.vParite.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.vParite.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.vParite.FormattingEnabled = true;
      this.vParite.Location = new System.Drawing.Point(141, 67);
      this.vParite.Name = "vParite";
      this.vParite.Size = new System.Drawing.Size(121, 21);
      this.vParite.TabIndex = 5;
      this.vToolTip.SetToolTip(this.vParite, "");
      // 
      // vName
      // 
      this.vName.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
      this.vName.BackColor_ligne2 = System.Drawing.SystemColors.Window;
      this.vName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.vName.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.vName.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.vName.FormattingEnabled = true;
      this.vName.Location = new System.Drawing.Point(141, 13);
      this.vName.Name = "vName";
      this.vName.Size = new System.Drawing.Size(121, 21);
      this.vName.TabIndex = 1;
      this.vToolTip.SetToolTip(this.vName, "");
      // 
      // vLabel1
      // 
      this.vLabel1.AutoSize = true;
      this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
      this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabel1.Location = new System.Drawing.Point(6, 16);
      this.vLabel1.Name = "vLabel1";
      this.vLabel1.Size = new System.Drawing.Size(65, 13);
      this.vLabel1.TabIndex = 0;
      this.vLabel1.Text = "&Nom du port";
      this.vToolTip.SetToolTip(this.vLabel1, "");
      // 
      // vCancel
      // 
      this.vCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.vCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
      this.vCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.vCancel.IconSize = 32;
      this.vCancel.Image = null;
      this.vCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vCancel.ImageFromIconPack = "Annuler";
      this.vCancel.Location = new System.Drawing.Point(205, 219);
      this.vCancel.MultiLineLabel = true;
      this.vCancel.Name = "vCancel";
      this.vCancel.Size = new System.Drawing.Size(75, 23);
      this.vCancel.TabIndex = 2;
      this.vCancel.Text = "&Annuler";
      this.vToolTip.SetToolTip(this.vCancel, "Annule la modification des données et revient aux valeurs précédentes");
      this.vCancel.UseVisualStyleBackColor = true;
      this.vCancel.Click += new System.EventHandler(this.vCancel_Click);
      // 
      // vOk
      // 
      this.vOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.vOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Valider;
      this.vOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.vOk.IconSize = 32;
      this.vOk.Image = null;
      this.vOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vOk.ImageFromIconPack = "Ok";
      this.vOk.Location = new System.Drawing.Point(124, 219);
      this.vOk.MultiLineLabel = true;
      this.vOk.Name = "vOk";
      this.vOk.Size = new System.Drawing.Size(75, 23);
      this.vOk.TabIndex = 1;
      this.vOk.Text = "&Valider";
      this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
      this.vOk.UseVisualStyleBackColor = true;
      this.vOk.Click += new System.EventHandler(this.vOk_Click);
      // 
      // SaisieParamRS232
      // 
      this.AcceptButton = this.vOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.vCancel;
      this.ClientSize = new System.Drawing.Size(292, 254);
      this.Controls.Add(this.vOk);
      this.Controls.Add(this.vCancel);
      this.Controls.Add(this.vGroupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.Name = "SaisieParamRS232";
      this.Text = "Paramétrage série (RS232)";
      this.vToolTip.SetToolTip(this, "");
      this.vGroupBox1.ResumeLayout(false);
      this.vGroupBox1.PerformLayout();
      this.ResumeLayout(false);
    }
  }

  #endregion
}
