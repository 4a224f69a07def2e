/*
 * Prints a sales-by-model report on the receipt station for a date range over a list of shops.
 * Optional filters are a range of tills, a time-of-day window and a range of debit numbers. Print
 * unpacks thirteen positional arguments and calls _Print. _Print first collects the shop labels,
 * then runs one grouped SQL query into a list of _Info rows. It then renders a header, a brand
 * heading and model heading on each change, one line per criterion and size, and a grand total.
 * The helper writers pad, centre or cut each line to the ticket's font widths read from
 * OptionIDirect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Port;
using TemplateObjet.API;
using RepGestionSQL;
using RepGestionBase;
using DalvaFen;
using static ImpressionDirect.ParamIDirect;
using Modele;
using Type = RepGestionBase.Type;
using Parametre;
using ImpressionDirect.Ticket;
using LoadResources;

namespace ImpressionDirect.Edition
{
    public class EditionDesVente : CodePos, IEditPort
    {

        public EditionDesVente()
        {
          
        }

        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            // Index map: 0 and 1 are the dates; 2 is the shop list (read out of order); 3 is
            // AllCaisse; 4 and 5 are the till bounds; 6 is EditLibelle; 7 is FiltreH; 8 and 9 are
            // the hours; 10 is FiltreD; 11 and 12 are the debit bounds. Unboxing needs the exact
            // type, so a boxed long at index 4 or an int at index 11 throws InvalidCastException.
            _Print(ContexteMetier, (DateTime)donnees[0], (DateTime)donnees[1], (bool)donnees[3], (Int32)donnees[4], (Int32)donnees[5] ,(List<string>)donnees[2], (bool)donnees[6], (bool)donnees[7], (DateTime)donnees[8], (DateTime)donnees[9], (bool)donnees[10], (long)donnees[11], (long)donnees[12]);
        }

	    public void _Print(ContexteMetier ContexteMetier, DateTime DateDeb, DateTime DateFin, bool AllCaisse, Int32 CaisseDeb, Int32 CaisseFin, List<string> Mags, bool EditLibelle, bool FiltreH, DateTime HeureDeb, DateTime HeureFin, bool FiltreD, long CodeDeb, long CodeFin)
        {
            if (!IsPort())
                throw new logger.FENBEZO_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));                   
            // Open runs before the try, so the finally's Close is reached only after Open has
            // returned.
            Open();
            try
            {
                // Used as a set of formatted shop labels: two shops whose labels format
                // identically are printed once.
                Dictionary<string, string> dicmagasin = new Dictionary<string, string>();
                ContexteMetier.SQLReader(string.Format("SELECT ma.code_magasin, ma.nom, ma.ville, ma.t_nomsociete FROM magasin AS ma  WHERE ma.no_magasin IN({0})", StringSQL.GenerationIN(Mags)),
                    delegate(SQLReaderResult data)
                    {
                        string Magasin = ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, data.DataReader.GetInt32(0), data.DataReader.GetString(1), data.DataReader.GetString(2),data.DataReader.GetString(3));
                        if (!dicmagasin.ContainsKey(Magasin))
                            dicmagasin.Add(Magasin, Magasin);
                        return ;
                    }
                );



                #region Appel SQL
                StringBuilder sqlbuilder = new StringBuilder();
                sqlbuilder.Append("SELECT ");
                sqlbuilder.Append("m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, COALESCE(lt.libelle, ''), f.nom, m.libelle, c.libelle, SUM(d.qt_vte), ");
                // This subquery is the current stock summed over every article with the same
                // criterion and size in the selected shops. It ignores the date, till, time and
                // debit filters.
                sqlbuilder.AppendFormat("(SElECT SUM(a1.stock) FROM article AS a1 WHERE a1.no_critmod = a.no_critmod AND a1.no_magasin IN({0}) AND a1.no_libtaille = a.no_libtaille), ", StringSQL.GenerationIN(Mags));
                // The third aggregate counts quantities sold below the nominal price. For example,
                // qty 2, pv 10 and pvt 15 give |20| > |15|, so 2 is added. The last column is the
                // highest barcode for the criterion and size, or '' if there is none. The size
                // order (column 12) is selected only for sorting and is not read back.
                sqlbuilder.Append("SUM(CASE WHEN ABS(d.qt_vte * d.pv) > ABS(d.pvt) THEN d.qt_vte ELSE 0 END), COALESCE(lt.ordre, 0), COALESCE((SELECT MAX(co.code) FROM critcode AS cc LEFT JOIN code AS co ON(co.no_code = cc.no_code) WHERE cc.no_critmod = a.no_critmod AND a.no_libtaille = cc.no_libtaille),  '')");
                sqlbuilder.Append("FROM detvte AS d ");
                sqlbuilder.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
                sqlbuilder.Append("LEFT JOIN entvte AS e ON(l.no_entvte = e.no_entvte) ");
                sqlbuilder.Append("LEFT JOIN critmod AS c ON(c.no_critmod = d.no_critmod) ");
                sqlbuilder.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                sqlbuilder.Append("LEFT JOIN marque AS f ON(m.no_marque = f.no_marque) ");
                sqlbuilder.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                sqlbuilder.Append("LEFT JOIN libtaille AS lt ON(a.no_libtaille = lt.no_libtaille) ");
                sqlbuilder.Append("LEFT JOIN niveau1 AS n1 ON(c.no_niveau1 = n1.no_niveau1) ");
                sqlbuilder.Append("LEFT JOIN niveau2 AS n2 ON(c.no_niveau2 = n2.no_niveau2) ");
                sqlbuilder.Append("LEFT JOIN niveau3 AS n3 ON(c.no_niveau3 = n3.no_niveau3) ");
                sqlbuilder.Append("LEFT JOIN niveau4 AS n4 ON(c.no_niveau4 = n4.no_niveau4) ");
                // Only detail lines that have both a code and a criterion are reported; others are
                // skipped.
                sqlbuilder.Append("WHERE d.code IS not null AND d.no_critmod IS not null ");
                // Both date bounds are inclusive.
                sqlbuilder.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(DateDeb), StringSQL.FormatSQLDate(DateFin));
                if (!AllCaisse)
                    sqlbuilder.AppendFormat("AND e.caisse >= {0} AND e.caisse <= {1} ", CaisseDeb, CaisseFin);
                // The time window compares zero-padded 24-hour text, which sorts chronologically.
                // It does not wrap past midnight: 22:00 to 02:00 matches no row.
                if (FiltreH)
                    sqlbuilder.AppendFormat("AND to_char(d.heure, 'HH24:MI:SS') >= '{0}' AND to_char(d.heure, 'HH24:MI:SS') <= '{1}' ", StringSQL.FormatSQLTime(HeureDeb), StringSQL.FormatSQLTime(HeureFin));
                if (FiltreD)
                    sqlbuilder.AppendFormat("AND l.n_debit >= {0} AND l.n_debit <= {1} ", CodeDeb, CodeFin);
                sqlbuilder.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(Mags));
                // Grouping on a.no_critmod and a.no_libtaille gives one row per criterion and
                // size. Ordering by brand first keeps each brand's rows together, which the
                // brand-break test in the render loop relies on.
                sqlbuilder.Append("GROUP BY m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, COALESCE(lt.libelle, ''), f.nom, m.libelle, c.libelle, COALESCE(lt.ordre, 0), a.no_critmod, a.no_libtaille ");
                sqlbuilder.Append("ORDER BY f.nom, m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, COALESCE(lt.ordre, 0) ");
                #endregion Appel SQL
                List<_Info> listeinfo = new List<_Info>();
                ContexteMetier.SQLReader(sqlbuilder.ToString(),
                    delegate(SQLReaderResult data)
                    {
                        _Info Inf = new _Info();
                        Inf.Code_Modele = data.DataReader.GetString(0);
                        Inf.Niveau1 = data.DataReader.GetString(1);
                        Inf.Niveau2 = data.DataReader.GetString(2);
                        Inf.Niveau3 = data.DataReader.GetString(3);
                        Inf.Niveau4 = data.DataReader.GetString(4);
                        Inf.Taille = data.DataReader.GetString(5);
                        // The brand is formatted here, and formatted again in upper case when its
                        // heading is printed.
                        Inf.Fournisseur = ProcedureFormatage.PMarque(ContexteMetier.UserParams, null, data.DataReader.GetString(6));
                        Inf.LibelleModele = data.DataReader.GetString(7);
                        Inf.LibelleCritere = data.DataReader.GetString(8);
                        Inf.Vente = data.DataReader.GetInt32(9);
                        Inf.Stock = data.DataReader.GetInt32(10);
                        Inf.Solde = data.DataReader.GetInt32(11);
                        Inf.code = data.DataReader.GetString(13);

                        listeinfo.Add(Inf);

                        return ;
                    }
                );
                
                List<String> ListMag = new List<String>(dicmagasin.Values);
               // string.CompareTo is culture-sensitive, so the shop list follows the current
               // culture's collation rather than ordinal order.
               ListMag.Sort(new Comparison<String>(_ComparisonString));
       
                Command(CodePos.InitPrint);
                CommandCodePage();
                Command(CodePos.SelectTicket);
                Command(CodePos.FontBNormal);
                Command(CodePos.SautLigne);
              
                WriteLn(LoadPack.StringFormat("Edition des modèles du {0:d} au {1:d}", DateDeb, DateFin));
                if (FiltreH)
                    WriteLn(LoadPack.StringFormat("de {0:HH:mm} à {1:HH:mm}", HeureDeb, HeureFin));
                WriteLn(LoadPack.StringFormat("Heure d'impression {0:g}", DateTime.Now));
                WriteLn(LoadPack.Translate("Magasin(s)"));
                foreach (string Magasin in ListMag)
                 WriteDecaleZB(Magasin);
                if (AllCaisse)
                    WriteLn(LoadPack.Translate("Toutes les caisses existantes"));
                else
                    WriteLn(LoadPack.StringFormat("Caisse {0} a la caisse {1}", CaisseDeb, CaisseFin));
                #region Rendu
                // Break-detection state. These start as null while row fields hold strings, so the
                // first row prints both the brand and model headings.
                String Modele = null;
                String Niveau1 = null;
                String Niveau2 = null;
                String Niveau3 = null;
                String Niveau4 = null;
                String Fournisseur = null;

                int AncienStockT = 0;
                int VenteT = 0;
                int SoldeT = 0;

                foreach (_Info Info in listeinfo)
                {
                    // A brand heading is printed between two dashed separators each time the brand
                    // differs from the previous row.
                    if (Fournisseur != Info.Fournisseur)
                    {
                        Command(CodePos.FontBNormal);
                        SeparateurZB();
                        Command(CodePos.FontAGras);
                        WriteCentreA(ProcedureFormatage.PMarque(Parametre.CurrentUser.Params, null, Info.Fournisseur.ToUpper()));
                        Command(CodePos.FontBNormal);
                        SeparateurZB();
                    }

                    // The brand is part of this test, so the same model code and levels under a
                    // new brand still get a fresh model heading.
                    if (Modele != Info.Code_Modele ||
                         Niveau1 != Info.Niveau1 ||
                         Niveau2 != Info.Niveau2 ||
                         Niveau3 != Info.Niveau3 ||
                         Niveau4 != Info.Niveau4 || Fournisseur != Info.Fournisseur)
                    {
                        Command(CodePos.FontBGras);
                        WriteMaxB(FormatString.SansChaineVide(
                            Info.Code_Modele.ToUpper(),
                            FormatString.Style(Info.Niveau1),
                            FormatString.Style(Info.Niveau2),
                            FormatString.Style(Info.Niveau3),
                            FormatString.Style(Info.Niveau4)
                        ));
                        // EditLibelle adds the model label (LM) and criterion label (LC) lines,
                        // each skipped when empty.
                        if (EditLibelle)
                        {
                            Command(CodePos.FontANormal);
                            if (Info.LibelleModele != "")
                                WriteMaxB(LoadPack.StringFormat("LM : {0}", FormatString.Style(Info.LibelleModele)));
                            if (Info.LibelleCritere != "")
                                WriteMaxB(LoadPack.StringFormat("LC : {0}", FormatString.Style(Info.LibelleCritere)));
                        }
                        Modele = Info.Code_Modele;
                        Niveau1 = Info.Niveau1;
                        Niveau2 = Info.Niveau2;
                        Niveau3 = Info.Niveau3;
                        Niveau4 = Info.Niveau4;
                        Command(CodePos.FontBNormal);
                    }
                    // The brand is updated only after both tests, so the model test above still
                    // compares against the previous row's brand.
                    Fournisseur = Info.Fournisseur;

                    // The totals run across every brand and model; no subtotals are printed.
                    AncienStockT += Info.Stock;
                    VenteT += Info.Vente;
                    SoldeT += Info.Solde;

                    // The barcode is trimmed and left-padded with zeros to 13 characters, so
                    // "12345" becomes "0000000012345". Longer codes are kept whole.
                    WriteLigne(Info.code.Trim().PadLeft(13, '0'), Info.Taille, Info.Vente, Info.Stock, Info.Solde);
                }

                Command(CodePos.FontBNormal);
                SeparateurZB();
                Command(CodePos.FontBGras);
                WriteLigne(LoadPack.Translate("Total : "), "", VenteT, AncienStockT, SoldeT);
                Command(CodePos.SautLigne);
                // After the total, the shared ticket footer is printed before the cut.
                TicketEpson.FinTicket(ContexteMetier, this);
                CutTicket();
                #endregion
            }
            finally
            {
                Close();
            }
        }

        int  _ComparisonString(string X, string Y)
        {
              return X.CompareTo(Y);

        }
        
        /// <summary>
        /// One query row: a criterion and size with its sold quantity, stock, below-price quantity
        /// and barcode. The field defaults are empty strings and zeros.
        /// </summary>
        private class _Info
        {
            public string Code_Modele = "";
            public string Niveau1 = "";
            public string Niveau2 = "";
            public string Niveau3 = "";
            public string Niveau4 = "";
            public string Taille = "";
            public string Fournisseur = "";
            public string LibelleModele = "";
            public string LibelleCritere = "";
            public int Vente = 0;
            public int Stock = 0;
            public int Solde = 0;
            public string code = "";
        }
        
        public void WriteDecaleZB(string Libelle)
        {
            // Indents the label by four spaces and pads it to the rest of the font-B width.
            WriteLn(string.Format("{0}{1}", "".PadRight(4), FormatString.PadRight(Libelle, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 4)));
        }

        private void WriteMaxB(string Libelle)
        {
            // Text longer than the font-B width is cut, not wrapped.
            WriteLn(Libelle.Substring(0, Math.Min(OptionIDirect.InformationEpson.LargeurTicket.PoliceB, Libelle.Length)));
        }


        public void WriteCentreA(string Libelle)
        {
            Int32 Calcul = 0;

            // Example: a font-A width of 42 and a 20-character label give 11 leading spaces. A
            // label wider than the ticket yields a negative value, clamped to 0, and the label is
            // then cut.
            Calcul = (OptionIDirect.InformationEpson.LargeurTicket.PoliceA - Libelle.Length) / 2;
            if (Calcul < 0) Calcul = 0;
            WriteLn("".PadLeft(Calcul) + Libelle.Substring(0, Math.Min(OptionIDirect.InformationEpson.LargeurTicket.PoliceA, Libelle.Length)));
        }

        private void WriteLigne(string Code, string Taille, int Vente, int Stock, int Solde)
        {
            string tmp;
            if (Taille == null)
                Taille = "";
            if (Code == null)
                Code = "";

            // The fixed columns are 20 for code and size, then 6 each for sales, stock and
            // below-price quantity, 38 characters in all, before the cut to the font-B width. In
            // the "s####0" format, 's' is a literal, so 5 prints as "s5".
            tmp = FormatString.PadRight(string.Format("{0} {1}", Code.Trim(), Taille.ToUpper()), 20) +
            FormatString.PadLeft(Vente.ToString(), 6) +
            FormatString.PadLeft(Stock.ToString(), 6) +
            FormatString.PadLeft(Solde.ToString("s####0"), 6);
            WriteLn(tmp.Substring(0, Math.Min(OptionIDirect.InformationEpson.LargeurTicket.PoliceB, tmp.Length)));

        }

        public void SeparateurZB()
        {
            // A full-width line of dashes at the font-B width.
            WriteLn("".PadRight(OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));
        }

    }
}
