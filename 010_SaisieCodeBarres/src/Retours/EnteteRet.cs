/*
 * Edits the header of a barcode return entry stored in table entmvtbar, then hands off to a
 * line-entry window or to a portable-inventory reception window. LoadData starts a background job:
 * its worker reads the row into _DatasRet, marks the row with maj = -1 through the replicator, and
 * its completion handler copies _DatasRet into the controls. SaveData validates, copies the
 * controls into _LocalDatas and compares it with _DatasRet to choose between sending an update and
 * opening SaisieRetour directly. _OpenSaisie decides whether a save continues to line entry or
 * just closes the window.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data.Common;
using LienSGBDM;
using LienSGBDM.UIs;
using logger;
using TemplateRecord;
using DalvaFen;
using RepClient;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using ObnoTor;
using DesignProgress;
using GestionBase;
using Parametre;
using piu_GestionStock.Metier.BaseSetup;
using TemplateObjet;
using VegaControl;

namespace SaisieCodeBarres.Retours
{
    /// <summary>
    /// Entête d'une saisie de codes barres
    /// </summary>
    public class EnteteRet : TemplateRecord.RecordObjectControl, IEntBar
    {
        /// <summary>
        /// Values as last read from the database, or the defaults of a new DatasRet; SaveData
        /// compares them with _LocalDatas to detect changes and replaces them with _LocalDatas once
        /// an update is sent.
        /// </summary>
        DatasRet _DatasRet = null;
        /// <summary>
        /// List given by SetBrowseContext and passed on through _LocalDatas.ToRefresh.
        /// </summary>
        ListeSaisie _ToRefresh = null;
        /// <summary>
        /// Snapshot of the control values taken by SaveData and vButtonCom_Click; it is passed to
        /// the follow-up windows, and its Reference receives the number of a newly inserted header.
        /// </summary>
        DatasRet _LocalDatas = new DatasRet();

        /// <summary>
        /// True by default; when false, a save closes the window instead of opening line entry, and
        /// an update also sets maj to 0.
        /// </summary>
        bool _OpenSaisie = true;
        public bool OpenSaisie
        {
            get { return _OpenSaisie; }
            set { _OpenSaisie = value; }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public EnteteRet()
        {
            InitializeComponent();

            // A fresh DatasRet supplies the defaults shown for a new header until LoadData
            // replaces them.
            _DatasRet = new DatasRet();

            vComboBoxTypeRet.SelectedItem = _DatasRet.Type;
            avDate.Date = _DatasRet.Date;
            schemaTextBoxLib.Text = _DatasRet.Libelle;
            AvRechFileCollection.Choix = _DatasRet.No_Collection;
            AvRechFileMagasin.Choix = _DatasRet.No_Magasin;

            // Offered only when the licence has the option and the user holds every listed right;
            // LoadData disables it again for an existing header.
            vButtonCom.Enabled = SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicence.IOLicenceOptions.GenerateurOPL)
                && SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.vbGenerateurPortInventaire);
        }

        private void EnteteRet_AvantSauvegardXml(object sender, EventArgs e)
        {
            // Remembers the selected type index in the user's comfort parameters; ApresLectureXml
            // reads it back.
            Parametre.CurrentUser.ConfortParams.SetParam("Entête de retour CB", "Type Ret", vComboBoxTypeRet.SelectedIndex);
        }

        private void EnteteRet_ApresLectureXml(object sender, EventArgs e)
        {
            // Defaults to index 0 when nothing was stored.
            vComboBoxTypeRet.SelectedIndex = (int)Parametre.CurrentUser.ConfortParams.GetParam("Entête de retour CB", "Type Ret", 0);
        }

        /// <summary>
        /// Retourne le titre pour la création
        /// </summary>
        protected override string GetTitleOnCreate()
        {
            return "Création d'une saisie de codes barres";
        }

        /// <summary>
        /// Retourne le titre pour la mise à jour
        /// </summary>
        protected override string GetTitleOnUpdate()
        {
            return "Modification d'une saisie de codes barres";
        }

        public override void SetBrowseContext(object Data)
        {
            // Plain cast: any Data that is not a ListeSaisie throws InvalidCastException.
            _ToRefresh = (ListeSaisie)Data;
        }


        /// <summary>
        /// Retourne le nom de la table SQL
        /// </summary>
        protected override string GetSQLTableName()
        {
            return "entmvtbar";
        }

        public override void LoadData(object Ref, bool Clone = false, string NamePluginsAddons = "")
        {
            // Only Ref is passed to the base; an empty reference means a new header, which keeps
            // the constructor defaults and loads nothing.
            base.LoadData(Ref);

            string reference = Ref.ToString();
            if (reference != "")
            {
                Traitment loadTrait = new Traitment();
                loadTrait.ContextData = reference;
                loadTrait.TraitmentProc += loadEntete_TraitmentProc;
                loadTrait.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(loadEntete_TraitmentComplete);
                loadTrait.BeginExecute(this.FindForm());
                // The inventory button inserts a new header, so it stays disabled while an
                // existing one is open.
                vButtonCom.Enabled = false;
            }
        }

        private void loadEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // The reference placed in ContextData by LoadData.
            String no_interne = Convert.ToString(((ProgressTraitment)Source).ContextData);

            StringBuilder SQL = new StringBuilder();
            SQL.Append("SELECT no_entmvtbar, no_magasin, no_collection, date, libelle, flag, maj FROM entmvtbar ");
            // Single quotes are doubled, so a reference A'1 gives the literal 'A''1'.
            SQL.AppendFormat("WHERE no_entmvtbar = '{0}'", no_interne.Replace("'", "''"));

            // The connection is released by Delock in the finally block even if reading or sending
            // throws.
            DbConnection Connexion = SGBDM.ListeConnexions.GetConnection(Source);
            try
            {
                SQLDirectReader reader = new SQLDirectReader(Connexion, SQL.ToString());
                reader.DatasTraitment += reader_DatasTraitment;
                // Execute calls reader_DatasTraitment, which fills _DatasRet.
                reader.Execute(Source);

                // After reading, the row's maj is set to -1 through the replicator; ApresUpdateCB
                // turns a non-OK answer into an exception.
                InstUpdateNoInterne instruction = new InstUpdateNoInterne("entmvtbar",
                    new Field("maj", -1),
                    no_interne);
                SGBDM.SendToReplicateur(this.FindForm(), LoadResources.LoadPack.Translate("Utilisation de l'entête"),
                                        ApresUpdateCB, JobTypes.JobCB, instruction);
            }
            finally
            {
                SGBDM.ListeConnexions.Delock(Connexion);
            }
        }

        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Each row overwrites _DatasRet, so if several rows came back the last one wins; with
            // no row _DatasRet keeps its previous values.
            while (SqlDataResult.DataReader.Read())
            {
                // Lets the running job be cancelled between rows.
                Reader.CancelCheck();

                _DatasRet.Reference = SqlDataResult.DataReader.GetString(0);
                // A null store leaves the previous value in place, while a null collection becomes
                // an empty string; columns 3 to 6 are read without a null test.
                if (!SqlDataResult.DataReader.IsDBNull(1))
                    _DatasRet.No_Magasin = SqlDataResult.DataReader.GetString(1);
                if (!SqlDataResult.DataReader.IsDBNull(2))
                {
                    _DatasRet.No_Collection = SqlDataResult.DataReader.GetString(2);
                }
                else
                {
                    _DatasRet.No_Collection = "";
                }
                _DatasRet.Date = SqlDataResult.DataReader.GetDateTime(3);
                _DatasRet.Libelle = SqlDataResult.DataReader.GetString(4);
                // The flag and maj columns are stored as integers and cast to the OpMvt and OpMaj
                // enums.
                _DatasRet.Type = (OpMvt)SqlDataResult.DataReader.GetInt32(5);
                _DatasRet.MAJ = (OpMaj)SqlDataResult.DataReader.GetInt32(6);
            }
        }

        private void loadEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error the controls keep their current values.
            if (Error != null)
                return;

            // A null collection resets the search control instead of assigning a choice.
            if (_DatasRet.No_Collection == null)
            {
                _DatasRet.No_Collection = "";
                AvRechFileCollection.ResetObject();
            }
            else
            {
                AvRechFileCollection.Choix = _DatasRet.No_Collection;
            }
            AvRechFileMagasin.Choix = _DatasRet.No_Magasin;
            avDate.Date = _DatasRet.Date;
            schemaTextBoxLib.Text = _DatasRet.Libelle;
            vComboBoxTypeRet.SelectedItem = _DatasRet.Type;
        }


        /// <summary>
        /// Every check runs even after one fails, so each invalid control gets flagged in the same
        /// pass.
        /// </summary>
        protected override bool CheckData()
        {
            bool Result = true;

            // un retour a été mis à jour : on prévient l'utilisateur
            if (_DatasRet.MAJ >= OpMaj.Modifie && _DatasRet.Type != (OpMvt)this.vComboBoxTypeRet.SelectedItem)
            {
                Result = MessageBox.Show(this.FindForm(), LoadResources.LoadPack.Translate("Vous avez changé le type d'un bon qui a précédemment été mis à jour. Souhaitez-vous conserver ce choix et continuer ?"), LoadResources.LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            }

            // A date with a year below 1800 is refused and the date control is flagged.
            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, 150994945);
                Result = false;
            }
            if (!AvRechFileMagasin.CheckMustExist())
                Result = false;
            if (!AvRechFileCollection.CheckMustExist())
                Result = false;

            return Result;
        }

        public override void SaveData()
        {
            // Nothing is saved or opened while validation fails.
            if (!CheckData())
                return;

            // _Reference comes from the base record control and is empty for a new header.
            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.Type = (OpMvt)vComboBoxTypeRet.SelectedItem;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.No_Collection = AvRechFileCollection.Choix;
            _LocalDatas.No_Magasin = AvRechFileMagasin.Choix;
            _LocalDatas.ToRefresh = _ToRefresh;

            // Only an existing header that really changed, or that is released without line entry,
            // is sent as an update; a new header, or an unchanged one with line entry, goes
            // straight to the else branch.
            if (_Reference.ToString() != "" && (!_DatasRet.IsSame(_LocalDatas) || !_OpenSaisie))
            {
                _DatasRet.bHasBeenModified = true;
                // From here on, comparisons use the values just sent.
                _DatasRet = _LocalDatas;

                Instruction instr = _DatasRet.GetInstructionUpdate();
                // Without line entry, the update also resets maj to 0 in the same instruction.
                if (!_OpenSaisie)
                    (instr as InstructionIU).Fields.Add(new Field("maj", 0));

                // ApresUpdateCBFin continues once the replicator answers.
                SGBDM.SendToReplicateur(this.FindForm(), LoadResources.LoadPack.Translate("Modification de l'entête"),
                    ApresUpdateCBFin, JobTypes.JobCB, instr);
            }
            else
            {
                if (_OpenSaisie)
                {
                    //ouvre l'autre fenêtre liée :)
                    Form owner = this.GetWindow().Owner;
                    // The record counts as validated only once the line window reports back in
                    // SaisieRet_ApresParentReactive.
                    _ValidatedRecord = false;
                    // A new header hides its window while SaisieRetour is open; an existing one
                    // stays visible.
                    this.GetWindow().Visible = _Reference.ToString() != "";
                    SaisieRetour saisie = new SaisieRetour(_LocalDatas);
                    saisie.ApresParentReactive += SaisieRet_ApresParentReactive;
                    saisie.ShowOwned(owner);
                }
                else
                {
                    // No update needed and no line entry: the record is validated and the window
                    // closed.
                    _ValidatedRecord = true;
                    if (this.GetWindow() != null)
                        this.GetWindow().Close();
                }
            }
        }

        private void SaisieRet_ApresParentReactive(object sender, EventArgs e)
        {
            // A non-empty reference in _LocalDatas becomes the validated record; the window is
            // closed in every case.
            if (_LocalDatas.Reference != "")
            {
                _ValidatedRecord = true;
                _Reference = _LocalDatas.Reference;
            }
            if (this.GetWindow() != null)
                this.GetWindow().Close();
        }

        private void ApresUpdateCB(RepMessage Message)
        {
            // A replicator refusal is raised as an exception carrying the replicator's error text.
            if (Message.AnswerCode != DalvaFen.AnswerCode.RepAnswer_OK)
                throw new FENBEZO_Exception(16777246, Message.StrErr);
        }

        private void ApresUpdateCBFin(RepMessage Message)
        {
            // Same refusal handling as ApresUpdateCB, before any window is shown.
            if (Message.AnswerCode != DalvaFen.AnswerCode.RepAnswer_OK)
                throw new FENBEZO_Exception(16777246, Message.StrErr);
            //ouvre l'autre fenêtre liée :)
            Form owner = this.GetWindow().Owner;
            _ValidatedRecord = true;
            this.GetWindow().Visible = false;
            // The line window is created in both branches but shown only when _OpenSaisie is true.
            VForm saisie = new SaisieRetour(_LocalDatas);
            saisie.ApresParentReactive += SaisieRet_ApresParentReactive2;
            if (_OpenSaisie)
                saisie.ShowOwned(owner);
            else
            {
                if (this.GetWindow() != null)
                    this.GetWindow().Close();
            }
        }

        private void SaisieRet_ApresParentReactive2(object sender, EventArgs e)
        {
            // Closes the header window once the line window hands control back.
            if (this.GetWindow() != null)
                this.GetWindow().Close();
        }

        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Instructions instrs = new Instructions();

            // reference[i] is paired with Quarantaine[i], so Quarantaine needs at least as many
            // entries as reference.
            for (int i = 0; i < reference.Length; i++)
                instrs.Add(InstructionsDelete(Convert.ToString(reference[i]),
                                              Convert.ToString(Quarantaine[i])));

            //informer les addons
            foreach (object addon in (object[])GetWindow().LoadedAddons)
            {
                if (addon is TemplateRecord.IRecordInstructionsPlugin)
                    (addon as TemplateRecord.IRecordInstructionsPlugin).OnInstructionsDelete(this, DeleteTraitment, reference, instrs);
            }

            RepMessage rep;
            // All deletions go in one replicator call for No_Magasins; a non-OK answer throws
            // RepException.
            rep = SGBDM.SendToReplicateur(DeleteTraitment, instrs, No_Magasins);
            if (rep.AnswerCode != AnswerCode.RepAnswer_OK)
                throw new RepException(rep);
        }

        /// <summary>
        /// Retourne l'instruction de suppression
        /// </summary>
        public Instruction InstructionsDelete(string reference, string Quarantaine)
        {
            // Delegates building the delete instruction to GestionBase.Delete.EntMvtBar.
            return GestionBase.Delete.EntMvtBar(reference, Quarantaine);
        }


        private void EnteteRet_Load(object sender, EventArgs e)
        {
            long collection = 0;

            // The first lambda computes the automatic collection with connection c; the second
            // applies it, and 0 leaves the control unchanged.
            SGBDM.Action(this.FindForm(),
                (c) =>
                {
                    collection = MetierCollection.AutoCollection(c);
                }, (t) =>
                {
                    if (collection != 0)
                        AvRechFileCollection.ChoixNo = collection;
                }
            );
        }

        /// <summary>
        /// Lance la portable d'inventaire puis la saisie
        /// </summary>
        private void vButtonCom_Click(object sender, EventArgs e)
        {
            // Same validation and snapshot as SaveData, but the header is always inserted as new.
            if (!CheckData())
                return;

            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.Type = (OpMvt)vComboBoxTypeRet.SelectedItem;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.No_Collection = AvRechFileCollection.Choix;
            _LocalDatas.No_Magasin = AvRechFileMagasin.Choix;
            _LocalDatas.ToRefresh = _ToRefresh;

            SGBDM.Action(this.FindForm(),
                (c) =>
                {
                    // The insert is sent with WarmFront priority, and the new entmvtbar number
                    // read from the answer becomes the reference.
                    _LocalDatas.Reference = c.SendToReplicateur(_LocalDatas.GetInstructionAdd(), RepPriorities.WarmFront, JobTypes.JobCB, null, false).ReturnNo_Interne("entmvtbar");
                }, (t) =>
                {
                    Communication.ReceptionDonnee saisie = new Communication.ReceptionDonnee();
                    // Convert.ToInt64 needs the returned reference to be numeric.
                    saisie.SetPilotage(Convert.ToInt64(_LocalDatas.Reference), ListeSaisie.ListeSaisieType.RetourFournisseur);
                    // On return the new reference is validated; with AutoOpenSaisie, SaveData runs
                    // with a non-empty _Reference, so it sends an update if the values changed or
                    // _OpenSaisie is false, and otherwise opens SaisieRetour.
                    saisie.ApresParentReactive += (sender2, e2) =>
                        {
                            _Reference = _LocalDatas.Reference;
                            _ValidatedRecord = true;
                            if (saisie.AutoOpenSaisie)
                                this.SaveData();
                            else if (this.GetWindow() != null)
                                this.GetWindow().Close();
                        };
                    saisie.ShowOwned(this.FindForm());
                }
                );
        }


        #region ##Designer generated code - non modifiable##
        System.ComponentModel.IContainer components = null;
        private VegaControl.VLabel vLabelMag;
        private VegaControl.VLabel vLabelColl;
        private VegaControl.VLabel vLabelLib;
        private VegaControl.VLabel vLabelDate;
        private VegaControl.VLabel vLabelType;
        private VegaControl.AvComboBoxEnum vComboBoxTypeRet;
        private AvTextBox.AvRechFile AvRechFileMagasin;
        private AvTextBox.AvRechFile AvRechFileCollection;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
        private ObnoTor.AvDate avDate;
        private VegaControl.VGroupBox vGroupBoxEntete;
        private VegaControl.VButton vButtonCom;

        /// <summary>
        /// Disposes the designer components container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls; the combo's Enumeration binds it to OpMvt, which is why
        /// SelectedItem is cast to OpMvt, and the XML save, XML read and Load handlers are wired at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.vLabelMag = new VegaControl.VLabel();
            this.vLabelColl = new VegaControl.VLabel();
            this.vLabelLib = new VegaControl.VLabel();
            this.vLabelDate = new VegaControl.VLabel();
            this.vLabelType = new VegaControl.VLabel();
            this.vComboBoxTypeRet = new VegaControl.AvComboBoxEnum();
            this.AvRechFileMagasin = new AvTextBox.AvRechFile();
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.avDate = new ObnoTor.AvDate();
            this.vGroupBoxEntete = new VegaControl.VGroupBox();
            this.vButtonCom = new VegaControl.VButton();
            this.vGroupBoxEntete.SuspendLayout();
            this.SuspendLayout();
            // 
            // Table Schema
            // 
            TableSchema.Table = "entmvtbar";
            // 
            // vLabelMag
            // 
            this.vLabelMag.AutoSize = true;
            this.vLabelMag.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMag.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMag.Location = new System.Drawing.Point(3, 112);
            this.vLabelMag.Name = "vLabelMag";
            this.vLabelMag.Size = new System.Drawing.Size(47, 13);
            this.vLabelMag.TabIndex = 8;
            this.vLabelMag.Text = "&Magasin";
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(3, 68);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 4;
            this.vLabelColl.Text = "&Collection";
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(184, 68);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 6;
            this.vLabelLib.Text = "&Libellé";
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(184, 22);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 2;
            this.vLabelDate.Text = "&Date";
            // 
            // vLabelType
            // 
            this.vLabelType.AutoSize = true;
            this.vLabelType.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelType.Location = new System.Drawing.Point(3, 22);
            this.vLabelType.Name = "vLabelType";
            this.vLabelType.Size = new System.Drawing.Size(31, 13);
            this.vLabelType.TabIndex = 0;
            this.vLabelType.Text = "&Type";
            // 
            // vComboBoxTypeRet
            // 
            this.vComboBoxTypeRet.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxTypeRet.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxTypeRet.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxTypeRet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxTypeRet.DropDownWidth = 175;
            this.vComboBoxTypeRet.Enumeration = "DalvaFen.OpMvt, DalvaFen";
            this.vComboBoxTypeRet.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRet.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRet.FormattingEnabled = true;
            this.vComboBoxTypeRet.Location = new System.Drawing.Point(6, 38);
            this.vComboBoxTypeRet.Name = "vComboBoxTypeRet";
            this.vComboBoxTypeRet.Size = new System.Drawing.Size(160, 21);
            this.vComboBoxTypeRet.TabIndex = 1;
            // 
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(6, 128);
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileMagasin.TabIndex = 9;
            this.AvRechFileMagasin.TableToUse = AvTextBox.AvRechFile.table.type_magasin;
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(6, 84);
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileCollection.TabIndex = 5;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.collection;
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.Champs = "libelle";
            this.schemaTextBoxLib.FileSchema = TableSchema;
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(187, 84);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(160, 20);
            this.schemaTextBoxLib.SupportTransparency = false;
            this.schemaTextBoxLib.TabIndex = 7;
            this.schemaTextBoxLib.TextInterieur = "";
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.LimiteDate = true;
            this.avDate.LimiteDateEx = true;
            this.avDate.Location = new System.Drawing.Point(187, 38);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 3;
            // 
            // vGroupBoxEntete
            // 
            this.vGroupBoxEntete.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxEntete.Controls.Add(this.vButtonCom);
            this.vGroupBoxEntete.Controls.Add(this.vComboBoxTypeRet);
            this.vGroupBoxEntete.Controls.Add(this.avDate);
            this.vGroupBoxEntete.Controls.Add(this.schemaTextBoxLib);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileCollection);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileMagasin);
            this.vGroupBoxEntete.Controls.Add(this.vLabelMag);
            this.vGroupBoxEntete.Controls.Add(this.vLabelColl);
            this.vGroupBoxEntete.Controls.Add(this.vLabelType);
            this.vGroupBoxEntete.Controls.Add(this.vLabelLib);
            this.vGroupBoxEntete.Controls.Add(this.vLabelDate);
            this.vGroupBoxEntete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBoxEntete.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxEntete.Name = "vGroupBoxEntete";
            this.vGroupBoxEntete.Size = new System.Drawing.Size(355, 182);
            this.vGroupBoxEntete.TabIndex = 0;
            this.vGroupBoxEntete.TabStop = false;
            this.vGroupBoxEntete.Text = "Saisie de l\'entête";
            // 
            // vButtonCom
            // 
            this.vButtonCom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonCom.IconSize = 16;
            this.vButtonCom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCom.ImageFromIconPack = "propa_in";
            this.vButtonCom.Location = new System.Drawing.Point(6, 153);
            this.vButtonCom.MultiLineLabel = true;
            this.vButtonCom.Name = "vButtonCom";
            this.vButtonCom.Size = new System.Drawing.Size(246, 23);
            this.vButtonCom.TabIndex = 10;
            this.vButtonCom.Text = "Portable d\'in&ventaire (OPL, OPH, PHL ...)";
            this.vButtonCom.UseVisualStyleBackColor = true;
            this.vButtonCom.Click += new System.EventHandler(this.vButtonCom_Click);
            // 
            // EnteteRet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBoxEntete);
            this.MinimumSize = new System.Drawing.Size(355, 155);
            this.Name = "EnteteRet";
            this.Size = new System.Drawing.Size(355, 182);
            this.AvantSauvegardXml += new System.EventHandler(this.EnteteRet_AvantSauvegardXml);
            this.ApresLectureXml += new System.EventHandler(this.EnteteRet_ApresLectureXml);
            this.Load += new System.EventHandler(this.EnteteRet_Load);
            this.vGroupBoxEntete.ResumeLayout(false);
            this.vGroupBoxEntete.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

    }
}
