/*
 * Lets a user find a client by barcode or by name, first name and postal code, shows that client
 * in the embedded browser, and returns a member number. Tab or Enter in vClient sends a query to
 * QueVeuxTuTA. Its completion handler then opens an ambiguity list, loads the single match through
 * _RechercheInfo, or flags the field. _RechercheInfo reloads the member's cards, keeps the first
 * as the current card and calls UpdateIU to rebuild the HTML page. The list, create and modify
 * buttons feed the same _RechercheInfo path, and Selectionner closes with DialogResult.OK and Ret
 * set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LienSGBDM;
using evroBex;
using TemplateRecord;
using TemplateRecord.Statique;
using Ventes.HtmlFormat;
using Listes;
using Parametre;

namespace Ventes.GestionVente
{
    public partial class AideClientNF525 : ObnoTor.VForm
    {
        /// <summary>
        /// All cards loaded for the current member number; UpdateIU writes one card section per
        /// entry.
        /// </summary>
        private List<torbeZo.MetierCarteClient> _MetierCarteClients = new List<torbeZo.MetierCarteClient>();
        /// <summary>
        /// Current card, the first one loaded; Select and Modify act only while it is a member.
        /// </summary>
        private torbeZo.MetierCarteClient _MetierCarteClient = null;
        private evroBex.MetierJourneeVente _MetierJourneeVente = null;
        private evroBex.MetierDebit _MetierDebit = null;

        private PhaseDeVente? _PhaseDeVente = null;

        private HTMLReglement _HTMLReglement = new HTMLReglement();
        private HTMLCarte _HTMLCarte = new HTMLCarte();

        private HTMLClient _HTMLClient = new HTMLClient(false);
        private HTMLBons _HTMLBons = new HTMLBons();

        /// <summary>
        /// Member number handed back to the caller; it stays empty until a load is started or
        /// Select is pressed.
        /// </summary>
        public String Ret = "";



        /// <summary>
        /// Only this constructor leaves _MetierJourneeVente null, so a search typed in vClient
        /// needs the three-argument constructor, which sets it.
        /// </summary>
        public AideClientNF525()
        {
            InitializeComponent();
            vClient.Visible = true;
            vBClient.Visible = true;
        }


        /// <summary>
        /// Pre-selects the debit's card when the debit belongs to a member, so UpdateIU can show
        /// that client before any search. The card list stays empty, so only the client section
        /// appears.
        /// </summary>
        public AideClientNF525(evroBex.MetierDebit MetierDebit, evroBex.MetierJourneeVente MetierJourneeVente, PhaseDeVente PhaseDeVente)
            :this()
        {
            if (MetierDebit != null && MetierDebit.IsMembre())
            {
                _MetierCarteClient = MetierDebit.MetierCarteClient;
            }

            _MetierDebit = MetierDebit;
            _MetierJourneeVente = MetierJourneeVente;
            _PhaseDeVente = PhaseDeVente;
        }


        public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            // Skips the database-backed rendering while the form is shown in the designer.
            if (Params.DesignMode)
                return;
            base.UpdateIU(UserConfort);

            MiniHtmlWriter HTMLWriter = new MiniHtmlWriter();

            // Nothing is rendered without a member card, so the browser keeps whatever it last
            // showed.
            if (_MetierCarteClient != null && _MetierCarteClient.IsMembre())
            {
                HTMLWriter.Titre = String.Format("{0} {1}", _MetierCarteClient.GetMembreNom(), _MetierCarteClient.GetMembrePrenom());
                HTMLWriter.Body.AddRange(_HTMLClient.Generation(_MetierCarteClient));

                // Card and payment sections need both loaded cards and a debit; the style sheets
                // are added only when cards were loaded.
                if (this._MetierCarteClients.Count > 0)
                {
                    if (this._MetierDebit != null)
                    {
                       
                        foreach (torbeZo.MetierCarteClient LaCarte in this._MetierCarteClients)
                        {
                    
                                HTMLWriter.Body.AddRange(_HTMLCarte.Generation(this._MetierDebit, LaCarte));
                        }
                        HTMLWriter.Body.AddRange(_HTMLReglement.Generation(this._MetierDebit));
                    }
                    _HTMLClient.AddCSS(HTMLWriter.CSS);
                    _HTMLCarte.AddCSS(HTMLWriter.CSS);
                    _HTMLReglement.AddCSS(HTMLWriter.CSS);
                    _HTMLBons.AddCSS(HTMLWriter.CSS);
                }

                // Assigning DocumentText replaces the whole page rather than appending to it.
                webBrowser1.DocumentText = HTMLWriter.GenerationHtml();
            }
        }


        private void vAnnule_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void vSelect_Click(object sender, System.EventArgs e)
        {
            // Does nothing unless a member card is current; Ret then comes from the card and is
            // null if the card has no member number.
            if (_MetierCarteClient != null && _MetierCarteClient.IsMembre())
            {
                DialogResult = DialogResult.OK;
                this.Ret = _MetierCarteClient.GetCarteClientNoMembre()?.ToString();
                Close();
            }
        }

        /// <summary>
        /// Completion callback of QueVeuxTu.Rechercher; ContextReturnData carries the finished
        /// query. A run that ends with Error set leaves the form unchanged. More than one match
        /// opens the ambiguity list, exactly one loads that member, and none marks vClient with an
        /// error.
        /// </summary>
        private void _Traitment_TraitmentComplete_Add(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                LectureCodeBarres.QueVeuxTuTA QueVeuxTu = (LectureCodeBarres.QueVeuxTuTA)Source.ContextReturnData;
                if (QueVeuxTu.Informations.Count > 1)
                {
                    LectureCodeBarres.Ambiguite frmAmbiguite = new LectureCodeBarres.Ambiguite(QueVeuxTu.Informations);
                    frmAmbiguite.EventSelect += delegate (object sender, piu_GestionStock.EventArgsSelect e)
                    {
                        // The chosen line's member number goes through the same load as a single
                        // match.
                        piu_GestionStock.QueVeuxTu.RetourClient infoSelect = (piu_GestionStock.QueVeuxTu.RetourClient)e.Parametre;
                        _RechercheInfo(infoSelect.No_Membre.ToString());
                    };
                    Source.CloseProgressWindow();
                    frmAmbiguite.ApresParentReactive += delegate (object sender, EventArgs e)
                    {
                        vClient.Focus();
                        // Alt+R is the mnemonic of the "&Recherche d'un client" label, which moves
                        // focus to the search field once the list form closes.
                        SendKeys.Send("%r");
                    };
                    frmAmbiguite.ShowOwned(this.FindForm());
                    QueVeuxTu._Control.Focus();
                    return;

                }
                else if (QueVeuxTu.Informations.Count == 1)
                {
                    piu_GestionStock.QueVeuxTu.RetourClient Element = (piu_GestionStock.QueVeuxTu.RetourClient)QueVeuxTu.Informations[0];
                    _RechercheInfo(Element.No_Membre.ToString());
                    return;
                }
                QueVeuxTu._Control.Focus();
                // Zero matches: an error hot spot is attached to vClient and Modifier is disabled,
                // as no client was found.
                ObnoTor.VCtrlHotSpot HotSpotClient = new ObnoTor.VCtrlHotSpot(vClient, new logger.FENBEZO_Error(150995094));
                vModifier.Enabled = false;
            }
        }

        /// <summary>
        /// Loads the member's cards in two steps: the first delegate runs the query with a database
        /// context and the second applies the result to the form. No_Membre must hold digits, since
        /// Convert.ToInt64 parses it. An empty result clears the current card and the search text.
        /// </summary>
        private void _RechercheInfo(String No_Membre)
        {
            List<torbeZo.MetierCarteClient> MetierCarteClients = new List<torbeZo.MetierCarteClient>();
            SGBDM.Action(this.FindForm(),
            delegate (ContexteFrontEnd c)
            {
                MetierCarteClients = torbeZo.MetierCarteClient.LoadFromCarteClient(c,
                                        null, Convert.ToInt64(No_Membre), null, (string)null, (string)null);
            },
            delegate (DesignProgress.Traitment t)
            {
                _MetierCarteClients = MetierCarteClients;
                if (MetierCarteClients.Count > 0)
                {
                    _MetierCarteClient = MetierCarteClients[0];
                    vClient.Text = String.Format("{0} {1}", _MetierCarteClient.GetMembreNom(), _MetierCarteClient.GetMembrePrenom());
                }
                else
                {
                    _MetierCarteClient = null;
                    vClient.Text = "";
                }
                // Redraws the browser from the new current card and card list.
                this.UpdateIU(null);
                vClient.Focus();
            });
            // These run after SGBDM.Action returns, whatever the load finds, so Ret holds the
            // requested number even when no card matched.
            vModifier.Enabled = true;
            this.Ret = No_Membre;
        }




        private void vCreer_Click(object sender, EventArgs e)
        {
            // An empty member number opens the client form in creation mode.
            OpenClient("");
        }

        private void vModifier_Click(object sender, EventArgs e)
        {
            if (_MetierCarteClient != null && _MetierCarteClient.IsMembre())
            {
                OpenClient(_MetierCarteClient.GetCarteClientNoMembre()?.ToString());
            }
        }

        /// <summary>
        /// Opens the client edit form owned by this dialog. When that form closes after its record
        /// was validated, its active reference is reloaded here, so a newly created or edited
        /// client becomes current.
        /// </summary>
        private void OpenClient(String no_membre)
        {
            SendKeys.Flush();//pour éliminer les entrées dans la file d'attente
            IBrowseRecordFormTemplate _Formulaire = new Clients.ClientsModif();
            ObnoTor.VForm frmForm = _Formulaire.CreateRecordWindow(this.FindForm());
            frmForm.Owner = this.FindForm();
            frmForm.ApresParentReactive += delegate (object sender, EventArgs e)
            {
                if (_Formulaire.GetIfRecordValidated())
                {
                    this._RechercheInfo(_Formulaire.GetActiveReference().ToString());
                }
            };
            // The closing handler is attached before LoadData, so it is in place when the form
            // later closes.
            _Formulaire.LoadData(no_membre, false, "");
        }

        private void vBClient_Click(object sender, System.EventArgs e)
        {
            SendKeys.Flush();//pour éliminer les entrées dans la file d'attente
            // Creates the client list from its type name at run time, so the Clients assembly must
            // be loadable and the type must derive from Templates.ManagingParent.
            Templates.ManagingParent myBox = (Templates.ManagingParent)Activator.CreateInstance(Type.GetType("Clients.ListeClients, Clients"));
            myBox.Owner = this.FindForm();
            myBox.OnSelect += new Templates.ManagingParent.SelectEventHandler(myBox_OnSelect);
            myBox.ApresParentReactive += delegate (object s, EventArgs arg) { vBClient.Focus(); };
            myBox.ShowOwned();
        }

        private void myBox_OnSelect(object source, BrowseEventDataArgs e)
        {
            // The selected value is passed on as a member number and must therefore be numeric.
            this._RechercheInfo(e.ChampDeSelection.ToString());
        }

        /// <summary>
        /// Empty or blank text does nothing. All-digit text is treated as a barcode, and any other
        /// text as name, first name and postal code words. Both queries are prefixed with the
        /// client query type and separator, and are scoped to the store of the sales day.
        /// </summary>
        private void vClient_PressTabKey(object sender, VegaControl.VTextBox.EventArgTab e)
        {
            if (vClient.Text.Trim().Length > 0)
            {
                if (TemplateObjet.API.FormatString.IsNumeric(vClient.Text.Trim()))
                {
                    String codeBarre = vClient.Text.Trim();

                    if (Parametre.CurrentUser.Params.LocalComportement.ParamCodeBarres.VerifeCle)
                    {
                        // With key checking on, a wrong EAN-13 check digit stops the search. The
                        // message carries the key computed from all digits but the last: for a
                        // 13-digit code, it comes from the first 12.
                        if (!TemplateObjet.API.Ean13.VerificationKey(codeBarre))
                        {
                            ObnoTor.VCtrlHotSpot HotSpotEAN13 = new ObnoTor.VCtrlHotSpot(vClient, new logger.FENBEZO_Error(150994960, TemplateObjet.API.Ean13.CalCulKey(codeBarre.Substring(0, codeBarre.Length - 1)).ToString()));
                            vModifier.Enabled = false;
                            vClient.Focus();
                            return;
                        }
                    }

                    LectureCodeBarres.QueVeuxTuTA QueVeuxTu = new LectureCodeBarres.QueVeuxTuTA();
                    QueVeuxTu.No_Magasin = _MetierJourneeVente.GetEntVteNoMagasin().ToString();
                    QueVeuxTu.Rechercher(this, new DesignProgress.Traitment.TraitmentCompleteEventHandler(this._Traitment_TraitmentComplete_Add), QueVeuxTu.Client.ToString() + QueVeuxTu.Separateur.ToString() + codeBarre);
                }
                else//Recherche par nom / prénom et code postale
                {
                    LectureCodeBarres.QueVeuxTuTA QueVeuxTu = new LectureCodeBarres.QueVeuxTuTA();
                    QueVeuxTu.No_Magasin = _MetierJourneeVente.GetEntVteNoMagasin().ToString();
                    QueVeuxTu.Rechercher(this, new DesignProgress.Traitment.TraitmentCompleteEventHandler(this._Traitment_TraitmentComplete_Add), QueVeuxTu.Client.ToString() + QueVeuxTu.Separateur.ToString() + vClient.Text.Trim());
                }
            }
        }

        private void vClient_PressTabEnter(object sender, VegaControl.VTextBox.EventArgTab e)
        {
            // Enter runs the same search as Tab.
            vClient_PressTabKey(sender, e);
        }
    }
}
