/*
 * Records the barcodes of a stock-movement header, either a supplier return or a stock correction,
 * and keeps a list of the lines already entered. The header data lives in _DatasRet. The
 * constructor copies it into the header fields and filters the list on its Reference. A scanned
 * code goes through controlCodeBarres_EvRechercheTerminee, then CheckDatas, then RecordCB, which
 * sends one instruction to the replicator. ApresSauvegardeCB handles the reply: it takes the new
 * header number if there was none, rewrites the list filter, reloads the list and clears the entry
 * fields. When the form closes, a background treatment resets the header's "maj" field and
 * refreshes the owner list held in _DatasRet.ToRefresh.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ObnoTor;
using AvForm.SchemaView;
using AvTextBox;
using DesignProgress;
using GestionBase;
using DalvaFen.Constantes;
using LienSGBDM;
using RepClient;
using RepGestionBase;
using RepGestionBase.Replication;
using VegaControl;
using VegaControl.Templates;
using Listes;
using Browse;
using LienSGBDM.UIs;
using LienSGBDM.UIs.WithDBGrid;
using LectureCodeBarres;
using piu_GestionStock;
using static piu_GestionStock.QueVeuxTu;
using LoadResources;
using TemplateObjet;

namespace SaisieCodeBarres.Retours
{
    /// <summary>
    /// Formulaire de saisie des reception 
    /// </summary>
    public class SaisieRetour : VForm
    {
        /// <summary>
        /// Header being filled. An empty Reference means no header row exists yet; the first
        /// successful save fills it from the replicator reply.
        /// </summary>
        DatasRet _DatasRet = new DatasRet();
        /// <summary>
        /// Reference (mvt.no_mvtcode) of the list row being edited. Empty means RecordCB adds a
        /// line; any other value makes it update that row. It is cleared on selection change and
        /// after each save.
        /// </summary>
        string _RefCodeBarres = "";
        /// <summary>
        /// Set after a quantity is validated so that the next search completion records the code
        /// even when automatic quantity is off. It is reset after every search completion and
        /// inside CheckDatas.
        /// </summary>
        bool _Valide = false;

        private System.ComponentModel.IContainer components;
        private VSeparator vSeparator1;
        private VGroupBox vGroupBoxNewCB;
        private VGroupBox vGroupBoxListCB;
        private BrowseColumnHeader bColCode;
        private BrowseColumnHeader bColQteD;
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
        private VRetractGroup2 vRetractGroup21;
        /// <summary>
        /// Disabled by the designer; only vButtonEntModif_Click unlocks it, and
        /// vButtonEntSave_Click locks it again.
        /// </summary>
        private VPanel vPanelEnteteFields;
        private AvComboBoxEnum vComboBoxTypeRec;
        private VLabel vLabelType;
        private AvDate avDate;
        private VLabel vLabelColl;
        private VLabel vLabelDate;
        private VLabel vLabelLib;
        private SchemaTextBox schemaTextBoxLib;
        private AvRechFile AvRechFileCollection;
        private AvRechFile AvRechFileMagasin;
        private VLabel vLabelMag;
        private SchemaNumericUpDown schemaNumSaisieQte;
        private VButtonTemplate vButtonBrowseModif;
        private VButtonTemplate vButtonBrowseDel;
        /// <summary>
        /// List of the lines already entered. Its WHERE clause is rebuilt in the constructor and
        /// again after each successful save.
        /// </summary>
        private BrowseForceTri browseCb;
        private VLabel vLabelCB;
        private VCheckBox vCheckBoxQteAuto;
        private VLabel vLabelQte;
        /// <summary>
        /// Holds both the list and the new-code box. It is disabled while the header is being
        /// edited.
        /// </summary>
        private VPanel vPanelSaisieCB;
        private VButton vButtonEntSave;
        /// <summary>
        /// Barcode search bound to the "code" field of table mvtcode. Its EvRechercheTerminee event
        /// drives recording.
        /// </summary>
        private ControlCode controlCodeBarres;
        /// <summary>
        /// Disabled by the designer until a barcode save succeeds.
        /// </summary>
        private VButton vButtonEntModif;
        private VButtonTemplate vButtonFermer;
        private FileSchema fileSchemaCode;
        private VPanel vPanelMain;
        private BrowseColumnHeader bPa;
        private BrowseColumnHeader bPamp;
        private BrowseColumnHeader bCodeRef;


        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="datas">Données liées à cette saisie (cas d'un N° de retour connu)</param>

        public SaisieRetour(DatasRet datas)
        {
            InitializeComponent();

            _DatasRet = datas;

            // Fills the header fields before the list filter is set, so the title already matches
            // the movement type.
            RefreshEntete();

            // With no reference, the list is filtered on number '0'. Otherwise it shows this
            // header's lines whose article matches the return condition or that have no article,
            // excluding quarantined lines. After a save, ApresSauvegardeCB also adds a shop-match
            // condition.
            if (_DatasRet.Reference == "")
                browseCb.SqlAddWhere = "mvt.no_entmvtbar = '0'";
            else
                browseCb.SqlAddWhere = string.Format("mvt.no_entmvtbar = '{0}' AND ({1} OR c.type IS NULL  or no_article is null) AND mvt.quarantaine = 0",
                    datas.Reference, DalvaFen.ConditionCode.RetourWhereArticle("c"));

            // The list is loaded only once the window is shown, not in the constructor.
            Shown += SaisieReception_Shown;

            // Each column's formatting is tied to the table aliases ("mod", "crit", "ma"…) used by
            // the browse SQL.
            Browse.AutoFormat.ForceFormat(bColCodeModele, Browse.FormatHeaderType.CodeModele, new string[] { "mod", "n1", "n2", "n3", "n4" });
            Browse.AutoFormat.ForceFormat(bCodeRef, FormatHeaderType.CODEREFERENCEARTICLE, new string[] { "mod", "crit" });
            Browse.AutoFormat.ForceFormat(bColLibModele, FormatHeaderType.LibModele, new string[] { "mod" });
            Browse.AutoFormat.ForceFormat(bColLibCritere, FormatHeaderType.LibCritere, new string[] { "crit" });
            Browse.AutoFormat.ForceFormat(bColRFS, FormatHeaderType.LibRFS, new string[] { "rfs" });
            Browse.AutoFormat.ForceFormat(bColMarque, Browse.FormatHeaderType.CodeMarque, new string[] { "marq" });
            Browse.AutoFormat.ForceFormat(bColCat1, FormatHeaderType.LibCategorie1, new string[] { "c1" });
            Browse.AutoFormat.ForceFormat(bColCat2, FormatHeaderType.LibCategorie2, new string[] { "c2" });
            Browse.AutoFormat.ForceFormat(bColCat3, FormatHeaderType.LibCategorie3, new string[] { "c3" });
            Browse.AutoFormat.ForceFormat(bColCat4, FormatHeaderType.LibCategorie4, new string[] { "c4" });
            Browse.AutoFormat.ForceFormat(bPa, FormatHeaderType.PV, new string[] { "ma" });
            Browse.AutoFormat.ForceFormat(bPamp, FormatHeaderType.PV, new string[] { "ma" });

            // Users without the ParamPwd right do not see the two purchase-value columns (quantity
            // × pa and quantity × pamp).
            if (!(SGBDM.Replicateur.CurrentRights.ContainsAll(new IOLicence.CSTRights[] { IOLicence.CSTRights.ParamPwd })))
            {
                bPa.NonVisible = true;
                bPamp.NonVisible = true;
            }
        }

        /// <summary>
        /// Chargement de la liste à l'affichage de la fenêtre
        /// </summary>
        /// <param name="sender">Formulaire</param>
        /// <param name="e">Evenement</param>

        private void SaisieReception_Shown(object sender, EventArgs e)
        {
            browseCb.GeneListe();
            controlCodeBarres.Focus();
        }

        /// <summary>
        /// Gestion du résultat du replicateur
        /// </summary>
        /// <param name="Message">Message du Replicateur</param>

        private void WritingResult(RepMessage Message)
        {
            // Used as the header-update callback and as the error branch of ApresSauvegardeCB; any
            // non-Ok answer becomes a RepException.
            if (Message.AnswerCode != AnswerCode.Ok)
                throw new RepException(Message);
        }

        /// <summary>
        /// Actualisation de l'affichage de l'entête
        /// </summary>

        private void RefreshEntete()
        {
            // Entête (type + date + libellé)


            vComboBoxTypeRec.SelectedItem = _DatasRet.Type;

            // Suivant le type littéral modifié
            if (_DatasRet.Type == DalvaFen.OpMvt.Retour)
                Text = LoadPack.Translate("Saisie des codes barres de retours fournisseur");
            else
                Text = LoadPack.Translate("Saisie des codes barres d'une correction de stock");

            avDate.Date = _DatasRet.Date;

            // An empty collection resets the lookup instead of assigning an empty choice.
            if (_DatasRet.No_Collection == "")
                AvRechFileCollection.ResetObject();
            else
                AvRechFileCollection.Choix = _DatasRet.No_Collection;

            schemaTextBoxLib.Text = _DatasRet.Libelle;

            // Récupération du No magasin en fonction du No Interne 
            AvRechFileMagasin.Choix = _DatasRet.No_Magasin;
            // Focus is returned to the barcode field so scanning can start at once.
            controlCodeBarres.Focus();                        
        }

        /// <summary>
        /// Handler pour l'activation de la qantitité 
        /// </summary>
        /// <param name="sender">Bouton</param>
        /// <param name="e">Evenement</param>

        private void vChkBxAuto_CheckedChanged(object sender, System.EventArgs e)
        {
            // Automatic quantity forces 1 and locks the quantity field. Unchecking only unlocks it
            // and keeps the current value.
            if (vCheckBoxQteAuto.Checked)
            {
                vLabelQte.Enabled = false;
                schemaNumSaisieQte.Enabled = false;
                schemaNumSaisieQte.Value = 1;
            }
            else
            {
                vLabelQte.Enabled = true;
                schemaNumSaisieQte.Enabled = true;
            }

            controlCodeBarres.Focus();
        }

        /// <summary>
        /// Handler pour les sélections dans le Browse des codes barres
        /// </summary>
        /// <param name="sender">Browse</param>
        /// <param name="e">Evenement</param>

        private void browseCb_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Selecting another row drops any pending edit, so the next record is an add.
            _RefCodeBarres = "";
            ReInitCBFields();
        }


        /// <summary>
        /// Handler pour les modifications dans le Browse des codes barres
        /// </summary>
        /// <param name="sender">Browse</param>
        /// <param name="e">Evenement</param>

        private void browseCb_EventModification(object sender, BrowseEventDataArgs e)
        {
            BListViewItem _item;
            // data[0] and data[1] are the code and the quantity, following the column order
            // bColCode, bColQteD.
            _item = browseCb.Items[browseCb.Selected];

            // Récupération du noInterne , champs code
            controlCodeBarres.Text = _item.data[0].donnee.ToString();

            schemaNumSaisieQte.Value = Convert.ToInt32(_item.data[1].donnee);

            // ChampDeReference comes from SqlChampDeReference (mvt.no_mvtcode); a non-empty value
            // makes RecordCB issue an update.
            _RefCodeBarres = Convert.ToString(browseCb.ChampDeReference);

        }

        /// <summary>
        /// Handler pour les suppressions dans le Browse des codes barres
        /// </summary>
        /// <param name="sender">Browse</param>
        /// <param name="e">Evenement</param>

        private void browseCb_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            // All selected rows are deleted in one replicator job, and ApresSauvegardeCB reloads
            // the list afterwards.
            Instructions insts = new Instructions();
            foreach (string _IdRow in browseCb.GetSelectedNoInterne())
            {
                // Récupération du No interne de l'article
                string artNoInterne = "";
                for (int i = 0; i < browseCb.Items.Count; i++)
                {
                    // Each item carries hidden values after its visible columns: index
                    // Columns.Count holds the row number, and Columns.Count + 1 holds the article
                    // number. With the 15 columns declared here, these are indexes 15 and 16.
                    if (browseCb.Items[i].data[browseCb.Columns.Count].donnee.ToString() == _IdRow)
                    {
                        artNoInterne = Convert.ToString(browseCb.Items[i].data[browseCb.Columns.Count + 1].donnee);
                        // If no row matches, artNoInterne stays "" and is passed as is.
                        break;
                    }
                }

                Instruction inst = GestionBase.Delete.MvtCode(_IdRow, artNoInterne);
                insts.Add(inst);
            }

            // Envoi au replicateur
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Suppression de codes barres"), ApresSauvegardeCB, DalvaFen.Constantes.JobTypes.WriteData, insts);

        }


        /// <summary>
        /// Handler pour la recherche par CB
        /// </summary>
        /// <param name="sender">Bouton</param>
        /// <param name="e">Evenement</param>

        private void controlCodeBarres_EvRechercheTerminee(object sender, EventArgsSelect e)
        {
            // For article results, the code is normalised by stripping leading zeros and trimming,
            // when the action is a save, the code type is PAP, or the user's partial or PrologBase
            // setting is on. Example: "000123 " becomes "123 " and then "123".
            if (e.Parametre.TypeInformation == QueVeuxTu.TypeInformation.RetourArticle)
            {
                // Retour de codes barres

                QueVeuxTu.RetourArticle resultatCB = (QueVeuxTu.RetourArticle)e.Parametre;

                if (resultatCB.Action == DalvaFen.CstDicoKeys.Save_BarreCode || resultatCB.TypeCode == DalvaFen.TTypeDeCode.PAP || Parametre.CurrentUser.Params.LocalComportement.ParamCodeBarres.Partiel || Parametre.CurrentUser.Params.LocalComportement.ParamCodeBarres.PrologBase)
                    controlCodeBarres.Text = resultatCB.Code.TrimStart(new char[] { '0' }).Trim();
                                
            }

            // Records the code without waiting for a quantity when automatic quantity is on, or
            // when schemaNumSaisieQte_Validated asked for it.
            if (vCheckBoxQteAuto.Checked || _Valide)
            {
                // Enregistrement automatique du code
                if (CheckDatas()) RecordCB();
            }
            // Cleared so that a later search does not record by itself.
            _Valide = false;
        }
  
        /// <summary>
        /// Handler pour la saisie de la quantité
        /// </summary>
        /// <param name="sender">Boutton</param>
        /// <param name="e">Evenement</param>

        private void schemaNumSaisieQte_Validated(object sender, EventArgs e)
            {
            // A valid quantity reruns the search on the current text; the search handler then sees
            // _Valide and records the code.
            if(CheckDatas())
            {
                _Valide = true;
                controlCodeBarres.RechercheParCode(controlCodeBarres.Text);
            }
        }
        /// <summary>
        /// A line is valid when the code is not blank and, with manual quantity, the quantity is
        /// between 1 and 1000000. For example, a quantity of 0 fails and highlights the quantity
        /// field. A blank code fails silently.
        /// </summary>
        private bool CheckDatas()
        {
            bool ok = true;

            // Vérification du code barres
            if (controlCodeBarres.Text.Trim().Length > 0)
            {                  
                // Vérification de la quantité
                if (!vCheckBoxQteAuto.Checked && (schemaNumSaisieQte.Value < 1 || schemaNumSaisieQte.Value > 1000000))
                {
                    new VCtrlHotSpot(schemaNumSaisieQte, 150994946);
                    ok = false;
                }
            }
            else
                ok = false;
            // Always clears _Valide, so callers must set it after calling this method, as
            // schemaNumSaisieQte_Validated does.
            _Valide = false;
            return ok;
        }


        /// <summary>
        /// Enregistre la modification d'un code barres
        /// </summary>

        private void RecordCB()
        {
            // There are three cases: the first line of a new header, a new line on an existing
            // header, or an update of the row chosen in the list.
            Instruction inst;

            // Enregistrement
            if (_RefCodeBarres == "")
            {
                // Without a reference, _DatasRet builds the instruction. ApresSauvegardeCB then
                // reads the header number from the "entmvtbar" entry of the reply.
                if (_DatasRet.Reference == "")
                    inst = _DatasRet.GetInstructionAdd(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value));
                else
                    inst = GestionBase.Add.MvtCode(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), _DatasRet.Reference);
            }
            else
                inst = GestionBase.Update.MvtCode(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), _DatasRet.Reference, _RefCodeBarres);


            // Envoi au replicateur
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Ajout du code barres à la réception"), ApresSauvegardeCB, DalvaFen.Constantes.JobTypes.WriteData, inst);
        }

        /// <summary>
        /// Handler écceptant le résultat du replicateur
        /// </summary>
        /// <param name="Message">Message du Replicateur</param>

        private void ApresSauvegardeCB(RepMessage Message)
        {
            // Si ok récupération du no interne
            if (Message.AnswerCode == AnswerCode.Ok)
            {
                // On success, StrErr carries the XML list of numbers created by the job.
                NoReturns _noReturns = SerializableXml<NoReturns>.LoadFromXML(Message.StrErr);

                // Modif du no interne de l'article si c'est une saisie à partir d'une réception fournisseur vierge
                if (_DatasRet.Reference == "" && _noReturns.ListReturn.Count > 0)
                    _DatasRet.Reference = _noReturns.ReturnNo_Interne("entmvtbar");

                // Modification du Browse
                browseCb.SqlAddWhere = string.Format("mvt.no_entmvtbar = '{0}' AND ({1} OR c.type IS NULL or no_article is null) AND mvt.quarantaine = 0 AND (a.no_magasin = e.no_magasin or no_article is null)",
                    _DatasRet.Reference, DalvaFen.ConditionCode.RetourWhereArticle("c"));

                // Récupération idvrow du CB
                string refCB = _noReturns.ReturnNo_Interne("mvtcode");

                // Reloads the list, passing the "mvtcode" number returned for the saved line.
                browseCb.GeneListe(refCB);
                
                // The edit is finished, so the next record is an add.
                _RefCodeBarres = "";

                // Activation du bouton pour modification de l'entete
                vButtonEntModif.Enabled = true;

                // Réinitialisation des fiches pour nouvelle saisie
                ReInitCBFields();


            }
            // Si pas onm => gestion des erreurs
            else
            {
                // Error answers are raised as RepException by WritingResult.
                WritingResult(Message);
            }

        }

        /// <summary>
        /// Réinitialisation des fiches de saisie pour une nouvelle insertion de codes barres
        /// </summary>

        private void ReInitCBFields()
        {
            // Also resets the quantity to 1 when it is entered by hand.
            controlCodeBarres.Text = "";
            controlCodeBarres.Focus();
            schemaNumSaisieQte.Value = 1;
        }

        /// <summary>
        /// Traitement sur le bouton de modification de l'entete
        /// </summary>
        /// <param name="sender">Bouton</param>
        /// <param name="e">Evenement</param>
        private void vButtonEntModif_Click(object sender, System.EventArgs e)
        {
            // onglets de saisie activé, onglets bouton vs saisie actif
            vPanelEnteteFields.Enabled = true;
            // Header edit mode: barcode entry is locked so no line is added against a header still
            // being changed.
            vButtonEntSave.Enabled = true;
            vPanelSaisieCB.Enabled = false;
        }

        /// <summary>
        /// Traitement sur le bouton d'enregistrement de l'entête
        /// </summary>
        /// <param name="sender">Bouton</param>
        /// <param name="e">Evenement</param>
        private void vButtonEntSave_Click(object sender, System.EventArgs e)
        {
            // Every check runs, so each invalid field gets its own highlight before the method
            // refuses.
            bool ok = true;

            if (schemaTextBoxLib.Text == "")
            {
                new VCtrlHotSpot(schemaTextBoxLib, 150994945);
                ok = false;
            }

            // A date left at its default value (year 1) fails this test.
            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, 150994945);
                ok = false;
            }

            // The shop lookup must point to an existing shop; CheckMustExist(true) reports the
            // failure itself.
            if (!AvRechFileMagasin.CheckMustExist(true))
                ok = false;

            if (ok)
            {
                // Verrouillage de l'entête
                vPanelEnteteFields.Enabled = false;
                vButtonEntSave.Enabled = false;


                // The header is locked before the update is sent, so it cannot be edited again
                // while the update is pending.
                ModifEntete();
            }
        }

        private void ModifEntete()
        {
            // Copies the form back into _DatasRet, then re-enables barcode entry without waiting
            // for the replicator reply; failures surface through WritingResult.
            _DatasRet.Date = avDate.Date;
            _DatasRet.Libelle = schemaTextBoxLib.Text;

            _DatasRet.No_Collection = AvRechFileCollection.Choix;

            _DatasRet.No_Magasin = AvRechFileMagasin.Choix;

            // SelectedItem must hold an OpMvt value, since the combo is bound to that enumeration.
            _DatasRet.Type = (DalvaFen.OpMvt)vComboBoxTypeRec.SelectedItem;
                        
            // Déverrouillage des boutons de saisie CB
            vPanelSaisieCB.Enabled = true;
            controlCodeBarres.Focus();

            // Envoi au replicateur

            Instruction inst = _DatasRet.GetInstructionUpdate();
            // Nothing is reloaded after this update; only errors are handled.
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Mise à jour de l'entête"), WritingResult, DalvaFen.Constantes.JobTypes.WriteData, inst);


        }
        private void AskMaJRetour()
        {
            // Only a header that was actually saved needs its "maj" flag reset.
            if (_DatasRet.Reference != "")
            {
                Traitment tr = new Traitment();
                tr.TraitmentProc += updateEntete_TraitmentProc;
                tr.TraitmentComplete += updateEntete_TraitmentComplete;
                // Runs on the owner of this form's owner, so both owners must be set when the form
                // closes.
                tr.BeginExecute(FindForm().Owner.Owner);
            }                
        }
        private void updateEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // Writes maj = 0 on this header's entmvtbar row.
            SGBDM.SendToReplicateur(Source, new InstUpdateNoInterne("entmvtbar", new Field[] { new Field("maj", 0) }, _DatasRet.Reference));
        }
        void updateEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // Refreshes the calling list only when the update succeeded and a list to refresh was
            // supplied.
            if(Error == null && _DatasRet.ToRefresh != null)
            {
                _DatasRet.ToRefresh.browseRet.GeneListe();
                // Asks that list to update this supplier return by its reference.
                _DatasRet.ToRefresh.AskForMAJ(ListeSaisie.ListeSaisieType.RetourFournisseur, _DatasRet.Reference, null);
            }
        }
        #region Méthodes ne devant pas appaitre
        private void vButtonFermer_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which starts AskMaJRetour.
            Close();
        }

        private void SaisieRetour_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including the Escape key, since vButtonFermer is the
            // CancelButton.
            AskMaJRetour();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Releases the components created by InitializeComponent before the base disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne pas utiliser un éditeur de code
        /// pour modifier son contenu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaisieRetour));
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vGroupBoxNewCB = new VegaControl.VGroupBox();
            this.controlCodeBarres = new LectureCodeBarres.ControlCode();
            this.fileSchemaCode = new LienSGBDM.UIs.FileSchema(this.components);
            this.vCheckBoxQteAuto = new VegaControl.VCheckBox();
            this.schemaNumSaisieQte = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelQte = new VegaControl.VLabel();
            this.vLabelCB = new VegaControl.VLabel();
            this.vButtonBrowseModif = new VegaControl.Templates.VButtonTemplate();
            this.vButtonBrowseDel = new VegaControl.Templates.VButtonTemplate();
            this.browseCb = new Browse.BrowseForceTri();
            this.bColCode = new Browse.BrowseColumnHeader();
            this.bColQteD = new Browse.BrowseColumnHeader();
            this.bPa = new Browse.BrowseColumnHeader();
            this.bPamp = new Browse.BrowseColumnHeader();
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
            this.vComboBoxTypeRec = new VegaControl.AvComboBoxEnum();
            this.vLabelDate = new VegaControl.VLabel();
            this.vLabelLib = new VegaControl.VLabel();
            this.vLabelType = new VegaControl.VLabel();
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
            this.vSeparator1.Location = new System.Drawing.Point(0, 139);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(552, 10);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            // 
            // vGroupBoxNewCB
            // 
            this.vGroupBoxNewCB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.vGroupBoxNewCB.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxNewCB.Controls.Add(this.controlCodeBarres);
            this.vGroupBoxNewCB.Controls.Add(this.vCheckBoxQteAuto);
            this.vGroupBoxNewCB.Controls.Add(this.schemaNumSaisieQte);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelQte);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelCB);
            this.vGroupBoxNewCB.Location = new System.Drawing.Point(0, 185);
            this.vGroupBoxNewCB.Name = "vGroupBoxNewCB";
            this.vGroupBoxNewCB.Size = new System.Drawing.Size(552, 53);
            this.vGroupBoxNewCB.TabIndex = 0;
            this.vGroupBoxNewCB.TabStop = false;
            this.vGroupBoxNewCB.Text = "Nouveau code barres";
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
            this.controlCodeBarres.TypeRecherche = LectureCodeBarres.TypeRecherche.CodeBarres;
            this.controlCodeBarres.EvRechercheTerminee += new System.EventHandler<piu_GestionStock.EventArgsSelect>(this.controlCodeBarres_EvRechercheTerminee);
            // 
            // fileSchemaCode
            // 
            this.fileSchemaCode.Table = "mvtcode";
            // 
            // vCheckBoxQteAuto
            // 
            this.vCheckBoxQteAuto.AutoSize = true;
            this.vCheckBoxQteAuto.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxQteAuto.Checked = true;
            this.vCheckBoxQteAuto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxQteAuto.ImageFromIconPack = null;
            this.vCheckBoxQteAuto.Location = new System.Drawing.Point(367, 27);
            this.vCheckBoxQteAuto.Name = "vCheckBoxQteAuto";
            this.vCheckBoxQteAuto.Size = new System.Drawing.Size(73, 17);
            this.vCheckBoxQteAuto.TabIndex = 4;
            this.vCheckBoxQteAuto.TabStop = false;
            this.vCheckBoxQteAuto.Text = "Qté. &auto.";
            this.vToolTip.SetToolTip(this.vCheckBoxQteAuto, "Cocher pour appliquer automatiquement une quantité au code barres");
            this.vCheckBoxQteAuto.UseVisualStyleBackColor = true;
            this.vCheckBoxQteAuto.CheckedChanged += new System.EventHandler(this.vChkBxAuto_CheckedChanged);
            // 
            // schemaNumSaisieQte
            // 
            this.schemaNumSaisieQte.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumSaisieQte.Champs = "qte_d";
            this.schemaNumSaisieQte.Enabled = false;
            this.schemaNumSaisieQte.FileSchema = this.fileSchemaCode;
            this.schemaNumSaisieQte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumSaisieQte.Location = new System.Drawing.Point(303, 24);
            this.schemaNumSaisieQte.Name = "schemaNumSaisieQte";
            this.schemaNumSaisieQte.Size = new System.Drawing.Size(58, 20);
            this.schemaNumSaisieQte.TabIndex = 3;
            this.schemaNumSaisieQte.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.schemaNumSaisieQte.Validated += new System.EventHandler(this.schemaNumSaisieQte_Validated);
            // 
            // vLabelQte
            // 
            this.vLabelQte.AutoSize = true;
            this.vLabelQte.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelQte.Enabled = false;
            this.vLabelQte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelQte.Location = new System.Drawing.Point(250, 27);
            this.vLabelQte.Name = "vLabelQte";
            this.vLabelQte.Size = new System.Drawing.Size(47, 13);
            this.vLabelQte.TabIndex = 2;
            this.vLabelQte.Text = "&Quantité";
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
            // 
            // vButtonBrowseModif
            // 
            this.vButtonBrowseModif.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Modifier;
            this.vButtonBrowseModif.Location = new System.Drawing.Point(6, 150);
            this.vButtonBrowseModif.Name = "vButtonBrowseModif";
            this.vButtonBrowseModif.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vButtonBrowseModif, "Modifie l\'enregistrement actuellement sélectionné");
            this.vButtonBrowseModif.UseVisualStyleBackColor = true;
            // 
            // vButtonBrowseDel
            // 
            this.vButtonBrowseDel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Supprimer;
            this.vButtonBrowseDel.Location = new System.Drawing.Point(87, 150);
            this.vButtonBrowseDel.Name = "vButtonBrowseDel";
            this.vButtonBrowseDel.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vButtonBrowseDel, "Supprime l\'enregistrement actuellement sélectionné");
            this.vButtonBrowseDel.UseVisualStyleBackColor = true;
            // 
            // browseCb
            // 
            this.browseCb.ActiveLecture = false;
            this.browseCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.browseCb.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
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
            this.browseCb.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseCb.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCb.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseCb.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCb.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColCode,
            this.bColQteD,
            this.bPa,
            this.bPamp,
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
            this.browseCb.GuidBrowse = "{2592781A-7200-4B07-97B0-54EFF123388C}";
            this.browseCb.LigneTotal = true;
            this.browseCb.LinkedTabForms = null;
            this.browseCb.Location = new System.Drawing.Point(9, 19);
            this.browseCb.Metro = false;
            this.browseCb.Name = "browseCb";
            this.browseCb.SelectNiveauTree = 0;
            this.browseCb.SelectParClickDroit = true;
            this.browseCb.Size = new System.Drawing.Size(537, 125);
            this.browseCb.SqlAddOrder = "mvt.no_mvtcode";
            this.browseCb.SqlAddTable = resources.GetString("browseCb.SqlAddTable");
            this.browseCb.SqlChampDeReference = "mvt.no_mvtcode";
            this.browseCb.SQLLien = "";
            this.browseCb.SupportLocalization = false;
            this.browseCb.TabIndex = 0;
            this.browseCb.TailleHeader = 20;
            this.browseCb.Tailleligne = 18;
            this.browseCb.TailleSupHeader = 20;
            this.browseCb.Text = "browseCb";
            this.browseCb.TreeColumn = null;
            this.browseCb.TypeFormSaisie = "";
            this.browseCb.EventModification += new Listes.EventData(this.browseCb_EventModification);
            this.browseCb.EventSuppression += new Listes.EventData(this.browseCb_EventSuppression);
            this.browseCb.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseCb_SelectedIndexChanged);
            // 
            // bColCode
            // 
            this.bColCode.AutoGt = true;
            this.bColCode.ChampSQL = "mvt.code";
            this.bColCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCode.ColForeColor = System.Drawing.Color.Black;
            this.bColCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCode.FormatChamp = DalvaFen.ColumnCasing.Upper;
            this.bColCode.IconPackImg = null;
            this.bColCode.ListView = this.browseCb;
            this.bColCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCode.Text = "Codes barres";
            this.bColCode.Width = 150;
            // 
            // bColQteD
            // 
            this.bColQteD.AutoGt = true;
            this.bColQteD.AutoTotal = true;
            this.bColQteD.ChampSQL = "mvt.qte_d";
            this.bColQteD.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColQteD.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColQteD.ColForeColor = System.Drawing.Color.Black;
            this.bColQteD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColQteD.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColQteD.FormatChamp = DalvaFen.ColumnCasing.Integer;
            this.bColQteD.IconPackImg = null;
            this.bColQteD.ListView = this.browseCb;
            this.bColQteD.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColQteD.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColQteD.Text = "Quantité";
            this.bColQteD.Width = 60;
            // 
            // bPa
            // 
            this.bPa.AutoGt = true;
            this.bPa.AutoTotal = true;
            this.bPa.ChampSQL = "mvt.qte_d * a.pa";
            this.bPa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa.ColForeColor = System.Drawing.Color.Black;
            this.bPa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPa.IconPackImg = null;
            this.bPa.InfoToolTip = "Valeur du retour en prix d\'achat";
            this.bPa.ListView = this.browseCb;
            this.bPa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa.Text = "Prix d\'achat ";
            this.bPa.Width = 60;
            // 
            // bPamp
            // 
            this.bPamp.AutoGt = true;
            this.bPamp.AutoTotal = true;
            this.bPamp.ChampSQL = "mvt.qte_d * a.pamp";
            this.bPamp.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPamp.ColForeColor = System.Drawing.Color.Black;
            this.bPamp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPamp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPamp.IconPackImg = null;
            this.bPamp.InfoToolTip = "Valeur en PAMP";
            this.bPamp.ListView = this.browseCb;
            this.bPamp.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPamp.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPamp.Text = "P.A.M.P";
            this.bPamp.Width = 60;
            // 
            // bColCodeModele
            // 
            this.bColCodeModele.AutoGt = true;
            this.bColCodeModele.ChampSQL = "mod.code_modele";
            this.bColCodeModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCodeModele.ColForeColor = System.Drawing.Color.Black;
            this.bColCodeModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCodeModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCodeModele.IconPackImg = null;
            this.bColCodeModele.ListView = this.browseCb;
            this.bColCodeModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCodeModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCodeModele.Text = "Code modèle";
            this.bColCodeModele.Width = 70;
            // 
            // bColLibModele
            // 
            this.bColLibModele.AutoGt = true;
            this.bColLibModele.ChampSQL = "mod.libelle";
            this.bColLibModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColLibModele.ColForeColor = System.Drawing.Color.Black;
            this.bColLibModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColLibModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibModele.IconPackImg = null;
            this.bColLibModele.ListView = this.browseCb;
            this.bColLibModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColLibModele.Text = "Libellé modèle";
            this.bColLibModele.Width = 70;
            // 
            // bColLibCritere
            // 
            this.bColLibCritere.AutoGt = true;
            this.bColLibCritere.ChampSQL = "crit.libelle";
            this.bColLibCritere.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColLibCritere.ColForeColor = System.Drawing.Color.Black;
            this.bColLibCritere.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColLibCritere.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibCritere.IconPackImg = null;
            this.bColLibCritere.ListView = this.browseCb;
            this.bColLibCritere.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibCritere.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColLibCritere.Text = "Libellé critère";
            this.bColLibCritere.Width = 70;
            // 
            // bColTaille
            // 
            this.bColTaille.AutoGt = true;
            this.bColTaille.ChampSQL = "lt.libelle";
            this.bColTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColTaille.ColForeColor = System.Drawing.Color.Black;
            this.bColTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColTaille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColTaille.IconPackImg = null;
            this.bColTaille.ListView = this.browseCb;
            this.bColTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColTaille.Text = "Taille";
            this.bColTaille.Width = 50;
            // 
            // bColMarque
            // 
            this.bColMarque.AutoGt = true;
            this.bColMarque.ChampSQL = "marq.nom";
            this.bColMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColMarque.ColForeColor = System.Drawing.Color.Black;
            this.bColMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColMarque.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColMarque.IconPackImg = null;
            this.bColMarque.ListView = this.browseCb;
            this.bColMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColMarque.Text = "Marque";
            this.bColMarque.Width = 60;
            // 
            // bColRFS
            // 
            this.bColRFS.AutoGt = true;
            this.bColRFS.ChampSQL = "rfs.libelle";
            this.bColRFS.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColRFS.ColForeColor = System.Drawing.Color.Black;
            this.bColRFS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColRFS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColRFS.IconPackImg = null;
            this.bColRFS.ListView = this.browseCb;
            this.bColRFS.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColRFS.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColRFS.Text = "Sous famille";
            this.bColRFS.Width = 60;
            // 
            // bColCat1
            // 
            this.bColCat1.AutoGt = true;
            this.bColCat1.ChampSQL = "c1.libelle";
            this.bColCat1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat1.ColForeColor = System.Drawing.Color.Black;
            this.bColCat1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat1.IconPackImg = null;
            this.bColCat1.ListView = this.browseCb;
            this.bColCat1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat1.Text = "Catégorie 1";
            this.bColCat1.Width = 60;
            // 
            // bColCat2
            // 
            this.bColCat2.AutoGt = true;
            this.bColCat2.ChampSQL = "c2.libelle";
            this.bColCat2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat2.ColForeColor = System.Drawing.Color.Black;
            this.bColCat2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat2.IconPackImg = null;
            this.bColCat2.ListView = this.browseCb;
            this.bColCat2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat2.Text = "Catégorie 2";
            this.bColCat2.Width = 60;
            // 
            // bColCat3
            // 
            this.bColCat3.AutoGt = true;
            this.bColCat3.ChampSQL = "c3.libelle";
            this.bColCat3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat3.ColForeColor = System.Drawing.Color.Black;
            this.bColCat3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat3.IconPackImg = null;
            this.bColCat3.ListView = this.browseCb;
            this.bColCat3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat3.Text = "Catégorie 3";
            this.bColCat3.Width = 60;
            // 
            // bColCat4
            // 
            this.bColCat4.AutoGt = true;
            this.bColCat4.ChampSQL = "c4.libelle";
            this.bColCat4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat4.ColForeColor = System.Drawing.Color.Black;
            this.bColCat4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat4.IconPackImg = null;
            this.bColCat4.ListView = this.browseCb;
            this.bColCat4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColCat4.Text = "Catégorie 4";
            this.bColCat4.Width = 60;
            // 
            // vGroupBoxListCB
            // 
            this.vGroupBoxListCB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.vGroupBoxListCB.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxListCB.Controls.Add(this.browseCb);
            this.vGroupBoxListCB.Controls.Add(this.vButtonBrowseDel);
            this.vGroupBoxListCB.Controls.Add(this.vButtonBrowseModif);
            this.vGroupBoxListCB.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxListCB.Name = "vGroupBoxListCB";
            this.vGroupBoxListCB.Size = new System.Drawing.Size(552, 179);
            this.vGroupBoxListCB.TabIndex = 1;
            this.vGroupBoxListCB.TabStop = false;
            this.vGroupBoxListCB.Text = "Codes barres déjà saisis";
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(552, 139);
            this.vRetractGroup21.TabIndex = 0;
            this.vRetractGroup21.Title = "Entête de la saisie";
            // 
            // _vPanelContainer
            // 
            this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vPanelEnteteFields);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vButtonEntModif);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vButtonEntSave);
            this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(534, 118);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            // 
            // vPanelEnteteFields
            // 
            this.vPanelEnteteFields.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelEnteteFields.Controls.Add(this.vComboBoxTypeRec);
            this.vPanelEnteteFields.Controls.Add(this.vLabelDate);
            this.vPanelEnteteFields.Controls.Add(this.vLabelLib);
            this.vPanelEnteteFields.Controls.Add(this.vLabelType);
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
            this.vPanelEnteteFields.Size = new System.Drawing.Size(534, 85);
            this.vPanelEnteteFields.TabIndex = 0;
            // 
            // vComboBoxTypeRec
            // 
            this.vComboBoxTypeRec.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxTypeRec.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxTypeRec.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxTypeRec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxTypeRec.DropDownWidth = 175;
            this.vComboBoxTypeRec.Enumeration = "DalvaFen.OpMvt, DalvaFen";
            this.vComboBoxTypeRec.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRec.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRec.FormattingEnabled = true;
            this.vComboBoxTypeRec.Location = new System.Drawing.Point(0, 17);
            this.vComboBoxTypeRec.Name = "vComboBoxTypeRec";
            this.vComboBoxTypeRec.Size = new System.Drawing.Size(160, 21);
            this.vComboBoxTypeRec.TabIndex = 1;
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(181, 0);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 2;
            this.vLabelDate.Text = "&Date";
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
            // 
            // vLabelType
            // 
            this.vLabelType.AutoSize = true;
            this.vLabelType.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelType.Location = new System.Drawing.Point(-3, 0);
            this.vLabelType.Name = "vLabelType";
            this.vLabelType.Size = new System.Drawing.Size(31, 13);
            this.vLabelType.TabIndex = 0;
            this.vLabelType.Text = "&Type";
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.Location = new System.Drawing.Point(184, 17);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 3;
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(365, 0);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 4;
            this.vLabelColl.Text = "&Collection";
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
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(368, 17);
            this.AvRechFileCollection.MaxLength = 0;
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.Size = new System.Drawing.Size(164, 21);
            this.AvRechFileCollection.TabIndex = 5;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.collection;
            // 
            // vLabelMag
            // 
            this.vLabelMag.AutoSize = true;
            this.vLabelMag.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMag.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMag.Location = new System.Drawing.Point(181, 43);
            this.vLabelMag.Name = "vLabelMag";
            this.vLabelMag.Size = new System.Drawing.Size(47, 13);
            this.vLabelMag.TabIndex = 8;
            this.vLabelMag.Text = "Ma&gasin";
            // 
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(184, 60);
            this.AvRechFileMagasin.MaxLength = 0;
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileMagasin.TabIndex = 9;
            this.AvRechFileMagasin.TableToUse = AvTextBox.AvRechFile.table.magasin;
            // 
            // vButtonEntModif
            // 
            this.vButtonEntModif.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.vButtonEntModif.Enabled = false;
            this.vButtonEntModif.IconSize = 32;
            this.vButtonEntModif.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEntModif.ImageFromIconPack = "Modifier";
            this.vButtonEntModif.Location = new System.Drawing.Point(331, 92);
            this.vButtonEntModif.MultiLineLabel = true;
            this.vButtonEntModif.Name = "vButtonEntModif";
            this.vButtonEntModif.Size = new System.Drawing.Size(108, 23);
            this.vButtonEntModif.TabIndex = 1;
            this.vButtonEntModif.Text = "M&odifier l\'entête";
            this.vButtonEntModif.UseVisualStyleBackColor = true;
            this.vButtonEntModif.Click += new System.EventHandler(this.vButtonEntModif_Click);
            // 
            // vButtonEntSave
            // 
            this.vButtonEntSave.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.vButtonEntSave.Enabled = false;
            this.vButtonEntSave.IconSize = 32;
            this.vButtonEntSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEntSave.ImageFromIconPack = "Ok";
            this.vButtonEntSave.Location = new System.Drawing.Point(445, 92);
            this.vButtonEntSave.MultiLineLabel = true;
            this.vButtonEntSave.Name = "vButtonEntSave";
            this.vButtonEntSave.Size = new System.Drawing.Size(87, 23);
            this.vButtonEntSave.TabIndex = 2;
            this.vButtonEntSave.Text = "&Enregistrer";
            this.vButtonEntSave.UseVisualStyleBackColor = true;
            this.vButtonEntSave.Click += new System.EventHandler(this.vButtonEntSave_Click);
            // 
            // vPanelSaisieCB
            // 
            this.vPanelSaisieCB.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelSaisieCB.Controls.Add(this.vGroupBoxListCB);
            this.vPanelSaisieCB.Controls.Add(this.vGroupBoxNewCB);
            this.vPanelSaisieCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanelSaisieCB.Location = new System.Drawing.Point(0, 149);
            this.vPanelSaisieCB.Name = "vPanelSaisieCB";
            this.vPanelSaisieCB.Size = new System.Drawing.Size(552, 238);
            this.vPanelSaisieCB.TabIndex = 2;
            // 
            // vButtonFermer
            // 
            this.vButtonFermer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
            this.vButtonFermer.Location = new System.Drawing.Point(489, 405);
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
            this.vPanelMain.Size = new System.Drawing.Size(552, 387);
            this.vPanelMain.TabIndex = 4;
            // 
            // bCodeRef
            // 
            this.bCodeRef.AutoGt = true;
            this.bCodeRef.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bCodeRef.ColForeColor = System.Drawing.Color.Black;
            this.bCodeRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bCodeRef.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCodeRef.IconPackImg = null;
            this.bCodeRef.ListView = this.browseCb;
            this.bCodeRef.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCodeRef.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // 
            // SaisieRetour
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonFermer;
            this.ClientSize = new System.Drawing.Size(576, 442);
            this.Controls.Add(this.vPanelMain);
            this.Controls.Add(this.vButtonFermer);
            this.MinimumSize = new System.Drawing.Size(592, 478);
            this.Name = "SaisieRetour";
            this.Text = "Saisie des codes barres de retours fournisseur";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaisieRetour_FormClosing);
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
