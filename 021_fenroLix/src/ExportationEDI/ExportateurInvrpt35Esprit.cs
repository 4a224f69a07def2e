/*
 * Writes an EDIFACT INVRPT report with one message for each store and brand. Before any message,
 * the EvUNB handler sets the interchange's syntax fields and current timestamp. If the interchange
 * has no group yet, the handler also adds an empty UNG and keeps it in _UNG. Enregistrement reads
 * the rows from Query in store and brand order and opens a UNH whenever either key changes. Each
 * UNH gets a reference segment and three parties, followed by LIN, PIA and QTY segments for each
 * article row. Quantities are current stock values, filtered to positive ones in the query.
 */
using RepGestionBase;
using DalvaFen;
using ralrifen.Common;
using System.Text;
using System.Collections.Generic;
using fenroLix.EDI.Block;
using System;
using LicenceProvider;

namespace fenroLix.ExportationEDI
{
    class ExportateurInvrpt35Esprit : ExportateurEDI
    {
        /// <summary>
        /// Message type, set in the S009 of each UNH.
        /// </summary>
        const string Groupe = "INVRPT";
        Block.UNH _UNH;
        /// <summary>
        /// Group holding every message. It is only assigned when the handler finds the interchange
        /// without a group; otherwise it keeps whatever it already held.
        /// </summary>
        Block.UNG _UNG;

        public ExportateurInvrpt35Esprit(ParamExportEdi ParamExportEdi, DateTime? DateTache)
            : base(ParamExportEdi, DateTache)
        {
            // Registers the handler that prepares each interchange raised through EvUNB.
            this.EvUNB += new EventHandler<UNBEventArgs>(ExportateurInvrpt_EvUNB);
        }

        /// <summary>
        /// Sets the interchange header fields directly: syntax UNOB, version 2, and a preparation
        /// date and time from the local clock rather than from _Date.
        /// </summary>
        void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            e.UNB.UNA.ForceWrite();
            e.UNB.IdentifiantDeSyntaxe = "UNOB";
            e.UNB.NumeroDeLaVersion = "2";
            e.UNB.S004.DateDePreparation = string.Format("{0:yyMMdd}", DateTime.Now);
            e.UNB.S004.HeureDePreparation = string.Format("{0:HHmm}", DateTime.Now);
            // Resetting Cpt makes the line numbering of this interchange start at 1 with the first
            // LIN.
            e.UNB.Cpt = 0;
            // The group added here has no field set by this class, and it is created only once for
            // each interchange.
            if (e.UNB.UNGs.Count == 0)
            {
                _UNG = new Block.UNG(e.UNB.UNA);
                e.UNB.UNGs.Add(_UNG);
            }
        }

        public override string NameFile(params object[] infos)
        {
            // The file name ignores infos and depends only on the UTC time to the millisecond.
            return string.Format("INVRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        /// <summary>
        /// Row layout from Query: [0] greatest type-1 code, [1] model code, [2] niveau2 label, [3]
        /// size label, [4] stock, [5] store number, [6] brand number. Rows come sorted by store and
        /// brand, so one message collects all consecutive rows of a pair.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier, Block.UNB UNB, List<Block.UNB> UNBs, List<object[]> ListDonnee)
        {
            Int64 _No_Magasin = 0, _No_Marque = 0;
            foreach (object[] _data in ListDonnee)
            {
                // Every row reaches CancelCheck, because the stock filter is applied in the query
                // rather than here.
                ContexteMetier.ProgressTraitment.CancelCheck();

                // Rows without a code produce no segments and do not change the message keys.
                if (_data[0] != null && _data[0] != DBNull.Value)
                {
                    if (_No_Magasin != Convert.ToInt64(_data[5]) || _No_Marque != Convert.ToInt64(_data[6]))
                    {
                        _No_Magasin = Convert.ToInt64(_data[5]);
                        _No_Marque = Convert.ToInt64(_data[6]);
                        _UNH = new Block.UNH(UNB.UNA);
                        // Each message draws its own reference, which is repeated as the BGM
                        // document number.
                        _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi(ContexteMetier);
                        _UNH.S009.IdentificationTypeDeMessage = Groupe;
                        _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                        _UNH.S009.NumeroDEdition = "96A";
                        _UNH.S009.AgenceDeControle = "UN";
                        _UNH.S009.CodeAttribueParLAssociation = "EAN004";
                        _UNG.UNHs.Add(_UNH);

                        Block.BGM _BGM = new Block.BGM(UNB.UNA);
                        _BGM.C002.NomDuDocumentOuMessageEnCode = "35";
                        _BGM.C002.OrganismeResponsableDeLaListeDeCodes = "";
                        _BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                        _UNH.WriteEDIs.Add(_BGM);

                        Block.DTM _1DTM = new Block.DTM(UNB.UNA);
                        _1DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                        _1DTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", DateTime.Now);
                        _1DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(_1DTM);

                        // The second date, with qualifier 366, is _Date, while the quantities
                        // below are current stock values.
                        Block.DTM _2DTM = new Block.DTM(UNB.UNA);
                        _2DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "366";
                        _2DTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                        _2DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                        _UNH.WriteEDIs.Add(_2DTM);

                        // Reference segment carrying the store's CodeInterne_API from _DMagasin,
                        // with qualifier ADJ.
                        Block.RFF _RFF = new Block.RFF(UNB.UNA);
                        _RFF.C506.QualifiantDeLaReference = "ADJ";
                        _RFF.C506.NumeroDeLaReference = _DMagasin[_No_Magasin].CodeInterne_API;
                        _UNH.WriteEDIs.Add(_RFF);

                        // The party identifications in this message are written as stored, without
                        // Trim. The roles are SU for the brand's supplier, BY for the sender and
                        // SN for the store.
                        Block.NAD _1NAD = new Block.NAD(UNB.UNA);
                        _1NAD.QualifiantDeLIntervenant = "SU";
                        _1NAD.C082.IdentificationDeLintervenant = _DMarque[_No_Marque].IdentificationDuFournisseur;
                        _1NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(_1NAD);

                        Block.NAD _2NAD = new Block.NAD(UNB.UNA);
                        _2NAD.QualifiantDeLIntervenant = "BY";
                        _2NAD.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                        _2NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(_2NAD);

                        Block.NAD _3NAD = new Block.NAD(UNB.UNA);
                        _3NAD.QualifiantDeLIntervenant = "SN";
                        _3NAD.C082.IdentificationDeLintervenant = _DMagasin[_No_Magasin].IdentificationDuMagasin;
                        _3NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                        _UNH.WriteEDIs.Add(_3NAD);
                    }
                    // Cpt is shared by all messages of the interchange, so LIN numbers do not
                    // restart in a new UNH.
                    UNB.Cpt += 1;
                    Block.LIN _LIN = new Block.LIN(UNB.UNA);
                    _LIN.NumeroDeLigne = UNB.Cpt.ToString();
                    _LIN.C212.CodeDeLObjet = Convert.ToString(_data[0]).Trim();
                    _LIN.C212.TypeDeCodeDeLObjet = "EN";
                    _UNH.WriteEDIs.Add(_LIN);

                    // PIA carries three codes: the model code as SA, the niveau2 label as CL, and
                    // the size label as SZ with agency 25.
                    Block.PIA _PIA = new Block.PIA(UNB.UNA);
                    _PIA.QualifiantDeLaFonctionIdentificationDuProduit = "5";
                    _PIA.C212_0.CodeDeLObjet = Convert.ToString(_data[1]);
                    _PIA.C212_0.TypeDeCodeDeLObjet = "SA";
                    _PIA.C212_1.CodeDeLObjet = Convert.ToString(_data[2]);
                    _PIA.C212_1.TypeDeCodeDeLObjet = "CL";
                    _PIA.C212_2.CodeDeLObjet = Convert.ToString(_data[3]);
                    _PIA.C212_2.TypeDeCodeDeLObjet = "SZ";
                    _PIA.C212_2.OrganismeResponsableDeLaListeDeCodes = "25";
                    _UNH.WriteEDIs.Add(_PIA);

                    // The quantity is the current a.stock, written with qualifier 146 and unit
                    // PCE.
                    Block.QTY _QTY = new Block.QTY(UNB.UNA);
                    _QTY.C186.QualifiantDeQuantite = "146";
                    _QTY.C186.Quantite = Convert.ToString(_data[4]);
                    _QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                    _UNH.WriteEDIs.Add(_QTY);
                }
            }
        }

        /// <summary>
        /// Selects current stock per model, niveau2 label, size label, store and brand, restricted
        /// to positive stock, non-quarantined models and criteria, the chosen stores and brands,
        /// and the configured supplier.
        /// </summary>
        protected override string Query()
        {
            StringBuilder _sql = new StringBuilder();
            //Sélection
            _sql.Append("SELECT MAX(co.code), m.code_modele, n2.libelle, lt.libelle, a.stock ");
            // Store and brand are selected last, as columns 5 and 6, because Enregistrement uses
            // them as message keys.
            _sql.Append(", a.no_magasin, m.no_marque ");
            //From
            _sql.Append("FROM article AS a ");
            // USING joins on the column with the same name, so each join relies on that column
            // existing in a table already joined before it.
            _sql.Append("LEFT JOIN libtaille AS lt USING(no_libtaille) ");
            _sql.Append("LEFT JOIN critmod AS c USING(no_critmod) ");
            _sql.Append("LEFT JOIN niveau2 AS n2 USING(no_niveau2) ");
            _sql.Append("LEFT JOIN modele AS m USING(no_modele) ");
            _sql.Append("LEFT JOIN lienfourmarque AS lfm USING(no_marque) ");
            _sql.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            _sql.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", 1);
            //Where
            _sql.AppendFormat("WHERE  a.stock > 0 and m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})"
                , StringSQL.GenerationIN(_Magasin), _ParamExportEdi.CronArgsExportEDI.No_Fournisseur, StringSQL.GenerationIN(_Marque));
            //Grouper
            _sql.Append("GROUP BY m.code_modele, n2.libelle, lt.libelle, a.stock, a.no_magasin, m.no_marque  ");
            // The grouping has no article number, so two articles with the same model, labels,
            // stock, store and brand merge into one row. For example, two such articles with stock
            // 4 each become a single row with quantity 4. HAVING drops groups that have no type-1
            // code.
            _sql.Append("HAVING MAX(co.code) is not null ");
            //Trier
            _sql.Append("ORDER BY a.no_magasin, m.no_marque ");
            // The query ends by ordering rows by store and then brand, the order Enregistrement
            // depends on.
            return _sql.ToString();
        }
    }
}
