/*
 * Builds small HTML tables that describe a customer loyalty card and a debit code, each returned
 * as the list of strings produced by a MiniHtmlWriter. HTMLCarte.Generation reads the sale
 * (MetierDebit), its sale day and the card, then writes rows in a fixed order: card code and type,
 * warning rows, validity, discount and gift details, last visit, rows that depend on the card
 * type, counters and creation date. Whether a row appears depends on the card's ActionCarte value
 * and on whether each value is present or non-zero. AddCSS adds style rules keyed by element ids
 * to a list the caller owns. HTMLCodeDebit produces a one-row table for the debit code that is
 * shown or pending.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using LoadResources;

using torbeZo;

using evroBex;

using DalvaFen;

using TemplateObjet;
using TemplateObjet.API;

namespace Ventes.HtmlFormat
{
    /// <summary>
    /// Stateless: each Generation call creates its own writer, so one instance can be reused for
    /// any number of sales.
    /// </summary>
    class HTMLCarte
    {
        //Enumeration des intitulé a l'insterieur des th
        private enum eCarte
        {
            /// <summary>
            /// Each member plays two roles: its name from ToString becomes an element id (prefixed
            /// with "th_" on header cells), and its Description text, read through
            /// ReturnDescription, becomes the visible header label.
            /// </summary>
            [Description("Carte de fidélisation")]
            Carte,
            [Description("Nombre d'articles")]
            N_Article,
            [Description("Nombre de passages")]
            N_Passage,
            [Description("Ventes totales")]
            Vente,
            /// <summary>
            /// The Total_ members repeat the labels of N_Article, Vente and N_Passage, so cells can
            /// carry distinct ids while showing the same header text.
            /// </summary>
            [Description("Nombre d'articles")]
            Total_Article,
            [Description("Ventes totales")]
            Total_Vente,
            [Description("Nombre de passages")]
            Total_Passage,
            [Description("Date de validité")]
            DateValide,
            [Description("Date de création")]
            DateEmit,
            [Description("Date du dernier passage")]
            DateDernier,
            [Description("Nombre de points")]
            Point,
            [Description("Pourcentage de remise")]
            P100Rem,
            [Description("Montant en cadeaux")]
            MontantCadeaux,
            /// <summary>
            /// Invalide and Perime have no Description because they are used only as ids on the
            /// full-width warning cells, never as header labels.
            /// </summary>
            Invalide,
            Perime,
            [Description("Remise accordée")]
            Remise,
            [Description("Montant des bons de remise accordé")]
            BonCadeaux,
            [Description("Articles en cadeaux accordés")]
            Cadeaux,
            [Description("Message")]
            Message,
            [Description("Points cadeaux")]
            PointCadeaux,
            [Description("Status de la carte")]
            status,
            [Description("Type de carte")]
            TypeDeCarte,
        }

        /// <summary>
        /// Ajoute du CSS au CSS reçut en parametre.
        /// </summary>
        public void AddCSS(List<string> CSS)
        {
            // Right-aligns the numeric value cells. The caller must add these rules to the page's
            // stylesheet itself, since this method only appends to the list it receives.
            CSS.Add("#n_article {text-align: right;}");
            CSS.Add("#n_passage {text-align: right;}");
            CSS.Add("#vente {text-align: right;}");
            CSS.Add("#total_article {text-align: right;}");
            CSS.Add("#total_passage {text-align: right;}");
            CSS.Add("#total_vente {text-align: right;}");
            CSS.Add("#point {text-align: right;}");
            CSS.Add("#p100rem {text-align: right;}");
            CSS.Add("#montantcadeaux {text-align: right;}");

            // th_Titre1 and th_Titre2 are the "Cumule" and "Total" headers that Generation writes
            // only for bon-achat cards.
            CSS.Add("#th_Titre1 {width: 30%;}");
            CSS.Add("#th_Titre2 {width: 30%;}");
            // Both warning ids get the same red, bold, centred full-width style.
            CSS.Add("#perime {width: 100%;background-color: #ff0000;color:White;font-weight: bold;text-align: center;}");
            CSS.Add("#invalide {width: 100%;background-color: #ff0000;color:White;font-weight: bold;text-align: center;}");
            // The alert colour is read from the current user's theme on every call, so a theme
            // change shows up the next time AddCSS runs. The doubled braces in the interpolated
            // string produce literal CSS braces.
            CSS.Add($"#remise {{color: {HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)};}}");
            CSS.Add($"#bonCadeaux {{color: {HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)};}}");
            CSS.Add($"#cadeaux {{color: {HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)};}}");
            CSS.Add($"#message {{color: {HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)};}}");
        }


        /// <summary>
        /// Convenience overload that uses the card attached to the sale. A null sale gives an empty
        /// list rather than an exception.
        /// </summary>
        public List<string> Generation(MetierDebit MetierDebit)
        {
            if (MetierDebit == null)
                return new List<string>();

            // Delegates to the two-argument overload, so both entry points produce the same table.
            return Generation(MetierDebit, MetierDebit.MetierCarteClient);
        }

        /// <summary>
        /// The card is passed separately so a card other than MetierDebit.MetierCarteClient can be
        /// shown against the same sale. Only the sale is null-checked here; the card is
        /// dereferenced without a check from the first row on.
        /// </summary>
        public List<string> Generation(MetierDebit MetierDebit, MetierCarteClient MetierCarteClient)
        {
            if (MetierDebit == null)
                return new List<string>();

            MetierJourneeVente MDV = MetierDebit.MetierJourneeVente;
            MetierCarteClient MCC = MetierCarteClient;

            MiniHtmlWriter HtmlWriter = new MiniHtmlWriter();

            // Currency and number formatting below uses the sale day's NumberFormatInfo rather
            // than the thread culture, except for the percentage row and the date rows.
            NumberFormatInfo nfi = MDV.GetNumberFormatInfo();

            // Points are read once at the start and reused both by the gift-points row and by the
            // points row for CarteCommun cards.
            int PointAcquise = MetierDebit.GetTotalPoint();
            int PointUtilise = MetierDebit.GetTotalPointUse();

            HtmlWriter.Table();
            {
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCarte.Carte.ToString());
                    HtmlWriter.AddBody(eCarte.Carte.ReturnDescription());
                    HtmlWriter.ThFin();

                    HtmlWriter.Td(eCarte.Carte.ToString(), 2);
                    // Only the first code is displayed, formatted as a barcode. A card with no
                    // codes shows the translated "Inconnue" instead.
                    List<MetierCarteClient.CodeCarte> ListCode = MCC.GetCodes();
                    if (ListCode.Count > 0)
                    {
                        HtmlWriter.AddBody(ListCode[0].Code.FormatageCodeBarre());
                    }
                    else
                    {
                        HtmlWriter.AddBody(global::LoadResources.LoadPack.Translate("Inconnue"));
                    }
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }

            //Type de carte
            {
                // Card type row. Its value cell reuses the Carte id, so it receives the same
                // styling as the card code cell.
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCarte.TypeDeCarte.ToString());
                    HtmlWriter.AddBody(eCarte.TypeDeCarte.ReturnDescription());
                    HtmlWriter.ThFin();
                    
                    HtmlWriter.Td(eCarte.Carte.ToString(), 2);
                    HtmlWriter.AddBody(MCC.MetierTypeCarteClient.GetTypeCarteLibelle());
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }

            //Indice de la carte du membre si membre et index different de 0
            if (MetierDebit.IsMembre() && MCC.CarteIndex != 0)
            {
                // Extra row for members whose card index is non-zero, labelled with an
                // untranslated literal rather than an enum description.
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCarte.Carte.ToString());
                    HtmlWriter.AddBody("Carte active");
                    HtmlWriter.ThFin();
                    
                    HtmlWriter.Td(eCarte.Carte.ToString(), 2);
                    HtmlWriter.AddBody(MCC.MetierTypeCarteClient.GetTypeCarteLibelle());
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }

            // Expiry is a strict comparison with the sale date. For example, a validity date one
            // day before the sale adds the warning row, a validity date equal to the sale date
            // does not, and a card with no validity date never does.
            if (MCC.GetMetaCarteDateValidite().HasValue && MCC.GetMetaCarteDateValidite().Value < MDV.GetEntVteDateVte())
            {
                HtmlWriter.Tr();
                // The warning cell spans all three columns and has no header cell.
                HtmlWriter.Td(eCarte.Perime.ToString(), 3);
                HtmlWriter.AddBody("<blink>" + LoadResources.LoadPack.Translate("Périmé") + "</blink>");
                HtmlWriter.TrFin();
            }

            // Adds the store warning when the card type does not accept the sale's store number.
            // This check is independent of expiry, so both warnings can appear together.
            if (!MCC.MetierTypeCarteClient.IsMagasin(MDV.GetEntVteNoMagasin()))
            {
                HtmlWriter.Tr();
                HtmlWriter.Td(eCarte.Invalide.ToString(), 3);
                HtmlWriter.AddBody("<blink>" + LoadResources.LoadPack.Translate("Invalide dans ce magasin") + "</blink>");
                HtmlWriter.TrFin();
            }

            // The validity date is shown whether or not the card has expired, formatted with the
            // current culture's short date pattern.
            if (MCC.GetMetaCarteDateValidite().HasValue)
            {
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCarte.DateValide.ToString());
                    HtmlWriter.AddBody(eCarte.DateValide.ReturnDescription());
                    HtmlWriter.ThFin();
                    
                    HtmlWriter.Td(eCarte.DateValide.ToString(), 2);
                    HtmlWriter.AddBody(MCC.GetMetaCarteDateValidite().Value.ToString("d"));
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }

            // The pattern match skips the row when the search returns null or a non-ModReg object,
            // and also when the found entry is not flagged valid.
            if (MetierDebit.RechercherRemise(ComportementReglement.TypeRemise) is MetierDebit.ModReg ModReg && ModReg.TagValide)
            {
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCarte.Remise.ToString());
                    HtmlWriter.AddBody(eCarte.Remise.ReturnDescription());
                    HtmlWriter.ThFin();
                    
                    HtmlWriter.Td(eCarte.Remise.ToString(), 2);
                    // The format pattern itself goes through LoadPack.Translate before the amount
                    // Rg is formatted as currency with the sale's nfi.
                    HtmlWriter.AddBody(string.Format(nfi, LoadResources.LoadPack.Translate("{0:c}"), ModReg.Rg));
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }

            // First type-dependent section: CarteCommun and CarteBonAchat share the gift block,
            // and every other type writes nothing here.
            switch (MCC.MetierTypeCarteClient.GetOptionCarte().ActionCarte)
            {
                case TypeCarte.CarteCommun:
                case TypeCarte.CarteBonAchat:
                    {
                        decimal PMontantAccord = MetierDebit.GetTotalMontanBonCadeaux();
                        decimal PPourcentageAccord = MetierDebit.GetTotalP100BonCadeaux();
                        int NbCadeaux = MetierDebit.GetTotalArticleCadeaux();

                        // Gift points always show for CarteCommun. For bon-achat cards they show
                        // only when the fidelity option, read as a TDeclancheur, has Cadeau set.
                        if (MCC.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.CarteCommun || ((TDeclancheur)MCC.MetierTypeCarteClient.GetOptionFidelite()).Cadeau)
                        {
                            HtmlWriter.Tr();
                            {
                                HtmlWriter.Th("th_" + eCarte.PointCadeaux.ToString());
                                HtmlWriter.AddBody(eCarte.PointCadeaux.ReturnDescription());
                                HtmlWriter.ThFin();
                                
                                HtmlWriter.Td(eCarte.PointCadeaux.ToString(), 2);
                                // When points were spent, both figures are shown, for example 30
                                // used out of 120 acquired gives "30/120". With nothing spent,
                                // only "120" appears.
                                if (PointUtilise != 0)
                                {
                                    HtmlWriter.AddBody(string.Format(nfi, LoadResources.LoadPack.Translate("{0}/{1}"), PointUtilise, PointAcquise));
                                }
                                else
                                {
                                    HtmlWriter.AddBody(string.Format(nfi, LoadResources.LoadPack.Translate("{0}"), PointAcquise));
                                }
                                HtmlWriter.TdFin();
                            }
                            HtmlWriter.TrFin();
                        }

                        // Amount and percentage vouchers are separate rows under the same
                        // BonCadeaux label and id, so a sale with both shows two such rows.
                        if (PMontantAccord != 0)
                        {
                            HtmlWriter.Tr();
                            {
                                HtmlWriter.Th("th_" + eCarte.BonCadeaux.ToString());
                                HtmlWriter.AddBody(eCarte.BonCadeaux.ReturnDescription());
                                HtmlWriter.ThFin();
                                
                                HtmlWriter.Td(eCarte.BonCadeaux.ToString(), 2);
                                HtmlWriter.AddBody(string.Format(nfi, LoadResources.LoadPack.Translate("{0:c}"), PMontantAccord));
                                HtmlWriter.TdFin();
                            }
                            HtmlWriter.TrFin();
                        }

                        if (PPourcentageAccord != 0)
                        {
                            HtmlWriter.Tr();
                            {
                                HtmlWriter.Th("th_" + eCarte.BonCadeaux.ToString());
                                HtmlWriter.AddBody(eCarte.BonCadeaux.ReturnDescription());
                                HtmlWriter.ThFin();
                                
                                HtmlWriter.Td(eCarte.BonCadeaux.ToString(), 2);
                                // The {0:p} format multiplies by 100, so GetTotalP100BonCadeaux is
                                // expected as a fraction: 0.1 displays as roughly 10 %.
                                HtmlWriter.AddBody(string.Format(nfi, LoadResources.LoadPack.Translate("{0:p}"), PPourcentageAccord));
                                HtmlWriter.TdFin();
                            }
                            HtmlWriter.TrFin();
                        }

                        if (NbCadeaux != 0)
                        {
                            HtmlWriter.Tr();
                            {
                                HtmlWriter.Th("th_" + eCarte.Cadeaux.ToString());
                                HtmlWriter.AddBody(eCarte.Cadeaux.ReturnDescription());
                                HtmlWriter.ThFin();
                                
                                HtmlWriter.Td(eCarte.Cadeaux.ToString(), 2);
                                HtmlWriter.AddBody(string.Format(nfi, LoadResources.LoadPack.Translate("{0}"), NbCadeaux));
                                HtmlWriter.TdFin();
                            }
                            HtmlWriter.TrFin();
                        }

                        // The message row shows only the fixed text "Activé" whenever the line
                        // label differs from the empty string; the label itself is not printed.
                        if (MetierDebit.GetLigVteLibelle() != "")
                        {
                            HtmlWriter.Tr();
                            {
                                HtmlWriter.Th("th_" + eCarte.Message.ToString());
                                HtmlWriter.AddBody(eCarte.Message.ReturnDescription());
                                HtmlWriter.ThFin();
                                
                                HtmlWriter.Td(eCarte.Message.ToString(), 2);
                                HtmlWriter.AddBody(LoadResources.LoadPack.Translate("Activé"));
                                HtmlWriter.TdFin();
                            }
                            HtmlWriter.TrFin();
                        }
                    }
                    break;
                default:
                    break;
            }

            //Date du dernier passage
            if (MCC.GetCarteClientDatePassage().HasValue)
            {
                // The last visit row is skipped when the card has no recorded passage date.
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCarte.DateDernier.ToString());
                    HtmlWriter.AddBody(eCarte.DateDernier.ReturnDescription());
                    HtmlWriter.ThFin();
                    
                    HtmlWriter.Td(eCarte.DateDernier.ToString(), 2);
                    HtmlWriter.AddBody(MCC.GetCarteClientDatePassage().Value.ToString("d"));
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }

            // Second type-dependent section. A type not listed here, including CarteCadeau for the
            // section above, adds no row, since there is no default case.
            switch (MCC.MetierTypeCarteClient.GetOptionCarte().ActionCarte)
            {
                case TypeCarte.CarteCommun:
                    HtmlWriter.Tr();
                    {
                        HtmlWriter.Th("th_" + eCarte.Point.ToString());
                        HtmlWriter.AddBody(eCarte.Point.ReturnDescription());
                        HtmlWriter.ThFin();
                        
                        HtmlWriter.Td(eCarte.Point.ToString(), 2);
                        // Shows the same acquired total as the gift-points row, without the
                        // used/acquired split.
                        HtmlWriter.AddBody(PointAcquise.ToString());
                        HtmlWriter.TdFin();
                    }
                    HtmlWriter.TrFin();
                    break;
                case TypeCarte.CarteCadeau:
                    HtmlWriter.Tr();
                    {
                        HtmlWriter.Th("th_" + eCarte.P100Rem.ToString());
                        HtmlWriter.AddBody(eCarte.P100Rem.ReturnDescription());
                        HtmlWriter.ThFin();
                        
                        HtmlWriter.Td(eCarte.P100Rem.ToString(), 2);
                        // The stored remise is a whole percentage: 15 becomes 0.15, which the "P"
                        // format shows as 15 percent. This formatting uses the current culture,
                        // not nfi.
                        HtmlWriter.AddBody((MCC.GetCarteClientPRemise() / 100m).ToString("P"));
                        HtmlWriter.TdFin();
                    }
                    HtmlWriter.TrFin();
                    break;
                // For bon-achat cards this header row introduces the two-column layout that the
                // counter rows below follow: an empty corner cell, then "Cumule" and "Total".
                case TypeCarte.CarteBonAchat:
                    {
                        HtmlWriter.Tr();
                        HtmlWriter.Th("th_Titre0");
                        HtmlWriter.AddBody("");
                        HtmlWriter.ThFin();
                        
                        HtmlWriter.Th("th_Titre1");
                        HtmlWriter.AddBody(LoadResources.LoadPack.Translate("Cumule"));
                        HtmlWriter.ThFin();

                        HtmlWriter.Th("th_Titre2");
                        HtmlWriter.AddBody(LoadResources.LoadPack.Translate("Total"));
                        HtmlWriter.ThFin();
                        HtmlWriter.TrFin();
                    }
                    break;
            }

            {
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCarte.N_Article.ToString());
                    HtmlWriter.AddBody(eCarte.N_Article.ReturnDescription());
                    HtmlWriter.ThFin();

                    // Bon-achat cards write two value cells (the cumulated meta value, then the
                    // card total). Other types write only the total, with a count of 2 given to
                    // the single Td in place of the two cells.
                    if (MCC.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.CarteBonAchat)
                    {
                        HtmlWriter.Td(eCarte.N_Article.ToString());
                        HtmlWriter.AddBody(MCC.GetMetaCarteNArticle().ToString());
                        HtmlWriter.TdFin();
                        
                        HtmlWriter.Td(eCarte.Total_Article.ToString());
                    }
                    else
                    {
                        HtmlWriter.Td(eCarte.Total_Article.ToString(), 2);
                    }
                    // The total cell is written for every type. Only the Td opened above, with or
                    // without the count, differs.
                    HtmlWriter.AddBody(MCC.GetCarteClientTotalArticle().ToString());
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }

            {
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCarte.N_Passage.ToString());
                    HtmlWriter.AddBody(eCarte.N_Passage.ReturnDescription());
                    HtmlWriter.ThFin();
                    // Same two-cell versus single-cell layout as the article row, applied to visit
                    // counts.
                    if (MCC.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.CarteBonAchat)
                    {
                        HtmlWriter.Td(eCarte.N_Passage.ToString());
                        HtmlWriter.AddBody(MCC.GetMetaCarteNPassage().ToString());
                        HtmlWriter.TdFin();
                        
                        HtmlWriter.Td(eCarte.Total_Passage.ToString());
                    }
                    else
                    {
                        HtmlWriter.Td(eCarte.Total_Passage.ToString(), 2);
                    }
                    HtmlWriter.AddBody(MCC.GetCarteClientTotalPassage().ToString());
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }

            {
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCarte.Vente.ToString());
                    HtmlWriter.AddBody(eCarte.Vente.ReturnDescription());
                    HtmlWriter.ThFin();
                    if (MCC.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.CarteBonAchat)
                    {
                        HtmlWriter.Td(eCarte.Vente.ToString());
                        // Unlike the discount row, these currency patterns are passed straight to
                        // string.Format without translation.
                        HtmlWriter.AddBody(string.Format(nfi, "{0:c}", MCC.GetMetaCarteVente()));
                        HtmlWriter.TdFin();

                        HtmlWriter.Td(eCarte.Total_Vente.ToString());
                    }
                    else
                    {
                        HtmlWriter.Td(eCarte.Total_Vente.ToString(), 2);
                    }
                    HtmlWriter.AddBody(string.Format(nfi, "{0:c}", MCC.GetCarteClientTotalVente()));
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }

            // The gift amount on the card is shown only for bon-achat cards, after the three
            // counter rows.
            if (MCC.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.CarteBonAchat)
            {
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCarte.MontantCadeaux.ToString());
                    HtmlWriter.AddBody(eCarte.MontantCadeaux.ReturnDescription());
                    HtmlWriter.ThFin();
                    
                    HtmlWriter.Td(eCarte.MontantCadeaux.ToString(), 2);
                    HtmlWriter.AddBody(string.Format(nfi, "{0:c}", MCC.GetCarteMetaCarteMontantCadeaux()));
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }

            // The creation date row is written unconditionally, so every generated table ends with
            // it.
            HtmlWriter.Tr();
            {
                HtmlWriter.Th("th_" + eCarte.DateEmit.ToString());
                HtmlWriter.AddBody(eCarte.DateEmit.ReturnDescription());
                HtmlWriter.ThFin();

                HtmlWriter.Td(eCarte.DateEmit.ToString(), 2);
                HtmlWriter.AddBody(MCC.GetCarteClientDateEmit().ToString("d"));
                HtmlWriter.TdFin();
            }
            HtmlWriter.TrFin();

            HtmlWriter.TableFin();

            // TableFin must be called before GenerationBody so that the returned body contains the
            // closed table.
            return HtmlWriter.GenerationBody();
        }
    }

    /// <summary>
    /// Builds a one-row table that labels and formats a debit code.
    /// </summary>
    class HTMLCodeDebit
    {
        private enum eCodeDebit
        {
            [Description("Débit actuellement affiché")]
            CodeDebit,
            [Description("Débit en attente")]
            EnAttente
        }

        /// <summary>
        /// EnAttente changes only the header label; the header id stays th_CodeDebit in both cases,
        /// so styling does not depend on the state.
        /// </summary>
        public List<string> Generation(long CodeDebit, bool EnAttente)
        {
            MiniHtmlWriter HtmlWriter = new MiniHtmlWriter();

            HtmlWriter.Table();
            {
                HtmlWriter.Tr();
                {
                    HtmlWriter.Th("th_" + eCodeDebit.CodeDebit.ToString());
                    if (EnAttente)
                    {
                        HtmlWriter.AddBody(eCodeDebit.EnAttente.ReturnDescription());
                    }
                    else
                    {
                        HtmlWriter.AddBody(eCodeDebit.CodeDebit.ReturnDescription());
                    }
                    HtmlWriter.ThFin();
                    // Unlike the card rows, this Td gets no count argument because the table has
                    // only this one label and value pair.
                    HtmlWriter.Td(eCodeDebit.CodeDebit.ToString());
                    // The code is formatted by ProcedureFormatage.PCode using the current user's
                    // parameters, with null for its second argument.
                    HtmlWriter.AddBody(ProcedureFormatage.PCode(Parametre.CurrentUser.Params, null, CodeDebit));
                    HtmlWriter.TdFin();
                }
                HtmlWriter.TrFin();
            }
            HtmlWriter.TableFin();

            return HtmlWriter.GenerationBody();
        }
    }
}
