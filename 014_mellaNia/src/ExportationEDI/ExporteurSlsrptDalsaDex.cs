/*
 * Builds an EDIFACT SLSRPT sales report from the sale detail rows that Query selects. The
 * constructor hooks a handler to the base class's EvUNB event. That handler attaches one UNG
 * functional group to the interchange and resets its line counter. Enregistrement walks the rows
 * in date, store and brand order, opening a new UNH message with header segments whenever the
 * brand changes, and appends location, date, price and quantity segments to the current message.
 * _UNG and _UNH carry state from the handler and the header branch into later rows, so _UNG must
 * exist and a message must be open before any line segment is added.
 */
using mellaNia.EDI.Block;
using DalvaFen;
using System;
using System.Collections.Generic;
using TemplateObjet;

namespace mellaNia.ExportationEDI
{
    class ExporteurSlsrptDalsaDex : ExportateurEDI
    {
        /// <summary>
        /// Used both as the UNG group identification and as the UNH message type.
        /// </summary>
        private const string Groupe = "SLSRPT";
       
        /// <summary>
        /// Message being filled; it is replaced each time the brand changes and is read by every
        /// later row.
        /// </summary>
        private UNH _UNH;
        /// <summary>
        /// Group created per interchange in the EvUNB handler; Enregistrement adds each new UNH to
        /// it.
        /// </summary>
        private UNG _UNG;

        public ExporteurSlsrptDalsaDex(ParamExportEdi ParamExportEdi, DateTime? DateTache)
            : base(ParamExportEdi, DateTache)
        {
            EvUNB += ExportateurInvrpt_EvUNB;
        }
        /// <summary>
        /// Fills a fresh UNG with the sender and recipient identifications from the export
        /// parameters (both qualified "14"), the preparation date and time from _Date as yyMMdd and
        /// HHmm, a reference from CalCulNoEdi and the D/96A/EAN004 version, then attaches it to the
        /// interchange.
        /// </summary>
        void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            _UNG = new UNG(e.UNB.UNA);
            _UNG.IdentificationDeGroupeFonctionnel = Groupe;
            _UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            _UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";
            _UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            _UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";
            _UNG.S004.DateDePreparation = string.Format("{0:yyMMdd}", _Date);
            _UNG.S004.HeureDePreparation = string.Format("{0:HHmm}", _Date);
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi();
            _UNG.AgenceDeControle = "UN";
            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";

            e.UNB.UNGs.Add(_UNG);
            // Resetting Cpt makes LIN line numbers start again at 1 for each interchange.
            e.UNB.Cpt = 0;
        }

        /// <summary>
        /// infos is not read; the name is SLSRPT_ followed by the UTC date as yyyyMMdd, an
        /// underscore and the time as HHmmssfff.
        /// </summary>
        public override string NameFile(params object[] infos)
        {
            return string.Format("SLSRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        /// <summary>
        /// Each row is laid out by Query: 0 sale date, 1 size code, 2 pvt, 3 taxe1, 4 remise, 5 pv,
        /// 6 qt_vte, 7 store, 8 brand, 9 sale detail number, and 10 and 11 the first and last sale
        /// dates of the whole result.
        /// </summary>
        protected override void Enregistrement(ProgressTraitment Traitement, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            // Brand of the previous row; it starts empty, so the first dated row opens a message.
            String Marque = "";

            foreach (object[] o in ListDonnee)
            {
                // Called once per row, before any segment for that row is built.
                Traitement.CancelCheck();

                // Rows without a sale date are skipped entirely and take no line number.
                if (o[0] != null && o[0] != DBNull.Value)
                {                  
                    // Cpt counts across all messages of the interchange, so line numbers keep
                    // running when a new message starts.
                    UNB.Cpt++;

                    String entete = Convert.ToString(o[7]);

                    // A brand change starts a new message. Rows are sorted by date first, so a
                    // brand that comes back on a later date or store opens another message with
                    // its own reference.
                    if (Marque != Convert.ToString(o[8]))
                    {
                        Marque = Convert.ToString(o[8]);

                        _UNH = new UNH(UNB.UNA);
                        _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                        _UNH.S009.IdentificationTypeDeMessage = Groupe;
                        _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                        _UNH.S009.NumeroDEdition = "96A";
                        _UNH.S009.AgenceDeControle = "UN";
                        _UNH.S009.CodeAttribueParLAssociation = "EAN004";

                        _UNG.UNHs.Add(_UNH);

                        BGM BGM = new BGM(UNB.UNA);
                        BGM.C002.NomDuDocumentOuMessageEnCode = "73E";
                        BGM.C002.OrganismeResponsableDeLaListeDeCodes = "9";
                        // The BGM document number repeats the UNH reference.
                        BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                        BGM.FonctionDuMessage = "9";

                        _UNH.WriteEDIs.Add(BGM);

                        DTM DTM = new DTM(UNB.UNA);
                        DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                        // The document date uses the local clock at run time, not _Date.
                        DTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", DateTime.Now);
                        DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";

                        _UNH.WriteEDIs.Add(DTM);

                        DTM DTM1 = new DTM(UNB.UNA);
                        DTM1.C507.QualifiantDeLaDateOuHeureOuPeriode = "90";
                        // The period start and end (qualifiers 90 and 91) come from the minimum
                        // and maximum sale dates computed over the whole result, so every message
                        // carries the same period.
                        DTM1.C507.DateOuHeureOuPeriode = o[10].ToString();
                        DTM1.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";

                        _UNH.WriteEDIs.Add(DTM1);

                        DTM DTM2 = new DTM(UNB.UNA);
                        DTM2.C507.QualifiantDeLaDateOuHeureOuPeriode = "91";
                        DTM2.C507.DateOuHeureOuPeriode = o[11].ToString();
                        DTM2.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";

                        _UNH.WriteEDIs.Add(DTM2);

                        NAD NAD = new NAD(UNB.UNA);
                        NAD.QualifiantDeLIntervenant = "SU";
                        // The brand must have an entry in _DMarque; the same supplier
                        // identification is written for both SU and SE.
                        NAD.C082.IdentificationDeLintervenant = _DMarque[Marque].IdentificationDuFournisseur;
                        NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";

                        _UNH.WriteEDIs.Add(NAD);

                        NAD NAD1 = new NAD(UNB.UNA); 
                        NAD1.QualifiantDeLIntervenant = "SE";
                        NAD1.C082.IdentificationDeLintervenant = _DMarque[Marque].IdentificationDuFournisseur;
                        NAD1.C082.OrganismeResponsableDeLaListeDeCodes = "9";

                        _UNH.WriteEDIs.Add(NAD1);

                        NAD NAD2 = new NAD(UNB.UNA);
                        NAD2.QualifiantDeLIntervenant = "BY";
                        // The buyer identification is the sender identification also used in the
                        // UNG.
                        NAD2.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        NAD2.C082.OrganismeResponsableDeLaListeDeCodes = "9";

                        _UNH.WriteEDIs.Add(NAD2);

                        CTA CTA = new CTA(UNB.UNA);
                        CTA.FonctionDuCorrespondant = "PD";
                        CTA.C056.IdentificationDuDerviceOuDuDollaborateur = "00606";

                        _UNH.WriteEDIs.Add(CTA);
                        CUX CUX = new CUX(UNB.UNA);
                        CUX.C504_0.QualifiantDeLUtilisationDeLaMonnaie = "2";
                        CUX.C504_0.Monnaie = "EUR";
                        CUX.C504_0.QualifiantDeLaMonnaie = "10";

                        _UNH.WriteEDIs.Add(CUX);
                    }

                    // LOC and DTM 356 are written for every row, even for consecutive rows with
                    // the same store and day.
                    LOC LOC = new LOC(UNB.UNA);
                    LOC.QualifiantDuLieuOuEmplacement = "162";
                    // The store number in column 7 must have an entry in _DMagasin.
                    LOC.C517.IdentificationDuLieuOuEmplacement = _DMagasin[entete].IdentificationDuMagasin;
                    LOC.C517.OrganismeResponsableDeLaListeDeCodes = "9";

                    _UNH.WriteEDIs.Add(LOC);

                    DTM DTM5 = new DTM(UNB.UNA);
                    DTM5.C507.QualifiantDeLaDateOuHeureOuPeriode = "356";
                    DTM5.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(o[0]));
                    DTM5.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";

                    _UNH.WriteEDIs.Add(DTM5);

                    decimal pvt = Convert.ToDecimal(o[2]);
                    decimal taxe1 = Convert.ToDecimal(o[3]);
                    // A zero tax factor is replaced by 1 so that the net price division below
                    // never divides by zero.
                    if (taxe1 == 0)
                        taxe1 = 1;
                    decimal remise = Convert.ToDecimal(o[4]);
                    decimal pv = Convert.ToDecimal(o[5]);
                    int qt_vte = Convert.ToInt32(o[6]);

                    // A row with qt_vte zero would keep only its LOC and DTM, but the query
                    // already excludes such rows.
                    if (qt_vte != 0)
                    {
                        LIN LIN = new LIN(UNB.UNA);
                        LIN.NumeroDeLigne = UNB.Cpt.ToString();
                        LIN.C212.CodeDeLObjet = Convert.ToString(o[1]).Trim();
                        LIN.C212.TypeDeCodeDeLObjet = "EN";

                        _UNH.WriteEDIs.Add(LIN);
                        RFF RFF = new RFF(UNB.UNA);
                        RFF.C506.QualifiantDeLaReference = "PQ";
                        // The PQ reference carries the sale detail number from column 9.
                        RFF.C506.NumeroDeLaReference = Convert.ToString(o[9]);

                        _UNH.WriteEDIs.Add(RFF);

                        MOA MOA = new MOA(UNB.UNA);
                        MOA.C516.QualifiantDuTypeDeMontantMonetaire = "203";
                        // The unit amount keeps the sign of pvt - remise and is divided by the
                        // absolute quantity. For example, pvt 120, remise 20 and qt_vte 2 give 50.
                        MOA.C516.MontantMonetaire = UNB.UNA.StringDecimal((pvt - remise) / (qt_vte != 0 ? Math.Abs(qt_vte) : 1));

                        _UNH.WriteEDIs.Add(MOA);

                        PRI PRI = new PRI(UNB.UNA);
                        PRI.C509.QualifiantDuPrix = "AAA";
                        // This is the same amount made absolute and divided by taxe1. With the
                        // values above and taxe1 1.2, it is 100 / 1.2 / 2 ≈ 41.67 before
                        // StringDecimal formats it.
                        PRI.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(pvt - remise) / taxe1 / (qt_vte != 0 ? Math.Abs(qt_vte) : 1));
                        PRI.C509.QualifiantDuTypeDePrix = "RTP";

                        _UNH.WriteEDIs.Add(PRI);

                        PRI PRI2 = new PRI(UNB.UNA);
                        PRI2.C509.QualifiantDuPrix = "NTP";
                        // NTP is the absolute unit amount before the tax division, 50 in the
                        // example above.
                        PRI2.C509.Prix = UNB.UNA.StringDecimal(qt_vte != 0 ? Math.Abs(pvt - remise) / (qt_vte != 0 ? Math.Abs(qt_vte) : 1) : 0);
                        PRI2.C509.QualifiantDuTypeDePrix = "RTP";

                        _UNH.WriteEDIs.Add(PRI2);

                        PRI PRI3 = new PRI(UNB.UNA);
                        PRI3.C509.QualifiantDuPrix = "AAB";
                        // AAB is the absolute value of pv as read, not divided by the quantity.
                        PRI3.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(pv));
                        PRI3.C509.QualifiantDuTypeDePrix = "RTP";

                        _UNH.WriteEDIs.Add(PRI3);

                        QTY QTY = new QTY(UNB.UNA);
                        QTY.C186.QualifiantDeQuantite = "153";
                        // Sends the signed quantity. For example, qt_vte -3 gives -3.
                        QTY.C186.Quantite = qt_vte.ToString();
                        QTY.C186.QualifiantDeLUniteDeMesure = "PCE";

                        _UNH.WriteEDIs.Add(QTY);

                        NAD NAD5 = new NAD(UNB.UNA);
                        NAD5.QualifiantDeLIntervenant = "X47";
                        // A fixed identification under the ZZZ code list, identical on every line.
                        NAD5.C082.IdentificationDeLintervenant = "1236";
                        NAD5.C082.OrganismeResponsableDeLaListeDeCodes = "ZZZ";

                        _UNH.WriteEDIs.Add(NAD5);
                    }
                }
            }
        }

        protected override string Query()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // MAX(co.code) over each sale detail keeps a single size code per detail. The
            // unpartitioned min/max windows put the same period bounds on every row, and DISTINCT
            // collapses duplicate join rows.
            sb.Append("SELECT DISTINCT d.date_vte, MAX(co.code) OVER (PARTITION BY d.no_detvte), d.pvt, d.taxe1, d.remise, d.pv, d.qt_vte, a.no_magasin, m.no_marque, no_detvte, to_char(min(d.date_vte) OVER (), 'YYYYMMDD'),  to_char(max(d.date_vte) OVER (), 'YYYYMMDD') ");
            sb.Append("FROM detvte AS d ");
            sb.Append("LEFT JOIN ligvte AS l USING(no_ligvte) ");
            sb.Append("LEFT JOIN entvte AS e USING(no_entvte) ");
            sb.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
            sb.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            sb.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            sb.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            sb.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // Only size-type codes are joined; the matching co.type test in WHERE also drops
            // details that have no such code.
            sb.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", (int)CodeType.Taille);

            // The store and brand lists come from _Magasin and _Marque. The supplier number is
            // written as a quoted literal, with any single quotes doubled.
            sb.AppendFormat("WHERE e.caisse >= 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND d.no_critmod IS NOT NULL  and co.type = {3}  AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})",
                StringSQL.GenerationIN(_Magasin),
                (Convert.ToString(_ParamExportEdi.CronArgsExportEDI.No_Fournisseur) ?? "").Replace("'", "''"), StringSQL.GenerationIN(_Marque), (int)CodeType.Taille);
            // OneInsert selects lines inserted after _Date instead of a day window; both branches
            // exclude zero quantities.
            if (_ParamExportEdi.CronArgsExportEDI.OneInsert == true)
            {
                sb.AppendFormat("  AND l.t_dateinsert > '{0}' AND d.qt_vte <> 0", StringSQL.FormatSQLDateTime(_Date));
            }
            else
            {
                // The window runs from XJouDebut days before _Date up to _Date; with XJouDebut 7,
                // the lower bound is seven days before _Date.
                sb.AppendFormat("  AND d.date_vte >= '{1}' AND d.date_vte <= '{0}' AND d.qt_vte <> 0", StringSQL.FormatSQLDate(_Date), StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));
            }
            // Enregistrement relies on this order to group rows into messages.
            sb.Append(" ORDER BY d.date_vte, a.no_magasin, m.no_marque ");

            return sb.ToString();
        }
    }
}
