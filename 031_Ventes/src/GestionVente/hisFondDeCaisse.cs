/*
 * Shows, in a window, the cash float history of one sale day for one store and register, listed
 * from one SQL union built as text. Open loads the sale day, computes reference floats at the day
 * and at the day after, builds the union with Query and shows the form. The two edit buttons open
 * a record window and, when it closes with OK, Recalcul recomputes the floats and regenerates the
 * list. PMonnaie turns each row's typemodif code into a label, and browse1_ApresConstructionListe
 * strikes out rows of types 0 and 5.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ObnoTor;
using ObnoTor.FormFlottante;
using TemplateRecord;
using Browse;
using VegaControl;
using Listes;
using LienSGBDM;
using RepMetier;
using DesignProgress;
using RepGestionSQL;
using RepGestionBase;
using GestionVente;
using TemplateObjet;
using GestionStock;
using VegaControl.Templates;
using DalvaFen;
using evroBex;
using LoadResources;

namespace Ventes.GestionVente
{
    public class hisFondDeCaisse : VForm
    {
        /// <summary>
        /// Sale day loaded by Open and passed in through SetMetierJourneeVente before the form is
        /// shown; the edit buttons and Recalcul read it, so it is null if the form is built with
        /// the bare constructor.
        /// </summary>
        MetierJourneeVente _MetierJourneeVente;
        private System.ComponentModel.IContainer components = null;
        private VButtonTemplate vFermer;
        private Browse.Browse browse1;
        private BrowseColumnHeader bLibelle;
        private BrowseColumnHeader bFondCaisse;
        private BrowseColumnHeader bRemiseBanque;
        private BrowseColumnHeader bheure;
        private BrowseColumnHeader bUtilisateur;
        private BrowseColumnHeader bMonnaies;
        private VButton vVFondC;
        private VButton vRemiseB;
        private BrowseColumnHeader bHeureModif;
        private BStyle bStyle1;

        public hisFondDeCaisse()
        {
            InitializeComponent();
            // bUtilisateur gets no ChampSQL in the designer, so the Replace runs after ForceFormat
            // to act on the field list that call leaves, pointing it at the utilisateur alias of
            // the derived table h.
            Browse.AutoFormat.ForceFormat(bUtilisateur, FormatHeaderType.Chaine, "h");
            bUtilisateur.ChampSQL = bUtilisateur.ChampSQL.Replace(".nom", ".utilisateur");
            
            bLibelle.FormatChamp = ColumnCasing.FirstPetit;
            bLibelle.procStyle = PMonnaie;
        }

        /// <summary>
        /// Reader holds the bLibelle fields h.typemodif, '' and h.caisse, so Reader[0] is the row
        /// type and Reader[2] the register. Types 0, 4 and 5 come from Query's generated selects,
        /// the others from his_gestioncaisse; an unlisted code shows an empty label.
        /// </summary>
        string PMonnaie(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
        {
            switch (Convert.ToInt32(Reader[0]))
            {
                case 0: return LoadPack.Translate("Le précédent fonds de caisse n'est pas correct");
                case 1: return LoadPack.Translate("Création");
                case 2: return LoadPack.Translate("Modification");
                case 4:
                    // A register outside -99..99 is named in the label: caisse 105 gives "Valeurs
                    // actuelles sur la caisse 105", caisse 5 gives "Valeurs actuelles". The number
                    // is joined before Translate, so the whole string is looked up.
                    if (Convert.ToInt32(Reader[2]) > 99 || Convert.ToInt32(Reader[2]) < -99)
                        return LoadPack.Translate("Valeurs actuelles sur la caisse " + Convert.ToInt32(Reader[2]).ToString());
                    return LoadPack.Translate("Valeurs actuelles");
                case 5: return LoadPack.Translate("Le prochain fonds de caisse n'est pas correct");
                default: return "";
            }
        }

        private void vFermer_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// magasins[1] gives the store used to load the day, while no_magasin filters the SQL; the
        /// second delegate of SGBDM.Action reads the variables the first one sets.
        /// </summary>
        public static void Open(Form parent, DateTime date_vte, object[] magasins, long no_magasin, int caisse)
        {
            Dictionary<long, decimal> fondavant = null;
            Dictionary<long, decimal> fondaujourdui = null;
            MetierJourneeVente MetierJourneeVente = null;

            SGBDM.Action(parent,
                c =>
                {
                    // The register is taken modulo 100, so caisse 105 loads the sale day of
                    // register 5.
                    MetierJourneeVente = MetierJourneeVente.LoadEntVte(c, date_vte, Convert.ToInt32(magasins[1]), caisse % 100, true, true, false);
                    // When the day is a creation, both float dictionaries stay null; the second
                    // delegate must stop before Query, whose loops would fail on null.
                    if (!MetierJourneeVente.IsCreation())
                    {
                        // Computed at the day itself, compared in Query with the day's stored
                        // floats (type 0 rows).
                        fondavant = MetierJourneeVente.CalCulFondDeCaisse(c, MetierJourneeVente.GetEntVteDateVte(), MetierJourneeVente.GetEntVteNoMagasin(), MetierJourneeVente.GetEntVteCaisse());
                        // Computed at the following day, compared in Query with the next existing
                        // sale day's stored floats (type 5 rows).
                        fondaujourdui = MetierJourneeVente.CalCulFondDeCaisse(c, MetierJourneeVente.GetEntVteDateVte().AddDays(1), MetierJourneeVente.GetEntVteNoMagasin(), MetierJourneeVente.GetEntVteCaisse());
                    }
                }
                , t =>
                {
                    if (MetierJourneeVente.IsCreation())
                    {
                        MessageBox.Show(parent, LoadPack.Translate("La journée de vente ne peut pas exister sur un caisse >= 100"), LoadPack.Translate("STOP"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    
                    var query = Query(fondavant, fondaujourdui, date_vte, no_magasin, caisse);

                    hisFondDeCaisse hisFondDeCaisse = new hisFondDeCaisse();
                    hisFondDeCaisse.SetMetierJourneeVente(MetierJourneeVente);
                    // Query fills only its loop parts itself; the fixed part still holds {0}, {1}
                    // and {2}, replaced here by the date, the store and the register modulo 100.
                    hisFondDeCaisse.browse1.SqlAddTable = string.Format(query.ToString(), StringSQL.FormatSQLDate(date_vte), no_magasin, caisse % 100);
                    hisFondDeCaisse.Text = string.Format("Historique de fonds de caisse : {0:d} {1} {2}", date_vte, DalvaFen.ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, magasins), caisse % 100);
                    hisFondDeCaisse.ShowOwned(parent);
                });
        }

        /// <summary>
        /// Returns the text "( ... ) as h". Each dictionary key is matched as a no_monnaies and its
        /// value as an amount. Example: fondavant {3: 150.00} with 140 stored for currency 3 gives
        /// a type 0 row showing 150.00; a stored null counts as 0. Type 5 rows show the stored
        /// value, not the computed one.
        /// </summary>
        static private StringBuilder Query(Dictionary<long, decimal> fondavant, Dictionary<long, decimal> fondaujourdui, DateTime date_vte, long no_magasin, int caisse)
        {
            StringBuilder query = new StringBuilder(); 
            query.Append("(");

            foreach (var f in fondavant)
            {
                // Each entry ends with UNION so it joins the fixed select that follows; an empty
                // dictionary adds nothing and the text starts with the history select.
                query.AppendFormat(@"
SELECT 0 as typemodif, no_magasin, date_vte, caisse, {3} as fondcaisse, 0 as remiseespece, null::timestamp as heure, null::bigint as code_user, null as utilisateur, null as prenom, null::timestamp as t_lastmodif, mo.nom as monnaies FROM gestioncaisse LEFT JOIN monnaies as mo USING(no_monnaies) LEFT JOIN entvte USING(no_entvte) where date_vte = '{0}' and no_magasin = {1} and gestioncaisse.no_monnaies = {4} and COALESCE(fondcaisse, 0) != {3} and caisse % 100 = {2}
UNION", StringSQL.FormatSQLDate(date_vte), no_magasin, caisse % 100, StringSQL.FormatSQLDecimal(f.Value), f.Key);
            }
            // Left unformatted: any literal brace added here would break the later string.Format
            // call. Type 4 rows get the current UTC time as heure.
            query.Append(@"
SELECT typemodif, no_magasin, date_vte, caisse, fondcaisse, remiseespece, heure,  ru.code_user, ru.nom as utilisateur, ru.prenom, his_gestioncaisse.t_lastmodif, mo.nom as monnaies FROM his_gestioncaisse  LEFT JOIN rev_user as ru USING(no_rev_user) LEFT JOIN monnaies as mo USING(no_monnaies) WHERE date_vte = '{0}' and no_magasin = {1} and caisse % 100 = {2}
UNION
SELECT 4 as typemodif, no_magasin, date_vte, caisse, fondcaisse, remiseespece,  current_timestamp at time zone 'utc' as heure, null::bigint as code_user, null as utilisateur, null as prenom, gestioncaisse.t_lastmodif, mo.nom as monnaies FROM gestioncaisse LEFT JOIN monnaies as mo USING(no_monnaies) LEFT JOIN entvte USING(no_entvte) where date_vte = '{0}' and no_magasin = {1} and caisse % 100 = {2}
");

            foreach (var f in fondaujourdui)
            {
                // Here UNION leads each entry because these selects follow the fixed part; the
                // subquery takes the first sale day after date_vte for the same store and
                // register.
                query.AppendFormat(@"
UNION
 SELECT 5 as typemodif, no_magasin, date_vte, caisse, fondcaisse, remiseespece, null::timestamp  as heure, null::bigint as code_user, null as utilisateur, null as prenom, null::timestamp as t_lastmodif, mo.nom as monnaies FROM gestioncaisse LEFT JOIN monnaies as mo USING(no_monnaies) LEFT JOIN entvte USING(no_entvte) where date_vte = (SELECT MIN(date_vte) FROM entvte where date_vte > '{0}' and no_magasin = {1} and caisse % 100 = {2}) and no_magasin = {1} and caisse % 100 = {2} and gestioncaisse.no_monnaies = {4} and COALESCE(fondcaisse, 0) != {3}", StringSQL.FormatSQLDate(date_vte), no_magasin, caisse % 100, StringSQL.FormatSQLDecimal(f.Value), f.Key);
            }
            // The alias h is what every column ChampSQL refers to.
            query.Append(@") as h ");

            return query;
        }

        void SetMetierJourneeVente(MetierJourneeVente metierjourneevente)
        {
            this._MetierJourneeVente = metierjourneevente;
        }

        /// <summary>
        /// Modification de la remise en banque
        /// </summary>
        private void vRemiseB_Click(object sender, EventArgs e)
        {
            // Opens the record window for the bank deposit; the handler is attached before
            // LoadData so an OK close refreshes the list.
            RemiseBanqueNF525 remisebanque = new RemiseBanqueNF525(_MetierJourneeVente);
            remisebanque.FondDeCaisse = false;

            VForm VFormbanque = remisebanque.CreateRecordWindow(FindForm());
            VFormbanque.Owner = FindForm();
            VFormbanque.ApresParentReactive += (sender2, e2) =>
            {
                if (((VForm)sender2).DialogResult == DialogResult.OK)
                {
                    Recalcul();
                }
            };
            remisebanque.LoadData(_MetierJourneeVente.GetEntVteNoEntVte(), false, "");
        }

        /// <summary>
        /// Modification du fonds de caisse
        /// </summary>
        private void vVFondC_Click(object sender, EventArgs e)
        {
            // Same flow as the bank deposit button, with FondDeCaisse true to edit the float.
            RemiseBanqueNF525 remisebanque = new RemiseBanqueNF525(_MetierJourneeVente);
            remisebanque.FondDeCaisse = true;

            VForm VFormbanque = remisebanque.CreateRecordWindow(FindForm());
            VFormbanque.Owner = FindForm();
            VFormbanque.ApresParentReactive += (sender2, e2) =>
            {
                if (((VForm)sender2).DialogResult == DialogResult.OK)
                {
                    Recalcul();
                }
            };
            remisebanque.LoadData(_MetierJourneeVente.GetEntVteNoEntVte(), false, "");
        }

        /// <summary>
        /// Takes the day key from the loaded sale day, recomputes both float sets and regenerates
        /// the list; the day exists, since Open shows the form only when it is not a creation.
        /// </summary>
        private void Recalcul()
        {
            DateTime date_vte = _MetierJourneeVente.GetEntVteDateVte();
            long no_magasin = _MetierJourneeVente.GetEntVteNoMagasin();
            int caisse = _MetierJourneeVente.GetEntVteCaisse();
            Dictionary<long, decimal> fondavant = null;
            Dictionary<long, decimal> fondaujourdui = null;

            SGBDM.Action(this.FindForm(),
            c =>
            {
                fondavant = MetierJourneeVente.CalCulFondDeCaisse(c, date_vte, no_magasin, caisse);
                fondaujourdui = MetierJourneeVente.CalCulFondDeCaisse(c, date_vte.AddDays(1), no_magasin, caisse);
            }
            , t =>
            {
                var query = Query(fondavant, fondaujourdui, date_vte, no_magasin, caisse);

                browse1.SqlAddTable = string.Format(query.ToString(), StringSQL.FormatSQLDate(date_vte), no_magasin, caisse % 100);
                browse1.GeneListe();
            });
        }

        private void browse1_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            // The bLibelle cell carries the object[] of its three fields; rows of type 0 or 5, the
            // computed values that differ from stored ones, are struck out in every column.
            foreach (BListViewItem item in browse1.Items)
            {
                if (Convert.ToInt32(((object[])item.data[bLibelle.Index].Donnees)[0]) == 0 || Convert.ToInt32(((object[])item.data[bLibelle.Index].Donnees)[0]) == 5)
                    for (int x = 0; x < item.data.Length; x++)
                        item.data[x].Apparence = eBrowseFont.StrikeOut;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the order of browse1.Columns sets the display order, and the three
        /// fields of bLibelle.ChampSQL are the Reader that PMonnaie reads.
        /// </summary>
        private void InitializeComponent()
        {
            this.vFermer = new VegaControl.Templates.VButtonTemplate();
            this.browse1 = new Browse.Browse();
            this.bMonnaies = new Browse.BrowseColumnHeader();
            this.bLibelle = new Browse.BrowseColumnHeader();
            this.bheure = new Browse.BrowseColumnHeader();
            this.bFondCaisse = new Browse.BrowseColumnHeader();
            this.bRemiseBanque = new Browse.BrowseColumnHeader();
            this.bUtilisateur = new Browse.BrowseColumnHeader();
            this.bHeureModif = new Browse.BrowseColumnHeader();
            this.bStyle1 = new Listes.BStyle();
            this.vVFondC = new VegaControl.VButton();
            this.vRemiseB = new VegaControl.VButton();
            this.SuspendLayout();
            // 
            // vFermer
            // 
            this.vFermer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
            this.vFermer.Location = new System.Drawing.Point(458, 415);
            this.vFermer.Name = "vFermer";
            this.vFermer.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vFermer, "Ferme la fenêtre");
            this.vFermer.UseVisualStyleBackColor = true;
            this.vFermer.Click += new System.EventHandler(this.vFermer_Click);
            // 
            // browse1
            // 
            this.browse1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browse1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browse1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browse1.BClone = null;
            this.browse1.BCreer = null;
            this.browse1.BLien = null;
            this.browse1.BModifier = null;
            this.browse1.BSelect = null;
            this.browse1.BSupprimer = null;
            this.browse1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browse1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browse1.ColorGrille = System.Drawing.Color.LightGray;
            this.browse1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browse1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browse1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browse1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browse1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bMonnaies,
            this.bLibelle,
            this.bheure,
            this.bFondCaisse,
            this.bRemiseBanque,
            this.bUtilisateur,
            this.bHeureModif});
            this.browse1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browse1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browse1.GuidBrowse = "{0C1D7C9D-EA59-437A-BC3D-806808F7B670}";
            this.browse1.LinkedTabForms = null;
            this.browse1.Location = new System.Drawing.Point(12, 12);
            this.browse1.Metro = false;
            this.browse1.Name = "browse1";
            this.browse1.SelectNiveauTree = 0;
            this.browse1.Size = new System.Drawing.Size(521, 397);
            this.browse1.SQLLien = "";
            this.browse1.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1});
            this.browse1.SupportLocalization = false;
            this.browse1.TabIndex = 2;
            this.browse1.TailleHeader = 20;
            this.browse1.Tailleligne = 18;
            this.browse1.TailleSupHeader = 20;
            this.browse1.Text = "browse1";
            this.vToolTip.SetToolTip(this.browse1, "");
            this.browse1.TreeColumn = null;
            this.browse1.TypeFormSaisie = "";
            this.browse1.ApresConstructionListe += new Listes.EventBrowse(this.browse1_ApresConstructionListe);
            // 
            // bMonnaies
            // 
            this.bMonnaies.AutoGt = true;
            this.bMonnaies.ChampSQL = "h.monnaies";
            this.bMonnaies.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMonnaies.ColForeColor = System.Drawing.Color.Black;
            this.bMonnaies.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMonnaies.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMonnaies.IconPackImg = null;
            this.bMonnaies.ImageIndex = 0;
            this.bMonnaies.ListView = this.browse1;
            this.bMonnaies.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMonnaies.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMonnaies.Text = "Monnaies";
            this.bMonnaies.Width = 90;
            // 
            // bLibelle
            // 
            this.bLibelle.AutoGt = true;
            this.bLibelle.ChampSQL = "h.typemodif, \'\', h.caisse";
            this.bLibelle.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibelle.ColForeColor = System.Drawing.Color.Black;
            this.bLibelle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibelle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bLibelle.IconPackImg = null;
            this.bLibelle.ImageIndex = 0;
            this.bLibelle.ListView = this.browse1;
            this.bLibelle.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bLibelle.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibelle.Text = "Informations";
            this.bLibelle.Width = 150;
            // 
            // bheure
            // 
            this.bheure.AutoGt = true;
            this.bheure.ChampSQL = "h.heure";
            this.bheure.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bheure.ColForeColor = System.Drawing.Color.Black;
            this.bheure.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bheure.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bheure.FormatChamp = DalvaFen.ColumnCasing.DateHeure;
            this.bheure.IconPackImg = null;
            this.bheure.ImageIndex = 0;
            this.bheure.ListView = this.browse1;
            this.bheure.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bheure.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bheure.Text = "heure de saisie (UTC)";
            this.bheure.Width = 90;
            // 
            // bFondCaisse
            // 
            this.bFondCaisse.AutoGt = true;
            this.bFondCaisse.ChampSQL = "h.fondcaisse";
            this.bFondCaisse.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bFondCaisse.ColForeColor = System.Drawing.Color.Black;
            this.bFondCaisse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bFondCaisse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bFondCaisse.FormatChamp = DalvaFen.ColumnCasing.Monetaire;
            this.bFondCaisse.IconPackImg = null;
            this.bFondCaisse.ListView = this.browse1;
            this.bFondCaisse.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bFondCaisse.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bFondCaisse.Text = "Fonds de caisse";
            this.bFondCaisse.Width = 90;
            // 
            // bRemiseBanque
            // 
            this.bRemiseBanque.AutoGt = true;
            this.bRemiseBanque.ChampSQL = "h.remiseespece";
            this.bRemiseBanque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRemiseBanque.ColForeColor = System.Drawing.Color.Black;
            this.bRemiseBanque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRemiseBanque.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bRemiseBanque.FormatChamp = DalvaFen.ColumnCasing.Monetaire;
            this.bRemiseBanque.IconPackImg = null;
            this.bRemiseBanque.ListView = this.browse1;
            this.bRemiseBanque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bRemiseBanque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRemiseBanque.Text = "Remise en banque";
            this.bRemiseBanque.Width = 90;
            // 
            // bUtilisateur
            // 
            this.bUtilisateur.AutoGt = true;
            this.bUtilisateur.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bUtilisateur.ColForeColor = System.Drawing.Color.Black;
            this.bUtilisateur.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bUtilisateur.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bUtilisateur.IconPackImg = null;
            this.bUtilisateur.ListView = this.browse1;
            this.bUtilisateur.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bUtilisateur.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bUtilisateur.Text = "Utilisateur";
            this.bUtilisateur.Width = 90;
            // 
            // bHeureModif
            // 
            this.bHeureModif.AutoGt = true;
            this.bHeureModif.ChampSQL = "h.t_lastmodif";
            this.bHeureModif.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeureModif.ColForeColor = System.Drawing.Color.Black;
            this.bHeureModif.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeureModif.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeureModif.FormatChamp = DalvaFen.ColumnCasing.DateHeure;
            this.bHeureModif.IconPackImg = null;
            this.bHeureModif.InfoToolTip = "C\'est le plus souvent l\'heure de réplication";
            this.bHeureModif.ListView = this.browse1;
            this.bHeureModif.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeureModif.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeureModif.Text = "Heure de modification";
            this.bHeureModif.Width = 90;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.EcritureStyleDefaut = false;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.ForeColor = System.Drawing.Color.Red;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.SelectForeColor = System.Drawing.Color.Red;
            // 
            // vVFondC
            // 
            this.vVFondC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vVFondC.IconSize = 32;
            this.vVFondC.ImageFromIconPack = null;
            this.vVFondC.Location = new System.Drawing.Point(12, 415);
            this.vVFondC.MultiLineLabel = true;
            this.vVFondC.Name = "vVFondC";
            this.vVFondC.Size = new System.Drawing.Size(151, 23);
            this.vVFondC.TabIndex = 3;
            this.vVFondC.Text = "Modifier le fonds de caisse";
            this.vToolTip.SetToolTip(this.vVFondC, "");
            this.vVFondC.UseVisualStyleBackColor = true;
            this.vVFondC.Click += new System.EventHandler(this.vVFondC_Click);
            // 
            // vRemiseB
            // 
            this.vRemiseB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vRemiseB.IconSize = 32;
            this.vRemiseB.ImageFromIconPack = null;
            this.vRemiseB.Location = new System.Drawing.Point(169, 415);
            this.vRemiseB.MultiLineLabel = true;
            this.vRemiseB.Name = "vRemiseB";
            this.vRemiseB.Size = new System.Drawing.Size(174, 23);
            this.vRemiseB.TabIndex = 4;
            this.vRemiseB.Text = "Modifier la remise en banque";
            this.vToolTip.SetToolTip(this.vRemiseB, "");
            this.vRemiseB.UseVisualStyleBackColor = true;
            this.vRemiseB.Click += new System.EventHandler(this.vRemiseB_Click);
            // 
            // hisFondDeCaisse
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(545, 450);
            this.Controls.Add(this.vRemiseB);
            this.Controls.Add(this.vVFondC);
            this.Controls.Add(this.browse1);
            this.Controls.Add(this.vFermer);
            this.Name = "hisFondDeCaisse";
            this.Text = "Historique de fonds de caisse";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
    }
}
