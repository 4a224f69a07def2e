/*
 * Shows a dialog where the user picks a .pereport.xml distribution file, displays its editor,
 * author, title and description, and imports the elements and editions it contains into the
 * database. Picking a file raises avFichier1_DataChanged, which parses the file and passes the
 * result, or null on any failure, to UpdateImport. UpdateImport stores it in _ToImport and sets
 * which controls are enabled. Clicking OK passes _ToImport to a Traitment as ContextData and
 * starts it. ImportHandler then runs two progress steps, and traitment_TraitmentComplete logs a
 * failure or closes the form on success.
 */
using System;
using AvTextBox;
using DesignProgress;
using IOLicence.Distribution;
using LoadResources;
using logger;
using LienSGBDM;
using ManagedReports.Elements;
using piu_GestionStock.Metier.BaseSetup;
using ManagedReports.Fichiers;
using RepGestionBase;
using VegaControl;
using VegaControl.Templates;
using System.IO;
using System.Windows.Forms;
using TemplateObjet;
using ManagedReports.Params;
using ManagedReports.Constantes;
using Listes;

namespace MReportDesigner.UI
{
    /// <summary>
    /// Import d'éléments
    /// - Affichage de la signature de l'import
    /// - Récupération des données nécessaires pour l'import
    /// - Traitement de l'import, représentation au niveau de la base de données.
    /// </summary>
    public class ElementImportForm : ObnoTor.VForm
    {
        /// <summary>
        /// Distribution shown in the dialog, set only by UpdateImport; null means no valid file is
        /// loaded, and the OK handler then does nothing.
        /// </summary>
        private DistributionFile<ElementsDistribution> _ToImport;

        private System.ComponentModel.IContainer components;
        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VSeparator vSeparator2;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.Templates.VButtonTemplate vButtonOK;
        private VegaControl.Templates.VButtonTemplate vButtonCancel;
        private VegaControl.Templates.VExplainations vExplainations1;
        private VegaControl.VGroupBox vGroupBox3;
        private VegaControl.VLabel vLabel4;
        private AvTextBox.AvFichier avFichier1;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader2;
        private Listes.BColumnHeader bColumnHeader3;
        private VegaControl.VLabel vLabelDesc;
        private VegaControl.VLabel vLabelTitle;
        private VegaControl.VLabel vLabelNote;
        private VegaControl.VLabel vLabelAuthor;
        private VegaControl.VLabel vLabel5;
        private VegaControl.VLabel vLabelEditor;

        /// <summary>
        /// Constructeur
        /// </summary>
        public ElementImportForm()
        {
            InitializeComponent();

            // The picker opens existing files, filtered on the .pereport.xml extension.
            avFichier1.Mode = AvFichier.AvFichierMode.OpenFile;
            avFichier1.openFileDialog.DefaultExt = ".pereport.xml";
            avFichier1.openFileDialog.Filter = LoadPack.Translate("Distribution d'éléments d'édition") + "|*.pereport.xml";
            // Starts the form in its empty state: OK and the info group disabled, and the labels
            // showing the translated "nd" placeholder.
            UpdateImport(null);
        }

        /// <summary>
        /// Mets à jour les informations d'importation en fonction de la distribution sélectionnée.
        /// </summary>
        /// <param name="Distrib">Distribution sélectionné</param>
        public void UpdateImport(DistributionFile<ElementsDistribution> Distrib)
        {
            try
            {
                // Layout is resumed in the finally block, so the early return in the null branch
                // still resumes it.
                SuspendLayout();
                if (Distrib == null)
                {
                    // Clearing the stored distribution means a failed new selection cannot leave
                    // an earlier file ready to import.
                    _ToImport = null;

                    string strND = LoadPack.Translate("nd");
                    vButtonOK.Enabled = false;
                    vGroupBox1.Enabled = false;
                    vLabelAuthor.Text = strND;
                    vLabelDesc.Text = "";
                    vLabelEditor.Text = strND;
                    vLabelNote.Text = LoadPack.Translate("Aucun fichier valide");
                    vLabelTitle.Text = strND;
                    return;
                }

                string eName = LoadPack.PublisherName;

                _ToImport = Distrib;
                vButtonOK.Enabled = true;
                vGroupBox1.Enabled = true;
                vLabelAuthor.Text = Distrib.Data.Author;
                vLabelDesc.Text = Distrib.Data.Description.ToString();
                vLabelEditor.Text = Distrib.Data.Editor;
                vLabelTitle.Text = Distrib.Data.Title.ToString();

                // A signed distribution can always be imported from here; an unsigned one keeps OK
                // enabled only when the current licence contains the AuthExportElement option.
                if (Distrib.IsAuthentified)
                {
                    vLabelNote.Text = LoadPack.StringFormat("Cette distribution a été émise et signée par {0}.", eName);
                }
                else
                {
                    vLabelNote.Text = LoadPack.StringFormat("Cette distribution n'a pas été émise par {0}", eName);
                    
                    if(!SGBDM.Replicateur.CurrentLicence.ContainsAll(IOLicence.IOLicenceOptions.AuthExportElement))
                    {
                        vButtonOK.Enabled = false;
                    }
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Préparation de la tâche d'importation
        /// </summary>
        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            // Repeats the button's enabled-state check, so a click with no loaded distribution
            // starts nothing.
            if (_ToImport != null)
            {
                Traitment progTIExport = new Traitment();
                progTIExport.Title = LoadPack.Translate("Importation de la distribution");
                // Steps are added in this order because ImportHandler selects them by index, 0 for
                // loading and 1 for importing.
                progTIExport.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement des données existantes")
                    , LoadPack.Translate("Pour la vérification, le programme charge les données d'édition existantes...")
                    , false));
                progTIExport.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des éléments d'édition")
                    , LoadPack.Translate("Le programme est en train de vérifier les données et les importe au sein de votre base de données.")
                    , true));
                // ImportHandler gets the distribution back from ContextData by casting it, not by
                // reading the field.
                progTIExport.ContextData = _ToImport;
                progTIExport.TraitmentProc += ImportHandler;
                progTIExport.TraitmentComplete += traitment_TraitmentComplete;
                progTIExport.BeginExecute(this);
            }
        }
        
        /// <summary>
        /// Gestion de la fin du traitement de l'importation des données
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="ex"></param>
        /// <param name="ExHandled"></param>
        private void traitment_TraitmentComplete(Traitment Source, Exception ex, ref bool ExHandled)
        {
            // The exception is always marked as handled here. On failure it is logged and the form
            // stays open; only a run without an exception closes the dialog.
            ExHandled = true;
            if (ex != null)
            {
                logger.ULog.AppLog.Error(new FENBEZO_Exception(ex, 33554569));
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Traitement d'importation des données.
        /// </summary>
        /// <param name="Source">Traitement</param>
        /// <param name="Stats">Statistiques du traitement</param>
        void ImportHandler(Traitment Source, ProgressStats Stats)
        {
            // Cast back from the ContextData set in vButtonTemplate1_Click; anything else stored
            // there would throw here.
            DistributionFile<ElementsDistribution> toImport = (DistributionFile<ElementsDistribution>)Source.ContextData;

            ContexteMetier dataCtx = new ContexteFrontEnd(Source);
            // Step 0 is given a total of 3, of which only one unit is counted before the existing
            // data is loaded.
            Stats.ChangeToStep(0, 3);
            Stats.CurrentNbMade = Stats.CurrentNbMade + 1;
            
            // Chargement des éléments existants
            EMElementLibrary.CreateFromBdd(dataCtx, false);

            // The step total equals the collection length, and the counter is raised once per
            // object whatever its type, so it reaches that length even when objects are skipped.
            Stats.ChangeToStep(1, toImport.Data.Collection.Length);
            foreach (Object objImported in toImport.Data.Collection)
            {
                // Each object is tried as an EMElement first, then as an EMEdition; an object of
                // any other type is not imported.
                EMElement elemImported = objImported as EMElement;
                if (elemImported != null)
                {
                    // The element's Original flag follows the file's authentication, whatever
                    // value it had in the file.
                    elemImported.Original = toImport.IsAuthentified;
                    MetierDefinitions.Import(dataCtx, elemImported);
                }
                else
                {
                    EMEdition editionImported = objImported as EMEdition;
                    // Force la validation officielle des données exportés.
                    if (editionImported != null)
                    {
                        if (toImport.IsAuthentified)
                        {
                            // A signed file gains both HasFieldCheckSum and Authentified. An
                            // unsigned one only has Authentified cleared, so an edition marked
                            // Authentified in an unsigned file is imported without it, while
                            // HasFieldCheckSum keeps its value from the file.
                            editionImported.EMOptions |= EMEditionOptions.HasFieldCheckSum | EMEditionOptions.Authentified;
                        }
                        else editionImported.EMOptions &= ~EMEditionOptions.Authentified;
                        MetierDefinitions.Import(dataCtx, editionImported);
                    }
                }
                Stats.CurrentNbMade = Stats.CurrentNbMade + 1;
            }
        }

        private void vButtonTemplate2_Click(object sender, EventArgs e)
        {
            // Cancel closes the form without touching the database.
            Close();
        }

        private void avFichier1_DataChanged(object sender, EventArgs e)
        {
            // A missing path resets the dialog to the empty state; if reading or parsing fails,
            // the dialog is also reset to the empty state.
            if (File.Exists(avFichier1.Fichier))
            {
                // The reader is opened only to expose its BaseStream to the parser, and it is
                // closed in finally on both success and failure.
                StreamReader sReader = null;
                try
                {
                    sReader = new StreamReader(avFichier1.Fichier);
                    // Reads the file as an authenticated archive; the IsAuthentified result later
                    // drives the note text, the licence check and the import flags.
                    DistributionFile<ElementsDistribution> f = DistributionFile<ElementsDistribution>.ImportFromStdAuthArchiveXml(sReader.BaseStream);
                    
                    UpdateImport(f);
                }
                catch
                {
                    // Any read or parse exception is swallowed and shown only as the "Aucun
                    // fichier valide" note.
                    UpdateImport(null);
                }
                finally
                {
                    if (sReader != null)
                        sReader.Close();
                }
            }
            else
            {
                UpdateImport(null);
            }
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base class handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the OK click to vButtonTemplate1_Click, the Cancel click to
        /// vButtonTemplate2_Click and file changes to avFichier1_DataChanged; OK and Cancel are
        /// also the form's accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.bColumnHeader3 = new Listes.BColumnHeader();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vSeparator2 = new VegaControl.VSeparator();
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vLabel3 = new VegaControl.VLabel();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vLabelAuthor = new VegaControl.VLabel();
            this.vLabel5 = new VegaControl.VLabel();
            this.vLabelEditor = new VegaControl.VLabel();
            this.vLabelDesc = new VegaControl.VLabel();
            this.vLabelTitle = new VegaControl.VLabel();
            this.vLabelNote = new VegaControl.VLabel();
            this.vButtonOK = new VegaControl.Templates.VButtonTemplate();
            this.vButtonCancel = new VegaControl.Templates.VButtonTemplate();
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vGroupBox3 = new VegaControl.VGroupBox();
            this.avFichier1 = new AvTextBox.AvFichier();
            this.vLabel4 = new VegaControl.VLabel();
            this.vGroupBox1.SuspendLayout();
            this.vGroupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.PosIndex = 0;
            this.bColumnHeader1.Width = 80;
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.PosIndex = 1;
            this.bColumnHeader2.Width = 100;
            // 
            // bColumnHeader3
            // 
            this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.PosIndex = 2;
            this.bColumnHeader3.Width = 130;
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Location = new System.Drawing.Point(12, 300);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(343, 10);
            this.vSeparator1.TabIndex = 4;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.InverseColor = true;
            this.vSeparator2.Location = new System.Drawing.Point(12, 38);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(343, 10);
            this.vSeparator2.TabIndex = 1;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 87);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(45, 13);
            this.vLabel1.TabIndex = 5;
            this.vLabel1.Text = "Titre:";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 21);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(103, 13);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "Editeur du module:";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(6, 111);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(209, 13);
            this.vLabel3.TabIndex = 7;
            this.vLabel3.Text = "Descriptif rapide des données exportées";
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vLabelAuthor);
            this.vGroupBox1.Controls.Add(this.vLabel5);
            this.vGroupBox1.Controls.Add(this.vLabelEditor);
            this.vGroupBox1.Controls.Add(this.vLabelDesc);
            this.vGroupBox1.Controls.Add(this.vLabelTitle);
            this.vGroupBox1.Controls.Add(this.vLabelNote);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Controls.Add(this.vLabel3);
            this.vGroupBox1.Location = new System.Drawing.Point(12, 121);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(343, 174);
            this.vGroupBox1.TabIndex = 3;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Information sur la distribution d'importation";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // vLabelAuthor
            // 
            this.vLabelAuthor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelAuthor.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelAuthor.ColorFix = true;
            this.vLabelAuthor.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.vLabelAuthor.Location = new System.Drawing.Point(115, 62);
            this.vLabelAuthor.Name = "vLabelAuthor";
            this.vLabelAuthor.Size = new System.Drawing.Size(218, 15);
            this.vLabelAuthor.TabIndex = 4;
            this.vLabelAuthor.Text = "-";
            this.vLabelAuthor.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.vToolTip.SetToolTip(this.vLabelAuthor, "");
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(6, 63);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(48, 13);
            this.vLabel5.TabIndex = 3;
            this.vLabel5.Text = "Auteur:";
            this.vToolTip.SetToolTip(this.vLabel5, "");
            // 
            // vLabelEditor
            // 
            this.vLabelEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelEditor.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelEditor.ColorFix = true;
            this.vLabelEditor.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.vLabelEditor.Location = new System.Drawing.Point(115, 20);
            this.vLabelEditor.Name = "vLabelEditor";
            this.vLabelEditor.Size = new System.Drawing.Size(218, 15);
            this.vLabelEditor.TabIndex = 1;
            this.vLabelEditor.Text = "-";
            this.vLabelEditor.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.vToolTip.SetToolTip(this.vLabelEditor, "");
            // 
            // vLabelDesc
            // 
            this.vLabelDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelDesc.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDesc.ColorFix = true;
            this.vLabelDesc.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.vLabelDesc.Location = new System.Drawing.Point(9, 127);
            this.vLabelDesc.Name = "vLabelDesc";
            this.vLabelDesc.Size = new System.Drawing.Size(321, 35);
            this.vLabelDesc.TabIndex = 8;
            this.vLabelDesc.Text = "-";
            this.vToolTip.SetToolTip(this.vLabelDesc, "");
            // 
            // vLabelTitle
            // 
            this.vLabelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelTitle.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTitle.ColorFix = true;
            this.vLabelTitle.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.vLabelTitle.Location = new System.Drawing.Point(60, 86);
            this.vLabelTitle.Name = "vLabelTitle";
            this.vLabelTitle.Size = new System.Drawing.Size(273, 15);
            this.vLabelTitle.TabIndex = 6;
            this.vLabelTitle.Text = "-";
            this.vLabelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vToolTip.SetToolTip(this.vLabelTitle, "");
            // 
            // vLabelNote
            // 
            this.vLabelNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelNote.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNote.ColorFix = true;
            this.vLabelNote.ForeColor = System.Drawing.Color.Firebrick;
            this.vLabelNote.Location = new System.Drawing.Point(9, 38);
            this.vLabelNote.Name = "vLabelNote";
            this.vLabelNote.Size = new System.Drawing.Size(324, 15);
            this.vLabelNote.TabIndex = 2;
            this.vLabelNote.Text = "Note sur la distribution : aucune";
            this.vLabelNote.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.vToolTip.SetToolTip(this.vLabelNote, "");
            // 
            // vButtonOK
            // 
            this.vButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ok;
            this.vButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonOK.IconSize = 32;
            this.vButtonOK.Image = null;
            this.vButtonOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOK.ImageFromIconPack = "Ok";
            this.vButtonOK.Location = new System.Drawing.Point(199, 316);
            this.vButtonOK.MultiLineLabel = true;
            this.vButtonOK.Name = "vButtonOK";
            this.vButtonOK.Size = new System.Drawing.Size(75, 23);
            this.vButtonOK.TabIndex = 5;
            this.vButtonOK.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonOK, "Valide les modifications et ferme la fenêtre");
            this.vButtonOK.UseVisualStyleBackColor = true;
            this.vButtonOK.Click += new System.EventHandler(this.vButtonTemplate1_Click);
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonCancel.IconSize = 32;
            this.vButtonCancel.Image = null;
            this.vButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCancel.ImageFromIconPack = "Annuler";
            this.vButtonCancel.Location = new System.Drawing.Point(280, 316);
            this.vButtonCancel.MultiLineLabel = true;
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonCancel.TabIndex = 6;
            this.vButtonCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonCancel.UseVisualStyleBackColor = true;
            this.vButtonCancel.Click += new System.EventHandler(this.vButtonTemplate2_Click);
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
            this.vExplainations1.Location = new System.Drawing.Point(9, 9);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(346, 26);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = "Pour importer vos données, sélectionner la distribution qui contient vos données et vérifier les informations, ensuite, cliquez sur valider.";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vGroupBox3
            // 
            this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox3.Controls.Add(this.avFichier1);
            this.vGroupBox3.Controls.Add(this.vLabel4);
            this.vGroupBox3.Location = new System.Drawing.Point(12, 54);
            this.vGroupBox3.Name = "vGroupBox3";
            this.vGroupBox3.Size = new System.Drawing.Size(343, 61);
            this.vGroupBox3.TabIndex = 2;
            this.vGroupBox3.TabStop = false;
            this.vGroupBox3.Text = "Fichier d'importation";
            this.vToolTip.SetToolTip(this.vGroupBox3, "");
            // 
            // avFichier1
            // 
            this.avFichier1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avFichier1.BackColor = System.Drawing.SystemColors.Control;
            this.avFichier1.Fichier = "";
            this.avFichier1.Location = new System.Drawing.Point(9, 35);
            this.avFichier1.Name = "avFichier1";
            this.avFichier1.Size = new System.Drawing.Size(324, 20);
            this.avFichier1.TabIndex = 1;
            this.vToolTip.SetToolTip(this.avFichier1, "");
            this.avFichier1.DataChanged += new System.EventHandler(this.avFichier1_DataChanged);
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(6, 16);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(327, 16);
            this.vLabel4.TabIndex = 0;
            this.vLabel4.Text = "&Sélectionnez le fichier contenant les données à importer :";
            this.vToolTip.SetToolTip(this.vLabel4, "");
            // 
            // ElementImportForm
            // 
            this.AcceptButton = this.vButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonCancel;
            this.ClientSize = new System.Drawing.Size(367, 351);
            this.Controls.Add(this.vGroupBox3);
            this.Controls.Add(this.vExplainations1);
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vButtonCancel);
            this.Controls.Add(this.vButtonOK);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vSeparator1);
            this.MinimumSize = new System.Drawing.Size(375, 385);
            this.Name = "ElementImportForm";
            this.Text = "Importer une distribution d'éléments";
            this.vToolTip.SetToolTip(this, "");
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
