/*
 * Runs a point-of-sale window that shows the current debit and passes user actions to an
 * OVentesNF525 controller supplied through SetOVentes. Most handlers dereference that controller,
 * so SetOVentes must run before the window is used; UpdateIU is the only one that checks for null.
 * Toolbar clicks are turned into function-key codes for ActionKey, and custom links clicked in the
 * embedded browser are intercepted and turned into controller calls. ChangementDePhase shows or
 * hides toolbar items for each sale phase. Ticket type, photo and client-info choices are saved
 * and restored as XML in the user's comfort parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VegaControl.Internal;
using TemplateObjet;
using LienSGBDM.SQL;
using Listes;
using VegaControl;
using VegaControl.Templates;
using AvTextBox;
using GestionVte.Articles;
using ManagedReports;
using AvControl;
using RepClient;
using AvSaisie.Controles.Champs;
using LoadResources;
using Parametre;
using GestionVte.Tactile;
using Filters;
using solsaVex;
using norroZo.UI;
using evroBex;
using LienSGBDM.UIs;
using ObnoTor;
using VReport;
using SqlPhotosCollection;
using WinBase.InvokerCmd;
using piu_ChangePrices;
using Clients;
using torbeZo;
using GestionVteBis.Factures;
using GestionVte.Tickets;
using piu_GestionStock;
using System.Web;


namespace Ventes
{
   public class StandardVentesNF525 :
        VForm, IVentesNF525
    {
        /// <summary>
        /// Display options persisted per window; a new instance supplies the defaults used when
        /// nothing has been saved yet.
        /// </summary>
        public class WOption : TemplateObjet.SerializableXml<WOption>
        {
            /// <summary>
            /// Index into the ttypeTicket combo, whose five items run from 0 to 4; the default 1
            /// selects "Ticket".
            /// </summary>
            public int TicketInt = 1;
            public bool Photo = true;
            public bool InfoClient = true;
        }

        /// <summary>
        /// Binds the sale-detail list to a DetVte business record so the list can edit its lines.
        /// </summary>
        private class LieurFicheDetvte : AvSaisie.Lieur.MetierDatarFiche<MetierDebit.DetVte>
        {
            /// <summary>
            /// Returns an empty string when GetNoCritMod yields null; otherwise its text is passed
            /// through _Control.
            /// </summary>
            public override string _No_Critmod
            {
                get
                {
                    object obj = _Retour().GetNoCritMod();
                    if(obj != null)
                    {
                        return _Control(obj.ToString());
                    }
                    return "";
                }
            }
            public LieurFicheDetvte(ListeAvecBouton Liste)
                : base(Liste)
            {

            }
        }

        /// <summary>
        /// Raised on every command key before the base form handles it; a subscriber sets Traiter
        /// to consume the key.
        /// </summary>
        public event EventHandler<EventArgProcessCmdKey> EventProcessCmdKey;
        #region propriétés

        public VTextBox ControlNote
        {
            get { return vNote; }
        }

        public Control RechercheParListeDebit
        {
            get { return vRechercheDebit; }
        }

        public VTextBox ControlRecherche
        {
            get { return vRecherche; }
        }



        public AvTextBox.AvAbstractRecherche ControlCaissier
        {
            get { return vCaissier; }
        }

        public AvControl.ControlCode ControlNDebit
        {
            get { return vNDebit; }
        }

        public BDetailVente ListDetvte
        {
            get { return vList; }
        }

        public BReglementVente ListReglement
        {
            get { return vListReg; }
        }

        public GestionVte.Tactile.ControleTactile TactileBas
        {
            get { return vTactileBas; }
        }

        public GestionVte.Tactile.ControleTactile TactileDroite
        {
            get { return vTactileDroite; }
        }

        public SplitContainer SplitContainerDroite
        {
            get { return vSplitTactileDroite; }
        }

        public SplitContainer SplitContainerBas
        {
            get { return vSplitTactileBas; }
        }

        public SqlPhotosCollection.Diaporama Diaporama
        {
            get { return Diaporama1; }
        }

        public string Note
        {
            get { return vNote.Text; }
            set { vNote.Text = value; }
        }

        public string ValeurRecherche
        {
            get { return vRecherche.Text; }
            set { vRecherche.Text = value; }
        }

        /// <summary>
        /// The setter does nothing in design mode, so designer-time assignments never reach the
        /// lookup control.
        /// </summary>
        public string ValeurCaissier
        {
            get { return vCaissier.Choix; }
            set
            {
                if (!Params.DesignMode)
                {
                    vCaissier.FixeValeur(value, "");
                }
            }
        }

        public long ValeurNDebit
        {
            get { return vNDebit.Value; }
            set { vNDebit.Value = value; }
        }

        /// <summary>
        /// Saves the current scroll offsets before replacing the page, so
        /// vWebInfo_DocumentCompleted can restore them once the new HTML has loaded. If the body is
        /// not available yet, the browser is refreshed and the previously stored offsets are
        /// reused. An empty value still clears the page but does not ask for a scroll restore.
        /// </summary>
        public string InfoHtml
        {
            set
            {
                if (vWebInfo!=null && !vWebInfo.IsDisposed)
                {
                    if (value!="")
                    {
                        if (vWebInfo.Document != null && vWebInfo.Document.Body != null)
                        {
                            _Top = vWebInfo.Document.Body.ScrollTop;
                            _Left = vWebInfo.Document.Body.ScrollLeft;
                        }
                        else
                        {
                            vWebInfo.Refresh();
                        }
                        _Restaution = true;
                    }
                    vWebInfo.DocumentText = value;
                }
               
            }
        }

        /// <summary>
        /// Any text containing "rendu" (case-insensitive) is shown at 16.25 pt without ellipsis so
        /// a longer message fits the label. Anything else, such as a plain amount, is shown at
        /// 33.25 pt with ellipsis.
        /// </summary>
        public string TotalDebit
        {
            set
            {
                if(value.ToLower().IndexOf("rendu")>=0)
                {
                    vLMontant.Font = new System.Drawing.Font(vLMontant.Font.FontFamily, 16.25f, System.Drawing.FontStyle.Regular);
                    vLMontant.AutoEllipsis = false;
                }
                else
                {
                    vLMontant.Font = new System.Drawing.Font(vLMontant.Font.FontFamily, 33.25f, System.Drawing.FontStyle.Regular);
                    vLMontant.AutoEllipsis = true;
                }
                vLMontant.Text = value;
            }
        }

        public VForm GetForm()
        {
            return this;
        }

        /// <summary>
        /// Setting Checked raises vCheckBox1_CheckedChanged, which writes the same value back to
        /// the shared option.
        /// </summary>
        public void SetOVentes(OVentesNF525 OVentes)
        {
            _OVentes = OVentes;
            vCheckBox1.Checked = piu_ChangePrices.ParamVente.OptionVente.ValiderLeCodeDebit;
        }

        public bool ModeAvoir { get; set; }

        public VForm ListReservation { get; set; }

        public void RenvoyerDepart()
        {
            _OVentes.InitNewDebit();
        }

        public void EntrerCommeVendeur(long No_Vendeur)
        {
            ValeurCaissier = No_Vendeur.ToString();
        }

        public void AfficheNouveauMetier(MetierDebit MetierDebit, bool MettreEnAttente)
        {
            _OVentes.AfficheNouveauMetier(MetierDebit, MettreEnAttente);
        }

        /// <summary>
        /// SelectedIndex of ttypeTicket: -1 when nothing is selected, otherwise 0 to 4.
        /// </summary>
        public int Ticket
        {
            get { return ttypeTicket.SelectedIndex; }
            set { ttypeTicket.SelectedIndex = value; }
        }

        public bool Photo
        {
            get { return vCheckPhoto.Checked; }
            set { vCheckPhoto.Checked = value; }
        }

        public bool InfoClient
        {
            get { return vCheckClient.Checked; }
            set { vCheckClient.Checked = value; }
        }

        public string Titre
        {
            set
            {
                 Text = value;
            }
        }


      
        #endregion

        bool IVentesNF525.IsDisposed
        {
            get { return IsDisposed; }
        }

        /// <summary>
        /// Returns at once in design mode; otherwise it shows the controller's total string and
        /// clears the cashier field.
        /// </summary>
        public void InitNewDebit(long MaxNDebit)
        {
            if (Params.DesignMode)
            {
                return;
            }
            TotalDebit = _OVentes.StringTotal();
            vCaissier.FixeValeur("", "");
        }

        public void SelectAllRecherche()
        {
            vRecherche.SelectAll();
        }

        /// <summary>
        /// _Top, _Left and _Restaution are shared between the InfoHtml setter, which fills them,
        /// and vWebInfo_DocumentCompleted, which consumes them.
        /// </summary>
        private LieurFicheDetvte _LieurFiche = null;
        private OVentesNF525 _OVentes;
        private int _Top;
        private int _Left;
        private bool _Restaution;

        private System.ComponentModel.IContainer components = null;
        private VegaControl.VLabel vLMontant;
        private BDetailVente vList;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VLabel vLabel2;
        private LienSGBDM.UIs.FileSchema SchemaLigVte;
        private LienSGBDM.UIs.FileSchema SchemaDetVte;
        private VegaControl.VTextBox vRecherche;
        private VegaControl.VSplitContainer vSplitVente;
        private VegaControl.Templates.VButtonTemplate vClose;
        private BReglementVente vListReg;
        private VegaControl.VPanel vPSaisieReg;
        private VegaControl.VSplitContainer vSplitTactileBas;
        private VegaControl.VSplitContainer vSplitContainerReg;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.VGroupBox vGroupBox2;
        private VegaControl.VToolStripContainer vToolStripVente;
        private VegaControl.VToolStrip vToolStrip;
        private VegaControl.VToolStripButton tCreationClient;
        private VegaControl.VToolStripButton tModificationClient;
        private VegaControl.VToolStripButton tClient;
        private VegaControl.VToolStripButton tArticle;
        private VegaControl.VToolStripButton tReg;
        private VegaControl.VToolStripButton tTicket;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private VegaControl.VWebBrowser vWebInfo;
        private VegaControl.VPanel vPanelinfos;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private AvControl.ControlCode vNDebit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tClaviers;
        private VegaControl.VSplitContainer vSplitTactileDroite;
        private GestionVte.Tactile.ControleTactile vTactileBas;
        private GestionVte.Tactile.ControleTactile vTactileDroite;
        private System.Windows.Forms.ToolStripButton tFinjournee;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private VegaControl.VContextMenuStrip vContextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private VegaControl.VToolStripButton tDebitAttente;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private VegaControl.VButton vRechercheDebit;
        private System.Windows.Forms.ToolStripButton tannulationdebit;
        private VegaControl.VSplitContainer vSplitContainer1;
        private SqlPhotosCollection.Diaporama Diaporama1;
        private VegaControl.VCheckBox vCheckPhoto;
        private LienSGBDM.UIs.SchemaTextBox vNote;
        private VegaControl.VLabel vLabel4;
        private VegaControl.VCheckBox vCheckBox1;
        private VegaControl.VToolStripButton tReservation;
        private VegaControl.VToolStripButton tRemiseBanque;
        private VegaControl.VToolStripButton tAnalyse;
        private System.Windows.Forms.ToolStripComboBox ttypeTicket;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private VegaControl.VToolStripButton tSousTotal;
        private VegaControl.VCheckBox vCheckClient;
        private System.Windows.Forms.Timer timer1;
        private AvTextBox.AvRechFile vCaissier;

    /// <summary>
    /// InitializeComponent runs first, so the LoadPack images assigned below replace the designer
    /// resource images on each button.
    /// </summary>
    public StandardVentesNF525()
        {
            InitializeComponent();

            tReg.Image = LoadPack.Images("paramParite32");

            tCreationClient.Image = LoadPack.Images("ProfilCaisse32");

            tModificationClient.Image = LoadPack.Images("paramSaisie32");

            tClient.Image = LoadPack.Images("ProfilConsultation32");

            tArticle.Image = LoadPack.Images("commande32");

            tTicket.Image = LoadPack.Images("facture_32");

            tDebitAttente.Image = LoadPack.Images("paramCommunication32");

            tannulationdebit.Image = LoadPack.Images("delete32");

            tFinjournee.Image = LoadPack.Images("EditionDossier32");

            tRemiseBanque.Image = LoadPack.Images("paramModReg32");

            tClaviers.Image = LoadPack.Images("paramClaviers32");

            tReservation.Image = LoadPack.Images("planachat32");

            tAnalyse.Image = LoadPack.Images("stats32");

            tSousTotal.Image = LoadPack.Images("listeventes32");

            // The binder wraps vList, so vList must already exist; that is why this comes after
            // InitializeComponent.
            _LieurFiche = new LieurFicheDetvte(vList);
            EnterTab = true;
            
            ITask.InsertMessageBubble(this);
            IMailer.IMailerPlugin.InsertMessageBubble(this);

            // Replaces the designer tooltip with a translated one that also describes the
            // negative-stock count shown by timer1_Tick.
            tArticle.ToolTipText = LoadPack.Translate("Recherche Article - F7\nNombre de déclinaisons/tailles avec un stock négatif pour le magasin du réplicateur");
        }

      
        
        /// <summary>
        /// Wired to vClose and simply closes the form.
        /// </summary>
        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Converts the chosen cashier value to a long to start the sale; Convert.ToInt64 throws
        /// FormatException on a non-numeric choice.
        /// </summary>
        private void vCaissier_ApresSelectionParBouton(object source, Listes.BrowseEventDataArgs e)
        {
	        _OVentes.DebutDeLaVente(Convert.ToInt64(e.ChampDeSelection.ToString()));
        }

        /// <summary>
        /// Subscribers see the key first. If one marks it as handled, true is returned and the base
        /// form never processes it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var EACKD = new EventArgProcessCmdKey(keyData);
            if(EventProcessCmdKey!=null)
            { 
                EventProcessCmdKey.Invoke(this,EACKD);
            }

            if(EACKD.Traiter)
            {
               return true;
            }

             return base.ProcessCmdKey(ref msg, keyData);
        }

		#region outils

        /// <summary>
        /// CodeCassier disables the whole toolbar and the note while a cashier code is awaited.
        /// EnAttente shows the between-sales tools (ticket, end of day, bank deposit) and hides the
        /// in-sale ones. Vente does the reverse. Any other value leaves the controls as they are.
        /// </summary>
        public void ChangementDePhase(PhaseDeVente PhaseDeVente)
        {
            switch (PhaseDeVente)
            {
                case PhaseDeVente.CodeCassier:
                    vToolStrip.Enabled = false;
                    vNote.Enabled = false;
                    break;
                case PhaseDeVente.EnAttente:
                    tSousTotal.Visible = false;
                    vToolStrip.Enabled = true;
                    tTicket.Visible = true;
                    tFinjournee.Visible = true;
                    tRemiseBanque.Visible = true;
                    toolStripSeparator4.Visible = true;
                    toolStripSeparator5.Visible = true;
                    toolStripSeparator6.Visible = true;

                    tModificationClient.Visible = false;
                    tCreationClient.Visible = false;
                    tReg.Visible = false;
                    toolStripSeparator3.Visible = false;
                    tDebitAttente.Visible = false;
                    tannulationdebit.Visible = false;
                    vNote.Enabled = false;

                    tReservation.Visible = false;
                    break;
                case PhaseDeVente.Vente:
                    {
                        tSousTotal.Visible = true;
                        tReservation.Visible = true;
                        vToolStrip.Enabled = true;
                        tTicket.Visible = false;
                        tFinjournee.Visible = false;
                        tRemiseBanque.Visible = false;
                        toolStripSeparator4.Visible = true;
                        toolStripSeparator5.Visible = true;
                        toolStripSeparator6.Visible = false;
                        tModificationClient.Visible = true;
                        // Client modification is enabled only when a debit exists and IsMembre
                        // returns true for it; otherwise the button stays visible but disabled.
                        if (_OVentes._MetierDebit != null && _OVentes._MetierDebit.IsMembre())
                        {
                            tModificationClient.Enabled = true;
                        }
                        else
                        {
                            tModificationClient.Enabled = false;
                        }
                        tDebitAttente.Visible = true;
                        tannulationdebit.Visible = true;

                        tCreationClient.Visible = true;
                        tReg.Visible = true;
                        toolStripSeparator3.Visible = true;
                        vNote.Enabled = true;
                        break;
                    }

                default:
                    break;
            }
        }

        #region tools strip
       
        /// <summary>
        /// Each toolbar button sends the same key code as its keyboard shortcut, so clicks and keys
        /// follow one path through ActionKey. For example, Remise en banque sends Ctrl+F12.
        /// </summary>
        private void tReg_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F2);
        }

        private void tCreationClient_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F3);
        }

        private void tModificationClient_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F4);
        }

        private void tClient_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F6);
        }

        private void tArticle_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F7);
        }

        private void tTicket_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F8);
        }

        private void tDebitAttente_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F9);
        }

        private void tannulationdebit_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F11);
        }

        private void tFinjournee_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F12);
        }

        /// <summary>
        /// Opens the touch keyboard directly; no key code is involved.
        /// </summary>
        private void tClaviers_Click(object sender, EventArgs e)
        {
            _OVentes.OpenClavierTactile();
        }

        private void tRemiseBanque_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F12 | Keys.Control);
        }

        private void tReservation_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F5);
        }

        private void tAnalyse_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F8 | Keys.Control);
        }
        private void tSousTotal_Click(object sender, EventArgs e)
        {
            _OVentes.ActionKey(Keys.F9 | Keys.Control);
        }

        #endregion

            #endregion

        #region Explorateur de Fichier Janvier 2009

        #region gestion des photos
     
        #region gestion

        /// <summary>
        /// Focus goes back to the search box so scanning or typing can continue right after the
        /// toggle.
        /// </summary>
        private void vCheckPhoto_CheckedChanged(object sender, EventArgs e)
        {
            _GestionBasePhoto();
            vRecherche.Focus();
        }

        /// <summary>
        /// Photos are read only when the panel is shown. Unchecking just collapses the panel and
        /// does not clear the slideshow.
        /// </summary>
        private void _GestionBasePhoto()
        {
            if (vCheckPhoto.Checked)
            {
                _OVentes.LecturePhoto();
                vSplitContainer1.Panel2Collapsed=false;
            }
            else
            {           
                vSplitContainer1.Panel2Collapsed =true;
            }
        }
        #endregion

        #endregion

        #region Informations Html

       


        /// <summary>
        /// Restores scrolling only when InfoHtml asked for it. The flag is cleared in every case so
        /// a later, unrelated load does not reuse stale offsets.
        /// </summary>
        private void vWebInfo_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (vWebInfo != null && !vWebInfo.IsDisposed && vWebInfo.Document != null && vWebInfo.Document.Body != null && _Restaution)
            {
                vWebInfo.Document.Body.ScrollTop = _Top;
                vWebInfo.Document.Body.ScrollLeft = _Left;
            }
            _Restaution = false;
        }

        #endregion


        /// <summary>
        /// Writes to the shared sale option, which is not saved with this window's XML.
        /// </summary>
        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            piu_ChangePrices.ParamVente.OptionVente.ValiderLeCodeDebit = vCheckBox1.Checked;
        }

        #endregion

        /// <summary>
        /// Skipped in design mode. The detail list is regenerated synchronously before the
        /// controller re-renders the HTML info, which is skipped while no controller is set.
        /// </summary>
        public override void UpdateIU(UserConfort UserConfort)
        {
            if (Params.DesignMode)
            {
                return;
            }

            base.UpdateIU(UserConfort);

            ListDetvte.GeneListeNonThread();

            if (_OVentes != null)
            {
                _OVentes.InformationHtml();
            }
        }

        /// <summary>
        /// Links in the info page act as commands. The decoded URL is split on ':' and the first
        /// part selects the action. For example, "code:12345" gives cut[0]="code" and
        /// cut[1]="12345", which calls Add. A matched link cancels navigation; unmatched URLs
        /// navigate normally.
        /// </summary>
        private void vWebInfo_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            string[] cut = HttpUtility.UrlDecode(e.Url.AbsoluteUri).Split(':');
            if(cut.Length>1 && cut[0]== "codecadeaux")
            {
                if (_OVentes._MetierDebit != null)
                {
                    // The URL is split again with a limit of 2 so JSON that contains colons stays
                    // whole. For example, codecadeaux:{"a":1} yields {"a":1} rather than {"a".
                    _OVentes.AddCadeaux(torbeZo.MetierCarteClient.InfoCadeaux.LoadFromJSON(HttpUtility.UrlDecode(e.Url.AbsoluteUri).Split(new char[] { ':'}, 2)[1]));
                }
                // Navigation is cancelled even when no debit is open, in which case the gift data
                // is ignored.
                e.Cancel = true;
            }
            else if(cut.Length>1 && cut[0]== "ticket")
            {
                // Only cut[1] is passed, so any text after a second colon is dropped.
                _OVentes.Add(cut[1], (Control)sender, 0);
                e.Cancel = true;
            } 
            else if (cut.Length > 1 && cut[0] == "code")
            {
                _OVentes.Add(cut[1], (Control)sender, 0);
                e.Cancel = true;
            }
            else if (cut.Length > 1 && cut[0] == "rpp")
            {
                _OVentes.AddReCharge(cut[1]);
                e.Cancel = true;
            }
            else if(cut.Length>0 && cut[0]== "rfdesactive")
            {
                _OVentes.RFDesactive();
                e.Cancel = true;
            }
            else if (cut.Length > 0 && cut[0] == "rfactive")
            {
                _OVentes.RFActive();
                e.Cancel = true;
            }
            else if (cut.Length > 0 && cut[0] == "mailactive")
            {
                _OVentes.ModificationEMail();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs just before the window's XML save and stores the current ticket, photo and
        /// client-info choices under this window's save name.
        /// </summary>
        private void StandardVentes_AvantSauvegardXml(object sender, EventArgs e)
        {
            WOption option = new WOption();

            option.TicketInt = this.Ticket;
            option.Photo = this.Photo;
            option.InfoClient = this.InfoClient;

            Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "WOption", option.ToXml());
        }

        private void StandardVentes_ApresLectureXml(object sender, EventArgs e)
        {
            // A serialized default WOption is passed as the fallback, so a missing parameter
            // produces default options; a null result from the load is also replaced by defaults.
            WOption option = (WOption)SerializableXml<WOption>.LoadFromXML(
                Convert.ToString(Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "WOption", new WOption().ToXml())));
            if (option == null)
            {
                option = new WOption();
            }

            this.Ticket = option.TicketInt;
            this.Photo = option.Photo;
            this.InfoClient = option.InfoClient;

            // Assigning Checked to a value it already has raises no CheckedChanged event, so both
            // panel states are applied explicitly here.
            _GestionBasePhoto();
            vCheckClient_CheckedChanged(vCheckClient, EventArgs.Empty);
        }

        private void vCheckClient_CheckedChanged(object sender, EventArgs e)
        {
            if (vCheckClient.Checked)
            {
                vSplitContainerReg.Panel2Collapsed = false;
            }
            else
            {
                vSplitContainerReg.Panel2Collapsed = true;
            }
        }

        /// <summary>
        /// Counts only while the form is visible and enabled. Exceptions are swallowed so one
        /// failure does not stop later ticks. The first tick comes at the timer's designer
        /// interval; each tick then sets 300000 ms, so later counts run every five minutes.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.Visible && this.Enabled)
                {
                    INegatifPlugin.CountNegatif(this.FindForm(), tArticle);
                }
            }
            catch { }
            timer1.Interval = 300000;
        }

        /// <summary>
        /// When the user parameter ParamsRFSInconnue is set, the RFS column of the detail list is
        /// forced visible and editable, and widened to at least 120 px.
        /// </summary>
        private void StandardVentesNF525_Shown(object sender, EventArgs e)
        {
            if(Parametre.CurrentUser.Params.GetBool("ParamsRFSInconnue"))
            {
                ListDetvte.RFS.Montrer();
                ListDetvte.RFS.NonVisible = false;
                ListDetvte.RFS.ColonneEdit = true;
                if(ListDetvte.RFS.Width<120)
                {
                    ListDetvte.RFS.Width = 120;
                }
            }           
        }

        /// <summary>
        /// Disposes the designer components container, which includes the timer and the schema
        /// components, before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. vSplitTactileDroite holds the main area and a right touch panel, and
        /// vSplitTactileBas holds the sale area and a bottom touch panel; both touch panels start
        /// collapsed. vSplitVente puts the detail list and photo slideshow above the
        /// payments-and-note panel and the HTML info browser. timer1 is enabled here, so it starts
        /// ticking as soon as the form is built.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardVentesNF525));
            vLMontant = new VegaControl.VLabel();
            vLabel1 = new VegaControl.VLabel();
            vLabel2 = new VegaControl.VLabel();
            SchemaLigVte = new LienSGBDM.UIs.FileSchema(components);
            SchemaDetVte = new LienSGBDM.UIs.FileSchema(components);
            vRecherche = new VegaControl.VTextBox();
            vSplitVente = new VegaControl.VSplitContainer();
            vSplitContainer1 = new VegaControl.VSplitContainer();
            vList = new BDetailVente();
            Diaporama1 = new SqlPhotosCollection.Diaporama();
            vSplitContainerReg = new VegaControl.VSplitContainer();
            vPSaisieReg = new VegaControl.VPanel();
            vNote = new LienSGBDM.UIs.SchemaTextBox();
            vLabel4 = new VegaControl.VLabel();
            vListReg = new BReglementVente();
            vPanelinfos = new VegaControl.VPanel();
            vWebInfo = new VegaControl.VWebBrowser();
            vClose = new VegaControl.Templates.VButtonTemplate();
            vSplitTactileBas = new VegaControl.VSplitContainer();
            vTactileBas = new GestionVte.Tactile.ControleTactile();
            vLabel3 = new VegaControl.VLabel();
            vGroupBox1 = new VegaControl.VGroupBox();
            vGroupBox2 = new VegaControl.VGroupBox();
            vCaissier = new AvTextBox.AvRechFile();
            vRechercheDebit = new VegaControl.VButton();
            vNDebit = new AvControl.ControlCode();
            vCheckBox1 = new VegaControl.VCheckBox();
            vToolStripVente = new VegaControl.VToolStripContainer();
            vCheckClient = new VegaControl.VCheckBox();
            vCheckPhoto = new VegaControl.VCheckBox();
            vSplitTactileDroite = new VegaControl.VSplitContainer();
            vTactileDroite = new GestionVte.Tactile.ControleTactile();
            vToolStrip = new VegaControl.VToolStrip();
            ttypeTicket = new System.Windows.Forms.ToolStripComboBox();
            toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            tReg = new VegaControl.VToolStripButton();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            tCreationClient = new VegaControl.VToolStripButton();
            tModificationClient = new VegaControl.VToolStripButton();
            tClient = new VegaControl.VToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            tArticle = new VegaControl.VToolStripButton();
            tReservation = new VegaControl.VToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            tTicket = new VegaControl.VToolStripButton();
            tAnalyse = new VegaControl.VToolStripButton();
            toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            tDebitAttente = new VegaControl.VToolStripButton();
            tannulationdebit = new System.Windows.Forms.ToolStripButton();
            tSousTotal = new VegaControl.VToolStripButton();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            tFinjournee = new System.Windows.Forms.ToolStripButton();
            tRemiseBanque = new VegaControl.VToolStripButton();
            toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            tClaviers = new System.Windows.Forms.ToolStripButton();
            vContextMenuStrip1 = new VegaControl.VContextMenuStrip();
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            timer1 = new System.Windows.Forms.Timer(components);
            ((System.ComponentModel.ISupportInitialize)vSplitVente).BeginInit();
            vSplitVente.Panel1.SuspendLayout();
            vSplitVente.Panel2.SuspendLayout();
            vSplitVente.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)vSplitContainer1).BeginInit();
            vSplitContainer1.Panel1.SuspendLayout();
            vSplitContainer1.Panel2.SuspendLayout();
            vSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)vSplitContainerReg).BeginInit();
            vSplitContainerReg.Panel1.SuspendLayout();
            vSplitContainerReg.Panel2.SuspendLayout();
            vSplitContainerReg.SuspendLayout();
            vPSaisieReg.SuspendLayout();
            vPanelinfos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)vSplitTactileBas).BeginInit();
            vSplitTactileBas.Panel1.SuspendLayout();
            vSplitTactileBas.Panel2.SuspendLayout();
            vSplitTactileBas.SuspendLayout();
            vGroupBox1.SuspendLayout();
            vGroupBox2.SuspendLayout();
            vToolStripVente.ContentPanel.SuspendLayout();
            vToolStripVente.TopToolStripPanel.SuspendLayout();
            vToolStripVente.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)vSplitTactileDroite).BeginInit();
            vSplitTactileDroite.Panel1.SuspendLayout();
            vSplitTactileDroite.Panel2.SuspendLayout();
            vSplitTactileDroite.SuspendLayout();
            vToolStrip.SuspendLayout();
            vContextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // vLMontant
            // 
            vLMontant.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            vLMontant.AutoEllipsis = true;
            vLMontant.BackColor = System.Drawing.SystemColors.Control;
            vLMontant.Font = new System.Drawing.Font("Segoe UI Historic", 33.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            vLMontant.ForeColor = System.Drawing.SystemColors.WindowText;
            vLMontant.Location = new System.Drawing.Point(1, 6);
            vLMontant.Name = "vLMontant";
            vLMontant.Size = new System.Drawing.Size(404, 59);
            vLMontant.TabIndex = 0;
            vLMontant.Text = "100.00 €";
            vLMontant.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            vToolTip.SetToolTip(vLMontant, "Montant de la transaction");
            // 
            // vLabel1
            // 
            vLabel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            vLabel1.BackColor = System.Drawing.SystemColors.Control;
            vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            vLabel1.Location = new System.Drawing.Point(6, 14);
            vLabel1.Name = "vLabel1";
            vLabel1.Size = new System.Drawing.Size(97, 20);
            vLabel1.TabIndex = 0;
            vLabel1.Text = "N° Dé&bit";
            vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            vToolTip.SetToolTip(vLabel1, "");
            // 
            // vLabel2
            // 
            vLabel2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            vLabel2.BackColor = System.Drawing.SystemColors.Control;
            vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            vLabel2.Location = new System.Drawing.Point(264, 15);
            vLabel2.Name = "vLabel2";
            vLabel2.Size = new System.Drawing.Size(52, 21);
            vLabel2.TabIndex = 4;
            vLabel2.Text = "Ca&issier";
            vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            vToolTip.SetToolTip(vLabel2, "");
            // 
            // SchemaLigVte
            // 
            SchemaLigVte.Table = "LigVte";
            // 
            // SchemaDetVte
            // 
            SchemaDetVte.Table = "DetVte";
            // 
            // vRecherche
            // 
            vRecherche.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            vRecherche.ForceColor = false;
            vRecherche.Location = new System.Drawing.Point(135, 43);
            vRecherche.Name = "vRecherche";
            vRecherche.Size = new System.Drawing.Size(336, 22);
            vRecherche.SupportTransparency = false;
            vRecherche.TabIndex = 7;
            vRecherche.TextInterieur = "";
            vToolTip.SetToolTip(vRecherche, "Codes des articles vendus, Codes règlements, Cartes de fidélités ou, Nom d'un client ...");
            // 
            // vSplitVente
            // 
            vSplitVente.BackColor = System.Drawing.SystemColors.Control;
            vSplitVente.Dock = System.Windows.Forms.DockStyle.Fill;
            vSplitVente.Location = new System.Drawing.Point(0, 0);
            vSplitVente.Name = "vSplitVente";
            vSplitVente.Orientation = System.Windows.Forms.Orientation.Horizontal;
            vSplitVente.Panel1.BackColor = System.Drawing.SystemColors.Control;
            vSplitVente.Panel1.Controls.Add(vSplitContainer1);
            vToolTip.SetToolTip(vSplitVente.Panel1, "");
            vSplitVente.Panel2.BackColor = System.Drawing.SystemColors.Control;
            vSplitVente.Panel2.Controls.Add(vSplitContainerReg);
            vToolTip.SetToolTip(vSplitVente.Panel2, "");
            vSplitVente.Size = new System.Drawing.Size(894, 242);
            vSplitVente.SplitterDistance = 107;
            vSplitVente.TabIndex = 0;
            vSplitVente.TabStop = false;
            vToolTip.SetToolTip(vSplitVente, "");
            // 
            // vSplitContainer1
            // 
            vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            vSplitContainer1.Location = new System.Drawing.Point(0, 0);
            vSplitContainer1.Name = "vSplitContainer1";
            vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            vSplitContainer1.Panel1.Controls.Add(vList);
            vToolTip.SetToolTip(vSplitContainer1.Panel1, "");
            vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            vSplitContainer1.Panel2.Controls.Add(Diaporama1);
            vToolTip.SetToolTip(vSplitContainer1.Panel2, "");
            vSplitContainer1.Size = new System.Drawing.Size(894, 107);
            vSplitContainer1.SplitterDistance = 777;
            vSplitContainer1.TabIndex = 1;
            vSplitContainer1.TabStop = false;
            vToolTip.SetToolTip(vSplitContainer1, "");
            // 
            // vList
            // 
            vList.ActionEnter = false;
            vList.ActiveBoldRecherche = false;
            vList.ActiveLecture = false;
            vList.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            vList.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            vList.BClone = null;
            vList.BCreer = null;
            vList.BModifier = null;
            vList.BSelect = null;
            vList.BSupprimer = null;
            vList.ColorDisable = System.Drawing.SystemColors.GrayText;
            vList.ColorFondTotal = System.Drawing.SystemColors.Window;
            vList.ColorGrille = System.Drawing.Color.LightGray;
            vList.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            vList.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            vList.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            vList.ColorTotal = System.Drawing.SystemColors.WindowText;
            vList.Dock = System.Windows.Forms.DockStyle.Fill;
            vList.FenetrePop = false;
            vList.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            vList.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            vList.HeaderCliquable = false;
            vList.LigneTotal = true;
            vList.Location = new System.Drawing.Point(0, 0);
            vList.Metro = false;
            vList.MultiSelect = true;
            vList.Name = "vList";
            vList.NomDeSauveGarde = "Detail vente de la fenêtre X";
            vList.SaisieBox = true;
            vList.SelectNiveauTree = 0;
            vList.Size = new System.Drawing.Size(777, 107);
            vList.TabIndex = 0;
            vList.TailleHeader = 20;
            vList.Tailleligne = 18;
            vList.TailleSupHeader = 20;
            vToolTip.SetToolTip(vList, "Liste des articles vendus");
            vList.TreeColumn = null;
            vList.TypeFormSaisie = "";
            // 
            // Diaporama1
            // 
            Diaporama1.AllowDrop = true;
            Diaporama1.BackColor = System.Drawing.SystemColors.Window;
            Diaporama1.Dock = System.Windows.Forms.DockStyle.Fill;
            Diaporama1.Location = new System.Drawing.Point(0, 0);
            Diaporama1.Modifiable = SqlPhotosCollection.DiaporamaModifiableState.NonModifiable;
            Diaporama1.Name = "Diaporama1";
            Diaporama1.PhotosSizeMax = 0;
            Diaporama1.RepPriorities = DalvaFen.Constantes.RepPriorities.Modele;
            Diaporama1.Size = new System.Drawing.Size(113, 107);
            Diaporama1.SlideTime = 2000;
            Diaporama1.TabIndex = 1;
            Diaporama1.TabStop = false;
            Diaporama1.TitleDiaporamaByDefault = "Diaporama";
            vToolTip.SetToolTip(Diaporama1, "");
            // 
            // vSplitContainerReg
            // 
            vSplitContainerReg.BackColor = System.Drawing.SystemColors.Control;
            vSplitContainerReg.Dock = System.Windows.Forms.DockStyle.Fill;
            vSplitContainerReg.Location = new System.Drawing.Point(0, 0);
            vSplitContainerReg.Name = "vSplitContainerReg";
            vSplitContainerReg.Panel1.BackColor = System.Drawing.SystemColors.Control;
            vSplitContainerReg.Panel1.Controls.Add(vPSaisieReg);
            vToolTip.SetToolTip(vSplitContainerReg.Panel1, "");
            vSplitContainerReg.Panel2.BackColor = System.Drawing.SystemColors.Control;
            vSplitContainerReg.Panel2.Controls.Add(vPanelinfos);
            vToolTip.SetToolTip(vSplitContainerReg.Panel2, "");
            vSplitContainerReg.Size = new System.Drawing.Size(894, 131);
            vSplitContainerReg.SplitterDistance = 474;
            vSplitContainerReg.TabIndex = 0;
            vSplitContainerReg.TabStop = false;
            vToolTip.SetToolTip(vSplitContainerReg, "");
            // 
            // vPSaisieReg
            // 
            vPSaisieReg.AutoScroll = true;
            vPSaisieReg.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            vPSaisieReg.BackColor = System.Drawing.SystemColors.Control;
            vPSaisieReg.Controls.Add(vNote);
            vPSaisieReg.Controls.Add(vLabel4);
            vPSaisieReg.Controls.Add(vListReg);
            vPSaisieReg.Dock = System.Windows.Forms.DockStyle.Fill;
            vPSaisieReg.Location = new System.Drawing.Point(0, 0);
            vPSaisieReg.Name = "vPSaisieReg";
            vPSaisieReg.Size = new System.Drawing.Size(474, 131);
            vPSaisieReg.TabIndex = 5;
            vToolTip.SetToolTip(vPSaisieReg, "");
            // 
            // vNote
            // 
            vNote.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            vNote.Champs = "libelle";
            vNote.FileSchema = SchemaLigVte;
            vNote.Font = new System.Drawing.Font("Segoe UI Historic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            vNote.ForceColor = false;
            vNote.Location = new System.Drawing.Point(61, 108);
            vNote.Name = "vNote";
            vNote.Size = new System.Drawing.Size(412, 22);
            vNote.SupportTransparency = false;
            vNote.TabIndex = 2;
            vNote.TextInterieur = "";
            vToolTip.SetToolTip(vNote, "Motif d'action");
            // 
            // vLabel4
            // 
            vLabel4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            vLabel4.AutoSize = true;
            vLabel4.BackColor = System.Drawing.SystemColors.Control;
            vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            vLabel4.Location = new System.Drawing.Point(-3, 112);
            vLabel4.Name = "vLabel4";
            vLabel4.Size = new System.Drawing.Size(37, 13);
            vLabel4.TabIndex = 1;
            vLabel4.Text = "&Notes";
            vToolTip.SetToolTip(vLabel4, "");
            // 
            // vListReg
            // 
            vListReg.ActionEnter = false;
            vListReg.ActiveLecture = false;
            vListReg.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            vListReg.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            vListReg.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            vListReg.BClone = null;
            vListReg.BCreer = null;
            vListReg.BModifier = null;
            vListReg.BSelect = null;
            vListReg.BSupprimer = null;
            vListReg.ColorDisable = System.Drawing.SystemColors.GrayText;
            vListReg.ColorFondTotal = System.Drawing.SystemColors.Window;
            vListReg.ColorGrille = System.Drawing.Color.LightGray;
            vListReg.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            vListReg.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            vListReg.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            vListReg.ColorTotal = System.Drawing.SystemColors.WindowText;
            vListReg.FenetrePop = false;
            vListReg.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            vListReg.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            vListReg.HeaderCliquable = false;
            vListReg.Location = new System.Drawing.Point(0, 0);
            vListReg.Metro = false;
            vListReg.Name = "vListReg";
            vListReg.NomDeSauveGarde = "Rgèglement de vente de la fenêtre X";
            vListReg.SaisieBox = true;
            vListReg.SelectNiveauTree = 0;
            vListReg.Size = new System.Drawing.Size(474, 94);
            vListReg.TabIndex = 0;
            vListReg.TailleHeader = 20;
            vListReg.Tailleligne = 18;
            vListReg.TailleSupHeader = 20;
            vToolTip.SetToolTip(vListReg, "Liste des reglements");
            vListReg.TreeColumn = null;
            vListReg.TypeFormSaisie = "";
            // 
            // vPanelinfos
            // 
            vPanelinfos.BackColor = System.Drawing.SystemColors.Control;
            vPanelinfos.Controls.Add(vWebInfo);
            vPanelinfos.Dock = System.Windows.Forms.DockStyle.Fill;
            vPanelinfos.ExStyle = VegaControl.PanelExStyle.Border;
            vPanelinfos.Location = new System.Drawing.Point(0, 0);
            vPanelinfos.Name = "vPanelinfos";
            vPanelinfos.Padding = new System.Windows.Forms.Padding(1);
            vPanelinfos.Size = new System.Drawing.Size(416, 131);
            vPanelinfos.TabIndex = 1;
            vToolTip.SetToolTip(vPanelinfos, "");
            // 
            // vWebInfo
            // 
            vWebInfo.CausesValidation = false;
            vWebInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            vWebInfo.IsWebBrowserContextMenuEnabled = false;
            vWebInfo.Location = new System.Drawing.Point(1, 1);
            vWebInfo.MinimumSize = new System.Drawing.Size(20, 20);
            vWebInfo.Name = "vWebInfo";
            vWebInfo.Size = new System.Drawing.Size(414, 129);
            vWebInfo.TabIndex = 0;
            vToolTip.SetToolTip(vWebInfo, "");
            vWebInfo.Url = new System.Uri("about:blank", System.UriKind.Absolute);
            vWebInfo.WebBrowserShortcutsEnabled = false;
            vWebInfo.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(vWebInfo_DocumentCompleted);
            vWebInfo.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(vWebInfo_Navigating);
            // 
            // vClose
            // 
            vClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
            vClose.Location = new System.Drawing.Point(831, 320);
            vClose.Name = "vClose";
            vClose.TabIndex = 3;
            vToolTip.SetToolTip(vClose, "Ferme la fenêtre");
            vClose.UseVisualStyleBackColor = true;
            vClose.Click += new System.EventHandler(vButtonTemplate1_Click);
            // 
            // vSplitTactileBas
            // 
            vSplitTactileBas.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            vSplitTactileBas.BackColor = System.Drawing.SystemColors.Control;
            vSplitTactileBas.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            vSplitTactileBas.IsSplitterFixed = true;
            vSplitTactileBas.Location = new System.Drawing.Point(0, 69);
            vSplitTactileBas.Name = "vSplitTactileBas";
            vSplitTactileBas.Orientation = System.Windows.Forms.Orientation.Horizontal;
            vSplitTactileBas.Panel1.BackColor = System.Drawing.SystemColors.Control;
            vSplitTactileBas.Panel1.Controls.Add(vSplitVente);
            vToolTip.SetToolTip(vSplitTactileBas.Panel1, "");
            vSplitTactileBas.Panel2.AutoScroll = true;
            vSplitTactileBas.Panel2.BackColor = System.Drawing.SystemColors.Control;
            vSplitTactileBas.Panel2.Controls.Add(vTactileBas);
            vToolTip.SetToolTip(vSplitTactileBas.Panel2, "");
            vSplitTactileBas.Panel2Collapsed = true;
            vSplitTactileBas.SavOrientation = false;
            vSplitTactileBas.Size = new System.Drawing.Size(894, 242);
            vSplitTactileBas.SplitterDistance = 191;
            vSplitTactileBas.TabIndex = 2;
            vSplitTactileBas.TabStop = false;
            vToolTip.SetToolTip(vSplitTactileBas, "");
            // 
            // vTactileBas
            // 
            vTactileBas.BackColor = System.Drawing.SystemColors.Control;
            vTactileBas.Location = new System.Drawing.Point(0, 2);
            vTactileBas.Name = "vTactileBas";
            vTactileBas.Size = new System.Drawing.Size(129, 47);
            vTactileBas.TabIndex = 0;
            vToolTip.SetToolTip(vTactileBas, "");
            // 
            // vLabel3
            // 
            vLabel3.AutoSize = true;
            vLabel3.BackColor = System.Drawing.SystemColors.Control;
            vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            vLabel3.Location = new System.Drawing.Point(6, 46);
            vLabel3.Name = "vLabel3";
            vLabel3.Size = new System.Drawing.Size(119, 13);
            vLabel3.TabIndex = 6;
            vLabel3.Text = "&Articles, règlements ...";
            vToolTip.SetToolTip(vLabel3, "");
            // 
            // vGroupBox1
            // 
            vGroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            vGroupBox1.Controls.Add(vLMontant);
            vGroupBox1.Location = new System.Drawing.Point(482, -6);
            vGroupBox1.Name = "vGroupBox1";
            vGroupBox1.Size = new System.Drawing.Size(412, 69);
            vGroupBox1.TabIndex = 1;
            vGroupBox1.TabStop = false;
            vToolTip.SetToolTip(vGroupBox1, "");
            // 
            // vGroupBox2
            // 
            vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            vGroupBox2.Controls.Add(vCaissier);
            vGroupBox2.Controls.Add(vRechercheDebit);
            vGroupBox2.Controls.Add(vNDebit);
            vGroupBox2.Controls.Add(vLabel1);
            vGroupBox2.Controls.Add(vLabel3);
            vGroupBox2.Controls.Add(vLabel2);
            vGroupBox2.Controls.Add(vRecherche);
            vGroupBox2.Controls.Add(vCheckBox1);
            vGroupBox2.Location = new System.Drawing.Point(0, -6);
            vGroupBox2.Name = "vGroupBox2";
            vGroupBox2.Size = new System.Drawing.Size(477, 69);
            vGroupBox2.TabIndex = 0;
            vGroupBox2.TabStop = false;
            vToolTip.SetToolTip(vGroupBox2, "");
            // 
            // vCaissier
            // 
            vCaissier.BackColor = System.Drawing.SystemColors.Control;
            vCaissier.FormSize = new System.Drawing.Size(0, 0);
            vCaissier.IgnoreRef = "";
            vCaissier.Location = new System.Drawing.Point(322, 16);
            vCaissier.MaxLength = 32767;
            vCaissier.Name = "vCaissier";
            vCaissier.Size = new System.Drawing.Size(149, 23);
            vCaissier.TabIndex = 5;
            vCaissier.TableToUse = AvTextBox.AvRechFile.table.Caissier;
            vToolTip.SetToolTip(vCaissier, "");
            // 
            // vRechercheDebit
            // 
            vRechercheDebit.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            vRechercheDebit.IconSize = 32;
            vRechercheDebit.ImageFromIconPack = null;
            vRechercheDebit.Location = new System.Drawing.Point(233, 15);
            vRechercheDebit.MultiLineLabel = true;
            vRechercheDebit.Name = "vRechercheDebit";
            vRechercheDebit.Size = new System.Drawing.Size(20, 20);
            vRechercheDebit.TabIndex = 3;
            vRechercheDebit.TabStop = false;
            vRechercheDebit.Text = "?";
            vToolTip.SetToolTip(vRechercheDebit, "");
            vRechercheDebit.UseVisualStyleBackColor = true;
            // 
            // vNDebit
            // 
            vNDebit.ForceColor = false;
            vNDebit.Location = new System.Drawing.Point(135, 16);
            vNDebit.Name = "vNDebit";
            vNDebit.Size = new System.Drawing.Size(95, 22);
            vNDebit.SupportTransparency = false;
            vNDebit.TabIndex = 2;
            vNDebit.TextInterieur = "";
            vToolTip.SetToolTip(vNDebit, "");
            vNDebit.Value = ((long)(0));
            // 
            // vCheckBox1
            // 
            vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            vCheckBox1.ImageFromIconPack = null;
            vCheckBox1.Location = new System.Drawing.Point(119, 16);
            vCheckBox1.Name = "vCheckBox1";
            vCheckBox1.Size = new System.Drawing.Size(26, 20);
            vCheckBox1.TabIndex = 1;
            vToolTip.SetToolTip(vCheckBox1, "Active ou désactive la saisie automatique du numéro de débit (Attention ce paramètre n'est pas sauvegarde. Il est le reflet de l'option « Valider automatiquement le numéro de débit »)");
            vCheckBox1.UseVisualStyleBackColor = true;
            vCheckBox1.CheckedChanged += new System.EventHandler(vCheckBox1_CheckedChanged);
            // 
            // vToolStripVente
            // 
            vToolStripVente.BottomToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            vToolTip.SetToolTip(vToolStripVente.BottomToolStripPanel, "");
            vToolStripVente.ContentPanel.BackColor = System.Drawing.SystemColors.Control;
            vToolStripVente.ContentPanel.Controls.Add(vCheckClient);
            vToolStripVente.ContentPanel.Controls.Add(vCheckPhoto);
            vToolStripVente.ContentPanel.Controls.Add(vSplitTactileDroite);
            vToolStripVente.ContentPanel.Controls.Add(vClose);
            vToolStripVente.ContentPanel.Font = new System.Drawing.Font("Segoe UI Historic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            vToolStripVente.ContentPanel.Size = new System.Drawing.Size(918, 355);
            vToolTip.SetToolTip(vToolStripVente.ContentPanel, "");
            vToolStripVente.Dock = System.Windows.Forms.DockStyle.Fill;
            vToolStripVente.LeftToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            vToolTip.SetToolTip(vToolStripVente.LeftToolStripPanel, "");
            vToolStripVente.Location = new System.Drawing.Point(2, 2);
            vToolStripVente.Name = "vToolStripVente";
            vToolStripVente.RightToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            vToolTip.SetToolTip(vToolStripVente.RightToolStripPanel, "");
            vToolStripVente.Size = new System.Drawing.Size(918, 415);
            vToolStripVente.TabIndex = 7;
            vToolStripVente.Text = "vToolStripContainer1";
            vToolTip.SetToolTip(vToolStripVente, "");
            vToolStripVente.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            vToolStripVente.TopToolStripPanel.Controls.Add(vToolStrip);
            vToolTip.SetToolTip(vToolStripVente.TopToolStripPanel, "");
            // 
            // vCheckClient
            // 
            vCheckClient.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            vCheckClient.AutoSize = true;
            vCheckClient.BackColor = System.Drawing.SystemColors.Control;
            vCheckClient.ImageFromIconPack = null;
            vCheckClient.Location = new System.Drawing.Point(121, 326);
            vCheckClient.Name = "vCheckClient";
            vCheckClient.Size = new System.Drawing.Size(128, 17);
            vCheckClient.TabIndex = 6;
            vCheckClient.Text = "Informations clients";
            vToolTip.SetToolTip(vCheckClient, "Afficher les informations clients");
            vCheckClient.UseVisualStyleBackColor = true;
            vCheckClient.CheckedChanged += new System.EventHandler(vCheckClient_CheckedChanged);
            // 
            // vCheckPhoto
            // 
            vCheckPhoto.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            vCheckPhoto.AutoSize = true;
            vCheckPhoto.BackColor = System.Drawing.SystemColors.Control;
            vCheckPhoto.ImageFromIconPack = null;
            vCheckPhoto.Location = new System.Drawing.Point(12, 326);
            vCheckPhoto.Name = "vCheckPhoto";
            vCheckPhoto.Size = new System.Drawing.Size(113, 17);
            vCheckPhoto.TabIndex = 5;
            vCheckPhoto.Text = "Afficher la &photo";
            vToolTip.SetToolTip(vCheckPhoto, "Afficher la photo du modèle sélectionné");
            vCheckPhoto.UseVisualStyleBackColor = true;
            vCheckPhoto.CheckedChanged += new System.EventHandler(vCheckPhoto_CheckedChanged);
            // 
            // vSplitTactileDroite
            // 
            vSplitTactileDroite.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            vSplitTactileDroite.BackColor = System.Drawing.SystemColors.Control;
            vSplitTactileDroite.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            vSplitTactileDroite.IsSplitterFixed = true;
            vSplitTactileDroite.Location = new System.Drawing.Point(12, 3);
            vSplitTactileDroite.Name = "vSplitTactileDroite";
            vSplitTactileDroite.Panel1.BackColor = System.Drawing.SystemColors.Control;
            vSplitTactileDroite.Panel1.Controls.Add(vGroupBox2);
            vSplitTactileDroite.Panel1.Controls.Add(vGroupBox1);
            vSplitTactileDroite.Panel1.Controls.Add(vSplitTactileBas);
            vToolTip.SetToolTip(vSplitTactileDroite.Panel1, "");
            vSplitTactileDroite.Panel2.AutoScroll = true;
            vSplitTactileDroite.Panel2.BackColor = System.Drawing.SystemColors.Control;
            vSplitTactileDroite.Panel2.Controls.Add(vTactileDroite);
            vToolTip.SetToolTip(vSplitTactileDroite.Panel2, "");
            vSplitTactileDroite.Panel2Collapsed = true;
            vSplitTactileDroite.SavOrientation = false;
            vSplitTactileDroite.Size = new System.Drawing.Size(894, 311);
            vSplitTactileDroite.SplitterDistance = 780;
            vSplitTactileDroite.TabIndex = 4;
            vSplitTactileDroite.TabStop = false;
            vToolTip.SetToolTip(vSplitTactileDroite, "");
            // 
            // vTactileDroite
            // 
            vTactileDroite.BackColor = System.Drawing.SystemColors.Control;
            vTactileDroite.Location = new System.Drawing.Point(0, 0);
            vTactileDroite.Name = "vTactileDroite";
            vTactileDroite.Size = new System.Drawing.Size(65, 58);
            vTactileDroite.TabIndex = 0;
            vToolTip.SetToolTip(vTactileDroite, "");
            // 
            // vToolStrip
            // 
            vToolStrip.BackColor = System.Drawing.SystemColors.Control;
            vToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            vToolStrip.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            vToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            vToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            ttypeTicket,
            toolStripSeparator7,
            tReg,
            toolStripSeparator3,
            tCreationClient,
            tModificationClient,
            tClient,
            toolStripSeparator1,
            tArticle,
            tReservation,
            toolStripSeparator2,
            tTicket,
            tAnalyse,
            toolStripSeparator4,
            tDebitAttente,
            tannulationdebit,
            tSousTotal,
            toolStripSeparator5,
            tFinjournee,
            tRemiseBanque,
            toolStripSeparator6,
            tClaviers});
            vToolStrip.Location = new System.Drawing.Point(3, 0);
            vToolStrip.Name = "vToolStrip";
            vToolStrip.Size = new System.Drawing.Size(915, 60);
            vToolStrip.TabIndex = 0;
            vToolTip.SetToolTip(vToolStrip, "");
            // 
            // ttypeTicket
            // 
            ttypeTicket.AutoCompleteCustomSource.AddRange(new string[] {
            "Aucune édition",
            "Ticket",
            "Facture (si un client est sélectioné)",
            "Ticket + Ticket cadeaux"});
            ttypeTicket.AutoToolTip = true;
            ttypeTicket.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ttypeTicket.DropDownWidth = 200;
            ttypeTicket.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            ttypeTicket.Items.AddRange(new object[] {
            "Aucune édition",
            "Ticket",
            "Facture",
            "Ticket + Ticket cadeaux",
            "Ticket + Ticket"});
            ttypeTicket.Name = "ttypeTicket";
            ttypeTicket.Size = new System.Drawing.Size(121, 60);
            ttypeTicket.ToolTipText = "Type d'impression de ticket";
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new System.Drawing.Size(6, 60);
            // 
            // tReg
            // 
            tReg.Image = ((System.Drawing.Image)(resources.GetObject("tReg.Image")));
            tReg.ImageTransparentColor = System.Drawing.Color.Magenta;
            tReg.Name = "tReg";
            tReg.Size = new System.Drawing.Size(68, 57);
            tReg.Text = "Rech. R.";
            tReg.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tReg.ToolTipText = "Recherche Règlement - F2";
            tReg.Click += new System.EventHandler(tReg_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 60);
            // 
            // tCreationClient
            // 
            tCreationClient.Image = ((System.Drawing.Image)(resources.GetObject("tCreationClient.Image")));
            tCreationClient.ImageTransparentColor = System.Drawing.Color.Magenta;
            tCreationClient.Name = "tCreationClient";
            tCreationClient.Size = new System.Drawing.Size(90, 57);
            tCreationClient.Text = "Création C.";
            tCreationClient.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tCreationClient.ToolTipText = "Création Client - F3";
            tCreationClient.Click += new System.EventHandler(tCreationClient_Click);
            // 
            // tModificationClient
            // 
            tModificationClient.Image = ((System.Drawing.Image)(resources.GetObject("tModificationClient.Image")));
            tModificationClient.ImageTransparentColor = System.Drawing.Color.Magenta;
            tModificationClient.Name = "tModificationClient";
            tModificationClient.Size = new System.Drawing.Size(75, 57);
            tModificationClient.Text = "Modif. C.";
            tModificationClient.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tModificationClient.ToolTipText = "Modification client - F4";
            tModificationClient.Click += new System.EventHandler(tModificationClient_Click);
            // 
            // tClient
            // 
            tClient.Image = ((System.Drawing.Image)(resources.GetObject("tClient.Image")));
            tClient.ImageTransparentColor = System.Drawing.Color.Magenta;
            tClient.Name = "tClient";
            tClient.Size = new System.Drawing.Size(68, 57);
            tClient.Text = "Rech. C.";
            tClient.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tClient.ToolTipText = " Recherche Client - F6";
            tClient.Click += new System.EventHandler(tClient_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 60);
            // 
            // tArticle
            // 
            tArticle.Image = ((System.Drawing.Image)(resources.GetObject("tArticle.Image")));
            tArticle.ImageTransparentColor = System.Drawing.Color.Magenta;
            tArticle.Name = "tArticle";
            tArticle.Size = new System.Drawing.Size(79, 57);
            tArticle.Text = "Rech. Art.";
            tArticle.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tArticle.ToolTipText = "Recherche Article - F7";
            tArticle.Click += new System.EventHandler(tArticle_Click);
            // 
            // tReservation
            // 
            tReservation.Image = ((System.Drawing.Image)(resources.GetObject("tReservation.Image")));
            tReservation.ImageTransparentColor = System.Drawing.Color.Magenta;
            tReservation.Name = "tReservation";
            tReservation.Size = new System.Drawing.Size(47, 57);
            tReservation.Text = "Résa";
            tReservation.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tReservation.ToolTipText = "Gestion des réservations, devis et commandes clients - F5";
            tReservation.Click += new System.EventHandler(tReservation_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 60);
            // 
            // tTicket
            // 
            tTicket.CheckOnClick = true;
            tTicket.Image = ((System.Drawing.Image)(resources.GetObject("tTicket.Image")));
            tTicket.ImageTransparentColor = System.Drawing.Color.Magenta;
            tTicket.Name = "tTicket";
            tTicket.Size = new System.Drawing.Size(54, 57);
            tTicket.Text = "Ticket";
            tTicket.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            tTicket.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tTicket.ToolTipText = "Ticket - F8";
            tTicket.Click += new System.EventHandler(tTicket_Click);
            // 
            // tAnalyse
            // 
            tAnalyse.Image = ((System.Drawing.Image)(resources.GetObject("tAnalyse.Image")));
            tAnalyse.ImageTransparentColor = System.Drawing.Color.Magenta;
            tAnalyse.Name = "tAnalyse";
            tAnalyse.Size = new System.Drawing.Size(43, 57);
            tAnalyse.Text = "Stat.";
            tAnalyse.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tAnalyse.ToolTipText = "Statistiques et utilitaires - Ctrl + F8";
            tAnalyse.Click += new System.EventHandler(tAnalyse_Click);
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(6, 60);
            // 
            // tDebitAttente
            // 
            tDebitAttente.Image = ((System.Drawing.Image)(resources.GetObject("tDebitAttente.Image")));
            tDebitAttente.ImageTransparentColor = System.Drawing.Color.Magenta;
            tDebitAttente.Name = "tDebitAttente";
            tDebitAttente.Size = new System.Drawing.Size(64, 57);
            tDebitAttente.Text = "Attente";
            tDebitAttente.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tDebitAttente.ToolTipText = "Débit en attente - F9";
            tDebitAttente.Click += new System.EventHandler(tDebitAttente_Click);
            // 
            // tannulationdebit
            // 
            tannulationdebit.Image = ((System.Drawing.Image)(resources.GetObject("tannulationdebit.Image")));
            tannulationdebit.ImageTransparentColor = System.Drawing.Color.Magenta;
            tannulationdebit.Name = "tannulationdebit";
            tannulationdebit.Size = new System.Drawing.Size(58, 57);
            tannulationdebit.Text = "Annul.";
            tannulationdebit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tannulationdebit.ToolTipText = "Annulation de débit - F11";
            tannulationdebit.Click += new System.EventHandler(tannulationdebit_Click);
            // 
            // tSousTotal
            // 
            tSousTotal.Image = ((System.Drawing.Image)(resources.GetObject("tSousTotal.Image")));
            tSousTotal.ImageTransparentColor = System.Drawing.Color.Magenta;
            tSousTotal.Name = "tSousTotal";
            tSousTotal.Size = new System.Drawing.Size(63, 57);
            tSousTotal.Text = "Sous T.";
            tSousTotal.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tSousTotal.ToolTipText = "Edition d'un sous total sur le ticket - Ctrl + F9";
            tSousTotal.Click += new System.EventHandler(tSousTotal_Click);
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(6, 60);
            // 
            // tFinjournee
            // 
            tFinjournee.Image = ((System.Drawing.Image)(resources.GetObject("tFinjournee.Image")));
            tFinjournee.ImageTransparentColor = System.Drawing.Color.Magenta;
            tFinjournee.Name = "tFinjournee";
            tFinjournee.Size = new System.Drawing.Size(67, 57);
            tFinjournee.Text = "Fin de j.";
            tFinjournee.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tFinjournee.ToolTipText = " Fin de journée - F12";
            tFinjournee.Click += new System.EventHandler(tFinjournee_Click);
            // 
            // tRemiseBanque
            // 
            tRemiseBanque.Image = ((System.Drawing.Image)(resources.GetObject("tRemiseBanque.Image")));
            tRemiseBanque.ImageTransparentColor = System.Drawing.Color.Magenta;
            tRemiseBanque.Name = "tRemiseBanque";
            tRemiseBanque.Size = new System.Drawing.Size(104, 57);
            tRemiseBanque.Text = "R. en banque";
            tRemiseBanque.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tRemiseBanque.ToolTipText = "Remise en banque espèce - Ctrl + F12";
            tRemiseBanque.Click += new System.EventHandler(tRemiseBanque_Click);
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new System.Drawing.Size(6, 60);
            // 
            // tClaviers
            // 
            tClaviers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tClaviers.Image = ((System.Drawing.Image)(resources.GetObject("tClaviers.Image")));
            tClaviers.ImageTransparentColor = System.Drawing.Color.Magenta;
            tClaviers.Name = "tClaviers";
            tClaviers.Size = new System.Drawing.Size(36, 36);
            tClaviers.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tClaviers.ToolTipText = "Clavier Tactile";
            tClaviers.Click += new System.EventHandler(tClaviers_Click);
            // 
            // vContextMenuStrip1
            // 
            vContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripMenuItem1});
            vContextMenuStrip1.Name = "vContextMenuStrip1";
            vContextMenuStrip1.Size = new System.Drawing.Size(181, 26);
            vToolTip.SetToolTip(vContextMenuStrip1, "");
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new System.Drawing.Size(180, 22);
            toolStripMenuItem1.Text = "toolStripMenuItem1";
            // 
            // timer1
            // 
            timer1.Enabled = true;
            timer1.Tick += new System.EventHandler(timer1_Tick);
            // 
            // StandardVentesNF525
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(922, 419);
            Controls.Add(vToolStripVente);
            MinimumSize = new System.Drawing.Size(800, 400);
            Name = "StandardVentesNF525";
            NomDeSauveGarde = "Fenêtre des ventes X";
            Text = "StandardVentes";
            vToolTip.SetToolTip(this, "");
            ApresLectureXml += new System.EventHandler(StandardVentes_ApresLectureXml);
            AvantSauvegardXml += new System.EventHandler(StandardVentes_AvantSauvegardXml);
            Shown += new System.EventHandler(StandardVentesNF525_Shown);
            vSplitVente.Panel1.ResumeLayout(false);
            vSplitVente.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)vSplitVente).EndInit();
            vSplitVente.ResumeLayout(false);
            vSplitContainer1.Panel1.ResumeLayout(false);
            vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)vSplitContainer1).EndInit();
            vSplitContainer1.ResumeLayout(false);
            vSplitContainerReg.Panel1.ResumeLayout(false);
            vSplitContainerReg.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)vSplitContainerReg).EndInit();
            vSplitContainerReg.ResumeLayout(false);
            vPSaisieReg.ResumeLayout(false);
            vPSaisieReg.PerformLayout();
            vPanelinfos.ResumeLayout(false);
            vSplitTactileBas.Panel1.ResumeLayout(false);
            vSplitTactileBas.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)vSplitTactileBas).EndInit();
            vSplitTactileBas.ResumeLayout(false);
            vGroupBox1.ResumeLayout(false);
            vGroupBox2.ResumeLayout(false);
            vGroupBox2.PerformLayout();
            vToolStripVente.ContentPanel.ResumeLayout(false);
            vToolStripVente.ContentPanel.PerformLayout();
            vToolStripVente.TopToolStripPanel.ResumeLayout(false);
            vToolStripVente.TopToolStripPanel.PerformLayout();
            vToolStripVente.ResumeLayout(false);
            vToolStripVente.PerformLayout();
            vSplitTactileDroite.Panel1.ResumeLayout(false);
            vSplitTactileDroite.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)vSplitTactileDroite).EndInit();
            vSplitTactileDroite.ResumeLayout(false);
            vToolStrip.ResumeLayout(false);
            vToolStrip.PerformLayout();
            vContextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
