/*
 * Edits one row of the crontab table: a licensed plugin task, its name, service, owner, option
 * flags, report recipients and schedule. The schedule is stored in _Tache.ExecutionPlan as six
 * space-separated fields: minutes, hours, day of month, month, year, day of week. Either the six
 * check lists (UpdateWithList) or a single date and time (UpdateOneTime) writes it, and SyncTab
 * reads it back when a row is loaded. PrepareData copies the other form fields into _Tache, and
 * CheckData validates them and finalizes the plan and plugin config before the base class saves
 * through InstructionSave.
 */
#region



using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using AvControl;
using ObnoTor;
using AvTextBox;

using DesignProgress;

using IOLicence;

using Listes;

using LoadResources;

using LienSGBDM;

using VegaControl;

using Parametre;

using solsaVex.ClientApi.Core;

using norroZo.Utilitaire;

using PlugIns;

using RepGestionBase.Utilitaire.TacheCron;

using RepGestionBase.Replication;

using TemplateObjet;

using TemplateObjet.API;

using TemplateObjet.Interfaces;

using TemplateRecord;

using RepGestionSQL.UIs;

using System.Reflection;
using System.Windows.Forms.Layout;


#endregion



namespace ElneVel
{
    /// <summary>
    /// Overrides the base record hooks for the table name, the title, loading a row, preparing and
    /// checking data, and building the add, update and delete instructions.
    /// </summary>
    public class CronTabRecord : RecordSQLObject
    {
        #region SQl-Fonts
        protected override string GetSQLTableName()
        {
            return "crontab";
        }
        #endregion
        #region Construt
        /// <summary>
        /// Set once the user types in the name box, so choosing another task no longer overwrites
        /// the name.
        /// </summary>
        private bool _HaveNameModify;
        /// <summary>
        /// True while code, not the user, changes the name box, so vTextBox1_TextChanged does not
        /// set _HaveNameModify.
        /// </summary>
        private bool _AutoTextModify;
        /// <summary>
        /// True while ReceiptSQLData pushes a stored fixed date into the date controls;
        /// UpdateOneTime returns at once while it is set, so their change events do not rewrite the
        /// plan from half-updated controls.
        /// </summary>
        private bool _Setting;

        /// <summary>
        /// When true, ReceiptSQLData turns the loaded row into a new unsaved copy, and the window
        /// shows the creation title; it must be set before the row is received.
        /// </summary>
        public bool DuplicateMode { get; set; }
        public override RecordObjectContainer GetNewRecordWindow()
        {
            return new CronTabRecordContainer(this);
        }

        /// <summary>
        /// Remplir la liste des tâches autorisées par la licence.
        /// </summary>
        private void FillList(Categoriseur Liste)
        {
            // Only tasks whose ControlLicence accepts the current licence are offered; the current
            // rights are passed along with each added item.
            IOLicence.IOLicence licence = SGBDM.Replicateur.CurrentLicence;
            Rights rights = SGBDM.Replicateur.CurrentRights;

            foreach (PluginCronTache tache in PluginManager.DefaultManager.CronTasks)
            {
                if (tache.ControlLicence(licence))
                    Liste.AddItem(rights, tache);
            }

            // Builds the visible list after all items are added.
            Liste.GenListe();
        }

        /// <summary>
        /// Enregistrer la tâche puis lancer son exécution immédiate.
        /// </summary>
        public void SaveAndTest()
        {
            // PrepareData must run before CheckData, because CheckData tests the label that
            // PrepareData copies from the name box.
            PrepareData();
            // Returns before subscribing if validation fails, so no stale DataWrited handler is
            // left attached.
            if (!CheckData())
                return;

            // The handler is attached before the write is triggered so that it is in place when
            // DataWrited is raised; it detaches itself on its first call.
            DataWrited += CronTabRecord_DataWrited;

            bool exceptionHandled = false;
            ThreadLecture_TraitmentComplete(null, null, ref exceptionHandled);
        }

        private void CronTabRecord_DataWrited(RecordObjectControl Source, RecordObjectControl.DataWritedEventArgs Args)
        {
            // Keeps the window open and takes it out of creation mode, so a new task becomes an
            // existing record after the test save.
            Args.CloseWindow = false;
            Args.KeepInCreation = false;

            // Copies the reference assigned by the write into the task number.
            _Tache.NoTache = _Reference.ToString();

            // Detaching here makes each SaveAndTest run the test at most once, even if later saves
            // raise DataWrited again.
            DataWrited -= CronTabRecord_DataWrited;

            Traitment traitment = new Traitment() { Title = LoadPack.Translate("Test de la tâche") };
            traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Lancement de la tâche..."), LoadPack.Translate("La tâche CRON est programmée pour une exécution immédiate et va bientôt démarrer..."), false));

            traitment.TraitmentProc += (t, stats) =>
            {
                // Runs in the background treatment; _Reference must be numeric here, since
                // Convert.ToInt64 throws on any other text.
                SGBDM.Replicateur.APIs.GetApi<ClientCore>().ServicePostRunCronTask(Convert.ToInt64(_Reference), default(CancellationToken), null);
            };

            traitment.TraitmentComplete += (Traitment t, Exception ex, ref bool ExceptionHandled) =>
            {
                // The confirmation appears only when the run request ended without an exception.
                if (ex == null)
                    new GeneralAlertWindow("", LoadPack.Translate("La tâche a bien été programmée et va débuter dès que possible !"), Parametre.CurrentUser.Params.LocalComportement.AlertDurationSec);
            };

            traitment.BeginExecute(FindForm());
        }

        /// <summary>
        /// The task being edited; ReceiptSQLData replaces it, and every form handler reads or
        /// writes it.
        /// </summary>
        private CronTache _Tache = new CronTache();
        /// <summary>
        /// Constructeur
        /// </summary>
        public CronTabRecord()
        {
            InitializeComponent();

            // Fills the task list before the schedule lists, so a later SelectTache can find
            // entries.
            FillList(bListTasks);

            ///>remplir la liste des min.
            for (int i = 0; i < 60; i += 5)
            {
                var mod = new BListViewModule(i.ToString());
                BListViewItem ItemStatut = new BListViewItem(mod);
                if (i == 0)
                    ItemStatut.data[0].Check = CheckState.Checked;
                else
                    ItemStatut.data[0].Check = CheckState.Unchecked;
                bListViewMin.Items.Add(ItemStatut);
            }
            ///>remplir la liste des heures.
            for (int i = 0; i < 24; i++)
            {
                var mod = new BListViewModule(i.ToString());
                BListViewItem ItemStatut = new BListViewItem(mod);
                if (i == 0)
                    ItemStatut.data[0].Check = CheckState.Checked;
                else
                    ItemStatut.data[0].Check = CheckState.Unchecked;


                bListViewHeures.Items.Add(ItemStatut);
            }
            ///>remplir la liste des jours du mois.
            for (int i = 1; i <= 31; i++)
            {
                var mod = new BListViewModule(i.ToString());
                BListViewItem ItemStatut = new BListViewItem(mod);
                ItemStatut.data[0].Check = CheckState.Checked;
                bListViewJour.Items.Add(ItemStatut);
            }

            ///>remplir la liste des années.
            for (int i = (DateTime.Now.Year); i < (DateTime.Now.Year + 11); i++)
            {
                var mod = new BListViewModule(i.ToString());
                BListViewItem ItemStatut = new BListViewItem(mod);

                ItemStatut.data[0].Check = CheckState.Checked;
                bListViewAnnees.Items.Add(ItemStatut);
            }

            //>remplir la liste des Jours de la semaines
            bListViewJdS.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("lundi")), new BListViewModule(1)));
            bListViewJdS.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("mardi")), new BListViewModule(2)));
            bListViewJdS.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("mercredi")), new BListViewModule(3)));
            bListViewJdS.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("jeudi")), new BListViewModule(4)));
            bListViewJdS.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("vendredi")), new BListViewModule(5)));
            bListViewJdS.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("samedi")), new BListViewModule(6)));
            bListViewJdS.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("dimanche")), new BListViewModule(0)));

            //>remplir la liste des mois
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("janvier")), new BListViewModule(1)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("février")), new BListViewModule(2)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("mars")), new BListViewModule(3)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("avril")), new BListViewModule(4)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("mai")), new BListViewModule(5)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("juin")), new BListViewModule(6)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("juillet")), new BListViewModule(7)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("août")), new BListViewModule(8)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("septembre")), new BListViewModule(9)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("octobre")), new BListViewModule(10)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("novembre")), new BListViewModule(11)));
            bListViewMois.Items.Add(new BListViewItem(new BListViewModule(LoadPack.Translate("décembre")), new BListViewModule(12)));

            for (int i = 0; i < bListViewMois.Items.Count; i++)
            {
                this.bListViewMois.Items[i].data[0].Check = CheckState.Checked;
            }

            for (int i = 0; i < bListViewJdS.Items.Count; i++)
            {
                this.bListViewJdS.Items[i].data[0].Check = CheckState.Checked;
            }

            ///> Définir les infos par défaut.
            ComputeNextTime();

            // A new task defaults to the current replication service and the current user as
            // owner.
            avRechFile1.Choix = Convert.ToString(SGBDM.Replicateur.CurrentService.NoReplicateur);
            avRechFile2.Choix = SGBDM.Replicateur.CurrentUser.No_Profil;

            vRadioButton2.Checked = true;

            // Only administrators may change the owner.
            if (SGBDM.Replicateur.CurrentUser.ProfilToken != TokenKind.Administrator)
                avRechFile2.Enabled = false;

            // The recipient list starts with only the current user.
            iMailDestinataires1.SetDestinatairesList("");
            iMailDestinataires1.AddDestinataireWithNo(SGBDM.Replicateur.CurrentUser.No_Profil);
        }

        /// <summary>
        /// Opens the form on a given plugin with preset XML arguments. SelectTache throws if the
        /// identifier is not in the licensed list, and the task list is then locked so the preset
        /// config cannot be paired with another plugin.
        /// </summary>
        public void SetPreRecordedParams(PluginCronTache CronType, string XmlArgs)
        {
            this.SelectTache(CronType.GetUniqueIdentifier());

            _Tache.Config = XmlArgs;

            bListTasks.Enabled = false;
        }
        #endregion
        #region Affichage/Desaffichage des valeurs dans les champs
        /// <summary>
        /// Calculer l'heure de prochain déclenchement.
        /// </summary>
        protected void ComputeNextTime()
        {
            // Any year of 2000 or earlier is read as "no next run" and shown as never.
            DateTime NextTime = _Tache.GetNextExecution(DateTime.Now);

            if (NextTime.Year > 2000)
                vLabelNE.Text = LoadPack.StringFormat("{0} à {1}", NextTime.ToLongDateString(), NextTime.ToShortTimeString());
            else
                vLabelNE.Text = LoadPack.Translate("Jamais !");
        }
        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Nouvelle tâche automatique");
        }

        protected override string GetTitleOnUpdate()
        {
            // A duplicated row is loaded through update, but it is saved as a new record, so it
            // shows the creation title.
            if (this.DuplicateMode)
                return this.GetTitleOnCreate();
            return LoadPack.Translate("Modification d'une tâche automatique");
        }
        /// <summary>
        /// Selects a task by its unique identifier, stores it in _Tache and shows or hides the
        /// plugin options tab. It throws when SelectedEntry finds no such entry.
        /// </summary>
        protected void SelectTache(string EntryName)
        {
            bool exist = false;
            if (bListTasks.SelectedEntry(EntryName))
            {
                exist = true;

                ICategorizableItem si = bListTasks.SelectedItem;
                if (si != null)
                {
                    PluginCronTache pTache = (PluginCronTache)si;

                    _Tache.PluginEntryName = pTache.GetUniqueIdentifier();
                }

                UpdateTabState();
            }
            if (!exist)
                throw new Exception(LoadPack.Translate("La tâche automatisée spécifiée est inconnue !"));
        }
        protected override void ReceiptSQLData(string[] SqlDatas)
        {
            base.ReceiptSQLData(SqlDatas);

            // Column order follows SqlSelect: 0 owner, 1 service, 2 label, 3 to 8 the six schedule
            // fields, 9 plugin, 10 config, 11 flags, 12 recipients, 13 last run, 14 next run, 15
            // last run without error.
            _Tache = new CronTache();
            _Tache.NoTache = Convert.ToString(_Reference);
            _Tache.NoProfil = SqlDatas[0];
            _Tache.NoReplicateur = SqlDatas[1];
            _Tache.Libelle = SqlDatas[2];

            // Rebuilds the plan in the same field order that UpdateWithList writes and SyncTab
            // reads.
            _Tache.ExecutionPlan = SqlDatas[3] + " " + SqlDatas[4] + " " + SqlDatas[5] + " " + SqlDatas[6] + " " +
                SqlDatas[7] + " " + SqlDatas[8];

            _Tache.PluginEntryName = SqlDatas[9];
            _Tache.Config = SqlDatas[10];
            _Tache.Flags = (CronTabOptions)Convert.ToInt32(SqlDatas[11]);
            _Tache.SendReportTo = SqlDatas[12];
            _Tache.LastExecution = Convert.ToDateTime(SqlDatas[13]);
            _Tache.NextExecution = Convert.ToDateTime(SqlDatas[14]);

            // A value in column 15 that cannot be converted is ignored, and the property keeps the
            // value of the new CronTache.
            try
            {
                _Tache.LastExecutionWithoutError = Convert.ToDateTime(SqlDatas[15]);
            } catch { }

            // Clearing the reference and setting creation mode makes the next save insert a new
            // row; the label gets a "Copie de " prefix.
            if (DuplicateMode)
            {
                this._Reference = "";
                _Tache.NoTache = "";
                _Tache.Libelle = "Copie de " + _Tache.Libelle;
                _CreationMode = true;
            }

            avRechFile1.Choix = _Tache.NoReplicateur;
            avRechFile2.Choix = _Tache.NoProfil;

            ///> Cocher ou décocher les options en fonction des flags.
            this.vTextBox1.TextChanged -= vTextBox1_TextChanged;
            this.vTextBox1.Text = this._Tache.Libelle;
            this.vTextBox1.TextChanged += vTextBox1_TextChanged;
            // Each checkbox reflects one bit of the stored flags; PrepareData writes the same
            // seven bits back.
            this.vCheckBoxSOE.Checked = (_Tache.Flags & CronTabOptions.SendMailOnError) > 0;
            vCheckBoxDebugMode.Checked = (_Tache.Flags & CronTabOptions.DebugModeJournaling) > 0;
            this.vCheckBoxWEB.Checked = (_Tache.Flags & CronTabOptions.WebServiceNotify) > 0;

            this.vCheckBoxOSDProfil.Checked = (_Tache.Flags & CronTabOptions.OperationOSDProfil) > 0;
            this.vCheckBoxOSDAll.Checked = (_Tache.Flags & CronTabOptions.OperationOSDAll) > 0;
            this.vCheckBoxKill.Checked = (_Tache.Flags & CronTabOptions.StopWhenTerminalKnowledge) > 0;
            this.vCheckBoxInLate.Checked = (_Tache.Flags & CronTabOptions.NotInLate) > 0;

            iMailDestinataires1.SetDestinatairesList(_Tache.SendReportTo);

            //>Sélectionner la tache courrante.
            this.SelectTache(_Tache.PluginEntryName);

            ///> Cocher les cases en fonction des plages de temps.
            string[] AExec = _Tache.ExecutionPlan.Split(new char[] { ' ' });

            // Index order matches the plan fields: minutes, hours, day of month, month, year, day
            // of week.
            SyncTab(AExec[0], this.bListViewMin.Items);
            SyncTab(AExec[1], this.bListViewHeures.Items);
            SyncTab(AExec[2], this.bListViewJour.Items);
            SyncTab(AExec[3], this.bListViewMois.Items);
            SyncTab(AExec[4], this.bListViewAnnees.Items);
            SyncTab(AExec[5], this.bListViewJdS.Items);

            ComputeNextTime();

            //> La date fixe, si elle existe dans le plan de cron, sera utilisée.
            try
            {
                // A plan with a fixed date switches the form to one-time mode. With no fixed date,
                // or when reading it throws, regular mode is chosen, which lets UpdateWithList
                // rebuild the plan from the lists just synced.
                DateTime? PlannedExecutionDate = this._Tache.GetExecutionPlan().GetFixedDate();

                if(PlannedExecutionDate != null)
                {
                    this._Setting = true;

                    try
                    {
                        this.avDate1.Date = PlannedExecutionDate.Value;
                        this.vDateTimePicker1.Value = PlannedExecutionDate.Value;
                        this.vRadioButton1.Checked = true;
                    }
                    finally
                    {
                        this._Setting = false;
                    }
                }
                else
                    this.vRadioButton2.Checked = true;
            }
            catch
            {
                this.vRadioButton2.Checked = true;
            }
        }
        /// <summary>
        /// Synchroniser une liste definie par crontab et une autre.
        /// </summary>
        /// <param name="def"></param>
        /// <param name="collection"></param>
        private void SyncTab(string def, BListViewItemCollection collection)
        {
            // Null, blank or "*" yield null, meaning every item is checked. Otherwise the comma
            // list is parsed as integers, so a token that is not a plain number throws
            // FormatException.
            int[] TabPE = def != null && def != "*" && def.Trim() != "" ? Array.ConvertAll<string, int>(def.Split(new char[] { ',' }), delegate (string a) { return Convert.ToInt32(a); }) : null;

            for (int i = 0; i < collection.Count; i++)
            {
                // Compares with the last module of each item. For example, "0,30" on the minutes
                // list checks only 0 and 30. A value with no matching item, such as minute 7,
                // leaves nothing checked for it.
                collection[i].data[0].Check = (TabPE == null || TabPE.Contains(Convert.ToInt32(collection[i].data[collection[i].data.Length - 1].donnee))) ? CheckState.Checked : CheckState.Unchecked;
            }
        }
        /// <summary>
        /// Met a jour les TABS
        /// </summary>
        private void UpdateTabState()
        {
            this.SuspendLayout();
            try
            {
                // Drops any config control already loaded, so vTabControl1_SelectedIndexChanged
                // creates a fresh one for the newly chosen plugin.
                tabPage2.Controls.Clear();

                // The options tab exists only when the plugin declares a configuration control
                // type.
                if (_Tache.PluginInfos.VisualConfigObjectType != "")
                {
                    if (!vTabControl1.TabPages.Contains(tabPage2))
                        vTabControl1.TabPages.Add(tabPage2);
                }
                else
                {
                    vTabControl1.TabPages.Remove(tabPage2);
                }
            }
            finally
            {
                this.ResumeLayout();
            }
        }
        protected override Instruction InstructionAdd()
        {
            return _Tache.InstructionSave();
        }

        /// <summary>
        /// The same save instruction serves both insert and update; the reference is not passed on.
        /// </summary>
        protected override Instruction InstructionUpdate(string reference)
        {
            return _Tache.InstructionSave();
        }

        protected override Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return CronTache.InstructionDelete(reference, Quarantaine);
        }

        protected override void PrepareData()
        {
            base.PrepareData();

            _Tache.SendReportTo = iMailDestinataires1.GetDestinatairesList();

            // Each bit is cleared and then set from its checkbox, so unchecking removes a loaded
            // bit while bits this form does not show stay as they were.
            _Tache.Flags &= ~CronTabOptions.SendMailOnError;
            if (vCheckBoxSOE.Checked)
                _Tache.Flags |= CronTabOptions.SendMailOnError;

            _Tache.Flags &= ~CronTabOptions.DebugModeJournaling;
            if (vCheckBoxDebugMode.Checked)
                _Tache.Flags |= CronTabOptions.DebugModeJournaling;

            _Tache.Flags &= ~CronTabOptions.WebServiceNotify;
            if (vCheckBoxWEB.Checked)
                _Tache.Flags |= CronTabOptions.WebServiceNotify;

            _Tache.Flags &= ~CronTabOptions.StopWhenTerminalKnowledge;
            if (vCheckBoxKill.Checked)
                _Tache.Flags |= CronTabOptions.StopWhenTerminalKnowledge;

            _Tache.Flags &= ~CronTabOptions.NotInLate;
            if (vCheckBoxInLate.Checked)
                _Tache.Flags |= CronTabOptions.NotInLate;

            _Tache.Flags &= ~CronTabOptions.OperationOSDProfil;
            if (this.vCheckBoxOSDProfil.Checked)
                _Tache.Flags |= CronTabOptions.OperationOSDProfil;

            _Tache.Flags &= ~CronTabOptions.OperationOSDAll;
            if (this.vCheckBoxOSDAll.Checked)
                _Tache.Flags |= CronTabOptions.OperationOSDAll;

            // The label is stored in lower case and trimmed, so a name of spaces becomes empty and
            // fails CheckData.
            _Tache.Libelle = this.vTextBox1.Text.ToLower().Trim();
            _Tache.NoReplicateur = avRechFile1.Choix;

            ICategorizableItem si = bListTasks.SelectedItem;
            if (si != null)
            {
                _Tache.PluginEntryName = si.Id;
            }
            _Tache.NoProfil = avRechFile2.Choix;
        }

        /// <summary>
        /// Validates the form and also writes the plugin config and the schedule into _Tache. Each
        /// failing field is marked with a hotspot, and the remaining checks still run.
        /// </summary>
        protected override bool CheckData()
        {
            bool bResult = base.CheckData();

            if (_Tache.Libelle.Length < 1)
            {
                bResult = false;
                new VCtrlHotSpot(this.vTextBox1, 150994945);
            }

            if (!avRechFile1.CheckMustExist(true))
                bResult = false;
            if (!avRechFile2.CheckMustExist(true))
                bResult = false;

            // An empty string from the config control fails at once, before the task selection
            // check and before the plan is rebuilt.
            if (tabPage2.Controls.Count > 0)
            {
                _Tache.Config = ((ICronConfControl)tabPage2.Controls[0]).SaveToString();

                if (_Tache.Config == "")
                    return false;
            }

            if (bListTasks.SelectedItem == null)
            {
                bResult = false;
                new VCtrlHotSpot(bListTasks, 150994945);
            }

            // The plan is rebuilt from whichever mode is active, so the saved plan matches the
            // controls even if no change event fired.
            if (vRadioButton1.Checked)
                this.UpdateOneTime();
            else
                this.UpdateWithList();

            return bResult;
        }
        #endregion
        #region events
        private void bListTasks_SelectedIndexChanged(object sender, EventArgs e)
        {
            ICategorizableItem si = this.bListTasks.SelectedItem;

            if (si != null)
            {
                // Besides recording the plugin, the task's name is copied into the name box as
                // long as the user has not typed one.
                PluginCronTache pTache = (PluginCronTache)si;
                this._Tache.PluginEntryName = pTache.GetUniqueIdentifier();


                //> Mets a jour le nom si le nom n'a pas été modifié.
                if (!_HaveNameModify)
                {
                    try
                    {
                        _AutoTextModify = true;
                        this.vTextBox1.Text = pTache.Name;
                    }
                    finally
                    {
                        _AutoTextModify = false;
                    }
                }

                this.UpdateTabState();
            }
            else
            {
                // With no selection the options tab is removed, and the name box is cleared only
                // if it still holds an automatic name.
                try
                {
                    vTabControl1.TabPages.Remove(tabPage2);

                    _AutoTextModify = true;
                    if (!_HaveNameModify)
                        this.vTextBox1.Text = "";
                }
                finally
                {
                    _AutoTextModify = false;
                }
            }
        }
        /// <summary>
        /// Fires every 30 seconds, so the next-run label keeps up as time passes.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            ComputeNextTime();
        }
        /// <summary>
        /// Builds one plan field from a list: checked values joined by commas, or "*" when all or
        /// none are checked. For minutes with 0 and 30 checked: list becomes ",0,30", 2 of 12 are
        /// selected, and "0,30" is returned.
        /// </summary>
        protected string GetChoice(BListViewItemCollection Collection)
        {
            int SelectedItems = 0, AllItems = 0;
            string list = "";
            foreach (BListViewItem item in Collection)
            {
                AllItems++;
                if (item.data[0].Check == CheckState.Checked)
                {
                    SelectedItems++;
                    list += "," + Convert.ToString(item.data[item.data.Length - 1].donnee);
                }
            }
            if (AllItems == SelectedItems || SelectedItems < 1)
                return "*";
            return list.Substring(1);
        }

        /// <summary>
        /// All six schedule lists share this handler.
        /// </summary>
        private void bListViewMin_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            UpdateWithList();
        }

        /// <summary>
        /// Both radio buttons run the same code, since only one of them may raise CheckedChanged
        /// for a given switch.
        /// </summary>
        private void vRadioButton1_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGrise();

            if (vRadioButton1.Checked)
                UpdateOneTime();
            else
                UpdateWithList();
        }

        private void vRadioButton2_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGrise();

            if (vRadioButton1.Checked)
                UpdateOneTime();
            else
                UpdateWithList();
        }

        /// <summary>
        /// Disables everything first, then enables only the date and time pickers in one-time mode,
        /// or only the six lists in regular mode.
        /// </summary>
        private void UpdateGrise()
        {
            this.SuspendLayout();
            try
            {
                this.avDate1.Enabled = false;
                this.vDateTimePicker1.Enabled = false;

                this.bListViewAnnees.Enabled = false;
                this.bListViewMois.Enabled = false;
                this.bListViewJour.Enabled = false;
                this.bListViewJdS.Enabled = false;
                this.bListViewHeures.Enabled = false;
                this.bListViewMin.Enabled = false;

                if (vRadioButton1.Checked)
                {
                    this.avDate1.Enabled = true;
                    this.vDateTimePicker1.Enabled = true;
                }
                else
                {
                    this.bListViewAnnees.Enabled = true;
                    this.bListViewMois.Enabled = true;
                    this.bListViewJour.Enabled = true;
                    this.bListViewJdS.Enabled = true;
                    this.bListViewHeures.Enabled = true;
                    this.bListViewMin.Enabled = true;
                }
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        private void CronTabRecord_ContainerShown(object sender, EventArgs e)
        {
            // Skipped in the designer, where no focus should be taken.
            if (!this.DesignMode)
                this.vTextBox1.Focus();
        }
        #endregion
        #region Update
        /// <summary>
        /// réecrire la chaine.
        /// </summary>
        private void UpdateWithList()
        {
            // Field order must match SyncTab and ReceiptSQLData: minutes, hours, day of month,
            // month, year, day of week.
            this._Tache.ExecutionPlan = 
                GetChoice(this.bListViewMin.Items) + " " + 
                GetChoice(this.bListViewHeures.Items) + " " +
                GetChoice(this.bListViewJour.Items) + " " +
                GetChoice(this.bListViewMois.Items) + " " +
                GetChoice(this.bListViewAnnees.Items) + " " +
                GetChoice(this.bListViewJdS.Items);

            ComputeNextTime();
        }

        /// <summary>
        /// Recalculer la date.
        /// </summary>
        private void UpdateOneTime()
        {
            if (_Setting)
                return;
            // Takes the time from vDateTimePicker1 and the date from avDate1, with any day of the
            // week. For 9:05 on day 12 of month 6, the plan is "5 9 12 6" followed by the year and
            // "*".
            this._Tache.ExecutionPlan = this.vDateTimePicker1.Value.Minute.ToString() + " " +
                this.vDateTimePicker1.Value.Hour.ToString() + " " +
                this.avDate1.Date.Day.ToString() + " " +
                this.avDate1.Date.Month.ToString() + " " +
                this.avDate1.Date.Year.ToString() + " *";

            ComputeNextTime();
        }
        #endregion
        private void vDateTimePicker1_Validated(object sender, EventArgs e)
        {
            UpdateOneTime();
        }

        private void avDate1_Validated(object sender, EventArgs e)
        {
            UpdateOneTime();
        }

        private void avDate1_DataChanged(object sender, EventArgs e)
        {
            UpdateOneTime();
        }

        private void vDateTimePicker1_DataChanged(object sender, EventArgs e)
        {
            UpdateOneTime();
        }

        /// <summary>
        /// Only user typing marks the name as set by hand; changes made by code run with
        /// _AutoTextModify true.
        /// </summary>
        private void vTextBox1_TextChanged(object sender, EventArgs e)
        {
            if (!_AutoTextModify)
                _HaveNameModify = true;
        }

        private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Opening the options tab builds the plugin's control from its type name. It tries the
            // calling assembly, then the executing assembly, then Type.GetType, and last the
            // plugin manager with the text before the first dot.
            if (vTabControl1.SelectedTab == tabPage2)
            {
                // Charger l'objet.
                tabPage2.SuspendLayout();
                try
                {
                    this.tabPage2.Controls.Clear();

                    string ObjType = this._Tache.PluginInfos.VisualConfigObjectType;

                    ICronConfControl returnObj = (ICronConfControl)System.Reflection.Assembly.GetCallingAssembly().CreateInstance(ObjType);

                    if (returnObj == null)
                        returnObj = (ICronConfControl)System.Reflection.Assembly.GetExecutingAssembly().CreateInstance(ObjType);

                    if (returnObj == null)
                    {
                        var typ = System.Type.GetType(ObjType);
                        if (typ != null)
                            returnObj = (ICronConfControl)Activator.CreateInstance(typ);
                    }

                    if (returnObj == null)
                    {
                        returnObj = (ICronConfControl)PluginManager.DefaultManager.CreateInstance(ObjType.Split(new char[] { '.' }, 2)[0], ObjType);
                    }

                    // The control gets the owner first, then the last error-free run if it
                    // supports ICronConfControlPlus, and the stored config last.
                    if (returnObj != null && returnObj is Control)
                    {
                      returnObj.PostData(avRechFile2.Choix);

                      var gui = (Control)returnObj;
                      tabPage2.Controls.Add((Control)returnObj);

                      // A control with a minimum size makes the tab scroll instead of shrinking
                      // the control below that size.
                      if( gui.MinimumSize.Height > 0 || gui.MinimumSize.Width > 0)
                      {
                        tabPage2.AutoScroll = true;
                        tabPage2.AutoScrollMinSize = new Size(gui.MinimumSize.Width, gui.MinimumSize.Height );
                        tabPage2.AutoScrollMargin = new Size(0, 5);
                      }
                      else
                        tabPage2.AutoScroll = false;

                      gui.Dock = DockStyle.Fill;

                      if (returnObj is ICronConfControlPlus plus)
                        plus.SetLastExecution(_Tache.LastExecutionWithoutError);
                            
                      returnObj.LoadFromString(_Tache.Config);
                    }
                }
                finally
                {
                    tabPage2.ResumeLayout();
                }
            }
            else if (tabPage2.Controls.Count > 0)
            {
                _Tache.Config = ((ICronConfControl)tabPage2.Controls[0]).SaveToString();
            }

            // Mettre a jours les données internes pour conserver les données d'exécution.
            PrepareData();
            _Tache.InstructionSave();
        }

        private void CronTabRecord_Load(object sender, EventArgs e)
        {
            BringToFront();
            // Resetting Dock to None and then Fill makes the base layout apply the fill again once
            // the control is loaded.
            Dock = DockStyle.None;
            Dock = DockStyle.Fill;
        }

        protected override void Dispose(bool disposing)
        {
           if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bListViewMin = new Listes.BListView();
            this.bColumnHeader5 = new Listes.BColumnHeader();
            this.bListViewMois = new Listes.BListView();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.bListViewHeures = new Listes.BListView();
            this.bColumnHeader6 = new Listes.BColumnHeader();
            this.bListViewAnnees = new Listes.BListView();
            this.bColumnHeader3 = new Listes.BColumnHeader();
            this.bListViewJdS = new Listes.BListView();
            this.bColumnHeader4 = new Listes.BColumnHeader();
            this.bListViewJour = new Listes.BListView();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.tabPage1 = new VegaControl.VTabPage();
            this.vSplitContainer1 = new VegaControl.VSplitContainer();
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.bListTasks = new AvControl.Categoriseur();
            this.vTextBox1 = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel3 = new VegaControl.VLabel();
            this.vTabControl2 = new VegaControl.VTabControl();
            this.tabPage3 = new VegaControl.VTabPage();
            this.vRadioButton2 = new VegaControl.VRadioButton();
            this.vDateTimePicker1 = new VegaControl.VDateTimePicker();
            this.vLabelNE = new VegaControl.VLabel();
            this.vRadioButton1 = new VegaControl.VRadioButton();
            this.vLabel1 = new VegaControl.VLabel();
            this.avDate1 = new ObnoTor.AvDate();
            this.tabPage4 = new VegaControl.VTabPage();
            this.vCheckBoxInLate = new VegaControl.VCheckBox();
            this.vLabel4 = new VegaControl.VLabel();
            this.vCheckBoxOSDProfil = new VegaControl.VCheckBox();
            this.avRechFile1 = new AvTextBox.AvRechFile();
            this.vCheckBoxOSDAll = new VegaControl.VCheckBox();
            this.vLabel5 = new VegaControl.VLabel();
            this.vCheckBoxKill = new VegaControl.VCheckBox();
            this.avRechFile2 = new AvTextBox.AvRechFile();
            this.vCheckBoxWEB = new VegaControl.VCheckBox();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.vCheckBoxDebugMode = new VegaControl.VCheckBox();
            this.vLabel2 = new VegaControl.VLabel();
            this.iMailDestinataires1 = new AvControl.IMailDestinataires();
            this.vCheckBoxSOE = new VegaControl.VCheckBox();
            this.tabPage2 = new VegaControl.VTabPage();
            this.bColumnHeader7 = new Listes.BColumnHeader();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.vPanel1 = new VegaControl.VPanel();
            this.vTabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.vTabControl2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "crontab";
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.CheckBox = true;
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListViewMin;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Minutes";
            this.bColumnHeader1.Width = 50;
            // 
            // bListViewMin
            // 
            this.bListViewMin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.bListViewMin.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListViewMin.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListViewMin.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListViewMin.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListViewMin.ColorGrille = System.Drawing.Color.LightGray;
            this.bListViewMin.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bListViewMin.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewMin.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bListViewMin.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewMin.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1});
            this.bListViewMin.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewMin.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewMin.Location = new System.Drawing.Point(26, 72);
            this.bListViewMin.Metro = false;
            this.bListViewMin.Name = "bListViewMin";
            this.bListViewMin.Size = new System.Drawing.Size(77, 134);
            this.bListViewMin.TabIndex = 6;
            this.bListViewMin.TailleHeader = 20;
            this.bListViewMin.Tailleligne = 18;
            this.bListViewMin.TailleSupHeader = 20;
            this.bListViewMin.Text = "bListView1";
            this.bListViewMin.TreeColumn = null;
            this.bListViewMin.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            // 
            // bColumnHeader5
            // 
            this.bColumnHeader5.CheckBox = true;
            this.bColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader5.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader5.IconPackImg = null;
            this.bColumnHeader5.ListView = this.bListViewMois;
            this.bColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader5.Text = "Mois";
            this.bColumnHeader5.Width = 90;
            // 
            // bListViewMois
            // 
            this.bListViewMois.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.bListViewMois.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListViewMois.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListViewMois.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListViewMois.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListViewMois.ColorGrille = System.Drawing.Color.LightGray;
            this.bListViewMois.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bListViewMois.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewMois.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bListViewMois.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewMois.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader5});
            this.bListViewMois.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewMois.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewMois.Location = new System.Drawing.Point(380, 72);
            this.bListViewMois.Metro = false;
            this.bListViewMois.Name = "bListViewMois";
            this.bListViewMois.Size = new System.Drawing.Size(103, 134);
            this.bListViewMois.TabIndex = 10;
            this.bListViewMois.TailleHeader = 20;
            this.bListViewMois.Tailleligne = 18;
            this.bListViewMois.TailleSupHeader = 20;
            this.bListViewMois.Text = "bListViewMois";
            this.bListViewMois.TreeColumn = null;
            this.bListViewMois.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.CheckBox = true;
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.bListViewHeures;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Heures";
            this.bColumnHeader2.Width = 50;
            // 
            // bListViewHeures
            // 
            this.bListViewHeures.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.bListViewHeures.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListViewHeures.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListViewHeures.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListViewHeures.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListViewHeures.ColorGrille = System.Drawing.Color.LightGray;
            this.bListViewHeures.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bListViewHeures.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewHeures.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bListViewHeures.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewHeures.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader2});
            this.bListViewHeures.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewHeures.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewHeures.Location = new System.Drawing.Point(109, 72);
            this.bListViewHeures.Metro = false;
            this.bListViewHeures.Name = "bListViewHeures";
            this.bListViewHeures.Size = new System.Drawing.Size(74, 134);
            this.bListViewHeures.TabIndex = 7;
            this.bListViewHeures.TailleHeader = 20;
            this.bListViewHeures.Tailleligne = 18;
            this.bListViewHeures.TailleSupHeader = 20;
            this.bListViewHeures.Text = "bListViewHeures";
            this.bListViewHeures.TreeColumn = null;
            this.bListViewHeures.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            // 
            // bColumnHeader6
            // 
            this.bColumnHeader6.CheckBox = true;
            this.bColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader6.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader6.IconPackImg = null;
            this.bColumnHeader6.ListView = this.bListViewAnnees;
            this.bColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader6.Text = "Années";
            this.bColumnHeader6.Width = 70;
            // 
            // bListViewAnnees
            // 
            this.bListViewAnnees.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.bListViewAnnees.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListViewAnnees.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListViewAnnees.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListViewAnnees.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListViewAnnees.ColorGrille = System.Drawing.Color.LightGray;
            this.bListViewAnnees.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bListViewAnnees.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewAnnees.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bListViewAnnees.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewAnnees.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader6});
            this.bListViewAnnees.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewAnnees.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewAnnees.Location = new System.Drawing.Point(489, 72);
            this.bListViewAnnees.Metro = false;
            this.bListViewAnnees.Name = "bListViewAnnees";
            this.bListViewAnnees.Size = new System.Drawing.Size(91, 134);
            this.bListViewAnnees.TabIndex = 11;
            this.bListViewAnnees.TailleHeader = 20;
            this.bListViewAnnees.Tailleligne = 18;
            this.bListViewAnnees.TailleSupHeader = 20;
            this.bListViewAnnees.Text = "bListView2";
            this.bListViewAnnees.TreeColumn = null;
            this.bListViewAnnees.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            // 
            // bColumnHeader3
            // 
            this.bColumnHeader3.CheckBox = true;
            this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.ListView = this.bListViewJdS;
            this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.Text = "Jours de la semaine";
            this.bColumnHeader3.Width = 90;
            // 
            // bListViewJdS
            // 
            this.bListViewJdS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.bListViewJdS.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListViewJdS.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListViewJdS.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListViewJdS.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListViewJdS.ColorGrille = System.Drawing.Color.LightGray;
            this.bListViewJdS.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bListViewJdS.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewJdS.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bListViewJdS.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewJdS.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader3});
            this.bListViewJdS.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewJdS.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewJdS.Location = new System.Drawing.Point(189, 72);
            this.bListViewJdS.Metro = false;
            this.bListViewJdS.Name = "bListViewJdS";
            this.bListViewJdS.Size = new System.Drawing.Size(102, 134);
            this.bListViewJdS.TabIndex = 8;
            this.bListViewJdS.TailleHeader = 20;
            this.bListViewJdS.Tailleligne = 18;
            this.bListViewJdS.TailleSupHeader = 20;
            this.bListViewJdS.Text = "bListView5";
            this.bListViewJdS.TreeColumn = null;
            this.bListViewJdS.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            // 
            // bColumnHeader4
            // 
            this.bColumnHeader4.CheckBox = true;
            this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader4.IconPackImg = null;
            this.bColumnHeader4.ListView = this.bListViewJour;
            this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.Text = "Jours";
            this.bColumnHeader4.Width = 50;
            // 
            // bListViewJour
            // 
            this.bListViewJour.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.bListViewJour.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListViewJour.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListViewJour.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListViewJour.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListViewJour.ColorGrille = System.Drawing.Color.LightGray;
            this.bListViewJour.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bListViewJour.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewJour.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bListViewJour.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewJour.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader4});
            this.bListViewJour.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewJour.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewJour.Location = new System.Drawing.Point(297, 72);
            this.bListViewJour.Metro = false;
            this.bListViewJour.Name = "bListViewJour";
            this.bListViewJour.Size = new System.Drawing.Size(77, 134);
            this.bListViewJour.TabIndex = 9;
            this.bListViewJour.TailleHeader = 20;
            this.bListViewJour.Tailleligne = 18;
            this.bListViewJour.TailleSupHeader = 20;
            this.bListViewJour.Text = "bListViewJour";
            this.bListViewJour.TreeColumn = null;
            this.bListViewJour.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            // 
            // vTabControl1
            // 
            this.vTabControl1.Controls.Add(this.tabPage1);
            this.vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTabControl1.Location = new System.Drawing.Point(0, 0);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(614, 500);
            this.vTabControl1.TabIndex = 0;
            this.vTabControl1.SelectedIndexChanged += new System.EventHandler(this.vTabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.vSplitContainer1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(606, 474);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Définition de la tâche";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer1.Location = new System.Drawing.Point(3, 3);
            this.vSplitContainer1.Name = "vSplitContainer1";
            this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.Controls.Add(this.vGroupBox2);
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.Controls.Add(this.vTabControl2);
            this.vSplitContainer1.Size = new System.Drawing.Size(600, 468);
            this.vSplitContainer1.SplitterDistance = 226;
            this.vSplitContainer1.TabIndex = 3;
            this.vSplitContainer1.TabStop = false;
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.bListTasks);
            this.vGroupBox2.Controls.Add(this.vTextBox1);
            this.vGroupBox2.Controls.Add(this.vLabel3);
            this.vGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBox2.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(600, 226);
            this.vGroupBox2.TabIndex = 0;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Tâche à exécuter";
            // 
            // bListTasks
            // 
            this.bListTasks.AllowDrop = true;
            this.bListTasks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bListTasks.BackColor = System.Drawing.SystemColors.Control;
            this.bListTasks.ImgDefaultDossier = "Dossier";
            this.bListTasks.Location = new System.Drawing.Point(9, 44);
            this.bListTasks.Name = "bListTasks";
            this.bListTasks.SelectedItem = null;
            this.bListTasks.Size = new System.Drawing.Size(585, 176);
            this.bListTasks.TabIndex = 3;
            this.bListTasks.SelectedChange += new System.EventHandler(this.bListTasks_SelectedIndexChanged);
            // 
            // vTextBox1
            // 
            this.vTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBox1.Champs = "libelle";
            this.vTextBox1.FileSchema = this.TableSchema;
            this.vTextBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(112, 18);
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new System.Drawing.Size(482, 20);
            this.vTextBox1.SupportTransparency = false;
            this.vTextBox1.TabIndex = 1;
            this.vTextBox1.TextInterieur = "";
            this.vTextBox1.TextChanged += new System.EventHandler(this.vTextBox1_TextChanged);
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(6, 21);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(100, 18);
            this.vLabel3.TabIndex = 0;
            this.vLabel3.Text = "&Nom de la tâche :";
            // 
            // vTabControl2
            // 
            this.vTabControl2.Controls.Add(this.tabPage3);
            this.vTabControl2.Controls.Add(this.tabPage4);
            this.vTabControl2.Controls.Add(this.vTabPage1);
            this.vTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTabControl2.Location = new System.Drawing.Point(0, 0);
            this.vTabControl2.Name = "vTabControl2";
            this.vTabControl2.SelectedIndex = 0;
            this.vTabControl2.Size = new System.Drawing.Size(600, 238);
            this.vTabControl2.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.bListViewMin);
            this.tabPage3.Controls.Add(this.vRadioButton2);
            this.tabPage3.Controls.Add(this.bListViewMois);
            this.tabPage3.Controls.Add(this.bListViewHeures);
            this.tabPage3.Controls.Add(this.vDateTimePicker1);
            this.tabPage3.Controls.Add(this.bListViewAnnees);
            this.tabPage3.Controls.Add(this.vLabelNE);
            this.tabPage3.Controls.Add(this.bListViewJdS);
            this.tabPage3.Controls.Add(this.vRadioButton1);
            this.tabPage3.Controls.Add(this.bListViewJour);
            this.tabPage3.Controls.Add(this.vLabel1);
            this.tabPage3.Controls.Add(this.avDate1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(592, 212);
            this.tabPage3.TabIndex = 0;
            this.tabPage3.Text = "Heures d\'éxécution";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // vRadioButton2
            // 
            this.vRadioButton2.AutoSize = true;
            this.vRadioButton2.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButton2.Checked = true;
            this.vRadioButton2.Location = new System.Drawing.Point(6, 49);
            this.vRadioButton2.Name = "vRadioButton2";
            this.vRadioButton2.Size = new System.Drawing.Size(218, 17);
            this.vRadioButton2.TabIndex = 3;
            this.vRadioButton2.TabStop = true;
            this.vRadioButton2.Text = "Dé&clencher la tâche à intervalle régulier :";
            this.vRadioButton2.UseVisualStyleBackColor = true;
            this.vRadioButton2.CheckedChanged += new System.EventHandler(this.vRadioButton2_CheckedChanged);
            // 
            // vDateTimePicker1
            // 
            this.vDateTimePicker1.Enabled = false;
            this.vDateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.vDateTimePicker1.Location = new System.Drawing.Point(328, 22);
            this.vDateTimePicker1.Name = "vDateTimePicker1";
            this.vDateTimePicker1.ShowUpDown = true;
            this.vDateTimePicker1.Size = new System.Drawing.Size(74, 20);
            this.vDateTimePicker1.TabIndex = 2;
            this.vDateTimePicker1.Value = new System.DateTime(2013, 7, 2, 16, 41, 10, 822);
            this.vDateTimePicker1.DataChanged += new System.EventHandler(this.vDateTimePicker1_DataChanged);
            this.vDateTimePicker1.Validated += new System.EventHandler(this.vDateTimePicker1_Validated);
            // 
            // vLabelNE
            // 
            this.vLabelNE.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelNE.BackColor = System.Drawing.Color.Transparent;
            this.vLabelNE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabelNE.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNE.Location = new System.Drawing.Point(207, 3);
            this.vLabelNE.Name = "vLabelNE";
            this.vLabelNE.Size = new System.Drawing.Size(379, 16);
            this.vLabelNE.TabIndex = 5;
            this.vLabelNE.Text = "?";
            // 
            // vRadioButton1
            // 
            this.vRadioButton1.AutoSize = true;
            this.vRadioButton1.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButton1.Location = new System.Drawing.Point(6, 23);
            this.vRadioButton1.Name = "vRadioButton1";
            this.vRadioButton1.Size = new System.Drawing.Size(181, 17);
            this.vRadioButton1.TabIndex = 0;
            this.vRadioButton1.Text = "&Déclencher la tâche une fois, le :";
            this.vRadioButton1.UseVisualStyleBackColor = true;
            this.vRadioButton1.CheckedChanged += new System.EventHandler(this.vRadioButton1_CheckedChanged);
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.Color.Transparent;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(3, 3);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(198, 16);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "Prochain déclenchement de la tâche :";
            // 
            // avDate1
            // 
            this.avDate1.BackColor = System.Drawing.SystemColors.Control;
            this.avDate1.DateMin = null;
            this.avDate1.Enabled = false;
            this.avDate1.Location = new System.Drawing.Point(224, 21);
            this.avDate1.Name = "avDate1";
            this.avDate1.Size = new System.Drawing.Size(98, 21);
            this.avDate1.TabIndex = 1;
            this.avDate1.DataChanged += new System.EventHandler(this.avDate1_DataChanged);
            this.avDate1.Validated += new System.EventHandler(this.avDate1_Validated);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.vCheckBoxInLate);
            this.tabPage4.Controls.Add(this.vLabel4);
            this.tabPage4.Controls.Add(this.vCheckBoxOSDProfil);
            this.tabPage4.Controls.Add(this.avRechFile1);
            this.tabPage4.Controls.Add(this.vCheckBoxOSDAll);
            this.tabPage4.Controls.Add(this.vLabel5);
            this.tabPage4.Controls.Add(this.vCheckBoxKill);
            this.tabPage4.Controls.Add(this.avRechFile2);
            this.tabPage4.Controls.Add(this.vCheckBoxWEB);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(592, 212);
            this.tabPage4.TabIndex = 1;
            this.tabPage4.Text = "Options de tâche";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxInLate
            // 
            this.vCheckBoxInLate.AutoSize = true;
            this.vCheckBoxInLate.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxInLate.ImageFromIconPack = null;
            this.vCheckBoxInLate.Location = new System.Drawing.Point(280, 85);
            this.vCheckBoxInLate.Name = "vCheckBoxInLate";
            this.vCheckBoxInLate.Size = new System.Drawing.Size(159, 17);
            this.vCheckBoxInLate.TabIndex = 16;
            this.vCheckBoxInLate.Text = "Ne pas &démarrer si en retard";
            this.vToolTip.SetToolTip(this.vCheckBoxInLate, "Lorsque cette case est cochée, la tâche automatisée ne démarrera que si l\'heure c" +
        "onvenue est respectée, avec plus ou moins une heure de battement. Autrement, ell" +
        "e sera ignorée avec une erreur.");
            this.vCheckBoxInLate.UseVisualStyleBackColor = true;
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.Color.Transparent;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(6, 7);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(235, 14);
            this.vLabel4.TabIndex = 4;
            this.vLabel4.Text = "&Service sur lequel exécuter la tâche :";
            // 
            // vCheckBoxOSDProfil
            // 
            this.vCheckBoxOSDProfil.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxOSDProfil.ImageFromIconPack = null;
            this.vCheckBoxOSDProfil.Location = new System.Drawing.Point(9, 85);
            this.vCheckBoxOSDProfil.Name = "vCheckBoxOSDProfil";
            this.vCheckBoxOSDProfil.Size = new System.Drawing.Size(265, 17);
            this.vCheckBoxOSDProfil.TabIndex = 15;
            this.vCheckBoxOSDProfil.Text = "Informer le propriétaire de l\'avancement";
            this.vToolTip.SetToolTip(this.vCheckBoxOSDProfil, "Informe le propriétaire de la tâche de l\'avancement de l\'exécution par affichage" +
        " OSD");
            this.vCheckBoxOSDProfil.UseVisualStyleBackColor = true;
            // 
            // avRechFile1
            // 
            this.avRechFile1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avRechFile1.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFile1.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFile1.IgnoreRef = "";
            this.avRechFile1.Location = new System.Drawing.Point(9, 24);
            this.avRechFile1.MaxLength = 32767;
            this.avRechFile1.Name = "avRechFile1";
            this.avRechFile1.Size = new System.Drawing.Size(241, 23);
            this.avRechFile1.TabIndex = 12;
            this.avRechFile1.TableToUse = AvTextBox.AvRechFile.table.REPLICATEUR;
            // 
            // vCheckBoxOSDAll
            // 
            this.vCheckBoxOSDAll.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxOSDAll.ImageFromIconPack = null;
            this.vCheckBoxOSDAll.Location = new System.Drawing.Point(9, 108);
            this.vCheckBoxOSDAll.Name = "vCheckBoxOSDAll";
            this.vCheckBoxOSDAll.Size = new System.Drawing.Size(265, 17);
            this.vCheckBoxOSDAll.TabIndex = 14;
            this.vCheckBoxOSDAll.Text = "Informer tout le monde de l\'avancement";
            this.vToolTip.SetToolTip(this.vCheckBoxOSDAll, "Informe les terminaux de l\'avancement de l\'exécution par affichage OSD");
            this.vCheckBoxOSDAll.UseVisualStyleBackColor = true;
            // 
            // vLabel5
            // 
            this.vLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel5.BackColor = System.Drawing.Color.Transparent;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(377, 7);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(71, 14);
            this.vLabel5.TabIndex = 5;
            this.vLabel5.Text = "&Propriétaire :";
            // 
            // vCheckBoxKill
            // 
            this.vCheckBoxKill.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxKill.ImageFromIconPack = null;
            this.vCheckBoxKill.Location = new System.Drawing.Point(280, 62);
            this.vCheckBoxKill.Name = "vCheckBoxKill";
            this.vCheckBoxKill.Size = new System.Drawing.Size(306, 17);
            this.vCheckBoxKill.TabIndex = 3;
            this.vCheckBoxKill.Text = "Supprimer la tâc&he quand plus d\'exécution";
            this.vToolTip.SetToolTip(this.vCheckBoxKill, "Supprime la tâche du système une fois qu\'elle a été exécutée pour la dernière foi" +
        "s.");
            this.vCheckBoxKill.UseVisualStyleBackColor = true;
            // 
            // avRechFile2
            // 
            this.avRechFile2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avRechFile2.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFile2.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFile2.IgnoreRef = "";
            this.avRechFile2.Location = new System.Drawing.Point(380, 24);
            this.avRechFile2.MaxLength = 32767;
            this.avRechFile2.Name = "avRechFile2";
            this.avRechFile2.Size = new System.Drawing.Size(206, 23);
            this.avRechFile2.TabIndex = 13;
            this.avRechFile2.TableToUse = AvTextBox.AvRechFile.table.PROFIL;
            // 
            // vCheckBoxWEB
            // 
            this.vCheckBoxWEB.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxWEB.ImageFromIconPack = null;
            this.vCheckBoxWEB.Location = new System.Drawing.Point(9, 62);
            this.vCheckBoxWEB.Name = "vCheckBoxWEB";
            this.vCheckBoxWEB.Size = new System.Drawing.Size(265, 17);
            this.vCheckBoxWEB.TabIndex = 2;
            this.vCheckBoxWEB.Text = "Prévenir les c&onnectés de l\'exécution";
            this.vToolTip.SetToolTip(this.vCheckBoxWEB, "Préviens les utilisateurs actuellement connectés au service de réplication exécut" +
        "ant la tâche que celle-ci est en cours...");
            this.vCheckBoxWEB.UseVisualStyleBackColor = true;
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.vPanel1);
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(592, 212);
            this.vTabPage1.TabIndex = 2;
            this.vTabPage1.Text = "Envoi du rapport d\'éxécution";
            // 
            // vCheckBoxDebugMode
            // 
            this.vCheckBoxDebugMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vCheckBoxDebugMode.AutoSize = true;
            this.vCheckBoxDebugMode.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxDebugMode.ImageFromIconPack = null;
            this.vCheckBoxDebugMode.Location = new System.Drawing.Point(15, 192);
            this.vCheckBoxDebugMode.Name = "vCheckBoxDebugMode";
            this.vCheckBoxDebugMode.Size = new System.Drawing.Size(277, 17);
            this.vCheckBoxDebugMode.TabIndex = 19;
            this.vCheckBoxDebugMode.Text = "Journaliser en mode débogage si la tâche le supporte";
            this.vCheckBoxDebugMode.UseVisualStyleBackColor = true;
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.Location = new System.Drawing.Point(12, 10);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(146, 13);
            this.vLabel2.TabIndex = 18;
            this.vLabel2.Text = "Envoyer le rapport d\'erreur à :";
            // 
            // iMailDestinataires1
            // 
            this.iMailDestinataires1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.iMailDestinataires1.BackColor = System.Drawing.SystemColors.Control;
            this.iMailDestinataires1.Location = new System.Drawing.Point(15, 26);
            this.iMailDestinataires1.MinimumSize = new System.Drawing.Size(300, 68);
            this.iMailDestinataires1.Name = "iMailDestinataires1";
            this.iMailDestinataires1.Size = new System.Drawing.Size(560, 160);
            this.iMailDestinataires1.TabIndex = 17;
            // 
            // vCheckBoxSOE
            // 
            this.vCheckBoxSOE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBoxSOE.AutoSize = true;
            this.vCheckBoxSOE.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSOE.Checked = true;
            this.vCheckBoxSOE.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxSOE.ImageFromIconPack = null;
            this.vCheckBoxSOE.Location = new System.Drawing.Point(332, 192);
            this.vCheckBoxSOE.Name = "vCheckBoxSOE";
            this.vCheckBoxSOE.Size = new System.Drawing.Size(243, 17);
            this.vCheckBoxSOE.TabIndex = 1;
            this.vCheckBoxSOE.Text = "N\'en&voyer le rapport que si une erreur survient";
            this.vCheckBoxSOE.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(692, 524);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Options de la tâche";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // bColumnHeader7
            // 
            this.bColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader7.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader7.IconPackImg = null;
            this.bColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // vPanel1
            // 
            this.vPanel1.Controls.Add(this.vLabel2);
            this.vPanel1.Controls.Add(this.vCheckBoxSOE);
            this.vPanel1.Controls.Add(this.vCheckBoxDebugMode);
            this.vPanel1.Controls.Add(this.iMailDestinataires1);
            this.vPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanel1.Location = new System.Drawing.Point(0, 0);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(592, 212);
            this.vPanel1.TabIndex = 20;
            // 
            // CronTabRecord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.vTabControl1);
            this.IdTable = "no_crontab";
            this.Name = "CronTabRecord";
            this.ParentResizable = true;
            this.Size = new System.Drawing.Size(614, 500);
            this.SqlSelect = "no_profil, no_rep_replicateur, libelle, minutes, heures, jom, mois, annee, jos, " +
    "operation, args, options, send_report_to, lastexecution, nextexecution, lastexec" +
    "ution_we FROM crontab";
            this.ContainerShown += new System.EventHandler(this.CronTabRecord_ContainerShown);
            this.Load += new System.EventHandler(this.CronTabRecord_Load);
            this.vTabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox2.PerformLayout();
            this.vTabControl2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.vTabPage1.ResumeLayout(false);
            this.vPanel1.ResumeLayout(false);
            this.vPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private VegaControl.VTabControl vTabControl1;
        private VegaControl.VTabPage tabPage1;
        /// <summary>
        /// Holds at most one plugin config control; CheckData and the tab handler read it at
        /// Controls[0].
        /// </summary>
        private VegaControl.VTabPage tabPage2;
        /// <summary>
        /// Lists the licensed plugin tasks; its selection decides the plugin and whether the
        /// options tab appears.
        /// </summary>
        private AvControl.Categoriseur bListTasks;
        private Listes.BListView bListViewMin;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BListView bListViewMois;
        private Listes.BListView bListViewHeures;
        private Listes.BListView bListViewAnnees;
        private Listes.BListView bListViewJdS;
        private Listes.BListView bListViewJour;
        private Listes.BColumnHeader bColumnHeader2;
        private Listes.BColumnHeader bColumnHeader3;
        private Listes.BColumnHeader bColumnHeader5;
        private Listes.BColumnHeader bColumnHeader6;
        private Listes.BColumnHeader bColumnHeader4;
        private VegaControl.VLabel vLabelNE;
        private VegaControl.VLabel vLabel1;
        /// <summary>
        /// Refreshes the next-run label every 30 seconds.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private VegaControl.VGroupBox vGroupBox2;
        private VegaControl.VLabel vLabel4;
        private VegaControl.VLabel vLabel3;
        private AvTextBox.AvRechFile avRechFile1;
        private LienSGBDM.UIs.SchemaTextBox vTextBox1;
        private VegaControl.VCheckBox vCheckBoxWEB;
        private VegaControl.VCheckBox vCheckBoxSOE;
        private VegaControl.VLabel vLabel5;
        private AvTextBox.AvRechFile avRechFile2;
        private VegaControl.VCheckBox vCheckBoxKill;
        /// <summary>
        /// Supplies the date part of a one-time run; vDateTimePicker1 supplies the hour and minute.
        /// </summary>
        private ObnoTor.AvDate avDate1;
        private VegaControl.VRadioButton vRadioButton2;
        private VegaControl.VRadioButton vRadioButton1;
        private VegaControl.VDateTimePicker vDateTimePicker1;
        private Listes.BColumnHeader bColumnHeader7;
        private VegaControl.VCheckBox vCheckBoxOSDProfil;
        private VegaControl.VCheckBox vCheckBoxOSDAll;
        private VegaControl.VCheckBox vCheckBoxInLate;
        private VegaControl.VSplitContainer vSplitContainer1;
        private VegaControl.VTabControl vTabControl2;
        private VegaControl.VTabPage tabPage3;
        private VegaControl.VTabPage tabPage4;
        private AvControl.IMailDestinataires iMailDestinataires1;
        private VegaControl.VTabPage vTabPage1;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VCheckBox vCheckBoxDebugMode;
        private VegaControl.VPanel vPanel1;
        #endregion
    }
}
