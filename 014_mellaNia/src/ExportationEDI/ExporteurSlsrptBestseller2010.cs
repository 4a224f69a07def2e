/*
 * Builds an EDIFACT SLSRPT sales report from sales-detail rows returned by Query. Enregistrement
 * walks those rows in order. It opens a new UNH message, with BGM, DTM, NAD, RFF and CUX headers,
 * whenever the brand's supplier identifier changes. It writes LOC plus DTM whenever the store or
 * sale day changes, and writes LIN, IMD, RFF, PRI and QTY segments for every row. The EvUNB
 * handler must run before Enregistrement, because messages are appended to the group it creates
 * and line numbers come from the counter it resets.
 */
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
    /// Sales-report exporter that adds its messages to a single UNG and carries purchase price
    /// (PAMP) and net sale price for each line.
    /// </summary>
    class ExporteurSlsrptBestseller2010 : ExportateurEDI
    {
        /// <summary>
        /// Message type code written into every UNH this exporter creates.
        /// </summary>
        private const string Groupe = "SLSRPT";
        /// <summary>
        /// Message currently being filled; it is replaced when the supplier identifier changes
        /// between consecutive rows, and every segment written afterwards goes into it.
        /// </summary>
        UNH _UNH;
        /// <summary>
        /// Group receiving every UNH; it is only assigned by the EvUNB handler when the interchange
        /// has no group yet.
        /// </summary>
        UNG _UNG;

        public ExporteurSlsrptBestseller2010(ParamExportEdi ParamExportEdi, DateTime? DateTache)
            : base(ParamExportEdi, DateTache)
        {
            // Hooks the interchange preparation so the syntax, counter and group are set before
            // rows are recorded.
            EvUNB += ExportateurInvrpt_EvUNB;
        }

        /// <summary>
        /// Methode EvUNB UNB
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExportateurEDI.UNBEventArgs"/> instance containing the event data.</param>
        private void ExportateurInvrpt_EvUNB(object sender, ExportateurEDI.UNBEventArgs e)
        {
            // Forces the UNA service string to be written and resets Cpt, which Enregistrement
            // increments per row and uses as the LIN line number for the whole interchange, across
            // messages.
            e.UNB.UNA.ForceWrite();
            e.UNB.IdentifiantDeSyntaxe = "UNOC";
            e.UNB.Cpt = 0;
            // A group is added only when the interchange has none, so a repeated event does not
            // create a second group.
            if (e.UNB.UNGs.Count == 0)
            {
                _UNG = new UNG(e.UNB.UNA);
                e.UNB.UNGs.Add(_UNG);
            }
        }

        /// <summary>
        /// Nom du fichier EDI
        /// </summary>
        /// <param name="infos">Marque</param>
        /// <returns>Nom de Fichier</returns>
        public override string NameFile(params object[] infos)
        {
            // Name is SLS_, then the UTC date as ddMMyyyy immediately followed by HHmmss, then an
            // underscore and the sender identification; the infos arguments are not used.
            return string.Format("SLS_{0:ddMMyyyy}{0:HHmmss}_{1}.edi", DateTime.UtcNow, _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur);
        }

        /// <summary>
        /// Méthode Enregistrement du Message 
        /// </summary>        
        /// <param name="Traitement">Traitement</param>
        /// <param name="UNB">UNB</param>
        /// <param name="ListDonnee">ListDonnee</param>
        protected override void Enregistrement(RepGestionBase.ContexteMetier ContexteMetier, UNB UNB, List<UNB> UNBs, List<Object[]> ListDonnee)
        {
            // Tracking values for the current brand, store and sale day; a row differing from them
            // triggers a new message or store block.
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
                // Rows whose first column is null or DBNull are skipped entirely and do not
                // consume a line number.
                if (dOnnee[0] != null && dOnnee[0] != DBNull.Value)
                {
                    UNB.Cpt++;
                    string NoMagasin = Convert.ToString(dOnnee[(int)SelectValue.NoMagasin]);
                    // Grouping uses the brand's supplier identifier, not the brand number, so
                    // brands sharing one supplier identifier stay in the same message.
                    string NoMarque = _DMarque[Convert.ToString(dOnnee[(int)SelectValue.NoMarque])].IdentificationDuFournisseur;

                    if (MarqueEnCours != NoMarque) // MARQUE A CHAQUE CHANGEMENT DE NoMarque
                    {
                        MarqueEnCours = NoMarque;
                        // Null never equals a store identifier, so the first row of every new
                        // message also writes its LOC block.
                        MagasinEnCours = null;
                        NoMarqueEnCours = Convert.ToString(dOnnee[(int)SelectValue.NoMarque]);
                        // POUR ECRIRE L'UNH - MESSAGE
                        _UNH = new UNH(UNB.UNA);
                        // The same reference number is reused as the BGM document number below.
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
                        // DateMin arrives as YYYYMMDD text from the query and is copied unchanged;
                        // it is computed over the whole result, so every message carries the same
                        // period.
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
                        // Looked up again by brand number, which yields the same identifier
                        // already stored in MarqueEnCours.
                        NADSU.C082.IdentificationDeLintervenant = _DMarque[NoMarqueEnCours].IdentificationDuFournisseur;//fournisseur
                        NADSU.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADSU);

                        // POUR ECRIRE LE NAD (EL_RECEIVER EMETTEUR) - MESSAGE
                        NAD NADBY = new NAD(UNB.UNA);
                        NADBY.QualifiantDeLIntervenant = "BY";
                        NADBY.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        NADBY.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADBY);

                        // POUR ECRIRE IE RFF - MESSAGE
                        RFF RFF = new RFF(UNB.UNA);
                        RFF.C506.QualifiantDeLaReference = "SD";
                        // Message-level store reference comes from the row that opened the
                        // message, even if later rows belong to other stores.
                        RFF.C506.NumeroDeLaReference = _DMagasin[NoMagasin].CodeInterne_API;
                        _UNH.WriteEDIs.Add(RFF);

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
                        DTMDebut.C507.QualifiantDeLaDateOuHeureOuPeriode = "90";
                        // DateMin and DateMax are parsed back from YYYYMMDD text and reformatted,
                        // so these DTMs repeat the overall period rather than the single sale day.
                        DTMDebut.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", getDateTime(dOnnee[(int)SelectValue.DateMin]));
                        DTMDebut.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTMDebut);

                        DTM DTMFin = new DTM(UNB.UNA);
                        DTMFin.C507.QualifiantDeLaDateOuHeureOuPeriode = "91";
                        DTMFin.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", getDateTime(dOnnee[(int)SelectValue.DateMax]));
                        DTMFin.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTMFin);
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

                    // POUR ECRIRE IMD - ARTICLE
                    IMD IMD = new IMD(UNB.UNA);
                    IMD.ItemDescritionCode = "A";
                    IMD.ItemChatacteristicCode = "DSC";
                    // Description comes from the ArticleSupp column, trimmed.
                    IMD.C273.ItemDecritpion = Convert.ToString(dOnnee[((int)SelectValue.ArticleSupp)]).Trim();
                    _UNH.WriteEDIs.Add(IMD);

                    // POUR ECRIRE le RFF - ARTICLE
                    RFF RFFArticle = new RFF(UNB.UNA);
                    RFFArticle.C506.QualifiantDeLaReference = "SD";
                    RFFArticle.C506.NumeroDeLaReference = _DMagasin[NoMagasin].CodeArticle_ZZZ;
                    _UNH.WriteEDIs.Add(RFFArticle);

                    // Convert.ToDecimal and Convert.ToInt32 throw on a DBNull in any of these
                    // columns.
                    decimal PVTReel = Convert.ToDecimal(dOnnee[((int)SelectValue.LigPVT)]);
                    decimal TVA = Convert.ToDecimal(dOnnee[((int)SelectValue.LigTva)]);
                    decimal Remise = Convert.ToDecimal(dOnnee[((int)SelectValue.LigRemise)]);
                    decimal PV = Convert.ToDecimal(dOnnee[((int)SelectValue.DetPV)]);
                    int Qte = Convert.ToInt32(dOnnee[((int)SelectValue.Quantite)]);
                    decimal PrixpayeH = Convert.ToDecimal(dOnnee[((int)SelectValue.PAMP)]);

                    //AAA PRIX PAYE H.T. = PAMP * QUANTITE
                    PRI PRICPF = new PRI(UNB.UNA);
                    PRICPF.C509.QualifiantDuPrix = "AAA";
                    // Total purchase price for the line, always positive: PAMP 12.5 with quantity
                    // -3 gives 37.5.
                    PRICPF.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(PrixpayeH * Qte));
                    PRICPF.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRICPF);

                    //AAE PRIX DE VENTE (HORS TVA)
                    PRI PRECPF = new PRI(UNB.UNA);
                    PRECPF.C509.QualifiantDuPrix = "AAE";
                    // Net line amount as the sale total minus the discount, made positive: pvt 100
                    // with discount 15 gives 85.
                    PRECPF.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(PVTReel - Remise));
                    PRECPF.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRECPF);

                    // POUR ECRIRE la QTE - VENTE
                    if (Qte >= 0)
                    {
                        QTY QTY = new QTY(UNB.UNA);
                        QTY.C186.QualifiantDeQuantite = "153";
                        QTY.C186.Quantite = Convert.ToString(Qte);
                        QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                        _UNH.WriteEDIs.Add(QTY);
                    }
                    else
                    {
                        QTY QTY = new QTY(UNB.UNA);
                        QTY.C186.QualifiantDeQuantite = "61";
                        QTY.C186.Quantite = Convert.ToString(-(Qte));
                        QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                        _UNH.WriteEDIs.Add(QTY);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first eight characters as year (0 to 3), month (4 to 5) and day (6 to 7);
        /// shorter text makes Substring throw and non-digit text makes Convert throw.
        /// </summary>
        private DateTime getDateTime(object value)
        {
            string v = value.ToString();
            return new DateTime(Convert.ToInt32(v.Substring(0, 4)), Convert.ToInt32(v.Substring(4, 2)), Convert.ToInt32(v.Substring(6, 2)));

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
            // Window MAX keeps one code per sale detail, so DISTINCT can collapse the duplicates
            // that several matching code rows would produce.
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
            SQL.Append("m.code_modele, ");//11
            SQL.Append("d.pamp, ");//12
            SQL.Append("d.no_detvte ");//13
            SQL.Append("FROM detvte AS d ");
            SQL.Append("LEFT JOIN ligvte AS l USING(no_ligvte) ");
            SQL.Append("LEFT JOIN entvte AS e USING(no_entvte) ");
            SQL.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
            SQL.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            SQL.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            SQL.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            SQL.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            SQL.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", Objetenumere.CodeType.COCODE.getInt());
            // Conditions on e, m, c, co and lfm discard rows where those LEFT JOINs found nothing,
            // so each returned row has a store, brand, supplier link and code.
            SQL.AppendFormat("WHERE e.caisse >= 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND d.no_critmod IS NOT NULL  and co.type = {3}  AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})", DalvaFen.StringSQL.GenerationIN(_Magasin), _ParamExportEdi.CronArgsExportEDI.No_Fournisseur, DalvaFen.StringSQL.GenerationIN(_Marque), Objetenumere.CodeType.COCODE.getInt());

            // OneInsert selects rows whose sale line was inserted after _Date; otherwise it takes
            // sale dates from _Date minus XJouDebut days up to _Date inclusive, so 7 gives eight
            // days. Both modes exclude zero quantities.
            if (_ParamExportEdi.CronArgsExportEDI.OneInsert)
                SQL.AppendFormat("  AND l.t_dateinsert > '{0}' AND d.qt_vte <> 0", DalvaFen.StringSQL.FormatSQLDateTime(_Date));
            else
                SQL.AppendFormat("  AND d.date_vte >= '{1}' AND d.date_vte <= '{0}' AND d.qt_vte <> 0", DalvaFen.StringSQL.FormatSQLDate(_Date), DalvaFen.StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));

            // Ordering by date first means a brand can recur after another brand, and each such
            // change opens a new message in Enregistrement.
            SQL.Append(" ORDER BY d.date_vte, a.no_magasin, m.no_marque ");
            return SQL.ToString();
        }
    }

}
