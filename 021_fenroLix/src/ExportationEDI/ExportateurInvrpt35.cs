/*
 * Builds an INVRPT inventory report (document code 35) from article rows that Query selects and
 * Enregistrement reads by column position. The EvUNB handler, subscribed in the constructor,
 * creates one functional group per interchange and resets the interchange's line counter.
 * Enregistrement opens a new UNH message whenever the store or brand changes. For each article row
 * it appends a product identification, four quantities, an optional last-sale date, a price and a
 * store reference. The query's ORDER BY on store and brand keeps each store and brand pair
 * together in one message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalvaFen;
using fenroLix.EDI.Block;
using RepGestionBase;
using Objetenumere;

namespace fenroLix.ExportationEDI
{
    class ExportateurInvrpt35 : ExportateurEDI
    {
        /// <summary>
        /// Identifier written both as the functional group identification and as each message's
        /// type in S009.
        /// </summary>
        private const string Groupe = "INVRPT";

        /// <summary>
        /// Message currently being filled; it is replaced whenever the store or brand changes, so
        /// later segments always go to the newest message.
        /// </summary>
        private UNH _UNH;
        /// <summary>
        /// Group created by the EvUNB handler and filled by Enregistrement, so the handler must
        /// have run before any row is processed.
        /// </summary>
        private UNG _UNG;

        public ExportateurInvrpt35(ParamExportEdi ParamExportEdi, DateTime? DateTache) : base(ParamExportEdi, DateTache)
        {
            // Subscribing here means every interchange raised by the base class gets its INVRPT
            // group.
            this.EvUNB += new EventHandler<UNBEventArgs>(this.ExportateurInvrpt_EvUNB);
        }

        /// <summary>
        /// Fills the group header with the sender and recipient identifiers from the export
        /// parameters, _Date as yyMMdd and HHmm, a reference number from CalCulNoEdi and the
        /// D/96A/EAN004 version, then attaches the group to the interchange.
        /// </summary>
        void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            this._UNG = new UNG(e.UNB.UNA);
            this._UNG.IdentificationDeGroupeFonctionnel = Groupe;
            this._UNG.S006.IdentificationDeLEmetteur = this._ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            this._UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";//Global EAN Location Number (EAN – UCC System)
            this._UNG.S007.IdentificationDuDestinataireDeLApplication = this._ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            this._UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";//Global EAN Location Number (EAN – UCC System)
            this._UNG.S004.DateDePreparation = string.Format("{0:yyMMdd}", _Date);
            this._UNG.S004.HeureDePreparation = string.Format("{0:HHmm}", _Date);
            this._UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi(this._ParamExportEdi.ContexteMetier);
            this._UNG.AgenceDeControle = "UN";//Nations Unies (ONU)
            this._UNG.S008.NumeroDeLaVersionDuMessage = "D";
            this._UNG.S008.NumeroDEdition = "96A";
            this._UNG.S008.CodeAttribueParLAssociation = "EAN004";

            e.UNB.UNGs.Add(this._UNG);

            // Cpt numbers the LIN segments and is reset once per interchange, not per message, so
            // line numbers keep counting across every store and brand message in the interchange.
            e.UNB.Cpt = 0;
        }

        public override string NameFile(params object[] infos)
        {
            // The name depends only on the current UTC time, to the millisecond; infos is not
            // read.
            return string.Format("INVRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        /// <summary>
        /// Traite chaque ligne de la requete
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            // Store and brand of the message in progress; a row that differs in either one starts
            // a new message.
            long no_magasin = 0, no_marque = 0;

            foreach( object[] l in ListDonnee)
            {
                // Checked for every row, including rows skipped below, so a cancellation can stop
                // the export between rows.
                ContexteMetier.ProgressTraitment.CancelCheck();


                // Rows without an article code in column 0 are skipped entirely: they open no
                // message and do not advance Cpt.
                if (l[0] != null && l[0] != DBNull.Value)
                {
                    
                    

                    //Comparaison magasin ou marque part changer.
                    if (no_magasin != Convert.ToInt64(l[8]) || no_marque != Convert.ToInt64(l[9]))
                    {
                        no_magasin = Convert.ToInt64(l[8]);
                        no_marque = Convert.ToInt64(l[9]);

                        _UNH = new UNH(UNB.UNA);
                        _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi(ContexteMetier);
                        _UNH.S009.IdentificationTypeDeMessage = Groupe;
                        _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                        _UNH.S009.NumeroDEdition = "96A";
                        _UNH.S009.AgenceDeControle = "UN";
                        _UNH.S009.CodeAttribueParLAssociation = "EAN004";

                        _UNG.UNHs.Add(_UNH);

                        BGM C_BGM = new BGM(UNB.UNA);
                        C_BGM.C002.NomDuDocumentOuMessageEnCode = "35";
                        C_BGM.C002.OrganismeResponsableDeLaListeDeCodes = "9";
                        // The BGM document number reuses the message reference, so the header and
                        // the BGM carry the same number.
                        C_BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;

                        _UNH.WriteEDIs.Add(C_BGM);

                        DTM dtm = new DTM(UNB.UNA);
                        // Inventory date 366 and end date 206 both use _Date.
                        dtm.C507.QualifiantDeLaDateOuHeureOuPeriode = "366"; //Date de l'inventaire
                        dtm.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                        dtm.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102"; // CCYYMMDD

                        _UNH.WriteEDIs.Add(dtm);

                        DTM dtm2 = new DTM(UNB.UNA);
                        dtm2.C507.QualifiantDeLaDateOuHeureOuPeriode = "194"; //Date de debut de l'inventaire
                        // Start date 194 is _Date minus XJouDebut days; with XJouDebut at 180 it
                        // falls 180 days before _Date, the same lower bound the query uses for its
                        // period sums.
                        dtm2.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut));
                        dtm2.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102"; // CCYYMMDD
                        _UNH.WriteEDIs.Add(dtm2);

                        DTM dtm3 = new DTM(UNB.UNA);
                        dtm3.C507.QualifiantDeLaDateOuHeureOuPeriode = "206"; //Date de fin de l'inventaire
                        dtm3.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                        dtm3.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102"; // CCYYMMDD
                        _UNH.WriteEDIs.Add(dtm3);

                        NAD nad = new NAD(UNB.UNA);
                        nad.QualifiantDeLIntervenant = "SU"; // Fournisseur
                        // Supplier identifier looked up in _DMarque by the current brand number.
                        nad.C082.IdentificationDeLintervenant = this._DMarque[no_marque].IdentificationDuFournisseur;
                        nad.C082.OrganismeResponsableDeLaListeDeCodes = "9";  // Code EAN
                        _UNH.WriteEDIs.Add(nad);

                        NAD nad2 = new NAD(UNB.UNA);
                        nad2.QualifiantDeLIntervenant = "CO"; // Fabricant/manufacturer
                        // The export's own sender identifier is reused as the CO party.
                        nad2.C082.IdentificationDeLintervenant = this._ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        nad2.C082.OrganismeResponsableDeLaListeDeCodes = "9";  // Code EAN
                        _UNH.WriteEDIs.Add(nad2);

                        NAD nad3 = new NAD(UNB.UNA);

                        nad3.QualifiantDeLIntervenant = "GY"; // Store
                        // Both the store identifier here and the API reference below come from
                        // _DMagasin for the current store.
                        nad3.C082.IdentificationDeLintervenant = this._DMagasin[no_magasin].IdentificationDuMagasin;
                        nad3.C082.OrganismeResponsableDeLaListeDeCodes = "9"; // Code EAN
                        _UNH.WriteEDIs.Add(nad3);

                        RFF rff = new RFF(UNB.UNA);
                        rff.C506.QualifiantDeLaReference = "API";
                        rff.C506.NumeroDeLaReference = this._DMagasin[no_magasin].CodeInterne_API;
                        _UNH.WriteEDIs.Add(rff);
                    }

                    // Incremented before the LIN is built, so the first line of an interchange is
                    // numbered 1.
                    UNB.Cpt++;

                    // Identification du produit

                    LIN conLIN = new LIN(UNB.UNA);
                    conLIN.NumeroDeLigne = UNB.Cpt.ToString();
                    // Column 0 is MAX(co.code), trimmed before it is sent.
                    conLIN.C212.CodeDeLObjet = Convert.ToString(l[0]).Trim();
                    conLIN.C212.TypeDeCodeDeLObjet = "EN"; //GTIN - EAN UCC AIAG

                    _UNH.WriteEDIs.Add(conLIN);

                    PIA conPIA = new PIA(UNB.UNA);
                    conPIA.QualifiantDeLaFonctionIdentificationDuProduit = "1"; //produit supplemantaire
                    // Column 1 is the model code, sent without trimming.
                    conPIA.C212_0.CodeDeLObjet = Convert.ToString(l[1]);
                    conPIA.C212_0.TypeDeCodeDeLObjet = "SA"; //Code article du fournisseur.


                    _UNH.WriteEDIs.Add(conPIA);

                    //Quantité de l'inventaire. Négative si c’est un retour à échanger chez le fournisseur.
                    QTY conQTY =new QTY(UNB.UNA);
                    conQTY.C186.QualifiantDeQuantite = "17"; //Quantité en stock
                    // Column 2 is the stock rolled back to _Date by the query.
                    conQTY.C186.Quantite = Convert.ToString(l[2]);
                    conQTY.C186.QualifiantDeLUniteDeMesure = "PCE"; //PCE : Unité

                    _UNH.WriteEDIs.Add(conQTY);

                    QTY conQTY2 = new QTY(UNB.UNA);
                    conQTY2.C186.QualifiantDeQuantite = "48"; // Quantité à la vente
                    // Column 3 is the query's sum of receptions over the XJouDebut window,
                    // excluding return flags.
                    conQTY2.C186.Quantite = Convert.ToString(l[3]);
                    conQTY2.C186.QualifiantDeLUniteDeMesure = "PCE"; //PCE : Unité

                    _UNH.WriteEDIs.Add(conQTY2);

                    QTY conQTY3 = new QTY(UNB.UNA);
                    conQTY3.C186.QualifiantDeQuantite = "153"; // Quantité des 6 derniers mois
                    // Column 4 is the sales sum over the same window.
                    conQTY3.C186.Quantite = Convert.ToString(l[4]);
                    conQTY3.C186.QualifiantDeLUniteDeMesure = "PCE"; //PCE : Unité
                    _UNH.WriteEDIs.Add(conQTY3);

                    QTY conQTY4 = new QTY(UNB.UNA);
                    conQTY4.C186.QualifiantDeQuantite = "191"; // Quantité des 12 derniers mois
                    // Column 5 is the negated sum of return receptions in the window, so returns
                    // summing to 2 are sent as -2.
                    conQTY4.C186.Quantite = Convert.ToString(l[5]);
                    conQTY4.C186.QualifiantDeLUniteDeMesure = "PCE"; //PCE : Unité
                    _UNH.WriteEDIs.Add(conQTY4);

                    
                    // Column 6 is the article's last sale date; when it is null, the DTM 386
                    // segment is left out instead of being sent empty.
                    if (l[6] != null && l[6] != DBNull.Value)
                    {
                        DTM conDTM_382 = new DTM(UNB.UNA);
                        conDTM_382.C507.QualifiantDeLaDateOuHeureOuPeriode = "386"; //Date de la derniere vente
                        conDTM_382.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(l[6]));
                        conDTM_382.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102"; // CCYYMMDD

                        _UNH.WriteEDIs.Add(conDTM_382);
                    }

                    PRI conPRI = new PRI(UNB.UNA);
                    conPRI.C509.QualifiantDuPrix = "AAB";
                    // Column 7 is the sale price pva, formatted with the interchange's
                    // NumberFormatInfo so the decimal separator follows UNA. #0.00 keeps at least
                    // one integer digit and exactly two decimals, so 0.5 becomes 0, the separator,
                    // then 50.
                    conPRI.C509.Prix = string.Format(UNB.UNA.NumberFormatInfo, "{0:#0.00}", Convert.ToDecimal(l[7]));
                    conPRI.C509.QualifiantDeLUniteDeMesure= "PCE"; //PCE : Unité

                    _UNH.WriteEDIs.Add(conPRI);

                    RFF conRFF = new RFF(UNB.UNA);
                    conRFF.C506.QualifiantDeLaReference = "ZZZ"; // Code Article pour le magasin en cours
                    // The ZZZ value is read per store, so every line of a store's message carries
                    // the same reference.
                    conRFF.C506.NumeroDeLaReference = this._DMagasin[no_magasin].CodeArticle_ZZZ;
                    
                    _UNH.WriteEDIs.Add(conRFF);
                }
            }
        
        }

        /// <summary>
        /// Builds one row per article with ten columns in the order Enregistrement reads them:
        /// code, model, stock at _Date, window receptions, window sales, window returns, last sale
        /// date, price, store and brand.
        /// </summary>
        protected override string Query()
        {
            StringBuilder sb = new StringBuilder();

            //Nouvelle requete
            sb.Append("SELECT MAX(co.code), m.code_modele, a.stock ");
            //Somme des ventes
            sb.Append("+ COALESCE((");
            // Column 2 starts from the current stock and undoes what happened after _Date. Sales
            // are added back, while signed movements and receptions are taken off, and COALESCE
            // turns "no rows" into 0. For example, stock 5 with 2 sold and movements netting -1
            // gives 5 + 2 - (-1) - 0 = 8.
            sb.Append("SELECT SUM(d.qt_vte) ");
            sb.Append("FROM detvte AS d ");
            sb.AppendFormat("WHERE d.no_article = a.no_article AND d.date_vte > '{0}' ", StringSQL.FormatSQLDate(_Date));
            sb.Append("), 0) ");
            // Somme des inventaires
            sb.Append("- COALESCE((");
            sb.Append("SELECT SUM(d.qt_mvt * d.t_sens) ");
            sb.Append("FROM mvtdet AS d ");
            sb.Append("LEFT JOIN mvtlig AS l ON(d.no_mvtlig = l.no_mvtlig) ");
            sb.Append("LEFT JOIN mvtmagasin AS mm ON(mm.no_mvtmagasin = l.no_mvtmagasin) ");
            sb.AppendFormat("WHERE d.no_article = a.no_article AND mm.datevaleur > '{0}' ", StringSQL.FormatSQLDate(_Date));
            sb.Append("), 0) ");

            // Somme des reception
            sb.Append("- COALESCE((");
            sb.Append("SELECT SUM(d.qt_liv) ");
            sb.Append("FROM detmvt AS d ");
            sb.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
            sb.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            sb.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent > '{0}' AND d.t_flag_type <= '{1}'",
                StringSQL.FormatSQLDate(_Date), (int)ExportSensFlag.Reception);
            sb.Append("), 0), ");

            //Quantité reçu et acheté pendant les 6 derniers mois de récupération
            sb.Append("COALESCE((");
            sb.Append("SELECT SUM(d.qt_liv) ");
            sb.Append("FROM detmvt AS d ");
            sb.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
            sb.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            // The window runs from _Date minus XJouDebut days to _Date with both ends included,
            // unlike the strict > used for the rollback above; return flags are excluded here and
            // counted in their own column.
            sb.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent >= '{2}' AND e.date_ent <= '{0}' AND d.t_flag_type <= '{1}' AND d.t_flag_type <> '{3}'",
                StringSQL.FormatSQLDate(_Date), (int)ExportSensFlag.Reception, StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)), (int)ExportSensFlag.Retour);
            sb.Append("), 0), ");

            //Vente des 6 derniers mois de recuperation
            sb.Append("COALESCE((");
            sb.Append("SELECT SUM(d.qt_vte) ");
            sb.Append("FROM detvte AS d ");
            sb.AppendFormat("WHERE d.no_article = a.no_article AND d.date_vte >= '{1}' AND d.date_vte <= '{0}' ",
                StringSQL.FormatSQLDate(_Date), StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));
            sb.Append("), 0), ");

            //Retour des 6 derniers mois
            sb.Append("COALESCE((");
            // Uses the same window as the two sums above but only the Retour flag, and negates the
            // sum.
            sb.Append("SELECT -SUM(d.qt_liv) ");
            sb.Append("FROM detmvt AS d ");
            sb.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
            sb.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            sb.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent >= '{1}' AND e.date_ent <= '{0}' AND d.t_flag_type = '{2}'",
                StringSQL.FormatSQLDate(_Date), StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)), (int)ExportSensFlag.Retour);
            sb.Append("), 0), ");

            // Pour la date de la dernière vente
            sb.Append("a.derniere_date_vte, a.pva, a.no_magasin, m.no_marque ");



            sb.Append("FROM article AS a ");

            //Joins stock
            sb.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            sb.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            sb.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");

            //joins critcode
            sb.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // Only codes of the article type are joined; the HAVING clause then removes articles
            // with no such code.
            sb.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", (int)CodeType.TYPE_CODE_ARTICLE);

            //condition
            sb.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})", StringSQL.GenerationIN(_Magasin), _ParamExportEdi.CronArgsExportEDI.No_Fournisseur, StringSQL.GenerationIN(_Marque));
            sb.Append("GROUP BY m.code_modele, a.stock, a.no_article, a.derniere_date_vte, a.pva, a.no_magasin, m.no_marque ");
            sb.Append("HAVING MAX(co.code) is not null ");
            // Enregistrement depends on this order: it opens a message whenever store or brand
            // changes, so unordered rows would split a pair over several messages.
            sb.Append("ORDER BY a.no_magasin, m.no_marque ");
            
            return sb.ToString();
        }
    }
}
