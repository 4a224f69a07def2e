/*
 * A search field that lets the user pick one record from the database table selected by
 * TableToUse. Setting TableToUse runs Init, which resets the inherited search settings and refills
 * them for that table: display columns, key column, SQL table and extra conditions, browse grid
 * columns, row formatter, and an editor type string. Init ends by calling LectureInfo. That call
 * does nothing until the Load handler has set _Load, and Load calls LectureInfo again, so the
 * single-record check runs whether the table is set before or after loading. For five tables that
 * check counts the usable rows; when exactly one exists, it selects that row and locks the input.
 * The public setters adjust single settings after Init has run.
 */
using System;
using System.Windows.Forms;
using DalvaFen;
using DesignProgress;
using Parametre;
using TemplateObjet;
using LienSGBDM;
using Listes;
using Filters;
using RepGestionBase;
using RepGestionSQL;
using ObnoTor;
using System.ComponentModel;
using Browse;
using VegaControl.ParametreColonneVega;
using VegaControl;

using ExtractionWindow;

namespace AvTextBox
{
    /// <summary>
    /// Inherits the actual search and browse behaviour from AvAbstractRecherche and only fills the
    /// protected fields that drive it (_Champ, _Table, _RefInterne, _IColumns and the other
    /// underscore fields) according to the chosen table.
    /// </summary>
    public class AvRechFile : AvAbstractRecherche
    {
        #region Class GESTION-----------------------------------------------------
        #region Method Public----------------------------------------------------
        /// <summary>
        /// Runs only the layout setup. No table is configured until TableToUse is assigned, so a
        /// freshly built control has _TableToUse = None.
        /// </summary>
        public AvRechFile()
        {
            InitializeComponent();
        }
        #endregion
        #region Method Private---------------------------------------------------
        /// <summary>
        /// Sets the text colour of the inherited search button and text box, names the control and
        /// hooks Load. The layout is suspended and resumed around these assignments as in generated
        /// designer code.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // vBRecherche
            // 
            this.vBRecherche.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // vSaisieText
            // 
            this.vSaisieText.ForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // AvRechFile
            // 
            this.Name = "AvRechFile";
            this.Load += new System.EventHandler(this.AvRechFile_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// _Load must be raised before LectureInfo is called, because LectureInfo returns at once
        /// while _Load is false. A TableToUse assigned before loading therefore gets its
        /// single-record check here.
        /// </summary>
        private void AvRechFile_Load(object sender, EventArgs e)
        {
            _Load = true;
            LectureInfo();
        }
        
        /// <summary>
        /// Hooked by Init only for Magasin, MagasinTrac and MagasinTrad. It builds the SQL
        /// expression that the base search compares against typed text. The shop formatter's output
        /// is split on single spaces, and the words are chained into nested concat calls with
        /// PostgreSQL-style varchar casts and a literal space between them. For example, words a,
        /// b, c give concat(concat(a::varchar, ' '::varchar, b::varchar)::varchar, ' '::varchar,
        /// c::varchar). A single word is returned unchanged.
        /// </summary>
        private void AvRechFile_EvRechercheString(object sender, AvAbstractRecherche.RechercheStringArgs e)
        {
            // Split with a char array keeps empty entries, so each extra space in the formatter
            // output adds one more element to Mots.
            string[] Mots = ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, e.TableDeChamp).Split(new char[] { ' ' });
            // Mots always has at least one element, because Split returns the whole string when no
            // separator is found. Index 0 is therefore always present.
            string Recherche = Mots[0];
            for (int i = 1; i < Mots.Length; i++)
            {
                Recherche = string.Format("concat({0}::varchar, ' '::varchar, {1}::varchar)", Recherche, Mots[i]);
            }
            // Writing into the event args is how the result goes back to the base class that
            // raised EvRechercheString.
            e.Recherche = Recherche;
        }

        /// <summary>
        /// Detects the case where the chosen table holds exactly one usable row and then selects
        /// that row automatically. It runs only at run time and after Load. Only Société,
        /// Fournisseur, Marque, Magasin and SitesInternet are checked; for every other table the
        /// input state is left as Init set it.
        /// </summary>
        private void LectureInfo()
        {
            if (Parametre.Params.DesignMode == false && _Load == true)
            {
                if (_TableToUse == table.Société || _TableToUse == table.Fournisseur || _TableToUse == table.Marque || _TableToUse == table.Magasin || _TableToUse == table.SitesInternet)
                {
                    string Query = "";
                    // Each query returns one aggregate row: column 0 is the smallest key, with '0'
                    // when no row matches, and column 1 is the row count. The callback below reads
                    // them in that order.
                    switch (_TableToUse)
                    {
                        case table.Société:
                            Query = "SELECT COALESCE(MIN(no_societe), '0'), count(*) FROM societe";
                            break;
                        case table.Magasin:
                            Query = "SELECT COALESCE(MIN(no_magasin), '0'), count(*) FROM magasin";
                            break;
                        case table.Fournisseur:
                            // count(*) counts rows of the left join, so a supplier with two
                            // lienfourmarque rows counts as two. A supplier with no link still
                            // counts once.
                            Query = "SELECT COALESCE(MIN(t1.no_fournisseur), '0'), count(*) FROM fournisseur AS t1 LEFT JOIN lienfourmarque AS t2 ON(t1.no_fournisseur = t2.no_fournisseur)";
                            break;
                        case table.Marque:
                            // The brand query uses the same left join on lienfourmarque as the
                            // supplier query, so brand rows are counted per link in the same way.
                            Query = "SELECT COALESCE(MIN(t1.no_marque), '0'), count(*) FROM marque AS t1 LEFT JOIN lienfourmarque AS t2 ON(t1.no_marque = t2.no_marque)";
                            break;
                        case table.SitesInternet:
                            Query = "SELECT COALESCE(MIN(s1.no_si_site), '0'), count(*) FROM si_site AS s1";
                            break;
                    }
                    // The component is built from the query and asked for its filter. Its
                    // SQLFilter text, when not empty, becomes the whole WHERE clause in place of
                    // the default quarantine condition.
                    FrontEndFilterComponent Filter = new FrontEndFilterComponent(Query);

                    Filter.FilterQuery(Query);
                    string Filtre = Filter.SQLFilter;
                    if (Filtre != "")
                    {
                        // Appending WHERE at the end is valid because none of the five base
                        // queries has a WHERE or GROUP BY yet.
                        Query += " WHERE " + Filtre;
                    }
                    else
                        switch (_TableToUse)
                        {
                            case table.Société:
                                Query += " WHERE societe.quarantaine = 0";
                                break;
                            case table.Magasin:
                                Query += " WHERE magasin.quarantaine = 0";
                                break;
                            case table.Fournisseur:
                                Query += " WHERE t1.quarantaine = 0";
                                break;
                            case table.Marque:
                                Query += " WHERE t1.quarantaine = 0";
                                break;
                            case table.SitesInternet:
                                Query += " WHERE s1.quarantaine = 0";
                                break;
                        }
                    // Both locals are captured by the lambdas below. The reader callback writes
                    // them, and the completion callback reads them. They stay 0 if no row is read.
                    int Cpt = 0;
                    long No = 0;

                    // FindForm returns null while the control is not yet placed on a form. In that
                    // case the application's main window is passed to SGBDM.Action instead.
                    var curForm = FindForm();
                    if (curForm == null)
                        curForm = WindowsManager.Manager.MainWindow;
                    // The first delegate runs the query, and the second acts on the captured Cpt
                    // and No. The second depends on values written by the first, so it must run
                    // after the reader has finished.
                    SGBDM.Action(curForm,    //control
                            (ContexteFrontEnd c) => // action on fontEndBase 
                            {
                                c.SQLReader(Query, // req 
                                    (SQLReaderResult data) => // extract for each data
                                    {
                                        // Ordinals follow the SELECT list: 1 is count(*) and 0 is
                                        // the minimum key. Because the query aggregates, this
                                        // callback receives a single row.
                                        Cpt = (int)data.DataReader.GetInt32(1);
                                        No = (long)data.DataReader.GetInt64(0);
                                    });
                            },
                         (Traitment p) =>
                         {
                             // Exactly one row means the minimum key is that row's key. For
                             // example, a single shop numbered 5 out of quarantine returns (5, 1),
                             // and Choix becomes "5". Zero rows or two or more rows fall through
                             // to the else branch.
                             if (Cpt == 1)
                             {
                                 // An existing choice in _Choixref is left as it is. The input is
                                 // still locked and the events still fire.
                                 if (this._Choixref == "") 
                                 {
                                     // _TabKey is raised before Choix is assigned, so whatever the
                                     // base does on that assignment already sees the flag.
                                     _TabKey = true;
                                     Choix = No.ToString();
                                 }
                                 // With one possible value there is nothing to type or browse, so
                                 // both inputs are disabled.
                                 vSaisieText.Enabled = false;
                                 vBRecherche.Enabled = false;
                                 
                                 // Raises the change and validation events even though the user
                                 // did nothing, so listeners learn about the automatic selection.
                                 OnDataChanged();
                                 OnDataValidated();
                             }
                             else
                             {
                                 // Re-enables the inputs, which undoes a lock left by an earlier
                                 // single-row result, for example after TableToUse changes or rows
                                 // are added.
                                 vSaisieText.Enabled = true;
                                 vBRecherche.Enabled = true;
                             }
                         }
                     );

                    
                }
            }
        }

        

        /// <summary>
        /// Applies the settings of _TableToUse. It is called from the TableToUse setter, including
        /// when the same value is assigned again. Fields that a case does not assign keep whatever
        /// ReSetTableRead leaves in them. None and the obsolete members match no case, so they only
        /// reset the settings and rerun LectureInfo.
        /// </summary>
        private void Init()
        {
            // Unhooking first stops repeated Init calls from stacking the shop handler. Removing a
            // handler that is not attached has no effect in C#.
            this.EvRechercheString -= AvRechFile_EvRechercheString;
            ReSetTableRead();
            switch (_TableToUse)
            {
                case table.ts_params:
                    // _BaseModifier takes "Namespace.Type, Assembly" strings. Cases that define
                    // their own browse grid set it to an empty string instead.
                    _BaseModifier = "GestionVteBis.TicketService.ListeTicketService, GestionVteBis";
                    _Champ = "libelle";
                    _RefInterne = "no_ts_params";
                    _SqlAddTable = "ts_params";
                    _Table = "ts_params";
                    // Every case that fills _IColumns also sets _GuidBrowse. Inventaire and
                    // InventaireFull use the same value.
                    _GuidBrowse = "{C5E5B578-52A5-4A92-95B9-9507B42A73B7}";
                    break;
                case table.Alerte:
                    _BaseModifier = "StockIdeal.Alertes, StockIdeal";
                    _Champ = "libelle";
                    _RefInterne = "no_alerte";
                    _SqlAddTable = "alerte";
                    _Table = "alerte";
                    _GuidBrowse = "{BD439C85-4436-4A86-B8E1-45DC3659F3AB}";
                    break;
                // The four category cases differ only in the type string, the key column and the
                // table number suffix.
                case table.Catégorie1:
                    _BaseModifier = "BaseSetup.ParamCategorie1,BaseSetup";
                    _Champ = "Libelle";
                    _RefInterne = "no_categorie1";
                    _Table = "categorie1";
                    break;
                case table.Catégorie2:
                    _BaseModifier = "BaseSetup.ParamCategorie2,BaseSetup";
                    _Champ = "Libelle";
                    _RefInterne = "no_categorie2";
                    _Table = "categorie2";
                    break;
                case table.Catégorie3:
                    _BaseModifier = "BaseSetup.ParamCategorie3,BaseSetup";
                    _Champ = "Libelle";
                    _RefInterne = "no_categorie3";
                    _Table = "categorie3";
                    break;
                case table.Catégorie4:
                    _BaseModifier = "BaseSetup.ParamCategorie4,BaseSetup";
                    _Champ = "Libelle";
                    _RefInterne = "no_categorie4";
                    _Table = "categorie4";
                    break;
                case table.ClaviersTactiles:
                    _Champ = "Libelle";
                    _BaseModifier = "GestionVte.Tactile.ClaviersTactile, GestionVte";
                    _RefInterne = "no_clavierstactile";
                    _Table = "clavierstactile";
                    break;
                case table.Collection:
                    _BaseModifier = "BaseSetup.ParamCollections,BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_collection";
                    _Table = "collection";
                    break;
                case table.Etiquette:
                    _BaseModifier = "BaseSetup.ParamEtiquettes,BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_etiquette";
                    _Table = "etiquette";
                    // The condition starts with AND because it is appended to an existing
                    // condition. The enum value is converted to its integer and quoted, so the SQL
                    // compares TypeEtiquette with a string.
                    _SQLAddCondition = string.Format("AND TypeEtiquette = '{0}'", Convert.ToInt32(TypeEtiquette.Article).ToString());
                    break;
                // The Etiquette variants all read the same etiquette table. Only the TypeEtiquette
                // value in _SQLAddCondition tells them apart.
                case table.EtiquetteClient:
                    _BaseModifier = "BaseSetup.ParamEtiquettes,BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_etiquette";
                    _Table = "etiquette";
                    _SQLAddCondition = string.Format("AND TypeEtiquette = '{0}'", Convert.ToInt32(TypeEtiquette.Client).ToString());
                    break;
                case table.EtiquetteZone:
                    _BaseModifier = "BaseSetup.ParamEtiquettes,BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_etiquette";
                    _Table = "etiquette";
                    _SQLAddCondition = string.Format("AND TypeEtiquette = '{0}'", Convert.ToInt32(TypeEtiquette.Zone).ToString());
                    break;
                case table.EtiquetteMagasinQRCode:
                    _BaseModifier = "BaseSetup.ParamEtiquettes,BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_etiquette";
                    _Table = "etiquette";
                    _SQLAddCondition = string.Format("AND TypeEtiquette = '{0}'", Convert.ToInt32(TypeEtiquette.MagasinQRCode).ToString());
                    break;
                case table.EtiquetteTicketQRCode:
                    _BaseModifier = "BaseSetup.ParamEtiquettes,BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_etiquette";
                    _Table = "etiquette";
                    _SQLAddCondition = string.Format("AND TypeEtiquette = '{0}'", Convert.ToInt32(TypeEtiquette.TicketQRCode).ToString());
                    break;
                case table.Fournisseur:
                    _BaseModifier = "BaseSetup.ParamFournisseurs,BaseSetup";
                    // Columns carry the table prefix fournisseur because the condition below
                    // refers to fournisseur.no_fournisseur inside a subquery.
                    _Champ = "fournisseur.nom";
                    _RefInterne = "fournisseur.no_fournisseur";
                    _Table = "fournisseur";
                    // This case keeps only suppliers that have at least one lienfourmarque row.
                    _SQLAddCondition = string.Format("AND (SELECT count(*) FROM lienfourmarque WHERE lienfourmarque.no_fournisseur = fournisseur.no_fournisseur) > 0", Convert.ToInt32(TypeEtiquette.Client).ToString());
                    break;
                case table.Grille_tailles:
                    _BaseModifier = "BaseSetup.ParamGT,BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_grille_taille";
                    _Table = "grille_taille";
                    break;
                case table.Groupe_Magasins:
                    // Switch sections share one variable scope, so columnLib declared here is
                    // reassigned rather than redeclared by the Inventaire, InventaireFull and
                    // Modele cases. The bare braces only group the assignments.
                    BrowseColumnHeader columnLib = new BrowseColumnHeader();
                    {
                        columnLib.Text = "Libellé";
                        columnLib.Width = 140;
                        columnLib.ChampSQL = "libelle";
                    }
                    // _IColumns is not cleared in this method. Whatever ReSetTableRead leaves
                    // there stays ahead of the added headers.
                    _IColumns.Add(columnLib);
                    _SqlAddTable = "groupe_magasins";
                    _SqlChampDeReference = "no_groupe_magasins";
                    _BaseModifier = "";
                    _Champ = "libelle";
                    _RefInterne = "no_groupe_magasins";
                    _Table = "groupe_magasins";
                    _GuidBrowse = "{2B088CD7-FDCE-4FE0-890D-FECF466333C1}";
                    break;
                case table.GrilleNiveau1:
                    _Champ = "libelle";
                    _BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau1, BaseSetup";
                    _RefInterne = "no_grilleniveau1";
                    _Table = "grilleniveau1";
                    break;
                case table.GrilleNiveau2:
                    _Champ = "libelle";
                    _BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau2, BaseSetup";
                    _RefInterne = "no_grilleniveau2";
                    _Table = "grilleniveau2";
                    break;
                case table.GrilleNiveau3:
                    _Champ = "libelle";
                    _BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau3, BaseSetup";
                    _RefInterne = "no_grilleniveau3";
                    _Table = "grilleniveau3";
                    break;
                case table.GrilleNiveau4:
                    _Champ = "libelle";
                    _BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau4, BaseSetup";
                    _RefInterne = "no_grilleniveau4";
                    _Table = "grilleniveau4";
                    break;
                case table.GroupeTaxes:
                    _BaseModifier = "BaseSetup.ParamTaxes, BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_groupe_taxe";
                    _Table = "groupe_taxe";
                    break;
                case table.Inventaire:
                    // columnDate is also shared with the InventaireFull case through the common
                    // switch scope.
                    BrowseColumnHeader columnDate = new BrowseColumnHeader();
                    columnDate.Text = "Date";
                    columnDate.Width = 100;
                    columnDate.ChampSQL = "date";
                    columnDate.FormatChamp = ColumnCasing.DateCourte;
                    _IColumns.Add(columnDate);
                    columnLib = new BrowseColumnHeader();
                    {
                        columnLib.Text = "Libellé";
                        columnLib.Width = 140;
                        columnLib.ChampSQL = "libelle";
                    }
                    _IColumns.Add(columnLib);
                    _SqlAddTable = "invent";
                    _SqlChampDeReference = "no_invent";
                    // Inventaire leaves out inventories whose state is
                    // TypeInventaire.ChargementPartiel. InventaireFull below is identical except
                    // that it sets no such restriction.
                    _SqlAddWhere = String.Format("state <> {0}", (int)TypeInventaire.ChargementPartiel);
                    _BaseModifier = "";
                    _Champ = "libelle";
                    _RefInterne = "no_invent";
                    _Table = "invent";
                    _GuidBrowse = "{525DB3A4-8593-4ACA-81D3-2677993F7FDC}";
                    break;
                case table.InventaireFull:
                    columnDate = new BrowseColumnHeader();
                    columnDate.Text = "Date";
                    columnDate.Width = 100;
                    columnDate.ChampSQL = "date";
                    columnDate.FormatChamp = ColumnCasing.DateCourte;
                    _IColumns.Add(columnDate);
                    columnLib = new BrowseColumnHeader();
                    {
                        columnLib.Text = "Libellé";
                        columnLib.Width = 140;
                        columnLib.ChampSQL = "libelle";
                    }
                    _IColumns.Add(columnLib);
                    _SqlAddTable = "invent";
                    _SqlChampDeReference = "no_invent";
                    _BaseModifier = "";
                    _Champ = "libelle";
                    _RefInterne = "no_invent";
                    _Table = "invent";
                    _GuidBrowse = "{525DB3A4-8593-4ACA-81D3-2677993F7FDC}";
                    break;
                    
                case table.LibTaille:
                    BrowseColumnHeader colLibTaille = new BrowseColumnHeader();
                    colLibTaille.Text = "Taille";
                    colLibTaille.Width = 100;
                    // The header reads two columns, and PTaille formats them. _SqlAddOrder sorts
                    // by ordre, so sizes appear in their stored order rather than alphabetically.
                    colLibTaille.ChampSQL = "ordre, libelle";
                    colLibTaille.FormatChamp = ColumnCasing.PlainNoCase;
                    colLibTaille.procStyle = ProcedureFormatage.PTaille;
                    _IColumns.Add(colLibTaille);
                    _SqlAddTable = "libtaille";
                    _SqlChampDeReference = "no_libtaille";
                    _BaseModifier = "";
                    _Champ = "libelle";
                    _RefInterne = "no_libtaille";
                    _Table = "libtaille";
                    _SqlAddOrder = "ordre";
                    _GuidBrowse = "{A0BCA865-8B4F-4F29-974D-56001B471102}";
                    break;
                case table.Banque:
                    // Banque and CompteBanque alias their table, so the display and key columns
                    // carry the same alias prefix as _Table.
                    _Champ = "b.nom";
                    _BaseModifier = "BaseSetup.ParamBanque, BaseSetup";
                    _RefInterne = "b.no_banque";
                    _Table = "banque AS b";
                    break;
                case table.CompteBanque:
                    _Champ = "cb.nom";
                    _BaseModifier = "BaseSetup.ParamCompteBanque, BaseSetup";
                    _RefInterne = "cb.no_comptebanque";
                    _Table = "comptebanque AS cb";
                    break;
                case table.MagasinTrac:
                    // The shop column list is built for alias mag. Replace then renames every
                    // no_magasin occurrence to no_magasinc to match the key of _view_magasinc.
                    _Champ = ProcedureFormatage.ChampSqlMagasin("mag");
                    _Champ = _Champ.Replace("no_magasin", "no_magasinc");
                    ProStyle = ProcedureFormatage.PMagasin;
                    // This attaches AvRechFile_EvRechercheString. It is detached again at the
                    // start of the next Init.
                    EvRechercheString += AvRechFile_EvRechercheString;
                    _BaseModifier = "BaseSetup.ParamMagasinsc, BaseSetup";
                    _RefInterne = "mag.no_magasinc";
                    _Table = "_view_magasinc AS mag";
                    break;
                case table.MagasinTrad:
                    // This mirrors MagasinTrac but targets _view_magasind, so the key column is
                    // renamed to no_magasind.
                    _Champ = ProcedureFormatage.ChampSqlMagasin("mag");
                    _Champ = _Champ.Replace("no_magasin", "no_magasind");
                    ProStyle = ProcedureFormatage.PMagasin;
                    EvRechercheString += AvRechFile_EvRechercheString;
                    _BaseModifier = "BaseSetup.ParamMagasinsd, BaseSetup";
                    _RefInterne = "mag.no_magasind";
                    _Table = "_view_magasind AS mag";
                    break;
                case table.Magasin:
                    _Champ = ProcedureFormatage.ChampSqlMagasin("mag");
                    ProStyle = ProcedureFormatage.PMagasin;
                    EvRechercheString += AvRechFile_EvRechercheString;
                    _BaseModifier = "BaseSetup.ParamMagasins, BaseSetup";
                    _RefInterne = "mag.no_magasin";
                    _Table = "magasin AS mag ";
                    break;
                case table.Mailing:
                    _Champ = "libelle";
                    _BaseModifier = "Mailing.ListePublipostage, Mailing";
                    _RefInterne = "no_mailing";
                    _Table = "mailing";
                    break;
                case table.Marque:
                    _BaseModifier = "BaseSetup.ParamMarques,BaseSetup";
                    _Champ = "marque.nom";
                    _RefInterne = "marque.no_marque";
                    _Table = "marque";
                    break;
                case table.Membre:
                    // Membre turns on the pre-search through the re_client table. Filtre is set to
                    // null so that a filter left by FamilleClient or VendeurActif does not carry
                    // over.
                    _PreActiveRechereche = true;
                    _PreChampRecherche = "champ";
                    _PreLienRecherche = "no_membre";
                    _PreSQLRecherche = "membre";
                    _PreTableRecherche = "re_client"; 
                    _Champ = "nom, prenom";
                    ProStyle = ProcedureFormatage.PMembre;
                    _BaseModifier = "Clients.ListeClients,Clients";
                    _RefInterne = "no_membre";
                    _Table = "membre";
                    Filtre = null;
                    _SqlAddWhere = "";
                    _SQLAddJointure = "LEFT JOIN familleclient AS f ON(membre.no_familleclient = f.no_familleclient)";
                    break;
                case table.FamilleClient:
                    _PreActiveRechereche = true;
                    _PreChampRecherche = "champ";
                    _PreLienRecherche = "no_membre";
                    _PreSQLRecherche = "membre";
                    _PreTableRecherche = "re_client";
                    // FamilleClient shows member names but returns the family key through the
                    // familleclient join, and _SqlAddWhere restricts the rows to membre.chef.
                    _Champ = "membre.nom, membre.prenom";
                    ProStyle = ProcedureFormatage.PMembre;
                    _BaseModifier = "Clients.ListeClients, Clients";
                    _RefInterne = "f.no_familleclient";
                    _Table = "membre";
                    Filtre = new object[] { 0, "chef" };
                    _SqlAddWhere = "membre.chef";
                    _SQLAddJointure = "LEFT JOIN familleclient AS f ON(membre.no_familleclient = f.no_familleclient)";
                    break;
                case table.Modele:
                    _BaseModifier = "";
                    _Champ = "code_modele, libelle";
                    _RefInterne = "no_modele";
                    _Table = "modele";
                    _SqlAddTable = "modele";
                    _SqlChampDeReference = "no_modele";
                    ProStyle = ProcedureFormatage.PModeleOnly;
                    // The code column's ImageIndex is taken from the ModeleOrType.ModeleButMessage
                    // enum value.
                    BrowseColumnHeader columnCodeModele = new BrowseColumnHeader();
                    {
                        columnCodeModele.Text = "Code Modèle";
                        columnCodeModele.Width = 140;
                        columnCodeModele.ChampSQL = "code_modele";
                        columnCodeModele.ImageIndex = (int)ProcedureFormatage.ModeleOrType.ModeleButMessage;
                    }
                    _IColumns.Add(columnCodeModele);
                    columnLib = new BrowseColumnHeader();
                    {
                        columnLib.Text = "Libellé";
                        columnLib.Width = 140;
                        columnLib.ChampSQL = "libelle";
                    }
                    _IColumns.Add(columnLib);
                    _GuidBrowse = "{2FF13154-9251-41BA-AD15-2D34676381A4}";
                    break;
                case table.Monnaie:
                    _BaseModifier = "BaseSetup.ParamMonnaies,BaseSetup";
                    _Champ = "nom";
                    _RefInterne = "no_monnaies";
                    _Table = "monnaies";
                    break;
                case table.Mouvement:
                    _BaseModifier = "Mouvements.SelectionMvt,Mouvements";
                    _RefInterne = "no_entmvt";
                    _Table = "entmvt as e";
                    _SQLAddJointure = "LEFT JOIN collection as co USING(no_collection)";
                    _Champ = "e.code_ent, co.libelle";
                    // Formats a movement row from its two selected columns: the code goes through
                    // PCode, and the collection label is upper-cased. For example, code X and
                    // label hiver give PCode's text for X, then a space, then HIVER.
                    ProStyle = (TManager, D, vLine) =>
                    {
                        return String.Format
                        (
                            "{0} {1}",
                            ProcedureFormatage.PCode(TManager, D, new object[] { vLine[0] }),
                            vLine[1].ToString().ToUpper()
                        );
                    };
                    // Typing is disabled for movements. LectureInfo does not handle this table, so
                    // nothing re-enables the text box while it is selected.
                    vSaisieText.Enabled = false;
                    break;
                case table.Niveau1:
                    _BaseModifier = "BaseSetup.ParamNiveau1,BaseSetup";
                    _Champ = "Libelle";
                    _RefInterne = "no_niveau1";
                    _Table = "niveau1";
                    break;
                case table.Niveau2:
                    _BaseModifier = "BaseSetup.ParamNiveau2,BaseSetup";
                    _Champ = "Libelle";
                    _RefInterne = "no_niveau2";
                    _Table = "niveau2";
                    break;
                case table.Niveau3:
                    _BaseModifier = "BaseSetup.ParamNiveau3,BaseSetup";
                    _Champ = "Libelle";
                    _RefInterne = "no_niveau3";
                    _Table = "niveau3";
                    break;
                case table.Niveau4:
                    _BaseModifier = "BaseSetup.ParamNiveau4,BaseSetup";
                    _Champ = "Libelle";
                    _RefInterne = "no_niveau4";
                    _Table = "niveau4";
                    break;
                case table.Pays:
                    BrowseColumnHeader columnPays;
                    
                    {
                        columnPays = new BrowseColumnHeader();                        
                    }
                    // ForceFormat fills the header's SQL columns and formatter, and both are
                    // copied into the search settings. The header itself is never added to
                    // _IColumns.
                    AutoFormat.ForceFormat(columnPays, FormatHeaderType.Libellé, new string[] { "" });
                    _Champ = columnPays.ChampSQL;
                    ProStyle = columnPays.procStyle;
                    _BaseModifier = "BaseSetup.ParamPays,BaseSetup";
                    _RefInterne = "no_pays";
                    _Table = "pays";
                    break;
                case table.PlanAchat:
                    _Champ = "libelle";
                    _BaseModifier = "PlanAchat.PlanDAchat, PlanAchat";
                    _RefInterne = "no_entplan";
                    _Table = "entplan";
                    break;
                case table.PlanSolde:
                    BrowseColumnHeader columnLibSolde = new BrowseColumnHeader();
                    {
                        columnLibSolde.Text = "Libellé";
                        columnLibSolde.Width = 140;
                        columnLibSolde.ChampSQL = "libelle";
                    }
                    _IColumns.Add(columnLibSolde);
                    BrowseColumnHeader columnDateDebut = new BrowseColumnHeader();
                    columnDateDebut.Text = "Date de début";
                    columnDateDebut.Width = 100;
                    columnDateDebut.ChampSQL = "date_debut";
                    columnDateDebut.FormatChamp = ColumnCasing.DateCourte;
                    _IColumns.Add(columnDateDebut);
                    BrowseColumnHeader columnDateFin = new BrowseColumnHeader();
                    columnDateFin.Text = "Date de fin";
                    columnDateFin.Width = 100;
                    columnDateFin.ChampSQL = "date_fin";
                    columnDateFin.FormatChamp = ColumnCasing.DateCourte;
                    _IColumns.Add(columnDateFin);
                    _SqlAddTable = "soldeentete";
                    _SqlChampDeReference = "no_soldeentete";
                    _BaseModifier = "";
                    _Champ = "libelle";
                    _RefInterne = "no_soldeentete";
                    _Table = "soldeentete";
                    _GuidBrowse = "{CF4922E6-A618-4504-83F1-4979EC9B6A41}";
                    break;
                case table.Profils:
                    _Champ = "utilisateur";
                    _BaseModifier = "";
                    _SqlChampDeReference = "no_profil";
                    BrowseColumnHeader columnUtilisateur = new BrowseColumnHeader();
                    {
                        columnUtilisateur.Text = "Utilisateur";
                        columnUtilisateur.Width = 90;
                        columnUtilisateur.ChampSQL = "utilisateur";
                    }
                    _IColumns.Add(columnUtilisateur);
                    _SqlAddTable = "profil";
                    _RefInterne = "no_profil";
                    _Table = "profil";
                    _GuidBrowse = "{C6B1EAC6-40A6-40FA-94AD-B46D04EAEB86}";
                    break;
                case table.Referencier:
                    _Champ = "libelle";
                    _BaseModifier = "Referencier.Parametrages.ListeReferencier, Referencier";
                    _RefInterne = "no_param_referencier";
                    _Table = "param_referencier";
                    break;
                case table.Reglement:
                    BrowseColumnHeader columnReglement;
                    {
                        columnReglement = new BrowseColumnHeader();
                    }
                    AutoFormat.ForceFormat(columnReglement, FormatHeaderType.Règlement, new string[] { "" });
                    // Reglement takes only the formatter from the forced header and sets its own
                    // three-column _Champ.
                    _Champ = "type_reg, libelle, UPPER(flag)";
                    ProStyle = columnReglement.procStyle;
                    _BaseModifier = "BaseSetup.ParamModeRegl,BaseSetup";
                    _RefInterne = "no_reglement";
                    _Table = "reglement";
                    break;
                case table.Replicateurs:
                    _Champ = "url,port";
                    _BaseModifier = "";
                    _SqlChampDeReference = "no_rep_replicateur";
                    // += adds to whatever delegate ProStyle already holds. When a multicast
                    // delegate with a return value is invoked, the last one added supplies the
                    // result.
                    ProStyle += (TManager, D, vLine) =>
                    {
                        // The row's two values fill the placeholders in url, port order. For
                        // example, host and 8080 give host:8080.
                        return string.Format("{0}:{1}", vLine);
                    };
                    BrowseColumnHeader columnUrl = new BrowseColumnHeader();
                    {
                        columnUrl.Text = "Hôte de connexion";
                        columnUrl.Width = 90;
                        columnUrl.ChampSQL = "url";
                    }
                    _IColumns.Add(columnUrl);
                    BrowseColumnHeader columnPort = new BrowseColumnHeader();
                    {
                        columnPort.Text = "Port";
                        columnPort.Width = 60;
                        columnPort.ChampSQL = "port";
                    }
                    _IColumns.Add(columnPort);
                    _SqlAddTable = "rep_replicateur";
                    _RefInterne = "no_rep_replicateur";
                    _Table = "rep_replicateur";
                    _GuidBrowse = "{D0FCEF3B-391F-4C94-9F10-458EA73AB634}";
                    break;
                case table.Saison:
                    _BaseModifier = "BaseSetup.ParamSaisons,BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_saison";
                    _Table = "saison";
                    break;
                case table.SitesInternet:
                    _BaseModifier = "iCatalog.ManageWebsites.WebsitesList,iCatalog";
                    _Champ = "libelle";
                    _RefInterne = "no_si_site";
                    _Table = "si_site";
                    break;
                case table.Société:
                    _BaseModifier = "BaseSetup.ParamSocietes,BaseSetup";
                    _Champ = "nom";
                    _RefInterne = "no_societe";
                    _Table = "societe";
                    break;
                case table.Sous_famille:
                    BrowseColumnHeader columnSousFamille;
                    {
                        columnSousFamille = new BrowseColumnHeader();
                    }
                    // The header is formatted for alias sf, which matches the sous_family alias
                    // used in _Table and _RefInterne.
                    AutoFormat.ForceFormat(columnSousFamille, FormatHeaderType.RFS, new string[] { "sf" });
                    _Champ = columnSousFamille.ChampSQL;
                    ProStyle = columnSousFamille.procStyle;
                    _BaseModifier = "BaseSetup.ParamRFS, BaseSetup";
                    _RefInterne = "sf.no_sous_famille";
                    _Table = "sous_famille AS sf";
                    break;
                case table.Thème:
                    _BaseModifier = "BaseSetup.ParamThemes,BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_theme";
                    _Table = "theme";
                    break;
                case table.Transporteurs:
                    _BaseModifier = "iCatalog.ManageWebsites.TransporteursList,iCatalog";
                    _Champ = "nom";
                    _RefInterne = "no_si_transporteur";
                    _Table = "si_transporteur";
                    break;
                case table.TypeCarte:
                    _Champ = "libelle";
                    _BaseModifier = "Clients.Carte.ParamTypeCarte,Clients";
                    _RefInterne = "no_typecarte";
                    _Table = "typecarte";
                    break;
                case table.TypeCartePrePayee:
                    _BaseModifier = "GestionVteBis.Cartepaiement.TCartePaiement, GestionVteBis";
                    _Champ = "libelle";
                    _RefInterne = "no_cp_param";
                    _Table = "cp_param";
                    break;
                case table.TypeClaviers:
                    _BaseModifier = "BaseSetup.ListeClavier,BaseSetup";
                    _Champ = "Libelle";
                    _RefInterne = "no_TypeClaviers";
                    _Table = "TypeClaviers";
                    break;
                case table.TypeReglementEcheancier:
                    _BaseModifier = "BaseSetup.ParamTypeReglEcheancier,BaseSetup";
                    _Champ = "libelle";
                    _RefInterne = "no_regech";
                    _Table = "regech";
                    break;
                case table.Vendeur:
                    _Champ = ProcedureFormatage.ChampSqlVendeur("v");
                    ProStyle = ProcedureFormatage.PVendeur;
                    _BaseModifier = "BaseSetup.ParamVendeurs,BaseSetup";
                    _RefInterne = "no_vendeur";
                    _Table = "vendeur AS v";
                    // Vendeur clears any restriction so that deactivated sellers stay selectable.
                    // VendeurActif below excludes them through three settings: the WHERE part, the
                    // AND condition and Filtre.
                    _SqlAddWhere = "";
                    break;
                
                case table.VendeurActif:
                    _Champ = ProcedureFormatage.ChampSqlVendeur("v");
                    ProStyle = ProcedureFormatage.PVendeur;
                    _BaseModifier = "BaseSetup.ParamVendeurs,BaseSetup";
                    _RefInterne = "no_vendeur";
                    _Table = "vendeur AS v";
                    _SqlAddWhere = "v.desactiver = false";
                    _SQLAddCondition = " and v.desactiver = false";
                    Filtre = new object[] { 0, "desactiver = false" };
                    break;
                case table.ClassificationSansTerminal:
                    _Champ = "c.t_coderef, c.libelle";
                    // The two classification cases are identical except for the terminal flag used
                    // in their three restrictions.
                    ProStyle = ProcedureFormatage.PSousFamille;
                    _BaseModifier = "BaseSetup.ParamRFS,BaseSetup";
                    _RefInterne = "no_classification";
                    _Table = "classification AS c";
                    _SqlAddWhere = "c.terminal = false";
                    _SQLAddCondition = " and c.terminal = false";
                    Filtre = new object[] { 0, "terminal = false" };
                    break;
                case table.ClassificationQueTerminal:
                    _Champ = "c.t_coderef, c.libelle";
                    ProStyle = ProcedureFormatage.PSousFamille;
                    _BaseModifier = "BaseSetup.ParamRFS,BaseSetup";
                    _RefInterne = "no_classification";
                    _Table = "classification AS c";
                    _SqlAddWhere = "c.terminal = true";
                    _SQLAddCondition = " and c.terminal = true";
                    Filtre = new object[] { 0, "terminal = true" };
                    break;
                    
            }
            // The count check runs here only if the control has already loaded; otherwise Load
            // runs it later.
            LectureInfo();
        }
        
        #endregion
        #region Accesseurs-------------------------------------------------------
        #endregion
        #endregion

        #region Attributs---------------------------------------------------
        /// <summary>
        /// Stays false until Load fires. It keeps LectureInfo from querying the database during
        /// construction or while properties are set before the control is shown.
        /// </summary>
        private bool _Load = false;
        #endregion

        #region Class DATA-------------------------------------------------------		
        #region Accesseurs	-------------------------------------------------------
        /// <summary>
        /// Every assignment, even of the current value, reruns Init, which rebuilds the settings
        /// and may query the database.
        /// </summary>
        [Description("Renseigne la table sur laquelle travailler.")]
        [Category("Données"), Browsable(true)]
        [DefaultValue(table.None)]
        public table TableToUse
        {
            get
            {
                return _TableToUse;
            }
            set
            {
                _TableToUse = value;
                Init();
            }
        }
        /// <summary>
        /// The default None matches the DefaultValue attribute, so the designer omits the property
        /// until another table is chosen.
        /// </summary>
        private table _TableToUse = table.None;
        #endregion
        #region Enum

        /// <summary>
        /// None is -1, so Catégorie1 is 0 and each following unaliased member counts up by one.
        /// Inserting a member in the middle shifts the numbers of all members after it.
        /// </summary>
        public enum table
        {
            None = -1,
            Catégorie1,
            Catégorie2,
            Catégorie3,
            Catégorie4,
            Collection,
            Etiquette,
            EtiquetteClient,
            Fournisseur,
            Groupe_Magasins,
            Grille_tailles,
            /// <summary>
            /// Obsolete members have no case in Init. Choosing one only resets the settings and
            /// leaves the control unconfigured.
            /// </summary>
            [Obsolete]
            Groupe_tailles,
            GroupeTaxes,
            Inventaire,
            Marque,
            Magasin,
            Membre,
            Monnaie,
            Mouvement,
            Niveau1,
            Niveau2,
            Niveau3,
            Niveau4,
            Pays,
            Reglement,
            Saison,
            [Obsolete]
            SecteurCom,
            Société,
            Sous_famille,
            Thème,
            TypeClaviers,
            Vendeur,
            TypeCarte,
            ClaviersTactiles,
            Replicateurs,
            Profils,
            PlanSolde,
            GrilleNiveau1,    // cf BaseSetup/GrilleNiveau1
            GrilleNiveau2,
            GrilleNiveau3,
            GrilleNiveau4,
            Mailing,
            PlanAchat,
            SitesInternet,
            Referencier,
            Modele,
            [Obsolete]
            Canevas,
            LibTaille,
            Transporteurs,
            MagasinTrac,
            MagasinTrad,
            Banque,
            CompteBanque,
            FamilleClient,
            TypeReglementEcheancier,
            TypeCartePrePayee,
            Alerte,
            ts_params,
            VendeurActif,
            ClassificationSansTerminal,
            ClassificationQueTerminal,
            InventaireFull,
            EtiquetteZone,
            EtiquetteMagasinQRCode,
            /// <summary>
            /// The members below reuse existing values and add no behaviour. A switch on Caissier,
            /// for example, takes the VendeurActif case. A new real member needs an explicit value
            /// or a place above these aliases; otherwise it would number itself from the last alias
            /// and collide with an existing member.
            /// </summary>
            EtiquetteTicketQRCode,
            // Names of the cron-task and label screens (ElneVel).
            etiquette = Etiquette,
            Etiquettes = Etiquette,
            MAGASIN = Magasin,
            PROFIL = Profils,
            REPLICATEUR = Replicateurs,
            // Names of the Jaldadex panels (005): the referencer's settings.
            Referentiel1 = Referencier,
            Parametre = Referencier,
            // Names of the customer screens (Clients).
            Carte = TypeCarte,
            carte_type = TypeCarte,
            CarteFid = TypeCarte,
            nom = Membre,
            // Names of the card, fiscal-export and service screens (015).
            membre = Membre,
            CltPrestataire = Membre,
            cp_param = TypeCartePrePayee,
            Societe = Société,
            // Name of the sales-correction panel (Ventes): the sub-family search.
            CodeFamille = Sous_famille,
            monnaies = Monnaie,
            // Names of the sale sheet (031): its sellers, its cashier.
            Vendeurs = Vendeur,
            Caissier = VendeurActif,
            // Names of the barcode entry screens (010).
            collection = Collection,
            collectis = Collection,
            gacollection = Collection,
            magasin = Magasin,
            apmagasin = Magasin,
            type_magasin = Magasin,
            inventaire = Inventaire,
            INVENTAIRE = Inventaire,
            apsolde = PlanSolde,
            // Names of the reservation and service-ticket screens (015).
            Magasins = Magasin,
            TRT_LIEUX = Magasin,
            Membres = Membre,
            Table_CLIENTS = Membre,
            TS_PARAMS = ts_params
        }
        #endregion
        #region Methods Public--------------------------------------------------
        /// <summary>
        /// Modification des colonnes ajoutées à la sélection
        /// </summary>
        /// <param name="SqlAddColSelect"></param>
        public void SetSqlAddColSelect(string SqlAddColSelect)
        {
            // This and the setters below only store the value. They do not rerun Init or
            // LectureInfo, and a later TableToUse assignment reruns Init, which can overwrite
            // them. Call them after TableToUse is set.
            _SqlAddColSelect = SqlAddColSelect;
        }

        public void SetChamp(string Champ)
        {
            // Overrides the display columns chosen by Init, such as the formatted shop or seller
            // column list.
            _Champ = Champ;
        }

        public void SetSqlAddWhere(string SqlAddWhere)
        {
            // An empty string removes a restriction that Init placed, such as the active-seller or
            // terminal condition.
            _SqlAddWhere = SqlAddWhere;
        }
        /// <summary>
        /// Modification du critère de restriction sur la base de données
        /// </summary>
        /// <param name="SQLAddCondition"></param>
        public void SetSQLAddCondition(string SQLAddCondition)
        {
            // The value should begin with AND, as the strings built in Init do, because it is
            // appended to an existing condition.
            _SQLAddCondition = SQLAddCondition;
        }

        public void SetBaseModifier(string BaseModifier)
        {
            // Replaces the "Namespace.Type, Assembly" string chosen by Init.
            _BaseModifier = BaseModifier;
        }

       /// <summary>
        /// Modification du critère de restriction sur la base de données
       /// </summary>
       /// <param name="SQLAddJointure"></param>
        public void SetSQLAddJointure(string SQLAddJointure)
        {
            // Replaces the join chosen by Init. For Membre and FamilleClient that join provides
            // the f alias used by their columns.
            _SQLAddJointure = SQLAddJointure;
        }
        public string GetSQLAddCondition()
        {
            // Returns the current condition, including one set by Init, such as the TypeEtiquette
            // restriction of the label tables.
            return _SQLAddCondition;
        }
        #endregion
        #endregion
    }
}
