/*
 * Exports a RECADV interchange for each delivered order of one supplier, per store and order tag.
 * Query returns delivery rows grouped by order. Enregistrement opens a new UNB, holding one group
 * and one message, whenever the store identification or the tag changes between consecutive rows.
 * It adds a package block when the tag changes and a LIN/QTY pair for every row with a nonzero
 * quantity. The header handler gives every UNB a zero counter, current local time and one UNG. A
 * UNB that never receives a row is therefore skipped by Export.
 */
using NetworkLayer.Comm;
using fenroLix.EDI.Block;
using fenroLix.TacheCron;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace fenroLix.ExportationEDI
{
    class ExporteurRecadvZALTAZO : ExportateurEDI
    {
        /// <summary>
        /// Message type written into every UNH.
        /// </summary>
        private const string Groupe = "RECADV";
        internal class InfoReplique
        {
            public long No_Ent;
            public long No_Magasin;

            public InfoReplique(long No_Ent, long No_Magasin)
            {
                this.No_Ent = No_Ent;
                this.No_Magasin = No_Magasin;
            }
        }
        

        public ExporteurRecadvZALTAZO(ParamExportEdi ParamExportEdi, DateTime? DateTache) : base(ParamExportEdi, DateTache)
        {
            // Applies to every UNB made by InitEDI, including the first one that Export creates
            // before calling Enregistrement.
            EvUNB += ExportateurInvrpt_EvUNB;
        }

        /// <summary>
        /// Enregistrement adds messages to UNGs[0], so one group must exist. The counter starts at
        /// zero, so a UNB is only written once a line is added.
        /// </summary>
        private void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            e.UNB.IdentifiantDeSyntaxe = "UNOC";
            e.UNB.S004.DateDePreparation = string.Format("{0:yyMMdd}", System.DateTime.Now);
            e.UNB.S004.HeureDePreparation = string.Format("{0:HHmm}", System.DateTime.Now);
            e.UNB.Cpt = 0;

            if (e.UNB.UNGs.Count == 0)
                e.UNB.UNGs.Add(new UNG(e.UNB.UNA));
        }

        /// <summary>
        /// infos holds store identification, creation time and tag; only the first and third are
        /// used. For example, store "3012345678901" and tag "ABC" give
        /// "RECADV_3012345678901_ABC.edi".
        /// </summary>
        public override string NameFile(params object[] infos)
        {
            return String.Format("RECADV_{1}_{2}.edi", infos[1], infos[0], infos[2]);
        }

        /// <summary>
        /// Order number to order and store, filled once per order from exported rows; entries build
        /// up over the life of this instance.
        /// </summary>
        public Dictionary<long, InfoReplique> HEntCde = new Dictionary<long, InfoReplique>();
        /// <summary>
        /// Current message, kept across rows so that later lines join the message opened by an
        /// earlier row.
        /// </summary>
        UNH _UNH;
        /// <summary>
        /// Row columns: 0 receipt date, 1 item code, 2 tag, 3 delivered quantity, 4 store, 6 order.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            // En-tête commande
            String PreIdentificationDuMagasin = "";
            String PreIdentifiantNoInterne = "";
            foreach (var data in ListDonnee)
            {
                // Checked once per row so a long export can be cancelled.
                ContexteMetier.ProgressTraitment.CancelCheck();
                // Rows with no receipt date are skipped.
                if (data[0] != null && data[0] != System.DBNull.Value)
                {
                    // Column 3 is the quantity summed per article and order; a total of zero adds
                    // nothing.
                    int QtLiv = System.Convert.ToInt32(data[3]);
                    if (QtLiv != 0)
                    {
                        String IdentifiantNoInterne = System.Convert.ToString(data[2]).Trim();
                        // Tags are cut to 12 characters; for example, "ABCDEFGHIJKLMNO" becomes
                        // "ABCDEFGHIJKL". The cut value is also what is compared between rows.
                        if (IdentifiantNoInterne.Length > 12)
                            IdentifiantNoInterne = IdentifiantNoInterne.Substring(0, 12);

                        long No_EntCde = System.Convert.ToInt64(data[6]);
                        long No_Magasin = System.Convert.ToInt64(data[4]);

                        if (!HEntCde.ContainsKey(No_EntCde))
                            HEntCde.Add(No_EntCde, new InfoReplique(No_EntCde, System.Convert.ToInt64(No_Magasin)));

                        // Maj à 3 niveau unb, ung, unh
                        if (PreIdentificationDuMagasin != _DMagasin[No_Magasin].IdentificationDuMagasin ||
                            PreIdentifiantNoInterne != IdentifiantNoInterne)
                        {
                            // The new UNB takes its own control reference, and the message below
                            // takes another.
                            UNB = InitEDI(ContexteMetier);
                            UNBs.Add(UNB);
                            // The order of these three values is what NameFile relies on.
                            UNB.infos.Add(_DMagasin[No_Magasin].IdentificationDuMagasin);
                            UNB.infos.Add(System.DateTime.Now);
                            UNB.infos.Add(IdentifiantNoInterne);

                            _UNH = new UNH(UNB.UNA);
                            _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi(ContexteMetier);
                            _UNH.S009.IdentificationTypeDeMessage = Groupe;
                            _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                            _UNH.S009.NumeroDEdition = "00A";
                            _UNH.S009.AgenceDeControle = "UN";
                            _UNH.S009.CodeAttribueParLAssociation = "EAN004";
                            UNB.UNGs[0].UNHs.Add(_UNH);

                            // Instancier le message
                            BGM BGM = new BGM(UNB.UNA);
                            BGM.C002.NomDuDocumentOuMessageEnCode = "352";
                            BGM.C002.OrganismeResponsableDeLaListeDeCodes = "";
                            // The document number reuses the message reference.
                            BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                            _UNH.WriteEDIs.Add(BGM);

                            var DTM = new DTM(UNB.UNA);
                            DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                            // The first date is today; the second is the latest receipt date of
                            // the order, both as yyyyMMdd.
                            DTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", System.DateTime.Now);
                            DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                            _UNH.WriteEDIs.Add(DTM);

                            DTM = new DTM(UNB.UNA);
                            DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "50";
                            DTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", System.Convert.ToDateTime(data[0]));
                            DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                            _UNH.WriteEDIs.Add(DTM);

                            var NAD = new NAD(UNB.UNA);
                            NAD.QualifiantDeLIntervenant = "SN";
                            // A store number that is not among the active stores throws here.
                            NAD.C082.IdentificationDeLintervenant = _DMagasin[No_Magasin].IdentificationDuMagasin;
                            NAD.C082.OrganismeResponsableDeLaListeDeCodes = "91";
                            _UNH.WriteEDIs.Add(NAD);
                        }

                        PreIdentificationDuMagasin = _DMagasin[No_Magasin].IdentificationDuMagasin;
                        // Only a tag change adds the package block. A store change with the same
                        // tag opens a new message without it.
                        if (PreIdentifiantNoInterne != IdentifiantNoInterne)
                        {
                            var CPS = new CPS(UNB.UNA);
                            CPS.NumeroDeNiveauHierarchique = "1";
                            _UNH.WriteEDIs.Add(CPS);

                            var PAC = new PAC(UNB.UNA);
                            PAC.NombreDeColis = "1";
                            _UNH.WriteEDIs.Add(PAC);

                            var PCI = new PCI(UNB.UNA);
                            PCI.InstructionDeMarquage = "33E";
                            _UNH.WriteEDIs.Add(PCI);

                            var GIN = new GIN(UNB.UNA);
                            GIN.QualifiantDuNumeroDIdentification = "BJ";
                            GIN.C208.NumeroDIdentification = IdentifiantNoInterne;
                            _UNH.WriteEDIs.Add(GIN);
                        }

                        PreIdentifiantNoInterne = IdentifiantNoInterne;
                        // The counter numbers the lines within this UNB: the third row added here
                        // gets LIN number "3". A nonzero counter also makes Export write the UNB.
                        UNB.Cpt++;

                        // Ligne de commande
                        var LIN = new LIN(UNB.UNA);
                        LIN.NumeroDeLigne = UNB.Cpt.ToString();
                        LIN.C212.CodeDeLObjet = System.Convert.ToString(data[1]).Trim();
                        LIN.C212.TypeDeCodeDeLObjet = "EN";
                        LIN.C212.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(LIN);

                        var QTY = new QTY(UNB.UNA);
                        QTY.C186.QualifiantDeQuantite = "12";
                        // The query keeps only positive delivered quantities, so the sign is
                        // already positive.
                        QTY.C186.Quantite = System.Math.Abs(QtLiv).ToString();
                        QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                        _UNH.WriteEDIs.Add(QTY);
                    }
                }
            }
        }


        protected override string Query()
        {
            var SB = new StringBuilder();
            // Column 1 is the largest code of type 1 for the article's variant and size. The
            // quantity is summed per article and order. The date and line-code columns take their
            // maximum over the whole order.
            SB.AppendFormat("SELECT distinct MAX(e.date_ent) OVER (PARTITION BY ec.no_entcde), (SELECT MAX(code) FROM  critcode AS cc \r\n           LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = {0})  WHERE cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille AND code is not null), ec.tag, sum(d.qt_liv) OVER (PARTITION BY d.no_article, ec.no_entcde), e.no_magasin, d.no_article, e.no_entcde, MAX(l.code_ligne ) OVER (PARTITION BY ec.no_entcde) ", 1);
            SB.Append("FROM detmvt AS d ");
            SB.Append("LEFT JOIN ligmvt AS l USING(no_ligmvt) ");
            SB.Append("LEFT JOIN entmvt AS e USING(no_entmvt) ");
            SB.Append("LEFT JOIN entcde AS ec USING(no_entcde) ");
            SB.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
            SB.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            SB.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            // Keeps rows whose receipt date lies between _Date minus XJouDebut days and _Date, so
            // XJouDebut 7 covers the seven days before _Date. The supplier number has its
            // apostrophes doubled. Stores and brands come from the active lists.
            SB.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND e.no_fournisseur = '{1}' AND m.no_marque  IN({2}) AND ec.tag <> '' and ec.annulation = false and e.annulation = false and e.maj = 2 and ec.flag2 & 1 = 0 and d.qt_liv > 0 and e.date_ent >= '{4}' and e.date_ent <= '{3}' ", StringSQL.GenerationIN(_Magasin), System.Convert.ToString(_ParamExportEdi.CronArgsExportEDI.No_Fournisseur).Replace("'", "''"), StringSQL.GenerationIN(_Marque), StringSQL.FormatSQLDate(_Date), StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));
            // Sorting by order keeps an order's rows together, so they stay in one message unless
            // the store or tag changes.
            SB.Append("ORDER BY MAX(e.date_ent) OVER (PARTITION BY ec.no_entcde), e.no_entcde, e.no_magasin, MAX(l.code_ligne ) OVER (PARTITION BY ec.no_entcde) ");
            
            return SB.ToString();
        }


    }
}
