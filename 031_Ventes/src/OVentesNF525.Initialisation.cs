/*
 * Runs the sales screen for one debit. The constructor refuses to build without a default tax,
 * then prepares the status icons and row styles. Tab and search handlers on the debit-number,
 * cashier and search fields either pass typed commands to Add or load, create or continue a debit.
 * Database work goes through SGBDM.Action: one lambda receives a ContexteFrontEnd, and a second
 * lambda applies the results to the window. _MetierDebit holds the current debit, and the list
 * display, the customer-display queue, the HTML panel and the totals all read it. AfficheDebit
 * redraws all views from it, and the total setters keep TotalDebit equal to detail minus payments.
 */
using ObnoTor;
using AvSaisie.Lieur;
using AvTextBox;
using Clients;
using GestionVte.Tactile;
using ImpressionDirect.Afficheur;
using static ImpressionDirect.ParamIDirect;
using Listes;
using piu_ChangePrices;
using DalvaFen;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;
using Ventes.HtmlFormat;
using LienSGBDM;
using logger;
using LoadResources;
using evroBex;

namespace Ventes
{
    public partial class OVentesNF525 : IOVentesNF525
    {
        internal LienSGBDM.ContexteFrontEnd parametreOnly = new LienSGBDM.ContexteFrontEnd((ProgressTraitment)null);
        public string FinTransaction = "FT";

        /// <summary>
        /// Packed debit number: the low 14 bits hold the exercise and the higher bits hold the
        /// sequence number. It stays at 1 until InitNewDebit stores the result of CalculMaxDebit.
        /// </summary>
        long _MaxNDebit = 1;

        /// <summary>
        /// HTML section generators kept for the object's lifetime and reused by InformationHtml on
        /// every refresh.
        /// </summary>
        HTMLVendeur _HTMLVendeur = new HTMLVendeur();
        HTMLClient _HTMLClient = new HTMLClient(true);
        HTMLCodeDebit _HTMLCodeDebit = new HTMLCodeDebit();
        HTMLCarte _HTMLCarte = new HTMLCarte();
        HTMLAlerte _HTMLAlerte = new HTMLAlerte();
        HTMLReglement _HTMLReglement = new HTMLReglement();
        HTMLBons _HTMLBons = new HTMLBons();


        /// <summary>
        /// Guards the detail, payment and debit total fields together, so a setter never leaves
        /// TotalDebit computed from one old and one new value.
        /// </summary>
        private readonly Object _Mutex = new Object();

        /// <summary>
        /// Icon list for the row styles; images are added in the constructor so that index 0 is the
        /// OK icon and index 1 the error icon.
        /// </summary>
        ImageList _ImageList = new ImageList();

        #region Couleurs des lignes

        /// <summary>
        /// Two list-row styles that differ only in ImageIndex, pointing into _ImageList.
        /// </summary>
        BStyle _bErr = new BStyle();
        BStyle _bOk = new BStyle();
        #endregion

        private Dictionary<string, int> _DicStock = new Dictionary<string, int>();

        /// <summary>
        /// Seller number preset into the cashier field when AutoVendeur is on.
        /// </summary>
        private string _No_Vendeur = "";

        private string _VendeurName = "";


        /// <summary>
        /// permet d'avoir une edit box de quantité
        /// </summary>
        internal EditBoxQte _EditBoxQte = new EditBoxQte();


        /// <summary>
        /// Throws before any UI setup when no default tax is configured, so an instance never
        /// exists without one.
        /// </summary>
        public OVentesNF525()
        {
            if (ParamVente.OptionVente.TaxeVenteDefaut == "")
                throw new FENBEZO_Exception(150994989, new object[] { LoadPack.Translate("la taxe par défaut") });


            _ImageList.ColorDepth = ColorDepth.Depth32Bit;
            _ImageList.ImageSize = new Size(32, 32);
            _ImageList.TransparentColor = Color.Transparent;
            // Insertion order matters: _bOk uses ImageIndex 0 and _bErr uses ImageIndex 1.
            _ImageList.Images.Add(LoadPack.Images("MiseJourOK"));
            _ImageList.Images.Add(LoadPack.Images("MiseJourErr"));


            _bErr.BackColor = Color.White;
            _bErr.CadreColor = Color.Black;
            _bErr.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _bErr.ForeColor = SystemColors.ControlText;
            _bErr.IconPackImg = null;
            _bErr.IconSize = 32;
            _bErr.ImageIndex = 1;
            _bErr.SelectBackColor = SystemColors.Highlight;
            _bErr.SelectFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _bErr.SelectForeColor = SystemColors.ControlText;


            _bOk.BackColor = Color.White;
            _bOk.CadreColor = Color.Black;
            _bOk.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _bOk.ForeColor = SystemColors.ControlText;
            _bOk.IconPackImg = null;
            _bOk.IconSize = 32;
            _bOk.ImageIndex = 0;
            _bOk.SelectBackColor = SystemColors.Highlight;
            _bOk.SelectFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _bOk.SelectForeColor = SystemColors.ControlText;
        }




        #region le focus passe dans la liste
        /// <summary>
        /// With text in the search field, Tab consumes the text as an item request through Add.
        /// With an empty field, it moves the detail list's column selection to the quantity column.
        /// </summary>
        private void ControlRecherche_PressTabKey(object sender, VegaControl.VTextBox.EventArgTab e)
        {

            if (_FenetreVente.ValeurRecherche != "")
            {
                // Cancelling stops the normal Tab focus move, so the caller stays on the search
                // field for the next scan.
                e.Cancel = true;
                string Demande = _FenetreVente.ValeurRecherche;
                // The field is emptied before Add runs, so input arriving during Add starts from a
                // blank field.
                _FenetreVente.ValeurRecherche = "";
                // PAS DE THREAD SINON PB DE SAISIE CODE BARRE
                Add(Demande, (Control)sender, 0);
            }
            else
            {
                _FenetreVente.ListDetvte.ColSelect = _FenetreVente.ListDetvte.Qte.PosIndex;
            }

            // Processes pending window messages, including queued keystrokes, before the handler
            // returns.
            SendKeys.Flush();
        }
        #endregion

        #region Etablissement du caissier et du vendeur
        /// <summary>
        /// Treats cashier-field text as a command only in two cases: 'v' or 'V' followed by an
        /// integer, or text starting with '*'. For example "V12" gives "12", which is an integer,
        /// so Add receives the original "V12". "Vx" and plain names are left for the normal lookup.
        /// </summary>
        private void ControlCaissier_RecherchebKey(object sender, EventArgs e)
        {
            // Skipped in the designer, where there is no live sale.
            if (Parametre.Params.DesignMode)
                return;


            if (_FenetreVente.ControlCaissier.Text != "" && _FenetreVente.ControlCaissier.Text.ToLower()[0] == 'v')
            {
                // Only the lowercased copy is tested; the text passed to Add keeps its original
                // case.
                if (FormatString.IsEntier(_FenetreVente.ControlCaissier.Text.ToLower().Substring(1)))
                {
                    string Demande = _FenetreVente.ControlCaissier.Text;
                    _FenetreVente.ControlCaissier.Text = "";
                    Add(Demande, (Control)sender, 0);
                    SendKeys.Flush();
                }
            }
            else if (_FenetreVente.ControlCaissier.Text != "" && _FenetreVente.ControlCaissier.Text[0] == '*')
            {
                string Demande = _FenetreVente.ControlCaissier.Text;
                _FenetreVente.ControlCaissier.Text = "";
                Add(Demande, (Control)sender, 0);
                SendKeys.Flush();
            }
        }
        #endregion

        #region Phase 1 : Changement de No de débit
        /// <summary>
        /// Tab on the debit-number field: a "*#" prefix is a command for Add. Otherwise the
        /// validated number is compared with _MaxNDebit to choose between loading an existing
        /// debit, creating a new one, or continuing the current new one.
        /// </summary>
        private void ControlNDebit_PressTabKey(object sender, VegaControl.VTextBox.EventArgTab e)
        {
            e.Cancel = true;
            // The length test keeps Substring(0, 2) from throwing on one-character input.
            if (_FenetreVente.ControlNDebit.Text.Length > 1 && _FenetreVente.ControlNDebit.Text.Substring(0, 2) == "*#")
            {
                e.Cancel = true;
                string Demande = _FenetreVente.ControlNDebit.Text;
                _FenetreVente.ControlNDebit.Text = "";
                Add(Demande, (Control)sender, 0);
                return;
            }

            if (_FenetreVente.ControlNDebit.OnValidating())
            {
                var ValeurNDebit = _FenetreVente.ValeurNDebit;

                // Example: _MaxNDebit = (5 << 14) | 3 = 81923 gives exercise 3 and sequence 5.
                var Exercice = _MaxNDebit & 0x003fff;      // 14 premiers bits.
                var ExerciceVente = ValeurNDebit & 0x003fff;

                var NoDebitMax = _MaxNDebit >> 14;
                var NoDebitVente = ValeurNDebit >> 14;

                // A lower sequence or a different exercise means an existing debit. With the
                // maximum 81923, an entry of (4 << 14) | 3 = 65539 has sequence 4 < 5, so it is
                // loaded.
                if (NoDebitVente < NoDebitMax || Exercice != ExerciceVente)
                {
                    _Demande(ValeurNDebit, _FenetreVente.ControlNDebit);
                    _ControlNouveauDebit = false;
                }
                else if (ValeurNDebit >> 14 > NoDebitMax)
                {
                    // A sequence above the current maximum resets the screen to a fresh debit at
                    // the recalculated maximum.
                    InitNewDebit(null, null, false);
                }
                else
                {
                    // The entry equals the maximum in the same exercise, so the sale continues on
                    // the new debit and moves to the cashier step.
                    _ControlNouveauDebit = true;
                    //Validation Auto du Vendeur
                    if (ParamVente.OptionVente.AutoCaissier)
                    {
                        // Without a configured cashier number the error is only logged, and the
                        // sale does not start.
                        if (ParamVente.OptionVente.No_Caissier == "" || ParamVente.OptionVente.No_Caissier == null)
                        {
                            ULog.AppLog.Error(new FENBEZO_Exception(0x20000B4, new object[] { }));
                        }
                        else
                            DebutDeLaVente(Convert.ToInt64(ParamVente.OptionVente.No_Caissier));
                    }
                    else
                    {
                        // Manual cashier entry: the phase changes to CodeCassier and focus goes to
                        // the emptied cashier field.
                        _FenetreVente.ControlCaissier.Enabled = true;
                        _FenetreVente.ValeurCaissier = "";
                        _PhaseDeVente = PhaseDeVente.CodeCassier;
                        _FenetreVente.ChangementDePhase(_PhaseDeVente);
                        _FenetreVente.ControlCaissier.Focus();
                        _FenetreVente.TotalDebit = StringTotal();

                        if (ParamVente.OptionVente.AutoVendeur)
                        {
                            // Presets the seller and sets _PullsRecherche, which other parts of
                            // the class read.
                            _FenetreVente.ControlCaissier.Choix = _No_Vendeur.ToString();
                            _PullsRecherche = true;
                        }

                    }
                }
            }
            else
            {
                // On failed validation debit 0 is requested; whatever the load returns, the
                // completion handler puts _MaxNDebit back into the field.
                _ControlNouveauDebit = false;
                long v1 = 0;
                _Demande(v1, _FenetreVente.ControlNDebit);
            }

            SendKeys.Flush();
        }
        #endregion

        #region Chargement du débit
        /// <summary>
        /// Loads the requested debit. _MetierDebit is replaced only when the load returns a debit;
        /// in every case the field is reset to _MaxNDebit and focused.
        /// </summary>
        private void _Demande(long Demande, Control Control)
        {
            MetierDebit metierdebit = null;

            SGBDM.Action(_FenetreVente.GetForm(),
                (LienSGBDM.ContexteFrontEnd c) =>
                {
                    metierdebit = _MetierJourneeVente.LoadNDebit(c, Demande);
                },
                (t) =>
                {
                    if (metierdebit != null)
                    {
                        _MetierDebit = metierdebit;
                        // Drops customer-display lines queued for the previous debit, so they are
                        // not shown after the switch.
                        if (GestionAfficheur.AfficheurEnCours.QueueVente.Count > 0)
                            GestionAfficheur.AfficheurEnCours.QueueVente.Clear();
                        _FenetreVente.ControlNDebit.Enabled = true;
                        AfficheDebit();
                    }
                    _FenetreVente.ValeurNDebit = _MaxNDebit;
                    _FenetreVente.ControlNDebit.Focus();
                },
                null);
        }
        #endregion

        #region Création d'un nouveau débit
        /// <summary>
        /// Resets the screen in one of three modes. No_LigVte loads a debit from that line, as a
        /// clone when Clone is true. No_Caissier starts a sale for that cashier. With neither, the
        /// screen waits for a debit number. The maximum is always recalculated after any load.
        /// </summary>
        public void InitNewDebit(long? No_Caissier = null, long? No_LigVte = null, bool Clone = false, string Libelle = "", Control Control=null)
        {
            _ControlNouveauDebit = false;
            long max = 0;

            MetierDebit metierdebit = null;

            SGBDM.Action(_FenetreVente.GetForm(),
                (LienSGBDM.ContexteFrontEnd c) =>
                {
                    if (No_LigVte != null)
                    {
                        // When cloning, the sales day is replaced by the one attached to the
                        // returned debit, so the CalculMaxDebit call below runs against it.
                        metierdebit =_MetierJourneeVente.LoadCloneDebit(c, No_LigVte.Value, Clone,Libelle); 
                        if (Clone)
                            _MetierJourneeVente = metierdebit.MetierJourneeVente;
                    }
                    max = _MetierJourneeVente.CalculMaxDebit(c);
                },
                (t) =>
                {
                    _MaxNDebit = max;

                    // The current debit is cleared before the window is reset; the No_LigVte
                    // branch sets it again further down.
                    _MetierDebit = null;
                    if (GestionAfficheur.AfficheurEnCours.QueueVente.Count > 0)
                        GestionAfficheur.AfficheurEnCours.QueueVente.Clear();
                    _FenetreVente.ControlRecherche.Enabled = false;
                    _FenetreVente.ControlCaissier.Enabled = false;
                    _FenetreVente.ControlCaissier.ResetObject();
                    _FenetreVente.ListDetvte.Items.Clear();
                    _FenetreVente.ListReglement.Items.Clear();
                    _FenetreVente.ValeurNDebit = _MaxNDebit;
                    _FenetreVente.ValeurCaissier = "";
                    _FenetreVente.InitNewDebit(_MaxNDebit);
                    _FenetreVente.ListDetvte.SaisieBox = false;
                    _FenetreVente.ListReglement.SaisieBox = false;

                    _PhaseDeVente = PhaseDeVente.EnAttente;
                    if(_FenetreVente.Diaporama!=null)
                        _FenetreVente.Diaporama.NoDiaporama = 0;

                    GestionAfficheur.AfficheurEnCours.ModeVente = false;
                    // Reloads the touch keyboard layouts for the fresh screen.
                    ParamVente_ChangementDeClavier(_FenetreVente.GetForm(), EventArgs.Empty);

                    _FenetreVente.TotalDebit = StringTotal();

                    if (No_LigVte != null)
                    {
                        if (Clone)
                        {
                            // For a clone, input starts at once and the method returns early,
                            // skipping ChangementDePhase and AfficheDebit below.
                            ActiveSaisieVente(metierdebit);
                            return;
                        }
                        else
                        {
                            _MetierDebit = metierdebit;
                            _FenetreVente.ControlNDebit.Focus();
                        }
                    }
                    else if (No_Caissier != null)
                    {
                        // A sale started directly for a cashier locks the debit-number entry and
                        // the debit list search.
                        _FenetreVente.ControlNDebit.Enabled = false;
                        _FenetreVente.RechercheParListeDebit.Enabled = false;
                        DebutDeLaVente(No_Caissier.Value);
                    }
                    else
                    {
                        _FenetreVente.ControlNDebit.Enabled = true;
                        _FenetreVente.RechercheParListeDebit.Enabled = true;
                        _FenetreVente.ControlNDebit.Focus();
                        // With focus on the debit-number field, the sent Tab validates the maximum
                        // just placed there, as if the user had pressed it.
                        if (ParamVente.OptionVente.ValiderLeCodeDebit)
                            SendKeys.Send("{Tab}");
                    }

                    _FenetreVente.ChangementDePhase(_PhaseDeVente);
                    AfficheDebit();
                }, (t, e) =>
                {
                    // Returns true only for one specific error when a Control was passed: it marks
                    // that control and closes the sales window. Any other error returns false.
                    if(e is FENBEZO_Exception ee)
                    {
                        if (ee.UError.HexaNoErr == "0x0010000A3" && ee.UError.Titre.Contains("MetierJourneeVente : 7") && Control != null)
                        {
                            new ObnoTor.VCtrlHotSpot(Control, 0x09000089);
                            _FenetreVente.GetForm().Close();
                            return true;
                        }
                    }
                    return false;
                });


        }
        #endregion

        #region Afficheur client
        /// <summary>
        /// Queues one line for the customer display, then the debit total. Clearing the stored
        /// "DonneeVente" first makes _AddAfficheurTotal see no previous total, so the total always
        /// follows the line.
        /// </summary>
        private void _AddAfficheur(MetierDebit.DetVte DetVte)
        {
            if (!_IsAfficheur())
                return;

            GestionAfficheur.AfficheurEnCours.ModeVente = true;
            DonneeVente ligne = new DonneeVente();
            ligne.Qte = DetVte.QT_Vte;
            ligne.Symbole = _MetierJourneeVente.GetSymboleMonnaire();
            ligne.Prix = DetVte.PVS;
            ligne.PrixTotal = DetVte.PVTSaisie;
            ligne.Text = DetVte.FormatDescriptifAfficheur();
            GestionAfficheur.AfficheurEnCours.QueueVente.Enqueue(ligne);

            _MetierDebit.SetVariableLocal("DonneeVente", null);
            _AddAfficheurTotal();
        }

        private void _AddAfficheurTotal()
        {
            if (!_IsAfficheur())
                return;

            // The last total sent is stored on the debit itself, so switching debits does not
            // compare against another debit's display.
            DonneeVente precedent = (DonneeVente)_MetierDebit.GetVariableLocal("DonneeVente");
            GestionAfficheur.AfficheurEnCours.ModeVente = true;

            DonneeVente total = new DonneeVente();
            total.Total = true;
            total.Symbole = _MetierJourneeVente.GetSymboleMonnaire();
            decimal totalDetail = _MetierDebit.GetTotalDetail();
            total.PrixTotal = totalDetail;
            // Example: detail 50 with payments 20 gives a total of 50 and a remainder of 30.
            total.RestTotal = totalDetail - _MetierDebit.GetTotalReg(null);
            total.Text = LoadPack.Translate("Total du debit");

            // N'envoie le total que s'il a changé depuis le dernier affichage
            if (precedent == null || precedent.PrixTotal != total.PrixTotal || precedent.RestTotal != total.RestTotal)
                GestionAfficheur.AfficheurEnCours.QueueVente.Enqueue(total);

            _MetierDebit.SetVariableLocal("DonneeVente", total);
        }

        /// <summary>
        /// Returns false when there is no debit, or for an external or correction debit. Otherwise
        /// it returns true only when a display port with a non-zero port type is configured.
        /// </summary>
        private bool _IsAfficheur()
        {
            if (_MetierDebit == null || _MetierDebit.GetLigVteExterieur() || _MetierDebit.IsCorrection())
                return false;

            // Side effect on every call: a backlog of more than 10 lines is dropped entirely
            // before any new line is queued.
            if (GestionAfficheur.AfficheurEnCours.QueueVente.Count > 10)
                GestionAfficheur.AfficheurEnCours.QueueVente.Clear();

            return OptionIDirect.PortAfficheur != null && OptionIDirect.PortAfficheur.TypeDePort != 0;
        }
        #endregion

        /// <summary>
        /// Switches the option off on the debit, then redraws the screen and sends the new total to
        /// the customer display.
        /// </summary>
        public void RFDesactive()
        {
            if (_MetierDebit == null)
                return;

            _MetierDebit.RFDesactive();
            AfficheDebit();
            _AddAfficheurTotal();
        }

        /// <summary>
        /// Switches the option on with the same refresh sequence as RFDesactive.
        /// </summary>
        public void RFActive()
        {
            if (_MetierDebit == null)
                return;

            _MetierDebit.RFActive();
            AfficheDebit();
            _AddAfficheurTotal();
        }

        /// <summary>
        /// Members only. Opens the client edit window owned by the sales window. The handler is
        /// attached before LoadData, and when the parent is reactivated after editing it re-reads
        /// the referenced client and calls ChangeClient. A missing member number loads with null.
        /// </summary>
        public void ModificationEMail()
        {
            if (!_MetierDebit.IsMembre())
                return;

            ClientsModif clientsModif = new ClientsModif();
            VForm fiche = ((IBrowseRecordFormTemplate)clientsModif).CreateRecordWindow(_FenetreVente.GetForm());
            fiche.Owner = _FenetreVente.GetForm();
            fiche.ApresParentReactive += (sender, e) =>
            {
                IBrowseRecordFormTemplate contenu = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
                ChangeClient(Convert.ToInt64(contenu.GetActiveReference()));
            };

            long? noMembre = _MetierDebit.MetierCarteClient.GetCarteClientNoMembre();
            ((IBrowseRecordFormTemplate)clientsModif).LoadData(noMembre.HasValue ? noMembre.Value.ToString() : null, false, "");
        }

        /// <summary>
        /// Builds the information panel in a fixed order: debit code and cashier, or the seller,
        /// then alerts, vouchers, member, card and payments. With no window or no debit, the panel
        /// is emptied.
        /// </summary>
        internal void InformationHtml()
        {
            if (_FenetreVente != null && _MetierDebit != null)
            {
                MiniHtmlWriter html = new MiniHtmlWriter();
                html.Titre = "Information";

                // An existing debit shows its code and cashier. A new debit shows the seller only
                // when the seller differs from the cashier.
                if (!_MetierDebit.IsCreation())
                {
                    html.Body.AddRange(_HTMLCodeDebit.Generation(_MetierDebit.GetLigVteNDebit().Value, _MetierDebit.GetLigVteDebitEnAttente()));
                    html.Body.AddRange(_HTMLVendeur.Generation(_MetierDebit.GetCaissier()));
                }
                else if (_MetierDebit.GetVendeur().Code_Vendeur != _MetierDebit.GetCaissier().Code_Vendeur)
                {
                    html.Body.AddRange(_HTMLVendeur.Generation(_MetierDebit.GetVendeur()));
                }

                // Each generator adds its CSS to the page before its body is appended.
                _HTMLAlerte.AddCSS(html.CSS);
                html.Body.AddRange(_HTMLAlerte.Generation(_MetierDebit));

                _HTMLBons.AddCSS(html.CSS);
                html.Body.AddRange(_HTMLBons.Generation(_MetierDebit));

                if (_MetierDebit.IsMembre())
                    html.Body.AddRange(_HTMLClient.Generation(_MetierDebit.MetierCarteClient));

                if (_MetierDebit.IsCarte())
                {
                    _HTMLCarte.AddCSS(html.CSS);
                    _HTMLClient.AddCSS(html.CSS);
                    html.Body.AddRange(_HTMLCarte.Generation(_MetierDebit));
                }

                _HTMLReglement.AddCSS(html.CSS);
                html.Body.AddRange(_HTMLReglement.Generation(_MetierDebit));

                _FenetreVente.InfoHtml = html.GenerationHtml();
            }
            else
            {
                _FenetreVente.InfoHtml = "";
            }
        }

        /// <summary>
        /// Formats an amount with the user's decimal count. For example, 2 decimals gives "{0:n2}
        /// {1}", so 12.5 displays as 12.50 followed by the currency symbol.
        /// </summary>
        public string StringTotal()
        {
            string formatMontant = "{0:n" + Parametre.CurrentUser.Params.LocalComportement.TailleDecimal.ToString() + "} {1}";

            // Outside the Vente phase, a non-zero change from the last sale is shown negated under
            // "Précédent rendu" instead of the current total.
            if (_PhaseDeVente != PhaseDeVente.Vente && RenduMonnaies != 0)
                return string.Format("Précédent rendu\n" + formatMontant, -RenduMonnaies, _MetierJourneeVente.GetSymboleMonnaire()).Trim();

            return string.Format(formatMontant, TotalDebit, _MetierJourneeVente.GetSymboleMonnaire());
        }

        /// <summary>
        /// Runs after the detail list is built: it recomputes the totals, clears the modified flag,
        /// and moves focus back to the search field once if a flag requested it.
        /// </summary>
        private void ListDetvte_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            CalculTotalDetail();
            _ModifDetail = false;
            if (_FocusGeneDetail)
                _FenetreVente.ControlRecherche.Focus();
            _FocusGeneDetail = false;
        }

        /// <summary>
        /// Payment list rebuilt: the displayed remaining total is refreshed.
        /// </summary>
        private void ListReglement_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            _FenetreVente.TotalDebit = StringTotal();
        }

        /// <summary>
        /// Redraws the lists, note, cashier field and HTML panel from _MetierDebit. The lock on
        /// this keeps two refreshes from interleaving. With no debit, the lists and all totals are
        /// cleared.
        /// </summary>
        public void AfficheDebit()
        {
            lock (this)
            {
                if (_MetierDebit == null)
                {
                    _FenetreVente.ListDetvte.Liste.Clear();
                    _FenetreVente.ListReglement.Liste.Clear();
                    _FenetreVente.Note = "";
                    TotalDetVte = 0;
                    TotalReg = 0;
                    TotalQte = 0;
                }
                else
                {
                    // Payment totals are recalculated before the lists are bound, so the displayed
                    // totals match the rows.
                    _ReCalculTotalReg(true);
                    MetierDebit.Vendeur caissier = _MetierDebit.GetCaissier();
                    _FenetreVente.ListDetvte.Liste = _MetierDebit.GetDetVtes();
                    _FenetreVente.ListReglement.Liste = _MetierDebit.GetModRegs(false, null);
                    _FenetreVente.Note = _MetierDebit.GetLigVteLibelle();
                    (_FenetreVente.ControlCaissier as AvRechFile).FixeValeur(caissier.No_Vendeur.ToString(),
                        ProcedureFormatage.NomVendeur(Parametre.CurrentUser.Params, null, new string[] { caissier.Code_Vendeur.ToString(), caissier.Nom, caissier.Prenom }));
                }

                // Lists are regenerated on the calling thread, so they are complete before
                // InformationHtml reads the debit.
                _FenetreVente.ListDetvte.GeneListeNonThread();
                _FenetreVente.ListReglement.GeneListeNonThread();
                InformationHtml();
            }
        }

        /// <summary>
        /// Shows the photo of the selected detail line in the slideshow. 0 is assigned when no line
        /// is selected or the line has no photo.
        /// </summary>
        public void LecturePhoto()
        {
            if (!_FenetreVente.Photo)
                return;

            if (_FenetreVente.ListDetvte.SelectValide())
            {
                MetierDebit.DetVte detVte = (MetierDebit.DetVte)_FenetreVente.ListDetvte.ChampDeReference;
                if (detVte.GetNoSequencePhoto().HasValue)
                {
                    try
                    {
                        long noPhoto = detVte.GetNoSequencePhoto().Value;
                        // Assigns only on a change, so moving within the same item does not reset
                        // the slideshow.
                        if (_FenetreVente.Diaporama != null && _FenetreVente.Diaporama.NoDiaporama != noPhoto)
                            _FenetreVente.Diaporama.NoDiaporama = noPhoto;
                    }
                    catch
                    {
                        _FenetreVente.Diaporama.NoDiaporama = 0;
                    }
                }
                else if (_FenetreVente.Diaporama != null)
                {
                    _FenetreVente.Diaporama.NoDiaporama = 0;
                }
            }
            else if (_FenetreVente.Diaporama != null)
            {
                _FenetreVente.Diaporama.NoDiaporama = 0;
            }
        }

        public void MessageCPDoublons()
        {
            MessageBox.Show(_FenetreVente.GetForm(),
                LoadPack.Translate("La carte pré-payée est déjà utilisée dans ce débit"),
                LoadPack.Translate("Carte pré-payée ignorée"),
                MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Starts the Windows on-screen keyboard once and restarts the same Process object if it
        /// has exited. Start failures are logged as warnings instead of being thrown.
        /// </summary>
        public void OpenClavierTactile()
        {
            try
            {
                if (_ProcessClaviers == null)
                {
                    ProcessStartInfo demarrage = new ProcessStartInfo();
                    demarrage.FileName = "osk.exe";
                    // Runs from the user's home folder, built from the HOMEDRIVE and HOMEPATH
                    // environment variables.
                    demarrage.WorkingDirectory = Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%");

                    _ProcessClaviers = new Process();
                    _ProcessClaviers.StartInfo = demarrage;
                    _ProcessClaviers.Start();
                }
                else if (_ProcessClaviers.HasExited)
                {
                    _ProcessClaviers.Start();
                }
            }
            catch (Exception ex)
            {
                ULog.AppLog.Warning(new FENBEZO_Exception(ex, 0x1000030, new object[] { }));
            }
        }

        #region Claviers tactiles
        /// <summary>
        /// Collapses the panels of disabled keyboards first, then reads each enabled layout as XML
        /// from clavierstactile. On completion it stores the keys and sizes and rebuilds both
        /// keyboards with Tactile(0).
        /// </summary>
        private void ParamVente_ChangementDeClavier(object sender, EventArgs e)
        {
            if (!ParamVente.OptionVente.TactileBas && _FenetreVente.SplitContainerBas != null)
                _FenetreVente.SplitContainerBas.Panel2Collapsed = true;
            if (!ParamVente.OptionVente.TactileDroite && _FenetreVente.SplitContainerDroite != null)
                _FenetreVente.SplitContainerDroite.Panel2Collapsed = true;

            ToucheTactilesXML toucheTactilesXMLBas = null;
            ToucheTactilesXML toucheTactilesXMLDroit = null;

            SGBDM.Action(_FenetreVente.GetForm(),
                (LienSGBDM.ContexteFrontEnd c) =>
                {
                    if (ParamVente.OptionVente.TactileBas)
                    {
                        // Quotes in the setting are doubled by TexteSql before being placed in the
                        // SQL literal.
                        c.SQLReader(string.Format("SELECT donnees FROM clavierstactile WHERE no_clavierstactile = '{0}'", TexteSql(ParamVente.OptionVente.No_TactileBas)),
                            (SQLReaderResult data) =>
                            {
                                toucheTactilesXMLBas = SerializableXml<ToucheTactilesXML>.LoadFromXML(data.DataReader.GetString(0));
                            });
                    }
                    if (ParamVente.OptionVente.TactileDroite)
                    {
                        c.SQLReader(string.Format("SELECT donnees FROM clavierstactile WHERE no_clavierstactile = '{0}'", TexteSql(ParamVente.OptionVente.No_TactileDroite)),
                            (SQLReaderResult data) =>
                            {
                                toucheTactilesXMLDroit = SerializableXml<ToucheTactilesXML>.LoadFromXML(data.DataReader.GetString(0));
                            });
                    }
                },
                (t) =>
                {
                    if (toucheTactilesXMLBas != null)
                    {
                        _TactileDeBas = toucheTactilesXMLBas.GetToucheTactiles();
                        _TailleTactileDeBas = toucheTactilesXMLBas.Taille;
                    }
                    else
                    {
                        // A null layout makes Tactile skip that side; the previous size value is
                        // left as it was.
                        _TactileDeBas = null;
                    }

                    if (toucheTactilesXMLDroit != null)
                    {
                        _TactileDeDroite = toucheTactilesXMLDroit.GetToucheTactiles();
                        _TailleTactileDeDroite = toucheTactilesXMLDroit.Taille;
                    }
                    else
                    {
                        _TactileDeDroite = null;
                    }

                    Tactile(0);
                },
                null);
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a SQL string literal; for example a'b
        /// becomes a''b. A null value gives an empty string through Convert.ToString.
        /// </summary>
        private static string TexteSql(object valeur)
        {
            return Convert.ToString(valeur).Replace("'", "''");
        }

        /// <summary>
        /// niveau 0 : les deux claviers, 1 : clavier de droite, 2 : clavier du bas
        /// </summary>
        private void Tactile(int niveau = 0)
        {
            // Each side is rebuilt only when its container, its control and its loaded keys all
            // exist and the level selects it. Its panel is then uncollapsed.
            if (_FenetreVente.SplitContainerDroite != null && _FenetreVente.TactileDroite != null && _TactileDeDroite != null
                && (niveau == 0 || niveau == 1))
            {
                _FenetreVente.TactileDroite.Build(_TactileDeDroite, _TailleTactileDeDroite, true);

                // The keyboard is sized to the right-hand panel. Example: width 800, keyboard 200
                // and splitter 4 give 800 - 200 - 4 - 2 = 594. A result of 0 or less falls back to
                // 10.
                int distance = _FenetreVente.SplitContainerDroite.Width - _FenetreVente.TactileDroite.Width - _FenetreVente.SplitContainerDroite.SplitterWidth - 2;
                if (distance <= 0)
                    distance = 10;
                _FenetreVente.SplitContainerDroite.SplitterDistance = distance;

                if (_FenetreVente.SplitContainerDroite.Panel2Collapsed)
                    _FenetreVente.SplitContainerDroite.Panel2Collapsed = false;
            }

            if (_FenetreVente.SplitContainerBas != null && _FenetreVente.TactileBas != null && _TactileDeBas != null
                && (niveau == 0 || niveau == 2))
            {
                _FenetreVente.TactileBas.Build(_TactileDeBas, _TailleTactileDeBas, false);

                // Same calculation on height for the bottom keyboard, with the same fallback to
                // 10.
                int hauteur = _FenetreVente.SplitContainerBas.Height - _FenetreVente.TactileBas.Height - _FenetreVente.SplitContainerBas.SplitterWidth - 2;
                if (hauteur <= 0)
                    hauteur = 10;
                _FenetreVente.SplitContainerBas.SplitterDistance = hauteur;

                if (_FenetreVente.SplitContainerBas.Panel2Collapsed)
                    _FenetreVente.SplitContainerBas.Panel2Collapsed = false;
            }
        }
        #endregion

        #region Totaux
        public bool Validation
        {
            get { return _Validation; }
            set { _Validation = value; }
        }

        /// <summary>
        /// Setting the payment total recomputes TotalDebit under _Mutex. Example: detail 100 and
        /// payments 30 give 70.
        /// </summary>
        public decimal TotalReg
        {
            get { return _TotalReg; }
            set
            {
                lock (_Mutex)
                {
                    _TotalReg = value;
                    _TotalDebit = _TotalDetVte - _TotalReg;
                }
            }
        }

        /// <summary>
        /// Setting the detail total recomputes TotalDebit the same way, so the order in which the
        /// two totals are set does not matter.
        /// </summary>
        public decimal TotalDetVte
        {
            get { return _TotalDetVte; }
            set
            {
                lock (_Mutex)
                {
                    _TotalDetVte = value;
                    _TotalDebit = _TotalDetVte - _TotalReg;
                }
            }
        }

        /// <summary>
        /// Read-only; its value changes only through the two setters above.
        /// </summary>
        public decimal TotalDebit
        {
            get { return _TotalDebit; }
        }

        /// <summary>
        /// Read-only here; StringTotal shows it negated once the sale phase is over.
        /// </summary>
        public decimal RenduMonnaies
        {
            get { return _RenduMonnaies; }
        }
        #endregion
    }
}
