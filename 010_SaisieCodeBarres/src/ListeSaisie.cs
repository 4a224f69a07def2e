/*
 * Lists barcode capture headers of five kinds (inventory, transfer, receipt, supplier return,
 * price change), each in its own tab with a Browse grid, and runs their update. The constructor
 * styles the grids and empties the main tab control. InitSpecific then adds back the tabs that the
 * flags request and the user's rights allow. The update buttons and AskForMAJ send each header
 * number to an updater for its kind. Transfers go through MajTransfert, which checks differences,
 * runs the transfer, shows the journal and may print tickets. After each update, deletion or tab
 * change, the grids concerned are regenerated with GeneListe.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Listes;
using LienSGBDM;
using System.Data.SqlClient;
using DalvaFen;
using Browse;
using VegaControl;
using LoadResources;
using TemplateObjet.ParamsControl;
using TemplateRecord;
using TemplateObjet;
using DesignProgress;
using OpenNETCF.Desktop.Communication;
using ObnoTor;
using ObnoTor.FormFlottante;
using logger;
using LectureCodeBarres;
using AvTextBox;
using VegaControl.Templates;
using Port;
using SaisieCodeBarres.Transfert;
using IOLicence;
using piu_GestionStock;
using piu_GestionStock.Metier.Mouvement;
using RepGestionBase;
using SaisieCodeBarres.MajBar;

namespace SaisieCodeBarres
{
    public partial class ListeSaisie : VForm
    {
        /// <summary>
        /// Bit flags, one per capture kind, so several kinds can be combined in one value for
        /// InitSpecific; All is their union, 1 + 2 + 4 + 8 + 16 = 31.
        /// </summary>
        [Flags]
        public enum ListeSaisieType : int
        {
            [Description("Inventaire")]
            Inventaire = 1,
            [Description("Transfert")]
            Transfert = 2,
            [Description("Réception")]
            Reception = 4,
            [Description("Changement de prix")]
            ChangementDePrix = 8,
            [Description("Retour fournisseur")]
            RetourFournisseur = 16,
            All = Inventaire | Transfert | Reception | ChangementDePrix | RetourFournisseur,
        }

        /// <summary>
        /// Inventory number used to restrict the inventory grid; an empty string means no such
        /// filter is offered.
        /// </summary>
        private string _NoInvent = "";
        public string NoInvent
        {
            get { return _NoInvent; }
            // A non-empty number shows the "only concerned files" box and ticks it. If the box was
            // unticked, ticking it raises CheckedChanged, which runs ActualizeWhereInvent and
            // applies the filter. An empty number only hides the box and leaves
            // browseInv.SqlAddWhere as it was.
            set { 
                _NoInvent = value;
                if(_NoInvent != "")
                {
                    vCheckBoxOnlyInvent.Visible = true;
                    vCheckBoxOnlyInvent.Checked = true;
                }
                else
                {
                    vCheckBoxOnlyInvent.Visible = false;
                }
            }
        }

        /// <summary>
        /// Grid handed to the general deletion window. InitSpecific sets it to the grid of the last
        /// kind it adds, or browseInv by default, and tab switches do not change it.
        /// </summary>
        private Browse.Browse _BrowseSelected = null;
        /// <summary>
        /// Defaults to every kind, the same value as ListeSaisieType.All.
        /// </summary>
        public ListeSaisieType WantedList = ListeSaisieType.Inventaire | ListeSaisieType.Transfert | ListeSaisieType.Reception | ListeSaisieType.ChangementDePrix | ListeSaisieType.RetourFournisseur;
        /// <summary>
        /// Brand number to its supplier numbers, and brand number to brand name; GetFournisseurs
        /// recreates both and getFourn_DatasTraitment fills them row by row.
        /// </summary>
        Dictionary<string, List<string>> _MarqueFourns = new Dictionary<string, List<string>>();
        Dictionary<string, string> _Marques = new Dictionary<string, string>();

        /// <summary>
        /// The getter reports whether the inventory update button is visible. The setter makes that
        /// button browseInv's selection button when true and unlinks it when false.
        /// </summary>
        public bool InvSelectionButton
        {
            get { return vButtonMajInv.Visible; }
            set { 
                if(value)
                {
                    browseInv.BSelect = vButtonMajInv;
                }
                else
                {
                    browseInv.BSelect = null;
                }
            }
        }
        public ListeSaisie()
        {
            InitializeComponent();
            
            // Sets the print button and auto-print box from the ticket port setting at creation;
            // it runs again on every grid selection change.
            CheckImpressionDirecte();
            #region Style
            // The image list order gives the indexes 0, 1 and 2 that the three BStyle objects
            // below point to.
            imageList1.Images.Add(LoadResources.LoadPack.Images("NullIcon", 32));
            imageList1.Images.Add(LoadResources.LoadPack.Images("MiseJourErr", 32));
            imageList1.Images.Add(LoadResources.LoadPack.Images("MiseJourOK", 32));
            //---------------------------Style de ligne---------------------------
            BStyle NoMaj = new BStyle();
            BStyle SuccessMAJ = new BStyle();
            BStyle ErrorMAJ = new BStyle();
            // The same three style instances go into all five grids here; PublishStyleToBrowse
            // later replaces them in every grid but browseInv with clones.
            BStyle[] styles = { NoMaj, SuccessMAJ, ErrorMAJ };
            NoMaj.ImageIndex = 0;
            SuccessMAJ.ImageIndex = 1;
            ErrorMAJ.ImageIndex = 2;
            
            browseInv.StyleCase.AddRange(styles);
            browseTra.StyleCase.AddRange(styles);
            browseRet.StyleCase.AddRange(styles);
            browseRec.StyleCase.AddRange(styles);
            browsePrix.StyleCase.AddRange(styles);

            //-------------------Tranformation de la grille-----------------
            browseInv.procGT = IconMaj;
            // These IconMaj hooks are overwritten when PublishStyleToBrowse assigns FormatLigne to
            // the same five grids further down, so FormatLigne is the row hook in effect.
            browseTra.procGT = IconMaj;
            browseRet.procGT = IconMaj;
            browseRec.procGT = IconMaj;
            browsePrix.procGT = IconMaj;

            //--------------------------Entêtes--------------------------
            bColumnChgDate.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<NullIcon> Saisie jamais mise à jour" + "\n" + "?IMG<MiseJourOK> Saisie mise à jour entièrement" + "\n" + "?IMG<MiseJourErr> Saisie mise à jour avec des erreurs");
            // The legend uses ?IMG<name> markers naming icon pack images, and goes through
            // Translate like the other user text.
            bColumnInvDate.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<NullIcon> Saisie jamais mise à jour" + "\n" + "?IMG<MiseJourOK> Saisie mise à jour entièrement" + "\n" + "?IMG<MiseJourErr> Saisie mise à jour avec des erreurs");
            bColumnRecDate.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<NullIcon> Saisie jamais mise à jour" + "\n" + "?IMG<MiseJourOK> Saisie mise à jour entièrement" + "\n" + "?IMG<MiseJourErr> Saisie mise à jour avec des erreurs");
            bColumnTraDate.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<NullIcon> Saisie jamais mise à jour" + "\n" + "?IMG<MiseJourOK> Saisie mise à jour entièrement" + "\n" + "?IMG<MiseJourErr> Saisie mise à jour avec des erreurs");
            bColumnRetDate.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<NullIcon> Saisie jamais mise à jour" + "\n" + "?IMG<MiseJourOK> Saisie mise à jour entièrement" + "\n" + "?IMG<MiseJourErr> Saisie mise à jour avec des erreurs");
            // The receipt type column shows the translated OpRec description of e.flag instead of
            // the raw number.
            bColumnRecType.procStyle = this.FormatTypeReception;


            //--------------------Force Format-------------------
            AutoFormat.ForceFormat(this.bColumnTraColl, FormatHeaderType.Information, "c");
            // Collection columns are forced to the Information format under key "c" and store
            // columns to Description under key "m"; InitSpecific forces most store columns again
            // for the kinds it opens.
            AutoFormat.ForceFormat(this.bColumnRecColl, FormatHeaderType.Information, "c");
            AutoFormat.ForceFormat(this.bColumnRetColl, FormatHeaderType.Information, "c");
            AutoFormat.ForceFormat(this.bColumnChgColl, FormatHeaderType.Information, "c");

            AutoFormat.ForceFormat(this.bColumnInvMag, FormatHeaderType.Description, "m");
            AutoFormat.ForceFormat(this.bColumnRecMag, FormatHeaderType.Description, "m");
            AutoFormat.ForceFormat(this.bColumnRetMag, FormatHeaderType.Description, "m");
            AutoFormat.ForceFormat(this.bColumnChgMag, FormatHeaderType.Description, "m");

            AutoFormat.ForceFormat(this.bColumnTraType, FormatHeaderType.Etat, "e");
            #endregion Style

            #region Configuration styles entre browse
            Browse.Browse[] Browses = new Browse.Browse[] { this.browseInv, this.browseTra, this.browseRet, this.browseRec, this.browsePrix };

            // Every designer page is handed to a hidden tab control and vTabSaisie is emptied, so
            // InitSpecific alone decides which pages come back.
            VTabControl VTabControlSave = new VTabControl();
            Controls.Add(VTabControlSave);
            VTabControlSave.Visible = false;
            foreach (VTabPage tabPage in vTabSaisie.TabPages)
	        {
                VTabControlSave.TabPages.Add(tabPage);
	        }
            
            vTabSaisie.TabPages.Clear();

            PublishStyleToBrowse(Browses);
            #endregion

            // The inventory filter box and selection button start off; the NoInvent and
            // InvSelectionButton setters turn them on.
            vCheckBoxOnlyInvent.Visible = false;
            InvSelectionButton = false;

            browseTra.CurrentFilter.ExcludeId.Add("mvtmagasin");
            

            // Si on est pas un admin, on peut pas tout voir tout le temps
            if (LienSGBDM.SGBDM.Replicateur.CurrentUser.ProfilToken != IOLicence.TokenKind.Supervisor)
            {
                // Non-supervisors only see headers whose number, masked to its low 14 bits by
                // 16383, equals the current service's BaseNUR. For example, header 49155 gives
                // 49155 & 16383 = 3 and shows only when BaseNUR is 3. The inventory grid gets no
                // such condition.
                browseTra.SqlAddWhere = string.Format("e.no_enttrabar & 16383 = {0}", LienSGBDM.SGBDM.Replicateur.CurrentService.BaseNUR);
                browsePrix.SqlAddWhere = string.Format("e.no_entprixbar & 16383 = {0}", LienSGBDM.SGBDM.Replicateur.CurrentService.BaseNUR);
                browseRec.SqlAddWhere = string.Format("e.no_entrecbar & 16383 = {0}", LienSGBDM.SGBDM.Replicateur.CurrentService.BaseNUR);
                browseRet.SqlAddWhere = string.Format("e.no_entmvtbar & 16383 = {0}", LienSGBDM.SGBDM.Replicateur.CurrentService.BaseNUR);
            }

            // The Valider button of the prepared-transfers tab acts as that list's modify button.
            listTransfert1.BrowseTra.BModifier = vButton1;
            listTransfert1.BrowseTra.EventModification += (BrowseTra, e) =>
            {
                // The list's own modification is cancelled. After the movement change right is
                // checked, the selected lines are opened through AppelOuverture instead.
                e.Cancel = true;
                if (LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SecuriteMouvement_Changement))
                {
                    if (listTransfert1.BrowseTra.SelectValide())
                    {
                        Dictionary<string, List<BListViewItem>> TempsDico = new Dictionary<string, List<BListViewItem>>();
                        foreach (BListViewItem TempsLin in listTransfert1.BrowseTra.GetMultiSelect())
                        {
                            // Lines are grouped by their two store values, joined as
                            // "first-second". Lines with pairs (1,2), (1,2) and (3,2) give two
                            // groups: "1-2" with two lines and "3-2" with one. Each group is
                            // opened in one capture window.
                            string sst = string.Format("{0}-{1}", ((object[])TempsLin.data[listTransfert1.IndexMag1].Donnees)[0], ((object[])TempsLin.data[listTransfert1.IndexMag2].Donnees)[0]);
                            if (!TempsDico.ContainsKey(sst))
                            {
                                TempsDico.Add(sst, new List<BListViewItem>());
                            }
                            TempsDico[sst].Add(TempsLin);
                        }

                        // Groups become a list of lists so AppelOuverture can take the first one
                        // and drop it each time a window closes.
                        List<List<BListViewItem>> TempsListeMulti = new List<List<BListViewItem>>();
                        foreach (List<BListViewItem> TempsListe in TempsDico.Values)
                        {
                            TempsListeMulti.Add(TempsListe);

                        }

                        AppelOuverture(TempsListeMulti);

                    }
                }
                else
                {
                    MessageBox.Show(this, LoadResources.LoadPack.Translate("Droit utilisateur insuffisant"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

               
                
            }; 
        }


        /// <summary>
        /// Opens a transfer capture window for the first group of lines. When the window closes,
        /// those lines are unticked, the group is removed and the next group is opened. The chain
        /// stops when the window does not ask to be recalled or no group is left, and both transfer
        /// lists are then regenerated. The list must not be empty, since element 0 is read without
        /// a check.
        /// </summary>
        private void AppelOuverture(List<List<BListViewItem>> TempsListeMulti)
        {
            IBrowseRecordFormTemplate tempsautofil = (System.Activator.CreateInstance(typeof(Transfert.EnteteTra)) as IBrowseRecordFormTemplate);
            VForm formattable = tempsautofil.CreateRecordWindow(this.FindForm());
            formattable.Owner = this.FindForm();
            (tempsautofil as SaisieCodeBarres.IEntBar).OpenSaisie = true;
            formattable.ApresParentReactive += (formattable2, e2) =>
            {
                foreach (BListViewItem TempsLin in TempsListeMulti[0])
                {
                    listTransfert1.BrowseTra.RemoveMultiCheck(TempsLin);
                }
                TempsListeMulti.RemoveAt(0);
                // With three groups: the first close removes group one, and if the window asks to
                // be recalled the second group opens. After the third close the count is 0 and the
                // lists are regenerated.
                if (!(formattable2 as IBrowseRecordFormTemplateContainer).GetContain().GetIfWantToBeRecalled() || TempsListeMulti.Count == 0)
                {
                    listTransfert1.BrowseTra.GeneListe();
                    this.browseTra.GeneListe();
                }
                else
                {
                    AppelOuverture(TempsListeMulti);
                }
            };
            // The again flag is set only while at least two groups remain, including the one being
            // opened.
            if (TempsListeMulti.Count > 1)
            {
                tempsautofil.SetAgainFlag(true);
            }
            List<string> ToOpen = new List<string>();
            foreach (BListViewItem TempsLin in TempsListeMulti[0])
            {
                // Each line contributes the value of its listTransfert1.IndexNo cell; these
                // numbers become the second context slot.
                ToOpen.Add(Convert.ToString(TempsLin.data[listTransfert1.IndexNo].donnee));
            }
            tempsautofil.SetBrowseContext(
                  new object[] { this, ToOpen.ToArray(), listTransfert1.AutoTypeRealMvt, vCheckReliquat.Checked,vCheckAutoP.Checked });
            // Context layout shared by the transfer openings: this form, the numbers to open, the
            // movement type, the keep-remainders box and the auto-print box. LoadData gets an
            // empty number because the numbers travel in the context.
            tempsautofil.LoadData("", false, "");
        }

        /// <summary>
        /// Row hook: sets the appearance of the first cell of the row just added (the last item of
        /// the collection) from the integer in reader column 0. The value 1 gives 3, 2 gives 4, and
        /// any other value gives 2.
        /// </summary>
        private void IconMaj(System.Data.IDataReader Reader, int Pos, BrowseColumnHeader[] Columns, BListViewItemCollection ItemsColl, BListViewItem Item)
        {
            BListViewItem NewItem = ItemsColl[ItemsColl.Count - 1];
            switch (Reader.GetInt32(0))
            {
                case 1:
                    NewItem.data[0].Apparence = 3;
                break;
                case 2:
                    NewItem.data[0].Apparence = 4;
                break;
                default:
                    NewItem.data[0].Apparence = 2;
                break;
            }
        }

        /// <summary>
        /// Column style hook: casts the first value of the row to OpRec and returns the translated
        /// Description text of that member.
        /// </summary>
        private string FormatTypeReception(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
        {
            return LoadPack.Translate(EnumDescription.ReturnDescription((OpRec)Reader[0]));
        }

        /// <summary>
        /// Turns off ActiveLecture on each grid and installs FormatLigne as its row hook. Every
        /// grid except browseInv gets its own clones of browseInv's styles, which replace the
        /// shared instances added earlier. Because browseInv's list is the source, it must be
        /// filled before this runs.
        /// </summary>
        private void PublishStyleToBrowse(Browse.Browse[] Browses)
        {
            // On publie aux autres que inventaire
            foreach (Browse.Browse TempsBrowse in Browses)
            {
                TempsBrowse.ActiveLecture = false;
                TempsBrowse.procGT = this.FormatLigne;
                if (TempsBrowse != browseInv)
                {
                    TempsBrowse.StyleCase.Clear();
                    foreach (BStyle TemsStyle in browseInv.StyleCase)
	                {
                        TempsBrowse.StyleCase.Add(TemsStyle.Clone() as BStyle);// On clone le header
	                }
                    
                }
                
            }
        }

        /// <summary>
        /// Builds the tab set from the flags, checked in the order inventory, transfer, receipt,
        /// return, price change. Each requested kind regenerates its grid, adds its tab and
        /// overwrites the title and _BrowseSelected, so the last one wins. For Inventaire |
        /// Reception the tabs are inventory then receipt, the title is the receipt one, and
        /// _BrowseSelected is browseRec. Tabs the user has no right to are then removed, which can
        /// leave none. Layout is resumed even after an exception.
        /// </summary>
        public void InitSpecific(ListeSaisieType myParam)
        {
            try
            {
                this.SuspendLayout();
              
                
                this.vTabSaisie.TabPages.Clear();

                if ((myParam & ListeSaisieType.Inventaire) > 0)
                {
                    this.browseInv.GeneListe();
                    this.Text = LoadPack.Translate("Gestion des saisies d'inventaire par codes barres");
                    this.vTabSaisie.TabPages.Add(this.vTabPageInv);
                    _BrowseSelected = browseInv;
                    AutoFormat.ForceFormat(this.bColumnInvMag, FormatHeaderType.Description, "m");
                }
                if ((myParam & ListeSaisieType.Transfert) > 0)
                {
                    this.browseTra.GeneListe();
                    this.Text = LoadPack.Translate("Gestion des saisies de transfert par codes barres");
                    this.vTabSaisie.TabPages.Add(this.vTabPageTra);
                    _BrowseSelected = browseTra;
                    AutoFormat.ForceFormat(this.bColumnRetMag, FormatHeaderType.Description, "m");
                }
                if ((myParam & ListeSaisieType.Reception) > 0)
                {
                    this.browseRec.GeneListe(); 
                    this.Text = LoadPack.Translate("Gestion des saisies de réception par codes barres");
                    this.vTabSaisie.TabPages.Add(this.vTabPageRec);
                    _BrowseSelected = browseRec;
                    AutoFormat.ForceFormat(this.bColumnRecMag, FormatHeaderType.Description, "m");
                }
                if ((myParam & ListeSaisieType.RetourFournisseur) > 0)
                {
                    this.browseRet.GeneListe(); 
                    this.Text = LoadPack.Translate("Gestion des saisies de retour par codes barres");
                    this.vTabSaisie.TabPages.Add(this.vTabPageRet);
                    _BrowseSelected = browseRet;
                }
                if ((myParam & ListeSaisieType.ChangementDePrix) > 0)
                {
                    this.browsePrix.GeneListe(); this.Text = LoadPack.Translate("Gestion des saisies de changement de prix par codes barres");
                    this.vTabSaisie.TabPages.Add(this.vTabPageChg);
                    _BrowseSelected = browsePrix;
                    AutoFormat.ForceFormat(this.bColumnChgMag, FormatHeaderType.Description, "m");
                }
                // The general title replaces the last specific one only when all sixteen low bits
                // of the value are set.
                if ((myParam & (ListeSaisieType)0xFFFF) == (ListeSaisieType)0xFFFF)
                {
                    this.Text = LoadPack.Translate("Gestion des saisies par codes barres");
                }

                // When no flag matched, deletion still has a grid to act on.
                if (_BrowseSelected == null)
                {
                    _BrowseSelected = browseInv;
                }


                // Rights are checked after the grids were generated, so a removed tab's grid has
                // still been loaded.
                if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SecuriteSaisieCodeBarre_Inventaire))
                {
                    vTabSaisie.TabPages.Remove(vTabPageInv);
                }
                if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SecuriteSaisieCodeBarre_Changement_de_prix))
                {
                    vTabSaisie.TabPages.Remove(vTabPageChg);
                }
                if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SecuriteSaisieCodeBarre_Reception))
                {
                    vTabSaisie.TabPages.Remove(vTabPageRec);
                }
                if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SecuriteSaisieCodeBarre_Retour))
                {
                    vTabSaisie.TabPages.Remove(vTabPageRet);
                }
                if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SecuriteSaisieCodeBarre_Transfert))
                {
                    vTabSaisie.TabPages.Remove(vTabPageTra);
                }

            }
            finally
            {
                this.ResumeLayout();
            }


        }



        #region On recharge les onglets sur un même browse entre l'ouverture précédente et la nouvelle





        /// <summary>
        /// After the form settings are read, the saved main-tab and transfer sub-tab indexes are
        /// restored only when more than one main tab is shown, with the current index as default.
        /// The keep-remainders and auto-print boxes are read under the fixed key
        /// "SaisieCodeBarres", not NomDeSauveGarde, and default to ticked.
        /// </summary>
        void ChargerOnglet_ApresLectureXml(object sender, EventArgs e)
        {
            if (vTabSaisie.TabPages.Count > 1)
            {
                vTabSaisie.SelectedIndex = (int)Parametre.CurrentUser.ConfortParams.GetParam(this.NomDeSauveGarde, "LoadListe", vTabSaisie.SelectedIndex);
                vTabControl1.SelectedIndex = (int)Parametre.CurrentUser.ConfortParams.GetParam(this.NomDeSauveGarde, "LoadListeTra", vTabSaisie.SelectedIndex);
            }
            vCheckReliquat.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("SaisieCodeBarres", "Reliquat", true);
            vCheckAutoP.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("SaisieCodeBarres", "AutoPrint", true);
        }

        /// <summary>
        /// Mirror of the load handler. Indexes are saved only when more than one tab is shown, so a
        /// single-tab opening keeps the indexes saved by an earlier multi-tab one.
        /// </summary>
        void ChargerOnglet_AvantSauvegardXml(object sender, EventArgs e)
        {
            if (vTabSaisie.TabPages.Count > 1)
            {
                Parametre.CurrentUser.ConfortParams.SetParam(this.NomDeSauveGarde, "LoadListe", vTabSaisie.SelectedIndex);
                Parametre.CurrentUser.ConfortParams.SetParam(this.NomDeSauveGarde, "LoadListeTra", vTabControl1.SelectedIndex);
            }
            Parametre.CurrentUser.ConfortParams.SetParam("SaisieCodeBarres", "Reliquat", vCheckReliquat.Checked);
            Parametre.CurrentUser.ConfortParams.SetParam("SaisieCodeBarres", "AutoPrint", vCheckAutoP.Checked);
        }

        #region Méthodes de gestion des gestions globales des lignes
        /// <summary>
        /// Row hook in effect on all five grids. The row's "Maj" text sets the first cell's
        /// appearance: "1" gives 3, "2" gives 4, and "0" or anything else gives 2. When the reader
        /// has a no_invent column at an ordinal above 0, the first cell is raised by 4 (3 becomes
        /// 7) and every other cell gets 5. The cell count is taken from browseInv's columns.
        /// </summary>
        private void FormatLigne(System.Data.IDataReader Reader, int Pos, BrowseColumnHeader[] Columns, BListViewItemCollection ItemsColl, BListViewItem Item)
        {

            switch (Reader.GetString(Reader.GetOrdinal("Maj")))
            {
                case "1":
                    ItemsColl[ItemsColl.Count - 1].data[0].Apparence = 3;
                    break;
                case "2":
                    ItemsColl[ItemsColl.Count - 1].data[0].Apparence = 4;
                    break;
                case "0":
                default:
                    ItemsColl[ItemsColl.Count - 1].data[0].Apparence = 2;
                    break;
            }
            // GetOrdinal throws IndexOutOfRangeException when no_invent is not in the result; the
            // row then keeps only its Maj appearance.
            try
            {
                if (Reader.GetOrdinal("no_invent") > 0)
                {
                    ItemsColl[ItemsColl.Count - 1].data[0].Apparence += 4;
                    for (int i = 1; i < browseInv.Columns.Count; i++)
                    {
                        ItemsColl[ItemsColl.Count - 1].data[i].Apparence = 5;
                    }
                }
                
            }
            catch (IndexOutOfRangeException)
            {
                
               
            }
           
        }
        #endregion
        #endregion

        #region Button same code
        /// <summary>
        /// Opens the general deletion window on _BrowseSelected; when it closes,
        /// NewS_ApresParentReactive regenerates the visible grids.
        /// </summary>
        private void vButtonSupGen_Click(object sender, EventArgs e)
        {
            Suppression WinRestauration = new Suppression(_BrowseSelected);
            WinRestauration.ApresParentReactive += new EventHandler(NewS_ApresParentReactive);
            WinRestauration.Owner = this;
            WinRestauration.ShowOwned();
        }

        /// <summary>
        /// Only visible grids are regenerated; the transfer grid also brings the prepared-transfers
        /// list with it.
        /// </summary>
        private void NewS_ApresParentReactive(object sender, EventArgs e)
        {
            if (browseInv.Visible)
            {
                browseInv.GeneListe();
            }
            if (browsePrix.Visible)
            {
                browsePrix.GeneListe();
            }
            if (browseRec.Visible)
            {
                browseRec.GeneListe();
            }
            if (browseRet.Visible)
            {
                browseRet.GeneListe();
            }
            if (browseTra.Visible)
            {
                browseTra.GeneListe();
                listTransfert1.BrowseTra.GeneListe();
            }
        }




	    #endregion

        #region Browses Events
        /// <summary>
        /// Inventory, receipt, return and price forms get this form as their context; transfer
        /// forms get a five-slot array instead.
        /// </summary>
        private void browseInv_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browseInv_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browseRec_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browseRec_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browseTra_EventCreation(object sender, BrowseEventDataArgs e)
        {
            // Same five-slot layout as AppelOuverture, with no numbers and no movement type, only
            // this form and the two boxes.
            e.BrowseContext = new object[] { this, null, null, vCheckReliquat.Checked,vCheckAutoP.Checked };
        }

        private void browseTra_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = new object[] { this, null, null, vCheckReliquat.Checked, vCheckAutoP.Checked };
        }

        private void browseRetFourn_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browseRetFourn_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browsePrix_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browsePrix_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }
        #endregion

        #region Mise a jour
        /// <summary>
        /// Argument bag for EntSelectedEventHandler, with an update state, a header number that is
        /// empty by default and a close flag that is true by default.
        /// </summary>
        public class EntSelectedEventArgs
        {
            public OpMaj EtatMaJ;
            public string NoEntete = "";
            public bool CloseWindow = true;
        }
        public delegate void EntSelectedEventHandler(ListeSaisie FenetreSaisie, EntSelectedEventArgs Args);

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, and turns
        /// null into an empty string; for example l'article becomes l''article. Every literal value
        /// built in this form goes through it.
        /// </summary>
        private static string SqlQuote(string Valeur)
        {
            return (Valeur ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Same as the next overload with useRecCde false.
        /// </summary>
        public void AskForMAJ(ListeSaisieType type, string No_Entete, DesignProgress.Traitment.TraitmentCompleteEventHandler TraitmentComplete = null)
        {
            AskForMAJ(type, No_Entete, false, TraitmentComplete);
        }

        /// <summary>
        /// Asks whether to update now, with No as the default button. On No, TraitmentComplete is
        /// called with a null source and error so the caller can go on. On Yes, a Traitment reads
        /// the header's maj flag (and for transfers its soustype) and, on success, dispatches to
        /// the update method of that kind. Only the transfer path passes TraitmentComplete on; the
        /// other kinds refresh their own grid.
        /// </summary>
        public void AskForMAJ(ListeSaisieType type, string No_Entete, bool useRecCde, DesignProgress.Traitment.TraitmentCompleteEventHandler TraitmentComplete = null)
        {
            if (MessageBox.Show("Voulez-vous mettre à jour maintenant en temps réel ?", "MAJ ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                bool exceptionHandled = false; 
                TraitmentComplete?.Invoke(null, null, ref exceptionHandled);
                return;
            }
            System.Text.StringBuilder queryGetMAJ = new System.Text.StringBuilder();
            switch (type)
            {
                case ListeSaisieType.Inventaire:
                    queryGetMAJ.AppendFormat("SELECT maj FROM entinvbar WHERE no_entinvbar = '{0}'", SqlQuote(No_Entete)); break;
                case ListeSaisieType.Reception:
                    queryGetMAJ.AppendFormat("SELECT maj FROM entrecbar WHERE no_entrecbar = '{0}'", SqlQuote(No_Entete)); break;
                case ListeSaisieType.Transfert:
                    queryGetMAJ.AppendFormat("SELECT maj, soustype  FROM enttrabar WHERE no_enttrabar = '{0}'", SqlQuote(No_Entete)); break;
                case ListeSaisieType.RetourFournisseur:
                    queryGetMAJ.AppendFormat("SELECT maj FROM entmvtbar WHERE no_entmvtbar = '{0}'", SqlQuote(No_Entete)); break;
                case ListeSaisieType.ChangementDePrix:
                    queryGetMAJ.AppendFormat("SELECT maj FROM entprixbar WHERE no_entprixbar = '{0}'", SqlQuote(No_Entete)); break;
            }
            // -5 remains when no row matches the header, and is then passed on cast to OpMaj.
            int flagMaj = -5;
            Traitment T = new Traitment();
            // Printing after a transfer update is allowed by default; the reader clears it when
            // the transfer's soustype is MvtTransfertTxError.
            bool autoprint = true;
            T.TraitmentProc += (Source, Stats) =>
                {
                    // On regarde si on doit mettre a jour (double clikc trop rapide ??)
                    RepGestionSQL.SQLDirectReader Read = new RepGestionSQL.SQLDirectReader(SGBDM.ListeConnexions, queryGetMAJ.ToString());
                    Read.DatasTraitment += (Reader, SqlDataResult) =>
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Source.CancelCheck();

                            // With several rows, the values of the last row are kept.
                            flagMaj = SqlDataResult.DataReader.GetInt32(0);
                            if (type == ListeSaisieType.Transfert &&  SqlDataResult.DataReader.GetInt32(1) == (int)piu_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.MvtTransfertTxError)
                            {
                                //Le mouvement a une erreur on enchaine pas l'impression
                               autoprint=false;
                            }
                        }
                    };
                    Read.Execute(Source);
                };
            T.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    // Nothing is dispatched when the read failed, and TraitmentComplete is then
                    // never called.
                    if (Error == null)
                    {
                        switch (type)
                        {
                            case ListeSaisieType.Inventaire:
                                this.MajInventaire(No_Entete, (OpMaj)flagMaj, "");
                                break;
                            case ListeSaisieType.Reception:
                                this.MajReception(No_Entete, (OpMaj)flagMaj, "");
                                break;
                            case ListeSaisieType.Transfert:
                                // Transfers use the form's keep-remainders and auto-print boxes
                                // plus the autoprint value found above; tickets are printed only
                                // when both the box and that value are true.
                                this.MajTransfert(new string[] { No_Entete }, this.vCheckReliquat.Checked, this.vCheckAutoP.Checked, autoprint, TraitmentComplete);
                                break;
                            case ListeSaisieType.RetourFournisseur:
                                this.MajRetour(No_Entete, (OpMaj)flagMaj, "");
                                break;
                            case ListeSaisieType.ChangementDePrix:
                                this.MajChangementPrix(No_Entete, (OpMaj)flagMaj, "");
                                break;
                            default:
                                break;
                        }
                    }
                };
            T.BeginExecute(this);
        }


        #region InventbarsBrowse

         private void vCheckBoxOnlyInvent_CheckedChanged(object sender, EventArgs e)
         {
             ActualizeWhereInvent();
         }

         /// <summary>
         /// Does nothing without an inventory number. Otherwise a ticked box limits browseInv to
         /// headers of that inventory through i.no_invent, and an unticked box removes every extra
         /// condition. The grid is regenerated only when it is visible.
         /// </summary>
         private void ActualizeWhereInvent()
         {
             if (_NoInvent != "")
             {
                 if (vCheckBoxOnlyInvent.Checked)
                 {
                     browseInv.SqlAddWhere = string.Format("i.no_invent = '{0}'", SqlQuote(_NoInvent));
                 }
                 else
                 {
                     browseInv.SqlAddWhere = "";
                 }
                 if (browseInv.Visible)
                 {
                     browseInv.GeneListe();
                 }
             }
         }

        /// <summary>
        /// Each selected row is handled alone. The value stored at index Columns.Count + 1, just
        /// after the visible columns, goes to GetEtatQuarantaine, and only rows where it reads "0"
        /// are updated. Each such row gets one MajInventaire call with its reference number, the
        /// state kept in custom data 0 and its label. A rejected row shows a warning and the other
        /// rows still run.
        /// </summary>
        private void vButtonMajInv_Click(object sender, EventArgs e)
        {
            foreach (BListViewItem TempsBListViewItem in this.browseInv.GetMultiSelect())
            {

                if (this.GetEtatQuarantaine(TempsBListViewItem.data[browseInv.Columns.Count + 1].donnee))
                {
                    this.MajInventaire(browseInv.GetChampDeReference(TempsBListViewItem).ToString(),
                        (OpMaj)browseInv.GetCustomData(TempsBListViewItem, 0),
                        TempsBListViewItem.data[bColumnInvLib.Index].donnee.ToString());
                }
            }
        }

        /// <summary>
        /// Each call starts its own MAJInventaire, whose completion regenerates browseInv, so
        /// several rows mean several regenerations.
        /// </summary>
        private void MajInventaire(string No_Entete, OpMaj EtatMaj, string Libelle)
        {
            SaisieCodeBarres.MajBar.MAJInventaire MonMAjInv = new SaisieCodeBarres.MajBar.MAJInventaire();
            MonMAjInv.TraitmentCompleteEventHandler += this.maji_TraitmentCompleteEventHandler;
            MonMAjInv.Run(this, No_Entete, EtatMaj, Libelle);
        }

        private void maji_TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            this.browseInv.GeneListe();
        }


        #endregion

        #region Transfert Browse
        /// <summary>
        /// Two passes over the selection. The first asks once for confirmation if any accepted row
        /// is already in state QteOK or QteOkAjustENC: No cancels the whole update, Yes ends the
        /// check. The second pass gathers the reference numbers of accepted rows and hands them to
        /// MajTransfert in one call.
        /// </summary>
        private void vButtonMajTra_Click(object sender, EventArgs e)
        {
            ///////////////////////////////////////////////////////////////////////////////////
            ////////////On vérifis déjà que rien n'est fait sur un item fait en succès/////////
            //////////////////////////////////////////////////////////////////////////////////
            foreach (BListViewItem TempsBListViewItem in this.browseTra.GetMultiSelect())
            {
                if (this.GetEtatQuarantaine(TempsBListViewItem.data[browseTra.Columns.Count + 1].donnee))
                {
                    OpMaj StateMaj = (OpMaj)browseTra.GetCustomData(TempsBListViewItem, 0);
                    if (StateMaj == OpMaj.QteOK || StateMaj == OpMaj.QteOkAjustENC)
                    {
                        if (MessageBox.Show(LoadPack.Translate("un ou plusieurs bons sont déjà validés.\nVoulez-vous continuer ?"), LoadPack.Translate("Attention"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            return;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            ///////////////////////////////////////////////////////////////////////////////////
            ////////////Puis onlance la mise a jour///////////////////////////////////////////
            //////////////////////////////////////////////////////////////////////////////////
            List<string> ListNumEnt = new List<string>();
            foreach (BListViewItem TempsBListViewItem in this.browseTra.GetMultiSelect())
            {
                if (this.GetEtatQuarantaine(TempsBListViewItem.data[browseTra.Columns.Count + 1].donnee))
                {
                    ListNumEnt.Add(browseTra.GetChampDeReference(TempsBListViewItem).ToString());
                }
            }

           // Arguments map to Form, ListeSaisie, numbers, Reliquat, Printer, AutoPrint = true,
           // close = false and TraitmentComplete = TraitmentCompleteRefreche; no separate refresh
           // handler is given.
           MajTransfert(this.FindForm(),this, ListNumEnt, this.vCheckReliquat.Checked,this.vCheckAutoP.Checked, true, false, TraitmentCompleteRefreche);
        }

        /// <summary>
        /// Instance wrapper used by AskForMAJ: copies the array into a list and passes the caller's
        /// handler as TraitmentComplete and TraitmentCompleteRefreche as the refresh handler, with
        /// close false.
        /// </summary>
        private void MajTransfert(string[] No_EntBarTras, bool Reliquat, bool Printer, bool AutoPrint, Traitment.TraitmentCompleteEventHandler TraitmentComplete = null)
        {
            List<string> transfertABatchFaire = new List<string>();
            transfertABatchFaire.AddRange(No_EntBarTras);
            MajTransfert(this.FindForm(),this, transfertABatchFaire, Reliquat, Printer, AutoPrint, false, TraitmentComplete, TraitmentCompleteRefreche);
        }

        /// <summary>
        /// Computes the quantity differences of the headers through SGBDM.Action. If there are any,
        /// ControleMaj shows them, and only OK goes on to TraitementMAJCDE. Any other answer runs
        /// no update and calls no handler; with a single header and no TraitmentComplete, the
        /// transfer capture window is reopened on that header. With a null or empty difference
        /// list, the update starts at once.
        /// </summary>
        public static void MajTransfert(System.Windows.Forms.Form Form, ListeSaisie ListeSaisie, List<string> No_EntBarTras, bool Reliquat, bool Printer, bool AutoPrint, bool close = false,  Traitment.TraitmentCompleteEventHandler TraitmentComplete = null, Traitment.TraitmentCompleteEventHandler TraitmentCompleteRefresh = null)
        {
            List<MetierMvt.MetierDiff> listdif = null;
            LienSGBDM.SGBDM.Action(Form, Cr =>
            {listdif = MetierMvt.GetMetierDiffs(Cr, No_EntBarTras);},
                Source =>
                {
                    if (listdif != null && listdif.Count > 0)
                    {
                        Mouvements.Mvt.ControleMaj cm = new Mouvements.Mvt.ControleMaj(listdif);
                        cm.ApresParentReactive += (sender2, e2) =>
                        {
                            if (cm.DialogResult == System.Windows.Forms.DialogResult.OK)
                            {
                                ListeSaisie.TraitementMAJCDE(Form, No_EntBarTras, Reliquat, Printer, close,  TraitmentComplete, TraitmentCompleteRefresh, AutoPrint);
                            }
                            else
                            {
                                // réouverture de la saisie
                                if (No_EntBarTras.Count == 1 && TraitmentComplete == null)
                                {
                                    // The capture type is loaded by its name. Its context has no
                                    // numbers and no movement type, plus the caller's Reliquat and
                                    // Printer values.
                                    IBrowseRecordFormTemplate tempsautofil = (Activator.CreateInstance(Type.GetType("SaisieCodeBarres.Transfert.EnteteTra, SaisieCodeBarres")) as IBrowseRecordFormTemplate);
                                    VForm formattable = tempsautofil.CreateRecordWindow(Form);
                                    formattable.Owner = Form;
                                    tempsautofil.SetBrowseContext(new object[] { ListeSaisie,null,null, Reliquat,Printer });
                                    tempsautofil.SetAgainFlag(false);
                                    tempsautofil.LoadData(No_EntBarTras[0], false, "");
                                }
                            }
                        };
                        cm.ShowOwned(Form);
                    }
                    else
                    {
                        ListeSaisie.TraitementMAJCDE(Form, No_EntBarTras, Reliquat, Printer,close, TraitmentComplete, TraitmentCompleteRefresh, AutoPrint);
                    }
                }
            );
        }

        /// <summary>
        /// Regenerates both transfer lists after a successful update; on error they are left as
        /// they are.
        /// </summary>
        private void TraitmentCompleteRefreche(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                this.browseTra.GeneListe();
                listTransfert1.BrowseTra.GeneListe();
            }
        }

        /// <summary>
        /// Runs MiseTransfertBarre for all headers, which fills noentmvt with Int64 numbers used
        /// afterwards for printing. On success it shows the journal (closing the window when close
        /// is true) and calls the refresh handler. It then calls TraitmentComplete: after the
        /// ticket window closes when Printer and AutoPrint are both true and a ticket port is set,
        /// at once otherwise. On error no handler is called.
        /// </summary>
        private static void TraitementMAJCDE(System.Windows.Forms.Form Form, List<string> listNo_EntBarTra, bool Reliquat, bool Printer,bool close, Traitment.TraitmentCompleteEventHandler TraitmentComplete = null, Traitment.TraitmentCompleteEventHandler TraitmentCompleteRefresh = null, bool AutoPrint = false)
        {
            RepGestionBase.Replication.NoReturns NoRtn = new RepGestionBase.Replication.NoReturns();
            Traitment MonTratement = new Traitment();
            List<Int64> noentmvt=new List<Int64>();
       
            TemplateObjet.API.ULogInfo uloginfo = null;

            MonTratement.TraitmentProc += (Source, Stats) =>
                {
                    uloginfo = MetierMvt.MiseTransfertBarre(new LienSGBDM.ContexteFrontEnd(Source), listNo_EntBarTra, Reliquat, noentmvt);
                };
            MonTratement.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    if (Error == null)
                    {
                        LienSGBDM.Journal.ViewJournal(uloginfo, Form, close, false, true); // Pour la visu du journal
                        if (TraitmentCompleteRefresh != null)
                        {
                            TraitmentCompleteRefresh(Source, Error, ref ExceptionHandled);
                        }

                        if (Printer && AutoPrint)
                        {
                            // Pour chaque entête on lance!
                            // On vérif si on a bien les ports de paramétrés
                            if (ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.IsParametrage)
                            {

                                // Printing works on the numbers returned by the update, turned
                                // into strings, not on the header numbers that went in.
                                List<string> EntRef = new List<string>();

                                foreach (Int64 item in noentmvt)
                                {
                                    EntRef.Add(item.ToString());
                                }
                                ParametrageEditionCodesBarres TempsCr=  new ParametrageEditionCodesBarres(EntRef, Port.TypeSaisie.MajTransfert);
                                TempsCr.ApresParentReactive += (s, e) =>
                                    {
                                        // The handler gets a local flag as ExceptionHandled, so
                                        // whatever it sets goes no further.
                                        bool bidon = false;
                                        if (TraitmentComplete != null)
                                        {
                                            TraitmentComplete(Source, Error, ref bidon);
                                        }
                                    };
                                TempsCr.ShowOwned(Form);
                            }
                            else
                            {
                                //On fait l'inverse
                                bool bidon = false;
                                if (TraitmentComplete != null)
                                {
                                    TraitmentComplete(Source, Error, ref bidon);
                                }
                            }
                        }
                        else
                        {
                            //On fait l'inverse
                            bool bidon = false;
                            if (TraitmentComplete != null)
                            {
                                TraitmentComplete(Source, Error, ref bidon);
                            }
                        }
                    }

                };
            MonTratement.BeginExecute(Form);
        }
            
        #endregion
        #region Retours Browse
        /// <summary>
        /// Same per-row flow as the inventory button, calling MajReception.
        /// </summary>
        private void vButtonMajRec_Click(object sender, EventArgs e)
        {
            foreach (BListViewItem TempsBListViewItem in this.browseRec.GetMultiSelect())
            {
                if (this.GetEtatQuarantaine(TempsBListViewItem.data[browseRec.Columns.Count + 1].donnee))
                {

                    OpRec EtatObj = (OpRec)(((object[])TempsBListViewItem.data[3].donnee)[0]);
                    this.MajReception(browseRec.GetChampDeReference(TempsBListViewItem).ToString(),
                        (OpMaj)browseRec.GetCustomData(TempsBListViewItem, 0),
                        TempsBListViewItem.data[bColumnRecLib.Index].donnee.ToString());
                }
            }
        }

        /// <summary>
        /// Each row gets its own MAJReceptionX; its completion regenerates browseRec whatever the
        /// outcome.
        /// </summary>
        private void MajReception(string No_Entete, OpMaj EtatMaj, string Libelle)
        {
            SaisieCodeBarres.MajBar.MAJReceptionX MonMAjRec = new SaisieCodeBarres.MajBar.MAJReceptionX();
            MonMAjRec.TraitmentCompleteEventHandler += this.maj_TraitmentCompleteEventHandler;
            MonMAjRec.Run(this, No_Entete, EtatMaj, Libelle);
        }

        private void maj_TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            this.browseRec.GeneListe();
        }

        /// <summary>
        /// Same per-row flow as the inventory button, calling MajRetour.
        /// </summary>
        private void vButtonMajRet_Click(object sender, EventArgs e)
        {
            foreach (BListViewItem TempsBListViewItem in this.browseRet.GetMultiSelect())
            {
                if (this.GetEtatQuarantaine(TempsBListViewItem.data[browseRet.Columns.Count + 1].donnee))
                {
                    this.MajRetour(browseRet.GetChampDeReference(TempsBListViewItem).ToString(),
                        (OpMaj)browseRet.GetCustomData(TempsBListViewItem, 0),TempsBListViewItem.data[bColumnRetLib.Index].donnee.ToString());
                }
               
            }
        }

        /// <summary>
        /// Supplier returns are updated by MAJAjustement; its completion regenerates browseRet
        /// whatever the outcome.
        /// </summary>
        private void MajRetour(string No_Entete, OpMaj EtatMaj, string Libelle)
        {
            SaisieCodeBarres.MajBar.MAJAjustement MonMajAjust = new SaisieCodeBarres.MajBar.MAJAjustement();
            MonMajAjust.TraitmentCompleteEventHandler += this.maja_TraitmentCompleteEventHandler;
            MonMajAjust.Run(this, No_Entete, EtatMaj, Libelle);
        }

        private void maja_TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            this.browseRet.GeneListe();
        }
        #endregion

        #region Prix Browse
        /// <summary>
        /// Same per-row flow as the other update buttons, calling MajChangementPrix.
        /// </summary>
        private void vButtonMajChgPrix_Click(object sender, EventArgs e)
        {
            foreach (BListViewItem TempsBListViewItem in this.browsePrix.GetMultiSelect())
            {
                if (GetEtatQuarantaine(TempsBListViewItem.data[browsePrix.Columns.Count + 1].donnee))
                {
                    this.MajChangementPrix(browsePrix.GetChampDeReference(TempsBListViewItem).ToString(),
                        (OpMaj)browsePrix.GetCustomData(TempsBListViewItem, 0),
                        TempsBListViewItem.data[bColumnChgLib.Index].donnee.ToString());
                }   
            }
        }

        /// <summary>
        /// Price changes are updated by MAJChangPrix; its completion regenerates browsePrix
        /// whatever the outcome.
        /// </summary>
        private void MajChangementPrix(string No_Entete, OpMaj EtatMaj, string Libelle)
        {
            SaisieCodeBarres.MajBar.MAJChangPrix MonMAjPrix = new SaisieCodeBarres.MajBar.MAJChangPrix();
            MonMAjPrix.TraitmentCompleteEventHandler += this.magp_TraitmentCompleteEventHandler;
            MonMAjPrix.Run(this, No_Entete, EtatMaj, Libelle);
        }

        private void magp_TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            this.browsePrix.GeneListe();
        }
        #endregion

        /// <summary>
        /// Returns true only when the value converts to the string "0". Anything else, including
        /// null (which converts to an empty string), shows a warning and returns false.
        /// </summary>
        private bool GetEtatQuarantaine(object Quarentaine)
        {
            if (Convert.ToString(Quarentaine) != "0")
            {
                MessageBox.Show(this, LoadPack.Translate("Il n'est pas possible de mettre à jour des données en quarantaine"), LoadPack.Translate("Mise à jour impossible"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }
            return true;
        }
        #endregion

        #region En tete
        
        /// <summary>
        /// Recreates both brand dictionaries, then runs a Traitment. Its context carries the table,
        /// the header-number column and the header number, which rechFournisseurs_TraitmentProc
        /// reads back in that order.
        /// </summary>
        private void GetFournisseurs(string LibTableCode, string LibNoInterneEntete, string NoInterneEntete)
        {
            _Marques = new Dictionary<string, string>(); 
            _MarqueFourns = new Dictionary<string, List<string>>();

            Traitment T = new Traitment();
            T.TraitmentProc += new Traitment.TraitmentEventHandler(rechFournisseurs_TraitmentProc);
            T.ContextData = new string[] { LibTableCode, LibNoInterneEntete, NoInterneEntete };
            T.BeginExecute(this);
        }

        /// <summary>
        /// Builds a query that follows each row of the given table to its brand through code,
        /// critcode, critmod and modele, then lists that brand's suppliers from lienfourmarque.
        /// Table and column names are inserted as given; only the header number is quoted with
        /// SqlQuote.
        /// </summary>
        private void rechFournisseurs_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            object[] ParamCreateur = (object[])Source.ContextData;
            string MyLibTableCode = Convert.ToString(ParamCreateur[0]);
            string MyLibNoInterneEntete = Convert.ToString(ParamCreateur[1]);
            string MyNoInterneEntete = Convert.ToString(ParamCreateur[2]);

            StringBuilder queryGetArticle = new StringBuilder();
            queryGetArticle.Append("SELECT DISTINCT marq.no_marque AS marq_no_marque, marq.nom AS marq_nom, lfm.no_fournisseur AS lfm_no_fournisseur ");
            queryGetArticle.AppendFormat("FROM {0} AS t ", MyLibTableCode);
            queryGetArticle.AppendFormat("LEFT JOIN code AS c ON (c.code = t.code AND {0}) ", DalvaFen.ConditionCode.RetourWhereArticle("c"));
            queryGetArticle.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
            queryGetArticle.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
            queryGetArticle.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
            queryGetArticle.Append("LEFT JOIN marque AS marq ON (marq.no_marque = mod.no_marque) ");
            queryGetArticle.Append("LEFT JOIN lienfourmarque AS lfm ON (lfm.no_marque = marq.no_marque) ");
            queryGetArticle.AppendFormat("WHERE t.{0} = '{1}' ", MyLibNoInterneEntete, SqlQuote(MyNoInterneEntete));

            RepGestionSQL.SQLDirectReader Read = new RepGestionSQL.SQLDirectReader(SGBDM.ListeConnexions, queryGetArticle.ToString());
            Read.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(getFourn_DatasTraitment);
            Read.Execute(Source);
        }

        /// <summary>
        /// Groups suppliers by brand: the first row of a brand creates its list and records its
        /// name, and later rows only append. Rows (B1, X, F1) and (B1, X, F2) give B1 with
        /// suppliers F1 and F2 and B1 named X. _Marques is written once per brand, so a repeated
        /// brand adds no duplicate key.
        /// </summary>
        private void getFourn_DatasTraitment(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            string MonCodeMarque = "";
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                MonCodeMarque = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("marq_no_marque"));
                if (_MarqueFourns.ContainsKey(MonCodeMarque))
                {
                    _MarqueFourns[MonCodeMarque].Add(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("lfm_no_fournisseur")));
                }
                else
                {
                    List<string> MonListe = new List<string>();
                    MonListe.Add(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("lfm_no_fournisseur")));
                    _MarqueFourns.Add(MonCodeMarque, MonListe);
                    _Marques.Add(MonCodeMarque, SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("marq_nom")));
                }
            }
        }


        #endregion

        #region Impression direct des codes a barres




        /// <summary>
        /// Fonction pour avoir le type de saisie et les entêtes sélectioner sur une liste donnée
        /// </summary>
        /// <param name="TypeSaisie">Valeur de TypeSaisie</param>
        /// <param name="NoEntetes">Liste de No Entete (interne) à passer à la fonction d'impression</param>
        private void Selection(out TypeSaisie TypeSaisie, out List<string> NoEntetes)
        {
            // TypeSaisie stays 0 and the list stays empty when the selected tab's grid has no
            // valid selection or no tab matches. On the transfer tab the inner tab decides: the
            // prepared-transfers list gives MajTransfert, and the capture grid gives Transfert.
            TypeSaisie = 0;
            NoEntetes = new List<string>();
            #region Test type de saisie
            if (this.vTabSaisie.SelectedTab == this.vTabPageInv)
            {
                if (this.browseInv.SelectValide())
                {
                    TypeSaisie = Port.TypeSaisie.Inventaire;
                    NoEntetes.AddRange(this.browseInv.GetSelectedNoInterne());
                }
                else
                {
                    return; // vas pas plus loin
                }
            }
            else if (this.vTabSaisie.SelectedTab == this.vTabPageRec)
            {
                if (this.browseRec.SelectValide())
                {
                    TypeSaisie = Port.TypeSaisie.Reception;
                    NoEntetes.AddRange(this.browseRec.GetSelectedNoInterne());
                }
                else
                {
                    return;
                }
            }
            else if (this.vTabSaisie.SelectedTab == this.vTabPageRet)
            {
                if (this.browseRet.SelectValide())
                {
                    TypeSaisie = Port.TypeSaisie.RetourFournisseur;
                    NoEntetes.AddRange(this.browseRet.GetSelectedNoInterne());
                }
                else
                {
                    return;
                }
            }
            else if (this.vTabSaisie.SelectedTab == this.vTabPageTra)
            {
                if (this.vTabControl1.SelectedTab == this.vTabMajTra)
                {
                    if (this.listTransfert1.BrowseTra.SelectValide())
                    {
                        TypeSaisie = Port.TypeSaisie.MajTransfert;
                        NoEntetes.AddRange(this.listTransfert1.BrowseTra.GetSelectedNoInterne());
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (this.browseTra.SelectValide())
                    {
                        TypeSaisie = Port.TypeSaisie.Transfert;
                        NoEntetes.AddRange(this.browseTra.GetSelectedNoInterne());
                    }
                    else
                    {
                        return;
                    }
                   
                }
               
                
            }
            else if (this.vTabSaisie.SelectedTab == this.vTabPageChg)
            {
                if (this.browsePrix.SelectValide())
                {
                    TypeSaisie = Port.TypeSaisie.ChangementdePrix;
                    NoEntetes.AddRange(this.browsePrix.GetSelectedNoInterne());
                }
                else
                {
                    return;
                }
            }
            #endregion
        }

        /// <summary>
        /// Méthode pour savoir si on doit activer ou pas le bouton d'impression
        /// </summary>
        private void CheckImpressionDirecte()
        {

                // On vérif si on a bien les ports de paramétrés
                if (ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.IsParametrage)
                {
                    // Both print controls depend on a ticket port being set; without one, the
                    // button and the auto-print box are disabled.
                    vButtonImpression.Enabled = true;
                    vCheckAutoP.Enabled = true;
                    // ensuite on test si on a un entête sélectionner
                    TypeSaisie MyTypeSaisie;
                    List<string> NoEntetes=null;
                    Selection(out MyTypeSaisie, out NoEntetes);
                    if (NoEntetes.Count < 0)
                    {
                        vButtonImpression.Enabled = false;
                    }
                    else
                    {
                        vButtonImpression.Enabled = true;
                    }
                }
                else
                {
                    vButtonImpression.Enabled = false;
                    vCheckAutoP.Enabled = false;
                }

        }

        private void vButtonImpression_Click(object sender, EventArgs e)
        {
            // On vérif si on a bien les ports de paramétrés

            if (ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.IsParametrage)
            {

                TypeSaisie MyTypeSaisie;
                List<string> NoEntetes = null;
                Selection(out MyTypeSaisie, out NoEntetes);
                // The window is opened with whatever Selection returned, which may be type 0 with
                // an empty list.
                new ParametrageEditionCodesBarres(NoEntetes, MyTypeSaisie).ShowOwned(this);
            }
        }
        #endregion

        #region Events

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void browse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selection change in any of the five grids re-evaluates the print controls.
            CheckImpressionDirecte();
        }

        private void vTabSaisie_SelectedIndexChanged(object sender, EventArgs e)
        {
            GenelisteVisible();
        }
        /// <summary>
        /// Regenerates only the grid of the newly selected tab; the transfer tab regenerates both
        /// of its lists.
        /// </summary>
        private void GenelisteVisible()
        {
            if (this.vTabSaisie.SelectedTab == this.vTabPageRec)
            {
                this.browseRec.GeneListe();
            }
            else if (this.vTabSaisie.SelectedTab == this.vTabPageRet)
            {
                this.browseRet.GeneListe();
            }
            else if (this.vTabSaisie.SelectedTab == this.vTabPageTra)
            {
                this.listTransfert1.BrowseTra.GeneListe();
                this.browseTra.GeneListe();
            }
            else if (this.vTabSaisie.SelectedTab == this.vTabPageInv)
            {
                
                this.browseInv.GeneListe();
                
            }
            else if (this.vTabSaisie.SelectedTab == this.vTabPageChg)
            {
                this.browsePrix.GeneListe();
            }
        }

        /// <summary>
        /// After a code search, opens a transfer capture window on the movement found, given the
        /// movement change right. It goes on only when Maj is above 0 and quantity remains. For
        /// ordered 10, moved 4 and Qt_A 3, 10 - 4 - 3 = 3 &gt; 0 opens the window, while 10 - 6 - 4
        /// = 0 does nothing.
        /// </summary>
        private void controlCode1_EvRechercheTerminee(object sender, EventArgsSelect e)
        {
            if (LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SecuriteMouvement_Changement))
            {
                piu_GestionStock.QueVeuxTu.Retourmvt TempsMvtMagasin = (e.Parametre as piu_GestionStock.QueVeuxTu.Retourmvt);
                if (TempsMvtMagasin.Maj > 0 && TempsMvtMagasin.QtCde - TempsMvtMagasin.QtCdeMvt - TempsMvtMagasin.Qt_A > 0)
                {
                    List<string> ToOpen = new List<string>();
                    ToOpen.Add(TempsMvtMagasin.No_MvtMagasin.ToString());

                    MetierMvt.TypeUniversalMvt ts = MetierMvt.TypeUniversalMvt.Tous;
                    bool ChangementMagasin = false;
                    // Only transfer receptions and transfer sends are handled, mapped to
                    // MvtTransfertRxError or MvtTransfertTxError. Any other type leaves Tous and
                    // the method returns.
                    switch ((MetierMvt.TypeRealMvt)TempsMvtMagasin.TypeEnt)
                    {
                        case piu_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MvtTransfertRx:
                            ts = MetierMvt.TypeUniversalMvt.MvtTransfertRxError;
                            // The movement is counted as another store's when its store number
                            // differs from the current token's; this blocks the opening only while
                            // "Mon magasin" is on.
                            ChangementMagasin = (LienSGBDM.SGBDM.Replicateur.CurrentToken.NoMagasin != TempsMvtMagasin.NoMagasin.ToString());
                            break;
                        case piu_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MvtTransfertTx:
                            ts = MetierMvt.TypeUniversalMvt.MvtTransfertTxError;
                            ChangementMagasin = (LienSGBDM.SGBDM.Replicateur.CurrentToken.NoMagasin != TempsMvtMagasin.NoMagasin.ToString());
                            break;
                        default:
                            break;
                    }
                    if (ts == MetierMvt.TypeUniversalMvt.Tous)
                    {
                        return;
                    }
                    if (this.listTransfert1.MonMagasin && ChangementMagasin)
                    {
                        MessageBox.Show(this.FindForm(), LoadPack.Translate("Le mouvement de transfert ne correspond pas à votre magasin.\nDécocher \"Mon magasin\" pour faire cette saisie"),
                            LoadPack.Translate("Erreur de livraison"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    IBrowseRecordFormTemplate tempsautofil = (Activator.CreateInstance(typeof(Transfert.EnteteTra)) as IBrowseRecordFormTemplate);
                    VForm formattable = tempsautofil.CreateRecordWindow(this.FindForm());
                    formattable.Owner = this.FindForm();
                    (tempsautofil as SaisieCodeBarres.IEntBar).OpenSaisie = true;
                    // Closing the window regenerates only the prepared-transfers list.
                    formattable.ApresParentReactive += (sender2, e2) =>
                    {
                        listTransfert1.BrowseTra.GeneListe();
                    };
                    tempsautofil.SetBrowseContext(
                          new object[] { this, ToOpen.ToArray(), ts, vCheckReliquat.Checked,vCheckAutoP.Checked });
                    tempsautofil.LoadData("", false, "");
                }
            }
            else
            {
                MessageBox.Show(this, LoadPack.Translate("Droit utilisateur insuffisant"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion


        /// <summary>
        /// With a licence for one store or fewer, the transfer tab is removed whatever InitSpecific
        /// added.
        /// </summary>
        private void ListeSaisie_Load(object sender, EventArgs e)
        {
            if (SGBDM.Replicateur.CurrentLicence.Magasins <= 1)
            {
                vTabSaisie.TabPages.Remove(vTabPageTra);

            }
        }
    }
}
