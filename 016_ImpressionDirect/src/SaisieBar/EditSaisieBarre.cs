/*
 * Prints, on the ticket printer, a summary of one or more barcode capture documents: inventory,
 * reception, supplier return, transfer or price change. For each header number, _Print runs three
 * queries built by genereRequete: the header (date, label, maj), the codes linked to model
 * criteria, and the codes with no criteria. SQLDirectReader calls back reader_DatasTraitment and
 * readerligne_DatasTraitment, which write lines straight to the port. The current row's labels are
 * kept in fields so editeEnteteModele can print model and criteria headings only when they change;
 * this memory is reset per document. genereRequete also prints the document title in header mode,
 * so queries must be built in the order _Print uses.
 */
namespace ImpressionDirect.SaisieBar
{
    using LoadResources;
    using logger;
    using Port;
    using Port.Params;
    using ImpressionDirect.Ticket;
    using RepGestionBase;
    using RepGestionSQL;
    using IOLicence;
    using System;
    using TemplateObjet.API;
    using System.IO.Ports;
    using RepGestionBase.LocalComportement;
    using System.Globalization;
    using TypeCodes = DalvaFen.TTypeDeCode;

    /// <summary>
    /// Printer commands and text output come from CodePos; IEditPort exposes the generic Print
    /// entry.
    /// </summary>
    public class EditSaisieBarre : CodePos, IEditPort
    {
        /// <summary>
        /// Options of the current run, set first thing in _Print and read by FormatMonnaie,
        /// editeEnteteModele and the line callback.
        /// </summary>
        private OptionSaisieBarre _Params;
        /// <summary>
        /// Labels of the row being printed, filled by readerligne_DatasTraitment before
        /// editeEnteteModele reads them.
        /// </summary>
        private string _libmodele;
        private string _libniv1;
        private string _libniv2;
        private string _libniv3;
        private string _libniv4;
        private string _libtaille;
        private string _code_modele;
        private string _libcrit;
        private string _marque;
        private string _code_rfs;
        /// <summary>
        /// Model code whose heading was printed last; an empty value forces the next model heading.
        /// </summary>
        private string _last_codeModele = "";
        /// <summary>
        /// The two criteria lines printed last under the current model, compared to avoid repeating
        /// them.
        /// </summary>
        private string[] _last_libcrit = new string[] { "", "" };
        /// <summary>
        /// Column width, in characters, for amounts and the total quantity.
        /// </summary>
        private int TailleMontant = 8;

        /// <summary>
        /// donnees[0] must be an OptionSaisieBarre; any other value makes the cast throw.
        /// </summary>
        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            this._Print(ContexteMetier, (OptionSaisieBarre)donnees[0]);
        }

        public void _Print(ContexteMetier ContexteMetier, OptionSaisieBarre param)
        {
            this._Params = param;
            // Controle si la connexion au port fonctionne
            if (!this.IsPort())
                throw new FENBEZO_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            // The port is opened once for all documents and closed in the finally below, even when
            // a query or callback throws.
            this.Open();
            try
            {
                // Printer setup sequence: initialize, code page, ticket output, normal B font,
                // then a blank line.
                this.Command(InitPrint); //initialisation de l'imprimante
                this.CommandCodePage();
                this.Command(SelectTicket);
                this.Command(FontBNormal);
                this.Command(SautLigne);
                // Becomes true after the first document, so a cut is made between documents but
                // not before the first one.
                bool entete = false;
                foreach (var No_Entete in param.No_Entetes)
                {
                    if (entete)
                    {
                        this.Command(SautLigne);
                        this.CutTicket();
                        this.Command(SautLigne);
                    }
                    entete = true;
                    // Cleared per document so the first model of each document always gets its
                    // heading.
                    _last_codeModele = "";
                    _last_libcrit = new string[] { "", "" };
                    // Building the header query also prints the bold document title, so the title
                    // comes before the date and label.
                    SQLDirectReader readerentete = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, this.genereRequete(param.TypeSaisie, 0, No_Entete));
                    readerentete.DatasTraitment += reader_DatasTraitment;
                    // reader_DatasTraitment stores the header's maj value in ContextReturnData,
                    // which is tested just below.
                    readerentete.Execute(ContexteMetier.ProgressTraitment, param.TypeSaisie);

                    // A negative maj value marks the document as a draft on the ticket.
                    if ((int)readerentete.ContextReturnData < 0)
                        this.WriteLn(LoadPack.Translate("Brouillon"));

                    SQLDirectReader readerligne = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, this.genereRequete(param.TypeSaisie, 1, No_Entete));
                    readerligne.DatasTraitment += readerligne_DatasTraitment;
                    // The second context value becomes TypeReader in the callback: 0 for codes
                    // with criteria.
                    readerligne.Execute(ContexteMetier.ProgressTraitment, param.TypeSaisie, 0);

                    SQLDirectReader readerligneNV = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, this.genereRequete(param.TypeSaisie, 2, No_Entete));
                    readerligneNV.DatasTraitment += readerligne_DatasTraitment;
                    // Same callback with TypeReader 1, for codes with no criteria, which are
                    // printed under an "unrecognized" heading.
                    readerligneNV.Execute(ContexteMetier.ProgressTraitment, param.TypeSaisie, 1);
                    this.Command(SautLigne);
                }
                // Ticket footer, then one final cut after all documents.
                TicketEpson.FinTicket(ContexteMetier, this);
                this.CutTicket();
            }
            finally
            {
                this.Close();
            }
        }

        private string genereRequete(TypeSaisie typeSaisie, int mode, string No_Entete)
        {
            // Quotes are doubled because the number is placed inside quoted SQL literals.
            if (No_Entete != null)
                No_Entete = No_Entete.Replace("'", "''");

            // Mode 0 builds the header query; mode 1 builds codes with criteria; mode 2 builds
            // codes without; any other mode returns an empty string.
            if (mode == 0) 
            {
                string reqEntete = "";
                // Side effect: the bold title is written to the printer while the query is being
                // built.
                this.Command(FontAGras); 
                switch (typeSaisie)
                {
                    case TypeSaisie.Inventaire:
                        this.WriteLn(LoadPack.Translate("Inventaire"));
                        // Column order date, libelle, maj matches what reader_DatasTraitment
                        // reads.
                        reqEntete = string.Format("SELECT date, libelle, maj FROM entinvbar WHERE no_entinvbar = '{0}'", No_Entete);
                        break;
                    case TypeSaisie.Reception:
                        this.WriteLn(LoadPack.Translate("Réception"));
                        reqEntete = string.Format("SELECT date, libelle, maj FROM entrecbar WHERE no_entrecbar = '{0}'", No_Entete);
                        break;
                    case TypeSaisie.RetourFournisseur:
                        this.WriteLn(LoadPack.Translate("Retour Fournisseur"));
                        reqEntete = string.Format("SELECT date, libelle, maj FROM entmvtbar WHERE no_entmvtbar = '{0}'", No_Entete);
                        break;
                    case TypeSaisie.Transfert:
                        this.WriteLn(LoadPack.Translate("Transfert"));
                        reqEntete = string.Format("SELECT date, libelle, maj FROM enttrabar WHERE no_enttrabar = '{0}'", No_Entete);
                        break;
                    case TypeSaisie.ChangementdePrix:
                        this.WriteLn(LoadPack.Translate("Changement de prix"));
                        reqEntete = string.Format("SELECT date, libelle, maj FROM entprixbar WHERE no_entprixbar = '{0}'", No_Entete);
                        break;
                }
                this.Command(FontBNormal); 
                return reqEntete;
            }
            else if (mode == 1 || mode == 2)
            {
                // select lists label columns with a trailing comma. c.code therefore lands at
                // index 10, the sum at 11 and the type test at 12 in mode 1, and at indices 0, 1,
                // 2 in mode 2.
                string select, join, orderby;
                string reqligne = "";

                string where = "";
                if (mode == 1)
                {
                    where = "(Critcode.No_Code IS NOT NULL)";
                    select = "modele.libelle, niveau1.libelle, niveau2.libelle, niveau3.libelle, niveau4.libelle, libtaille.libelle, modele.code_modele, critmod.libelle, marque.nom, sous_famille.code_rfs,";
                    join = "LEFT JOIN Critcode ON (Critcode.No_Code = Code.No_Code) LEFT JOIN libtaille ON (Critcode.No_LibTaille = libtaille.No_LibTaille) LEFT JOIN critmod ON (critcode.no_critmod = critmod.no_critmod) LEFT JOIN modele ON (Critmod.No_modele = Modele.No_modele) LEFT JOIN niveau1 ON (Critmod.No_niveau1 = Niveau1.No_niveau1) LEFT JOIN niveau2 ON (Critmod.No_Niveau2 = Niveau2.No_niveau2) LEFT JOIN niveau3 ON (Critmod.No_Niveau3 = Niveau3.No_niveau3) LEFT JOIN niveau4 ON (critmod.No_niveau4 = niveau4.no_niveau4) LEFT JOIN marque ON (modele.no_marque = marque.no_marque) LEFT JOIN sous_famille ON (sous_famille.no_sous_famille = modele.no_sous_famille)";
                    // This text is appended to the GROUP BY clause, so every selected label
                    // column, plus libtaille.ordre used by Tri_Choisi, is grouped as the query
                    // requires.
                    orderby = ", " + select + "libtaille.ordre";

                }
                else
                {
                    where = "(Critcode.No_Code IS NULL)";
                    select = "";
                    // Mode 2 joins Critcode only to keep the codes that have no entry there.
                    join = "LEFT JOIN Critcode ON (Critcode.No_Code = Code.No_Code) ";
                    orderby = "";
                }

                // Boolean column telling whether the code's type is SaisiBarre. In mode 1 it is
                // read with GetBoolean(12), and a true value marks the row as missing data.
                string type = "(code.type = " + ((int)TypeCodes.SaisiBarre).ToString() + ")";


                switch (typeSaisie)
                {
                    case TypeSaisie.Inventaire:
                        // Quantities are summed per code, so repeated scans of one code print as a
                        // single line.
                        reqligne = "SELECT " + select + "c.code, SUM(c.qte_d), " + type;
                        reqligne += "FROM invcode AS c LEFT JOIN code ON (c.code = code.code) " + join;
                        reqligne += string.Format(" WHERE " + where + " AND c.no_entinvbar = '{0}' AND c.quarantaine = 0", No_Entete) + " GROUP BY c.code," + type + orderby;
                        break;
                    case TypeSaisie.Reception:
                        // pa and pv follow the type column and are read at offset_value and
                        // offset_value + 1.
                        reqligne = "SELECT " + select + "c.code, SUM(c.qte_d), " + type + ", pa, pv ";
                        reqligne += "FROM reccode AS c LEFT JOIN code ON (c.code = code.code) " + join;
                        reqligne += string.Format("WHERE " + where + " AND c.no_entrecbar = '{0}' AND c.quarantaine = 0 ", No_Entete);
                        reqligne += " GROUP BY c.code, pa, pv," + type + orderby;
                        break;
                    case TypeSaisie.RetourFournisseur:
                        reqligne = "SELECT " + select + "c.code, SUM(c.qte_d), " + type + " FROM mvtcode AS c LEFT JOIN code ON (c.code = code.code) " + join;
                        reqligne += string.Format(" WHERE " + where + " AND c.no_entmvtbar = '{0}' AND c.quarantaine = 0 ", No_Entete);
                        reqligne += " GROUP BY c.code," + type + orderby;
                        break;
                    case TypeSaisie.Transfert:
                        // Source and destination store codes for the transfer line, read at
                        // offset_value and offset_value + 1.
                        reqligne = "SELECT " + select + "c.code, SUM(c.qte_d), " + type + ", magd.code_magasin, magc.code_magasin ";
                        reqligne += "FROM tracode AS c LEFT JOIN code ON (c.code = code.code) LEFT JOIN magasin AS magd ON(magd.no_magasin = c.no_magasinlien) LEFT JOIN magasin AS magc ON(magc.no_magasin = c.no_magasin) " + join;
                        reqligne += string.Format("WHERE " + where + " AND c.no_enttrabar = '{0}' AND c.quarantaine = 0 ", No_Entete);
                        reqligne += " GROUP BY c.code, magd.code_magasin, magc.code_magasin," + type + orderby;
                        break;
                    case TypeSaisie.ChangementdePrix:
                        // A constant 0 stands in the quantity position so column indices match the
                        // other types; c.pv follows as the price.
                        reqligne = "SELECT " + select + "c.code, 0, " + type + ", c.pv FROM prixcode AS c LEFT JOIN code ON (c.code = code.code) " + join;
                        reqligne += string.Format("WHERE " + where + " AND c.no_entprixbar = '{0}' AND c.quarantaine = 0", No_Entete);
                        reqligne += " GROUP BY c.code, c.pv," + type + orderby;
                        break;
                }
                // Codes with criteria follow the user's chosen order; codes without are simply
                // ordered by code.
                if (mode == 1) {
                    reqligne += " " + Tri_Choisi(_Params);
                }
                else
                {
                    reqligne += " ORDER BY c.code";
                }
                return reqligne;
            }
            return "";
        }


        private string FormatMonnaie(decimal Value)
        {
            // The culture's format is cloned so the decimal count can be changed without touching
            // the shared culture object.
            NumberFormatInfo fmtInfo = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
            fmtInfo.CurrencyDecimalDigits = _Params.UserParams.LocalComportement.TailleDecimal;
            // Strips non-breaking (char 160) and normal spaces so amounts stay compact. Example:
            // "1 234,50 €" becomes "1234,50€".
            return string.Format(fmtInfo, "{0:C}", Value).Replace(((char)160).ToString(), "").Replace(" ", "").Trim();
        }

        private void readerligne_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // ContextDatas holds the extra values passed to Execute: [TypeSaisie, TypeReader].
            TypeSaisie typeSaisie = (TypeSaisie)((object[])Reader.ContextDatas)[0];
            int TypeReader = (int)((object[])Reader.ContextDatas)[1];

            // Total for this query only, printed after the loop.
            int TotalQte = 0;
            // True until the first row, so the "unrecognized codes" heading prints once and only
            // if such codes exist.
            bool oo = true;
            bool DonneesManquantes = false;

            while (SqlDataResult.DataReader.Read())
            {
                // Lets the progress handler cancel between rows.
                Reader.CancelCheck();

                string code;
                int qte;
                int offset_value;

                if (TypeReader == 0)
                {
                    // Stored in fields because editeEnteteModele reads the current labels from
                    // them.
                    this._libmodele = SqlDataResult.DataReader.GetString(0);
                    this._libniv1 = SqlDataResult.DataReader.GetString(1);
                    this._libniv2 = SqlDataResult.DataReader.GetString(2);
                    this._libniv3 = SqlDataResult.DataReader.GetString(3);
                    this._libniv4 = SqlDataResult.DataReader.GetString(4);
                    this._libtaille = SqlDataResult.DataReader.GetString(5).ToUpper();
                    this._code_modele = SqlDataResult.DataReader.GetString(6);
                    this._libcrit = SqlDataResult.DataReader.GetString(7);
                    this._marque = SqlDataResult.DataReader.GetString(8);
                    this._code_rfs = SqlDataResult.DataReader.GetString(9);
                    code = SqlDataResult.DataReader.GetString(10).Trim();
                    qte = SqlDataResult.DataReader.GetInt32(11);
                    // Such rows are neither printed nor counted; the exception comes only after
                    // the whole list and total are printed.
                    if (SqlDataResult.DataReader.GetBoolean(12))
                    {
                        DonneesManquantes = true;
                        continue;
                    }
                    // Type-specific columns start after the 13 fixed columns in mode 1.
                    offset_value = 13;
                }
                else
                {
                    // Cleared so unrecognized codes print without the size left over from the
                    // previous query.
                    _libtaille = "";
                    code = SqlDataResult.DataReader.GetString(0).Trim();
                    qte = SqlDataResult.DataReader.GetInt32(1);
                    offset_value = 3;
                }

                if (oo)
                {
                    oo = false;
                    if (TypeReader == 1)
                    {
                        this.Command(SautLigne);
                        this.Command(FontAGras); 
                        this.WriteLn(LoadPack.Translate("Code(s) non reconnu(s) :"));
                        this.Command(FontBNormal); 
                    }
                }

                string toprintline;
                decimal price;
                string strPA;
                string strPV;
                int StockOrigine;
                int StockDest;

                switch (typeSaisie)
                {
                    case TypeSaisie.RetourFournisseur:
                        if (TypeReader == 0)
                            this.editeEnteteModele();

                        toprintline = "    " + code + "    " + _libtaille;
                        this._WriteLigne(toprintline, qte.ToString());
                        break;
                    case TypeSaisie.Inventaire:
                        if (TypeReader == 0)
                            this.editeEnteteModele();

                        toprintline = "    " + code + "    " + _libtaille;
                        this._WriteLigne(toprintline, qte.ToString());
                        break;
                    case TypeSaisie.Reception:

                        // PA is shown only when it is nonzero and the user holds the price right;
                        // PV only when nonzero. Blank amounts keep their column through the
                        // padding below.
                        decimal PA = SqlDataResult.DataReader.GetDecimal(offset_value);
                        decimal PV = SqlDataResult.DataReader.GetDecimal(offset_value + 1);

                        if (PA != decimal.Zero && _Params.UserRights.ContainsAll(DroitsBases.Stocks.PrixNiveauProfilListeCodeBarre))
                        {
                            strPA = FormatMonnaie(PA);
                        }
                        else
                        {
                            strPA = "";
                        }
                        if (PV != decimal.Zero)
                        {
                            strPV = FormatMonnaie(PV);
                        }
                        else
                        {
                            strPV = "";
                        }

                        if (TypeReader == 0)
                            this.editeEnteteModele();

                        toprintline = "    " + code + "    " + _libtaille + "    " + strPA.PadLeft(TailleMontant, ' ') + "    " + strPV.PadLeft(TailleMontant, ' ');
                        this._WriteLigne(toprintline, qte.ToString());
                        break;
                    case TypeSaisie.Transfert:
                        if (TypeReader == 0)
                            this.editeEnteteModele();

                        StockOrigine = SqlDataResult.DataReader.GetInt32(offset_value);
                        StockDest = SqlDataResult.DataReader.GetInt32(offset_value + 1);
                        // Store codes are zero-padded to 3 digits. Example: 5 and 12 print "005 ->
                        // 012".
                        toprintline = "    " + code + "    " + _libtaille + string.Format("    {0:D3} -> {1:D3}", StockOrigine, StockDest);
                        this._WriteLigne(toprintline, qte.ToString());
                        break;
                    case TypeSaisie.ChangementdePrix:
                        // The price column is read as an Int32 and converted to decimal.
                        price = (decimal)SqlDataResult.DataReader.GetInt32(offset_value);

                        if (TypeReader == 0)
                            this.editeEnteteModele();

                        toprintline = "    " + code + "    " + _libtaille;
                        this._WriteLigne(toprintline, FormatMonnaie(price));
                        break;
                }
                TotalQte += System.Convert.ToInt32(qte);
            }

            // No total for price changes. Unrecognized codes get a total only when it is nonzero;
            // codes with criteria always get one.
            if (typeSaisie != TypeSaisie.ChangementdePrix)
                if (TotalQte != 0 || TypeReader == 0)
                {
                    this.Command(SautLigne);
                    // Label padded to the B-font width minus the amount width minus one space,
                    // then the total right-aligned. Example: width 42 gives 33 + 1 + 8 = 42
                    // characters.
                    WriteLn(string.Format("{0} {1}", FormatString.PadRight(LoadPack.Translate("Quantité totale"), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - TailleMontant - 1), FormatString.PadLeft(TotalQte.ToString(), TailleMontant)));
                }
            // Thrown after printing; _Print's finally still closes the port, but the footer and
            // final cut are skipped.
            if (DonneesManquantes)
                throw new FENBEZO_Exception(50331656);
        }

        private void _WriteLigne(string Donnee, string Number)
        {
            // Text padded to the line width minus 10, then the value right-aligned in 10. Example:
            // width 42 gives 32 + 10. Longer text is not cut, so the line overflows.
            this.WriteLn(Donnee.PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10, ' ') + Number.PadLeft(10, ' '));
        }

        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Only the first header row is used; the break stops after it.
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                // Short date pattern of the current culture.
                WriteLn(string.Format("{0:d}", SqlDataResult.DataReader.GetDateTime(0)));
                WriteLn(string.Format("{0}", SqlDataResult.DataReader.GetString(1).Style()));
                // Returned to _Print, which prints the draft mark when this value is negative.
                Reader.ContextReturnData = SqlDataResult.DataReader.GetInt32(2);
                break;
            }
        }

        /// <summary>
        /// Builds the ORDER BY for codes with criteria: first the chosen main key, then the
        /// criteria labels, ending with libtaille.ordre for sizes.
        /// </summary>
        internal static string Tri_Choisi(OptionSaisieBarre Params)
        {
            string orderby = "";

            switch (Params.OptionsEdition.TriCriteres)
            {
                case ModesTriAffichageCritere.CodeModele:
                    orderby = "ORDER BY modele.code_modele, libtaille.ordre";
                    break;
                case ModesTriAffichageCritere.Marque:
                    orderby = "ORDER BY marque.nom, modele.code_modele, libtaille.ordre";
                    break;
                case ModesTriAffichageCritere.SousFamille:
                    orderby = "ORDER BY sous_famille.code_rfs, modele.code_modele, libtaille.ordre";
                    break;
            }

            // Criteria labels are added to the sort so identical criteria lines stay adjacent
            // under a model. editeEnteteModele can then print each one once instead of repeating
            // it.
            switch (Params.OptionsEdition.AffichageCriteres)
            {
                case ModesAffichageCritere.LesDeux:
                    orderby += ", critmod.libelle, niveau1.libelle, niveau2.libelle, niveau3.libelle, niveau4.libelle";
                    break;
                case ModesAffichageCritere.LibCritOuNiveaux:
                    orderby += ", critmod.libelle, niveau1.libelle, niveau2.libelle, niveau3.libelle, niveau4.libelle";
                    break;
                case ModesAffichageCritere.LibelleCritere:
                    orderby += ", critmod.libelle";
                    break;
                case ModesAffichageCritere.LibellesDesNiveaux:
                    orderby += ", niveau1.libelle, niveau2.libelle, niveau3.libelle, niveau4.libelle";
                    break;
                case ModesAffichageCritere.Aucun:
                    break;
            }

            return orderby;
        }

        private void editeEnteteModele()
        {
            // The model code and label print only when the model changes from the previous row.
            if (_code_modele != _last_codeModele)
            {
                if (_Params.OptionsEdition.AfficherCodeModele)
                    WriteLn(_code_modele.ToUpper());


                if (_libmodele != string.Empty && _Params.OptionsEdition.AfficherLibelleModele)
                    WriteLn("  " + _libmodele.Style());

                // Reset so the criteria lines are printed again under the new model.
                _last_libcrit = new string[] { "", "" };
            }

            // Joined text of the four styled level labels, built by FormatString.SansChaineVide.
            string tiretag = FormatString.SansChaineVide(new[] { _libniv1.Style(), _libniv2.Style(), _libniv3.Style(), _libniv4.Style() });
            string[] libcritline = new string[] { "", "" };
            switch (_Params.OptionsEdition.AffichageCriteres)
            {
                case ModesAffichageCritere.LesDeux:
                    if (_libcrit != string.Empty)
                        libcritline[0] = "  " + _libcrit.Style();
                    if (tiretag != string.Empty)
                        libcritline[1] = "  " + tiretag;
                    break;
                case ModesAffichageCritere.LibelleCritere:
                    if (_libcrit != string.Empty)
                        libcritline[0] = "  " + _libcrit.Style();
                    break;
                case ModesAffichageCritere.LibellesDesNiveaux:
                    if (tiretag != string.Empty)
                        libcritline[0] = "  " + tiretag;
                    break;
                // The criterion label wins; the level labels go in the second slot only when the
                // label is empty.
                case ModesAffichageCritere.LibCritOuNiveaux:
                    if (_libcrit != string.Empty)
                    {
                        libcritline[0] = "  " + _libcrit.Style();
                    }
                    else
                    {
                        if (tiretag != string.Empty)
                            libcritline[1] = "  " + tiretag;
                    }
                    break;
                case ModesAffichageCritere.Aucun:
                    break;
                default:
                    // Display modes not handled above stop the print with an exception.
                    throw new NotSupportedException(LoadPack.StringFormat("L'impression des codes barres ne gère pas l'option «{0}»", _Params.OptionsEdition.AffichageCriteres));
            }

            // Prints only when either line differs from the last printed pair; each line gets two
            // more spaces, so it sits four characters in.
            if (libcritline[0] != _last_libcrit[0] || libcritline[1] != _last_libcrit[1])
            {
                foreach (string c in libcritline)
                {
                    if (c != string.Empty)
                        WriteLn("  " + c);
                }
            }
            // Remembered even when nothing was printed, so the next row compares against the
            // current pair.
            _last_libcrit = libcritline;
            _last_codeModele = _code_modele;
        }
        public void SeparateurZB()
        {
            // A line of dashes spanning the full B-font width.
            this.WriteLn("".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));
        }
    }
}
