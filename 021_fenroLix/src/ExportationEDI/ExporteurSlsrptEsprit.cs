/*
 * Builds SLSRPT EDI messages from sale-detail rows for the configured shops, brands and supplier.
 * The EvUNB handler fixes the interchange header and creates the single UNG, which Enregistrement
 * then fills. A new message starts whenever the supplier identifier of the row's brand changes.
 * Within a message, a new location and date header is written whenever the shop or day changes,
 * and each row adds a line with two prices and a signed quantity.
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
/// Export pour Esprit
/// </summary>
internal class ExporteurSlsrptEsprit : ExportateurEDI
{
    #region Fichier Bloc EDI

    private const string Groupe = "SLSRPT";

    private UNH _UNH;

    /// <summary>
    /// This field is set only in the EvUNB handler, when the interchange has no group yet.
    /// Enregistrement adds every message to it and never reads UNGs directly.
    /// </summary>
    private UNG _UNG;

    #endregion

    public ExporteurSlsrptEsprit(ParamExportEdi ParamExportEdi, DateTime? DateTache)
        : base(ParamExportEdi, DateTache)
    {
        EvUNB += ExportateurInvrpt_EvUNB;
    }

    /// <summary>
    /// Forces the UNA service segment to be written, and fixes the syntax identifier and version.
    /// The line counter is reset here and nowhere else.
    /// </summary>
    void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
    {
        e.UNB.UNA.ForceWrite();
        e.UNB.IdentifiantDeSyntaxe = "UNOC";
        e.UNB.NumeroDeLaVersion = "2";
        e.UNB.S004.DateDePreparation = $"{DateTime.Now:yyMMdd}";
        e.UNB.S004.HeureDePreparation = $"{DateTime.Now:HHmm}";
        e.UNB.Cpt = 0;

        if (e.UNB.UNGs.Count == 0)
        {
            _UNG = new UNG(e.UNB.UNA);
            e.UNB.UNGs.Add(_UNG);
        }
    }

    /// <summary>
    /// The infos argument is ignored. The name depends only on the UTC time down to milliseconds,
    /// so two calls within the same millisecond return the same name.
    /// </summary>
    public override string NameFile(params object[] infos) => $"{Groupe}_{DateTime.UtcNow:yyyyMMdd}_{DateTime.UtcNow:HHmmssfff}.edi";

    /// <summary>
    /// Column positions follow the SELECT in Query: 0 date, 1 code, 2 pvt, 3 taxe1, 4 remise, 5 pv,
    /// 6 qt_vte, 7 shop, 8 brand, 9 and 10 the first and last date, 11 detail number.
    /// </summary>
    protected override void Enregistrement(ContexteMetier ContexteMetier, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
    {
        long noMarque = 0;
        var dernierDate = "";
        var dernierMagasin = "";
        var dernierFournisseur = "";

        foreach (object[] record in ListDonnee)
        {
            ContexteMetier.ProgressTraitment.CancelCheck();

            if (record[0] != null && record[0] != DBNull.Value)
            {
                // The counter is not reset when a new message starts, so LIN numbers keep growing
                // across every message of the interchange.
                UNB.Cpt++;
                var noMagasin = Convert.ToInt64(record[7]);

                // Messages are split by supplier identifier, not by brand number. Because rows are
                // sorted by date first, the same supplier can come back later and open another
                // message.
                var membreId = _DMarque[Convert.ToInt64(record[8])].IdentificationDuFournisseur;
                if (dernierFournisseur != membreId)
                {
                    dernierFournisseur = membreId;
                    noMarque = Convert.ToInt64(record[8]);
                    // A new message writes its own shop and day header.
                    dernierMagasin = "";
                    dernierDate = "";

                    _UNH = new UNH(UNB.UNA);
                    _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi(ContexteMetier);
                    _UNH.S009.IdentificationTypeDeMessage = Groupe;
                    _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                    _UNH.S009.NumeroDEdition = "96A";
                    _UNH.S009.AgenceDeControle = "UN";
                    _UNH.S009.CodeAttribueParLAssociation = "EAN004";
                    _UNG.UNHs.Add(_UNH);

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

                    dtm = new DTM(UNB.UNA);
                    dtm.C507.QualifiantDeLaDateOuHeureOuPeriode = "90";
                    // Columns 9 and 10 are computed over the whole result set, so every message
                    // carries the same period, already formatted as yyyyMMdd.
                    dtm.C507.DateOuHeureOuPeriode = record[9].ToString();
                    dtm.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                    _UNH.WriteEDIs.Add(dtm);

                    dtm = new DTM(UNB.UNA);
                    dtm.C507.QualifiantDeLaDateOuHeureOuPeriode = "91";
                    dtm.C507.DateOuHeureOuPeriode = record[10].ToString();
                    dtm.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                    _UNH.WriteEDIs.Add(dtm);

                    NAD nad = new NAD(UNB.UNA);
                    nad.QualifiantDeLIntervenant = "SU";
                    nad.C082.IdentificationDeLintervenant = _DMarque[noMarque].IdentificationDuFournisseur;
                    nad.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                    _UNH.WriteEDIs.Add(nad);

                    NAD nad2 = new NAD(UNB.UNA);
                    nad2.QualifiantDeLIntervenant = "BY";
                    nad2.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                    nad2.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                    _UNH.WriteEDIs.Add(nad2);

                    CUX cux = new CUX(UNB.UNA);
                    cux.C504_0.QualifiantDeLUtilisationDeLaMonnaie = "2";
                    cux.C504_0.Monnaie = "EUR";
                    cux.C504_0.QualifiantDeLaMonnaie = "10";
                    _UNH.WriteEDIs.Add(cux);
                }

                // The comparison uses the day only, as a yyyyMMdd string, so several rows from the
                // same shop and day share one header.
                if (dernierMagasin != _DMagasin[noMagasin].IdentificationDuMagasin ||
                    dernierDate != $"{Convert.ToDateTime(record[0]):yyyyMMdd}")
                {
                    LOC Loc = new LOC(UNB.UNA);
                    Loc.QualifiantDuLieuOuEmplacement = "150";
                    Loc.C517.IdentificationDuLieuOuEmplacement = _DMagasin[noMagasin].IdentificationDuMagasin;
                    Loc.C517.OrganismeResponsableDeLaListeDeCodes = "9";
                    _UNH.WriteEDIs.Add(Loc);

                    DTM Dtm = new DTM(UNB.UNA);
                    Dtm.C507.QualifiantDeLaDateOuHeureOuPeriode = "356";
                    Dtm.C507.DateOuHeureOuPeriode = $"{Convert.ToDateTime(record[0]):yyyyMMdd}";
                    Dtm.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                    _UNH.WriteEDIs.Add(Dtm);
                }

                dernierMagasin = _DMagasin[noMagasin].IdentificationDuMagasin;
                dernierDate = $"{Convert.ToDateTime(record[0]):yyyyMMdd}";

                LIN LIN = new LIN(UNB.UNA);
                LIN.NumeroDeLigne = UNB.Cpt.ToString();
                LIN.C212.CodeDeLObjet = Convert.ToString(record[1]).Trim();
                LIN.C212.TypeDeCodeDeLObjet = "EN";
                _UNH.WriteEDIs.Add(LIN);

                var pvt = Convert.ToDecimal(record[2]);

                var ipv = Convert.ToDecimal(record[3]);
                // A zero value in column 3 is replaced by 1 so that the division on the first
                // price below cannot fail.
                if (ipv == 0)
                    ipv = 1;

                var pv = Convert.ToDecimal(record[4]);
                Convert.ToDecimal(record[5]);
                var qt = Convert.ToInt32(record[6]);

                PRI PRI = new PRI(UNB.UNA);
                PRI.C509.QualifiantDuPrix = "AAA";
                // The query excludes zero quantities, so Math.Abs(qt) is never 0 here. For
                // example, pvt 30, column 4 = 6, ipv 1.2 and qt -2 give 24 / 1.2 / 2 = 10, and the
                // NTP price below gives 24 / 2 = 12.
                PRI.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(pvt - pv) / ipv / Math.Abs(qt));
                PRI.C509.QualifiantDuTypeDePrix = "RTP";
                _UNH.WriteEDIs.Add(PRI);

                PRI = new PRI(UNB.UNA);
                PRI.C509.QualifiantDuPrix = "NTP";
                PRI.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(pvt - pv) / Math.Abs(qt));
                PRI.C509.QualifiantDuTypeDePrix = "RTP";
                _UNH.WriteEDIs.Add(PRI);

                var Qty = new QTY(UNB.UNA);
                // Unlike the prices, the quantity keeps its sign, so returns appear as negative
                // numbers.
                Qty.C186.QualifiantDeQuantite = "160";
                Qty.C186.Quantite = qt.ToString();
                Qty.C186.QualifiantDeLUniteDeMesure = "PCE";
                _UNH.WriteEDIs.Add(Qty);
            }
        }
    }

    /// <summary>
    /// Builds the SQL text: sale details joined to their article, model, brand-supplier link and
    /// size code, restricted to the configured shops, brands and supplier.
    /// </summary>
    protected override string Query()
    {
        StringBuilder query = new StringBuilder();
        // The detail number (11) keeps details apart under DISTINCT, which leaves one row per
        // detail when its size has several codes or supplier links.
        query.Append("SELECT DISTINCT d.date_vte, MAX(co.code) OVER (PARTITION BY d.no_detvte), d.pvt, d.taxe1, d.remise, d.pv, d.qt_vte, a.no_magasin, m.no_marque, to_char(min(d.date_vte) OVER (), 'YYYYMMDD'),  to_char(max(d.date_vte) OVER (), 'YYYYMMDD'), d.no_detvte ");
        query.Append("FROM detvte AS d ");
        query.Append("LEFT JOIN ligvte AS l USING(no_ligvte) ");
        query.Append("LEFT JOIN entvte AS e USING(no_entvte) ");
        query.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
        query.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
        query.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
        query.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
        query.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
        query.Append($"LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{1}') ");
        // Testing co.type in WHERE drops rows with no matching code, even though the code join is
        // a LEFT JOIN.
        query.Append($"WHERE e.caisse >= 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND d.no_critmod IS NOT NULL and co.type = {1} AND a.no_magasin IN({DalvaFen.StringSQL.GenerationIN(_Magasin)}) AND lfm.no_fournisseur = '{Convert.ToString(_ParamExportEdi.CronArgsExportEDI.No_Fournisseur)?.Replace("'", "''")}' AND m.no_marque  IN({DalvaFen.StringSQL.GenerationIN(_Marque)})");

        // With OneInsert, rows are selected by their line insertion time after _Date. Otherwise
        // they are selected by a sale-date window that ends at _Date.
        if (_ParamExportEdi.CronArgsExportEDI.OneInsert)
        {
            query.Append($"  AND l.t_dateinsert > '{DalvaFen.StringSQL.FormatSQLDateTime(_Date)}' AND d.qt_vte <> 0");
        }
        else
        {
            // Both ends of the window are included. With XJouDebut = 7, the days from _Date minus
            // 7 up to _Date are read, which makes eight days.
            query.Append($"  AND d.date_vte >= '{DalvaFen.StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut))}' AND d.date_vte <= '{DalvaFen.StringSQL.FormatSQLDate(_Date)}' AND d.qt_vte <> 0");
        }

        // Date comes first in the sort, so Enregistrement sees every shop of one day before moving
        // to the next day.
        query.Append(" ORDER BY d.date_vte, a.no_magasin, m.no_marque ");

        return query.ToString();
    }
}
