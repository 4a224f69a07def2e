/*
 * Edits the header of a barcode reception stored in table entrecbar, together with the orders
 * linked to it through lienrecbar. LoadData fills _DatasRec and _LignesCde from the database, and
 * the user then edits type, date, label, collection, store, coefficient and linked orders.
 * SaveData copies the controls into _LocalDatas and validates them with CheckData. For an existing
 * header that changed, it sends an update through the replicator and carries on in
 * ApresUpdateCBFin; otherwise it opens the SaisieReception line-entry window directly.
 * vButtonCom_Click creates the header at once and opens ReceptionDonnee, which may call SaveData
 * again. Deletion builds one instruction per reference, lets loaded addons add their own, and
 * sends them all together.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ObnoTor;
using ObnoTor.FormFlottante;
using AvTextBox;
using Browse;
using DesignProgress;
using GestionBase;
using IOLicence;
using Listes;
using logger;
using LoadResources;
using LienSGBDM;
using Mouvements;
using Mouvements.ReceptionSurCommande;
using Mouvements.Utilitaires;
using Parametre;
using piu_GestionStock.Metier.BaseSetup;
using RepClient;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using SaisieCodeBarres.Communication;
using TemplateObjet;
using TemplateRecord;
using VegaControl;

namespace SaisieCodeBarres.Receptions
{	
	/// <summary>
	/// Bound to table entrecbar through GetSQLTableName; LoadData, CheckData, SaveData and
	/// DeletingData are overrides of RecordObjectControl hooks.
	/// </summary>
	public class EnteteRec : RecordObjectControl, IEntBar
	{
        /// <summary>
        /// Values read back from the controls at save time; SaveData and vButtonCom_Click fill it,
        /// and it is the object passed to SaisieReception.
        /// </summary>
        private DatasRec _LocalDatas = new DatasRec();
        /// <summary>
        /// Values as loaded from the database, or a fresh DatasRec's defaults for a new header;
        /// compared with _LocalDatas by IsSame, and replaced by it once an update is sent.
        /// </summary>
        private DatasRec _DatasRec;
        /// <summary>
        /// Set by SetBrowseContext and handed on through _LocalDatas.ToRefresh.
        /// </summary>
        private ListeSaisie _ToRefresh;
        /// <summary>
        /// no_entcde values of the linked orders, as strings; it drives the browseCdeLiees filter
        /// and is passed on as CdesLiees.
        /// </summary>
        private List<string> _LignesCde = new List<string>();
        /// <summary>
        /// Inputs of the coefficient calculator, handed back to it on the next opening; null until
        /// the dialog first returns OK.
        /// </summary>
        private decimal[] _Values;
        private int _TagValues;
        /// <summary>
        /// When true, saving continues into the line-entry window; when false, saving closes the
        /// editor, and an update also writes maj = 0.
        /// </summary>
        private bool _OpenSaisie = true;
        /// <summary>
        /// Set when linked orders are added or removed, so that an existing header is updated even
        /// if IsSame reports no difference.
        /// </summary>
        private bool _ForceMaj;

        /// <summary>
        /// True once the collection has been taken from the first linked order; reset when the list
        /// is built empty, so the next non-empty build takes it again.
        /// </summary>
        private bool choix;

		protected override string GetSQLTableName()
		{
			return "entrecbar";
		}

        public bool OpenSaisie
        {
            get { return _OpenSaisie; }
            set { _OpenSaisie = value; }
        }

		/// <summary>
		/// Stores the selected type index in user preferences; EnteteRec_ApresLectureXml reads it
		/// back with 0 as default.
		/// </summary>
		private void EnteteRec_AvantSauvegardXml(object sender, EventArgs e)
		{
			CurrentUser.ConfortParams.SetParam("Entête de réceptions CB", "Type Rec", vComboBoxTypeRec.SelectedIndex);
		}

		private void EnteteRec_ApresLectureXml(object sender, EventArgs e)
		{
            vComboBoxTypeRec.SelectedIndex = (int)CurrentUser.ConfortParams.GetParam("Entête de réceptions CB", "Type Rec", 0);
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
		/// Shows a new DatasRec's default values in the controls. The portable-inventory button is
		/// enabled only with both the licence option and the matching user right.
		/// </summary>
		public EnteteRec()
		{
            InitializeComponent();

            _DatasRec = new DatasRec();
            vComboBoxTypeRec.SelectedItem = _DatasRec.Type;
            avDate.Date = _DatasRec.Date;
            schemaTextBoxLib.Text = _DatasRec.Libelle;
            AvRechFileCollection.Choix = _DatasRec.No_Collection;
            AvRechFileMagasin.Choix = _DatasRec.No_Magasin;
            schemaNumUpDownCoef.Value = _DatasRec.Coeff;

            // The aliases m, c and e match the table aliases in browseCdeLiees.SqlAddTable.
            AutoFormat.ForceFormat(bColumnMag, FormatHeaderType.Magasin, new[] { "m" });
            AutoFormat.ForceFormat(bColumnColl, FormatHeaderType.Collection, new[] { "c" });
            AutoFormat.ForceFormat(bColumnCodeEnt, FormatHeaderType.EntBar, new string[] { "e" });

            vButtonCom.Enabled = SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicenceOptions.PortableInventaire)
                                 && SGBDM.Replicateur.CurrentRights.ContainsAll(new CSTRights[] { CSTRights.ReceptionSurCdePortableInventaire });
		}

        /// <summary>
        /// Data must be a ListeSaisie; any other type makes the cast throw.
        /// </summary>
        public override void SetBrowseContext(object Data)
        {
            _ToRefresh = (ListeSaisie)Data;
        }

        /// <summary>
        /// Clone is ignored and false is passed to the base. An empty Ref means a new header:
        /// nothing is read, and vButtonCom keeps the state set by the constructor.
        /// </summary>
        public override void LoadData(object Ref, bool Clone = false, string NamePluginsAddons = "" )
        {
            base.LoadData(Ref, false);


            if (Ref.ToString() != "")
            {
                string no_entete = Ref.ToString();
                // Single quotes are doubled because the value is inlined inside a quoted SQL
                // literal.
                string no_entete_sql = no_entete.Replace("'", "''");
                StringBuilder getEnt = new StringBuilder();

                getEnt.Append("SELECT e.no_entrecbar, e.no_magasin, e.no_collection, e.date, e.libelle, e.flag, e.coef_pa, e.maj ");
                getEnt.Append("FROM entrecbar AS e ");
                getEnt.AppendFormat("WHERE e.no_entrecbar = '{0}'", no_entete_sql);

                StringBuilder getEntCde = new StringBuilder();
                getEntCde.AppendFormat("SELECT no_entcde FROM lienrecbar WHERE no_entrecbar = '{0}'", no_entete_sql);

                // The first delegate gets the connection and runs the queries; the second delegate
                // reads the values the first one fills, so all control updates belong there.
                SGBDM.Action(FindForm(), c =>
                    {
                        c.SQLReader(getEnt.ToString(), data =>
                        {
                            // Indexes follow the SELECT order, 0 = no_entrecbar to 7 = maj. A NULL
                            // store or collection leaves the field null, which the second delegate
                            // handles.
                            _DatasRec.Reference = data.DataReader.GetString(0);
                            if (!data.DataReader.IsDBNull(1))
                                _DatasRec.No_Magasin = data.DataReader.GetString(1);
                            if (!data.DataReader.IsDBNull(2))
                                _DatasRec.No_Collection = data.DataReader.GetString(2);
                            _DatasRec.Date = data.DataReader.GetDateTime(3);
                            _DatasRec.Libelle = data.DataReader.GetString(4);
                            _DatasRec.Type = (OpRec)data.DataReader.GetInt32(5);
                            _DatasRec.Coeff = data.DataReader.GetDecimal(6);
                            _DatasRec.MAJ = (OpMaj)data.DataReader.GetInt32(7);
                        });

                        c.SQLReader(getEntCde.ToString(), data =>
                        {
                            _LignesCde.Add(data.DataReader.GetString(0));
                        });

                        // MAJ du champ maj de l'entete pour l'exclure des Job d'envoi d'information => le maj sera remis a jour à la fin de la fonction LoadData
                        InstUpdateNoInterne UpEnt = new InstUpdateNoInterne("entrecbar", new Field[] { new Field("maj", -1) }, no_entete);
                        // SaveData adds maj = 0 to its update only when _OpenSaisie is false.
                        c.SendToReplicateur(UpEnt, RepPriorities.ToBeShowed, JobTypes.JobUser_Plugin);
                    },
                    t =>
                    {
                        // A NULL collection becomes "" and the selector is reset.
                        if (_DatasRec.No_Collection == null)
                        {
                            _DatasRec.No_Collection = "";
                            AvRechFileCollection.ResetObject();
                        }
                        else
                        {
                            // L'entete chargée est en base, on bloque la collection
                            AvRechFileCollection.Choix = _DatasRec.No_Collection;
                        }

                        // L'entete chargée est en base, on bloque le magasin
                        if (_DatasRec.No_Magasin != null)
                        {
                            AvRechFileMagasin.Choix = _DatasRec.No_Magasin;
                        }
                        else
                        {
                            // No store on the header: the box is emptied and the checkbox checked,
                            // which, through vCheckBox1_CheckedChanged, disables the store
                            // selector and saves the preference.
                            AvRechFileMagasin.Choix = "";
                            vCheckBox1.Checked = true;
                        }

                        avDate.Date = _DatasRec.Date;
                        schemaTextBoxLib.Text = _DatasRec.Libelle;
                        vComboBoxTypeRec.SelectedItem = _DatasRec.Type;
                        schemaNumUpDownCoef.Value = _DatasRec.Coeff;
                        
                        // The linked-orders browse is rebuilt only when at least one order was
                        // found.
                        if(_LignesCde.Count > 0)
                            UpdateBrowseCde();

                        // The coefficient calculator cannot be used on a loaded header.
                        vCal.Enabled = false;
                    });

                // Any existing header disables the portable-inventory path, so vButtonCom_Click
                // only ever creates headers.
                vButtonCom.Enabled = false;
            }
        }

        /// <summary>
        /// An empty list gives a filter meant to match no order, because an empty IN () list would
        /// not be valid SQL. Otherwise the numbers go through StringSQL.GenerationIN, and the list
        /// is rebuilt either way.
        /// </summary>
        private void UpdateBrowseCde()
        {
            if (_LignesCde.Count == 0)
            {
                browseCdeLiees.SqlAddWhere = "e.no_entcde = -1";
            }
            else
            {
                browseCdeLiees.SqlAddWhere = string.Format("e.no_entcde IN ({0})", StringSQL.GenerationIN(_LignesCde));
            }

            browseCdeLiees.GeneListe();
        }

		/// <summary>
		/// Cases compare the index with OpRec values, so the combo items must keep the OpRec order.
		/// Base disables linked orders and the per-order store option, Reception enables
		/// everything, and ReceptionRapide also disables the coefficient.
		/// </summary>
		private void vCboBxTypeRec_SelectedIndexChanged(object sender, EventArgs e)
		{
            switch (vComboBoxTypeRec.SelectedIndex)
            {
                // Cas du controle de base
                case (int)OpRec.Base:
                    vTabCtrlCde.Enabled = false;
                    vCheckBox1.Enabled = false;
                    schemaNumUpDownCoef.Enabled = true;
                    break;

                // Cas du controle de réception
                case (int)OpRec.Reception:
                    vCheckBox1.Enabled = true;
                    vTabCtrlCde.Enabled = true;
                    schemaNumUpDownCoef.Enabled = true;
                    if (_LignesCde.Count > 0)
                    {
                        // The list is rebuilt when reception mode is chosen again and orders are
                        // already linked.
                        browseCdeLiees.GeneListe();
                    }
                    break;

                // Cas des réceptions RAPIDS
                case (int)OpRec.ReceptionRapide:
                    vTabCtrlCde.Enabled = false;
                    vCheckBox1.Enabled = false;
                    schemaNumUpDownCoef.Enabled = false;
                    break;
            }
		}

        /// <summary>
        /// Checked means stores come from the linked orders, so the store selector is disabled. The
        /// choice is kept under ControleBAR/CheckMagasin and restored by UpdateIU.
        /// </summary>
        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            AvRechFileMagasin.Enabled = !vCheckBox1.Checked;
            CurrentUser.ConfortParams.SetParam("ControleBAR", "CheckMagasin", vCheckBox1.Checked);
        }

        public override void UpdateIU(UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);
            vCheckBox1.Checked = (bool)CurrentUser.ConfortParams.GetParam("ControleBAR", "CheckMagasin", false); 
        }

        /// <summary>
        /// The selection window is modeless, and its result is merged only when ApresParentReactive
        /// fires. Empty numbers and numbers already in _LignesCde are skipped, while _ForceMaj is
        /// set even if nothing is added.
        /// </summary>
        private void buttonAddCde_Click(object sender, EventArgs e)
        {
            _ForceMaj = true;
            VForm f = new SelectionCde(true, AvRechFileCollection.NextGenChoix);
            f.Show(this);

            f.ApresParentReactive += delegate
            {
                SelectionCde sCde = (SelectionCde)f;
                var m = sCde.GetMultiCde();

                foreach (string newMcde in m.ToArray())
                {
                    if (newMcde != "")
                    {
                        if (!_LignesCde.Contains(newMcde))
                            _LignesCde.Add(newMcde);
                    }
                }

                UpdateBrowseCde();
            };
        }

		/// <summary>
		/// SelectValide guards against no selection; the reference field (e.no_entcde) is converted
		/// to string to match the stored entries.
		/// </summary>
		private void buttonRemoveCde_Click(object sender, EventArgs e)
		{
            if (browseCdeLiees.SelectValide())
            {
                _ForceMaj = true;
                _LignesCde.Remove(Convert.ToString(browseCdeLiees.ChampDeReference));
                UpdateBrowseCde();
            }
		}


		/// <summary>
		/// Every check runs even after a failure, so each invalid control gets its hotspot, and the
		/// result is true only if all checks pass. Changing the type of a header whose MAJ is 1 or
		/// more asks for confirmation, with No as the default. Dates before year 1800 and
		/// coefficients of 0 or less are rejected. The store must exist unless the checkbox is set.
		/// Reception needs at least one row in the browse, not in _LignesCde. The collection must
		/// exist.
		/// </summary>
		protected override bool CheckData()
		{
            var ok = true;

            // Force la mise a jour si il y a un changement de type
            if ((int)_DatasRec.MAJ >= 1 &&
                _DatasRec.Type != (OpRec) vComboBoxTypeRec.SelectedItem)
            {
                string mess = LoadPack.Translate("Vous avez changé le type d'un bon qui a précédemment été mis à jour. Souhaitez-vous conserver ce choix et continuer ?");
                string caption = LoadPack.Translate("Attention");
                ok = MessageBox.Show(FindForm(), mess, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            }

            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, 0x9000001);
                ok = false;
            }

            //Test de magasin ou pas
            if (!vCheckBox1.Checked)
            {
                if (!AvRechFileMagasin.CheckMustExist(true))
                    ok = false;
            }

            if (schemaNumUpDownCoef.Value <= 0.0M)
            {
                new VCtrlHotSpot(schemaNumUpDownCoef, 0x9000002);
                ok = false;
            }

            if (vComboBoxTypeRec.SelectedIndex == (int)OpRec.Reception &&
                browseCdeLiees.Items.Count == 0)
            {
                new VCtrlHotSpot(browseCdeLiees, 0x9000001);
                ok = false;
            }

            if (!AvRechFileCollection.CheckMustExist(true))
                ok = false;
            
            return ok;
		}


        public override void SaveData()
        {
            if(!CheckData())
                return;

            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.Type = (OpRec)vComboBoxTypeRec.SelectedItem;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.No_Collection = AvRechFileCollection.Choix;
            
            // An empty store selection is written as the marker "%nil%" rather than an empty
            // string.
            if (AvRechFileMagasin.Choix != "")
            {
                _LocalDatas.No_Magasin = AvRechFileMagasin.Choix;
            }
            else
            {
                _LocalDatas.No_Magasin = "%nil%";
            }
            _LocalDatas.Coeff = schemaNumUpDownCoef.Value;
            _LocalDatas.ToRefresh = _ToRefresh;
            _LocalDatas.CdesLiees = _LignesCde;

            // Existing header: an update is sent only when something changed or was forced, or to
            // release it without line entry. The rest of the flow then goes on in
            // ApresUpdateCBFin, not below.
            if (_Reference.ToString() != "")
            {
                // Example: an existing header with no field change, no order edit and _OpenSaisie
                // true skips the update and opens SaisieReception below.
                if (!_DatasRec.IsSame(_LocalDatas) || _ForceMaj || !_OpenSaisie)
                {
                    _DatasRec.bHasBeenModified = true;
                    _DatasRec = _LocalDatas;
                    Instruction inst = _DatasRec.GetInstructionUpdate();
                    if (!_OpenSaisie)
                        ((InstructionIU)inst).Fields.Add(new Field("maj", 0));

                    // The return leaves the rest of the work to the ApresUpdateCBFin callback.
                    SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Modification de l'entête"), ApresUpdateCBFin, JobTypes.JobUser_Plugin, inst);
                    return;
                }
            }

            // This point is reached for a new header, or for an existing one with no change and
            // line entry.
            if (_OpenSaisie)
            {
                // The owner is read before the window is hidden. A new header hides the editor, an
                // unchanged existing one keeps it visible, and _ValidatedRecord stays false until
                // the line window returns.
                Form parent = GetWindow().Owner;
                _ValidatedRecord = false;
                GetWindow().Visible = _Reference.ToString() != "";

                VForm f = new SaisieReception(_LocalDatas);
                // After the line window closes, SaisieRec_ApresParentReactive checks
                // _LocalDatas.Reference.
                f.ApresParentReactive += SaisieRec_ApresParentReactive;
                f.ShowOwned(parent);
            }
            else
            {
                _ValidatedRecord = true;
                if (GetWindow() != null)
                    GetWindow().Close();
            }
        }

        private void SaisieRec_ApresParentReactive(object sender, EventArgs e)
        {
            // A non-empty reference validates the record and becomes _Reference; with an empty one
            // the window closes unvalidated.
            if (_LocalDatas.Reference != "")
            {
                _ValidatedRecord = true;
                _Reference = _LocalDatas.Reference;
            }

            if (GetWindow() != null)
                GetWindow().Close();
        }

        /// <summary>
        /// A failed update throws FENBEZO_Exception with the replicator's error text. On success
        /// the record is validated and the editor hidden. SaisieReception is shown only if
        /// _OpenSaisie is true; otherwise the editor is closed.
        /// </summary>
        void ApresUpdateCBFin(RepClient.RepMessage Message)
        {
            if (Message.AnswerCode != RepMessageAC.Ok)
            {
                throw new FENBEZO_Exception(0x100001E, Message.StrErr);
            }

            Form parent = GetWindow().Owner;
            _ValidatedRecord = true;
            GetWindow().Visible = false;

            VForm f = new SaisieReception(_LocalDatas);
            f.ApresParentReactive += SaisieRec_ApresParentReactive2;

            if (_OpenSaisie)
            {
                f.ShowOwned(parent);
            }
            else
            {
                if (GetWindow() != null)
                    GetWindow().Close();
            }
        }

        /// <summary>
        /// Closes the editor after line entry without changing _Reference, since the update already
        /// validated the record.
        /// </summary>
        private void SaisieRec_ApresParentReactive2(object sender, EventArgs e)
        {
            if (GetWindow() != null)
                GetWindow().Close();
        }


        /// <summary>
        /// The previous inputs are passed back so the calculator reopens with them.
        /// </summary>
        private void vCal_Click(object sender, EventArgs e)
        {
            VForm calculCoef = new CalCulCoef();
            calculCoef.ApresParentReactive += CalCulCoef_ApresParentReactive;
            ((CalCulCoef) calculCoef).SetValues(_Values);
            calculCoef.ShowOwned(FindForm());
        }

        /// <summary>
        /// Only an OK result applies the coefficient and keeps the inputs, with _TagValues filled
        /// by reference.
        /// </summary>
        void CalCulCoef_ApresParentReactive(object sender, EventArgs e)
        {
            CalCulCoef calculCoef = (CalCulCoef) sender;
            if (calculCoef.DialogResult == DialogResult.OK)
            {
                schemaNumUpDownCoef.Value = calculCoef.Coef;
                _Values = calculCoef.GetValues(ref _TagValues);
            }
        }

        /// <summary>
        /// reference and Quarantaine are paired by index, so Quarantaine must be at least as long
        /// as reference.
        /// </summary>
        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            var allInstructions = new Instructions();

            for (int i = 0; i < reference.Length; i++)
                allInstructions.Add(InstructionsDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));

            // Each loaded addon implementing IRecordInstructionsPlugin may add to the shared
            // collection before the single send.
            foreach (var addon in GetWindow().LoadedAddons)
            {
                var plugin = addon as IRecordInstructionsPlugin;
                if (plugin != null)
                {
                    var pLugLin = plugin;
                    pLugLin.OnInstructionsDelete(this, DeleteTraitment, reference, allInstructions);
                }
            }

            // Any answer other than Ok throws RepException.
            var message = SGBDM.SendToReplicateur(DeleteTraitment, allInstructions, No_Magasins);
            if (message.AnswerCode != RepMessageAC.Ok)
                throw new RepException(message);
        }


        public Instruction InstructionsDelete(string reference, string Quarantaine)
        {
            return Delete.EntRecBar(reference, Quarantaine);
        }

        /// <summary>
        /// Column 0 of the custom data is e.no_collection, added through SqlAddColSelect, so the
        /// first order's collection fills the selector once per non-empty list.
        /// </summary>
        private void browseCdeLiees_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            // Prend la valeur de collection de la commande
            if (browseCdeLiees.Items.Count > 0)
            {
                // Prend la 1 iere cde en compte
                if (!choix)
                {
                    var retCollection = Convert.ToString(browseCdeLiees.GetCustomData(browseCdeLiees.Items[0], 0));
                    AvRechFileCollection.Choix = retCollection;
                    choix = true;
                }
            }
            else
            {
                choix = false;
            }
        }

        /// <summary>
        /// AutoCollection runs on the connection; a result of 0 leaves the collection selector
        /// unchanged.
        /// </summary>
        private void EnteteRec_Load(object sender, EventArgs e)
        {
            long premierCollection = 0L;

            SGBDM.Action(FindForm(), 
                c =>
                {
                    premierCollection = MetierCollection.AutoCollection(c);
                },
                delegate
                {
                    if (premierCollection != 0)
                        AvRechFileCollection.ChoixNo = premierCollection;
                });
        }

        /// <summary>
        /// Validates and collects the fields exactly as SaveData does, then creates the header at
        /// once with GetInstructionAdd. The no_interne returned for entrecbar becomes its
        /// reference.
        /// </summary>
        private void vButtonCom_Click(object sender, EventArgs e)
        {
            if (!CheckData())
                return;

            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.Type = (OpRec)vComboBoxTypeRec.SelectedItem;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.No_Collection = AvRechFileCollection.Choix;

            if (AvRechFileMagasin.Choix != "")
            {
                _LocalDatas.No_Magasin = AvRechFileMagasin.Choix;
            }
            else
            {
                _LocalDatas.No_Magasin = "%nil%";
            }
            _LocalDatas.Coeff = schemaNumUpDownCoef.Value;
            _LocalDatas.ToRefresh = _ToRefresh;
            _LocalDatas.CdesLiees = _LignesCde;

            SGBDM.Action(FindForm(), c =>
            {
                _LocalDatas.Reference = c.SendToReplicateur(_LocalDatas.GetInstructionAdd("", 0, 0, 0),
                RepPriorities.ToBeShowed, JobTypes.JobUser_Plugin).ReturnNo_Interne("entrecbar");
            }
            , delegate
            {
                // When ReceptionDonnee closes, the new reference validates the record. With
                // AutoOpenSaisie, SaveData runs again with that non-empty reference and takes the
                // existing-header path; otherwise the editor closes.
                var receptionDonnee = new ReceptionDonnee();
                receptionDonnee.SetPilotage(Convert.ToInt64(_LocalDatas.Reference), ListeSaisie.ListeSaisieType.Reception);
                receptionDonnee.ApresParentReactive += (sender2, e2) =>
                {
                    _Reference = _LocalDatas.Reference;
                    _ValidatedRecord = true;

                    if (receptionDonnee.AutoOpenSaisie)
                        SaveData();
                    else
                        if (GetWindow() != null)
                            GetWindow().Close();
                };
                receptionDonnee.ShowOwned(FindForm());
            });
        }

        private VLabel vLabelCoef;
		private VLabel vLabelMag;
		private VLabel vLabelColl;
		private VLabel vLabelLib;
		private VLabel vLabelDate;
		private VLabel vLabelType;
		private VegaControl.AvComboBoxEnum vComboBoxTypeRec;
		private LienSGBDM.UIs.SchemaNumericUpDown schemaNumUpDownCoef;
		private AvRechFile AvRechFileMagasin;
		private AvRechFile AvRechFileCollection;
		private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
		private AvDate avDate;
		private VGroupBox vGroupBoxEntete;

		private VTabControl vTabCtrlCde;
        private VegaControl.Templates.VButtonTemplate buttonRemoveCde;
        private VegaControl.Templates.VButtonTemplate buttonAddCde;

        private Browse.Browse browseCdeLiees;
        private BrowseColumnHeader bColumnCodeEnt;
        private BrowseColumnHeader bColumnDate;
        private BrowseColumnHeader bColumnLib;
        private BrowseColumnHeader bColumnMag;
        private BrowseColumnHeader bColumnColl;
        private VegaControl.VTabPage tabPage1;
        private VegaControl.VCheckBox vCheckBox1;
        private VButton vCal;
        private VButton vButtonCom;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Disposes the designer components container when disposing, then lets the base release
		/// the rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.vLabelCoef = new VegaControl.VLabel();
            this.vLabelMag = new VegaControl.VLabel();
            this.vLabelColl = new VegaControl.VLabel();
            this.vLabelLib = new VegaControl.VLabel();
            this.vLabelDate = new VegaControl.VLabel();
            this.vLabelType = new VegaControl.VLabel();
            this.vComboBoxTypeRec = new VegaControl.AvComboBoxEnum();
            this.schemaNumUpDownCoef = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.AvRechFileMagasin = new AvTextBox.AvRechFile();
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.avDate = new ObnoTor.AvDate();
            this.vGroupBoxEntete = new VegaControl.VGroupBox();
            this.vCal = new VegaControl.VButton();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.vTabCtrlCde = new VegaControl.VTabControl();
            this.tabPage1 = new VegaControl.VTabPage();
            this.buttonRemoveCde = new VegaControl.Templates.VButtonTemplate();
            this.buttonAddCde = new VegaControl.Templates.VButtonTemplate();
            this.browseCdeLiees = new Browse.Browse();
            this.bColumnCodeEnt = new Browse.BrowseColumnHeader();
            this.bColumnDate = new Browse.BrowseColumnHeader();
            this.bColumnLib = new Browse.BrowseColumnHeader();
            this.bColumnMag = new Browse.BrowseColumnHeader();
            this.bColumnColl = new Browse.BrowseColumnHeader();
            this.vButtonCom = new VegaControl.VButton();
            this.vGroupBoxEntete.SuspendLayout();
            this.vTabCtrlCde.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "entrecbar";
            // 
            // vLabelCoef
            // 
            this.vLabelCoef.AutoSize = true;
            this.vLabelCoef.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCoef.Location = new System.Drawing.Point(184, 111);
            this.vLabelCoef.Name = "vLabelCoef";
            this.vLabelCoef.Size = new System.Drawing.Size(57, 13);
            this.vLabelCoef.TabIndex = 10;
            this.vLabelCoef.Text = "Coe&fficient";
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
            // vComboBoxTypeRec
            // 
            this.vComboBoxTypeRec.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxTypeRec.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxTypeRec.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxTypeRec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxTypeRec.DropDownWidth = 196;
            this.vComboBoxTypeRec.Enumeration = "DalvaFen.OpRec, DalvaFen";
            this.vComboBoxTypeRec.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRec.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRec.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRec.FormattingEnabled = true;
            this.vComboBoxTypeRec.Location = new System.Drawing.Point(6, 38);
            this.vComboBoxTypeRec.Name = "vComboBoxTypeRec";
            this.vComboBoxTypeRec.Size = new System.Drawing.Size(160, 21);
            this.vComboBoxTypeRec.TabIndex = 1;
            this.vComboBoxTypeRec.SelectedIndexChanged += new System.EventHandler(this.vCboBxTypeRec_SelectedIndexChanged);
            // 
            // schemaNumUpDownCoef
            // 
            this.schemaNumUpDownCoef.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumUpDownCoef.Champs = "coef_pa ";
            this.schemaNumUpDownCoef.FileSchema = this.TableSchema;
            this.schemaNumUpDownCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumUpDownCoef.Increment = new decimal(new int[] {
            1,
            0,
            0,
            327680});
            this.schemaNumUpDownCoef.Location = new System.Drawing.Point(187, 128);
            this.schemaNumUpDownCoef.Name = "schemaNumUpDownCoef";
            this.schemaNumUpDownCoef.Size = new System.Drawing.Size(83, 20);
            this.schemaNumUpDownCoef.TabIndex = 11;
            this.schemaNumUpDownCoef.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(6, 128);
            this.AvRechFileMagasin.MaxLength = 0;
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileMagasin.TabIndex = 9;
            this.AvRechFileMagasin.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(6, 84);
            this.AvRechFileCollection.MaxLength = 0;
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileCollection.TabIndex = 5;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.Collection;
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.Champs = "libelle";
            this.schemaTextBoxLib.FileSchema = this.TableSchema;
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
            this.vGroupBoxEntete.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right;
            this.vGroupBoxEntete.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxEntete.Controls.Add(this.vCal);
            this.vGroupBoxEntete.Controls.Add(this.vCheckBox1);
            this.vGroupBoxEntete.Controls.Add(this.vComboBoxTypeRec);
            this.vGroupBoxEntete.Controls.Add(this.avDate);
            this.vGroupBoxEntete.Controls.Add(this.schemaTextBoxLib);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileCollection);
            this.vGroupBoxEntete.Controls.Add(this.vLabelCoef);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileMagasin);
            this.vGroupBoxEntete.Controls.Add(this.vLabelMag);
            this.vGroupBoxEntete.Controls.Add(this.schemaNumUpDownCoef);
            this.vGroupBoxEntete.Controls.Add(this.vLabelColl);
            this.vGroupBoxEntete.Controls.Add(this.vLabelType);
            this.vGroupBoxEntete.Controls.Add(this.vLabelLib);
            this.vGroupBoxEntete.Controls.Add(this.vLabelDate);
            this.vGroupBoxEntete.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxEntete.Name = "vGroupBoxEntete";
            this.vGroupBoxEntete.Size = new System.Drawing.Size(355, 187);
            this.vGroupBoxEntete.TabIndex = 0;
            this.vGroupBoxEntete.TabStop = false;
            this.vGroupBoxEntete.Text = "Saisie de l\'entête";
            // 
            // vCal
            // 
            this.vCal.IconSize = 32;
            this.vCal.ImageFromIconPack = "paramCalc16";
            this.vCal.Location = new System.Drawing.Point(276, 128);
            this.vCal.MultiLineLabel = true;
            this.vCal.Name = "vCal";
            this.vCal.Size = new System.Drawing.Size(21, 21);
            this.vCal.TabIndex = 16;
            this.vToolTip.SetToolTip(this.vCal, "Calcule les coefficients sur prix d\'achat en fonction de certain paramètre");
            this.vCal.UseVisualStyleBackColor = true;
            this.vCal.Click += new System.EventHandler(this.vCal_Click);
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.Enabled = false;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(6, 155);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(300, 17);
            this.vCheckBox1.TabIndex = 2;
            this.vCheckBox1.Text = "Utiliser les magasins renseignés dans les commandes liées";
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.CheckedChanged += new System.EventHandler(this.vCheckBox1_CheckedChanged);
            // 
            // vTabCtrlCde
            // 
            this.vTabCtrlCde.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right;
            this.vTabCtrlCde.Controls.Add(this.tabPage1);
            this.vTabCtrlCde.Enabled = false;
            this.vTabCtrlCde.Location = new System.Drawing.Point(0, 220);
            this.vTabCtrlCde.Name = "vTabCtrlCde";
            this.vTabCtrlCde.SelectedIndex = 0;
            this.vTabCtrlCde.Size = new System.Drawing.Size(355, 175);
            this.vTabCtrlCde.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTabCtrlCde, "Liste des commandes liées");
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.buttonRemoveCde);
            this.tabPage1.Controls.Add(this.buttonAddCde);
            this.tabPage1.Controls.Add(this.browseCdeLiees);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(347, 149);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Commandes ou bons de contrôle des réceptions liés";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // buttonRemoveCde
            // 
            this.buttonRemoveCde.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Delete;
            this.buttonRemoveCde.Location = new System.Drawing.Point(83, 126);
            this.buttonRemoveCde.Name = "buttonRemoveCde";
            this.buttonRemoveCde.TabIndex = 2;
            this.vToolTip.SetToolTip(this.buttonRemoveCde, "Supprime une commande");
            this.buttonRemoveCde.UseVisualStyleBackColor = true;
            this.buttonRemoveCde.Click += new System.EventHandler(this.buttonRemoveCde_Click);
            // 
            // buttonAddCde
            // 
            this.buttonAddCde.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.New;
            this.buttonAddCde.Location = new System.Drawing.Point(2, 126);
            this.buttonAddCde.Name = "buttonAddCde";
            this.buttonAddCde.TabIndex = 1;
            this.vToolTip.SetToolTip(this.buttonAddCde, "Ajoute une commande");
            this.buttonAddCde.UseVisualStyleBackColor = true;
            this.buttonAddCde.Click += new System.EventHandler(this.buttonAddCde_Click);
            // 
            // browseCdeLiees
            // 
            this.browseCdeLiees.ActiveLecture = false;
            this.browseCdeLiees.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right;
            this.browseCdeLiees.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseCdeLiees.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCdeLiees.BClone = null;
            this.browseCdeLiees.BCreer = null;
            this.browseCdeLiees.BLien = null;
            this.browseCdeLiees.BModifier = null;
            this.browseCdeLiees.BSelect = null;
            this.browseCdeLiees.BSupprimer = null;
            this.browseCdeLiees.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCdeLiees.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCdeLiees.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCdeLiees.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseCdeLiees.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCdeLiees.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseCdeLiees.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCdeLiees.Columns.AddRange(new Browse.BrowseColumnHeader[] {
            this.bColumnCodeEnt,
            this.bColumnDate,
            this.bColumnLib,
            this.bColumnMag,
            this.bColumnColl});
            this.browseCdeLiees.DesActiveFiltre = true;
            this.browseCdeLiees.FenetrePop = false;
            this.browseCdeLiees.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCdeLiees.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCdeLiees.GuidBrowse = "{35BFEDE5-4E31-443D-813D-9439DC2BBC82}";
            this.browseCdeLiees.LinkedTabForms = null;
            this.browseCdeLiees.Location = new System.Drawing.Point(2, 0);
            this.browseCdeLiees.Metro = false;
            this.browseCdeLiees.Name = "browseCdeLiees";
            this.browseCdeLiees.SelectNiveauTree = 0;
            this.browseCdeLiees.Size = new System.Drawing.Size(345, 120);
            this.browseCdeLiees.SqlAddColSelect = "e.no_collection";
            this.browseCdeLiees.SqlAddTable = "entcde AS e LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) LEFT JOIN coll" +
    "ection AS c ON (c.no_collection = e.no_collection)";
            this.browseCdeLiees.SqlChampDeReference = "e.no_entcde";
            this.browseCdeLiees.SQLLien = "";
            this.browseCdeLiees.SupportLocalization = false;
            this.browseCdeLiees.TabIndex = 0;
            this.browseCdeLiees.TailleHeader = 20;
            this.browseCdeLiees.Tailleligne = 18;
            this.browseCdeLiees.TailleSupHeader = 20;
            this.browseCdeLiees.Text = "browse2";
            this.browseCdeLiees.TreeColumn = null;
            this.browseCdeLiees.TypeFormSaisie = "";
            this.browseCdeLiees.ApresConstructionListe += new Listes.EventBrowse(this.browseCdeLiees_ApresConstructionListe);
            // 
            // bColumnCodeEnt
            // 
            this.bColumnCodeEnt.AutoGt = true;
            this.bColumnCodeEnt.ChampSQL = "e.code_ent";
            this.bColumnCodeEnt.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.ColForeColor = System.Drawing.Color.Black;
            this.bColumnCodeEnt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnCodeEnt.FormatChamp = DalvaFen.ColumnCasing.InitCap;
            this.bColumnCodeEnt.IconPackImg = null;
            this.bColumnCodeEnt.ImageIndex = 0;
            this.bColumnCodeEnt.InfoToolTip = "Code entête";
            this.bColumnCodeEnt.ListView = this.browseCdeLiees;
            this.bColumnCodeEnt.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnCodeEnt.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.Text = "Code entête";
            this.bColumnCodeEnt.Width = 75;
            // 
            // bColumnDate
            // 
            this.bColumnDate.AutoGt = true;
            this.bColumnDate.ChampSQL = "e.date_ent";
            this.bColumnDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.ColForeColor = System.Drawing.Color.Black;
            this.bColumnDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnDate.FormatChamp = DalvaFen.ColumnCasing.Del_;
            this.bColumnDate.IconPackImg = null;
            this.bColumnDate.ListView = this.browseCdeLiees;
            this.bColumnDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.Text = "Date";
            this.bColumnDate.Width = 90;
            // 
            // bColumnLib
            // 
            this.bColumnLib.AutoGt = true;
            this.bColumnLib.ChampSQL = "e.libelle";
            this.bColumnLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.ColForeColor = System.Drawing.Color.Black;
            this.bColumnLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnLib.IconPackImg = null;
            this.bColumnLib.ListView = this.browseCdeLiees;
            this.bColumnLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.Text = "Libellé";
            this.bColumnLib.Width = 90;
            // 
            // bColumnMag
            // 
            this.bColumnMag.AutoGt = true;
            this.bColumnMag.ChampSQL = "m.nom";
            this.bColumnMag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnMag.ColForeColor = System.Drawing.Color.Black;
            this.bColumnMag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnMag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnMag.IconPackImg = null;
            this.bColumnMag.ListView = this.browseCdeLiees;
            this.bColumnMag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnMag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnMag.Text = "Magasin";
            this.bColumnMag.Width = 75;
            // 
            // bColumnColl
            // 
            this.bColumnColl.AutoGt = true;
            this.bColumnColl.ChampSQL = "c.libelle";
            this.bColumnColl.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.ColForeColor = System.Drawing.Color.Black;
            this.bColumnColl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnColl.IconPackImg = null;
            this.bColumnColl.ListView = this.browseCdeLiees;
            this.bColumnColl.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnColl.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.Text = "Collection";
            this.bColumnColl.Width = 75;
            // 
            // vButtonCom
            // 
            this.vButtonCom.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.vButtonCom.IconSize = 16;
            this.vButtonCom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCom.ImageFromIconPack = "propa_in";
            this.vButtonCom.Location = new System.Drawing.Point(6, 191);
            this.vButtonCom.MultiLineLabel = true;
            this.vButtonCom.Name = "vButtonCom";
            this.vButtonCom.Size = new System.Drawing.Size(246, 23);
            this.vButtonCom.TabIndex = 4;
            this.vButtonCom.Text = "Portable d\'in&ventaire (OPL, OPH, PHL ...)";
            this.vButtonCom.UseVisualStyleBackColor = true;
            this.vButtonCom.Click += new System.EventHandler(this.vButtonCom_Click);
            // 
            // EnteteRec
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vButtonCom);
            this.Controls.Add(this.vTabCtrlCde);
            this.Controls.Add(this.vGroupBoxEntete);
            this.MinimumSize = new System.Drawing.Size(355, 390);
            this.Name = "EnteteRec";
            this.Size = new System.Drawing.Size(355, 395);
            this.AvantSauvegardXml += new System.EventHandler(this.EnteteRec_AvantSauvegardXml);
            this.ApresLectureXml += new System.EventHandler(this.EnteteRec_ApresLectureXml);
            this.Load += new System.EventHandler(this.EnteteRec_Load);
            this.vGroupBoxEntete.ResumeLayout(false);
            this.vGroupBoxEntete.PerformLayout();
            this.vTabCtrlCde.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
