/*
 * Dialog that stores a file as a new revision for a release the user picks, and also exports any
 * library elements it needs. On load it fills the release list from the licence client through a
 * Traitment. On OK it inserts the file under the given definition id and reads the stored revision
 * back into CreatedRev. It then walks the needed UIDs and their dependencies, exporting each
 * element that has no revision at that release. The dialog closes with OK only if every step
 * succeeded.
 */
namespace MReportDesigner.CustomReportEditor {
    using ObnoTor;
    using DesignProgress;
    using LoadResources;
    using ManagedReports.Elements;
    using MReportDesigner;
    using MReportDesigner.CustomReportEditor;
    using DalvaFen;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using TemplateObjet;
    using TemplateRecord;
    using VegaControl;
    using VegaControl.Templates;

    public class NewFileToStore : VForm {
        private IContainer components;
        private LicenceClient _Lic;
        private string _IdDef;
        private string _FileStr;
        private EMElementLibrary _Library;
        private List<string> _UidsDefsNeeded;
        /// <summary>
        /// Set from inside the OK worker once the inserted file's info is read back; it stays null
        /// after Cancel or a failed insert.
        /// </summary>
        private FileDefRelease _CreatedRev;
        private VComboBox vComboBoxRelS;
        private VLabel vLabel1;
        private VButtonTemplate vButtonTemplateClose;
        private VTextBox vTextBox1;
        private VLabel vLabel3;
        private VButton vButtonOk;

        public FileDefRelease CreatedRev {
            get { return _CreatedRev; }
        }

        /// <summary>
        /// Nothing is checked here, but the OK handler calls ToArray on UidsDefsNeeded, so it must
        /// be non-null. An empty list stores only the file.
        /// </summary>
        public NewFileToStore(LicenceClient Lic, string IdDef, string FileStr, List<string> UidsDefsNeeded, EMElementLibrary Library) {
            this.InitializeComponent();
            this._Lic = Lic;
            this._IdDef = IdDef;
            this._FileStr = FileStr;
            this._UidsDefsNeeded = UidsDefsNeeded;
            this._Library = Library;
        }

        private void EditDefinitionArgs_Load(object sender, EventArgs e) {
            Traitment traitment = new Traitment();
            List<IdNameJson> releases = null;

            // The local releases list links the two handlers. If GetReleases throws, releases
            // stays null, the completion handler ignores Error, and the combo box stays empty with
            // no message.
            traitment.TraitmentProc += (Source, Stats) => {
                Thread.Sleep(200);

                releases = this._Lic.GetReleases();
            };

            traitment.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) => {
                if (releases != null) {
                    this.vComboBoxRelS.Items.AddRange(releases.ToArray());
                }
            };

            traitment.BeginExecute(this);
        }

        private void vButtonTemplateClose_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Recursive export of elements missing from a release. It does one batch lookup, then a
        /// single-UID lookup for each UID the batch did not return. An element marked Original is
        /// skipped along with its dependencies. Otherwise a definition and an auto-export file are
        /// inserted first, and only then are its dependency UIDs checked. Example: for A depending
        /// on B, A is stored, then B is looked up and stored if absent.
        /// </summary>
        void _CheckExistingUids(List<string> UidsToCheck, string IdReleaseStart) {
            Dictionary<string, FileStore.UidReleaseInfo> UidsExists = _Lic.GetRevsForUidsAndRelease(UidsToCheck.ToArray(), IdReleaseStart);

            foreach (string Uid in UidsToCheck) {
                // A UID counts as present when either the batch result or its own lookup contains
                // it.
                if (!UidsExists.ContainsKey(Uid) && !_Lic.GetRevsForUidsAndRelease(new[] { Uid }, IdReleaseStart).ContainsKey(Uid)) {
                    EMElement element = _Library[Uid];

                    if (!element.Original) {
                        string ElemIdDef = _Lic.InsertDef(Uid, element.Title.French, EnumDescription.ReturnDescription(element.ElementClass),
                            TypeRemoteFile.GGS_FILE);

                        this._Lic.InsertFile(ElemIdDef, IdReleaseStart, _Library[Uid].ExportToXml(),
                            "Export automatique brique custom report", element.CollectDependencyUID().ToArray(), true);

                        _CheckExistingUids(_Library[Uid].CollectDependencyUID(), IdReleaseStart);
                    }
                }
            }
        }

        private void vButtonOk_Click(object sender, EventArgs e) {
            // With no release selected the click does nothing and the dialog stays open.
            if (vComboBoxRelS.SelectedItem != null) {
                IdNameJson select = (IdNameJson) vComboBoxRelS.SelectedItem;

                string idRS = select.Id, log = vTextBox1.Text;

                Traitment traitment = new Traitment();

                traitment.TraitmentProc += (Source, Stats) => {
                    // This is the user's file, so it is inserted with false and the typed notes as
                    // its log. Elements exported automatically pass true and a fixed log text.
                    string idFile = _Lic.InsertFile(_IdDef, idRS, _FileStr, log, _UidsDefsNeeded.ToArray(), false);

                    if (idFile != null) {

                        Dictionary<string, FileDefRelease> fileInfos = _Lic.GetFileInfos(null, idFile, null);

                        // GetFileInfos is keyed by file id. A missing key means the revision
                        // cannot be reported, so the work stops with an error.
                        if (fileInfos.ContainsKey(idFile)) {
                            _CreatedRev = fileInfos[idFile];

                            // The batch lookup is skipped when no UIDs are needed.
                            if (_UidsDefsNeeded.Count > 0) {
                                Dictionary<string, FileStore.UidReleaseInfo> UidsExists = _Lic.GetRevsForUidsAndRelease(
                                    _UidsDefsNeeded.ToArray(), idRS);

                                foreach (string Uid in _UidsDefsNeeded) {
                                    if (!UidsExists.ContainsKey(Uid) && !_Lic.GetRevsForUidsAndRelease(new[] { Uid }, idRS).ContainsKey(Uid)) {
                                        EMElement element = _Library[Uid];

                                        if (!element.Original) {
                                            string ElemIdDef = _Lic.InsertDef(Uid, element.Title.French,
                                                EnumDescription.ReturnDescription(element.ElementClass), TypeRemoteFile.GGS_FILE);

                                            this._Lic.InsertFile(ElemIdDef, idRS, _Library[Uid].ExportToXml(),
                                                "Export automatique brique custom report", element.CollectDependencyUID().ToArray(),
                                                true);

                                            // Dependencies are walked only after the element
                                            // itself is inserted. A dependency that refers back to
                                            // an element already stored is then found at the
                                            // release and not exported again.
                                            _CheckExistingUids(_Library[Uid].CollectDependencyUID(), idRS);
                                        }
                                    }
                                }
                            }
                        }
                        else {
                            // Because this throws after the file is already stored, the dialog
                            // stays open even though the revision exists.
                            throw new InvalidOperationException(LoadPack.Translate("Impossible d'obtenir les information du fichier enregistré !"));
                        }
                    }
                    else {
                        throw new InvalidOperationException(LoadPack.Translate("Erreur à l'insertion du fichier !"));
                    }
                };

                traitment.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) => {
                    // The dialog closes with OK only when the worker raised nothing. A null idFile
                    // raises an error, so its message is shown here and the dialog stays open.
                    if (Error == null) {
                        this._CloseOk();
                    }
                    else {
                        MessageBox.Show(this.FindForm(), Error.Message);
                    }
                };

                // The completion handler reports errors against FindForm(), the same form passed
                // here.
                traitment.BeginExecute(this.FindForm());
            }
        }

        /// <summary>
        /// Setting DialogResult before Close lets the caller read OK and then CreatedRev.
        /// </summary>
        private void _CloseOk() {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Only the designer container is disposed here. The base class handles the controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form's Name is EditDefinitionArgs, which matches the Load handler wired at the end.
        /// The cancel button also carries DialogResult.Cancel, and its Click handler sets the same
        /// result.
        /// </summary>
        private void InitializeComponent() {
            this.vComboBoxRelS = new VegaControl.VComboBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vButtonTemplateClose = new VegaControl.Templates.VButtonTemplate();
            this.vTextBox1 = new VegaControl.VTextBox();
            this.vLabel3 = new VegaControl.VLabel();
            this.vButtonOk = new VegaControl.VButton();
            this.SuspendLayout();
            // 
            // vComboBoxRelS
            // 
            this.vComboBoxRelS.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxRelS.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxRelS.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxRelS.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxRelS.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxRelS.FormattingEnabled = true;
            this.vComboBoxRelS.Location = new System.Drawing.Point(221, 11);
            this.vComboBoxRelS.Name = "vComboBoxRelS";
            this.vComboBoxRelS.Size = new System.Drawing.Size(72, 21);
            this.vComboBoxRelS.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vComboBoxRelS, "");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.Location = new System.Drawing.Point(12, 14);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(135, 13);
            this.vLabel1.TabIndex = 2;
            this.vLabel1.Text = "Première version supportée";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vButtonTemplateClose
            // 
            this.vButtonTemplateClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.vButtonTemplateClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vButtonTemplateClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateClose.IconSize = 32;
            this.vButtonTemplateClose.Image = null;
            this.vButtonTemplateClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateClose.ImageFromIconPack = "Annuler";
            this.vButtonTemplateClose.Location = new System.Drawing.Point(137, 113);
            this.vButtonTemplateClose.MultiLineLabel = true;
            this.vButtonTemplateClose.Name = "vButtonTemplateClose";
            this.vButtonTemplateClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateClose.TabIndex = 4;
            this.vButtonTemplateClose.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Ferme la fenêtre");
            this.vButtonTemplateClose.UseVisualStyleBackColor = true;
            this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
            // 
            // vTextBox1
            // 
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(137, 38);
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new System.Drawing.Size(156, 68);
            this.vTextBox1.SupportTransparency = false;
            this.vTextBox1.TabIndex = 6;
            this.vTextBox1.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBox1, "");
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.Location = new System.Drawing.Point(12, 65);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(89, 13);
            this.vLabel3.TabIndex = 7;
            this.vLabel3.Text = "Notes de révision";
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vButtonOk
            // 
            this.vButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.vButtonOk.IconSize = 32;
            this.vButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOk.ImageFromIconPack = "Ok";
            this.vButtonOk.Location = new System.Drawing.Point(221, 113);
            this.vButtonOk.MultiLineLabel = true;
            this.vButtonOk.Name = "vButtonOk";
            this.vButtonOk.Size = new System.Drawing.Size(75, 23);
            this.vButtonOk.TabIndex = 8;
            this.vButtonOk.Text = "Valider";
            this.vToolTip.SetToolTip(this.vButtonOk, "");
            this.vButtonOk.UseVisualStyleBackColor = true;
            this.vButtonOk.Click += new System.EventHandler(this.vButtonOk_Click);
            // 
            // NewFileToStore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(305, 148);
            this.ControlBox = false;
            this.Controls.Add(this.vButtonOk);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vTextBox1);
            this.Controls.Add(this.vButtonTemplateClose);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vComboBoxRelS);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditDefinitionArgs";
            this.Text = "Propriétés de la révision";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.EditDefinitionArgs_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
