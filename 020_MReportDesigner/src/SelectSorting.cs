/*
 * A dialog for choosing the sort order of an edition's columns. Populate builds one grid column
 * for a reference entry, with a null Tag and a UID of "", plus one for each EMEditionColumn that
 * has a TemplateElement. These columns are arranged by their current position in
 * ReportParam.SortUID, and a single row holds each column's ReportSortOrder. The user sets
 * directions in that row and drags columns to reorder them. Apply then rebuilds SortUID from the
 * on-screen order, skipping DONT_ORDER. Populate must run before Apply, because Apply reads
 * Items[0].
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvTextBox;
using VegaControl;
using VReport.Constantes;
using ManagedReports.Elements;
using Listes;
using DalvaFen;
using ManagedReports.Params;
using VReport.Configuration;
using System.ComponentModel;

using LoadResources;



namespace MReportDesigner
{
    public class SelectSorting : ObnoTor.VForm
    {
        /// <summary>
        /// Index of the ReportSortOrder combo editor in ControlSaisies, shared as TypeSaisie by
        /// every column.
        /// </summary>
        private int _IndexComboControlNumber = -1;
        private ManagedReports.Params.EMEdition ReportParam;
        private System.ComponentModel.IContainer components;
        private VegaControl.Templates.VExplainations vExplainations1;
        private Listes.ListeAvecBouton listeAvecBouton1;
        private VegaControl.Templates.VButtonTemplate vButtonCancel;
        private VegaControl.Templates.VButtonTemplate vButtonOK;
        private VegaControl.VButton vButtonOKANDSORT;

        public SelectSorting()
        {
            this.InitializeComponent();
            // One editor is registered for the whole dialog, so every cell is edited with the same
            // enum combo.
            this._IndexComboControlNumber = this.listeAvecBouton1.ControlSaisies.Add(new AvRControlComboBoxEnum(typeof(ReportSortOrder)));
        }

        public void Populate(ManagedReports.Elements.EMElementLibrary ECollection, ManagedReports.Params.EMEdition ReportParam)
        {
            this.SuspendLayout();
            try
            {
                this.ReportParam = ReportParam;
                // Items and Columns are cleared so that calling Populate again rebuilds the grid
                // instead of appending to it.
                this.listeAvecBouton1.ActiveLecture = false;
                this.listeAvecBouton1.Items.Clear();
                this.listeAvecBouton1.Columns.Clear();

                List<BColumnHeader> cols = new List<BColumnHeader>();
                BColumnHeader col = new BColumnHeader();
                col.Text = LoadPack.Translate("Référence");
                col.InfoToolTip = LoadPack.Translate("Colonne de référence des niveaux de totalisation");
                col.Width = 90;
                col.Tag = null;
                col.ColonneEdit = true;
                col.TypeSaisie = this._IndexComboControlNumber;
                col.procStyle = new DalvaFen.ProcedureFormatage.PTransform(this.AffSortOrder);
                col.FormatChamp = ColumnCasing.INITIALE_MAJUSCULE_PHRASE;
                cols.Add(col);
                foreach (ManagedReports.Params.EMEditionColumn col2 in this.ReportParam.Columns)
                {
                    // Columns without a TemplateElement get no grid column, so Apply never writes
                    // a sort entry for them.
                    if (col2.TemplateElement != null)
                    {
                        col = new BColumnHeader();
                        col.Text = ((col2.TemplateElement.Title != null) ? col2.TemplateElement.Title.ToString() : "");
                        col.InfoToolTip = ((col2.TemplateElement.Name != null) ? col2.TemplateElement.Name.ToString() : "");
                        col.Width = 90;
                        col.Tag = col2;
                        col.ColonneEdit = true;
                        col.TypeSaisie = this._IndexComboControlNumber;
                        col.procStyle = new DalvaFen.ProcedureFormatage.PTransform(this.AffSortOrder);
                        col.FormatChamp = ColumnCasing.INITIALE_MAJUSCULE_PHRASE;
                        cols.Add(col);
                    }
                }
                // Sorting before adding makes the initial on-screen order follow SortUID, with
                // columns that have no entry placed after all sorted ones.
                ColumnLocalSorter cs = new ColumnLocalSorter(this.ReportParam);
                cols.Sort(cs);
                foreach (BColumnHeader header in cols)
                {
                    this.listeAvecBouton1.Columns.Add(header);
                }

                // The single editable row has one cell per column, addressed by the column's
                // Index.
                BListViewItem lvi = new BListViewItem(this.listeAvecBouton1.Columns.Count);
                foreach (BColumnHeader col3 in this.listeAvecBouton1.Columns)
                {
                    DataSetSorter.Descriptor o;
                    int _Index = 0;
                    if (col3.Tag == null)
                    {
                        o = cs.GetDesc("", out _Index);
                    }
                    else
                    {
                        o = cs.GetDesc(((ManagedReports.Params.EMEditionColumn)col3.Tag).UID_Element, out _Index);
                    }
                    // The cell holds an object[] whose first item is the order, the shape that
                    // AffSortOrder and Apply both read.
                    if (o != null)
                        lvi.data[col3.Index].donnee = new object[] { o.Order };
                    else
                    {
                        lvi.data[col3.Index].donnee = new object[] { ReportSortOrder.DONT_ORDER };
                    }

                }
                this.listeAvecBouton1.Items.Add(lvi);
            }
            finally
            {
                this.ResumeLayout();
            }
        
        
        }

        /// <summary>
        /// Display formatter for a cell: a null first item is shown with the DONT_ORDER
        /// description.
        /// </summary>
        private string AffSortOrder(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] data)
        {
            if (data[0] == null)
                return TemplateObjet.EnumDescription.ReturnDescription(ReportSortOrder.DONT_ORDER);
            return TemplateObjet.EnumDescription.ReturnDescription(data[0]);
        }

        /// <summary>
        /// Orders column headers by where their UID appears in ReportParam.SortUID.
        /// </summary>
        private class ColumnLocalSorter : System.Collections.IComparer, IComparer<BColumnHeader>
        {
            ManagedReports.Params.EMEdition ReportParam;
            public ColumnLocalSorter(ManagedReports.Params.EMEdition ReportParam)
            {
                this.ReportParam = ReportParam;
            }

            /// <summary>
            /// Index ends as the position of the match, or as the count of SortUID when nothing
            /// matches. The Descriptor is returned, or null when no entry matches.
            /// </summary>
            public DataSetSorter.Descriptor GetDesc(string UID, out int Index)
            {
                Index = 0;
                foreach (DataSetSorter.Descriptor desc in this.ReportParam.SortUID)
                {
                    if (desc.ColumnUID == UID)
                    {
                        return desc;
                    }
                    Index++;
                }
                return null;
            }


            /// <summary>
            /// For example, with SortUID [A, "", B], column A ranks 0, the reference column 1 and B
            /// 2, while a column C with no entry ranks 3. All unmatched columns tie with each
            /// other.
            /// </summary>
            public int Compare(BColumnHeader x, BColumnHeader y)
            {
                int A = 0;
                int B = 0;
                int Index;
                if (x.Tag == null)
                {

                    GetDesc("", out Index);
                }
                else
                {
                    GetDesc(((ManagedReports.Params.EMEditionColumn)x.Tag).UID_Element, out Index);
                }
                A = Index;

                if (y.Tag == null)
                {
                    GetDesc("", out Index);
                }
                else
                {
                    GetDesc(((ManagedReports.Params.EMEditionColumn)y.Tag).UID_Element, out Index);
                }

                B = Index;

                if (A > B)
                {
                    return 1;
                }
                else if (A < B)
                {
                    return -1;
                }
                return 0;
            }

            public int Compare(object x, object y)
            {
                return this.Compare((BColumnHeader)x,(BColumnHeader)y);
            }
        }

        /// <summary>
        /// Set again before base closing, so the flag is false at close whatever changed it while
        /// the dialog was open.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.listeAvecBouton1.SauveColList = false;
            base.OnClosing(e);
        }

        /// <summary>
        /// Each column is put at its PosIndex, which gives the displayed order. This relies on
        /// PosIndex values being distinct and running from 0 to Count-1, while col.Index still
        /// addresses the cell.
        /// </summary>
        BColumnHeader[] GetSortedColumn()
        {
            BColumnHeader[] cols = new BColumnHeader[this.listeAvecBouton1.Columns.Count];
            foreach (BColumnHeader col in this.listeAvecBouton1.Columns)
            {
                cols[col.PosIndex] = col;
            }
            return cols;
        }

        /// <summary>
        /// The new SortUID lists non-DONT_ORDER columns in displayed order, so a column dragged
        /// first is sorted first.
        /// </summary>
        void Apply()
        {
            DataSetSorter NewSort = new DataSetSorter();
            BListViewModule[] lignes = this.listeAvecBouton1.Items[0].data;
            foreach (BColumnHeader col in this.GetSortedColumn())
            {
                // Reads the order that Populate stored, or a value the combo editor wrote, from
                // the column's cell.
                ReportSortOrder order = (ReportSortOrder)((object[])lignes[col.Index].donnee)[0];
                if(order != ReportSortOrder.DONT_ORDER)
                {
                    if (col.Tag == null)
                        NewSort.ToSort.Add(new DataSetSorter.Descriptor("", order));
                    else
                        NewSort.ToSort.Add(new DataSetSorter.Descriptor(((ManagedReports.Params.EMEditionColumn)col.Tag).UID_Element, order));
                }
            }
            // The previous SortUID is fully replaced. If every column is DONT_ORDER, it comes from
            // an empty ToSort.
            this.ReportParam.SortUID = NewSort.SortInformation;
        }

        /// <summary>
        /// Applies the sort, then renumbers the edition columns' Order in displayed order, skipping
        /// the reference column. For example, an on-screen order of B, reference, A gives B.Order 0
        /// and A.Order 1.
        /// </summary>
        private void vButton1_Click(object sender, EventArgs e)
        {
            this.Apply();
            int order = 0;
            foreach (BColumnHeader col in this.GetSortedColumn())
            {
                if(col.Tag != null)
                {
                    ((EMEditionColumn)col.Tag).Order = order++;
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Applies the sort only, and leaves each EMEditionColumn.Order as it was.
        /// </summary>
        private void vButtonTemplate2_Click(object sender, EventArgs e)
        {
            this.Apply();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Closes without calling Apply, so ReportParam keeps its previous SortUID.
        /// </summary>
        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vButtonCancel = new VegaControl.Templates.VButtonTemplate();
            this.vButtonOK = new VegaControl.Templates.VButtonTemplate();
            this.vButtonOKANDSORT = new VegaControl.VButton();
            this.listeAvecBouton1 = new Listes.ListeAvecBouton();
            this.SuspendLayout();
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(4, 4);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(712, 27);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = "Déplacer les colonnes avec votre souris pour organiser le tri de votre analyse. Les colonnes placées en premier seront triées avant les autres.";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.vButtonCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonCancel.IconSize = 32;
            this.vButtonCancel.Image = null;
            this.vButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCancel.ImageFromIconPack = "Annuler";
            this.vButtonCancel.Location = new System.Drawing.Point(638, 108);
            this.vButtonCancel.MultiLineLabel = true;
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonCancel.TabIndex = 4;
            this.vButtonCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonCancel.UseVisualStyleBackColor = true;
            this.vButtonCancel.Click += new System.EventHandler(this.vButtonTemplate1_Click);
            // 
            // vButtonOK
            // 
            this.vButtonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.vButtonOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Valider;
            this.vButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonOK.IconSize = 32;
            this.vButtonOK.Image = null;
            this.vButtonOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOK.ImageFromIconPack = "Ok";
            this.vButtonOK.Location = new System.Drawing.Point(557, 108);
            this.vButtonOK.MultiLineLabel = true;
            this.vButtonOK.Name = "vButtonOK";
            this.vButtonOK.Size = new System.Drawing.Size(75, 23);
            this.vButtonOK.TabIndex = 3;
            this.vButtonOK.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonOK, "Valide les modifications et ferme la fenêtre");
            this.vButtonOK.UseVisualStyleBackColor = true;
            this.vButtonOK.Click += new System.EventHandler(this.vButtonTemplate2_Click);
            // 
            // vButtonOKANDSORT
            // 
            this.vButtonOKANDSORT.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.vButtonOKANDSORT.IconSize = 32;
            this.vButtonOKANDSORT.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOKANDSORT.ImageFromIconPack = "Ok";
            this.vButtonOKANDSORT.Location = new System.Drawing.Point(356, 108);
            this.vButtonOKANDSORT.MultiLineLabel = true;
            this.vButtonOKANDSORT.Name = "vButtonOKANDSORT";
            this.vButtonOKANDSORT.Size = new System.Drawing.Size(195, 23);
            this.vButtonOKANDSORT.TabIndex = 2;
            this.vButtonOKANDSORT.Text = "&Valider et réorganiser le visuel";
            this.vToolTip.SetToolTip(this.vButtonOKANDSORT, "Valide le tri et réorganise visuellement les colonnes de l'édition pour qu'elles soient dans le même ordre que le tri");
            this.vButtonOKANDSORT.UseVisualStyleBackColor = true;
            this.vButtonOKANDSORT.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // listeAvecBouton1
            // 
            this.listeAvecBouton1.AllowDrop = true;
            this.listeAvecBouton1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listeAvecBouton1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.listeAvecBouton1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.BClone = null;
            this.listeAvecBouton1.BCreer = null;
            this.listeAvecBouton1.BModifier = null;
            this.listeAvecBouton1.BSelect = null;
            this.listeAvecBouton1.BSupprimer = null;
            this.listeAvecBouton1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeAvecBouton1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.ColorGrille = System.Drawing.Color.LightGray;
            this.listeAvecBouton1.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
            this.listeAvecBouton1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeAvecBouton1.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
            this.listeAvecBouton1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.FenetrePop = false;
            this.listeAvecBouton1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.HeaderCliquable = false;
            this.listeAvecBouton1.Location = new System.Drawing.Point(7, 34);
            this.listeAvecBouton1.MenuSauve = false;
            this.listeAvecBouton1.Metro = false;
            this.listeAvecBouton1.Name = "listeAvecBouton1";
            this.listeAvecBouton1.SaisieBox = true;
            this.listeAvecBouton1.SauveBrowseList = false;
            this.listeAvecBouton1.SauveColList = false;
            this.listeAvecBouton1.SelectNiveauTree = 0;
            this.listeAvecBouton1.Size = new System.Drawing.Size(706, 68);
            this.listeAvecBouton1.TabIndex = 1;
            this.listeAvecBouton1.TailleHeader = 20;
            this.listeAvecBouton1.Tailleligne = 4;
            this.listeAvecBouton1.TailleSupHeader = 6;
            this.listeAvecBouton1.Text = "listeAvecBouton1";
            this.vToolTip.SetToolTip(this.listeAvecBouton1, "");
            this.listeAvecBouton1.TreeColumn = null;
            this.listeAvecBouton1.TypeFormSaisie = "";
            // 
            // SelectSorting
            // 
            this.AcceptButton = this.vButtonOKANDSORT;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonCancel;
            this.ClientSize = new System.Drawing.Size(719, 137);
            this.Controls.Add(this.vButtonOKANDSORT);
            this.Controls.Add(this.vButtonOK);
            this.Controls.Add(this.vButtonCancel);
            this.Controls.Add(this.listeAvecBouton1);
            this.Controls.Add(this.vExplainations1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SelectSorting";
            this.Text = "Choix du tri de l'analyse";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }


    }
}
