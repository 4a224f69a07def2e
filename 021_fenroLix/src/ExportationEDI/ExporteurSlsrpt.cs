/*
 * Turns sale detail rows into an EDIFACT SLSRPT sales report. Query builds the SQL whose result
 * columns Enregistrement reads by position from each row of ListDonnee. On each EvUNB event, the
 * handler opens a UNG group in the shared _UNG field and resets the UNB line counter.
 * Enregistrement then adds one UNH message to that group for each run of consecutive rows sharing
 * a supplier identifier. Each message gets a header, store/day blocks and one LIN detail group per
 * row, so the handler must have run for the current UNB before rows are written.
 */
using fenroLix.EDI.Block;
using DalvaFen;
using RepMetier;
using Systeme;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet;
using RepGestionBase;
using fenroLix.TacheCron;
using RepGestionSQL;

namespace fenroLix.ExportationEDI
{
    /// <summary>
    /// Génération fichier ventes EDI
    /// </summary>
    class ExporteurSlsrpt : ExportateurEDI
    {
        #region Constantes
        
     
        /// <summary>
        /// Déclaration du type de fichier EDI
        /// </summary>
        private const string Groupe = "SLSRPT";
        #endregion

        #region Property

        /// <summary>
        /// Message currently being filled; Enregistrement replaces it whenever the supplier changes
        /// and appends every segment of the following rows to it.
        /// </summary>
        private UNH _UNH;

        /// <summary>
        /// Group opened by the EvUNB handler; every UNH created in Enregistrement is added here, so
        /// it must be set before rows are written.
        /// </summary>
        private UNG _UNG;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Création d'un objet exportateur de ventes EDI.
        /// </summary>
        /// <param name="ParamExportEdi"></param>
        /// <param name="DateTache"></param>
        public ExporteurSlsrpt(ParamExportEdi ParamExportEdi, DateTime? DateTache) : base(ParamExportEdi, DateTache)
        {
            // Each UNB event for this exporter thus gets its own SLSRPT group and a fresh line
            // counter.
            EvUNB += ExportateurInvrpt_EvUNB;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the functional group header from the cron arguments and _Date, attaches it to the
        /// event's UNB and keeps it in _UNG for Enregistrement.
        /// </summary>
        private void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            _UNG = new UNG(e.UNB.UNA);
            _UNG.IdentificationDeGroupeFonctionnel = Groupe;
            _UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            _UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";
            _UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            _UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";
            // Preparation date and time come from _Date, the task date, while the DTM 137 segment
            // of each message uses the clock at write time.
            _UNG.S004.DateDePreparation = string.Format("{0:yyMMdd}", _Date); // YYMMDD
            _UNG.S004.HeureDePreparation = string.Format("{0:HHmm}", _Date);
            // The group reference is drawn from CalCulNoEdi with the business context, as each
            // message reference is later in Enregistrement.
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi(_ParamExportEdi.ContexteMetier);
            _UNG.AgenceDeControle = "UN";
            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";

            e.UNB.UNGs.Add(_UNG);

            // Restarts LIN numbering for this UNB; Enregistrement increments Cpt once per non-null
            // row, so the first detail line is 1.
            e.UNB.Cpt = 0;
        }

        /// <summary>
        /// The infos arguments are ignored; the name comes only from the UTC clock down to
        /// milliseconds, following SLSRPT_yyyyMMdd_HHmmssfff.edi, so two calls in the same
        /// millisecond give the same name.
        /// </summary>
        public override string NameFile(params object[] infos)
        {
            return String.Format("SLSRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Columns by position: 0 sale date, 1 EAN code, 2 pvt, 3 taxe1, 4 remise, 5 pv, 6
        /// quantity, 7 store number, 8 brand number, 9 and 10 period bounds. Rows with a null or
        /// DBNull date are skipped entirely and do not advance Cpt.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            // Holds the brand number (column 8) of the open message and is the key for its SU and
            // SE lookups in _DMarque.
            long activeMagasin = 0;

            // valueJour and valuemagasin remember the previous row's day (yyyyMMdd) and store
            // identifier, so a LOC/DTM 356 block is written only when either changes.
            string valueJour = "";

            string valuemagasin = "";

            // Supplier identifier of the open message; a row whose brand maps to a different
            // identifier opens a new UNH.
            string checkFournisseur = "-%ù^^plmklsdghrezheahaegdfsfdsdfzr  q   dqsdqftt";

            foreach (object[] value in ListDonnee)
            {
                ContexteMetier.ProgressTraitment.CancelCheck();

                if (value[0] != null && value[0] != DBNull.Value)
                {

                    UNB.Cpt++;
                   
                    long num_magasin = Convert.ToInt64(value[7]); 
                    // Messages split on the brand's supplier identifier, not on the brand number,
                    // so consecutive brands sharing one supplier stay in the same UNH.
                    string marque = _DMarque[Convert.ToInt64(value[8])].IdentificationDuFournisseur;

                    #region BLOCK  NEW

                    // Only consecutive rows are compared: rows (day 1, store A, brand X), (day 1,
                    // store A, brand Y), (day 1, store B, brand X) give three messages when X and
                    // Y have different suppliers.
                    if (checkFournisseur != marque)
                    {
                        checkFournisseur = marque; 
                        // A new message writes its own store and day block.
                        valuemagasin = "";
                        valueJour = "";

                        activeMagasin = Convert.ToInt64(value[8]);

                        _UNH = new UNH(UNB.UNA);
                        // The BGM document number below reuses this reference, so both carry the
                        // same value.
                        _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi(ContexteMetier);
                        _UNH.S009.IdentificationTypeDeMessage = Groupe;
                        _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                        _UNH.S009.NumeroDEdition = "96A";
                        _UNH.S009.AgenceDeControle = "UN";
                        _UNH.S009.CodeAttribueParLAssociation = "EAN004";
                        _UNG.UNHs.Add(_UNH);

                        //--------- MESSAGE HEADER
                        BGM WBgm = new BGM(UNB.UNA);
                        WBgm.C002.NomDuDocumentOuMessageEnCode = "73E";
                        WBgm.C002.OrganismeResponsableDeLaListeDeCodes = "9";
                        WBgm.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                        _UNH.WriteEDIs.Add(WBgm);

                        //Date/heure/période dernière mise à jour base programme- transmission
                        DTM WDtm1 = new DTM(UNB.UNA);
                        WDtm1.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                        WDtm1.C507.DateOuHeureOuPeriode = String.Format("{0:yyyyMMdd}", DateTime.Now);
                        WDtm1.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(WDtm1);

                        //Date/heure/période début analyse
                        DTM WDtm2 = new DTM(UNB.UNA);
                        WDtm2.C507.QualifiantDeLaDateOuHeureOuPeriode = "90";
                        // Columns 9 and 10 are the earliest and latest sale date of the whole
                        // result, so every message gets the same analysis period rather than one
                        // limited to its own rows.
                        WDtm2.C507.DateOuHeureOuPeriode = value[9].ToString();
                        WDtm2.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(WDtm2);

                        //Date/heure/période fin analyse
                        DTM WDtm3 = new DTM(UNB.UNA);
                        WDtm3.C507.QualifiantDeLaDateOuHeureOuPeriode = "91";
                        WDtm3.C507.DateOuHeureOuPeriode = value[10].ToString();
                        WDtm3.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(WDtm3);

                        //------------- DOC - Message header
                        NAD WnadSU = new NAD(UNB.UNA);
                        WnadSU.QualifiantDeLIntervenant = "SU";
                        // SU and SE both name the supplier of the open brand, while BY names the
                        // sender taken from the cron arguments.
                        WnadSU.C082.IdentificationDeLintervenant = _DMarque[activeMagasin].IdentificationDuFournisseur;
                        WnadSU.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(WnadSU);

                        NAD WnadSE = new NAD(UNB.UNA);
                        WnadSE.QualifiantDeLIntervenant = "SE";
                        WnadSE.C082.IdentificationDeLintervenant = _DMarque[activeMagasin].IdentificationDuFournisseur;
                        WnadSE.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(WnadSE);

                        NAD WnadBY = new NAD(UNB.UNA);
                        WnadBY.QualifiantDeLIntervenant = "BY";
                        WnadBY.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        WnadBY.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(WnadBY);

                        CUX WCux0 = new CUX(UNB.UNA);
                        WCux0.C504_0.QualifiantDeLUtilisationDeLaMonnaie = "2";
                        WCux0.C504_0.Monnaie = "EUR";
                        WCux0.C504_0.QualifiantDeLaMonnaie = "10";
                        _UNH.WriteEDIs.Add(WCux0);

                    }


                    // Comparing the formatted day rather than the timestamp lets sales at
                    // different times on one day share a block. After a new message valueJour is
                    // empty and never equals a formatted date, so its first row always writes LOC
                    // and DTM 356.
                    if (valuemagasin != _DMagasin[num_magasin].IdentificationDuMagasin || valueJour != string.Format("{0:yyyyMMdd}", Convert.ToDateTime(value[0])))
                    {

                        //------------- LOOP1
                        LOC WLoc = new LOC(UNB.UNA);
                        WLoc.QualifiantDuLieuOuEmplacement = "162";
                        WLoc.C517.IdentificationDuLieuOuEmplacement = _DMagasin[num_magasin].IdentificationDuMagasin;
                        WLoc.C517.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(WLoc);


                        //------------- LOOP 2
                        //Date/heure/période de l'unité commerciale
                        DTM WDtm = new DTM(UNB.UNA);
                        WDtm.C507.QualifiantDeLaDateOuHeureOuPeriode = "356";
                        WDtm.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(value[0]));
                        WDtm.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(WDtm);

                    }

                    // Updated on every row, not only when a block is written, so the next row
                    // compares against this one.
                    valuemagasin = _DMagasin[num_magasin].IdentificationDuMagasin;

                    valueJour = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(value[0]));

                    #endregion

                    //< day of sales >< garment number >< selling price  >< vat rate > <discount rate > <total sales value>< amount of sales> <no_magasin><no_marque>
                    
                    decimal Tot_ttc = Convert.ToDecimal(value[2]);
                    // Column 3 is d.taxe1; a zero is replaced by 1 so the AAA and GRP divisions
                    // return the undivided amount instead of dividing by zero.
                    decimal pvht = Convert.ToDecimal(value[3]);
                    if(pvht == 0)
                    {
                        pvht = 1;

                    }
                    decimal Montremise = Convert.ToDecimal(value[4]);
                    decimal Tot_HT = Convert.ToDecimal(value[5]);
                    // The query's qt_vte <> 0 filter is what the per-unit divisions below rely on
                    // for a nonzero Quantite.
                    int Quantite = Convert.ToInt32(value[6]);


                    //---------  Détail Article
                    LIN Wlin = new LIN(UNB.UNA);
                    // Cpt was just incremented for this row, so line numbers run 1, 2, 3 across
                    // all messages of the UNB instead of restarting per message.
                    Wlin.NumeroDeLigne = UNB.Cpt.ToString();
                    Wlin.C212.CodeDeLObjet = Convert.ToString(value[1]).Trim();
                    Wlin.C212.TypeDeCodeDeLObjet = "EN";
                    _UNH.WriteEDIs.Add(Wlin);

                    //------------- LOOP 3
                    //Productions et ventes  références ,
                    // Coder identifiant d'unité de vente 

                    if ( _DMagasin[num_magasin].CodeVte_FG != "")
                    {
                        // Written only when the store's CodeVte_FG is not empty.
                        RFF WRff = new RFF(UNB.UNA);
                        WRff.C506.QualifiantDeLaReference = "PQ";
                        WRff.C506.NumeroDeLaReference = _DMagasin[num_magasin].CodeVte_FG;
                        _UNH.WriteEDIs.Add(WRff);
                    }

                    

                    //------------- LOOP 5

                    //ventes, prix de vente par unité
                    PRI WPri = new PRI(UNB.UNA);
                    WPri.C509.QualifiantDuPrix = "AAA"; // brut - hors taxe
                    // Example: Tot_ttc 120, Montremise 20, pvht 1.2 and Quantite 2 give 100 / 1.2
                    // / 2 ≈ 41.67; the absolute values make returns with negative amounts or
                    // quantities report positive prices.
                    WPri.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(Tot_ttc - Montremise) / pvht / Math.Abs((Convert.ToDecimal(Quantite))));
                    WPri.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(WPri);

                    // le prix net en devise locale
                    PRI WPri1 = new PRI(UNB.UNA);
                    WPri1.C509.QualifiantDuPrix = "NTP"; // NET
                    // Same amount without the taxe1 division: 100 / 2 = 50 in the example above.
                    WPri1.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(Tot_ttc - Montremise) / Math.Abs((Convert.ToDecimal(Quantite))));
                    WPri1.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(WPri1);

                    // remise saisonnière unitaire
                    PRI WPri2 = new PRI(UNB.UNA);
                    WPri2.C509.QualifiantDuPrix = "AAB"; // brut - hors taxe
                    // Column 5, d.pv, is sent as an unsigned total, not divided by quantity.
                    WPri2.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(Tot_HT));
                    WPri2.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(WPri2);


                    PRI WPri3 = new PRI(UNB.UNA);
                    WPri3.C509.QualifiantDuPrix = "GRP"; // GROSS ou brut
                    // Example: Tot_HT -100 with pvht 1.2 gives 83.33, unsigned.
                    WPri3.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(Tot_HT) / pvht);
                    WPri3.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(WPri3);

                    QTY WQty = new QTY(UNB.UNA);
                    WQty.C186.QualifiantDeQuantite = "153";                   
                    // Unlike the prices, the quantity keeps its sign, so a return of 3 pieces is
                    // sent as -3.
                    WQty.C186.Quantite = Quantite.ToString();
                    WQty.C186.QualifiantDeLUniteDeMesure = "PCE";
                    _UNH.WriteEDIs.Add(WQty);


                    // The X47 party is added only when the store has a non-empty Code_X47.
                    if (_DMagasin[num_magasin].Code_X47 != "")
                    {
                        NAD WnadX47 = new NAD(UNB.UNA);
                        WnadX47.QualifiantDeLIntervenant = "X47";
                        WnadX47.C082.IdentificationDeLintervenant = _DMagasin[num_magasin].Code_X47;
                        WnadX47.C082.OrganismeResponsableDeLaListeDeCodes = "ZZZ";
                        _UNH.WriteEDIs.Add(WnadX47);                                                                        
                    }

                }
            }
        }

        /// <summary>
        /// Construit la requête SQL des ventes à exporter
        /// </summary>
        /// <returns></returns>
        protected override string Query()
        {
            // Enregistrement reads the selected columns by position, so reordering the SELECT list
            // means changing the value[] indices there as well.
            StringBuilder sb = new StringBuilder();
            // The period columns are 9 and 10; the detail number (11) keeps details apart under
            // DISTINCT, which leaves one row per detail when its size has several codes.
            sb.Append("SELECT DISTINCT d.date_vte, MAX(co.code) OVER (PARTITION BY d.no_detvte), d.pvt, d.taxe1, d.remise, d.pv, d.qt_vte, a.no_magasin, m.no_marque, to_char(min(d.date_vte) OVER (), 'YYYYMMDD'),  to_char(max(d.date_vte) OVER (), 'YYYYMMDD'), d.no_detvte ");
            sb.Append("FROM detvte AS d ");
            sb.Append("LEFT JOIN ligvte AS l USING(no_ligvte) ");
            sb.Append("LEFT JOIN entvte AS e USING(no_entvte) ");
            sb.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
            sb.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            sb.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            sb.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            sb.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // The code join is limited to EAN codes and WHERE repeats co.type, so details whose
            // size has no EAN code drop out instead of returning a null code.
            sb.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", (int)CodeFrontiere.TypeFrontiere.EAN);

            // Single quotes are doubled so the supplier number stays inside its quoted SQL
            // literal; a null supplier number becomes an empty string.
            string noFournisseur = (Convert.ToString(_ParamExportEdi.CronArgsExportEDI.No_Fournisseur) ?? "").Replace("'", "''");
            // Stores and brands come from _Magasin and _Marque through StringSQL.GenerationIN;
            // testing m.quarantaine and c.quarantaine in WHERE also drops rows whose article has
            // no model. The min and max period columns are computed over the rows left after this
            // filtering.
            sb.AppendFormat("WHERE e.caisse >= 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND d.no_critmod IS NOT NULL  and co.type = {3}  AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})", StringSQL.GenerationIN(_Magasin), noFournisseur, StringSQL.GenerationIN(_Marque), (int)CodeFrontiere.TypeFrontiere.EAN);

            // With OneInsert the selection is by the sale line's insertion time after _Date,
            // instead of by sale date.
            if (_ParamExportEdi.CronArgsExportEDI.OneInsert)
            {
                sb.AppendFormat("  AND l.t_dateinsert > '{0}' AND d.qt_vte <> 0", StringSQL.FormatSQLDateTime(_Date));
            }
            else
            {
                // Placeholder {1} is the start and {0} the end: with XJouDebut 7 the range runs
                // from seven days before _Date through _Date, both ends included.
                sb.AppendFormat("  AND d.date_vte >= '{1}' AND d.date_vte <= '{0}' AND d.qt_vte <> 0", StringSQL.FormatSQLDate(_Date), StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));
            }
            // Enregistrement's grouping depends on this order: messages split on consecutive
            // supplier changes, and store/day blocks on consecutive store or day changes.
            sb.Append(" ORDER BY d.date_vte, a.no_magasin, m.no_marque ");

            return sb.ToString();
        }

        #endregion
    }
}
