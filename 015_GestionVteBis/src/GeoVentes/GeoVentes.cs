/*
 * Displays where sales took place on a map and in a bar chart. On load, and whenever the filter,
 * the grouping choice or the typed postal-code prefix changes, _Generation starts a Traitment
 * whose work method _GenereXML queries sales lines grouped by postal code, department, region or
 * prefix, plus every shop. _GenereXML fills a list of Ville rows and builds the XML kept in _Xml.
 * The completion handler then embeds that XML in an HTML resource shown in the browser and calls
 * _RempliGraphique to build a sorted bar series. Region grouping relies on _DicoRegion, which
 * GeoVentes_Load fills before the first generation.
 */
using ObnoTor;
using DesignProgress;
using torbeZo;
using DalvaFen;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;
using VegaControl;
using VReport.Graphs;

namespace GestionVteBis.GeoVentes
{
    public partial class GeoVentes : VForm
    {
        #region Attributs

        /// <summary>
        /// FROM clause given to the filter component at load and after each join probe in
        /// _Generation, so SQLFilter is computed against sales lines joined to headers, details,
        /// models, cards and members. The filter text is pasted into queries built with
        /// _JointureFiltre, so the aliases lv, ev, dv, c, m, ca and me must match the aliases used
        /// there.
        /// </summary>
        private const string filterQuery = "FROM ligvte as lv LEFT JOIN entvte as ev ON (lv.no_entvte = ev.no_entvte) LEFT JOIN detvte AS dv ON (dv.no_ligvte = lv.no_ligvte) LEFT JOIN critmod as c ON (dv.no_critmod = c.no_critmod) LEFT JOIN modele as m ON (m.no_modele = c.no_modele) LEFT JOIN carte AS ca ON (lv.no_carte=ca.no_carte) LEFT JOIN membre AS me ON (ca.no_membre=me.no_membre) ";

        //Referentiel des regions : utilisé pour la regroupement par regions
        private Dictionary<string, RegionPays> _DicoRegion = new Dictionary<string, RegionPays>();

        //Les points de la map
        private string _Xml = "";
        /// <summary>
        /// Set in GeoVentes_Load when the maps check fails. While it is true, the completion
        /// handler of _Generation leaves the browser on the error message and only fills the graph.
        /// </summary>
        private bool deco;

        #endregion Attributs

        #region Constructeurs

        /// <summary>
        /// Only builds the controls; the filter setup, the region table and the first query wait
        /// for the Load event.
        /// </summary>
        public GeoVentes()
        {
            this.InitializeComponent();
        }

        #endregion Constructeurs

        #region Chargement de la fenêtre
        private void GeoVentes_Load(object sender, EventArgs e)
        {
            // Gives the filter component its base FROM clause before anything reads SQLFilter.
            frontEndFilterComponent1.FilterQuery(filterQuery);
            filtre.SelectedFilter += new EventHandler(filtre_SelectedFilter);
            // Each RegionPays registers itself in _DicoRegion under "country-department" keys, so
            // the instances need not be stored anywhere else. Every region uses the same country
            // value, so a postal code with another no_pays never maps to a region. Example:
            // country "1949696" with department "33" gives key "1949696-33", which resolves to
            // aquitaine.
            new RegionPays(_DicoRegion, "aquitaine", "1949696", new Pos((44.587729m), (-0.044861m)), new string[] { "64", "40", "47", "33", "24" });
            new RegionPays(_DicoRegion, "alsace", "1949696", new Pos(48.074409m, 7.393799m), new string[] { "67", "68" });
            // "15" is listed twice here; the constructor skips a key that is already present, so
            // it is registered once.
            new RegionPays(_DicoRegion, "auvergne", "1949696", new Pos(45.73686m, 3.186035m), new string[] { "03", "63", "15", "43", "15" });
            new RegionPays(_DicoRegion, "bourgogne", "1949696", new Pos(47.441261m, 4.114962m), new string[] { "21", "58", "71", "89" });
            new RegionPays(_DicoRegion, "centre", "1949696", new Pos(47.505077m, 1.667314m), new string[] { "18", "28", "36", "37", "41", "45" });
            new RegionPays(_DicoRegion, "champagne-ardenne", "1949696", new Pos(48.660454m, 4.3735m), new string[] { "08", "10", "51", "52" });
            new RegionPays(_DicoRegion, "corse", "1949696", new Pos(42.114471m, 9.073816m), new string[] { "2A", "2B" });
            new RegionPays(_DicoRegion, "franche-comté", "1949696", new Pos(47.198769m, 6.210039m), new string[] { "25", "39", "70", "90" });
            new RegionPays(_DicoRegion, "île-de-france", "1949696", new Pos(48.761868m, 2.510576m), new string[] { "75", "91", "92", "93", "94", "95", "77", "78" });
            new RegionPays(_DicoRegion, "languedoc-roussillon", "1949696", new Pos(43.59639m, 3.618702m), new string[] { "66", "11", "34", "30", "48" });
            new RegionPays(_DicoRegion, "limousin", "1949696", new Pos(45.728306m, 1.751637m), new string[] { "19", "23", "87" });
            new RegionPays(_DicoRegion, "lorraine", "1949696", new Pos(48.816128m, 6.144255m), new string[] { "54", "55", "57", "88" });
            new RegionPays(_DicoRegion, "midi-pyrénnées", "1949696", new Pos(43.804413m, 1.690727m), new string[] { "65", "31", "09", "32", "82", "81", "12", "46" });
            new RegionPays(_DicoRegion, "nord-pas-de-calais", "1949696", new Pos(50.42186m, 2.835845m), new string[] { "59", "62" });
            new RegionPays(_DicoRegion, "basse-normandie", "1949696", new Pos(48.90971m, -0.419296m), new string[] { "14", "50", "61" });
            new RegionPays(_DicoRegion, "haute-normandie", "1949696", new Pos(49.390224m, 1.036133m), new string[] { "27", "76" });
            new RegionPays(_DicoRegion, "pays de la loire", "1949696", new Pos(47.481346m, -0.590831m), new string[] { "44", "49", "53", "72", "85" });
            new RegionPays(_DicoRegion, "picardie", "1949696", new Pos(49.556202m, 2.850648m), new string[] { "02", "60", "80" });
            new RegionPays(_DicoRegion, "poitou-charentes", "1949696", new Pos(46.101921m, -0.034724m), new string[] { "16", "17", "79", "86" });
            new RegionPays(_DicoRegion, "provence-alpes-côte d'azur", "1949696", new Pos(43.822575m, 6.403137m), new string[] { "13", "84", "06", "04", "05" });
            new RegionPays(_DicoRegion, "rhône-alpes", "1949696", new Pos(45.467648m, 5.603057m), new string[] { "42", "69", "01", "74", "73", "38", "07", "26" });
            
            // The first run uses no grouping, which gives one point per postal code. The region
            // table above is already filled, and Region grouping depends on it.
            _Generation(TypeFiltreCodePostal.Aucun);

            //de connexion sur google Map
            if (GeoLocalisation.CheckConnexionMaps() == false)
            {
                // The completion handler of _Generation checks deco, and while it is set it does
                // not replace this message with the map page.
                vWebBrowserCarte.DocumentText = "<p>Google Maps est injoignable ! Vérifiez votre connexion internet puis relancez cette fenêtre.</p>";
                deco = true;
            }


        }

        #endregion

        #region Gestion de l'affichage

        /// <summary>
        /// Builds the "Ventes" column series from the rows collected by _GenereXML. The grouping
        /// follows the combo's current selected index, not the type used for the query. Rows are
        /// summed by name, or by runs of consecutive rows that share a department, a region or a
        /// prefix, and the series is then sorted by descending value.
        /// </summary>
        private void _RempliGraphique(Dictionary<string, Ville> _resolutionCP, List<Ville> _villesMag)
        {
            // BeginGraph and EndGraph bracket every change; the finally makes EndGraph run even
            // when parsing a sales value throws.
            statistiques.BeginGraph();
            try
            {
                statistiques.Stat.Clear();
                VReport.Graphs.TypeDonnees.Serie serie1 = new VReport.Graphs.TypeDonnees.Serie("Ventes", "#0", TypeGraphSerie.Colonne);
                // Running total for the current run of rows. A bar is emitted when the key
                // changes, and the total restarts.
                long resultsParCp = 0;
                string codepostalPrecedent = "";
                string paysPrecedent = "";
                // Maps a name to its index in serie1 so that repeated names add to one bar: rows
                // "Paris" 3 and "Paris" 4 give a single bar of 7.
                Dictionary<string, int> NomDico = new Dictionary<string, int>();

                /***************************Boucler sur les villes pour compter par code postal etc.*******************/
                foreach (Ville v in _villesMag)
                {
                    switch (vComboBoxRegroup.SelectedIndex)
                    {

                        case (int)TypeFiltreCodePostal.Aucun:
                            {
                                if (NomDico.ContainsKey(v.Nom))
                                {
                                    serie1[NomDico[v.Nom]].Valeur += Decimal.Parse(v.Ventes);
                                }
                                else
                                {
                                    serie1.Add(v.Nom, Decimal.Parse(v.Ventes));
                                    NomDico.Add(v.Nom, serie1.Count - 1);
                                }
                                break;
                            }

                        //Si on regroupe par département
                        case (int)TypeFiltreCodePostal.Departement:
                            {
                                //Le département a changé, on traite les données
                                if (resultsParCp > 0 && v.Code_postal.Substring(0, 2) != codepostalPrecedent.Substring(0, 2))
                                {
                                    // A run ends when the first two characters change. Example:
                                    // rows "33" (5) and then "40" (1) add bar "33" = 5 when "40"
                                    // arrives; the last run is added after the loop. Only
                                    // consecutive rows are merged.
                                    serie1.Add(codepostalPrecedent.Substring(0, 2), resultsParCp);
                                    resultsParCp = 0;
                                }
                                // long.Parse throws on text that is not a whole number; the
                                // finally above still closes the graph.
                                resultsParCp += long.Parse(v.Ventes);
                                break;
                            }
                        case (int)TypeFiltreCodePostal.Region:
                            {
                                // Compares the region names of the previous row and the current
                                // row through getRegion. Departments with no known region all give
                                // "" and fall into the same run.
                                if (resultsParCp > 0)
                                {
                                    string region = getRegion(paysPrecedent, codepostalPrecedent);
                                    if (getRegion(v.Pays, v.Code_postal) != region)
                                    {
                                        serie1.Add(region, resultsParCp);
                                        resultsParCp = 0;
                                    }
                                }
                                resultsParCp += long.Parse(v.Ventes);
                                break;
                            }
                        case (int)TypeFiltreCodePostal.CodePostal:
                            {
                                // The previous code is cut to the typed length and compared with
                                // the current code, and a run is closed only if something was
                                // accumulated.
                                if (codepostalPrecedent != "" && codepostalPrecedent.Substring(0, vTextBoxCP.Text.Length) != v.Code_postal && resultsParCp != 0)
                                {
                                    resultsParCp = 0;
                                    string cp = codepostalPrecedent.PadRight(5, '0');

                                    // Keyed by the previous code padded with zeros to five
                                    // characters, so "75" becomes "75000". Dictionary.Add throws
                                    // if that key is already present.
                                    _resolutionCP.Add(cp, v);
                                    serie1.Add(codepostalPrecedent.Substring(0, vTextBoxCP.Text.Length), resultsParCp);
                                }
                                // Only rows that start with the typed text add to the total; the
                                // query already restricts rows to that prefix.
                                if (vTextBoxCP.Text == v.Code_postal.Substring(0, vTextBoxCP.Text.Length))
                                {
                                    resultsParCp += long.Parse(v.Ventes);
                                }
                                break;
                            }
                    }
                    // The previous code and country are kept for the next comparison and for the
                    // final flush after the loop.
                    codepostalPrecedent = v.Code_postal;
                    paysPrecedent = v.Pays;

                }
                // Flushes the last run, which the loop never closes; the empty-string check skips
                // this when no rows came back. Aucun needs no flush because each row is added
                // directly.
                switch (vComboBoxRegroup.SelectedIndex)
                {
                    case (int)TypeFiltreCodePostal.Departement:
                        {
                            if (codepostalPrecedent != "")
                            {
                                serie1.Add(codepostalPrecedent.Substring(0, 2), resultsParCp);
                            }
                            break;
                        }
                    case (int)TypeFiltreCodePostal.Region:
                        {
                            if (codepostalPrecedent != "")
                            {
                                serie1.Add(getRegion(paysPrecedent, codepostalPrecedent), resultsParCp);
                            }
                            break;
                        }
                    case (int)TypeFiltreCodePostal.CodePostal:
                        {
                            if (codepostalPrecedent != "")
                            {
                                if (vTextBoxCP.Text == codepostalPrecedent.Substring(0, vTextBoxCP.Text.Length))
                                {
                                    serie1.Add(codepostalPrecedent.Substring(0, vTextBoxCP.Text.Length), resultsParCp);
                                }
                            }
                            break;
                        }
                }
                // TrieurDonnees orders the bars from the highest value to the lowest.
                TrieurDonnees trieur = new TrieurDonnees();
                serie1.Sort(trieur);
                statistiques.Stat.Add("Ventes", serie1);
            }
            finally
            {
                statistiques.EndGraph();
            }

        }

        /// <summary>
        /// Returns the styled region name for a country and a postal code, using the
        /// "country-department" key. It returns "" when the code has fewer than two characters or
        /// the key is unknown. Example: ("1949696", "67000") gives key "1949696-67", which resolves
        /// to alsace.
        /// </summary>
        private string getRegion(string NoPays, string CodePostal)
        {
            if (CodePostal.Length < 2)
            {
                return "";
            }
            string dep = CodePostal.Substring(0, Math.Min(2, CodePostal.Length));
            string cle = String.Format("{0}-{1}", NoPays, dep);
            if (_DicoRegion.ContainsKey(cle))
            {
                return TemplateObjet.API.FormatString.Style(_DicoRegion[cle].NomRegion);
            }
            return "";

        }

        /// <summary>
        /// Same lookup as getRegion, but returns the region's stored position; an unknown or short
        /// code gives a Pos at 0, 0.
        /// </summary>
        private Pos getPosRegion(string NoPays, string CodePostal)
        {
            if (CodePostal.Length < 2)
            {
                return new Pos();
            }
            string dep = CodePostal.Substring(0, Math.Min(2, CodePostal.Length));
            string cle = String.Format("{0}-{1}", NoPays, dep);
            if (_DicoRegion.ContainsKey(cle))
            {
                return _DicoRegion[cle].PosRegion;
            }
            return new Pos();
        }

        #endregion Gestion de l'affichage

        #region Requetes en base

        /// <summary>
        /// Retourne le sql lié aux jointures dont a besoin le filtre en cours
        /// </summary>
        private string _JointureFiltre(bool detailsModeles, bool detailsClients)
        {
            // The first three joins are always present because every query reads code_postal
            // columns. The model and client joins are added only when _Generation has found that
            // the filter needs them.
            StringBuilder buffer = new StringBuilder();
            buffer.Append("LEFT JOIN detvte AS dv ON (dv.no_ligvte = lv.no_ligvte) ");
            buffer.Append("LEFT JOIN entvte AS ev ON (ev.no_entvte=lv.no_entvte) ");
            buffer.Append("LEFT JOIN code_postal AS cp ON (cp.code_poste=lv.code_postal) ");
            if (detailsModeles)
            {
                buffer.Append("LEFT JOIN critmod as c ON (dv.no_critmod = c.no_critmod) ");
                buffer.Append("LEFT JOIN modele as m ON (m.no_modele = c.no_modele) ");
            }
            if (detailsClients)
            {
                buffer.Append("LEFT JOIN carte AS ca ON (lv.no_carte=ca.no_carte) LEFT JOIN membre AS me ON (ca.no_membre=me.no_membre) ");
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Fonction de regroupement par code postal de départ donné par l'utilisateur 
        /// </summary>
        private void _GenereXML(DesignProgress.Traitment Source, Dictionary<string, Ville> ResolutionCP, List<Ville> VillesMag, TypeFiltreCodePostal type, bool DetailsModeles, bool DetailsClients, string SQLFilter)
        {

            // One SQL statement per grouping. Each counts distinct sales lines and returns six
            // columns in a fixed order: count, latitude, longitude, town, code or prefix, and
            // country. The reader below reads these columns by position.
            StringBuilder query = new StringBuilder();
            switch (type)
            {
                case TypeFiltreCodePostal.Aucun:
                    {
                        //La requete dans le cas sans groupment
                        query.Append("SELECT COUNT(DISTINCT lv.no_ligvte), cp.lat, cp.lng, cp.ville, lv.code_postal, cp.no_pays FROM ligvte AS lv ");
                        query.Append(_JointureFiltre(DetailsModeles, DetailsClients));
                        // The subquery picks a single non-quarantined code_postal row per code, so
                        // a code shared by several towns is counted once, against that row's town
                        // and coordinates.
                        query.Append("WHERE cp.no_code_postal = (SELECT no_code_postal FROM code_postal AS cp WHERE code_poste=lv.code_postal AND cp.quarantaine=0 LIMIT 1) ");
                        query.Append("AND lv.code_postal <> '' ");
                        // These conditions are added only when the component currently has a
                        // filter. They add SQLFilter and exclude: lines whose flag has either of
                        // the two low bits set, cancelled lines, lines with a non-null
                        // no_ligvteann, and lines that have a non-quarantined payment whose masked
                        // reglement flag equals one of three values (the subquery must yield 0).
                        if (frontEndFilterComponent1.SQLFilter != "")
                        {
                            query.AppendFormat("AND {0} AND lv.flag & 3 = 0 and lv.annulation = false and lv.no_ligvteann is null AND (SELECT COALESCE(MAX(COALESCE(no_ligvte, 0)), 0) FROM modreg AS mo LEFT JOIN reglement AS r ON(r.no_reglement = mo.no_reglement) WHERE mo.no_ligvte = lv.no_ligvte AND (r.Flag & {1} = {2} OR r.Flag & {1} = {3} OR r.Flag & {1} = {4}) AND mo.quarantaine = 0) = 0 ", SQLFilter, 133693440, 1048576, 4718592, 5242880);
                        }
                        query.Append("GROUP BY lv.code_postal, cp.ville, cp.lat, cp.lng, cp.no_pays ");
                        break;
                    }

                case TypeFiltreCodePostal.Departement:
                case TypeFiltreCodePostal.Region:
                    {
                        // Department and Region share this query. It groups by the first two
                        // characters and the country, averages the coordinates and leaves the town
                        // empty; regions are built from these rows in the reader.
                        query.Append("SELECT COUNT(DISTINCT lv.no_ligvte), AVG(cp.lat), AVG(cp.lng), '', SUBSTRING(lv.code_postal,1,2), cp.no_pays FROM ligvte AS lv ");
                        query.Append(_JointureFiltre(DetailsModeles, DetailsClients));
                        query.Append("WHERE cp.no_code_postal = (SELECT no_code_postal FROM code_postal AS cp WHERE code_poste=lv.code_postal AND cp.quarantaine=0 LIMIT 1) AND char_length(lv.code_postal) >= 2 ");
                        if (frontEndFilterComponent1.SQLFilter != "")
                        {
                            query.AppendFormat("AND {0} AND lv.flag & 3 = 0 and lv.annulation = false and lv.no_ligvteann is null AND (SELECT COALESCE(MAX(COALESCE(no_ligvte, 0)), 0) FROM modreg AS mo LEFT JOIN reglement AS r ON(r.no_reglement = mo.no_reglement) WHERE mo.no_ligvte = lv.no_ligvte AND (r.Flag & {1} = {2} OR r.Flag & {1} = {3} OR r.Flag & {1} = {4}) AND mo.quarantaine = 0) = 0 ", SQLFilter, 133693440, 1048576, 4718592, 5242880);
                        }
                        query.Append("GROUP BY SUBSTRING(lv.code_postal,1,2), cp.no_pays "); ;
                        break;
                    }
                case TypeFiltreCodePostal.CodePostal:
                    {
                        // The prefix length comes from the textbox. Example: the text "75" groups
                        // codes by SUBSTRING(..., 1, 2) and keeps only those equal to '75'. The
                        // typed text goes through StringSQL.AddSlash before it is placed inside
                        // quotes.
                        Int32 longueur = vTextBoxCP.Text.Length;
                        query.AppendFormat("SELECT COUNT(DISTINCT lv.no_ligvte), AVG(cp.lat), AVG(cp.lng), '', SUBSTRING(lv.code_postal, 1, {0}), cp.no_pays FROM ligvte AS lv ", longueur);
                        query.Append(_JointureFiltre(DetailsModeles, DetailsClients));
                        query.Append("WHERE cp.no_code_postal = (SELECT no_code_postal FROM code_postal AS cp WHERE code_poste=lv.code_postal AND cp.quarantaine=0 LIMIT 1) AND char_length(lv.code_postal) >= ");
                        query.Append(longueur);
                        query.AppendFormat(" AND SUBSTRING(lv.code_postal, 1, {0}) = '{1}' ", longueur, StringSQL.AddSlash(vTextBoxCP.Text));
                        if (frontEndFilterComponent1.SQLFilter != "")
                        {
                            query.AppendFormat("AND {0} AND lv.flag & 3 = 0 and lv.annulation = false and lv.no_ligvteann is null AND (SELECT COALESCE(MAX(COALESCE(no_ligvte, 0)), 0) FROM modreg AS mo LEFT JOIN reglement AS r ON(r.no_reglement = mo.no_reglement) WHERE mo.no_ligvte = lv.no_ligvte AND (r.Flag & {1} = {2} OR r.Flag & {1} = {3} OR r.Flag & {1} = {4}) AND mo.quarantaine = 0) = 0 ", SQLFilter, 133693440, 1048576, 4718592, 5242880);
                        }
                        query.AppendFormat("GROUP BY SUBSTRING(lv.code_postal, 1, {0}), cp.no_pays ", longueur);
                        break;
                    }
            }
            // Rows reach the DatasTraitment handler when Execute is called with the treatment
            // Source; CancelCheck is called before each row is handled.
            SQLDirectReader lectureVillesVentes = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, query.ToString());

            lectureVillesVentes.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    // Columns are read by position, in the SELECT order above; the count in column
                    // 0 is kept as text in Ville.Ventes.
                    string code_postal = SqlDataResult.DataReader.GetString(4);
                    string nopays = SqlDataResult.DataReader.GetString(5);
                    Ville v = new Ville();
                    v.Ventes = SqlDataResult.DataReader.GetString(0);
                    v.Lat = SqlDataResult.DataReader.GetDecimal(1);
                    v.Lng = SqlDataResult.DataReader.GetDecimal(2);
                    v.Nom = FormatString.Style(SqlDataResult.DataReader.GetString(3));
                    v.Pays = nopays;
                    v.Code_postal = code_postal;

                    switch (type)
                    {
                        // Without grouping, a row with no town name is shown under its postal
                        // code.
                        case TypeFiltreCodePostal.Aucun:
                            {
                                if (v.Nom == "" || v.Nom == null)
                                {
                                    v.Nom = v.Code_postal;
                                }
                                ajouteVille(v, VillesMag);
                                break;
                            }
                        case TypeFiltreCodePostal.CodePostal:
                            {
                                // In prefix mode every row is named after the typed text.
                                v.Nom = vTextBoxCP.Text;
                                ajouteVille(v, VillesMag);
                                break;
                            }
                        case TypeFiltreCodePostal.Departement:
                            {
                                // Department rows are named by their two-character prefix.
                                v.Nom = v.Code_postal;
                                ajouteVille(v, VillesMag);
                                break;
                            }
                        case TypeFiltreCodePostal.Region:
                            {
                                // Region rows are merged by region name: sales are added, and the
                                // coordinates become the midpoint of the old and new values, so
                                // departments A, B and C end at ((A+B)/2+C)/2. Departments without
                                // a region get the name "" and merge together.
                                v.Nom = getRegion(nopays, v.Code_postal);
                                bool presente = false;
                                foreach (Ville VM in VillesMag)
                                {
                                    //Si la ville est la même qu'une autre ville
                                    if (VM.Nom == v.Nom)
                                    {
                                        VM.Ventes = "" + (Convert.ToInt32(VM.Ventes) + Convert.ToInt32(v.Ventes));

                                        VM.Lat = (VM.Lat + v.Lat) / 2;
                                        VM.Lng = (VM.Lng + v.Lng) / 2;
                                        presente = true;
                                        break;
                                    }
                                }
                                if (!presente)
                                {

                                    ajouteVille(v, VillesMag);
                                }

                                break;
                            }

                    }
                }
            });
            lectureVillesVentes.Execute(Source);

            //Requete generee pour recuperer les tables provenant de filtre maintenant on recupere les magasins
            List<Magasin> magasins = new List<Magasin>();
            // Every shop is read regardless of the filter or the grouping; code_postal is matched
            // on both the code and the town.
            StringBuilder querymag = new StringBuilder("SELECT nom, cp.lat, cp.lng, adresse1, code_postal, m.ville, no_magasin ");
            querymag.Append("FROM magasin AS m LEFT JOIN code_postal as cp ON (m.code_postal = cp.code_poste AND m.ville = cp.ville)");

            SQLDirectReader lectureMagasin = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, querymag.ToString());

            lectureMagasin.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    string no_magasin = SqlDataResult.DataReader.GetString(6);
                    Magasin mag = new Magasin();

                    mag.Nom = FormatString.Style(SqlDataResult.DataReader.GetString(0));
                    // A shop whose town is not in code_postal has no coordinates: 0, as the map expects.
                    mag.Lat = SqlDataResult.DataReader.IsDBNull(1) ? 0 : SqlDataResult.DataReader.GetDecimal(1);
                    mag.Lng = SqlDataResult.DataReader.IsDBNull(2) ? 0 : SqlDataResult.DataReader.GetDecimal(2);
                    mag.Adresse1 = FormatString.Style(SqlDataResult.DataReader.GetString(3));
                    mag.Code_postal = SqlDataResult.DataReader.GetString(4);
                    mag.Ville = FormatString.Style(SqlDataResult.DataReader.GetString(5));

                    magasins.Add(mag);
                }
            });
            lectureMagasin.Execute(Source);


            /***************************************Generation du fichier xml**********************************/
            Ventes ventes = new Ventes();
            // Type holds the enum name as text; Path holds the current working directory.
            ventes.Type = type.ToString();
            ventes.Path = Directory.GetCurrentDirectory();
            ventes.Magasins = magasins.ToArray();
            ventes.VillesVentes = VillesMag.ToArray();
            // The map is centred on the row with the highest sales count. Strict > keeps the first
            // row on ties, and rows with zero sales never set the centre. Example: counts 4, 9, 9
            // centre on the second row.
            Int32 max = 0;
            //On determine les map
            foreach (Ville c in VillesMag)
            {
                Int32 val = Convert.ToInt32(c.Ventes);
                if (val > max)
                {
                    max = val;
                    // InvariantCulture always writes a dot as the decimal separator, so 44.5877
                    // never becomes 44,5877 under a French culture.
                    ventes.MapLAT = c.Lat.ToString(CultureInfo.InvariantCulture);

                    ventes.MapLNG = c.Lng.ToString(CultureInfo.InvariantCulture);
                }
            }
            //on met le curseur sur un magasin
            if (ventes.MapLAT == "")
            {
                // Fallback: the first shop with a nonzero latitude, which skips shops whose
                // coordinates were set to 0.
                foreach (Magasin c in ventes.Magasins)
                {
                    if (c.Lat != 0)
                    {
                        ventes.MapLAT = c.Lat.ToString(CultureInfo.InvariantCulture);
                        ventes.MapLNG = c.Lng.ToString(CultureInfo.InvariantCulture);
                        break;
                    }
                }

            }
            if (ventes.MapLAT == "")
            {
                // Last resort when neither a sales row nor a shop gave a position.
                ventes.MapLAT = "0";
                ventes.MapLNG = "0";
            }
            // Stored in the field that the completion handler of _Generation reads.
            _Xml = ventes.ToXml();
        }

        /// <summary>
        /// Every row collected by the reader passes through here; it only appends and does no
        /// duplicate check.
        /// </summary>
        private void ajouteVille(Ville v, List<Ville> VillesMag)
        {
            VillesMag.Add(v);
        }

        #endregion

        #region Actions utilisateurs
        /// <summary>
        /// Selecting a new filter reruns generation with the current grouping; the combo index is
        /// cast directly to the enum.
        /// </summary>
        private void filtre_SelectedFilter(object sender, EventArgs e)
        {
            _Generation((TypeFiltreCodePostal)vComboBoxRegroup.SelectedIndex);
        }

        /// <summary>
        /// Restarting the timer on every keystroke delays the query until typing pauses for one
        /// interval (500 ms in the designer).
        /// </summary>
        private void vTextBoxCP_TextChanged(object sender, EventArgs e)
        {
            vTimer1.Stop();
            vTimer1.Start();
        }

        private void vComboBoxRegroup_SelectedValueChanged(object sender, EventArgs e)
        {
            // Clearing the text raises TextChanged and restarts the timer; the tick does nothing
            // while the text has fewer than two characters.
            vTextBoxCP.Text = "";
            //Si nous avons un regroupement par values entrée
            if (vComboBoxRegroup.SelectedIndex == 3)
            {
                // Index 3 shows the prefix box and waits for typed text instead of querying at
                // once.
                vTextBoxCP.Visible = true;
            }
            else
            {
                vTextBoxCP.Visible = false;
                _Generation((TypeFiltreCodePostal)vComboBoxRegroup.SelectedIndex);
            }
        }

        private void vButtonTemplateClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Probes which joins the current filter needs, restores the base FROM clause, then runs
        /// _GenereXML through a Traitment. On success it shows the map and fills the graph.
        /// resolutionCP and villesMag are created fresh for each run and shared by the work
        /// delegate and the completion delegate.
        /// </summary>
        private void _Generation(TypeFiltreCodePostal type)
        {
            /***************************La recuperation des infos SQLJOINTURE**************************/
            // On vérifie si detailsModeles et detailsClients sont vrais
            int filterLong = frontEndFilterComponent1.SQLFilter.Length;

            // SQLFilter is read after each FilterQuery call. This FROM clause lacks the detail and
            // model tables, so a length that differs from the base value sets detailsModeles.
            frontEndFilterComponent1.FilterQuery("FROM ligvte as lv LEFT JOIN entvte as ev ON (lv.no_entvte = ev.no_entvte) LEFT JOIN carte AS ca ON (lv.no_carte=ca.no_carte) LEFT JOIN membre AS me ON (ca.no_membre=me.no_membre)");
            int longFormuleFilter = frontEndFilterComponent1.SQLFilter.Length;
            bool detailsModeles;
            if (filterLong != longFormuleFilter)
            {
                detailsModeles = true;
            }
            else
            {
                detailsModeles = false;
            }

            // This FROM clause lacks the card and member tables; a length that differs from the
            // base value sets detailsClients.
            frontEndFilterComponent1.FilterQuery("FROM ligvte as lv LEFT JOIN entvte as ev ON (lv.no_entvte = ev.no_entvte) LEFT JOIN detvte AS dv ON (dv.no_ligvte = lv.no_ligvte) LEFT JOIN critmod as c ON (dv.no_critmod = c.no_critmod) LEFT JOIN modele as m ON (m.no_modele = c.no_modele) ");
            int longDetailsDemodeleFilter = frontEndFilterComponent1.SQLFilter.Length;
            bool detailsClients;
            if (filterLong != longDetailsDemodeleFilter)
            {
                detailsClients = true;
            }
            else
            {
                detailsClients = false;
            }
            //On reforce la recherche de base
            frontEndFilterComponent1.FilterQuery(filterQuery);
            Traitment source = new Traitment();
            Dictionary<string, Ville> resolutionCP = new Dictionary<string, Ville>();
            List<Ville> villesMag = new List<Ville>();

            source.TraitmentProc += delegate (DesignProgress.Traitment Source, ProgressStats Stats)
            {
                // SQLFilter is read when the work runs, after the base FROM clause has been
                // restored above.
                _GenereXML(Source, resolutionCP, villesMag, type, detailsModeles, detailsClients, frontEndFilterComponent1.SQLFilter);
            };

            source.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(delegate (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // The map page is an embedded resource; if it is missing, a FENBEZO_Exception
                // naming the resource is thrown.
                string resource_name = "GestionVteBis.Resources.GeoVentes.html";

                // When Error is set, neither the browser nor the graph is updated, so the previous
                // display stays.
                if (Error == null)
                {
                    if (!deco)
                    {
                        vWebBrowserCarte.Refresh();
                        Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource_name);
                        if (resource == null)
                            throw new logger.FENBEZO_Exception(33554499, new object[] { resource_name });
                        try
                        {
                            StreamReader reader = new StreamReader(resource);
                            string html = reader.ReadToEnd();
                            // The XML is appended in a hidden paragraph after the page HTML, so it
                            // is part of the document without being shown.
                            vWebBrowserCarte.DocumentText = html + "<p style='display:none'>" + _Xml + "</p>";

                        }
                        finally
                        {
                            // Closing the stream in the finally releases the resource even when
                            // reading fails.
                            resource.Close();
                        }
                    }
                    // afficher le contenu des ventes dans les graphes
                    _RempliGraphique(resolutionCP, villesMag);
                }
            });
            // Starts the treatment with the form as argument; TraitmentProc and TraitmentComplete
            // above must be attached before this call.
            source.BeginExecute(this);
        }

        /// <summary>
        /// Fires every interval until the text has at least two characters, then generates once and
        /// stops.
        /// </summary>
        private void vTimer1_Tick(object sender, EventArgs e)
        {
            if (vTextBoxCP.Text.Length > 1)
            {
                _Generation((TypeFiltreCodePostal)vComboBoxRegroup.SelectedIndex);
                vTimer1.Stop();
            }
        }

        /// <summary>
        /// Each time the graph tab becomes selected, BrowseGenListe is called on the chart control.
        /// </summary>
        private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (vTabControl1.SelectedTab == tabPageGraph)
            {
                statistiques.BrowseGenListe();
            }
        }
        #endregion

        #region Classe

        /// <summary>
        /// Region entry. Its constructor registers the instance in the given dictionary under
        /// "country-department" for each department and skips keys that are already present, so the
        /// region registered first keeps a shared department.
        /// </summary>
        private class RegionPays
        {
            public readonly string NomRegion;
            public readonly Pos PosRegion;
            public readonly string Pays;
            /// <summary>
            /// Keeps every department passed in, duplicates included; only the dictionary
            /// registration is deduplicated.
            /// </summary>
            public readonly List<string> Departements = new List<string>();
            public RegionPays(Dictionary<string, RegionPays> DicoRegion, string NomRegion, string Pays, Pos PosRegion, params string[] Departements)
            {
                this.NomRegion = NomRegion;
                this.PosRegion = PosRegion;

                this.Pays = Pays;
                foreach (string dep in Departements)
                {
                    this.Departements.Add(dep);
                    string cle = String.Format("{0}-{1}", Pays, dep);
                    if (!DicoRegion.ContainsKey(cle))
                    {
                        DicoRegion.Add(cle, this);
                    }
                }
            }
        }

        /// <summary>
        /// Orders chart data by descending Valeur; equal values compare as 0.
        /// </summary>
        public class TrieurDonnees : IComparer<VReport.Graphs.TypeDonnees.Donnee>
        {

            #region IComparer<Donnee> Membres

            /// <summary>
            /// Example: Compare(3, 8) returns 1, so the bar worth 8 is placed before the bar worth
            /// 3.
            /// </summary>
            public int Compare(VReport.Graphs.TypeDonnees.Donnee x, VReport.Graphs.TypeDonnees.Donnee y)
            {
                if (x.Valeur > y.Valeur)
                {
                    return -1;
                }
                if (x.Valeur == y.Valeur)
                {
                    return 0;
                }
                return 1;
            }
            #endregion
        }

        //point des pays
        private class Pos
        {
            /// <summary>
            /// Decimal coordinates; the parameterless constructor leaves both at 0.
            /// </summary>
            public decimal lat;
            public decimal lng;
            public Pos(decimal lat, decimal lng)
            {
                this.lat = lat;
                this.lng = lng;
            }
            public Pos()
            {
            }
        }
        #endregion
    }
}
