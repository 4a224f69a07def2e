/*
 * Produces an EDIFACT INVRPT report with one message for each store and brand pair. The
 * constructor subscribes a handler to EvUNB, and that handler builds the functional group, stores
 * it in _UNG and resets the line counter. Enregistrement then reads the rows from Query in store
 * and brand order and opens a new UNH with header, date and party segments whenever either key
 * changes. It adds LIN, PIA and QTY segments for each article. Query rebuilds each article's stock
 * as of _Date by adding back later sales and removing later movements and deliveries.
 */
using LicenceProvider;
using ralrifen.Common;
using fenroLix.EDI.Block;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Text;

namespace fenroLix.ExportationEDI
{
    class ExportateurInvrpt35DalsaDex : ExportateurEDI
    {
        /// <summary>
        /// Message type, shared by the UNG group identification and the S009 of every UNH.
        /// </summary>
        const string Groupe = "INVRPT";
        /// <summary>
        /// Message receiving the line segments. Enregistrement replaces it each time the store or
        /// brand number changes.
        /// </summary>
        Block.UNH _UNH;
        /// <summary>
        /// Set only by the EvUNB handler and read by Enregistrement, which adds each new UNH to it.
        /// The handler therefore has to run before any row is recorded.
        /// </summary>
        Block.UNG _UNG;

        public ExportateurInvrpt35DalsaDex(ParamExportEdi ParamExportEdi, DateTime? DateTache)
            : base(ParamExportEdi, DateTache)
        {
            // The base class raises EvUNB, and this handler gives the interchange its group.
            this.EvUNB += new EventHandler<UNBEventArgs>(ExportateurInvrpt_EvUNB);
        }

        /// <summary>
        /// Builds the UNG with sender and recipient from the export arguments (qualifier 14). The
        /// preparation date and time are taken from _Date, and the message version fields are the
        /// same ones later written in each UNH.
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

            // The group reference is drawn from CalCulNoEdi, the same generator used for each
            // message reference.
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi(_ParamExportEdi.ContexteMetier);
            _UNG.AgenceDeControle = "UN";
            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";

            // Cpt is set to 0 after the group is attached, so the first LIN of this interchange
            // gets number 1.
            e.UNB.UNGs.Add(_UNG);
            e.UNB.Cpt = 0;
        }

        public override string NameFile(params object[] infos)
        {
            // infos plays no part in the name. The name is built from the UTC time to
            // milliseconds, so calls within the same millisecond produce identical names.
            return string.Format("INVRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        /// <summary>
        /// Expects Query's row layout: [0] greatest type-1 code, [1] model code, [2] stock as of
        /// _Date, [3] store number, [4] brand number. Because rows are sorted by store and then
        /// brand, all rows of one pair arrive together and land in a single message.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier, Block.UNB UNB, List<Block.UNB> UNBs, List<object[]> ListDonnee)
        {
            // Store and brand of the open message, both starting at 0.
            Int64 _No_Magasin = 0, _No_Marque = 0;
            foreach (object[] _data in ListDonnee)
            {
                // A row whose rebuilt stock is zero or negative is ignored entirely, and the
                // message keys are left unchanged.
                if (Convert.ToInt32(_data[2]) > 0)
                {
                    // CancelCheck is called once for each row with positive stock, before any
                    // segment is built for that row.
                    ContexteMetier.ProgressTraitment.CancelCheck();

                    // A row without a code is also skipped, since the LIN uses the code as its
                    // item number.
                    if (_data[0] != null && _data[0] != DBNull.Value)
                    {
                        // Unlike a grouping on supplier identification, the brand number itself is
                        // the key here. Two brands sharing a supplier identification still get
                        // separate messages.
                        if (_No_Magasin != Convert.ToInt64(_data[3]) || _No_Marque != Convert.ToInt64(_data[4]))
                        {
                            _No_Magasin = Convert.ToInt64(_data[3]);
                            _No_Marque = Convert.ToInt64(_data[4]);
                            _UNH = new Block.UNH(UNB.UNA);
                            // A fresh reference for each message, copied into BGM as the document
                            // number.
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

                            // The first date is the build day from the local clock. The second,
                            // with qualifier 366, is _Date, the date the stock refers to. Both are
                            // formatted yyyyMMdd.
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

                            Block.NAD _1NAD = new Block.NAD(UNB.UNA);
                            _1NAD.QualifiantDeLIntervenant = "SU";
                            // The supplier party is looked up by brand number in _DMarque and
                            // trimmed.
                            _1NAD.C082.IdentificationDeLintervenant = _DMarque[_No_Marque].IdentificationDuFournisseur.Trim();
                            _1NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(_1NAD);

                            Block.NAD _2NAD = new Block.NAD(UNB.UNA);
                            // The sender identification from the export arguments is written with
                            // role CO, after being trimmed.
                            _2NAD.QualifiantDeLIntervenant = "CO";
                            _2NAD.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur.Trim();
                            _2NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(_2NAD);

                            Block.NAD _3NAD = new Block.NAD(UNB.UNA);
                            _3NAD.QualifiantDeLIntervenant = "GY";
                            // The store party comes from _DMagasin, keyed by the row's store
                            // number.
                            _3NAD.C082.IdentificationDeLintervenant = _DMagasin[_No_Magasin].IdentificationDuMagasin.Trim();
                            _3NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(_3NAD);
                        }

                        // Cpt is only reset in the EvUNB handler, so line numbers continue from
                        // one message to the next inside the interchange. For example, a second
                        // message following three lines starts at LIN 4.
                        UNB.Cpt += 1;
                        Block.LIN _LIN = new Block.LIN(UNB.UNA);
                        _LIN.NumeroDeLigne = UNB.Cpt.ToString();
                        _LIN.C212.CodeDeLObjet = Convert.ToString(_data[0]).Trim();
                        _LIN.C212.TypeDeCodeDeLObjet = "EN";
                        _UNH.WriteEDIs.Add(_LIN);

                        Block.PIA _PIA = new Block.PIA(UNB.UNA);
                        _PIA.QualifiantDeLaFonctionIdentificationDuProduit = "1";
                        _PIA.C212_0.CodeDeLObjet = Convert.ToString(_data[1]);
                        _PIA.C212_0.TypeDeCodeDeLObjet = "SA";
                        _UNH.WriteEDIs.Add(_PIA);

                        Block.QTY _QTY = new Block.QTY(UNB.UNA);
                        // The stock from column 2 is written with qualifier 17 and unit PCE.
                        _QTY.C186.QualifiantDeQuantite = "17";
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
        /// Returns one row per article whose stock is rebuilt for _Date. Example: current stock 5,
        /// with 2 sold after _Date, a net movement of -1 (t_sens negative) and 3 delivered after
        /// _Date, gives 5 + 2 - (-1) - 3 = 5.
        /// </summary>
        protected override string Query()
        {
            StringBuilder _sql = new StringBuilder();
            //Sélection
            _sql.Append("SELECT MAX(co.code), m.code_modele, a.stock ");
            //Addition
            _sql.Append("+ COALESCE((");
            // Each subquery is wrapped in COALESCE, so an article with no sales, movements or
            // deliveries after _Date keeps its current stock instead of becoming null.
            _sql.Append("SELECT SUM(d.qt_vte) ");
            _sql.Append("FROM detvte AS d ");
            _sql.AppendFormat("WHERE d.no_article = a.no_article AND d.date_vte > '{0}' ", StringSQL.FormatSQLDate(_Date));
            _sql.Append("), 0) ");
            _sql.Append("- COALESCE((");
            // Movement quantities are multiplied by t_sens, so lines going in opposite directions
            // offset each other before the total is subtracted.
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
            // Deliveries count only when t_flag_type is 255 or lower.
            _sql.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent > '{0}' AND d.t_flag_type <= '{1}'", StringSQL.FormatSQLDate(_Date), 255);
            _sql.Append("), 0), a.no_magasin, m.no_marque ");

            //From
            _sql.Append("FROM article AS a ");
            _sql.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            _sql.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            // Because WHERE requires lfm.no_fournisseur to equal the configured supplier, only
            // brands linked to that supplier remain. Rows where this LEFT JOIN, or the ones on m
            // and c, found nothing are excluded as well.
            _sql.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            _sql.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            _sql.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", 1);

            //Where
            _sql.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})"
                , StringSQL.GenerationIN(_Magasin), _ParamExportEdi.CronArgsExportEDI.No_Fournisseur, StringSQL.GenerationIN(_Marque));
            //Grouper
            _sql.Append("GROUP BY m.code_modele, a.stock, a.no_article, m.no_marque ");
            // Grouping on a.no_article keeps one row per article. MAX picks the greatest type-1
            // code of that article, and HAVING drops articles that have no such code.
            _sql.Append("HAVING MAX(co.code) is not null ");
            //Trier
            _sql.Append("ORDER BY a.no_magasin, m.no_marque ");
            // The final ordering by store and then brand is required by Enregistrement's
            // consecutive-row grouping.
            return _sql.ToString();
        }
    }
}
