/*
 * Edits the header of a barcode inventory entry (table entinvbar: inventory number, store, date,
 * label) in a record window, then hands it to the count entry form SaisieInventaire. LoadData
 * starts a Traitment that sends a replicator update setting maj to -1 on the header. It then reads
 * the header's row into _DatasInv, and on completion copies the values into the controls. SaveData
 * validates with CheckData and copies the controls into _LocalDatas. It then either sends an
 * update and opens the count entry from the replicator callback, or opens the count entry
 * directly. vButtonCom instead creates the header through the replicator and opens
 * ReceptionDonnee, which can lead back into SaveData.
 */
using System;
using System.Windows.Forms;
using ObnoTor;
using DesignProgress;
using DalvaFen;
using RepClient;
using RepGestionBase;
using System.Data.Common;
using Filters;
using System.Data;
using LienSGBDM;
using TemplateRecord;
using GestionBase;
using LoadResources;
using logger;
using AvTextBox;
using VegaControl;
using SaisieCodeBarres.Communication;
using System.Text;
using System.Data.Common;
using RepGestionSQL;
using AvTextBox;
using IOLicence;
using TemplateObjet;

namespace SaisieCodeBarres.Inventaire
{
	public class EnteteInv : RecordObjectControl, IEntBar
    {
        /// <summary>
        /// Header as loaded from the database, or the constructor defaults for a new one; SaveData
        /// compares it with _LocalDatas to decide whether an update must be sent, then replaces it
        /// with _LocalDatas.
        /// </summary>
        private DatasInv _DatasInv;

        /// <summary>
        /// Copy of the control values taken by SaveData and vButtonCom_Click; it is the object
        /// passed to SaisieInventaire, and SaisieInv_ApresParentReactive reads its Reference to
        /// decide whether the record is validated.
        /// </summary>
        private DatasInv _LocalDatas = new DatasInv();

        /// <summary>
        /// ListeSaisie received through SetBrowseContext; it is passed on to the opened forms
        /// inside _LocalDatas.ToRefresh.
        /// </summary>
        private ListeSaisie _ToRefresh;

        private System.ComponentModel.IContainer components;
        private VLabel vLabelMag;
        private VLabel vLabelLib;
        private VLabel vLabelDate;
        private AvRechFile AvRechFileMagasin;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
        private AvDate avDate;
        private VGroupBox vGroupBoxEntete;
        private VLabel vLabelInv;
        private AvRechFile AvRechFileInv;
        private VButton vButtonCom;

        /// <summary>
        /// When true, saving opens the count entry form; when false, saving only writes the header
        /// (adding maj = 0 for an existing one) and closes the window.
        /// </summary>
        private bool _OpenSaisie = true;
        public bool OpenSaisie
        {
            get { return _OpenSaisie; }
            set { _OpenSaisie = value; }
        }

        #region Constructeurs
		public EnteteInv()
		{
			InitializeComponent();
            _DatasInv = new DatasInv();

            // on force les colonnes pour les recherches
            AvRechFileInv.Choix = _DatasInv.No_Inventaire;
            AvRechFileMagasin.Choix = _DatasInv.No_Magasin;
            avDate.Date = _DatasInv.Date;
            schemaTextBoxLib.Text = _DatasInv.Libelle;

            // The portable terminal button needs both the CBar_OplPhlAuAvion licence option and
            // the permi_inventpointpoignet right; LoadData disables it again whenever an existing
            // header is loaded.
            vButtonCom.Enabled = LienSGBDM.SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicenceOptions.CBar_OplPhlAuAvion)
                && LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new CSTRights[] { CSTRights.permi_inventpointpoignet });
        }
        #endregion Constructeurs

        #region Gestion de l'affichage

        protected override string GetTitleOnCreate()
        {
            return "Création d'une saisie de codes barres";
        }
        protected override string GetTitleOnUpdate()
        {
            return "Modification d'une saisie de codes barres";
        }
        #endregion Gestion de l'affichage

        #region Gestion de la section
        /// <summary>
        /// Data must be a ListeSaisie, otherwise the cast throws InvalidCastException.
        /// </summary>
        public override void SetBrowseContext(object Data)
        {
            _ToRefresh = (ListeSaisie)Data;
        }
        #endregion Gestion de la section

        #region Implémentation des classes abstract RecordControl

        #region Gestion des données

        #region Gestion NoInterne
        protected override string GetSQLTableName() { return "entinvbar"; }
        #endregion Gestion NoInterne

        #region Gestion du chargement des données
        public override void LoadData(object Ref, bool Clone = false, string NamePluginsAddons = "")
        {
            // The base load always gets Clone = false, whatever the caller passed. An empty Ref
            // means a new header, so nothing is read and the constructor defaults stay.
            base.LoadData(Ref, false) ;

            if (Ref.ToString() != "")
            {
                // The read runs through a Traitment started on the owning form, with Ref as
                // ContextData; loadEntete_TraitmentComplete fills the controls afterward.
                Traitment TLoadData = new Traitment();
                TLoadData.ContextData = Ref.ToString();
                TLoadData.TraitmentProc += new Traitment.TraitmentEventHandler(loadEntete_TraitmentProc);
                TLoadData.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(loadEntete_TraitmentComplete);
                TLoadData.BeginExecute(this.FindForm());
                vButtonCom.Enabled = false;//le bouton Com. est used just to creat => can't edit
            }
        }

        private void loadEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            string No_EntInv = Convert.ToString(Source.ContextData);

            StringBuilder sqlstr = new StringBuilder();
            sqlstr.Append("SELECT no_entinvbar, no_invent, no_magasin, date, libelle FROM entinvbar ");
            // Single quotes in the key are doubled, so for example A'1 becomes 'A''1' inside the
            // literal.
            sqlstr.AppendFormat("WHERE no_entinvbar = '{0}'", No_EntInv.Replace("'", "''"));

            DbConnection sqlCnx = SGBDM.ListeConnexions.GetConnection(Source);
            try
            {
                // Before reading, an update setting maj to -1 on this header is sent;
                // ApresUpdateCB throws if the job does not complete OK. SaveData puts maj back to
                // 0 when the header is released without count entry.
                var instruction = new Replication.InstUpdateNoInterne("entinvbar", new Replication.Field[]
                { new Replication.Field("maj", -1) }, No_EntInv);
                SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Utilisation de l'entête"), ApresUpdateCB, DalvaFen.Constantes.JobTypes.JtTableUpdate, instruction);
                SQLDirectReader cmd = new SQLDirectReader(sqlCnx, sqlstr.ToString());
                cmd.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
                cmd.Execute(Source);
            }
            finally
            {
                // Delock returns the connection even when the send or the read throws.
                SGBDM.ListeConnexions.Delock(sqlCnx);
            }
        }
        void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // If several rows came back, each overwrites the previous one, so the last row wins;
            // CancelCheck is called before each row is copied.
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                _DatasInv.Reference = SqlDataResult.DataReader.GetString(0);
                // Inventory and store numbers may be NULL and then keep their previous value; date
                // and label are read without a NULL check.
                if(!SqlDataResult.DataReader.IsDBNull(1)) _DatasInv.No_Inventaire = SqlDataResult.DataReader.GetString(1);
                if(!SqlDataResult.DataReader.IsDBNull(2)) _DatasInv.No_Magasin = SqlDataResult.DataReader.GetString(2);
                _DatasInv.Date = SqlDataResult.DataReader.GetDateTime(3);
                _DatasInv.Libelle = SqlDataResult.DataReader.GetString(4);
            }
        }
        void loadEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error the controls keep their values and ExceptionHandled is left unchanged.
            if (Error != null) return;

            // Inventaire
            if (_DatasInv.No_Inventaire == null)
            {
                _DatasInv.No_Inventaire = "";
                AvRechFileInv.ResetObject();
            }
            else
            {
                AvRechFileInv.Choix = _DatasInv.No_Inventaire;
            }
            AvRechFileMagasin.Choix = _DatasInv.No_Magasin;
            avDate.Date = _DatasInv.Date;
            schemaTextBoxLib.Text = _DatasInv.Libelle;
        }
        #endregion Gestion du chargement des données

        protected override bool CheckData()
        {
            bool bCheck = true;
            // A year below 1800 counts as no date entered; for example an unset DateTime, year 1,
            // fails here.
            if (avDate.Date.Year < 1800)
            {
                //Vous devez saisir la date.
                new VCtrlHotSpot(avDate, TypeMessagesEntetePDA.IPA_MSGsaiDATE);
                bCheck = false;
            }
            // The store check runs even when the date already failed, so both errors are flagged
            // in one pass.
            if (!AvRechFileMagasin.CheckMustExist(true))
                bCheck = false;
            return bCheck;
        }
        public override void SaveData()
        {
            if (!CheckData()) return;

            // For a new header _Reference is empty, so _LocalDatas.Reference stays empty until
            // vButtonCom_Click sets it.
            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.No_Inventaire = AvRechFileInv.Choix;
            _LocalDatas.No_Magasin = AvRechFileMagasin.Choix;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.ToRefresh = _ToRefresh;

            // Only an existing header that changed, or that is released without count entry, is
            // sent to the server; the count entry then opens from ApresUpdateCBFin once the server
            // answers.
            if (_Reference.ToString() != "" && (!_DatasInv.IsSame(_LocalDatas) || !_OpenSaisie))
            {
                _DatasInv.bHasBeenModified = true;
                _DatasInv = _LocalDatas;
                Replication.Instruction i = _DatasInv.GetInstructionUpdate();
                if (!_OpenSaisie)   // en cas de récupération d'un inv 'onlyread'
                    (i as Replication.InstructionIU).Fields.Add(new Replication.Field("maj", 0));   // RAZ en systemdatas

                // ApresUpdateCBFin throws when the job fails, so no count entry opens after a
                // failed update.
                SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Modification de l'entête"), ApresUpdateCBFin, DalvaFen.Constantes.JobTypes.JtTableUpdate, i);
            }
            else
            {
                // New header, or unchanged one with count entry: no header write here; the count
                // entry form receives the unsaved data.
                if (_OpenSaisie)
                {
                    Form TmpForm = (GetWindow().Owner as Form);
                    // The record is not validated yet; only SaisieInv_ApresParentReactive
                    // validates it once _LocalDatas has a Reference. A new header hides this
                    // window, while an existing one stays visible behind the count entry.
                    _ValidatedRecord = false;
                    GetWindow().Visible = _Reference.ToString() != "";
                    SaisieInventaire si = new SaisieInventaire(_LocalDatas);
                    si.ApresParentReactive += SaisieInv_ApresParentReactive;
                    // The count form is owned by this window's owner, so closing this window from
                    // ApresParentReactive does not close it as an owned form.
                    si.ShowOwned(TmpForm);
                }
                else
                {
                    _ValidatedRecord = true;
                    if (GetWindow() != null)
                        GetWindow().Close();
                }
            }
        }
        private void SaisieInv_ApresParentReactive(object sender, EventArgs e)
        {
            if (_LocalDatas.Reference != "")
            {
                _ValidatedRecord = true;
                _Reference = _LocalDatas.Reference;
            }
            if (GetWindow() != null)
                GetWindow().Close();
        }

        private void ApresUpdateCB(RepMessage Message)
        {
            // Throws FENBEZO_Exception with the replicator's error text when the maj update did
            // not complete OK.
            if (Message.AnswerCode != DalvaFen.Constantes.RepCode.JobCompleteOK)
                throw new FENBEZO_Exception(EGSIMErrors.ERR_UPDATEENTETEFIND, Message.StrErr);
        }

        private void ApresUpdateCBFin(RepMessage Message)
        {
            if (Message.AnswerCode != DalvaFen.Constantes.RepCode.JobCompleteOK)
                throw new FENBEZO_Exception(EGSIMErrors.ERR_UPDATEENTETEFIND, Message.StrErr);

            // Here the record is validated before the count entry opens, since the header update
            // has already succeeded. When _OpenSaisie is false, the window closes at once and the
            // count form is not shown.
            Form TmpForm = (GetWindow().Owner as Form);
            _ValidatedRecord = true;
            GetWindow().Visible = false;
            VForm f = new SaisieInventaire(_LocalDatas);
            f.ApresParentReactive += SaisieInv_ApresParentReactive2;
            if (_OpenSaisie)
            {
                f.ShowOwned(TmpForm);
            }
            else
            {
                if (GetWindow() != null)
                    GetWindow().Close();
            }
        }

        private void SaisieInv_ApresParentReactive2(object sender, EventArgs e)
        {
            // Closes the hidden header window once the count form reactivates its parent;
            // _ValidatedRecord was already set in ApresUpdateCBFin.
            if (GetWindow() != null)
                GetWindow().Close();
        }
        #endregion Gestion des données

        #region Suppression des données
        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Replication.Instructions i = new Replication.Instructions();
            // One delete instruction per reference, paired by index with Quarantaine, so
            // Quarantaine must be at least as long as reference.
            for (int j = 0; j <= reference.Length - 1; j++)
            {
                i.Add(InstructionsDelete(Convert.ToString(reference[j]), Convert.ToString(Quarantaine[j])));
            }

            // Loaded add-ons implementing IRecordInstructionsPlugin receive the batch i before it
            // is sent, so their instructions go out in the same job.
            foreach (object o in GetWindow().LoadedAddons)
                if (o is IRecordInstructionsPlugin)
                    (o as IRecordInstructionsPlugin).OnInstructionsDelete(this, DeleteTraitment, reference, i);

            // All deletions go in one send with No_Magasins; any answer other than JobCompleteOK
            // throws RepException.
            RepMessage m = SGBDM.SendToReplicateur(DeleteTraitment, i, No_Magasins);
            if (m.AnswerCode != DalvaFen.Constantes.RepCode.JobCompleteOK)
            {
                throw new RepException(m);
            }
        }
        public RepGestionBase.Replication.Instruction InstructionsDelete(string reference, string Quarantaine)
        {
            return Delete.EntInvBar(reference, Quarantaine);
        }
        #endregion Suppression des données

        #region Portatile
        private void vButtonCom_Click(object sender, EventArgs e)
        {
            // Same validation and control copy as in SaveData. Here, though, the header is first
            // created through the replicator with GetInstructionAdd(""), and the new internal
            // number returned for entinvbar becomes _LocalDatas.Reference.
            if (!CheckData()) return;

            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.No_Inventaire = AvRechFileInv.Choix;
            _LocalDatas.No_Magasin = AvRechFileMagasin.Choix;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.ToRefresh = _ToRefresh;

            LienSGBDM.SGBDM.Action(FindForm(),
                c => _LocalDatas.Reference = c.SendToReplicateur(_LocalDatas.GetInstructionAdd(""))
                    .ReturnNo_Interne("entinvbar"),
                t =>
                {
                    ReceptionDonnee ReceptionDonnee = new ReceptionDonnee();
                    // The reference goes through Convert.ToInt64, so it must be a numeric string;
                    // ReceptionDonnee is driven for the Inventaire list type.
                    ReceptionDonnee.SetPilotage(Convert.ToInt64(_LocalDatas.Reference), ListeSaisie.ListeSaisieType.Inventaire);
                    ReceptionDonnee.ApresParentReactive += (sender2, e2) => {
                        _Reference = _LocalDatas.Reference;
                        _ValidatedRecord = true;
                        // With _Reference now set, SaveData takes its existing-header branch: it
                        // sends an update first when the data differs or _OpenSaisie is false,
                        // otherwise it opens the count entry directly.
                        if (ReceptionDonnee.AutoOpenSaisie)
                        {
                            this.SaveData();
                        }
                        else
                        {
                            if (GetWindow() != null)
                                GetWindow().Close();
                        }
                    };
                    ReceptionDonnee.ShowOwned(FindForm());
                });
        }
        #endregion Portatile

        #endregion Implémentation des classes abstract RecordControl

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
            this.vLabelMag = new VLabel();
            this.vLabelLib = new VLabel();
            this.vLabelDate = new VLabel();
            this.AvRechFileMagasin = new AvRechFile();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.avDate = new AvDate();
            this.vGroupBoxEntete = new VGroupBox();
            this.vLabelInv = new VLabel();
            this.AvRechFileInv = new AvRechFile();
            this.vButtonCom = new VButton();
            this.vGroupBoxEntete.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "entinvbar";
            // 
            // vLabelMag
            // 
            this.vLabelMag.AutoSize = true;
            this.vLabelMag.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMag.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMag.Location = new System.Drawing.Point(3, 69);
            this.vLabelMag.Name = "vLabelMag";
            this.vLabelMag.Size = new System.Drawing.Size(47, 13);
            this.vLabelMag.TabIndex = 4;
            this.vLabelMag.Text = "&Magasin";
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(184, 69);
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
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(6, 85);
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileMagasin.TabIndex = 5;
            this.AvRechFileMagasin.TableToUse = AvRechFile.table.magasin;
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.Champs = "libelle";
            this.schemaTextBoxLib.FileSchema = this.TableSchema;
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(187, 85);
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
            this.avDate.Location = new System.Drawing.Point(187, 39);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 3;
            // 
            // vGroupBoxEntete
            // 
            this.vGroupBoxEntete.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxEntete.Controls.Add(this.vButtonCom);
            this.vGroupBoxEntete.Controls.Add(this.avDate);
            this.vGroupBoxEntete.Controls.Add(this.schemaTextBoxLib);
            this.vGroupBoxEntete.Controls.Add(this.vLabelInv);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileInv);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileMagasin);
            this.vGroupBoxEntete.Controls.Add(this.vLabelMag);
            this.vGroupBoxEntete.Controls.Add(this.vLabelLib);
            this.vGroupBoxEntete.Controls.Add(this.vLabelDate);
            this.vGroupBoxEntete.Dock = DockStyle.Fill;
            this.vGroupBoxEntete.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxEntete.Name = "vGroupBoxEntete";
            this.vGroupBoxEntete.Size = new System.Drawing.Size(355, 150);
            this.vGroupBoxEntete.TabIndex = 0;
            this.vGroupBoxEntete.TabStop = false;
            this.vGroupBoxEntete.Text = "Saisie de l'entête";
            // 
            // vLabelInv
            // 
            this.vLabelInv.AutoSize = true;
            this.vLabelInv.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelInv.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelInv.Location = new System.Drawing.Point(3, 22);
            this.vLabelInv.Name = "vLabelInv";
            this.vLabelInv.Size = new System.Drawing.Size(54, 13);
            this.vLabelInv.TabIndex = 0;
            this.vLabelInv.Text = "&Inventaire";
            // 
            // AvRechFileInv
            // 
            this.AvRechFileInv.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileInv.FormSize = new System.Drawing.Size(500, 300);
            this.AvRechFileInv.IgnoreRef = "";
            this.AvRechFileInv.Location = new System.Drawing.Point(6, 39);
            this.AvRechFileInv.Name = "AvRechFileInv";
            this.AvRechFileInv.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileInv.TabIndex = 1;
            this.AvRechFileInv.TableToUse = AvRechFile.table.inventaire;
            // 
            // vButtonCom
            // 
            this.vButtonCom.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.vButtonCom.IconSize = 16;
            this.vButtonCom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCom.ImageFromIconPack = "propa_in";
            this.vButtonCom.Location = new System.Drawing.Point(6, 121);
            this.vButtonCom.MultiLineLabel = true;
            this.vButtonCom.Name = "vButtonCom";
            this.vButtonCom.Size = new System.Drawing.Size(246, 23);
            this.vButtonCom.TabIndex = 8;
            this.vButtonCom.Text = "Portable d'in&ventaire (OPL, OPH, PHL ...)";
            this.vButtonCom.UseVisualStyleBackColor = true;
            this.vButtonCom.Click += new EventHandler(this.vButtonCom_Click);
            // 
            // EnteteInv
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBoxEntete);
            this.MinimumSize = new System.Drawing.Size(355, 115);
            this.Name = "EnteteInv";
            this.Size = new System.Drawing.Size(355, 150);
            this.vGroupBoxEntete.ResumeLayout(false);
            this.vGroupBoxEntete.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
