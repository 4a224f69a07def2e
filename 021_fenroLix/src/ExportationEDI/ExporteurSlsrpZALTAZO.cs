/*
 * Turns the sale-detail rows that Query selects into SLSRPT EDI interchanges, with one interchange
 * per shop and sale day. Enregistrement walks the rows in the order Query returns them and starts
 * a new interchange whenever the shop or the date changes. Each interchange holds a single
 * message. The shop identifier and the day are stored in UNB.infos, and NameFile reads them back
 * to build the file name. While it runs, every sale header met is recorded in HEntVte with its
 * shop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using logger;
using fenroLix.EDI.Block;
using fenroLix.ExportationEDI;
using RepGestionBase;

namespace fenroLix.ExportationEDI;

/// <summary>
/// /Export ref
/// </summary>
internal class ExporteurSlsrpZALTAZO : ExportateurEDI
{
    #region Fichier Bloc EDI

    /// <summary>
    /// Serves as both the message type written into each UNH and the prefix of every file name.
    /// </summary>
    private const string Groupe = "SLSRPT";

    /// <summary>
    /// Holds the message currently being filled. Enregistrement replaces it at each new
    /// interchange, and every later segment of that shop and day is appended to it.
    /// </summary>
    private UNH _UNH;

    #endregion

    #region Fichier plat

    /// <summary>
    /// Each sale header number from column 15 is stored once with its shop number. Repeated headers
    /// are skipped, and entries from earlier calls are kept.
    /// </summary>
    public Dictionary<long, ExporteurRecadvZALTAZO.InfoReplique> HEntVte =
        new Dictionary<long, ExporteurRecadvZALTAZO.InfoReplique>();

    #endregion

    public ExporteurSlsrpZALTAZO(ParamExportEdi ParamExportEdi, DateTime? DateTache)
        : base(ParamExportEdi, DateTache)
    {
        // The handler is subscribed once per instance, so every interchange header goes through
        // ExportateurInvrpt_EvUNB.
        EvUNB += ExportateurInvrpt_EvUNB;
    }


    /// <summary>
    /// Resets the line counter to 0 so LIN numbers restart in each interchange. It also creates a
    /// UNG when the list is empty, because Enregistrement always adds messages to UNGs[0].
    /// </summary>
    void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
    {
        e.UNB.IdentifiantDeSyntaxe = "UNOC";
        e.UNB.S004.DateDePreparation = $"{DateTime.Now:yyMMdd}";
        e.UNB.S004.HeureDePreparation = $"{DateTime.Now:HHmm}";
        e.UNB.Cpt = 0;

        if (e.UNB.UNGs.Count == 0)
        {
            e.UNB.UNGs.Add(new UNG(e.UNB.UNA));
        }
    }

    /// <summary>
    /// infos[0] must be a string and infos[1] a DateTime, in that order, which matches what
    /// Enregistrement adds to UNB.infos. The result has the form
    /// SLSRPT_&lt;shop&gt;_&lt;yyyyMMdd&gt;.edi.
    /// </summary>
    public override string NameFile(params object[] infos) =>
        $"{Groupe}_{(string)infos[0]}_{(DateTime)infos[1]:yyyyMMdd}.edi";

    /// <summary>
    /// Rows must arrive grouped by date and then by shop, which the ORDER BY in Query provides.
    /// Otherwise the same shop and day would be split over several interchanges. Column positions
    /// follow the SELECT list in Query.
    /// </summary>
    protected override void Enregistrement(ContexteMetier ContexteMetier, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
    {
        var dernierDate = "";
        var dernierMagasin = "";

        foreach (var record in ListDonnee)
        {
            ContexteMetier.ProgressTraitment.CancelCheck();

            // Rows without a sale date are skipped completely: they add no line, no counter step
            // and no HEntVte entry.
            if (record[0] != null && record[0] != DBNull.Value)
            {
                var noMagasin = Convert.ToInt64(record[7]);
                var noEntVte = Convert.ToInt64(record[15]);

                if (!HEntVte.ContainsKey(noEntVte))
                    HEntVte.Add(noEntVte, new ExporteurRecadvZALTAZO.InfoReplique(noEntVte, Convert.ToInt64(noMagasin)));

                // Both tests compare strings: the shop identifier, and the date reduced to
                // yyyyMMdd, so rows with different times on the same day stay together.
                if (dernierMagasin != _DMagasin[noMagasin].IdentificationDuMagasin || dernierDate != $"{Convert.ToDateTime(record[0]):yyyyMMdd}")
                {
                    UNB = InitEDI(ContexteMetier);
                    UNBs.Add(UNB);

                    // Clearing the last date makes the LOC, DTM and RFF block below run for this
                    // new interchange.
                    dernierDate = "";

                    // The order of these two values is the one NameFile expects.
                    UNB.infos.Add(_DMagasin[noMagasin].IdentificationDuMagasin);
                    UNB.infos.Add(Convert.ToDateTime(record[0]));

                    _UNH = new UNH(UNB.UNA);
                    _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi(ContexteMetier);
                    _UNH.S009.IdentificationTypeDeMessage = Groupe;
                    _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                    _UNH.S009.NumeroDEdition = "96A";
                    _UNH.S009.AgenceDeControle = "UN";
                    _UNH.S009.CodeAttribueParLAssociation = "EAN004";
                    UNB.UNGs[0].UNHs.Add(_UNH);

                    BGM bgm = new BGM(UNB.UNA);
                    bgm.C002.NomDuDocumentOuMessageEnCode = "11";
                    bgm.C002.OrganismeResponsableDeLaListeDeCodes = "";
                    bgm.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                    _UNH.WriteEDIs.Add(bgm);

                    DTM dtm = new DTM(UNB.UNA);
                    dtm.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                    dtm.C507.DateOuHeureOuPeriode = $"{DateTime.Now:yyyyMMdd}";
                    dtm.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                    _UNH.WriteEDIs.Add(dtm);

                    NAD nad = new NAD(UNB.UNA);
                    nad.QualifiantDeLIntervenant = "BY";
                    nad.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                    nad.C082.OrganismeResponsableDeLaListeDeCodes = "91";
                    _UNH.WriteEDIs.Add(nad);

                    NAD nad2 = new NAD(UNB.UNA);
                    nad2.QualifiantDeLIntervenant = "SU";
                    nad2.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
                    nad2.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                    _UNH.WriteEDIs.Add(nad2);
                }

                // This block runs exactly once per interchange, right after it is created. A date
                // change always passes through the branch above first.
                if (dernierDate != $"{Convert.ToDateTime(record[0]):yyyyMMdd}")
                {
                    LOC loc = new LOC(UNB.UNA);
                    loc.QualifiantDuLieuOuEmplacement = "150";
                    loc.C517.IdentificationDuLieuOuEmplacement = _DMagasin[noMagasin].IdentificationDuMagasin;
                    loc.C517.OrganismeResponsableDeLaListeDeCodes = "91";
                    _UNH.WriteEDIs.Add(loc);

                    DTM dtm = new DTM(UNB.UNA);
                    dtm.C507.QualifiantDeLaDateOuHeureOuPeriode = "356";
                    dtm.C507.DateOuHeureOuPeriode = $"{Convert.ToDateTime(record[0]):yyyyMMdd}";
                    dtm.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                    _UNH.WriteEDIs.Add(dtm);

                    // Columns 10 and 11 hold the visitor counts summed in Query, with COALESCE
                    // giving 0 when a shop has no count for that day.
                    RFF rff = new RFF(UNB.UNA);
                    rff.C506.QualifiantDeLaReference = "IN";
                    rff.C506.NumeroDeLaReference = Convert.ToString(record[10]);
                    rff.C506.NumeroDeLaLigne = "1";
                    _UNH.WriteEDIs.Add(rff);

                    rff = new RFF(UNB.UNA);
                    rff.C506.QualifiantDeLaReference = "OUT";
                    rff.C506.NumeroDeLaReference = Convert.ToString(record[11]);
                    rff.C506.NumeroDeLaLigne = "1";
                    _UNH.WriteEDIs.Add(rff);
                }

                // The counter steps for every dated row, including rows whose quantity turns out
                // to be 0, so it numbers LIN lines within the interchange.
                UNB.Cpt++;

                dernierMagasin = _DMagasin[noMagasin].IdentificationDuMagasin;
                dernierDate = $"{Convert.ToDateTime(record[0]):yyyyMMdd}";

                var prixPV = Convert.ToDecimal(record[2]);
                var sensCodeBarre = Convert.ToDecimal(record[3]) == 0;
                var prixPVR = Convert.ToDecimal(record[4]);
                var pv = Convert.ToDecimal(record[5]);
                var qt = Convert.ToInt32(record[6]);

                // A zero quantity writes no line at all, although the counter has already moved
                // on.
                if (qt != 0)
                {
                    LIN lin = new LIN(UNB.UNA);
                    lin.NumeroDeLigne = UNB.Cpt.ToString();
                    lin.C212.CodeDeLObjet = Convert.ToString(record[1])?.Trim();
                    lin.C212.TypeDeCodeDeLObjet = "EN";
                    _UNH.WriteEDIs.Add(lin);

                    RFF rff = new RFF(UNB.UNA);
                    rff.C506.QualifiantDeLaReference = "PL";
                    rff.C506.NumeroDeLaReference = Convert.ToString(record[9]);
                    rff.C506.NumeroDeLaLigne = "1";
                    _UNH.WriteEDIs.Add(rff);

                    // The discount block is written when the unit price times the quantity exceeds
                    // the line total, or when a discount is present. For example, pv 10, qt 3, pvt
                    // 25 and remise 2 give 30 > 25, so MOA = 30 - 25 + 2 = 7.
                    if (Math.Abs(pv * qt) > Math.Abs(prixPV) || Math.Abs(prixPVR) != 0)
                    {
                        rff = new RFF(UNB.UNA);
                        rff.C506.QualifiantDeLaReference = "PD";
                        rff.C506.NumeroDeLaReference = "00001";
                        rff.C506.NumeroDeLaLigne = "1";
                        rff.C506.NumeroDeVersionDeLaReference = "ZREM";
                        _UNH.WriteEDIs.Add(rff);

                        MOA moa = new MOA(UNB.UNA);
                        moa.C516.QualifiantDuTypeDeMontantMonetaire = "142";
                        moa.C516.MontantMonetaire = UNB.UNA.StringDecimal(Math.Abs(pv * qt) - Math.Abs(prixPV) +
                                                                          Math.Abs(prixPVR));
                        _UNH.WriteEDIs.Add(moa);
                    }

                    PRI pri = new PRI(UNB.UNA);
                    pri.C509.QualifiantDuPrix = "NTP";
                    // The net price is the line total minus the discount, in absolute values. With
                    // the same numbers, 25 - 2 = 23.
                    pri.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(prixPV) - Math.Abs(prixPVR));
                    pri.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(pri);

                    var qty = new QTY(UNB.UNA);
                    // Returns, which have a negative quantity, get a different qualifier. The
                    // quantity itself is always written without its sign.
                    if (qt >= 0)
                        qty.C186.QualifiantDeQuantite = "153";
                    else
                        qty.C186.QualifiantDeQuantite = "61";
                    qty.C186.Quantite = Math.Abs(qt).ToString();
                    qty.C186.QualifiantDeLUniteDeMesure = "PCE";
                    _UNH.WriteEDIs.Add(qty);
                }
            }
        }
    }

    /// <summary>
    /// Columns by index: 0 date, 1 code, 2 pvt, 3 taxe1, 4 remise, 5 pv, 6 qt_vte, 7 shop, 8 brand,
    /// 9 no_ligvte, 10 and 11 visitor sums, 12 no_detvte, 13 and 14 the two parts of n_debit, 15
    /// no_entvte.
    /// </summary>
    protected override string Query()
    {
        StringBuilder query = new StringBuilder();
        // The interpolated {1} places below insert a literal 1. n_debit is split into its low 14
        // bits (& 16383) and the bits above them (>> 14).
        query.Append("SELECT distinct d.date_vte, MAX(co.code) OVER(PARTITION BY d.no_detvte), d.pvt, d.taxe1, d.remise, d.pv, d.qt_vte, a.no_magasin, m.no_marque, d.no_ligvte, COALESCE((SELECT sum(cp1.passage) FROM CompterPassage AS cp1 WHERE cp1.no_magasin = e.no_magasin AND cp1.date = e.date_vte AND (cp1.sens = 0 OR cp1.sens = 1)), 0), COALESCE((SELECT sum(cp2.passage) FROM CompterPassage AS cp2 WHERE cp2.no_magasin = e.no_magasin AND cp2.date = e.date_vte AND (cp2.sens = 0 OR cp2.sens = 2)), 0), no_detvte, " +
                     "n_debit & 16383, n_debit >> 14, e.no_entvte ");
        query.Append("FROM detvte AS d ");
        query.Append("LEFT JOIN ligvte AS l USING(no_ligvte) ");
        query.Append("LEFT JOIN entvte AS e USING(no_entvte) ");
        query.Append("LEFT JOIN CompterPassage AS c1 ON(c1.no_magasin = e.no_magasin AND c1.date = e.date_vte and (c1.sens = 0 or c1.sens = 1)) ");
        query.Append("LEFT JOIN CompterPassage AS c2 ON(c2.no_magasin = e.no_magasin AND c2.date = e.date_vte and (c2.sens = 0 or c2.sens = 2)) ");
        query.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
        query.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
        query.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
        query.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
        query.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
        query.Append($"LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{1}') ");
        query.Append($"WHERE e.caisse >= 0 and  m.quarantaine = 0 AND c.quarantaine = 0 AND d.no_critmod IS NOT NULL AND a.no_magasin IN({DalvaFen.StringSQL.GenerationIN(_Magasin)}) AND lfm.no_fournisseur = '{Convert.ToString(_ParamExportEdi.CronArgsExportEDI.No_Fournisseur)?.Replace("'", "''")}' AND m.no_marque  IN({DalvaFen.StringSQL.GenerationIN(_Marque)}) AND e.cloture AND d.qt_vte <> 0 AND e.flag & {1} = 0 ");
        // The subquery keeps only sale headers whose whole shop-and-day group is closed and has
        // flag bit 1 clear. A single open or flagged header therefore excludes that whole day for
        // that shop.
        query.Append($" and no_entvte IN(SELECT unnest(no) FROM (SELECT array_accum(no_entvte) as no FROM entvte as e WHERE e.no_magasin IN({DalvaFen.StringSQL.GenerationIN(_Magasin)}) \r\n                                  GROUP BY no_magasin, date_vte\r\n                                  HAVING bool_and(e.flag & {1} = 0) and bool_and(cloture)) as ssssss) ");
        // Sorting by date and then shop gives Enregistrement the contiguous groups it needs to
        // open one interchange per shop and day.
        query.Append("ORDER BY d.date_vte, a.no_magasin, m.no_marque, n_debit & 16383, n_debit >> 14 ");

        return query.ToString();
    }
}
