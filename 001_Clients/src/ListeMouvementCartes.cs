/*
 * Shows a fidelity-card movement history in a browse grid for the client or member picked in the
 * hosting context control. When that control becomes visible, ContextControlChanged builds a
 * subquery of card numbers, puts it into _Query and the where filter, then calls GeneListe to load
 * the rows. Each row is a sale line, a card history entry or the card's current state. Column
 * formatters turn the type code into a label and add a sign to debit and contest quantities. The
 * current member reference is handed to the browse's create, modify and delete events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;
using ObnoTor.FormFlottante;
using DalvaFen;
using Listes;
using Browse;
using IOLicence;
using TemplateObjet;
using ParamsControl = TemplateObjet.ParamsControl;
using static DalvaFen.ProcedureFormatage;
using LoadResources;
using static torbeZo.MetierCarteClient;

namespace Clients
{
    /// <summary>
    /// Fenêtre de visu des Mvts d'une carte sélectionnée.
    /// </summary>
    public class ListeMouvementCartes : TabForm
    {
        /// <summary>
        /// Grid with one column per field; the columns below are attached to it in
        /// InitializeComponent.
        /// </summary>
        public Browse.Browse browseCartes;
        private BrowseColumnHeader bTypeCarte;
        private BrowseColumnHeader bPoint;
        private BrowseColumnHeader bPassage;
        private BrowseColumnHeader bArticle;
        private BrowseColumnHeader bVente;
        private BrowseColumnHeader bMontantCadeaux;
        private BrowseColumnHeader bHeure;
        private BrowseColumnHeader bType;
        private BrowseColumnHeader bDateVte;
        private BrowseColumnHeader bMagasin;
        private BrowseColumnHeader bCaisse;
        private BrowseColumnHeader bDebit;
        private BrowseColumnHeader bUser;
        private BrowseColumnHeader BHeureModif;
        private BrowseColumnHeader bNom;
        private BrowseColumnHeader bPrenom;
        private BrowseColumnHeader bRaisonsociale;
        private BrowseColumnHeader bCptBonus;
        private BrowseColumnHeader bCarteIndex;

        /// <summary>
        /// Holds the last card-number subquery built by ContextControlChanged.
        /// </summary>
        private string _cacheRef = "";
        /// <summary>
        /// Member reference of the current context, passed as BrowseContext to the grid's editing
        /// events.
        /// </summary>
        private string _No_Membre = "";

        /// <summary>
        /// The {0} placeholder, used three times, takes a subquery or literal list of card numbers.
        /// Derived table h merges three sources: sale lines tagged type 1, his_carte entries tagged
        /// with their typemodif, and the card's current counters tagged type 20 and stamped with
        /// the current UTC time. Branches without sale data fill the shop, till and debit fields
        /// with null and annulation with false.
        /// </summary>
        private const string _Query = "carte as c "+
                                        "LEFT JOIN typecarte as t USING(no_typecarte) "+
                                        "LEFT JOIN \r\n" +
                                        "(SELECT no_carte, 1 as type, annulation, n_point, n_passage, n_article, vente, montant_cadeaux, heureutc  as heure , date_vte, m.code_magasin, m.ville, m.nom, m.t_nomsociete, ordermagasin, caisse, n_debit, ru.code_user, ru.nom as utilisateur, ru.prenom, ligvte.t_lastmodif, COALESCE(cptbonus, 0) as cptbonus, COALESCE(carteindex, 0) as carteindex FROM ligvte " +
                                        "LEFT JOIN entvte as e USING(no_entvte) "+
                                        "LEFT JOIN magasin AS m USING(no_magasin) "+
                                        "LEFT JOIN rev_user as ru ON(ligvte.no_rev_profil = ru.no_rev_user) "+
                                        "WHERE no_carte IN({0}) and version > 505810533149082192 " +
                                        "\r\nUNION\r\n" +
                                        "SELECT no_carte, typemodif as type, false as annulation, n_point, n_passage, n_article, vente, montant_cadeaux, heure , null as date_vte, null as code_magasin, null as ville, null as nom, null as t_nomsociete, null as ordermagasin, null as caisse ,  null as n_debit, ru.code_user, ru.nom as utilisateur, ru.prenom, his_carte.t_lastmodif, COALESCE(cptbonus, 0) as cptbonus, COALESCE(carteindex, 0) as carteindex FROM his_carte "+
                                        "LEFT JOIN rev_user as ru USING(no_rev_user) "+
                                        "WHERE no_carte in({0})" +
                                        "\r\nUNION\r\n" +
                                        "SELECT no_carte, 20 as type, false as annulation, n_point, n_passage, n_article, vente, montant_cadeaux, current_timestamp at time zone 'utc' as heure, null as date_vte, null as code_magasin, null as ville, null as nom, null as t_nomsociete, null as ordermagasin, null as caisse ,  null as n_debit , null as code_user,  null as utilisateur,  null as prenom, current_timestamp at time zone 'utc' as t_lastmodif, COALESCE(cptbonus, 0) as cptbonus, COALESCE(carteindex, 0) as carteindex FROM carte "+
                                        "WHERE no_carte in({0})) as h USING(no_carte) "+
                                        "LEFT JOIN membre as me USING(no_membre) "+
                                        " ";


	    public ListeMouvementCartes()
        {
            
            InitializeComponent();

            // Excludes "magasin" from the extraction options of the grid's filter component.
            browseCartes.GetFilterComponent().AddImpossibleExtraction(new string[] { "magasin" });
            
            // These columns read their data from the derived table aliased h.
            AutoFormat.ForceFormat(bMagasin, FormatHeaderType.ftText, "h");
            AutoFormat.ForceFormat(bDebit, FormatHeaderType.ftInteger, "h");
            AutoFormat.ForceFormat(bUser, FormatHeaderType.ftVarchar, "h");

            // The h table exposes the user's name as utilisateur, not nom, so the column's SQL
            // field is rewritten to match.
            bUser.ChampSQL = bUser.ChampSQL.Replace(".nom", ".utilisateur");
            bType.FormatChamp = ColumnCasing.ftText;
            bType.procStyle = delegate (ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
            {
                // Reader[0] is h.type and Reader[1] is h.annulation, in the order of
                // bType.ChampSQL. A type 1 row with annulation true gets the translated
                // cancelled-debit label. Every other row gets the description of its
                // TypeModification value. Rows from his_carte or the current-state branch always
                // have annulation false.
                if (Convert.ToInt32(Reader[0]) == 1)
                    if ((bool)Reader[1]) return LoadPack.Translate("Modification relative sur débit annulé");
                    else return TemplateObjet.EnumDescription.ReturnDescription(((TypeModification)Convert.ToInt32(Reader[0])));
                else
                    return TemplateObjet.EnumDescription.ReturnDescription(((TypeModification)Convert.ToInt32(Reader[0])));
            };

            // Still holds the raw placeholder; ContextControlChanged replaces it with the
            // formatted query before any load.
            browseCartes.SqlAddTable = _Query;

            // Each of these columns lists its value first and h.type second in ChampSQL, which is
            // the Reader layout doTransform expects.
            bPoint.procStyle = new PTransform(doTransform);
            bArticle.procStyle = new PTransform(doTransform);
            bPassage.procStyle = new PTransform(doTransform);
            bVente.procStyle = new PTransform(doTransform);
            bMontantCadeaux.procStyle = new PTransform(doTransform);
            bCptBonus.procStyle = new PTransform(doTransform);
            bCarteIndex.procStyle = new PTransform(doTransform);
        }
        
        /// <summary>
        /// Formats a numeric cell. Reader[0] is the value and Reader[1] is the row type.
        /// </summary>
        private string doTransform (ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
        {
            // Debit and contest-participation rows are shown as signed changes, while other rows
            // show plain values.
            if ((TypeModification)Convert.ToInt32(Reader[1]) == TypeModification.debit ||
                (TypeModification)Convert.ToInt32(Reader[1]) == TypeModification.participationConcours)
            {
                decimal value = Convert.ToDecimal(Reader[0]);
                string returnValue = "";

                // A zero change is shown as an empty cell rather than "0".
                if (value == 0) return "";

                // Only positive values get an added "+". For example, 5 becomes "+5", and -3 gets
                // no prefix from this code.
                if (value > 0) returnValue = "+";

                // Decimal values use decimal formatting, and any other type uses integer
                // formatting.
                if (Reader[0] is decimal) returnValue += BListViewModule.formatText(ColumnCasing.ftDecimal, Reader[0]);
                else returnValue += BListViewModule.formatText(ColumnCasing.ftInteger, Reader[0]);

                return returnValue;
            }
            else
            {
                if (Reader[0] is decimal) return BListViewModule.formatText(ColumnCasing.ftDecimal, Reader[0]);
                else return BListViewModule.formatText(ColumnCasing.ftInteger, Reader[0]);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil.
        /// </summary>
        private static string ProtegerSql(object valeur)
        {
            return Convert.ToString(valeur).Replace("'", "''");
        }

        /// <summary>
        /// Runs when the context control changes or its visibility changes, and rebuilds the card
        /// list for it.
        /// </summary>
        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            if (ContextControl is ClientsModif)
            {
                // A client or member form with no reference has nothing to show. If in window mode
                // the form is anchored, and this tab is removed from its VTabControl.
                if ((ContextControl as ClientsModif).Reference == "")
                {
                    if (ModeFenetre) Encrage();

                    if (TabPageInsert.Parent is VTabControl) (TabPageInsert.Parent as VTabControl).TabPages.Remove(TabPageInsert);

                    return;
                }
            }
            else if (ContextControl is MembreModif && (ContextControl as MembreModif).Reference == "")
            {
                if (ModeFenetre) Encrage();

                if (TabPageInsert.Parent is VTabControl) (TabPageInsert.Parent as VTabControl).TabPages.Remove(TabPageInsert);

                return;
            }
            
            //Si Visible //
            if (IsVisible)
            {
				string key_ref = "";
                
                //On definit la browse
                //Dans Client membre ou Client chef
                if (ContextControl is Browse.Browse)
                {
                    Browse.Browse browse = ContextControl as Browse.Browse;

                    // From the client list, an invalid selection leads to key_ref "0".
                    if (browse.SelectValide())
                    {
                        ListeClients lC = ContextControl.FindForm() as ListeClients;

                        // With the checkbox checked, the list covers the member's own cards plus
                        // the cards of members in the same family whose familleclient flag has the
                        // fcFideliteInterdite bit clear. With it unchecked, the list covers the
                        // cards of every member of the member's family.
                        if (lC.vCheckBoxChefs.Checked)
                        {
                            key_ref = String.Format(@"SELECT no_carte FROM carte as c1 WHERE c1.no_membre = '{0}' " +
                            @"UNION SELECT no_carte FROM carte as c1 WHERE c1.no_membre IN " +
                            @"(SELECT m1.no_membre FROM membre AS m1 LEFT JOIN familleclient as fc USING(no_familleclient)  WHERE fc.flag & {1} = {2} and  m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", ProtegerSql(browse.ChampDeReference), (int)FlagFidelite.fcFideliteInterdite, 0);
                        }
                        else
                            key_ref = String.Format(@"SELECT no_carte FROM carte as c1 WHERE c1.no_membre IN " +
                            @"(SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", ProtegerSql(browse.ChampDeReference));


                        _No_Membre = Convert.ToString(browse.ChampDeReference);
                    }
                    else
                    {
                        // IN(0) limits the list to card number 0.
                        key_ref = "0";
                    }
                }
                //Si cartes
                else if (ContextControl is ClientsModif)
                {
                    ClientsModif asd_Cartes = ContextControl as ClientsModif;

                    // The checkbox widens the list from the client's own cards to all cards of the
                    // client's family.
                    if (asd_Cartes.vCheckCompte.Checked)
                    {
                        key_ref = String.Format(@"SELECT no_carte FROM carte as c1 WHERE c1.no_membre IN " +
                            @"(SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", ProtegerSql(asd_Cartes.Reference));
                    }
                    else
                    {
                        key_ref = String.Format("SELECT no_carte FROM carte as c1 WHERE c1.no_membre = '{0}'", ProtegerSql(asd_Cartes.Reference));
                    }
                        

                    _No_Membre = asd_Cartes.Reference;
                }
                else if (ContextControl is MembreModif)
                {
                    MembreModif mM = ContextControl as MembreModif;

                    key_ref = String.Format("SELECT no_carte FROM carte as c1 WHERE c1.no_membre = '{0}'", ProtegerSql(mM.Reference));
                    _No_Membre = mM.Reference;
                }

                // This covers a context control of any other type, which leaves key_ref empty.
                if (key_ref == "")
                    key_ref = "0";

                // The same key_ref fills all three placeholders and also the where filter below,
                // so both limit the rows to the same cards.
                browseCartes.SqlAddTable = String.Format(_Query, key_ref);

                _cacheRef = key_ref;

                //On definit la SqlWhere
                browseCartes.SqlAddWhere = String.Format("no_carte IN({0})", key_ref);

                //On lance la Sql
                browseCartes.GeneListe();
            }
        }

        /// <summary>
        /// Wired to creation, modification and deletion alike, so every edit form opened from the
        /// grid receives the current member reference.
        /// </summary>
        private void browseCartes_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = _No_Membre;
        }

        /// <summary>
        /// Creates the grid and its columns, sets their SQL fields, formats and widths, and hooks
        /// the edit events. The bMagasin and bUser columns get their SQL fields in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.browseCartes = new Browse.Browse();
            this.bTypeCarte = new BrowseColumnHeader();
            this.bHeure = new BrowseColumnHeader();
            this.bType = new BrowseColumnHeader();
            this.bPoint = new BrowseColumnHeader();
            this.bPassage = new BrowseColumnHeader();
            this.bArticle = new BrowseColumnHeader();
            this.bVente = new BrowseColumnHeader();
            this.bMontantCadeaux = new BrowseColumnHeader();
            this.bCptBonus = new BrowseColumnHeader();
            this.bDateVte = new BrowseColumnHeader();
            this.bMagasin = new BrowseColumnHeader();
            this.bCaisse = new BrowseColumnHeader();
            this.bDebit = new BrowseColumnHeader();
            this.bUser = new BrowseColumnHeader();
            this.BHeureModif = new BrowseColumnHeader();
            this.bNom = new BrowseColumnHeader();
            this.bPrenom = new BrowseColumnHeader();
            this.bRaisonsociale = new BrowseColumnHeader();
            this.bCarteIndex = new BrowseColumnHeader();
            this.SuspendLayout();
            // 
            // browseCartes
            // 
            this.browseCartes.ActiveGroupeBy = true;
            this.browseCartes.ActiveLecture = false;
            this.browseCartes.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            this.browseCartes.BackColor_ligne2 = SystemColors.Window;
            this.browseCartes.BClone = null;
            this.browseCartes.BCreer = null;
            this.browseCartes.BLien = null;
            this.browseCartes.BModifier = null;
            this.browseCartes.BSelect = null;
            this.browseCartes.BSupprimer = null;
            this.browseCartes.ColorDisable = SystemColors.GrayText;
            this.browseCartes.ColorFondTotal = SystemColors.Window;
            this.browseCartes.ColorGrille = Color.LightGray;
            this.browseCartes.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
            this.browseCartes.ColorSelectContour = SystemColors.Highlight;
            this.browseCartes.ColorSelectFond = Color.FromArgb(160, 208, 246);
            this.browseCartes.ColorTotal = SystemColors.WindowText;
            this.browseCartes.Columns.AddRange(new BColumnHeader[] {
                this.bTypeCarte,
                this.bHeure,
                this.bType,
                this.bPoint,
                this.bPassage,
                this.bArticle,
                this.bVente,
                this.bMontantCadeaux,
                this.bCptBonus,
                this.bDateVte,
                this.bMagasin,
                this.bCaisse,
                this.bDebit,
                this.bUser,
                this.BHeureModif,
                this.bNom,
                this.bPrenom,
                this.bRaisonsociale,
                this.bCarteIndex});
            this.browseCartes.Dock = DockStyle.Fill;
            this.browseCartes.ForeColor_ligne1 = SystemColors.WindowText;
            this.browseCartes.ForeColor_ligne2 = SystemColors.WindowText;
            this.browseCartes.GuidBrowse = "{432F6A88-FFA9-4ADF-88FF-CB3995318CE0}";
            this.browseCartes.Join_collapse_limit = 10;
            this.browseCartes.LinkedTabForms = null;
            this.browseCartes.Location = new Point(0, 0);
            this.browseCartes.Metro = false;
            this.browseCartes.Name = "browseCartes";
            this.browseCartes.Rights = CSTRights.Lecture | CSTRights.Creation | CSTRights.Modification | CSTRights.Extraction;
            this.browseCartes.SelectNiveauTree = 0;
            this.browseCartes.Size = new Size(488, 139);
            this.browseCartes.SQLLien = "";
            this.browseCartes.SupportLocalization = false;
            this.browseCartes.TabIndex = 0;
            this.browseCartes.TailleHeader = 20;
            this.browseCartes.Tailleligne = 18;
            this.browseCartes.TailleSupHeader = 20;
            this.browseCartes.Text = "browseCartes";
            this.vToolTip.SetToolTip(this.browseCartes, "");
            this.browseCartes.TreeColumn = null;
            this.browseCartes.TypeFormSaisie = "Clients.ModifCarte,Clients";
            this.browseCartes.EventCreation += new EventData(this.browseCartes_EventCreation);
            this.browseCartes.EventModification += new EventData(this.browseCartes_EventCreation);
            this.browseCartes.EventSuppression += new EventData(this.browseCartes_EventCreation);
            // 
            // bTypeCarte
            // 
            this.bTypeCarte.AutoGt = true;
            this.bTypeCarte.ChampSQL = "t.libelle";
            this.bTypeCarte.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bTypeCarte.ColForeColor = Color.Black;
            this.bTypeCarte.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bTypeCarte.ForeColor = SystemColors.ControlText;
            this.bTypeCarte.IconPackImg = null;
            this.bTypeCarte.ImageIndex = 0;
            this.bTypeCarte.ListView = this.browseCartes;
            this.bTypeCarte.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bTypeCarte.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bTypeCarte.Text = "Type de carte";
            this.bTypeCarte.Width = 150;
            // 
            // bHeure
            // 
            this.bHeure.AutoGt = true;
            this.bHeure.ChampSQL = "h.heure";
            this.bHeure.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bHeure.ColForeColor = Color.Black;
            this.bHeure.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bHeure.ForeColor = SystemColors.ControlText;
            this.bHeure.FormatChamp = ColumnCasing.ftDateTime;
            this.bHeure.IconPackImg = null;
            this.bHeure.ImageIndex = 0;
            this.bHeure.ListView = this.browseCartes;
            this.bHeure.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bHeure.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bHeure.Text = "Heure de saisie en UTC";
            this.bHeure.Width = 90;
            // 
            // bType
            // 
            this.bType.AutoGt = true;
            this.bType.ChampSQL = "h.type, h.annulation";
            this.bType.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bType.ColForeColor = Color.Black;
            this.bType.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bType.ForeColor = SystemColors.ControlText;
            this.bType.IconPackImg = null;
            this.bType.ListView = this.browseCartes;
            this.bType.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bType.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bType.Text = "Type";
            this.bType.Width = 150;
            // 
            // bPoint
            // 
            this.bPoint.AutoGt = true;
            this.bPoint.ChampSQL = "h.n_point, h.type";
            this.bPoint.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bPoint.ColForeColor = Color.Black;
            this.bPoint.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bPoint.ForeColor = SystemColors.ControlText;
            this.bPoint.FormatChamp = ColumnCasing.ftNumeric;
            this.bPoint.IconPackImg = null;
            this.bPoint.ListView = this.browseCartes;
            this.bPoint.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bPoint.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bPoint.Text = "Points";
            this.bPoint.Width = 90;
            // 
            // bPassage
            // 
            this.bPassage.AutoGt = true;
            this.bPassage.ChampSQL = "h.n_passage, h.type";
            this.bPassage.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bPassage.ColForeColor = Color.Black;
            this.bPassage.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bPassage.ForeColor = SystemColors.ControlText;
            this.bPassage.FormatChamp = ColumnCasing.ftNumeric;
            this.bPassage.IconPackImg = null;
            this.bPassage.ListView = this.browseCartes;
            this.bPassage.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bPassage.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bPassage.Text = "Passage";
            this.bPassage.Width = 90;
            // 
            // bArticle
            // 
            this.bArticle.AutoGt = true;
            this.bArticle.ChampSQL = "h.n_article,h.type";
            this.bArticle.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bArticle.ColForeColor = Color.Black;
            this.bArticle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bArticle.ForeColor = SystemColors.ControlText;
            this.bArticle.FormatChamp = ColumnCasing.ftNumeric;
            this.bArticle.IconPackImg = null;
            this.bArticle.ListView = this.browseCartes;
            this.bArticle.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bArticle.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bArticle.Text = "Nb articles";
            this.bArticle.Width = 90;
            // 
            // bVente
            // 
            this.bVente.AutoGt = true;
            this.bVente.ChampSQL = "h.vente,h.type";
            this.bVente.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bVente.ColForeColor = Color.Black;
            this.bVente.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bVente.ForeColor = SystemColors.ControlText;
            this.bVente.FormatChamp = ColumnCasing.ftNumeric;
            this.bVente.IconPackImg = null;
            this.bVente.ListView = this.browseCartes;
            this.bVente.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bVente.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bVente.Text = "C.A.";
            this.bVente.Width = 90;
            // 
            // bMontantCadeaux
            // 
            this.bMontantCadeaux.AutoGt = true;
            this.bMontantCadeaux.ChampSQL = "h.montant_cadeaux,h.type";
            this.bMontantCadeaux.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bMontantCadeaux.ColForeColor = Color.Black;
            this.bMontantCadeaux.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bMontantCadeaux.ForeColor = SystemColors.ControlText;
            this.bMontantCadeaux.FormatChamp = ColumnCasing.ftNumeric;
            this.bMontantCadeaux.IconPackImg = null;
            this.bMontantCadeaux.ListView = this.browseCartes;
            this.bMontantCadeaux.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bMontantCadeaux.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bMontantCadeaux.Text = "Montant cadeaux";
            this.bMontantCadeaux.Width = 90;
            // 
            // bCptBonus
            // 
            this.bCptBonus.AutoGt = true;
            this.bCptBonus.ChampSQL = "h.cptbonus,h.type";
            this.bCptBonus.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bCptBonus.ColForeColor = Color.Black;
            this.bCptBonus.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bCptBonus.ForeColor = SystemColors.ControlText;
            this.bCptBonus.FormatChamp = ColumnCasing.ftNumeric;
            this.bCptBonus.IconPackImg = null;
            this.bCptBonus.ListView = this.browseCartes;
            this.bCptBonus.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bCptBonus.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bCptBonus.Text = "Compteur de bonus de cartes";
            this.bCptBonus.Width = 60;
            // 
            // bDateVte
            // 
            this.bDateVte.AutoGt = true;
            this.bDateVte.ChampSQL = "h.date_vte";
            this.bDateVte.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bDateVte.ColForeColor = Color.Black;
            this.bDateVte.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bDateVte.ForeColor = SystemColors.ControlText;
            this.bDateVte.FormatChamp = ColumnCasing.ftDate;
            this.bDateVte.IconPackImg = null;
            this.bDateVte.ListView = this.browseCartes;
            this.bDateVte.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bDateVte.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bDateVte.Text = "Date de la vente";
            this.bDateVte.Width = 90;
            // 
            // bMagasin
            // 
            this.bMagasin.AutoGt = true;
            this.bMagasin.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ColForeColor = Color.Black;
            this.bMagasin.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ForeColor = SystemColors.ControlText;
            this.bMagasin.IconPackImg = null;
            this.bMagasin.ListView = this.browseCartes;
            this.bMagasin.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bMagasin.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.Text = "Magasin";
            this.bMagasin.Width = 90;
            // 
            // bCaisse
            // 
            this.bCaisse.AutoGt = true;
            this.bCaisse.ChampSQL = "h.caisse";
            this.bCaisse.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bCaisse.ColForeColor = Color.Black;
            this.bCaisse.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bCaisse.ForeColor = SystemColors.ControlText;
            this.bCaisse.FormatChamp = ColumnCasing.ftInteger;
            this.bCaisse.IconPackImg = null;
            this.bCaisse.ListView = this.browseCartes;
            this.bCaisse.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bCaisse.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bCaisse.Text = "Caisse";
            this.bCaisse.Width = 90;
            // 
            // bDebit
            // 
            this.bDebit.AutoGt = true;
            this.bDebit.ChampSQL = "h.n_debit";
            this.bDebit.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bDebit.ColForeColor = Color.Black;
            this.bDebit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bDebit.ForeColor = SystemColors.ControlText;
            this.bDebit.IconPackImg = null;
            this.bDebit.ListView = this.browseCartes;
            this.bDebit.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bDebit.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bDebit.Text = "Débit/Ticket";
            this.bDebit.Width = 90;
            // 
            // bUser
            // 
            this.bUser.AutoGt = true;
            this.bUser.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bUser.ColForeColor = Color.Black;
            this.bUser.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bUser.ForeColor = SystemColors.ControlText;
            this.bUser.IconPackImg = null;
            this.bUser.ListView = this.browseCartes;
            this.bUser.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bUser.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bUser.Width = 90;
            // 
            // BHeureModif
            // 
            this.BHeureModif.AutoGt = true;
            this.BHeureModif.ChampSQL = "h.t_lastmodif";
            this.BHeureModif.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.BHeureModif.ColForeColor = Color.Black;
            this.BHeureModif.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.BHeureModif.ForeColor = SystemColors.ControlText;
            this.BHeureModif.FormatChamp = ColumnCasing.ftDateTime;
            this.BHeureModif.IconPackImg = null;
            this.BHeureModif.InfoToolTip = "C'est le plus souvent l'heure de réplication";
            this.BHeureModif.ListView = this.browseCartes;
            this.BHeureModif.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.BHeureModif.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.BHeureModif.Text = "Heure de modification UTC";
            this.BHeureModif.Width = 90;
            // 
            // bNom
            // 
            this.bNom.AutoGt = true;
            this.bNom.ChampSQL = "me.nom";
            this.bNom.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bNom.ColForeColor = Color.Black;
            this.bNom.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bNom.ForeColor = SystemColors.ControlText;
            this.bNom.FormatChamp = ColumnCasing.ftUpper;
            this.bNom.IconPackImg = null;
            this.bNom.ListView = this.browseCartes;
            this.bNom.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bNom.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bNom.Text = "Nom";
            this.bNom.Width = 90;
            // 
            // bPrenom
            // 
            this.bPrenom.AutoGt = true;
            this.bPrenom.ChampSQL = "me.prenom";
            this.bPrenom.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.ColForeColor = Color.Black;
            this.bPrenom.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.ForeColor = SystemColors.ControlText;
            this.bPrenom.FormatChamp = ColumnCasing.ftCapitalize;
            this.bPrenom.IconPackImg = null;
            this.bPrenom.ListView = this.browseCartes;
            this.bPrenom.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bPrenom.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.Text = "Prénom";
            this.bPrenom.Width = 90;
            // 
            // bRaisonsociale
            // 
            this.bRaisonsociale.AutoGt = true;
            this.bRaisonsociale.ChampSQL = "me.raisonsociale";
            this.bRaisonsociale.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bRaisonsociale.ColForeColor = Color.Black;
            this.bRaisonsociale.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bRaisonsociale.ForeColor = SystemColors.ControlText;
            this.bRaisonsociale.FormatChamp = ColumnCasing.ftNone;
            this.bRaisonsociale.IconPackImg = null;
            this.bRaisonsociale.ListView = this.browseCartes;
            this.bRaisonsociale.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bRaisonsociale.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bRaisonsociale.Text = "Raison Sociale";
            this.bRaisonsociale.Width = 90;
            // 
            // bCarteIndex
            // 
            this.bCarteIndex.AutoGt = true;
            this.bCarteIndex.ChampSQL = "h.carteindex,h.type";
            this.bCarteIndex.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bCarteIndex.ColForeColor = Color.Black;
            this.bCarteIndex.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bCarteIndex.ForeColor = SystemColors.ControlText;
            this.bCarteIndex.FormatChamp = ColumnCasing.ftNumeric;
            this.bCarteIndex.IconPackImg = null;
            this.bCarteIndex.ListView = this.browseCartes;
            this.bCarteIndex.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bCarteIndex.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bCarteIndex.Text = "Niveau de carte utilisée";
            this.bCarteIndex.Width = 60;
            // 
            // ListeMouvementCartes
            // 
            this.Controls.Add(this.browseCartes);
            this.FormHeight = 150;
            this.FormMinimumSize = new Size(470, 150);
            this.FormSize = new Size(470, 150);
            this.FormWidth = 470;
            this.Name = "ListeMouvementCartes";
            this.Size = new Size(488, 139);
            this.Titre = "Historique de fidélisation";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
    }
}
