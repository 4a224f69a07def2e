/*
 * Shows, for a client or member, two grids side by side: the settlement lines of their sales and
 * the detail of their purchases. Both grids are restricted to the cards of that member, or of
 * their whole family. The host calls ContextControlChanged with the list, client form or member
 * form in context. That call runs a card query and, in its completion callback, sets the card
 * filter and reloads the grids. The constructor picks one grid pair once: the SQL Browse grids, or
 * the BrowseMem grids used when the replicator filters by store on a non-master site. Only in SQL
 * mode does the accounts grid's Load build the settlement-kind buttons that rewrite its Reglements
 * filter.
 */
using ObnoTor.FormFlottante;
using AvSaisie.Lieur;
using Browse;
using DesignProgress;
using Filters;
using IOLicence;
using Listes;
using LienSGBDM;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;
using LoadResources;

namespace Clients
{
    /// <summary>
    /// Hosted as a tab; everything it loads is driven by the context control the host passes to
    /// ContextControlChanged.
    /// </summary>
    public class ListeComptesAchats : TabForm
    {
        /// <summary>
        /// Reference of the member whose cards were last loaded; it is set in each completion
        /// callback of ContextControlChanged, even when it is an empty string.
        /// </summary>
        private string _No_Membre = "";
        private GenericLieurFiche _Lieur;
        /// <summary>
        /// Last context control passed by the host, kept whether or not the tab is visible.
        /// </summary>
        private Control _Parent;
        /// <summary>
        /// While true, cb_Click returns without touching the filter.
        /// </summary>
        private bool _UpdateQuickRegCheck;
        /// <summary>
        /// Computed once in the constructor: true selects the BrowseMem grids and their Reload
        /// path, false selects the SQL Browse grids and GeneListe.
        /// </summary>
        private bool _RepFiltreMagasin;

        /// <summary>
        /// Container disposed with the form in Dispose.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The two Browse grids query the database themselves through SqlAddTable, ChampSQL and
        /// SqlAddWhere. The two BrowseMem grids below are their counterparts for the store-filtered
        /// mode and are fed through Reload with a card list. Each pair sits at the same location
        /// and size as its counterpart, so only one pair is left visible.
        /// </summary>
        private Browse.Browse browseComptes;
        private Browse.Browse browseAchats;
        private BrowseMemAchats browseAchatsDist;
        private BrowseMemComptes browseComptesDist;
        /// <summary>
        /// Column headers of the SQL grids; each ChampSQL holds the expression the grid selects for
        /// that column.
        /// </summary>
        private Browse.BrowseColumnHeader bAchatsDate;
        private Browse.BrowseColumnHeader bAchatsMagasin;
        private Browse.BrowseColumnHeader bAchatsCaisse;
        private Browse.BrowseColumnHeader bAchatsDebit;
        private Browse.BrowseColumnHeader bAchatsTaille;
        private Browse.BrowseColumnHeader bAchatsQte;
        private Browse.BrowseColumnHeader bAchatsPvu;
        private Browse.BrowseColumnHeader bAchatsPvt;
        private Browse.BrowseColumnHeader bAchatsRFS;
        private Browse.BrowseColumnHeader bAchatsVendeur;
        private Browse.BrowseColumnHeader bAchatsCodeModele;
        private Browse.BrowseColumnHeader bAchatsLibMod;
        private Browse.BrowseColumnHeader bAchatsLibCrit;
        private Browse.BrowseColumnHeader bAchatsMarque;
        private Browse.BrowseColumnHeader bDateVte;
        private Browse.BrowseColumnHeader bMagCompte;
        private Browse.BrowseColumnHeader bCaisse;
        private Browse.BrowseColumnHeader bNDebit;
        private Browse.BrowseColumnHeader bTypeReg;
        private Browse.BrowseColumnHeader bCompteRg;
        private Browse.BrowseColumnHeader bDateDif;
        private Browse.BrowseColumnHeader bCode;
        private VSplitContainer vSplitContainerAchatcompte;
        private Browse.BrowseColumnHeader bLibelle;
        private VLabel vLabel1;
        private VSeparator vSeparator1;
        private VSeparator vSeparator2;
        private VLabel vLabel2;
        private VPanel vPanelFiltres;
        private Browse.BrowseColumnHeader browseColumnHeaderCode;
        /// <summary>
        /// Column headers of the BrowseMem grids: they carry no ChampSQL, only display settings and
        /// the formats forced in the constructor.
        /// </summary>
        private BColumnHeader bAchatsDistDate;
        private BColumnHeader bAchatsDistMagasin;
        private BColumnHeader bAchatsDistCaisse;
        private BColumnHeader bAchatsDistDebit;
        private BColumnHeader bAchatsDistTaille;
        private BColumnHeader bAchatsDistQte;
        private BColumnHeader bAchatsDistPvu;
        private BColumnHeader bAchatsDistPvt;
        private BColumnHeader bAchatsDistRFS;
        private BColumnHeader bAchatsDistVendeur;
        private BColumnHeader bAchatsDistCodeModele;
        private BColumnHeader bAchatsDistLibMod;
        private BColumnHeader bAchatsDistLibCrit;
        private BColumnHeader bAchatsDistMarque;
        private BColumnHeader bAchatsDistbrowseColumnHeader1;
        private BColumnHeader browseColumnHeaderCompteDist1;
        private BColumnHeader browseColumnHeaderCompteDist2;
        private BColumnHeader browseColumnHeaderCompteDist3;
        private BColumnHeader bCompteNDebit;
        private BColumnHeader browseColumnHeaderCompteDist5;
        private BColumnHeader browseColumnHeaderCompteDist7;
        private BColumnHeader browseColumnHeaderCompteDist8;
        private BColumnHeader browseColumnHeaderCompteDist9;
        private BColumnHeader bCompteDistRg;
        private Browse.BrowseColumnHeader blibelleProduit;
        private BColumnHeader bLibelleProduitDistance;
        private Browse.BrowseColumnHeader bCodeRef;
        private BColumnHeader bCodeRefDist;

        #region Constructor
        public ListeComptesAchats()
        {
            // The designer setup must run first so every grid and header exists before the mode
            // switch below hides or formats them.
            InitializeComponent();
            // Store filtering applies only on a non-master replicator service; a master site keeps
            // the SQL grids.
            _RepFiltreMagasin = SGBDM.Replicateur.CurrentService.RepFiltreMagasin && !SGBDM.Replicateur.CurrentService.IsMasterRep;

            // In store-filtered mode the SQL grids are hidden and disabled and the constructor
            // returns early. As a result _Lieur stays null, browseComptes.Load is never hooked,
            // and no settlement buttons are built.
            if (_RepFiltreMagasin)
            {
                browseAchats.Visible = false;
                browseAchats.Enabled = false;
                browseComptes.Visible = false;
                browseComptes.Enabled = false;

                // These are the same formats the SQL columns receive further down, applied to the
                // BrowseMem headers. The string arrays carry table aliases such as l, m, mo, co,
                // sf and mar.
                AutoFormat.ForceFormat(bAchatsDistDebit, FormatHeaderType.entier10, new[] { "l" });
                AutoFormat.ForceFormat(bAchatsDistMagasin, FormatHeaderType.chaine_de_caractere_unicode_100, new[] { "m" });
                AutoFormat.ForceFormat(bAchatsDistCodeModele, FormatHeaderType.modele_fournisseur, new[] { "mo", "n1", "n2", "n3", "n4" });
                AutoFormat.ForceFormat(bAchatsDistLibMod, FormatHeaderType.chaine_de_caractere_unicode_50, new[] { "mo" });
                AutoFormat.ForceFormat(bAchatsDistLibCrit, FormatHeaderType.chaine_de_caractere_unicode_20, new[] { "co" });
                AutoFormat.ForceFormat(bAchatsDistRFS, FormatHeaderType.chaine_de_caractere_unicode_30, new[] { "sf" });
                AutoFormat.ForceFormat(bAchatsDistPvt, FormatHeaderType.decimal_standard_pm, new[] { "m" });
                AutoFormat.ForceFormat(bAchatsDistPvu, FormatHeaderType.decimal_standard_pm, new[] { "m" });
                AutoFormat.ForceFormat(bAchatsDistMarque, FormatHeaderType.raisonsocialedesfournissseurs, new[] { "mar" });
                browseColumnHeaderCompteDist1.ImageIndex = 1;
                browseColumnHeaderCompteDist2.ImageIndex = 0;
                browseColumnHeaderCompteDist3.ImageIndex = 0;
                bCompteNDebit.ImageIndex = 0;
                AutoFormat.ForceFormat(bCompteNDebit, FormatHeaderType.entier10, new[] { "l" });
                AutoFormat.ForceFormat(browseColumnHeaderCompteDist9, FormatHeaderType.chaine_de_caractere_unicode_10, new[] { "r" });
                AutoFormat.ForceFormat(bCompteDistRg, FormatHeaderType.decimal_standard_pm, new[] { "m" });
                AutoFormat.ForceFormat(browseColumnHeaderCompteDist2, FormatHeaderType.chaine_de_caractere_unicode_100, new[] { "m" });
                AutoFormat.ForceFormat(bAchatsDistVendeur, FormatHeaderType.nomprenom_lignes, new[] { "v" });
                AutoFormat.ForceFormat(bCodeRefDist, FormatHeaderType.reference_modele_et_couleur, new[] { "mo", "co" });
                return;
            }

            #region Lieur
            // Only SQL mode creates the binding on browseAchats and hides the BrowseMem pair,
            // which would otherwise cover the SQL grids at the same location.
            _Lieur = GenericLieurFiche.CreateForAddCol(browseAchats, 0);
            browseAchatsDist.Visible = false;
            browseComptesDist.Visible = false;
            browseAchatsDist.Enabled = false;
            browseComptesDist.Enabled = false;
            #endregion Lieur

            #region Browse Achat
            bAchatsDate.ImageIndex = 1;
            bAchatsMagasin.ImageIndex = 0;
            bAchatsCaisse.ImageIndex = 0;
            bAchatsDebit.ImageIndex = 0;
            
            // The vendor column selects two fields, code and first name, and gets a name-specific
            // format.
            AutoFormat.ForceFormat(bAchatsVendeur, FormatHeaderType.nomprenom_lignes, new[] { "v" });

            AutoFormat.ForceFormat(bAchatsDebit, FormatHeaderType.entier10, new[] { "l" });
            AutoFormat.ForceFormat(bAchatsMagasin, FormatHeaderType.chaine_de_caractere_unicode_100, new[] { "m" });
            AutoFormat.ForceFormat(bAchatsCodeModele, FormatHeaderType.modele_fournisseur, new[] { "mo", "n1", "n2", "n3", "n4" });
            AutoFormat.ForceFormat(bAchatsLibMod, FormatHeaderType.chaine_de_caractere_unicode_50, new[] { "mo" });
            AutoFormat.ForceFormat(bAchatsLibCrit, FormatHeaderType.chaine_de_caractere_unicode_20, new[] { "co" });
            AutoFormat.ForceFormat(bAchatsRFS, FormatHeaderType.chaine_de_caractere_unicode_30, new[] { "sf" });
            AutoFormat.ForceFormat(bAchatsMarque, FormatHeaderType.raisonsocialedesfournissseurs, new[] { "mar" });

            bAchatsLibMod.ChampSQL = "mo.libelle";
            bAchatsLibCrit.ChampSQL = "co.libelle";
            // The settlement buttons are built when the accounts grid loads, not here, because
            // they need the rows read from the reglement table.
            browseComptes.Load += ListeComptesAchats_Load;

            AutoFormat.ForceFormat(bAchatsPvt, FormatHeaderType.decimal_standard_pm, new[] { "m" });
            AutoFormat.ForceFormat(bAchatsPvu, FormatHeaderType.decimal_standard_pm, new[] { "m" });

            #endregion Browse Achat

            #region Browse Compte

            bDateVte.ImageIndex = 1;
            bMagCompte.ImageIndex = 0;
            bCaisse.ImageIndex = 0;
            bNDebit.ImageIndex = 0;
            AutoFormat.ForceFormat(bNDebit, FormatHeaderType.entier10, new[] { "l" });
            
            AutoFormat.ForceFormat(bLibelle, FormatHeaderType.chaine_de_caractere_unicode_10, new[] { "r" });

            // In this grid's SqlAddTable the store table is joined as mag, so the amount and store
            // columns pass mag, while the purchase grid passes m.
            AutoFormat.ForceFormat(bCompteRg, FormatHeaderType.decimal_standard_pm, new[] { "mag" });
            AutoFormat.ForceFormat(bMagCompte, FormatHeaderType.chaine_de_caractere_unicode_100, new[] { "mag" });

            // The reference column has no ChampSQL in the designer; ForceFormat is given the
            // aliases mo and co.
            AutoFormat.ForceFormat(bCodeRef, FormatHeaderType.reference_modele_et_couleur, new[] { "mo", "co" });

            // Former les principaux filtres impossible à faire
            // --Comptes
            browseComptes.GetFilterComponent().AddImpossibleExtraction(new[] { "magasin", "Date.Mouvement", "Date.Vte", "Caisse" });
            // --Achats
            browseAchats.GetFilterComponent().AddImpossibleExtraction(new[] { "magasin", "Date.Mouvement", "Date.Vte", "Caisse" });
            #endregion Browse
        }     
        
        #endregion Constructor

        /// <summary>
        /// Reads every row of reglement and sorts each no_reglement into one of six lists by the
        /// sale-behaviour bits of its flag. Once the read completes, it creates one button per list
        /// plus a final button with no restriction.
        /// </summary>
        void ListeComptesAchats_Load(object sender, EventArgs e)
        {
            var cache_reglements_avoir = new List<string>();
            var cache_reglements_credit = new List<string>();
            var cache_reglements_acompte = new List<string>();
            var cache_reglements_perte = new List<string>();
            var cache_reglements_rembsurvte = new List<string>();
            var cache_reglements_cheque_cadeaux = new List<string>();

            SGBDM.Action(FindForm(), c =>
                c.SQLReader(@"SELECT no_reglement, flag FROM reglement"
                           , rd =>
                           {
                               // The flag is column 1 and no_reglement is column 0 of the SELECT
                               // above.
                               var flag = rd.DataReader.GetInt32(1);

                               // Rows with this bit set are left out of every list, so only the
                               // Tout button shows them.
                               if ((flag & (int)ComportementReglement.gere_suppression_mobilite_client) != 0) return;

                               // Masking with flag_pour_vte keeps only the sale-behaviour bits, so
                               // other bits in flag do not prevent a match. A masked value outside
                               // the six cases lands in no list.
                               switch ((ComportementReglement)(flag & (int)ComportementReglement.flag_pour_vte))
                               {
                                   case ComportementReglement.avoir_client: cache_reglements_avoir.Add(rd.DataReader.GetString(0)); break;
                                   case ComportementReglement.credit_client: cache_reglements_credit.Add(rd.DataReader.GetString(0)); break;
                                   case ComportementReglement.acompte_client: cache_reglements_acompte.Add(rd.DataReader.GetString(0)); break;
                                   case ComportementReglement.perte: cache_reglements_perte.Add(rd.DataReader.GetString(0)); break;
                                   case ComportementReglement.bon_escompte: cache_reglements_rembsurvte.Add(rd.DataReader.GetString(0)); break;
                                   case ComportementReglement.cheque_cadeaux: cache_reglements_cheque_cadeaux.Add(rd.DataReader.GetString(0)); break;
                               }
                           }),

                /* fin */ t =>
                {
                    // b is the running left edge that Bouton advances. With a 64 pixel width and a
                    // 4 pixel gap, the seven buttons land at 0, 68, 136, 204, 272, 340 and 408.
                    int b = 0;
                    // Each Tag is the GenerationIN text of one list. The lists are complete here
                    // because this callback runs after the reader has gone through all rows.
                    Bouton(LoadPack.Translate("&Avoir"), ref b, StringSQL.GenerationIN(cache_reglements_avoir), LoadPack.Translate("Retour et émission d'avoirs"));
                    Bouton(LoadPack.Translate("&Crédit"), ref b, StringSQL.GenerationIN(cache_reglements_credit), LoadPack.Translate("Retour et émission de crédits"));
                    Bouton(LoadPack.Translate("Ac&ompte"), ref b, StringSQL.GenerationIN(cache_reglements_acompte), LoadPack.Translate("Retour et émission d'acomptes"));
                    Bouton(LoadPack.Translate("Arr&hes"), ref b, StringSQL.GenerationIN(cache_reglements_perte), LoadPack.Translate("Retour et émission d'arrhes"));
                    Bouton(LoadPack.Translate("&Bon Rem"), ref b, StringSQL.GenerationIN(cache_reglements_rembsurvte), LoadPack.Translate("Retour et émission de bon de remise sur les achats"));
                    Bouton(LoadPack.Translate("Ch Ca&deaux"), ref b, StringSQL.GenerationIN(cache_reglements_cheque_cadeaux), LoadPack.Translate("Retour et émission de chèques cadeaux"));
                    // An empty Tag makes cb_Click reset the filter without excluding anything,
                    // which shows every settlement.
                    Bouton(LoadPack.Translate("&Tout"), ref b, "", LoadPack.Translate("Tous les modes de règlements"));
                }
                );
        }

        /// <summary>
        /// Creates one filter button at Left in vPanelFiltres, then moves Left past it plus a 4
        /// pixel gap, so successive calls line up left to right. The seventh button ends at 408 +
        /// 64 = 472, inside the 477 pixel panel.
        /// </summary>
        private void Bouton(string Titre, ref int Left, string no_enregistrement, string tool)
        {
            VButton b = new VButton();
            b.Text = Titre;
            b.Top = 0;
            b.Left = Left;
            b.Width = 64;
            b.TextAlign = ContentAlignment.MiddleCenter;
            b.Tag = no_enregistrement; // Clefs des enregs à inclure/exclure
            Left += (b.Width + 4);
            b.Click += cb_Click;
            vPanelFiltres.Controls.Add(b);
            vToolTip.SetToolTip(b, tool);
        }

        /// <summary>
        /// Replaces the Reglements part of the accounts grid's current filter with the keys in the
        /// button's Tag, then applies it.
        /// </summary>
        private void cb_Click(object sender, EventArgs e)
        {
            if (!_UpdateQuickRegCheck)
            {
                string FilterName = "Reglements";
                VButton b = sender as VButton;
                FilterComponent fc = browseComptes.CurrentFilter;
                // Without a current filter there is nothing to edit, so the click is ignored.
                if (fc == null)
                    return;

                // The reset comes first so the previous button's inclusions do not add up with
                // this one.
                fc.ResetFilter();

                // Splitting the empty Tag of Tout gives one empty item, which the test below
                // treats as no restriction. A Tag holding two comma-separated keys gives two
                // items; each is trimmed and included after every value has been excluded.
                string[] LstItems = (b.Tag as string).Split(',');
                if (LstItems.Length > 1 || LstItems[0].Trim() != "")
                {
                    fc.ExcludeAll(FilterName);
                    foreach (string s in LstItems)
                        fc.Include(FilterName, s.Trim());
                }
                // The edited filter is applied through its XML form, with the second argument left
                // empty.
                browseComptes.SetFilters(fc.XMLFilter, "");
            }
        }

        /// <summary>
        /// Doubles each single quote so a reference can sit inside the quoted '{0}' literals of the
        /// card queries: D'Arc becomes D''Arc, and null stays null.
        /// </summary>
        private static string EchapperSQL(string valeur)
        {
            return valeur == null ? null : valeur.Replace("'", "''");
        }

        /// <summary>
        /// Called by the host when the context control changes. Only when IsVisible does it look up
        /// the cards and reload the grids; otherwise it just records the control.
        /// </summary>
        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            _Parent = ContextControl;
            var champ = "";

            if (ContextControl is ClientsModif)
            {
                champ = (ContextControl as ClientsModif).Reference;
                // An empty reference on a client form means there is no record to show. In window
                // mode Encrage is called, the tab page is removed from its container, and nothing
                // is loaded.
                if (champ == "")
                {
                    if (ModeFenetre)
                        this.Encrage();
                    if (TabPageInsert.Parent is ConteneurTabForm)
                        ((TabPageInsert.Parent as VTabControl).TabPages).Remove(TabPageInsert);
                    return;
                }
            }
            else if (ContextControl is MembreModif)
            {
                champ = (ContextControl as MembreModif).Reference;
                // A member form with no reference gets the same handling.
                if (champ == "")
                {
                    if (ModeFenetre)
                        this.Encrage();
                    if (TabPageInsert.Parent is ConteneurTabForm)
                        ((TabPageInsert.Parent as VTabControl).TabPages).Remove(TabPageInsert);
                    return;
                }
            }

            if (IsVisible)
            {
                // Filled by the per-row callbacks of the queries below, and read only in their
                // completion callbacks, after the last row.
                var listecarte = new List<long>();

                if (ContextControl is Browse.Browse)
                {
                    if ((ContextControl as Browse.Browse).SelectValide() == true)
                    {
                        // The cast to ListeClients throws if the browse belongs to another form.
                        champ = Convert.ToString((ContextControl as Browse.Browse).ChampDeReference);
                        ListeClients temp = (ListeClients)ContextControl.FindForm();
                        string query = "";
                        // With the chefs box checked, only the selected member's own cards are
                        // used. Unchecked, the subquery widens the list to every member sharing
                        // the selected member's no_familleclient.
                        if (temp.vCheckBoxChefs.Checked)
                        {
                            query = string.Format("SELECT co.no_carte FROM carte AS co LEFT JOIN membre as m1 USING(no_membre) WHERE m1.no_membre = '{0}'", EchapperSQL(champ));
                        }
                        else
                        {
                            query = string.Format("SELECT co.no_carte FROM carte AS co LEFT JOIN membre as m1 USING(no_membre) WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}')", EchapperSQL(champ));
                        }
                        // The first lambda adds one card per row; the second runs once the read is
                        // done. The grids are filtered and reloaded only in the second, so they
                        // see the full card list.
                        SGBDM.Action(ContextControl.FindForm(), c => c.SQLReader(query, data =>
                        {
                            listecarte.Add(data.DataReader.GetInt64(0));
                        }),
                        t =>
                        {
                            if (temp.vCheckBoxChefs.Checked)
                            {
                                // Both SQL grids filter on the sale line's card, l.no_carte, while
                                // FamilleClient passes the chosen scope to the BrowseMem grids.
                                browseAchats.SqlAddWhere = string.Format("l.no_carte IN({0})", StringSQL.GenerationIN(listecarte));
                                browseAchatsDist.FamilleClient = false;
                                browseComptes.SqlAddWhere = string.Format("l.no_carte IN({0})", StringSQL.GenerationIN(listecarte));
                                browseComptesDist.FamilleClient = false;
                            }
                            else
                            {
                                browseAchats.SqlAddWhere = string.Format("l.no_carte IN({0})", StringSQL.GenerationIN(listecarte));
                                browseAchatsDist.FamilleClient = true;
                                browseComptes.SqlAddWhere = string.Format("l.no_carte IN({0})", StringSQL.GenerationIN(listecarte));
                                browseComptesDist.FamilleClient = true;
                            }

                            _No_Membre = champ;
                            // A non-empty reference reloads the grid pair in use for the current
                            // mode; an empty one goes to GeneListe instead.
                            if (champ != "")
                            {
                                if (_RepFiltreMagasin)
                                {
                                    // The BrowseMem grids receive the card list text directly
                                    // rather than a WHERE clause.
                                    browseAchatsDist.Reload(StringSQL.GenerationIN(listecarte));
                                    browseComptesDist.Reload(StringSQL.GenerationIN(listecarte));
                                }
                                else
                                {
                                    browseAchats.GeneListe();
                                    browseComptes.GeneListe();
                                }
                            }
                            else
                            {
                                browseAchats.GeneListe();
                                browseComptes.GeneListe();
                            }
                        });
                    }
                    else
                    {
                        // With no valid selection, the false condition makes both SQL grids return
                        // no rows.
                        browseAchats.SqlAddWhere = "false";
                        browseComptes.SqlAddWhere = "false";

                        // When champ is still empty, as it starts, this branch ends in GeneListe,
                        // which runs the SQL grids with the false filter.
                        _No_Membre = champ;
                        if (champ != "")
                        {
                            if (_RepFiltreMagasin)
                            {
                                browseAchatsDist.Reload(StringSQL.GenerationIN(listecarte));
                                browseComptesDist.Reload(StringSQL.GenerationIN(listecarte));
                            }
                            else
                            {
                                browseAchats.GeneListe();
                                browseComptes.GeneListe();
                            }
                        }
                        else
                        {
                            browseAchats.GeneListe();
                            browseComptes.GeneListe();
                        }
                    }
                }
                else if (ContextControl is ClientsModif)
                {
                    // For a client form the scope comes from vCheckCompte, in the opposite sense
                    // to the list's chefs box: unchecked means this member only, checked means the
                    // whole family.
                    champ = (ContextControl as ClientsModif).Reference;
                    string query = "";

                    if (!(ContextControl as ClientsModif).vCheckCompte.Checked)
                        query = string.Format("SELECT co.no_carte FROM carte AS co LEFT JOIN membre as m1 USING(no_membre) WHERE m1.no_membre = '{0}'", EchapperSQL(champ));
                    else query = string.Format("SELECT co.no_carte FROM carte AS co LEFT JOIN membre as m1 USING(no_membre) WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}')", EchapperSQL(champ));

                    SGBDM.Action(ContextControl.FindForm(), c => c.SQLReader(query, data =>
                    {
                        listecarte.Add(data.DataReader.GetInt64(0));
                    }),
                    t =>
                    {
                        if (!(ContextControl as ClientsModif).vCheckCompte.Checked)
                        {
                            browseAchats.SqlAddWhere = string.Format("l.no_carte IN({0})", StringSQL.GenerationIN(listecarte));
                            browseAchatsDist.FamilleClient = false;
                            browseComptes.SqlAddWhere = string.Format("l.no_carte IN({0})", StringSQL.GenerationIN(listecarte));
                            browseComptesDist.FamilleClient = false;
                        }
                        else
                        {
                            browseAchats.SqlAddWhere = string.Format("l.no_carte IN({0})", StringSQL.GenerationIN(listecarte));
                            browseAchatsDist.FamilleClient = true;
                            browseComptes.SqlAddWhere = string.Format("l.no_carte IN({0})", StringSQL.GenerationIN(listecarte));
                            browseComptesDist.FamilleClient = true;
                        }

                        _No_Membre = champ;
                        if (champ != "")
                        { 
                            if (_RepFiltreMagasin)
                            {
                                browseAchatsDist.Reload(StringSQL.GenerationIN(listecarte));
                                browseComptesDist.Reload(StringSQL.GenerationIN(listecarte));
                            }
                            else
                            {
                                browseAchats.GeneListe();
                                browseComptes.GeneListe();
                            }
                        }
                        else
                        {
                            browseAchats.GeneListe();
                            browseComptes.GeneListe();
                        }
                    });
                }
                else if (ContextControl is MembreModif)
                {
                    champ = (ContextControl as MembreModif).Reference;
                    string query = "";

                    // A member form always uses only the member's own cards, which is why
                    // FamilleClient is set to false below.
                    query = string.Format("SELECT co.no_carte FROM carte AS co LEFT JOIN membre as m1 USING(no_membre) WHERE m1.no_membre = '{0}'", EchapperSQL(champ));
                    
                    SGBDM.Action(ContextControl.FindForm(), c => c.SQLReader(query, data =>
                    {
                        listecarte.Add(data.DataReader.GetInt64(0));
                    }),
                    t =>
                    {
                        browseAchats.SqlAddWhere = string.Format("l.no_carte IN({0})", StringSQL.GenerationIN(listecarte));
                        browseAchatsDist.FamilleClient = false;
                        browseComptes.SqlAddWhere = string.Format("l.no_carte IN({0})", StringSQL.GenerationIN(listecarte));
                        browseComptesDist.FamilleClient = false;

                        _No_Membre = champ;
                        if (champ != "")
                        {
                            if (_RepFiltreMagasin )
                            {
                                browseAchatsDist.Reload(StringSQL.GenerationIN(listecarte));
                                browseComptesDist.Reload(StringSQL.GenerationIN(listecarte));
                            }
                            else
                            {
                                browseAchats.GeneListe();
                                browseComptes.GeneListe();
                            }                            
                        }
                        else
                        {
                            browseAchats.GeneListe();
                            browseComptes.GeneListe();
                        }
                    });
                }
            }
        }

        #region Designer
        /// <summary>
        /// Disposes the designer container when disposing, then lets the base class dispose the
        /// form.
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
        /// Lays out a split container with the accounts grids and the filter panel on the left and
        /// the purchase grids on the right. browseComptes joins modreg, reglement, ligvte, entvte
        /// and magasin, keyed by mod.no_modreg; browseAchats takes its tables from resources and is
        /// keyed by dv.no_detvte. vPanelFiltres sits at y 227, just under the accounts grid, which
        /// ends at 28 + 197 = 225.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ListeComptesAchats));
            browseComptes = new Browse.Browse();
            bDateVte = new Browse.BrowseColumnHeader();
            bTypeReg = new Browse.BrowseColumnHeader();
            bLibelle = new Browse.BrowseColumnHeader();
            bCompteRg = new Browse.BrowseColumnHeader();
            bMagCompte = new Browse.BrowseColumnHeader();
            bCode = new Browse.BrowseColumnHeader();
            bDateDif = new Browse.BrowseColumnHeader();
            bCaisse = new Browse.BrowseColumnHeader();
            bNDebit = new Browse.BrowseColumnHeader();
            browseAchats = new Browse.Browse();
            bAchatsDate = new Browse.BrowseColumnHeader();
            bAchatsQte = new Browse.BrowseColumnHeader();
            bAchatsPvu = new Browse.BrowseColumnHeader();
            bAchatsPvt = new Browse.BrowseColumnHeader();
            blibelleProduit = new Browse.BrowseColumnHeader();
            bAchatsRFS = new Browse.BrowseColumnHeader();
            bAchatsVendeur = new Browse.BrowseColumnHeader();
            bAchatsMagasin = new Browse.BrowseColumnHeader();
            bAchatsTaille = new Browse.BrowseColumnHeader();
            bAchatsCodeModele = new Browse.BrowseColumnHeader();
            bAchatsLibMod = new Browse.BrowseColumnHeader();
            bAchatsLibCrit = new Browse.BrowseColumnHeader();
            bAchatsMarque = new Browse.BrowseColumnHeader();
            bAchatsCaisse = new Browse.BrowseColumnHeader();
            bAchatsDebit = new Browse.BrowseColumnHeader();
            browseColumnHeaderCode = new Browse.BrowseColumnHeader();
            vSplitContainerAchatcompte = new VSplitContainer();
            vPanelFiltres = new VPanel();
            vLabel1 = new VLabel();
            vSeparator1 = new VSeparator();
            browseComptesDist = new BrowseMemComptes();
            browseColumnHeaderCompteDist1 = new BColumnHeader();
            browseColumnHeaderCompteDist5 = new BColumnHeader();
            browseColumnHeaderCompteDist9 = new BColumnHeader();
            bCompteDistRg = new BColumnHeader();
            browseColumnHeaderCompteDist2 = new BColumnHeader();
            browseColumnHeaderCompteDist8 = new BColumnHeader();
            browseColumnHeaderCompteDist7 = new BColumnHeader();
            browseColumnHeaderCompteDist3 = new BColumnHeader();
            bCompteNDebit = new BColumnHeader();
            vSeparator2 = new VSeparator();
            vLabel2 = new VLabel();
            browseAchatsDist = new BrowseMemAchats();
            bAchatsDistDate = new BColumnHeader();
            bAchatsDistQte = new BColumnHeader();
            bAchatsDistPvu = new BColumnHeader();
            bAchatsDistPvt = new BColumnHeader();
            bLibelleProduitDistance = new BColumnHeader();
            bAchatsDistVendeur = new BColumnHeader();
            bAchatsDistRFS = new BColumnHeader();
            bAchatsDistMagasin = new BColumnHeader();
            bAchatsDistTaille = new BColumnHeader();
            bAchatsDistCodeModele = new BColumnHeader();
            bAchatsDistLibMod = new BColumnHeader();
            bAchatsDistLibCrit = new BColumnHeader();
            bAchatsDistMarque = new BColumnHeader();
            bAchatsDistCaisse = new BColumnHeader();
            bAchatsDistDebit = new BColumnHeader();
            bAchatsDistbrowseColumnHeader1 = new BColumnHeader();
            bCodeRef = new Browse.BrowseColumnHeader();
            bCodeRefDist = new BColumnHeader();
            ((ISupportInitialize)(vSplitContainerAchatcompte)).BeginInit();
            vSplitContainerAchatcompte.Panel1.SuspendLayout();
            vSplitContainerAchatcompte.Panel2.SuspendLayout();
            vSplitContainerAchatcompte.SuspendLayout();
            SuspendLayout();
            // 
            // browseComptes
            // 
            browseComptes.ActiveLecture = false;
            browseComptes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            browseComptes.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            browseComptes.BackColor_ligne2 = SystemColors.Window;
            browseComptes.BClone = null;
            browseComptes.BCreer = null;
            browseComptes.BLien = null;
            browseComptes.BModifier = null;
            browseComptes.BSelect = null;
            browseComptes.BSupprimer = null;
            browseComptes.ColorDisable = SystemColors.GrayText;
            browseComptes.ColorFondTotal = SystemColors.Window;
            browseComptes.ColorGrille = Color.LightGray;
            browseComptes.ColorPreSelectFond = Color.FromArgb(233, 242, 250);
            browseComptes.ColorSelectContour = SystemColors.Highlight;
            browseComptes.ColorSelectFond = Color.FromArgb(189, 219, 248);
            browseComptes.ColorTotal = SystemColors.WindowText;
            browseComptes.Columns.AddRange(new BColumnHeader[] {
            bDateVte,
            bTypeReg,
            bLibelle,
            bCompteRg,
            bMagCompte,
            bCode,
            bDateDif,
            bCaisse,
            bNDebit});
            browseComptes.ForeColor_ligne1 = SystemColors.WindowText;
            browseComptes.ForeColor_ligne2 = SystemColors.WindowText;
            browseComptes.GuidBrowse = "{874E2BFE-62F1-4130-83BB-CFE7FF78DF7B}";
            browseComptes.LigneTotal = true;
            browseComptes.LinkedTabForms = null;
            browseComptes.Location = new Point(0, 28);
            browseComptes.Metro = false;
            browseComptes.Name = "browseComptes";
            browseComptes.Rights = ((CSTRights)(60));
            browseComptes.SelectNiveauTree = 0;
            browseComptes.Size = new Size(477, 197);
            browseComptes.SqlAddTable = "modreg AS mod LEFT JOIN reglement AS r USING(no_reglement) LEFT JOIN ligvte AS l USING(no_ligvte) LEFT JOIN entvte AS e USING(no_entvte) LEFT JOIN magasin AS mag USING(no_magasin) ";
            browseComptes.SqlChampDeReference = "mod.no_modreg";
            browseComptes.SQLLien = "";
            browseComptes.SupportLocalization = false;
            browseComptes.TabIndex = 1;
            browseComptes.TailleHeader = 20;
            browseComptes.Tailleligne = 18;
            browseComptes.TailleSupHeader = 20;
            vToolTip.SetToolTip(browseComptes, "");
            browseComptes.TreeColumn = null;
            browseComptes.TypeFormSaisie = "";
            // 
            // bDateVte
            // 
            bDateVte.AutoGt = true;
            bDateVte.ChampSQL = "e.date_vte";
            bDateVte.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bDateVte.ColForeColor = Color.Black;
            bDateVte.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bDateVte.ForeColor = SystemColors.ControlText;
            bDateVte.FormatChamp = ((ColumnCasing)(5));
            bDateVte.IconPackImg = null;
            bDateVte.ListView = browseComptes;
            bDateVte.MargeColumn = new Rectangle(0, 0, 0, 0);
            bDateVte.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bDateVte.Text = "Date de vente";
            bDateVte.Width = 100;
            // 
            // bTypeReg
            // 
            bTypeReg.AutoGt = true;
            bTypeReg.ChampSQL = "r.type_reg";
            bTypeReg.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bTypeReg.ColForeColor = Color.Black;
            bTypeReg.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bTypeReg.ForeColor = SystemColors.ControlText;
            bTypeReg.FormatChamp = ((ColumnCasing)(2));
            bTypeReg.IconPackImg = null;
            bTypeReg.InfoToolTip = "Indique le code du type de règlement";
            bTypeReg.ListView = browseComptes;
            bTypeReg.MargeColumn = new Rectangle(0, 0, 0, 0);
            bTypeReg.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bTypeReg.Text = "Code réglement";
            bTypeReg.Width = 48;
            // 
            // bLibelle
            // 
            bLibelle.AutoGt = true;
            bLibelle.ChampSQL = "r.libelle";
            bLibelle.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bLibelle.ColForeColor = Color.Black;
            bLibelle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bLibelle.ForeColor = SystemColors.ControlText;
            bLibelle.IconPackImg = null;
            bLibelle.ListView = browseComptes;
            bLibelle.MargeColumn = new Rectangle(0, 0, 0, 0);
            bLibelle.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bLibelle.Text = "Type de règlement";
            bLibelle.Width = 65;
            // 
            // bCompteRg
            // 
            bCompteRg.AutoGt = true;
            bCompteRg.AutoTotal = true;
            bCompteRg.ChampSQL = "mod.rg";
            bCompteRg.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCompteRg.ColForeColor = Color.Black;
            bCompteRg.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCompteRg.ForeColor = SystemColors.ControlText;
            bCompteRg.FormatChamp = ((ColumnCasing)(18));
            bCompteRg.IconPackImg = null;
            bCompteRg.ListView = browseComptes;
            bCompteRg.MargeColumn = new Rectangle(0, 0, 0, 0);
            bCompteRg.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCompteRg.Text = "Montant";
            bCompteRg.Width = 65;
            // 
            // bMagCompte
            // 
            bMagCompte.AutoGt = true;
            bMagCompte.ChampSQL = "mag.nom";
            bMagCompte.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bMagCompte.ColForeColor = Color.Black;
            bMagCompte.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bMagCompte.ForeColor = SystemColors.ControlText;
            bMagCompte.IconPackImg = null;
            bMagCompte.ListView = browseComptes;
            bMagCompte.MargeColumn = new Rectangle(0, 0, 0, 0);
            bMagCompte.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bMagCompte.Text = "Magasin";
            bMagCompte.Width = 75;
            // 
            // bCode
            // 
            bCode.AutoGt = true;
            bCode.ChampSQL = "CASE WHEN mod.no_bon is null THEN '' ELSE (SELECT cod.code FROM bon AS b LEFT JOIN code AS cod ON (b.no_code = cod.no_code) WHERE b.no_bon = mod.no_bon) END";
            bCode.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCode.ColForeColor = Color.Black;
            bCode.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCode.ForeColor = SystemColors.ControlText;
            bCode.IconPackImg = null;
            bCode.ListView = browseComptes;
            bCode.MargeColumn = new Rectangle(0, 0, 0, 0);
            bCode.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCode.Text = "Code EAN de retour/émission du bon";
            bCode.Width = 70;
            // 
            // bDateDif
            // 
            bDateDif.AutoGt = true;
            bDateDif.ChampSQL = "mod.date_dif";
            bDateDif.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bDateDif.ColForeColor = Color.Black;
            bDateDif.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bDateDif.ForeColor = SystemColors.ControlText;
            bDateDif.FormatChamp = ((ColumnCasing)(5));
            bDateDif.IconPackImg = null;
            bDateDif.ListView = browseComptes;
            bDateDif.MargeColumn = new Rectangle(0, 0, 0, 0);
            bDateDif.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bDateDif.Text = "Date remise en banque chèque différé";
            bDateDif.Width = 75;
            // 
            // bCaisse
            // 
            bCaisse.AutoGt = true;
            bCaisse.ChampSQL = "e.caisse";
            bCaisse.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCaisse.ColForeColor = Color.Black;
            bCaisse.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCaisse.ForeColor = SystemColors.ControlText;
            bCaisse.FormatChamp = ((ColumnCasing)(19));
            bCaisse.IconPackImg = null;
            bCaisse.ListView = browseComptes;
            bCaisse.MargeColumn = new Rectangle(0, 0, 0, 0);
            bCaisse.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCaisse.Text = "Caisse";
            bCaisse.Width = 70;
            // 
            // bNDebit
            // 
            bNDebit.AutoGt = true;
            bNDebit.ChampSQL = "COALESCE(mod.n_debit,0)";
            bNDebit.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bNDebit.ColForeColor = Color.Black;
            bNDebit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bNDebit.ForeColor = SystemColors.ControlText;
            bNDebit.FormatChamp = ((ColumnCasing)(19));
            bNDebit.IconPackImg = null;
            bNDebit.ListView = browseComptes;
            bNDebit.MargeColumn = new Rectangle(0, 0, 0, 0);
            bNDebit.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bNDebit.Text = "N° du débit";
            bNDebit.Width = 85;
            // 
            // browseAchats
            // 
            browseAchats.ActiveGroupeBy = true;
            browseAchats.ActiveLecture = false;
            browseAchats.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            browseAchats.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            browseAchats.BackColor_ligne2 = SystemColors.Window;
            browseAchats.BClone = null;
            browseAchats.BCreer = null;
            browseAchats.BLien = null;
            browseAchats.BModifier = null;
            browseAchats.BSelect = null;
            browseAchats.BSupprimer = null;
            browseAchats.ColorDisable = SystemColors.GrayText;
            browseAchats.ColorFondTotal = SystemColors.Window;
            browseAchats.ColorGrille = Color.LightGray;
            browseAchats.ColorPreSelectFond = Color.FromArgb(233, 242, 250);
            browseAchats.ColorSelectContour = SystemColors.Highlight;
            browseAchats.ColorSelectFond = Color.FromArgb(189, 219, 248);
            browseAchats.ColorTotal = SystemColors.WindowText;
            browseAchats.Columns.AddRange(new BColumnHeader[] {
            bAchatsDate,
            bAchatsQte,
            bAchatsPvu,
            bAchatsPvt,
            blibelleProduit,
            bAchatsRFS,
            bAchatsVendeur,
            bAchatsMagasin,
            bAchatsTaille,
            bAchatsCodeModele,
            bAchatsLibMod,
            bAchatsLibCrit,
            bAchatsMarque,
            bAchatsCaisse,
            bAchatsDebit,
            browseColumnHeaderCode,
            bCodeRef});
            browseAchats.ForeColor_ligne1 = SystemColors.WindowText;
            browseAchats.ForeColor_ligne2 = SystemColors.WindowText;
            browseAchats.GuidBrowse = "{75B6DEA4-A4F3-4FFB-A3CA-7CAFA66D6111}";
            browseAchats.LigneTotal = true;
            browseAchats.LinkedTabForms = null;
            browseAchats.Location = new Point(3, 28);
            browseAchats.Metro = false;
            browseAchats.Name = "browseAchats";
            browseAchats.Rights = ((CSTRights)(60));
            browseAchats.SelectNiveauTree = 0;
            browseAchats.Size = new Size(387, 226);
            browseAchats.SqlAddColSelect = "dv.no_critmod";
            browseAchats.SqlAddTable = resources.GetString("browseAchats.SqlAddTable");
            browseAchats.SqlChampDeReference = "dv.no_detvte";
            browseAchats.SQLLien = "";
            browseAchats.SupportLocalization = false;
            browseAchats.TabIndex = 1;
            browseAchats.TailleHeader = 20;
            browseAchats.Tailleligne = 18;
            browseAchats.TailleSupHeader = 20;
            vToolTip.SetToolTip(browseAchats, "");
            browseAchats.TreeColumn = null;
            browseAchats.TypeFormSaisie = "";
            // 
            // bAchatsDate
            // 
            bAchatsDate.AutoGt = true;
            bAchatsDate.ChampSQL = "e.date_vte";
            bAchatsDate.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDate.ColForeColor = Color.Black;
            bAchatsDate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDate.ForeColor = SystemColors.ControlText;
            bAchatsDate.FormatChamp = ((ColumnCasing)(5));
            bAchatsDate.IconPackImg = null;
            bAchatsDate.ListView = browseAchats;
            bAchatsDate.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDate.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDate.Text = "Date de vente";
            bAchatsDate.Width = 100;
            // 
            // bAchatsQte
            // 
            bAchatsQte.AutoGt = true;
            bAchatsQte.AutoTotal = true;
            bAchatsQte.ChampSQL = "dv.qt_vte";
            bAchatsQte.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsQte.ColForeColor = Color.Black;
            bAchatsQte.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsQte.ForeColor = SystemColors.ControlText;
            bAchatsQte.FormatChamp = ((ColumnCasing)(19));
            bAchatsQte.IconPackImg = null;
            bAchatsQte.ListView = browseAchats;
            bAchatsQte.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsQte.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsQte.Text = "Quantité";
            bAchatsQte.Width = 65;
            // 
            // bAchatsPvu
            // 
            bAchatsPvu.AutoGt = true;
            bAchatsPvu.ChampSQL = "dv.pv";
            bAchatsPvu.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsPvu.ColForeColor = Color.Black;
            bAchatsPvu.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsPvu.ForeColor = SystemColors.ControlText;
            bAchatsPvu.FormatChamp = ((ColumnCasing)(18));
            bAchatsPvu.IconPackImg = null;
            bAchatsPvu.ListView = browseAchats;
            bAchatsPvu.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsPvu.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsPvu.Text = "P.V.U.";
            bAchatsPvu.Width = 50;
            // 
            // bAchatsPvt
            // 
            bAchatsPvt.AutoGt = true;
            bAchatsPvt.AutoTotal = true;
            bAchatsPvt.ChampSQL = "dv.pvt";
            bAchatsPvt.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsPvt.ColForeColor = Color.Black;
            bAchatsPvt.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsPvt.ForeColor = SystemColors.ControlText;
            bAchatsPvt.FormatChamp = ((ColumnCasing)(18));
            bAchatsPvt.IconPackImg = null;
            bAchatsPvt.ListView = browseAchats;
            bAchatsPvt.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsPvt.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsPvt.Text = "P.V.T.";
            bAchatsPvt.Width = 50;
            // 
            // blibelleProduit
            // 
            blibelleProduit.AutoGt = true;
            blibelleProduit.ChampSQL = "lp.libelle";
            blibelleProduit.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            blibelleProduit.ColForeColor = Color.Black;
            blibelleProduit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            blibelleProduit.ForeColor = SystemColors.ControlText;
            blibelleProduit.FormatChamp = ((ColumnCasing)(1));
            blibelleProduit.IconPackImg = null;
            blibelleProduit.ListView = browseAchats;
            blibelleProduit.MargeColumn = new Rectangle(0, 0, 0, 0);
            blibelleProduit.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            blibelleProduit.Text = "Libellé sur le ticket";
            blibelleProduit.Width = 90;
            // 
            // bAchatsRFS
            // 
            bAchatsRFS.AutoGt = true;
            bAchatsRFS.ChampSQL = "sf.libelle";
            bAchatsRFS.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsRFS.ColForeColor = Color.Black;
            bAchatsRFS.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsRFS.ForeColor = SystemColors.ControlText;
            bAchatsRFS.IconPackImg = null;
            bAchatsRFS.ListView = browseAchats;
            bAchatsRFS.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsRFS.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsRFS.Text = "Sous-famille";
            bAchatsRFS.Width = 75;
            // 
            // bAchatsVendeur
            // 
            bAchatsVendeur.AutoGt = true;
            bAchatsVendeur.ChampSQL = "v.code_vendeur, v.prenom";
            bAchatsVendeur.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsVendeur.ColForeColor = Color.Black;
            bAchatsVendeur.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsVendeur.ForeColor = SystemColors.ControlText;
            bAchatsVendeur.IconPackImg = null;
            bAchatsVendeur.ListView = browseAchats;
            bAchatsVendeur.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsVendeur.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsVendeur.Text = "Vendeur";
            bAchatsVendeur.Width = 75;
            // 
            // bAchatsMagasin
            // 
            bAchatsMagasin.AutoGt = true;
            bAchatsMagasin.ChampSQL = "m.nom";
            bAchatsMagasin.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsMagasin.ColForeColor = Color.Black;
            bAchatsMagasin.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsMagasin.ForeColor = SystemColors.ControlText;
            bAchatsMagasin.IconPackImg = null;
            bAchatsMagasin.ListView = browseAchats;
            bAchatsMagasin.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsMagasin.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsMagasin.Text = "Magasin";
            bAchatsMagasin.Width = 75;
            // 
            // bAchatsTaille
            // 
            bAchatsTaille.AutoGt = true;
            bAchatsTaille.ChampSQL = "lt.libelle";
            bAchatsTaille.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsTaille.ColForeColor = Color.Black;
            bAchatsTaille.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsTaille.ForeColor = SystemColors.ControlText;
            bAchatsTaille.FormatChamp = ((ColumnCasing)(2));
            bAchatsTaille.IconPackImg = null;
            bAchatsTaille.ListView = browseAchats;
            bAchatsTaille.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsTaille.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsTaille.Text = "Libellé taille";
            bAchatsTaille.Width = 75;
            // 
            // bAchatsCodeModele
            // 
            bAchatsCodeModele.AutoGt = true;
            bAchatsCodeModele.ChampSQL = "m.code_modele";
            bAchatsCodeModele.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsCodeModele.ColForeColor = Color.Black;
            bAchatsCodeModele.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsCodeModele.ForeColor = SystemColors.ControlText;
            bAchatsCodeModele.FormatChamp = ((ColumnCasing)(2));
            bAchatsCodeModele.IconPackImg = null;
            bAchatsCodeModele.ListView = browseAchats;
            bAchatsCodeModele.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsCodeModele.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsCodeModele.Text = "Modèle";
            bAchatsCodeModele.Width = 70;
            // 
            // bAchatsLibMod
            // 
            bAchatsLibMod.AutoGt = true;
            bAchatsLibMod.ChampSQL = "mo.libelle";
            bAchatsLibMod.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsLibMod.ColForeColor = Color.Black;
            bAchatsLibMod.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsLibMod.ForeColor = SystemColors.ControlText;
            bAchatsLibMod.IconPackImg = null;
            bAchatsLibMod.ListView = browseAchats;
            bAchatsLibMod.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsLibMod.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsLibMod.Text = "Libellé modèle";
            bAchatsLibMod.Width = 85;
            // 
            // bAchatsLibCrit
            // 
            bAchatsLibCrit.AutoGt = true;
            bAchatsLibCrit.ChampSQL = "co.libelle";
            bAchatsLibCrit.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsLibCrit.ColForeColor = Color.Black;
            bAchatsLibCrit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsLibCrit.ForeColor = SystemColors.ControlText;
            bAchatsLibCrit.IconPackImg = null;
            bAchatsLibCrit.ListView = browseAchats;
            bAchatsLibCrit.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsLibCrit.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsLibCrit.Text = "Libellé critère";
            bAchatsLibCrit.Width = 85;
            // 
            // bAchatsMarque
            // 
            bAchatsMarque.AutoGt = true;
            bAchatsMarque.ChampSQL = "mar.nom";
            bAchatsMarque.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsMarque.ColForeColor = Color.Black;
            bAchatsMarque.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsMarque.ForeColor = SystemColors.ControlText;
            bAchatsMarque.IconPackImg = null;
            bAchatsMarque.ListView = browseAchats;
            bAchatsMarque.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsMarque.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsMarque.Text = "Fournisseur";
            bAchatsMarque.Width = 75;
            // 
            // bAchatsCaisse
            // 
            bAchatsCaisse.AutoGt = true;
            bAchatsCaisse.ChampSQL = "e.caisse";
            bAchatsCaisse.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsCaisse.ColForeColor = Color.Black;
            bAchatsCaisse.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsCaisse.ForeColor = SystemColors.ControlText;
            bAchatsCaisse.FormatChamp = ((ColumnCasing)(19));
            bAchatsCaisse.IconPackImg = null;
            bAchatsCaisse.ListView = browseAchats;
            bAchatsCaisse.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsCaisse.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsCaisse.Text = "Caisse";
            bAchatsCaisse.Width = 70;
            // 
            // bAchatsDebit
            // 
            bAchatsDebit.AutoGt = true;
            bAchatsDebit.ChampSQL = "COALESCE(l.n_debit, 0)";
            bAchatsDebit.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDebit.ColForeColor = Color.Black;
            bAchatsDebit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDebit.ForeColor = SystemColors.ControlText;
            bAchatsDebit.FormatChamp = ((ColumnCasing)(19));
            bAchatsDebit.IconPackImg = null;
            bAchatsDebit.ListView = browseAchats;
            bAchatsDebit.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDebit.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDebit.Text = "N° du débit";
            bAchatsDebit.Width = 85;
            // 
            // browseColumnHeaderCode
            // 
            browseColumnHeaderCode.AutoGt = true;
            browseColumnHeaderCode.ChampSQL = "dv.code";
            browseColumnHeaderCode.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCode.ColForeColor = Color.Black;
            browseColumnHeaderCode.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCode.ForeColor = SystemColors.ControlText;
            browseColumnHeaderCode.FormatChamp = ((ColumnCasing)(1));
            browseColumnHeaderCode.IconPackImg = null;
            browseColumnHeaderCode.ListView = browseAchats;
            browseColumnHeaderCode.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderCode.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCode.Text = "Code";
            browseColumnHeaderCode.Width = 90;
            // 
            // vSplitContainerAchatcompte
            // 
            vSplitContainerAchatcompte.BackColor = SystemColors.Control;
            vSplitContainerAchatcompte.Dock = DockStyle.Fill;
            vSplitContainerAchatcompte.Location = new Point(0, 0);
            vSplitContainerAchatcompte.Name = "vSplitContainerAchatcompte";
            vSplitContainerAchatcompte.Panel1.BackColor = SystemColors.Control;
            vSplitContainerAchatcompte.Panel1.Controls.Add(vPanelFiltres);
            vSplitContainerAchatcompte.Panel1.Controls.Add(vLabel1);
            vSplitContainerAchatcompte.Panel1.Controls.Add(vSeparator1);
            vSplitContainerAchatcompte.Panel1.Controls.Add(browseComptesDist);
            vSplitContainerAchatcompte.Panel1.Controls.Add(browseComptes);
            vToolTip.SetToolTip(vSplitContainerAchatcompte.Panel1, "");
            vSplitContainerAchatcompte.Panel2.BackColor = SystemColors.Control;
            vSplitContainerAchatcompte.Panel2.Controls.Add(vSeparator2);
            vSplitContainerAchatcompte.Panel2.Controls.Add(vLabel2);
            vSplitContainerAchatcompte.Panel2.Controls.Add(browseAchatsDist);
            vSplitContainerAchatcompte.Panel2.Controls.Add(browseAchats);
            vToolTip.SetToolTip(vSplitContainerAchatcompte.Panel2, "");
            vSplitContainerAchatcompte.Size = new Size(874, 254);
            vSplitContainerAchatcompte.SplitterDistance = 480;
            vSplitContainerAchatcompte.TabIndex = 0;
            vSplitContainerAchatcompte.TabStop = false;
            vToolTip.SetToolTip(vSplitContainerAchatcompte, "");
            // 
            // vPanelFiltres
            // 
            vPanelFiltres.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            vPanelFiltres.BackColor = SystemColors.Control;
            vPanelFiltres.Location = new Point(0, 227);
            vPanelFiltres.Name = "vPanelFiltres";
            vPanelFiltres.Size = new Size(477, 24);
            vPanelFiltres.TabIndex = 3;
            vToolTip.SetToolTip(vPanelFiltres, "");
            // 
            // vLabel1
            // 
            vLabel1.AutoSize = true;
            vLabel1.BackColor = SystemColors.Control;
            vLabel1.ForeColor = SystemColors.WindowText;
            vLabel1.Location = new Point(3, 7);
            vLabel1.Name = "vLabel1";
            vLabel1.Size = new Size(97, 13);
            vLabel1.TabIndex = 0;
            vLabel1.Text = "Listes des comptes";
            vToolTip.SetToolTip(vLabel1, "");
            // 
            // vSeparator1
            // 
            vSeparator1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vSeparator1.BackColor = SystemColors.Control;
            vSeparator1.ColorEnd = SystemColors.Control;
            vSeparator1.ColorStart = SystemColors.Control;
            vSeparator1.InverseColor = true;
            vSeparator1.Location = new Point(0, 23);
            vSeparator1.Name = "vSeparator1";
            vSeparator1.Size = new Size(474, 4);
            vSeparator1.TabIndex = 2;
            vSeparator1.TabStop = false;
            vToolTip.SetToolTip(vSeparator1, "");
            // 
            // browseComptesDist
            // 
            browseComptesDist.ActiveLecture = false;
            browseComptesDist.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            browseComptesDist.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            browseComptesDist.BackColor_ligne2 = SystemColors.Window;
            browseComptesDist.BClone = null;
            browseComptesDist.BCreer = null;
            browseComptesDist.BModifier = null;
            browseComptesDist.BSelect = null;
            browseComptesDist.BSupprimer = null;
            browseComptesDist.ColorDisable = SystemColors.GrayText;
            browseComptesDist.ColorFondTotal = SystemColors.Window;
            browseComptesDist.ColorGrille = Color.LightGray;
            browseComptesDist.ColorPreSelectFond = Color.FromArgb(233, 242, 250);
            browseComptesDist.ColorSelectContour = SystemColors.Highlight;
            browseComptesDist.ColorSelectFond = Color.FromArgb(189, 219, 248);
            browseComptesDist.ColorTotal = SystemColors.WindowText;
            browseComptesDist.Columns.AddRange(new BColumnHeader[] {
            browseColumnHeaderCompteDist1,
            browseColumnHeaderCompteDist5,
            browseColumnHeaderCompteDist9,
            bCompteDistRg,
            browseColumnHeaderCompteDist2,
            browseColumnHeaderCompteDist8,
            browseColumnHeaderCompteDist7,
            browseColumnHeaderCompteDist3,
            bCompteNDebit});
            browseComptesDist.FenetrePop = false;
            browseComptesDist.ForeColor_ligne1 = SystemColors.WindowText;
            browseComptesDist.ForeColor_ligne2 = SystemColors.WindowText;
            browseComptesDist.LigneTotal = true;
            browseComptesDist.Location = new Point(0, 28);
            browseComptesDist.Metro = false;
            browseComptesDist.Name = "browseComptesDist";
            browseComptesDist.Rights = ((CSTRights)(60));
            browseComptesDist.SelectNiveauTree = 0;
            browseComptesDist.Size = new Size(477, 197);
            browseComptesDist.TabIndex = 1;
            browseComptesDist.TailleHeader = 20;
            browseComptesDist.Tailleligne = 18;
            browseComptesDist.TailleSupHeader = 20;
            vToolTip.SetToolTip(browseComptesDist, "");
            browseComptesDist.TreeColumn = null;
            browseComptesDist.TypeFormSaisie = "";
            browseComptesDist.UneLigneSur_2 = true;
            // 
            // browseColumnHeaderCompteDist1
            // 
            browseColumnHeaderCompteDist1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist1.ColForeColor = Color.Black;
            browseColumnHeaderCompteDist1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist1.ForeColor = SystemColors.ControlText;
            browseColumnHeaderCompteDist1.FormatChamp = ((ColumnCasing)(5));
            browseColumnHeaderCompteDist1.IconPackImg = null;
            browseColumnHeaderCompteDist1.ListView = browseComptesDist;
            browseColumnHeaderCompteDist1.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderCompteDist1.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist1.Text = "Date de vente";
            browseColumnHeaderCompteDist1.Width = 100;
            // 
            // browseColumnHeaderCompteDist5
            // 
            browseColumnHeaderCompteDist5.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist5.ColForeColor = Color.Black;
            browseColumnHeaderCompteDist5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist5.ForeColor = SystemColors.ControlText;
            browseColumnHeaderCompteDist5.FormatChamp = ((ColumnCasing)(2));
            browseColumnHeaderCompteDist5.IconPackImg = null;
            browseColumnHeaderCompteDist5.InfoToolTip = "Indique le code du type de règlement";
            browseColumnHeaderCompteDist5.ListView = browseComptesDist;
            browseColumnHeaderCompteDist5.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderCompteDist5.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist5.Text = "Code réglement";
            browseColumnHeaderCompteDist5.Width = 48;
            // 
            // browseColumnHeaderCompteDist9
            // 
            browseColumnHeaderCompteDist9.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist9.ColForeColor = Color.Black;
            browseColumnHeaderCompteDist9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist9.ForeColor = SystemColors.ControlText;
            browseColumnHeaderCompteDist9.IconPackImg = null;
            browseColumnHeaderCompteDist9.ListView = browseComptesDist;
            browseColumnHeaderCompteDist9.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderCompteDist9.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist9.Text = "Type de règlement";
            browseColumnHeaderCompteDist9.Width = 65;
            // 
            // bCompteDistRg
            // 
            bCompteDistRg.AutoTotal = true;
            bCompteDistRg.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCompteDistRg.ColForeColor = Color.Black;
            bCompteDistRg.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCompteDistRg.ForeColor = SystemColors.ControlText;
            bCompteDistRg.FormatChamp = ((ColumnCasing)(18));
            bCompteDistRg.IconPackImg = null;
            bCompteDistRg.ListView = browseComptesDist;
            bCompteDistRg.MargeColumn = new Rectangle(0, 0, 0, 0);
            bCompteDistRg.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCompteDistRg.Text = "Montant";
            bCompteDistRg.Width = 65;
            // 
            // browseColumnHeaderCompteDist2
            // 
            browseColumnHeaderCompteDist2.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist2.ColForeColor = Color.Black;
            browseColumnHeaderCompteDist2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist2.ForeColor = SystemColors.ControlText;
            browseColumnHeaderCompteDist2.IconPackImg = null;
            browseColumnHeaderCompteDist2.ListView = browseComptesDist;
            browseColumnHeaderCompteDist2.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderCompteDist2.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist2.Text = "Magasin";
            browseColumnHeaderCompteDist2.Width = 75;
            // 
            // browseColumnHeaderCompteDist8
            // 
            browseColumnHeaderCompteDist8.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist8.ColForeColor = Color.Black;
            browseColumnHeaderCompteDist8.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist8.ForeColor = SystemColors.ControlText;
            browseColumnHeaderCompteDist8.IconPackImg = null;
            browseColumnHeaderCompteDist8.ListView = browseComptesDist;
            browseColumnHeaderCompteDist8.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderCompteDist8.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist8.Text = "Code EAN de retour/émission du bon";
            browseColumnHeaderCompteDist8.Width = 70;
            // 
            // browseColumnHeaderCompteDist7
            // 
            browseColumnHeaderCompteDist7.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist7.ColForeColor = Color.Black;
            browseColumnHeaderCompteDist7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist7.ForeColor = SystemColors.ControlText;
            browseColumnHeaderCompteDist7.FormatChamp = ((ColumnCasing)(5));
            browseColumnHeaderCompteDist7.IconPackImg = null;
            browseColumnHeaderCompteDist7.ListView = browseComptesDist;
            browseColumnHeaderCompteDist7.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderCompteDist7.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist7.Text = "Date remise en banque chèque différé";
            browseColumnHeaderCompteDist7.Width = 75;
            // 
            // browseColumnHeaderCompteDist3
            // 
            browseColumnHeaderCompteDist3.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist3.ColForeColor = Color.Black;
            browseColumnHeaderCompteDist3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist3.ForeColor = SystemColors.ControlText;
            browseColumnHeaderCompteDist3.IconPackImg = null;
            browseColumnHeaderCompteDist3.ListView = browseComptesDist;
            browseColumnHeaderCompteDist3.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderCompteDist3.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            browseColumnHeaderCompteDist3.Text = "Caisse";
            browseColumnHeaderCompteDist3.Width = 70;
            // 
            // bCompteNDebit
            // 
            bCompteNDebit.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCompteNDebit.ColForeColor = Color.Black;
            bCompteNDebit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCompteNDebit.ForeColor = SystemColors.ControlText;
            bCompteNDebit.FormatChamp = ((ColumnCasing)(19));
            bCompteNDebit.IconPackImg = null;
            bCompteNDebit.ListView = browseComptesDist;
            bCompteNDebit.MargeColumn = new Rectangle(0, 0, 0, 0);
            bCompteNDebit.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCompteNDebit.Text = "N° du débit";
            bCompteNDebit.Width = 85;
            // 
            // vSeparator2
            // 
            vSeparator2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vSeparator2.BackColor = SystemColors.Control;
            vSeparator2.ColorEnd = SystemColors.Control;
            vSeparator2.ColorStart = SystemColors.Control;
            vSeparator2.InverseColor = true;
            vSeparator2.Location = new Point(3, 23);
            vSeparator2.Name = "vSeparator2";
            vSeparator2.Size = new Size(387, 4);
            vSeparator2.TabIndex = 2;
            vSeparator2.TabStop = false;
            vToolTip.SetToolTip(vSeparator2, "");
            // 
            // vLabel2
            // 
            vLabel2.AutoSize = true;
            vLabel2.BackColor = SystemColors.Control;
            vLabel2.ForeColor = SystemColors.WindowText;
            vLabel2.Location = new Point(3, 7);
            vLabel2.Name = "vLabel2";
            vLabel2.Size = new Size(84, 13);
            vLabel2.TabIndex = 0;
            vLabel2.Text = "Liste des achats";
            vToolTip.SetToolTip(vLabel2, "");
            // 
            // browseAchatsDist
            // 
            browseAchatsDist.ActiveLecture = false;
            browseAchatsDist.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            browseAchatsDist.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            browseAchatsDist.BackColor_ligne2 = SystemColors.Window;
            browseAchatsDist.BClone = null;
            browseAchatsDist.BCreer = null;
            browseAchatsDist.BModifier = null;
            browseAchatsDist.BSelect = null;
            browseAchatsDist.BSupprimer = null;
            browseAchatsDist.ColorDisable = SystemColors.GrayText;
            browseAchatsDist.ColorFondTotal = SystemColors.Window;
            browseAchatsDist.ColorGrille = Color.LightGray;
            browseAchatsDist.ColorPreSelectFond = Color.FromArgb(233, 242, 250);
            browseAchatsDist.ColorSelectContour = SystemColors.Highlight;
            browseAchatsDist.ColorSelectFond = Color.FromArgb(189, 219, 248);
            browseAchatsDist.ColorTotal = SystemColors.WindowText;
            browseAchatsDist.Columns.AddRange(new BColumnHeader[] {
            bAchatsDistDate,
            bAchatsDistQte,
            bAchatsDistPvu,
            bAchatsDistPvt,
            bLibelleProduitDistance,
            bAchatsDistVendeur,
            bAchatsDistRFS,
            bAchatsDistMagasin,
            bAchatsDistTaille,
            bAchatsDistCodeModele,
            bAchatsDistLibMod,
            bAchatsDistLibCrit,
            bAchatsDistMarque,
            bAchatsDistCaisse,
            bAchatsDistDebit,
            bAchatsDistbrowseColumnHeader1,
            bCodeRefDist});
            browseAchatsDist.FenetrePop = false;
            browseAchatsDist.ForeColor_ligne1 = SystemColors.WindowText;
            browseAchatsDist.ForeColor_ligne2 = SystemColors.WindowText;
            browseAchatsDist.LigneTotal = true;
            browseAchatsDist.Location = new Point(3, 28);
            browseAchatsDist.Metro = false;
            browseAchatsDist.Name = "browseAchatsDist";
            browseAchatsDist.Rights = ((CSTRights)(60));
            browseAchatsDist.SelectNiveauTree = 0;
            browseAchatsDist.Size = new Size(387, 226);
            browseAchatsDist.TabIndex = 1;
            browseAchatsDist.TailleHeader = 20;
            browseAchatsDist.Tailleligne = 18;
            browseAchatsDist.TailleSupHeader = 20;
            vToolTip.SetToolTip(browseAchatsDist, "");
            browseAchatsDist.TreeColumn = null;
            browseAchatsDist.TypeFormSaisie = "";
            browseAchatsDist.UneLigneSur_2 = true;
            // 
            // bAchatsDistDate
            // 
            bAchatsDistDate.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistDate.ColForeColor = Color.Black;
            bAchatsDistDate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistDate.ForeColor = SystemColors.ControlText;
            bAchatsDistDate.FormatChamp = ((ColumnCasing)(5));
            bAchatsDistDate.IconPackImg = null;
            bAchatsDistDate.ListView = browseAchatsDist;
            bAchatsDistDate.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistDate.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistDate.Text = "Date de vente";
            bAchatsDistDate.Width = 100;
            // 
            // bAchatsDistQte
            // 
            bAchatsDistQte.AutoTotal = true;
            bAchatsDistQte.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistQte.ColForeColor = Color.Black;
            bAchatsDistQte.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistQte.ForeColor = SystemColors.ControlText;
            bAchatsDistQte.FormatChamp = ((ColumnCasing)(19));
            bAchatsDistQte.IconPackImg = null;
            bAchatsDistQte.ListView = browseAchatsDist;
            bAchatsDistQte.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistQte.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistQte.Text = "Quantité";
            bAchatsDistQte.Width = 65;
            // 
            // bAchatsDistPvu
            // 
            bAchatsDistPvu.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistPvu.ColForeColor = Color.Black;
            bAchatsDistPvu.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistPvu.ForeColor = SystemColors.ControlText;
            bAchatsDistPvu.IconPackImg = null;
            bAchatsDistPvu.ListView = browseAchatsDist;
            bAchatsDistPvu.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistPvu.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistPvu.Text = "P.V.U.";
            bAchatsDistPvu.Width = 50;
            // 
            // bAchatsDistPvt
            // 
            bAchatsDistPvt.AutoTotal = true;
            bAchatsDistPvt.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistPvt.ColForeColor = Color.Black;
            bAchatsDistPvt.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistPvt.ForeColor = SystemColors.ControlText;
            bAchatsDistPvt.IconPackImg = null;
            bAchatsDistPvt.ListView = browseAchatsDist;
            bAchatsDistPvt.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistPvt.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistPvt.Text = "P.V.T.";
            bAchatsDistPvt.Width = 50;
            // 
            // bLibelleProduitDistance
            // 
            bLibelleProduitDistance.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bLibelleProduitDistance.ColForeColor = Color.Black;
            bLibelleProduitDistance.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bLibelleProduitDistance.ForeColor = SystemColors.ControlText;
            bLibelleProduitDistance.FormatChamp = ((ColumnCasing)(1));
            bLibelleProduitDistance.IconPackImg = null;
            bLibelleProduitDistance.ListView = browseAchatsDist;
            bLibelleProduitDistance.MargeColumn = new Rectangle(0, 0, 0, 0);
            bLibelleProduitDistance.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bLibelleProduitDistance.Text = "Libellé sur le ticket";
            bLibelleProduitDistance.Width = 90;
            // 
            // bAchatsDistVendeur
            // 
            bAchatsDistVendeur.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistVendeur.ColForeColor = Color.Black;
            bAchatsDistVendeur.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistVendeur.ForeColor = SystemColors.ControlText;
            bAchatsDistVendeur.IconPackImg = null;
            bAchatsDistVendeur.ListView = browseAchatsDist;
            bAchatsDistVendeur.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistVendeur.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistVendeur.Text = "Vendeurs";
            bAchatsDistVendeur.Width = 75;
            // 
            // bAchatsDistRFS
            // 
            bAchatsDistRFS.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistRFS.ColForeColor = Color.Black;
            bAchatsDistRFS.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistRFS.ForeColor = SystemColors.ControlText;
            bAchatsDistRFS.IconPackImg = null;
            bAchatsDistRFS.ListView = browseAchatsDist;
            bAchatsDistRFS.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistRFS.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistRFS.Text = "Sous-famille";
            bAchatsDistRFS.Width = 75;
            // 
            // bAchatsDistMagasin
            // 
            bAchatsDistMagasin.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistMagasin.ColForeColor = Color.Black;
            bAchatsDistMagasin.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistMagasin.ForeColor = SystemColors.ControlText;
            bAchatsDistMagasin.IconPackImg = null;
            bAchatsDistMagasin.ListView = browseAchatsDist;
            bAchatsDistMagasin.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistMagasin.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistMagasin.Text = "Magasin";
            bAchatsDistMagasin.Width = 75;
            // 
            // bAchatsDistTaille
            // 
            bAchatsDistTaille.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistTaille.ColForeColor = Color.Black;
            bAchatsDistTaille.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistTaille.ForeColor = SystemColors.ControlText;
            bAchatsDistTaille.FormatChamp = ((ColumnCasing)(2));
            bAchatsDistTaille.IconPackImg = null;
            bAchatsDistTaille.ListView = browseAchatsDist;
            bAchatsDistTaille.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistTaille.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistTaille.Text = "Libellé taille";
            bAchatsDistTaille.Width = 75;
            // 
            // bAchatsDistCodeModele
            // 
            bAchatsDistCodeModele.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistCodeModele.ColForeColor = Color.Black;
            bAchatsDistCodeModele.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistCodeModele.ForeColor = SystemColors.ControlText;
            bAchatsDistCodeModele.FormatChamp = ((ColumnCasing)(2));
            bAchatsDistCodeModele.IconPackImg = null;
            bAchatsDistCodeModele.ListView = browseAchatsDist;
            bAchatsDistCodeModele.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistCodeModele.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistCodeModele.Text = "Modèle";
            bAchatsDistCodeModele.Width = 70;
            // 
            // bAchatsDistLibMod
            // 
            bAchatsDistLibMod.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistLibMod.ColForeColor = Color.Black;
            bAchatsDistLibMod.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistLibMod.ForeColor = SystemColors.ControlText;
            bAchatsDistLibMod.IconPackImg = null;
            bAchatsDistLibMod.ListView = browseAchatsDist;
            bAchatsDistLibMod.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistLibMod.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistLibMod.Text = "Libellé modèle";
            bAchatsDistLibMod.Width = 85;
            // 
            // bAchatsDistLibCrit
            // 
            bAchatsDistLibCrit.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistLibCrit.ColForeColor = Color.Black;
            bAchatsDistLibCrit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistLibCrit.ForeColor = SystemColors.ControlText;
            bAchatsDistLibCrit.IconPackImg = null;
            bAchatsDistLibCrit.ListView = browseAchatsDist;
            bAchatsDistLibCrit.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistLibCrit.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistLibCrit.Text = "Libellé critère";
            bAchatsDistLibCrit.Width = 85;
            // 
            // bAchatsDistMarque
            // 
            bAchatsDistMarque.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistMarque.ColForeColor = Color.Black;
            bAchatsDistMarque.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistMarque.ForeColor = SystemColors.ControlText;
            bAchatsDistMarque.IconPackImg = null;
            bAchatsDistMarque.ListView = browseAchatsDist;
            bAchatsDistMarque.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistMarque.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistMarque.Text = "Fournisseur";
            bAchatsDistMarque.Width = 75;
            // 
            // bAchatsDistCaisse
            // 
            bAchatsDistCaisse.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistCaisse.ColForeColor = Color.Black;
            bAchatsDistCaisse.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistCaisse.ForeColor = SystemColors.ControlText;
            bAchatsDistCaisse.IconPackImg = null;
            bAchatsDistCaisse.ListView = browseAchatsDist;
            bAchatsDistCaisse.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistCaisse.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistCaisse.Text = "Caisse";
            bAchatsDistCaisse.Width = 70;
            // 
            // bAchatsDistDebit
            // 
            bAchatsDistDebit.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistDebit.ColForeColor = Color.Black;
            bAchatsDistDebit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistDebit.ForeColor = SystemColors.ControlText;
            bAchatsDistDebit.FormatChamp = ((ColumnCasing)(19));
            bAchatsDistDebit.IconPackImg = null;
            bAchatsDistDebit.ListView = browseAchatsDist;
            bAchatsDistDebit.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistDebit.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistDebit.Text = "N° du débit";
            bAchatsDistDebit.Width = 85;
            // 
            // bAchatsDistbrowseColumnHeader1
            // 
            bAchatsDistbrowseColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistbrowseColumnHeader1.ColForeColor = Color.Black;
            bAchatsDistbrowseColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistbrowseColumnHeader1.ForeColor = SystemColors.ControlText;
            bAchatsDistbrowseColumnHeader1.FormatChamp = ((ColumnCasing)(1));
            bAchatsDistbrowseColumnHeader1.IconPackImg = null;
            bAchatsDistbrowseColumnHeader1.ListView = browseAchatsDist;
            bAchatsDistbrowseColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
            bAchatsDistbrowseColumnHeader1.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bAchatsDistbrowseColumnHeader1.Text = "Code";
            bAchatsDistbrowseColumnHeader1.Width = 90;
            // 
            // bCodeRef
            // 
            bCodeRef.AutoGt = true;
            bCodeRef.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCodeRef.ColForeColor = Color.Black;
            bCodeRef.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCodeRef.ForeColor = SystemColors.ControlText;
            bCodeRef.IconPackImg = null;
            bCodeRef.ListView = browseAchats;
            bCodeRef.MargeColumn = new Rectangle(0, 0, 0, 0);
            bCodeRef.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            // 
            // bCodeRefDist
            // 
            bCodeRefDist.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCodeRefDist.ColForeColor = Color.Black;
            bCodeRefDist.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            bCodeRefDist.ForeColor = SystemColors.ControlText;
            bCodeRefDist.IconPackImg = null;
            bCodeRefDist.ListView = browseAchatsDist;
            bCodeRefDist.MargeColumn = new Rectangle(0, 0, 0, 0);
            bCodeRefDist.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            // 
            // ListeComptesAchats
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(vSplitContainerAchatcompte);
            Name = "ListeComptesAchats";
            NomDeSauveGarde = "ListedesComptesAchatDansLaFenetreClient";
            Size = new Size(874, 254);
            Titre = "Comptes et achats";
            vToolTip.SetToolTip(this, "");
            vSplitContainerAchatcompte.Panel1.ResumeLayout(false);
            vSplitContainerAchatcompte.Panel1.PerformLayout();
            vSplitContainerAchatcompte.Panel2.ResumeLayout(false);
            vSplitContainerAchatcompte.Panel2.PerformLayout();
            ((ISupportInitialize)(vSplitContainerAchatcompte)).EndInit();
            vSplitContainerAchatcompte.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion Designer
    }
}
