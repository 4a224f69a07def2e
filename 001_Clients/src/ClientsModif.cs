/*
 * Backs a Windows Forms screen that creates or edits one client record through a single
 * MetierClient object held in _MetierClient. The base RecordMetier drives the cycle:
 * CreationMetier or ModificationMetier builds the business object, OnOpeningCreation or DataLoaded
 * copies it into the controls, CheckData validates, PrepareData copies the controls back, and
 * WritingData saves. The constructor enables or disables each group of fields from boolean user
 * parameters. SetBrowseContext passes in card data from the caller and stores it in
 * _CodeBarreCarte, _ModPasse and _No_Carte, which creation then applies. Resize and country
 * handlers keep the layout and the per-country controls in step.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Browse;
using VegaControl;
using logger;
using AvTextBox;
using ObnoTor;
using TemplateObjet;
using RepGestionBase;

using DesignProgress;
using Listes;
using TemplateRecord;
using RepMetier;

using LoadResources;
using ImpressionDirect;

using LienSGBDM;
using CustomReports;

using DalvaFen;
using RepGestionSQL;
using torbeZo;

using ExtractionWindow;

using Factures;
using System.Collections.Generic;
using System.Text;
using IOLicence;
using TemplateObjet.API;
using static LienSGBDM.SGBDM;
using RepClient;
using Parametrage;
using Parametre;
using GestionVte;

namespace Clients
{
    public partial class ClientsModif : RecordMetier
    {
        /// <summary>
        /// Starts as the user's default card type; SetBrowseContext can replace it in modes "1" and
        /// "2", and OnOpeningCreation and DataLoaded push it into avRechFileCarte.
        /// </summary>
        string _No_Carte = CurrentUser.Params.LocalComportement.OptionClient.CarteDefaut;
        /// <summary>
        /// Hashed password taken from the card code in mode "2"; PrepareData writes it only when it
        /// is not empty, so an empty value leaves the member's password unset.
        /// </summary>
        string _ModPasse = "";
        /// <summary>
        /// Card barcode from SetBrowseContext; OnOpeningCreation shows it in vTextBoxCodeClient,
        /// and PrepareData saves that box's text as the barcode on creation.
        /// </summary>
        string _CodeBarreCarte = "";

        public ClientsModif()
        {
            // Field setup below relies on the controls that InitializeComponent creates, so it
            // must run first.
            this.InitializeComponent();

            ((Control)this.avDateCrea).Enabled = false;
            ((Control)this.vTextBoxCodeClient).Enabled = false;

            // Event labels come from local settings, so the two extra date rows carry
            // site-specific captions.
            this.vLabelEvt1.Text = CurrentUser.Params.LocalComportement.EvtClient1;
            this.vLabelEvt2.Text = CurrentUser.Params.LocalComportement.EvtClient2;
            browseCliDiffusion1.AutoFocus = false;

            // The form cannot be built without a default card type and default country, because
            // creation uses both; an empty setting throws FENBEZO_Exception with the translated
            // name of the missing item.
            if (CurrentUser.Params.LocalComportement.OptionClient.CarteDefaut == "")
            {
                throw new FENBEZO_Exception(150994989, LoadPack.Translate("la carte de fidèlité"));
            }
            if (CurrentUser.Params.LocalComportement.PaysDefaut == "")
            {
                throw new FENBEZO_Exception(150994989, LoadPack.Translate("le pays"));
            }

            ((Control)this.vCompte).Enabled = Replicateur.CurrentRights.ContainsAll(CSTRights.Compte_comptedepart);

            // The list of titles may be separated by '|', ';' or ','; for example "M.| Mme ; Mlle"
            // gives "M.", "Mme" and "Mlle" once each item is trimmed.
            string[] list = CurrentUser.Params.GetString("ParamsIdentDefaut").Split(new char[] { '|', ';', ',' });
            for (int i = 0; i < list.Length; i++)
                list[i] = list[i].Trim();
            this.vTextBoxIdent.Items.AddRange(list);

            // Unless free entry is allowed, DropDownList restricts the title to the configured
            // items.
            if (!CurrentUser.Params.GetBool("ParamsIdentLibre"))
            {
                this.vTextBoxIdent.DropDownStyle = ComboBoxStyle.DropDownList;
            }

            // Each call enables its controls only if the named boolean parameter is true, so a
            // field whose parameter is false stays read-only for the whole session.
            EnableParametre("AutorisationRGPDEmail", vLabelEMail, vTextBoxEMail);
            EnableParametre("AutorisationRGPDRaisonSociale", vLabel2, schemaRaison, vLabel5, schematva_intra);
            EnableParametre("AutorisationRGPDAdresse", vLabelAdresse, vTextBoxAdr1, vTextBoxAdr2, vTextBoxAdr3);
            EnableParametre("AutorisationRGPDCPVille", vLabelCP, avVille1);
            EnableParametre("AutorisationRGPDPays", vLabelPays, avPays1);
            EnableParametre("AutorisationRGPDTelPortable", vLabelTel2, avPhoneTelPortable);
            EnableParametre("AutorisationRGPDTelfixe", vLabelTel, avPhoneTelBureau);
            EnableParametre("AutorisationRGPDTelautre", vLabelTel3, avPhoneTelAutre);
            EnableParametre("AutorisationRGPDfax", vLabelFax, avPhoneFax);
            EnableParametre("AutorisationRGPDNAF", vLabel3, schemacode_naf);
            EnableParametre("AutorisationRGPDSiret", vLabel4, schemaSIRET);
            EnableParametre("AutorisationRGPDRCS", vLabel6, schrcs);
            EnableParametre("AutorisationRGPDAnniversaire", vLabelNee, vLabelAge, vNumericUpDownJJ1, vNumericUpDownAge, avComboMonthMM1, vNumericUpDownAA1);
            EnableParametre("AutorisationRGPDEvènement1", vLabelEvt1, vNumericUpDownJJ2, avComboMonthMM2, vNumericUpDownAA2);
            EnableParametre("AutorisationRGPDEvènement2", vLabelEvt2, vNumericUpDownJJ3, avComboMonthMM3, vNumericUpDownAA3);
            // This call can enable vCompte even when the user lacks the account right, so the next
            // line combines it again with that right: both must hold.
            EnableParametre("AutorisationRGPDCompteDépart", vLabel1, vCompte);
            ((Control)this.vCompte).Enabled = ((Control)this.vCompte).Enabled && Replicateur.CurrentRights.ContainsAll(CSTRights.Compte_comptedepart);
            EnableParametre("AutorisationRGPDCritere1", vLabelCrit1, vNumericUpDownCrit1);
            EnableParametre("AutorisationRGPDCritere2", vLabelCrit2, vNumericUpDownCrit2);
            EnableParametre("AutorisationRGPDCritere3", vLabelCrit3, vNumericUpDownCrit3);
            EnableParametre("AutorisationRGPDCompteMembre", vCheckCompte);
            EnableParametre("AutorisationRGPDSex", vGroupBoxSexe);
            EnableParametre("AutorisationRGPDMagasin", vLabelMagasin, avRechercheMagasin);
            EnableParametre("AutorisationRGPDTypeClient", vLabelTypeClient, vCombTypeClient);
            EnableParametre("AutorisationRGPDTypeCarte", vGroupeCarte);           
        }

        /// <summary>
        /// Table name the base class uses for this record.
        /// </summary>
        protected override string GetSQLTableName()
        {
            return "membre";
        }

        /// <summary>
        /// Edit path: loads the client whose number is in _Reference; Convert.ToInt64 throws if
        /// that text is not a number. Diffusions are read with the same context and handed to the
        /// browse before the object is returned.
        /// </summary>
        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {

            ContexteFrontEnd ctx = new ContexteFrontEnd(LoadingTraitment);
            _MetierClient = MetierClient.LoadFromClient(ctx, Convert.ToInt64(_Reference), null);
            // Set to false on both the load and create paths, so this screen always saves as a
            // normal entry.
            _MetierClient.ForceInsertionImport = false;

            browseCliDiffusion1.Liste = _MetierClient.GetDiffusions(ctx);

            return _MetierClient;
        }

        /// <summary>
        /// Create path: builds an empty client with a context that has no progress display.
        /// </summary>
        protected override CMetier CreationMetier()
        {
            _MetierClient = MetierClient.CreateClient(new ContexteFrontEnd(new ProgressTraitment(null, null, null)));
            _MetierClient.ForceInsertionImport = false;

            return _MetierClient;
        }


        /// <summary>
        /// Fills the new-client form with defaults: the user's country and its cities, the user's
        /// store, the title and sex suggested by the business object, the card barcode and the card
        /// type.
        /// </summary>
        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();

            this.avPays1.Choix = CurrentUser.Params.LocalComportement.PaysDefaut;
            // The default country setting is a numeric country number here; Convert.ToInt64 throws
            // if it is not.
            this.avVille1.Init(Convert.ToInt64(CurrentUser.Params.LocalComportement.PaysDefaut));
            // In creation the store search stays filtered, and the choice is the store of the
            // current token.
            this.avRechercheMagasin.AucunFiltre = false;
            this.avRechercheMagasin.Choix = Replicateur.CurrentToken.NoMagasin;
            this.vTextBoxIdent.Text = _MetierClient.GetMembreIdent();
            this.vTextBoxIdent.SelectAll();
            this.vTextBoxCodeClient.Text = _CodeBarreCarte;

            switch (_MetierClient.GetMembreSexe())
            {
                case Sexe.Masculin:
                    this.vRadioButtonHomme.Checked = true;
                    break;
                case Sexe.Feminin:
                    this.vRadioButtonFemme.Checked = true;
                    break;
                case Sexe.Aucun:
                default:
                    this.vRadioButtonInconnu.Checked = true;
                    break;
            }
            vCombTypeClient.SelectedItem = _MetierClient.GetFamilleClientTypeClient();
            // The account box starts checked only when the configured account type equals the one
            // the new client object already has.
            vCheckCompte.Checked = CurrentUser.Params.LocalComportement.OptionClient.TypeCompte == _MetierClient.GetFamilleClientTypeCompte();

            this.avRechFileCarte.Choix = _No_Carte;
            this.avRechFileCarte.Enabled = Replicateur.CurrentRights.ContainsAll(CSTRights.Cartes);

            List<MetierClient.Diffusion> liste = new List<MetierClient.Diffusion>();
            // The first callback reads the diffusions with the context SGBDM.Action provides; the
            // second hands the shared liste to the browse and regenerates it, so the browse is
            // filled only after the read finishes.
            SGBDM.Action(this.FindForm(), (c) =>
            {
                liste = _MetierClient.GetDiffusions(c);
            }, (t) =>
            {
                browseCliDiffusion1.Liste = liste;
                this.browseCliDiffusion1.GeneListe();
            }, null);

            // Subscribes the tab forms to this control's context change, as the existing comment
            // says; DataLoaded does the same on the edit path.
            vTabFormConteneur.PublishContextChanged(this); //Abonne les tabforms au ContexteChanged de ClientsModif
        }

        /// <summary>
        /// Both titles also turn on the parent window's maximize box, so the resizable layout in
        /// ClientsModif_Resize can be used.
        /// </summary>
        protected override string GetTitleOnCreate()
        {
            this.ParentForm.MaximizeBox = true;
            return LoadPack.Translate("Création d'un client");
        }

        protected override string GetTitleOnUpdate()
        {
            this.ParentForm.MaximizeBox = true;
            return LoadPack.Translate("Modification d'un client");
        }

        /// <summary>
        /// Only in creation, the title typed by the user decides the sex; ToUpper makes the match
        /// case-insensitive, so "mme." selects female and an unknown title selects "unknown".
        /// </summary>
        private void vTextBoxIdent_Leave(object sender, EventArgs e)
        {
            if (this.IsInCreation)
            {
                switch (this.vTextBoxIdent.Text.ToUpper())
                {
                    case "M":
                    case "MR":
                    case "M.":
                    case "MR.":
                        this.vRadioButtonHomme.Checked = true;
                        break;
                    case "MME":
                    case "MLLE":
                    case "MRS":
                    case "MISS":
                    case "MME.":
                    case "MLLE.":
                    case "MRS.":
                    case "MISS.":
                        this.vRadioButtonFemme.Checked = true;
                        break;
                    default:
                        this.vRadioButtonInconnu.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// If both names are blank the first-name box is flagged; otherwise VerifNoms opens with
        /// the current names and hands back its values when it closes.
        /// </summary>
        private void vButtonCheckNames_Click(object sender, EventArgs e)
        {
            if (vTextBoxNom.Text.Trim() == "" && vTextBoxPrenom.Text.Trim() == "")
            {
                new VCtrlHotSpot(vTextBoxPrenom, 150994945);
            }
            else
            {
                VerifNoms vfn = new VerifNoms(vTextBoxNom.Text, vTextBoxPrenom.Text);
                vfn.FormClosing += new FormClosingEventHandler(NewVerifNoms_FormClosing);
                vfn.Owner = (Form)GetWindow();
                vfn.ShowOwned();
            }
        }

        /// <summary>
        /// Runs on every close of VerifNoms and copies NomToSend and PrenomToSend back into the
        /// name boxes, whatever way the window was closed.
        /// </summary>
        private void NewVerifNoms_FormClosing(object sender, FormClosingEventArgs e)
        {
            vTextBoxNom.Text = ((VerifNoms)sender).NomToSend;
            vTextBoxPrenom.Text = ((VerifNoms)sender).PrenomToSend;
        }

        /// <summary>
        /// Lets code elsewhere in the assembly point the form at an existing member and mark the
        /// record as validated.
        /// </summary>
        internal void iSetRef(long no_membre)
        {
            this._Reference = no_membre.ToString();
            this._ValidatedRecord = true;
        }

        internal bool iCheckData()
        {
            return CheckData();
        }

        /// <summary>
        /// Two stages: the postal code and city are required only when ForceCpVille is on, then the
        /// business object validates itself. Because of &amp;&amp;, the business check is skipped
        /// once the first stage fails.
        /// </summary>
        protected override bool CheckData()
        {
            bool m_RetVal = true;
            if (this.avVille1.CodePostal == "" || this.avVille1.Ville == "")
            {
                if (CurrentUser.Params.LocalComportement.OptionClient.ForceCpVille)
                {
                    new ObnoTor.VCtrlHotSpot(this.avVille1, 150994945);
                    m_RetVal = false;
                }
            }
            // The callback turns each error number from MetierClient.CheckData into a highlight on
            // the matching control; numbers 7, 8 and 9, and any number not listed, flag nothing.
            return m_RetVal && this._MetierClient.CheckData(new ContexteFrontEnd(new ProgressTraitment(null, null, null)), (sender, e) =>
            {
                switch (e.Erreur)
                {
                    case 1:
                        new ObnoTor.VCtrlHotSpot(this.vTextBoxNom, 150994945);
                        break;
                    case 2:
                        new ObnoTor.VCtrlHotSpot(this.vNumericUpDownAA1, 150994997);
                        break;
                    case 3:
                        new ObnoTor.VCtrlHotSpot(this.vNumericUpDownAA2, 150994997);
                        break;
                    case 4:
                        new ObnoTor.VCtrlHotSpot(this.vNumericUpDownAA3, 150994997);
                        break;
                    case 5:
                        new ObnoTor.VCtrlHotSpot(this.vTextBoxEMail, 150994970);
                        break;
                    case 6:
                        // Card, country and store errors are shown by the lookup controls through
                        // CheckMustExist rather than by a hotspot.
                        this.avRechFileCarte.CheckMustExist(true);
                        break;
                    case 7:
                    case 8:
                    case 9:
                        break;
                    case 22:
                        new ObnoTor.VCtrlHotSpot(this.avVille1, 150995098);
                        break;
                    case 10:
                        this.avPays1.CheckMustExist(true);
                        break;
                    case 11:
                        this.avRechercheMagasin.CheckMustExist(true);
                        break;
                    case 12:
                        new ObnoTor.VCtrlHotSpot(this.vTextBoxCodeClient, 150995001);
                        break;
                    case 13:
                        new ObnoTor.VCtrlHotSpot(this.avPhoneTelPortable, 150995093);
                        break;
                    case 14:
                        new ObnoTor.VCtrlHotSpot(this.avPhoneTelBureau, 150995093);
                        break;
                    case 15:
                        new ObnoTor.VCtrlHotSpot(this.avPhoneTelAutre, 150995093);
                        break;
                    case 16:
                        new ObnoTor.VCtrlHotSpot(this.avPhoneFax, 150995093);
                        break;
                    case 17:
                        new ObnoTor.VCtrlHotSpot(this.schemacode_naf, 150995098);
                        break;
                    case 18:
                        new ObnoTor.VCtrlHotSpot(this.schemaSIRET, 150995098);
                        break;
                    case 19:
                        new ObnoTor.VCtrlHotSpot(this.schematva_intra, 150995098);
                        break;
                    case 20:
                        new ObnoTor.VCtrlHotSpot(this.schemaRaison, 150994945);
                        break;
                    case 21:
                        new ObnoTor.VCtrlHotSpot(this.vTextBoxAdr1, 150995098);
                        break;
                }
            });
        }

        /// <summary>
        /// Day fields only warn above 31; the value is kept, and nothing checks it against the
        /// month.
        /// </summary>
        private void vNumericUpDownJJ1_ValueChanged(object sender, EventArgs e)
        {
            if (this.vNumericUpDownJJ1.Value > 31)
            {
                new ObnoTor.VCtrlHotSpot(this.vNumericUpDownJJ1, MsgError);
            }
        }

        private void vNumericUpDownJJ2_ValueChanged(object sender, EventArgs e)
        {
            if (this.vNumericUpDownJJ2.Value > 31)
            {
                new ObnoTor.VCtrlHotSpot(this.vNumericUpDownJJ2, MsgError);
            }
        }

        private void vNumericUpDownJJ3_ValueChanged(object sender, EventArgs e)
        {
            if (this.vNumericUpDownJJ3.Value > 31)
            {
                new ObnoTor.VCtrlHotSpot(this.vNumericUpDownJJ3, MsgError);
            }
        }

        /// <summary>
        /// The age is recomputed from day, month and year of the first date each time the month or
        /// year changes, so the age box follows the birth date.
        /// </summary>
        private void avComboMonth1_DataChanged(object sender, EventArgs e)
        {
            this.vNumericUpDownAge.ValueInt = FormatDate.CalculAge(this.vNumericUpDownJJ1.ValueInt, this.avComboMonthMM1.Value, this.vNumericUpDownAA1.ValueInt);
        }

        /// <summary>
        /// A year of 0 means not set and is accepted; any other value must fall between 1850 and
        /// the current year, e.g. 1849 or next year is flagged. The age is recomputed either way.
        /// </summary>
        private void vNumericUpDownAA1_ValueChanged(object sender, EventArgs e)
        {
            if (this.vNumericUpDownAA1.Value != 0)
            {
                if (this.vNumericUpDownAA1.Value < 1850 || this.vNumericUpDownAA1.Value > DateTime.Now.Year)
                {
                    new ObnoTor.VCtrlHotSpot(this.vNumericUpDownAA1, MsgError);
                }
            }
            this.vNumericUpDownAge.ValueInt = FormatDate.CalculAge(this.vNumericUpDownJJ1.ValueInt, this.avComboMonthMM1.Value, this.vNumericUpDownAA1.ValueInt);
        }

        /// <summary>
        /// The event dates use the same year rule as the birth date but have no derived age.
        /// </summary>
        private void vNumericUpDownAA2_ValueChanged(object sender, EventArgs e)
        {
            if (this.vNumericUpDownAA2.Value != 0)
            {
                if (this.vNumericUpDownAA2.Value < 1850 || this.vNumericUpDownAA2.Value > DateTime.Now.Year)
                {
                    new ObnoTor.VCtrlHotSpot(this.vNumericUpDownAA2, MsgError);
                }
            }
        }

        private void vNumericUpDownAA3_ValueChanged(object sender, EventArgs e)
        {
            if (this.vNumericUpDownAA3.Value != 0)
            {
                if (this.vNumericUpDownAA3.Value < 1850 || this.vNumericUpDownAA3.Value > DateTime.Now.Year)
                {
                    new ObnoTor.VCtrlHotSpot(this.vNumericUpDownAA3, MsgError);
                }
            }
        }

        #region Mouvement de données et Contrôle 

        /// <summary>
        /// Edit path: copies every stored field into its control. Telephone numbers and the country
        /// are set before the city list is loaded with that country's number.
        /// </summary>
        protected override void DataLoaded(Object LoadedData)
        {
            vTabFormConteneur.PublishContextChanged(this);
            this.browseCliDiffusion1.GeneListeNonThread();

            this.vTextBoxIdent.Text = _MetierClient.GetMembreIdent();
            this.vTextBoxNom.Text = _MetierClient.GetMembreNom();
            this.vTextBoxPrenom.Text = _MetierClient.GetMembrePrenom();
            this.avPhoneTelBureau.Number = _MetierClient.GetMembreTel2();
            this.avPhoneTelPortable.Number = _MetierClient.GetMembreTel1();
            this.vTextBoxEMail.Text = _MetierClient.GetMembreMail();
            this.vNumericUpDownJJ1.Value = _MetierClient.GetMembreJJ1();
            this.vNumericUpDownJJ2.Value = _MetierClient.GetMembreJJ2();
            this.vNumericUpDownJJ3.Value = _MetierClient.GetMembreJJ3();
            this.avComboMonthMM1.Value = _MetierClient.GetMembreMM1();
            this.avComboMonthMM2.Value = _MetierClient.GetMembreMM2();
            this.avComboMonthMM3.Value = _MetierClient.GetMembreMM3();
            this.vNumericUpDownAA1.Value = _MetierClient.GetMembreAA1();
            this.vNumericUpDownAA2.Value = _MetierClient.GetMembreAA2();
            this.vNumericUpDownAA3.Value = _MetierClient.GetMembreAA3();
            this.vNumericUpDownCrit1.Value = _MetierClient.GetMembreCrit1();
            this.vNumericUpDownCrit2.Value = _MetierClient.GetMembreCrit2();
            this.vNumericUpDownCrit3.Value = _MetierClient.GetMembreCrit3();
            this.vTextBoxAdr1.Text = _MetierClient.GetAdressesAdresse1();
            this.vTextBoxAdr2.Text = _MetierClient.GetAdressesAdresse2();
            this.vTextBoxAdr3.Text = _MetierClient.GetAdressesAdresse3();
            this.schemaRaison.Text = _MetierClient.GetMembreRaisonSocial();
            this.schemacode_naf.Text = _MetierClient.GetMembreNAF();
            this.schemaSIRET.Text = _MetierClient.GetMembreSIRET();
            this.schematva_intra.Text = _MetierClient.GetMembreTVAIntra();
            this.schrcs.Text = _MetierClient.RCS;
            this.avVille1.CodePostal = _MetierClient.GetAdressesCodePostal();
            this.avVille1.Ville = _MetierClient.GetAdressesVille();
            this.avPhoneTelAutre.Number = _MetierClient.GetAdressesTel1();
            this.avPhoneFax.Number = _MetierClient.GetAdressesFax();
            this.avDateCrea.Date = _MetierClient.GetFamilleClientDateCreate();
            this.avPays1.NextGenChoix = _MetierClient.GetAdressesNoPays();
            this.avVille1.Init(_MetierClient.GetAdressesNoPays());

            // When editing, the store search is unfiltered so that a client from another store can
            // still be shown.
            this.avRechercheMagasin.AucunFiltre = true;
            this.avRechercheMagasin.NextGenChoix = _MetierClient.GetFamilleClientNoMagasin();
            this.vCombTypeClient.SelectedItem = _MetierClient.GetFamilleClientTypeClient();
            // The box is checked only when the stored account type is exactly TypeCompte.client;
            // PrepareData maps an unchecked box to client_membre.
            this.vCheckCompte.Checked = _MetierClient.GetFamilleClientTypeCompte() == TypeCompte.client;
            // The starting account is optional; when it is null vCompte keeps its current value.
            if (_MetierClient.GetCompteDepart() != null)
                this.vCompte.Value = _MetierClient.GetCompteDepart().Value;

            switch (_MetierClient.GetMembreSexe())
            {
                case Sexe.Masculin:
                    this.vRadioButtonHomme.Checked = true;
                    break;
                case Sexe.Feminin:
                    this.vRadioButtonFemme.Checked = true;
                    break;
                case Sexe.Aucun:
                default:
                    this.vRadioButtonInconnu.Checked = true;
                    break;
            }

            // The stored age is loaded after the date fields, so it overwrites any age the date
            // handlers just computed.
            this.vNumericUpDownAge.ValueInt = _MetierClient.GetAge();
            // The card type group cannot be changed on an existing client; a national token
            // profile also locks the store.
            this.vGroupeCarte.Enabled = false;
            if (Replicateur.CurrentUser.ProfilToken == IOLicence.TokenKind.National)
            {
                this.avRechercheMagasin.Enabled = false;
            }

            this.avRechFileCarte.Choix = _No_Carte;
            this.avRechFileCarte.Enabled = Replicateur.CurrentRights.ContainsAll(CSTRights.Cartes);
        }

        /// <summary>
        /// Lets code elsewhere in the assembly fill the business object from the form without
        /// saving.
        /// </summary>
        internal void iPrepareData()
        {
            PrepareData();
        }

        /// <summary>
        /// Copies each control into the business object; numeric and month values are narrowed to
        /// short, so a value outside the short range does not survive the cast.
        /// </summary>
        protected override void PrepareData()
        {
            base.PrepareData();

            this._MetierClient.SetMembreIdent(this.vTextBoxIdent.Text);
            this._MetierClient.SetMembreNom(this.vTextBoxNom.Text);
            this._MetierClient.SetMembrePrenom(this.vTextBoxPrenom.Text);
            this._MetierClient.SetMembreTel2(this.avPhoneTelBureau.Number);
            this._MetierClient.SetMembreTel1(this.avPhoneTelPortable.Number);
            this._MetierClient.SetMembreMail(this.vTextBoxEMail.Text);
            this._MetierClient.SetMembreJJ1((short)this.vNumericUpDownJJ1.ValueInt);
            this._MetierClient.SetMembreJJ2((short)this.vNumericUpDownJJ2.ValueInt);
            this._MetierClient.SetMembreJJ3((short)this.vNumericUpDownJJ3.ValueInt);
            this._MetierClient.SetMembreMM1((short)this.avComboMonthMM1.Value);
            this._MetierClient.SetMembreMM2((short)this.avComboMonthMM2.Value);
            this._MetierClient.SetMembreMM3((short)this.avComboMonthMM3.Value);
            this._MetierClient.SetMembreAA1((short)this.vNumericUpDownAA1.ValueInt);
            this._MetierClient.SetMembreAA2((short)this.vNumericUpDownAA2.ValueInt);
            this._MetierClient.SetMembreAA3((short)this.vNumericUpDownAA3.ValueInt);
            this._MetierClient.SetMembreCrit1((short)this.vNumericUpDownCrit1.ValueInt);
            this._MetierClient.SetMembreCrit2((short)this.vNumericUpDownCrit2.ValueInt);
            this._MetierClient.SetMembreCrit3((short)this.vNumericUpDownCrit3.ValueInt);
            this._MetierClient.SetCompteDepart(this.vCompte.Value);
            this._MetierClient.SetMembreRaisonSocial(this.schemaRaison.Text);
            this._MetierClient.SetMembreNAF(this.schemacode_naf.Text);
            this._MetierClient.SetMembreSIRET(this.schemaSIRET.Text);
            this._MetierClient.SetMembreTVAIntra(this.schematva_intra.Text);
            this._MetierClient.RCS = this.schrcs.Text;
            this._MetierClient.SetAdressesAdresse1(this.vTextBoxAdr1.Text);
            this._MetierClient.SetAdressesAdresse2(this.vTextBoxAdr2.Text);
            this._MetierClient.SetAdressesAdresse3(this.vTextBoxAdr3.Text);
            this._MetierClient.SetAdressesCodePostal(this.avVille1.CodePostal);
            this._MetierClient.SetAdressesVille(this.avVille1.Ville);
            this._MetierClient.SetAdressesTel1(this.avPhoneTelAutre.Number);
            this._MetierClient.SetAdressesFax(this.avPhoneFax.Number);
            this._MetierClient.SetFamilleClientDateCreate(this.avDateCrea.Date);
            this._MetierClient.SetAdressesNoPays(this.avPays1.NextGenChoix);
            // NextGenChoix.Value throws if no store is chosen, so a store must be set before this
            // runs.
            this._MetierClient.SetFamilleClientNoMagasin(this.avRechercheMagasin.NextGenChoix.Value);
            this._MetierClient.SetFamilleClientTypeClient((TypeClient)vCombTypeClient.SelectedItem);
            if (this.vCheckCompte.Checked)
                this._MetierClient.SetFamilleClientTypeCompte(TypeCompte.client);
            else
                this._MetierClient.SetFamilleClientTypeCompte(TypeCompte.client_membre);

            // Exactly one of the three sex buttons is expected to be checked; anything other than
            // male or female is saved as none.
            if (this.vRadioButtonHomme.Checked)
                this._MetierClient.SetMembreSexe(Sexe.Masculin);
            else if (this.vRadioButtonFemme.Checked)
                this._MetierClient.SetMembreSexe(Sexe.Feminin);
            else
                this._MetierClient.SetMembreSexe(Sexe.Aucun);

            // Only in creation are the barcode and the password from SetBrowseContext written;
            // edits leave both alone, while the card type is written in both cases.
            this.vTabFormConteneur.ReturnControls(this); //Retourne les différents contrôles placés dans des tabforms à leur tabpage 
            if (this.IsInCreation)
            {
                this._MetierClient.SetCodeBarre(this.vTextBoxCodeClient.Text);
                if (_ModPasse != "")
                {
                    this._MetierClient.SetMembreMotDePasse(_ModPasse);
                }
            }
            this._MetierClient.SetNoTypeCarte(this.avRechFileCarte.NextGenChoix);
        }
        #endregion

        /// <summary>
        /// Spreads four controls across the main group: for a width of 432, (432 - 32) / 4 = 100
        /// pixels each. Each control is placed 6 pixels to the right of the previous one, with its
        /// label 3 pixels to its left.
        /// </summary>
        private void ClientsModif_Resize(object sender, EventArgs e)
        {
            int WidthCtrl = (this.vGroupMain.Width - 32) / 4;
            vTextBoxCodeClient.Width = WidthCtrl;
            avDateCrea.Width = WidthCtrl;
            avRechercheMagasin.Width = WidthCtrl;
            vCombTypeClient.Width = WidthCtrl;

            avDateCrea.Location = new Point(vTextBoxCodeClient.Right + 6, avDateCrea.Location.Y);
            vLabelDateCrea.Location = new Point(avDateCrea.Location.X - 3, vLabelDateCrea.Location.Y);
            avRechercheMagasin.Location = new Point(avDateCrea.Right + 6, avRechercheMagasin.Location.Y);
            vLabelMagasin.Location = new Point(avRechercheMagasin.Location.X - 3, vLabelMagasin.Location.Y);
            vCombTypeClient.Location = new Point(avRechercheMagasin.Right + 6, vCombTypeClient.Location.Y);
            vLabelTypeClient.Location = new Point(vCombTypeClient.Location.X - 3, vLabelTypeClient.Location.Y);
        }

        private void vRadioButtonHomme_CheckedChanged(object sender, EventArgs e)
        {
            if (vRadioButtonHomme.Checked && vTextBoxIdent.Text == "")
            {
                vTextBoxIdent.Text = LoadPack.Translate("M.");
            }
        }

        private void vRadioButtonFemme_CheckedChanged(object sender, EventArgs e)
        {
            if (vRadioButtonFemme.Checked && vTextBoxIdent.Text == "")
            {
                vTextBoxIdent.Text = LoadPack.Translate("Mme");
            }
        }

        /// <summary>
        /// Data must be an object array: index 0 is the mode "0", "1" or "2", index 1 the card
        /// code, and index 2 the card type for modes "1" and "2". Both fields are reset first, so a
        /// mode not listed leaves them empty.
        /// </summary>
        public override void SetBrowseContext(object Data)
        {
            object[] AccesCarte = (object[])Data;
            string strTrt = (string)AccesCarte[0];
            _CodeBarreCarte = "";
            _ModPasse = "";
            switch (strTrt)
            {
                case "0":
                    _CodeBarreCarte = (string)AccesCarte[1];
                    if (this.IsInCreation)
                    {
                        // Mode "0" lets the user type a barcode only when manual barcode entry is
                        // allowed and none was given.
                        if (CurrentUser.Params.LocalComportement.OptionClient.SaisieCodeBarre && _CodeBarreCarte == "")
                        {
                            this.vTextBoxCodeClient.Enabled = true;
                        }
                        else
                        {
                            this.vTextBoxCodeClient.Enabled = false;
                        }
                    }
                    break;
                // Mode "1" fixes both the barcode and the card type supplied by the caller, in
                // creation only.
                case "1":
                    _CodeBarreCarte = (string)AccesCarte[1];
                    if (this.IsInCreation)
                    {
                        this.vTextBoxCodeClient.Enabled = false;
                        this.avRechFileCarte.Enabled = false;
                        this.avRechFileCarte.Choix = (string)AccesCarte[2];
                        _No_Carte = (string)AccesCarte[2];
                    }
                    break;
                case "2":
                    _CodeBarreCarte = (string)AccesCarte[1];
                    if (this.IsInCreation)
                    {
                        // Mode "2" also derives the password from the trimmed card code with
                        // Md5Hash.HexaHash over its UTF-8 bytes, which PrepareData later stores.
                        _ModPasse = Md5Hash.HexaHash(UTF8Encoding.UTF8.GetBytes(((string)AccesCarte[1]).Trim()));
                        this.vTextBoxCodeClient.Enabled = false;
                        this.avRechFileCarte.Enabled = false;
                        this.avRechFileCarte.Choix = (string)AccesCarte[2];
                        _No_Carte = (string)AccesCarte[2];
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the member number before the base save; null there means the client did not exist
        /// yet. After saving, when automatic card printing is on, it fetches the highest card
        /// number of the new member and prints that card.
        /// </summary>
        protected override void WritingData(Traitment WritingTraitment, object Data)
        {
            long? initialNoMembre = _MetierClient.GetMembreNoMembre();

            base.WritingData(WritingTraitment, Data);
            if (ParamIDirect.OptionIDirect.EltronAutoCli && initialNoMembre == null)
            {
                long? NoCarte = (long?)(new ContexteFrontEnd((ProgressTraitment)WritingTraitment).SQLReader(string.Format("SELECT Max(no_carte) FROM carte WHERE no_membre = {0}", _MetierClient.GetMembreNoMembre())));
                if (NoCarte != null)
                    ListeCartes.PrintCarte(WindowsManager.Manager.MainWindow, new string[] { NoCarte.HasValue ? NoCarte.Value.ToString() : null });
            }
        }

        /// <summary>
        /// Only the particulier and professionnel types are switched by the company name; any other
        /// client type is left unchanged.
        /// </summary>
        private void schemaRaison_TextChanged(object sender, EventArgs e)
        {
            //Mise à jour automatique du type de client en "pro" si "raison sociale" est non vide.
            if (this.schemaRaison.Text != "" && (TypeClient)vCombTypeClient.SelectedItem == TypeClient.particulier)
            {
                vCombTypeClient.SelectedItem = TypeClient.professionnel;
            }
            else if (this.schemaRaison.Text == "" && (TypeClient)vCombTypeClient.SelectedItem == TypeClient.professionnel)
            {
                vCombTypeClient.SelectedItem = TypeClient.particulier;
            }
        }

        /// <summary>
        /// Checking the account box on an existing client asks for confirmation; Cancel unchecks it
        /// again. That second change does not prompt, because the box is then unchecked.
        /// </summary>
        private void vCheckCompte_CheckedChanged(object sender, EventArgs e)
        {
            if (vCheckCompte.Checked && !_MetierClient.IsCreation())
            {
                if (MessageBox.Show(this.FindForm(), LoadPack.Translate("Tous les comptes de toutes les cartes liées à la famille du client vont être fusionnés. Voulez-vous continuer?"), LoadPack.Translate("Attention"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    vCheckCompte.Checked = false;
                }
            }
        }

        /// <summary>
        /// Both the selection button and validation push the chosen country to the city and phone
        /// controls, so their formats match the country.
        /// </summary>
        private void avPays1_ApresSelectionParBouton(object source, BrowseEventDataArgs e)
        {
            avVille1.NoPays = avPays1.NextGenChoix;
            avPhoneTelAutre.NoPays = avPays1.NextGenChoix;
            avPhoneTelBureau.NoPays = avPays1.NextGenChoix;
            avPhoneTelPortable.NoPays = avPays1.NextGenChoix;
            avPhoneFax.NoPays = avPays1.NextGenChoix;
        }

        private void avPays1_DataValidated(object sender, EventArgs e)
        {
            avVille1.NoPays = avPays1.NextGenChoix;
            avPhoneTelAutre.NoPays = avPays1.NextGenChoix;
            avPhoneTelBureau.NoPays = avPays1.NextGenChoix;
            avPhoneTelPortable.NoPays = avPays1.NextGenChoix;
            avPhoneFax.NoPays = avPays1.NextGenChoix;
        }

        /// <summary>
        /// Activer uniquement les controles si parametre a true
        /// </summary>
        /// <param name="parametreName">Nom du parametre</param>
        /// <param name="controls">liste des controles a activer en fonction du parametre voulu</param>
        public static void EnableParametre(string parametreName, params Control[] controls)
        {
            // One boolean parameter applies to every control passed in; with no controls the call
            // only reads the parameter.
            bool isEnable = CurrentUser.Params.GetBool(parametreName);
            foreach (Control control in controls)
                control.Enabled = isEnable;
        }
    }
}
