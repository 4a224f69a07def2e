/*
 * Builds an INVRPT stock report giving quantities as of _Date for each article, with one message
 * per store and brand. The constructor subscribes a handler to EvUNB, and that handler creates the
 * functional group in _UNG and zeroes the interchange's line counter. Enregistrement depends on
 * that group existing. It reads Query's rows, which are ordered by store and brand. When the store
 * number or brand number changes, it opens a message with BGM, DTM and NAD headers, then appends
 * LIN, PIA and QTY for each row with a positive quantity and a barcode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using mellaNia.EDI.Block;
using DalvaFen;
using TemplateObjet;

namespace mellaNia.ExportationEDI
{
    /// <summary>
    /// Exports les stocks
    /// </summary>
    internal class ExportateurInvrpt35_stock : ExportateurEDI
    {
        #region Constants

        /// <summary>
        /// Groupe
        /// </summary>
        private const string Groupe = "INVRPT";

        #endregion

        #region Fiels

        /// <summary>
        /// The message currently being filled; each new store/brand run replaces it.
        /// </summary>
        private UNH _UNH;

        /// <summary>
        /// The group that the EvUNB handler sets up; Enregistrement attaches each message to it, so
        /// the handler has to have run first.
        /// </summary>
        private UNG _UNG;

        #endregion

        #region Constructors

        /// <summary>
        /// Construit un <see cref="ExportateurInvrpt35_stock"/>
        /// </summary>
        /// <param name="ParamExportEdi">Parametre</param>
        /// <param name="DateTache">Date des données</param>
        public ExportateurInvrpt35_stock(ParamExportEdi ParamExportEdi, DateTime? DateTache)
            : base(ParamExportEdi, DateTache)
        {
            // Ties group creation to each interchange this exporter receives through EvUNB.
            EvUNB += ExportateurInvrpt_EvUNB;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Evenement UNB
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Evenement</param>
        private void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
        {
            // The group takes the interchange's UNA so its separators match the enclosing
            // interchange.
            _UNG = new UNG(e.UNB.UNA);
            _UNG.IdentificationDeGroupeFonctionnel = Groupe;
            _UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            _UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";
            _UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            _UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";
            // The date and time written here are those of _Date, the date of the data.
            _UNG.S004.DateDePreparation = String.Format("{0:yyMMdd}", _Date);
            _UNG.S004.HeureDePreparation = String.Format("{0:HHmm}", _Date);
            // The group reference draws from CalCulNoEdi, the same numbering that message
            // references use.
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi();
            _UNG.AgenceDeControle = "UN";
            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";
            e.UNB.UNGs.Add(_UNG);
            // Zeroing the counter restarts LIN numbering for this interchange; the first line
            // written gets 1 because Enregistrement increments before use.
            e.UNB.Cpt = 0;
        }

        #endregion
        
        #region Protected methods

        /// <summary>
        /// Nomme le fichier
        /// </summary>
        /// <param name="infos">Paramèrtres</param>
        /// <returns>Nom du fichier</returns>
        public override string NameFile(params object[] infos)
        {
            // The name comes from UTC now with millisecond precision; infos is not used, so calls
            // within the same millisecond collide.
            return String.Format("INVRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
        }

        /// <summary>
        /// Rédige les fichiers EDI
        /// </summary>
        /// <param name="Traitement">Traitement</param>
        /// <param name="UNB">UNB</param>
        /// <param name="UNBs">UNBs</param>
        /// <param name="ListDonnee">Liste des données à exporter</param>
        protected override void Enregistrement(ProgressTraitment Traitement, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee)
        {
            // These are the store and brand numbers of the last row that opened or continued a
            // message; empty initial values make the first qualifying row start one unless both of
            // its values are empty.
            String Magasin = "";
            String Marque = "";
            // Columns per row: [0] EAN13 code, [1] model code, [2] stock as of _Date, [3] store
            // number, [4] brand number.
            foreach (object[] enreg in ListDonnee)
            {
                // Rows with zero or negative stock are ignored; for example, 4 + 1 − 6 = −1
                // produces nothing.
                if (Convert.ToInt32(enreg[2]) > 0)
                {
                    // Cancellation is checked only for rows with positive stock.
                    Traitement.CancelCheck();
                    // Rows lacking a barcode are dropped without affecting the current message or
                    // key.
                    if (enreg[0] != null && enreg[0] != DBNull.Value)
                    {
                        // The key is the raw store and brand numbers, so two brands sharing a
                        // supplier identification still get separate messages.
                        if ((Magasin != Convert.ToString(enreg[3])) || (Marque != Convert.ToString(enreg[4])))
                        {
                            Magasin = Convert.ToString(enreg[3]);
                            Marque = Convert.ToString(enreg[4]);
                            // Starts a message for the new store/brand pair and adds it to the
                            // group.
                            _UNH = new UNH(UNB.UNA);
                            _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                            _UNH.S009.IdentificationTypeDeMessage = Groupe;
                            _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                            _UNH.S009.NumeroDEdition = "96A";
                            _UNH.S009.AgenceDeControle = "UN";
                            _UNH.S009.CodeAttribueParLAssociation = "EAN004";
                            _UNG.UNHs.Add(_UNH);

                            BGM BGM = new BGM(UNB.UNA);
                            BGM.C002.NomDuDocumentOuMessageEnCode = "35";
                            BGM.C002.OrganismeResponsableDeLaListeDeCodes = "9";
                            // The document number equals the message reference just assigned.
                            BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                            _UNH.WriteEDIs.Add(BGM);
                            DTM DTM = new DTM(UNB.UNA);
                            DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                            // One date is the local export day; the next is _Date.
                            DTM.C507.DateOuHeureOuPeriode = String.Format("{0:yyyyMMdd}", DateTime.Now);
                            DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                            _UNH.WriteEDIs.Add(DTM);
                            DTM = new DTM(UNB.UNA);
                            DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "366";
                            DTM.C507.DateOuHeureOuPeriode = String.Format("{0:yyyyMMdd}", _Date);
                            DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                            _UNH.WriteEDIs.Add(DTM);

                            // The supplier identification is looked up through _DMarque by brand
                            // number only when a message opens, not on every row.
                            NAD NAD = new NAD(UNB.UNA);
                            NAD.QualifiantDeLIntervenant = "SU";
                            NAD.C082.IdentificationDeLintervenant = _DMarque[Marque].IdentificationDuFournisseur.Trim();
                            NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(NAD);
                            NAD = new NAD(UNB.UNA);
                            NAD.QualifiantDeLIntervenant = "BY";
                            NAD.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur.Trim();
                            NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(NAD);
                            NAD = new NAD(UNB.UNA);
                            NAD.QualifiantDeLIntervenant = "GY";
                            // The store's identification is found in _DMagasin using the store
                            // number from the row.
                            NAD.C082.IdentificationDeLintervenant = _DMagasin[Magasin].IdentificationDuMagasin.Trim();
                            NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                            _UNH.WriteEDIs.Add(NAD);
                        }

                        #region Corps

                        // The counter persists across messages in an interchange, so line numbers
                        // keep growing instead of restarting at each new message.
                        UNB.Cpt++;
                        LIN LIN = new LIN(UNB.UNA);
                        LIN.NumeroDeLigne = UNB.Cpt.ToString();
                        LIN.C212.CodeDeLObjet = Convert.ToString(enreg[0]).Trim();
                        LIN.C212.TypeDeCodeDeLObjet = "EN";
                        _UNH.WriteEDIs.Add(LIN);
                        PIA PIA = new PIA(UNB.UNA);
                        PIA.QualifiantDeLaFonctionIdentificationDuProduit = "1";
                        // The model code is written as-is; only the barcode above is trimmed.
                        PIA.C212_0.CodeDeLObjet = Convert.ToString(enreg[1]);
                        PIA.C212_0.TypeDeCodeDeLObjet = "SA";
                        _UNH.WriteEDIs.Add(PIA);
                        QTY QTY = new QTY(UNB.UNA);
                        QTY.C186.QualifiantDeQuantite = "145";
                        // The quantity is the raw column converted to text.
                        QTY.C186.Quantite = Convert.ToString(enreg[2]);
                        QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                        _UNH.WriteEDIs.Add(QTY);
                        PRI PRI = new PRI(UNB.UNA);
                        PRI.C509.QualifiantDuPrix = "AAB";

                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Requête SQL
        /// </summary>
        protected override String Query()
        {
            // Derives stock at _Date backwards from current stock: it adds back later sales,
            // removes later signed store movements and removes later deliveries; for example,
            // stock 8 + 3 sold − 2 received = 9.
            StringBuilder Sql = new StringBuilder();
            Sql.Append("SELECT MAX(co.code), m.code_modele, a.stock ");
            Sql.Append("+ COALESCE((");
            Sql.Append("SELECT SUM(d.qt_vte) ");
            Sql.Append("FROM detvte AS d ");
            Sql.AppendFormat("WHERE d.no_article = a.no_article AND d.date_vte > '{0}' ", StringSQL.FormatSQLDate(_Date));
            Sql.Append("), 0) ");
            Sql.Append("- COALESCE((");
            // Store movements after the value date are subtracted with their sign from t_sens; COALESCE
            // makes an empty sum count as 0.
            Sql.Append("SELECT SUM(d.qt_mvt * d.t_sens) ");
            Sql.Append("FROM mvtdet AS d ");
            Sql.Append("LEFT JOIN mvtlig AS l ON(d.no_mvtlig = l.no_mvtlig) ");
            Sql.Append("LEFT JOIN mvtmagasin AS mm ON(mm.no_mvtmagasin = l.no_mvtmagasin) ");
            Sql.AppendFormat("WHERE d.no_article = a.no_article AND mm.datevaleur > '{0}' ", StringSQL.FormatSQLDate(_Date));
            Sql.Append("), 0) ");
            Sql.Append("- COALESCE((");
            Sql.Append("SELECT SUM(d.qt_liv) ");
            Sql.Append("FROM detmvt AS d ");
            Sql.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
            Sql.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            // Deliveries count only when their flag type is at or below Stock_Magasin, which is
            // inserted as a quoted number.
            Sql.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent > '{0}' AND d.t_flag_type <= '{1}'",
                                StringSQL.FormatSQLDate(_Date), Convert.ToString((int)EMvt.Entete_Flag.Stock_Magasin));
            // The store number and brand number end the column list, as positions 3 and 4 that
            // Enregistrement uses as its key.
            Sql.Append("), 0), a.no_magasin, m.no_marque ");
            Sql.Append("FROM article AS a ");
            Sql.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            Sql.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            // Because WHERE filters on lfm, m and c, only articles of non-quarantined models and
            // criteria whose brand is linked to the configured supplier remain.
            Sql.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            Sql.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // Only EAN13 codes match; when a size has several, MAX(co.code) keeps one.
            Sql.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", (int)ECode.ETypeCode.EAN13);
            // The store and brand lists come from _Marque and _Magasin via GenerationIN; the
            // supplier number has its quotes doubled.
            Sql.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})",
                                StringSQL.GenerationIN(_Magasin), ("" + _ParamExportEdi.CronArgsExportEDI.No_Fournisseur).Replace("'", "''"), StringSQL.GenerationIN(_Marque));
            // Grouping by article number gives one row per article, and HAVING removes articles
            // that have no EAN13 code.
            Sql.Append("GROUP BY m.code_modele, a.stock, a.no_article, m.no_marque ");
            Sql.Append("HAVING MAX(co.code) is not null ");
            // The store-then-brand order puts each pair's rows together, which Enregistrement
            // relies on to open a single message per pair.
            Sql.Append("ORDER BY a.no_magasin, m.no_marque ");
            return Sql.ToString();
        }

        #endregion
    }
}
