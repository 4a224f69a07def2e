/*
 * Produces a variant of the SLSRPT sales report from the same kind of sale detail rows. Query
 * returns the columns Enregistrement reads by position, with the detail number at column 9 and the
 * period bounds at 10 and 11. The EvUNB handler opens a UNG group in the shared _UNG field and
 * resets the line counter. Enregistrement then opens one UNH per run of rows with the same brand
 * number and, for every row, writes a LOC and DTM 356 pair followed, when the quantity is nonzero,
 * by a LIN detail group. Next to ExporteurSlsrpt it adds BGM function, CTA and MOA segments, takes
 * the RFF reference from the detail number and uses a fixed X47 identifier.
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
    /// Génération fichier ventes EDI, variante spécifique
    /// </summary>
    class ExporteurSlsrptDalsaDex : ExportateurEDI
    
    {        

        #region Constantes

        /// <summary>
        /// Déclaration du type de fichier EDI
        /// </summary>
        private const string Groupe = "SLSRPT";

        #endregion

        #region Property
            
        /// <summary>
        /// Message that the current row's segments are appended to; replaced whenever the brand
        /// number changes.
        /// </summary>
        private UNH _UNH;

        /// <summary>
        /// Set by the EvUNB handler and receives every UNH, so that handler must have run for the
        /// current UNB before Enregistrement.
        /// </summary>
        private UNG _UNG;
        

        #endregion

        #region Constructor

        /// <summary>
        /// Création d'un objet exportateur de ventes EDI.
        /// </summary>
        /// <param name="ParamExportEdi"></param>
        /// <param name="DateTache"></param>
        public ExporteurSlsrptDalsaDex(ParamExportEdi ParamExportEdi, DateTime? DateTache) : base(ParamExportEdi, DateTache)
        {           
            // Each UNB event for this exporter thus gets its own SLSRPT group and a fresh Cpt.
            EvUNB += ExportateurInvrpt_EvUNB;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Same group header as ExporteurSlsrpt: identities from the cron arguments, preparation
        /// date and time from _Date, reference from CalCulNoEdi.
        /// </summary>
        private void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            _UNG = new UNG(e.UNB.UNA);
            _UNG.IdentificationDeGroupeFonctionnel = Groupe;
            _UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            _UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";
            _UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            _UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";
            _UNG.S004.DateDePreparation = string.Format("{0:yyMMdd}", _Date); // YYMMDD
            _UNG.S004.HeureDePreparation = string.Format("{0:HHmm}", _Date);
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi(_ParamExportEdi.ContexteMetier);
            _UNG.AgenceDeControle = "UN";
            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";

            e.UNB.UNGs.Add(_UNG);

            // Cpt restarts at 0; Enregistrement increments it for every non-null row, including
            // zero-quantity rows that write no LIN, so line numbers can skip such rows.
            e.UNB.Cpt = 0;
        }

        /// <summary>
        /// The infos arguments are ignored; the name comes from the UTC clock to the millisecond as
        /// SLSRPT_yyyyMMdd_HHmmssfff.edi, the same pattern as ExporteurSlsrpt, so files from the
        /// two exporters cannot be told apart by name.
        /// </summary>
        public override string NameFile(params object[] infos)
        {
            return String.Format("SLSRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Columns by position: 0 sale date, 1 EAN code, 2 pvt, 3 taxe1, 4 remise, 5 pv, 6
        /// quantity, 7 store number, 8 brand number, 9 detail number, 10 and 11 period bounds. Rows
        /// with a null or DBNull date are skipped and do not advance Cpt.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            // Brand number of the open message, starting at 0; it keys _DMarque for the SU and SE
            // parties.
            long activeMarque = 0;

            foreach (object[] value in ListDonnee)
            {
                ContexteMetier.ProgressTraitment.CancelCheck();

                if (value[0] != null && value[0] != DBNull.Value)
                {

                    UNB.Cpt++;
                                               
                   
                    // The store number is read for each row and no previous store or day is
                    // remembered, so LOC blocks are not grouped here as they are in
                    // ExporteurSlsrpt.
                    long activeMagasin = Convert.ToInt64(value[7]);

                    //< day of sales >< garment number >< selling price  >< vat rate > <discount rate > <total sales value>< amount of sales> <no_magasin><no_marque>

                    decimal Tot_ttc = Convert.ToDecimal(value[2]);
                    decimal pvht = Convert.ToDecimal(value[3]);

                    // A zero taxe1 becomes 1 so the AAA division returns the undivided amount.
                    if (pvht == 0)
                    {
                        pvht = 1;

                    }
                    decimal Montremise = Convert.ToDecimal(value[4]);
                    decimal Tot_HT = Convert.ToDecimal(value[5]);
                    int Quantite = Convert.ToInt32(value[6]);
                   
                    #region BLOCK  NEW
                    // Messages split on the brand number itself, so two brands with the same
                    // supplier still get separate UNHs. Brands 5, 5, 8 on consecutive rows give
                    // two messages; 5, 8, 5 give three, since only the previous row is compared.
                    if(activeMarque != Convert.ToInt64(value[8]))
                    {
                        activeMarque = Convert.ToInt64(value[8]);

                        _UNH = new UNH(UNB.UNA);
                        // The BGM document number below reuses this reference.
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
                        WBgm.FonctionDuMessage = "9";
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
                        // Columns 10 and 11 are the earliest and latest sale date of the whole
                        // result, identical on every row, so each message carries the full export
                        // period.
                        WDtm2.C507.DateOuHeureOuPeriode = value[10].ToString();
                        WDtm2.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(WDtm2);

                        //Date/heure/période fin analyse
                        DTM WDtm3 = new DTM(UNB.UNA);
                        WDtm3.C507.QualifiantDeLaDateOuHeureOuPeriode = "91";
                        WDtm3.C507.DateOuHeureOuPeriode = value[11].ToString();
                        WDtm3.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(WDtm3);

                        //------------- DOC - Message header
                        NAD WnadSU = new NAD(UNB.UNA);
                        WnadSU.QualifiantDeLIntervenant = "SU";
                        WnadSU.C082.IdentificationDeLintervenant = _DMarque[activeMarque].IdentificationDuFournisseur;
                        WnadSU.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(WnadSU);

                        NAD WnadSE = new NAD(UNB.UNA);
                        WnadSE.QualifiantDeLIntervenant = "SE";
                        WnadSE.C082.IdentificationDeLintervenant = _DMarque[activeMarque].IdentificationDuFournisseur;
                        WnadSE.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(WnadSE);

                        NAD WnadBY = new NAD(UNB.UNA);
                        WnadBY.QualifiantDeLIntervenant = "BY";
                        WnadBY.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        WnadBY.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(WnadBY);

                        // Written only in this variant, between the parties and the currency, with
                        // the same fixed identifier in every message.
                        CTA WCta = new CTA(UNB.UNA);
                        WCta.FonctionDuCorrespondant = "PD";
                        WCta.C056.IdentificationDuDerviceOuDuDollaborateur = "00606";
                        _UNH.WriteEDIs.Add(WCta);

                        CUX WCux0 = new CUX(UNB.UNA);
                        WCux0.C504_0.QualifiantDeLUtilisationDeLaMonnaie = "2";
                        WCux0.C504_0.Monnaie = "EUR";
                        WCux0.C504_0.QualifiantDeLaMonnaie = "10";
                        _UNH.WriteEDIs.Add(WCux0);

                    }

                    //------------- LOOP1
                    LOC WLoc = new LOC(UNB.UNA);
                    // LOC and DTM 356 are written for every row, so consecutive sales of one store
                    // and day repeat the pair before each LIN.
                    WLoc.QualifiantDuLieuOuEmplacement = "162";
                    WLoc.C517.IdentificationDuLieuOuEmplacement = _DMagasin[activeMagasin].IdentificationDuMagasin; 
                    WLoc.C517.OrganismeResponsableDeLaListeDeCodes = "9";
                    _UNH.WriteEDIs.Add(WLoc);


                    //------------- LOOP 2
                    //Date/heure/période de l'unité commerciale
                    DTM WDtm = new DTM(UNB.UNA);
                    WDtm.C507.QualifiantDeLaDateOuHeureOuPeriode = "356";
                    // Only the day part of the sale timestamp is kept, as yyyyMMdd.
                    WDtm.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(value[0]));
                    WDtm.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                    _UNH.WriteEDIs.Add(WDtm);
                    #endregion

                    // A zero quantity skips the whole detail group and leaves the LOC/DTM pair
                    // without a LIN.
                    if (Quantite != 0)
                    {

                        //---------  Détail Article
                        LIN Wlin = new LIN(UNB.UNA);
                        // Cpt was incremented for this row above, so numbering runs across
                        // messages within the UNB.
                        Wlin.NumeroDeLigne = UNB.Cpt.ToString();
                        Wlin.C212.CodeDeLObjet = Convert.ToString(value[1]).Trim();
                        Wlin.C212.TypeDeCodeDeLObjet = "EN";
                        _UNH.WriteEDIs.Add(Wlin);

                        //------------- LOOP 3
                        //Productions et ventes  références ,
                        // Coder identifiant d'unité de vente 
                        RFF WRff = new RFF(UNB.UNA);
                        WRff.C506.QualifiantDeLaReference = "PQ";
                        // Column 9 is d.no_detvte, so the PQ reference names the sale detail row.
                        WRff.C506.NumeroDeLaReference = Convert.ToString(value[9]);
                        _UNH.WriteEDIs.Add(WRff);


                        //------------- LOOP 5

                        //Valeurs déclarées facturées
                        MOA WMoa = new MOA(UNB.UNA);
                        WMoa.C516.QualifiantDuTypeDeMontantMonetaire = "203";
                        // Keeps the sign of the amount while dividing by the absolute quantity:
                        // Tot_ttc -60, Montremise 0 and Quantite -2 give MOA -30, whereas the NTP
                        // price below gives 30.
                        WMoa.C516.MontantMonetaire = UNB.UNA.StringDecimal((Tot_ttc - Montremise) / Math.Abs(Quantite));
                        _UNH.WriteEDIs.Add(WMoa);

                        //ventes, prix de vente par unité
                        PRI WPri = new PRI(UNB.UNA);
                        WPri.C509.QualifiantDuPrix = "AAA"; // brut - hors taxe
                        // Example: Tot_ttc 120, Montremise 20, pvht 1.2 and Quantite 2 give 100 /
                        // 1.2 / 2 ≈ 41.67.
                        WPri.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(Tot_ttc - Montremise) / pvht / Math.Abs((Convert.ToDecimal(Quantite))));
                        WPri.C509.QualifiantDuTypeDePrix = "RTP";
                        _UNH.WriteEDIs.Add(WPri);

                        // le prix net en devise locale
                        PRI WPri1 = new PRI(UNB.UNA);
                        WPri1.C509.QualifiantDuPrix = "NTP"; // NET
                        // Inside this block Quantite is nonzero, so the division is always taken;
                        // 100 / 2 = 50 in the example above.
                        WPri1.C509.Prix = UNB.UNA.StringDecimal(Quantite != 0 ? Math.Abs(Tot_ttc - Montremise) / Math.Abs((Convert.ToDecimal(Quantite))) : 0);
                        WPri1.C509.QualifiantDuTypeDePrix = "RTP";
                        _UNH.WriteEDIs.Add(WPri1);

                        // remise saisonnière unitaire
                        PRI WPri2 = new PRI(UNB.UNA);
                        WPri2.C509.QualifiantDuPrix = "AAB"; // brut - hors taxe
                        // Column 5, d.pv, is sent as an unsigned total, not per unit; this variant
                        // writes no GRP price.
                        WPri2.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(Tot_HT));
                        WPri2.C509.QualifiantDuTypeDePrix = "RTP";
                        _UNH.WriteEDIs.Add(WPri2);

                        QTY WQty = new QTY(UNB.UNA);
                        WQty.C186.QualifiantDeQuantite = "153";
                        // Sends the signed quantity. For example, -3 gives -3.
                        WQty.C186.Quantite = Quantite.ToString();

                        WQty.C186.QualifiantDeLUniteDeMesure = "PCE";
                        _UNH.WriteEDIs.Add(WQty);

                        // Written for every detail with a fixed identifier, whereas
                        // ExporteurSlsrpt uses the store's Code_X47 when present.
                        NAD WnadX47 = new NAD(UNB.UNA);
                        WnadX47.QualifiantDeLIntervenant = "X47";
                        WnadX47.C082.IdentificationDeLintervenant = "1236";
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
            // Same joins and filters as ExporteurSlsrpt, but no_detvte sits at column 9 ahead of
            // the period bounds; Enregistrement reads 9 as the RFF reference and 10 and 11 as the
            // period, so the SELECT order must match those indices.
            StringBuilder sb = new StringBuilder();
            // MAX over the detail partition yields one code per detail, so DISTINCT collapses the
            // code join's extra rows to one row per detail.
            sb.Append("SELECT DISTINCT d.date_vte, MAX(co.code) OVER (PARTITION BY d.no_detvte), d.pvt, d.taxe1, d.remise, d.pv, d.qt_vte, a.no_magasin, m.no_marque, no_detvte, to_char(min(d.date_vte) OVER (), 'YYYYMMDD'),  to_char(max(d.date_vte) OVER (), 'YYYYMMDD') ");
            sb.Append("FROM detvte AS d ");
            sb.Append("LEFT JOIN ligvte AS l USING(no_ligvte) ");
            sb.Append("LEFT JOIN entvte AS e USING(no_entvte) ");
            sb.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
            sb.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            sb.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            sb.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            sb.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // Restricting the join to EAN codes and repeating co.type in WHERE drops details whose
            // size has no EAN code.
            sb.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", (int)CodeFrontiere.TypeFrontiere.EAN);

            // Quotes are doubled to keep the supplier number inside its SQL literal; null becomes
            // an empty string.
            string noFournisseur = (Convert.ToString(_ParamExportEdi.CronArgsExportEDI.No_Fournisseur) ?? "").Replace("'", "''");
            sb.AppendFormat("WHERE e.caisse >= 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND d.no_critmod IS NOT NULL  and co.type = {3}  AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})", StringSQL.GenerationIN(_Magasin), noFournisseur, StringSQL.GenerationIN(_Marque), (int)CodeFrontiere.TypeFrontiere.EAN);
            
            // OneInsert selects by the sale line's insertion time after _Date; otherwise by sale
            // date over a window of XJouDebut days ending at _Date.
            if (_ParamExportEdi.CronArgsExportEDI.OneInsert)
            {
                sb.AppendFormat("  AND l.t_dateinsert > '{0}' AND d.qt_vte <> 0", StringSQL.FormatSQLDateTime(_Date));
            }
            else
            {
                // With XJouDebut 3 the range runs from three days before _Date through _Date
                // inclusive; {1} is the start bound.
                sb.AppendFormat("  AND d.date_vte >= '{1}' AND d.date_vte <= '{0}' AND d.qt_vte <> 0", StringSQL.FormatSQLDate(_Date), StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));
            }
            // Ordering by date, then store, then brand lets one brand appear in several runs, and
            // each run opens its own UNH in Enregistrement.
            sb.Append(" ORDER BY d.date_vte, a.no_magasin, m.no_marque ");

            return sb.ToString();
        }

        #endregion

    }
}
