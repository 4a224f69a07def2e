/*
 * Builds a stock-only INVRPT report using the same group and per-store-and-brand message layout as
 * the full inventory export, but with fewer columns. The EvUNB handler creates the functional
 * group and resets the line counter. Enregistrement reads five columns from the Query result and
 * ignores rows whose stock at _Date is not positive. For each remaining article it emits an
 * identification, the supplier article code and one stock quantity. Message headers carry a
 * document date from the local clock, the inventory date _Date, and a BY party instead of CO.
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
    class ExportateurInvrpt35_stock : ExportateurEDI
    {
        private const string Groupe = "INVRPT";

        /// <summary>
        /// Message being filled; replaced whenever the store or brand of the row changes.
        /// </summary>
        private UNH _UNH;
        /// <summary>
        /// Group built by the EvUNB handler; Enregistrement adds messages to it, so the handler
        /// must run first.
        /// </summary>
        private UNG _UNG;

        public ExportateurInvrpt35_stock(ParamExportEdi ParamExportEdi, DateTime? DateTache) : base(ParamExportEdi, DateTache)
        {
            this.EvUNB += new EventHandler<UNBEventArgs>(this.ExportateurInvrpt_EvUNB);
        }

        /// <summary>
        /// Same group header as the full inventory export: sender and recipient identifiers, _Date
        /// as yyMMdd and HHmm, a CalCulNoEdi reference and the D/96A/EAN004 version.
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

            // Reset per interchange only, so LIN numbers continue across all messages of the
            // interchange.
            e.UNB.Cpt = 0;
        }

        public override string NameFile(params object[] infos)
        {
            // Named from the current UTC time to the millisecond; infos is not read.
            return string.Format("INVRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        /// <summary>
        /// Traite chaque ligne de la requete
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            // Store and brand of the message in progress, compared with columns 3 and 4 of each
            // row.
            long no_magasin = 0, no_marque = 0;

            foreach( object[] l in ListDonnee)
            {
                // Column 2 is the stock rolled back to _Date; rows at zero or below are dropped
                // before the cancellation check, so they neither open a message nor advance Cpt.
                if (Convert.ToInt32(l[2]) > 0)
                {
                    ContexteMetier.ProgressTraitment.CancelCheck();


                    // Rows without an article code are also skipped.
                    if (l[0] != null && l[0] != DBNull.Value)
                    {
                        //Comparaison magasin ou marque part changer.
                        if (no_magasin != Convert.ToInt64(l[3]) || no_marque != Convert.ToInt64(l[4]))
                        {
                            no_magasin = Convert.ToInt64(l[3]);
                            no_marque = Convert.ToInt64(l[4]);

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
                            C_BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;

                            _UNH.WriteEDIs.Add(C_BGM);

                            DTM dtm = new DTM(UNB.UNA);
                            dtm.C507.QualifiantDeLaDateOuHeureOuPeriode = "137"; //Date du document
                            // Document date 137 comes from the local clock, while the inventory
                            // date below uses _Date and the file name uses UTC.
                            dtm.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", DateTime.Now);
                            dtm.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102"; // CCYYMMDD

                            _UNH.WriteEDIs.Add(dtm);

                            DTM dtm2 = new DTM(UNB.UNA);
                            dtm2.C507.QualifiantDeLaDateOuHeureOuPeriode = "366"; //Date de l'inventaire
                            dtm2.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                            dtm2.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102"; // CCYYMMDD
                            _UNH.WriteEDIs.Add(dtm2);

                            NAD nad = new NAD(UNB.UNA);
                            nad.QualifiantDeLIntervenant = "SU"; // Fournisseur
                            // Identifiers are trimmed in this export before being placed in the
                            // NAD segments.
                            nad.C082.IdentificationDeLintervenant = this._DMarque[no_marque].IdentificationDuFournisseur.Trim();
                            nad.C082.OrganismeResponsableDeLaListeDeCodes = "9";  // Code EAN
                            _UNH.WriteEDIs.Add(nad);

                            NAD nad2 = new NAD(UNB.UNA);
                            nad2.QualifiantDeLIntervenant = "BY"; // Acheteur
                            // The sender identifier is sent as the buyer (BY) party.
                            nad2.C082.IdentificationDeLintervenant = this._ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur.Trim();
                            nad2.C082.OrganismeResponsableDeLaListeDeCodes = "9";  // Code EAN
                            _UNH.WriteEDIs.Add(nad2);

                            NAD nad3 = new NAD(UNB.UNA);

                            nad3.QualifiantDeLIntervenant = "GY"; // Store
                            nad3.C082.IdentificationDeLintervenant = this._DMagasin[no_magasin].IdentificationDuMagasin.Trim();
                            nad3.C082.OrganismeResponsableDeLaListeDeCodes = "9"; // Code EAN
                            _UNH.WriteEDIs.Add(nad3);
                        }

                        // Incremented before the LIN, so the first line of each interchange is 1.
                        UNB.Cpt++;

                        // Identification du produit

                        LIN conLIN = new LIN(UNB.UNA);
                        conLIN.NumeroDeLigne = UNB.Cpt.ToString();
                        // Column 0 is the article code, trimmed; column 1 below is the model code.
                        conLIN.C212.CodeDeLObjet = Convert.ToString(l[0]).Trim();
                        conLIN.C212.TypeDeCodeDeLObjet = "EN"; //GTIN - EAN UCC AIAG

                        _UNH.WriteEDIs.Add(conLIN);

                        PIA conPIA = new PIA(UNB.UNA);
                        conPIA.QualifiantDeLaFonctionIdentificationDuProduit = "1"; //produit supplemantaire
                        conPIA.C212_0.CodeDeLObjet = Convert.ToString(l[1]);
                        conPIA.C212_0.TypeDeCodeDeLObjet = "SA"; //Code article du fournisseur.


                        _UNH.WriteEDIs.Add(conPIA);

                        //Quantité de l'inventaire.
                        QTY conQTY =new QTY(UNB.UNA);
                        // Quantity 145 carries column 2, the same stock value that passed the
                        // positive check above.
                        conQTY.C186.QualifiantDeQuantite = "145"; //Quantité en stock
                        conQTY.C186.Quantite = Convert.ToString(l[2]);
                        conQTY.C186.QualifiantDeLUniteDeMesure = "PCE"; //PCE : Unité

                        _UNH.WriteEDIs.Add(conQTY);

                        PRI conPRI = new PRI(UNB.UNA);
                        conPRI.C509.QualifiantDuPrix = "AAB";
                    }
                }
            }
        
        }

        /// <summary>
        /// Returns five columns in the order Enregistrement reads them: code, model, stock at
        /// _Date, store and brand.
        /// </summary>
        protected override string Query()
        {
            StringBuilder sb = new StringBuilder();

            //Nouvelle requete
            sb.Append("SELECT MAX(co.code), m.code_modele, a.stock ");
            //Somme des ventes
            sb.Append("+ COALESCE((");
            sb.Append("SELECT SUM(d.qt_vte) ");
            sb.Append("FROM detvte AS d ");
            // Stock is rolled back to _Date: sales after the date are added back, store movements
            // after it are subtracted with their sign, and receptions after it are subtracted. Example:
            // stock 10, 3 sold since, 4 received since gives 10 + 3 - 4 = 9.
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

            // Store and brand become columns 3 and 4, so the indexes differ from the full
            // inventory export.
            sb.Append("a.no_magasin, m.no_marque ");

            sb.Append("FROM article AS a ");

            //Joins stock
            sb.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            sb.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            sb.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");

            //joins critcode
            sb.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // Only article-type codes are joined; HAVING then drops articles without one.
            sb.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", (int)CodeType.TYPE_CODE_ARTICLE);

            //condition
            sb.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})", StringSQL.GenerationIN(_Magasin), _ParamExportEdi.CronArgsExportEDI.No_Fournisseur, StringSQL.GenerationIN(_Marque));
            sb.Append("GROUP BY m.code_modele, a.stock, a.no_article, m.no_marque ");
            sb.Append("HAVING MAX(co.code) is not null ");
            // Required by Enregistrement's store and brand change test, which relies on rows of
            // one pair being adjacent.
            sb.Append("ORDER BY a.no_magasin, m.no_marque ");
            
            return sb.ToString();
        }
    }
}
