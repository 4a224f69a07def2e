/*
 * Writes sales report data as EDI segments for an interchange built through ExportateurEDI. When
 * EvUNB fires, the handler creates the group _UNG, attaches it to the UNB and resets the UNB line
 * counter; Enregistrement needs that group first, since every message it opens is added to _UNG.
 * Enregistrement walks the rows returned by Query in their sorted order. It opens a new UNH with
 * BGM, DTM, NAD and CUX segments whenever the supplier identification of the row's brand changes,
 * adds a LOC/DTM pair when the store or sale day changes, and writes LIN, optional RFF, four PRI,
 * QTY and an optional NAD per row. _UNH holds the message currently being filled.
 */
using LoadResources;
using mellaNia.EDI.Block;
using System;
using System.Collections.Generic;
using System.Text;
using TemplateObjet;

namespace mellaNia.ExportationEDI
{
    class ExporteurSlsrpt : ExportateurEDI
    {
        /// <summary>
        /// The same text serves as UNG group identifier, UNH message type and file name prefix.
        /// </summary>
        string Groupe = "SLSRPT";

        UNH _UNH;
        UNG _UNG;

        public ExporteurSlsrpt(ParamExportEdi ParamExportEdi, DateTime? DateTache) : base(ParamExportEdi, DateTache)
        {
            EvUNB += ExportateurInvrpt_EvUNB;
        }

        private void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            _UNG = new UNG(e.UNB.UNA);
            _UNG.IdentificationDeGroupeFonctionnel = Groupe;

            //Identification de l'expéditeur
            _UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            // Sender and recipient identifications come from the scheduled-task arguments, and
            // both use the same code qualifier.
            _UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";

            //Identification du destinataire
            _UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            _UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";

            // Preparation date and time come from _Date, formatted as six digits (year, month,
            // day) and four digits (hours, minutes).
            _UNG.S004.DateDePreparation = String.Format("{0:yyMMdd}", _Date);
            _UNG.S004.HeureDePreparation = String.Format("{0:HHmm}", _Date);

            //No de fichier d'entête de groupe fonctionnel
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi();

            _UNG.AgenceDeControle = "UN";

            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";
            // The group is attached before any row is written; Cpt restarts at zero so LIN numbers
            // count from 1 within each interchange.
            e.UNB.UNGs.Add(_UNG);
            e.UNB.Cpt = 0;
        }

        /// <summary> Nom du fichier
        /// </summary>
        public override string NameFile(params object[] infos)
        {
            // The name is the group text plus the current UTC date and time down to milliseconds,
            // in the form SLSRPT_yyyyMMdd_HHmmssfff.edi with digits filled in; the infos arguments
            // are not used.
            return String.Format("{0}_{1:yyyyMMdd}_{1:HHmmssfff}.edi", Groupe, DateTime.UtcNow);
        }
        /// <summary>
        /// Construction du flux
        /// </summary>
        protected override void Enregistrement(ProgressTraitment Traitement, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            //Réinitialiser la clé
            String IDMagasin = "";
            string DateDeTraite = "";
            string MagasinCourant = "";

            // Starting value for the supplier comparison: the first kept row opens a message
            // unless its supplier identification equals this text.
            string IdentificationDuFournisseur = "-%ù^^plmklsdghrezheahaegdfsfdsdfzr  q   dqsdqftt";
            // Row columns follow the SELECT order in Query: 0 sale date, 1 EAN code, 2 pvt, 3
            // taxe1, 4 remise, 5 pv, 6 quantity, 7 store number, 8 brand number, 9 and 10 earliest
            // and latest sale date of the whole result as YYYYMMDD, 11 detail line number.
            foreach (object[] infos in ListDonnee)
            {
                Traitement.CancelCheck();
                // Rows with a null sale date are skipped without taking a line number.
                if (infos[0] != null && infos[0] != DBNull.Value)
                {
                    // Cpt is not reset per message, so LIN numbers keep counting across messages
                    // of the same interchange.
                    UNB.Cpt++;
                    string No_Magasin = Convert.ToString(infos[7]);
                    // _DMarque is keyed by brand number; a new message starts only when the
                    // supplier identification differs from the previous kept row, and since rows
                    // are sorted by date first, one supplier can get several messages when brands
                    // of different suppliers alternate.
                    string nouveauIdentificationDuFournisseur = _DMarque[Convert.ToString(infos[8])].IdentificationDuFournisseur;
                    if (IdentificationDuFournisseur != nouveauIdentificationDuFournisseur)
                    {
                        IdentificationDuFournisseur = nouveauIdentificationDuFournisseur;
                        MagasinCourant = "";
                        DateDeTraite = "";
                        // IDMagasin holds the brand number from column 8 and keys the supplier NAD
                        // lookups below.
                        IDMagasin = Convert.ToString(infos[8]);
                        _UNH = new UNH(UNB.UNA);
                        //No de fichier d'entête de message
                        _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                        _UNH.S009.IdentificationTypeDeMessage = Groupe;
                        _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                        _UNH.S009.NumeroDEdition = "96A";
                        _UNH.S009.AgenceDeControle = "UN";
                        _UNH.S009.CodeAttribueParLAssociation = "EAN004";

                        _UNG.UNHs.Add(_UNH);

                        // Début du message
                        BGM BGM = new BGM(UNB.UNA)
                        {
                            C002 =
                            {
                                NomDuDocumentOuMessageEnCode = "73E",
                                OrganismeResponsableDeLaListeDeCodes = "9"
                            },
                            NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage
                        };
                        // The BGM document number is the message reference computed just above.
                        _UNH.WriteEDIs.Add(BGM);

                        DTM DTM1 = new DTM(UNB.UNA);
                        DTM1.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                        // The document date uses local DateTime.Now, while DTM 90 and 91 take the
                        // first and last sale dates of the whole result, so every message of a run
                        // carries the same period.
                        DTM1.C507.DateOuHeureOuPeriode = String.Format("{0:yyyyMMdd}", DateTime.Now);
                        DTM1.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTM1);

                        DTM DTM2 = new DTM(UNB.UNA);
                        DTM2.C507.QualifiantDeLaDateOuHeureOuPeriode = "90";
                        DTM2.C507.DateOuHeureOuPeriode = infos[9].ToString();
                        DTM2.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTM2);

                        DTM DTM3 = new DTM(UNB.UNA);
                        DTM3.C507.QualifiantDeLaDateOuHeureOuPeriode = "91";
                        DTM3.C507.DateOuHeureOuPeriode = infos[10].ToString();
                        DTM3.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTM3);

                        NAD ana = new NAD(UNB.UNA);
                        ana.QualifiantDeLIntervenant = "SU";
                        // Both the SU and SE parties get the supplier identification of the brand;
                        // the BY party gets the sender identification.
                        ana.C082.IdentificationDeLintervenant = _DMarque[IDMagasin].IdentificationDuFournisseur;
                        ana.C082.OrganismeResponsableDeLaListeDeCodes = "9";

                        _UNH.WriteEDIs.Add(ana);

                        NAD ana1 = new NAD(UNB.UNA);
                        ana1.QualifiantDeLIntervenant = "SE";
                        ana1.C082.IdentificationDeLintervenant = _DMarque[IDMagasin].IdentificationDuFournisseur;
                        ana1.C082.OrganismeResponsableDeLaListeDeCodes = "9";

                        _UNH.WriteEDIs.Add(ana1);

                        NAD nad1 = new NAD(UNB.UNA);
                        nad1.QualifiantDeLIntervenant = "BY";
                        nad1.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        nad1.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(nad1);

                        //Informations sur la monnaie
                        CUX CUX = new CUX(UNB.UNA);
                        // Currency is fixed to EUR for every message.
                        CUX.C504_0.QualifiantDeLUtilisationDeLaMonnaie = "2";
                        CUX.C504_0.Monnaie = "EUR";
                        CUX.C504_0.QualifiantDeLaMonnaie = "10";
                        _UNH.WriteEDIs.Add(CUX);
                    }

                    // A LOC/DTM pair is written whenever the store or the sale day changes. A new
                    // message resets MagasinCourant and DateDeTraite, so every message starts with
                    // a LOC/DTM of its own.
                    if (MagasinCourant != _DMagasin[No_Magasin].IdentificationDuMagasin || DateDeTraite != String.Format("{0:yyyyMMdd}", Convert.ToDateTime(infos[0])))
                    {
                        LOC LOC = new LOC(UNB.UNA);
                        LOC.QualifiantDuLieuOuEmplacement = "162";
                        // The location is the store identification from _DMagasin, keyed by the
                        // store number in column 7.
                        LOC.C517.IdentificationDuLieuOuEmplacement = _DMagasin[No_Magasin].IdentificationDuMagasin;
                        LOC.C517.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(LOC);

                        DTM DTM1 = new DTM(UNB.UNA);
                        DTM1.C507.QualifiantDeLaDateOuHeureOuPeriode = "356";
                        DTM1.C507.DateOuHeureOuPeriode = String.Format("{0:yyyyMMdd}", Convert.ToDateTime(infos[0]));
                        DTM1.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTM1);

                    }
                    // Remembered after every row so the next row writes a LOC/DTM pair only on a
                    // change.
                    MagasinCourant = _DMagasin[No_Magasin].IdentificationDuMagasin;
                    DateDeTraite = String.Format("{0:yyyyMMdd}", Convert.ToDateTime(infos[0]));

                    LIN LIN = new LIN(UNB.UNA);
                    LIN.NumeroDeLigne = UNB.Cpt.ToString();
                    // The EAN code is trimmed; Query keeps one code per detail line through MAX
                    // over that line.
                    LIN.C212.CodeDeLObjet = Convert.ToString(infos[1]).Trim();  
                    LIN.C212.TypeDeCodeDeLObjet = "EN";
                    _UNH.WriteEDIs.Add(LIN);

                    // RFF is written only when the store has a CodeVte_FG value.
                    if (_DMagasin[No_Magasin].CodeVte_FG != "")
                    {
                        RFF RFF = new RFF(UNB.UNA);
                        RFF.C506.QualifiantDeLaReference = "PQ";
                        RFF.C506.NumeroDeLaReference = _DMagasin[No_Magasin].CodeVte_FG;
                        _UNH.WriteEDIs.Add(RFF);
                    }

                    decimal PvtTTC = Convert.ToDecimal(infos[2]);
                    decimal Taux = Convert.ToDecimal(infos[3]);
                    // A zero taxe1 is replaced by 1 so the divisions below cannot fail and leave
                    // the amounts undivided.
                    if (Taux == 0)
                        Taux = 1;
                    decimal RemiseTTC = Convert.ToDecimal(infos[4]);
                    decimal PVTTTC = Convert.ToDecimal(infos[5]);
                    int qt_vte = Convert.ToInt32(infos[6]);

                    decimal Prix = 0;

                    decimal montant = 0;
                    // Both unit prices use absolute values; Query excludes zero quantities, so the
                    // divisor is non-zero. Example: pvt 120, remise 20, taxe1 1.2 and quantity -2
                    // give montant 100 / 1.2 / 2 = 41.67 before StringDecimal formatting, and Prix
                    // 50.
                    montant = Math.Abs(PvtTTC - RemiseTTC) / Taux / Math.Abs(qt_vte);

                    Prix = Math.Abs(PvtTTC - RemiseTTC) / Math.Abs(qt_vte);

                    // PRI
                    //Montant HT / Qte facturée
                    PRI PRI1 = new PRI(UNB.UNA);
                    PRI1.C509.QualifiantDuPrix = "AAA";
                    PRI1.C509.Prix = UNB.UNA.StringDecimal(montant);
                    PRI1.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRI1);

                    PRI PRI2 = new PRI(UNB.UNA);
                    PRI2.C509.QualifiantDuPrix = "NTP";
                    PRI2.C509.Prix = UNB.UNA.StringDecimal(Prix);
                    PRI2.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRI2);

                    PRI PRI3 = new PRI(UNB.UNA);
                    PRI3.C509.QualifiantDuPrix = "AAB";
                    // AAB uses the absolute pv value and GRP the same value divided by taxe1.
                    PRI3.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(PVTTTC));
                    PRI3.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRI3);

                    PRI PRI4 = new PRI(UNB.UNA);
                    PRI4.C509.QualifiantDuPrix = "GRP";
                    PRI4.C509.Prix = UNB.UNA.StringDecimal(Math.Abs(PVTTTC) / Taux);
                    PRI4.C509.QualifiantDuTypeDePrix = "RTP";
                    _UNH.WriteEDIs.Add(PRI4);

                    // Quantité
                    QTY QTY = new QTY(UNB.UNA);
                    QTY.C186.QualifiantDeQuantite = "153";
                    // The quantity keeps its sign, so a negative quantity is written as negative
                    // while all prices are positive.
                    QTY.C186.Quantite = qt_vte.ToString();
                    QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                    _UNH.WriteEDIs.Add(QTY);


                    // The X47 party is written only for stores with a Code_X47 value.
                    if (_DMagasin[No_Magasin].Code_X47 != "")
                    {
                        //Emplacement d'expédition
                        NAD NAD = new NAD(UNB.UNA);
                        NAD.QualifiantDeLIntervenant = "X47";
                        NAD.C082.IdentificationDeLintervenant = _DMagasin[No_Magasin].Code_X47;
                        NAD.C082.OrganismeResponsableDeLaListeDeCodes = "ZZZ";
                        _UNH.WriteEDIs.Add(NAD);
                    }

                 }
            }
        }
        /// <summary>
        /// The SELECT column order fixes the row indices read in Enregistrement; DISTINCT with
        /// MAX(co.code) OVER each detail line keeps one EAN per line, and MIN/MAX OVER () give the
        /// date span of all returned rows.
        /// </summary>
        protected override string Query()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT DISTINCT d.date_vte, MAX(co.code) OVER (PARTITION BY d.no_detvte), d.pvt, d.taxe1, d.remise, d.pv, d.qt_vte, a.no_magasin, m.no_marque, to_char(min(d.date_vte) OVER (), 'YYYYMMDD'),  to_char(max(d.date_vte) OVER (), 'YYYYMMDD'), d.no_detvte ");
            sb.Append("FROM detvte AS d ");
            sb.Append("LEFT JOIN ligvte AS l USING(no_ligvte) ");
            sb.Append("LEFT JOIN entvte AS e USING(no_entvte) ");
            sb.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
            sb.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            sb.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            sb.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            sb.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // Only codes of the EAN type are joined, and the WHERE clause repeats that filter, so
            // rows without such a code drop out despite the left join.
            sb.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", (int)TypeCodeArticle.EAN);
            // Store and brand lists are expanded by GenerationIN, and single quotes in the
            // supplier number are doubled.
            sb.AppendFormat("WHERE e.caisse >= 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND d.no_critmod IS NOT NULL  and co.type = {3}  AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})",
                DalvaFen.StringSQL.GenerationIN(_Magasin), (Convert.ToString(_ParamExportEdi.CronArgsExportEDI.No_Fournisseur) ?? "").Replace("'", "''"), DalvaFen.StringSQL.GenerationIN(_Marque), (int)TypeCodeArticle.EAN);
            
            // With OneInsert, rows inserted after _Date are taken; otherwise sale dates from
            // XJouDebut days before _Date up to _Date, both ends included, so XJouDebut 7 covers
            // eight days. Placeholder {1} is the lower bound.
            if (_ParamExportEdi.CronArgsExportEDI.OneInsert)
            {
                // all available items from last insertion
                sb.AppendFormat("  AND l.t_dateinsert > '{0}' AND d.qt_vte <> 0", DalvaFen.StringSQL.FormatSQLDateTime(_Date));
            }
            else
            {
                sb.AppendFormat("  AND d.date_vte >= '{1}' AND d.date_vte <= '{0}' AND d.qt_vte <> 0", DalvaFen.StringSQL.FormatSQLDate(_Date), DalvaFen.StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));

            }
            // Sorting by date, store and brand is what Enregistrement relies on to group LOC/DTM
            // pairs and messages.
            sb.Append(" ORDER BY d.date_vte, a.no_magasin, m.no_marque ");
            return sb.ToString();
        }
    }
}
