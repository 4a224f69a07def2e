/*
 * Dialog that asks where a report definition goes in the remote store: a new revision of the
 * current definition, a revision of another existing one, or a new definition. On OK it collects
 * the definition's dependency UIDs from the element library and maps its category to a remote file
 * type. It then opens the matching store dialogs in turn, and on success keeps the created
 * revision in CreatedRev and closes. When a step is cancelled, UIDs changed on the shared
 * MetierDefinitions are restored and DialogResult becomes Abort, which FormClosing uses to keep
 * this dialog open for another choice.
 */
using ObnoTor;
using piu_GestionStock.Metier.BaseSetup;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VegaControl;

using TemplateObjet.Interfaces;
using ManagedReports.Elements;
using ManagedReports;
using VegaControl.Design;
using ContextRep;
using IOLicence;
using ExtractionWindow.Filters;
using ExtractionWindow;
using Filters;
using ExtractionWindow.ExWindows;
using VReport.ExtDirectCalls.Browse;
using DynamicCodes;
using DynamicCodes.Operations;
using VegaControl.Forms;
using MReportDesigner.CustomReportEditor.FileStore;
using VReport.ExtDirectCalls;
using logger;
using VegaControl.Client;
using VReport.WithStats;

using VReport;
using DalvaFen;

namespace MReportDesigner.CustomReportEditor
{
    public class SaveFileToStore : VForm
    {
        private LicenceClient _Lic;
        private MetierDefinitions _Desc;
        private EMElementLibrary _Library;
        /// <summary>
        /// Stays empty until SetCurrentDef is called; only the update branch reads it.
        /// </summary>
        private string _DefId = "";
        /// <summary>
        /// Set only when a NewFileToStore dialog returns OK, otherwise null.
        /// </summary>
        FileDefRelease _CreatedRev;

        private System.ComponentModel.IContainer components = null;
        private VButton vButtonClose;
        private VRadioButton vRadioButtonUpdate;
        private VRadioButton vRadioButtonOtherDef;
        private VRadioButton vRadioButtonNewDef;
        private VButton vButtonOk;

        public FileDefRelease CreatedRev { get { return _CreatedRev; } }

        public SaveFileToStore(LicenceClient Lic, MetierDefinitions Desc, EMElementLibrary Library)
        {
            _Lic = Lic;
            _Desc = Desc;
            _Library = Library;

            InitializeComponent();
        }

        /// <summary>
        /// The update option can only be chosen after this call, because the designer creates that
        /// radio button disabled.
        /// </summary>
        public void SetCurrentDef(string DefId)
        {
            _DefId = DefId;
            vRadioButtonUpdate.Enabled = true;
        }

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// DialogResult is set to OK first; if no radio button is checked, no branch runs and the
        /// form closes with OK while CreatedRev stays null.
        /// </summary>
        private void vButtonOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            List<string> DependenciesId = new List<string>();

            MetierDefinitions.FileDescriptor category = MetierDefinitions.ResolveFileDescription(_Desc.GetDefinitionsDef());

            TypeRemoteFile TargetRemoteFileType;

            // Only UIDs that resolve to a library element are kept, each once, in the order first
            // met; unresolved ones are dropped.
            foreach (string UID in ((IRemoteFileDesc)_Desc.GetDefinitionsObjectFromDef()).CollectDependencyUID())
            {
                EMElement element = _Library[UID];

                if (element != null && !DependenciesId.Contains(element.UID))
                {
                    DependenciesId.Add(element.UID);
                }
            }

            // This runs before any branch, so an unsupported category throws before the revision
            // or UIDs are touched; Bordereaux and Factures share Bex.
            switch (category.Category)
            {
                case (MetierDefinitions.Category.Templates):
                    TargetRemoteFileType = TypeRemoteFile.Rpt;
                    break;
                case (MetierDefinitions.Category.Bordereaux):
                case (MetierDefinitions.Category.Factures):
                    TargetRemoteFileType = TypeRemoteFile.Bex;
                    break;
                case (MetierDefinitions.Category.Edition):
                    TargetRemoteFileType = TypeRemoteFile.Def;
                    break;
                case (MetierDefinitions.Category.Librairies):
                    TargetRemoteFileType = TypeRemoteFile.Lib;
                    break;
                default:
                    throw new NotSupportedException();
            }

            if (vRadioButtonUpdate.Checked)
            {
                // The revision is raised before the upload dialog opens and is not lowered again
                // if that dialog is cancelled.
                _Desc.IncDefinitionsRevision();

                NewFileToStore window = new NewFileToStore(_Lic, _DefId, _Desc.GetDefinitionsDef(), DependenciesId, _Library);

                if (window.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    _CreatedRev = window.CreatedRev;
                    this.Close();
                }
                else
                {
                    // For a modal form, setting DialogResult starts a close; Abort makes
                    // FormClosing cancel it so the user can choose again.
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                    return;
                }
            }
            else if (vRadioButtonOtherDef.Checked)
            {
                ChooseDefFromStore window = new ChooseDefFromStore(_Lic, TargetRemoteFileType);

                if (window.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    string OldUID = _Desc.GetDefinitionsUID();
                    // Both UIDs take the chosen definition's uid before GetDefinitionsDef is
                    // called below, so the content passed on is read after the switch.
                    _Desc.SetDefinitionsUID(window.SelectedDef.uid);
                    _Desc.SetDefinitionsContentUid(window.SelectedDef.uid);

                    // NewFileToStore receives the store id of the chosen definition, while the
                    // UIDs hold its uid.
                    NewFileToStore NewRevisionWindow = new NewFileToStore(_Lic, window.SelectedDef.id, _Desc.GetDefinitionsDef(), DependenciesId, _Library);

                    DialogResult NewStatus = NewRevisionWindow.ShowDialog(this);

                    if (NewStatus == System.Windows.Forms.DialogResult.OK)
                    {
                        _CreatedRev = NewRevisionWindow.CreatedRev;
                        this.Close();
                    }
                    else
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                        _Desc.SetDefinitionsUID(OldUID);
                        _Desc.SetDefinitionsContentUid(OldUID);
                        return;
                    }
                }
                else
                {
                    // Nothing was changed when the choice is cancelled, so only the close is
                    // blocked.
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                    return;
                }
            }
            else if (vRadioButtonNewDef.Checked)
            {
                string OldUID = _Desc.GetDefinitionsUID();
                // A temporary braced GUID gives the definition a new identity for
                // NewDefinitionToStore; on OK it is replaced by the uid returned in NewDef.
                _Desc.SetDefinitionsUID(Guid.NewGuid().ToString("B"));
                _Desc.SetDefinitionsContentUid(_Desc.GetDefinitionsUID());

                NewDefinitionToStore window = new NewDefinitionToStore(_Lic, TargetRemoteFileType, _Desc.GetDefinitionsUID(), _Desc.GetDefinitionsLibelle());

                if (window.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    _Desc.SetDefinitionsUID(window.NewDef.uid);
                    _Desc.SetDefinitionsContentUid(window.NewDef.uid);

                    NewFileToStore NewRevWindow = new NewFileToStore(_Lic, window.NewDef.id, _Desc.GetDefinitionsDef(), DependenciesId, _Library);

                    if (NewRevWindow.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        _CreatedRev = NewRevWindow.CreatedRev;
                        this.Close();
                    }
                    else
                    {
                        // Rollback of both UIDs on cancel; DialogResult switches to Abort so this
                        // path blocks closing.
                        this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                        _Desc.SetDefinitionsUID(OldUID);
                        _Desc.SetDefinitionsContentUid(OldUID);
                        return;
                    }
                }
                else
                {
                    // The definition was not created, so the temporary GUID is undone; the method
                    // ends here, so no return is needed.
                    _Desc.SetDefinitionsUID(OldUID);
                    _Desc.SetDefinitionsContentUid(OldUID);
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                }
            }
        }

        /// <summary>
        /// Cancelling the close on Abort keeps the dialog open after a cancelled sub-step; OK and
        /// Cancel close it normally.
        /// </summary>
        private void SaveFileToStore_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == System.Windows.Forms.DialogResult.Abort)
            {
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

        /// <summary>
        /// Designer layout: the update radio button starts disabled, and the close button also
        /// carries DialogResult Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.vButtonClose = new VegaControl.VButton();
            this.vRadioButtonUpdate = new VegaControl.VRadioButton();
            this.vRadioButtonOtherDef = new VegaControl.VRadioButton();
            this.vRadioButtonNewDef = new VegaControl.VRadioButton();
            this.vButtonOk = new VegaControl.VButton();
            this.SuspendLayout();
            // 
            // vButtonClose
            // 
            this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonClose.IconSize = 32;
            this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonClose.ImageFromIconPack = "Annuler";
            this.vButtonClose.Location = new System.Drawing.Point(183, 107);
            this.vButtonClose.MultiLineLabel = true;
            this.vButtonClose.Name = "vButtonClose";
            this.vButtonClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonClose.TabIndex = 4;
            this.vButtonClose.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonClose, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonClose.UseVisualStyleBackColor = true;
            this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
            // 
            // vRadioButtonUpdate
            // 
            this.vRadioButtonUpdate.AutoSize = true;
            this.vRadioButtonUpdate.Enabled = false;
            this.vRadioButtonUpdate.Location = new System.Drawing.Point(12, 12);
            this.vRadioButtonUpdate.Name = "vRadioButtonUpdate";
            this.vRadioButtonUpdate.Size = new System.Drawing.Size(184, 17);
            this.vRadioButtonUpdate.TabIndex = 6;
            this.vRadioButtonUpdate.TabStop = true;
            this.vRadioButtonUpdate.Text = "Mettre à jour la définition en cours";
            this.vToolTip.SetToolTip(this.vRadioButtonUpdate, "");
            this.vRadioButtonUpdate.UseVisualStyleBackColor = true;
            // 
            // vRadioButtonOtherDef
            // 
            this.vRadioButtonOtherDef.AutoSize = true;
            this.vRadioButtonOtherDef.Location = new System.Drawing.Point(12, 44);
            this.vRadioButtonOtherDef.Name = "vRadioButtonOtherDef";
            this.vRadioButtonOtherDef.Size = new System.Drawing.Size(194, 17);
            this.vRadioButtonOtherDef.TabIndex = 7;
            this.vRadioButtonOtherDef.TabStop = true;
            this.vRadioButtonOtherDef.Text = "Choisir une autre définition existante";
            this.vToolTip.SetToolTip(this.vRadioButtonOtherDef, "");
            this.vRadioButtonOtherDef.UseVisualStyleBackColor = true;
            // 
            // vRadioButtonNewDef
            // 
            this.vRadioButtonNewDef.AutoSize = true;
            this.vRadioButtonNewDef.Location = new System.Drawing.Point(12, 78);
            this.vRadioButtonNewDef.Name = "vRadioButtonNewDef";
            this.vRadioButtonNewDef.Size = new System.Drawing.Size(159, 17);
            this.vRadioButtonNewDef.TabIndex = 8;
            this.vRadioButtonNewDef.TabStop = true;
            this.vRadioButtonNewDef.Text = "Créer une nouvelle définition";
            this.vToolTip.SetToolTip(this.vRadioButtonNewDef, "");
            this.vRadioButtonNewDef.UseVisualStyleBackColor = true;
            // 
            // vButtonOk
            // 
            this.vButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonOk.IconSize = 32;
            this.vButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOk.ImageFromIconPack = "Ok";
            this.vButtonOk.Location = new System.Drawing.Point(264, 107);
            this.vButtonOk.MultiLineLabel = true;
            this.vButtonOk.Name = "vButtonOk";
            this.vButtonOk.Size = new System.Drawing.Size(75, 23);
            this.vButtonOk.TabIndex = 9;
            this.vButtonOk.Text = "Valider";
            this.vToolTip.SetToolTip(this.vButtonOk, "");
            this.vButtonOk.UseVisualStyleBackColor = true;
            this.vButtonOk.Click += new System.EventHandler(this.vButtonOk_Click);
            // 
            // SaveFileToStore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(351, 142);
            this.Controls.Add(this.vButtonOk);
            this.Controls.Add(this.vRadioButtonNewDef);
            this.Controls.Add(this.vRadioButtonOtherDef);
            this.Controls.Add(this.vRadioButtonUpdate);
            this.Controls.Add(this.vButtonClose);
            this.Name = "SaveFileToStore";
            this.Text = "Ou sauvegarder le fichier ?";
            this.vToolTip.SetToolTip(this, "");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaveFileToStore_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
