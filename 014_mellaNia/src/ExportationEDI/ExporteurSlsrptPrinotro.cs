/*
 * Builds an EDIFACT SLSRPT sales report from sales-detail rows returned by Query, using a group
 * header that the EvUNB handler fills with sender, recipient, preparation time and version.
 * Enregistrement walks the rows in order and opens a new UNH with BGM, DTM, NAD and CUX headers
 * whenever the brand's supplier identifier changes. It writes LOC with a sale-day DTM whenever the
 * store or day changes, and emits, for every row, LIN, optional RFF, four PRI values derived from
 * line totals, tax and quantity, a transaction RFF, QTY and an optional NAD. The handler must run
 * first, since messages go into the group it assigns.
 */
using ICSharpCode.SharpZipLib.Tar;
using Objetenumere;
using fenroLix.EDI.Block;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet;

namespace fenroLix.ExportationEDI
{
    /// <summary>
    /// Sales-report exporter that reports per-unit prices with and without tax and a transaction
    /// reference for each line.
    /// </summary>
    class ExporteurSlsrptPrinotro : ExportateurEDI
    {
        /// <summary>
        /// Used both as the functional group identification and as the message type of every UNH.
        /// </summary>
        private const string Groupe = "SLSRPT";
        /// <summary>
        /// Message currently being filled; it is replaced when the supplier identifier changes, and
        /// later segments go into it.
        /// </summary>
        UNH _UNH;
        /// <summary>
        /// Group built by the EvUNB handler; Enregistrement appends every message to it.
        /// </summary>
        UNG _UNG;

        public ExporteurSlsrptPrinotro(ParamExportEdi ParamExportEdi, DateTime? DateTache) : base(ParamExportEdi, DateTache)
        {
            EvUNB += ExportateurInvrpt_EvUNB;
        }

        /// <summary>
        /// Methode EvUNB UNB
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExportateurEDI.UNBEventArgs"/> instance containing the event data.</param>
        private void ExportateurInvrpt_EvUNB(object sender, ExportateurEDI.UNBEventArgs e)
        {
            // A new group is built and added on every call, unlike an exporter that reuses an
            // existing one.
            _UNG = new UNG(e.UNB.UNA);
            _UNG.IdentificationDeGroupeFonctionnel = Groupe;
            _UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            // Both sender and recipient identifications use qualifier 14.
            _UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";
            _UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            _UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";
            // Preparation date and time come from _Date as yyMMdd and HHmm, not from the clock.
            _UNG.S004.DateDePreparation = string.Format("{0:yyMMdd}", _Date);
            _UNG.S004.HeureDePreparation = string.Format("{0:HHmm}", _Date);
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi();
            _UNG.AgenceDeControle = "UN";
            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";
            e.UNB.UNGs.Add(_UNG);
            // Reset so LIN numbering starts at 1 for this interchange and runs on across its
            // messages.
            e.UNB.Cpt = 0;
        }

        /// <summary>
        /// Nom du fichier EDI
        /// </summary>
        /// <param name="infos">Marque</param>
        /// <returns>Nom de Fichier</returns>
        public override string NameFile(params object[] infos)
        {
            // Name is SLSRPT_, then the UTC date as yyyyMMdd, an underscore and HHmmssfff;
            // milliseconds reduce name clashes between quick runs. The infos arguments are not
            // used.
            return string.Format("SLSRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        /// <summary>
        /// Méthode Enregistrement du Message 
        /// </summary>        
        /// <param name="Traitement">Traitement</param>
        /// <param name="UNB">UNB</param>
        /// <param name="ListDonnee">ListDonnee</param>
        protected override void Enregistrement(RepGestionBase.ContexteMetier ContexteMetier, UNB UNB, List<UNB> UNBs, List<Object[]> ListDonnee)
        {
            ProgressTraitment Traitement = ContexteMetier.ProgressTraitment;
            string NoMarqueEnCours = "";
            string DateEnCours = "";
            string MagasinEnCours = "";
            // The first valid row opens a message as long as its supplier identifier differs from
            // this initial value.
            string MarqueEnCours = "-%ù^^plmklsdghrezheahaegdfsfdsdfzr  q   dqsdqftt";
            foreach (Object[] dOnnee in ListDonnee)
            {
                Traitement.CancelCheck();
                // Rows with a null or DBNull first column are skipped and do not consume a line
                // number.
                if (dOnnee[0] != null && dOnnee[0] != DBNull.Value)
                {
                    UNB.Cpt++;
                    string NoMagasin = Convert.ToString(dOnnee[(int)SelectValue.NoMagasin]);
                    // Grouping uses the brand's supplier identifier, so brands sharing it stay in
                    // one message.
                    string NoMarque = _DMarque[Convert.ToString(dOnnee[(int)SelectValue.NoMarque])].IdentificationDuFournisseur;

                    if (MarqueEnCours != NoMarque) // MARQUE A CHAQUE CHANGEMENT DE NoMarque
                    {
                        MarqueEnCours = NoMarque;
                        // Both reset to empty, so the first row of a new message always writes its
                        // LOC block.
                        MagasinEnCours = "";
                        DateEnCours = "";
                        NoMarqueEnCours = Convert.ToString(dOnnee[(int)SelectValue.NoMarque]);
                        // POUR ECRIRE L'UNH - MESSAGE
                        _UNH = new UNH(UNB.UNA);
                        _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                        _UNH.S009.IdentificationTypeDeMessage = Groupe;
                        _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                        _UNH.S009.NumeroDEdition = "96A";
                        _UNH.S009.AgenceDeControle = "UN";
                        _UNH.S009.CodeAttribueParLAssociation = "EAN004";
                        _UNG.UNHs.Add(_UNH);

                        // POUR ECRIRE LE BGM - MESSAGE
                        BGM BGM = new BGM(UNB.UNA);
                        BGM.C002.NomDuDocumentOuMessageEnCode = "73E";
                        BGM.C002.OrganismeResponsableDeLaListeDeCodes = "9";
                        BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                        _UNH.WriteEDIs.Add(BGM);

                        // POUR ECRIRE LE DTM - MESSAGE
                        DTM DTMChargement = new DTM(UNB.UNA);
                        DTMChargement.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                        DTMChargement.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", DateTime.Now);
                        DTMChargement.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTMChargement);

                        // POUR ECRIRE LE DTM - MESSAGE
                        DTM DTMChargementDebut = new DTM(UNB.UNA);
                        DTMChargementDebut.C507.QualifiantDeLaDateOuHeureOuPeriode = "90";
                        // DateMin and DateMax arrive as YYYYMMDD text over the whole result, so
                        // every message carries the same period.
                        DTMChargementDebut.C507.DateOuHeureOuPeriode = dOnnee[((int)SelectValue.DateMin)].ToString();
                        DTMChargementDebut.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTMChargementDebut);

                        // POUR ECRIRE LE DTM - MESSAGE
                        DTM DTMChargementFin = new DTM(UNB.UNA);
                        DTMChargementFin.C507.QualifiantDeLaDateOuHeureOuPeriode = "91";
                        DTMChargementFin.C507.DateOuHeureOuPeriode = dOnnee[((int)SelectValue.DateMax)].ToString();
                        DTMChargementFin.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTMChargementFin);

                        // POUR ECRIRE LE NAD (EL_SENDER MARQUE) - MESSAGE
                        NAD NADSU = new NAD(UNB.UNA);
                        NADSU.QualifiantDeLIntervenant = "SU";
                        NADSU.C082.IdentificationDeLintervenant = _DMarque[NoMarqueEnCours].IdentificationDuFournisseur;
                        NADSU.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADSU);

                        // POUR ECRIRE LE NAD (EL_SENDER MARQUE) - MESSAGE
                        NAD NADSE = new NAD(UNB.UNA);
                        NADSE.QualifiantDeLIntervenant = "SE";
                        NADSE.C082.IdentificationDeLintervenant = _DMarque[NoMarqueEnCours].IdentificationDuFournisseur;
                        NADSE.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADSE);

                        // POUR ECRIRE LE NAD (EL_RECEIVER EMETTEUR) - MESSAGE
                        NAD NADBY = new NAD(UNB.UNA);
                        NADBY.QualifiantDeLIntervenant = "BY";
                        NADBY.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        NADBY.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADBY);

                        // POUR ECRIRE LE CUX - MESSAGE
                        CUX CUX = new CUX(UNB.UNA);
                        CUX.C504_0.QualifiantDeLUtilisationDeLaMonnaie = "2";
                        CUX.C504_0.Monnaie = "EUR";
                        CUX.C504_0.QualifiantDeLaMonnaie = "10";
                        _UNH.WriteEDIs.Add(CUX);
                    }


                    // à chaque changement de magasin ou de date
                    if (MagasinEnCours != _DMagasin[NoMagasin].IdentificationDuMagasin ||
                        DateEnCours != string.Format("{0:yyyyMMdd}", Convert.ToDateTime(dOnnee[(int)SelectValue.DateVte])))
                    {
                        // POUR ECRIRE LE LOC - MAGASIN
                        LOC LOC = new LOC(UNB.UNA);
                        LOC.QualifiantDuLieuOuEmplacement = "162";
                        LOC.C517.IdentificationDuLieuOuEmplacement = (_DMagasin[NoMagasin].IdentificationDuMagasin);
                        LOC.C517.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(LOC);

                        // POUR ECRIRE LE DTM - MAGASIN
                        DTM DTMDebut = new DTM(UNB.UNA);
                        // Qualifier 356 carries the actual sale day of this row, not the overall
                        // period.
                        DTMDebut.C507.QualifiantDeLaDateOuHeureOuPeriode = "356";
                        DTMDebut.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(dOnnee[(int)SelectValue.DateVte]));
                        DTMDebut.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTMDebut);

                    }
                    // Updated after the comparison so the next row is compared with this one.
                    MagasinEnCours = _DMagasin[NoMagasin].IdentificationDuMagasin;
                    DateEnCours = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(dOnnee[(int)SelectValue.DateVte]));

                    // POUR ECRIRE LIN - ARTICLE
                    LIN LIN = new LIN(UNB.UNA);
                    LIN.NumeroDeLigne = UNB.Cpt.ToString();
                    LIN.C212.CodeDeLObjet = Convert.ToString(dOnnee[((int)SelectValue.CodeProduit)]).Trim();
                    LIN.C212.TypeDeCodeDeLObjet = "EN";
                    _UNH.WriteEDIs.Add(LIN);

                    // POUR ECRIRE le RFF - ARTICLE
                    if (_DMagasin[NoMagasin].CodeVte_FG != "")
                    {
                        RFF RFF = new RFF(UNB.UNA);
                        RFF.C506.QualifiantDeLaReference = "PQ";
                        RFF.C506.NumeroDeLaReference = _DMagasin[NoMagasin].CodeVte_FG;
                        _UNH.WriteEDIs.Add(RFF);
                    }

                    decimal PVTReel = Convert.ToDecimal(dOnnee[((int)SelectValue.LigPVT)]);
                    decimal TVA = Convert.ToDecimal(dOnnee[((int)SelectValue.LigTva)]);
                    // Zero tax becomes 1 so the divisions below leave amounts unchanged instead of
                    // dividing by zero.
                    if (TVA == 0)
                        TVA = 1;
                    decimal Remise = Convert.ToDecimal(dOnnee[((int)SelectValue.LigRemise)]);
                    decimal PV = Convert.ToDecimal(dOnnee[((int)SelectValue.DetPV)]);
                    // Query excludes zero quantities, which keeps the per-unit divisions below
                    // defined.
                    int Qte = Convert.ToInt32(dOnnee[((int)SelectValue.Quantite)]);

                    //PRECPF. Original price (Ex-VAT) - AAA
                    PRI PRECPF = new PRI(UNB.UNA);
                    PRECPF.C509.QualifiantDuPrix = "AAA";
                    // Per-unit net price without tax: pvt 120, discount 0, taxe1 1.2 and quantity
                    // -2 give 120 / 1.2 / 2 = 50.
                    PRECPF.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(PVTReel - Remise) / TVA / Convert.ToDecimal(Math.Abs(Qte)));
                    PRECPF.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRECPF);

                    //PRENPF. Original Price not deducting vat NTP
                    PRI PRENPF = new PRI(UNB.UNA);
                    PRENPF.C509.QualifiantDuPrix = "NTP";
                    // Same per-unit net amount without the tax division: the figures above give
                    // 120 / 2 = 60.
                    PRENPF.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(PVTReel - Remise) / Convert.ToDecimal(Math.Abs(Qte)));
                    PRENPF.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRENPF);

                    //PRECPV. Original recommend price (Ex VAT) --> AAB -->cpv
                    PRI PRECPV = new PRI(UNB.UNA);
                    PRECPV.C509.QualifiantDuPrix = "AAB";
                    // Unit sale price taken as positive, unchanged.
                    PRECPV.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(PV));
                    PRECPV.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRECPV);

                    //PRENPV. Original recommend price (net precise) --> GRP -->npv
                    PRI PRENPV = new PRI(UNB.UNA);
                    PRENPV.C509.QualifiantDuPrix = "GRP";
                    // Unit sale price divided by the tax value: pv 60 with taxe1 1.2 gives 50.
                    PRENPV.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(PV) / TVA);
                    PRENPV.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRENPV);

                    // POUR ECRIRE le RFF - TRansac
                    RFF RFFTrans = new RFF(UNB.UNA);
                    RFFTrans.C506.QualifiantDeLaReference = "TN";
                    // Transaction reference comes from the Transaction column.
                    RFFTrans.C506.NumeroDeLaReference = dOnnee[((int)SelectValue.Transaction)].ToString();
                    _UNH.WriteEDIs.Add(RFFTrans);

                    // POUR ECRIRE la QTE - VENTE
                    QTY QTY = new QTY(UNB.UNA);
                    QTY.C186.QualifiantDeQuantite = "153";
                    QTY.C186.Quantite = Convert.ToString(Qte);
                    QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                    _UNH.WriteEDIs.Add(QTY);


                    // POUR ECRIRE LE NAD X47
                    if (_DMagasin[NoMagasin].Code_X47 != "")
                    {
                        NAD DestinationTiers = new NAD(UNB.UNA);
                        DestinationTiers.QualifiantDeLIntervenant = "X47";
                        DestinationTiers.C082.IdentificationDeLintervenant = _DMagasin[NoMagasin].Code_X47;
                        DestinationTiers.C082.OrganismeResponsableDeLaListeDeCodes = "ZZZ";
                        _UNH.WriteEDIs.Add(DestinationTiers);
                    }




                }
            }
        }

        /// <summary>
        /// Requête pour recuperer les ventes
        /// </summary>
        /// <returns></returns>
        protected override string Query()
        {
            // Column order must match the SelectValue indexes used in Enregistrement; the trailing
            // numbers mark each position.
            StringBuilder SQL = new StringBuilder();
            SQL.Append("SELECT DISTINCT ");
            SQL.Append("d.date_vte, "); //0
            // Window MAX keeps one code per sale detail, so DISTINCT can collapse duplicate join
            // rows.
            SQL.Append("MAX(co.code) OVER (PARTITION BY d.no_detvte), "); //1
            SQL.Append("d.pvt, ");//2
            SQL.Append("d.taxe1, ");//3
            SQL.Append("d.remise, ");//4
            SQL.Append("d.pv, ");//5
            SQL.Append("d.qt_vte, ");//6
            SQL.Append("a.no_magasin, ");//7
            SQL.Append("m.no_marque, ");//8
            // Empty OVER () spans the whole filtered result, giving every row the same first and
            // last sale date as YYYYMMDD text.
            SQL.Append("to_char(min(d.date_vte) OVER (), 'YYYYMMDD'), ");//9
            SQL.Append("to_char(max(d.date_vte) OVER (), 'YYYYMMDD'), ");//10
            // Sale line number is selected here.
            SQL.Append("l.no_ligvte, ");//11
            SQL.Append("d.no_detvte ");//12
            SQL.Append("FROM detvte AS d ");
            SQL.Append("LEFT JOIN ligvte AS l USING(no_ligvte) ");
            SQL.Append("LEFT JOIN entvte AS e USING(no_entvte) ");
            SQL.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
            SQL.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            SQL.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            SQL.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            SQL.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            SQL.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", Objetenumere.CodeType.COCODE.getInt());
            // Conditions on e, m, c, co and lfm discard rows where those LEFT JOINs found nothing.
            SQL.AppendFormat("WHERE e.caisse >= 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND d.no_critmod IS NOT NULL  and co.type = {3}  AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})", DalvaFen.StringSQL.GenerationIN(_Magasin), _ParamExportEdi.CronArgsExportEDI.No_Fournisseur, DalvaFen.StringSQL.GenerationIN(_Marque), Objetenumere.CodeType.COCODE.getInt());

            // OneInsert selects lines inserted after _Date; otherwise it takes sale dates from
            // _Date minus XJouDebut days up to _Date inclusive. Both modes exclude zero
            // quantities.
            if (_ParamExportEdi.CronArgsExportEDI.OneInsert)
                SQL.AppendFormat("  AND l.t_dateinsert > '{0}' AND d.qt_vte <> 0", DalvaFen.StringSQL.FormatSQLDateTime(_Date));
            else
                SQL.AppendFormat("  AND d.date_vte >= '{1}' AND d.date_vte <= '{0}' AND d.qt_vte <> 0", DalvaFen.StringSQL.FormatSQLDate(_Date), DalvaFen.StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));

            // Ordering by date first lets a brand recur after another, and each change opens a new
            // message.
            SQL.Append(" ORDER BY d.date_vte, a.no_magasin, m.no_marque ");
            return SQL.ToString();
        }
    }
}
