/*
 * Shows a database schema as a tree and works out a join path between two tables the user types
 * in. The constructor builds the controls, fills the tree from an InfoTables collection
 * (SGBDM.ListeConnexions.BaseSchema by default), then sets whether the Calculer button is enabled.
 * Under each table node the tree shows its type, fields, primary key, indexes, and upward and
 * downward relations. Key columns are found through their positions in the table's Champs list.
 * The path lookup always queries SGBDM.ListeConnexions.BaseSchema, whatever collection was passed
 * to the constructor, and shows its answer in a message box.
 */
namespace Polaris.Utilitaires
{
  using System;
  using System.Collections;
  using System.Windows.Forms;
  using LoadResources;
  using Listes;
  using logger;
  using LienSGBDM;
  using DalvaFen;
  using ObnoTor;
  using VegaControl.Templates;

  public class FormBaseInfo : VForm
  {
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Tree list filled once by LectureShema. Its only column, bColumnHeader1, is the tree column.
    /// </summary>
    private BListView bListView1;
    private VButtonTemplate vButtonTemplate1;
    private BColumnHeader bColumnHeader1;
    private VegaControl.VGroupBox vGroupBox1;
    private VegaControl.VButton vButton1;
    private VegaControl.VTextBox vTextBox2;
    private VegaControl.VTextBox vTextBox1;
    private VegaControl.VLabel vLabel2;
    private VegaControl.VLabel vLabel1;

    /// <summary>
    /// With no argument, the form shows the schema of the current connection list.
    /// </summary>
    public FormBaseInfo() : this(SGBDM.ListeConnexions.BaseSchema)
    {
    }

    public FormBaseInfo(InfoTables infoTables)
    {
      // Order matters here. InitializeComponent creates bListView1 before LectureShema fills it.
      // EDCalcul runs last, so the button starts disabled while both text boxes are empty.
      this.InitializeComponent();
      this.LectureShema(infoTables);
      this.EDCalcul();
    }

    private void vButtonTemplate1_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Builds the whole tree under one "Base" root, with one child per table in collection order.
    /// Nothing is cleared first, so a second call would add a second root.
    /// </summary>
    private void LectureShema(InfoTables infoTables)
    {
      // The root has a null parent, which makes it the top level of the tree.
      BListViewItem item = new BListViewItem("Base");
      this.bListView1.Items.AddTree(item, null);
      foreach (InfoTable infoTable in (CollectionBase) infoTables)
      {
        BListViewItem parent = new BListViewItem(infoTable.Table);
        this.bListView1.Items.AddTree(parent, item, false);
        this.bListView1.Items.AddTree(new BListViewItem(((object) infoTable.TypeTable).ToString()), parent);
        BListViewItem listViewItem = new BListViewItem("Champs");
        this.bListView1.Items.AddTree(listViewItem, parent);
        // Placeholders are out of order: {3} is Taille, shown with two decimals, and {2} is
        // NotNull at the end. For example, Taille 10 is shown as 10.00 (or 10,00, depending on the
        // culture).
        foreach (DescriptionChamp champ in (CollectionBase) infoTable.Champs)
          this.bListView1.Items.AddTree(new BListViewItem(string.Format("{0} ({1} '{3:n2}')) NoNull = {2}", (object) champ.Nom, (object) champ.TypeChamp, (object) champ.NotNull, (object) champ.Taille)), listViewItem);
        BListViewItem parent1 = new BListViewItem(string.Format("Clé Primaire : {0} Unique = {1}", (object) infoTable.ClePrimaire.Cle, (object) infoTable.ClePrimaire.Unique));
        this.bListView1.Items.AddTree(parent1, parent);
        // Each entry of ClePrimaire.Index is a position in this table's Champs, and every entry of
        // the array is shown.
        for (int index = 0; index < infoTable.ClePrimaire.Index.Length; ++index)
          this.bListView1.Items.AddTree(new BListViewItem(string.Format("{0} ({1}) NoNull = {2}", (object) infoTable.Champs[infoTable.ClePrimaire.Index[index]].Nom, (object) infoTable.Champs[infoTable.ClePrimaire.Index[index]].TypeChamp, (object) infoTable.Champs[infoTable.ClePrimaire.Index[index]].NotNull)), parent1);
        // The Index group is only added when the table has at least one index. The relation groups
        // below follow the same rule.
        if (((CollectionBase) infoTable.Index).Count > 0)
        {
          BListViewItem parent2 = new BListViewItem("Index");
          this.bListView1.Items.AddTree(parent2, parent);
          foreach (DescriptionCle index1 in (CollectionBase) infoTable.Index)
          {
            BListViewItem parent3 = new BListViewItem(string.Format("{0} Unique = {1}", (object) index1.Cle, (object) index1.Unique));
            this.bListView1.Items.AddTree(parent3, parent2);
            // The loop ends at the end of the array or at the first negative position. For
            // example, with Index {2, 0, -1, 5} it shows Champs[2] and Champs[0], and never
            // reaches 5.
            for (int index2 = 0; index2 < index1.Index.Length && index1.Index[index2] >= 0; ++index2)
              this.bListView1.Items.AddTree(new BListViewItem(string.Format("{0} ({1}) NoNull = {2}", (object) infoTable.Champs[index1.Index[index2]].Nom, (object) infoTable.Champs[index1.Index[index2]].TypeChamp, (object) infoTable.Champs[index1.Index[index2]].NotNull)), parent3);
          }
        }
        if (((CollectionBase) infoTable.RelationMontante).Count > 0)
        {
          BListViewItem parent2 = new BListViewItem("Relation Montante");
          this.bListView1.Items.AddTree(parent2, parent);
          foreach (DescriptionRelation descriptionRelation in (CollectionBase) infoTable.RelationMontante)
          {
            BListViewItem parent3 = new BListViewItem(string.Format("{0}", (object) descriptionRelation.Name));
            this.bListView1.Items.AddTree(parent3, parent2);
            BListViewItem listViewItem1 = new BListViewItem("Index");
            this.bListView1.Items.AddTree(listViewItem1, parent3);
            for (int index = 0; index < descriptionRelation.Index.Length && descriptionRelation.Index[index] >= 0; ++index)
              this.bListView1.Items.AddTree(new BListViewItem(string.Format("{0} ({1}) NoNull = {2}", (object) infoTable.Champs[descriptionRelation.Index[index]].Nom, (object) infoTable.Champs[descriptionRelation.Index[index]].TypeChamp, (object) infoTable.Champs[descriptionRelation.Index[index]].NotNull)), listViewItem1);
            BListViewItem parent4 = new BListViewItem(descriptionRelation.ForeignTable);
            this.bListView1.Items.AddTree(parent4, parent3);
            BListViewItem listViewItem2 = new BListViewItem("ForeignIndex");
            this.bListView1.Items.AddTree(listViewItem2, parent4);
            // The foreign table is looked up by name in the same collection. ForeignIndex
            // positions are read from its Champs, while Index positions above are read from the
            // current table.
            InfoTable infoTable1 = infoTables.ReturnObject(descriptionRelation.ForeignTable);
            // This loop has no exception handling, so a failure while reading a foreign column
            // leaves LectureShema and the constructor.
            for (int index = 0; index < descriptionRelation.ForeignIndex.Length && descriptionRelation.ForeignIndex[index] >= 0; ++index)
              this.bListView1.Items.AddTree(new BListViewItem(string.Format("{0} ({1}) NoNull = {2}", (object) infoTable1.Champs[descriptionRelation.ForeignIndex[index]].Nom, (object) infoTable1.Champs[descriptionRelation.ForeignIndex[index]].TypeChamp, (object) infoTable1.Champs[descriptionRelation.ForeignIndex[index]].NotNull)), listViewItem2);
            this.bListView1.Items.AddTree(new BListViewItem(string.Format("Update : {0}", (object) descriptionRelation.TypeUpdate)), parent3);
            this.bListView1.Items.AddTree(new BListViewItem(string.Format("Delete : {0}", (object) descriptionRelation.TypeDelete)), parent3);
            this.bListView1.Items.AddTree(new BListViewItem(string.Format("Relation : {0}", (object) descriptionRelation.TypeRelation)), parent3);
          }
        }
        if (((CollectionBase) infoTable.RelationDescendante).Count > 0)
        {
          BListViewItem parent2 = new BListViewItem("Relation Descendante");
          this.bListView1.Items.AddTree(parent2, parent);
          foreach (DescriptionRelation descriptionRelation in (CollectionBase) infoTable.RelationDescendante)
          {
            BListViewItem parent3 = new BListViewItem(string.Format("{0}", (object) descriptionRelation.Name));
            this.bListView1.Items.AddTree(parent3, parent2);
            BListViewItem listViewItem1 = new BListViewItem("Index");
            this.bListView1.Items.AddTree(listViewItem1, parent3);
            for (int index = 0; index < descriptionRelation.Index.Length && descriptionRelation.Index[index] >= 0; ++index)
              this.bListView1.Items.AddTree(new BListViewItem(string.Format("{0} ({1}) NoNull = {2}", (object) infoTable.Champs[descriptionRelation.Index[index]].Nom, (object) infoTable.Champs[descriptionRelation.Index[index]].TypeChamp, (object) infoTable.Champs[descriptionRelation.Index[index]].NotNull)), listViewItem1);
            BListViewItem parent4 = new BListViewItem(descriptionRelation.ForeignTable);
            this.bListView1.Items.AddTree(parent4, parent3);
            BListViewItem listViewItem2 = new BListViewItem("ForeignIndex");
            this.bListView1.Items.AddTree(listViewItem2, parent4);
            InfoTable infoTable1 = infoTables.ReturnObject(descriptionRelation.ForeignTable);
            for (int index = 0; index < descriptionRelation.ForeignIndex.Length && descriptionRelation.ForeignIndex[index] >= 0; ++index)
            {
              // Each foreign column is read on its own. An exception skips only that column, and
              // the following ones and the Update/Delete/Relation lines are still added.
              try
              {
                this.bListView1.Items.AddTree(new BListViewItem(string.Format("{0} ({1}) NoNull = {2}", (object) infoTable1.Champs[descriptionRelation.ForeignIndex[index]].Nom, (object) infoTable1.Champs[descriptionRelation.ForeignIndex[index]].TypeChamp, (object) infoTable1.Champs[descriptionRelation.ForeignIndex[index]].NotNull)), listViewItem2);
              }
              catch
              {
              }
            }
            this.bListView1.Items.AddTree(new BListViewItem(string.Format("Update : {0}", (object) descriptionRelation.TypeUpdate)), parent3);
            this.bListView1.Items.AddTree(new BListViewItem(string.Format("Delete : {0}", (object) descriptionRelation.TypeDelete)), parent3);
            this.bListView1.Items.AddTree(new BListViewItem(string.Format("Relation : {0}", (object) descriptionRelation.TypeRelation)), parent3);
          }
        }
      }
    }

    /// <summary>
    /// Reads both trimmed table names and asks the schema for the shortest chain of left joins. An
    /// empty answer means no path exists and is replaced by a localized message. In that message,
    /// {0} is the start table and {1} is the end table.
    /// </summary>
    private void vButton1_Click(object sender, EventArgs e)
    {
      try
      {
        string table1 = this.vTextBox1.Text.Trim();
        string table2 = this.vTextBox2.Text.Trim();
        string str1 = SGBDM.ListeConnexions.BaseSchema.GetShortestLeftJoins(table1, table2);
        if (str1 == "")
          str1 = LoadResources.LoadPack.StringFormat("Il n'existe aucun moyen d'atteindre {1} depuis {0}", (object) table1, (object) table2);
        MessageBox.Show((IWin32Window) this, str1, LoadResources.LoadPack.StringFormat("Chemin de {0} vers {1}", (object) table1, (object) table2));
      }
      catch (Exception ex)
      {
        // Any exception is only logged, so the user sees no message box in that case.
        ULog.AppLog.Error(ex);
      }
    }

    private void vTextBox1_TextChanged(object sender, EventArgs e)
    {
      this.EDCalcul();
    }

    private void vTextBox2_TextChanged(object sender, EventArgs e)
    {
      this.EDCalcul();
    }

    /// <summary>
    /// The button is enabled only when both boxes hold something other than whitespace. For
    /// example, "Client" and "   " keeps it disabled. It is called from the constructor and from
    /// both TextChanged handlers.
    /// </summary>
    private void EDCalcul()
    {
      if (this.vTextBox1.Text.Trim().Length > 0 && this.vTextBox2.Text.Trim().Length > 0)
        this.vButton1.Enabled = true;
      else
        this.vButton1.Enabled = false;
    }

    /// <summary>
    /// Disposes the designer container, if there is one, before the base form's own cleanup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the controls and wires the Click and TextChanged handlers. The Fermer
    /// button is set as both AcceptButton and CancelButton, so Enter and Escape both close the
    /// form, and its Click handler also calls Close.
    /// </summary>
    private void InitializeComponent()
    {
      this.bColumnHeader1 = new BColumnHeader();
      this.bListView1 = new BListView();
      this.vButtonTemplate1 = new VButtonTemplate();
      this.vGroupBox1 = new VegaControl.VGroupBox();
      this.vButton1 = new VegaControl.VButton();
      this.vTextBox2 = new VegaControl.VTextBox();
      this.vTextBox1 = new VegaControl.VTextBox();
      this.vLabel2 = new VegaControl.VLabel();
      this.vLabel1 = new VegaControl.VLabel();
      this.vGroupBox1.SuspendLayout();
      this.SuspendLayout();
      this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
      this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColumnHeader1.FormatChamp = ColumnCasing.NoChange;
      this.bColumnHeader1.IconPackImg = null;
      this.bColumnHeader1.ListView = this.bListView1;
      this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColumnHeader1.PosIndex = 0;
      this.bColumnHeader1.Text = "Schéma";
      this.bColumnHeader1.Width = 600;
      this.bListView1.AllowDrop = true;
      this.bListView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.bListView1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
      this.bListView1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
      this.bListView1.ColorDisable = System.Drawing.SystemColors.GrayText;
      this.bListView1.ColorFondTotal = System.Drawing.SystemColors.Window;
      this.bListView1.ColorGrille = System.Drawing.Color.LightGray;
      this.bListView1.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
      this.bListView1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
      this.bListView1.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
      this.bListView1.ColorTotal = System.Drawing.SystemColors.WindowText;
      this.bListView1.Columns.AddRange(new BColumnHeader[] { this.bColumnHeader1 });
      this.bListView1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.bListView1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.bListView1.Location = new System.Drawing.Point(12, 64);
      this.bListView1.Name = "bListView1";
      this.bListView1.Size = new System.Drawing.Size(493, 192);
      this.bListView1.TabIndex = 1;
      this.bListView1.TailleHeader = 20;
      this.bListView1.Tailleligne = 18;
      this.bListView1.Text = "bListView1";
      this.vToolTip.SetToolTip((System.Windows.Forms.Control) this.bListView1, "");
      this.bListView1.TreeColumn = this.bColumnHeader1;
      this.vButtonTemplate1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.vButtonTemplate1.ButtonTemplate = VButtonTemplateType.Quitter;
      this.vButtonTemplate1.DialogResult = DialogResult.Cancel;
      this.vButtonTemplate1.IconSize = 32;
      this.vButtonTemplate1.Image = null;
      this.vButtonTemplate1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonTemplate1.ImageFromIconPack = "Fermer";
      this.vButtonTemplate1.Location = new System.Drawing.Point(430, 262);
      this.vButtonTemplate1.MultiLineLabel = true;
      this.vButtonTemplate1.Name = "vButtonTemplate1";
      this.vButtonTemplate1.Size = new System.Drawing.Size(75, 23);
      this.vButtonTemplate1.TabIndex = 2;
      this.vButtonTemplate1.Text = "&Fermer";
      this.vToolTip.SetToolTip((System.Windows.Forms.Control) this.vButtonTemplate1, "Ferme la fenêtre");
      this.vButtonTemplate1.UseVisualStyleBackColor = true;
      this.vButtonTemplate1.Click += new System.EventHandler(this.vButtonTemplate1_Click);
      this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
      this.vGroupBox1.Controls.Add((System.Windows.Forms.Control) this.vButton1);
      this.vGroupBox1.Controls.Add((System.Windows.Forms.Control) this.vTextBox2);
      this.vGroupBox1.Controls.Add((System.Windows.Forms.Control) this.vTextBox1);
      this.vGroupBox1.Controls.Add((System.Windows.Forms.Control) this.vLabel2);
      this.vGroupBox1.Controls.Add((System.Windows.Forms.Control) this.vLabel1);
      this.vGroupBox1.Location = new System.Drawing.Point(12, 12);
      this.vGroupBox1.Name = "vGroupBox1";
      this.vGroupBox1.Size = new System.Drawing.Size(492, 46);
      this.vGroupBox1.TabIndex = 0;
      this.vGroupBox1.TabStop = false;
      this.vGroupBox1.Text = "Calcul de chemins de tables";
      this.vToolTip.SetToolTip((System.Windows.Forms.Control) this.vGroupBox1, "");
      this.vButton1.IconSize = 32;
      this.vButton1.ImageFromIconPack = null;
      this.vButton1.Location = new System.Drawing.Point(412, 17);
      this.vButton1.MultiLineLabel = true;
      this.vButton1.Name = "vButton1";
      this.vButton1.Size = new System.Drawing.Size(75, 23);
      this.vButton1.TabIndex = 4;
      this.vButton1.Text = "&Calculer";
      this.vToolTip.SetToolTip((System.Windows.Forms.Control) this.vButton1, "");
      this.vButton1.UseVisualStyleBackColor = true;
      this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
      this.vTextBox2.ForceColor = false;
      this.vTextBox2.Location = new System.Drawing.Point(295, 20);
      this.vTextBox2.Name = "vTextBox2";
      this.vTextBox2.Size = new System.Drawing.Size(100, 20);
      this.vTextBox2.TabIndex = 3;
      this.vToolTip.SetToolTip((System.Windows.Forms.Control) this.vTextBox2, "");
      this.vTextBox2.TextChanged += new System.EventHandler(this.vTextBox2_TextChanged);
      this.vTextBox1.ForceColor = false;
      this.vTextBox1.Location = new System.Drawing.Point(100, 19);
      this.vTextBox1.Name = "vTextBox1";
      this.vTextBox1.Size = new System.Drawing.Size(100, 20);
      this.vTextBox1.TabIndex = 1;
      this.vToolTip.SetToolTip((System.Windows.Forms.Control) this.vTextBox1, "");
      this.vTextBox1.TextChanged += new System.EventHandler(this.vTextBox1_TextChanged);
      this.vLabel2.AutoSize = true;
      this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
      this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabel2.Location = new System.Drawing.Point(206, 22);
      this.vLabel2.Name = "vLabel2";
      this.vLabel2.Size = new System.Drawing.Size(83, 13);
      this.vLabel2.TabIndex = 2;
      this.vLabel2.Text = "Table d'&arrivée :";
      this.vToolTip.SetToolTip((System.Windows.Forms.Control) this.vLabel2, "");
      this.vLabel1.AutoSize = true;
      this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
      this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabel1.Location = new System.Drawing.Point(6, 23);
      this.vLabel1.Name = "vLabel1";
      this.vLabel1.Size = new System.Drawing.Size(88, 13);
      this.vLabel1.TabIndex = 0;
      this.vLabel1.Text = "Table de &départ :";
      this.vToolTip.SetToolTip((System.Windows.Forms.Control) this.vLabel1, "");
      this.AcceptButton = this.vButtonTemplate1;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.vButtonTemplate1;
      this.ClientSize = new System.Drawing.Size(517, 295);
      this.Controls.Add((System.Windows.Forms.Control) this.vGroupBox1);
      this.Controls.Add((System.Windows.Forms.Control) this.vButtonTemplate1);
      this.Controls.Add((System.Windows.Forms.Control) this.bListView1);
      this.MinimumSize = new System.Drawing.Size(525, 250);
      this.Name = "FormBaseInfo";
      this.Text = "Structure de la base";
      this.vToolTip.SetToolTip((System.Windows.Forms.Control) this, "");
      this.vGroupBox1.ResumeLayout(false);
      this.vGroupBox1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
