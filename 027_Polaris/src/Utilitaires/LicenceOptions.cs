/*
 * A dialog that lists the current licence's options in two columns, option description and value.
 * The constructor registers FillList as the list's fill routine. Each visibility change calls
 * GeneListe to rebuild the list. FillList reads SGBDM.Replicateur.CurrentLicence and adds one row
 * per displayable option, showing its validity dates or else its raw value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LienSGBDM;
using ObnoTor;
using RepClient;
using LoadResources;
using DalvaFen;
using Listes;
using VegaControl;
using RepMetier;
using TemplateObjet;
using IOLicence;

namespace Polaris.Utilitaires
{
    public class LicenceOptions : VForm
    {
        private System.ComponentModel.IContainer components;
        private VegaControl.VPictureBox vPictureBox1;
        private VegaControl.Templates.VExplainations vExplainations1;
        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateClose;
        private Listes.ListeAvecBouton bListViewOptions;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader2;

        public LicenceOptions()
        {
            InitializeComponent();

            // Must be assigned before any GeneListe call, because GeneListe relies on this routine
            // to produce the rows.
            bListViewOptions.ThreadStart = FillList;          
        }

        private void LicenceOptions_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged fires on both show and hide, so the list is rebuilt on each
            // transition, and reflects the licence as it is at that moment.
            bListViewOptions.GeneListe();
        }


        private void FillList(ref BListViewItem Selected, BListViewItemCollection Items)
        {
            var lic = SGBDM.Replicateur.CurrentLicence;

            // Cleared first. With no current licence the list therefore ends up empty rather than
            // keeping stale rows.
            Items.Clear();

            if (lic != null)
            {
                foreach (IOLicenceOptions option in Enum.GetValues(typeof(IOLicenceOptions)))
                {
                    // Options excluded here (None, WSUP, obsolete ones) get no row at all, not
                    // even a "Non souscrite" one.
                    if ((option != IOLicenceOptions.None) && (option != IOLicenceOptions.WSUP) && !IOLicence.IOLicence.IsObsolete(option))
                    {
                        DateTime deb = lic.GetOptionActivationDate(option);
                        DateTime fin = lic.GetOptionExpirationDate(option);

                        string value = null;
                        // DateTime.MinValue means "no date". Both dates set gives a range, only
                        // the end gives "expire le", and only the start gives "à partir du". With
                        // neither date, the raw option value is used.
                        if ((fin != DateTime.MinValue) && (deb != DateTime.MinValue))
                            value = LoadPack.StringFormat("valable du {0} au {1}", deb.ToString("d"), fin.ToString("d"));
                        else if (fin != DateTime.MinValue)
                            value = LoadPack.StringFormat("expire le {0}", fin.ToString("d"));
                        else if (deb != DateTime.MinValue)
                            value = LoadPack.StringFormat("à partir du {0}", deb.ToString("d"));
                        else
                            value = lic.GetOption(option);

                        // Date-based texts are never null or empty, so a dated option always shows
                        // as subscribed. A raw value of null, "" or "0" shows "Non souscrite".
                        if (value != null && value != "0" && value != "")
                        {
                            BListViewItem item = new BListViewItem(
                                new BListViewModule(EnumDescription.ReturnDescription(option)),
                                new BListViewModule(value));

                            Items.Add(item);
                        }
                        else
                        {
                            BListViewItem item = new BListViewItem(
                                new BListViewModule(EnumDescription.ReturnDescription(option)),
                                new BListViewModule(LoadPack.Translate("Non souscrite")));

                            Items.Add(item);
                        }
                    }
                }

            }
        }

        private void vButtonTemplateClose_Click(object sender, EventArgs e)
        {
            this.Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenceOptions));
            this.vPictureBox1 = new VegaControl.VPictureBox();
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.bListViewOptions = new Listes.ListeAvecBouton();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.vButtonTemplateClose = new VegaControl.Templates.VButtonTemplate();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vPictureBox1
            // 
            this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBox1.ImageFromIconPack = "IconNotice48";
            this.vPictureBox1.Location = new System.Drawing.Point(12, 12);
            this.vPictureBox1.Name = "vPictureBox1";
            this.vPictureBox1.Size = new System.Drawing.Size(66, 68);
            this.vPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.vPictureBox1.TabIndex = 0;
            this.vPictureBox1.TabStop = false;
            this.vToolTip.SetToolTip(this.vPictureBox1, "");
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(84, 12);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(400, 68);
            this.vExplainations1.TabIndex = 1;
            this.vExplainations1.Text = resources.GetString("vExplainations1.Text");
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Location = new System.Drawing.Point(12, 83);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(472, 10);
            this.vSeparator1.TabIndex = 2;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.bListViewOptions);
            this.vGroupBox1.Location = new System.Drawing.Point(12, 99);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(472, 292);
            this.vGroupBox1.TabIndex = 3;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Informations sur la licence";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // bListViewOptions
            // 
            this.bListViewOptions.AllowDrop = true;
            this.bListViewOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bListViewOptions.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListViewOptions.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListViewOptions.BCreer = null;
            this.bListViewOptions.BModifier = null;
            this.bListViewOptions.BSelect = null;
            this.bListViewOptions.BSupprimer = null;
            this.bListViewOptions.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListViewOptions.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListViewOptions.ColorGrille = System.Drawing.Color.LightGray;
            this.bListViewOptions.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
            this.bListViewOptions.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewOptions.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
            this.bListViewOptions.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewOptions.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bColumnHeader2});
            this.bListViewOptions.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewOptions.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewOptions.Location = new System.Drawing.Point(6, 19);
            this.bListViewOptions.Name = "bListViewOptions";
            this.bListViewOptions.SelectNiveauTree = 0;
            this.bListViewOptions.Size = new System.Drawing.Size(460, 267);
            this.bListViewOptions.TabIndex = 0;
            this.bListViewOptions.TailleHeader = 20;
            this.bListViewOptions.Tailleligne = 18;
            this.bListViewOptions.TailleSupHeader = 20;
            this.bListViewOptions.Text = "bListViewOptions";
            this.vToolTip.SetToolTip(this.bListViewOptions, "");
            this.bListViewOptions.TreeColumn = null;
            this.bListViewOptions.TypeFormSaisie = "";
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ImageIndex = 0;
            this.bColumnHeader1.ListView = this.bListViewOptions;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.PosIndex = 0;
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Options de la licence";
            this.bColumnHeader1.Width = 250;
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.bListViewOptions;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.PosIndex = 1;
            this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Valeur";
            this.bColumnHeader2.FormatChamp = DalvaFen.ColumnCasing.Upper;
            this.bColumnHeader2.Width = 200;
            // 
            // vButtonTemplateClose
            // 
            this.vButtonTemplateClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Close;
            this.vButtonTemplateClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateClose.IconSize = 32;
            this.vButtonTemplateClose.Image = null;
            this.vButtonTemplateClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateClose.ImageFromIconPack = "Fermer";
            this.vButtonTemplateClose.Location = new System.Drawing.Point(409, 397);
            this.vButtonTemplateClose.MultiLineLabel = true;
            this.vButtonTemplateClose.Name = "vButtonTemplateClose";
            this.vButtonTemplateClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateClose.TabIndex = 4;
            this.vButtonTemplateClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Ferme la fenêtre");
            this.vButtonTemplateClose.UseVisualStyleBackColor = true;
            this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
            // 
            // LicenceOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 432);
            this.Controls.Add(this.vButtonTemplateClose);
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vExplainations1);
            this.Controls.Add(this.vPictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LicenceOptions";
            this.Text = "Informations sur la licence";
            this.vToolTip.SetToolTip(this, "");
            this.VisibleChanged += new System.EventHandler(this.LicenceOptions_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
            this.vGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
