/*
 * Builds an EDIFACT INVRPT inventory report with one message for each store and supplier
 * identification. The constructor subscribes a handler to the base class's EvUNB event. That
 * handler creates the functional group, keeps it in _UNG and resets the interchange line counter.
 * Enregistrement then walks the rows returned by Query, which are sorted by store and brand. Each
 * time the store or the supplier identification changes, it opens a new UNH with its header
 * segments. It then appends LIN, PIA and QTY segments for each article. Query rebuilds each
 * article's stock as of _Date from current stock and the sales, movements and deliveries recorded
 * after that date.
 */
using RepGestionBase;
using DalvaFen;
using ralrifen.Common;
using System;
using System.Collections.Generic;
using fenroLix.EDI.Block;
using System.Text;
using LicenceProvider;

namespace fenroLix.ExportationEDI
{
    class ExportateurInvrpt35Bestseller : ExportateurEDI
    {
        /// <summary>
        /// Message type, used both as the group identification in UNG and as the message type in
        /// each UNH's S009.
        /// </summary>
        const string Groupe = "INVRPT";
        /// <summary>
        /// Message being filled. Enregistrement replaces it whenever it meets a new store or
        /// supplier, and the line segments of the following rows go into it.
        /// </summary>
        Block.UNH _UNH;
        /// <summary>
        /// Group created by the EvUNB handler and shared with Enregistrement, which adds every UNH
        /// to it. The handler must have run before Enregistrement, or _UNG is still null when its
        /// UNHs are read.
        /// </summary>
        Block.UNG _UNG;

        public ExportateurInvrpt35Bestseller(ParamExportEdi ParamExportEdi, DateTime? DateTache)
            : base(ParamExportEdi, DateTache)
        {
            // The handler runs whenever the base class raises EvUNB, and it is the only place
            // where _UNG is assigned.
            this.EvUNB += new EventHandler<UNBEventArgs>(ExportateurInvrpt_EvUNB);
        }

        /// <summary>
        /// Fills a new UNG for the interchange in e.UNB. Sender and recipient come from the export
        /// arguments, each with qualifier 14. Preparation date and time come from _Date, not from
        /// the current clock.
        /// </summary>
        void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            _UNG = new Block.UNG(e.UNB.UNA);
            _UNG.IdentificationDeGroupeFonctionnel = Groupe;
            _UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            _UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";
            _UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            _UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";
            _UNG.S004.DateDePreparation = string.Format("{0:yyMMdd}", _Date);
            _UNG.S004.HeureDePreparation = string.Format("{0:HHmm}", _Date);

            // The group reference uses the same CalCulNoEdi generator as each UNH reference in
            // Enregistrement.
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi(_ParamExportEdi.ContexteMetier);
            _UNG.AgenceDeControle = "UN";
            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";

            // Setting Cpt to 0 after attaching the group restarts LIN numbering for this
            // interchange, because Enregistrement increments it before each line item.
            e.UNB.UNGs.Add(_UNG);
            e.UNB.Cpt = 0;
        }

        public override string NameFile(params object[] infos)
        {
            // infos is ignored and the name carries only the UTC time to the millisecond, in the
            // form INVRPT_yyyyMMdd_HHmmssfff.edi. Two calls within the same millisecond therefore
            // return the same name.
            return string.Format("INVRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

       /// <summary>
       /// Row layout from Query: [0] greatest type-1 code, [1] model code, [2] stock as of _Date,
       /// [3] store number, [4] brand number. Rows arrive ordered by store and then brand, so
       /// comparing each row with the last kept one is enough to group rows into messages.
       /// </summary>
       protected override void Enregistrement(ContexteMetier ContexteMetier, Block.UNB UNB, List<Block.UNB> UNBs, List<object[]> ListDonnee)
        {
            // Keys of the open message. Each kept row is compared against them to decide whether a
            // new UNH starts.
            Int64 _No_Magasin = 0;
            string _IdentificationDuFournisseur = "";
            foreach (object[] _data in ListDonnee)
            {
                // Only articles whose rebuilt stock is positive are reported. Rows with zero or
                // negative stock produce no segment and leave the message keys unchanged.
                if (Convert.ToInt32(_data[2]) > 0)
                {
                    ContexteMetier.ProgressTraitment.CancelCheck();

                    // Rows without a code are skipped as well, because the LIN needs the code as
                    // its item number.
                    if (_data[0] != null && _data[0] != DBNull.Value)
                    {
                        // The supplier identification is looked up in _DMarque by the row's brand.
                        // Two brands with the same identification, adjacent within one store,
                        // therefore stay in a single message.
                        if (_No_Magasin != Convert.ToInt64(_data[3]) || _IdentificationDuFournisseur != _DMarque[Convert.ToInt64(_data[4])].IdentificationDuFournisseur.Trim())
                        {
                            _No_Magasin = Convert.ToInt64(_data[3]);
                            _IdentificationDuFournisseur = _DMarque[Convert.ToInt64(_data[4])].IdentificationDuFournisseur.Trim();
                            _UNH = new Block.UNH(UNB.UNA);
                            // Each message takes its own reference from CalCulNoEdi, and BGM
                            // reuses that reference as its document number.
                            _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi(ContexteMetier);
                            _UNH.S009.IdentificationTypeDeMessage = Groupe;
                            _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                            _UNH.S009.NumeroDEdition = "96A";
                            _UNH.S009.AgenceDeControle = "UN";
                            _UNH.S009.CodeAttribueParLAssociation = "EAN004";
                            _UNG.UNHs.Add(_UNH);

                            Block.BGM _BGM = new Block.BGM(UNB.UNA);
                            _BGM.C002.NomDuDocumentOuMessageEnCode = "35";
                            _BGM.C002.OrganismeResponsableDeLaListeDeCodes = "9";
                            _BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                            _UNH.WriteEDIs.Add(_BGM);

                            // The first date is the day the file is built, from the local clock.
                            // The second, with qualifier 366, is _Date, the date the stock was
                            // computed for. Both are written as yyyyMMdd with format qualifier
                            // 102.
                            Block.DTM _1DTM = new Block.DTM(UNB.UNA);
                            _1DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                            _1DTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", DateTime.Now);
                            _1DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                            _UNH.WriteEDIs.Add(_1DTM);

                            Block.DTM _2DTM = new Block.DTM(UNB.UNA);
                            _2DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "366";
                            _2DTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                            _2DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                            _UNH.WriteEDIs.Add(_2DTM);

                            // Three parties follow: SU carries the brand's supplier
                            // identification, BY the sender identification from the export
                            // arguments, and GY the store identification from _DMagasin. All three
                            // are trimmed.
                            Block.NAD _1NAD = new Block.NAD(UNB.UNA);
                            _1NAD.QualifiantDeLIntervenant = "SU";
                            _1NAD.C082.IdentificationDeLintervenant = _IdentificationDuFournisseur;
                            _1NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(_1NAD);

                            Block.NAD _2NAD = new Block.NAD(UNB.UNA);
                            _2NAD.QualifiantDeLIntervenant = "BY";
                            _2NAD.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur.Trim();
                            _2NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(_2NAD);

                            Block.NAD _3NAD = new Block.NAD(UNB.UNA);
                            _3NAD.QualifiantDeLIntervenant = "GY";
                            _3NAD.C082.IdentificationDeLintervenant = _DMagasin[_No_Magasin].IdentificationDuMagasin.Trim();
                            _3NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(_3NAD);
                        }

                        UNB.Cpt += 1;
                        Block.LIN _LIN = new Block.LIN(UNB.UNA);
                        _LIN.NumeroDeLigne = UNB.Cpt.ToString();
                        // The item code is trimmed, while the model code in PIA is written exactly
                        // as returned.
                        _LIN.C212.CodeDeLObjet = Convert.ToString(_data[0]).Trim();
                        _LIN.C212.TypeDeCodeDeLObjet = "EN";
                        _UNH.WriteEDIs.Add(_LIN);

                        Block.PIA _PIA = new Block.PIA(UNB.UNA);
                        _PIA.QualifiantDeLaFonctionIdentificationDuProduit = "1";
                        _PIA.C212_0.CodeDeLObjet = Convert.ToString(_data[1]);
                        _PIA.C212_0.TypeDeCodeDeLObjet = "SA";
                        _UNH.WriteEDIs.Add(_PIA);

                        Block.QTY _QTY = new Block.QTY(UNB.UNA);
                        _QTY.C186.QualifiantDeQuantite = "145";
                        // The quantity is the rebuilt stock from column 2, already known to be
                        // positive, written with qualifier 145 and unit PCE.
                        _QTY.C186.Quantite = Convert.ToString(_data[2]);
                        _QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                        _UNH.WriteEDIs.Add(_QTY);

                        Block.PRI _PRI = new Block.PRI(UNB.UNA);
                        _PRI.C509.QualifiantDuPrix = "AAB";
                    }
                }
            }
        }

        /// <summary>
        /// Builds one row per article with its stock as of _Date. The value is current stock, plus
        /// sales after _Date, minus signed movements after _Date, minus deliveries after _Date.
        /// Example: stock 10, with 3 sold, a movement of 2 with t_sens 1 and 4 delivered since
        /// _Date, gives 10 + 3 - 2 - 4 = 7.
        /// </summary>
        protected override string Query()
        {
            StringBuilder _sql = new StringBuilder();
            //Sélection
            _sql.Append("SELECT MAX(co.code), m.code_modele, a.stock ");
            //Addition
            _sql.Append("+ COALESCE((");
            // COALESCE turns a subquery that matches nothing into 0, so one source without rows
            // does not make the whole expression null.
            _sql.Append("SELECT SUM(d.qt_vte) ");
            _sql.Append("FROM detvte AS d ");
            _sql.AppendFormat("WHERE d.no_article = a.no_article AND d.date_vte > '{0}' ", StringSQL.FormatSQLDate(_Date));
            _sql.Append("), 0) ");
            _sql.Append("- COALESCE((");
            // t_sens sets the sign of each movement line, so this sum is a net quantity, and the
            // net quantity is subtracted.
            _sql.Append("SELECT SUM(d.qt_mvt * d.t_sens) ");
            _sql.Append("FROM mvtdet AS d ");
            _sql.Append("LEFT JOIN mvtlig AS l ON(d.no_mvtlig = l.no_mvtlig) ");
            _sql.Append("LEFT JOIN mvtmagasin AS mm ON(mm.no_mvtmagasin = l.no_mvtmagasin) ");
            _sql.AppendFormat("WHERE d.no_article = a.no_article AND mm.datevaleur > '{0}' ", StringSQL.FormatSQLDate(_Date));
            _sql.Append("), 0) ");
            //Soustraction
            _sql.Append("- COALESCE((");
            _sql.Append("SELECT SUM(d.qt_liv) ");
            _sql.Append("FROM detmvt AS d ");
            _sql.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
            _sql.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            // Only delivery lines whose t_flag_type is at most 255 are subtracted.
            _sql.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent > '{0}' AND d.t_flag_type <= '{1}'", StringSQL.FormatSQLDate(_Date), 255);
            _sql.Append("), 0), a.no_magasin, m.no_marque ");

            //From
            _sql.Append("FROM article AS a ");
            // The WHERE tests on m, c and lfm reject rows where these LEFT JOINs found no match.
            // lfm also restricts the rows to brands linked to the configured supplier number.
            _sql.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            _sql.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
             _sql.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            _sql.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // Only codes of type 1 are joined here, and articles that have none are removed by the
            // HAVING clause.
            _sql.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", 1);
            //Where
            _sql.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})"
                , StringSQL.GenerationIN(_Magasin), _ParamExportEdi.CronArgsExportEDI.No_Fournisseur, StringSQL.GenerationIN(_Marque));
            //Grouper
            _sql.Append("GROUP BY m.code_modele, a.stock, a.no_article, m.no_marque ");
            // GROUP BY includes a.no_article, so each article keeps its own row and MAX only
            // chooses among that article's type-1 codes.
            _sql.Append("HAVING MAX(co.code) is not null ");
            //Trier
            _sql.Append("ORDER BY a.no_magasin, m.no_marque ");
            // The store-then-brand ordering added just above is what lets Enregistrement split
            // rows into messages by comparing consecutive rows.
            return _sql.ToString();
        }
    }
}
