/*
 * Runs the screen where received goods are logged by barcode against one reception header held in
 * a DatasRec. The constructor fills the header fields and filters the list of recorded codes by
 * the header's reference, then the Shown handler loads that list and the order comparison. Each
 * scanned or typed code goes through CheckDatas and RecordCB, which send an add or update
 * instruction to the replicator; ApresSauvegardeCB then stores any new header reference, refilters
 * and reloads the list, and clears the entry fields. Editing the header and entering codes exclude
 * each other, and on closing the header's maj field is reset and the owning list is asked to
 * refresh.
 */
using AvControl;
using ObnoTor;
using System;
using Browse;
using Listes;
using static piu_GestionStock.QueVeuxTu;
using System.Windows.Forms;
using RepGestionBase.Replication;
using GestionBase;
using LienSGBDM;
using DalvaFen;
using RepClient;
using DesignProgress;
using LoadResources;
using RepGestionBase;
using TemplateObjet;
using AvTextBox;
using System.Linq;

namespace SaisieCodeBarres.Receptions
{
    public partial class SaisieReception : VForm
    {
        /// <summary>
        /// Message identifiers passed to VCtrlHotSpot to flag a control: one for an empty required
        /// field, one for an out-of-range value.
        /// </summary>
        private const int MessageContenuManquant = 150994945;
        private const int MessageSaisieIncorrecte = 150994946;

        /// <summary>
        /// Set by the Validated handlers so the next search completion records the code even when
        /// the automatic-quantity conditions are not met; cleared by CheckDatas and after each
        /// completion.
        /// </summary>
        private bool _Valide = false;
        private DatasRec _DatasRec = new DatasRec();
        /// <summary>
        /// Reference of the reccode row being edited; empty means the next RecordCB adds a new row
        /// instead of updating one.
        /// </summary>
        private string _RefCodeBarres = "";
        private CompareX _CompareX = new CompareX();

        public SaisieReception(DatasRec datas)
        {
            InitializeComponent();

            _DatasRec = datas;

            RefreshEntete();

            // With no reference yet, the list is filtered on '0'; ApresSauvegardeCB replaces this
            // filter once the first save returns a real header number.
            if (_DatasRec.Reference == "")
            {
                // Le code propose uniquement les codex dont le bon par défaut est 0
                browseCb.SqlAddWhere = "r.no_entrecbar = '0'";
            }
            else
            {
                //Le code propose uniquement les codex dont le bon est spécifié dans l'entête.
                browseCb.SqlAddWhere = string.Format("r.no_entrecbar = '{0}' AND ({1} OR c.type IS NULL) AND r.quarantaine = 0",
                    datas.Reference, DalvaFen.ConditionCode.RetourWhereArticle("c"));
            }

            this.Shown += SaisieReception_Shown;

            // Each call ties a column to a format type and to the table aliases used in browseCb's
            // SQL.
            AutoFormat.ForceFormat(bColCodeModele, FormatHeaderType.CODE_MODELE, new string[] { "mod", "n1", "n2", "n3", "n4" });
            AutoFormat.ForceFormat(bCodeRef, FormatHeaderType.REF_ARTICLE, new string[] { "mod", "crit" });
            AutoFormat.ForceFormat(bColLibModele, FormatHeaderType.LIBELLE_MODELE, new string[] { "mod" });
            AutoFormat.ForceFormat(bColLibCritere, FormatHeaderType.LIBELLE_CRITERE, new string[] { "crit" });
            AutoFormat.ForceFormat(bColRFS, FormatHeaderType.LIBELLE_FAMSTAT, new string[] { "rfs" });
            AutoFormat.ForceFormat(bColMarque, FormatHeaderType.LIBELLE_MARQUE, new string[] { "marq" });
            AutoFormat.ForceFormat(bColCat1, FormatHeaderType.CATLIBRE_1, new string[] { "c1" });
            AutoFormat.ForceFormat(bColCat2, FormatHeaderType.CATLIBRE_2, new string[] { "c2" });
            AutoFormat.ForceFormat(bColCat3, FormatHeaderType.CATLIBRE_3, new string[] { "c3" });
            AutoFormat.ForceFormat(bColCat4, FormatHeaderType.CATLIBRE_4, new string[] { "c4" });
            AutoFormat.ForceFormat(bColPA, FormatHeaderType.CATTARIF_1, new string[] { "mag" });
            AutoFormat.ForceFormat(bColPV, FormatHeaderType.CATTARIF_1, new string[] { "mag" });

            // Without this right, the purchase price column, its lock button and its field are all
            // hidden.
            if (!SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.PV_A_LA_RECEPTION))
            {
                bColPA.NonVisible = true;
                vbVerrouPA.Visible = false;
                schemaNumUpDownPA.Visible = false;
            }
        }

        private void SaisieReception_Shown(object sender, EventArgs e)
        {
            // The list and the comparison are loaded only once the form is shown.
            browseCb.GeneListe();
            controlCodeBarres.Focus();
            releadControl();
        }

        /// <summary>
        /// Used as the replicator callback for header updates, and as the failure branch of
        /// ApresSauvegardeCB: any answer other than OK is turned into a RepException.
        /// </summary>
        private void WritingResult(RepMessage Message)
        {
            if (Message.AnswerCode != RepAnswerCode.OK)
                throw new RepException(Message);
        }

        #region Gestion de l'entête

        private void RefreshEntete()
        {
            vComboBoxTypeRec.SelectedItem = _DatasRec.Type;
            avDate.Date = _DatasRec.Date;

            // An empty collection number resets the search control instead of setting an empty
            // choice.
            if (_DatasRec.No_Collection == "")
                AvRechFileCollection.ResetObject();
            else
                AvRechFileCollection.Choix = _DatasRec.No_Collection;

            schemaTextBoxLib.Text = _DatasRec.Libelle;
            AvRechFileMagasin.Choix = _DatasRec.No_Magasin;
            schemaNumUpDownCoef.Value = _DatasRec.Coeff;

            controlCodeBarres.Focus();
        }
        #endregion

        /// <summary>
        /// Active ou désactive la saisie manuelle de la quantité
        /// </summary>
        private void vChkBxAuto_CheckedChanged(object sender, EventArgs e)
        {
            // In automatic mode the quantity is forced back to 1 and locked; unchecking lets the
            // user type a quantity, which CheckDatas then checks is between 1 and 1,000,000.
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

        #region gestion des browse

        private void browseCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the selection drops any edit in progress, so the next save is an add.
            _RefCodeBarres = "";
            ReInitCBFields();
        }

        /// <summary>
        /// Event modification du browse
        /// </summary>
        private void browseCb_EventModification(object sender, BrowseEventDataArgs e)
        {
            // Loads the selected row into the entry fields by column position: code, quantity,
            // purchase price, sale price, matching the order in which the columns are declared.
            if (browseCb.SelectValide())
            {
                BListViewItem bLV = browseCb.Items[browseCb.Selected];
                controlCodeBarres.Text = bLV.data[0].donnee.ToString();
                schemaNumSaisieQte.Value = Convert.ToInt32(bLV.data[1].donnee);
                schemaNumUpDownPA.Value = Convert.ToDecimal(((object[])bLV.data[2].Donnees)[0]);
                schemaNumUpDownPV.Value = Convert.ToDecimal(((object[])bLV.data[3].Donnees)[0]);
                // Keeping the row's reference turns the next RecordCB into an update of this row.
                _RefCodeBarres = Convert.ToString(browseCb.ChampDeReference);

                // A nonzero price checks its lock button, which enables the price field; a zero
                // price leaves it unchecked and disabled, so CheckDatas will not reject it.
                if (schemaNumUpDownPA.Value == 0)
                    vbVerrouPA.Checked = false;
                else
                    vbVerrouPA.Checked = true;

                if (schemaNumUpDownPV.Value == 0)
                    vbVerrouPv.Checked = false;
                else
                    vbVerrouPv.Checked = true;

            }

            // The edit takes place in this form's own fields; Cancel is set to true on the browse
            // event.
            e.Cancel = true;
        }

        /// <summary>
        /// Suppression d'un code barre dans la table reccode
        /// </summary>
        private void browseCb_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            Instructions inss = new Instructions();

            // Each selected internal number becomes one delete instruction, and all of them are
            // sent together.
            for (int i = 0; i < browseCb.GetSelectedNoInterne().Length; i++)
            {
                string RemplCode = "";

                // Each row's data holds two values after the visible columns: at index
                // Columns.Count the internal number, compared with the selection, and at
                // Columns.Count + 1 the value passed to the delete as RemplCode; if no row
                // matches, RemplCode stays empty.
                for (int y = 0; y < browseCb.Items.Count; y++)
                {
                    if(browseCb.Items[y].data[browseCb.Columns.Count].donnee.ToString() == browseCb.GetSelectedNoInterne()[i])
                    {
                        RemplCode = Convert.ToString(browseCb.Items[y].data[browseCb.Columns.Count+1].donnee) ;
                        break;
                    }                        
                }

                var res = GestionBase.Delete.RecCode(browseCb.GetSelectedNoInterne()[i],RemplCode);

                inss.Add(res);
            }

            // Nothing is sent when no row was selected; otherwise ApresSauvegardeCB reloads the
            // list just as after an add.
            if (inss.Count > 0)
                SGBDM.SendToReplicateur(this, LoadPack.Translate("Suppression de codes barres"), ApresSauvegardeCB, DalvaFen.Constantes.JobTypes.JobMAJDonnees, inss);

            e.Cancel = false;
        }
        #endregion

        #region Utilisation du control LectureCodeBarres

        private void controlCodeBarres_EvRechercheTerminee(object sender, piu_GestionStock.EventArgsSelect e)
        {
            if (e.Parametre.TypeInformation == TypeInformation.RetourArticle)
            {
                // For an article result the code is stripped of leading zeros and then trimmed, so
                // "000123456" becomes "123456".
                controlCodeBarres.Text = ((RetourArticle)e.Parametre).Code.TrimStart(new char[] { '0' }).Trim();
            }

            // Automatic recording happens only with automatic quantity on and both price locks
            // off; otherwise a save happens only when a Validated handler set _Valide first.
            if ((vCheckBoxQteAuto.Checked && !vbVerrouPA.Checked && !vbVerrouPv.Checked) || _Valide)
            {
                if (CheckDatas())
                    RecordCB();
            }

            _Valide = false;
        }
        #endregion

        #region validated

        /// <summary>
        /// The Validated handlers form a chain: quantity saves only if neither price is locked,
        /// purchase price only if the sale price is unlocked, and sale price always, so the last
        /// enabled field is the one that triggers the save.
        /// </summary>
        private void schemaNumSaisieQte_Validated(object sender, EventArgs e)
        {
            if (!vbVerrouPA.Checked && !vbVerrouPv.Checked && CheckDatas())
            {
                _Valide = true;
                // _Valide is set after CheckDatas returns, because CheckDatas clears it; the
                // search on the current text then reaches the completion handler, which checks and
                // records.
                controlCodeBarres.RechercheParCode(controlCodeBarres.Text);
            }
        }

        private void schemaNumUpDownPA_Validated(object sender, EventArgs e)
        {
            if (!vbVerrouPv.Checked && CheckDatas())
            {
                _Valide = true;
                controlCodeBarres.RechercheParCode(controlCodeBarres.Text);
            }
        }

        private void schemaNumUpDownPV_Validated(object sender, EventArgs e)
        {
            if (CheckDatas())
            {
                _Valide = true;
                controlCodeBarres.RechercheParCode(controlCodeBarres.Text);
            }
        }
        #endregion

        #region Gestion de la Save des codex
        /// <summary>
        /// Contrôle la validité des données
        /// </summary>
        private bool CheckDatas()
        {
            bool retour = true;

            // All checks run, not just the first failing one, so every wrong field gets its own
            // marker; an empty code is the only message shown in that case.
            if (controlCodeBarres.Text.Trim().Length > 0)
            {
                if (!vCheckBoxQteAuto.Checked)
                {
                    if (schemaNumSaisieQte.Value < 1 || schemaNumSaisieQte.Value > 1000000)
                    {
                        new VCtrlHotSpot(schemaNumSaisieQte, MessageSaisieIncorrecte);
                        retour = false;
                    }
                }
                // A locked price must be nonzero; an unlocked price is always 0 since its lock
                // handler sets it so.
                if (vbVerrouPA.Checked && schemaNumUpDownPA.Value == 0)
                {
                    new VCtrlHotSpot(schemaNumUpDownPA, MessageSaisieIncorrecte);
                    retour = false;
                }
                if (vbVerrouPv.Checked && schemaNumUpDownPV.Value == 0)
                {
                    new VCtrlHotSpot(schemaNumUpDownPV, MessageSaisieIncorrecte);
                    retour = false;
                }
            }
            else
            {
                new VCtrlHotSpot(controlCodeBarres, MessageContenuManquant);
                retour = false;
            }

            _Valide = false;

            return retour;
        }
        /// <summary>
        /// Enregistrement du code barres
        /// </summary>
        private void RecordCB()
        {
            string code = controlCodeBarres.Text;

            Instruction ins;

            // Three cases: a new code with no header yet uses the DatasRec instruction, a new code
            // under a known header uses Add.RecCode with that reference, and an edited row uses
            // Update.RecCode with its row reference.
            if (_RefCodeBarres == "")
            {
                if (_DatasRec.Reference == "")
                    ins = _DatasRec.GetInstructionAdd(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), schemaNumUpDownPA.Value, schemaNumUpDownPV.Value);
                else
                    ins = Add.RecCode(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), schemaNumUpDownPA.Value, schemaNumUpDownPV.Value, _DatasRec.Reference);

                // Only adds are counted in the comparison: the code and its quantity go into
                // _CompareX in the background, and the result is shown in compare1 when the task
                // completes.
                SGBDM.Action(FindForm(),

                    delegate (ContexteFrontEnd c)
                    {
                        _CompareX.AddCodeBarre(c, code.Trim(), Convert.ToInt32(schemaNumSaisieQte.Value));
                    },
                    delegate (Traitment t) { compare1.CompareX = _CompareX; }
                    );
                
            }
            else
                ins = GestionBase.Update.RecCode(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), schemaNumUpDownPA.Value, schemaNumUpDownPV.Value, _DatasRec.Reference, _RefCodeBarres);
            

            SGBDM.SendToReplicateur(this, LoadPack.Translate("Ajout du code barres à la réception"), ApresSauvegardeCB, DalvaFen.Constantes.JobTypes.JobMAJDonnees, ins);
        }
        /// <summary>
        /// Callback sur sauvegarde
        /// </summary>
        private void ApresSauvegardeCB(RepMessage Message)
        {
            if (Message.AnswerCode == RepAnswerCode.OK)
            {
                // On success the replicator's StrErr carries an XML list of the internal numbers
                // it created.
                NoReturns rep = TemplateObjet.SerializableXml<NoReturns>.LoadFromXML(Message.StrErr);

                // Si le no interne de l'entrecbar est vide, c'est que nous venons d'insérer un codex, donc il faut l'affecter à cette saisie pour ne pas dupliquer cette entête à chaque save
                if (_DatasRec.Reference == "" && rep.ListReturn.Count > 0)
                    _DatasRec.Reference = rep.ReturnNo_Interne("entrecbar");

                // From now on the list shows only this header's rows, with the same article and
                // quarantine conditions as in the constructor.
                browseCb.SqlAddWhere = string.Format("r.no_entrecbar = '{0}' AND ({1} OR c.type IS NULL) AND r.quarantaine = 0", _DatasRec.Reference, DalvaFen.ConditionCode.RetourWhereArticle("c"));

                string No_Interne = rep.ReturnNo_Interne("reccode");
                // The list is reloaded with the new reccode number passed to GeneListe.
                browseCb.GeneListe(No_Interne);
                _RefCodeBarres = "";
                // The header can be edited only after at least one successful save under it.
                vButtonEntModif.Enabled = true;
                ReInitCBFields();
            }
            else
                WritingResult(Message);
        }
        #endregion

        /// <summary>
        /// The price lock buttons are left as they are; only the values return to their defaults:
        /// empty code, quantity 1, both prices 0.
        /// </summary>
        private void ReInitCBFields()
        {
            controlCodeBarres.Text = "";
            controlCodeBarres.Focus();
            schemaNumSaisieQte.Value = 1;
            schemaNumUpDownPA.Value = 0;
            schemaNumUpDownPV.Value = 0;
        }

        private void vButtonEntModif_Click(object sender, EventArgs e)
        {
            vPanelEnteteFields.Enabled = true;
            vButtonEntSave.Enabled = true;
            // Code entry is disabled while the header is open for editing and is enabled again by
            // ModifEntete.
            vPanelSaisieCB.Enabled = false;
        }

        private void vButtonEntSave_Click(object sender, EventArgs e)
        {
            bool retour = true;

            if (schemaTextBoxLib.Text == "")
            {
                new VCtrlHotSpot(schemaTextBoxLib, MessageContenuManquant);
                retour = false;
            }
            // A date before the year 1800 is treated as missing.
            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, MessageContenuManquant);
                retour = false;
            }

            // All three checks run before the result is tested, so each failing field is flagged.
            if (!AvRechFileMagasin.CheckMustExist(true))
                retour = false;

            if (retour)
            {
                vPanelEnteteFields.Enabled = false;
                vButtonEntSave.Enabled = false;
                ModifEntete();
            }
        }

        private void ModifEntete()
        {
            _DatasRec.Coeff = schemaNumUpDownCoef.Value;
            _DatasRec.Date = avDate.Date;
            _DatasRec.Libelle = schemaTextBoxLib.Text;
            _DatasRec.No_Collection = AvRechFileCollection.Choix;
            _DatasRec.No_Magasin = AvRechFileMagasin.Choix;
            _DatasRec.Type = (OpRec)vComboBoxTypeRec.SelectedItem;

            vPanelSaisieCB.Enabled = true;
            controlCodeBarres.Focus();

            // The header update is sent with WritingResult as callback, so a failed answer raises
            // a RepException.
            Instruction ins = _DatasRec.GetInstructionUpdate();
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Mise à jour de l'entête"), WritingResult, DalvaFen.Constantes.JobTypes.JobMAJDonnees, ins);

            // Une fois l'entête validee, je verrouille de suite les prix pour les prochaines saisies
            vbVerrouPA.Verification = false;
            // After the header is saved both price locks are forced on with Verification off and
            // then disabled; checking them runs the CheckedChanged handlers, which enable the
            // price fields, so later codes need nonzero prices and the automatic-record path stays
            // closed.
            vbVerrouPA.Checked = true;
            vbVerrouPA.Enabled = false;

            vbVerrouPv.Verification = false;
            vbVerrouPv.Checked = true;
            vbVerrouPv.Enabled = false;
        }

        private void AskMaJReception()
        {
            // Only a header that has been saved is updated; the task is shown against the owner of
            // this form's owner.
            if (_DatasRec.Reference != "")
            {
                Traitment Task = new Traitment();
                Task.TraitmentProc += updateEntete_TraitmentProc;
                Task.TraitmentComplete += updateEntete_TraitmentComplete;
                Task.BeginExecute(FindForm().Owner.Owner);
            }
        }

        private void updateEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // Resets the maj field of the entrecbar row to 0.
            SGBDM.SendToReplicateur(Source, new InstUpdateNoInterne("entrecbar", new Field("maj", 0), _DatasRec.Reference));
        }

        private void updateEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null && _DatasRec.ToRefresh != null)
            {
                _DatasRec.ToRefresh.browseRec.GeneListe();

                // The last argument is true for every reception type except Retour and
                // RetourCalibre.
                _DatasRec.ToRefresh.AskForMAJ(ListeSaisie.ListeSaisieType.Reception, _DatasRec.Reference, _DatasRec.Type != OpRec.Retour && _DatasRec.Type != OpRec.RetourCalibre);
            }
        }

        #region gestion de la fermeture du formulaire
        private void vButtonFermer_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void SaisieReception_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is never cancelled here; the header update runs as its own task.
            AskMaJReception();
        }
        #endregion

        #region Gestion des verrouillages prix

        private void vbVerrouPA_CheckedChanged(object sender, EventArgs e)
        {
            // Validation on the price field is off while its lock changes and focus moves to the
            // barcode, and is turned back on at the end.
            this.schemaNumUpDownPA.CausesValidation = false;

            // Unlocking zeroes the price and disables the field; locking enables it for entry.
            if (!vbVerrouPA.Checked)
            {
                schemaNumUpDownPA.Enabled = false;
                schemaNumUpDownPA.Value = 0;
            }
            else
                schemaNumUpDownPA.Enabled = true;

            controlCodeBarres.Focus();

            this.schemaNumUpDownPA.CausesValidation = true;
        }

        private void vbVerrouPv_CheckedChanged(object sender, EventArgs e)
        {
            this.schemaNumUpDownPV.CausesValidation = false;

            if (!vbVerrouPv.Checked)
            {
                schemaNumUpDownPV.Enabled = false;
                schemaNumUpDownPV.Value = 0;
            }
            else
                schemaNumUpDownPV.Enabled = true;

            controlCodeBarres.Focus();

            this.schemaNumUpDownPV.CausesValidation = true;
        }

        #endregion


        /// <summary>
        /// Rebuilds the comparison from scratch: linked orders are loaded first, each number
        /// converted to Int64, then the codes already recorded under the header are added; compare1
        /// gets the new object when the task completes.
        /// </summary>
        private void releadControl()
        {
            SGBDM.Action(FindForm(), delegate (ContexteFrontEnd c)
                         {
                             _CompareX = new CompareX();
                             if (_DatasRec.CdesLiees.Count > 0)
                             {
                                 var test = _DatasRec.CdesLiees.Select(i => Convert.ToInt64(i)).ToList();

                                 _CompareX.LoadBonsCde(c, test);
                             }

                             if (_DatasRec.Reference != "")
                             {
                                 _CompareX.AddCodeBarresCde(c, Convert.ToInt64(_DatasRec.Reference));
                             }

                         },
                         delegate (Traitment t) { compare1.CompareX = _CompareX; });
        }

        private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The comparison is reloaded each time its tab is opened, so it includes codes saved
            // since the last load.
            if (vTabControl1.SelectedTab == vTabControl)
            {
                releadControl();
            }
        }
    }
}
