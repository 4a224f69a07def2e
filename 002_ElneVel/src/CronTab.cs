/*
 * Lists the rows of the crontab table, joined to their replicator and profile rows, in the
 * inherited browse list, and offers actions to run, duplicate, export and import those CRON tasks.
 * The constructor wires the column formatters, keeps the designer's base WHERE clause in _WhereSQL
 * and builds the display filter from it with RefreshFilter. Run, export and import each hand their
 * work to a Traitment: the TraitmentProc delegate does the database or server work, and the
 * TraitmentComplete delegate reacts to it when no error occurred. Export and import share local
 * variables between these two delegates: the export task list, and the import error count and set
 * of new numbers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Templates;
using ObnoTor;
using IOLicence;
using TemplateObjet;
using Browse;
using LoadResources;
using solsaVex.ClientApi.Core;
using PlugIns;
using DesignProgress;
using System.IO;
using RepGestionBase;
using System.Threading;
using RepGestionBase.Replication;
using DalvaFen;
using RepClient;
using RepGestionSQL;
using logger;
using LienSGBDM;
using Listes;
using TemplateObjet.API;
using norroZo.Utilitaire;
using TemplateRecord;
using ParamsControl = TemplateObjet.ParamsControl;
using AutoSql = RepGestionSQL.AutoSql;

namespace ElneVel
{
    /// <summary>
    /// Managing window for CRON tasks; its browse draws rows from the SqlAddTable join set in
    /// InitializeComponent, keyed on ct.no_crontab.
    /// </summary>
    public class CronTab : ManagingWindow
    {
        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Column headers of the list; the list shows them in the order 5, 1, 2, 3, 4, 6, 8, 7, and
        /// headers 2, 4 and 7 get a procStyle formatter in the constructor.
        /// </summary>
        protected BrowseColumnHeader browseColumnHeader1;
        protected BrowseColumnHeader browseColumnHeader2;
        protected BrowseColumnHeader browseColumnHeader3;
        protected BrowseColumnHeader browseColumnHeader4;
        protected BrowseColumnHeader browseColumnHeader5;
        protected BrowseColumnHeader browseColumnHeader6;
        private BrowseColumnHeader browseColumnHeader7;
        /// <summary>
        /// When checked, rows whose options carry cb_NoDisplay are listed too; for tokens other
        /// than Professional it is forced unchecked and hidden.
        /// </summary>
        protected internal VegaControl.VCheckBox vCheckBoxShowAll;
        /// <summary>
        /// Base WHERE clause taken from the designer; RefreshFilter rebuilds SqlAddWhere from it on
        /// every call, so the options test is never appended twice.
        /// </summary>
        protected string _WhereSQL = "";
        private VegaControl.VButton vButtonRun;
        private BrowseColumnHeader browseColumnHeader8;
        /// <summary>
        /// Opens the context menu; enabled only when the current rights contain
        /// DEBOGUE_DEBUGGER_LOGS.
        /// </summary>
        private VegaControl.VButton vButtonTools;
        /// <summary>
        /// Both file dialogs are reconfigured before each use, and their chosen FileName is read
        /// again inside the delegates that run afterwards.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        /// <summary>
        /// Holds Duplicate, Import and Export; Duplicate and Export follow the selection state,
        /// Import is always available.
        /// </summary>
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolStripMenuItemDuplicate;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItemImport;
        private ToolStripMenuItem toolStripMenuItemExport;

        public CronTab()
        {
            InitializeComponent();

            // A procStyle formatter receives the raw values of the fields listed in the column's
            // ChampSQL, so header 2 gets r.url and r.port in that order.
            browseColumnHeader2.procStyle = this.FormatReplicateur;
            browseColumnHeader4.procStyle = FormatOperationType;
            browseColumnHeader4.procStyle = FormatOperationType;
            browseColumnHeader7.procStyle = FormatTimeParam;

            // Must run before RefreshFilter below, which overwrites SqlAddWhere with the filtered
            // clause.
            this._WhereSQL = browse.SqlAddWhere;

            if (SGBDM.Replicateur.CurrentToken.OriginalToken.Kind != TokenKind.Professional)
            {
                // On masque la case à cocher car les tâches "système" sont lancées par l'OS et pas le serveur !
                vCheckBoxShowAll.Checked = false;
                vCheckBoxShowAll.Visible = false;
            }

            // The tools button, and with it import, export and duplicate, needs the debugger-logs
            // right.
            if (SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.DEBOGUE_DEBUGGER_LOGS))
                vButtonTools.Enabled = true;
            else
                vButtonTools.Enabled = false;

            // Immediate is false, so only the WHERE clause is set here and no list is generated
            // yet.
            this.RefreshFilter(false);
        }

        /// <summary>
        /// Transfert vers un enregistrement d'ajout de tâche CRON
        /// </summary>
        public static void CreateNewCronTask(VForm Parent, PluginCronTache CronType, string XmlArgs)
        {
            // Static entry point for opening a new task record prefilled with a task type and its
            // XML arguments.
            CronTabRecord CurrentRecord = new CronTabRecord();
            // The preset parameters are set first, before the record window is created and the
            // data loaded.
            CurrentRecord.SetPreRecordedParams(CronType, XmlArgs);

            CurrentRecord.CreateRecordWindow(Parent);
            // On affiche une fiche vierge
            CurrentRecord.LoadData("", false, "");
        }

        /// <summary>
        /// Shows the task type by name: RawData[0] is ct.operation, matched against the plugin cron
        /// entries by entry name; a value with no registered entry shows the translated fallback
        /// instead.
        /// </summary>
        private string FormatOperationType(ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] RawData)
        {
            string TypeId = Convert.ToString(RawData[0]);

            PluginCronTache Entry = PluginManager.DefaultManager.SearchCronTaskByEntryName(TypeId);
            if (Entry == null)
                return LoadPack.Translate("Inconnue");
            else
                return Entry.Name;
        }

        private string FormatReplicateur(ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] data)
        {
            // Joins url and port, e.g. "host" and 8080 give "host : 8080"; a null port gives an
            // empty string after the colon.
            return data[0] + " : " + Convert.ToString(data[1]);
        }

        /// <summary>
        /// The six values arrive in ChampSQL order (minutes, heures, jom, mois, annee, jos) and
        /// fill {0} to {5}, so 15, 4, 1, 2, 3, 5 display as "15 4 1 2 3 5"; the array must hold at
        /// least six values.
        /// </summary>
        private string FormatTimeParam(ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] data)
        {
            // CONTRAIREMENT au déclenchement ; il n'y a PAS DE TRANSFORMATION EN JSON pour sauvegarder les valeurs puis les réinterpreter ici ; ce sont DIRECTEMENT LES COLONNES SQL de champs lus qui sont utilisés
            return string.Format("{0} {1} {2} {3} {4} {5}", data);
        }

        private void vCheckBoxShowAll_CheckedChanged(object sender, EventArgs e)
        {
            // A user toggle reloads the list at once if the window is shown.
            this.RefreshFilter(true);
        }

        /// <summary>
        /// Rebuilds SqlAddWhere from _WhereSQL: when the box is unchecked it adds a bitwise test
        /// keeping only rows whose cb_NoDisplay bit is clear. With an empty base the clause is just
        /// that test; with base "x = 1" it becomes "x = 1 AND (ct.options &amp; N) = 0", N being
        /// the flag's integer value.
        /// </summary>
        public void RefreshFilter(bool Immediate)
        {
            if (vCheckBoxShowAll.Checked == true)
            {
                browse.SqlAddWhere = this._WhereSQL;
            }
            else
            {
                browse.SqlAddWhere = this._WhereSQL;
                if (browse.SqlAddWhere != "")
                {
                    browse.SqlAddWhere += " AND ";
                }

                browse.SqlAddWhere += "(ct.options & " + System.Convert.ToInt32(CronTabOptions.cb_NoDisplay) + ") = 0";
            }

            // The list is regenerated only when asked for and the window is visible; otherwise the
            // new clause applies at the next generation.
            if ((Immediate == true) && (this.Visible == true))
            {
                this.browse.GeneListe();
            }
        }

        /// <summary>
        /// Asks the server to run each selected task right away, one request per task, inside a
        /// progress Traitment.
        /// </summary>
        private void vButtonRun_Click(object sender, EventArgs e)
        {
            if (this.browse.SelectValide())
            {
                // Selected rows come back as their reference values (ct.no_crontab) in string
                // form.
                string[] selected = this.browse.GetSelectedNoInterne();
                if (selected.Length > 0)
                {
                    Traitment CronStartTraitment = new Traitment();
                    CronStartTraitment.Title = LoadPack.Translate("Lancement de la tâche");
                    CronStartTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Lancement de la tâche..."), LoadPack.Translate("La tâche CRON est programmée pour une exécution immédiate et va bientôt démarrer..."), false));
                    CronStartTraitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        Stats.ChangeToStep(1, 3);

                        Stats.CurrentNbMade++;
                        foreach(string CronTaskNoStr in selected)
                        {
                            // Each number is parsed to long before posting; a value that does not
                            // parse throws, which reaches the completion handler as Error and
                            // suppresses the success alert.
                            SGBDM.Replicateur.APIs.GetApi<ClientCore>().ServicePostRunCronTask(Convert.ToInt64(CronTaskNoStr), new CancellationToken(), null);
                        }
                    };
                    CronStartTraitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        // The confirmation alert appears only when every post went through without
                        // an exception.
                        if (Error == null)
                            new GeneralAlertWindow("", LoadPack.Translate("La tâche a bien été programmée et va débuter dès que possible !"), Parametre.CurrentUser.Params.LocalComportement.AlertDurationSec);
                    };
                    CronStartTraitment.BeginExecute(this.FindForm());
                }
            }
        }

        /// <summary>
        /// Run, Export and Duplicate are enabled only while the selection is valid.
        /// </summary>
        private void browse_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool SelectValide = this.browse.SelectValide();

            this.vButtonRun.Enabled = SelectValide;
            toolStripMenuItemExport.Enabled = SelectValide;
            toolStripMenuItemDuplicate.Enabled = SelectValide;
        }

        private void vButtonDuplicate_Click(object sender, EventArgs e)
        {
            // Despite its name this handler is wired to vButtonTools and only pops the menu at the
            // mouse pointer.
            this.contextMenuStrip1.Show(Control.MousePosition);
        }

        /// <summary>
        /// Copies only the first selected task into a new record opened in duplicate mode.
        /// </summary>
        private void toolStripMenuItemDuplicate_Click(object sender, EventArgs e)
        {
            string[] selected = this.browse.GetSelectedNoInterne();
            if (selected.Length > 0)
            {
                CronTabRecord CurrentRecord = new CronTabRecord();
                // DuplicateMode is set before the window is created and before LoadData reads the
                // source row.
                CurrentRecord.DuplicateMode = true;
                VForm Temp = CurrentRecord.CreateRecordWindow(this);
                Temp.Owner = this;
                // Reloads the list when this window becomes active again after the record window,
                // so the new copy shows up.
                Temp.ApresParentReactive += delegate(object a, EventArgs b)
                {
                    this.browse.GeneListe();
                };
                CurrentRecord.LoadData(selected[0], false, "");
            }
        }

        /// <summary>
        /// Writes the selected tasks as a JSON list to a user-chosen file.
        /// </summary>
        private void toolStripMenuItemExport_Click(object sender, EventArgs e)
        {
            string[] selected = this.browse.GetSelectedNoInterne();
            if (selected.Length > 0)
            {
                this.saveFileDialog1.RestoreDirectory = true;
                this.saveFileDialog1.OverwritePrompt = true;

                this.saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                this.saveFileDialog1.FileName = "";
                this.saveFileDialog1.AddExtension = true;
                this.saveFileDialog1.DefaultExt = ".crons";
                this.saveFileDialog1.CheckPathExists = true;
                this.saveFileDialog1.Filter = "Fichier de définition de tâche Polaris|*.crons";
                this.saveFileDialog1.Title = "Exporter les tâches vers ...";

                if (this.saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    // Filled by the TraitmentProc delegate and written to disk by the
                    // TraitmentComplete delegate.
                    List<CronTaskDefinition> crontasks = new List<CronTaskDefinition>();

                    Traitment CronImportTraitment = new Traitment();
                    CronImportTraitment.Title = LoadPack.Translate("Exportation des tâches");
                    CronImportTraitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        using (ContexteFrontEnd Cont = new ContexteFrontEnd(Source))
                        {
                            // The key is cast to VARCHAR so it can be compared with the selected
                            // numbers, which are strings; the selected array is passed as the
                            // query argument below.
                            AutoSql.AutoSqlQuery<CronTaskDefinition> query = new AutoSql.AutoSqlQuery<CronTaskDefinition>("crontab AS c", "c.no_crontab::VARCHAR IN ({0})");

                            Cont.SqlForEach(query.BuildQuery(), delegate(DataVega r)
                            {
                                CronTaskDefinition crontask = query.Fetch(r);

                                // On retire les clés pour ne pas pouvoir créer de confusion en cas d'importation
                                crontask.No = 0;
                                crontask.NoReplicateur = 0;
                                crontask.NoProfil = 0;

                                crontasks.Add(crontask);
                            }, new object[] { selected });
                        }
                    };
                    CronImportTraitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        if (Error == null)
                        {
                            // The file is written only after the query succeeded; File.CreateText
                            // replaces an existing file, which the dialog's overwrite prompt
                            // already confirmed.
                            using (StreamWriter txt = File.CreateText(this.saveFileDialog1.FileName))
                            {
                                txt.WriteLine(SerializableJSON<List<CronTaskDefinition>>.ToJSON(crontasks));
                            }

                            MessageBox.Show("Les tâches sélectionnées ont bien été exportées !", "Exportation finie !");
                        }
                    };
                    CronImportTraitment.BeginExecute(this.FindForm());
                }
            }
        }

        /// <summary>
        /// Reads a JSON task list, recreates each task under the current service and profile, and
        /// sends the saves to the replicator.
        /// </summary>
        private void toolStripMenuItemImport_Click(object sender, EventArgs e)
        {
            this.openFileDialog1.RestoreDirectory = true;
            this.openFileDialog1.CheckFileExists = true;

            this.openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            this.openFileDialog1.FileName = "";
            this.openFileDialog1.AddExtension = true;
            this.openFileDialog1.DefaultExt = ".crons";
            this.openFileDialog1.CheckPathExists = true;
            this.openFileDialog1.Filter = "Fichier de définition de tâche Polaris|*.crons";
            this.openFileDialog1.Title = "Importer les tâches depuis ...";

            if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                // Shared by both delegates: errors counts tasks that could not be built, nos
                // gathers the numbers the replicator returns; the set ignores repeats.
                int errors = 0;
                HashSet<long> nos = new HashSet<long>();

                Traitment CronImportTraitment = new Traitment();
                CronImportTraitment.Title = LoadPack.Translate("Importation des tâches");
                CronImportTraitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                {
                    // All save instructions are built first and only sent once the whole file has
                    // been converted.
                    List<Instruction> DemandesSync = new List<Instruction>();

                    using (StreamReader txt = new StreamReader(this.openFileDialog1.FileName))
                    {
                        using(new ContexteFrontEnd(Source))
                        {
                            List<CronTaskDefinition> crontasks = SerializableJSON<List<CronTaskDefinition>>.LoadFromJSON(txt.ReadToEnd());

                            foreach (CronTaskDefinition crontask in crontasks)
                            {
                                try
                                {
                                    // On retire les clés pour ne pas pouvoir créer de confusion en cas d'importation
                                    crontask.No = 0;
                                    // Ownership is reassigned to the current service and user
                                    // profile, so imported tasks belong to whoever imports them.
                                    crontask.NoReplicateur = Convert.ToInt64(SGBDM.Replicateur.CurrentService.NoReplicateur);
                                    crontask.NoProfil = Convert.ToInt64(SGBDM.Replicateur.CurrentUser.No_Profil);

                                    // Objet CronTask
                                    CronTache task = CronTache.CreateFromDefinition(crontask);
                                    DemandesSync.Add(task.InstructionSave());
                                }
                                catch (Exception eee)
                                {
                                    // A task that fails to build is logged and skipped; the rest
                                    // of the file still imports.
                                    errors++;
                                    ULog.AppLog.Warning(eee, "Erreur lors de l'importation de la tâche \"{0}\" : {1}", crontask.Libelle);
                                }
                            }

                            // Unlike the build step, a failed send throws out of the delegate,
                            // ends the import, and the completion handler then shows nothing.
                            foreach (Instruction OneDemande in DemandesSync)
                            {
                                // Envoi des modifs au Replicateur
                                // Pas besoin de plus, mais faire absolument attention aux filtres du Replicateur sur les droits et évènement

                                RepMessage Data = SGBDM.SendToReplicateur(Source, OneDemande);
                                // Any answer other than the generic XML answer counts as a
                                // failure, with StrErr used as the message.
                                if (Data.AnswerCode != RepMessage.AnswerMessageType.GenericXmlAnswer)
                                    throw new Exception(Data.StrErr);

                                // On success StrErr carries the XML list of the numbers given to
                                // the saved rows.
                                NoReturns Nos = SerializableXml<NoReturns>.LoadFromXML(Data.StrErr);
                                foreach (NoReturn One in Nos.ListReturn)
                                {
                                    nos.Add(Convert.ToInt64(One.No_Interne));
                                }
                            }
                        }
                    }
                };
                CronImportTraitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    if (Error == null)
                    {
                        // The list is reloaded at once, on the window's thread; the imported rows
                        // are then ticked.
                        this.browse.GeneListeNonThread();
                        this.browse.AnnuleMultiSelect();
                        // Each returned number is looked up as a list reference and ticked, so the
                        // new rows are marked after the reload.
                        foreach (long No in nos)
                        {
                            this.browse.AddMultiCheck(this.browse.IndexReference(No.ToString()));
                        }
                        // The message depends on the counts: with 3 tasks in the file and 1
                        // failing, nos holds 2 and errors is 1, giving the partial message; nos
                        // empty means nothing was imported at all, even if every task failed.
                        if (nos.Count == 0)
                            MessageBox.Show("Aucune tâche à importer n'a été trouvée dans le fichier !", "Importation annulée !");
                        else if(errors > 0)
                            MessageBox.Show("Certaines tâches n'ont pas réussies à être importées depuis votre fichier !", "Importation terminée !");
                        else
                            MessageBox.Show("Toutes les tâches ont bien été importées depuis le fichier !", "Importation terminée !");

                        this.browse.ClickModification();
                    }
                };
                CronImportTraitment.BeginExecute(this.FindForm());
            }
        }

        /// <summary>
        /// Releases the designer components before the base window is disposed.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader5 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader6 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader7 = new Browse.BrowseColumnHeader();
            this.vCheckBoxShowAll = new VegaControl.VCheckBox();
            this.vButtonRun = new VegaControl.VButton();
            this.browseColumnHeader8 = new Browse.BrowseColumnHeader();
            this.vButtonTools = new VegaControl.VButton();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemDuplicate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Size = new System.Drawing.Size(646, 16);
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Location = new System.Drawing.Point(8, 292);
            this.vSeparator2.Size = new System.Drawing.Size(702, 16);
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(638, 40);
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vButtonClose.Location = new System.Drawing.Point(635, 308);
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Location = new System.Drawing.Point(457, 308);
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            // 
            // vButtonCreate
            // 
            this.vButtonCreate.Location = new System.Drawing.Point(8, 308);
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vButtonModify.Location = new System.Drawing.Point(89, 308);
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.Location = new System.Drawing.Point(170, 308);
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vTabControl.Size = new System.Drawing.Size(702, 236);
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vTabPageMain.Size = new System.Drawing.Size(694, 210);
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader5,
            this.browseColumnHeader1,
            this.browseColumnHeader2,
            this.browseColumnHeader3,
            this.browseColumnHeader4,
            this.browseColumnHeader6,
            this.browseColumnHeader8,
            this.browseColumnHeader7});
            this.browse.GuidBrowse = "{D7241EDE-EC60-4B95-AC09-FDEA7ADEE901}";
            this.browse.MultiSelect = true;
            this.browse.Rights = ((IOLicence.CSTRights)(((IOLicence.CSTRights.MATRIX_ENABLED | IOLicence.CSTRights.MATRIX_ADD_MODIFY)
                        | IOLicence.CSTRights.MATRIX_DELETE)));
            this.browse.Size = new System.Drawing.Size(694, 210);
            this.browse.SqlAddColSelect = "\'\'";
            this.browse.SqlAddTable = "crontab AS ct LEFT JOIN rep_replicateur AS r ON (r.no_rep_replicateur = ct.no_rep_r" +
                "eplicateur) LEFT JOIN profil AS p ON (p.no_profil = ct.no_profil)";
            this.browse.SqlChampDeReference = "ct.no_crontab";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "ElneVel.CronTabRecord, ElneVel";
            this.browse.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browse_SelectedIndexChanged);
            // 
            // vToolTip
            // 
            this.vToolTip.AutoPopDelay = 6200;
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.AutoGt = true;
            this.browseColumnHeader1.ChampSQL = "p.Utilisateur";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Propriétaire";
            this.browseColumnHeader1.Width = 120;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.AutoGt = true;
            this.browseColumnHeader2.ChampSQL = "r.url, r.port";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader2.FormatChamp = DalvaFen.ColumnCasing.Liste;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ListView = this.browse;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Text = "Service d\'exécution";
            this.browseColumnHeader2.Width = 120;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.AutoGt = true;
            this.browseColumnHeader3.ChampSQL = "ct.Libelle";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browse;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Nom de la tâche";
            this.browseColumnHeader3.Width = 180;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.AutoGt = true;
            this.browseColumnHeader4.ChampSQL = "ct.operation";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader4.FormatChamp = DalvaFen.ColumnCasing.Liste;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.ListView = this.browse;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Text = "Tâche";
            this.browseColumnHeader4.Width = 60;
            // 
            // browseColumnHeader5
            // 
            this.browseColumnHeader5.AutoGt = true;
            this.browseColumnHeader5.ChampSQL = "UPPER(ct.nextexecution)";
            this.browseColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader5.FormatChamp = DalvaFen.ColumnCasing.AllLower;
            this.browseColumnHeader5.IconPackImg = null;
            this.browseColumnHeader5.ImageIndex = 1;
            this.browseColumnHeader5.ListView = this.browse;
            this.browseColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.Text = "Prochaine exécution";
            this.browseColumnHeader5.Width = 90;
            // 
            // browseColumnHeader6
            // 
            this.browseColumnHeader6.AutoGt = true;
            this.browseColumnHeader6.ChampSQL = "UPPER(ct.lastexecution)";
            this.browseColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader6.FormatChamp = DalvaFen.ColumnCasing.AllLower;
            this.browseColumnHeader6.IconPackImg = null;
            this.browseColumnHeader6.ListView = this.browse;
            this.browseColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.Text = "Dernière exécution";
            this.browseColumnHeader6.Width = 90;
            // 
            // browseColumnHeader7
            // 
            this.browseColumnHeader7.AutoGt = true;
            this.browseColumnHeader7.ChampSQL = "ct.minutes, ct.heures, ct.jom, ct.mois, ct.annee, ct.jos";
            this.browseColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader7.FormatChamp = DalvaFen.ColumnCasing.Liste;
            this.browseColumnHeader7.IconPackImg = null;
            this.browseColumnHeader7.ListView = this.browse;
            this.browseColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.Text = "Paramétrage d\'exécution";
            this.browseColumnHeader7.Width = 200;
            // 
            // vCheckBoxShowAll
            // 
            this.vCheckBoxShowAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBoxShowAll.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxShowAll.ImageFromIconPack = null;
            this.vCheckBoxShowAll.Location = new System.Drawing.Point(290, 312);
            this.vCheckBoxShowAll.Name = "vCheckBoxShowAll";
            this.vCheckBoxShowAll.Size = new System.Drawing.Size(194, 17);
            this.vCheckBoxShowAll.TabIndex = 3;
            this.vCheckBoxShowAll.Text = "Montrer les tâches systèmes";
            this.vToolTip.SetToolTip(this.vCheckBoxShowAll, "");
            this.vCheckBoxShowAll.UseVisualStyleBackColor = true;
            this.vCheckBoxShowAll.CheckedChanged += new System.EventHandler(this.vCheckBoxShowAll_CheckedChanged);
            // 
            // vButtonRun
            // 
            this.vButtonRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonRun.IconSize = 32;
            this.vButtonRun.ImageFromIconPack = null;
            this.vButtonRun.Location = new System.Drawing.Point(554, 308);
            this.vButtonRun.MultiLineLabel = true;
            this.vButtonRun.Name = "vButtonRun";
            this.vButtonRun.Size = new System.Drawing.Size(75, 23);
            this.vButtonRun.TabIndex = 6010;
            this.vButtonRun.Text = "Démarrer";
            this.vToolTip.SetToolTip(this.vButtonRun, "Démarrer la tâche automatisée sur le service lié");
            this.vButtonRun.UseVisualStyleBackColor = true;
            this.vButtonRun.Click += new System.EventHandler(this.vButtonRun_Click);
            // 
            // browseColumnHeader8
            // 
            this.browseColumnHeader8.AutoGt = true;
            this.browseColumnHeader8.ChampSQL = "UPPER(ct.lastexecution_we)";
            this.browseColumnHeader8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader8.FormatChamp = DalvaFen.ColumnCasing.AllLower;
            this.browseColumnHeader8.IconPackImg = null;
            this.browseColumnHeader8.ListView = this.browse;
            this.browseColumnHeader8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.Text = "Dernière exécution sans erreur";
            this.browseColumnHeader8.Width = 90;
            // 
            // vButtonTools
            // 
            this.vButtonTools.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonTools.IconSize = 32;
            this.vButtonTools.ImageFromIconPack = null;
            this.vButtonTools.Location = new System.Drawing.Point(259, 308);
            this.vButtonTools.MultiLineLabel = true;
            this.vButtonTools.Name = "vButtonTools";
            this.vButtonTools.Size = new System.Drawing.Size(25, 23);
            this.vButtonTools.TabIndex = 6011;
            this.vButtonTools.Text = "+";
            this.vToolTip.SetToolTip(this.vButtonTools, "Action supplémentaire sur les tâches sélectionnées");
            this.vButtonTools.UseVisualStyleBackColor = true;
            this.vButtonTools.Click += new System.EventHandler(this.vButtonDuplicate_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDuplicate,
            this.toolStripSeparator1,
            this.toolStripMenuItemImport,
            this.toolStripMenuItemExport});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(247, 76);
            this.vToolTip.SetToolTip(this.contextMenuStrip1, "");
            // 
            // toolStripMenuItemDuplicate
            // 
            this.toolStripMenuItemDuplicate.Name = "toolStripMenuItemDuplicate";
            this.toolStripMenuItemDuplicate.Size = new System.Drawing.Size(246, 22);
            this.toolStripMenuItemDuplicate.Text = "Dupliquer";
            this.toolStripMenuItemDuplicate.Click += new System.EventHandler(this.toolStripMenuItemDuplicate_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(243, 6);
            // 
            // toolStripMenuItemImport
            // 
            this.toolStripMenuItemImport.Name = "toolStripMenuItemImport";
            this.toolStripMenuItemImport.Size = new System.Drawing.Size(246, 22);
            this.toolStripMenuItemImport.Text = "Importer des tâches";
            this.toolStripMenuItemImport.Click += new System.EventHandler(this.toolStripMenuItemImport_Click);
            // 
            // toolStripMenuItemExport
            // 
            this.toolStripMenuItemExport.Name = "toolStripMenuItemExport";
            this.toolStripMenuItemExport.Size = new System.Drawing.Size(246, 22);
            this.toolStripMenuItemExport.Text = "Exporter les tâches sélectionnées";
            this.toolStripMenuItemExport.Click += new System.EventHandler(this.toolStripMenuItemExport_Click);
            // 
            // CronTab
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(718, 345);
            this.Controls.Add(this.vButtonTools);
            this.Controls.Add(this.vButtonRun);
            this.Controls.Add(this.vCheckBoxShowAll);
            this.MinimumSize = new System.Drawing.Size(700, 320);
            this.Name = "CronTab";
            this.Rights = ((IOLicence.CSTRights)(((IOLicence.CSTRights.MATRIX_ENABLED | IOLicence.CSTRights.MATRIX_ADD_MODIFY)
                        | IOLicence.CSTRights.MATRIX_DELETE)));
            this.Text = "CronTab";
            this.vToolTip.SetToolTip(this, "");
            this.Controls.SetChildIndex(this.vSeparator2, 0);
            this.Controls.SetChildIndex(this.vButtonClose, 0);
            this.Controls.SetChildIndex(this.vButtonSelect, 0);
            this.Controls.SetChildIndex(this.vButtonCreate, 0);
            this.Controls.SetChildIndex(this.vButtonModify, 0);
            this.Controls.SetChildIndex(this.vButtonDelete, 0);
            this.Controls.SetChildIndex(this.vLabelTxt, 0);
            this.Controls.SetChildIndex(this.vPictureBox, 0);
            this.Controls.SetChildIndex(this.vSeparator1, 0);
            this.Controls.SetChildIndex(this.vTabControl, 0);
            this.Controls.SetChildIndex(this.vCheckBoxShowAll, 0);
            this.Controls.SetChildIndex(this.vButtonRun, 0);
            this.Controls.SetChildIndex(this.vButtonTools, 0);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
