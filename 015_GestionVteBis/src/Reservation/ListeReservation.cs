/*
 * Lists client orders, reservations and quotes from si_entcdecli in a master browse, with the
 * detail lines of the selected order in a second browse below it. The constructor sets up column
 * formats, tooltips and the image lists, and hooks per-row callbacks that read reader columns to
 * choose each row's icons. The second constructor fixes a store, member and date and narrows the
 * query to orders still open. Those three values go to the entry form on create and modify, and
 * selection compares them against the selected rows. The state column decides which of modify,
 * cancel and delete apply. The code search box, background cancellation and grouped printing all
 * act on the master browse's selection or filter.
 */
using Browse;

namespace GestionVteBis.Reservation
{
    using ObnoTor;
    using AvSaisie;
    using AvSaisie.Lieur;
    using CustomReports;
    using DesignProgress;
    using Filters;
    using static ImpressionDirect.ParamIDirect;
    using LectureCodeBarres;
    using Listes;
    using LienSGBDM;
    using LienSGBDM.Impressions;
    using LienSGBDM.UIs;
    using LoadResources;
    using piu_GestionStock;
    using static piu_GestionStock.QueVeuxTu;
    using evroBex.CdeClient;
    using DalvaFen;
    using static DalvaFen.ProcedureFormatage;
    using RepGestionBase;
    using RepMetier;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Templates;
    using TemplateObjet.ParamsControl;
    using VegaControl;
    using static GestionVteBis.Reservation.ModifReservation;

    public partial class ListeReservation : ManagingWindowDouble
    {
        /// <summary>
        /// Built in the constructor over the detail browse browseSD.
        /// </summary>
        private AvSaisie.Lieur.GenericLieurFiche _GenericLieurFiche;

        /// <summary>
        /// Read-only view of _No_MembreRet; the backing field is internal, so other classes of the
        /// assembly can set it.
        /// </summary>
        public string No_MembreRet => _No_MembreRet;

        /// <summary>
        /// Internal so other classes of the assembly can fill it; exposed read-only through
        /// MontantTotal.
        /// </summary>
        internal decimal _MontantTotal;

        public decimal MontantTotal => _MontantTotal;

        /// <summary>
        /// Starts empty and is exposed read-only through No_Si_EntCdeCli; internal, so it can be
        /// set from elsewhere in the assembly.
        /// </summary>
        internal string _No_Si_EntCdeCli = "";

        public string No_Si_EntCdeCli => _No_Si_EntCdeCli;

        internal string _No_MembreRet = "";

        /// <summary>
        /// Empty with the parameterless constructor; EventSelection skips the store check while it
        /// stays empty.
        /// </summary>
        private string _No_Magasin = "";

        /// <summary>
        /// DateTime.MinValue unless the second constructor supplies a date; passed on unchanged in
        /// BrowseContext.
        /// </summary>
        private DateTime _DateReservation = DateTime.MinValue;

        /// <summary>
        /// Member number passed to the entry form through BrowseContext; empty with the
        /// parameterless constructor.
        /// </summary>
        private string _No_Membre = "";

        /// <summary>
        /// Defaults to RESERVATION; nothing in this class changes it.
        /// </summary>
        internal MetierCdeClient.TypeCdeClient _TypeCommande = MetierCdeClient.TypeCdeClient.RESERVATION;

        public MetierCdeClient.TypeCdeClient TypeCommande => _TypeCommande;

        #region Mémorisation des positions des colonnes
        /// <summary>
        /// Ordinal of "typecommande" in the master browse reader. -1 means not yet looked up; it is
        /// resolved on the first row and reused for every later row, so the column order of that
        /// query must stay the same between loads.
        /// </summary>
        private int _Pos_1 = -1;

        /// <summary>
        /// Ordinals of "flag", "artstock", "artcde" and "artalert" in the detail reader, cached the
        /// same way as _Pos_1 and resolved together on the first detail row.
        /// </summary>
        private int _Pos1 = -1;
        private int _Pos2 = -1;
        private int _Pos3 = -1;
        private int _Pos4 = -1;
        #endregion

        public ListeReservation()
        {
            // Designer setup must run first, because every line below uses the columns, image
            // lists and browses it creates.
            InitializeComponent();

            AutoFormat.ForceFormat((BColumnHeader)bMagasin, FormatHeaderType.TYPE_MAGASIN, "m");
            bEtat.procStyle = new PTransform(CEnum<MetierCdeClient.CdeClientState>.PEnum);
            // Closing without a confirmed selection reports Cancel to the caller.
            DialogResult = DialogResult.Cancel;
            bCode.procStyle = new PTransform(FormatNum);
            // The order of these four adds fixes their indices 0 to 3, which bStyle1 to bStyle4
            // use as ImageIndex.
            this.imageList1.Images.Add(LoadResources.LoadPack.Images("CdeCliInternet"));
            this.imageList1.Images.Add(LoadResources.LoadPack.Images("CdeCliReservation"));
            this.imageList1.Images.Add(LoadResources.LoadPack.Images("CdeCliNegoce"));
            this.imageList1.Images.Add(LoadResources.LoadPack.Images("CdeCliDevis"));
            // Called for each master row as it is read; it sets the first cell's Apparence from
            // the row's order type.
            this.browse.procGT = (System.Data.IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item) =>
            {
                // The row just built is the last one in the collection, so it is the item being
                // decorated.
                var d = items[items.Count - 1];
                if (_Pos_1 == -1)
                {
                    _Pos_1 = Reader.GetOrdinal("typecommande");
                }
                // Types outside these four cases leave the cell's appearance unchanged.
                switch ((MetierCdeClient.TypeCdeClient)Reader.GetInt32(_Pos_1))
                {
                    case MetierCdeClient.TypeCdeClient.CDE_INET:
                        d.data[0].Apparence = 2;
                        break;
                    case MetierCdeClient.TypeCdeClient.RESERVATION:
                        d.data[0].Apparence = 3;
                        break;
                    case MetierCdeClient.TypeCdeClient.CDE_CLIENT:
                        d.data[0].Apparence = 4;
                        break;
                    case MetierCdeClient.TypeCdeClient.DEVIS:
                        d.data[0].Apparence = 5;
                        break;
                }
            };
            // The names inside ?IMG<...> are the same keys used to load imageList1 above.
            this.bCode.InfoToolTip = LoadResources.LoadPack.Translate("Numéro\n?IMG<CdeCliInternet> Commandes clients internet\n?IMG<CdeCliReservation> Réservation clients magasins\n?IMG<CdeCliNegoce> Commandes clients\n?IMG<CdeCliDevis> Devis");
            _GenericLieurFiche = new AvSaisie.Lieur.GenericLieurFiche(browseSD);
            // These eight adds give indices 0 to 7, matching ImageIndex of bSNormal through bSVide
            // in that order.
            this.imageList2.Images.Add(LoadResources.LoadPack.Images("ModNormal"));
            this.imageList2.Images.Add(LoadResources.LoadPack.Images("ModLot"));
            this.imageList2.Images.Add(LoadResources.LoadPack.Images("ModService"));
            this.imageList2.Images.Add(LoadResources.LoadPack.Images("StockIdealModT1"));
            this.imageList2.Images.Add(LoadResources.LoadPack.Images("StockIdealModT2"));
            this.imageList2.Images.Add(LoadResources.LoadPack.Images("StockIdealModT3"));
            this.imageList2.Images.Add(LoadResources.LoadPack.Images("StockIdealModT4"));
            this.imageList2.Images.Add(LoadResources.LoadPack.Images("vide"));

            #region Mise à jour des parametres de colonnes Browse
            AutoFormat.ForceFormat((BColumnHeader)bRfs, FormatHeaderType.TYPE_RFS, "rfs");
            AutoFormat.ForceFormat((BColumnHeader)bSaison, FormatHeaderType.TYPE_MODELE_SAISON, "s");
            AutoFormat.ForceFormat((BColumnHeader)bCategorie1, FormatHeaderType.TYPE_MODELE_CATEGORIE1, "c1");
            AutoFormat.ForceFormat((BColumnHeader)bCategorie2, FormatHeaderType.TYPE_MODELE_CATEGORIE2, "c2");
            AutoFormat.ForceFormat((BColumnHeader)bCategorie3, FormatHeaderType.TYPE_MODELE_CATEGORIE3, "c3");
            AutoFormat.ForceFormat((BColumnHeader)bCategorie4, FormatHeaderType.TYPE_MODELE_CATEGORIE4, "c4");
            AutoFormat.ForceFormat((BColumnHeader)bModLib, FormatHeaderType.TYPE_MODELE_LIB, "m");
            AutoFormat.ForceFormat((BColumnHeader)bCritLib, FormatHeaderType.TYPE_CRITERE_LIB, "c");
            AutoFormat.ForceFormat((BColumnHeader)bCollect, FormatHeaderType.TYPE_MODELE_COL, "col");
            AutoFormat.ForceFormat((BColumnHeader)bMarque, FormatHeaderType.TYPE_MODELE_MARQ, "mf");
            AutoFormat.ForceFormat((BColumnHeader)bModele, FormatHeaderType.TYPE_MODELE_CODE, "m", "n1", "n2", "n3", "n4");
            AutoFormat.ForceFormat((BColumnHeader)bTaille, FormatHeaderType.TYPE_MODELE_LTA, "lt");
            AutoFormat.ForceFormat((BColumnHeader)bCodeRef, FormatHeaderType.TYPE_CRITERE_CODE, "m", "c");

            // Both columns stay in the column set and the query; they are only hidden from view.
            bCritLib.Cacher();
            bSaison.Cacher();

            #endregion

            #region InitialisationTraitements
            // Detail rows take their icons from IconTypeModele, and the three tag columns show no
            // text because _TransformTag returns "".
            this.browseSD.procGT = IconTypeModele;
            this.bTagCde.procStyle = _TransformTag;
            this.bTagSTM.procStyle = _TransformTag;
            this.bTagStock.procStyle = _TransformTag;
            #endregion

            #region Initialisation des info-bulles
            bModele.InfoToolTip = LoadResources.LoadPack.Translate("Modèles\n?IMG<ModNormal> Modèle normal\n?IMG<ModLot> Lot\n?IMG<ModService> Service");
            bTagStock.InfoToolTip = LoadResources.LoadPack.Translate("Marque les modèles en stock\n?IMG<vide> Modèle sans stock\n?IMG<StockIdealModT2> Modèle avec du stock\n?IMG<StockIdealModT1> Modèle en stock négatif");
            bTagCde.InfoToolTip = LoadResources.LoadPack.Translate("Marque les modèles en commande\n?IMG<vide> Modèle sans commande\n?IMG<StockIdealModT4> Modèle en commandes");
            bTagSTM.InfoToolTip = LoadResources.LoadPack.Translate("Marque les modèles en alerte de stock\n?IMG<vide> Modèle non paramétré\n?IMG<StockIdealModT3> Modèle avec un stock idéal\n?IMG<StockIdealModT1> Modèle en alerte de stock");


            #endregion
        }

        /// <summary>
        /// Runs the parameterless constructor first, then stores the context and replaces the
        /// designer's "r.typecommande &gt;= 1" clause. The new clause keeps types from RESERVATION
        /// upward and drops rows in state TERMINE, LIVRE or ANNULE.
        /// </summary>
        public ListeReservation(string No_Magasin, string No_Membre, DateTime DateReservation)
            : this()
        {
            _No_Magasin = No_Magasin;
            _No_Membre = No_Membre;
            _DateReservation = DateReservation;
            browse.SqlAddWhere = string.Format("r.typecommande >= {0} AND r.etat != {1} AND r.etat != {2} AND r.etat != {3}", (int)MetierCdeClient.TypeCdeClient.RESERVATION, (int)MetierCdeClient.CdeClientState.TERMINE, (int)MetierCdeClient.CdeClientState.LIVRE, (int)MetierCdeClient.CdeClientState.ANNULE);
        }

        /// <summary>
        /// Returns "" for every row, so the tag columns show only the icon that IconTypeModele
        /// chose.
        /// </summary>
        private string _TransformTag(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
        {
            return "";
        }

        /// <summary>
        /// Sets icons on the newest detail row. Cells 0 to 2 are bTagStock, bTagCde and bTagSTM,
        /// and cell 3 is bModele, following the column order given to browseSD.
        /// </summary>
        private void IconTypeModele(System.Data.IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
        {
            var d = items[items.Count - 1];
            if (_Pos1 == -1)
            {
                _Pos1 = Reader.GetOrdinal("flag");
                _Pos2 = Reader.GetOrdinal("artstock");
                _Pos3 = Reader.GetOrdinal("artcde");
                _Pos4 = Reader.GetOrdinal("artalert");
            }
            // Only the low four bits of flag hold the model type; for example flag 18 gives 18 &
            // 15 = 2. A value that matches none of the three cases leaves the bModele cell
            // unchanged.
            switch ((TypeModeles)(Reader.GetInt32(_Pos1) & 15))
            {
                case TypeModeles.MODELE_NORMAL:
                    d.data[3].Apparence = 2;
                    break;
                case TypeModeles.MODELE_LOT:
                    d.data[3].Apparence = 3;
                    break;
                case TypeModeles.MODELE_SERVICE:
                    d.data[3].Apparence = 4;
                    break;
            }

            // A positive stock count gives Apparence 6, a negative one 5, and zero gives 9.
            if (Reader.GetInt32(_Pos2) > 0)
            {
                d.data[0].Apparence = 6;
            }
            else if (Reader.GetInt32(_Pos2) < 0)
            {
                d.data[0].Apparence = 5;
            }
            else
            {
                d.data[0].Apparence = 9;
            }


            // The artcde SQL expression yields only 1 or 0, so any open order quantity gives 8 and
            // none gives 9.
            if (Reader.GetInt32(_Pos3) != 0)
            {
                d.data[1].Apparence = 8;
            }
            else
            {
                d.data[1].Apparence = 9;
            }

            // artalert is (alert << 1) + (stock min set). So 1 means a minimum is set with no
            // alert and 3 means both; 2 and 0 fall to the default value 9.
            switch (Reader.GetInt32(_Pos4))
            {
                case 1:/*Normal*/
                    d.data[2].Apparence = 7;
                    break;
                case 3:/*Dépassement*/
                    d.data[2].Apparence = 5;
                    break;
                default:
                    d.data[2].Apparence = 9;
                    break;
            }

        }

        /// <summary>
        /// args follow bCode.ChampSQL order: no_si_entcdecli, code_ent, date_cde, typecommande,
        /// no_external. A null or DBNull no_external becomes "0" and a missing code_ent becomes 0.
        /// A present code_ent must be boxed as long for the cast to succeed.
        /// </summary>
        private string FormatNum(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] args)
        {
            return MetierCdeClient.FormatNoCde(args[0].ToString(),
                                               args[4] == null || args[4] == DBNull.Value ? "0" : args[4].ToString(),
                                               args[1] == null || args[1] == DBNull.Value ? 0 : (long)args[1],
                                               (DateTime)args[2],
                                               (MetierCdeClient.TypeCdeClient)args[3]);
        }

        /// <summary>
        /// Hands the store, member and date to the entry form that the browse opens for a new
        /// record.
        /// </summary>
        private void browse_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = new object[] { _No_Magasin, _No_Membre, _DateReservation };
        }

        /// <summary>
        /// The state is the first element of the Donnees array in the bEtat cell. Any state other
        /// than EN_COURS cancels the edit before the form opens.
        /// </summary>
        private void browse_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = new object[] { _No_Magasin, _No_Membre, _DateReservation };
            if ((MetierCdeClient.CdeClientState)((object[])(browse.Items[browse.Selected]).data[bEtat.Index].Donnees)[0] != MetierCdeClient.CdeClientState.EN_COURS)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reads the state of the current row only, even when several rows are selected. Each
        /// button also requires vButtonCreate.Enabled, so all three stay off when creation is not
        /// allowed. Modify needs EN_COURS, cancel needs an unfinished state, and delete needs
        /// TERMINE, LIVRE or ANNULE.
        /// </summary>
        private void browse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browse.SelectValide())
            {
                var Etat = (MetierCdeClient.CdeClientState)((object[])(browse.Items[browse.Selected]).data[bEtat.Index].Donnees)[0];
                vButtonModify.Enabled = Etat == MetierCdeClient.CdeClientState.EN_COURS && vButtonCreate.Enabled;
                vAnnule.Enabled = Etat != MetierCdeClient.CdeClientState.TERMINE && Etat != MetierCdeClient.CdeClientState.LIVRE && Etat != MetierCdeClient.CdeClientState.ANNULE && vButtonCreate.Enabled;
                vButtonDelete.Enabled = (Etat == MetierCdeClient.CdeClientState.TERMINE || Etat == MetierCdeClient.CdeClientState.LIVRE || Etat == MetierCdeClient.CdeClientState.ANNULE) && vButtonCreate.Enabled;
            }
            else
            {
                vAnnule.Enabled = false;
                vButtonModify.Enabled = false;
                vButtonDelete.Enabled = false;
            }

        }

        /// <summary>
        /// Cancels every selected order in a background task after a Yes/No prompt, where No is the
        /// default. Each order is loaded, cancelled and saved in turn.
        /// </summary>
        private void vAnnule_Click(object sender, EventArgs e)
        {
            if (browse.SelectValide())
            {
                if (MessageBox.Show(this, LoadResources.LoadPack.Translate("Souhaitez-vous réellement annuler les réservations, les devis et les commandes clients sélectionnés ?"), LoadResources.LoadPack.Translate("Demande de confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                // References are collected on the UI thread before the task starts, so the worker
                // never reads the list control.
                var nos = new List<string>();
                foreach (var item in browse.GetMultiSelect())
                {
                    nos.Add(Convert.ToString(browse.GetChampDeReference(item)));
                }
                var TraitF = new Traitment();
                TraitF.TraitmentProc += (Traitment Source, TemplateObjet.ProgressStats Stats) =>
                {
                    // The progress step is sized to the number of selected orders, and the count
                    // advances after each save.
                    Stats.ChangeToStep(0, nos.Count);
                    var ctx = new LienSGBDM.ContexteFrontEnd(Source);
                    foreach (var c in nos)
                    {
                        var mt = MetierCdeClient.LoadFromCdeClient(ctx, Convert.ToInt64(c));
                        mt.Annulation();
                        // Each order is saved as soon as it is cancelled. An exception stops the
                        // loop with the earlier orders already saved.
                        mt.Sauvegarde(ctx, false);
                        Stats.CurrentNbMade++;
                    }
                };
                TraitF.TraitmentComplete += (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    if (Error == null)
                    {
                        // The list is reloaded only when the whole run finished without an error.
                        browse.GeneListe();
                    }
                };
                TraitF.BeginExecute(this);
            }
        }

        /// <summary>
        /// Applies the same rule as the delete button: only rows in state TERMINE, LIVRE or ANNULE
        /// can be deleted.
        /// </summary>
        private void browse_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            var Etat = (MetierCdeClient.CdeClientState)((object[])(browse.Items[browse.Selected]).data[bEtat.Index].Donnees)[0];
            if (Etat != MetierCdeClient.CdeClientState.TERMINE && Etat != MetierCdeClient.CdeClientState.LIVRE && Etat != MetierCdeClient.CdeClientState.ANNULE)
            {
                e.Cancel = true;
            }
        }

        protected override void EventSelection(object sender, BrowseEventDataArgs e)
        {

            // When no store was given, there is nothing to warn about and the base selection runs
            // at once.
            if (_No_Magasin != "")
            {
                // Custom data 0 is the first SqlAddColSelect column, r.no_magasin. The loop stops
                // at the first selected row from another store.
                var Avertisse = false;
                foreach (var item in browse.GetMultiSelect())
                {
                    if (_No_Magasin != Convert.ToString(browse.GetCustomData(item, 0)))
                    {
                        Avertisse = true;
                        break;
                    }
                }
                // Answering No cancels the selection; answering Yes, or finding no mismatch,
                // continues to the base selection.
                if (Avertisse)
                {
                    if (MessageBox.Show(FindForm(), LoadResources.LoadPack.Translate("Toutes les réservations, devis ou commandes clients ne sont pas dans le magasin de la vente. Voulez-vous continuer ?"), LoadResources.LoadPack.Translate("Attention !"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                    base.EventSelection(sender, e);
                    return;
                }
            }
            base.EventSelection(sender, e);
        }

        /// <summary>
        /// Stops any running search in the browse before closing the window.
        /// </summary>
        public void CloseForce()
        {
            browse.CancelRecherche();
            this.Close();
        }

        /// <summary>
        /// Groups the selected order numbers by their type, read from custom data 1
        /// (r.typecommande). For example, two reservations and one quote give two keys: one list of
        /// two and one list of one.
        /// </summary>
        private void vEdition_Click(object sender, EventArgs e)
        {
            if (browse.SelectValide())
            {
                var nosByType = new Dictionary<MetierCdeClient.TypeCdeClient, List<string>>();
                foreach (var item in browse.GetMultiSelect())
                {
                    var Type = (MetierCdeClient.TypeCdeClient)Convert.ToInt32(browse.GetCustomData(item, 1));
                    if (!nosByType.ContainsKey(Type))
                    {
                        nosByType.Add(Type, new List<string>());
                    }
                    nosByType[Type].Add(browse.GetChampDeReference(item).ToString());
                }

                CustomReportFormater liasse = null;
                // The first callback builds the report through the connection. The second launches
                // it only if one was produced, so a null report shows nothing.
                LienSGBDM.SGBDM.Action(FindForm(),
                                       (c) => { liasse = OptionIDirect.PortTicket.ImpressionReservation(c, nosByType); },
                                       (t) =>
                                       {
                                           if (liasse != null)
                                           {
                                               VReporter.LoadPrintEnvAndLaunch(this,
                                                                               delegate (RepGestionBase.ContexteMetier ctx)
                                                                               {
                                                                                   return liasse;
                                                                               });
                                           }
                                       });
            }

        }

        /// <summary>
        /// Handles the result of the code search box. An article restricts the list to orders that
        /// contain it, and a client restricts it to that member's orders. Other result types do
        /// nothing.
        /// </summary>
        private void controlCode1_EvRechercheTerminee(object sender, EventArgsSelect e)
        {
            if (e.Parametre.TypeInformation == TypeInformation.TYPE_ARTICLE)
            {
                var ra = (RetourArticle)e.Parametre;
                string CatID = "Si_entcdecli";
                browse.CancelRecherche();
                FilterComponent Filter = browse.CurrentFilter;
                // Without a current filter the search has already been cancelled, and the list is
                // left as it is.
                if (Filter is null)
                {
                    return;
                }
                Filter.ResetFilter();
                List<long> no_sis = null;
                LienSGBDM.SGBDM.Action(FindForm(),
                                       (c) =>
                                       {
                                           // Finds each distinct order header whose detail lines
                                           // carry an article of the scanned No_CritMod.
                                           no_sis = c.SqlList<long>(string.Format(@"SELECT distinct no_si_entcdecli  
                                                                      FROM si_detcdecli 
                                                                      LEFT JOIN article as a USING(no_article)
                                                                      LEFT JOIN si_ligcdecli USING(no_si_ligcdecli)
                                                                      WHERE a.no_critmod = {0}", ra.No_CritMod));
                                       },
                                       (t) =>
                                       {
                                           // Excludes every order, then includes only the matches.
                                           Filter.ExcludeAll(CatID);
                                           if (no_sis.Count == 0)
                                           {
                                               // Falls back to including "0" so the category still
                                               // holds one inclusion when no order matches.
                                               Filter.Include(CatID, "0");
                                           }
                                           else
                                           {
                                               foreach (var c in no_sis)
                                               {
                                                   Filter.Include(CatID, c.ToString());
                                               }
                                           }
                                           browse.SetFilters(Filter.XMLFilter);
                                           browse.ActiveFocus = true;
                                           browse.GeneListe();
                                       });
            }
            else if (e.Parametre.TypeInformation == TypeInformation.TYPE_TIERS)
            {
                // Same steps as the article case, but on the "Client" category with the member
                // number as the single value.
                var rc = (RetourClient)e.Parametre;
                string CatID = "Client";
                browse.CancelRecherche();
                FilterComponent Filter = browse.CurrentFilter;
                if (Filter is null)
                {
                    return;
                }
                Filter.ResetFilter();
                Filter.ExcludeAll(CatID);
                Filter.Include(CatID, rc.No_Membre.ToString());
                browse.SetFilters(Filter.XMLFilter);
                browse.ActiveFocus = true;
                browse.GeneListe();
            }
        }

        /// <summary>
        /// Same steps as vEdition_Click: selected numbers are grouped by type and printed through
        /// the same report call.
        /// </summary>
        private void vButton1_Click(object sender, EventArgs e)
        {
            if (browse.SelectValide())
            {
                var nosByType = new Dictionary<MetierCdeClient.TypeCdeClient, List<string>>();
                foreach (var item in browse.GetMultiSelect())
                {
                    var Type = (MetierCdeClient.TypeCdeClient)Convert.ToInt32(browse.GetCustomData(item, 1));
                    if (!nosByType.ContainsKey(Type))
                    {
                        nosByType.Add(Type, new List<string>());
                    }
                    nosByType[Type].Add(browse.GetChampDeReference(item).ToString());
                }

                CustomReportFormater liasse = null;
                LienSGBDM.SGBDM.Action(FindForm(),
                                       (c) => { liasse = OptionIDirect.PortTicket.ImpressionReservation(c, nosByType); },
                                       (t) =>
                                       {
                                           if (liasse != null)
                                           {
                                               VReporter.LoadPrintEnvAndLaunch(this,
                                                                               delegate (RepGestionBase.ContexteMetier ctx)
                                                                               {
                                                                                   return liasse;
                                                                               });
                                           }
                                       });
            }
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Owns the two image lists, which are created with it and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The master browse reads si_entcdecli as r, joined to magasin and membre. Its reference
        /// is r.no_si_entcdecli, and SQLLien ties the detail browse to
        /// si_ligcdecli.no_si_entcdecli. Create and modify open
        /// GestionVteBis.Reservation.ModifReservation, and the detail table text comes from the
        /// form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListeReservation));
            this.bTagStock = new Browse.BrowseColumnHeader();
            this.bTagCde = new Browse.BrowseColumnHeader();
            this.bTagSTM = new Browse.BrowseColumnHeader();
            this.bModele = new Browse.BrowseColumnHeader();
            this.bRfs = new Browse.BrowseColumnHeader();
            this.bCategorie1 = new Browse.BrowseColumnHeader();
            this.bCategorie2 = new Browse.BrowseColumnHeader();
            this.bCategorie3 = new Browse.BrowseColumnHeader();
            this.bCategorie4 = new Browse.BrowseColumnHeader();
            this.bMarque = new Browse.BrowseColumnHeader();
            this.bModLib = new Browse.BrowseColumnHeader();
            this.bCritLib = new Browse.BrowseColumnHeader();
            this.bCollect = new Browse.BrowseColumnHeader();
            this.bSaison = new Browse.BrowseColumnHeader();
            this.bSNormal = new Listes.BStyle();
            this.bSlot = new Listes.BStyle();
            this.bSService = new Listes.BStyle();
            this.bSRouge = new Listes.BStyle();
            this.bSVert = new Listes.BStyle();
            this.bSJaune = new Listes.BStyle();
            this.bSBleu = new Listes.BStyle();
            this.bSVide = new Listes.BStyle();
            this.bCodeRef = new Browse.BrowseColumnHeader();
            this.bDate = new Browse.BrowseColumnHeader();
            this.bCode = new Browse.BrowseColumnHeader();
            this.bEtat = new Browse.BrowseColumnHeader();
            this.bNom = new Browse.BrowseColumnHeader();
            this.bPrenom = new Browse.BrowseColumnHeader();
            this.bMagasin = new Browse.BrowseColumnHeader();
            this.bDateAnnul = new Browse.BrowseColumnHeader();
            this.vAnnule = new VegaControl.VButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.bStyle1 = new Listes.BStyle();
            this.bStyle2 = new Listes.BStyle();
            this.bStyle3 = new Listes.BStyle();
            this.bStyle4 = new Listes.BStyle();
            this.vEdition = new VegaControl.VButton();
            this.bTag = new Browse.BrowseColumnHeader();
            this.controlCode1 = new LectureCodeBarres.ControlCode();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.bTaille = new Browse.BrowseColumnHeader();
            this.bQte = new Browse.BrowseColumnHeader();
            this.bdateprevieu = new Browse.BrowseColumnHeader();
            this.vButton1 = new VegaControl.VButton();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.vTabControlSD.SuspendLayout();
            this.vTabPageMainSD.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Size = new System.Drawing.Size(696, 16);
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Location = new System.Drawing.Point(8, 404);
            this.vSeparator2.Size = new System.Drawing.Size(752, 4);
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(688, 40);
            this.vLabelTxt.Text = "Réservations d'articles";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vButtonClose.Location = new System.Drawing.Point(685, 414);
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Location = new System.Drawing.Point(588, 414);
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l'élément");
            // 
            // vButtonCreate
            // 
            this.vButtonCreate.Location = new System.Drawing.Point(0, 120);
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vButtonModify.Location = new System.Drawing.Point(81, 120);
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.Location = new System.Drawing.Point(162, 120);
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "calendrier";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vTabControl.Size = new System.Drawing.Size(752, 169);
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vTabPageMain.Controls.Add(this.vEdition);
            this.vTabPageMain.Size = new System.Drawing.Size(744, 143);
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            this.vTabPageMain.Controls.SetChildIndex(this.vEdition, 0);
            this.vTabPageMain.Controls.SetChildIndex(this.vButtonCreate, 0);
            this.vTabPageMain.Controls.SetChildIndex(this.vButtonModify, 0);
            this.vTabPageMain.Controls.SetChildIndex(this.browse, 0);
            this.vTabPageMain.Controls.SetChildIndex(this.vButtonDelete, 0);
            // 
            // browse
            // 
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bCode,
            this.bDate,
            this.bEtat,
            this.bNom,
            this.bPrenom,
            this.bMagasin,
            this.bDateAnnul,
            this.bTag});
            this.browse.GuidBrowse = "{A359A21B-6EFB-4AF1-B9C4-C92A731DCBE2}";
            this.browse.Rights = ((IOLicence.CSTRights)(289));
            this.browse.Size = new System.Drawing.Size(745, 114);
            this.browse.SmallImageList = this.imageList1;
            this.browse.SqlAddColSelect = "r.no_magasin, r.typecommande, r.flags";
            this.browse.SqlAddTable = "si_entcdecli AS r LEFT JOIN magasin AS m ON(m.no_magasin = r.no_magasin) LEFT JOIN membre AS c ON(c.no_membre = r.no_membre)";
            this.browse.SqlAddWhere = "r.typecommande >= 1";
            this.browse.SqlChampDeReference = "r.no_si_entcdecli";
            this.browse.SQLLien = "si_ligcdecli.no_si_entcdecli";
            this.browse.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2,
            this.bStyle3,
            this.bStyle4});
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "GestionVteBis.Reservation.ModifReservation, GestionVteBis";
            this.browse.EventCreation += new Listes.EventData(this.browse_EventCreation);
            this.browse.EventModification += new Listes.EventData(this.browse_EventModification);
            this.browse.EventSuppression += new Listes.EventData(this.browse_EventSuppression);
            this.browse.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browse_SelectedIndexChanged);
            // 
            // browseSD
            // 
            this.browseSD.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bTagStock,
            this.bTagCde,
            this.bTagSTM,
            this.bModele,
            this.bTaille,
            this.bQte,
            this.bRfs,
            this.bCategorie1,
            this.bCategorie2,
            this.bCategorie3,
            this.bCategorie4,
            this.bMarque,
            this.bModLib,
            this.bCritLib,
            this.bCollect,
            this.bSaison,
            this.bCodeRef,
            this.bdateprevieu});
            this.browseSD.GuidBrowse = "{72B34AA2-9040-4E23-A4B6-700CE85FAEE5}";
            this.browseSD.Size = new System.Drawing.Size(744, 138);
            this.browseSD.SmallImageList = this.imageList2;
            this.browseSD.SqlAddColSelect = "c.no_sequencephoto, c.no_modele, m.flag";
            this.browseSD.SqlAddTable = resources.GetString("browseSD.SqlAddTable");
            this.browseSD.SqlChampDeReference = "c.no_critmod";
            this.browseSD.StyleCase.AddRange(new Listes.BStyle[] {
            this.bSNormal,
            this.bSlot,
            this.bSService,
            this.bSRouge,
            this.bSVert,
            this.bSJaune,
            this.bSBleu,
            this.bSVide});
            this.browseSD.TailleHeader = 20;
            this.browseSD.Tailleligne = 18;
            this.browseSD.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browseSD, "");
            // 
            // vButtonDeleteSD
            // 
            this.vButtonDeleteSD.Location = new System.Drawing.Point(162, 114);
            this.vToolTip.SetToolTip(this.vButtonDeleteSD, "Supprime l'enregistrement actuellement sélectionné");
            this.vButtonDeleteSD.Visible = false;
            // 
            // vButtonModifySD
            // 
            this.vButtonModifySD.Location = new System.Drawing.Point(81, 114);
            this.vToolTip.SetToolTip(this.vButtonModifySD, "Modifie l'enregistrement actuellement sélectionné");
            this.vButtonModifySD.Visible = false;
            // 
            // vButtonCreateSD
            // 
            this.vButtonCreateSD.Location = new System.Drawing.Point(0, 114);
            this.vToolTip.SetToolTip(this.vButtonCreateSD, "Crée un nouvel enregistrement");
            this.vButtonCreateSD.Visible = false;
            // 
            // vSplitContainer1
            // 
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
            this.vSplitContainer1.Size = new System.Drawing.Size(752, 336);
            this.vSplitContainer1.SplitterDistance = 169;
            this.vToolTip.SetToolTip(this.vSplitContainer1, "");
            // 
            // vTabControlSD
            // 
            this.vTabControlSD.Size = new System.Drawing.Size(752, 163);
            this.vToolTip.SetToolTip(this.vTabControlSD, "");
            // 
            // vTabPageMainSD
            // 
            this.vTabPageMainSD.Size = new System.Drawing.Size(744, 137);
            this.vToolTip.SetToolTip(this.vTabPageMainSD, "");
            // 
            // bTagStock
            // 
            this.bTagStock.AutoGt = true;
            this.bTagStock.ChampSQL = "c.t_n_artenstock AS artstock, ''";
            this.bTagStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagStock.ColForeColor = System.Drawing.Color.Black;
            this.bTagStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagStock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTagStock.FormatChamp = ((DalvaFen.ColumnCasing)(21));
            this.bTagStock.IconPackImg = null;
            this.bTagStock.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bTagStock.InfoToolTip = "Marque les modèles en stock";
            this.bTagStock.ListView = this.browseSD;
            this.bTagStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTagStock.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagStock.Text = "Stock";
            this.bTagStock.Width = 20;
            // 
            // bTagCde
            // 
            this.bTagCde.AutoGt = true;
            this.bTagCde.ChampSQL = "(case when c.t_n_artencde <> 0 then 1 ELSE 0 END) AS artcde, ''";
            this.bTagCde.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagCde.ColForeColor = System.Drawing.Color.Black;
            this.bTagCde.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagCde.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTagCde.FormatChamp = ((DalvaFen.ColumnCasing)(21));
            this.bTagCde.IconPackImg = null;
            this.bTagCde.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bTagCde.InfoToolTip = "Marque les modèles en commande";
            this.bTagCde.ListView = this.browseSD;
            this.bTagCde.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTagCde.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagCde.Text = "Commande";
            this.bTagCde.Width = 20;
            // 
            // bTagSTM
            // 
            this.bTagSTM.AutoGt = true;
            this.bTagSTM.ChampSQL = "((case when c.t_n_artenalerte <> 0 then 1 ELSE 0 END) << 1) + (case when c.t_n_artavecstockmin <> 0 then 1 ELSE 0 END) AS artalert, ''";
            this.bTagSTM.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagSTM.ColForeColor = System.Drawing.Color.Black;
            this.bTagSTM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagSTM.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTagSTM.FormatChamp = ((DalvaFen.ColumnCasing)(21));
            this.bTagSTM.IconPackImg = null;
            this.bTagSTM.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bTagSTM.InfoToolTip = "Marque les modèles a réasortir sur \"Stock Idéaux\"";
            this.bTagSTM.ListView = this.browseSD;
            this.bTagSTM.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTagSTM.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagSTM.Text = "Idéaux (Stock)";
            this.bTagSTM.Width = 20;
            // 
            // bModele
            // 
            this.bModele.AutoGt = true;
            this.bModele.ChampSQL = "code_modele";
            this.bModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bModele.ColForeColor = System.Drawing.Color.Black;
            this.bModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bModele.IconPackImg = null;
            this.bModele.ImageIndex = 0;
            this.bModele.ListView = this.browseSD;
            this.bModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bModele.Text = "Modèles";
            this.bModele.Width = 90;
            // 
            // bRfs
            // 
            this.bRfs.AutoGt = true;
            this.bRfs.ChampSQL = "code_rfs";
            this.bRfs.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bRfs.ColForeColor = System.Drawing.Color.Black;
            this.bRfs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRfs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bRfs.IconPackImg = null;
            this.bRfs.ListView = this.browseSD;
            this.bRfs.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bRfs.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRfs.Text = "Sous-Familles";
            this.bRfs.Width = 90;
            // 
            // bCategorie1
            // 
            this.bCategorie1.AutoGt = true;
            this.bCategorie1.ChampSQL = "categorie1";
            this.bCategorie1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie1.ColForeColor = System.Drawing.Color.Black;
            this.bCategorie1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCategorie1.IconPackImg = null;
            this.bCategorie1.ListView = this.browseSD;
            this.bCategorie1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCategorie1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie1.Text = "Catégorie 1";
            this.bCategorie1.Width = 90;
            // 
            // bCategorie2
            // 
            this.bCategorie2.AutoGt = true;
            this.bCategorie2.ChampSQL = "categorie2";
            this.bCategorie2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie2.ColForeColor = System.Drawing.Color.Black;
            this.bCategorie2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCategorie2.IconPackImg = null;
            this.bCategorie2.ListView = this.browseSD;
            this.bCategorie2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCategorie2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie2.Text = "Catégorie 2";
            this.bCategorie2.Width = 90;
            // 
            // bCategorie3
            // 
            this.bCategorie3.AutoGt = true;
            this.bCategorie3.ChampSQL = "categorie3";
            this.bCategorie3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie3.ColForeColor = System.Drawing.Color.Black;
            this.bCategorie3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCategorie3.IconPackImg = null;
            this.bCategorie3.ListView = this.browseSD;
            this.bCategorie3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCategorie3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie3.Text = "Catégorie 3";
            this.bCategorie3.Width = 90;
            // 
            // bCategorie4
            // 
            this.bCategorie4.AutoGt = true;
            this.bCategorie4.ChampSQL = "categorie4";
            this.bCategorie4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie4.ColForeColor = System.Drawing.Color.Black;
            this.bCategorie4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCategorie4.IconPackImg = null;
            this.bCategorie4.ListView = this.browseSD;
            this.bCategorie4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCategorie4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie4.Text = "Catégorie 4";
            this.bCategorie4.Width = 90;
            // 
            // bMarque
            // 
            this.bMarque.AutoGt = true;
            this.bMarque.ChampSQL = "marque_nom";
            this.bMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bMarque.ColForeColor = System.Drawing.Color.Black;
            this.bMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMarque.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMarque.IconPackImg = null;
            this.bMarque.ImageIndex = 0;
            this.bMarque.ListView = this.browseSD;
            this.bMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMarque.Text = "Marque";
            this.bMarque.Width = 90;
            // 
            // bModLib
            // 
            this.bModLib.AutoGt = true;
            this.bModLib.ChampSQL = "mod_libelle";
            this.bModLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bModLib.ColForeColor = System.Drawing.Color.Black;
            this.bModLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bModLib.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bModLib.IconPackImg = null;
            this.bModLib.ListView = this.browseSD;
            this.bModLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bModLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bModLib.Text = "Libellés modèles";
            this.bModLib.Width = 100;
            // 
            // bCritLib
            // 
            this.bCritLib.AutoGt = true;
            this.bCritLib.ChampSQL = "crit_libelle";
            this.bCritLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bCritLib.ColForeColor = System.Drawing.Color.Black;
            this.bCritLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCritLib.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCritLib.IconPackImg = null;
            this.bCritLib.ListView = this.browseSD;
            this.bCritLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCritLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCritLib.Text = "Libellés critères";
            this.bCritLib.Width = 100;
            // 
            // bCollect
            // 
            this.bCollect.AutoGt = true;
            this.bCollect.ChampSQL = "col_libelle";
            this.bCollect.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bCollect.ColForeColor = System.Drawing.Color.Black;
            this.bCollect.ColonneEdit = true;
            this.bCollect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCollect.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCollect.IconPackImg = null;
            this.bCollect.ListView = this.browseSD;
            this.bCollect.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCollect.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCollect.Text = "Collection";
            this.bCollect.Width = 80;
            // 
            // bSaison
            // 
            this.bSaison.AutoGt = true;
            this.bSaison.ChampSQL = "saison";
            this.bSaison.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bSaison.ColForeColor = System.Drawing.Color.Black;
            this.bSaison.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSaison.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSaison.IconPackImg = null;
            this.bSaison.ListView = this.browseSD;
            this.bSaison.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bSaison.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSaison.Text = "Saison";
            this.bSaison.Width = 50;
            // 
            // bSNormal
            // 
            this.bSNormal.BackColor = System.Drawing.Color.White;
            this.bSNormal.CadreColor = System.Drawing.Color.Black;
            this.bSNormal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSNormal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSNormal.IconPackImg = null;
            this.bSNormal.IconSize = 32;
            this.bSNormal.ImageIndex = 0;
            this.bSNormal.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSNormal.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSNormal.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bSlot
            // 
            this.bSlot.BackColor = System.Drawing.Color.White;
            this.bSlot.CadreColor = System.Drawing.Color.Black;
            this.bSlot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSlot.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSlot.IconPackImg = null;
            this.bSlot.IconSize = 32;
            this.bSlot.ImageIndex = 1;
            this.bSlot.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSlot.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSlot.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bSService
            // 
            this.bSService.BackColor = System.Drawing.Color.White;
            this.bSService.CadreColor = System.Drawing.Color.Black;
            this.bSService.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSService.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSService.IconPackImg = null;
            this.bSService.IconSize = 32;
            this.bSService.ImageIndex = 2;
            this.bSService.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSService.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSService.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bSRouge
            // 
            this.bSRouge.BackColor = System.Drawing.Color.White;
            this.bSRouge.CadreColor = System.Drawing.Color.Black;
            this.bSRouge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSRouge.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSRouge.IconPackImg = null;
            this.bSRouge.IconSize = 32;
            this.bSRouge.ImageIndex = 3;
            this.bSRouge.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSRouge.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSRouge.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bSVert
            // 
            this.bSVert.BackColor = System.Drawing.Color.White;
            this.bSVert.CadreColor = System.Drawing.Color.Black;
            this.bSVert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSVert.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSVert.IconPackImg = null;
            this.bSVert.IconSize = 32;
            this.bSVert.ImageIndex = 4;
            this.bSVert.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSVert.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSVert.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bSJaune
            // 
            this.bSJaune.BackColor = System.Drawing.Color.White;
            this.bSJaune.CadreColor = System.Drawing.Color.Black;
            this.bSJaune.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSJaune.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSJaune.IconPackImg = null;
            this.bSJaune.IconSize = 32;
            this.bSJaune.ImageIndex = 5;
            this.bSJaune.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSJaune.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSJaune.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bSBleu
            // 
            this.bSBleu.BackColor = System.Drawing.Color.White;
            this.bSBleu.CadreColor = System.Drawing.Color.Black;
            this.bSBleu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSBleu.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSBleu.IconPackImg = null;
            this.bSBleu.IconSize = 32;
            this.bSBleu.ImageIndex = 6;
            this.bSBleu.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSBleu.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSBleu.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bSVide
            // 
            this.bSVide.BackColor = System.Drawing.Color.White;
            this.bSVide.CadreColor = System.Drawing.Color.Black;
            this.bSVide.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSVide.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSVide.IconPackImg = null;
            this.bSVide.IconSize = 32;
            this.bSVide.ImageIndex = 7;
            this.bSVide.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSVide.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSVide.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bCodeRef
            // 
            this.bCodeRef.AutoGt = true;
            this.bCodeRef.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodeRef.ColForeColor = System.Drawing.Color.Black;
            this.bCodeRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodeRef.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCodeRef.IconPackImg = null;
            this.bCodeRef.ListView = this.browseSD;
            this.bCodeRef.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCodeRef.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // bDate
            // 
            this.bDate.AutoGt = true;
            this.bDate.ChampSQL = "r.date_cde";
            this.bDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate.ColForeColor = System.Drawing.Color.Black;
            this.bDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate.FormatChamp = ((DalvaFen.ColumnCasing)(5));
            this.bDate.IconPackImg = null;
            this.bDate.ListView = this.browse;
            this.bDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate.Text = "Dates ";
            this.bDate.Width = 120;
            // 
            // bCode
            // 
            this.bCode.AutoGt = true;
            this.bCode.ChampSQL = "r.no_si_entcdecli, r.code_ent, r.date_cde, r.typecommande, r.no_external";
            this.bCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.ColForeColor = System.Drawing.Color.Black;
            this.bCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCode.FormatChamp = ((DalvaFen.ColumnCasing)(13));
            this.bCode.IconPackImg = null;
            this.bCode.ListView = this.browse;
            this.bCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.Text = "Codes ";
            this.bCode.Width = 120;
            // 
            // bEtat
            // 
            this.bEtat.AutoGt = true;
            this.bEtat.ChampSQL = "r.etat";
            this.bEtat.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bEtat.ColForeColor = System.Drawing.Color.Black;
            this.bEtat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bEtat.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bEtat.FormatChamp = ((DalvaFen.ColumnCasing)(13));
            this.bEtat.IconPackImg = null;
            this.bEtat.ListView = this.browse;
            this.bEtat.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bEtat.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bEtat.Text = "Etats";
            this.bEtat.Width = 60;
            // 
            // bNom
            // 
            this.bNom.AutoGt = true;
            this.bNom.ChampSQL = "c.nom";
            this.bNom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.ColForeColor = System.Drawing.Color.Black;
            this.bNom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNom.IconPackImg = null;
            this.bNom.ListView = this.browse;
            this.bNom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.Text = "Noms";
            this.bNom.Width = 90;
            // 
            // bPrenom
            // 
            this.bPrenom.AutoGt = true;
            this.bPrenom.ChampSQL = "c.prenom";
            this.bPrenom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.ColForeColor = System.Drawing.Color.Black;
            this.bPrenom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPrenom.FormatChamp = ((DalvaFen.ColumnCasing)(4));
            this.bPrenom.IconPackImg = null;
            this.bPrenom.ListView = this.browse;
            this.bPrenom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPrenom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.Text = "Prénoms";
            this.bPrenom.Width = 90;
            // 
            // bMagasin
            // 
            this.bMagasin.AutoGt = true;
            this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ColForeColor = System.Drawing.Color.Black;
            this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasin.IconPackImg = null;
            this.bMagasin.ListView = this.browse;
            this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.Text = "Magasin";
            this.bMagasin.Width = 60;
            // 
            // bDateAnnul
            // 
            this.bDateAnnul.AutoGt = true;
            this.bDateAnnul.ChampSQL = "r.date_annulation";
            this.bDateAnnul.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateAnnul.ColForeColor = System.Drawing.Color.Black;
            this.bDateAnnul.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateAnnul.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDateAnnul.FormatChamp = ((DalvaFen.ColumnCasing)(5));
            this.bDateAnnul.IconPackImg = null;
            this.bDateAnnul.ListView = this.browse;
            this.bDateAnnul.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDateAnnul.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateAnnul.Text = "Date de validité";
            this.bDateAnnul.Width = 60;
            // 
            // vAnnule
            // 
            this.vAnnule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vAnnule.IconSize = 32;
            this.vAnnule.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vAnnule.ImageFromIconPack = "Annuler";
            this.vAnnule.Location = new System.Drawing.Point(420, 414);
            this.vAnnule.MultiLineLabel = true;
            this.vAnnule.Name = "vAnnule";
            this.vAnnule.Size = new System.Drawing.Size(90, 23);
            this.vAnnule.TabIndex = 6010;
            this.vAnnule.Text = "&Annulation";
            this.vToolTip.SetToolTip(this.vAnnule, "Annulation des réservations, devis et commandes clients");
            this.vAnnule.UseVisualStyleBackColor = true;
            this.vAnnule.Click += new System.EventHandler(this.vAnnule_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.ImageIndex = 0;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle2
            // 
            this.bStyle2.BackColor = System.Drawing.Color.White;
            this.bStyle2.CadreColor = System.Drawing.Color.Black;
            this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle2.IconPackImg = null;
            this.bStyle2.IconSize = 32;
            this.bStyle2.ImageIndex = 1;
            this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle3
            // 
            this.bStyle3.BackColor = System.Drawing.Color.White;
            this.bStyle3.CadreColor = System.Drawing.Color.Black;
            this.bStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle3.IconPackImg = null;
            this.bStyle3.IconSize = 32;
            this.bStyle3.ImageIndex = 2;
            this.bStyle3.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle3.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle3.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle4
            // 
            this.bStyle4.BackColor = System.Drawing.Color.White;
            this.bStyle4.CadreColor = System.Drawing.Color.Black;
            this.bStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle4.IconPackImg = null;
            this.bStyle4.IconSize = 32;
            this.bStyle4.ImageIndex = 3;
            this.bStyle4.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle4.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle4.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vEdition
            // 
            this.vEdition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vEdition.IconSize = 32;
            this.vEdition.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vEdition.ImageFromIconPack = "imprimer";
            this.vEdition.Location = new System.Drawing.Point(2584, 321);
            this.vEdition.MultiLineLabel = true;
            this.vEdition.Name = "vEdition";
            this.vEdition.Size = new System.Drawing.Size(66, 23);
            this.vEdition.TabIndex = 6012;
            this.vEdition.Text = "&Edition";
            this.vToolTip.SetToolTip(this.vEdition, "Impression des réservations...");
            this.vEdition.UseVisualStyleBackColor = true;
            this.vEdition.Click += new System.EventHandler(this.vEdition_Click);
            // 
            // bTag
            // 
            this.bTag.AutoGt = true;
            this.bTag.ChampSQL = "r.tag";
            this.bTag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTag.ColForeColor = System.Drawing.Color.Black;
            this.bTag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTag.FormatChamp = ((DalvaFen.ColumnCasing)(1));
            this.bTag.IconPackImg = null;
            this.bTag.ListView = this.browse;
            this.bTag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTag.Text = "Tag";
            this.bTag.Width = 90;
            // 
            // controlCode1
            // 
            this.controlCode1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.controlCode1.Champs = "code";
            this.controlCode1.ForceColor = false;
            this.controlCode1.KeepDisplay = false;
            this.controlCode1.Location = new System.Drawing.Point(8, 414);
            this.controlCode1.Name = "controlCode1";
            this.controlCode1.Size = new System.Drawing.Size(197, 20);
            this.controlCode1.SupportTransparency = false;
            this.controlCode1.TabIndex = 6014;
            this.controlCode1.TextInterieur = "Rechercher par codes...";
            this.vToolTip.SetToolTip(this.controlCode1, "");
            this.controlCode1.EvRechercheTerminee += new System.EventHandler<piu_GestionStock.EventArgsSelect>(this.controlCode1_EvRechercheTerminee);
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList2.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // bTaille
            // 
            this.bTaille.AutoGt = true;
            this.bTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTaille.ColForeColor = System.Drawing.Color.Black;
            this.bTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTaille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTaille.IconPackImg = null;
            this.bTaille.ListView = this.browseSD;
            this.bTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTaille.Text = "Taille";
            this.bTaille.Width = 60;
            // 
            // bQte
            // 
            this.bQte.AutoGt = true;
            this.bQte.ChampSQL = "sd.qte_cde - sd.qte_exp - sd.qte_annul";
            this.bQte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQte.ColForeColor = System.Drawing.Color.Black;
            this.bQte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bQte.FormatChamp = ((DalvaFen.ColumnCasing)(10));
            this.bQte.IconPackImg = null;
            this.bQte.ListView = this.browseSD;
            this.bQte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bQte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQte.Text = "Quantité";
            this.bQte.Width = 60;
            // 
            // bdateprevieu
            // 
            this.bdateprevieu.AutoGt = true;
            this.bdateprevieu.ChampSQL = "sd.date_pre";
            this.bdateprevieu.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bdateprevieu.ColForeColor = System.Drawing.Color.Black;
            this.bdateprevieu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bdateprevieu.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bdateprevieu.FormatChamp = ((DalvaFen.ColumnCasing)(5));
            this.bdateprevieu.IconPackImg = null;
            this.bdateprevieu.ListView = this.browseSD;
            this.bdateprevieu.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bdateprevieu.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bdateprevieu.Text = "Date prévisionnelle";
            this.bdateprevieu.Width = 90;
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButton1.IconSize = 32;
            this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButton1.ImageFromIconPack = "imprimer";
            this.vButton1.Location = new System.Drawing.Point(516, 414);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(66, 23);
            this.vButton1.TabIndex = 6015;
            this.vButton1.Text = "&Edition";
            this.vToolTip.SetToolTip(this.vButton1, "Impression des réservations...");
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // ListeReservation
            // 
            this.ClientSize = new System.Drawing.Size(768, 440);
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.vAnnule);
            this.Controls.Add(this.controlCode1);
            this.Intro = "Réservations d'articles";
            this.Name = "ListeReservation";
            this.Picture = "calendrier";
            this.Rights = ((IOLicence.CSTRights)(288));
            this.Text = "Réservations";
            this.vToolTip.SetToolTip(this, "");
            this.Controls.SetChildIndex(this.controlCode1, 0);
            this.Controls.SetChildIndex(this.vSeparator2, 0);
            this.Controls.SetChildIndex(this.vButtonClose, 0);
            this.Controls.SetChildIndex(this.vButtonSelect, 0);
            this.Controls.SetChildIndex(this.vLabelTxt, 0);
            this.Controls.SetChildIndex(this.vAnnule, 0);
            this.Controls.SetChildIndex(this.vPictureBox, 0);
            this.Controls.SetChildIndex(this.vSeparator1, 0);
            this.Controls.SetChildIndex(this.vSplitContainer1, 0);
            this.Controls.SetChildIndex(this.vButton1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.vTabControlSD.ResumeLayout(false);
            this.vTabPageMainSD.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Columns of the master browse. bCode carries five SQL fields that FormatNum combines into
        /// one displayed number.
        /// </summary>
        private Browse.BrowseColumnHeader bCode;
        private Browse.BrowseColumnHeader bDate;
        private Browse.BrowseColumnHeader bEtat;
        private Browse.BrowseColumnHeader bNom;
        private Browse.BrowseColumnHeader bPrenom;
        private Browse.BrowseColumnHeader bMagasin;
        private Browse.BrowseColumnHeader bDateAnnul;
        private VegaControl.VButton vAnnule;
        /// <summary>
        /// Order-type icons for the master browse, filled in the constructor.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        private Listes.BStyle bStyle1;
        private Listes.BStyle bStyle2;
        private Listes.BStyle bStyle3;
        private Listes.BStyle bStyle4;
        private VegaControl.VButton vEdition;
        private Browse.BrowseColumnHeader bTag;
        /// <summary>
        /// Code search box whose finished search drives controlCode1_EvRechercheTerminee.
        /// </summary>
        private LectureCodeBarres.ControlCode controlCode1;
        /// <summary>
        /// Icons for the detail browse, filled in the constructor.
        /// </summary>
        private System.Windows.Forms.ImageList imageList2;
        /// <summary>
        /// Columns of the detail browse; several get their format from AutoFormat.ForceFormat in
        /// the constructor.
        /// </summary>
        private Browse.BrowseColumnHeader bModele;
        private Browse.BrowseColumnHeader bRfs;
        private Browse.BrowseColumnHeader bMarque;
        private Browse.BrowseColumnHeader bModLib;
        private Browse.BrowseColumnHeader bCritLib;
        private Browse.BrowseColumnHeader bCollect;
        private Browse.BrowseColumnHeader bSaison;
        private Browse.BrowseColumnHeader bCategorie1;
        private Browse.BrowseColumnHeader bCategorie2;
        private Browse.BrowseColumnHeader bCategorie3;
        private Browse.BrowseColumnHeader bCategorie4;
        /// <summary>
        /// Detail styles whose ImageIndex 0 to 7 follow the order in which imageList2 is filled.
        /// </summary>
        private Listes.BStyle bSNormal;
        private Listes.BStyle bSlot;
        private Listes.BStyle bSService;
        private Listes.BStyle bSRouge;
        private Listes.BStyle bSVert;
        private Listes.BStyle bSJaune;
        private Listes.BStyle bSBleu;
        private Listes.BStyle bSVide;
        /// <summary>
        /// The three tag columns whose cells IconTypeModele decorates as cells 0, 1 and 2.
        /// </summary>
        private Browse.BrowseColumnHeader bTagStock;
        private Browse.BrowseColumnHeader bTagCde;
        private Browse.BrowseColumnHeader bTagSTM;
        private Browse.BrowseColumnHeader bCodeRef;
        private Browse.BrowseColumnHeader bTaille;
        /// <summary>
        /// Shows the remaining quantity: ordered minus shipped minus cancelled.
        /// </summary>
        private Browse.BrowseColumnHeader bQte;
        private Browse.BrowseColumnHeader bdateprevieu;
        /// <summary>
        /// Second print button, handled by vButton1_Click.
        /// </summary>
        private VegaControl.VButton vButton1;

        #endregion
    }
}
