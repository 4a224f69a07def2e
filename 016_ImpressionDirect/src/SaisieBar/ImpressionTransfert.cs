/*
 * Prints transfer tickets on a receipt printer for the stock-movement headers passed in an
 * OptionSaisieBarre. Print unpacks the options and calls _Print, which checks and opens the port
 * and then runs two queries. The first query finds transfer headers that match any selected
 * remaining-transfer header. The second, sorted query returns one row per movement detail, with
 * its model, size, stores and quantities. Each new header in that row stream closes the previous
 * ticket with its total and a cut, then prints a heading. editeEnteteModele prints the model and
 * criteria headings only when they change, sharing the _last_* fields with the row loop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Port;
using Port.Params;
using DalvaFen;
using logger;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using ImpressionDirect.Ticket;
using LoadResources;
using ImpressionDirect.Resources;
using TemplateObjet.API;
using piu_GestionStock.Metier.Mouvement;
using static ImpressionDirect.ParamIDirect;


namespace ImpressionDirect.SaisieBar
{
    /// <summary>
    /// Implements IEditPort through Print. All ticket output goes through Command, WriteLn and
    /// CutTicket, called between Open and Close.
    /// </summary>
    public class ImpressionTransfert : CodePos, IEditPort
    {

        /// <summary>
        /// Options of the current print. They are set at the start of _Print and read by
        /// editeEnteteModele for the model and criteria display choices.
        /// </summary>
        OptionSaisieBarre _Params;
        /// <summary>
        /// Width in characters of the total quantity column. The label before it gets PoliceA -
        /// TailleMontant - 1 columns, so with PoliceA 42 the label takes 33, then one space, then 8
        /// for the number.
        /// </summary>
        private int TailleMontant = 8;

        /// <summary>
        /// Id of the movement header whose ticket is being printed. A row with a different
        /// no_mvtmagasin starts a new ticket.
        /// </summary>
        private long _last_noMvtMagasin = 0;

        /// <summary>
        /// Model code of the last model heading printed. It is reset to empty at each new ticket,
        /// so the first model on a ticket always gets its heading.
        /// </summary>
        string _last_codeModele = "";
        /// <summary>
        /// The two criteria lines last printed, as slot 0 and slot 1 built in editeEnteteModele.
        /// They are compared by content to skip repeating identical criteria.
        /// </summary>
        string[] _last_libcrit = new string[] { "", "" };
        /// <summary>
        /// Holds the label columns of one detail row for editeEnteteModele and the printed item
        /// line. _Code is the trimmed result of the code subquery at column 26.
        /// </summary>
        class InfoModele
        {
            public string _libmodele;
            public string _libniv1;
            public string _libniv2;
            public string _libniv3;
            public string _libniv4;
            public string _libtaille;
            public string _code_modele;
            public string _libcrit;
            public string _marque;
            public string _code_rfs;
            public string _Code;
        }

        public ImpressionTransfert()
        {

        }

        /// <summary>
        /// The first element of donnees must be an OptionSaisieBarre, otherwise the cast throws.
        /// Any further elements are ignored.
        /// </summary>
        public void Print(RepGestionBase.ContexteMetier ContexteMetier, params object[] donnees)
        {
            _Print(ContexteMetier, (OptionSaisieBarre)donnees[0]);
        }

        /// <summary>
        /// Throws FENBEZO_Exception before opening anything when IsPort reports no usable port.
        /// </summary>
        public void _Print(ContexteMetier ContexteMetier, OptionSaisieBarre param)
        {
            _Params = param;

            //test de la presence du port
            if (!IsPort())
            {
                throw new FENBEZO_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
            }

            // Open is called before the try block, so Close in finally runs only once Open has
            // returned.
            Open();

            try
            {
                // Ids of transfer headers sharing code_ent and no_collection with a selected
                // remaining-transfer header. The second query uses them to drop remaining-transfer
                // headers whose transfer is also selected.
                List<long> listmvt = new List<long>();
                StringBuilder querie = new StringBuilder();
                // Slot {0} lists the selected ids, {2} is the transfer type and {3} the
                // remaining-transfer type. mm1 is each selected remaining-transfer header, and mm2
                // is a transfer header with the same code_ent and collection.
                querie.AppendFormat("SELECT mm2.no_mvtmagasin FROM mvtmagasin AS mm1 LEFT JOIN mvtmagasin AS mm2 ON(mm1.code_ent = mm2.code_ent AND mm1.no_collection = mm2.no_collection and mm2.typeent = {2}) WHERE mm1.no_mvtmagasin IN({0}) AND mm1.typeent = {3}",
                    StringSQL.GenerationIN(param.No_Entetes),
                    (int)MetierMvt.TypeRealMvt.ENTETE_PREPA_TRANSFERT,
                    (int)MetierMvt.TypeRealMvt.ENTETE_TRANSFERT,
                    (int)MetierMvt.TypeRealMvt.ENTETE_RELI_TRANSFERT);
                ContexteMetier.SQLReader(querie.ToString(),
                    delegate (SQLReaderResult data)
                    {
                        listmvt.Add(data.DataReader.GetInt64(0));
                    });
                // Keeps listmvt non-empty so the IN({4}) clause of the second query always
                // receives at least one value.
                if (listmvt.Count == 0)
                {
                    listmvt.Add(0);
                }

                querie = new StringBuilder();
                // The row loop reads these columns by position: 12 qt_cde, 13 qt_mvt, 14 typeent,
                // 15 no_mvtmagasin, 19-21 the header store, 22-24 the linked store, 26 the item
                // code and 27 qt_a. Moving or adding a column means updating every GetXxx index
                // below.
                querie.Append("SELECT mo.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, mo.code_modele, c.libelle, ma.nom, sf.code_rfs, m.code_magasin, ml.code_magasin, d.qt_cde, d.qt_mvt, mm.typeent, mm.no_mvtmagasin, mm.code_ent, co.libelle, mm.datevaleur, m.nom, m.ville, m.t_nomsociete, ml.nom, ml.ville, ml.t_nomsociete, em.libelle, (SELECT MAX(code) FROM code AS cd LEFT JOIN critcode AS cc  ON (cd.no_code = cc.no_code) WHERE  cd.type = 0 AND cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille), d.qt_a ");
                querie.Append("FROM mvtdet AS d ");
                querie.Append("LEFT JOIN mvtlig AS l ON(l.no_mvtlig = d.no_mvtlig) ");
                querie.Append("LEFT JOIN mvtmagasin AS mm ON(mm.no_mvtmagasin = l.no_mvtmagasin) ");
                querie.Append("LEFT JOIN mvtent AS em ON(em.no_mvtent = mm.no_mvtent) ");
                querie.Append("LEFT JOIN critmod AS c ON(c.no_critmod = l.no_critmod) ");
                querie.Append("LEFT JOIN niveau1 AS n1 ON (c.no_niveau1 = n1.no_niveau1) ");
                querie.Append("LEFT JOIN niveau2 AS n2 ON (c.no_niveau2 = n2.no_niveau2) ");
                querie.Append("LEFT JOIN niveau3 AS n3 ON (c.no_niveau3 = n3.no_niveau3) ");
                querie.Append("LEFT JOIN niveau4 AS n4 ON (c.no_niveau4 = n4.no_niveau4) ");
                querie.Append("LEFT JOIN modele AS mo ON (mo.no_modele = c.no_modele) ");
                querie.Append("LEFT JOIN marque AS ma ON (ma.no_marque = mo.no_marque) ");
                querie.Append("LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = mo.no_sous_famille) ");
                querie.Append("LEFT JOIN article AS a ON (a.no_article = d.no_article) ");
                querie.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) ");
                querie.Append("LEFT JOIN magasin AS m ON (m.no_magasin = mm.no_magasin) ");
                querie.Append("LEFT JOIN magasin AS ml ON (ml.no_magasin = mm.no_magasinlien) ");
                querie.Append("LEFT JOIN collection AS co ON (co.no_collection = mm.no_collection) ");
                // Preparation and transfer headers are always printed. Remaining-transfer headers
                // are printed only when none of the selected ids is a transfer header with the same
                // code_ent and collection. The fifth format argument (listmvt) restricts that check
                // to the matching transfer headers found above.
                querie.AppendFormat("WHERE (mm.no_mvtmagasin IN({0}) AND (mm.typeent = {1} OR mm.typeent = {2} OR (mm.typeent = {3} and (SELECT COUNT(*) FROM mvtmagasin AS mt WHERE mt.no_mvtmagasin IN({0}) AND mt.no_mvtmagasin IN({4}) AND mt.typeent = {2} AND mt.code_ent = mm.code_ent AND mt.no_collection = mm.no_collection) = 0)))",
                    StringSQL.GenerationIN(param.No_Entetes),
                    (int)MetierMvt.TypeRealMvt.ENTETE_PREPA_TRANSFERT,
                    (int)MetierMvt.TypeRealMvt.ENTETE_TRANSFERT,
                    (int)MetierMvt.TypeRealMvt.ENTETE_RELI_TRANSFERT,
                    StringSQL.GenerationIN(listmvt));
                // The ORDER BY starts with mm.no_mvtmagasin, so all rows of one header arrive
                // together. The header-change test in the loop depends on this to print each
                // ticket only once.
                querie.Append(Tri_Choisi(_Params));

                // Running total of the current ticket, shared with the reader delegate. A non-zero
                // value also means a previous ticket needs closing when a new header starts.
                int totalqte = 0;
                ContexteMetier.SQLReader(delegate(SQLDirectReader raw)
                {
                    // Connection settings are changed for this read and restored once Execute
                    // returns.
                    ContexteMetier.Pool.SetOptimisation(raw.SQLConnection, 17, 10, 10);

                    // A second reader on the same connection; its DatasTraitment handler does all
                    // of the printing as rows are read.
                    SQLDirectReader r = new SQLDirectReader(raw.SQLConnection, querie.ToString());
                    r.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                        {
                            // Resets the printer and selects the code page, ticket output and font
                            // B once, before the first row.
                            Command(InitPrint);
                            CommandCodePage();
                            Command(SelectTicket);
                            Command(FontBNormal);

                            Command(SautLigne);

                            // Each row is one movement detail. A row whose computed quantity is
                            // zero prints nothing, not even its header.
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                InfoModele im = new InfoModele();
                                im._libmodele = SqlDataResult.DataReader.GetString(0);
                                im._libniv1 = SqlDataResult.DataReader.GetString(1);
                                im._libniv2 = SqlDataResult.DataReader.GetString(2);
                                im._libniv3 = SqlDataResult.DataReader.GetString(3);
                                im._libniv4 = SqlDataResult.DataReader.GetString(4);
                                im._libtaille = SqlDataResult.DataReader.GetString(5).ToUpper();
                                im._code_modele = SqlDataResult.DataReader.GetString(6);
                                im._libcrit = SqlDataResult.DataReader.GetString(7);
                                im._marque = SqlDataResult.DataReader.GetString(8);
                                im._code_rfs = SqlDataResult.DataReader.GetString(9);
                                // Trimmed so that surrounding spaces do not shift the
                                // right-aligned item line.
                                im._Code = SqlDataResult.DataReader.GetString(26).Trim();
                                int mag_dep = SqlDataResult.DataReader.GetInt32(10);
                                int mag_dest = SqlDataResult.DataReader.GetInt32(11);

                                // The header type chooses both the quantity rule and the ticket
                                // title.
                                MetierMvt.TypeRealMvt typeent = (MetierMvt.TypeRealMvt)SqlDataResult.DataReader.GetInt32(14);

                                int qt_cde = SqlDataResult.DataReader.GetInt32(12);
                                int qt_mvt = SqlDataResult.DataReader.GetInt32(13);
                                int qt_a = SqlDataResult.DataReader.GetInt32(27);

                                // Stays 0 for any type other than the three handled below, so such
                                // rows are skipped.
                                int quantite = 0;
                                switch (typeent)
                                {
                                    // Transfer: quantite is qt_cde - qt_a when |qt_cde| >= |qt_a|,
                                    // then replaced by qt_mvt if that is larger in magnitude. For
                                    // example, qt_cde 10, qt_a 3 and qt_mvt 5 give 7; with qt_mvt
                                    // 9 they give 9.
                                    case MetierMvt.TypeRealMvt.ENTETE_TRANSFERT:
                                        if (Math.Abs(qt_cde) >= Math.Abs(qt_a))
                                            quantite = qt_cde - qt_a;
                                        if (Math.Abs(quantite) < Math.Abs(qt_mvt))
                                            quantite = qt_mvt;
                                        break;

                                    // Remaining transfer: quantite is qt_cde - qt_a as above, then
                                    // qt_mvt is subtracted when the result is at least as large in
                                    // magnitude; otherwise quantite is 0. For example, 10, 3 and 5
                                    // give 2, while 10, 3 and 9 give 0.
                                    case MetierMvt.TypeRealMvt.ENTETE_RELI_TRANSFERT:
                                        if (Math.Abs(qt_cde) >= Math.Abs(qt_a))
                                            quantite = qt_cde - qt_a;
                                        if (Math.Abs(quantite) >= Math.Abs(qt_mvt))
                                            quantite -= qt_mvt;
                                        else
                                            quantite = 0;
                                        break;

                                    // A preparation prints the ordered quantity unchanged.
                                    case MetierMvt.TypeRealMvt.ENTETE_PREPA_TRANSFERT:
                                        quantite = qt_cde;
                                        break;
                                }

                                // Negative results are clamped to 0, so the test below skips them.
                                if (quantite < 0)
                                    quantite = 0;

                                if (quantite != 0)
                                {
                                    long no_mvtmagasin = SqlDataResult.DataReader.GetInt64(15);
                                    // First printed row of a new header: closes the previous
                                    // ticket if it had lines, then prints this ticket's heading.
                                    if (no_mvtmagasin != _last_noMvtMagasin)
                                    {
                                        // Added quantities are always positive, so a non-zero
                                        // total means the previous ticket has lines and needs its
                                        // footer.
                                        if (totalqte != 0)
                                        {
                                            Command(SautLigne);
                                            Command(FontANormal);
                                            WriteLn("".PadLeft(OptionIDirect.InformationEpson.LargeurTicket.PoliceA, '-'));
                                            WriteLn(string.Format("{0} {1}", FormatString.PadRight(LoadResources.LoadPack.Translate("Quantité totale"), OptionIDirect.InformationEpson.LargeurTicket.PoliceA - TailleMontant - 1), FormatString.PadLeft(totalqte.ToString(), TailleMontant)));
                                            Command(FontBNormal);
                                            Command(SautLigne);

                                            // Gives each header its own cut ticket.
                                            CutTicket();


                                            Command(SautLigne);
                                        }

                                        // Clearing the remembered model and criteria forces their
                                        // headings to print again at the top of the new ticket.
                                        totalqte = 0;

                                        _last_codeModele = "";
                                        _last_libcrit = new string[] { "", "" };
                                        _last_noMvtMagasin = no_mvtmagasin;

                                        long code_ent = SqlDataResult.DataReader.GetInt64(16);
                                        string libelle = SqlDataResult.DataReader.GetString(17);
                                        DateTime datevaleur = SqlDataResult.DataReader.GetDateTime(18);


                                        Command(FontAGras);
                                        Command(Centrer);
                                        switch (typeent)
                                        {
                                            case MetierMvt.TypeRealMvt.ENTETE_TRANSFERT:
                                                WriteLn(LoadPack.Translate("Transferts de marchandises").ToUpper());
                                                break;
                                            case MetierMvt.TypeRealMvt.ENTETE_RELI_TRANSFERT:
                                                WriteLn(LoadPack.Translate("Reliquat de transferts").ToUpper());
                                                break;
                                            case MetierMvt.TypeRealMvt.ENTETE_PREPA_TRANSFERT:
                                                WriteLn(LoadPack.Translate("Préparations de transferts").ToUpper());
                                                break;
                                        }

                                        Command(InitPrint);
                                        Command(FontANormal);
                                        // The code is code_ent formatted by PCode, followed by the
                                        // collection label from column 17. The date uses the short
                                        // date pattern.
                                        _WriteLigneA(string.Format("Code : {0} {1}", ProcedureFormatage.PCode(null, null, code_ent), libelle));
                                        _WriteLigneA(string.Format("Date : {0:d}", datevaleur));
                                        string ListeMagasin = "";

                                        switch (typeent)
                                        {
                                            // For remaining transfers the stores are swapped. "De"
                                            // shows the linked store (ml, columns 22-24) and
                                            // "vers" shows the header's own store (m, columns
                                            // 19-21).
                                            case MetierMvt.TypeRealMvt.ENTETE_RELI_TRANSFERT:
                                                ListeMagasin = string.Format("De {0} vers {1}", ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, mag_dest, SqlDataResult.DataReader.GetString(22), SqlDataResult.DataReader.GetString(23), SqlDataResult.DataReader.GetString(24)), ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, mag_dep, SqlDataResult.DataReader.GetString(19), SqlDataResult.DataReader.GetString(20), SqlDataResult.DataReader.GetString(21)));
                                                break;
                                            default:
                                                ListeMagasin = string.Format("De {0} vers {1}", ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, mag_dep, SqlDataResult.DataReader.GetString(19), SqlDataResult.DataReader.GetString(20), SqlDataResult.DataReader.GetString(21)), ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, mag_dest, SqlDataResult.DataReader.GetString(22), SqlDataResult.DataReader.GetString(23), SqlDataResult.DataReader.GetString(24)));
                                                break;

                                        }

                                        // The combined line is printed only when it fits the font
                                        // A width. Otherwise "De" and "vers" go on two lines, with
                                        // the stores in the same order as above.
                                        if (ListeMagasin.Length <= OptionIDirect.InformationEpson.LargeurTicket.PoliceA)
                                            _WriteLigneA(ListeMagasin);
                                        else
                                            switch (typeent)
                                            {
                                                case MetierMvt.TypeRealMvt.ENTETE_RELI_TRANSFERT:
                                                    _WriteLigneA(string.Format("De {0}", ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, mag_dest, SqlDataResult.DataReader.GetString(22), SqlDataResult.DataReader.GetString(23), SqlDataResult.DataReader.GetString(24))));
                                                    _WriteLigneA(string.Format("vers {0}", ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, mag_dep, SqlDataResult.DataReader.GetString(19), SqlDataResult.DataReader.GetString(20), SqlDataResult.DataReader.GetString(21))));
                                                    break;
                                                default:
                                                    _WriteLigneA(string.Format("De {0}", ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, mag_dep, SqlDataResult.DataReader.GetString(19), SqlDataResult.DataReader.GetString(20), SqlDataResult.DataReader.GetString(21))));
                                                    _WriteLigneA(string.Format("vers {0}", ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, mag_dest, SqlDataResult.DataReader.GetString(22), SqlDataResult.DataReader.GetString(23), SqlDataResult.DataReader.GetString(24))));
                                                    break;
                                            }

                                        // Label of the mvtent linked to the header, printed only
                                        // when it is non-empty.
                                        string typeEntree = SqlDataResult.DataReader.GetString(25);
                                        if (typeEntree != "")
                                            _WriteLigneA(typeEntree);
                                        Command(FontBNormal);
                                        // Print time of the ticket, in the full date and time
                                        // pattern of the current culture.
                                        _WriteLigneB(string.Format("Edite le : {0:F}", DateTime.Now));

                                        string noTicket = ProcedureFormatage.RetourCode(no_mvtmagasin);
                                        Command(Centrer);

                                        // When the printer supports barcodes, the ticket number is
                                        // sent as EAN-13, trimmed and left-padded with zeros to 13
                                        // characters. For example, "12345" becomes
                                        // "0000000012345".
                                        if (OptionIDirect.InformationEpson.SupportCodeBarre)
                                        {
                                            Command(Centrer);
                                            Command(CodeBarresEan13, noTicket.Trim().PadLeft(13, '0'), FinChaine);
                                        }
                                        Command(SautLigne);
                                        WriteLn(noTicket);// Numero de ticket

                                        Command(InitPrint);
                                        Command(FontBNormal);

                                        Command(SautLigne);
                                    }

                                    // Prints the model and criteria headings before the item line
                                    // only when they differ from the last ones printed on this
                                    // ticket.
                                    editeEnteteModele(im);

                                    // Item code, then the size right-aligned in 10 characters.
                                    // _WriteLigneLeft right-aligns this text in front of a
                                    // 10-character quantity column.
                                    string cas = string.Format("{0} {1}", im._Code, im._libtaille.PadLeft(10));
                                    _WriteLigneLeft(cas, quantite.ToString());

                                    // The total counts only lines that were actually printed.
                                    totalqte += System.Convert.ToInt32(quantite);
                                }
                            }

                            // Closes the last ticket with a separator, the total and the two
                            // signature lines dotted to the font A width. This is skipped when no
                            // row had a quantity.
                            if (totalqte != 0)
                            {
                                Command(SautLigne);
                                Command(FontANormal);
                                WriteLn("".PadLeft(OptionIDirect.InformationEpson.LargeurTicket.PoliceA, '-'));
                                WriteLn(string.Format("{0} {1}", FormatString.PadRight(LoadResources.LoadPack.Translate("Quantité totale"), OptionIDirect.InformationEpson.LargeurTicket.PoliceA - TailleMontant - 1), FormatString.PadLeft(totalqte.ToString(), TailleMontant)));

                                WriteLn(LoadResources.LoadPack.Translate("Préparé par :").PadRight(OptionIDirect.InformationEpson.LargeurTicket.PoliceA, '.'));
                                WriteLn(LoadResources.LoadPack.Translate("Reçu par :").PadRight(OptionIDirect.InformationEpson.LargeurTicket.PoliceA, '.'));
                                Command(FontBNormal);
                            }
                        };
                    // Streams the result into the DatasTraitment handler and reports progress
                    // through the context.
                    r.Execute(ContexteMetier.ProgressTraitment);
                    ContexteMetier.Pool.RestaureOptimisation(raw.SQLConnection);
                });
                // The feed, FinTicket and the final cut run even when no row printed anything.
                Command(SautLigne);

                TicketEpson.FinTicket(ContexteMetier, this);

                CutTicket();
            }
            finally
            {
                // Closes the port whether the queries and printing succeed or throw.
                Close();
            }
        }

        /// <summary>
        /// Text is left-aligned in PoliceB - 10 columns and the number right-aligned in the last
        /// 10. PadRight and PadLeft never truncate, so longer text pushes the number past the
        /// width.
        /// </summary>
        void _WriteLigne(string Donnee, string Number)
        {
            WriteLn(Donnee.PadRight(OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10, ' ') + Number.PadLeft(10, ' '));
        }
        /// <summary>
        /// Same layout as _WriteLigne, but the text is right-aligned. For example, with PoliceB 56
        /// the text ends at column 46 and the quantity fills columns 47 to 56.
        /// </summary>
        void _WriteLigneLeft(string Donnee, string Number)
        {
            WriteLn(Donnee.PadLeft(OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10, ' ') + Number.PadLeft(10, ' '));
        }
        /// <summary>
        /// Pads with spaces to the full font A width; longer text is written unchanged.
        /// </summary>
        void _WriteLigneA(string Donnee)
        {
            WriteLn(Donnee.PadRight(OptionIDirect.InformationEpson.LargeurTicket.PoliceA, ' '));
        }
        /// <summary>
        /// Same as _WriteLigneA, using the font B width.
        /// </summary>
        void _WriteLigneB(string Donnee)
        {
            WriteLn(Donnee.PadRight(OptionIDirect.InformationEpson.LargeurTicket.PoliceB, ' '));
        }
        /// <summary>
        /// Prints the model heading when the model code changes, then the criteria lines when
        /// either slot changes. It relies on the sort order keeping rows of one model together;
        /// otherwise the same heading would print again.
        /// </summary>
        void editeEnteteModele(InfoModele InfoModele)
        {
            //ENTETE DU MODELE
            if (InfoModele._code_modele != _last_codeModele)
            {
                // The upper-case model code and the styled model label are each printed only when
                // enabled in OptionsEdition. The label must also be non-empty.
                if (_Params.OptionsEdition.AfficherCodeModele)
                    WriteLn(InfoModele._code_modele.ToUpper());
                if (InfoModele._libmodele != string.Empty && _Params.OptionsEdition.AfficherLibelleModele)
                    WriteLn("  " + FormatString.Style(InfoModele._libmodele));

                // A new model clears the remembered criteria, so its criteria print even when they
                // match those of the previous model.
                _last_libcrit = new string[] { "", "" };
                _last_codeModele = InfoModele._code_modele;
            }


            // The four level labels, each passed through FormatString.Style and then combined by
            // FormatString.SansChaineVide.
            string libniveau = FormatString.SansChaineVide(FormatString.Style(InfoModele._libniv1), FormatString.Style(InfoModele._libniv2),
                FormatString.Style(InfoModele._libniv3), FormatString.Style(InfoModele._libniv4));

            // Slot 0 holds the first criteria line and slot 1 the second. Any filled slot already
            // starts with two spaces.
            string[] libcrit = new string[] { "", "" };
            switch (_Params.OptionsEdition.AffichageCriteres)
            {
                case ModesAffichageCritere.LesDeux:
                    if (InfoModele._libcrit != string.Empty)
                        libcrit[0] = "  " + FormatString.Style(InfoModele._libcrit);
                    if (libniveau != string.Empty)
                        libcrit[1] = "  " + libniveau;
                    break;

                case ModesAffichageCritere.LibelleCritere:
                    if (InfoModele._libcrit != string.Empty)
                        libcrit[0] = "  " + FormatString.Style(InfoModele._libcrit);
                    break;

                case ModesAffichageCritere.LibellesDesNiveaux:
                    if (libniveau != string.Empty)
                        libcrit[0] = "  " + libniveau;
                    break;

                // Puts the criteria label in slot 0 when it is non-empty; otherwise the level
                // labels go in slot 1.
                case ModesAffichageCritere.LibCritOuNiveaux:
                    if (InfoModele._libcrit != string.Empty)
                    {
                        libcrit[0] = "  " + FormatString.Style(InfoModele._libcrit);
                        break;
                    }
                    if (libniveau != string.Empty)
                        libcrit[1] = "  " + libniveau;
                    break;

                // Any mode not listed stops the print with NotSupportedException. Aucun leaves
                // both slots empty, so no criteria line prints.
                default:
                    throw new NotSupportedException(LoadPack.StringFormat("L'impression des codes barres ne gère pas l'option «{0}»", _Params.OptionsEdition.AffichageCriteres));

                case ModesAffichageCritere.Aucun:
                    break;
            }
            // Slots are compared by content, and printed slots get two more spaces, giving four in
            // all. For example, two sizes of the same model and criteria print the headings once,
            // followed by two item lines.
            if (libcrit[0] != _last_libcrit[0] || libcrit[1] != _last_libcrit[1])
            {
                foreach (string lib in libcrit)
                    if (lib != string.Empty)
                        WriteLn("  " + lib);

                // This array becomes the reference for the next row.
                _last_libcrit = libcrit;
            }
        }
        /// <summary>
        /// Builds the ORDER BY for the detail query. Rows are ordered by header id, then by brand,
        /// sub-family or model code as chosen by TriCriteres. Next come the level labels and the
        /// size order lt.ordre, then the columns for AffichageCriteres.
        /// </summary>
        internal static string Tri_Choisi(OptionSaisieBarre Params)
        {
            string queryTri;
            queryTri = "ORDER BY mm.no_mvtmagasin, ";
            switch (Params.OptionsEdition.TriCriteres)
            {
                case ModesTriAffichageCritere.CodeModele:
                    queryTri += "mo.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.ordre";
                    break;

                case ModesTriAffichageCritere.Marque:
                    queryTri += "ma.nom, mo.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.ordre";
                    break;

                case ModesTriAffichageCritere.SousFamille:
                    queryTri += "sf.code_rfs, mo.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.ordre";
                    break;
            }

            // These columns come after lt.ordre, so they only order rows that tie on model, levels
            // and size order. Aucun adds nothing.
            switch (Params.OptionsEdition.AffichageCriteres)
            {
                case ModesAffichageCritere.LesDeux:
                    queryTri += ", c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle";
                    break;

                case ModesAffichageCritere.LibCritOuNiveaux:
                    queryTri += ", c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle";
                    break;

                case ModesAffichageCritere.LibellesDesNiveaux:
                    queryTri += ", n1.libelle, n2.libelle, n3.libelle, n4.libelle";
                    break;

                case ModesAffichageCritere.LibelleCritere:
                    queryTri += ", c.libelle";
                    break;
            }
            return queryTri;
        }

        /// <summary>
        /// Writes a dashed line across the full font B width.
        /// </summary>
        public void SeparateurZB()
        {
            WriteLn("".PadRight(OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));
        }
    }
}
