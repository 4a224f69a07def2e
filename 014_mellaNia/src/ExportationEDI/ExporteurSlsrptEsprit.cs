/*
 * Builds an EDIFACT SLSRPT sales report in which each message covers one supplier identification.
 * The EvUNB handler forces out the UNA, sets UNOC syntax version 2 and the current preparation
 * time on the interchange, resets its line counter, and adds a default UNG only when none exists.
 * Enregistrement walks the rows from Query in date, store and brand order. It opens a UNH with
 * header segments whenever the brand's supplier identification changes, emits a LOC and sale-date
 * DTM when the store or day changes, and writes a LIN with two prices and a signed quantity for
 * every dated row.
 */
using mellaNia.EDI.Block;
using DalvaFen;
using System;
using System.Collections.Generic;
using TemplateObjet;

namespace mellaNia.ExportationEDI
{
    class ExporteurSlsrptEsprit : ExportateurEDI
    {
        /// <summary>
        /// Used both as the message type in every UNH.
        /// </summary>
        private const string Groupe = "SLSRPT";

        /// <summary>
        /// Current message; the LIN, PRI and QTY segments of later rows go into it until the
        /// supplier identification changes.
        /// </summary>
        private UNH _UNH;
        /// <summary>
        /// Only assigned when the interchange has no group yet; otherwise it keeps whatever
        /// instance it held before.
        /// </summary>
        private UNG _UNG;

        public ExporteurSlsrptEsprit(ParamExportEdi ParamExportEdi, DateTime? DateTache)
            :base(ParamExportEdi, DateTache)
        {
            EvUNB += ExportateurInvrpt_EvUNB;
        }
        void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            // The interchange date and time come from the local clock, not from _Date.
            e.UNB.UNA.ForceWrite();
            e.UNB.IdentifiantDeSyntaxe = "UNOC";
            e.UNB.NumeroDeLaVersion = "2";

            e.UNB.S004.DateDePreparation = string.Format("{0:yyMMdd}", DateTime.Now);
            e.UNB.S004.HeureDePreparation = string.Format("{0:HHmm}", DateTime.Now);
            // Line numbers start again at 1 for each interchange.
            e.UNB.Cpt = 0;

            // The new UNG keeps its default field values.
            if (e.UNB.UNGs.Count == 0)
            {
                _UNG = new UNG(e.UNB.UNA);

                e.UNB.UNGs.Add(_UNG);
            }
        }

        /// <summary>
        /// infos is ignored; the name is SLSRPT_ followed by the UTC date as yyyyMMdd and the time
        /// as HHmmssfff.
        /// </summary>
        public override string NameFile(params object[] infos)
        {
            return string.Format("SLSRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        protected override void Enregistrement(ProgressTraitment Traitement, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            // These hold values from the previous dated row; Identifiant starts empty, so the
            // first dated row opens a message.
            String NoMarque = "";
            String DateD = "";
            String NoMagasin = "";
            String Identifiant = "";

            foreach (object[] o in ListDonnee)
            {
                Traitement.CancelCheck();

                // Undated rows are skipped and take no line number.
                if (o[0] != null && o[0] != DBNull.Value)
                {
                    UNB.Cpt++;
                    String entete = Convert.ToString(o[7]);
                    // The brand in column 8 must exist in _DMarque, and the store in column 7 must
                    // exist in _DMagasin.
                    String noMarqueIdentifiant = _DMarque[Convert.ToString(o[8])].IdentificationDuFournisseur;
                        
                    // Grouping is on the supplier identification, not the brand number, so
                    // consecutive brands mapped to the same identification stay in one message.
                    if (Identifiant != noMarqueIdentifiant)
                    {
                        Identifiant = noMarqueIdentifiant;
                        NoMarque = Convert.ToString(o[8]);
                        NoMagasin = "";
                        DateD = "";

                        _UNH = new UNH(UNB.UNA);
                        _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                        _UNH.S009.IdentificationTypeDeMessage = Groupe;
                        _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                        _UNH.S009.NumeroDEdition = "96A";
                        _UNH.S009.AgenceDeControle = "UN";
                        _UNH.S009.CodeAttribueParLAssociation = "EAN004";

                        _UNG.UNHs.Add(_UNH);
                        //Block
                        BGM BGMs = new BGM(UNB.UNA);
                        // The BGM uses document code 11 with an empty code-list agency and no
                        // message function.
                        BGMs.C002.NomDuDocumentOuMessageEnCode = "11";
                        BGMs.C002.OrganismeResponsableDeLaListeDeCodes = "";
                        BGMs.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                        _UNH.WriteEDIs.Add(BGMs);

                        DTM DTM = new DTM(UNB.UNA);
                        DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                        DTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", DateTime.Now);
                        DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTM);

                        DTM DTM1 = new DTM(UNB.UNA);//DTM+090:20160105:102
                        DTM1.C507.QualifiantDeLaDateOuHeureOuPeriode = "90";
                        // The period bounds 90 and 91 come from columns 9 and 10, the minimum and
                        // maximum sale dates over the whole result, so each message carries the
                        // same period.
                        DTM1.C507.DateOuHeureOuPeriode = o[9].ToString();
                        DTM1.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTM1);

                        DTM DTM2 = new DTM(UNB.UNA);//DTM+091:20160105:102
                        DTM2.C507.QualifiantDeLaDateOuHeureOuPeriode = "91";
                        DTM2.C507.DateOuHeureOuPeriode = o[10].ToString();
                        DTM2.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTM2);
                            
                        NAD NAD1 = new NAD(UNB.UNA);
                        NAD1.QualifiantDeLIntervenant = "SU";
                        // NoMarque was just set from this row, so this is the same identification
                        // held in Identifiant.
                        NAD1.C082.IdentificationDeLintervenant = _DMarque[NoMarque].IdentificationDuFournisseur;
                        NAD1.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NAD1);

                        NAD NAD2 = new NAD(UNB.UNA);
                        NAD2.QualifiantDeLIntervenant = "BY";
                        // The buyer is the sender identification from the export parameters.
                        NAD2.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        NAD2.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NAD2);
                        CUX CUX = new CUX(UNB.UNA);
                        CUX.C504_0.QualifiantDeLUtilisationDeLaMonnaie = "2";
                        CUX.C504_0.Monnaie = "EUR";
                        CUX.C504_0.QualifiantDeLaMonnaie = "10";
                        _UNH.WriteEDIs.Add(CUX);
                    }
                        
                    // A LOC+DTM pair is emitted only when the store or the sale day (compared as
                    // yyyyMMdd) differs from the previous row. The following LIN lines inherit
                    // that location and date. This state is reset when a new message starts, so
                    // every message opens with a LOC/DTM of its own.
                    if (NoMagasin != _DMagasin[entete].IdentificationDuMagasin || DateD != string.Format("{0:yyyyMMdd}", Convert.ToDateTime(o[0])))
                    {
                        LOC LOC = new LOC(UNB.UNA);
                        LOC.QualifiantDuLieuOuEmplacement = "150";
                        LOC.C517.IdentificationDuLieuOuEmplacement = _DMagasin[entete].IdentificationDuMagasin;
                        LOC.C517.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(LOC);

                        DTM DTM5 = new DTM(UNB.UNA);
                        DTM5.C507.QualifiantDeLaDateOuHeureOuPeriode = "356";
                        DTM5.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(o[0]));
                        DTM5.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTM5);
                    }

                    // Updated on every row, after the check above, so the next comparison looks at
                    // the immediately preceding dated row.
                    NoMagasin = _DMagasin[entete].IdentificationDuMagasin;
                    DateD = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(o[0]));

                    LIN LIN = new LIN(UNB.UNA);
                    // Cpt runs across all messages of the interchange, so line numbers do not
                    // restart with a new message.
                    LIN.NumeroDeLigne = UNB.Cpt.ToString();
                    LIN.C212.CodeDeLObjet = Convert.ToString(o[1]).Trim();
                    LIN.C212.TypeDeCodeDeLObjet = "EN";
                    _UNH.WriteEDIs.Add(LIN);

                    decimal pvt = Convert.ToDecimal(o[2]);
                    decimal taxe1 = Convert.ToDecimal(o[3]);
                    // A zero tax factor becomes 1 to keep the division below defined.
                    if (taxe1 == 0)
                        taxe1 = 1;
                    decimal remise = Convert.ToDecimal(o[4]);
                    decimal pv = Convert.ToDecimal(o[5]);
                    int qt_vte = Convert.ToInt32(o[6]);

                    PRI PRI = new PRI(UNB.UNA);
                    PRI.C509.QualifiantDuPrix = "AAA";
                    // There is no zero guard on the quantity; this relies on the query's qt_vte <>
                    // 0 filter, since decimal division by zero throws. For example, pvt 120,
                    // remise 20, taxe1 1.2 and qt_vte -2 give 100 / 1.2 / 2 ≈ 41.67.
                    PRI.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(pvt - remise) / taxe1 / Math.Abs(qt_vte));
                    PRI.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRI);

                    PRI PRI2 = new PRI(UNB.UNA);
                    PRI2.C509.QualifiantDuPrix = "NTP";
                    // The same example gives 50; both prices are positive whatever the sign of the
                    // sale.
                    PRI2.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(pvt - remise) / Math.Abs(qt_vte));
                    PRI2.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRI2);

                    QTY QTY = new QTY(UNB.UNA);
                    QTY.C186.QualifiantDeQuantite = "160";
                    // The quantity keeps its sign, so -2 is sent as -2 under qualifier 160.
                    QTY.C186.Quantite = qt_vte.ToString();
                    QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                    _UNH.WriteEDIs.Add(QTY);
                }
            }
        }

        protected override string Query()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Columns: 0 sale date, 1 size code (the maximum per sale detail, so one row per
            // detail), 2 pvt, 3 taxe1, 4 remise, 5 pv, 6 qt_vte, 7 store, 8 brand, 9/10 min/max
            // sale date over the whole result, 11 sale detail number (keeps details apart under
            // DISTINCT). Enregistrement reads them by these positions.
            sb.Append("SELECT DISTINCT d.date_vte, MAX(co.code) OVER (PARTITION BY d.no_detvte), d.pvt, d.taxe1, d.remise, d.pv, d.qt_vte, a.no_magasin, m.no_marque, to_char(min(d.date_vte) OVER (), 'YYYYMMDD'),  to_char(max(d.date_vte) OVER (), 'YYYYMMDD'), d.no_detvte ");
            sb.Append("FROM detvte AS d ");
            sb.Append("LEFT JOIN ligvte AS l USING(no_ligvte) ");
            sb.Append("LEFT JOIN entvte AS e USING(no_entvte) ");
            sb.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
            sb.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            sb.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            sb.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            sb.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            sb.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", (int)CodeType.Taille);
            // Keeps rows with e.caisse not negative, brand and model not in quarantine, a
            // size-type code, the selected stores and brands, and the configured supplier, written
            // as a literal with single quotes doubled.
            sb.AppendFormat("WHERE e.caisse >= 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND d.no_critmod IS NOT NULL and co.type = {3} AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})",
                StringSQL.GenerationIN(_Magasin),
                (Convert.ToString(_ParamExportEdi.CronArgsExportEDI.No_Fournisseur) ?? "").Replace("'", "''"), StringSQL.GenerationIN(_Marque), (int)CodeType.Taille);
            // OneInsert selects lines inserted after _Date; otherwise the rows fall in a window
            // from XJouDebut days before _Date up to _Date. Both branches exclude zero quantities.
            if (_ParamExportEdi.CronArgsExportEDI.OneInsert == true)
            {
                sb.AppendFormat("  AND l.t_dateinsert > '{0}' AND d.qt_vte <> 0", StringSQL.FormatSQLDateTime(_Date));
            }
            else
            {
                sb.AppendFormat("  AND d.date_vte >= '{1}' AND d.date_vte <= '{0}' AND d.qt_vte <> 0", StringSQL.FormatSQLDate(_Date), StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));
            }
            // The store and day change detection in Enregistrement depends on this order.
            sb.Append(" ORDER BY d.date_vte, a.no_magasin, m.no_marque ");

            return sb.ToString();
        }
    }
}
