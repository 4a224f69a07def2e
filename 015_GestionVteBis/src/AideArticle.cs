/*
 * A modal dialog for picking an article barcode. The user picks a model in the vModele grid. The
 * vTaille grid then lists that model's sizes and barcodes for the form's store, and the lower
 * panel lists stock, order, sale and order-date lines per store. The lower panel is drawn either
 * by bStockCde, whose rows FormatStockMagasin regroups into blocks per store, or by bCdeVteStock
 * when replication filters stores. The seven-argument constructor must chain through the
 * parameterless one and then set _Init. Checkbox handlers only replay the model selection once
 * _Init is true. vSelect stores the chosen barcode in Ret and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Listes;
using VegaControl;
using Browse;
using Filters;
using Filters.Extractor;
using LienSGBDM;
using static piu_GestionStock.QueVeuxTu;
using DalvaFen;
using RepGestionSQL;
using LoadResources;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using AvSaisie.Lieur;
using DesignProgress;
using Parametre;

namespace GestionVteBis
{
    public class AideArticle : ObnoTor.VForm
    {
        /// <summary>
        /// Sale date. It feeds the promotional price column and the price-list validity clause
        /// added after each model-list generation. It stays MinValue unless the seven-argument
        /// constructor runs.
        /// </summary>
        private DateTime _Date_Vte = DateTime.MinValue;
        private string _No_Monnaies = "";
        /// <summary>
        /// Store id. It restricts the size grid's article join, highlights this store's block in
        /// the stock grid, narrows rechermodele and is parsed as Int64 when the form loads.
        /// </summary>
        private string _No_Magasin = "";

        /// <summary>
        /// The first flag is the initial state of vAfficher. The other three choose which of the
        /// sale, order and order-date rows FormatStockMagasin adds to the list; the stock row is
        /// always added.
        /// </summary>
        private bool _ListeDesMagasin;
        private bool _LigneCommande;
        private bool _LigneDateCommande;
        private bool _LigneVte;
        /// <summary>
        /// Running totals for the store block currently being filled. They are reset whenever
        /// FormatStockMagasin meets a new store id.
        /// </summary>
        private int _TotalStock = 0;
        private int _TotalCde = 0;
        /// <summary>
        /// Store id of the previous row seen by FormatStockMagasin. An empty value forces the next
        /// row to open a new block, so it is cleared before every generation.
        /// </summary>
        private string _OldMagasin = "";
        /// <summary>
        /// Size id of the last row grouped by AddToTree. The value -1 means no group is open yet.
        /// </summary>
        private int _notaille = -1;
        /// <summary>
        /// Barcode returned to the caller. It is set only when vSelect is used with a valid size
        /// row.
        /// </summary>
        public string Ret = "";
        /// <summary>
        /// The four rows of the current store block. They live across callbacks so that later
        /// reader rows of the same store write into them.
        /// </summary>
        private BListViewItem _iStock;
        private BListViewItem _iCde;
        private BListViewItem _iDate;
        private BListViewItem _iVte;
        private int _TotalVte = 0;
        /// <summary>
        /// First vTaille row of the current size group. Later rows with the same size id are
        /// re-parented under it.
        /// </summary>
        private BListViewItem branche;
        private AvSaisie.Lieur.GenericLieurFiche _GenericLieurFiche;
        /// <summary>
        /// Chosen once in the constructor. True selects bCdeVteStock for the lower panel, false
        /// selects bStockCde.
        /// </summary>
        private bool _RepFiltreMagasin;
        /// <summary>
        /// Ordinals of the flag and artstock columns, read on the first row IconTypeModele sees and
        /// then kept for the life of the form.
        /// </summary>
        private int _Pos1 = -1;
        private int _Pos2 = -1;
        /// <summary>
        /// Stays false until the seven-argument constructor finishes. Its checkbox assignments
        /// therefore fire UpdateListe without reloading anything.
        /// </summary>
        private bool _Init;
        private bool Cde
        {
            get { return true; }
        }

        private System.ComponentModel.IContainer components = null;
        private VegaControl.VSplitContainer vSplitContainer1;
        private VegaControl.VSplitContainer vSplitContainer2;
        private Browse.Browse vModele;
        private Browse.BrowseColumnHeader bModele;
        private Browse.BrowseColumnHeader bMarque;
        private Browse.BrowseColumnHeader bRfs;
        private Browse.BrowseColumnHeader bCategorie1;
        private Browse.BrowseColumnHeader bCategorie2;
        private Browse.BrowseColumnHeader bCategorie3;
        private Browse.BrowseColumnHeader bCategorie4;
        private Browse.BrowseColumnHeader bSaison;
        private Browse.BrowseColumnHeader bCollection;
        private Browse.BrowseColumnHeader bLibModele;
        private Browse.BrowseColumnHeader bLibCritere;
        private Browse.Browse vTaille;
        private Browse.BrowseColumnHeader bLibTaille;
        private Browse.BrowseColumnHeader bCode;
        private Browse.BrowseColumnHeader bPv;
        private Browse.BrowseColumnHeader bPvs;
        private Browse.BrowseColumnHeader bStock;
        private Browse.Browse bStockCde;
        private BrowseCdeVteStock bCdeVteStock;
        private Browse.BrowseColumnHeader bMagasin;
        private Browse.BrowseColumnHeader bTotal;
        private Browse.BrowseColumnHeader btype;
        private Browse.BrowseColumnHeader bMagasinBis;
        private Browse.BrowseColumnHeader bTotalBis;
        private Browse.BrowseColumnHeader btypeBis;
        private Listes.BStyle SMagasin1;
        private Listes.BStyle bStyle1;
        private Listes.BStyle bStyle2;
        private VegaControl.Templates.VButtonTemplate vAnnule;
        private VegaControl.Templates.VButtonTemplate vSelect;
        private LectureCodeBarres.ControlCode rechercode;
        private LienSGBDM.UIs.FileSchema filecode;
        private VegaControl.VSeparator vSeparator2;
        private ImageList imageList1;
        private Listes.BStyle bSNormal;
        private Listes.BStyle bSLot;
        private Listes.BStyle bSService;
        private Listes.BStyle bSRouge;
        private Listes.BStyle bSVert;
        private Listes.BStyle bSJaune;
        private Listes.BStyle bSBleu;
        private Listes.BStyle bSVide;
        private Browse.BrowseColumnHeader bTagStock;
        private ImageList imageList2;
        private BStyle bStyle3;
        private BStyle bStyle4;
        private BStyle bStyle5;
        private BStyle bStyle6;
        private BrowseColumnHeader bDateDispo;
        private VCheckBox Vcde;
        private VCheckBox vdetecde;
        private VCheckBox vVte;
        private BStyle bStyle7;
        private VLabel vLabel1;
        private VCheckBox vAfficher;
        private BrowseColumnHeader bReservation;
        private BrowseColumnHeader bPVHT;
        private BrowseColumnHeader bCodeRef;

        public AideArticle()
        {
            InitializeComponent();
            // Replication filtering applies only on a node that is not the master. In that case
            // bStockCde is hidden, and the shared Magasin, Type and Total headers are pointed at
            // bCdeVteStock.
            _RepFiltreMagasin = LienSGBDM.SGBDM.Replicateur.CurrentService.RepFiltreMagasin && !LienSGBDM.SGBDM.Replicateur.CurrentService.IsMasterRep;
            if (_RepFiltreMagasin)
            {
                bStockCde.Visible = false;
                bMagasin.ListView = bCdeVteStock;
                btype.ListView = bCdeVteStock;
                bTotal.ListView = bCdeVteStock;
                bCdeVteStock.Columns.AddRange(new BrowseColumnHeader[] { bMagasinBis, btypeBis, bTotalBis });
                AutoFormat.ForceFormat(bMagasinBis, FormatHeaderType.Libelle, "m");
                btypeBis.procStyle = new DalvaFen.ProcedureFormatage.PTransform(btypeTransforme);
                bCdeVteStock.BeginUpdate();
                try
                {
                    // Adds NombreMaxTaille blank, unsorted columns after Magasin, Type and Total;
                    // for example, 12 gives 15 columns. The try/finally always calls EndUpdate,
                    // even if an add throws.
                    for (int i = 0; i < Parametre.CurrentUser.Params.LocalComportement.NombreMaxTaille; i++)
                    {
                        var head = new BColumnHeader();
                        head.AutoTrie = false;
                        bCdeVteStock.Columns.Add(head);
                    }
                }
                finally
                {
                    bCdeVteStock.EndUpdate();
                }
            }
            else
            {
                bCdeVteStock.Visible = false;
                bMagasin.ListView = bStockCde;
                btype.ListView = bStockCde;
                bTotal.ListView = bStockCde;
                bStockCde.Columns.AddRange(new BrowseColumnHeader[] { bMagasin, btype, bTotal });
                AutoFormat.ForceFormat(bMagasin, FormatHeaderType.Libelle, "m");
                // FormatStockMagasin runs for each fetched row and rebuilds the flat result into
                // per-store blocks.
                bStockCde.procGT = new PTransformeGT(FormatStockMagasin);
                btype.procStyle = new DalvaFen.ProcedureFormatage.PTransform(btypeTransforme);
            }

            AutoFormat.ForceFormat(bCategorie1, FormatHeaderType.Category1, "c1");
            AutoFormat.ForceFormat(bCategorie2, FormatHeaderType.Category2, "c2");
            AutoFormat.ForceFormat(bCategorie3, FormatHeaderType.Category3, "c3");
            AutoFormat.ForceFormat(bCategorie4, FormatHeaderType.Category4, "c4");
            AutoFormat.ForceFormat(bRfs, FormatHeaderType.RFS, "rfs");
            AutoFormat.ForceFormat(bSaison, FormatHeaderType.Season, "s");
            AutoFormat.ForceFormat(bLibTaille, FormatHeaderType.SizeName, "l");
            AutoFormat.ForceFormat(bLibModele, FormatHeaderType.ModelName, "m");
            AutoFormat.ForceFormat(bLibCritere, FormatHeaderType.Criterion, "c");
            AutoFormat.ForceFormat(bCodeRef, FormatHeaderType.ReferenceCode, "m", "c");
            AutoFormat.ForceFormat(bCollection, FormatHeaderType.Collection, "col");
            AutoFormat.ForceFormat(bMarque, FormatHeaderType.Brand, "mf");
            AutoFormat.ForceFormat(bModele, FormatHeaderType.ModelCode, "m", "n1", "n2", "n3", "n4");
            AutoFormat.ForceFormat(bCodeRef, FormatHeaderType.ReferenceCode, "m", "c");
            AutoFormat.ForceFormat(bPv, FormatHeaderType.PriceUnitRetail, "a", "mag");
            // The price becomes a qteachat expression over the model unit and tailleenvente,
            // paired with the store's currency symbol. bPVHT does the same with a.pvaht.
            bPv.ChampSQL = "qteachat(mo.unite, a.pva, mo.tailleenvente, unitepv(mo.unite) :: integer),  mag.t_symbole";
            AutoFormat.ForceFormat(bPVHT, FormatHeaderType.PriceUnitRetail, "a", "mag");
            bPVHT.ChampSQL = "qteachat(mo.unite, a.pvaht, mo.tailleenvente, unitepv(mo.unite) :: integer),  mag.t_symbole";
            bPVHT.Text = LoadPack.Translate("PV.HT");
            AutoFormat.ForceFormat(bPvs, FormatHeaderType.PriceCurrency, "mag");
            // Promotional price evaluated with today's date. The seven-argument constructor
            // rewrites it with _Date_Vte.
            bPvs.ChampSQL = String.Format("(SELECT returnsolde(a.no_article, '{0}' :: date, true, true, false, true, '')), mag.t_symbole", StringSQL.FormatSQLDate(DateTime.Now));

            bStock.procStyle = new DalvaFen.ProcedureFormatage.PTransform(DalvaFen.ProcedureFormatage.PSaisieMetrique);
            bReservation.procStyle = new DalvaFen.ProcedureFormatage.PTransform(DalvaFen.ProcedureFormatage.PSaisieMetrique);
            vModele.ActiveFocus = true;
            // AddToTree groups the barcodes of one size under a single tree branch as vTaille
            // loads.
            vTaille.procGT = new PTransformeGT(AddToTree);

            // The stock-tag column shows no text; its icon comes from the Apparence set in
            // IconTypeModele.
            bTagStock.procStyle = new DalvaFen.ProcedureFormatage.PTransform(_TransformTag);

            _GenericLieurFiche = new GenericLieurFiche(vModele);

            // The image order matches the ImageIndex 0–7 of bSNormal through bSVide. The Apparence
            // values used in this file line up with StyleCase positions offset by two; for
            // example, 6 picks bSVert, whose image is StockIdealModT2, the "with stock" icon in
            // the tooltip.
            imageList1.Images.Add(LoadPack.Images("ModNormal"));
            imageList1.Images.Add(LoadPack.Images("ModLot"));
            imageList1.Images.Add(LoadPack.Images("ModService"));
            imageList1.Images.Add(LoadPack.Images("StockIdealModT1"));
            imageList1.Images.Add(LoadPack.Images("StockIdealModT2"));
            imageList1.Images.Add(LoadPack.Images("StockIdealModT3"));
            imageList1.Images.Add(LoadPack.Images("StockIdealModT4"));
            imageList1.Images.Add(LoadPack.Images("vide"));

            bTagStock.InfoToolTip = LoadPack.Translate("Marque les modèles en stock\n?IMG<vide> Modèle sans stock\n?IMG<StockIdealModT2> Modèle avec du stock\n?IMG<StockIdealModT1> Modèle en stock négatif");
            vModele.procGT = new PTransformeGT(IconTypeModele);
            // Quarantined models are excluded here and again in UpdateIU.
            vModele.CurrentFilter.RestrictQuarantines = true;
            bModele.InfoToolTip = LoadPack.Translate("Modèles\n?IMG<ModNormal> Modèles normaux\n?IMG<ModLot> Lots\n?IMG<ModService> Services");
            bLibTaille.InfoToolTip = ListeAvecBouton.ChampsGrille.InfoBulleBase;

            // These images are indexed 0–4 by bStyle3 through bStyle7, which AddToTree picks for
            // size availability.
            imageList2.Images.Add(LoadPack.Images("ErreurJournee"));
            imageList2.Images.Add(LoadPack.Images("PeutEtreDispo32"));
            imageList2.Images.Add(LoadPack.Images("NonDispo32"));
            imageList2.Images.Add(LoadPack.Images("PeuDispo32"));
            imageList2.Images.Add(LoadPack.Images("Dispo32"));

            vModele.OrderDefault[0] = "16;0;20;-1;" +
                                      "1;80;0;" +
                                      "6;70;-1;7;70;-1;8;70;-1;9;0;-1;10;0;-1;11;70;-1;12;70;-1;13;70;-1;14;80;-1;15;70;-1;2;0;-1;3;0;-1;4;0;-1;5;0;-1;";
            vModele.OrderDefault[1] = "16;0;20;-1;" +
                                      "1;80;0;" +
                                      "6;70;-1;7;70;-1;8;70;-1;9;0;-1;10;0;-1;11;70;-1;12;70;-1;13;70;-1;14;80;-1;15;70;-1;2;0;-1;3;0;-1;4;0;-1;5;0;-1;";

            // Uses 0 as the model reference until a model is selected, the same value the
            // deselected branch restores.
            bStockCde.SqlWhereGT = String.Format("c.no_critmod = '{0}'", 0);
            bStockCde.SqlAddWhere = string.Format("a.no_critmod ='{0}' AND m.quarantaine = 0", 0);
            bStockCde.DesActiveFiltre = Parametre.CurrentUser.Params.GetBool("ParamsFiltreMag");

            bStockCde.CurrentFilter.IncludeAll("MvtMagasinEmetteur");
            bStockCde.CurrentFilter.IncludeAll("MvtMagasinRecepteur");
            bStockCde.CurrentFilter.ExcludeId.AddRange(new[] { "MvtMagasinEmetteur", "MvtMagasinRecepteur" });
        }

        private string _TransformTag(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
        {
            return "";
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so every control exists before the fields
        /// and checkboxes are set. Setting the checkboxes fires their handlers, but they do not
        /// reload because _Init is still false.
        /// </summary>
        public AideArticle(bool ListeDesMagasin, bool LigneCommande, bool LigneDateCommande, bool LigneVte, DateTime Date_Vte, string No_Monnaies, string No_Magasin) : this()
        {
            _ListeDesMagasin = ListeDesMagasin;
            _LigneCommande = LigneCommande;
            _LigneDateCommande = LigneDateCommande;
            _LigneVte = LigneVte;
            _Date_Vte = Date_Vte;
            _No_Monnaies = No_Monnaies;
            _No_Magasin = No_Magasin;
            // Replaces the today-based promotional price with one evaluated on the sale date.
            bPvs.ChampSQL = String.Format("(SELECT returnsolde(a.no_article, '{0}' :: date, true, true, false, true, '')), mag.t_symbole", StringSQL.FormatSQLDate(_Date_Vte));
            bCdeVteStock.SetOptions(_LigneCommande, _LigneDateCommande, _LigneVte, false);
            vVte.Checked = LigneVte;
            Vcde.Checked = LigneCommande;
            vdetecde.Checked = LigneDateCommande;
            vAfficher.Checked = _ListeDesMagasin;
            _Init = true;
        }

        /// <summary>
        /// Runs once per model row as vModele loads and styles the row just appended. The
        /// model-type bits pick the icon in the model column, and the sign of artstock picks the
        /// stock icon.
        /// </summary>
        private void IconTypeModele(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
        {
            // The row just added for this reader row is always the last one in the list.
            BListViewItem lastItem = items[items.Count - 1];
            // Column ordinals are looked up once; every later call reuses them.
            if (_Pos1 == -1)
            {
                _Pos1 = Reader.GetOrdinal("flag");
                _Pos2 = Reader.GetOrdinal("artstock");
            }

            // Only the low four bits of flag give the model type; for example, a flag of 35 gives
            // 35 & 15 = 3. Types not listed keep their default style.
            switch ((TypeModeles)(Reader.GetInt32(_Pos1) & 15))
            {
                case TypeModeles.Normal:
                    lastItem.data[1].Apparence = 2;
                    break;

                case TypeModeles.Lot:
                    lastItem.data[1].Apparence = 3;
                    break;

                case TypeModeles.Service:
                    lastItem.data[1].Apparence = 4;
                    break;
            }

            // Positive stock gives 6, negative gives 5 and zero gives 9. These match the green,
            // red and empty icons in the bTagStock tooltip.
            if (Reader.GetInt32(_Pos2) > 0)
            {
                lastItem.data[0].Apparence = 6;
            }
            else if (Reader.GetInt32(_Pos2) < 0)
            {
                lastItem.data[0].Apparence = 5;
            }
            else
            {
                lastItem.data[0].Apparence = 9;
            }
        }

        /// <summary>
        /// Skipped in the designer. Otherwise it refreshes the highlight color of the form's own
        /// store from the theme and reapplies the quarantine restriction.
        /// </summary>
        public override void UpdateIU(UserConfort UserConfort)
        {
            if (Params.DesignMode)
                return;
            base.UpdateIU(UserConfort);

            SMagasin1.ForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant1;
            vModele.CurrentFilter.RestrictQuarantines = true;
        }

        /// <summary>
        /// Central refresh, also replayed by UpdateListe. With a valid model it reloads the lower
        /// panel, when shown, and the size grid for that model. Without one it resets both to the
        /// placeholder reference 0.
        /// </summary>
        private void vModele_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Concerne la liste des magasins
            if (vModele.SelectValide())
            {
                // Totals and the previous store id are cleared so the reload starts a fresh first
                // block.
                if (vAfficher.Checked)
                {
                    _OldMagasin = "";
                    _TotalStock = 0;
                    _TotalCde = 0;
                    _TotalVte = 0;

                    if (_RepFiltreMagasin)
                    {
                        // An empty model reference empties the replication grid instead of
                        // reloading it.
                        if (vModele.ChampDeReference.ToString() != "")
                        {
                            bCdeVteStock.Reload(vModele.ChampDeReference.ToString());
                        }
                        else
                        {
                            bCdeVteStock.Items.Clear();
                        }

                    }
                    else
                    {
                        // The size-column header query and the row query both use the selected
                        // model and must both be set before GeneListe.
                        bStockCde.SqlWhereGT = String.Format("c.no_critmod = '{0}'", vModele.ChampDeReference);
                        bStockCde.SqlAddWhere = string.Format("a.no_critmod ='{0}' AND m.quarantaine = 0", vModele.ChampDeReference);
                        bStockCde.GeneListe();
                    }
                }

                // Starting from critcode with LEFT JOINs lists every size and barcode of the
                // model. Sizes with no article row in _No_Magasin still appear, with empty stock
                // and prices.
                vTaille.SqlAddTable = string.Format(@"critcode AS cc " +
                                                     "LEFT JOIN code AS c ON(cc.no_code = c.no_code) " +
                                                     "LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND cc.no_libtaille = a.no_libtaille AND a.no_magasin = '{0}') " +
                                                     "LEFT JOIN libtaille AS l ON(l.no_libtaille = cc.no_libtaille) " +
                                                     "LEFT JOIN magasin AS mag ON(mag.no_magasin = a.no_magasin) " +
                                                     "LEFT JOIN critmod AS cr ON(cr.no_critmod = cc.no_critmod) " +
                                                     "LEFT JOIN dispotaille AS dp ON(dp.no_libtaille = cc.no_libtaille AND dp.no_critmod = cc.no_critmod) " +
                                                     "LEFT JOIN modele AS mo ON(mo.no_modele = cr.no_modele) ", _No_Magasin);
                vTaille.SqlAddWhere = string.Format(@"cc.no_critmod ='{0}'", vModele.ChampDeReference);
                vTaille.GeneListe();
            }
            else
            {
                // No valid selection: the lower grid and the size grid are regenerated against
                // reference 0.
                if (vAfficher.Checked)
                {
                    _OldMagasin = "";
                    _TotalStock = 0;
                    _TotalCde = 0;
                    _TotalVte = 0;
                    if (_RepFiltreMagasin)
                    {
                        bCdeVteStock.Items.Clear();
                    }
                    else
                    {
                        bStockCde.SqlWhereGT = String.Format("c.no_critmod = '{0}'", 0);
                        bStockCde.SqlAddWhere = string.Format("a.no_critmod ='{0}' AND m.quarantaine = 0", 0);
                        bStockCde.GeneListe();
                    }
                   
                }

                vTaille.SqlAddTable = string.Format(@"critcode AS cc " +
                                                     "LEFT JOIN code AS c ON(cc.no_code = c.no_code) " +
                                                     "LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND cc.no_libtaille = a.no_libtaille AND a.no_magasin ='{0}') " +
                                                     "LEFT JOIN libtaille AS l ON(l.no_libtaille = cc.no_libtaille) " +
                                                     "LEFT JOIN magasin AS mag ON(mag.no_magasin = a.no_magasin) " +
                                                     "LEFT JOIN critmod AS cr ON(cr.no_critmod = cc.no_critmod) " +
                                                     "LEFT JOIN dispotaille AS dp ON(dp.no_libtaille = l.no_libtaille AND dp.no_critmod = cc.no_critmod) " +
                                                     "LEFT JOIN modele AS mo ON(mo.no_modele = cr.no_modele) ", _No_Magasin);
                vTaille.SqlAddWhere = string.Format(@"cc.no_critmod ='{0}'", 0);
                vTaille.GeneListe();
            }
        }

        /// <summary>
        /// Rows arrive ordered by store. The first row of a new store opens a block of sale, stock,
        /// order and date rows; the stock row is always listed, the others only when their flag is
        /// set. Each row then writes its size's quantities into the cell at ordre + 2 and adds them
        /// to the block totals.
        /// </summary>
        private void FormatStockMagasin(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
        {


            string No_Magasin = Convert.ToString(Reader.GetValue(Reader.GetOrdinal("no_magasin")));
            if (No_Magasin != _OldMagasin)
            {
                // Drops the last row in the list, the one added for this reader row; the block
                // built below takes its place.
                items.RemoveAt(items.Count - 1);
                // One cell more than the columns: the last cell carries the store id.
                _iVte = new BListViewItem(bStockCde.Columns.Count + 1);
                // All four rows are built even when not listed, so the updates below can write to
                // them unconditionally.
                if (_LigneVte)
                {
                    items.Add(_iVte);
                }
                // The first five reader values feed the Magasin column; the second cell holds the
                // line type shown by btypeTransforme.
                _iVte.data[0].donnee = new object[] { Reader.GetValue(0), Reader.GetValue(1), Reader.GetValue(2), Reader.GetValue(3), Reader.GetValue(4) };
                _iVte.data[1].donnee = new object[] { Typeligne.Vente };
                _iVte.data[_iVte.data.Length - 1].donnee = No_Magasin;

                _iStock = new BListViewItem(bStockCde.Columns.Count + 1);
                items.Add(_iStock);
                _iStock.data[0].donnee = new object[] { Reader.GetValue(0), Reader.GetValue(1), Reader.GetValue(2), Reader.GetValue(3), Reader.GetValue(4) };
                _iStock.data[1].donnee = new object[] { Typeligne.Stock };
                _iStock.data[_iStock.data.Length - 1].donnee = No_Magasin;

                _iCde = new BListViewItem(bStockCde.Columns.Count + 1);
                if (_LigneCommande)
                {
                    items.Add(_iCde);
                }
                _iCde.data[0].donnee = new object[] { Reader.GetValue(0), Reader.GetValue(1), Reader.GetValue(2), Reader.GetValue(3), Reader.GetValue(4) };
                _iCde.data[1].donnee = new object[] { Typeligne.Cde };
                _iCde.data[_iCde.data.Length - 1].donnee = No_Magasin;

                _iDate = new BListViewItem(bStockCde.Columns.Count + 1);
                if (_LigneDateCommande)
                {
                    items.Add(_iDate);
                }
                _iDate.data[0].donnee = new object[] { Reader.GetValue(0), Reader.GetValue(1), Reader.GetValue(2), Reader.GetValue(3), Reader.GetValue(4) };
                _iDate.data[1].donnee = new object[] { Typeligne.Date };
                _iDate.data[_iCde.data.Length - 1].donnee = No_Magasin;

                // Totals restart at zero for every new store.
                _TotalStock = 0;
                _TotalCde = 0;
                _TotalVte = 0;
            }

            int qteStock = Reader.GetInt32(Reader.GetOrdinal("vente"));
            int qteVente = Reader.GetInt32(Reader.GetOrdinal("stock"));
            int qteCde = Reader.GetInt32(Reader.GetOrdinal("cde"));

            // The stock row total adds the stock column of each size row; for example, 3 then 2
            // give 5.
            _TotalVte += qteStock;
            _TotalStock += qteVente;
            _TotalCde += qteCde;
            _iVte.data[2].donnee = _TotalVte;
            _iStock.data[2].donnee = _TotalStock;
            _iCde.data[2].donnee = _TotalCde;
            // A size with ordre 1 lands in cell 3, just after the Magasin, Type and Total cells.
            int _pos = Reader.GetInt32(Reader.GetOrdinal("ordre")) + 2;
            _iVte.data[_pos].donnee = new object[] { Typeligne.Vente, qteStock };
            _iStock.data[_pos].donnee = new object[] { Typeligne.Stock, qteVente };
            _iCde.data[_pos].donnee = new object[] { Typeligne.Cde, qteCde };
            _iDate.data[_pos].donnee = new object[] { Typeligne.Date, Reader.GetDateTime(Reader.GetOrdinal("date1er")) };

            // The form's own store is highlighted in every cell. Apparence 2 picks SMagasin1, the
            // only style of this grid, whose color UpdateIU takes from the theme.
            if (_No_Magasin == No_Magasin)
            {
                for (int i = 0; i < _iStock.data.Length; i++)
                {
                    _iVte.data[i].Apparence = 2;
                    _iStock.data[i].Apparence = 2;
                    _iCde.data[i].Apparence = 2;
                    _iDate.data[i].Apparence = 2;
                }

            }

            _OldMagasin = No_Magasin;
        }

        /// <summary>
        /// Reader[0] is the Typeligne stored in the second cell, and its enum description becomes
        /// the Type text.
        /// </summary>
        private string btypeTransforme(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
        {
            return EnumDescription.ReturnDescription((Typeligne)Reader[0]);
        }

        /// <summary>
        /// Every size column that bStockCde adds is formatted through tailleTransforme.
        /// </summary>
        private void bStockCde_AvantAddColonneTaille(object sender, BrowseEventColonnneTaille e)
        {
            e.ColonneTaille.procStyle = new DalvaFen.ProcedureFormatage.PTransform(tailleTransforme);
            e.ColonneTaille.FormatChamp = ColumnCasing.Format;
        }

        /// <summary>
        /// Each size cell holds {Typeligne, value}. Date lines are shown as dates; stock, order and
        /// sale lines are shown as integers. Any other type gives empty text.
        /// </summary>
        private string tailleTransforme(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
        {
            switch ((Typeligne)Reader[0])
            {
                case Typeligne.Date:
                    return BListView.ReturnDate(Reader[1]);

                case Typeligne.Stock:
                case Typeligne.Cde:
                case Typeligne.Vente:
                    return BListView.ReturnEntier(Reader[1]);
            }
            return "";
        }

        /// <summary>
        /// Runs once per vTaille row. Rows are ordered by l.ordre, c.type and c.code, so the
        /// barcodes of one size arrive together. The first row of a size becomes the branch, and
        /// later ones are nested under it with every cell but the barcode blanked.
        /// </summary>
        private void AddToTree(IDataReader Reader, int Pos, BrowseColumnHeader[] Columns, BListViewItemCollection ItemsColl, BListViewItem Item)
        {
            // The type-1 and type-2 row colors are reread from the theme on each row.
            bStyle1.ForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant2;
            bStyle2.ForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant3;

            int Type = Reader.GetInt32(Reader.GetOrdinal("type"));
            switch (Type)
            {
                case 1:
                    for (int i = 0; i < vTaille.Columns.Count; i++)
                    {
                        ItemsColl[ItemsColl.Count - 1].data[i].Apparence = 2;
                    }
                    break;

                case 2:
                    for (int i = 0; i < vTaille.Columns.Count; i++)
                    {
                        ItemsColl[ItemsColl.Count - 1].data[i].Apparence = 3;
                    }
                    break;
            }

            // One row or none means a new generation has started, so the first size always opens a
            // branch.
            if (ItemsColl.Count <= 1)
                _notaille = -1;

            // Availability icons need both the user's ADispo setting and the model's t_dispo. A
            // null dispo gets Apparence 4; otherwise the Dispo value is added to 6.
            bool t_dispo = false;
            if (Parametre.CurrentUser.Params.LocalComportement.ADispo)
                t_dispo = Reader.GetBoolean(Reader.GetOrdinal("t_dispo"));

            if (t_dispo)
            {
                int i = Reader.GetOrdinal("dispo");
                if (Reader.IsDBNull(i))
                    ItemsColl[ItemsColl.Count - 1].data[bLibTaille.Index].Apparence = 4;
                else
                {
                    ListeAvecBouton.ChampsGrille DisponnibiliteData = new ListeAvecBouton.ChampsGrille(Reader);
                    ItemsColl[ItemsColl.Count - 1].data[bLibTaille.Index].Apparence = 6 + DisponnibiliteData.Dispo;
                    ItemsColl[ItemsColl.Count - 1].data[bLibTaille.Index].Tag = ListeAvecBouton.ChampsGrille.InfoBulle(DisponnibiliteData);
                }
            }


            int No_LibTaille = Reader.GetInt32(Reader.GetOrdinal("no_libtaille"));
            if (_notaille != No_LibTaille)
            {
                _notaille = No_LibTaille;
                branche = ItemsColl[ItemsColl.Count - 1];
                branche.CloseTree();
            }
            else
            {
                BListViewItem current = ItemsColl[ItemsColl.Count - 1];
                for (int pos = 0; pos < vTaille.Columns.Count; pos++)
                {
                    // Column 1 is bCode, the tree column, so the nested row keeps only its
                    // barcode.
                    if (pos != 1)
                        ItemsColl[ItemsColl.Count - 1].data[pos].donnee = null;
                }

                // Removing and re-adding the row moves it from top level to a child of branche.
                ItemsColl.RemoveTree(current);
                ItemsColl.AddTree(current, branche);
            }
        }

        private void vAnnule_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// OK and Ret are set only for a valid size row. The form always closes, so an invalid
        /// selection leaves Ret unchanged.
        /// </summary>
        private void vSelect_Click(object sender, EventArgs e)
        {
            if (vTaille.SelectValide())
            {
                this.DialogResult = DialogResult.OK;
                // The bCode cell holds the c.code text, which becomes the returned barcode.
                Ret = (string)vTaille.Items[vTaille.Selected].data[bCode.Index].donnee;
            }

            this.Close();
        }

        private void vTaille_DoubleClick(object sender, EventArgs e)
        {
            vSelect_Click(sender, e);
        }

        // recherche par code
        private void rechercode_EvRechercheTerminer(object sender, piu_GestionStock.EventArgsSelect e)
        {
            var ra = (RetourArticle)e.Parametre;

            vModele.CancelRecherche();
            var Filter = vModele.CurrentFilter;
            // Without a current filter nothing is searched.
            if (Filter == null)
                return;

            StringBuilder query = new StringBuilder();
            query.Append("SELECT c.no_critmod ");
            query.Append("FROM critmod AS c ");
            query.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            query.Append("LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) ");
            query.Append("LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) ");
            query.Append("LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) ");
            query.Append("LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) ");
            // With No_Modele 12 and only Niveau1 "Bleu" set, the clause reads: same sub-family AND
            // (m.no_modele = 12 OR (n1.libelle = 'Bleu' AND t_n_artenstock > 0)).
            query.AppendFormat("WHERE m.no_sous_famille = (SELECT no_sous_famille FROM modele WHERE no_modele = {0}) " +
                               "AND (m.no_modele = {0}", ra.No_Modele);

            if (ra.Niveau1 != "")
                query.AppendFormat(" OR (n1.libelle = '{0}' AND t_n_artenstock > 0)", ra.Niveau1.Replace("'", "''"));
            if (ra.Niveau2 != "")
                query.AppendFormat(" OR (n2.libelle = '{0}' AND t_n_artenstock > 0)", ra.Niveau2.Replace("'", "''"));
            if (ra.Niveau3 != "")
                query.AppendFormat(" OR (n3.libelle = '{0}' AND t_n_artenstock > 0)", ra.Niveau3.Replace("'", "''"));
            if (ra.Niveau4 != "")
                query.AppendFormat(" OR (n4.libelle = '{0}' AND t_n_artenstock > 0)", ra.Niveau4.Replace("'", "''"));

            query.Append(")");

            List<string> listecritmod = new List<string>();
            Traitment Test = new Traitment();
            // The reader fills listecritmod off the UI path. CancelCheck on each row lets the run
            // be cancelled between rows.
            Test.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                SQLDirectReader Reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, query.ToString());
                Reader.DatasTraitment += delegate(SQLDirectReader Reader2, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader2.CancelCheck();
                        listecritmod.Add(SqlDataResult.DataReader.GetString(0));
                    }
                };

                Reader.Execute(Source);
            };

            // On error the list is ignored and the model filter is left as it was.
            Test.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                {
                    var Name = "Modele";
                    Filter.ResetFilter();
                    // All models are excluded first, so only the ids found, plus the scanned one,
                    // remain.
                    Filter.ExcludeAll(Name);
                    foreach (var s in listecritmod)
                    {
                        Filter.Include(Name, s);
                    }
                    // The scanned critmod is always included, even if the query did not return it.
                    Filter.Include(Name, ra.No_CritMod.ToString());
                    vModele.SetFilters(Filter.XMLFilter, "");
                    vModele.ActiveFocus = true;
                    vModele.GeneListe(ra.No_CritMod);
                }
                
                
            };
            Test.BeginExecute(this.FindForm());
        }

        /// <summary>
        /// Runs after a generation, so the price-list validity clause for _Date_Vte applies to the
        /// following generations.
        /// </summary>
        private void vModele_ApresGenerationList(object sender, EventArgs e)
        {
            vModele.SqlAddWhere = string.Format("(lp.datedebut IS NULL OR lp.datedebut <= '{0}') AND (lp.datefin IS NULL OR lp.datefin >= '{0}')", StringSQL.FormatSQLDate(_Date_Vte));
        }

        /// <summary>
        /// A size header's Tag is an object array whose first item is the size id. It is used only
        /// while a model is selected.
        /// </summary>
        private void bStockCde_HeaderClickColumn(object sender, int Index)
        {
            if (vModele.SelectValide())
            {
                if (bStockCde.Columns[Index].Tag != null)
                {
                    string no_libtaille = Convert.ToString(((object[])bStockCde.Columns[Index].Tag)[0]);
                    rechermodele(no_libtaille);
                }
            }
        }

        /// <summary>
        /// In this grid the header Tag itself holds the size id.
        /// </summary>
        private void bCdeVteStock_HeaderClickColumn(object sender, int Index)
        {
            if (bCdeVteStock.Columns[Index].Tag != null)
            {
                string no_libtaille = bCdeVteStock.Columns[Index].Tag.ToString();
                rechermodele(no_libtaille);
            }
        }

        /// <summary>
        /// Each ExcludeAll before its Include leaves exactly one value for that criterion. The
        /// result lists models with this size in the form's store, the same RFS as custom data 1 of
        /// the model list, and a non-null stock.
        /// </summary>
        public void rechermodele(string no_libtaille)
        {
            vModele.CurrentFilter.ExcludeAll("Modele", "Article", "Taille");
            vModele.CurrentFilter.Include("Modele", "Article", "Taille", no_libtaille);
            vModele.CurrentFilter.ExcludeAll("Modele", "Article", "Magasin");
            vModele.CurrentFilter.Include("Modele", "Article", "Magasin", _No_Magasin);
            vModele.CurrentFilter.ExcludeAll("RFS");
            vModele.CurrentFilter.Include("RFS", Convert.ToString(vModele.GetCustomData(1)));
            vModele.CurrentFilter.GetRawDecimalFilter("Modele", "Article", "Decimal.Stock", true)._NumMode = FilterNumData.Not_Null;
            vModele.UpdateForFilter();
            vModele.GeneListe();
        }

        /// <summary>
        /// Pushes the line options to bCdeVteStock, then replays the model selection once the form
        /// is initialised. Clearing _OldMagasin makes the first row open a new block.
        /// </summary>
        private void UpdateListe()
        {
            bCdeVteStock.SetOptions(_LigneCommande, _LigneDateCommande, _LigneVte, false);
            if (_Init)
            {
                _OldMagasin = "";
                vModele_SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each line checkbox copies its state into the matching flag before the list is rebuilt.
        /// </summary>
        private void Vcde_CheckedChanged(object sender, EventArgs e)
        {
            _LigneCommande = Vcde.Checked;
            UpdateListe();
        }

        private void vdetecde_CheckedChanged(object sender, EventArgs e)
        {
            _LigneDateCommande = vdetecde.Checked;
            UpdateListe();
        }

        private void vVte_CheckedChanged(object sender, EventArgs e)
        {
            _LigneVte = vVte.Checked;
            UpdateListe();
        }

        /// <summary>
        /// Hiding the store information also hides its line options and collapses the lower panel.
        /// The panel is reloaded only when it is shown.
        /// </summary>
        private void vAfficher_CheckedChanged(object sender, EventArgs e)
        {
            vVte.Visible = vdetecde.Visible = Vcde.Visible = vAfficher.Checked;
            vSplitContainer1.Panel2Collapsed = !vAfficher.Checked;
            if (vAfficher.Checked)
            {
                UpdateListe();
            }
        }

        /// <summary>
        /// Applies the initial vAfficher state. It then loads the store in SGBDM.Action and, in the
        /// completion delegate, shows the PV.HT column only if the store sells with prices
        /// excluding tax. Convert.ToInt64 needs a numeric _No_Magasin, which only the
        /// seven-argument constructor supplies.
        /// </summary>
        private void AideArticle_Load(object sender, EventArgs e)
        {
            vAfficher_CheckedChanged(sender, e);
            ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin metiermagasin = null;
            SGBDM.Action(this.FindForm(),
                delegate(ContexteFrontEnd context)
                {
                     metiermagasin = ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.LoadFromMagasin(context, Convert.ToInt64(_No_Magasin));

                },
                delegate(Traitment Source)
                {
                    bPVHT.NonVisible = !metiermagasin.GetMagasinEnPvht();
                    bPVHT.Montrer();
                },
                null);
        }

        /// <summary>
        /// Every bStockCde generation starts with no previous store, so its first row opens a
        /// block.
        /// </summary>
        private void bStockCde_EventAvantGesliste(object sender, EventArgs e)
        {
            _OldMagasin = "";
        }

        /// <summary>
        /// Releases the designer components before the base form is disposed.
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
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(AideArticle));
            this.bCode = new Browse.BrowseColumnHeader();
            this.vTaille = new Browse.Browse();
            this.bLibTaille = new Browse.BrowseColumnHeader();
            this.bPVHT = new Browse.BrowseColumnHeader();
            this.bPv = new Browse.BrowseColumnHeader();
            this.bPvs = new Browse.BrowseColumnHeader();
            this.bStock = new Browse.BrowseColumnHeader();
            this.bReservation = new Browse.BrowseColumnHeader();
            this.bDateDispo = new Browse.BrowseColumnHeader();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.bStyle1 = new Listes.BStyle();
            this.bStyle2 = new Listes.BStyle();
            this.bStyle3 = new Listes.BStyle();
            this.bStyle4 = new Listes.BStyle();
            this.bStyle5 = new Listes.BStyle();
            this.bStyle6 = new Listes.BStyle();
            this.bStyle7 = new Listes.BStyle();
            this.vSplitContainer1 = new VegaControl.VSplitContainer();
            this.vSplitContainer2 = new VegaControl.VSplitContainer();
            this.rechercode = new LectureCodeBarres.ControlCode();
            this.filecode = new LienSGBDM.UIs.FileSchema(this.components);
            this.vModele = new Browse.Browse();
            this.bTagStock = new Browse.BrowseColumnHeader();
            this.bModele = new Browse.BrowseColumnHeader();
            this.bMarque = new Browse.BrowseColumnHeader();
            this.bRfs = new Browse.BrowseColumnHeader();
            this.bCategorie1 = new Browse.BrowseColumnHeader();
            this.bCategorie2 = new Browse.BrowseColumnHeader();
            this.bCategorie3 = new Browse.BrowseColumnHeader();
            this.bCategorie4 = new Browse.BrowseColumnHeader();
            this.bSaison = new Browse.BrowseColumnHeader();
            this.bCollection = new Browse.BrowseColumnHeader();
            this.bLibModele = new Browse.BrowseColumnHeader();
            this.bLibCritere = new Browse.BrowseColumnHeader();
            this.bCodeRef = new Browse.BrowseColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.bSNormal = new Listes.BStyle();
            this.bSLot = new Listes.BStyle();
            this.bSService = new Listes.BStyle();
            this.bSRouge = new Listes.BStyle();
            this.bSVert = new Listes.BStyle();
            this.bSJaune = new Listes.BStyle();
            this.bSBleu = new Listes.BStyle();
            this.bSVide = new Listes.BStyle();
            this.bStockCde = new Browse.Browse();
            this.SMagasin1 = new Listes.BStyle();
            this.vSeparator2 = new VegaControl.VSeparator();
            this.bCdeVteStock = new global::GestionVteBis.BrowseCdeVteStock();
            this.vLabel1 = new VegaControl.VLabel();
            this.bMagasin = new Browse.BrowseColumnHeader();
            this.btype = new Browse.BrowseColumnHeader();
            this.bTotal = new Browse.BrowseColumnHeader();
            this.vAnnule = new VegaControl.Templates.VButtonTemplate();
            this.vSelect = new VegaControl.Templates.VButtonTemplate();
            this.Vcde = new VegaControl.VCheckBox();
            this.vdetecde = new VegaControl.VCheckBox();
            this.vVte = new VegaControl.VCheckBox();
            this.vAfficher = new VegaControl.VCheckBox();
            this.bMagasinBis = new Browse.BrowseColumnHeader();
            this.btypeBis = new Browse.BrowseColumnHeader();
            this.bTotalBis = new Browse.BrowseColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer2)).BeginInit();
            this.vSplitContainer2.Panel1.SuspendLayout();
            this.vSplitContainer2.Panel2.SuspendLayout();
            this.vSplitContainer2.SuspendLayout();
            this.SuspendLayout();
            
            this.bCode.AutoGt = true;
            this.bCode.ChampSQL = "c.code";
            this.bCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.ColForeColor = System.Drawing.Color.Black;
            this.bCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCode.IconPackImg = null;
            this.bCode.ListView = this.vTaille;
            this.bCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.Text = "Codes barres";
            this.bCode.Width = 90;
            // 
            // vTaille
            // 
            this.vTaille.ActiveLecture = false;
            this.vTaille.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vTaille.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vTaille.BClone = null;
            this.vTaille.BCreer = null;
            this.vTaille.BLien = null;
            this.vTaille.BModifier = null;
            this.vTaille.BSelect = null;
            this.vTaille.BSupprimer = null;
            this.vTaille.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.vTaille.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.vTaille.ColorGrille = System.Drawing.Color.LightGray;
            this.vTaille.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.vTaille.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.vTaille.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.vTaille.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.vTaille.Columns.AddRange(new Listes.BColumnHeader[] {
                this.bLibTaille,
                this.bCode,
                this.bPVHT,
                this.bPv,
                this.bPvs,
                this.bStock,
                this.bReservation,
                this.bDateDispo});
            this.vTaille.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTaille.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vTaille.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vTaille.GuidBrowse = "{456348EC-6CDF-4539-8EEE-21B975891B82}";
            this.vTaille.LinkedTabForms = null;
            this.vTaille.Location = new System.Drawing.Point(0, 0);
            this.vTaille.Metro = false;
            this.vTaille.Name = "vTaille";
            this.vTaille.SelectNiveauTree = 0;
            this.vTaille.Size = new System.Drawing.Size(356, 192);
            this.vTaille.SmallImageList = this.imageList2;
            this.vTaille.SqlAddColSelect = "c.type, dp.dispo, cr.t_dispo, dp.dispopack, dp.date_dispo, dp.date_dispopack, dp.d" +
    "ate_mep, dp.vractaille, l.ordre";
            this.vTaille.SqlAddOrder = "l.ordre,c.type,c.code";
            this.vTaille.SqlChampDeReference = "l.no_libtaille";
            this.vTaille.SQLLien = "";
            this.vTaille.SqlUseDistinct = true;
            this.vTaille.StyleCase.AddRange(new Listes.BStyle[] {
                this.bStyle1,
                this.bStyle2,
                this.bStyle3,
                this.bStyle4,
                this.bStyle5,
                this.bStyle6,
                this.bStyle7});
            this.vTaille.SupportLocalization = false;
            this.vTaille.TabIndex = 0;
            this.vTaille.TailleHeader = 20;
            this.vTaille.Tailleligne = 18;
            this.vTaille.TailleSupHeader = 20;
            this.vTaille.Text = "browse1";
            this.vToolTip.SetToolTip(this.vTaille, "");
            this.vTaille.TreeColumn = this.bCode;
            this.vTaille.TypeFormSaisie = "";
            this.vTaille.DoubleClick += new System.EventHandler(this.vTaille_DoubleClick);

            this.bLibTaille.AutoGt = true;
            this.bLibTaille.ChampSQL = "l.libelle";
            this.bLibTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibTaille.ColForeColor = System.Drawing.Color.Black;
            this.bLibTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibTaille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bLibTaille.FormatChamp = DalvaFen.ColumnCasing.Capitalize;
            this.bLibTaille.IconPackImg = null;
            this.bLibTaille.ListView = this.vTaille;
            this.bLibTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bLibTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibTaille.Text = "Tailles";
            this.bLibTaille.Width = 40;
            
            this.bPVHT.AutoGt = true;
            this.bPVHT.ChampSQL = "a.pvaht";
            this.bPVHT.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPVHT.ColForeColor = System.Drawing.Color.Black;
            this.bPVHT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPVHT.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPVHT.FormatChamp = DalvaFen.ColumnCasing.Money;
            this.bPVHT.IconPackImg = null;
            this.bPVHT.InfoToolTip = "Prix de vente HT";
            this.bPVHT.ListView = this.vTaille;
            this.bPVHT.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPVHT.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPVHT.Text = "Prix. Vte HT";
            this.bPVHT.Width = 70;
            
            this.bPv.AutoGt = true;
            this.bPv.ChampSQL = "a.pva";
            this.bPv.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPv.ColForeColor = System.Drawing.Color.Black;
            this.bPv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPv.FormatChamp = DalvaFen.ColumnCasing.Money;
            this.bPv.IconPackImg = null;
            this.bPv.InfoToolTip = "Prix de vente TTC";
            this.bPv.ListView = this.vTaille;
            this.bPv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPv.Text = "Prix. Vte TTC";
            this.bPv.Width = 70;
            
            this.bPvs.AutoGt = true;
            this.bPvs.ChampSQL = "es.pvs";
            this.bPvs.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPvs.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs.ColForeColor = System.Drawing.Color.Black;
            this.bPvs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPvs.FormatChamp = DalvaFen.ColumnCasing.Money;
            this.bPvs.IconPackImg = null;
            this.bPvs.InfoToolTip = "Prix de vente soldé ou promotionnel";
            this.bPvs.ListView = this.vTaille;
            this.bPvs.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPvs.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs.Text = "Prix. Vts/Vtp";
            this.bPvs.Width = 70;
            
            this.bStock.AutoGt = true;
            this.bStock.ChampSQL = "a.stock, AfficheQte(mo.unite, a.stock, mo.tailleenvente)";
            this.bStock.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStock.ColForeColor = System.Drawing.Color.Black;
            this.bStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStock.FormatChamp = DalvaFen.ColumnCasing.Decimal;
            this.bStock.IconPackImg = null;
            this.bStock.InfoToolTip = "Stock dans le magasin";
            this.bStock.ListView = this.vTaille;
            this.bStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bStock.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStock.Text = "Stock";
            this.bStock.Width = 50;

            this.bReservation.AutoGt = true;
            this.bReservation.ChampSQL = "a.qrev, AfficheQte(mo.unite, a.qrev, mo.tailleenvente)";
            this.bReservation.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bReservation.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bReservation.ColForeColor = System.Drawing.Color.Black;
            this.bReservation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bReservation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bReservation.FormatChamp = DalvaFen.ColumnCasing.Decimal;
            this.bReservation.IconPackImg = null;
            this.bReservation.ListView = this.vTaille;
            this.bReservation.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bReservation.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bReservation.Text = "Réservation";
            this.bReservation.Width = 60;
            
            this.bDateDispo.AutoGt = true;
            this.bDateDispo.ChampSQL = "dp.date_dispo";
            this.bDateDispo.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateDispo.ColForeColor = System.Drawing.Color.Black;
            this.bDateDispo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateDispo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDateDispo.FormatChamp = DalvaFen.ColumnCasing.Date;
            this.bDateDispo.IconPackImg = null;
            this.bDateDispo.InfoToolTip = "Date de disponibilité des pièces chez le fournisseur ";
            this.bDateDispo.ListView = this.vTaille;
            this.bDateDispo.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDateDispo.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateDispo.Text = "Disponibilité";
            this.bDateDispo.Width = 60;
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList2.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.EcritureStyleDefaut = false;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle2
            // 
            this.bStyle2.BackColor = System.Drawing.Color.White;
            this.bStyle2.CadreColor = System.Drawing.Color.Black;
            this.bStyle2.EcritureStyleDefaut = false;
            this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle2.IconPackImg = null;
            this.bStyle2.IconSize = 32;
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
            this.bStyle3.ImageIndex = 0;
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
            this.bStyle4.ImageIndex = 1;
            this.bStyle4.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle4.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle4.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle5
            // 
            this.bStyle5.BackColor = System.Drawing.Color.White;
            this.bStyle5.CadreColor = System.Drawing.Color.Black;
            this.bStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle5.IconPackImg = null;
            this.bStyle5.IconSize = 32;
            this.bStyle5.ImageIndex = 2;
            this.bStyle5.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle5.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle5.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle6
            // 
            this.bStyle6.BackColor = System.Drawing.Color.White;
            this.bStyle6.CadreColor = System.Drawing.Color.Black;
            this.bStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle6.IconPackImg = null;
            this.bStyle6.IconSize = 32;
            this.bStyle6.ImageIndex = 3;
            this.bStyle6.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle6.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle6.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle7
            // 
            this.bStyle7.BackColor = System.Drawing.Color.White;
            this.bStyle7.CadreColor = System.Drawing.Color.Black;
            this.bStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle7.IconPackImg = null;
            this.bStyle7.IconSize = 32;
            this.bStyle7.ImageIndex = 4;
            this.bStyle7.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle7.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle7.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Location = new System.Drawing.Point(12, 12);
            this.vSplitContainer1.Name = "vSplitContainer1";
            this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.vSplitContainer2);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
            this.vSplitContainer1.Panel1MinSize = 100;
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.bStockCde);
            this.vSplitContainer1.Panel2.Controls.Add(this.vSeparator2);
            this.vSplitContainer1.Panel2.Controls.Add(this.bCdeVteStock);
            this.vSplitContainer1.Panel2.Controls.Add(this.vLabel1);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
            this.vSplitContainer1.Panel2MinSize = 28;
            this.vSplitContainer1.Size = new System.Drawing.Size(714, 370);
            this.vSplitContainer1.SplitterDistance = 192;
            this.vSplitContainer1.TabIndex = 0;
            this.vSplitContainer1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainer1, "");
            // 
            // vSplitContainer2
            // 
            this.vSplitContainer2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vSplitContainer2.Location = new System.Drawing.Point(0, 0);
            this.vSplitContainer2.Name = "vSplitContainer2";
            // 
            // vSplitContainer2.Panel1
            // 
            this.vSplitContainer2.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer2.Panel1.Controls.Add(this.rechercode);
            this.vSplitContainer2.Panel1.Controls.Add(this.vModele);
            this.vToolTip.SetToolTip(this.vSplitContainer2.Panel1, "");
            this.vSplitContainer2.Panel1MinSize = 200;
            // 
            // vSplitContainer2.Panel2
            // 
            this.vSplitContainer2.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer2.Panel2.Controls.Add(this.vTaille);
            this.vToolTip.SetToolTip(this.vSplitContainer2.Panel2, "");
            this.vSplitContainer2.Panel2MinSize = 50;
            this.vSplitContainer2.Size = new System.Drawing.Size(714, 192);
            this.vSplitContainer2.SplitterDistance = 354;
            this.vSplitContainer2.TabIndex = 0;
            this.vSplitContainer2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainer2, "");
            // 
            // rechercode
            // 
            this.rechercode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rechercode.Champs = "code";
            this.rechercode.FileSchema = this.filecode;
            this.rechercode.ForceColor = false;
            this.rechercode.KeepDisplay = false;
            this.rechercode.Location = new System.Drawing.Point(0, 172);
            this.rechercode.Name = "rechercode";
            this.rechercode.Size = new System.Drawing.Size(191, 20);
            this.rechercode.SupportTransparency = false;
            this.rechercode.TabIndex = 2;
            this.rechercode.TextInterieur = "Recherche par codes...";
            this.vToolTip.SetToolTip(this.rechercode, "");
            this.rechercode.TypeRecherche = LectureCodeBarres.TypeRecherche.SaisieRapide;
            this.rechercode.EvRechercheTerminee += new System.EventHandler<piu_GestionStock.EventArgsSelect>(this.rechercode_EvRechercheTerminer);
            // 
            // filecode
            // 
            this.filecode.Table = "code";
            // 
            // vModele
            // 
            this.vModele.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vModele.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vModele.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vModele.BClone = null;
            this.vModele.BCreer = null;
            this.vModele.BLien = null;
            this.vModele.BModifier = null;
            this.vModele.BSelect = null;
            this.vModele.BSupprimer = null;
            this.vModele.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.vModele.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.vModele.ColorGrille = System.Drawing.Color.LightGray;
            this.vModele.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.vModele.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.vModele.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.vModele.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.vModele.Columns.AddRange(new Listes.BColumnHeader[] {
                this.bTagStock,
                this.bModele,
                this.bMarque,
                this.bRfs,
                this.bCategorie1,
                this.bCategorie2,
                this.bCategorie3,
                this.bCategorie4,
                this.bSaison,
                this.bCollection,
                this.bLibModele,
                this.bLibCritere,
                this.bCodeRef});
            this.vModele.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vModele.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vModele.GuidBrowse = "{41E96545-3340-4EE6-A277-852277D68018}";
            this.vModele.Join_collapse_limit = 18;
            this.vModele.LinkedTabForms = null;
            this.vModele.Location = new System.Drawing.Point(0, 0);
            this.vModele.Metro = false;
            this.vModele.Name = "vModele";
            this.vModele.SauveFiltre = false;
            this.vModele.SelectNiveauTree = 0;
            this.vModele.Size = new System.Drawing.Size(352, 166);
            this.vModele.SmallImageList = this.imageList1;
            this.vModele.SqlAddColSelect = "m.flag, m.no_sous_famille";
            this.vModele.SqlAddTable = resources.GetString("vModele.SqlAddTable");
            this.vModele.SqlAddWhere = "c.quarantaine = 0 AND m.quarantaine = 0";
            this.vModele.SqlChampDeReference = "c.no_critmod";
            this.vModele.SQLLien = "";
            this.vModele.StyleCase.AddRange(new Listes.BStyle[] {
                this.bSNormal,
                this.bSLot,
                this.bSService,
                this.bSRouge,
                this.bSVert,
                this.bSJaune,
                this.bSBleu,
                this.bSVide});
            this.vModele.SupportLocalization = false;
            this.vModele.TabIndex = 0;
            this.vModele.TailleHeader = 20;
            this.vModele.Tailleligne = 18;
            this.vModele.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.vModele, "");
            this.vModele.TreeColumn = null;
            this.vModele.TypeFormSaisie = "";
            this.vModele.ApresGenerationList += new System.EventHandler(this.vModele_ApresGenerationList);
            this.vModele.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.vModele_SelectedIndexChanged);
            // 
            // bTagStock
            // 
            this.bTagStock.AutoGt = true;
            this.bTagStock.ChampSQL = "c.t_n_artenstock AS artstock, ''";
            this.bTagStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagStock.ColForeColor = System.Drawing.Color.Black;
            this.bTagStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagStock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTagStock.FormatChamp = DalvaFen.ColumnCasing.PictureStock;
            this.bTagStock.IconPackImg = null;
            this.bTagStock.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bTagStock.InfoToolTip = "Marque les modèles en stock";
            this.bTagStock.ListView = this.vModele;
            this.bTagStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTagStock.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTagStock.Text = "Stock";
            this.bTagStock.Width = 20;
            // 
            // bModele
            // 
            this.bModele.AutoGt = true;
            this.bModele.ChampSQL = "code_modele";
            this.bModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bModele.ColForeColor = System.Drawing.Color.Black;
            this.bModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bModele.IconPackImg = null;
            this.bModele.ImageIndex = 0;
            this.bModele.ListView = this.vModele;
            this.bModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bModele.Text = "Code modèle";
            this.bModele.Width = 80;
            // 
            // bMarque
            // 
            this.bMarque.AutoGt = true;
            this.bMarque.ChampSQL = "marque_nom";
            this.bMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMarque.ColForeColor = System.Drawing.Color.Black;
            this.bMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMarque.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMarque.IconPackImg = null;
            this.bMarque.ListView = this.vModele;
            this.bMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMarque.Text = "Marque";
            this.bMarque.Width = 70;
            // 
            // bRfs
            // 
            this.bRfs.AutoGt = true;
            this.bRfs.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRfs.ColForeColor = System.Drawing.Color.Black;
            this.bRfs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRfs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bRfs.IconPackImg = null;
            this.bRfs.ListView = this.vModele;
            this.bRfs.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bRfs.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRfs.Text = "rfs";
            this.bRfs.Width = 70;
            // 
            // bCategorie1
            // 
            this.bCategorie1.AutoGt = true;
            this.bCategorie1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie1.ColForeColor = System.Drawing.Color.Black;
            this.bCategorie1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCategorie1.IconPackImg = null;
            this.bCategorie1.ListView = this.vModele;
            this.bCategorie1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCategorie1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie1.Text = "c1";
            this.bCategorie1.Width = 70;
            // 
            // bCategorie2
            // 
            this.bCategorie2.AutoGt = true;
            this.bCategorie2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie2.ColForeColor = System.Drawing.Color.Black;
            this.bCategorie2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCategorie2.IconPackImg = null;
            this.bCategorie2.ListView = this.vModele;
            this.bCategorie2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCategorie2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie2.Text = "c2";
            this.bCategorie2.Width = 70;
            // 
            // bCategorie3
            // 
            this.bCategorie3.AutoGt = true;
            this.bCategorie3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie3.ColForeColor = System.Drawing.Color.Black;
            this.bCategorie3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCategorie3.IconPackImg = null;
            this.bCategorie3.ListView = this.vModele;
            this.bCategorie3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCategorie3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie3.Text = "c3";
            this.bCategorie3.Width = 70;
            // 
            // bCategorie4
            // 
            this.bCategorie4.AutoGt = true;
            this.bCategorie4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie4.ColForeColor = System.Drawing.Color.Black;
            this.bCategorie4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCategorie4.IconPackImg = null;
            this.bCategorie4.ListView = this.vModele;
            this.bCategorie4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCategorie4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCategorie4.Text = "c4";
            this.bCategorie4.Width = 70;
            // 
            // bSaison
            // 
            this.bSaison.AutoGt = true;
            this.bSaison.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSaison.ColForeColor = System.Drawing.Color.Black;
            this.bSaison.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSaison.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSaison.IconPackImg = null;
            this.bSaison.ListView = this.vModele;
            this.bSaison.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bSaison.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSaison.Text = "Saison";
            this.bSaison.Width = 70;
            // 
            // bCollection
            // 
            this.bCollection.AutoGt = true;
            this.bCollection.ChampSQL = "col_libelle";
            this.bCollection.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCollection.ColForeColor = System.Drawing.Color.Black;
            this.bCollection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCollection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCollection.IconPackImg = null;
            this.bCollection.ListView = this.vModele;
            this.bCollection.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCollection.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCollection.Text = "Collection";
            this.bCollection.Width = 70;
            // 
            // bLibModele
            // 
            this.bLibModele.AutoGt = true;
            this.bLibModele.ChampSQL = "mod_libelle";
            this.bLibModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibModele.ColForeColor = System.Drawing.Color.Black;
            this.bLibModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bLibModele.IconPackImg = null;
            this.bLibModele.ListView = this.vModele;
            this.bLibModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bLibModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibModele.Text = "Libellé modèle";
            this.bLibModele.Width = 80;
            // 
            // bLibCritere
            // 
            this.bLibCritere.AutoGt = true;
            this.bLibCritere.ChampSQL = "crit_libelle";
            this.bLibCritere.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibCritere.ColForeColor = System.Drawing.Color.Black;
            this.bLibCritere.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibCritere.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bLibCritere.IconPackImg = null;
            this.bLibCritere.ListView = this.vModele;
            this.bLibCritere.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bLibCritere.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibCritere.Text = "Libellé critère";
            this.bLibCritere.Width = 70;
            // 
            // bCodeRef
            // 
            this.bCodeRef.AutoGt = true;
            this.bCodeRef.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodeRef.ColForeColor = System.Drawing.Color.Black;
            this.bCodeRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodeRef.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCodeRef.IconPackImg = null;
            this.bCodeRef.ListView = this.vModele;
            this.bCodeRef.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCodeRef.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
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
            // bSLot
            // 
            this.bSLot.BackColor = System.Drawing.Color.White;
            this.bSLot.CadreColor = System.Drawing.Color.Black;
            this.bSLot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSLot.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSLot.IconPackImg = null;
            this.bSLot.IconSize = 32;
            this.bSLot.ImageIndex = 1;
            this.bSLot.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSLot.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSLot.SelectForeColor = System.Drawing.SystemColors.ControlText;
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
            // bStockCde
            // 
            this.bStockCde.ActiveLecture = false;
            this.bStockCde.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bStockCde.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bStockCde.BClone = null;
            this.bStockCde.BCreer = null;
            this.bStockCde.BLien = null;
            this.bStockCde.BModifier = null;
            this.bStockCde.BSelect = null;
            this.bStockCde.BSupprimer = null;
            this.bStockCde.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bStockCde.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bStockCde.ColorGrille = System.Drawing.Color.LightGray;
            this.bStockCde.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bStockCde.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bStockCde.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bStockCde.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bStockCde.CreeGT = true;
            this.bStockCde.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bStockCde.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bStockCde.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bStockCde.FormatChamp = DalvaFen.ColumnCasing.MultiLine;
            this.bStockCde.GuidBrowse = "{F03CECED-A366-480C-9B41-700969CC7D9B}";
            this.bStockCde.LinkedTabForms = null;
            this.bStockCde.Location = new System.Drawing.Point(0, 27);
            this.bStockCde.Metro = false;
            this.bStockCde.Name = "bStockCde";
            this.bStockCde.Quarantaine = false;
            this.bStockCde.SelectNiveauTree = 0;
            this.bStockCde.Size = new System.Drawing.Size(714, 147);
            this.bStockCde.SqlAddColSelect = resources.GetString("bStockCde.SqlAddColSelect");
            this.bStockCde.SqlAddOrder = "a.no_magasin";
            this.bStockCde.SqlAddTable = "article AS a LEFT JOIN libtaille AS lt USING(no_libtaille) LEFT JOIN magasin AS m" +
    " USING(no_magasin) ";
            this.bStockCde.SqlAddWhere = "m.quarantaine = 0";
            this.bStockCde.SqlADispoGT = "c.t_dispo";
            this.bStockCde.SqlChampDeReference = "a.no_magasin";
            this.bStockCde.SqlChampDonneeGT = "lt.no_libtaille";
            this.bStockCde.SqlChampGT = "lt.libelle, lt.no_libtaille";
            this.bStockCde.SqlDispoGT = "dp.dispo, dp.dispopack, dp.date_dispo, dp.date_dispopack, dp.date_mep, dp.vractaille";
            this.bStockCde.SQLLien = "";
            this.bStockCde.SqlNoGT = "lt.no_grille_taille";
            this.bStockCde.SqlOrderGT = "lt.ordre";
            this.bStockCde.SqlPosGT = "lt.ordre";
            this.bStockCde.SqlTableGT = resources.GetString("bStockCde.SqlTableGT");
            this.bStockCde.StyleCase.AddRange(new Listes.BStyle[] {
                this.SMagasin1});
            this.bStockCde.SupportLocalization = false;
            this.bStockCde.TabIndex = 0;
            this.bStockCde.TailleHeader = 20;
            this.bStockCde.Tailleligne = 4;
            this.bStockCde.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.bStockCde, "");
            this.bStockCde.TreeColumn = null;
            this.bStockCde.TypeFormSaisie = "";
            this.bStockCde.AvantAddColonneTaille += new Listes.PEventAddColonneTaille(this.bStockCde_AvantAddColonneTaille);
            this.bStockCde.EventAvantGesliste += new System.EventHandler(this.bStockCde_EventAvantGesliste);
            this.bStockCde.HeaderClickColumn += new Listes.BListView.PHeaderClickColumn(this.bStockCde_HeaderClickColumn);
            // 
            // SMagasin1
            // 
            this.SMagasin1.BackColor = System.Drawing.Color.White;
            this.SMagasin1.CadreColor = System.Drawing.Color.Black;
            this.SMagasin1.EcritureStyleDefaut = false;
            this.SMagasin1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SMagasin1.ForeColor = System.Drawing.Color.RoyalBlue;
            this.SMagasin1.IconPackImg = null;
            this.SMagasin1.IconSize = 32;
            this.SMagasin1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.SMagasin1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SMagasin1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vSeparator2
            // 
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.Dock = System.Windows.Forms.DockStyle.Top;
            this.vSeparator2.Location = new System.Drawing.Point(0, 21);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(714, 6);
            this.vSeparator2.TabIndex = 0;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // bCdeVteStock
            // 
            this.bCdeVteStock.ActiveLecture = false;
            this.bCdeVteStock.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bCdeVteStock.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bCdeVteStock.BClone = null;
            this.bCdeVteStock.BCreer = null;
            this.bCdeVteStock.BModifier = null;
            this.bCdeVteStock.BSelect = null;
            this.bCdeVteStock.BSupprimer = null;
            this.bCdeVteStock.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bCdeVteStock.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bCdeVteStock.ColorGrille = System.Drawing.Color.LightGray;
            this.bCdeVteStock.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bCdeVteStock.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bCdeVteStock.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bCdeVteStock.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bCdeVteStock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bCdeVteStock.FenetrePop = false;
            this.bCdeVteStock.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bCdeVteStock.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bCdeVteStock.Location = new System.Drawing.Point(0, 21);
            this.bCdeVteStock.Metro = false;
            this.bCdeVteStock.Name = "bCdeVteStock";
            this.bCdeVteStock.Quarantaine = false;
            this.bCdeVteStock.SelectNiveauTree = 0;
            this.bCdeVteStock.Size = new System.Drawing.Size(714, 153);
            this.bCdeVteStock.StyleCase.AddRange(new Listes.BStyle[] {
                this.SMagasin1});
            this.bCdeVteStock.TabIndex = 0;
            this.bCdeVteStock.TailleHeader = 20;
            this.bCdeVteStock.Tailleligne = 4;
            this.bCdeVteStock.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.bCdeVteStock, "");
            this.bCdeVteStock.TreeColumn = null;
            this.bCdeVteStock.TypeFormSaisie = "";
            this.bCdeVteStock.UneLigneSur_2 = true;
            this.bCdeVteStock.HeaderClickColumn += new Listes.BListView.PHeaderClickColumn(this.bCdeVteStock_HeaderClickColumn);
            // 
            // vLabel1
            // 
            this.vLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.Location = new System.Drawing.Point(0, 0);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(714, 21);
            this.vLabel1.TabIndex = 1;
            this.vLabel1.Text = "Stocks et commandes  (Cliquer sur la taille afin de filtrer tous les modèles avec " +
    "cette même taille et la même sous-famille)";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // bMagasin
            // 
            this.bMagasin.AutoGt = true;
            this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ColForeColor = System.Drawing.Color.Black;
            this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasin.IconPackImg = null;
            this.bMagasin.ImageIndex = 0;
            this.bMagasin.ListView = this.bStockCde;
            this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.Text = "Magasin";
            this.bMagasin.VideSiDouble = true;
            this.bMagasin.Width = 70;
            // 
            // btype
            // 
            this.btype.AutoGt = true;
            this.btype.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btype.ColForeColor = System.Drawing.Color.Black;
            this.btype.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btype.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btype.FormatChamp = DalvaFen.ColumnCasing.Format;
            this.btype.IconPackImg = null;
            this.btype.ImageIndex = 1;
            this.btype.ListView = this.bStockCde;
            this.btype.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btype.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btype.Text = "Type";
            this.btype.Width = 43;
            // 
            // bTotal
            // 
            this.bTotal.AutoGt = true;
            this.bTotal.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bTotal.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTotal.ColForeColor = System.Drawing.Color.Black;
            this.bTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTotal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTotal.FormatChamp = DalvaFen.ColumnCasing.MultiLine;
            this.bTotal.IconPackImg = null;
            this.bTotal.ListView = this.bStockCde;
            this.bTotal.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTotal.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTotal.Text = "Total";
            this.bTotal.Width = 50;
            // 
            // vAnnule
            // 
            this.vAnnule.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vAnnule.Location = new System.Drawing.Point(651, 388);
            this.vAnnule.Name = "vAnnule";
            this.vAnnule.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vAnnule, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnule.UseVisualStyleBackColor = true;
            this.vAnnule.Click += new System.EventHandler(this.vAnnule_Click);
            // 
            // vSelect
            // 
            this.vSelect.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Select;
            this.vSelect.Location = new System.Drawing.Point(554, 388);
            this.vSelect.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.vSelect.Name = "vSelect";
            this.vSelect.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vSelect, "Sélectionne l\'élément");
            this.vSelect.UseVisualStyleBackColor = true;
            this.vSelect.Click += new System.EventHandler(this.vSelect_Click);
            // 
            // Vcde
            // 
            this.Vcde.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Vcde.AutoSize = true;
            this.Vcde.ImageFromIconPack = null;
            this.Vcde.Location = new System.Drawing.Point(174, 394);
            this.Vcde.Name = "Vcde";
            this.Vcde.Size = new System.Drawing.Size(84, 17);
            this.Vcde.TabIndex = 3;
            this.Vcde.Text = "Commandes";
            this.vToolTip.SetToolTip(this.Vcde, "");
            this.Vcde.UseVisualStyleBackColor = false;
            this.Vcde.CheckedChanged += new System.EventHandler(this.Vcde_CheckedChanged);
            // 
            // vdetecde
            // 
            this.vdetecde.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vdetecde.AutoSize = true;
            this.vdetecde.ImageFromIconPack = null;
            this.vdetecde.Location = new System.Drawing.Point(274, 394);
            this.vdetecde.Name = "vdetecde";
            this.vdetecde.Size = new System.Drawing.Size(178, 17);
            this.vdetecde.TabIndex = 4;
            this.vdetecde.Text = "Date prévisionnelle de réception";
            this.vToolTip.SetToolTip(this.vdetecde, "");
            this.vdetecde.UseVisualStyleBackColor = false;
            this.vdetecde.CheckedChanged += new System.EventHandler(this.vdetecde_CheckedChanged);
            // 
            // vVte
            // 
            this.vVte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vVte.AutoSize = true;
            this.vVte.ImageFromIconPack = null;
            this.vVte.Location = new System.Drawing.Point(468, 394);
            this.vVte.Name = "vVte";
            this.vVte.Size = new System.Drawing.Size(59, 17);
            this.vVte.TabIndex = 6;
            this.vVte.Text = "Ventes";
            this.vToolTip.SetToolTip(this.vVte, "");
            this.vVte.UseVisualStyleBackColor = false;
            this.vVte.CheckedChanged += new System.EventHandler(this.vVte_CheckedChanged);
            // 
            // vAfficher
            // 
            this.vAfficher.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vAfficher.AutoSize = true;
            this.vAfficher.ImageFromIconPack = null;
            this.vAfficher.Location = new System.Drawing.Point(12, 394);
            this.vAfficher.Name = "vAfficher";
            this.vAfficher.Size = new System.Drawing.Size(143, 17);
            this.vAfficher.TabIndex = 7;
            this.vAfficher.Text = "Informations par magasin";
            this.vToolTip.SetToolTip(this.vAfficher, "");
            this.vAfficher.UseVisualStyleBackColor = false;
            this.vAfficher.CheckedChanged += new System.EventHandler(this.vAfficher_CheckedChanged);
            // 
            // bMagasinBis
            // 
            this.bMagasinBis.AutoGt = true;
            this.bMagasinBis.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinBis.ColForeColor = System.Drawing.Color.Black;
            this.bMagasinBis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinBis.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasinBis.IconPackImg = null;
            this.bMagasinBis.ImageIndex = 0;
            this.bMagasinBis.ListView = this.bCdeVteStock;
            this.bMagasinBis.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasinBis.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinBis.Text = "Magasin";
            this.bMagasinBis.VideSiDouble = true;
            this.bMagasinBis.Width = 70;
            // 
            // btypeBis
            // 
            this.btypeBis.AutoGt = true;
            this.btypeBis.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btypeBis.ColForeColor = System.Drawing.Color.Black;
            this.btypeBis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btypeBis.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btypeBis.FormatChamp = DalvaFen.ColumnCasing.Format;
            this.btypeBis.IconPackImg = null;
            this.btypeBis.ImageIndex = 1;
            this.btypeBis.ListView = this.bCdeVteStock;
            this.btypeBis.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btypeBis.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btypeBis.Text = "Type";
            this.btypeBis.Width = 43;
            // 
            // bTotalBis
            // 
            this.bTotalBis.AutoGt = true;
            this.bTotalBis.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bTotalBis.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTotalBis.ColForeColor = System.Drawing.Color.Black;
            this.bTotalBis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTotalBis.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTotalBis.FormatChamp = DalvaFen.ColumnCasing.MultiLine;
            this.bTotalBis.IconPackImg = null;
            this.bTotalBis.ListView = this.bCdeVteStock;
            this.bTotalBis.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTotalBis.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTotalBis.Text = "Total";
            this.bTotalBis.Width = 50;
            // 
            // AideArticle
            // 
            this.AcceptButton = this.vSelect;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vAnnule;
            this.ClientSize = new System.Drawing.Size(738, 423);
            this.Controls.Add(this.vAfficher);
            this.Controls.Add(this.vVte);
            this.Controls.Add(this.vdetecde);
            this.Controls.Add(this.Vcde);
            this.Controls.Add(this.vSelect);
            this.Controls.Add(this.vAnnule);
            this.Controls.Add(this.vSplitContainer1);
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "AideArticle";
            this.Text = "Recherche d\'un article";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.AideArticle_Load);
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.vSplitContainer2.Panel1.ResumeLayout(false);
            this.vSplitContainer2.Panel1.PerformLayout();
            this.vSplitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer2)).EndInit();
            this.vSplitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
