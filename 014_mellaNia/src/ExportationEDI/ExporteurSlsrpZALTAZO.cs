/*
 * Builds EDIFACT SLSRPT sales reports from till sales, with one interchange per store
 * identification and sale day. Query returns sale detail lines ordered by date, store, brand and
 * the two parts of n_debit. Enregistrement compares each row with the previous store and date. On
 * a change it opens a new UNB with header, buyer and supplier segments, followed by a LOC/DTM/RFF
 * block carrying the day's passage counts. It then adds LIN, RFF, an optional discount, PRI and
 * QTY for each line. The EvUNB handler prepares each interchange header, NameFile names the file
 * after store and date, and HEntVte collects the sale headers that were read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using PlugIns.PlugIn_Std;

using mellaNia;
using mellaNia.EDI.Block;

namespace mellaNia.ExportationEDI
{
    internal class ExporteurSlsrpZALTAZO : ExportateurEDI
    {
        private const string Groupe = "SLSRPT";

        /// <summary>
        /// Message receiving the current row's segments. It is set on the first row, because the
        /// previous keys start empty.
        /// </summary>
        private UNH _UNH;

        /// <summary>
        /// Maps each sale header number to its store number. The first row of a header fixes the
        /// store.
        /// </summary>
        public Dictionary<long, ExporteurRecadvZALTAZO.InfoReplique> HEntVte = new Dictionary<long, ExporteurRecadvZALTAZO.InfoReplique>();

        public ExporteurSlsrpZALTAZO(ParamExportEdi ParamExportEdi, DateTime? DateTache) : base(ParamExportEdi, DateTache)
        {
            this.EvUNB += new EventHandler<UNBEventArgs>(ExportateurInvrpt_EvUNB);
        }

        /// <summary>
        /// Resets Cpt to 0 so that line numbers restart in each interchange, and stamps the
        /// preparation date and time as yyMMdd and HHmm.
        /// </summary>
        private void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            e.UNB.IdentifiantDeSyntaxe = "UNOC";
            e.UNB.S004.DateDePreparation = string.Format("{0:yyMMdd}", DateTime.Now);
            e.UNB.S004.HeureDePreparation = string.Format("{0:HHmm}", DateTime.Now);

            e.UNB.Cpt = 0;
            // Makes sure a UNG exists, because Enregistrement adds every message to UNGs[0].
            if (e.UNB.UNGs.Count == 0)
            {
                e.UNB.UNGs.Add(new UNG(e.UNB.UNA));
            }
        }

        public override string NameFile(params object[] infos)
        {
            // infos[0] is the store identification and infos[1] is the sale date, formatted
            // yyyyMMdd. For store "S1" this gives "SLSRPT_S1_" followed by the eight-digit date
            // and ".edi".
            return string.Format("SLSRPT_{1}_{0:yyyyMMdd}.edi", ((DateTime)infos[1]), (string)infos[0]);
        }

        protected override void Enregistrement(ProgressTraitment Traitement, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            string OldDate = "";
            string OldMagasinUNB = "";

            foreach (object[] Donnees in ListDonnee)
            {
                Traitement.CancelCheck();

                if (Donnees[0] != null && Donnees[0] is not DBNull)
                {

                    // Column 7 is the article's store number and column 15 the sale header number.
                    string magasin = Convert.ToString(Donnees[7]);
                    long no_entvte = Convert.ToInt64(Donnees[15]);
                    if (!HEntVte.ContainsKey(no_entvte))
                    {
                        HEntVte.Add(no_entvte, new ExporteurRecadvZALTAZO.InfoReplique(no_entvte, Convert.ToInt64(magasin)));
                    }

                    // A change of store identification or of sale day, compared as yyyyMMdd text,
                    // starts a new interchange, and UNB is reassigned to it.
                    if (OldMagasinUNB != _DMagasin[magasin].IdentificationDuMagasin || OldDate != string.Format("{0:yyyyMMdd}", Convert.ToDateTime(Donnees[0])))
                    {
                        UNB = InitEDI();
                        UNBs.Add(UNB);
                        // Clearing OldDate forces the LOC/DTM/RFF block below to be written right
                        // after this header. Within one interchange the date cannot change without
                        // passing through here again, so that block appears exactly once per
                        // interchange.
                        OldDate = "";

                        UNB.infos.Add(_DMagasin[magasin].IdentificationDuMagasin);
                        // Pushed in the order NameFile reads them: store identification, then the
                        // sale date as a DateTime.
                        UNB.infos.Add(Convert.ToDateTime(Donnees[0]));

                        _UNH = new UNH(UNB.UNA);
                        _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                        _UNH.S009.IdentificationTypeDeMessage = Groupe;
                        _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                        _UNH.S009.NumeroDEdition = "96A";
                        _UNH.S009.AgenceDeControle = "UN";
                        _UNH.S009.CodeAttribueParLAssociation = "EAN004";

                        UNB.UNGs[0].UNHs.Add(_UNH);

                        BGM bGM = new BGM(UNB.UNA);
                        bGM.C002.NomDuDocumentOuMessageEnCode = "11";
                        bGM.C002.OrganismeResponsableDeLaListeDeCodes = "";
                        bGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                        _UNH.WriteEDIs.Add(bGM);

                        DTM dTM = new DTM(UNB.UNA);
                        dTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                        dTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", DateTime.Now);
                        dTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(dTM);

                        NAD nAD = new NAD(UNB.UNA);
                        nAD.QualifiantDeLIntervenant = "BY";
                        // The buyer party comes from the configured sender identification, and the
                        // supplier party from the configured recipient.
                        nAD.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        nAD.C082.OrganismeResponsableDeLaListeDeCodes = "91";
                        _UNH.WriteEDIs.Add(nAD);

                        NAD nAD1 = new NAD(UNB.UNA);
                        nAD1.QualifiantDeLIntervenant = "SU";
                        nAD1.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
                        nAD1.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(nAD1);
                    }

                    if (OldDate != string.Format("{0:yyyyMMdd}", Convert.ToDateTime(Donnees[0])))
                    {
                        LOC lOC = new LOC(UNB.UNA);
                        lOC.QualifiantDuLieuOuEmplacement = "150";
                        lOC.C517.IdentificationDuLieuOuEmplacement = _DMagasin[magasin].IdentificationDuMagasin;
                        lOC.C517.OrganismeResponsableDeLaListeDeCodes = "91";
                        _UNH.WriteEDIs.Add(lOC);

                        DTM dTM = new DTM(UNB.UNA);
                        dTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "356";
                        dTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(Donnees[0]));
                        dTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(dTM);

                        RFF rFF = new RFF(UNB.UNA);
                        rFF.C506.QualifiantDeLaReference = "IN";
                        // Columns 10 and 11 are the summed passage counts for the store and day:
                        // sens 0 or 1 for the first, sens 0 or 2 for the second. COALESCE turns a
                        // missing count into 0.
                        rFF.C506.NumeroDeLaReference = Convert.ToString(Donnees[10]);
                        rFF.C506.NumeroDeLaLigne = "1";
                        _UNH.WriteEDIs.Add(rFF);

                        RFF rFF1 = new RFF(UNB.UNA);
                        rFF1.C506.QualifiantDeLaReference = "OUT";
                        rFF1.C506.NumeroDeLaReference = Convert.ToString(Donnees[11]);
                        rFF1.C506.NumeroDeLaLigne = "1";
                        _UNH.WriteEDIs.Add(rFF1);
                    }
                    // Cpt moves before the zero-quantity test, so a skipped row still uses up a
                    // line number.
                    UNB.Cpt++;

                    OldMagasinUNB = _DMagasin[magasin].IdentificationDuMagasin;
                    OldDate = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(Donnees[0]));

                    // Column 2 is the line amount (pvt), 4 the discount, 5 the unit price and 6
                    // the quantity.
                    decimal prixvte = Convert.ToDecimal(Donnees[2]);
                    decimal tva = Convert.ToDecimal(Donnees[3]);
                    decimal remise = Convert.ToDecimal(Donnees[4]);
                    decimal pv = Convert.ToDecimal(Donnees[5]);
                    int qtevte = Convert.ToInt32(Donnees[6]);
                    if(qtevte != 0)
                    {
                        LIN lIN = new LIN(UNB.UNA);
                        lIN.NumeroDeLigne = UNB.Cpt.ToString();
                        lIN.C212.CodeDeLObjet = Convert.ToString(Donnees[1]).Trim();
                        lIN.C212.TypeDeCodeDeLObjet = "EN";
                        _UNH.WriteEDIs.Add(lIN);

                        RFF rFF = new RFF(UNB.UNA);
                        rFF.C506.QualifiantDeLaReference = "PL";
                        // Column 9 is the sale line number.
                        rFF.C506.NumeroDeLaReference = Convert.ToString(Donnees[9]);
                        rFF.C506.NumeroDeLaLigne = "1";
                        _UNH.WriteEDIs.Add(rFF);

                        // A discount is reported when the unit price times the quantity exceeds
                        // the line amount, in absolute terms, or when a discount is present. MOA
                        // 142 is |pv×q| − |pvt| + |remise|. Example: pv 20, q 2, pvt 35, remise 0
                        // gives 40 > 35, so MOA is 5.
                        if ((Math.Abs(pv * qtevte) > Math.Abs(prixvte)) || Math.Abs(remise) != 0)
                        {
                            RFF rFF1 = new RFF(UNB.UNA);
                            rFF1.C506.QualifiantDeLaReference = "PD";
                            rFF1.C506.NumeroDeLaReference = "00001";
                            rFF1.C506.NumeroDeLaLigne = "1";
                            rFF1.C506.NumeroDeVersionDeLaReference = "ZREM";
                            _UNH.WriteEDIs.Add(rFF1);

                            MOA mOA = new MOA(UNB.UNA);
                            mOA.C516.QualifiantDuTypeDeMontantMonetaire = "142";
                            mOA.C516.MontantMonetaire = UNB.UNA.StringDecimal(Math.Abs(pv * qtevte) - Math.Abs(prixvte) + Math.Abs(remise));
                            _UNH.WriteEDIs.Add(mOA);
                        }

                        PRI pRI = new PRI(UNB.UNA);
                        pRI.C509.QualifiantDuPrix = "NTP";
                        // The net price is |pvt| − |remise|. With pvt 35 and remise 3 it is 32.
                        // With the example above it is 35.
                        pRI.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(prixvte) - Math.Abs(remise));
                        pRI.C509.QualifiantDuTypeDePrix = "RTP";
                        _UNH.WriteEDIs.Add(pRI);

                        QTY qTY = new QTY(UNB.UNA);
                        // The sign of the quantity picks the qualifier: 153 for zero or positive,
                        // 61 for negative. The quantity itself is always written without a sign,
                        // so −2 is sent as "61" with "2".
                        if(qtevte >= 0)
                        {
                            qTY.C186.QualifiantDeQuantite = "153";
                        }
                        else
                        {
                            qTY.C186.QualifiantDeQuantite = "61";
                        }
                        qTY.C186.Quantite = Math.Abs(qtevte).ToString();
                        qTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                        _UNH.WriteEDIs.Add(qTY);
                    }                   
                }
            }
        }

        /// <summary>
        /// Builds the SQL that Enregistrement reads by index: 0 is the sale date, 1 the article
        /// code, 2 to 6 the amounts, discount and quantity, 7 the store, 8 the brand, 9 the sale
        /// line, 10 and 11 the passage sums, 12 the detail number, 13 and 14 the parts of n_debit,
        /// and 15 the sale header.
        /// </summary>
        protected override string Query()
        {
            StringBuilder Sl = new StringBuilder();

            // MAX(co.code) per no_detvte reduces the code join to one value per detail. DISTINCT
            // then removes the duplicate rows that the joins produce.
            Sl.Append("SELECT distinct d.date_vte, MAX(co.code) OVER(PARTITION BY d.no_detvte), d.pvt, d.taxe1, d.remise, d.pv, d.qt_vte, a.no_magasin, m.no_marque, d.no_ligvte, COALESCE((SELECT sum(cp1.passage) FROM CompterPassage AS cp1 WHERE cp1.no_magasin = e.no_magasin AND cp1.date = e.date_vte AND (cp1.sens = 0 OR cp1.sens = 1)), 0), COALESCE((SELECT sum(cp2.passage) FROM CompterPassage AS cp2 WHERE cp2.no_magasin = e.no_magasin AND cp2.date = e.date_vte AND (cp2.sens = 0 OR cp2.sens = 2)), 0), no_detvte, n_debit & 16383, n_debit >> 14, e.no_entvte ");

            Sl.Append("FROM detvte AS d ");
            Sl.Append("LEFT JOIN ligvte AS l USING(no_ligvte) ");
            Sl.Append("LEFT JOIN entvte AS e USING(no_entvte) ");
            Sl.Append("LEFT JOIN CompterPassage AS c1 ON(c1.no_magasin = e.no_magasin AND c1.date = e.date_vte and (c1.sens = 0 or c1.sens = 1)) ");
            Sl.Append("LEFT JOIN CompterPassage AS c2 ON(c2.no_magasin = e.no_magasin AND c2.date = e.date_vte and (c2.sens = 0 or c2.sens = 2)) ");
            Sl.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
            Sl.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            Sl.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            Sl.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            Sl.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // Only codes of type 1 are joined, which feeds column 1.
            Sl.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", 1);

            // Keeps closed sales with caisse ≥ 0 and bit 1 of flag clear, items not in quarantine,
            // the configured stores and brands, and brands linked to the configured supplier.
            // Single quotes in the supplier number are doubled.
            Sl.AppendFormat("WHERE e.caisse >= 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND d.no_critmod IS NOT NULL AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2}) AND e.cloture AND d.qt_vte <> 0 AND e.flag & 1 = 0 ", StringSQL.GenerationIN(_Magasin), Convert.ToString((object)_ParamExportEdi.CronArgsExportEDI.No_Fournisseur).Replace("'", "''"), StringSQL.GenerationIN(_Marque));

            // Keeps a sale header only if every header of the same store and day is closed and has
            // bit 1 of flag clear. A day is therefore exported only once all of its headers
            // qualify.
            Sl.AppendFormat(" and no_entvte IN(SELECT unnest(no) FROM (SELECT array_accum(no_entvte) as no FROM entvte as e WHERE e.no_magasin IN({0}) \r\n                                  GROUP BY no_magasin, date_vte\r\n                                  HAVING bool_and(e.flag & 1 = 0) and bool_and(cloture)) as ssssss) ", StringSQL.GenerationIN(_Magasin));

            // Date comes before store so that each store-and-day group stays together for the
            // comparisons in Enregistrement. n_debit is ordered by its low 14 bits (& 16383) and
            // then by the remaining high bits (>> 14).
            Sl.Append("ORDER BY d.date_vte, a.no_magasin, m.no_marque, n_debit & 16383, n_debit >> 14 ");

            return Sl.ToString();
        }
    }
}
