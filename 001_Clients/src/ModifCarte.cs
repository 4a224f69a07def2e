/*
 * Edits one loyalty card in a record form derived from RecordMetier, keeping every value in the
 * shared _MetierCarteClient business object. ModificationMetier loads that object from the card
 * reference and CreationMetier builds an empty one; DataLoaded then copies it into the controls
 * and enables only the fields that the card type's action allows. PrepareData writes the controls
 * back and CheckData validates, pointing errors at the card-type selector. A change of card type
 * runs a background treatment that updates the object and then refreshes field enabling. The codes
 * and floating-points grids edit lists owned by the object and are rebound from it after each add
 * or delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AvControl;
using ObnoTor;
using AvTextBox;
using IOLicence;
using LienSGBDM;
using LoadResources;
using logger;
using torbeZo;
using evroBex;
using RepGestionBase;
using Listes;
using DesignProgress;
using TemplateObjet;
using TemplateRecord;
using VegaControl.Templates;
using VegaControl;
using VegaControl.Outils;
using RepGestionSQL;
using RepMetier;
using VegaControl.Scripting;
using Font = VegaControl.Outils.Font;
using System.Drawing;
using LienSGBDM.UIs;
using static torbeZo.MetierCarteClient;

namespace Clients
{
    /// <summary>
    /// Description résumée de ModifCarte.
    /// </summary>
    public class ModifCarte : RecordMetier
    {
        #region Variables non visuelles

        /// <summary>
        /// Business object for the card on screen, assigned by ModificationMetier or
        /// CreationMetier; DataLoaded, PrepareData, CheckData and every grid handler dereference
        /// it, so one of those two must have run first.
        /// </summary>
        internal MetierCarteClient _MetierCarteClient;

        #endregion

        #region Variables privées

        /// <summary>
        /// Holds the string passed to SetBrowseContext; it keeps this initial value when no context
        /// is given.
        /// </summary>
        internal string _No_Membre = "%nil%";

        #endregion

        #region Constructeurs

        public ModifCarte()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Form
            //

            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Order matters here: the type selector is filled first, field enabling is applied next,
        /// and only then are the values copied into the controls.
        /// </summary>
        protected override void DataLoaded(object LoadedData)
        {
            avTypeCarte.ChoixNo = _MetierCarteClient.GetCarteClientNoTypeCarte();

            _SaisiePossible();
            Affichage();
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // The reference is converted to text for the lookup, and the loading treatment is
            // wrapped in a ContexteFrontEnd so the read runs in that treatment's context.
            _MetierCarteClient = MetierCarteClient.LoadFromCarteClient(new ContexteFrontEnd(LoadingTraitment), System.Convert.ToString(_Reference), null);
            return _MetierCarteClient;
        }

        protected override CMetier CreationMetier()
        {
            _MetierCarteClient = new MetierCarteClient(null);
            return _MetierCarteClient;
        }

        protected override void PrepareData()
        {
            // Base preparation runs first; each editable control is then copied into the business
            // object, mirroring Affichage.
            base.PrepareData();

            _MetierCarteClient.SetCarteClientDateValidite(avDateValidite.NextGenDate);
            _MetierCarteClient.SetCarteClientNArticle(vNArticle.ValueInt);
            _MetierCarteClient.SetCarteClientNPassage(vNPassage.ValueInt);
            _MetierCarteClient.SetCarteClientVente(vVente.Value);
            _MetierCarteClient.SetCarteClientMontantCadeaux(vCadeaux.Value);
            _MetierCarteClient.SetCarteClientPRemise(vPourcentage.Value);
            // The creation date is read through Date, whereas the validity and last-passage dates
            // go through NextGenDate.
            _MetierCarteClient.SetCarteClientDateEmit(avDateCreation.Date);
            _MetierCarteClient.SetCarteClientDatePassage(avDateDernierPassage.NextGenDate);

            _MetierCarteClient.SetCarteClientNoMembre(avMembre.NextGenChoix);
            _MetierCarteClient.SetCarteClientNPoint(vPoint.ValueInt);
            _MetierCarteClient.SetCarteClientCptBonus(vCptBonus.ValueInt);
            _MetierCarteClient.SetCarteClientCarteIndex(vCarteIndex.ValueInt);
            // vCheckBox1 is hidden by the designer, yet its Checked state is still saved here and
            // reloaded in Affichage.
            _MetierCarteClient.SetCarteClientDefault(vCheckBox1.Checked);

        }

        /// <summary>
        /// Returns the business object's own verdict; the callback only adds visual markers for the
        /// error codes it recognises.
        /// </summary>
        protected override bool CheckData()
        {
            // The context wraps a ProgressTraitment built with three null arguments rather than a
            // running treatment.
            return _MetierCarteClient.CheckData(new ContexteFrontEnd(new ProgressTraitment(null, null, null)),
                (object sender, CMetier.CheckDataEventArgs e) =>
                {
                    // Codes 1 and 2 both attach a hotspot to avTypeCarte, each with its own
                    // message number; any other code adds no marker, but the returned result is
                    // unchanged.
                    switch (e.Erreur)
                    {
                        case 1:
                            new VCtrlHotSpot(avTypeCarte, 150994945);
                            break;

                        case 2:
                            new VCtrlHotSpot(avTypeCarte, 150995053);
                            break;
                    }
                });
        }

        

        /// <summary>
        /// Completion of the read is held behind an authorization check on the two forcing rights,
        /// so the base completion is not called directly here.
        /// </summary>
        protected override void ThreadLecture_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            CSTRights Droit_Forcage = CSTRights.NumBord_Forcage;
            CSTRights Droit_Temporaire = CSTRights.NumBord_Forcage_Temp;

            // The log entry carries the current token's store code, which must convert to an int
            // or Convert.ToInt32 throws before Autorisation is reached, plus the register code and
            // the current time.
            VBVerrouNext.Autorisation(new ContexteFrontEnd((ProgressTraitment)Source), Droit_Forcage, Droit_Temporaire,
                                      FindForm(),
                                      new MetierJourneeVente.UMsgLogEntVte(ULog.AppLog, DateTime.Now, Convert.ToInt32(SGBDM.Magasins.GetByNo(SGBDM.Replicateur.CurrentToken.NoMagasin).CodeMagasin), SGBDM.Replicateur.CurrentToken.CodeCaisse, true),
                                      delegate
                                      {
                                          // The base completion runs only if and when Autorisation
                                          // invokes this delegate, with its own local handled
                                          // flag.
                                          bool handled = false;
                                          base.ThreadLecture_TraitmentComplete(Source, Error, ref handled);
                                      },
                                      null
                                      );
        }

        protected override string GetSQLTableName()
        {
            // Name of the SQL table this record form works on.
            return "carte";
        }

        protected override string GetTitleOnCreate()
        {
            // Both titles go through LoadPack.Translate, so the French strings act as translation
            // keys.
            return LoadPack.Translate("Création d'une carte");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'une carte");
        }

        #region Gestion de l'affichage

        /// <summary>
        /// Copies the business object into the controls: the same fields PrepareData saves, plus
        /// three read-only totals and the two grid lists.
        /// </summary>
        private void Affichage()
        {

            // The member is copied only when the card has one, so a member already placed in
            // avMembre by SetBrowseContext survives loading a card that has none.
            if (_MetierCarteClient.GetCarteClientNoMembre()!=null)
            {
                avMembre.NextGenChoix = _MetierCarteClient.GetCarteClientNoMembre();
            }
            avDateValidite.NextGenDate = _MetierCarteClient.GetCarteClientDateValidite();
            avDateDernierPassage.NextGenDate = _MetierCarteClient.GetCarteClientDatePassage();
            avDateCreation.NextGenDate = _MetierCarteClient.GetCarteClientDateEmit();
            
            vNArticle.ValueInt = _MetierCarteClient.GetCarteClientNArticle();
            vNPassage.ValueInt = _MetierCarteClient.GetCarteClientNPassage();
            vVente.Value = _MetierCarteClient.GetCarteClientVente();
            vCadeaux.Value = _MetierCarteClient.GetCarteClientMontantCadeaux();
            vPoint.ValueInt = _MetierCarteClient.GetCarteClientNPoint();
            vCptBonus.ValueInt = _MetierCarteClient.GetCarteClientCptBonus();
            vCarteIndex.ValueInt = _MetierCarteClient.GetCarteClientCarteIndex();
            vPourcentage.Value = _MetierCarteClient.GetCarteClientPRemise();

            // These totals are disabled in the designer and are never written back by PrepareData;
            // they are display only.
            vTNArticle.Value = _MetierCarteClient.GetCarteClientTotalArticle();
            vTNPassage.Value = _MetierCarteClient.GetCarteClientTotalPassage();
            vTVente.Value = _MetierCarteClient.GetCarteClientTotalVente();

            vCheckBox1.Checked = _MetierCarteClient.GetCarteClientDefault();

            // The grids are bound to the lists the object returns, and their rows are then rebuilt
            // from them.
            BrowseCode1.Liste = _MetierCarteClient.GetCodes();
            browseCartePointFlottant1.Liste = _MetierCarteClient.GetPointFlottants();

            BrowseCode1.GeneListeNonThread();
            browseCartePointFlottant1.GeneListeNonThread();
        }



        /// <summary>
        /// Runs when a card type is validated in avTypeCarte and applies it to the business object
        /// in a background treatment.
        /// </summary>
        private void avTypeCarte_DataValidated(object sender, EventArgs e)
        {
            // Captured before the treatment starts, so the background step uses the number
            // selected at validation time.
            long no_typecarte = avTypeCarte.ChoixNo;
            Traitment traitment = new Traitment();
            traitment.TraitmentProc += delegate (Traitment Source, TemplateObjet.ProgressStats Stats)
                {
                    _MetierCarteClient.SetCarteClientNoTypeCarte(new ContexteFrontEnd((ProgressTraitment)Source), no_typecarte);
                };
            traitment.TraitmentComplete += delegate (Traitment Source, System.Exception Error, ref bool ExceptionHandled)
                {
                    // On error nothing is refreshed, so field enabling stays as it was for the
                    // previous type.
                    if (Error == null)
                    {
                        _SaisiePossible();
                        // In creation the whole form is refilled from the object after the type
                        // change; when modifying, only enabling changes and the values on screen
                        // are kept.
                        if (IsInCreation)
                        {
                            Affichage();
                        }
                    }
                    return;
                };
            // Starts the treatment attached to the parent form; the completion handler above runs
            // once TraitmentProc has finished.
            traitment.BeginExecute(FindForm());
        }

        /// <summary>
        /// Enables the counters according to the card type's options; dates, member and the
        /// read-only totals are not touched here.
        /// </summary>
        private void _SaisiePossible()
        {

            // The card index field depends only on the plugin, not on the card action: it is
            // editable just for Lou_Carte.
            vCarteIndex.Enabled = _MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().PluginFID == PluginFID.Lou_Carte;

            switch (_MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte)
            {
                // A passage card allows articles, passages, sales and gift amount, and locks
                // points, bonus counter and percentage.
                case TypeCarte.Passage:
                    vPoint.Enabled = false;
                    vCptBonus.Enabled = false;
                    vPourcentage.Enabled = false;
                    vNArticle.Enabled = true;
                    vNPassage.Enabled = true;
                    vVente.Enabled = true;
                    vCadeaux.Enabled = true;
                    break;
                case TypeCarte.Point:
                    vPoint.Enabled = true;
                    // Example: a point card whose plugin is KV_Cloture gets both points and bonus
                    // counter editable; with any other plugin only points is.
                    vCptBonus.Enabled = _MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().PluginFID == PluginFID.KV_Cloture;
                    vPourcentage.Enabled = false;
                    vNArticle.Enabled = false;
                    vNPassage.Enabled = false;
                    vVente.Enabled = false;
                    vCadeaux.Enabled = false;
                    break;
                // A discount card leaves only the percentage editable.
                case TypeCarte.Remise:
                    vPoint.Enabled = false;
                    vCptBonus.Enabled = false;
                    vPourcentage.Enabled = true;
                    vNArticle.Enabled = false;
                    vNPassage.Enabled = false;
                    vVente.Enabled = false;
                    vCadeaux.Enabled = false;
                    break;
                // Any other action disables all seven counters.
                default:
                    vPoint.Enabled = false;
                    vCptBonus.Enabled = false;
                    vPourcentage.Enabled = false;
                    vNArticle.Enabled = false;
                    vNPassage.Enabled = false;
                    vVente.Enabled = false;
                    vCadeaux.Enabled = false;
                    break;
            }

        }


        /// <summary>
        /// Setting Cancel stops the grid's own creation; the new code is added to the business
        /// object instead and the grid is rebound to its list.
        /// </summary>
        private void BTWCode_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.Cancel = true;

            _MetierCarteClient.AddCodeCarte();

            List<CodeCarte> src = _MetierCarteClient.GetCodes();
            BrowseCode1.Liste = src;

            // The new code is taken to be the last element of the list, which is then selected
            // before editing opens in its first cell.
            BrowseCode1.GeneListeNonThread(src[src.Count - 1]);
            BrowseCode1.EditPremiereCase();
        }


        /// <summary>
        /// Receives the member from the calling browse; Data must be a string holding an integer,
        /// since the cast and Convert.ToInt64 throw otherwise (for example "42" selects member 42).
        /// </summary>
        public override void SetBrowseContext(object Data)
        {
            if (Data != null)
            {
                _No_Membre = (string)Data;
                avMembre.NextGenChoix = System.Convert.ToInt64(_No_Membre);
                // The member selector is locked, so a card opened from a member stays attached to
                // it.
                avMembre.Enabled = false;
            }
        }

        #endregion


        /// <summary>
        /// When the container is shown, ActiveFocus is cleared on both grids before their rows are
        /// rebuilt.
        /// </summary>
        private void ModifCarte_ContainerShown(object sender, EventArgs e)
        {
            BrowseCode1.ActiveFocus = false;
            BrowseCode1.GeneListeNonThread();
            browseCartePointFlottant1.ActiveFocus = false;
            browseCartePointFlottant1.GeneListeNonThread();
        }

        #region Bouton points flottants

        private void browseCartePointFlottant1_EventCreation(object sender, BrowseEventDataArgs e)
        {
            // The grid's own creation is cancelled; the entry is created through the business
            // object with the arguments 0 and null, then the grid is rebound.
            e.Cancel = true;

            _MetierCarteClient.AddCartePointFlottant(0, null);

            List<CartePointFlottant> src = _MetierCarteClient.GetPointFlottants();
            browseCartePointFlottant1.Liste = src;

            // As with codes, the last list element is assumed to be the new entry, selected and
            // opened for editing.
            browseCartePointFlottant1.GeneListeNonThread(src[src.Count - 1]);
            browseCartePointFlottant1.EditPremiereCase();
        }


        private void browseCartePointFlottant1_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            // Cancelling leaves the deletion to the business object, which removes all selected
            // rows in one call.
            e.Cancel = true;

            List<CartePointFlottant> sources = new List<CartePointFlottant>();
            foreach (BListViewItem item in browseCartePointFlottant1.GetMultiSelect())
            {
                // Each row stores its CartePointFlottant in the data cell one past the visible
                // columns, at index Columns.Count.
                sources.Add((CartePointFlottant)item.data[browseCartePointFlottant1.Columns.Count].donnee);
            }

            _MetierCarteClient.DeleteCartePointFlottant(sources);

            browseCartePointFlottant1.Liste = _MetierCarteClient.GetPointFlottants();

            browseCartePointFlottant1.GeneListeNonThread();
            // Example: five rows with row 4 selected and two deleted leaves three rows, so the
            // selection moves to row 2; an emptied list sets it to -1.
            if (browseCartePointFlottant1.Selected >= browseCartePointFlottant1.Liste.Count)
            {
                browseCartePointFlottant1.Selected = browseCartePointFlottant1.Liste.Count - 1;
            }
        }

        #endregion

        /// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            // Releases designer components only on explicit disposal, then lets the base release
            // the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// InitializeComponent never assigns this container, which is why Dispose tests it for
        /// null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ObnoTor.AvDate avDateValidite;
        private ObnoTor.AvDate avDateCreation;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VLabel vLabel3;
        private LienSGBDM.UIs.SchemaNumericUpDown vNArticle;
        private VegaControl.VLabel vLabel4;
        private LienSGBDM.UIs.SchemaNumericUpDown vTNArticle;
        private VegaControl.VLabel vLabel5;
        private LienSGBDM.UIs.SchemaNumericUpDown vNPassage;
        private VegaControl.VLabel vLabel6;
        private LienSGBDM.UIs.SchemaNumericUpDown vTNPassage;
        private VegaControl.VLabel vLabel7;
        private LienSGBDM.UIs.SchemaNumericUpDown vVente;
        private VegaControl.VLabel vLabel8;
        private LienSGBDM.UIs.SchemaNumericUpDown vTVente;
        private VegaControl.VLabel vLabel9;
        private LienSGBDM.UIs.SchemaNumericUpDown vPoint;
        private VegaControl.VLabel vLabel10;
        private LienSGBDM.UIs.SchemaNumericUpDown vPourcentage;
        private VegaControl.VLabel vLabel11;
        private VegaControl.VLabel vLabel12;
        private ObnoTor.AvDate avDateDernierPassage;
        private VegaControl.VCheckBox vCheckBox1;
        private LienSGBDM.UIs.SchemaNumericUpDown vCadeaux;
        private VegaControl.VLabel vLabel13;
        /// <summary>
        /// Card type selector; its DataValidated event drives avTypeCarte_DataValidated, and
        /// CheckData attaches its error hotspots here.
        /// </summary>
        private AvTextBox.AvRechFile avTypeCarte;
        private VegaControl.VLabel vLabel14;
        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VSeparator vSeparator2;
        private VegaControl.VLabel vLabel15;
        private VegaControl.VSeparator vSeparator3;
        private VegaControl.VLabel vLabel16;
        private VegaControl.VLabel vLabel17;
        private BrowseCode BrowseCode1;
        private VegaControl.Templates.VButtonTemplate vBCreer;
        private AvTextBox.AvRechFile avMembre;
        private VegaControl.VSeparator vSeparator5;
        private VegaControl.VLabel vLabel18;
        private VegaControl.VLabel vLabel19;
        private VegaControl.VPanel vPanelCode;
        private VegaControl.VSeparator vSeparator4;
        private VegaControl.VPanel vPanel1;
        private VegaControl.Templates.VButtonTemplate vCreerpoint;
        /// <summary>
        /// Multi-select grid of floating points, wired to its create and delete buttons and to the
        /// two handlers above.
        /// </summary>
        private BrowseCartePointFlottant browseCartePointFlottant1;
        private VegaControl.Templates.VButtonTemplate vSuppP;
        private VegaControl.VSeparator vSeparator7;
        private VegaControl.VSeparator vSeparator8;
        private VegaControl.VLabel vLabel20;
        private VegaControl.VLabel vLabel21;
        private LienSGBDM.UIs.SchemaNumericUpDown vCptBonus;
        private LienSGBDM.UIs.SchemaNumericUpDown vCarteIndex;
        private VegaControl.VLabel vLabel22;

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vLabel3 = new VegaControl.VLabel();
            this.vNArticle = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel4 = new VegaControl.VLabel();
            this.vTNArticle = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel5 = new VegaControl.VLabel();
            this.vNPassage = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel6 = new VegaControl.VLabel();
            this.vTNPassage = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel7 = new VegaControl.VLabel();
            this.vVente = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel8 = new VegaControl.VLabel();
            this.vTVente = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel9 = new VegaControl.VLabel();
            this.vPoint = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel10 = new VegaControl.VLabel();
            this.vPourcentage = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel11 = new VegaControl.VLabel();
            this.vLabel12 = new VegaControl.VLabel();
            this.avDateDernierPassage = new ObnoTor.AvDate();
            this.avDateCreation = new ObnoTor.AvDate();
            this.avDateValidite = new ObnoTor.AvDate();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.vCadeaux = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel13 = new VegaControl.VLabel();
            this.avTypeCarte = new AvTextBox.AvRechFile();
            this.vLabel14 = new VegaControl.VLabel();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vSeparator2 = new VegaControl.VSeparator();
            this.vLabel15 = new VegaControl.VLabel();
            this.vSeparator3 = new VegaControl.VSeparator();
            this.vLabel16 = new VegaControl.VLabel();
            this.vLabel17 = new VegaControl.VLabel();
            this.vBCreer = new VegaControl.Templates.VButtonTemplate();
            this.avMembre = new AvTextBox.AvRechFile();
            this.vSeparator5 = new VegaControl.VSeparator();
            this.vLabel18 = new VegaControl.VLabel();
            this.vLabel19 = new VegaControl.VLabel();
            this.vPanelCode = new VegaControl.VPanel();
            this.BrowseCode1 = new Clients.BrowseCode();
            this.vSeparator4 = new VegaControl.VSeparator();
            this.vPanel1 = new VegaControl.VPanel();
            this.vCreerpoint = new VegaControl.Templates.VButtonTemplate();
            this.browseCartePointFlottant1 = new Clients.BrowseCartePointFlottant();
            this.vSuppP = new VegaControl.Templates.VButtonTemplate();
            this.vSeparator7 = new VegaControl.VSeparator();
            this.vSeparator8 = new VegaControl.VSeparator();
            this.vLabel20 = new VegaControl.VLabel();
            this.vLabel21 = new VegaControl.VLabel();
            this.vCptBonus = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vCarteIndex = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel22 = new VegaControl.VLabel();
            this.vPanelCode.SuspendLayout();
            this.vPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(227, 33);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(202, 20);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "Date de création";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(3, 33);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(102, 20);
            this.vLabel2.TabIndex = 2;
            this.vLabel2.Text = "&Date de validité";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(3, 168);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(102, 20);
            this.vLabel3.TabIndex = 15;
            this.vLabel3.Text = "Nombre d\'&articles";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNArticle
            // 
            this.vNArticle.Champs = "n_article";
            this.vNArticle.FileSchema = TableSchema;
            this.vNArticle.Location = new System.Drawing.Point(111, 168);
            this.vNArticle.Name = "vNArticle";
            this.vNArticle.Size = new System.Drawing.Size(101, 20);
            this.vNArticle.TabIndex = 16;
            this.vNArticle.BackColor = System.Drawing.SystemColors.Window;
            this.vNArticle.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(3, 6);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(102, 21);
            this.vLabel4.TabIndex = 0;
            this.vLabel4.Text = "&Type de carte";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vTNArticle
            // 
            this.vTNArticle.Champs = "total_article";
            this.vTNArticle.Enabled = false;
            this.vTNArticle.FileSchema = TableSchema;
            this.vTNArticle.Location = new System.Drawing.Point(435, 168);
            this.vTNArticle.Name = "vTNArticle";
            this.vTNArticle.Size = new System.Drawing.Size(101, 20);
            this.vTNArticle.TabIndex = 22;
            this.vTNArticle.BackColor = System.Drawing.SystemColors.Window;
            this.vTNArticle.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(227, 168);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(202, 20);
            this.vLabel5.TabIndex = 21;
            this.vLabel5.Text = "Nombre total des articles vendus";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNPassage
            // 
            this.vNPassage.Champs = "n_passage";
            this.vNPassage.FileSchema = TableSchema;
            this.vNPassage.Location = new System.Drawing.Point(111, 194);
            this.vNPassage.Name = "vNPassage";
            this.vNPassage.Size = new System.Drawing.Size(101, 20);
            this.vNPassage.TabIndex = 18;
            this.vNPassage.BackColor = System.Drawing.SystemColors.Window;
            this.vNPassage.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vLabel6
            // 
            this.vLabel6.AutoSize = true;
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(3, 198);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(107, 13);
            this.vLabel6.TabIndex = 17;
            this.vLabel6.Text = "Nombre de &passages";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vTNPassage
            // 
            this.vTNPassage.Champs = "total_passage";
            this.vTNPassage.Enabled = false;
            this.vTNPassage.FileSchema = TableSchema;
            this.vTNPassage.Location = new System.Drawing.Point(435, 194);
            this.vTNPassage.Name = "vTNPassage";
            this.vTNPassage.Size = new System.Drawing.Size(101, 20);
            this.vTNPassage.TabIndex = 24;
            this.vTNPassage.BackColor = System.Drawing.SystemColors.Window;
            this.vTNPassage.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vLabel7
            // 
            this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel7.Location = new System.Drawing.Point(227, 194);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(202, 20);
            this.vLabel7.TabIndex = 23;
            this.vLabel7.Text = "Nombre total de passages";
            this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vVente
            // 
            this.vVente.Champs = "vente";
            this.vVente.FileSchema = TableSchema;
            this.vVente.Location = new System.Drawing.Point(111, 220);
            this.vVente.Name = "vVente";
            this.vVente.Size = new System.Drawing.Size(101, 20);
            this.vVente.TabIndex = 20;
            this.vVente.BackColor = System.Drawing.SystemColors.Window;
            this.vVente.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vLabel8
            // 
            this.vLabel8.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel8.Location = new System.Drawing.Point(3, 220);
            this.vLabel8.Name = "vLabel8";
            this.vLabel8.Size = new System.Drawing.Size(102, 20);
            this.vLabel8.TabIndex = 19;
            this.vLabel8.Text = "&Ventes sur la carte";
            this.vLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vTVente
            // 
            this.vTVente.Champs = "total_vente";
            this.vTVente.Enabled = false;
            this.vTVente.FileSchema = TableSchema;
            this.vTVente.Location = new System.Drawing.Point(435, 220);
            this.vTVente.Name = "vTVente";
            this.vTVente.Size = new System.Drawing.Size(101, 20);
            this.vTVente.TabIndex = 26;
            this.vTVente.BackColor = System.Drawing.SystemColors.Window;
            this.vTVente.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vLabel9
            // 
            this.vLabel9.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel9.Location = new System.Drawing.Point(227, 220);
            this.vLabel9.Name = "vLabel9";
            this.vLabel9.Size = new System.Drawing.Size(202, 20);
            this.vLabel9.TabIndex = 25;
            this.vLabel9.Text = "Total des ventes sur la carte";
            this.vLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vPoint
            // 
            this.vPoint.Champs = "n_point";
            this.vPoint.FileSchema = TableSchema;
            this.vPoint.Location = new System.Drawing.Point(111, 271);
            this.vPoint.Name = "vPoint";
            this.vPoint.Size = new System.Drawing.Size(101, 20);
            this.vPoint.TabIndex = 34;
            this.vPoint.BackColor = System.Drawing.SystemColors.Window;
            this.vPoint.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vLabel10
            // 
            this.vLabel10.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel10.Location = new System.Drawing.Point(3, 272);
            this.vLabel10.Name = "vLabel10";
            this.vLabel10.Size = new System.Drawing.Size(102, 20);
            this.vLabel10.TabIndex = 33;
            this.vLabel10.Text = "P&oints";
            this.vLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vPourcentage
            // 
            this.vPourcentage.Champs = "p_rem";
            this.vPourcentage.FileSchema = TableSchema;
            this.vPourcentage.Location = new System.Drawing.Point(435, 299);
            this.vPourcentage.Name = "vPourcentage";
            this.vPourcentage.Size = new System.Drawing.Size(101, 20);
            this.vPourcentage.TabIndex = 36;
            this.vPourcentage.BackColor = System.Drawing.SystemColors.Window;
            this.vPourcentage.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vLabel11
            // 
            this.vLabel11.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel11.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel11.Location = new System.Drawing.Point(227, 298);
            this.vLabel11.Name = "vLabel11";
            this.vLabel11.Size = new System.Drawing.Size(209, 20);
            this.vLabel11.TabIndex = 35;
            this.vLabel11.Text = "Pourcenta&ge de remise";
            this.vLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel12
            // 
            this.vLabel12.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel12.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel12.Location = new System.Drawing.Point(227, 53);
            this.vLabel12.Name = "vLabel12";
            this.vLabel12.Size = new System.Drawing.Size(202, 21);
            this.vLabel12.TabIndex = 6;
            this.vLabel12.Text = "Date du dernier passage";
            this.vLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avDateDernierPassage
            // 
            this.avDateDernierPassage.DateMin = null;
            this.avDateDernierPassage.Enabled = false;
            this.avDateDernierPassage.Location = new System.Drawing.Point(435, 59);
            this.avDateDernierPassage.MinimumSize = new System.Drawing.Size(0, 22);
            this.avDateDernierPassage.Name = "avDateDernierPassage";
            this.avDateDernierPassage.Size = new System.Drawing.Size(101, 22);
            this.avDateDernierPassage.TabIndex = 7;
            this.avDateDernierPassage.BackColor = System.Drawing.SystemColors.Control;
            // 
            // avDateCreation
            // 
            this.avDateCreation.DateMin = null;
            this.avDateCreation.Enabled = false;
            this.avDateCreation.Location = new System.Drawing.Point(435, 33);
            this.avDateCreation.MinimumSize = new System.Drawing.Size(0, 22);
            this.avDateCreation.Name = "avDateCreation";
            this.avDateCreation.Size = new System.Drawing.Size(101, 22);
            this.avDateCreation.TabIndex = 5;
            this.avDateCreation.BackColor = System.Drawing.SystemColors.Control;
            // 
            // avDateValidite
            // 
            this.avDateValidite.DateMin = null;
            this.avDateValidite.Location = new System.Drawing.Point(111, 33);
            this.avDateValidite.MinimumSize = new System.Drawing.Size(0, 22);
            this.avDateValidite.Name = "avDateValidite";
            this.avDateValidite.Size = new System.Drawing.Size(101, 22);
            this.avDateValidite.TabIndex = 3;
            this.avDateValidite.BackColor = System.Drawing.SystemColors.Control;
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(435, 118);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(102, 17);
            this.vCheckBox1.TabIndex = 12;
            this.vCheckBox1.Text = "Carte par défa&ut";
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.Visible = false;
            // 
            // vCadeaux
            // 
            this.vCadeaux.Champs = "montant_cadeaux";
            this.vCadeaux.FileSchema = TableSchema;
            this.vCadeaux.Location = new System.Drawing.Point(435, 246);
            this.vCadeaux.Name = "vCadeaux";
            this.vCadeaux.Size = new System.Drawing.Size(101, 20);
            this.vCadeaux.TabIndex = 28;
            this.vCadeaux.BackColor = System.Drawing.SystemColors.Window;
            this.vCadeaux.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vLabel13
            // 
            this.vLabel13.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel13.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel13.Location = new System.Drawing.Point(227, 246);
            this.vLabel13.Name = "vLabel13";
            this.vLabel13.Size = new System.Drawing.Size(202, 20);
            this.vLabel13.TabIndex = 27;
            this.vLabel13.Text = "Montant des cadeau&x en cours";
            this.vLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avTypeCarte
            // 
            this.avTypeCarte.FormSize = new System.Drawing.Size(0, 0);
            this.avTypeCarte.IgnoreRef = "";
            this.avTypeCarte.Location = new System.Drawing.Point(111, 6);
            this.avTypeCarte.MaxLength = 0;
            this.avTypeCarte.Name = "avTypeCarte";
            this.avTypeCarte.Size = new System.Drawing.Size(425, 23);
            this.avTypeCarte.TabIndex = 1;
            this.avTypeCarte.TableToUse = AvTextBox.AvRechFile.table.carte_type;
            this.avTypeCarte.DataValidated += new System.EventHandler(this.avTypeCarte_DataValidated);
            this.avTypeCarte.BackColor = System.Drawing.SystemColors.Control;
            // 
            // vLabel14
            // 
            this.vLabel14.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel14.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel14.Location = new System.Drawing.Point(3, 138);
            this.vLabel14.Name = "vLabel14";
            this.vLabel14.Size = new System.Drawing.Size(102, 24);
            this.vLabel14.TabIndex = 13;
            this.vLabel14.Text = "Fidélité";
            this.vLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(48, 142);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(488, 20);
            this.vSeparator1.TabIndex = 14;
            this.vSeparator1.TabStop = false;
            // 
            // vSeparator2
            // 
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.InverseColor = true;
            this.vSeparator2.Location = new System.Drawing.Point(48, 250);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(164, 20);
            this.vSeparator2.TabIndex = 30;
            this.vSeparator2.TabStop = false;
            // 
            // vLabel15
            // 
            this.vLabel15.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel15.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel15.Location = new System.Drawing.Point(3, 246);
            this.vLabel15.Name = "vLabel15";
            this.vLabel15.Size = new System.Drawing.Size(102, 24);
            this.vLabel15.TabIndex = 29;
            this.vLabel15.Text = "Points";
            this.vLabel15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vSeparator3
            // 
            this.vSeparator3.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator3.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator3.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator3.InverseColor = true;
            this.vSeparator3.Location = new System.Drawing.Point(281, 272);
            this.vSeparator3.Name = "vSeparator3";
            this.vSeparator3.Size = new System.Drawing.Size(256, 20);
            this.vSeparator3.TabIndex = 32;
            this.vSeparator3.TabStop = false;
            // 
            // vLabel16
            // 
            this.vLabel16.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel16.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel16.Location = new System.Drawing.Point(227, 268);
            this.vLabel16.Name = "vLabel16";
            this.vLabel16.Size = new System.Drawing.Size(102, 24);
            this.vLabel16.TabIndex = 31;
            this.vLabel16.Text = "Remise";
            this.vLabel16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel17
            // 
            this.vLabel17.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel17.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel17.Location = new System.Drawing.Point(3, 346);
            this.vLabel17.Name = "vLabel17";
            this.vLabel17.Size = new System.Drawing.Size(42, 24);
            this.vLabel17.TabIndex = 37;
            this.vLabel17.Text = "Codes";
            this.vLabel17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vBCreer
            // 
            this.vBCreer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Create;
            this.vBCreer.Location = new System.Drawing.Point(48, 120);
            this.vBCreer.Name = "vBCreer";
            this.vBCreer.TabIndex = 1;
            this.vBCreer.UseVisualStyleBackColor = true;
            // 
            // avMembre
            // 
            this.avMembre.FormSize = new System.Drawing.Size(0, 0);
            this.avMembre.IgnoreRef = "";
            this.avMembre.Location = new System.Drawing.Point(111, 115);
            this.avMembre.MaxLength = 0;
            this.avMembre.Name = "avMembre";
            this.avMembre.Size = new System.Drawing.Size(316, 23);
            this.avMembre.TabIndex = 11;
            this.avMembre.TableToUse = AvTextBox.AvRechFile.table.nom;
            this.avMembre.BackColor = System.Drawing.SystemColors.Control;
            // 
            // vSeparator5
            // 
            this.vSeparator5.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator5.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator5.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator5.InverseColor = true;
            this.vSeparator5.Location = new System.Drawing.Point(48, 85);
            this.vSeparator5.Name = "vSeparator5";
            this.vSeparator5.Size = new System.Drawing.Size(488, 20);
            this.vSeparator5.TabIndex = 9;
            this.vSeparator5.TabStop = false;
            // 
            // vLabel18
            // 
            this.vLabel18.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel18.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel18.Location = new System.Drawing.Point(3, 81);
            this.vLabel18.Name = "vLabel18";
            this.vLabel18.Size = new System.Drawing.Size(42, 24);
            this.vLabel18.TabIndex = 8;
            this.vLabel18.Text = "Client";
            this.vLabel18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel19
            // 
            this.vLabel19.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel19.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel19.Location = new System.Drawing.Point(3, 115);
            this.vLabel19.Name = "vLabel19";
            this.vLabel19.Size = new System.Drawing.Size(102, 21);
            this.vLabel19.TabIndex = 10;
            this.vLabel19.Text = "&Nom du client";
            this.vLabel19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vPanelCode
            // 
            this.vPanelCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.vPanelCode.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelCode.Controls.Add(this.BrowseCode1);
            this.vPanelCode.Controls.Add(this.vBCreer);
            this.vPanelCode.Location = new System.Drawing.Point(0, 380);
            this.vPanelCode.Name = "vPanelCode";
            this.vPanelCode.Size = new System.Drawing.Size(537, 143);
            this.vPanelCode.TabIndex = 39;
            // 
            // BrowseCode1
            // 
            this.BrowseCode1.ActiveLecture = false;
            this.BrowseCode1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.BrowseCode1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.BrowseCode1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.BrowseCode1.BClone = null;
            this.BrowseCode1.BCreer = this.vBCreer;
            this.BrowseCode1.BModifier = null;
            this.BrowseCode1.BSelect = null;
            this.BrowseCode1.BSupprimer = null;
            this.BrowseCode1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.BrowseCode1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.BrowseCode1.ColorGrille = System.Drawing.Color.LightGray;
            this.BrowseCode1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.BrowseCode1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.BrowseCode1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.BrowseCode1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.BrowseCode1.FenetrePop = false;
            this.BrowseCode1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.BrowseCode1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.BrowseCode1.Location = new System.Drawing.Point(48, 0);
            this.BrowseCode1.Metro = false;
            this.BrowseCode1.Name = "BrowseCode1";
            this.BrowseCode1.SaisieBox = true;
            this.BrowseCode1.SelectNiveauTree = 0;
            this.BrowseCode1.Size = new System.Drawing.Size(489, 114);
            this.BrowseCode1.TabIndex = 0;
            this.BrowseCode1.TailleHeader = 20;
            this.BrowseCode1.Tailleligne = 18;
            this.BrowseCode1.TailleSupHeader = 20;
            this.BrowseCode1.TreeColumn = null;
            this.BrowseCode1.TypeFormSaisie = "";
            this.BrowseCode1.EventCreation += new Listes.EventData(this.BTWCode_EventCreation);
            // 
            // vSeparator4
            // 
            this.vSeparator4.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator4.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator4.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator4.InverseColor = true;
            this.vSeparator4.Location = new System.Drawing.Point(48, 346);
            this.vSeparator4.Name = "vSeparator4";
            this.vSeparator4.Size = new System.Drawing.Size(488, 28);
            this.vSeparator4.TabIndex = 38;
            this.vSeparator4.TabStop = false;
            // 
            // vPanel1
            // 
            this.vPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Controls.Add(this.vSuppP);
            this.vPanel1.Controls.Add(this.browseCartePointFlottant1);
            this.vPanel1.Controls.Add(this.vCreerpoint);
            this.vPanel1.Location = new System.Drawing.Point(562, 33);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(398, 490);
            this.vPanel1.TabIndex = 40;
            // 
            // vCreerpoint
            // 
            this.vCreerpoint.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Create;
            this.vCreerpoint.Location = new System.Drawing.Point(0, 467);
            this.vCreerpoint.Name = "vCreerpoint";
            this.vCreerpoint.TabIndex = 1;
            this.vCreerpoint.UseVisualStyleBackColor = true;
            // 
            // browseCartePointFlottant1
            // 
            this.browseCartePointFlottant1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseCartePointFlottant1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseCartePointFlottant1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCartePointFlottant1.BClone = null;
            this.browseCartePointFlottant1.BCreer = this.vCreerpoint;
            this.browseCartePointFlottant1.BModifier = null;
            this.browseCartePointFlottant1.BSelect = null;
            this.browseCartePointFlottant1.BSupprimer = this.vSuppP;
            this.browseCartePointFlottant1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCartePointFlottant1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCartePointFlottant1.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCartePointFlottant1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.browseCartePointFlottant1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCartePointFlottant1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.browseCartePointFlottant1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCartePointFlottant1.FenetrePop = false;
            this.browseCartePointFlottant1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCartePointFlottant1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCartePointFlottant1.Location = new System.Drawing.Point(0, 0);
            this.browseCartePointFlottant1.Metro = false;
            this.browseCartePointFlottant1.MultiSelect = true;
            this.browseCartePointFlottant1.Name = "browseCartePointFlottant1";
            this.browseCartePointFlottant1.SaisieBox = true;
            this.browseCartePointFlottant1.SelectNiveauTree = 0;
            this.browseCartePointFlottant1.Size = new System.Drawing.Size(398, 461);
            this.browseCartePointFlottant1.TabIndex = 2;
            this.browseCartePointFlottant1.TailleHeader = 20;
            this.browseCartePointFlottant1.Tailleligne = 18;
            this.browseCartePointFlottant1.TailleSupHeader = 20;
            this.browseCartePointFlottant1.Text = "browseCartePointFlottant1";
            this.browseCartePointFlottant1.TreeColumn = null;
            this.browseCartePointFlottant1.TypeFormSaisie = "";
            this.browseCartePointFlottant1.EventCreation += new Listes.EventData(this.browseCartePointFlottant1_EventCreation);
            this.browseCartePointFlottant1.EventSuppression += new Listes.EventData(this.browseCartePointFlottant1_EventSuppression);
            // 
            // vSuppP
            // 
            this.vSuppP.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Supprimer;
            this.vSuppP.Location = new System.Drawing.Point(81, 467);
            this.vSuppP.Name = "vSuppP";
            this.vSuppP.TabIndex = 3;
            this.vSuppP.UseVisualStyleBackColor = true;
            // 
            // vSeparator7
            // 
            this.vSeparator7.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator7.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator7.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator7.InverseColor = true;
            this.vSeparator7.Location = new System.Drawing.Point(543, 6);
            this.vSeparator7.Name = "vSeparator7";
            this.vSeparator7.Size = new System.Drawing.Size(10, 536);
            this.vSeparator7.TabIndex = 41;
            this.vSeparator7.TabStop = false;
            this.vSeparator7.VerticalSeparator = true;
            // 
            // vSeparator8
            // 
            this.vSeparator8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator8.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator8.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator8.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator8.InverseColor = true;
            this.vSeparator8.Location = new System.Drawing.Point(635, 7);
            this.vSeparator8.Name = "vSeparator8";
            this.vSeparator8.Size = new System.Drawing.Size(325, 20);
            this.vSeparator8.TabIndex = 43;
            this.vSeparator8.TabStop = false;
            // 
            // vLabel20
            // 
            this.vLabel20.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel20.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel20.Location = new System.Drawing.Point(559, 4);
            this.vLabel20.Name = "vLabel20";
            this.vLabel20.Size = new System.Drawing.Size(87, 24);
            this.vLabel20.TabIndex = 42;
            this.vLabel20.Text = "Points Flottants";
            this.vLabel20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel21
            // 
            this.vLabel21.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel21.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel21.Location = new System.Drawing.Point(3, 299);
            this.vLabel21.Name = "vLabel21";
            this.vLabel21.Size = new System.Drawing.Size(102, 20);
            this.vLabel21.TabIndex = 44;
            this.vLabel21.Text = "Cpt Bonus";
            this.vLabel21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vCptBonus
            // 
            this.vCptBonus.Champs = "cptbonus";
            this.vCptBonus.FileSchema = TableSchema;
            this.vCptBonus.Location = new System.Drawing.Point(111, 298);
            this.vCptBonus.Name = "vCptBonus";
            this.vCptBonus.Size = new System.Drawing.Size(101, 20);
            this.vCptBonus.TabIndex = 45;
            this.vCptBonus.BackColor = System.Drawing.SystemColors.Window;
            this.vCptBonus.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vCarteIndex
            // 
            this.vCarteIndex.Champs = "carteindex";
            this.vCarteIndex.FileSchema = TableSchema;
            this.vCarteIndex.Location = new System.Drawing.Point(111, 325);
            this.vCarteIndex.Name = "vCarteIndex";
            this.vCarteIndex.Size = new System.Drawing.Size(101, 20);
            this.vCarteIndex.TabIndex = 45;
            this.vCarteIndex.BackColor = System.Drawing.SystemColors.Window;
            this.vCarteIndex.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vLabel22
            // 
            this.vLabel22.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel22.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel22.Location = new System.Drawing.Point(3, 325);
            this.vLabel22.Name = "vLabel22";
            this.vLabel22.Size = new System.Drawing.Size(102, 20);
            this.vLabel22.TabIndex = 46;
            this.vLabel22.Text = "Niveau de carte";
            this.vLabel22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ModifCarte
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vLabel22);
            this.Controls.Add(this.vCptBonus);
            this.Controls.Add(this.vLabel17);
            this.Controls.Add(this.vCarteIndex);
            this.Controls.Add(this.vLabel21);
            this.Controls.Add(this.vSeparator8);
            this.Controls.Add(this.vLabel20);
            this.Controls.Add(this.vSeparator7);
            this.Controls.Add(this.vPanel1);
            this.Controls.Add(this.vPanelCode);
            this.Controls.Add(this.vLabel19);
            this.Controls.Add(this.vLabel18);
            this.Controls.Add(this.vSeparator5);
            this.Controls.Add(this.avMembre);
            this.Controls.Add(this.vSeparator4);
            this.Controls.Add(this.vSeparator3);
            this.Controls.Add(this.vLabel16);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vLabel15);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vLabel14);
            this.Controls.Add(this.avTypeCarte);
            this.Controls.Add(this.vCadeaux);
            this.Controls.Add(this.vLabel13);
            this.Controls.Add(this.vCheckBox1);
            this.Controls.Add(this.vLabel12);
            this.Controls.Add(this.avDateDernierPassage);
            this.Controls.Add(this.vPourcentage);
            this.Controls.Add(this.vLabel11);
            this.Controls.Add(this.vPoint);
            this.Controls.Add(this.vLabel10);
            this.Controls.Add(this.vTVente);
            this.Controls.Add(this.vLabel9);
            this.Controls.Add(this.vVente);
            this.Controls.Add(this.vLabel8);
            this.Controls.Add(this.vTNPassage);
            this.Controls.Add(this.vLabel7);
            this.Controls.Add(this.vNPassage);
            this.Controls.Add(this.vLabel6);
            this.Controls.Add(this.vTNArticle);
            this.Controls.Add(this.vLabel5);
            this.Controls.Add(this.vLabel4);
            this.Controls.Add(this.vNArticle);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.avDateCreation);
            this.Controls.Add(this.avDateValidite);
            this.Name = "ModifCarte";
            this.Size = new System.Drawing.Size(963, 523);
            this.ContainerShown += new System.EventHandler(this.ModifCarte_ContainerShown);
            this.vPanelCode.ResumeLayout(false);
            this.vPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
