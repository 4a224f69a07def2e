/*
 * Builds an INVRPT stock report interchange in which stock is rebuilt as of the task date _Date.
 * When the base class raises EvUNB, the handler creates a functional group (UNG) that carries the
 * sender, the recipient and the _Date timestamp, adds it to the interchange and resets the line
 * counter. Enregistrement then walks the Query rows. It keeps only rows with positive rebuilt
 * stock and a barcode, opens one message per run of store and brand with its header segments, and
 * adds LIN, PIA and QTY segments for each article. Enregistrement reads _UNG, so the UNB event
 * must have run before it adds the first message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RALRIFEN.RemotingLayer;
using TemplateObjet;


namespace mellaNia.ExportationEDI
{
    /// <summary>
    /// Invrpt			
    /// </summary>
    class ExportateurInvrpt35DalsaDex : ExportateurEDI
    {
        #region Variable

        /// <summary>
        /// Groupe EDI
        /// </summary>
        private const string Groupe = "INVRPT";

        /// <summary>
        /// Bloc UNH
        /// </summary>
        private EDI.Block.UNH _UNH;

        /// <summary>
        /// Bloc UNG
        /// </summary>
        private EDI.Block.UNG _UNG;

        #endregion Variable

        #region Constructeur
        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="ParamExportEdi">Paramètre Export EDI</param>
        public ExportateurInvrpt35DalsaDex(ParamExportEdi ParamExportEdi, DateTime? DateTache)
            : base(ParamExportEdi, DateTache)
        {
            // Each UNB the base class announces through EvUNB passes through the handler below,
            // which gives it a group.
            EvUNB += ExportateurInvrpt_EvUNB;
        }

        /// <summary>
        /// Réception d'événement d'UNB
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            // A new group is created and added on every event, whether or not the UNB already
            // holds groups, and _UNG is overwritten, so later messages always go into the most
            // recently created group.
            _UNG = new EDI.Block.UNG(e.UNB.UNA);
            _UNG.IdentificationDeGroupeFonctionnel = Groupe; // UNH M 1 	 Groupe fonctionnel _ralrifen Params_Deb:ParamExportEdi.msg (TYPE_DPTNAV)_FIN
            _UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            _UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";
            _UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire; // ralrifen_Params_Deb:ParamExportEdi.msg(UNB_DEST)_FIN
            _UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";
            // The preparation stamp comes from _Date, not from the clock: a two-digit year, month
            // and day, then hours and minutes on a 24-hour clock.
            _UNG.S004.DateDePreparation = string.Format("{0:yyMMdd}", (_Date));
            _UNG.S004.HeureDePreparation = string.Format("{0:HHmm}", (_Date));
            // CalCulNoEdi also supplies each message reference in Enregistrement, so the group
            // takes its number before any of its messages are numbered.
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi();
            _UNG.AgenceDeControle = "UN";
            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";
            e.UNB.UNGs.Add(_UNG);

            // The counter restarts at 0 per interchange and is incremented before each LIN across
            // all messages of that UNB. Messages with 3 and 2 articles get line numbers 1 to 3,
            // then 4 and 5.
            e.UNB.Cpt = 0;
        }

        #endregion Constructeur

        #region Methodes

        /// <summary>
        ///  Nom du Fichier à reprendre sous certains publifiables
        /// </summary>
        /// <param name="infos">Information spécifique à la création du nom de fichier</param>
        /// <returns>INVRPT_Date_Heure</returns>
        public override string NameFile(params object[] infos)
        {
            // The UTC time carries milliseconds, so two files made in the same second still get
            // different names. The DTM 137 segment uses the local clock instead.
            return string.Format("INVRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        #endregion Methodes

        #region Exportateur

        /// <summary>
        /// Each row is read in Query column order: 0 barcode, 1 model code, 2 rebuilt stock, 3
        /// store, 4 brand. A row whose store or brand differs from the previous kept row opens a
        /// new message. Otherwise its lines go into the current _UNH.
        /// </summary>
        protected override void Enregistrement(ProgressTraitment Traitement, EDI.Block.UNB UNB, List<EDI.Block.UNB> UNBs, List<object[]> ListDonnee)
        {
            // With empty start values, the first kept row opens a message as soon as its store or
            // brand converts to a non-empty string.
            string MagasinEnCours = "";
            string MarqueEnCours = "";

            foreach (object[] l in ListDonnee)
            {
                // Rows whose rebuilt stock is zero or negative are dropped here. They do not open
                // a message or use a line number. A stock of 6 is kept, and 0 or -2 is skipped.
                if (Convert.ToInt32(l[2]) > 0)
                {
                    // Only rows that pass the stock test reach the cancellation check.
                    Traitement.CancelCheck();

                    // The query's HAVING already removes articles with no barcode. This test also
                    // skips a null or DBNull barcode before it is converted.
                    if (l[0] != null && l[0] != DBNull.Value)
                    {
                        // A new message starts on each change of store (column 3) or brand (column
                        // 4), following the query order.
                        if (MagasinEnCours != Convert.ToString(l[3]) || MarqueEnCours != Convert.ToString(l[4]))
                        {
                            MagasinEnCours = Convert.ToString(l[3]);
                            MarqueEnCours = Convert.ToString(l[4]);

                            // The header segments are added in this sequence: BGM, DTM 137, DTM
                            // 366, NAD SU, NAD CO, NAD GY. Article lines follow them in the same
                            // list.
                            _UNH = new EDI.Block.UNH(UNB.UNA);
                            _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                            _UNH.S009.IdentificationTypeDeMessage = Groupe;
                            _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                            _UNH.S009.NumeroDEdition = "96A";
                            _UNH.S009.AgenceDeControle = "UN";
                            _UNH.S009.CodeAttribueParLAssociation = "EAN004";
                            _UNG.UNHs.Add(_UNH);

                            EDI.Block.BGM BGM = new EDI.Block.BGM(UNB.UNA);
                            BGM.C002.NomDuDocumentOuMessageEnCode = "35";
                            BGM.C002.OrganismeResponsableDeLaListeDeCodes = "9";
                            // The document number equals the message reference, so each message
                            // carries one number in both places.
                            BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                            _UNH.WriteEDIs.Add(BGM);

                            EDI.Block.DTM DTM137 = new EDI.Block.DTM(UNB.UNA);
                            DTM137.C507.QualifiantDeLaDateOuHeureOuPeriode = "137"; // Date/heure/période du document/message (137) Date
                            // DTM 137 is the day the file is made. DTM 366 below is _Date, the
                            // date Query rebuilds stock to.
                            DTM137.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", DateTime.Now);
                            DTM137.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102"; // yyyymmdd
                            _UNH.WriteEDIs.Add(DTM137);

                            EDI.Block.DTM DTM366 = new EDI.Block.DTM(UNB.UNA);
                            DTM366.C507.QualifiantDeLaDateOuHeureOuPeriode = "366"; // Date/heure du stock au point de départ de la période de comptage des stocks (366)
                            DTM366.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                            DTM366.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102"; // yyyymmdd
                            _UNH.WriteEDIs.Add(DTM366);

                            EDI.Block.NAD NADSU = new EDI.Block.NAD(UNB.UNA);
                            NADSU.QualifiantDeLIntervenant = "SU"; // Fournisseur
                            // The brand from column 4 and the store from column 3 are used as keys
                            // into _DMarque and _DMagasin. The identifiers read from them are
                            // trimmed before they are written.
                            NADSU.C082.IdentificationDeLintervenant = _DMarque[MarqueEnCours].IdentificationDuFournisseur.Trim();
                            NADSU.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(NADSU);

                            EDI.Block.NAD NADCO = new EDI.Block.NAD(UNB.UNA);
                            NADCO.QualifiantDeLIntervenant = "CO"; // Coordonnées consignataire
                            // The CO party is the sender identification from the cron arguments,
                            // the same value set in the group's S006.
                            NADCO.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur.Trim();
                            NADCO.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(NADCO);

                            EDI.Block.NAD NADGY = new EDI.Block.NAD(UNB.UNA);
                            NADGY.QualifiantDeLIntervenant = "GY"; // Magasin
                            NADGY.C082.IdentificationDeLintervenant = _DMagasin[MagasinEnCours].IdentificationDuMagasin.Trim();
                            NADGY.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(NADGY);
                        }

                        ///
                        /// REF CODE EAN PAR PRODUIT
                        /// 
                        UNB.Cpt++;
                        // The line number is the interchange-wide counter UNB.Cpt. The trimmed
                        // barcode from column 0 is sent with code type EN.
                        EDI.Block.LIN LIN = new EDI.Block.LIN(UNB.UNA);
                        LIN.NumeroDeLigne = Convert.ToString(UNB.Cpt);
                        LIN.C212.CodeDeLObjet = Convert.ToString(l[0]).Trim();
                        LIN.C212.TypeDeCodeDeLObjet = "EN";
                        _UNH.WriteEDIs.Add(LIN);

                        EDI.Block.PIA PIA = new EDI.Block.PIA(UNB.UNA);
                        PIA.QualifiantDeLaFonctionIdentificationDuProduit = "1";
                        // The model code from column 1 is written untrimmed with type SA.
                        PIA.C212_0.CodeDeLObjet = Convert.ToString(l[1]);
                        PIA.C212_0.TypeDeCodeDeLObjet = "SA";
                        _UNH.WriteEDIs.Add(PIA);

                        EDI.Block.QTY QTY = new EDI.Block.QTY(UNB.UNA);
                        // The quantity is the rebuilt stock from column 2, written as the string
                        // Convert.ToString produces, in pieces.
                        QTY.C186.QualifiantDeQuantite = "17";
                        QTY.C186.Quantite = Convert.ToString(l[2]);
                        QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                        _UNH.WriteEDIs.Add(QTY);

                        EDI.Block.PRI PRI = new EDI.Block.PRI(UNB.UNA);
                        PRI.C509.QualifiantDuPrix = "AAB";
                    }
                }
            }
        }

        protected override string Query()
        {
            StringBuilder SqlCommande = new StringBuilder();

            // The stock is rebuilt as of _Date from the current stock. Sales after the date are
            // added back, signed store movements are subtracted, and deliveries after the date are
            // subtracted. Example: stock 5, 2 sold since, 1 received since gives 5+2-1=6.
            SqlCommande.Append("SELECT MAX(co.code), m.code_modele, a.stock ");
            // Each correction is wrapped in COALESCE with 0, so an article with no sales,
            // movements or deliveries after _Date keeps a.stock unchanged instead of turning the
            // whole sum into NULL.
            SqlCommande.Append("+ COALESCE((");
            SqlCommande.Append("SELECT SUM(d.qt_vte) ");
            SqlCommande.Append("FROM detvte AS d ");
            // The comparison is strictly later than _Date, so activity dated exactly at _Date is
            // treated as already reflected in the stock.
            SqlCommande.AppendFormat("WHERE d.no_article = a.no_article AND d.date_vte > '{0}' ", DalvaFen.StringSQL.FormatSQLDate(_Date));
            SqlCommande.Append("), 0) ");
            SqlCommande.Append("- COALESCE((");
            // Each store movement quantity is multiplied by its t_sens before summing, and the
            // total is subtracted.
            SqlCommande.Append("SELECT SUM(d.qt_mvt * d.t_sens) ");
            SqlCommande.Append("FROM mvtdet AS d ");
            SqlCommande.Append("LEFT JOIN mvtlig AS l ON(d.no_mvtlig = l.no_mvtlig) ");
            SqlCommande.Append("LEFT JOIN mvtmagasin AS mm ON(mm.no_mvtmagasin = l.no_mvtmagasin) ");
            SqlCommande.AppendFormat("WHERE d.no_article = a.no_article AND mm.datevaleur > '{0}' ", DalvaFen.StringSQL.FormatSQLDate(_Date));
            SqlCommande.Append("), 0) ");
            SqlCommande.Append("- COALESCE((");
            SqlCommande.Append("SELECT SUM(d.qt_liv) ");
            SqlCommande.Append("FROM detmvt AS d ");
            SqlCommande.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
            SqlCommande.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            SqlCommande.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent > '{0}' AND d.t_flag_type <= '{1}'", DalvaFen.StringSQL.FormatSQLDate(_Date), 255);
            // Column order is 0 barcode, 1 model, 2 rebuilt stock, 3 store, 4 brand. Note that
            // position 3 is a.no_magasin.
            SqlCommande.Append("), 0), a.no_magasin, m.no_marque ");
            // The WHERE clause tests columns of m, c and lfm. A joined row missing any of them
            // fails those tests, so these LEFT JOINs keep only articles that match on every join.
            SqlCommande.Append("FROM article AS a ");
            SqlCommande.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            SqlCommande.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            SqlCommande.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            SqlCommande.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // Only codes of type 1 are joined as barcodes.
            SqlCommande.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", 1);
            SqlCommande.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})",
                                     DalvaFen.StringSQL.GenerationIN(_Magasin),
                                     _ParamExportEdi.CronArgsExportEDI.No_Fournisseur,
                                     DalvaFen.StringSQL.GenerationIN(_Marque));
            // Grouping includes a.no_article, so each article gives one row. MAX(co.code) picks
            // one barcode when several match, and HAVING drops articles with none.
            SqlCommande.Append("GROUP BY m.code_modele, a.stock, a.no_article, m.no_marque ");
            SqlCommande.Append("HAVING MAX(co.code) is not null ");
            // Store-then-brand order keeps each store and brand pair contiguous. Without it, one
            // pair would open several messages in Enregistrement.
            SqlCommande.Append("ORDER BY a.no_magasin, m.no_marque ");

            return SqlCommande.ToString();
        }

        #endregion Exportateur
    }
}
