/*
 * Dialog for picking a barcode: a photo list of models fills a size and barcode tree with prices,
 * stock, reservations and availability for one store, and can also show a per-store panel of
 * orders, sales and stock. Choosing a model in uFichePhoto1 rebuilds the SQL of vTaille, and
 * AddToTree groups the returned rows by size as they arrive. A barcode search, or a click on a
 * size header in the per-store panel, narrows the photo list instead. The option fields are
 * mirrored by the checkboxes and pushed through UpdateListe, which only reloads once _Init is set.
 * Select stores the chosen barcode in Ret and sets DialogResult to OK.
 */
using ObnoTor;
using ObnoTor.FormFlottante;
using Browse;
using LectureCodeBarres;
using LienSGBDM;
using LienSGBDM.UIs;
using Listes;
using DalvaFen;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VegaControl;
using LoadResources;
using piu_GestionStock;
using RepMetier;
using Color = System.Drawing.Color;
using DesignProgress;
using Filters.Extractor;
using piu_GestionStock.Metier.BaseSetup;
using MetierMagasin = ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin;

namespace GestionVteBis
{
  /// <summary>
  /// Description résumée de AideArticle.
  /// </summary>
  public class AideArticlePhoto : VForm
  {
    #region Variables
    /// <summary>
    /// These flags and values are set by the parameterised constructor; the four line options are
    /// kept in step with the checkboxes by their CheckedChanged handlers.
    /// </summary>
    private bool _ListeDesMagasin;
    private bool _LigneCommande;
    private bool _LigneDateCommande;
    private bool _LigneVte;
    private bool _SupVide;
    /// <summary>
    /// Sale date used to price the discounted column; it keeps MinValue when only the default
    /// constructor runs.
    /// </summary>
    private DateTime _Date_Vte = DateTime.MinValue;
    private string _No_Monnaies = "";
    /// <summary>
    /// Store number, quote-escaped into the SQL, used as the store filter and parsed as a long on
    /// Load.
    /// </summary>
    private string _No_Magasin = "";
    /// <summary>
    /// Parent row of the size group currently being built by AddToTree; it is carried between calls
    /// for successive rows.
    /// </summary>
    private BListViewItem branche;
    /// <summary>
    /// Size number of the last grouped row; -1 means no group is open yet.
    /// </summary>
    private int _notaille = -1;
    /// <summary>
    /// Stays false until the parameterised constructor ends, so checkbox events raised while it
    /// sets up do not reload the lists.
    /// </summary>
    bool _Init;

    /// <summary>
    /// Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    #endregion

    private VegaControl.VSplitContainer vSplitContainer1;
    private VegaControl.VSplitContainer vSplitContainer2;
    private Browse.Browse vTaille;
    private Browse.BrowseColumnHeader bLibTaille;
    private Browse.BrowseColumnHeader bCode;
    private Browse.BrowseColumnHeader bPv;
    private Browse.BrowseColumnHeader bPvs;
    private Browse.BrowseColumnHeader bStock;
    private BrowseCdeVteStock bCdeVteStock;
    private Browse.BrowseColumnHeader bMagasinBis;
    private Browse.BrowseColumnHeader bTotalBis;
    private Browse.BrowseColumnHeader btypeBis;
    private BStyle SMagasin1;
    private BStyle bStyle1;
    private BStyle bStyle2;
    private VegaControl.Templates.VButtonTemplate vAnnule;
    private VegaControl.Templates.VButtonTemplate vSelect;
    public string Ret = "";
    private LectureCodeBarres.ControlCode rechercode;
    private LienSGBDM.UIs.FileSchema filecode;
    private VegaControl.VSeparator vSeparator2;
    private System.Windows.Forms.ImageList imageList2;
    private BStyle bStyle3;
    private BStyle bStyle4;
    private BStyle bStyle5;
    private BStyle bStyle6;
    private BrowseColumnHeader bDateDispo;
    private VegaControl.VCheckBox Vcde;
    private VegaControl.VCheckBox vdetecde;
    private VegaControl.VCheckBox vVte;
    private BStyle bStyle7;
    private VLabel vLabel1;
    private VCheckBox vAfficher;
    private BrowseColumnHeader bReservation;
    private BrowseColumnHeader bPVHT;
    private UFichePhoto uFichePhoto1;
    private VCheckBox vLigneVide;

    private bool Cde
    {
      get
      {
        return true;
      }
    }

    #region Constructeur
    /// <summary>
    /// Configures the columns that the designer cannot express: custom formats, SQL expressions and
    /// row callbacks.
    /// </summary>
    public AideArticlePhoto()
    {
      InitializeComponent();
      this.uFichePhoto1.GUID = "{C2B902B8-D2F4-4046-BA2F-95154EF859CE}";
      this.uFichePhoto1.Select();
      // The per-store grid's columns are attached here, and AddColonne runs only after the type
      // column has its transform.
      this.bCdeVteStock.Columns.AddRange(new BColumnHeader[] { this.bMagasinBis, this.btypeBis, this.bTotalBis });
      AutoFormat.ForceFormat(this.bMagasinBis, FormatHeaderType.MagasinFixe, new string[] { "m" });
      this.btypeBis.procStyle = btypeTransforme;
      this.bCdeVteStock.AddColonne();
      AutoFormat.ForceFormat(this.bPv, FormatHeaderType.PVTTCQte, new string[] { "a", "mag" });
      // Replaces the designer's plain a.pva with a quantity-adjusted expression plus the currency
      // symbol; the aliases a, mo and mag must exist in the FROM clause built in
      // vModele_SelectedIndexChanged.
      bPv.ChampSQL = "qteachat(mo.unite, a.pva, mo.tailleenvente, unitepv(mo.unite) :: integer),  mag.t_symbole";

      AutoFormat.ForceFormat(this.bPVHT, FormatHeaderType.PVTTCQte, new string[] { "a", "mag" });
      bPVHT.ChampSQL = "qteachat(mo.unite, a.pvaht, mo.tailleenvente, unitepv(mo.unite) :: integer),  mag.t_symbole";
      bPVHT.Text = LoadPack.Translate("PV.HT");

      AutoFormat.ForceFormat(this.bPvs, FormatHeaderType.PVSoldeClient, new string[] { "mag" });
      // ReSharper disable once LocalizableElement
      bPvs.ChampSQL = string.Format("(SELECT returnsolde(a.no_article, '{0}' :: date, true, true, false, true, '')), mag.t_symbole", StringSQL.FormatSQLDate(DateTime.Now));
      // Stock and reservation each select a raw quantity plus an AfficheQte display value, which
      // PSaisieMetrique formats.
      this.bStock.procStyle = ProcedureFormatage.PSaisieMetrique;
      this.bReservation.procStyle = ProcedureFormatage.PSaisieMetrique;

      // AddToTree runs for each row of vTaille, after that row has been appended to the item
      // collection.
      this.vTaille.procGT = AddToTree;
      this.bLibTaille.InfoToolTip = ListeAvecBouton.ChampsGrille.InfoBulleBase;

      // Keep this order: bStyle3 to bStyle7 point at image indexes 0 to 4 of this list.
      this.imageList2.Images.Add(LoadPack.Images("ErreurJournee"));
      this.imageList2.Images.Add(LoadPack.Images("PeutEtreDispo32"));
      this.imageList2.Images.Add(LoadPack.Images("NonDispo32"));
      this.imageList2.Images.Add(LoadPack.Images("PeuDispo32"));
      this.imageList2.Images.Add(LoadPack.Images("Dispo32"));
    }

    // ReSharper disable once UnusedParameter.Local
    private string _TransformTag(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
    {
      return "";
    }

    /// <summary>
    /// Chains to the default constructor first, so designer setup and column formats already exist
    /// before the options below override them.
    /// </summary>
    public AideArticlePhoto(bool ListeDesMagasin, bool LigneCommande, bool LigneDateCommande, bool LigneVte,
                            bool SupVide, DateTime Date_Vte, string No_Monnaies,
                            string No_Magasin)
      : this()
    {
      _ListeDesMagasin = ListeDesMagasin;
      _LigneCommande = LigneCommande;
      _LigneDateCommande = LigneDateCommande;
      _LigneVte = LigneVte;
      _SupVide = SupVide;
      _Date_Vte = Date_Vte;
      _No_Monnaies = No_Monnaies;
      _No_Magasin = No_Magasin;

      // Reprices the discounted column at the given sale date instead of today.
      bPvs.ChampSQL = string.Format("(SELECT returnsolde(a.no_article, '{0}' :: date, true, true, false, true, '')), mag.t_symbole", StringSQL.FormatSQLDate(_Date_Vte));

      this.bCdeVteStock.SetOptions(_LigneCommande,
                                    _LigneDateCommande,
                                    _LigneVte, _SupVide);

      // Setting Checked raises each box's handler, which copies the box state back into its field
      // and calls UpdateListe; because _Init is still false, the lists are not regenerated here.
      vVte.Checked = LigneVte;
      Vcde.Checked = LigneCommande;
      vLigneVide.Checked = !_SupVide;
      vdetecde.Checked = LigneDateCommande;

      vAfficher.Checked = _ListeDesMagasin;
      vLigneVide.Checked = _LigneVte;
      _Init = true;
    }
    #endregion

    #region Load & Init
    /// <summary>
    /// Returns early in design mode so the current user's theme is never read; otherwise the store
    /// column style takes the user's first highlight colour.
    /// </summary>
    public override void UpdateIU(UserConfort UserConfort)
    {
      if (Parametre.Params.DesignMode)
      {
        return;
      }
      base.UpdateIU(UserConfort);

      SMagasin1.ForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant1;
    }
    #endregion

    #region Events
    /// <summary>
    /// Rebuilds the size list for the model selected in the photo list and, when the per-store
    /// panel is shown, reloads or clears that panel.
    /// </summary>
    private void vModele_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Doubling single quotes lets the store number sit inside a SQL string literal.
      string noMagasin = (_No_Magasin ?? "").Replace("'", "''");
      if (uFichePhoto1.IsSelect)
      {
        if (vAfficher.Checked)
        {
          if (uFichePhoto1.ReturnLastSelect.ToString() != "")
          {
            // The per-store panel is reloaded with the selected key, or emptied when that key is
            // an empty string.
            bCdeVteStock.Reload(uFichePhoto1.ReturnLastSelect.ToString());
          }
          else
          {
            bCdeVteStock.Items.Clear();
          }
        }
        // ReSharper disable once LocalizableElement
        vTaille.SqlAddTable = $@"critcode AS cc LEFT JOIN code AS c ON(cc.no_code = c.no_code) 
                                    LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND cc.no_libtaille = a.no_libtaille AND a.no_magasin = '{noMagasin}')
                                    LEFT JOIN libtaille AS l ON(l.no_libtaille = cc.no_libtaille) 
                                    LEFT JOIN magasin AS mag ON(mag.no_magasin = a.no_magasin)
                                    LEFT JOIN critmod AS cr ON(cr.no_critmod = cc.no_critmod) 
                                    LEFT JOIN dispotaille AS dp ON(dp.no_libtaille = cc.no_libtaille AND dp.no_critmod = cc.no_critmod)
                                    LEFT JOIN modele AS mo ON(mo.no_modele = cr.no_modele) ";
        // ReSharper disable once LocalizableElement        
        vTaille.SqlAddWhere = $@"cc.no_critmod ='{uFichePhoto1.ReturnLastSelect}'";
        // GeneListe runs the query, and AddToTree is called for each row it returns.
        vTaille.GeneListe();
      }
      else
      {
        if (vAfficher.Checked)
        { 
          bCdeVteStock.Items.Clear();
        }
        // ReSharper disable once LocalizableElement
        vTaille.SqlAddTable = $@"critcode AS cc LEFT JOIN code AS c ON(cc.no_code = c.no_code) 
                                    LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND cc.no_libtaille = a.no_libtaille AND a.no_magasin ='{noMagasin}')
                                    LEFT JOIN libtaille AS l ON(l.no_libtaille = cc.no_libtaille) 
                                    LEFT JOIN magasin AS mag ON(mag.no_magasin = a.no_magasin)
                                    LEFT JOIN critmod AS cr ON(cr.no_critmod = cc.no_critmod) 
                                    LEFT JOIN dispotaille AS dp ON(dp.no_libtaille = l.no_libtaille AND dp.no_critmod = cc.no_critmod)
                                    LEFT JOIN modele AS mo ON(mo.no_modele = cr.no_modele) ";
        // ReSharper disable once LocalizableElement        
        vTaille.SqlAddWhere = $@"cc.no_critmod ='{0}'";
        vTaille.GeneListe();
      }
    }

    /// <summary>
    /// Turns the first column of a per-store row into its Typeligne description. The cast unboxes,
    /// so the value must be that enum or its underlying integer type.
    /// </summary>
    private string btypeTransforme(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
    {
      return EnumDescription.ReturnDescription((Typeligne)Reader[0]);
    }

    /// <summary>
    /// Styles the row just added (the last item of ItemsColl) and folds rows that share a size
    /// under the first row of that size.
    /// </summary>
    void AddToTree(IDataReader Reader, int Pos, BrowseColumnHeader[] Columns, BListViewItemCollection ItemsColl, BListViewItem Item)
    {
      // The colours are reapplied from the current user's theme on every row.
      this.bStyle1.ForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant2;
      this.bStyle2.ForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant3;

      int type = Reader.GetInt32(Reader.GetOrdinal("type"));

      switch (type)
      {
        // Row type 1 uses appearance 2 on every cell, and type 2 uses appearance 3; other types
        // keep their default look.
        case 1:
          for (int i = 0; i < this.vTaille.Columns.Count; i++)
          {
            ItemsColl[ItemsColl.Count - 1].data[i].Apparence = 2;
          }
          break;
        case 2:
          for (int i = 0; i < this.vTaille.Columns.Count; i++)
          {
            ItemsColl[ItemsColl.Count - 1].data[i].Apparence = 3;
          }
          break;
      }

      // At the first row of a new generation, the size left over from the previous list is
      // forgotten, so that row always opens a new group.
      if (ItemsColl.Count <= 1)
      {
        this._notaille = -1;
      }

      bool isDispo = false;
      // Availability is read only when the user setting ADispo is on; otherwise isDispo stays
      // false and no availability styling is applied.
      if (Parametre.CurrentUser.Params.LocalComportement.ADispo)
      {
        isDispo = Reader.GetBoolean(Reader.GetOrdinal("t_dispo"));
      }

      int iIndex = Reader.GetOrdinal("dispo");
      if (isDispo)
      {
        // A null availability gets appearance 4. Otherwise the appearance is the Dispo value plus
        // 6, and the tooltip text is kept in the cell Tag.
        if (Reader.IsDBNull(iIndex))
        {
          ItemsColl[ItemsColl.Count - 1].data[this.bLibTaille.Index].Apparence = 4;
        }
        else
        {
          ListeAvecBouton.ChampsGrille cg = new ListeAvecBouton.ChampsGrille(Reader);
          ItemsColl[ItemsColl.Count - 1].data[this.bLibTaille.Index].Apparence = (int)cg.Dispo + 6;
          ItemsColl[ItemsColl.Count - 1].data[this.bLibTaille.Index].Tag = ListeAvecBouton.ChampsGrille.InfoBulle(cg);
        }
      }
      //  taille
      int iLibTaille = Reader.GetInt32(Reader.GetOrdinal("no_libtaille"));

      // Grouping relies on rows of one size arriving one after another, which SqlAddOrder gives by
      // sorting on l.ordre first.
      if (_notaille != iLibTaille)
      {
        _notaille = iLibTaille;
        branche = ItemsColl[ItemsColl.Count - 1];
        // A new size becomes a collapsed branch; for example, rows with sizes 38, 38 and 40 give a
        // 38 branch with one child, then a 40 branch.
        branche.CloseTree();
        return;
      }
      else
      {
        BListViewItem i = ItemsColl[ItemsColl.Count - 1];
        for (int l = 0; l < this.vTaille.Columns.Count; l++)
        {
          // Column 1 is bCode, so a child row shows only its barcode under the branch's size,
          // prices and stock.
          if (l != 1)
          {
            ItemsColl[ItemsColl.Count - 1].data[l].donnee = null;
          }
        }
        // The row is detached from the top level and re-attached under the current branch.
        ItemsColl.RemoveTree(i);
        ItemsColl.AddTree(i, branche);
      }
    }

    private void vAnnule_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void vSelect_Click(object sender, EventArgs e)
    {
      // The form closes even without a valid selection, and then Ret and DialogResult keep their
      // previous values.
      if (vTaille.SelectValide())
      {
        this.DialogResult = DialogResult.OK;
        // Ret takes the barcode cell of the selected row, which is filled on both branch and child
        // rows.
        Ret = (string)vTaille.Items[vTaille.Selected].data[bCode.Index].donnee;
      }
      this.Close();
    }

    private void vTaille_DoubleClick(object sender, EventArgs e)
    {
      vSelect_Click(sender, e);
    }

    /// <summary>
    /// After a code search, finds every model variant in the searched model's sub-family that is
    /// either that model or shares one of its non-empty level labels with t_n_artenstock above
    /// zero. For example, with only Niveau1 set, the clause ends AND (m.no_modele = N OR
    /// (n1.libelle = '…' AND t_n_artenstock &gt; 0)).
    /// </summary>
    private void rechercode_EvRechercheTerminer(object sender, EventArgsSelect e)
    {
      QueVeuxTu.RetourArticle ra = (QueVeuxTu.RetourArticle)e.Parametre;

      StringBuilder query = new StringBuilder();

      query.Append("SELECT c.no_critmod ");
      query.Append("FROM critmod AS c ");
      query.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
      query.Append("LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) ");
      query.Append("LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) ");
      query.Append("LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) ");
      query.Append("LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) ");
      // ReSharper disable once LocalizableElement
      query.AppendFormat("WHERE m.no_sous_famille = (SELECT no_sous_famille FROM modele WHERE no_modele = {0}) AND (m.no_modele = {0}", ra.No_Modele);
      if (ra.Niveau1 != "")
      {
        // ReSharper disable once LocalizableElement
        query.AppendFormat(" OR (n1.libelle = '{0}' AND t_n_artenstock > 0)", ra.Niveau1.Replace("'", "''"));
      }
      if (ra.Niveau2 != "")
      {
        // ReSharper disable once LocalizableElement
        query.AppendFormat(" OR (n2.libelle = '{0}' AND t_n_artenstock > 0)", ra.Niveau2.Replace("'", "''"));
      }
      if (ra.Niveau3 != "")
      {
        // ReSharper disable once LocalizableElement
        query.AppendFormat(" OR (n3.libelle = '{0}' AND t_n_artenstock > 0)", ra.Niveau3.Replace("'", "''"));
      }
      if (ra.Niveau4 != "")
      {
        // ReSharper disable once LocalizableElement
        query.AppendFormat(" OR (n4.libelle = '{0}' AND t_n_artenstock > 0)", ra.Niveau4.Replace("'", "''"));
      }
      query.Append(")");

      List<long> listecritmod = null;

      // The first delegate fills listecritmod on the database connection, and the second uses it
      // afterwards to filter the photo list; No_CritMod must have a value, or .Value throws.
      SGBDM.Action(this.FindForm(), c2 =>
      {
        listecritmod = c2.SqlList<long>(query.ToString());
      }, t =>
      {
        uFichePhoto1.FiltrePrincipal(ra.No_CritMod.Value, listecritmod);
      });
    }

    /// <summary>
    /// Only headers that carry a size number in their Tag react. Every size with the same label is
    /// looked up, so the models are filtered on all of those size numbers.
    /// </summary>
    private void bCdeVteStock_HeaderClickColumn(object sender, int Index)
    {
      if (bCdeVteStock.Columns[Index].Tag != null)
      {
        string no_libtaille = bCdeVteStock.Columns[Index].Tag.ToString();
        List<long> listetaille = new List<long>();
        // ReSharper disable once AccessToModifiedClosure
        SGBDM.Action(this.FindForm(), 
          c2 =>
          {
            // ReSharper disable once LocalizableElement
            listetaille = c2.SqlList<long>($"SELECT no_libtaille FROM libtaille WHERE libelle in (SELECT libelle FROM libtaille where no_libtaille = {no_libtaille})");
          }, 
          t =>
          {
            rechermodele(listetaille);
          });
      }
    }

    /// <summary>
    /// Runs through BeginInvoke, so the photo list filter changes are made on the UI thread.
    /// </summary>
    public void rechermodele(List<long> no_libtailles)
    {
      // ReSharper disable once LocalizableElement
      BeginInvoke((ThreadStart)(() =>
      {
        this.uFichePhoto1.ClearSelection();
        // Each dimension is first fully excluded and then only the wanted values are included,
        // giving a whitelist of sizes, the current store and the sub-family.
        this.uFichePhoto1.FilterComponent.ExcludeAll("Modele", "Article", "Taille");
        foreach (long no_libtaille in no_libtailles)
        {
          this.uFichePhoto1.FilterComponent.Include("Modele", "Article", "Taille", no_libtaille.ToString());
        }
        this.uFichePhoto1.FilterComponent.ExcludeAll("Modele", "Article", "Magasin");
        this.uFichePhoto1.FilterComponent.Include("Modele", "Article", "Magasin", _No_Magasin);
        this.uFichePhoto1.FilterComponent.ExcludeAll("RFS");
        // The sub-family comes from the last selected model; without a prior selection this value
        // is missing.
        var no_sous_famille = this.uFichePhoto1.ReturnLastValeur("no_sous_famille");
        // ReSharper disable once PossibleNullReferenceException
        this.uFichePhoto1.FilterComponent.Include("RFS", no_sous_famille.ToString());
        // Also limits results to items whose stock counts as available, before the list is
        // refreshed.
        this.uFichePhoto1.FilterComponent.GetRawDecimalFilter("Modele", "Article", "Decimal.Stock", true)._NumMode = FilterNumData.StockDispo;
        this.uFichePhoto1.RefreshList(null);
      }));
    }

    /// <summary>
    /// Pushes the current line options into the per-store grid, then regenerates both lists only
    /// once construction is complete.
    /// </summary>
    private void UpdateListe()
    {
      this.bCdeVteStock.SetOptions(_LigneCommande,
                                    _LigneDateCommande,
                                    _LigneVte, _SupVide);
      if (_Init)
      {
        this.vModele_SelectedIndexChanged(this, EventArgs.Empty);
      }
    }
    private void Vcde_CheckedChanged(object sender, EventArgs e)
    {
      _LigneCommande = Vcde.Checked;
      this.UpdateListe();
    }

    private void vdetecde_CheckedChanged(object sender, EventArgs e)
    {
      _LigneDateCommande = vdetecde.Checked;
      this.UpdateListe();
    }

    private void vVte_CheckedChanged(object sender, EventArgs e)
    {
      _LigneVte = vVte.Checked;
      this.UpdateListe();
    }

    /// <summary>
    /// Shows the option checkboxes and the per-store panel only when the panel is enabled, and
    /// reloads only in that case.
    /// </summary>
    private void vAfficher_CheckedChanged(object sender, EventArgs e)
    {
      this.vLigneVide.Visible = this.Vcde.Visible = this.vdetecde.Visible = this.vVte.Visible = this.vAfficher.Checked;
      this.vSplitContainer2.Panel2Collapsed = !this.vAfficher.Checked;
      if (vAfficher.Checked)
      {
        this.UpdateListe();
      }
    }

    /// <summary>
    /// The handler is called directly because setting vAfficher to its default unchecked state in
    /// the constructor raises no event, so the collapsed layout would otherwise not be applied.
    /// </summary>
    private void AideArticle_Load(object sender, EventArgs e)
    {
      vAfficher_CheckedChanged(sender, e);

      MetierMagasin metiermagasin = null;
      SGBDM.Action(this.FindForm(), c2 =>
      {
        // _No_Magasin must parse as a long here; the store record then decides whether the
        // excluding-tax price column is shown.
        metiermagasin = MetierMagasin.LoadFromMagasin(c2, Convert.ToInt64(_No_Magasin));
      }, t =>
      {
        bPVHT.NonVisible = !metiermagasin.GetMagasinEnPvht();
        bPVHT.Montrer();
      });
    }
    /// <summary>
    /// The box means show empty lines, so its inverse is stored as the suppress-empty option.
    /// </summary>
    private void vLigneVide_CheckedChanged(object sender, EventArgs e)
    {
      _SupVide = !vLigneVide.Checked;
      this.UpdateListe();
    }
    #endregion

    #region Code généré par le Concepteur Windows Form
    /// <summary>
    /// Nettoyage des ressources utilisées.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only the designer container is disposed here; the base form handles the rest.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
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
      this.imageList2 = new System.Windows.Forms.ImageList(this.components);
      this.bStyle1 = new BStyle();
      this.bStyle2 = new BStyle();
      this.bStyle3 = new BStyle();
      this.bStyle4 = new BStyle();
      this.bStyle5 = new BStyle();
      this.bStyle6 = new BStyle();
      this.bStyle7 = new BStyle();
      this.vSplitContainer1 = new VegaControl.VSplitContainer();
      this.uFichePhoto1 = new Browse.UFichePhoto();
      this.vSplitContainer2 = new VegaControl.VSplitContainer();
      this.vTaille = new Browse.Browse();
      this.bLibTaille = new Browse.BrowseColumnHeader();
      this.bCode = new Browse.BrowseColumnHeader();
      this.bPVHT = new Browse.BrowseColumnHeader();
      this.bPv = new Browse.BrowseColumnHeader();
      this.bPvs = new Browse.BrowseColumnHeader();
      this.bStock = new Browse.BrowseColumnHeader();
      this.bReservation = new Browse.BrowseColumnHeader();
      this.bDateDispo = new Browse.BrowseColumnHeader();
      this.rechercode = new LectureCodeBarres.ControlCode();
      this.filecode = new LienSGBDM.UIs.FileSchema(this.components);
      this.bCdeVteStock = new BrowseCdeVteStock();
      this.SMagasin1 = new Listes.BStyle();
      this.vSeparator2 = new VegaControl.VSeparator();
      this.vLabel1 = new VegaControl.VLabel();
      this.vAnnule = new VegaControl.Templates.VButtonTemplate();
      this.vSelect = new VegaControl.Templates.VButtonTemplate();
      this.Vcde = new VegaControl.VCheckBox();
      this.vdetecde = new VegaControl.VCheckBox();
      this.vVte = new VegaControl.VCheckBox();
      this.vAfficher = new VegaControl.VCheckBox();
      this.bMagasinBis = new Browse.BrowseColumnHeader();
      this.btypeBis = new Browse.BrowseColumnHeader();
      this.bTotalBis = new Browse.BrowseColumnHeader();
      this.vLigneVide = new VegaControl.VCheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
      this.vSplitContainer1.Panel1.SuspendLayout();
      this.vSplitContainer1.Panel2.SuspendLayout();
      this.vSplitContainer1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer2)).BeginInit();
      this.vSplitContainer2.Panel1.SuspendLayout();
      this.vSplitContainer2.Panel2.SuspendLayout();
      this.vSplitContainer2.SuspendLayout();
      this.SuspendLayout();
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
      this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bStyle1.IconPackImg = null;
      this.bStyle1.IconSize = 32;
      this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
      this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
      // 
      // bStyle2
      // 
      this.bStyle2.BackColor = System.Drawing.Color.White;
      this.bStyle2.CadreColor = System.Drawing.Color.Black;
      this.bStyle2.EcritureStyleDefaut = false;
      this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bStyle2.IconPackImg = null;
      this.bStyle2.IconSize = 32;
      this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
      this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
      // 
      // bStyle3
      // 
      this.bStyle3.BackColor = System.Drawing.Color.White;
      this.bStyle3.CadreColor = System.Drawing.Color.Black;
      this.bStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bStyle3.IconPackImg = null;
      this.bStyle3.IconSize = 32;
      this.bStyle3.ImageIndex = 0;
      this.bStyle3.SelectBackColor = System.Drawing.SystemColors.Highlight;
      this.bStyle3.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle3.SelectForeColor = System.Drawing.SystemColors.ControlText;
      // 
      // bStyle4
      // 
      this.bStyle4.BackColor = System.Drawing.Color.White;
      this.bStyle4.CadreColor = System.Drawing.Color.Black;
      this.bStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bStyle4.IconPackImg = null;
      this.bStyle4.IconSize = 32;
      this.bStyle4.ImageIndex = 1;
      this.bStyle4.SelectBackColor = System.Drawing.SystemColors.Highlight;
      this.bStyle4.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle4.SelectForeColor = System.Drawing.SystemColors.ControlText;
      // 
      // bStyle5
      // 
      this.bStyle5.BackColor = System.Drawing.Color.White;
      this.bStyle5.CadreColor = System.Drawing.Color.Black;
      this.bStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bStyle5.IconPackImg = null;
      this.bStyle5.IconSize = 32;
      this.bStyle5.ImageIndex = 2;
      this.bStyle5.SelectBackColor = System.Drawing.SystemColors.Highlight;
      this.bStyle5.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle5.SelectForeColor = System.Drawing.SystemColors.ControlText;
      // 
      // bStyle6
      // 
      this.bStyle6.BackColor = System.Drawing.Color.White;
      this.bStyle6.CadreColor = System.Drawing.Color.Black;
      this.bStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bStyle6.IconPackImg = null;
      this.bStyle6.IconSize = 32;
      this.bStyle6.ImageIndex = 3;
      this.bStyle6.SelectBackColor = System.Drawing.SystemColors.Highlight;
      this.bStyle6.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle6.SelectForeColor = System.Drawing.SystemColors.ControlText;
      // 
      // bStyle7
      // 
      this.bStyle7.BackColor = System.Drawing.Color.White;
      this.bStyle7.CadreColor = System.Drawing.Color.Black;
      this.bStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bStyle7.IconPackImg = null;
      this.bStyle7.IconSize = 32;
      this.bStyle7.ImageIndex = 4;
      this.bStyle7.SelectBackColor = System.Drawing.SystemColors.Highlight;
      this.bStyle7.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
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
      this.vSplitContainer1.Panel1.Controls.Add(this.uFichePhoto1);
      this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
      this.vSplitContainer1.Panel1MinSize = 100;
      // 
      // vSplitContainer1.Panel2
      // 
      this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
      this.vSplitContainer1.Panel2.Controls.Add(this.vSplitContainer2);
      this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
      this.vSplitContainer1.Panel2MinSize = 28;
      this.vSplitContainer1.Size = new System.Drawing.Size(593, 370);
      this.vSplitContainer1.SplitterDistance = 192;
      this.vSplitContainer1.TabIndex = 0;
      this.vSplitContainer1.TabStop = false;
      this.vToolTip.SetToolTip(this.vSplitContainer1, "");
      // 
      // uFichePhoto1
      // 
      this.uFichePhoto1.BackColor = System.Drawing.Color.White;
      this.uFichePhoto1.BClone = null;
      this.uFichePhoto1.BCreer = null;
      this.uFichePhoto1.BModifier = null;
      this.uFichePhoto1.BSelect = null;
      this.uFichePhoto1.BSupprimer = null;
      this.uFichePhoto1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.uFichePhoto1.ForeColor = System.Drawing.Color.White;
      this.uFichePhoto1.Location = new System.Drawing.Point(0, 0);
      this.uFichePhoto1.Name = "uFichePhoto1";
      this.uFichePhoto1.Size = new System.Drawing.Size(593, 192);
      this.uFichePhoto1.TabIndex = 0;
      this.vToolTip.SetToolTip(this.uFichePhoto1, "");
      this.uFichePhoto1.TypeFormSaisie = "";
      this.uFichePhoto1.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.vModele_SelectedIndexChanged);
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
      this.vSplitContainer2.Panel1.Controls.Add(this.vTaille);
      this.vSplitContainer2.Panel1.Controls.Add(this.rechercode);
      this.vToolTip.SetToolTip(this.vSplitContainer2.Panel1, "");
      this.vSplitContainer2.Panel1MinSize = 200;
      // 
      // vSplitContainer2.Panel2
      // 
      this.vSplitContainer2.Panel2.BackColor = System.Drawing.SystemColors.Control;
      this.vSplitContainer2.Panel2.Controls.Add(this.bCdeVteStock);
      this.vSplitContainer2.Panel2.Controls.Add(this.vSeparator2);
      this.vSplitContainer2.Panel2.Controls.Add(this.vLabel1);
      this.vToolTip.SetToolTip(this.vSplitContainer2.Panel2, "");
      this.vSplitContainer2.Panel2MinSize = 50;
      this.vSplitContainer2.Size = new System.Drawing.Size(593, 174);
      this.vSplitContainer2.SplitterDistance = 293;
      this.vSplitContainer2.TabIndex = 0;
      this.vSplitContainer2.TabStop = false;
      this.vToolTip.SetToolTip(this.vSplitContainer2, "");
      // 
      // vTaille
      // 
      this.vTaille.ActiveLecture = false;
      this.vTaille.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
      this.vTaille.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.vTaille.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.vTaille.GuidBrowse = "{456348EC-6CDF-4539-8EEE-21B975891B82}";
      this.vTaille.LinkedTabForms = null;
      this.vTaille.Location = new System.Drawing.Point(0, 26);
      this.vTaille.Metro = false;
      this.vTaille.Name = "vTaille";
      this.vTaille.SelectNiveauTree = 0;
      this.vTaille.Size = new System.Drawing.Size(290, 148);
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
      // 
      // bLibTaille
      // 
      this.bLibTaille.AutoGt = true;
      this.bLibTaille.ChampSQL = "l.libelle";
      this.bLibTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bLibTaille.ColForeColor = System.Drawing.Color.Black;
      this.bLibTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bLibTaille.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bLibTaille.FormatChamp = DalvaFen.ColumnCasing.NomPropre;
      this.bLibTaille.IconPackImg = null;
      this.bLibTaille.ListView = this.vTaille;
      this.bLibTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bLibTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bLibTaille.Text = "Tailles";
      this.bLibTaille.Width = 40;
      // 
      // bCode
      // 
      this.bCode.AutoGt = true;
      this.bCode.ChampSQL = "c.code";
      this.bCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bCode.ColForeColor = System.Drawing.Color.Black;
      this.bCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bCode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bCode.IconPackImg = null;
      this.bCode.ListView = this.vTaille;
      this.bCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bCode.Text = "Codes barres";
      this.bCode.Width = 90;
      // 
      // bPVHT
      // 
      this.bPVHT.AutoGt = true;
      this.bPVHT.ChampSQL = "a.pvaht";
      this.bPVHT.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bPVHT.ColForeColor = System.Drawing.Color.Black;
      this.bPVHT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bPVHT.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bPVHT.FormatChamp = DalvaFen.ColumnCasing.FormatMoney;
      this.bPVHT.IconPackImg = null;
      this.bPVHT.InfoToolTip = "Prix de vente HT";
      this.bPVHT.ListView = this.vTaille;
      this.bPVHT.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bPVHT.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bPVHT.Text = "Prix. Vte HT";
      this.bPVHT.Width = 70;
      // 
      // bPv
      // 
      this.bPv.AutoGt = true;
      this.bPv.ChampSQL = "a.pva";
      this.bPv.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.bPv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bPv.ColForeColor = System.Drawing.Color.Black;
      this.bPv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bPv.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bPv.FormatChamp = DalvaFen.ColumnCasing.FormatMoney;
      this.bPv.IconPackImg = null;
      this.bPv.InfoToolTip = "Prix de vente TTC";
      this.bPv.ListView = this.vTaille;
      this.bPv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bPv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bPv.Text = "Prix. Vte TTC";
      this.bPv.Width = 70;
      // 
      // bPvs
      // 
      this.bPvs.AutoGt = true;
      this.bPvs.ChampSQL = "es.pvs";
      this.bPvs.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.bPvs.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bPvs.ColForeColor = System.Drawing.Color.Black;
      this.bPvs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bPvs.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bPvs.FormatChamp = DalvaFen.ColumnCasing.FormatMoney;
      this.bPvs.IconPackImg = null;
      this.bPvs.InfoToolTip = "Prix de vente soldé ou promotionnel";
      this.bPvs.ListView = this.vTaille;
      this.bPvs.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bPvs.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bPvs.Text = "Prix. Vts/Vtp";
      this.bPvs.Width = 70;
      // 
      // bStock
      // 
      this.bStock.AutoGt = true;
      this.bStock.ChampSQL = "a.stock, AfficheQte(mo.unite, a.stock, mo.tailleenvente)";
      this.bStock.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.bStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStock.ColForeColor = System.Drawing.Color.Black;
      this.bStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStock.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bStock.FormatChamp = DalvaFen.ColumnCasing.FormatNombreEntier;
      this.bStock.IconPackImg = null;
      this.bStock.InfoToolTip = "Stock dans le magasin";
      this.bStock.ListView = this.vTaille;
      this.bStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bStock.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bStock.Text = "Stock";
      this.bStock.Width = 50;
      // 
      // bReservation
      // 
      this.bReservation.AutoGt = true;
      this.bReservation.ChampSQL = "a.qrev, AfficheQte(mo.unite, a.qrev, mo.tailleenvente)";
      this.bReservation.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.bReservation.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bReservation.ColForeColor = System.Drawing.Color.Black;
      this.bReservation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bReservation.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bReservation.FormatChamp = DalvaFen.ColumnCasing.FormatNombreEntier;
      this.bReservation.IconPackImg = null;
      this.bReservation.ListView = this.vTaille;
      this.bReservation.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bReservation.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bReservation.Text = "Réservation";
      this.bReservation.Width = 60;
      // 
      // bDateDispo
      // 
      this.bDateDispo.AutoGt = true;
      this.bDateDispo.ChampSQL = "dp.date_dispo";
      this.bDateDispo.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bDateDispo.ColForeColor = System.Drawing.Color.Black;
      this.bDateDispo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bDateDispo.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bDateDispo.FormatChamp = DalvaFen.ColumnCasing.FormatDate;
      this.bDateDispo.IconPackImg = null;
      this.bDateDispo.InfoToolTip = "Date de disponibilité des pièces chez le fournisseur ";
      this.bDateDispo.ListView = this.vTaille;
      this.bDateDispo.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bDateDispo.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bDateDispo.Text = "Disponibilité";
      this.bDateDispo.Width = 60;
      // 
      // rechercode
      // 
      this.rechercode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.rechercode.Champs = "code";
      this.rechercode.FileSchema = this.filecode;
      this.rechercode.ForceColor = false;
      this.rechercode.KeepDisplay = false;
      this.rechercode.Location = new System.Drawing.Point(0, 0);
      this.rechercode.Name = "rechercode";
      this.rechercode.Size = new System.Drawing.Size(290, 20);
      this.rechercode.SupportTransparency = false;
      this.rechercode.TabIndex = 2;
      this.rechercode.TextInterieur = "Recherche par codes...";
      this.vToolTip.SetToolTip(this.rechercode, "");
      this.rechercode.TypeRecherche = LectureCodeBarres.TypeRecherche.ReferenceProduit;
      this.rechercode.EvRechercheTerminee += new System.EventHandler<piu_GestionStock.EventArgsSelect>(this.rechercode_EvRechercheTerminer);
      // 
      // filecode
      // 
      this.filecode.Table = "code";
      // 
      // bCdeVteStock
      // 
      this.bCdeVteStock.ActiveLecture = false;
      this.bCdeVteStock.ActiveSelection = false;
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
      this.bCdeVteStock.Location = new System.Drawing.Point(0, 27);
      this.bCdeVteStock.Metro = false;
      this.bCdeVteStock.Name = "bCdeVteStock";
      this.bCdeVteStock.Quarantaine = false;
      this.bCdeVteStock.SelectNiveauTree = 0;
      this.bCdeVteStock.Size = new System.Drawing.Size(296, 147);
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
      // SMagasin1
      // 
      this.SMagasin1.BackColor = System.Drawing.Color.White;
      this.SMagasin1.CadreColor = System.Drawing.Color.Black;
      this.SMagasin1.EcritureStyleDefaut = false;
      this.SMagasin1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.SMagasin1.ForeColor = System.Drawing.Color.RoyalBlue;
      this.SMagasin1.IconPackImg = null;
      this.SMagasin1.IconSize = 32;
      this.SMagasin1.SelectBackColor = System.Drawing.SystemColors.Highlight;
      this.SMagasin1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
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
      this.vSeparator2.Size = new System.Drawing.Size(296, 6);
      this.vSeparator2.TabIndex = 0;
      this.vSeparator2.TabStop = false;
      this.vToolTip.SetToolTip(this.vSeparator2, "");
      // 
      // vLabel1
      // 
      this.vLabel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      this.vLabel1.Location = new System.Drawing.Point(0, 0);
      this.vLabel1.Name = "vLabel1";
      this.vLabel1.Size = new System.Drawing.Size(296, 21);
      this.vLabel1.TabIndex = 1;
      this.vLabel1.Text = "Stocks et commandes  (Cliquer sur la taille afin de filtrer tous les modèles avec" +
    " cette même taille et la même sous-famille)";
      this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vToolTip.SetToolTip(this.vLabel1, "");
      // 
      // vAnnule
      // 
      this.vAnnule.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
      this.vAnnule.Location = new System.Drawing.Point(530, 388);
      this.vAnnule.Name = "vAnnule";
      this.vAnnule.TabIndex = 1;
      this.vToolTip.SetToolTip(this.vAnnule, "Annule la modification des données et revient aux valeurs précédentes");
      this.vAnnule.UseVisualStyleBackColor = true;
      this.vAnnule.Click += new System.EventHandler(this.vAnnule_Click);
      // 
      // vSelect
      // 
      this.vSelect.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Select;
      this.vSelect.Location = new System.Drawing.Point(433, 388);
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
      this.Vcde.Location = new System.Drawing.Point(171, 405);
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
      this.vdetecde.Location = new System.Drawing.Point(265, 388);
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
      this.vVte.Location = new System.Drawing.Point(171, 388);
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
      this.vAfficher.Location = new System.Drawing.Point(12, 388);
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
      this.bMagasinBis.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bMagasinBis.ColForeColor = System.Drawing.Color.Black;
      this.bMagasinBis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bMagasinBis.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bMagasinBis.IconPackImg = null;
      this.bMagasinBis.ImageIndex = 0;
      this.bMagasinBis.ListView = this.bCdeVteStock;
      this.bMagasinBis.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bMagasinBis.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bMagasinBis.Text = "Magasin";
      this.bMagasinBis.VideSiDouble = true;
      this.bMagasinBis.Width = 120;
      // 
      // btypeBis
      // 
      this.btypeBis.AutoGt = true;
      this.btypeBis.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.btypeBis.ColForeColor = System.Drawing.Color.Black;
      this.btypeBis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.btypeBis.ForeColor = System.Drawing.SystemColors.ControlText;
      this.btypeBis.FormatChamp = DalvaFen.ColumnCasing.Transforme;
      this.btypeBis.IconPackImg = null;
      this.btypeBis.ImageIndex = 1;
      this.btypeBis.ListView = this.bCdeVteStock;
      this.btypeBis.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.btypeBis.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.btypeBis.Text = "Type";
      this.btypeBis.Width = 120;
      // 
      // bTotalBis
      // 
      this.bTotalBis.AutoGt = true;
      this.bTotalBis.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.bTotalBis.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bTotalBis.ColForeColor = System.Drawing.Color.Black;
      this.bTotalBis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bTotalBis.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bTotalBis.FormatChamp = DalvaFen.ColumnCasing.FormatMoneyRecalcul;
      this.bTotalBis.IconPackImg = null;
      this.bTotalBis.ListView = this.bCdeVteStock;
      this.bTotalBis.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bTotalBis.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.bTotalBis.Text = "Total";
      this.bTotalBis.Width = 50;
      // 
      // vLigneVide
      // 
      this.vLigneVide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.vLigneVide.AutoSize = true;
      this.vLigneVide.ImageFromIconPack = null;
      this.vLigneVide.Location = new System.Drawing.Point(265, 405);
      this.vLigneVide.Name = "vLigneVide";
      this.vLigneVide.Size = new System.Drawing.Size(136, 17);
      this.vLigneVide.TabIndex = 8;
      this.vLigneVide.Text = "Afficher les lignes vides";
      this.vToolTip.SetToolTip(this.vLigneVide, "");
      this.vLigneVide.UseVisualStyleBackColor = false;
      this.vLigneVide.CheckedChanged += new System.EventHandler(this.vLigneVide_CheckedChanged);
      // 
      // AideArticlePhoto
      // 
      this.AcceptButton = this.vSelect;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.CancelButton = this.vAnnule;
      this.ClientSize = new System.Drawing.Size(617, 423);
      this.Controls.Add(this.vLigneVide);
      this.Controls.Add(this.vAfficher);
      this.Controls.Add(this.vVte);
      this.Controls.Add(this.vdetecde);
      this.Controls.Add(this.Vcde);
      this.Controls.Add(this.vSelect);
      this.Controls.Add(this.vAnnule);
      this.Controls.Add(this.vSplitContainer1);
      this.MinimumSize = new System.Drawing.Size(633, 300);
      this.Name = "AideArticlePhoto";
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
    #endregion

  }

}
