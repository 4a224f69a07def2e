/*
 * Prints one ticket per customer order from a dictionary of order numbers grouped by order type,
 * all through a single opening of the port. For each order, _PrintOne reads the store name and the
 * order lines by SQL and loads the order and its optional member through MetierCdeClient and
 * MetierMembre. It then writes a header, the lines grouped under a bold heading per model and
 * category levels, a totals row and the common ticket ending before cutting. The grouping depends
 * on the query's ORDER BY, and the column layout in WriteLigne is shared by detail rows and the
 * totals row.
 */
using ImpressionDirect.Ticket;
using ImpressionDirect.Eltron;
using logger;
using LoadResources;
using Port;
using Parametre;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet;
using TemplateObjet.API;
using evroBex.CdeClient;
using torbeZo;

namespace ImpressionDirect.Edition
{
    public class ImpressionReservation : CodePos, IEditPort
    {
        #region IEditPort Membres

        public ImpressionReservation()
        {
        }

        /// <summary>
        /// donnees[0] must be the dictionary of order numbers keyed by order type; any other type
        /// throws InvalidCastException here.
        /// </summary>
        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            _Print(ContexteMetier, (Dictionary<MetierCdeClient.TypeCdeClient, List<string>>)donnees[0]);
        }

        public void _Print(ContexteMetier ContexteMetier, Dictionary<MetierCdeClient.TypeCdeClient, List<string>> nosByType)
        {
            if (!IsPort())
            {
                throw new FENBEZO_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
            }

            Open();
            // Every order is printed inside one Open/Close pair. If one order throws, the
            // remaining ones are skipped, but the finally block still closes the port.
            try
            {
                foreach (var typeNos in nosByType)
                {
                    foreach (var no in typeNos.Value)
                    {
                        _PrintOne(ContexteMetier, typeNos.Key, no);
                    }
                }
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Holds one detail row of the order query, filled column by column in _PrintOne; its text
        /// fields start as "" so they are never null when compared in the grouping loop.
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
            public string code = "";
            public int CdeRest;
            public decimal PV;
            public string CodeRef = "";
        }

        private void _PrintOne(ContexteMetier ContexteMetier, MetierCdeClient.TypeCdeClient TypeCdeClient, string no)
        {
            #region Magasin
            string name = "";

            // Resolves the store heading for the order; if no row comes back, name stays "" and an
            // empty indented line is printed. A non-numeric order number throws FormatException
            // from Convert.ToInt64.
            ContexteMetier.SQLReader(string.Format(@"SELECT ma.code_magasin, ma.nom, ma.ville, ma.t_nomsociete 
                                                    FROM magasin AS ma 
                                                    LEFT JOIN si_entcdecli USING(no_magasin) WHERE no_si_entcdecli = {0}", Convert.ToInt64(no)),
            (SQLReaderResult data) =>
            {
                name = ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null,
                    data.DataReader.GetInt32(0),
                    data.DataReader.GetString(1),
                    data.DataReader.GetString(2),
                    data.DataReader.GetString(3));
            });
            #endregion

            #region Requete
            StringBuilder _SQL = new StringBuilder();

            // The reader callback below takes columns by position, 0 to 13, so the SELECT order
            // must not change. The subquery keeps a single barcode of type 0 that matches the
            // article's criterion and size.
            _SQL.Append(@"SELECT m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, COALESCE(lt.libelle, ''), f.nom, m.libelle, c.libelle, (SELECT code FROM code LEFT JOIN critcode as cc USING(no_code) WHERE type = 0 AND cc.no_critmod = a.no_critmod and cc.no_libtaille = a.no_libtaille limit 1), qte_cde, pvuttc, m.coderef, c.coderef 
                            FROM si_entcdecli AS se 
                            LEFT JOIN si_ligcdecli USING(no_si_entcdecli) 
                            LEFT JOIN si_detcdecli USING(no_si_ligcdecli) 
                            LEFT JOIN critmod AS c USING(no_critmod) 
                            LEFT JOIN modele AS m USING(no_modele) 
                            LEFT JOIN marque AS f USING(no_marque) 
                            LEFT JOIN article AS a USING(no_article) 
                            LEFT JOIN libtaille AS lt USING(no_libtaille) 
                            LEFT JOIN niveau1 AS n1 USING(no_niveau1) 
                            LEFT JOIN niveau2 AS n2 USING(no_niveau2) 
                            LEFT JOIN niveau3 AS n3 USING(no_niveau3) 
                            LEFT JOIN niveau4 AS n4 USING(no_niveau4) ");

            // Lines with an ordered quantity of zero or less are left off the ticket and out of
            // the totals.
            _SQL.AppendFormat("WHERE no_si_entcdecli = {0} and  qte_cde > 0 ", Convert.ToInt64(no));

            // Sorting by model and the four levels keeps the rows of one group next to each other,
            // so the heading in the detail loop prints once per group. Sizes within a group follow
            // their lt.ordre rank.
            _SQL.Append("ORDER BY m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, COALESCE(lt.ordre, 0) ");
            #endregion

            List<_Info> listeinfo = new List<_Info>();
            ContexteMetier.SQLReader(_SQL.ToString(), (SQLReaderResult data) =>
            {
                _Info info = new _Info();
                info.Code_Modele = data.DataReader.GetString(0);
                info.Niveau1 = data.DataReader.GetString(1);
                info.Niveau2 = data.DataReader.GetString(2);
                info.Niveau3 = data.DataReader.GetString(3);
                info.Niveau4 = data.DataReader.GetString(4);
                info.Taille = data.DataReader.GetString(5);
                info.Fournisseur = ProcedureFormatage.PMarque(ContexteMetier.UserParams, null, data.DataReader.GetString(6));
                info.LibelleModele = data.DataReader.GetString(7);
                info.LibelleCritere = data.DataReader.GetString(8);
                info.code = data.DataReader.GetString(9);
                info.CdeRest = data.DataReader.GetInt32(10);
                info.PV = data.DataReader.GetDecimal(11);
                
                // The formatted reference is built only when column 13 is not null; otherwise
                // CodeRef stays "" for both grouping and the heading.
                if (!data.DataReader.IsDBNull(13))
                {
                    info.CodeRef = ProcedureFormatage.PCodeRef(null, null, data.DataReader.GetValue(12), data.DataReader.GetValue(13));
                }

                listeinfo.Add(info);
            });

            Command(InitPrint);
            CommandCodePage();
            Command(SelectTicket);

            #region Entete
            Command(FontBNormal);
            Command(SautLigne);
            // The title comes from the TypeCdeClient argument, while the code label further down
            // follows the type stored on the loaded order.
            WriteLn(LoadPack.StringFormat("{0}", EnumDescription.ReturnDescription(TypeCdeClient).ToUpper()));
            Command(SautLigne);

            WriteLn(LoadPack.StringFormat("Heure d'impression {0:g}", DateTime.Now));
            WriteLn(LoadPack.Translate("Magasin : "));
            WriteDecaleZB(name);

            Command(SautLigne);
            #endregion

            MetierCdeClient metierCdeClient = MetierCdeClient.LoadFromCdeClient(ContexteMetier, Convert.ToInt64(no));
            string lib = "";
            // Types without a case here leave lib empty, so string.Format yields an empty line
            // instead of the order code.
            switch (metierCdeClient.TypeCommande)
            {
                case MetierCdeClient.TypeCdeClient.Devis:
                    lib = LoadPack.Translate("Code de devis : {0}");
                    break;
                case MetierCdeClient.TypeCdeClient.Reservation:
                    lib = LoadPack.Translate("Code de réservation : {0}");
                    break;
                case MetierCdeClient.TypeCdeClient.Internet:
                case MetierCdeClient.TypeCdeClient.Negoce:
                    lib = LoadPack.Translate("Code de commande : {0}");
                    break;
            }
            WriteLn(string.Format(lib, metierCdeClient.CodeCdeFormated));
            Command(SautLigne);

            if (metierCdeClient.NoMembre.HasValue)
            {
                MetierMembre metierMembre = MetierMembre.LoadFromMembre(ContexteMetier, metierCdeClient.NoMembre.Value);
                WriteLn(FormatString.StylePrenom(metierMembre.GetMembrePrenom()) + " " + metierMembre.GetMembreNom().ToUpper());
            }

            #region Entete
            // The previous-group keys start null. Because every _Info text field is non-null, the
            // first row always prints a heading.
            string Code_Modele = null;
            string Fournisseur = null;
            string Niveau1 = null;
            string Niveau2 = null;
            string Niveau3 = null;
            string Niveau4 = null;
            string CodeRef = null;
            #endregion

            #region Detail
            int totalQte = 0;
            decimal totalMontant = 0;
            foreach (_Info info in listeinfo)
            {
                // Fournisseur is part of the key but not of the heading. It is refreshed on every
                // row below, outside this if, so it always holds the previous row's brand.
                if (Code_Modele != info.Code_Modele ||
                    Niveau1 != info.Niveau1 ||
                    Niveau2 != info.Niveau2 ||
                    Niveau3 != info.Niveau3 ||
                    Niveau4 != info.Niveau4 ||
                    Fournisseur != info.Fournisseur ||
                    CodeRef != info.CodeRef)
                {
                    Command(FontBGras);
                    // The heading joins the reference, the upper-case model code and the styled
                    // level labels through SansChaineVide; WriteMaxB then cuts the result to one
                    // PoliceB line.
                    WriteMaxB(FormatString.SansChaineVide(new string[] { info.CodeRef, info.Code_Modele.ToUpper(), FormatString.Style(info.Niveau1), FormatString.Style(info.Niveau2), FormatString.Style(info.Niveau3), FormatString.Style(info.Niveau4) }));
                    
                    Code_Modele = info.Code_Modele;
                    Niveau1 = info.Niveau1;
                    Niveau2 = info.Niveau2;
                    Niveau3 = info.Niveau3;
                    Niveau4 = info.Niveau4;
                    CodeRef = info.CodeRef;

                    Command(FontBNormal);
                }
                Fournisseur = info.Fournisseur;

                totalQte += info.CdeRest;
                // PV is the unit price, so each line adds PV multiplied by CdeRest to the total.
                totalMontant += info.PV * info.CdeRest;
                // The barcode is trimmed and left-padded with zeros to 13 characters, so "12345"
                // prints as "0000000012345".
                WriteLigne(info.code.Trim().PadLeft(13, '0'), info.Taille, info.CdeRest, info.PV);
            }
            if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse)
            {
                EtoileTiketB();
                WriteLn(FormatString.Centre(LoadPack.Translate("TEST DE TICKET"), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                WriteLn(FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                EtoileTiketB();
            }
            #endregion
            Command(FontBNormal);
            SeparateurZB();

            Command(FontBGras);
            // The totals row reuses the detail layout: the label sits in the code column, the size
            // column is empty, and the quantity and amount columns carry the sums.
            WriteLigne(LoadPack.Translate("Total : "), "", totalQte, totalMontant);

            Command(SautLigne);

            #region Fin de ticket
            TicketEpson.FinTicket(ContexteMetier, this);
            #endregion
            CutTicket();
        }

        private int _ComparisonString(string X, string Y)
        {
            return X.CompareTo(Y);
        }

        /// <summary>
        /// Indents by four spaces and pads the label to the PoliceB width minus those 4.
        /// </summary>
        public void WriteDecaleZB(string Libelle)
        {
            WriteLn(String.Format("{0}{1}", "".PadRight(4), FormatString.PadRight(Libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 4)));
        }

        /// <summary>
        /// Truncates rather than wraps, so anything past the PoliceB width is dropped.
        /// </summary>
        private void WriteMaxB(string Libelle)
        {
            WriteLn(Libelle.Substring(0, Math.Min(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, Libelle.Length)));
        }

        /// <summary>
        /// Centers text on the PoliceA width. With width 40 and a 10-character label, dec is 15. A
        /// label longer than the width gives a negative dec, which is clamped to 0, and the label
        /// is cut to the width.
        /// </summary>
        public void WriteCentreA(string Libelle)
        {
            int dec = (ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA - Libelle.Length) / 2;
            if (dec < 0)
            {
                dec = 0;
            }
            WriteLn("".PadLeft(dec) + Libelle.Substring(0, Math.Min(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA, Libelle.Length)));
        }

        /// <summary>
        /// Builds three columns of 20, 6 and 9 characters: the code with the upper-case size, then
        /// the quantity, then the price with two decimals (12.5 gives 12.50 under a culture using a
        /// dot). The 35-character result is cut to PoliceB when that width is narrower.
        /// </summary>
        private void WriteLigne(string Code, string Taille, int CdeRest, decimal PV)
        {
            if (Taille == null)
            {
                Taille = "";
            }
            if (Code == null)
            {
                Code = "";
            }

                string buffer = "";
            buffer = TemplateObjet.API.FormatString.PadRight(string.Format("{0} {1}", Code.Trim(), Taille.ToUpper()), 20) +
                TemplateObjet.API.FormatString.PadLeft(CdeRest.ToString(), 6) +
                TemplateObjet.API.FormatString.PadLeft(PV.ToString("#####0.00"), 9);
            WriteLn(buffer.Substring(0, Math.Min(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, buffer.Length)));
        }

        public void SeparateurZB()
        {
            WriteLn("".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));
        }
        #endregion
    }
}
