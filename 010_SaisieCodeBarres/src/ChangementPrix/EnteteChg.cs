/*
 * Edits the header of a barcode price-change entry, stored in table entprixbar: date, label,
 * collection, an optional store and an optional markdown plan with its markdown number. Loading an
 * existing header runs as a Traitment whose work step sends a replicated update setting maj to -1,
 * then reads the row into _DatasChg; its completion step copies those values into the controls.
 * SaveData validates the controls, builds a new DatasChg from them and may send a replicated
 * update. It then either opens SaisieChgPrix over the parent window or closes this one. Deletion
 * gathers one delete instruction per reference, lets window addons extend the batch and sends it
 * in a single replicator call.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
using ObnoTor;
using AvTextBox;
using DesignProgress;
using logger;
using LoadResources;
using LienSGBDM;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using TemplateRecord;
using VegaControl;
using GestionBase;
using piu_GestionStock.Metier.BaseSetup;
using SaisieCodeBarres.Inventaire;

namespace SaisieCodeBarres.ChangementPrix
{
    public class EnteteChg : RecordObjectControl, IEntBar
    {
        /// <summary>
        /// Values last loaded from the database, or the defaults of a new DatasChg; SaveData
        /// compares them with the screen's values to decide whether an update is needed.
        /// </summary>
        private DatasChg _DatasChg;
        /// <summary>
        /// List received through SetBrowseContext and handed on through DatasChg.ToRefresh on save.
        /// </summary>
        private ListeSaisie _ToRefresh;
        private System.ComponentModel.IContainer components;
        private VegaControl.VLabel vLabelMag;
        private VegaControl.VLabel vLabelColl;
        private VegaControl.VLabel vLabelLib;
        private VegaControl.VLabel vLabelDate;
        private AvTextBox.AvRechFile AvRechFileMagasin;
        private AvTextBox.AvRechFile AvRechFileCollection;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
        private ObnoTor.AvDate avDate;
        private VegaControl.VGroupBox vGroupBoxEntete;
        private VegaControl.VLabel vLabelPlanSolde;
        private AvTextBox.AvRechFile avRechFilePlanSolde;
        private VegaControl.VCheckBox vCheckBoxSolde;
        private VegaControl.VCheckBox vCheckBoxTousMag;
        private VegaControl.VLabel vLabelP;
        private VegaControl.VNumericUpDown vPeriode;

        /// <summary>
        /// An empty store number from the defaults means all stores, and an empty plan number means
        /// no markdown. Setting Checked raises CheckedChanged only when the value changes. The
        /// designer already leaves the plan controls disabled and the box unticked, so the unticked
        /// case needs no handler call to stay consistent.
        /// </summary>
        public EnteteChg()
        {
            InitializeComponent();
            _DatasChg = new DatasChg();
            avDate.Date = _DatasChg.Date;
            schemaTextBoxLib.Text = _DatasChg.Libelle;
            AvRechFileCollection.Choix = _DatasChg.No_Collection;
            if (_DatasChg.No_Magasin != "")
            {
                vCheckBoxTousMag.Checked = false;
                AvRechFileMagasin.Choix = _DatasChg.No_Magasin;
            }
            else
            {
                vCheckBoxTousMag.Checked = true;
            }
            if (_DatasChg.No_PlanSolde == "")
            {
                vCheckBoxSolde.Checked = false;
            }
            else
            {
                vCheckBoxSolde.Checked = true;
                avRechFilePlanSolde.Choix = _DatasChg.No_PlanSolde;
            }
            // The markdown number is a whole number from 1 to 6. Minimum is set before Value so
            // that 1 is accepted.
            vPeriode.DecimalPlaces = 0;
            vPeriode.Minimum = 1;
            vPeriode.Value = 1;
            vPeriode.Maximum = 6;
        }

        /// <summary>
        /// Ticking "all stores" disables the store picker and clears its choice. SaveData then
        /// writes an empty store number whatever the picker held.
        /// </summary>
        private void vCheckBoxTousMag_CheckedChanged(object sender, EventArgs e)
        {
            AvRechFileMagasin.Enabled = !vCheckBoxTousMag.Checked;
            vLabelMag.Enabled = !vCheckBoxTousMag.Checked;
            if (vCheckBoxTousMag.Checked)
            {
                AvRechFileMagasin.ResetObject();
            }
        }

        /// <summary>
        /// The plan picker, the markdown number and their labels follow the box. Unticking clears
        /// the plan choice, and SaveData then writes an empty plan number.
        /// </summary>
        private void vCheckBoxSolde_CheckedChanged(object sender, EventArgs e)
        {
            avRechFilePlanSolde.Enabled = vCheckBoxSolde.Checked;
            vLabelPlanSolde.Enabled = vCheckBoxSolde.Checked;
            vPeriode.Enabled = vCheckBoxSolde.Checked;
            vLabelP.Enabled = vCheckBoxSolde.Checked;
            if (!vCheckBoxSolde.Checked)
            {
                avRechFilePlanSolde.ResetObject();
            }
        }
        protected override string GetTitleOnCreate()
        {
            return "Création d'une saisie de codes barres";
        }

        protected override string GetTitleOnUpdate()
        {
            return "Modification d'une saisie de codes barres";
        }

        /// <summary>
        /// Data must be a ListeSaisie; any other type makes the cast throw.
        /// </summary>
        public override void SetBrowseContext(object Data)
        {
            _ToRefresh = (ListeSaisie)Data;
        }

        /// <summary>
        /// An empty reference means a new header, so nothing is read and the constructor defaults
        /// stay on screen.
        /// </summary>
        public override void LoadData(object Ref, bool Clone = false, string NamePluginsAddons = "")
        {
            base.LoadData(Ref);
            if (Ref.ToString() != "")
            {
                // The reference travels as ContextData. The proc reads into _DatasChg and the
                // complete handler moves the values into the controls.
                Traitment _Traitment = new Traitment();
                _Traitment.ContextData = Ref.ToString();
                _Traitment.TraitmentProc += loadEntete_TraitmentProc;
                _Traitment.TraitmentComplete += loadEntete_TraitmentComplete;
                _Traitment.BeginExecute(FindForm());
            }
        }

        private void loadEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            string no_entprixbar = Convert.ToString(Source.ContextData);
            System.Text.StringBuilder sSql = new System.Text.StringBuilder();
            // The fifth column is a literal empty placeholder, so the reader below uses indexes 0
            // to 3 and 5 to 7.
            sSql.Append("SELECT no_entprixbar, no_magasin, no_collection, no_soldeentete, '', date, libelle, ndemarque FROM entprixbar ");
            // Single quotes are doubled so the reference stays one SQL string literal, e.g. ab'c
            // becomes 'ab''c'. A null reference formats as an empty string.
            sSql.AppendFormat("WHERE no_entprixbar = '{0}'", no_entprixbar == null ? no_entprixbar : no_entprixbar.Replace("'", "''"));

            DbConnection Connexion = SGBDM.ListeConnexions.GetConnection(Source);
            try
            {
                // Sets maj to -1 on this header through the replicator before reading it. SaveData
                // writes maj back to 0 when no entry screen is opened.
                InstUpdateNoInterne _UpdateNI = new InstUpdateNoInterne("entprixbar", new Field[] { new Field("maj", -1) }, no_entprixbar);
                SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Utilisation de l'entête"), ApresUpdateCB, Constantes.JobTypes.Modification, _UpdateNI);
                SQLDirectReader _Reader = new SQLDirectReader(Connexion, sSql.ToString());
                _Reader.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    // Store, collection and plan are assigned only when not null, so a null column
                    // leaves the earlier _DatasChg value in place. Date, label and markdown number
                    // are read without a null check.
                    while (SqlDataResult.DataReader.Read())
                    {
                        // Checks on each row whether the Traitment has been cancelled.
                        Reader.CancelCheck();
                        _DatasChg.Reference = SqlDataResult.DataReader.GetString(0);
                        if (!SqlDataResult.DataReader.IsDBNull(1))
                        {
                            _DatasChg.No_Magasin = SqlDataResult.DataReader.GetString(1);
                        }
                        if (!SqlDataResult.DataReader.IsDBNull(2))
                        {
                            _DatasChg.No_Collection = SqlDataResult.DataReader.GetString(2);
                        }
                        if (!SqlDataResult.DataReader.IsDBNull(3))
                        {
                            _DatasChg.No_PlanSolde = SqlDataResult.DataReader.GetString(3);
                        }
                        _DatasChg.Date = SqlDataResult.DataReader.GetDateTime(5);
                        _DatasChg.Libelle = SqlDataResult.DataReader.GetString(6);
                        _DatasChg.NDemarque = SqlDataResult.DataReader.GetInt32(7);
                    }
                };
                _Reader.Execute(Source);
            }
            finally
            {
                // The connection is released in finally, so it is handed back even when the
                // replicator send or the read throws.
                SGBDM.ListeConnexions.Delock(Connexion);
            }
        }

        private void loadEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error the controls keep their current values.
            if (Error != null)
            {
                return;
            }
            // A null collection is stored as "" and the picker is reset. An empty string still
            // goes through the else branch as a choice.
            if (_DatasChg.No_Collection == null)
            {
                _DatasChg.No_Collection = "";
                AvRechFileCollection.ResetObject();
            }
            else
            {
                AvRechFileCollection.Choix = _DatasChg.No_Collection;
            }
            // A null or empty store number ticks "all stores". Otherwise the box is unticked and
            // the store is selected; the same rule applies to the markdown plan below.
            if (_DatasChg.No_Magasin == null || _DatasChg.No_Magasin == "")
            {
                vCheckBoxTousMag.Checked = true;
            }
            else
            {
                vCheckBoxTousMag.Checked = false;
                AvRechFileMagasin.Choix = _DatasChg.No_Magasin;
            }
            if (_DatasChg.No_PlanSolde == null || _DatasChg.No_PlanSolde == "")
            {
                vCheckBoxSolde.Checked = false;
            }
            else
            {
                vCheckBoxSolde.Checked = true;
                avRechFilePlanSolde.Choix = _DatasChg.No_PlanSolde;
            }
            avDate.Date = _DatasChg.Date;
            schemaTextBoxLib.Text = _DatasChg.Libelle;
            vPeriode.ValueInt = _DatasChg.NDemarque;
        }

        protected override string GetSQLTableName()
        {
            return "entprixbar";
        }

        protected override bool CheckData()
        {
            bool bOK = true;
            // A year before 1800 counts as no date entered, and the date control is flagged.
            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, 150994945);
                bOK = false;
            }
            // The collection must exist. Both checks always run, so both faults can be flagged at
            // once.
            if (AvRechFileCollection.CheckMustExist(true) != true)
            {
                bOK = false;
            }
            return bOK;
        }

        public override void SaveData()
        {
            if (!CheckData())
            {
                return;
            }
            // A fresh object is built so that _DatasChg still holds the loaded values for the
            // IsSame comparison.
            DatasChg _Datas = new DatasChg();
            _Datas.Reference = _Reference.ToString();
            _Datas.Date = avDate.Date;
            _Datas.Libelle = schemaTextBoxLib.Text;
            _Datas.No_Collection = AvRechFileCollection.Choix;
            if (vCheckBoxTousMag.Checked)
            {
                _Datas.No_Magasin = "";
            }
            else
            {
                _Datas.No_Magasin = AvRechFileMagasin.Choix;
            }
            if (vCheckBoxSolde.Checked)
            {
                _Datas.No_PlanSolde = avRechFilePlanSolde.Choix;
            }
            else
            {
                _Datas.No_PlanSolde = "";
            }
            _Datas.NDemarque = vPeriode.ValueInt;
            _Datas.ToRefresh = _ToRefresh;
            // An update is sent for an existing header whose values differ from the loaded ones,
            // or, without the entry screen, to release it; a new header (empty reference) sends
            // nothing from here.
            if (_Reference.ToString() != "" && (_DatasChg.IsSame(_Datas) == false || _OpenSaisie == false))
            {
                _DatasChg.bHasBeenModified = true;
                _DatasChg = _Datas;
                Instruction AddInstr = _DatasChg.GetInstructionUpdate();
                // Without the entry screen, the same update also resets maj to 0, undoing the -1
                // written when the header was loaded.
                if (_OpenSaisie == false)
                {
                    (AddInstr as InstructionIU).Fields.Add(new Field("maj", 0));
                }
                SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Modification de l'entête"), ApresUpdateCB, DalvaFen.Constantes.JobTypes.Modification, AddInstr);
            }
            // This window is hidden rather than closed. SaisieChgPrix is owned by this window's
            // owner, and closing waits for its ApresParentReactive event.
            if (_OpenSaisie)
            {
                Form parent = GetWindow().Owner;
                SaisieChgPrix SC = new SaisieChgPrix(_Datas);
                GetWindow().Visible = false;

                SC.ApresParentReactive += SaisieChg_ApresParentReactive;
                SC.ShowOwned(parent);
            }
            else
            {
                // Without the entry screen, the record is marked validated and the window closes
                // at once.
                _ValidatedRecord = true;
                if (GetWindow() != null)
                    GetWindow().Close();
            }
        }

        private void SaisieChg_ApresParentReactive(object sender, EventArgs e)
        {
            // A non-empty reference in _DatasChg marks the record validated and becomes its
            // reference. The window closes in either case.
            if (_DatasChg.Reference != "")
            {
                _ValidatedRecord = true;
                _Reference = _DatasChg.Reference;
            }
            if (GetWindow() != null)
                GetWindow().Close();
        }

        private void ApresUpdateCB(RepMessage Message)
        {
            // Any answer other than FENBEZO_NO_ERROR raises a FENBEZO_Exception carrying the
            // replicator's error text.
            if (Message.AnswerCode != Constantes.ReturnCode.FENBEZO_NO_ERROR)
            {
                throw new FENBEZO_Exception(16777246, new object[]
                {
                    Message.StrErr
                });
            }
        }

        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Instructions Instructions = new Instructions();
            // reference and Quarantaine are read as parallel arrays by index, so Quarantaine needs
            // at least as many items as reference.
            for (int i = 0; i < reference.Length; i++)
            {
                Instructions.Add(InstructionsDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));
            }
            object[] WindowsAddons = (object[])GetWindow().LoadedAddons;
            // Addons implementing IRecordInstructionsPlugin can add to the batch before it is
            // sent. All deletes then go in one replicator call, and a failed answer throws
            // RepException.
            foreach (object Addon in WindowsAddons)
            {
                if (Addon is IRecordInstructionsPlugin)
                {
                    (Addon as IRecordInstructionsPlugin).OnInstructionsDelete(this, DeleteTraitment, reference, Instructions);
                }
            }
            RepMessage Response = SGBDM.SendToReplicateur(DeleteTraitment, Instructions, No_Magasins);
            if (Response.AnswerCode != Constantes.ReturnCode.FENBEZO_NO_ERROR)
            {
                throw new RepException(Response);
            }
        }

        /// <summary>
        /// Builds the delete instruction for one header through Delete.EntPrixBar.
        /// </summary>
        public Instruction InstructionsDelete(string reference, string Quarantaine)
        {
            return Delete.EntPrixBar(reference, Quarantaine);
        }

        /// <summary>
        /// Defaults to true. When set to false, SaveData only saves the header, resets maj and
        /// closes the window.
        /// </summary>
        public bool OpenSaisie
        {
            get
            {
                return _OpenSaisie;
            }
            set
            {
                _OpenSaisie = value;
            }
        }

        private bool _OpenSaisie = true;
        /// <summary>
        /// The first callback asks MetierCollection.AutoCollection for a collection number. The
        /// second selects it only when the number is non-zero, so 0 leaves the current choice.
        /// </summary>
        private void EnteteChg_Load(object sender, EventArgs e)
        {
            long noCollection = 0;
            SGBDM.Action(FindForm(),
                c =>
                {
                    noCollection = MetierCollection.AutoCollection(c);
                }
                , t =>
                {
                    if (noCollection != 0)
                        AvRechFileCollection.ChoixNo = noCollection;
                }
                );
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
        /// The plan picker, the markdown number and its label start disabled, matching the unticked
        /// markdown box. TableSchema.Table is set to entprixbar before schemaTextBoxLib takes
        /// TableSchema as its FileSchema for the libelle field.
        /// </summary>
        private void InitializeComponent()
        {
            this.vLabelMag = new VegaControl.VLabel();
            this.vLabelColl = new VegaControl.VLabel();
            this.vLabelLib = new VegaControl.VLabel();
            this.vLabelDate = new VegaControl.VLabel();
            this.AvRechFileMagasin = new AvTextBox.AvRechFile();
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.avDate = new ObnoTor.AvDate();
            this.vGroupBoxEntete = new VegaControl.VGroupBox();
            this.vLabelP = new VegaControl.VLabel();
            this.vPeriode = new VegaControl.VNumericUpDown();
            this.vCheckBoxTousMag = new VegaControl.VCheckBox();
            this.vCheckBoxSolde = new VegaControl.VCheckBox();
            this.vLabelPlanSolde = new VegaControl.VLabel();
            this.avRechFilePlanSolde = new AvTextBox.AvRechFile();
            this.vGroupBoxEntete.SuspendLayout();
            this.SuspendLayout();
            TableSchema.Table = "entprixbar";
            // 
            // vLabelMag
            // 
            this.vLabelMag.AutoSize = true;
            this.vLabelMag.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMag.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMag.Location = new System.Drawing.Point(184, 114);
            this.vLabelMag.Name = "vLabelMag";
            this.vLabelMag.Size = new System.Drawing.Size(47, 13);
            this.vLabelMag.TabIndex = 9;
            this.vLabelMag.Text = "&Magasin";
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(184, 22);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 2;
            this.vLabelColl.Text = "&Collection";
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(6, 68);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 4;
            this.vLabelLib.Text = "&Libellé";
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(3, 22);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 0;
            this.vLabelDate.Text = "&Date";
            // 
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(187, 130);
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileMagasin.TabIndex = 10;
            this.AvRechFileMagasin.TableToUse = AvTextBox.AvRechFile.table.apmagasin;
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(187, 38);
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileCollection.TabIndex = 3;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.gacollection;
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.Champs = "libelle";
            this.schemaTextBoxLib.FileSchema = this.TableSchema;
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(6, 84);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(341, 20);
            this.schemaTextBoxLib.SupportTransparency = false;
            this.schemaTextBoxLib.TabIndex = 5;
            this.schemaTextBoxLib.TextInterieur = "";
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.LimiteDate = true;
            this.avDate.LimiteDateEx = true;
            this.avDate.Location = new System.Drawing.Point(6, 38);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 1;
            // 
            // vGroupBoxEntete
            // 
            this.vGroupBoxEntete.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxEntete.Controls.Add(this.vLabelP);
            this.vGroupBoxEntete.Controls.Add(this.vPeriode);
            this.vGroupBoxEntete.Controls.Add(this.vCheckBoxTousMag);
            this.vGroupBoxEntete.Controls.Add(this.vCheckBoxSolde);
            this.vGroupBoxEntete.Controls.Add(this.vLabelPlanSolde);
            this.vGroupBoxEntete.Controls.Add(this.avRechFilePlanSolde);
            this.vGroupBoxEntete.Controls.Add(this.avDate);
            this.vGroupBoxEntete.Controls.Add(this.schemaTextBoxLib);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileCollection);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileMagasin);
            this.vGroupBoxEntete.Controls.Add(this.vLabelMag);
            this.vGroupBoxEntete.Controls.Add(this.vLabelColl);
            this.vGroupBoxEntete.Controls.Add(this.vLabelLib);
            this.vGroupBoxEntete.Controls.Add(this.vLabelDate);
            this.vGroupBoxEntete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBoxEntete.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxEntete.Name = "vGroupBoxEntete";
            this.vGroupBoxEntete.Size = new System.Drawing.Size(355, 263);
            this.vGroupBoxEntete.TabIndex = 0;
            this.vGroupBoxEntete.TabStop = false;
            this.vGroupBoxEntete.Text = "Saisie de l\'entête";
            // 
            // vLabelP
            // 
            this.vLabelP.AutoSize = true;
            this.vLabelP.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelP.Enabled = false;
            this.vLabelP.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelP.Location = new System.Drawing.Point(184, 214);
            this.vLabelP.Name = "vLabelP";
            this.vLabelP.Size = new System.Drawing.Size(104, 13);
            this.vLabelP.TabIndex = 15;
            this.vLabelP.Text = "&Démarque à modifier";
            // 
            // vPeriode
            // 
            this.vPeriode.BackColor = System.Drawing.SystemColors.Window;
            this.vPeriode.Enabled = false;
            this.vPeriode.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vPeriode.Location = new System.Drawing.Point(187, 230);
            this.vPeriode.Name = "vPeriode";
            this.vPeriode.Size = new System.Drawing.Size(160, 20);
            this.vPeriode.TabIndex = 16;
            // 
            // vCheckBoxTousMag
            // 
            this.vCheckBoxTousMag.AutoSize = true;
            this.vCheckBoxTousMag.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxTousMag.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vCheckBoxTousMag.ImageFromIconPack = null;
            this.vCheckBoxTousMag.Location = new System.Drawing.Point(53, 132);
            this.vCheckBoxTousMag.Name = "vCheckBoxTousMag";
            this.vCheckBoxTousMag.Size = new System.Drawing.Size(113, 17);
            this.vCheckBoxTousMag.TabIndex = 8;
            this.vCheckBoxTousMag.Text = "T&ous les magasins";
            this.vToolTip.SetToolTip(this.vCheckBoxTousMag, "Coche si tous les magasins sont concernés par le changement de prix");
            this.vCheckBoxTousMag.UseVisualStyleBackColor = true;
            this.vCheckBoxTousMag.CheckedChanged += new System.EventHandler(this.vCheckBoxTousMag_CheckedChanged);
            // 
            // vCheckBoxSolde
            // 
            this.vCheckBoxSolde.AutoSize = true;
            this.vCheckBoxSolde.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSolde.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vCheckBoxSolde.ImageFromIconPack = null;
            this.vCheckBoxSolde.Location = new System.Drawing.Point(53, 181);
            this.vCheckBoxSolde.Name = "vCheckBoxSolde";
            this.vCheckBoxSolde.Size = new System.Drawing.Size(116, 17);
            this.vCheckBoxSolde.TabIndex = 11;
            this.vCheckBoxSolde.Text = "Prix de vente &soldé";
            this.vToolTip.SetToolTip(this.vCheckBoxSolde, "Coche pour changer le prix de vente en solde");
            this.vCheckBoxSolde.UseVisualStyleBackColor = true;
            this.vCheckBoxSolde.CheckedChanged += new System.EventHandler(this.vCheckBoxSolde_CheckedChanged);
            // 
            // vLabelPlanSolde
            // 
            this.vLabelPlanSolde.AutoSize = true;
            this.vLabelPlanSolde.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPlanSolde.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPlanSolde.Location = new System.Drawing.Point(184, 162);
            this.vLabelPlanSolde.Name = "vLabelPlanSolde";
            this.vLabelPlanSolde.Size = new System.Drawing.Size(71, 13);
            this.vLabelPlanSolde.TabIndex = 12;
            this.vLabelPlanSolde.Text = "&Plan de solde";
            // 
            // avRechFilePlanSolde
            // 
            this.avRechFilePlanSolde.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFilePlanSolde.Enabled = false;
            this.avRechFilePlanSolde.FormSize = new System.Drawing.Size(500, 300);
            this.avRechFilePlanSolde.IgnoreRef = "";
            this.avRechFilePlanSolde.Location = new System.Drawing.Point(187, 179);
            this.avRechFilePlanSolde.Name = "avRechFilePlanSolde";
            this.avRechFilePlanSolde.Size = new System.Drawing.Size(160, 21);
            this.avRechFilePlanSolde.TabIndex = 13;
            this.avRechFilePlanSolde.TableToUse = AvTextBox.AvRechFile.table.apsolde;
            // 
            // EnteteChg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBoxEntete);
            this.MinimumSize = new System.Drawing.Size(355, 210);
            this.Name = "EnteteChg";
            this.Size = new System.Drawing.Size(355, 263);
            this.Load += new System.EventHandler(this.EnteteChg_Load);
            this.vGroupBoxEntete.ResumeLayout(false);
            this.vGroupBoxEntete.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
