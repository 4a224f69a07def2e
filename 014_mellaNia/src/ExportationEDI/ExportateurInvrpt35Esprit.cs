/*
 * Produces an INVRPT stock report of current stock. The UNB handler forces the UNA to be written,
 * sets syntax UNOB version 2 and stamps the UNB with the local clock. It creates a group only when
 * the UNB has none. Enregistrement opens a message per run of store and brand, with dates, an ADJ
 * reference and three NAD parties. For each article it adds LIN, a PIA with three codes, and QTY.
 * Query returns only articles with positive stock, ordered by store then brand, so each pair forms
 * one run.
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
    /// Export de stock fournisseur_2009
    /// </summary>
    class ExportateurInvrpt35Esprit : ExportateurEDI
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
        /// <param name="DateTache">DAte de la tache pour date de constitution du stock</param>
        public ExportateurInvrpt35Esprit(ParamExportEdi ParamExportEdi, DateTime? DateTache)
            : base(ParamExportEdi, DateTache)
        {
            // The handler below prepares each UNB the base class announces through EvUNB.
            EvUNB += ExportateurInvrpt_EvUNB;
        }

        /// <summary>
        /// Réception d'événement d'UNB
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            e.UNB.UNA.ForceWrite();
            e.UNB.IdentifiantDeSyntaxe = "UNOB";
            e.UNB.NumeroDeLaVersion = "2";
            // The UNB stamp uses the local clock at the time of the event, as two-digit year,
            // month and day, then hours and minutes.
            e.UNB.S004.DateDePreparation = string.Format("{0:yyMMdd}", DateTime.Now);
            e.UNB.S004.HeureDePreparation = string.Format("{0:HHmm}", DateTime.Now);

            // Line numbers restart per interchange and continue across all its messages.
            e.UNB.Cpt = 0;

            // When the UNB already holds a group, _UNG is left unchanged, so messages are added to
            // whatever group it last referred to.
            if (e.UNB.UNGs.Count == 0)
            {
                _UNG = new EDI.Block.UNG(e.UNB.UNA);
                e.UNB.UNGs.Add(_UNG);
            }
        }

        #endregion Constructeur

        #region Methodes

        /// <summary>
        ///  Nom du Fichier
        /// </summary>
        /// <param name="infos">Information spécifique à la création du nom de fichier</param>
        /// <returns>INVRPT_Date_Heure</returns>
        public override string NameFile(params object[] infos)
        {
            // A UTC name with milliseconds keeps files made in the same second distinct.
            return string.Format("INVRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        #endregion Methodes

        #region Exportateur

        /// <summary>
        /// Each row is read in Query column order: 0 barcode, 1 model code, 2 level-2 label, 3 size
        /// label, 4 stock, 5 store, 6 brand.
        /// </summary>
        protected override void Enregistrement(ProgressTraitment Traitement, EDI.Block.UNB UNB, List<EDI.Block.UNB> UNBs, List<object[]> ListDonnee)
        {
            string MagasinEnCours = "";
            string MarqueEnCours = "";

            foreach (object[] l in ListDonnee)
            {
                // Cancellation is checked once per row, before the barcode test.
                Traitement.CancelCheck();

                if (l[0] != null && l[0] != DBNull.Value)
                {
                    // The message break uses columns 5 and 6 here, because the labels shift the
                    // store and brand columns.
                    if (MagasinEnCours != Convert.ToString(l[5]) || MarqueEnCours != Convert.ToString(l[6]))
                    {
                        MagasinEnCours = Convert.ToString(l[5]);
                        MarqueEnCours = Convert.ToString(l[6]);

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
                        // The code list agency is left empty in this BGM.
                        BGM.C002.OrganismeResponsableDeLaListeDeCodes = "";
                        BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                        _UNH.WriteEDIs.Add(BGM);

                        EDI.Block.DTM DTM137 = new EDI.Block.DTM(UNB.UNA);
                        DTM137.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                        // DTM 137 is the local current day, while DTM 366 carries _Date.
                        DTM137.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", DateTime.Now);
                        DTM137.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(DTM137);

                        EDI.Block.DTM DTM366 = new EDI.Block.DTM(UNB.UNA);
                        DTM366.C507.QualifiantDeLaDateOuHeureOuPeriode = "366"; // Date/heure du stock au point de départ de la période de comptage des stocks (366)
                        DTM366.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                        DTM366.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102"; // yyyymmdd
                        _UNH.WriteEDIs.Add(DTM366);

                        EDI.Block.RFF RFF = new EDI.Block.RFF(UNB.UNA);
                        // The ADJ reference carries the store's CodeInterne_API, read from
                        // _DMagasin with the column 5 store as the key.
                        RFF.C506.QualifiantDeLaReference = "ADJ";
                        RFF.C506.NumeroDeLaReference = _DMagasin[MagasinEnCours].CodeInterne_API;
                        _UNH.WriteEDIs.Add(RFF);

                        EDI.Block.NAD NADSU = new EDI.Block.NAD(UNB.UNA);
                        NADSU.QualifiantDeLIntervenant = "SU";
                        NADSU.C082.IdentificationDeLintervenant = _DMarque[MarqueEnCours].IdentificationDuFournisseur;
                        NADSU.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADSU);

                        EDI.Block.NAD NADBY = new EDI.Block.NAD(UNB.UNA);
                        NADBY.QualifiantDeLIntervenant = "BY";
                        // The buyer is the sender identification from the cron arguments.
                        NADBY.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        NADBY.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADBY);

                        EDI.Block.NAD NADSN = new EDI.Block.NAD(UNB.UNA);
                        NADSN.QualifiantDeLIntervenant = "SN";
                        // The SN party is the store identification, unlike the buyer, which is the
                        // same in every message.
                        NADSN.C082.IdentificationDeLintervenant = _DMagasin[MagasinEnCours].IdentificationDuMagasin;
                        NADSN.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADSN);
                    }

                    ///
                    /// REF CODE EAN PAR PRODUIT
                    /// 
                    UNB.Cpt++;
                    EDI.Block.LIN LIN = new EDI.Block.LIN(UNB.UNA);
                    LIN.NumeroDeLigne = Convert.ToString(UNB.Cpt);
                    LIN.C212.CodeDeLObjet = Convert.ToString(l[0]).Trim();
                    LIN.C212.TypeDeCodeDeLObjet = "EN";
                    _UNH.WriteEDIs.Add(LIN);

                    EDI.Block.PIA PIA = new EDI.Block.PIA(UNB.UNA);
                    // This PIA sends three codes: the model (SA), the level-2 label (CL) and the
                    // size label (SZ, agency 25). Only the barcode in LIN is trimmed.
                    PIA.QualifiantDeLaFonctionIdentificationDuProduit = "5";
                    PIA.C212_0.CodeDeLObjet = Convert.ToString(l[1]);
                    PIA.C212_0.TypeDeCodeDeLObjet = "SA";
                    PIA.C212_1.CodeDeLObjet = Convert.ToString(l[2]);
                    PIA.C212_1.TypeDeCodeDeLObjet = "CL";
                    PIA.C212_2.CodeDeLObjet = Convert.ToString(l[3]);
                    PIA.C212_2.TypeDeCodeDeLObjet = "SZ";
                    PIA.C212_2.OrganismeResponsableDeLaListeDeCodes = "25";
                    _UNH.WriteEDIs.Add(PIA);

                    EDI.Block.QTY QTY = new EDI.Block.QTY(UNB.UNA);
                    // The quantity is the current a.stock from column 4, with no rebuild to _Date,
                    // even though DTM 366 carries _Date.
                    QTY.C186.QualifiantDeQuantite = "146";
                    QTY.C186.Quantite = Convert.ToString(l[4]);
                    QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                    _UNH.WriteEDIs.Add(QTY);
                }
            }
        }

        protected override string Query()
        {
            StringBuilder SqlCommande = new StringBuilder();

            // The store and brand come last, at positions 5 and 6, which are the columns
            // Enregistrement breaks on.
            SqlCommande.Append("SELECT MAX(co.code), m.code_modele, n2.libelle, lt.libelle, a.stock ");
            SqlCommande.Append(", a.no_magasin, m.no_marque ");
            SqlCommande.Append("FROM article AS a ");
            // USING joins chain on same-named keys, so lienfourmarque is joined through modele's
            // no_marque.
            SqlCommande.Append("LEFT JOIN libtaille AS lt USING(no_libtaille) ");
            SqlCommande.Append("LEFT JOIN critmod AS c USING(no_critmod) ");
            SqlCommande.Append("LEFT JOIN niveau2 AS n2 USING(no_niveau2) ");
            SqlCommande.Append("LEFT JOIN modele AS m USING(no_modele) ");
            SqlCommande.Append("LEFT JOIN lienfourmarque AS lfm USING(no_marque) ");
            SqlCommande.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            SqlCommande.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", 1);
            // Only articles with positive stock are returned. Because the tests also cover m, c
            // and lfm columns, rows missing those joins are dropped.
            SqlCommande.AppendFormat("WHERE  a.stock > 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})",
                                     DalvaFen.StringSQL.GenerationIN(_Magasin),
                                     _ParamExportEdi.CronArgsExportEDI.No_Fournisseur,
                                     DalvaFen.StringSQL.GenerationIN(_Marque));


            // One row is produced per distinct model, labels, stock, store and brand. MAX(co.code)
            // gives the highest barcode among the articles merged into it.
            SqlCommande.Append("GROUP BY m.code_modele, n2.libelle, lt.libelle, a.stock, a.no_magasin, m.no_marque  ");
            SqlCommande.Append("HAVING MAX(co.code) is not null ");
            // Store-then-brand order keeps each pair contiguous for the message break.
            SqlCommande.Append("ORDER BY a.no_magasin, m.no_marque ");

            return SqlCommande.ToString();
        }
        #endregion Exportateur
    }
}
