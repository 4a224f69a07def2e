using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RALRIFEN.RemotingLayer;
using TemplateObjet;


namespace fenroLix.ExportationEDI
{
    /// <summary>
    /// Invrpt			
    /// Export de stock fournisseur_2009
    /// </summary>
    class ExportateurInvrpt35Bestseller2010 : ExportateurEDI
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
        public ExportateurInvrpt35Bestseller2010(ParamExportEdi ParamExportEdi, DateTime? DateTache)
            : base(ParamExportEdi, DateTache)
        {
            EvUNB += ExportateurInvrpt_EvUNB;
        }

        /// <summary>
        /// Réception d'événement d'UNB
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            // The service string advice is forced out and the syntax is set for each interchange.
            // Cpt restarts the LIN numbering at 0 for this UNB.
            e.UNB.UNA.ForceWrite();
            e.UNB.IdentifiantDeSyntaxe = "UNOC";
            e.UNB.Cpt = 0;

            // A single group is created only when the UNB has none. The handler can fire again on
            // the same UNB without adding a second UNG.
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
        /// <returns>INV_DateHeure_IdentificationDeLEmetteur</returns>
        public override string NameFile(params object[] infos)
        {
            // The UTC timestamp goes to the second, so two files made within the same second for
            // the same sender get the same name. Example: INV_05032024143012_SENDER.edi.
            return string.Format("INV_{0:ddMMyyyy}{0:HHmmss}_{1}.edi", DateTime.UtcNow, _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur);
        }

        #endregion Methodes

        #region Exportateur

        /// <summary>
        /// Walks rows in query order and opens a new message (UNH with its header segments)
        /// whenever the store or the brand changes. Every article line after that goes into the
        /// current _UNH, so the rows must arrive sorted by store and brand.
        /// </summary>
        protected override void Enregistrement(RepGestionBase.ContexteMetier ContexteMetier, EDI.Block.UNB UNB, List<EDI.Block.UNB> UNBs, List<object[]> ListDonnee)
        {
            ProgressTraitment Traitement = ContexteMetier.ProgressTraitment;
            string MagasinEnCours = "";
            string MarqueEnCours = "";

            foreach (object[] l in ListDonnee)
            {
                Traitement.CancelCheck();

                // Rows whose first column, the barcode, is null or DBNull are skipped entirely,
                // and they do not advance the line counter.
                if (l[0] != null && l[0] != DBNull.Value)
                {
                    // The break is on store and brand. A second brand in the same store opens a
                    // new message, with its own NAD SU supplier.
                    if (MagasinEnCours != Convert.ToString(l[3]) || MarqueEnCours != Convert.ToString(l[4]))
                    {
                        MagasinEnCours = Convert.ToString(l[3]);
                        // The brand is captured when the store or brand changes. It selects the
                        // supplier identification in _DMarque for the NAD SU segment.
                        MarqueEnCours = Convert.ToString(l[4]);

                        _UNH = new EDI.Block.UNH(UNB.UNA);
                        _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                        _UNH.S009.IdentificationTypeDeMessage = Groupe;
                        _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                        _UNH.S009.NumeroDEdition = "96A";
                        _UNH.S009.AgenceDeControle = "UN";
                        _UNH.S009.CodeAttribueParLAssociation = "EAN004";
                        // _UNG is set in the UNB handler. If the UNB already had a group when the
                        // event fired, _UNG is never assigned here and this Add depends on an
                        // earlier assignment.
                        _UNG.UNHs.Add(_UNH);

                        EDI.Block.BGM BGM = new EDI.Block.BGM(UNB.UNA);
                        BGM.C002.NomDuDocumentOuMessageEnCode = "35"; // nomdocument  ralrifen_Params_Deb:ParamExportEdi.msg(TYPE_INVRPT_1)_FIN
                        BGM.C002.OrganismeResponsableDeLaListeDeCodes = "";
                        BGM.FonctionDuMessage = "9"; // Original _ralrifen Params_Deb:ParamExportEdi.msg(TYPE_INVRPT_2)_FIN
                        BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                        _UNH.WriteEDIs.Add(BGM);

                        EDI.Block.DTM DTM137 = new EDI.Block.DTM(UNB.UNA);
                        DTM137.C507.QualifiantDeLaDateOuHeureOuPeriode = "137"; // Date/heure/période du document/message (137) Date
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
                        // Throws KeyNotFoundException if the brand from the row is not a key of
                        // _DMarque.
                        NADSU.C082.IdentificationDeLintervenant = _DMarque[MarqueEnCours].IdentificationDuFournisseur;
                        NADSU.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADSU);

                        EDI.Block.NAD NADBY = new EDI.Block.NAD(UNB.UNA);
                        NADBY.QualifiantDeLIntervenant = "BY"; // Acheteur
                        NADBY.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        NADBY.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADBY);

                        EDI.Block.NAD NADGY = new EDI.Block.NAD(UNB.UNA);
                        NADGY.QualifiantDeLIntervenant = "GY"; // Magasin
                        // Throws KeyNotFoundException if the store from the row is not a key of
                        // _DMagasin.
                        NADGY.C082.IdentificationDeLintervenant = _DMagasin[MagasinEnCours].IdentificationDuMagasin;
                        NADGY.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(NADGY);

                        EDI.Block.RFF RFF = new EDI.Block.RFF(UNB.UNA);
                        RFF.C506.QualifiantDeLaReference = "SD"; // numero de point de vente
                        RFF.C506.NumeroDeLaReference = _DMagasin[MagasinEnCours].CodeInterne_API;
                        _UNH.WriteEDIs.Add(RFF);
                    }

                    ///
                    /// REF CODE EAN PAR PRODUIT
                    /// 
                    UNB.Cpt++;
                    EDI.Block.LIN LIN = new EDI.Block.LIN(UNB.UNA);
                    // UNB.Cpt is reset to 0 only in the UNB handler, so line numbers keep rising
                    // across messages of the same interchange rather than restarting at 1 per UNH.
                    LIN.NumeroDeLigne = Convert.ToString(UNB.Cpt);
                    LIN.C212.CodeDeLObjet = Convert.ToString(l[0]).Trim();
                    LIN.C212.TypeDeCodeDeLObjet = "EN";
                    _UNH.WriteEDIs.Add(LIN);

                    EDI.Block.IMD IMD = new EDI.Block.IMD(UNB.UNA);
                    IMD.ItemDescritionCode = "A";
                    IMD.ItemChatacteristicCode = "DSC";
                    IMD.C273.ItemDecritpion = Convert.ToString(l[1]).Trim();
                    _UNH.WriteEDIs.Add(IMD);

                    EDI.Block.QTY QTY = new EDI.Block.QTY(UNB.UNA);
                    QTY.C186.QualifiantDeQuantite = "145";
                    // The stock value goes out as Convert.ToString gives it. With a decimal
                    // column, this is the current culture's decimal format.
                    QTY.C186.Quantite = Convert.ToString(l[2]);
                    QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                    _UNH.WriteEDIs.Add(QTY);
                }
            }
        }

        protected override string Query()
        {
            StringBuilder SqlCommande = new StringBuilder();

            // Column order is fixed by Enregistrement: 0 barcode, 1 model code, 2 stock, 3 store,
            // 4 brand. Reordering the select breaks the indexes there.
            SqlCommande.Append("SELECT MAX(co.code), m.code_modele, a.stock, a.no_magasin, m.no_marque ");
            SqlCommande.Append("FROM article AS a ");
            SqlCommande.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            SqlCommande.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            SqlCommande.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            SqlCommande.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // The value 1 is formatted into a quoted literal, giving co.type = '1'. Only codes of
            // that type are taken as the barcode.
            SqlCommande.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", 1);
            // Store and brand lists and the supplier number are inserted straight into the SQL
            // text. The WHERE conditions on m, c and lfm drop rows where those left joins found
            // nothing.
            SqlCommande.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})",
                                     DalvaFen.StringSQL.GenerationIN(_Magasin),
                                     _ParamExportEdi.CronArgsExportEDI.No_Fournisseur,
                                     DalvaFen.StringSQL.GenerationIN(_Marque));

            // The select returns a.no_magasin without grouping on it. Grouping by a.no_article
            // gives one row per article, each with its highest matching code.
            SqlCommande.Append("GROUP BY m.code_modele, a.stock, a.no_article, m.no_marque ");
            // Articles without any type-1 code are excluded here, so the null check in
            // Enregistrement rarely fires.
            SqlCommande.Append("HAVING MAX(co.code) is not null ");
            // This ordering matches the store and brand break in Enregistrement. Without it, a
            // store's brand would be split over several messages.
            SqlCommande.Append("ORDER BY a.no_magasin, m.no_marque ");

            return SqlCommande.ToString();
        }

        #endregion Exportateur
    }
}
