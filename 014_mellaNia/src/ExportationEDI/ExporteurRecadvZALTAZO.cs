/*
 * Turns delivery-receipt rows read from the database into EDIFACT RECADV interchanges, and records
 * which order headers were read. Query supplies rows sorted by date, order and store.
 * Enregistrement walks them in that order and compares each row with the previous one to decide
 * when to start a new UNB message and when to write a new package block, then appends a LIN and a
 * QTY for the row. The EvUNB handler prepares each interchange header, and NameFile builds the
 * file name from the values pushed into UNB.infos. HEntCde keeps growing across calls and is not
 * cleared by this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using PlugIns.PlugIn_Std;

using mellaNia;
using mellaNia.EDI.Block;

namespace mellaNia.ExportationEDI
{
    internal class ExporteurRecadvZALTAZO : ExportateurEDI
    {
        /// <summary>
        /// Message type written into the S009 of every UNH.
        /// </summary>
        private const string Groupe = "RECADV";

        /// <summary>
        /// Message that the current row's segments are appended to. The first row always opens a
        /// new interchange because the previous keys start empty, so this is set before the first
        /// LIN is added.
        /// </summary>
        private UNH _UNH;

        /// <summary>
        /// Maps each order header number to its store number. The first row seen for an order fixes
        /// its store, and later rows with the same no_entcde are ignored.
        /// </summary>
        public Dictionary<long, InfoReplique> HEntCde = new Dictionary<long, InfoReplique>();

        public ExporteurRecadvZALTAZO(ParamExportEdi ParamExportEdi, DateTime? DateTache) : base (ParamExportEdi, DateTache)
        {
            this.EvUNB += new EventHandler<UNBEventArgs>(ExportateurInvrpt_EvUNB);
        }

        /// <summary>
        /// Resets Cpt to 0 so that LIN line numbers restart at 1 in each interchange, and stamps
        /// the preparation date and time as yyMMdd and HHmm.
        /// </summary>
        private void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            e.UNB.IdentifiantDeSyntaxe = "UNOC";
            e.UNB.S004.DateDePreparation = string.Format("{0:yyMMdd}", DateTime.Now);
            e.UNB.S004.HeureDePreparation = string.Format("{0:HHmm}", DateTime.Now);

            e.UNB.Cpt = 0;
            // Makes sure a UNG exists, because Enregistrement adds every message to UNGs[0].
            if (e.UNB.UNGs.Count == 0)
            {
                e.UNB.UNGs.Add(new UNG(e.UNB.UNA));
            }
        }

        public override string NameFile(params object[] infos)
        {
            // Only infos[0] (store identification) and infos[2] (delivery note) appear in the
            // name, but infos[1] must still be a DateTime because of the cast. Example: {"S1",
            // now, "ABC123"} gives "RECADV_S1_ABC123.edi".
            return string.Format("RECADV_{1}_{2}.edi", ((DateTime)infos[1]), (string)infos[0], (string)infos[2]);
        }

        protected override void Enregistrement(ProgressTraitment Traitement, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            string OldMagasinUNB = "";
            string OldNoBonLivraison = "";

            foreach (object[] Donnees in ListDonnee)
            {
                Traitement.CancelCheck();

                // Rows whose column 0 (date) is null or DBNull produce nothing.
                if (Donnees[0] != null && Donnees[0] is not DBNull)
                {
                    // Column 3 is the delivered quantity summed per article and order. A zero
                    // total is skipped before Cpt moves, so it takes no line number.
                    int qtedet = Convert.ToInt32(Donnees[3]);
                    if (qtedet == 0)
                    {
                        continue;
                    }

                    long no_entcde = Convert.ToInt64(Donnees[6]);
                    string magasin = Convert.ToString(Donnees[4]);
                    if (!HEntCde.ContainsKey(no_entcde))
                    {
                        HEntCde.Add(no_entcde, new InfoReplique(no_entcde, Convert.ToInt64(magasin)));
                    }

                    string NoBonLivraison = Convert.ToString(Donnees[2]).Trim();
                    // Keeps the first 12 characters, so "ABCDEFGHIJKLMNO" becomes "ABCDEFGHIJKL".
                    // The shortened value is also the one compared with the previous row, so notes
                    // that share their first 12 characters group together.
                    if (NoBonLivraison.Length > 12)
                    {
                        NoBonLivraison = NoBonLivraison.Substring(0, 12);
                    }

                    // A change of store identification or of delivery note starts a new
                    // interchange. UNB is reassigned here, so every later segment goes into the
                    // new one.
                    if (OldMagasinUNB != _DMagasin[magasin].IdentificationDuMagasin || OldNoBonLivraison != NoBonLivraison)
                    {
                        UNB = InitEDI();
                        UNBs.Add(UNB);
                        UNB.infos.Add(_DMagasin[magasin].IdentificationDuMagasin);
                        UNB.infos.Add(DateTime.Now);
                        // Pushed in the order NameFile reads them: store identification, a
                        // DateTime, then the delivery note.
                        UNB.infos.Add(NoBonLivraison);

                        _UNH = new UNH(UNB.UNA);
                        _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                        _UNH.S009.IdentificationTypeDeMessage = Groupe;
                        _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                        _UNH.S009.NumeroDEdition = "00A";
                        _UNH.S009.AgenceDeControle = "UN";
                        _UNH.S009.CodeAttribueParLAssociation = "EAN004";

                        UNB.UNGs[0].UNHs.Add(_UNH);

                        BGM bGM = new BGM(UNB.UNA);
                        bGM.C002.NomDuDocumentOuMessageEnCode = "352";
                        bGM.C002.OrganismeResponsableDeLaListeDeCodes = "";
                        bGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                        _UNH.WriteEDIs.Add(bGM);

                        DTM dTM = new DTM(UNB.UNA);
                        dTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                        dTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", DateTime.Now);
                        dTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(dTM);

                        DTM dTM1 = new DTM(UNB.UNA);
                        dTM1.C507.QualifiantDeLaDateOuHeureOuPeriode = "50";
                        // Column 0 is the latest movement date of the order.
                        dTM1.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(Donnees[0]));
                        dTM1.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(dTM1);


                        NAD nAD = new NAD(UNB.UNA);
                        nAD.QualifiantDeLIntervenant = "SN";
                        nAD.C082.IdentificationDeLintervenant = _DMagasin[magasin].IdentificationDuMagasin;
                        nAD.C082.OrganismeResponsableDeLaListeDeCodes = "91";
                        _UNH.WriteEDIs.Add(nAD);
                    }

                    OldMagasinUNB = _DMagasin[magasin].IdentificationDuMagasin;

                    // Because a note change also triggers the branch above, this package block
                    // (CPS, PAC, PCI, then GIN carrying the note) follows directly after the
                    // header segments of the interchange that the note opened.
                    if (OldNoBonLivraison != NoBonLivraison)
                    {
                        CPS cPS = new CPS(UNB.UNA);
                        cPS.NumeroDeNiveauHierarchique = "1";
                        _UNH.WriteEDIs.Add(cPS);

                        PAC pAC = new PAC(UNB.UNA);
                        pAC.NombreDeColis = "1";
                        _UNH.WriteEDIs.Add(pAC);

                        PCI pCI = new PCI(UNB.UNA);
                        pCI.InstructionDeMarquage = "33E";
                        _UNH.WriteEDIs.Add(pCI);

                        GIN gIN = new GIN(UNB.UNA);
                        gIN.QualifiantDuNumeroDIdentification = "BJ";
                        gIN.C208.NumeroDIdentification = NoBonLivraison;
                        _UNH.WriteEDIs.Add(gIN);
                    }
                    OldNoBonLivraison = NoBonLivraison;

                    // Cpt counts the lines written in this interchange, so the first LIN carries
                    // "1".
                    UNB.Cpt++;

                    LIN lIN = new LIN(UNB.UNA);
                    lIN.NumeroDeLigne = UNB.Cpt.ToString();
                    // Column 1 is the code of type 1 found for the article's model criterion and
                    // size.
                    lIN.C212.CodeDeLObjet = Convert.ToString(Donnees[1]).Trim();
                    lIN.C212.TypeDeCodeDeLObjet = "EN";
                    lIN.C212.OrganismeResponsableDeLaListeDeCodes = "9";
                    _UNH.WriteEDIs.Add(lIN);

                    QTY qTY = new QTY(UNB.UNA);
                    qTY.C186.QualifiantDeQuantite = "12";
                    qTY.C186.Quantite = Math.Abs(qtedet).ToString();
                    qTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                    _UNH.WriteEDIs.Add(qTY);
                }
            }
        }

        /// <summary>
        /// Builds the SQL that Enregistrement reads by index: 0 is the latest date_ent per order, 1
        /// the article code, 2 the order tag used as delivery note, 3 the quantity per article and
        /// order, 4 the store, 5 the article, 6 the order number and 7 the latest line code per
        /// order. DISTINCT collapses the detail rows whose windowed values are identical.
        /// </summary>
        protected override string Query()
        {
            StringBuilder Sl = new StringBuilder();

            Sl.AppendFormat("SELECT distinct MAX(e.date_ent) OVER (PARTITION BY ec.no_entcde), (SELECT MAX(code) FROM  critcode AS cc \r\n           LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = {0})  WHERE cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille AND code is not null), ec.tag, sum(d.qt_liv) OVER (PARTITION BY d.no_article, ec.no_entcde), e.no_magasin, d.no_article, e.no_entcde, MAX(l.code_ligne ) OVER (PARTITION BY ec.no_entcde) ", 1);

            Sl.Append("FROM detmvt AS d ");
            Sl.Append("LEFT JOIN ligmvt AS l USING(no_ligmvt) ");
            Sl.Append("LEFT JOIN entmvt AS e USING(no_entmvt) ");
            Sl.Append("LEFT JOIN entcde AS ec USING(no_entcde) ");

            Sl.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
            Sl.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            Sl.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");

            // {4} is _Date minus XJouDebut days and {3} is _Date, and both bounds are inclusive.
            // With XJouDebut = 7, the range runs from seven days before _Date through _Date.
            // Single quotes in the supplier number are doubled.
            Sl.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND e.no_fournisseur = '{1}' AND m.no_marque  IN({2}) AND ec.tag <> '' and ec.annulation = false and e.annulation = false and e.maj = 2 and ec.flag2 & 1 = 0 and d.qt_liv > 0 and e.date_ent >= '{4}' and e.date_ent <= '{3}' ",
                StringSQL.GenerationIN(_Magasin),
                Convert.ToString((object)_ParamExportEdi.CronArgsExportEDI.No_Fournisseur).Replace("'", "''"),
                StringSQL.GenerationIN(_Marque),
                StringSQL.FormatSQLDate(_Date),
                StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));


            // Keeps each order's rows next to each other, which the previous-row comparisons in
            // Enregistrement rely on.
            Sl.Append("ORDER BY MAX(e.date_ent) OVER (PARTITION BY ec.no_entcde), e.no_entcde, e.no_magasin, MAX(l.code_ligne ) OVER (PARTITION BY ec.no_entcde) ");

            return Sl.ToString();
        }

        /// <summary>
        /// Holds a header number and a store number. The SLSRPT exporter uses it as well.
        /// </summary>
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
    }
}
