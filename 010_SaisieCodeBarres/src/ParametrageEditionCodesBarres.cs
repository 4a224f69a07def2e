/*
 * Shows a dialog for the barcode-entry print options: how criteria are shown, how they are sorted,
 * and whether the model code and the model label are printed. UpdateIU fills the controls from the
 * current user's comfort parameter "OptionsEditionCB", which is stored as XML. On print, the
 * dialog builds an OptionSaisieBarre from the header numbers and entry type given to the
 * constructor. It copies the control values into its OptionsEdition, saves them under the same
 * key, then runs the print inside SGBDM.Action. The form closes from the second callback given to
 * that call.
 */
using System;
using System.Collections.Generic;
using DesignProgress;
using static ImpressionDirect.ParamIDirect;
using LienSGBDM;
using Parametre;
using PlugIns;
using Port;
using Port.Params;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;

namespace SaisieCodeBarres
{
    public class ParametrageEditionCodesBarres : ObnoTor.VForm
    {
        #region Variables d'instances

        private TypeSaisie _TypeSaisie;
        /// <summary>
        /// Header numbers passed on to OptionSaisieBarre. Only the two-argument constructor sets
        /// this field and _TypeSaisie.
        /// </summary>
        private List<string> _No_Entete;
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Controles

        private VegaControl.Templates.VButtonTemplate vButtonPrint;
        private VegaControl.Templates.VButtonTemplate vButtonCancel;
        private VegaControl.AvComboBoxEnum avComboBoxCriteres;
        private VegaControl.VGroupBox groupBoxParamEditCB;
        private VegaControl.VCheckBox vCheckBoxCodeModele;
        private VegaControl.VCheckBox vCheckBoxLibModele;
        private VegaControl.AvComboBoxEnum avComboBoxTri;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VLabel vLabelDeclinaison;

        #endregion

        #endregion

        #region Initialisation 

        /// <summary>
        /// Initialiser la fiche
        /// </summary>
        public override void UpdateIU(UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);
            // The default for GetParam is the XML of a new ParametrageEditionSaisieBarre, so a
            // user with nothing saved sees that object's default values. The key must match the
            // one written in vButtonPrint_Click.
            ParametrageEditionSaisieBarre param =
                ParametrageEditionSaisieBarre.LoadFromXML((string)Parametre.CurrentUser.ConfortParams.GetParam(Name, "OptionsEditionCB", new ParametrageEditionSaisieBarre().ToXml()));
            avComboBoxCriteres.SelectedItem = param.AffichageCriteres;
            (avComboBoxTri).SelectedItem = param.TriCriteres;
            vCheckBoxCodeModele.Checked = param.AfficherCodeModele;
            vCheckBoxLibModele.Checked = param.AfficherLibelleModele;
        }

        public ParametrageEditionCodesBarres()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so the controls exist before the header numbers and entry type are
        /// stored.
        /// </summary>
        public ParametrageEditionCodesBarres(
            List<string> No_Entetes,
            TypeSaisie TypeSaisie)
            : this()
        {
            _TypeSaisie = TypeSaisie;
            _No_Entete = No_Entetes;
        }

        #endregion

        #region Fonctions évènements controles

        private void vButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vButtonPrint_Click(object sender, EventArgs e)
        {
            OptionSaisieBarre options = new OptionSaisieBarre(_No_Entete, _TypeSaisie, Parametre.CurrentUser.Params, SGBDM.Replicateur.CurrentRights);
            // These casts depend on each combo being bound in InitializeComponent to the matching
            // enum name through its Enumeration property.
            options.OptionsEdition.AffichageCriteres = (ModesAffichageCritere)avComboBoxCriteres.SelectedItem;
            options.OptionsEdition.TriCriteres = (ModesTriAffichageCritere)avComboBoxTri.SelectedItem;
            options.OptionsEdition.AfficherCodeModele = vCheckBoxCodeModele.Checked;
            options.OptionsEdition.AfficherLibelleModele = vCheckBoxLibModele.Checked;
            // The choices are saved before the print action runs, so they are kept whatever the
            // print does.
            Parametre.CurrentUser.ConfortParams.SetParam(Name, "OptionsEditionCB", options.OptionsEdition.ToXml());
            SGBDM.Action(ObnoTor.WindowsManager.Manager.MainWindow,
                (c) =>
                {
                    // Renewal entries are printed as transfers. Every other entry type goes to
                    // PrintSaisieBarre with the same options.
                    if (options.TypeSaisie == TypeSaisie.saisie_renouvellement)
                    {
                        ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.ImpressionTransfert(c, options);
                    }
                    else
                    {
                        ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.PrintSaisieBarre(c, options);
                    }
                },
                (t) => { Close(); },
                null);
        }

        #endregion
        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Initialisation du controle

        /// <summary>
        /// Each Enumeration string binds a combo to an enum type by its full name. Renaming that
        /// enum requires changing the string here as well.
        /// </summary>
        private void InitializeComponent()
        {
            this.vButtonPrint = new VegaControl.Templates.VButtonTemplate();
            this.vButtonCancel = new VegaControl.Templates.VButtonTemplate();
            this.avComboBoxCriteres = new VegaControl.AvComboBoxEnum();
            this.groupBoxParamEditCB = new VegaControl.VGroupBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabelDeclinaison = new VegaControl.VLabel();
            this.avComboBoxTri = new VegaControl.AvComboBoxEnum();
            this.vCheckBoxLibModele = new VegaControl.VCheckBox();
            this.vCheckBoxCodeModele = new VegaControl.VCheckBox();
            this.groupBoxParamEditCB.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButtonPrint
            // 
            this.vButtonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPrint.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Impression;
            this.vButtonPrint.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonPrint.IconSize = 32;
            this.vButtonPrint.Image = null;
            this.vButtonPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonPrint.ImageFromIconPack = "imprimer";
            this.vButtonPrint.Location = new System.Drawing.Point(94, 176);
            this.vButtonPrint.MultiLineLabel = true;
            this.vButtonPrint.Name = "vButtonPrint";
            this.vButtonPrint.Size = new System.Drawing.Size(75, 23);
            this.vButtonPrint.TabIndex = 0;
            this.vButtonPrint.Text = "&Editer";
            this.vToolTip.SetToolTip(this.vButtonPrint, "Valide les modifications et prépare l\'impression des informations");
            this.vButtonPrint.UseVisualStyleBackColor = true;
            this.vButtonPrint.Click += new System.EventHandler(this.vButtonPrint_Click);
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonCancel.IconSize = 32;
            this.vButtonCancel.Image = null;
            this.vButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCancel.ImageFromIconPack = "Annuler";
            this.vButtonCancel.Location = new System.Drawing.Point(175, 176);
            this.vButtonCancel.MultiLineLabel = true;
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonCancel.TabIndex = 1;
            this.vButtonCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonCancel.UseVisualStyleBackColor = true;
            this.vButtonCancel.Click += new System.EventHandler(this.vButtonCancel_Click);
            // 
            // avComboBoxCriteres
            // 
            this.avComboBoxCriteres.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxCriteres.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxCriteres.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxCriteres.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxCriteres.DropDownWidth = 223;
            this.avComboBoxCriteres.Enumeration = "Port.Params.ModesAffichageCritere";
            this.avComboBoxCriteres.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxCriteres.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxCriteres.FormattingEnabled = true;
            this.avComboBoxCriteres.Location = new System.Drawing.Point(26, 81);
            this.avComboBoxCriteres.Name = "avComboBoxCriteres";
            this.avComboBoxCriteres.Size = new System.Drawing.Size(201, 22);
            this.avComboBoxCriteres.TabIndex = 0;
            this.vToolTip.SetToolTip(this.avComboBoxCriteres, "");
            // 
            // groupBoxParamEditCB
            // 
            this.groupBoxParamEditCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxParamEditCB.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxParamEditCB.Controls.Add(this.vLabel1);
            this.groupBoxParamEditCB.Controls.Add(this.vLabelDeclinaison);
            this.groupBoxParamEditCB.Controls.Add(this.avComboBoxTri);
            this.groupBoxParamEditCB.Controls.Add(this.vCheckBoxLibModele);
            this.groupBoxParamEditCB.Controls.Add(this.vCheckBoxCodeModele);
            this.groupBoxParamEditCB.Controls.Add(this.avComboBoxCriteres);
            this.groupBoxParamEditCB.Location = new System.Drawing.Point(12, 12);
            this.groupBoxParamEditCB.Name = "groupBoxParamEditCB";
            this.groupBoxParamEditCB.Size = new System.Drawing.Size(238, 158);
            this.groupBoxParamEditCB.TabIndex = 0;
            this.groupBoxParamEditCB.TabStop = false;
            this.groupBoxParamEditCB.Text = "Options d\'impression";
            this.vToolTip.SetToolTip(this.groupBoxParamEditCB, "");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 109);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(89, 15);
            this.vLabel1.TabIndex = 5;
            this.vLabel1.Text = "Tri de l\'édition";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vLabelDeclinaison
            // 
            this.vLabelDeclinaison.AutoSize = true;
            this.vLabelDeclinaison.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDeclinaison.Location = new System.Drawing.Point(6, 60);
            this.vLabelDeclinaison.Name = "vLabelDeclinaison";
            this.vLabelDeclinaison.Size = new System.Drawing.Size(222, 15);
            this.vLabelDeclinaison.TabIndex = 4;
            this.vLabelDeclinaison.Text = "Edition des informations de déclinaison";
            this.vToolTip.SetToolTip(this.vLabelDeclinaison, "");
            // 
            // avComboBoxTri
            // 
            this.avComboBoxTri.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxTri.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxTri.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxTri.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxTri.DropDownWidth = 139;
            this.avComboBoxTri.Enumeration = "Port.Params.ModesTriAffichageCritere";
            this.avComboBoxTri.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxTri.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxTri.FormattingEnabled = true;
            this.avComboBoxTri.Location = new System.Drawing.Point(26, 129);
            this.avComboBoxTri.Name = "avComboBoxTri";
            this.avComboBoxTri.Size = new System.Drawing.Size(201, 22);
            this.avComboBoxTri.TabIndex = 1;
            this.vToolTip.SetToolTip(this.avComboBoxTri, "");
            // 
            // vCheckBoxLibModele
            // 
            this.vCheckBoxLibModele.AutoSize = true;
            this.vCheckBoxLibModele.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxLibModele.ImageFromIconPack = null;
            this.vCheckBoxLibModele.Location = new System.Drawing.Point(6, 36);
            this.vCheckBoxLibModele.Name = "vCheckBoxLibModele";
            this.vCheckBoxLibModele.Size = new System.Drawing.Size(143, 19);
            this.vCheckBoxLibModele.TabIndex = 3;
            this.vCheckBoxLibModele.Text = "Editer le libellé modèle";
            this.vToolTip.SetToolTip(this.vCheckBoxLibModele, "");
            this.vCheckBoxLibModele.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxCodeModele
            // 
            this.vCheckBoxCodeModele.AutoSize = true;
            this.vCheckBoxCodeModele.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxCodeModele.ImageFromIconPack = null;
            this.vCheckBoxCodeModele.Location = new System.Drawing.Point(6, 19);
            this.vCheckBoxCodeModele.Name = "vCheckBoxCodeModele";
            this.vCheckBoxCodeModele.Size = new System.Drawing.Size(141, 19);
            this.vCheckBoxCodeModele.TabIndex = 2;
            this.vCheckBoxCodeModele.Text = "Editer le code modèle";
            this.vToolTip.SetToolTip(this.vCheckBoxCodeModele, "");
            this.vCheckBoxCodeModele.UseVisualStyleBackColor = true;
            // 
            // ParametrageEditionCodesBarres
            // 
            this.AcceptButton = this.vButtonPrint;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonCancel;
            this.ClientSize = new System.Drawing.Size(262, 211);
            this.Controls.Add(this.groupBoxParamEditCB);
            this.Controls.Add(this.vButtonCancel);
            this.Controls.Add(this.vButtonPrint);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ParametrageEditionCodesBarres";
            this.Text = "Choix des options d\'impression";
            this.vToolTip.SetToolTip(this, "");
            this.groupBoxParamEditCB.ResumeLayout(false);
            this.groupBoxParamEditCB.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

    }

}
