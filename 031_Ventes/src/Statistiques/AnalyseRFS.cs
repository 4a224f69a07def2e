/*
 * Shows sales turnover broken down by rayon, famille, sous-famille, vendeur and marque, one Browse
 * grid per tab, each with the same eleven measure columns. The constructor sets up label
 * formatting and adds a rights filter to each grid's WHERE clause. It then saves every SQL string
 * that carries a {0} placeholder into the private template fields. Each time the period block
 * raises EvActionCommande, _Lecture puts the command text into every template and regenerates only
 * the grid on the selected tab. EventAvantGesliste zeroes the total-row cells that cannot be
 * summed, and SelectedIndexChanged fills them again from the column totals.
 */
using ObnoTor;
using AvSaisie;
using Browse;
using GraphStat;
using DalvaFen;
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using VegaControl;
using VegaControl.Controles;
using VegaControl.Templates;

namespace Ventes.Statistiques
{
    public partial class AnalyseRFS : VForm
    {
        /// <summary>
        /// Template copies of the SQL strings that contain {0}. _Lecture always formats from these
        /// saved copies, never from the live properties. After one format call the live strings no
        /// longer hold a {0}, so a second period could not be put in.
        /// </summary>
        private string bHeaderSF3ChampSQL = "";
        private string bHeaderSF5ChampSQL = "";
        private string bHeaderSF8ChampSQL = "";
        private string browseSFSqlAddColSelect = "";
        private string browseSFSqlAddWhere = "";
        private string bHeaderF3ChampSQL = "";
        private string bHeaderF5ChampSQL = "";
        private string bHeaderF8ChampSQL = "";
        private string browseFSqlAddColSelect = "";
        private string browseFSqlAddWhere = "";
        private string bHeaderR3ChampSQL = "";
        private string bHeaderR5ChampSQL = "";
        private string bHeaderR8ChampSQL = "";
        private string browseRSqlAddColSelect = "";
        private string browseRSqlAddWhere = "";
        private string bHeaderV3ChampSQL = "";
        private string bHeaderV5ChampSQL = "";
        private string bHeaderV8ChampSQL = "";
        private string browseVSqlAddColSelect = "";
        private string browseVSqlAddWhere = "";
        private string bHeaderM3ChampSQL = "";
        private string bHeaderM5ChampSQL = "";
        private string bHeaderM8ChampSQL = "";
        private string browseMSqlAddColSelect = "";
        private string browseMSqlAddWhere = "";
        /// <summary>
        /// Builds the designer controls only. The ParameCaisse overload chains to this constructor
        /// so the controls exist before it configures them.
        /// </summary>
        public AnalyseRFS()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructeur 
        /// </summary>
        public AnalyseRFS(ParameCaisse ParameCaisse) : this()
        {
            // Keeps only the last two digits of the register range, so a CaisseDeb of 1203 becomes
            // 3. This is the same "% 100" reduction the rights filter below applies to e.caisse.
            ParameCaisse.CaisseDeb = ParameCaisse.CaisseDeb % 100;
            ParameCaisse.CaisseFin = ParameCaisse.CaisseFin % 100;

            // The block must hold its parameters before the Load event calls Lecture on it. That
            // call is what drives the first query.
            blockDePassage1.ParameCaisse = ParameCaisse;

            // The sous-famille label uses the "sf" alias from the grid's joins. _TransformRFS then
            // turns the raw row values into the displayed text.
            Browse.AutoFormat.ForceFormat(bHeaderSF1, Browse.FormatHeaderType.deprtype | Browse.FormatHeaderType.servichainedesciprt, "sf");
            bHeaderSF1.procStyle = _TransformRFS;

            // Family labels get the same formatting, but with no alias argument. The column
            // expression assigned below qualifies its own tables instead.
            Browse.AutoFormat.ForceFormat(bHeaderF1, Browse.FormatHeaderType.deprtype | Browse.FormatHeaderType.servichainedesciprt);
            bHeaderF1.procStyle = _TransformF;
            // Set after ForceFormat, so this expression is what the column ends up with. A line
            // with no family falls back to its sub-family code and label. Both values are aliased
            // to code_rfs and rfs_libelle, the names the other tabs use.
            bHeaderF1.ChampSQL = "COALESCE(f.t_coderef, sf.t_coderef) as code_rfs, COALESCE(f.libelle, sf.libelle) as rfs_libelle";

            // The rayon tab's column gets its own transform, _TransformR.
            Browse.AutoFormat.ForceFormat(bHeaderR1, Browse.FormatHeaderType.deprtype | Browse.FormatHeaderType.servichainedesciprt);
            bHeaderR1.procStyle = _TransformR;
            // Falls back from rayon to famille to sous-famille. This mirrors the COALESCE chain
            // the designer uses for this grid's SqlChampDeReference, so the label and the grouping
            // key resolve to the same level.
            bHeaderR1.ChampSQL = "COALESCE(r.t_coderef, COALESCE(f.t_coderef, sf.t_coderef)) as code_rfs, COALESCE(r.libelle, COALESCE(f.libelle, sf.libelle)) as rfs_libelle";


            // Vendor labels combine the vendor code and name under the "v" alias. This matches the
            // v.no_vendeur grouping key.
            Browse.AutoFormat.ForceFormat(bHeaderV1, Browse.FormatHeaderType.vendcode | Browse.FormatHeaderType.nom, "v");
            bHeaderV1.procStyle = _TransformV;

            // The marque column formats the brand name from alias "m". _TransformM handles rows
            // with no brand.
            Browse.AutoFormat.ForceFormat(bHeaderM1, Browse.FormatHeaderType.marqutname, "m");
            bHeaderM1.procStyle = _TransformM;

            // The TTC amount and average-price columns of every tab are formatted as decimal
            // numbers with the "mag" alias, the magasin table joined in each grid.
            Browse.AutoFormat.ForceFormat(bHeaderF2, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderF6, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderR2, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderR6, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderSF2, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderSF6, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderV2, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderV6, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderM2, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderM6, Browse.FormatHeaderType.numberwithdecimal, "mag");

            // The "Panier moyen TTC" columns of all five tabs get the same decimal formatting.
            Browse.AutoFormat.ForceFormat(bHeaderV10, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderR10, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderF10, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderSF10, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bHeaderM10, Browse.FormatHeaderType.numberwithdecimal, "mag");

            // The HT turnover columns get the same decimal formatting.
            Browse.AutoFormat.ForceFormat(bCAHTR, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bCAHTF, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bCAHTSF, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bCAHTV, Browse.FormatHeaderType.numberwithdecimal, "mag");
            Browse.AutoFormat.ForceFormat(bCAHTM, Browse.FormatHeaderType.numberwithdecimal, "mag");
            
            Browse.AutoFormat.ForceFormat(bHeaderM1, Browse.FormatHeaderType.marqutname, "m");
            

            //***********SF
            bHeaderSF3ChampSQL = bHeaderSF3.ChampSQL;
            // The percentage column templates are saved before any period has been put in. The "%
            // Client" expression's sub-select contains "IN({0})" and needs the same substitution
            // as the WHERE clause.
            bHeaderSF5ChampSQL = bHeaderSF5.ChampSQL;
            bHeaderSF8ChampSQL = bHeaderSF8.ChampSQL;
            //Gestion des droits
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.GERER_MULTIMAGASINS }))
                browseSF.SqlAddWhere += string.Format(" AND e.no_magasin = (SELECT no_magasin FROM profil WHERE no_profil = {0}) and e.caisse % 100 = {1}",
                    Convert.ToInt64(LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil), LienSGBDM.SGBDM.Replicateur.CurrentToken.CodeCaisse);
            else if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.CONSULTER_AUTRES_SERVICES }))
                browseSF.SqlAddWhere += string.Format(" and (e.no_entvte & 16383) = {0}",
                    LienSGBDM.SGBDM.Replicateur.CurrentService.BaseNUR);

            // The filter above is already appended to SqlAddWhere. If the user lacks
            // GERER_MULTIMAGASINS, it restricts rows to the profile's store and to the current
            // register code modulo 100. Otherwise, if the user lacks CONSULTER_AUTRES_SERVICES, it
            // keeps receipts whose low 14 bits (16383 = 2^14 − 1) equal the service BaseNUR. For
            // example, 49155 & 16383 = 3. Saving the template only now means every later format
            // keeps this filter.
            browseSFSqlAddColSelect = browseSF.SqlAddColSelect;
            browseSFSqlAddWhere = browseSF.SqlAddWhere;

            //***********F
            bHeaderF3ChampSQL = bHeaderF3.ChampSQL;
            // Same capture and rights filtering as the sous-famille tab, applied to the famille
            // grid.
            bHeaderF5ChampSQL = bHeaderF5.ChampSQL;
            bHeaderF8ChampSQL = bHeaderF8.ChampSQL;
            //Gestion des droits
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.GERER_MULTIMAGASINS }))
                browseF.SqlAddWhere += string.Format(" AND e.no_magasin = (SELECT no_magasin FROM profil WHERE no_profil = {0}) and e.caisse % 100 = {1}",
                    Convert.ToInt64(LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil), LienSGBDM.SGBDM.Replicateur.CurrentToken.CodeCaisse);
            else if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.CONSULTER_AUTRES_SERVICES }))
                browseF.SqlAddWhere += string.Format(" and (e.no_entvte & 16383) = {0}",
                    LienSGBDM.SGBDM.Replicateur.CurrentService.BaseNUR);

            // Saved after the rights clause is appended, for the same reason as for the
            // sous-famille grid.
            browseFSqlAddColSelect = browseF.SqlAddColSelect;
            browseFSqlAddWhere = browseF.SqlAddWhere;

            //***********R
            bHeaderR3ChampSQL = bHeaderR3.ChampSQL;
            // The rayon grid follows the same sequence: save the templates, append the rights
            // filter, then save the WHERE clause.
            bHeaderR5ChampSQL = bHeaderR5.ChampSQL;
            bHeaderR8ChampSQL = bHeaderR8.ChampSQL;
            //Gestion des droits
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.GERER_MULTIMAGASINS }))
                browseR.SqlAddWhere += string.Format(" AND e.no_magasin = (SELECT no_magasin FROM profil WHERE no_profil = {0}) and e.caisse % 100 = {1}",
                    Convert.ToInt64(LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil), LienSGBDM.SGBDM.Replicateur.CurrentToken.CodeCaisse);
            else if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.CONSULTER_AUTRES_SERVICES }))
                browseR.SqlAddWhere += string.Format(" and (e.no_entvte & 16383) = {0}",
                    LienSGBDM.SGBDM.Replicateur.CurrentService.BaseNUR);

            browseRSqlAddColSelect = browseR.SqlAddColSelect;
            browseRSqlAddWhere = browseR.SqlAddWhere;

            //***********V
            bHeaderV3ChampSQL = bHeaderV3.ChampSQL;
            // The vendeur grid follows the same sequence, with its grouping on v.no_vendeur.
            bHeaderV5ChampSQL = bHeaderV5.ChampSQL;
            bHeaderV8ChampSQL = bHeaderV8.ChampSQL;
            //Gestion des droits
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.GERER_MULTIMAGASINS }))
                browseV.SqlAddWhere += string.Format(" AND e.no_magasin = (SELECT no_magasin FROM profil WHERE no_profil = {0}) and e.caisse % 100 = {1}",
                    Convert.ToInt64(LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil), LienSGBDM.SGBDM.Replicateur.CurrentToken.CodeCaisse);
            else if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.CONSULTER_AUTRES_SERVICES }))
                browseV.SqlAddWhere += string.Format(" and (e.no_entvte & 16383) = {0}",
                    LienSGBDM.SGBDM.Replicateur.CurrentService.BaseNUR);

            browseVSqlAddColSelect = browseV.SqlAddColSelect;
            browseVSqlAddWhere = browseV.SqlAddWhere;

            //***********M
            bHeaderM3ChampSQL = bHeaderM3.ChampSQL;
            // The marque grid follows the same sequence, with its grouping on m.no_marque.
            bHeaderM5ChampSQL = bHeaderM5.ChampSQL;
            bHeaderM8ChampSQL = bHeaderM8.ChampSQL;
            //Gestion des droits
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.GERER_MULTIMAGASINS }))
                browseM.SqlAddWhere += string.Format(" AND e.no_magasin = (SELECT no_magasin FROM profil WHERE no_profil = {0}) and e.caisse % 100 = {1}",
                    Convert.ToInt64(LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil), LienSGBDM.SGBDM.Replicateur.CurrentToken.CodeCaisse);
            else if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.CONSULTER_AUTRES_SERVICES }))
                browseM.SqlAddWhere += string.Format(" and (e.no_entvte & 16383) = {0}",
                    LienSGBDM.SGBDM.Replicateur.CurrentService.BaseNUR);

            // These are the last templates saved. After the constructor, no code here touches the
            // template fields except to read them in _Lecture.
            browseMSqlAddColSelect = browseM.SqlAddColSelect;
            browseMSqlAddWhere = browseM.SqlAddWhere;
        }

        #region private
        /// <summary>
        /// A string in the first reader slot means a sub-family code was found, and PSousFamille
        /// builds the label. Any other value, such as null from the LEFT JOIN, shows the translated
        /// "Article inexistant" text instead.
        /// </summary>
        private string _TransformRFS(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
        {
            if (Reader[0] is string)
                return ProcedureFormatage.PSousFamille(UserParams, IDonneeTransform, Reader);

            return LoadResources.LoadPack.Translate("Article inexistant");
        }

        /// <summary>
        /// Same pattern for the famille tab. The first slot holds the COALESCE'd code_rfs, so it is
        /// only non-string when neither the famille nor the sous-famille row matched.
        /// </summary>
        private string _TransformF(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
        {
            if (Reader[0] is string)
                return ProcedureFormatage.PFamille(UserParams, IDonneeTransform, Reader);

            return LoadResources.LoadPack.Translate("Article inexistant");
        }

        /// <summary>
        /// Rayon version. It is null only when all three classification levels are missing.
        /// </summary>
        private string _TransformR(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
        {
            if (Reader[0] is string)
                return ProcedureFormatage.PRayon(UserParams, IDonneeTransform, Reader);

            return LoadResources.LoadPack.Translate("Article inexistant");
        }

        /// <summary>
        /// Brand names are recased with StylePrenom directly instead of going through a
        /// ProcedureFormatage helper. Rows with no brand get the same "Article inexistant" text.
        /// </summary>
        private string _TransformM(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
        {
            if (Reader[0] is string)
                return TemplateObjet.API.FormatString.StylePrenom((string)Reader[0]);


            return LoadResources.LoadPack.Translate("Article inexistant");
        }

        /// <summary>
        /// No type check is made here; every reader row goes to PVendeur as it is.
        /// </summary>
        private string _TransformV(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
        {
            return ProcedureFormatage.PVendeur(UserParams, IDonneeTransform, Reader);
        }

        /// <summary>
        /// The designer also sets this button as CancelButton, so pressing Escape reaches the same
        /// Close call.
        /// </summary>
        private void vFermer_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The block's command string is passed on unchanged. It is the text that fills every {0}.
        /// </summary>
        private void blockDePassage1_EvActionCommande(object sender, CommandeEventArgs e)
        {
            _Lecture(e.Commande);
        }

        /// <summary>
        /// Rewrites the SQL of all five grids on each call, even though only the grid on the
        /// selected tab runs GeneListe. The other grids keep the updated SQL but show old rows
        /// until they are regenerated. The command lands inside "l.no_entvte IN({0})", so a command
        /// of "12,15" gives "l.no_entvte IN(12,15)".
        /// </summary>
        private void _Lecture(string commande)
        {
            //***SF
            bHeaderSF3.ChampSQL = string.Format(bHeaderSF3ChampSQL, commande);
            bHeaderSF5.ChampSQL = string.Format(bHeaderSF5ChampSQL, commande);
            bHeaderSF8.ChampSQL = string.Format(bHeaderSF8ChampSQL, commande);
            // Column selects are formatted too, so any {0} in the resource-loaded select text gets
            // the same command.
            browseSF.SqlAddColSelect = string.Format(browseSFSqlAddColSelect, commande);
            // Starts from the saved WHERE template, which already carries the rights clause. The
            // filter is therefore never appended twice.
            browseSF.SqlAddWhere = string.Format(browseSFSqlAddWhere, commande);

            //***F
            bHeaderF3.ChampSQL = string.Format(bHeaderF3ChampSQL, commande);
            bHeaderF5.ChampSQL = string.Format(bHeaderF5ChampSQL, commande);
            bHeaderF8.ChampSQL = string.Format(bHeaderF8ChampSQL, commande);
            browseF.SqlAddColSelect = string.Format(browseFSqlAddColSelect, commande);
            // Famille grid gets the same five substitutions.
            browseF.SqlAddWhere = string.Format(browseFSqlAddWhere, commande);
            
            //***R
            bHeaderR3.ChampSQL = string.Format(bHeaderR3ChampSQL, commande);
            bHeaderR5.ChampSQL = string.Format(bHeaderR5ChampSQL, commande);
            bHeaderR8.ChampSQL = string.Format(bHeaderR8ChampSQL, commande);
            browseR.SqlAddColSelect = string.Format(browseRSqlAddColSelect, commande);
            // Rayon grid gets the same substitutions.
            browseR.SqlAddWhere = string.Format(browseRSqlAddWhere, commande);

            //***V
            bHeaderV3.ChampSQL = string.Format(bHeaderV3ChampSQL, commande);
            bHeaderV5.ChampSQL = string.Format(bHeaderV5ChampSQL, commande);
            bHeaderV8.ChampSQL = string.Format(bHeaderV8ChampSQL, commande);
            browseV.SqlAddColSelect = string.Format(browseVSqlAddColSelect, commande);
            // Vendeur grid gets the same substitutions.
            browseV.SqlAddWhere = string.Format(browseVSqlAddWhere, commande);

            //***M
            bHeaderM3.ChampSQL = string.Format(bHeaderM3ChampSQL, commande);
            bHeaderM5.ChampSQL = string.Format(bHeaderM5ChampSQL, commande);
            bHeaderM8.ChampSQL = string.Format(bHeaderM8ChampSQL, commande);
            browseM.SqlAddColSelect = string.Format(browseMSqlAddColSelect, commande);
            // Marque grid gets the last substitution. Only the selected tab's grid is then
            // regenerated. If no tab matches, nothing is queried.
            browseM.SqlAddWhere = string.Format(browseMSqlAddWhere, commande);
            
            //***
            if (vTabControl1.SelectedTab == vSousfamille)
                browseSF.GeneListe();
            else if (vTabControl1.SelectedTab == vFamille)
                browseF.GeneListe();
            else if (vTabControl1.SelectedTab == vRayon)
                browseR.GeneListe();
            else if (vTabControl1.SelectedTab == vVendeur)
                browseV.GeneListe();
            else if (vTabControl1.SelectedTab == vMarque)
                browseM.GeneListe();

        }


        #endregion

        #region controls
        /// <summary>
        /// Changing tabs does not call GeneListe here. It asks the block to read again. Within this
        /// form, grids are only refilled from _Lecture, which runs when the block raises
        /// EvActionCommande.
        /// </summary>
        private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            blockDePassage1.Lecture();
        }

        /// <summary>
        /// Ratio and distinct-count columns have no meaningful sum: average price, clients, index
        /// and average basket. Their total cells are reset before the grid is generated. The price
        /// cells hold a two-element array whose first item is the value. The check skips the reset
        /// when the total-row object does not exist yet.
        /// </summary>
        private void browseR_EventAvantGesliste(object sender, EventArgs e)
        {
            if (browseR.donneeTotal != null)
            {
                browseR.donneeTotal.data[bHeaderR6.Index].donnee = new object[] { 0.0m, "" };
                browseR.donneeTotal.data[bHeaderR7.Index].donnee = 0;
                browseR.donneeTotal.data[bHeaderR9.Index].donnee = 0.0m;
                browseR.donneeTotal.data[bHeaderR10.Index].donnee = new object[] { 0.0m, "" };

            }
        }

        private void browseF_EventAvantGesliste(object sender, EventArgs e)
        {
            if (browseF.donneeTotal != null)
            {
                browseF.donneeTotal.data[bHeaderF6.Index].donnee = new object[] { 0.0m, "" };
                browseF.donneeTotal.data[bHeaderF7.Index].donnee = 0;
                browseF.donneeTotal.data[bHeaderF9.Index].donnee = 0.0m;
                browseF.donneeTotal.data[bHeaderF10.Index].donnee = new object[] { 0.0m, "" };
            }
        }

        private void browseSF_EventAvantGesliste(object sender, EventArgs e)
        {
            if (browseSF.donneeTotal != null)
            {
                browseSF.donneeTotal.data[bHeaderSF6.Index].donnee = new object[] { 0.0m, "" };
                browseSF.donneeTotal.data[bHeaderSF7.Index].donnee = 0;
                browseSF.donneeTotal.data[bHeaderSF9.Index].donnee = 0.0m;
                browseSF.donneeTotal.data[bHeaderSF10.Index].donnee = new object[] { 0.0m, "" };
            }
        }

        private void browseV_EventAvantGesliste(object sender, EventArgs e)
        {
            if (browseV.donneeTotal != null)
            {
                browseV.donneeTotal.data[bHeaderV6.Index].donnee = new object[] { 0.0m, "" };
                browseV.donneeTotal.data[bHeaderV7.Index].donnee = 0;
                browseV.donneeTotal.data[bHeaderV9.Index].donnee = 0.0m;
                browseV.donneeTotal.data[bHeaderV10.Index].donnee = new object[] { 0.0m, "" };
            }
        }

        private void browseM_EventAvantGesliste(object sender, EventArgs e)
        {
            if (browseM.donneeTotal != null)
            {
                browseM.donneeTotal.data[bHeaderM6.Index].donnee = new object[] { 0.0m, "" };
                browseM.donneeTotal.data[bHeaderM7.Index].donnee = 0;
                browseM.donneeTotal.data[bHeaderM9.Index].donnee = 0.0m;
                browseM.donneeTotal.data[bHeaderM10.Index].donnee = new object[] { 0.0m, "" };
            }
        }

        /// <summary>
        /// Rebuilds the total-row ratios from the column totals instead of summing rows. Example:
        /// TTC total 1500.00 and quantity 300 give an average price of 5.00. With 120 clients, the
        /// index is 300/120 = 2.5 and the basket is 1500/120 = 12.50. Each division checks its
        /// divisor first and shows 0 when it is zero.
        /// </summary>
        private void browseR_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browseR.Items.Count > 0)
            {
                // New arrays are built so the price cells take their second element from the TTC
                // total cell. Only the first element is then overwritten with the computed value.
                browseR.donneeTotal.data[bHeaderR6.Index].donnee = new object[] { 0.0m, ((object[])browseR.donneeTotal.data[bHeaderR2.Index].Donnees)[1] };
                browseR.donneeTotal.data[bHeaderR10.Index].donnee = new object[] { 0.0m, ((object[])browseR.donneeTotal.data[bHeaderR2.Index].Donnees)[1] };

                if (browseR.donneeTotal.data[bHeaderR4.Index].Int64 != 0)
                    ((object[])browseR.donneeTotal.data[bHeaderR6.Index].Donnees)[0] = Convert.ToDecimal(((object[])browseR.donneeTotal.data[bHeaderR2.Index].Donnees)[0]) / browseR.donneeTotal.data[bHeaderR4.Index].Int64;
                else
                    ((object[])browseR.donneeTotal.data[bHeaderR6.Index].Donnees)[0] = 0.0m;


                // The client total is read from GetCustomData(0, 0), not added up from rows.
                // Distinct receipt counts per rayon cannot be summed.
                if (browseR.Items.Count > 0)
                    browseR.donneeTotal.data[bHeaderR7.Index].donnee = browseR.GetCustomData(0, 0);
                else
                    browseR.donneeTotal.data[bHeaderR7.Index].donnee = 0;

                // Divides two Int64 totals as decimals, so 300 / 120 gives 2.5 and not the integer
                // 2.
                if (browseR.donneeTotal.data[bHeaderR7.Index].Int64 != 0)
                    browseR.donneeTotal.data[bHeaderR9.Index].donnee = Convert.ToDecimal(browseR.donneeTotal.data[bHeaderR4.Index].Int64) / Convert.ToDecimal(browseR.donneeTotal.data[bHeaderR7.Index].Int64);
                else
                    browseR.donneeTotal.data[bHeaderR9.Index].donnee = 0.0m;

                // The basket value uses the same client count just stored in the total row, so it
                // must stay after the client count is set.
                if (browseR.donneeTotal.data[bHeaderR7.Index].Int64 != 0)
                    ((object[])browseR.donneeTotal.data[bHeaderR10.Index].Donnees)[0] = Convert.ToDecimal(((object[])browseR.donneeTotal.data[bHeaderR2.Index].Donnees)[0]) / browseR.donneeTotal.data[bHeaderR7.Index].Int64;
                else
                    ((object[])browseR.donneeTotal.data[bHeaderR10.Index].Donnees)[0] = 0.0m;


            // Repaints so the recomputed total row appears. This runs only when the grid has rows.
            browseR.Invalidate();
            }
        }

        /// <summary>
        /// Same total-row computation as the rayon grid, using the famille columns.
        /// </summary>
        private void browseF_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browseF.Items.Count > 0)
            {
                browseF.donneeTotal.data[bHeaderF6.Index].donnee = new object[] { 0.0m, ((object[])browseF.donneeTotal.data[bHeaderF2.Index].Donnees)[1] };
                browseF.donneeTotal.data[bHeaderF10.Index].donnee = new object[] { 0.0m, ((object[])browseF.donneeTotal.data[bHeaderF2.Index].Donnees)[1] };

                if (browseF.donneeTotal.data[bHeaderF4.Index].Int64 != 0)
                    ((object[])browseF.donneeTotal.data[bHeaderF6.Index].Donnees)[0] = Convert.ToDecimal(((object[])browseF.donneeTotal.data[bHeaderF2.Index].Donnees)[0]) / browseF.donneeTotal.data[bHeaderF4.Index].Int64;
                else
                    ((object[])browseF.donneeTotal.data[bHeaderF6.Index].Donnees)[0] = 0.0m;


                // Famille client total taken from GetCustomData(0, 0).
                if (browseF.Items.Count > 0)
                    browseF.donneeTotal.data[bHeaderF7.Index].donnee = browseF.GetCustomData(0, 0);
                else
                    browseF.donneeTotal.data[bHeaderF7.Index].donnee = 0;

                if (browseF.donneeTotal.data[bHeaderF7.Index].Int64 != 0)
                    browseF.donneeTotal.data[bHeaderF9.Index].donnee = Convert.ToDecimal(browseF.donneeTotal.data[bHeaderF4.Index].Int64) / Convert.ToDecimal(browseF.donneeTotal.data[bHeaderF7.Index].Int64);
                else
                    browseF.donneeTotal.data[bHeaderF9.Index].donnee = 0.0m;

                if (browseF.donneeTotal.data[bHeaderF7.Index].Int64 != 0)
                    ((object[])browseF.donneeTotal.data[bHeaderF10.Index].Donnees)[0] = Convert.ToDecimal(((object[])browseF.donneeTotal.data[bHeaderF2.Index].Donnees)[0]) / browseF.donneeTotal.data[bHeaderF7.Index].Int64;
                else
                    ((object[])browseF.donneeTotal.data[bHeaderF10.Index].Donnees)[0] = 0.0m;


                // Repaints the famille grid after the totals change.
                browseF.Invalidate();
            }
        }

        /// <summary>
        /// Same computation for the sous-famille grid.
        /// </summary>
        private void browseSF_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browseSF.Items.Count > 0)
            {
                browseSF.donneeTotal.data[bHeaderSF6.Index].donnee = new object[] { 0.0m, ((object[])browseSF.donneeTotal.data[bHeaderSF2.Index].Donnees)[1] };
                browseSF.donneeTotal.data[bHeaderSF10.Index].donnee = new object[] { 0.0m, ((object[])browseSF.donneeTotal.data[bHeaderSF2.Index].Donnees)[1] };

                if (browseSF.donneeTotal.data[bHeaderSF4.Index].Int64 != 0)
                    ((object[])browseSF.donneeTotal.data[bHeaderSF6.Index].Donnees)[0] = Convert.ToDecimal(((object[])browseSF.donneeTotal.data[bHeaderSF2.Index].Donnees)[0]) / browseSF.donneeTotal.data[bHeaderSF4.Index].Int64;
                else
                    ((object[])browseSF.donneeTotal.data[bHeaderSF6.Index].Donnees)[0] = 0.0m;


                // Sous-famille client total taken from GetCustomData(0, 0), then used as the
                // divisor below.
                if (browseSF.Items.Count > 0)
                    browseSF.donneeTotal.data[bHeaderSF7.Index].donnee = browseSF.GetCustomData(0, 0);
                else
                    browseSF.donneeTotal.data[bHeaderSF7.Index].donnee = 0;

                if (browseSF.donneeTotal.data[bHeaderSF7.Index].Int64 != 0)
                    browseSF.donneeTotal.data[bHeaderSF9.Index].donnee = Convert.ToDecimal(browseSF.donneeTotal.data[bHeaderSF4.Index].Int64) / Convert.ToDecimal(browseSF.donneeTotal.data[bHeaderSF7.Index].Int64);
                else
                    browseSF.donneeTotal.data[bHeaderSF9.Index].donnee = 0;

                if (browseSF.donneeTotal.data[bHeaderSF7.Index].Int64 != 0)
                    ((object[])browseSF.donneeTotal.data[bHeaderSF10.Index].Donnees)[0] = Convert.ToDecimal(((object[])browseSF.donneeTotal.data[bHeaderSF2.Index].Donnees)[0]) / browseSF.donneeTotal.data[bHeaderSF7.Index].Int64;
                else
                    ((object[])browseSF.donneeTotal.data[bHeaderSF10.Index].Donnees)[0] = 0.0m;

                // Repaints the sous-famille grid.
                browseSF.Invalidate();
            }
        }

        /// <summary>
        /// Same computation for the vendeur grid. The client count again comes from GetCustomData.
        /// </summary>
        private void browseV_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browseV.Items.Count > 0)
            {
                browseV.donneeTotal.data[bHeaderV6.Index].donnee = new object[] { 0.0m, ((object[])browseV.donneeTotal.data[bHeaderV2.Index].Donnees)[1] };
                browseV.donneeTotal.data[bHeaderV10.Index].donnee = new object[] { 0.0m, ((object[])browseV.donneeTotal.data[bHeaderV2.Index].Donnees)[1] };

                if (browseV.donneeTotal.data[bHeaderV4.Index].Int64 != 0)
                    ((object[])browseV.donneeTotal.data[bHeaderV6.Index].Donnees)[0] = Convert.ToDecimal(((object[])browseV.donneeTotal.data[bHeaderV2.Index].Donnees)[0]) / browseV.donneeTotal.data[bHeaderV4.Index].Int64;
                else
                    ((object[])browseV.donneeTotal.data[bHeaderV6.Index].Donnees)[0] = 0.0m;


                if (browseV.Items.Count > 0)
                    browseV.donneeTotal.data[bHeaderV7.Index].donnee = browseV.GetCustomData(0, 0);
                else
                    browseV.donneeTotal.data[bHeaderV7.Index].donnee = 0;

                if (browseV.donneeTotal.data[bHeaderV7.Index].Int64 != 0)
                    browseV.donneeTotal.data[bHeaderV9.Index].donnee = Convert.ToDecimal(browseV.donneeTotal.data[bHeaderV4.Index].Int64) / Convert.ToDecimal(browseV.donneeTotal.data[bHeaderV7.Index].Int64);
                else
                    browseV.donneeTotal.data[bHeaderV9.Index].donnee = 0.0m;

                if (browseV.donneeTotal.data[bHeaderV7.Index].Int64 != 0)
                    ((object[])browseV.donneeTotal.data[bHeaderV10.Index].Donnees)[0] = Convert.ToDecimal(((object[])browseV.donneeTotal.data[bHeaderV2.Index].Donnees)[0]) / browseV.donneeTotal.data[bHeaderV7.Index].Int64;
                else
                    ((object[])browseV.donneeTotal.data[bHeaderV10.Index].Donnees)[0] = 0.0m;

                // Repaints the vendeur grid.
                browseV.Invalidate();
            }
        }

        /// <summary>
        /// Same computation for the marque grid.
        /// </summary>
        private void browseM_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browseM.Items.Count > 0)
            {
                browseM.donneeTotal.data[bHeaderM6.Index].donnee = new object[] { 0.0m, ((object[])browseM.donneeTotal.data[bHeaderM2.Index].Donnees)[1] };
                browseM.donneeTotal.data[bHeaderM10.Index].donnee = new object[] { 0.0m, ((object[])browseM.donneeTotal.data[bHeaderM2.Index].Donnees)[1] };

                if (browseM.donneeTotal.data[bHeaderM4.Index].Int64 != 0)
                    ((object[])browseM.donneeTotal.data[bHeaderM6.Index].Donnees)[0] = Convert.ToDecimal(((object[])browseM.donneeTotal.data[bHeaderM2.Index].Donnees)[0]) / browseM.donneeTotal.data[bHeaderM4.Index].Int64;
                else
                    ((object[])browseM.donneeTotal.data[bHeaderM6.Index].Donnees)[0] = 0.0m;


                if (browseM.Items.Count > 0)
                    browseM.donneeTotal.data[bHeaderM7.Index].donnee = browseM.GetCustomData(0, 0);
                else
                    browseM.donneeTotal.data[bHeaderM7.Index].donnee = 0;

                if (browseM.donneeTotal.data[bHeaderM7.Index].Int64 != 0)
                    browseM.donneeTotal.data[bHeaderM9.Index].donnee = Convert.ToDecimal(browseM.donneeTotal.data[bHeaderM4.Index].Int64) / Convert.ToDecimal(browseM.donneeTotal.data[bHeaderM7.Index].Int64);
                else
                    browseM.donneeTotal.data[bHeaderM9.Index].donnee = 0.0m;

                if (browseM.donneeTotal.data[bHeaderM7.Index].Int64 != 0)
                    ((object[])browseM.donneeTotal.data[bHeaderM10.Index].Donnees)[0] = Convert.ToDecimal(((object[])browseM.donneeTotal.data[bHeaderM2.Index].Donnees)[0]) / browseM.donneeTotal.data[bHeaderM7.Index].Int64;
                else
                    ((object[])browseM.donneeTotal.data[bHeaderM10.Index].Donnees)[0] = 0.0m;

                // Repaints the marque grid.
                browseM.Invalidate();
            }
        }

        /// <summary>
        /// The first read happens on Load, after the constructor has saved every template and given
        /// the block its parameters.
        /// </summary>
        private void AnalyseRFS_Load(object sender, EventArgs e)
        {
            blockDePassage1.Lecture();
        }
        #endregion
    }
}
