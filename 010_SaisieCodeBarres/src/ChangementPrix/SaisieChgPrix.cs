/*
 * Lets a user enter barcodes with a sale price under a price-change header, and edit the header
 * fields (date, label, collection, store, sale plan, markdown number). The header state lives in a
 * DatasChg passed in by the caller: RefreshEntete copies it into the controls, and ModifEntete
 * copies the controls back before sending an update. Each barcode add, edit or delete is sent as
 * replication instructions through SGBDM.SendToReplicateur. ApresSauvegardeCB handles the reply:
 * it takes the header reference returned by the first save, rebuilds the list filter and reloads
 * the list. When the form closes and the header has a reference, a background Traitment resets the
 * header's "maj" field and asks the calling list to refresh.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Listes;
using RepClient;
using DalvaFen;
using TemplateObjet;
using LoadResources;
using logger;
using VegaControl;
using RepGestionBase.Replication;
using GestionBase;
using System.Data;
using System.Resources;
using DesignProgress;
using LienSGBDM;
using LectureCodeBarres;
using Browse;

namespace SaisieCodeBarres.ChangementPrix
{
	using Templates = VegaControl.Templates;
    /// <summary>
    /// Form for entering price-change barcodes, driven by the DatasChg given to its constructor.
    /// </summary>
    public class SaisieChgPrix : ObnoTor.VForm
    {
        #region Properties
        private IContainer components;
        VSeparator vSeparator1;
        VGroupBox vGroupBoxNewCB;
        VGroupBox vGroupBoxListCB;
        private BrowseColumnHeader bColCode;
        private BrowseColumnHeader bColPV;
        VLabel vLabelPV;
        /// <summary>
        /// Price input bound to column "pv" of table "prixcode" through fileSchemaCode; leaving it
        /// with valid data saves the current barcode line.
        /// </summary>
        private LienSGBDM.UIs.SchemaNumericUpDown schemaNumUpDownPV;
        private BrowseColumnHeader bColCodeModele;
        private BrowseColumnHeader bColLibModele;
        private BrowseColumnHeader bColLibCritere;
        private BrowseColumnHeader bColTaille;
        private BrowseColumnHeader bColMarque;
        private BrowseColumnHeader bColRFS;
        private BrowseColumnHeader bColCat1;
        private BrowseColumnHeader bColCat2;
        private BrowseColumnHeader bColCat3;
        private BrowseColumnHeader bColCat4;
        VRetractGroup2 vRetractGroup21;
        ObnoTor.AvDate avDate;
        LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
        AvTextBox.AvRechFile AvRechFileCollection;
        AvTextBox.AvRechFile AvRechFileMagasin;
        VLabel vLabelMag;
        VLabel vLabelColl;
        VLabel vLabelLib;
        VLabel vLabelDate;
        Templates.VButtonTemplate vButtonBrowseModif;
        Templates.VButtonTemplate vButtonBrowseDel;
        /// <summary>
        /// List of barcodes already entered for this header, keyed by p.no_prixcode and filtered
        /// through SqlAddWhere on the header reference.
        /// </summary>
        BrowseForceTri browseCb;
        VLabel vLabelCB;
        VPanel vPanelSaisieCB;
        VButton vButtonEntSave;
        /// <summary>
        /// Barcode input bound to column "code" of "prixcode"; its search result arrives in
        /// controlCodeBarres_EvRechercheTerminee.
        /// </summary>
        LectureCodeBarres.ControlCode controlCodeBarres;
        VButton vButtonEntModif;
        VPanel vPanelEnteteFields;
        Templates.VButtonTemplate vButtonFermer;
        private LienSGBDM.UIs.FileSchema fileSchemaCode;
        VLabel vLabelPlanSolde;
        AvTextBox.AvRechFile avRechFilePlanSolde;
        VCheckBox vCheckBoxTousMag;
        VCheckBox vCheckBoxSolde;
        VPanel vPanelMain;
        VLabel vLabelP;
        /// <summary>
        /// Markdown number of the sale plan, limited to whole values 1 to 6 by the constructor.
        /// </summary>
        VNumericUpDown vPeriode;
        BrowseColumnHeader bCodeRef;

        /// <summary>
        /// Shared header state, replaced by the constructor argument; an empty Reference means the
        /// header does not exist in the database yet.
        /// </summary>
        private DatasChg _DatasChg = new DatasChg();
        /// <summary>
        /// Empty while adding a new barcode; otherwise holds the list reference (p.no_prixcode) of
        /// the row being edited, which makes RecordCB send an update instead of an add.
        /// </summary>
        private string _RefCodeBarres = "";
        #endregion

        #region Construction
        public SaisieChgPrix(DatasChg datas) : base()
        {
            InitializeComponent();

            _DatasChg = datas;

            // Must follow InitializeComponent, because it writes into the controls created there.
            RefreshEntete();

            // Restriction pour la liste des codes barres déjà saisis
            if (_DatasChg.Reference == "")
                browseCb.SqlAddWhere = "p.no_entprixbar = '0'";
            else
                browseCb.SqlAddWhere = string.Format("p.no_entprixbar = '{0}' AND ({1} OR c.type IS NULL) AND p.quarantaine = 0",
                    datas.Reference, ConditionCode.RetourWhereArticle("c"));

            // The list is loaded only once the form is shown, using the filter chosen just above.
            this.Shown += new EventHandler(SaisieReception_Shown);

            // Forcer les formats d'affichage
            Browse.AutoFormat.ForceFormat(this.bColCodeModele, FormatHeaderType.CodeFamilleArticle, new string[] { "mod", "n1", "n2", "n3", "n4" });
            // Every column's display format is forced from a header type plus the table aliases
            // used in the browse SQL (mod, crit, rfs, marq, c1 to c4); this reference column
            // combines the model and criterion aliases.
            Browse.AutoFormat.ForceFormat(this.bCodeRef,       FormatHeaderType.CodeRefArticle, new string[] { "mod", "crit" });
            Browse.AutoFormat.ForceFormat(this.bColLibModele,  FormatHeaderType.FamilleArticle, new string[] { "mod" });
            Browse.AutoFormat.ForceFormat(this.bColLibCritere, FormatHeaderType.ReferenceArticle, new string[] { "crit" });
            Browse.AutoFormat.ForceFormat(this.bColRFS,        FormatHeaderType.SousFamilleArticle, new string[] { "rfs" });
            Browse.AutoFormat.ForceFormat(this.bColMarque,     FormatHeaderType.MarqueArticle, new string[] { "marq" });
            Browse.AutoFormat.ForceFormat(this.bColCat1, FormatHeaderType.CategorieArticle1, new string[] { "c1" });
            Browse.AutoFormat.ForceFormat(this.bColCat2, FormatHeaderType.CategorieArticle2, new string[] { "c2" });
            Browse.AutoFormat.ForceFormat(this.bColCat3, FormatHeaderType.CategorieArticle3, new string[] { "c3" });
            Browse.AutoFormat.ForceFormat(this.bColCat4, FormatHeaderType.CategorieArticle4, new string[] { "c4" });

            this.bColPV.FormatChamp = DalvaFen.ColumnCasing.Prix;
            this.bColPV.procStyle = DalvaFen.ProcedureFormatage.PPrix;
            // Appending the currency symbol makes each price cell hold an array {price, symbol};
            // browseCb_EventModification reads element 0 of that array.
            this.bColPV.ChampSQL += ", COALESCE(mon.symbole, '')";

            // The markdown number is a whole number between 1 and 6.
            this.vPeriode.DecimalPlaces = 0;
            this.vPeriode.Minimum = 1;
            this.vPeriode.Maximum = 6;
        }

        /// <summary>
        /// Runs when the form is first shown: loads the barcode list and puts the cursor in the
        /// barcode field.
        /// </summary>
        private void SaisieReception_Shown(object sender, EventArgs e)
        {
            this.browseCb.GeneListe();
            this.controlCodeBarres.Focus();
        }
        #endregion

        #region Retour des actions de la base de données
        /// <summary>
        /// Sur retour du serveur, regarde le code retour pour l'écriture des données
        /// Les codes retours sont quasiment tous 250, qui signifie OK ou aucune action.
        /// Sinon on envoi une exception.
        /// </summary>
        /// <param name="Message"></param>
        private void WritingResult(RepMessage Message)
        {
            // Any answer other than OK is raised as an exception carrying the server's error text.
            if (Message.AnswerCode != RepAnswerCode.OK) // only 250 is sent
                throw new FENBEZO_Exception(16777221, Message.StrErr);
        }
        #endregion

        #region Entete
        /// <summary>
        /// rafraichi les donnees de l'entete
        /// </summary>
        private void RefreshEntete()
        {
            this.avDate.Date = _DatasChg.Date;
            this.schemaTextBoxLib.Text = _DatasChg.Libelle;

            // An empty collection id clears the picker; otherwise the picker selects the stored
            // collection.
            if (_DatasChg.No_Collection == "")
                this.AvRechFileCollection.ResetObject();
            else
                this.AvRechFileCollection.Choix = _DatasChg.No_Collection;

            // An empty store id means the change applies to all stores; checking the box disables
            // and clears the store picker through its CheckedChanged handler.
            if (_DatasChg.No_Magasin == "")
                this.vCheckBoxTousMag.Checked = true;
            else
            {
                this.vCheckBoxTousMag.Checked = false;
                this.AvRechFileMagasin.Choix = _DatasChg.No_Magasin;
            }

            // With no sale plan, the plan picker is disabled here directly. The solde box starts
            // unchecked, so setting it to false does not change its state.
            if (_DatasChg.No_PlanSolde == "")
            {
                this.avRechFilePlanSolde.Enabled = false;
                this.vCheckBoxSolde.Checked = false;
            }
            else
            {
                this.vCheckBoxSolde.Checked = true;
                this.avRechFilePlanSolde.Choix = _DatasChg.No_PlanSolde;
            }
            this.vPeriode.ValueInt = _DatasChg.NDemarque;

            this.controlCodeBarres.Focus();
        }
        #endregion

        #region Saisie code barres
        /// <summary>
        /// Only article results are handled. The found code is copied into the field when it came
        /// from a scanned item read or a PLU, or when the user's barcode settings enable partial or
        /// Prolog-base mode; in every other case the typed text is left unchanged.
        /// </summary>
        private void controlCodeBarres_EvRechercheTerminee(object sender, piu_GestionStock.EventArgsSelect e)
        {
            if (e.Parametre.TypeInformation == piu_GestionStock.QueVeuxTu.TypeInformation.Article)
            {
                piu_GestionStock.QueVeuxTu.RetourArticle retArticle = (piu_GestionStock.QueVeuxTu.RetourArticle)e.Parametre;              
                if (retArticle.Action == piu_GestionStock.QueVeuxTu.RetourArticle.Actions.LectureCodeBarresReadItem
                    || retArticle.TypeCode == TTypeDeCode.PLU || Parametre.CurrentUser.Params.LocalComportement.ParamCodeBarres.Partiel || Parametre.CurrentUser.Params.LocalComportement.ParamCodeBarres.PrologBase)
                    controlCodeBarres.Text = retArticle.Code;
            }
        }

        /// <summary>
        /// Selecting another row drops any edit in progress, so the next save is an add.
        /// </summary>
        private void browseCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._RefCodeBarres = "";
            this.ReInitCBFields();
        }

        /// <summary>
        /// Checking "all stores" disables and clears the store picker, so ModifEntete then stores
        /// an empty store id.
        /// </summary>
        private void vCheckBoxTousMag_CheckedChanged(object sender, EventArgs e)
        {
            this.AvRechFileMagasin.Enabled = !this.vCheckBoxTousMag.Checked;
            this.vLabelMag.Enabled = !this.vCheckBoxTousMag.Checked;

            if (this.vCheckBoxTousMag.Checked)
                this.AvRechFileMagasin.ResetObject();
        }

        /// <summary>
        /// Unchecking the sale-price box disables the plan and markdown fields and clears the plan,
        /// so ModifEntete stores an empty plan id.
        /// </summary>
        private void vCheckBoxSolde_CheckedChanged(object sender, EventArgs e)
        {
            this.avRechFilePlanSolde.Enabled = this.vCheckBoxSolde.Checked;
            this.vLabelPlanSolde.Enabled = this.vCheckBoxSolde.Checked;
            this.vPeriode.Enabled = this.vCheckBoxSolde.Checked;
            this.vLabelP.Enabled = this.vCheckBoxSolde.Checked;

            if (!this.vCheckBoxSolde.Checked)
                this.avRechFilePlanSolde.ResetObject();
        }

        /// <summary>
        /// Sur clic d'un bouton modifier de la liste des codes barres saisis
        /// on rentre la valeur du code barres + prix de vente
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void browseCb_EventModification(object sender, BrowseEventDataArgs e)
        {
            // data[0] is the barcode column and data[1] the price column, following the column
            // order set in InitializeComponent.
            BListViewItem li = browseCb.Items[browseCb.Selected];

            this.controlCodeBarres.Text = li.data[0].donnee.ToString();
            this.schemaNumUpDownPV.Value = Convert.ToDecimal(((li.data[1].Donnees) as object[])[0]);// on n'a pas besoin de récupérer currency id.

            // Mémorisation de la référence du codebarres en modification
            this._RefCodeBarres = Convert.ToString(browseCb.ChampDeReference);
        }

        /// <summary>
        /// Supprime les codes barres sélectionnés dans la liste
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void browseCb_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            // All selected rows are collected into one batch, which is sent once.
            RepGestionBase.Replication.Instructions instructions = new RepGestionBase.Replication.Instructions();
            foreach (string codeinterne in this.browseCb.GetSelectedNoInterne())
            {
                string codebarres = "";
                // Each row carries two extra values after its visible columns: with 13 columns,
                // data[13] is the internal number and data[14] the barcode. If no row matches, the
                // barcode stays empty.
                for (int i = 0; i < browseCb.Items.Count; i++)
                {
                    if (browseCb.Items[i].data[this.browseCb.Columns.Count].donnee.ToString() == codeinterne)
                    {
                        codebarres = Convert.ToString(browseCb.Items[i].data[this.browseCb.Columns.Count + 1].donnee);
                        break;
                    }
                }
                // The delete instruction needs both the internal number and the barcode.
                RepGestionBase.Replication.Instruction instruction = GestionBase.Delete.PrixCode(codeinterne, codebarres);
                instructions.Add(instruction);
            }

            // envoi notification serveur
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Suppression de codes barres"),
                new SGBDM.SendToReplicateurEndOperationHandler(this.ApresSauvegardeCB),
                DalvaFen.Constantes.JobTypes.Normal, instructions);
        }

        /// <summary>
        /// Leaving the price field saves the line, but only when CheckDatas accepts it.
        /// </summary>
        private void schemaNumUpDownPV_Validated(object sender, EventArgs e)
        {
            if (CheckDatas())
                RecordCB();
        }

        #region Controle Saisie
        /// <summary>
        /// Returns true only if the barcode is not blank and the price is not zero; a negative
        /// price passes. Each failing control is flagged with a hotspot message.
        /// </summary>
        private bool CheckDatas()
        {
            bool bCheckError = true;

            // test de la saisie du code barres et du prix de vente
            if (this.controlCodeBarres.Text.Trim().Length > 0)
            {
                if (this.schemaNumUpDownPV.Value == 0)
                {
                    new ObnoTor.VCtrlHotSpot(this.schemaNumUpDownPV, 150994946);
                    bCheckError = false;
                }
            }
            else
            {
                new ObnoTor.VCtrlHotSpot(this.controlCodeBarres, 150994945);
                bCheckError = false;
            }

            return bCheckError;
        }
        #endregion

        /// <summary>
        /// Chooses between three instructions: a header-pending add built by _DatasChg, a plain add
        /// under the existing header, or an update of the row held in _RefCodeBarres.
        /// </summary>
        private void RecordCB()
        {
            Instruction instruction;
            // An update also needs the header reference, so it is only reached after a row was
            // picked from the list filtered on that header.
            if (this._RefCodeBarres == "") // pas une modif d'un codebarres existant
            {
                if (_DatasChg.Reference == "") // l'entête n'existe pas encore ds la base, on attend sa validation pour la créer, on met en mémoire les codes a créer
                    instruction = _DatasChg.GetInstructionAdd(this.controlCodeBarres.Text, this.schemaNumUpDownPV.Value);
                else
                    instruction = GestionBase.Add.PrixCode(this.controlCodeBarres.Text, this.schemaNumUpDownPV.Value, _DatasChg.Reference);
            }
            else
                instruction = GestionBase.Update.PrixCode(this.controlCodeBarres.Text, this.schemaNumUpDownPV.Value, _DatasChg.Reference, this._RefCodeBarres);

            // The reply goes to ApresSauvegardeCB, which reloads the list and clears the fields.
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Ajout du code barres à la réception"),
                new SGBDM.SendToReplicateurEndOperationHandler(this.ApresSauvegardeCB), DalvaFen.Constantes.JobTypes.Normal, instruction);
        }

        /// <summary>
        /// Retour d'info du serveur apres sauvegarde
        /// On récupere les id des enregistrements sauvegardés sur le serveur
        /// On rafraichi les browse
        /// </summary>
        /// <param name="Message"></param>
        private void ApresSauvegardeCB(RepMessage Message)
        {
            if (Message.AnswerCode == RepAnswerCode.OK) // only 250 is sent
            {
                // On success the reply text is XML listing the numbers created on the server.
                NoReturns tabNoRetour = TemplateObjet.SerializableXml<NoReturns>.LoadFromXML(Message.StrErr);
                // mise à jour de la référence de l'entête si elle n'existait pas encore
                if (_DatasChg.Reference == "" && tabNoRetour.ListReturn.Count > 0)
                    _DatasChg.Reference = tabNoRetour.ReturnNo_Interne("entprixbar");

                // The filter is rebuilt on every success, so a list that started with the
                // placeholder '0' filter switches to the reference that was just obtained.
                this.browseCb.SqlAddWhere = string.Format("p.no_entprixbar = '{0}' AND ({1} OR c.type IS NULL) AND p.quarantaine = 0",
                    _DatasChg.Reference, ConditionCode.RetourWhereArticle("c"));
                this.browseCb.GeneListe();
                this._RefCodeBarres = "";
                // Header editing becomes available only after a barcode save has succeeded.
                this.vButtonEntModif.Enabled = true;
                this.ReInitCBFields();
                return; // sortie
            }

            // Any non-OK reply reaches WritingResult, which throws.
            WritingResult(Message);
        }

        /// <summary>
        /// procédure de re-initialisation des champs de saisie
        /// </summary>
        private void ReInitCBFields()
        {
            // Clears both inputs and returns the cursor to the barcode field for the next scan.
            this.controlCodeBarres.Text = "";
            this.controlCodeBarres.Focus();
            this.schemaNumUpDownPV.Value = 0;
        }
        #endregion

        #region sauvegarder entête
        /// <summary>
        /// Header editing and barcode entry are exclusive: the header panel is unlocked and barcode
        /// entry is locked until the header is saved.
        /// </summary>
        private void vButtonEntModif_Click(object sender, EventArgs e)
        {
            this.vPanelEnteteFields.Enabled = true;
            this.vButtonEntSave.Enabled = true;
            this.vPanelSaisieCB.Enabled = false;
        }

        private void vButtonEntSave_Click(object sender, EventArgs e)
        {
            bool isDataCorrect = true;

            // A blank label is refused.
            if (this.schemaTextBoxLib.Text == "")
            {
                new ObnoTor.VCtrlHotSpot(this.schemaTextBoxLib, 150994945);
                isDataCorrect = false;
            }
            // A date earlier than year 1800 is refused, so an unset date does not get through.
            if (this.avDate.Date.Year < 1800)
            {
                new ObnoTor.VCtrlHotSpot(this.avDate, 150994945);
                isDataCorrect = false;
            }

            // Only valid data locks the header panel again; on failure the panel stays open and
            // the flagged controls show the problem.
            if (isDataCorrect)
            {
                this.vPanelEnteteFields.Enabled = false;
                this.vButtonEntSave.Enabled = false;
                ModifEntete();
            }
        }

        /// <summary>
        /// sauvegarde les modifications de l'entête
        /// </summary>
        private void ModifEntete()
        {
            // The controls are copied into _DatasChg first, because GetInstructionUpdate builds
            // its instruction from these fields.
            _DatasChg.Date = this.avDate.Date;
            _DatasChg.Libelle = this.schemaTextBoxLib.Text;
            _DatasChg.No_Collection = this.AvRechFileCollection.Choix;
            _DatasChg.NDemarque = this.vPeriode.ValueInt;

            if (!this.vCheckBoxTousMag.Checked)
                _DatasChg.No_Magasin = this.AvRechFileMagasin.Choix;
            else
                _DatasChg.No_Magasin = "";

            if (this.vCheckBoxSolde.Checked)
                _DatasChg.No_PlanSolde = this.avRechFilePlanSolde.Choix;
            else
                _DatasChg.No_PlanSolde = "";

            // Barcode entry is reopened right away, without waiting for the server reply.
            this.vPanelSaisieCB.Enabled = true;
            this.controlCodeBarres.Focus();

            Instruction instruction = _DatasChg.GetInstructionUpdate();
            // envoi notification au serveur
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Mise à jour de l'entête"), new SGBDM.SendToReplicateurEndOperationHandler(WritingResult), DalvaFen.Constantes.JobTypes.Normal, instruction);
        }
        #endregion

        /// <summary>
        /// Does nothing for a header that was never saved, since there is no reference to update.
        /// </summary>
        private void AskMaJChgPrix()
        {
            if (_DatasChg.Reference != "")
            {
                Traitment oMAJ = new Traitment();
                oMAJ.TraitmentProc += new Traitment.TraitmentEventHandler(updateEntete_TraitmentProc);
                oMAJ.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(updateEntete_TraitmentComplete);
                // Runs the background work under the owner of this form's owner.
                oMAJ.BeginExecute(this.FindForm().Owner.Owner);
            }
        }

        private void updateEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // Sets field "maj" to 0 on the entprixbar record that carries the header reference.
            SGBDM.SendToReplicateur(Source,
                new RepGestionBase.Replication.InstUpdateNoInterne("entprixbar",
                    new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("maj", 0) }
                , _DatasChg.Reference));
        }

        /// <summary>
        /// Runs only on success, and only if the caller supplied a list to refresh; that list
        /// reloads its prices and asks for an update of this price change.
        /// </summary>
        private void updateEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null && _DatasChg.ToRefresh != null)
            {
                _DatasChg.ToRefresh.browsePrix.GeneListe();
                _DatasChg.ToRefresh.AskForMAJ(ListeSaisie.ListeSaisieType.ChangementDePrix, _DatasChg.Reference, null);
            }
        }

        private void vButtonFermer_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which starts the header update; the Escape key reaches
            // this handler too, because this button is the CancelButton.
            this.Close();
        }

        /// <summary>
        /// Every way of closing passes through here, including the window's close box.
        /// </summary>
        private void SaisieChgPrix_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Lancer la MAJ du stockCumulé si changement PV validé.
            this.AskMaJChgPrix();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the components held by the designer container, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the events. The header panel and both header buttons start
        /// disabled, so the header is read-only until a barcode save enables "Modifier l'entête".
        /// The list's table SQL is read from the form resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaisieChgPrix));
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vGroupBoxNewCB = new VegaControl.VGroupBox();
            this.controlCodeBarres = new LectureCodeBarres.ControlCode();
            this.fileSchemaCode = new LienSGBDM.UIs.FileSchema(this.components);
            this.vLabelPV = new VegaControl.VLabel();
            this.schemaNumUpDownPV = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelCB = new VegaControl.VLabel();
            this.vButtonBrowseModif = new VegaControl.Templates.VButtonTemplate();
            this.vButtonBrowseDel = new VegaControl.Templates.VButtonTemplate();
            this.browseCb = new Browse.BrowseForceTri();
            this.bColCode = new Browse.BrowseColumnHeader();
            this.bColPV = new Browse.BrowseColumnHeader();
            this.bColCodeModele = new Browse.BrowseColumnHeader();
            this.bColLibModele = new Browse.BrowseColumnHeader();
            this.bColLibCritere = new Browse.BrowseColumnHeader();
            this.bColTaille = new Browse.BrowseColumnHeader();
            this.bColMarque = new Browse.BrowseColumnHeader();
            this.bColRFS = new Browse.BrowseColumnHeader();
            this.bColCat1 = new Browse.BrowseColumnHeader();
            this.bColCat2 = new Browse.BrowseColumnHeader();
            this.bColCat3 = new Browse.BrowseColumnHeader();
            this.bColCat4 = new Browse.BrowseColumnHeader();
            this.vGroupBoxListCB = new VegaControl.VGroupBox();
            this.vRetractGroup21 = new VegaControl.VRetractGroup2();
            this.vPanelEnteteFields = new VegaControl.VPanel();
            this.vLabelP = new VegaControl.VLabel();
            this.vPeriode = new VegaControl.VNumericUpDown();
            this.vCheckBoxSolde = new VegaControl.VCheckBox();
            this.vCheckBoxTousMag = new VegaControl.VCheckBox();
            this.vLabelPlanSolde = new VegaControl.VLabel();
            this.avRechFilePlanSolde = new AvTextBox.AvRechFile();
            this.vLabelDate = new VegaControl.VLabel();
            this.vLabelLib = new VegaControl.VLabel();
            this.avDate = new ObnoTor.AvDate();
            this.vLabelColl = new VegaControl.VLabel();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.vLabelMag = new VegaControl.VLabel();
            this.AvRechFileMagasin = new AvTextBox.AvRechFile();
            this.vButtonEntModif = new VegaControl.VButton();
            this.vButtonEntSave = new VegaControl.VButton();
            this.vPanelSaisieCB = new VegaControl.VPanel();
            this.vButtonFermer = new VegaControl.Templates.VButtonTemplate();
            this.vPanelMain = new VegaControl.VPanel();
            this.bCodeRef = new Browse.BrowseColumnHeader();
            this.vGroupBoxNewCB.SuspendLayout();
            this.vGroupBoxListCB.SuspendLayout();
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
            this.vPanelEnteteFields.SuspendLayout();
            this.vPanelSaisieCB.SuspendLayout();
            this.vPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vSeparator1.Location = new System.Drawing.Point(0, 159);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(552, 10);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vGroupBoxNewCB
            // 
            this.vGroupBoxNewCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxNewCB.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxNewCB.Controls.Add(this.controlCodeBarres);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelPV);
            this.vGroupBoxNewCB.Controls.Add(this.schemaNumUpDownPV);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelCB);
            this.vGroupBoxNewCB.Location = new System.Drawing.Point(0, 221);
            this.vGroupBoxNewCB.Name = "vGroupBoxNewCB";
            this.vGroupBoxNewCB.Size = new System.Drawing.Size(552, 54);
            this.vGroupBoxNewCB.TabIndex = 0;
            this.vGroupBoxNewCB.TabStop = false;
            this.vGroupBoxNewCB.Text = "Nouveau code barres";
            this.vToolTip.SetToolTip(this.vGroupBoxNewCB, "");
            // 
            // controlCodeBarres
            // 
            this.controlCodeBarres.Champs = "code";
            this.controlCodeBarres.FileSchema = this.fileSchemaCode;
            this.controlCodeBarres.ForceColor = false;
            this.controlCodeBarres.KeepDisplay = true;
            this.controlCodeBarres.Location = new System.Drawing.Point(76, 25);
            this.controlCodeBarres.Name = "controlCodeBarres";
            this.controlCodeBarres.Size = new System.Drawing.Size(151, 20);
            this.controlCodeBarres.SupportTransparency = false;
            this.controlCodeBarres.TabIndex = 1;
            this.controlCodeBarres.TextInterieur = "Rechercher par codes...";
            this.vToolTip.SetToolTip(this.controlCodeBarres, "");
            this.controlCodeBarres.TypeRecherche = LectureCodeBarres.TypeRecherche.Article;
            this.controlCodeBarres.EvRechercheTerminee += new System.EventHandler<piu_GestionStock.EventArgsSelect>(this.controlCodeBarres_EvRechercheTerminee);
            // 
            // fileSchemaCode
            // 
            this.fileSchemaCode.Table = "prixcode";
            // 
            // vLabelPV
            // 
            this.vLabelPV.AutoSize = true;
            this.vLabelPV.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPV.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPV.Location = new System.Drawing.Point(244, 28);
            this.vLabelPV.Name = "vLabelPV";
            this.vLabelPV.Size = new System.Drawing.Size(69, 13);
            this.vLabelPV.TabIndex = 2;
            this.vLabelPV.Text = "Pri&x de vente";
            this.vToolTip.SetToolTip(this.vLabelPV, "");
            // 
            // schemaNumUpDownPV
            // 
            this.schemaNumUpDownPV.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumUpDownPV.Champs = "pv";
            this.schemaNumUpDownPV.FileSchema = this.fileSchemaCode;
            this.schemaNumUpDownPV.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumUpDownPV.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.schemaNumUpDownPV.Location = new System.Drawing.Point(314, 25);
            this.schemaNumUpDownPV.Name = "schemaNumUpDownPV";
            this.schemaNumUpDownPV.Size = new System.Drawing.Size(58, 20);
            this.schemaNumUpDownPV.TabIndex = 3;
            this.vToolTip.SetToolTip(this.schemaNumUpDownPV, "");
            this.schemaNumUpDownPV.Validated += new System.EventHandler(this.schemaNumUpDownPV_Validated);
            // 
            // vLabelCB
            // 
            this.vLabelCB.AutoSize = true;
            this.vLabelCB.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCB.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCB.Location = new System.Drawing.Point(6, 28);
            this.vLabelCB.Name = "vLabelCB";
            this.vLabelCB.Size = new System.Drawing.Size(64, 13);
            this.vLabelCB.TabIndex = 0;
            this.vLabelCB.Text = "Code &barres";
            this.vToolTip.SetToolTip(this.vLabelCB, "");
            // 
            // vButtonBrowseModif
            // 
            this.vButtonBrowseModif.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Modifier;
            this.vButtonBrowseModif.Location = new System.Drawing.Point(6, 186);
            this.vButtonBrowseModif.Name = "vButtonBrowseModif";
            this.vButtonBrowseModif.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vButtonBrowseModif, "Modifie l'enregistrement actuellement sélectionné");
            this.vButtonBrowseModif.UseVisualStyleBackColor = true;
            // 
            // vButtonBrowseDel
            // 
            this.vButtonBrowseDel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Supprimer;
            this.vButtonBrowseDel.Location = new System.Drawing.Point(87, 186);
            this.vButtonBrowseDel.Name = "vButtonBrowseDel";
            this.vButtonBrowseDel.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vButtonBrowseDel, "Supprime l'enregistrement actuellement sélectionné");
            this.vButtonBrowseDel.UseVisualStyleBackColor = true;
            // 
            // browseCb
            // 
            this.browseCb.ActiveLecture = false;
            this.browseCb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseCb.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.browseCb.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCb.BClone = null;
            this.browseCb.BCreer = null;
            this.browseCb.BLien = null;
            this.browseCb.BModifier = this.vButtonBrowseModif;
            this.browseCb.BSelect = null;
            this.browseCb.BSupprimer = this.vButtonBrowseDel;
            this.browseCb.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCb.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCb.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCb.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
            this.browseCb.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCb.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
            this.browseCb.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCb.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColCode,
            this.bColPV,
            this.bColCodeModele,
            this.bColLibModele,
            this.bColLibCritere,
            this.bColTaille,
            this.bColMarque,
            this.bColRFS,
            this.bColCat1,
            this.bColCat2,
            this.bColCat3,
            this.bColCat4,
            this.bCodeRef});
            this.browseCb.DesActiveFiltre = true;
            this.browseCb.FenetrePop = false;
            this.browseCb.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCb.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCb.GuidBrowse = "{EB593170-3D95-467F-81B3-CBD1E088D48A}";
            this.browseCb.LinkedTabForms = null;
            this.browseCb.Location = new System.Drawing.Point(9, 19);
            this.browseCb.Metro = false;
            this.browseCb.Name = "browseCb";
            this.browseCb.SelectNiveauTree = 0;
            this.browseCb.SelectParClickDroit = true;
            this.browseCb.Size = new System.Drawing.Size(537, 161);
            this.browseCb.SqlAddOrder = "p.no_prixcode";
            this.browseCb.SqlAddTable = resources.GetString("browseCb.SqlAddTable");
            this.browseCb.SqlChampDeReference = "p.no_prixcode";
            this.browseCb.SQLLien = "";
            this.browseCb.SupportLocalization = false;
            this.browseCb.TabIndex = 0;
            this.browseCb.TailleHeader = 20;
            this.browseCb.Tailleligne = 18;
            this.browseCb.TailleSupHeader = 20;
            this.browseCb.Text = "browseCb";
            this.vToolTip.SetToolTip(this.browseCb, "");
            this.browseCb.TreeColumn = null;
            this.browseCb.TypeFormSaisie = "";
            this.browseCb.EventModification += new Listes.EventData(this.browseCb_EventModification);
            this.browseCb.EventSuppression += new Listes.EventData(this.browseCb_EventSuppression);
            this.browseCb.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseCb_SelectedIndexChanged);
            // 
            // bColCode
            // 
            this.bColCode.AutoGt = true;
            this.bColCode.ChampSQL = "p.code";
            this.bColCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.ColForeColor = System.Drawing.Color.Black;
            this.bColCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCode.FormatChamp = DalvaFen.ColumnCasing.Texte;
            this.bColCode.IconPackImg = null;
            this.bColCode.ListView = this.browseCb;
            this.bColCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.Text = "Codes barres";
            this.bColCode.Width = 150;
            // 
            // bColPV
            // 
            this.bColPV.AutoGt = true;
            this.bColPV.ChampSQL = "p.PV";
            this.bColPV.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPV.ColForeColor = System.Drawing.Color.Black;
            this.bColPV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPV.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColPV.FormatChamp = DalvaFen.ColumnCasing.Decimal;
            this.bColPV.IconPackImg = null;
            this.bColPV.ListView = this.browseCb;
            this.bColPV.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColPV.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPV.Text = "Prix de vente";
            this.bColPV.Width = 70;
            // 
            // bColCodeModele
            // 
            this.bColCodeModele.AutoGt = true;
            this.bColCodeModele.ChampSQL = "mod.code_modele";
            this.bColCodeModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeModele.ColForeColor = System.Drawing.Color.Black;
            this.bColCodeModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCodeModele.IconPackImg = null;
            this.bColCodeModele.ListView = this.browseCb;
            this.bColCodeModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCodeModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeModele.Text = "Code modèle";
            this.bColCodeModele.Width = 70;
            // 
            // bColLibModele
            // 
            this.bColLibModele.AutoGt = true;
            this.bColLibModele.ChampSQL = "mod.libelle";
            this.bColLibModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibModele.ColForeColor = System.Drawing.Color.Black;
            this.bColLibModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibModele.IconPackImg = null;
            this.bColLibModele.ListView = this.browseCb;
            this.bColLibModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibModele.Text = "Libellé modèle";
            this.bColLibModele.Width = 70;
            // 
            // bColLibCritere
            // 
            this.bColLibCritere.AutoGt = true;
            this.bColLibCritere.ChampSQL = "crit.libelle";
            this.bColLibCritere.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibCritere.ColForeColor = System.Drawing.Color.Black;
            this.bColLibCritere.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibCritere.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibCritere.IconPackImg = null;
            this.bColLibCritere.ListView = this.browseCb;
            this.bColLibCritere.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibCritere.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibCritere.Text = "Libellé critère";
            this.bColLibCritere.Width = 70;
            // 
            // bColTaille
            // 
            this.bColTaille.AutoGt = true;
            this.bColTaille.ChampSQL = "lt.libelle";
            this.bColTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTaille.ColForeColor = System.Drawing.Color.Black;
            this.bColTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTaille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColTaille.IconPackImg = null;
            this.bColTaille.ListView = this.browseCb;
            this.bColTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTaille.Text = "Taille";
            this.bColTaille.Width = 50;
            // 
            // bColMarque
            // 
            this.bColMarque.AutoGt = true;
            this.bColMarque.ChampSQL = "marq.nom";
            this.bColMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMarque.ColForeColor = System.Drawing.Color.Black;
            this.bColMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMarque.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColMarque.IconPackImg = null;
            this.bColMarque.ListView = this.browseCb;
            this.bColMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMarque.Text = "Marque";
            this.bColMarque.Width = 60;
            // 
            // bColRFS
            // 
            this.bColRFS.AutoGt = true;
            this.bColRFS.ChampSQL = "rfs.libelle";
            this.bColRFS.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColRFS.ColForeColor = System.Drawing.Color.Black;
            this.bColRFS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColRFS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColRFS.IconPackImg = null;
            this.bColRFS.ListView = this.browseCb;
            this.bColRFS.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColRFS.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColRFS.Text = "Sous famille";
            this.bColRFS.Width = 60;
            // 
            // bColCat1
            // 
            this.bColCat1.AutoGt = true;
            this.bColCat1.ChampSQL = "c1.libelle";
            this.bColCat1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat1.ColForeColor = System.Drawing.Color.Black;
            this.bColCat1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat1.IconPackImg = null;
            this.bColCat1.ListView = this.browseCb;
            this.bColCat1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat1.Text = "Catégorie 1";
            this.bColCat1.Width = 60;
            // 
            // bColCat2
            // 
            this.bColCat2.AutoGt = true;
            this.bColCat2.ChampSQL = "c2.libelle";
            this.bColCat2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat2.ColForeColor = System.Drawing.Color.Black;
            this.bColCat2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat2.IconPackImg = null;
            this.bColCat2.ListView = this.browseCb;
            this.bColCat2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat2.Text = "Catégorie 2";
            this.bColCat2.Width = 60;
            // 
            // bColCat3
            // 
            this.bColCat3.AutoGt = true;
            this.bColCat3.ChampSQL = "c3.libelle";
            this.bColCat3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat3.ColForeColor = System.Drawing.Color.Black;
            this.bColCat3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat3.IconPackImg = null;
            this.bColCat3.ListView = this.browseCb;
            this.bColCat3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat3.Text = "Catégorie 3";
            this.bColCat3.Width = 60;
            // 
            // bColCat4
            // 
            this.bColCat4.AutoGt = true;
            this.bColCat4.ChampSQL = "c4.libelle";
            this.bColCat4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat4.ColForeColor = System.Drawing.Color.Black;
            this.bColCat4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat4.IconPackImg = null;
            this.bColCat4.ListView = this.browseCb;
            this.bColCat4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat4.Text = "Catégorie 4";
            this.bColCat4.Width = 60;
            // 
            // vGroupBoxListCB
            // 
            this.vGroupBoxListCB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxListCB.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxListCB.Controls.Add(this.browseCb);
            this.vGroupBoxListCB.Controls.Add(this.vButtonBrowseDel);
            this.vGroupBoxListCB.Controls.Add(this.vButtonBrowseModif);
            this.vGroupBoxListCB.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxListCB.Name = "vGroupBoxListCB";
            this.vGroupBoxListCB.Size = new System.Drawing.Size(552, 215);
            this.vGroupBoxListCB.TabIndex = 1;
            this.vGroupBoxListCB.TabStop = false;
            this.vGroupBoxListCB.Text = "Codes barres déjà saisis";
            this.vToolTip.SetToolTip(this.vGroupBoxListCB, "");
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(552, 159);
            this.vRetractGroup21.TabIndex = 0;
            this.vRetractGroup21.Title = "Entête de la saisie";
            this.vToolTip.SetToolTip(this.vRetractGroup21, "");
            // 
            // vRetractGroup21.vPanelContainer
            // 
            this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vPanelEnteteFields);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vButtonEntModif);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vButtonEntSave);
            this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(534, 138);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vRetractGroup21.vPanelContainer, "");
            // 
            // vPanelEnteteFields
            // 
            this.vPanelEnteteFields.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelEnteteFields.Controls.Add(this.vLabelP);
            this.vPanelEnteteFields.Controls.Add(this.vPeriode);
            this.vPanelEnteteFields.Controls.Add(this.vCheckBoxSolde);
            this.vPanelEnteteFields.Controls.Add(this.vCheckBoxTousMag);
            this.vPanelEnteteFields.Controls.Add(this.vLabelPlanSolde);
            this.vPanelEnteteFields.Controls.Add(this.avRechFilePlanSolde);
            this.vPanelEnteteFields.Controls.Add(this.vLabelDate);
            this.vPanelEnteteFields.Controls.Add(this.vLabelLib);
            this.vPanelEnteteFields.Controls.Add(this.avDate);
            this.vPanelEnteteFields.Controls.Add(this.vLabelColl);
            this.vPanelEnteteFields.Controls.Add(this.schemaTextBoxLib);
            this.vPanelEnteteFields.Controls.Add(this.AvRechFileCollection);
            this.vPanelEnteteFields.Controls.Add(this.vLabelMag);
            this.vPanelEnteteFields.Controls.Add(this.AvRechFileMagasin);
            this.vPanelEnteteFields.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanelEnteteFields.Enabled = false;
            this.vPanelEnteteFields.Location = new System.Drawing.Point(0, 0);
            this.vPanelEnteteFields.Name = "vPanelEnteteFields";
            this.vPanelEnteteFields.Size = new System.Drawing.Size(534, 107);
            this.vPanelEnteteFields.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanelEnteteFields, "");
            // 
            // vLabelP
            // 
            this.vLabelP.AutoSize = true;
            this.vLabelP.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelP.Enabled = false;
            this.vLabelP.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelP.Location = new System.Drawing.Point(365, 63);
            this.vLabelP.Name = "vLabelP";
            this.vLabelP.Size = new System.Drawing.Size(104, 13);
            this.vLabelP.TabIndex = 4;
            this.vLabelP.Text = "&Démarque à modifier";
            this.vToolTip.SetToolTip(this.vLabelP, "");
            // 
            // vPeriode
            // 
            this.vPeriode.BackColor = System.Drawing.SystemColors.Window;
            this.vPeriode.Enabled = false;
            this.vPeriode.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vPeriode.Location = new System.Drawing.Point(473, 60);
            this.vPeriode.Name = "vPeriode";
            this.vPeriode.Size = new System.Drawing.Size(58, 20);
            this.vPeriode.TabIndex = 14;
            this.vToolTip.SetToolTip(this.vPeriode, "");
            // 
            // vCheckBoxSolde
            // 
            this.vCheckBoxSolde.AutoSize = true;
            this.vCheckBoxSolde.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSolde.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vCheckBoxSolde.ImageFromIconPack = null;
            this.vCheckBoxSolde.Location = new System.Drawing.Point(412, 87);
            this.vCheckBoxSolde.Name = "vCheckBoxSolde";
            this.vCheckBoxSolde.Size = new System.Drawing.Size(116, 17);
            this.vCheckBoxSolde.TabIndex = 11;
            this.vCheckBoxSolde.Text = "Prix de vente sol&dé";
            this.vToolTip.SetToolTip(this.vCheckBoxSolde, "Coche pour changer le prix de vente en solde");
            this.vCheckBoxSolde.UseVisualStyleBackColor = true;
            this.vCheckBoxSolde.CheckedChanged += new System.EventHandler(this.vCheckBoxSolde_CheckedChanged);
            // 
            // vCheckBoxTousMag
            // 
            this.vCheckBoxTousMag.AutoSize = true;
            this.vCheckBoxTousMag.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxTousMag.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vCheckBoxTousMag.ImageFromIconPack = null;
            this.vCheckBoxTousMag.Location = new System.Drawing.Point(235, 87);
            this.vCheckBoxTousMag.Name = "vCheckBoxTousMag";
            this.vCheckBoxTousMag.Size = new System.Drawing.Size(113, 17);
            this.vCheckBoxTousMag.TabIndex = 8;
            this.vCheckBoxTousMag.Text = "To&us les magasins";
            this.vToolTip.SetToolTip(this.vCheckBoxTousMag, "Coche si tous les magasins sont concernés par le changement de prix");
            this.vCheckBoxTousMag.UseVisualStyleBackColor = true;
            this.vCheckBoxTousMag.CheckedChanged += new System.EventHandler(this.vCheckBoxTousMag_CheckedChanged);
            // 
            // vLabelPlanSolde
            // 
            this.vLabelPlanSolde.AutoSize = true;
            this.vLabelPlanSolde.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPlanSolde.Enabled = false;
            this.vLabelPlanSolde.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPlanSolde.Location = new System.Drawing.Point(365, 0);
            this.vLabelPlanSolde.Name = "vLabelPlanSolde";
            this.vLabelPlanSolde.Size = new System.Drawing.Size(71, 13);
            this.vLabelPlanSolde.TabIndex = 12;
            this.vLabelPlanSolde.Text = "&Plan de solde";
            this.vToolTip.SetToolTip(this.vLabelPlanSolde, "");
            // 
            // avRechFilePlanSolde
            // 
            this.avRechFilePlanSolde.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFilePlanSolde.Enabled = false;
            this.avRechFilePlanSolde.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFilePlanSolde.IgnoreRef = "";
            this.avRechFilePlanSolde.Location = new System.Drawing.Point(367, 17);
            this.avRechFilePlanSolde.MaxLength = 0;
            this.avRechFilePlanSolde.Name = "avRechFilePlanSolde";
            this.avRechFilePlanSolde.Size = new System.Drawing.Size(164, 21);
            this.avRechFilePlanSolde.TabIndex = 13;
            this.avRechFilePlanSolde.TableToUse = AvTextBox.AvRechFile.table.PlanSolde;
            this.vToolTip.SetToolTip(this.avRechFilePlanSolde, "");
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(-3, 0);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 0;
            this.vLabelDate.Text = "&Date";
            this.vToolTip.SetToolTip(this.vLabelDate, "");
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(-3, 43);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 6;
            this.vLabelLib.Text = "&Libellé";
            this.vToolTip.SetToolTip(this.vLabelLib, "");
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.Location = new System.Drawing.Point(0, 17);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 1;
            this.vToolTip.SetToolTip(this.avDate, "");
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(181, 0);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 2;
            this.vLabelColl.Text = "&Collection";
            this.vToolTip.SetToolTip(this.vLabelColl, "");
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(0, 60);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(160, 20);
            this.schemaTextBoxLib.SupportTransparency = false;
            this.schemaTextBoxLib.TabIndex = 7;
            this.schemaTextBoxLib.TextInterieur = "";
            this.vToolTip.SetToolTip(this.schemaTextBoxLib, "");
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(184, 17);
            this.AvRechFileCollection.MaxLength = 0;
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.Size = new System.Drawing.Size(164, 21);
            this.AvRechFileCollection.TabIndex = 3;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.Collection;
            this.vToolTip.SetToolTip(this.AvRechFileCollection, "");
            // 
            // vLabelMag
            // 
            this.vLabelMag.AutoSize = true;
            this.vLabelMag.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMag.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMag.Location = new System.Drawing.Point(181, 43);
            this.vLabelMag.Name = "vLabelMag";
            this.vLabelMag.Size = new System.Drawing.Size(47, 13);
            this.vLabelMag.TabIndex = 9;
            this.vLabelMag.Text = "Ma&gasin";
            this.vToolTip.SetToolTip(this.vLabelMag, "");
            // 
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(184, 60);
            this.AvRechFileMagasin.MaxLength = 0;
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.Size = new System.Drawing.Size(164, 21);
            this.AvRechFileMagasin.TabIndex = 10;
            this.AvRechFileMagasin.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            this.vToolTip.SetToolTip(this.AvRechFileMagasin, "");
            // 
            // vButtonEntModif
            // 
            this.vButtonEntModif.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonEntModif.Enabled = false;
            this.vButtonEntModif.IconSize = 32;
            this.vButtonEntModif.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEntModif.ImageFromIconPack = "Modifier";
            this.vButtonEntModif.Location = new System.Drawing.Point(331, 112);
            this.vButtonEntModif.MultiLineLabel = true;
            this.vButtonEntModif.Name = "vButtonEntModif";
            this.vButtonEntModif.Size = new System.Drawing.Size(108, 23);
            this.vButtonEntModif.TabIndex = 1;
            this.vButtonEntModif.Text = "M&odifier l'entête";
            this.vToolTip.SetToolTip(this.vButtonEntModif, "");
            this.vButtonEntModif.UseVisualStyleBackColor = true;
            this.vButtonEntModif.Click += new System.EventHandler(this.vButtonEntModif_Click);
            // 
            // vButtonEntSave
            // 
            this.vButtonEntSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonEntSave.Enabled = false;
            this.vButtonEntSave.IconSize = 32;
            this.vButtonEntSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEntSave.ImageFromIconPack = "Ok";
            this.vButtonEntSave.Location = new System.Drawing.Point(445, 112);
            this.vButtonEntSave.MultiLineLabel = true;
            this.vButtonEntSave.Name = "vButtonEntSave";
            this.vButtonEntSave.Size = new System.Drawing.Size(87, 23);
            this.vButtonEntSave.TabIndex = 2;
            this.vButtonEntSave.Text = "&Enregistrer";
            this.vToolTip.SetToolTip(this.vButtonEntSave, "");
            this.vButtonEntSave.UseVisualStyleBackColor = true;
            this.vButtonEntSave.Click += new System.EventHandler(this.vButtonEntSave_Click);
            // 
            // vPanelSaisieCB
            // 
            this.vPanelSaisieCB.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelSaisieCB.Controls.Add(this.vGroupBoxListCB);
            this.vPanelSaisieCB.Controls.Add(this.vGroupBoxNewCB);
            this.vPanelSaisieCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanelSaisieCB.Location = new System.Drawing.Point(0, 169);
            this.vPanelSaisieCB.Name = "vPanelSaisieCB";
            this.vPanelSaisieCB.Size = new System.Drawing.Size(552, 275);
            this.vPanelSaisieCB.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vPanelSaisieCB, "");
            // 
            // vButtonFermer
            // 
            this.vButtonFermer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
            this.vButtonFermer.Location = new System.Drawing.Point(489, 462);
            this.vButtonFermer.Name = "vButtonFermer";
            this.vButtonFermer.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vButtonFermer, "Ferme la fenêtre");
            this.vButtonFermer.UseVisualStyleBackColor = true;
            this.vButtonFermer.Click += new System.EventHandler(this.vButtonFermer_Click);
            // 
            // vPanelMain
            // 
            this.vPanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanelMain.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelMain.Controls.Add(this.vPanelSaisieCB);
            this.vPanelMain.Controls.Add(this.vSeparator1);
            this.vPanelMain.Controls.Add(this.vRetractGroup21);
            this.vPanelMain.Location = new System.Drawing.Point(12, 12);
            this.vPanelMain.Name = "vPanelMain";
            this.vPanelMain.Size = new System.Drawing.Size(552, 444);
            this.vPanelMain.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vPanelMain, "");
            // 
            // bCodeRef
            // 
            this.bCodeRef.AutoGt = true;
            this.bCodeRef.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodeRef.ColForeColor = System.Drawing.Color.Black;
            this.bCodeRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodeRef.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCodeRef.IconPackImg = null;
            this.bCodeRef.ListView = this.browseCb;
            this.bCodeRef.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCodeRef.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // SaisieChgPrix
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonFermer;
            this.ClientSize = new System.Drawing.Size(576, 499);
            this.Controls.Add(this.vPanelMain);
            this.Controls.Add(this.vButtonFermer);
            this.MinimumSize = new System.Drawing.Size(592, 535);
            this.Name = "SaisieChgPrix";
            this.Text = "Saisie des codes barres de changement de prix";
            this.vToolTip.SetToolTip(this, "");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaisieChgPrix_FormClosing);
            this.vGroupBoxNewCB.ResumeLayout(false);
            this.vGroupBoxNewCB.PerformLayout();
            this.vGroupBoxListCB.ResumeLayout(false);
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            this.vPanelEnteteFields.ResumeLayout(false);
            this.vPanelEnteteFields.PerformLayout();
            this.vPanelSaisieCB.ResumeLayout(false);
            this.vPanelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
