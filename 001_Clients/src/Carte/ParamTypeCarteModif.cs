/*
 * Edits one card-type record of the "typecarte" table through the RecordMetier template. The
 * template obtains the business object from CreationMetier for a new record or ModificationMetier
 * for an existing one; both store it in _MetierTypeCarteClient. OnOpeningCreation or DataLoaded
 * then fill the screen, and CheckData validates before saving. Validation first checks the licence
 * against the chosen plugin, then clears earlier error markers and list edits. It then passes
 * control to the business object, whose numeric error codes become hotspots on the controls at
 * fault.
 */
using System;
using System.Collections.Generic;
using ObnoTor;
using AvControl;
using AvTextBox;
using Listes;
using VegaControl;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.PStructComponent;
using System.Windows.Forms;
using System.ComponentModel;
using LienSGBDM;
using LienSGBDM.SQLClasses;
using RepMetier;
using LoadResources;
using Filters;
using ExtractionWindow;
using VegaControl.vInterChamps;
using Parametre;
using Parametrage.Controls;
using evroBex.Remise;
using torbeZo;
using torbeZo.vClients;

namespace Clients.Carte
{
    public partial class ParamTypeCarteModif : TemplateRecord.RecordMetier
    {
        /// <summary>
        /// Hotspot identifiers passed as the second argument of every VCtrlHotSpot created in
        /// CheckData. The F value is used for single fields (label, tier counters, ticket message).
        /// The T value is used for the lists, the main tab control and the advantage combo.
        /// </summary>
        private const int HS_F_TYPE_CARTE_CLIENT = 150994945;
        private const int HS_T_TYPE_CARTE_CLIENT = 150994977;

        /// <summary>
        /// Business object being edited, assigned only by CreationMetier or ModificationMetier.
        /// CheckData and DataLoaded dereference it, so one of those two must have run first.
        /// </summary>
        MetierTypeCarteClient _MetierTypeCarteClient;
        private int reintrance;
        private bool load;
        private IContainer components;
        private LienSGBDM.UIs.SchemaTextBox vLibelle;
        private VLabel vLabel1;
        private VLabel vLabel2;
        private AvComboBoxEnum avTypeCarte;
        private VTabControl vTabTypeCarte;
        private VTabPage vCommun;
        private VTabPage vRemise;
        private VTabPage vFidelite;
        private VTabPage vPoint;
        private VTextBox vEncodage;
        private VCheckBox vCheckCodage;
        private VCheckBox vCheckAutoEdite;
        private AvComboBoxEnum avValidite;
        private VLabel vLabel3;
        private VNumericUpDown vNumericNbj;
        private VTextBox vScriptDate;
        private VLabel vFix;
        private VLabel vNbj;
        private VTextBox vMessageFin;
        private VLabel vLabel4;
        private VTabPage vFiltre;
        private VCheckBox vCheckFiltre;
        private VLabel vLabel5;
        private VNumericUpDown vNumericRemise;
        private AvComboBoxEnum avFideliteDeclancheur;
        private VLabel vLabel6;
        private VCheckBox vCheckSansSolde;
        private VNumericUpDown vFidelitePaliers;
        private BListView ListeFideliteSeuil;
        private BColumnHeader bColumnHeader1;
        private BColumnHeader bFideliteSeuil;
        private VTabControl vFideliteCalcul;
        private VTabPage vTabFildeliteCAvantage;
        private VTabPage vFideliteAvantage;
        private VSeparator vSeparator1;
        private VCheckBox vFideliteRepate;
        private AvComboBoxEnum avFideliteAvantage;
        private VCheckBox vFideliteCadeaux;
        private VTabControl vFideliteTabAvantage;
        private VTabPage vFideliteTabCadeaux;
        private VTabPage vFideliteTabP100;
        private VTabPage vFideliteTabMontanFix;
        private VTabPage vFideliteTabMessage;
        private VTextBox vMessageTicket;
        private BListView ListeFideliteCadeaux;
        private VSplitContainer vSplitContainer1;
        private VCheckBox vEnChequeP100;
        private BListView ListFidelitePourcentage;
        private VCheckBox vEnChequeMontant;
        private BListView ListFideliteMontant;
        private VegaControl.Templates.VButtonTemplate vBFCSup;
        private VegaControl.Templates.VButtonTemplate vBFCModif;
        private VegaControl.Templates.VButtonTemplate vBFCCreate;
        private VTabControl vPointCalcul;
        private VTabPage vTabPointCAvantage;
        private VCheckBox vPointRepate;
        private VNumericUpDown vPointPaliers;
        private VLabel vLabel15;
        private VSeparator vSeparator3;
        private AvComboBoxEnum avPointDeclancheur;
        private VLabel vLabel14;
        private VTabPage vPointAvantage;
        private BListView ListePointSeuil;
        private BColumnHeader bColumnHeader13;
        private BColumnHeader bPointSeuil;
        private BColumnHeader bColumnHeader12;
        private VCheckBox vPointMontant;
        private VCheckBox vPointCadeaux;
        private VTabControl vPointTabAvantage;
        private VTabPage vPointTabCadeaux;
        private VegaControl.Templates.VButtonTemplate vBPCSup;
        private VegaControl.Templates.VButtonTemplate vBPCModif;
        private VegaControl.Templates.VButtonTemplate vBPCCreate;
        private BrowseSelecteur TWListeFideliteCadeaux;
        private BrowseSelecteur TWListePointCadeaux;
        private VTabPage vPointTabMontant;
        private BListView ListPointMontant;
        private BColumnHeader bColumnHeader15;
        private BColumnHeader bColumnHeader16;
        private VCheckBox vEnChequeCadeaux;
        private VLabel vLabel8;
        private BColumnHeader bPalier2;
        private BColumnHeader bColumnHeader3;
        private BColumnHeader bColumnHeader2;
        private BColumnHeader bColumnHeader5;
        private BColumnHeader bColumnHeader9;
        private BColumnHeader bColumnHeader8;
        private BColumnHeader bColumnHeader6;
        private BColumnHeader bType;
        private BColumnHeader bValeur;
        private VTabPage vmMagasin;
        private AvMultiMag avMultiMagasin;
        private VNumericUpDown vNCreationCarte;
        private VLabel vLabel10;
        private FrontEndFilterComponent extractComponent1;
        private VLabel vLabel7;
        private VCheckBox vCheckSansRemise;
        private VCheckBox vCheckArtErr;
        private VTabPage vTArrondi;
        private ControlArrondi controlArrondi1;
        private VegaControl.Templates.VButtonTemplate vSuppPoint;
        private VegaControl.Templates.VButtonTemplate vAddPoint;
        private VCheckBox vCheckAutoChange;
        private VCheckBox vCheckCompteur;
        private VCheckBox vCheckCadeuxSup;
        private VCheckBox vCheckResetFidelite;
        private VCheckBox vCheckResetPoint;
        private VCheckBox vCheckResetPointPoint;
        private VCheckBox vPointPourcentage;
        private BListView ListPointPourcentage;
        private VTabPage vPointTabPourcentage;
        private VegaControl.Templates.VButtonTemplate vSuppPointP;
        private VegaControl.Templates.VButtonTemplate vAddPointP;
        private VCheckBox vEnChequeCadeauxP;
        private BColumnHeader bColumnHeader11;
        private BColumnHeader bColumnHeader14;
        private VCheckBox vCheckForcedef;
        private CustomReportDefParam customReportDefParam1;
        private VLabel vLabel9;
        private VCheckBox vCheckdebitapresf;
        private VCheckBox vCheckdebitapresp;
        private VCheckBox vCheckPointFlottant;
        private VNumericUpDown vNumericMois;
        private VLabel vLabel11;
        private VCheckBox vCheckVenteEnPoint;
        private VLabel vLabel12;
        private VNumericUpDown vAPoint;
        private VNumericUpDown vPointMin;
        private VCheckBox vVenteUniqueEnPoint;
        private VLabel vLabel13;
        private VNumericUpDown vCptMin;
        private FiltreBouton filtreBouton1;
        private VLabel vLabel16;
        private VTabPage vTabGP;
        private VSeparator vSeparator2;
        private VCheckBox vCheckMAven;
        private VCheckBox vChecksansRB;
        private VLabel vLabel18;
        private VLabel vLabel17;
        private VLabel vLabel19;
        private AvComboBoxEnum avPlugin;
        private VPanel vPanelPointVente;
        private VTabPage vAchat;
        private AvRechFile avCarte3;
        private AvRechFile avCarte2;
        private AvRechFile avCarte1;
        private VLabel vLabel23;
        private VLabel vLabel24;
        private VLabel vLabel25;
        private AvCritmod avCritmodCarte3;
        private AvCritmod avCritmodCarte2;
        private AvCritmod avCritmodCarte1;
        private VCheckBox vCarte3;
        private VCheckBox vCarte2;
        private VCheckBox vCarte1;
        private VLabel vLabelremise2;
        private VCheckBox vCheckRemise2;
        private VNumericUpDown vremise2;
        private FiltreBouton filtre2;
        private VLabel vLabelremise4;
        private VCheckBox vCheckRemise4;
        private VNumericUpDown vremise4;
        private FiltreBouton filtre4;
        private VLabel vLabelremise3;
        private VCheckBox vCheckRemise3;
        private VNumericUpDown vremise3;
        private FiltreBouton filtre3;
        private FrontEndFilterComponent frontEndFilterComponent3;
        private FrontEndFilterComponent frontEndFilterComponent2;
        private FrontEndFilterComponent frontEndFilterComponent1;
        private VCheckBox vCheckRemiseArticle;
        private VLabel vLabel20;
        /// <summary>
        /// Holds the hotspots that CheckData creates for list, tab and advantage-combo errors
        /// (codes 6 to 21). Hotspots for the label, tier counters and ticket message (codes 2, 4,
        /// 5, 11) are created without being stored here.
        /// </summary>
        List<VCtrlHotSpot> _ListeErreur = new List<VCtrlHotSpot>();

        public ParamTypeCarteModif()
        {
            // Must run before the rest of the constructor, since every following line uses
            // controls that the designer code creates.
            InitializeComponent();

            // Each list that accepts inline input gets a numeric input control.
            // ListPointPourcentage is the only list that also gets a percentage control.
            ListeFideliteSeuil.ControlSaisies.Add(new AvRControlNumerique());
            ListeFideliteCadeaux.ControlSaisies.Add(new AvRControlNumerique());

            ListePointSeuil.ControlSaisies.Add(new AvRControlNumerique());
            ListFideliteMontant.ControlSaisies.Add(new AvRControlNumerique());
            ListFidelitePourcentage.ControlSaisies.Add(new AvRControlNumerique());
            ListPointMontant.ControlSaisies.Add(new AvRControlNumerique());
            ListPointPourcentage.ControlSaisies.Add(new AvRControlNumerique());
            ListPointPourcentage.ControlSaisies.Add(new AvRControlP100());

            // The type column goes through the generic TypeSelecteur enum transform. The value
            // column goes through _PValeur, which also needs the type from the same row to choose
            // its format.
            bType.procStyle = new DalvaFen.ProcedureFormatage.PTransform(DalvaFen.ProcedureFormatage.CEnum<DalvaFen.TypeSelecteur>.PEnum);
            bValeur.procStyle = new DalvaFen.ProcedureFormatage.PTransform(_PValeur);
            // The tooltip lists the placeholders accepted by the date script box, each with its
            // translated meaning.
            this.vToolTip.SetToolTip(vScriptDate, LoadPack.Translate("<Day> Jour en cours\n<EndDay> Dernier jour du mois en cours\n<Month> Mois en cours\n<Year> Année en cours\n<YearPlus1> Année en cours + 1"));

            // All four filter components get the same FROM clause over the product, criteria,
            // category, level, brand, sub-family, collection and season tables. A filter built in
            // any of them can therefore use any of those tables.
            extractComponent1.FilterQuery("FROM modele, critmod, categorie1, categorie2, categorie3, categorie4, niveau1, niveau2, niveau3, niveau4, marque, sous_famille, collection, saison");
            frontEndFilterComponent1.FilterQuery("FROM modele, critmod, categorie1, categorie2, categorie3, categorie4, niveau1, niveau2, niveau3, niveau4, marque, sous_famille, collection, saison");
            frontEndFilterComponent2.FilterQuery("FROM modele, critmod, categorie1, categorie2, categorie3, categorie4, niveau1, niveau2, niveau3, niveau4, marque, sous_famille, collection, saison");
            frontEndFilterComponent3.FilterQuery("FROM modele, critmod, categorie1, categorie2, categorie3, categorie4, niveau1, niveau2, niveau3, niveau4, marque, sous_famille, collection, saison");

            // The second, third and fourth discount rows start disabled, together with their
            // checkboxes. None of them can be edited when the form first opens.
            vLabelremise2.Enabled = filtre2.Enabled = vremise2.Enabled = false;
            vLabelremise3.Enabled = filtre3.Enabled = vremise3.Enabled = false;
            vLabelremise4.Enabled = filtre4.Enabled = vremise4.Enabled = false;
            vCheckRemise3.Enabled = vCheckRemise4.Enabled = vCheckRemise2.Enabled = false;
        }

        /// <summary>
        /// Renvoi la valeur sous forme en fonction du type
        /// </summary>
        string _PValeur(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
        {
            // Reader[0] holds the amount and Reader[1] its TypeSelecteur. For a Remise row the
            // stored figure is a percentage such as 15. It is divided by 100 to give 0.15, because
            // the "p" format multiplies by 100 again and shows about "15.00 %", depending on
            // culture. Any other type is shown as a plain number with the user's TailleDecimal
            // places; for example, with 2 places, 12.5 becomes "12.50". Both branches unbox
            // Reader[0] as decimal, so a value of another boxed type throws InvalidCastException.
            if ((DalvaFen.TypeSelecteur)Reader[1] == DalvaFen.TypeSelecteur.Remise)
                return String.Format("{0:p}", (decimal)Reader[0] / 100);
            else
                return String.Format("{0:n" + Parametre.CurrentUser.Params.LocalComportement.TailleDecimal + "}", (decimal)Reader[0]);
        }

        /// <summary>
        /// The base template reads and writes the record in this table.
        /// </summary>
        protected override string GetSQLTableName() { return "typecarte"; }

        protected override RepMetier.CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // Loads the existing card type identified by _Reference, converted to a string,
            // through a front-end context built on the template's loading process. The object is
            // kept in the field for later validation and display, and is also returned to the base
            // class.
            _MetierTypeCarteClient = MetierTypeCarteClient.LoadFromTypeCarteClient(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(this._Reference), null);
            return _MetierTypeCarteClient;
        }

        protected override CMetier CreationMetier()
        {
            // A blank business object for a new card type. It is stored in the field, like the
            // loaded one, so CheckData works the same way in both modes.
            _MetierTypeCarteClient = new MetierTypeCarteClient(null);
            return _MetierTypeCarteClient;
        }

        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'un type de carte"); }

        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'un type de carte"); }

        /// <summary>
        /// Creation path. Base initialisation runs first, then the screen is filled from the new
        /// object. The display is adjusted to match, and focus ends on the label field.
        /// </summary>
        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();

            _Affecte();
            _ControlAffichage();

            vLibelle.Focus();
        }

        protected override bool CheckData()
        {
            // Choosing the progressive-card plugin needs the "CarteProgressive" licence option. On
            // failure a warning is shown and false is returned at once. In that case, old error
            // markers stay in place and the business object is never asked to validate.
            if ((PluginFID)avPlugin.SelectedItem == PluginFID.FID_Cum && !SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("CarteProgressive"))
            {
                MessageBox.Show(FindForm(), LoadPack.Translate("Votre licence ne permet pas d'utiliser les cartes progressives.\nPour tout renseignement, contactez-votre commercial au 01 00 00 00 00"), LoadPack.Translate("Licence Alerte"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Both multi-card plugins need the "CarteMultiCarte" licence option, with the same
            // early return as above.
            if ((PluginFID)avPlugin.SelectedItem == PluginFID.FID_MultiSemainier || (PluginFID)avPlugin.SelectedItem == PluginFID.FID_MultiRemPnt)
            {
                if (!SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("CarteMultiCarte"))
                {
                    MessageBox.Show(FindForm(), LoadPack.Translate("Votre licence ne permet pas d'utiliser les cartes multiples.\nPour tout renseignement, contactez-votre commercial au 01 00 00 00 00"), LoadPack.Translate("Licence Alerte"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            // Earlier error markers are cleared first. AnnuleSaisie is then called on every list
            // and selector that takes inline input, before the business object checks the data.
            // This order lets the new hotspots replace those from a previous attempt.
            _SuppErreur();
            ListeFideliteSeuil.AnnuleSaisie();
            ListFideliteMontant.AnnuleSaisie();
            ListFidelitePourcentage.AnnuleSaisie();
            ListeFideliteCadeaux.AnnuleSaisie();
            TWListeFideliteCadeaux.AnnuleSaisie();

            ListePointSeuil.AnnuleSaisie();
            ListPointMontant.AnnuleSaisie();
            ListPointPourcentage.AnnuleSaisie();
            TWListePointCadeaux.AnnuleSaisie();

            // The business object's CheckData result is returned directly. Its callback gets a
            // fresh context whose progress treatment is built from three nulls. Each error code
            // the callback receives in e.Erreur is mapped to the control that should be marked.
            // Codes without a case are ignored and mark nothing.
            return _MetierTypeCarteClient.CheckData(new ContexteFrontEnd(new ProgressTraitment(null, null, null)), new EventHandler<CMetier.CheckDataEventArgs>(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                switch (e.Erreur)
                {
                    // Code 2 marks the label field.
                    case 2:
                        new VCtrlHotSpot(vLibelle, HS_F_TYPE_CARTE_CLIENT);
                        break;
                    // Codes 3 and 22 do not create a hotspot. They ask the multi-store selector to
                    // show its own input check.
                    case 3:
                        avMultiMagasin.ControlSaisie(true);
                        break;
                    // Codes 4 and 5 mark the loyalty and points tier counters. Like code 2, these
                    // hotspots are not added to _ListeErreur.
                    case 4:
                        new VCtrlHotSpot(vFidelitePaliers, HS_F_TYPE_CARTE_CLIENT);
                        break;
                    case 5:
                        new VCtrlHotSpot(vPointPaliers, HS_F_TYPE_CARTE_CLIENT);
                        break;
                    // Codes 6 to 18 mark a specific list or selector. Some lists are reached by
                    // two codes: 7 and 8 both mark the points threshold list, 12 and 13 the points
                    // amount list, and 14 and 15 the points percentage list.
                    case 6:
                        _ListeErreur.Add(new VCtrlHotSpot(ListeFideliteSeuil, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 7:
                        _ListeErreur.Add(new VCtrlHotSpot(ListePointSeuil, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 8:
                        _ListeErreur.Add(new VCtrlHotSpot(ListePointSeuil, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 9:
                        _ListeErreur.Add(new VCtrlHotSpot(ListFideliteMontant, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 10:
                        _ListeErreur.Add(new VCtrlHotSpot(ListFidelitePourcentage, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    // Code 11 marks the ticket message field and is not stored in _ListeErreur.
                    case 11:
                        new VCtrlHotSpot(vMessageTicket, HS_F_TYPE_CARTE_CLIENT);
                        break;
                    case 12:
                        _ListeErreur.Add(new VCtrlHotSpot(ListPointMontant, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 13:
                        _ListeErreur.Add(new VCtrlHotSpot(ListPointMontant, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 14:
                        _ListeErreur.Add(new VCtrlHotSpot(ListPointPourcentage, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 15:
                        _ListeErreur.Add(new VCtrlHotSpot(ListPointPourcentage, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 16:
                        _ListeErreur.Add(new VCtrlHotSpot(TWListeFideliteCadeaux, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 17:
                        _ListeErreur.Add(new VCtrlHotSpot(TWListePointCadeaux, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 18:
                        _ListeErreur.Add(new VCtrlHotSpot(ListeFideliteCadeaux, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    // Codes 19 and 20 name no single field, so the whole main tab control is
                    // marked.
                    case 19:
                    case 20:
                        _ListeErreur.Add(new VCtrlHotSpot(vTabTypeCarte, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    // Code 21 marks the loyalty advantage combo.
                    case 21:
                        _ListeErreur.Add(new VCtrlHotSpot(avFideliteAvantage, HS_T_TYPE_CARTE_CLIENT));
                        break;
                    case 22:
                        avMultiMagasin.ControlSaisie(true);
                        break;
                    // Code 23 asks all three purchase-card criteria selectors to check that their
                    // value must exist, whichever one caused the error.
                    case 23:
                        avCritmodCarte1.CheckMustExist(true);
                        avCritmodCarte2.CheckMustExist(true);
                        avCritmodCarte3.CheckMustExist(true);
                        break;
                }
            }));
        }

        /// <summary>
        /// Modification path, run after ModificationMetier has loaded the object. The label and the
        /// report definition UID are set directly from the business object. The shared fill and
        /// display steps then run in the same order as on creation.
        /// </summary>
        protected override void DataLoaded(object LoadedData)
        {
            vLibelle.Text = _MetierTypeCarteClient.GetTypeCarteLibelle();
            customReportDefParam1.SelectedUID = _MetierTypeCarteClient.GetTypeCarteFormatDefUID();

            _Affecte();
            _ControlAffichage();

            vLibelle.Focus();
        }
    }
}
