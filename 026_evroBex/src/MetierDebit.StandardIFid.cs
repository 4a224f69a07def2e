/*
 * Computes a customer card's loyalty bonus for the current sale and turns it into card-update
 * instructions. AddFidelite reads the card's stored counters and the sale totals, then works per
 * card type. Fidelity cards get a discount, voucher, message or gift points; point cards earn
 * points; discount cards get a percentage off. It writes counter deltas (N_Article, Vente,
 * N_Passage, MontantCadeaux), the fallback Tmp* counters and the point total onto the MetierDebit.
 * FinFidelite reads those values back, choosing the applied or Tmp* set by the bonus state, and
 * builds one InstMajCarte. LoadCadeaux caches the card's gift list on first use and filters it by
 * points.
 */
using System;
using System.Collections.Generic;
using torbeZo;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using static evroBex.MetierDebit;

namespace evroBex
{
    public partial class MetierDebit : CMetier
    {

        #region StandardIFid
        /// <summary>
        /// Standardicfide.
        /// </summary>
        internal partial class StandardIFid : IFid
        {
            #region AddFidelite
            /// <summary>
            /// Ajoute une fidélité.
            /// </summary>
            /// <param name="MetierDebit">Métier débit.</param>
            public void AddFidelite(MetierDebit MetierDebit)
            {
                // Only a sale with a card gets a bonus; without one, the else branch cancels any
                // card bonus already applied.
                if (MetierDebit.IsCarte())
                {
                    // Goes on when MiseAJourDate returns true for the sale's store number and sale
                    // date, or when the card's Achat flag is set. Otherwise the bonus is
                    // cancelled.
                    if (MetierDebit.MetierCarteClient.MiseAJourDate(MetierDebit._MetierJourneeVente.GetEntVteNoMagasin(), MetierDebit._MetierJourneeVente.GetEntVteDateVte()) || MetierDebit.MetierCarteClient.Achat)
                    {
                        MetierCarteClient carteCourante = MetierDebit.MetierCarteClient;
                        // These four values are the balances stored on the card before this sale.
                        // The threshold logic adds them to the sale's figures, and the later
                        // deltas negate them.
                        Int32 n_article = carteCourante.GetMetaCarteNArticle();
                        Decimal vente = carteCourante.GetMetaCarteVente();
                        Int32 n_passage = carteCourante.GetMetaCarteNPassage();
                        Decimal montantCadeaux = carteCourante.GetCarteMetaCarteMontantCadeaux();
                        MetierTypeCarteClient typeClient = carteCourante.MetierTypeCarteClient;
                        TOptionCarte carte = typeClient.GetOptionCarte();

                        Decimal totalHT = 0;
                        Int32 totalArticle = 0;
                        // Fills totalHT and totalArticle by reference with this sale's
                        // contribution under the card options.
                        CalculTotalCarte(MetierDebit, ref totalHT, ref totalArticle, carte, null);
                        // Working copies, so a trigger can add the stored balances without
                        // changing totalHT and totalArticle. Those two still feed the counter
                        // deltas and the Tmp* values below.
                        Decimal tmpMontantCadeaux = totalHT;
                        Int32 tmpTotalArticle = totalArticle;

                        // Clears the ticket message first, so the only way a message is set is
                        // through the Avantage.Message case.
                        MetierDebit.SetLigVteMessage(null);
                        switch (carte.ActionCarte)
                        {
                            case TypeCarte.Fidelite:
                                {
                                    TFidelite t = typeClient.GetOptionFidelite();
                                    // With NoDebitEncours, the current sale does not count toward
                                    // the article and amount thresholds. The Nombre trigger checks
                                    // the same flag on its own, because it reads totalArticle and
                                    // totalHT directly.
                                    if (t.NoDebitEncours)
                                    {
                                        tmpMontantCadeaux = 0;
                                        tmpTotalArticle = 0;
                                    }
                                    Decimal montantCadeauxFid = 0;
                                    Decimal currentCompteurFid = 0;
                                    // -1 means no threshold reached. The triggers handled in the
                                    // default case leave it at -1, so the code falls through to
                                    // the no-threshold branch.
                                    Int32 n_flagcalcul = -1;

                                    switch (((TDeclancheur)(t)).Declancheur)
                                    {
                                        // The sale counts as one visit only when it has articles
                                        // and a positive amount. For example, 4 stored visits plus
                                        // a qualifying sale give ReturnPalier(5). If the sale does
                                        // not qualify, the counter stays at 4 and no threshold is
                                        // looked up.
                                        case Declancheur.Nombre:
                                            Int32 nbPassage = n_passage;
                                            if (totalArticle > 0 && totalHT > 0 && !t.NoDebitEncours)
                                            {
                                                nbPassage++;
                                                n_flagcalcul = t.ReturnPalier(nbPassage);
                                            }
                                            currentCompteurFid = nbPassage;
                                            break;
                                        case Declancheur.NbArticle:
                                            // NbArticle adds the stored article count to the
                                            // sale's count. Article below uses only the sale's
                                            // count.
                                            tmpTotalArticle += n_article;
                                            n_flagcalcul = t.ReturnPalier(tmpTotalArticle);
                                            currentCompteurFid = tmpTotalArticle;
                                            break;
                                        case Declancheur.Article:
                                            n_flagcalcul = t.ReturnPalier(tmpTotalArticle);
                                            currentCompteurFid = tmpTotalArticle;
                                            break;
                                        case Declancheur.PrixTTC:
                                            // PrixTTC adds the stored sales amount to the sale's
                                            // amount. Montant below uses only the sale's amount.
                                            tmpMontantCadeaux += vente;
                                            n_flagcalcul = t.ReturnPalier(tmpMontantCadeaux);
                                            currentCompteurFid = tmpMontantCadeaux;
                                            break;
                                        case Declancheur.Montant:
                                            n_flagcalcul = t.ReturnPalier(tmpMontantCadeaux);
                                            currentCompteurFid = tmpMontantCadeaux;
                                            break;
                                        default:
                                            MetierDebit.AnnuleBonnusCarte();
                                            break;
                                    }
                                    if (n_flagcalcul != -1)
                                    {
                                        Int32 coefTotalCarte = 1;
                                        // On the last threshold with Repeat set, the bonus is
                                        // multiplied by how many times the threshold fits into the
                                        // counter. For example, a threshold of 10 and a counter of
                                        // 23 give 23 / 10 = 2.3, truncated to 2. The check that
                                        // the threshold is positive avoids dividing by zero.
                                        if (n_flagcalcul == (t.NbPalier - 1) && t.Repeat && t.Paliers[n_flagcalcul] > 0)
                                        {
                                            coefTotalCarte = Convert.ToInt32(Math.Truncate(currentCompteurFid / t.Paliers[n_flagcalcul]));
                                        }
                                        Decimal montantCalcul = 0;
                                        Decimal? pourcentageRemise = null;
                                        Decimal montantArticle = 0;
                                        switch (t.Avantage)
                                        {
                                            // Cadeau.
                                            case Avantage.ACadeaux:
                                                // A fixed gift amount for the threshold reached,
                                                // multiplied by the repeat coefficient.
                                                montantCalcul = Convert.ToDecimal(t.ListMontant[n_flagcalcul] * coefTotalCarte);
                                                break;
                                            // Ristourne.
                                            case Avantage.Ristourne:
                                                // With a strict article counter, the rebate covers
                                                // only the articles that make up the consumed
                                                // threshold. cptArticle is that count; for example,
                                                // 2 repeats of 5 articles gives 10.
                                                if (t.CompteurStrict && t.Declancheur == Declancheur.NbArticle)
                                                {
                                                    if (((TDeclancheur)t).Declancheur == Declancheur.NbArticle)
                                                    {
                                                        Int32 cptArticle = coefTotalCarte * Convert.ToInt32(Math.Truncate(t.Paliers[n_flagcalcul]));
                                                        Int32 nbArticleTotal = n_article;

                                                        // Walks the sale lines, adding eligible amounts into
                                                        // montantArticle by reference until CalculArticle
                                                        // returns true. A line is eligible when it has no
                                                        // gift info or the card has no filter. With
                                                        // SansSolde, sale and promo lines are also skipped.
                                                        foreach (DetVte objArticle in MetierDebit.GetDetVtes())
                                                        {
                                                            if (objArticle.InfoCadeaux == null || !carte.Filtre)
                                                            {
                                                                if (carte.SansSolde)
                                                                {
                                                                    if (objArticle.IsSoldeOrPromo)
                                                                    {
                                                                        continue;
                                                                    }
                                                                    if (CalculArticle(MetierDebit, ref montantArticle, objArticle, cptArticle, ref nbArticleTotal))
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (CalculArticle(MetierDebit, ref montantArticle, objArticle, cptArticle, ref nbArticleTotal))
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        if (montantArticle > 0)
                                                        {
                                                            // The rebate is a percentage of the stored sales
                                                            // amount plus the counted article amount, rounded to
                                                            // the configured number of decimals. For example, 80
                                                            // + 20 at 5% gives 5.
                                                            montantCalcul = t.Arrondi.Round(((vente + montantArticle) * Convert.ToDecimal(t.ListPourcentage[n_flagcalcul]) / 100), MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
                                                        }
                                                        else
                                                        {
                                                            montantCalcul = 0;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Without a strict article count, the rebate applies
                                                    // to the stored sales amount plus this sale's
                                                    // amount. It applies only when this sale's amount is
                                                    // positive.
                                                    if (totalHT > 0)
                                                    {
                                                        montantCalcul = t.Arrondi.Round(((vente + totalHT) * Convert.ToDecimal(t.ListPourcentage[n_flagcalcul]) / 100), MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
                                                    }
                                                    else
                                                    {
                                                        montantCalcul = 0;
                                                    }
                                                }
                                                break;
                                            // Bon d'achat par pourcentage.
                                            case Avantage.BonPourcentage:
                                                // Here montantCalcul holds a fraction, not an
                                                // amount: 10 becomes 0.10. It is passed later as the
                                                // percentage argument of AddCadeauBonEnFin.
                                                montantCalcul = Convert.ToDecimal(t.ListPourcentage[n_flagcalcul]) / 100;
                                                break;
                                            // Remise.
                                            case Avantage.Remise:
                                                // Remise keeps both the fraction and the rounded
                                                // amount. For example, a total of 200 at 15% gives
                                                // pourcentageRemise 0.15 and montantCalcul 30.
                                                pourcentageRemise = Convert.ToDecimal(t.ListPourcentage[n_flagcalcul]) / 100;
                                                montantCalcul = t.Arrondi.Round(totalHT * Convert.ToDecimal(t.ListPourcentage[n_flagcalcul]) / 100, MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
                                                break;
                                            case Avantage.Message:
                                                // Message leaves montantCalcul at 0, so no discount
                                                // or voucher is added below.
                                                MetierDebit.SetLigVteMessage(t.MessageTicket);
                                                break;
                                        }
                                        if (t.Cadeau)
                                        {
                                            // Gift points for the threshold reached, times the
                                            // repeat coefficient, replace the running point total.
                                            MetierDebit._Totalpoint = Convert.ToInt32(t.PointCadeaux[n_flagcalcul] * coefTotalCarte);
                                        }

                                        // Without Reset, the deltas consume the threshold and keep
                                        // the rest. Stored sales and visits are negated, so they
                                        // clear unless a strict rule below keeps part of them.
                                        if (!t.Reset)
                                        {
                                            switch (((TDeclancheur)(t)).Declancheur)
                                            {
                                                case Declancheur.NbArticle:
                                                    // For example, 4 articles sold with a threshold of
                                                    // 10 reached once give N_Article = 4 - 10 = -6.
                                                    MetierDebit.N_Article = Convert.ToInt32(Math.Truncate(totalArticle - t.Paliers[n_flagcalcul] * coefTotalCarte));
                                                    if (t.CompteurStrict)
                                                    {
                                                        // The strict counter keeps the part of this sale's
                                                        // amount that was not counted into the rebate.
                                                        MetierDebit.Vente = -vente + totalHT - (montantArticle);
                                                    }
                                                    else
                                                    {
                                                        MetierDebit.Vente = -vente;
                                                    }
                                                    break;
                                                case Declancheur.PrixTTC:
                                                    MetierDebit.N_Article = -n_article;
                                                    // The consumed amount threshold is deducted from
                                                    // this sale's amount, and stored articles are
                                                    // cleared.
                                                    MetierDebit.Vente = totalHT - t.Paliers[n_flagcalcul] * coefTotalCarte;
                                                    break;
                                                case Declancheur.Nombre:
                                                    MetierDebit.N_Article = -n_article;
                                                    Int32 tmpn_pass = 0;
                                                    // tmpn_pass repeats the visit rule from the trigger:
                                                    // a sale counts as a visit only with articles and a
                                                    // positive amount.
                                                    if (totalArticle > 0 && totalHT > 0)
                                                    {
                                                        tmpn_pass = 1;
                                                    }
                                                    // When strict and the visits go past the consumed
                                                    // threshold, this sale's amount is kept; otherwise
                                                    // the stored amount is only cleared.
                                                    if (t.CompteurStrict && n_passage + tmpn_pass > t.Paliers[n_flagcalcul] * coefTotalCarte)
                                                    {
                                                        MetierDebit.Vente = -vente + totalHT;
                                                    }
                                                    else
                                                    {
                                                        MetierDebit.Vente = -vente;
                                                    }
                                                    break;
                                                default:
                                                    MetierDebit.N_Article = -n_article;
                                                    MetierDebit.Vente = -vente;
                                                    break;
                                            }
                                            if (t.CompteurStrict && ((TDeclancheur)t).Declancheur == Declancheur.Nombre)
                                            {
                                                // A strict visit counter keeps this visit minus the
                                                // threshold. For example, a threshold of 5 gives
                                                // N_Passage = 1 - 5 = -4.
                                                MetierDebit.N_Passage = Convert.ToInt32(Math.Truncate(1M - t.Paliers[n_flagcalcul] * coefTotalCarte));
                                            }
                                            else
                                            {
                                                MetierDebit.N_Passage = -n_passage;
                                            }
                                            MetierDebit.MontantCadeaux = -montantCadeaux;
                                        }
                                        else
                                        {
                                            // Reset negates every stored counter by reading the
                                            // card again, so all four are cleared.
                                            MetierDebit.N_Article = -carteCourante.GetMetaCarteNArticle();
                                            MetierDebit.N_Passage = -carteCourante.GetMetaCarteNPassage();
                                            MetierDebit.MontantCadeaux = -carteCourante.GetCarteMetaCarteMontantCadeaux();
                                            MetierDebit.Vente = -carteCourante.GetMetaCarteVente();
                                        }
                                        // Runs on every threshold path before a discount or
                                        // voucher is chosen below.
                                        MetierDebit.RemoveCadeauBon();
                                        if (montantCalcul != 0)
                                        {
                                            // Three routes: a plain discount through
                                            // GestionRemiseRF, capped by ControlRemise against
                                            // totalHT; a percentage voucher; or, for cheque
                                            // triggers, an amount voucher. The argument order of
                                            // AddCadeauBonEnFin tells the amount from the
                                            // percentage.
                                            if (!((TDeclancheur)t).Cheque && t.Avantage != Avantage.BonPourcentage)
                                            {
                                                MetierDebit.GestionRemiseRF(MetierDebit.ControlRemise(montantCalcul, totalHT), pourcentageRemise);
                                            }
                                            else if (t.Avantage == Avantage.BonPourcentage)
                                            {
                                                MetierDebit.AddCadeauBonEnFin(null, montantCalcul);
                                            }
                                            else
                                            {
                                                MetierDebit.AddCadeauBonEnFin(montantCalcul, null);
                                            }
                                        }
                                        else
                                        {

                                            // A zero result resets the discount to 0 on the
                                            // discount route. The voucher routes add nothing.
                                            if (!((TDeclancheur)t).Cheque && t.Avantage != Avantage.BonPourcentage)
                                            {
                                                MetierDebit.GestionRemiseRF(0, null);
                                            }
                                        }
                                        // Tmp* holds what the card gets when the bonus is turned
                                        // off, and FinFidelite reads it. Aucun, Montant, Article
                                        // and Noeud accumulate nothing, so their Tmp* values are
                                        // zero.
                                        switch (((TDeclancheur)(t)).Declancheur)
                                        {
                                            case Declancheur.Aucun:
                                            case Declancheur.Montant:
                                            case Declancheur.Article:
                                            case Declancheur.Noeud:
                                                MetierDebit.TmpN_Article = 0;
                                                MetierDebit.TmpVente = 0;
                                                MetierDebit.TmpMontantCadeaux = 0;
                                                MetierDebit.TmpN_Passage = 0;
                                                break;
                                            default:
                                                MetierDebit.TmpN_Article = totalArticle;
                                                MetierDebit.TmpVente = totalHT;
                                                // montantCadeauxFid is never changed from its
                                                // initial 0, so TmpMontantCadeaux is 0 here.
                                                MetierDebit.TmpMontantCadeaux = montantCadeauxFid;
                                                if (totalArticle > 0 && totalHT > 0)
                                                {
                                                    MetierDebit.TmpN_Passage = 1;
                                                }
                                                else
                                                {
                                                    MetierDebit.TmpN_Passage = 0;
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // No threshold reached: the bonus is cancelled. The
                                        // cumulative triggers still add this sale's figures to the
                                        // counters.
                                        switch (((TDeclancheur)(t)).Declancheur)
                                        {
                                            case Declancheur.Aucun:
                                            case Declancheur.Montant:
                                            case Declancheur.Article:
                                            case Declancheur.Noeud:
                                                MetierDebit.AnnuleBonnusCarte();
                                                break;
                                            default:
                                                MetierDebit.AnnuleBonnusCarte();
                                                MetierDebit.N_Article = totalArticle;
                                                MetierDebit.Vente = totalHT;
                                                MetierDebit.MontantCadeaux = montantCadeauxFid;
                                                if (totalArticle > 0 && totalHT > 0)
                                                {
                                                    MetierDebit.N_Passage = 1;
                                                }
                                                else
                                                {
                                                    MetierDebit.N_Passage = 0;
                                                }
                                                break;
                                        }
                                    }
                                    // Fidelity cards earn no points, whichever branch ran.
                                    MetierDebit.SetNPoint(0);
                                }
                                break;
                            case TypeCarte.Point:
                                {
                                    // Called with the sale date; its return value is not used.
                                    carteCourante.GetMetaCartePointFlottantRestant(MetierDebit._MetierJourneeVente.GetEntVteDateVte());

                                    Decimal currentCompteurPoint = 0;
                                    Int32 n_flagcalcul = -1;
                                    TPoint t = typeClient.GetOptionPoint();
                                    // For point cards, APoint is added to this sale's amount
                                    // before any trigger reads it. NoDebitEncours does not zero
                                    // the working copies here.
                                    tmpMontantCadeaux += t.APoint;
                                    switch (((TDeclancheur)(t)).Declancheur)
                                    {
                                        case Declancheur.Nombre:
                                            Int32 nbPassage = n_passage;
                                            // The visit rule uses the working copies, which
                                            // include APoint, instead of totalArticle and totalHT.
                                            if (tmpTotalArticle > 0 && tmpMontantCadeaux > 0)
                                            {
                                                nbPassage++;
                                                n_flagcalcul = t.ReturnPalier(nbPassage);
                                            }
                                            currentCompteurPoint = nbPassage;
                                            break;
                                        case Declancheur.NbArticle:
                                            tmpTotalArticle += n_article;
                                            // Math.Abs lets a negative total, such as a return,
                                            // find the same threshold. The sign is restored
                                            // through the coefficient below.
                                            n_flagcalcul = t.ReturnPalier(Math.Abs(tmpTotalArticle));
                                            currentCompteurPoint = tmpTotalArticle;
                                            break;
                                        case Declancheur.Article:
                                            n_flagcalcul = t.ReturnPalier(Math.Abs(tmpTotalArticle));
                                            currentCompteurPoint = tmpTotalArticle;
                                            break;
                                        case Declancheur.PrixTTC:
                                            tmpMontantCadeaux += vente;
                                            n_flagcalcul = t.ReturnPalier(Math.Abs(tmpMontantCadeaux));
                                            currentCompteurPoint = tmpMontantCadeaux;
                                            break;
                                        case Declancheur.Montant:
                                            n_flagcalcul = t.ReturnPalier(Math.Abs(tmpMontantCadeaux));
                                            currentCompteurPoint = tmpMontantCadeaux;
                                            break;
                                        default:
                                            MetierDebit.AnnuleBonnusCarte();
                                            break;
                                    }
                                    if (n_flagcalcul != -1)
                                    {
                                        Int32 coefTotalCarte = 1;
                                        // A negative counter makes the points negative. For
                                        // example, -120 against a threshold of 100 worth 10 points
                                        // gives -10.
                                        if (currentCompteurPoint < 0)
                                        {
                                            coefTotalCarte = -1;

                                        }
                                        if (n_flagcalcul == (t.NbPalier - 1) && t.Repeat && t.Paliers[n_flagcalcul][0] > 0)
                                        {
                                            // Paliers[n][0] is the threshold and [1] the points
                                            // for it. Truncation keeps the sign: -120 / 100 gives
                                            // -1.
                                            coefTotalCarte = Convert.ToInt32(Math.Truncate(currentCompteurPoint / t.Paliers[n_flagcalcul][0]));
                                        }
                                        Int32 pointCarte = Convert.ToInt32(t.Paliers[n_flagcalcul][1] * coefTotalCarte);
                                        // NoDebitEncours zeroes the running total, but pointCarte
                                        // still goes through SetNPoint below.
                                        if (t.NoDebitEncours)
                                        {
                                            MetierDebit._Totalpoint = 0;
                                        }
                                        else
                                        {
                                            MetierDebit._Totalpoint = pointCarte;
                                        }

                                        if (!t.Reset)
                                        {
                                            // The same deltas as fidelity cards, without the
                                            // strict-counter cases.
                                            switch (((TDeclancheur)(t)).Declancheur)
                                            {
                                                case Declancheur.NbArticle:
                                                    MetierDebit.N_Article = Convert.ToInt32(Math.Truncate(totalArticle - t.Paliers[n_flagcalcul][0] * coefTotalCarte));
                                                    MetierDebit.Vente = -vente;
                                                    break;
                                                case Declancheur.PrixTTC:
                                                    MetierDebit.N_Article = -n_article;
                                                    MetierDebit.Vente = totalHT - t.Paliers[n_flagcalcul][0] * coefTotalCarte;
                                                    break;
                                                default:
                                                    MetierDebit.N_Article = -n_article;
                                                    MetierDebit.Vente = -vente;
                                                    break;
                                            }

                                            MetierDebit.N_Passage = -n_passage;
                                            MetierDebit.MontantCadeaux = -montantCadeaux;
                                        }
                                        else
                                        {
                                            MetierDebit.N_Article = -carteCourante.GetMetaCarteNArticle();
                                            MetierDebit.N_Passage = -carteCourante.GetMetaCarteNPassage();
                                            MetierDebit.MontantCadeaux = -carteCourante.GetCarteMetaCarteMontantCadeaux();
                                            MetierDebit.Vente = -carteCourante.GetMetaCarteVente();
                                        }
                                        // SetNPoint is called only when the point count differs
                                        // from the value already held.
                                        if (MetierDebit.N_PointFull != pointCarte)
                                        {
                                            MetierDebit.SetNPoint(pointCarte);
                                        }
                                    }
                                    else
                                    {
                                        switch (((TDeclancheur)(t)).Declancheur)
                                        {
                                            case Declancheur.Aucun:
                                            case Declancheur.Montant:
                                            case Declancheur.Article:
                                            case Declancheur.Noeud:
                                            {
                                                // With NoDebitEncours, the counters are zeroed
                                                // instead of cancelling the bonus.
                                                if (t.NoDebitEncours)
                                                {
                                                    MetierDebit.CompteurAZero();
                                                }
                                                else
                                                {
                                                    MetierDebit.AnnuleBonnusCarte();
                                                }
                                                break;
                                            }
                                            default:
                                                // No threshold on a cumulative trigger: the sale's
                                                // figures are counted and the points are zeroed.
                                                // MontantCadeaux is left as it was.
                                                MetierDebit.N_Article = totalArticle;
                                                MetierDebit.Vente = totalHT;
                                                MetierDebit.SetNPoint(0);
                                                if (totalArticle > 0 && totalHT > 0)
                                                {
                                                    MetierDebit.N_Passage = 1;
                                                }
                                                else
                                                {
                                                    MetierDebit.N_Passage = 0;
                                                }
                                                break;
                                        }
                                    }
                                    // Picks the gift with the highest Point that the current total
                                    // can pay for and that has an amount or a percentage. The
                                    // first gift wins a tie. Starting from an empty entry with 0
                                    // points, a gift worth 0 points is never picked.
                                    if (t.AffectationAuto)
                                    {
                                        MetierCarteClient.InfoCadeaux MoinsFormidable = new MetierCarteClient.InfoCadeaux();
                                        MoinsFormidable.Point = 0;
                                        Int32 totalPoint = MetierDebit.GetTotalPoint();
                                        foreach (var info in carteCourante.Cadeaux)
                                        {
                                            if (info.Montant != null || info.Pourcentage != null)
                                            {
                                                if (info.Point <= totalPoint)
                                                {
                                                    if (MoinsFormidable.Point < info.Point)
                                                    {
                                                        MoinsFormidable = info;
                                                    }
                                                }
                                            }
                                        }
                                        // The settlement found for forced amounts gets the chosen
                                        // gift, but only when its current gift has a different
                                        // point value.
                                        ModReg Reglement = MetierDebit.RechercherRemise(ComportementReglement.MontantForce);
                                        if (Reglement.InfoCadeaux == null || Reglement.InfoCadeaux.Point != MoinsFormidable.Point)
                                        {
                                            Reglement.InfoCadeaux = MoinsFormidable;
                                        }
                                    }
                                    // Same Tmp* rule as fidelity cards, except that
                                    // TmpMontantCadeaux is always 0.
                                    switch (((TDeclancheur)(t)).Declancheur)
                                    {
                                        case Declancheur.Aucun:
                                        case Declancheur.Montant:
                                        case Declancheur.Article:
                                        case Declancheur.Noeud:
                                            MetierDebit.TmpN_Article = 0;
                                            MetierDebit.TmpVente = 0;
                                            MetierDebit.TmpMontantCadeaux = 0;
                                            MetierDebit.TmpN_Passage = 0;
                                            break;
                                        default:
                                            MetierDebit.TmpN_Article = totalArticle;
                                            MetierDebit.TmpVente = totalHT;
                                            MetierDebit.TmpMontantCadeaux = 0;
                                            if (totalArticle > 0 && totalHT > 0)
                                            {
                                                MetierDebit.TmpN_Passage = 1;
                                            }
                                            else
                                            {
                                                MetierDebit.TmpN_Passage = 0;
                                            }
                                            break;
                                    }
                                }
                                break;
                            case TypeCarte.Remise:
                                {
                                    TRemise t = typeClient.GetOptionRemise();
                                    // tmpMontantCadeaux equals totalHT here. The discount is taken
                                    // on the absolute amount and then given back its sign. For
                                    // example, -50 at 10% gives -5. The second argument is the
                                    // rate as a fraction.
                                    if (tmpMontantCadeaux != 0 && !t.RemiseArt)
                                    {
                                        MetierDebit.GestionRemiseRF(t.Arrondi.Round((Math.Abs(tmpMontantCadeaux) * carteCourante.GetCarteClientPRemise() / 100), MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal) * (tmpMontantCadeaux >= 0 ? 1 : -1), carteCourante.GetCarteClientPRemise() / 100);
                                        // After the discount, the card counters are zeroed.
                                        MetierDebit.CompteurAZero();
                                    }
                                    else
                                    {
                                        MetierDebit.AnnuleBonnusCarte();
                                    }
                                }
                                break;
                            // Other card types get no bonus, and nothing is cancelled.
                            default:
                                break;
                        }
                    }
                    else
                    {
                        MetierDebit.AnnuleBonnusCarte();
                    }
                }
                else
                {
                    MetierDebit.AnnuleBonnusCarte();
                }
            }
            #endregion

            #region FinFidelite
            /// <summary>
            /// Fin de fidélité.
            /// </summary>
            /// <param name="MetierDebit">Métier débit.</param>
            /// <returns>Rétourne les instructions telles que les points de la fidélité.</returns>
            public Instructions FinFidelite(MetierDebit MetierDebit)
            {
                Instructions lraInst = new Instructions();
                Int32 n_article = 0;
                Int32 TmpNArticle = 0;
                Decimal totalHT = 0;
                // Counts articles from every sale line. Sold lines go into n_article and returned
                // lines into TmpNArticle. totalHT sums the entered price of every line, whatever
                // its quantity.
                foreach (TClassTable ligArticle in (TClassTable[])MetierDebit._LigVte.GetTables("detvte"))
                {
                    DetVte objArticle = new DetVte(MetierDebit, ligArticle);
                    if (objArticle.QT_Vte > 0)
                    {

                        // A measured article (IsCritMod with a metric other than SimpleUnite)
                        // counts as one article. Other lines count their quantity. For example, a
                        // weighed line adds 1, and 3 units add 3.
                        if (objArticle.IsCritMod)
                        {
                            if (objArticle.SystemeMetrique != SystemeMetrique.SimpleUnite)
                            {
                                n_article++;
                            }
                            else
                            {
                                n_article += objArticle.QT_Vte;
                            }
                        }
                        else
                        {
                            n_article += objArticle.QT_Vte;
                        }
                    }
                    else if(objArticle.QT_Vte < 0)
                    {
                        // Returned lines mirror this with negative values: -1 for a measured
                        // article, otherwise the negative quantity.
                        if (objArticle.IsCritMod)
                        {
                            if (objArticle.SystemeMetrique != SystemeMetrique.SimpleUnite)
                            {
                                TmpNArticle --;
                            }
                            else
                            {
                                TmpNArticle += objArticle.QT_Vte;
                            }
                        }
                        else
                        {
                            TmpNArticle += objArticle.QT_Vte;
                        }

                    }
                    totalHT += objArticle.PVTSaisie;
                }
                Boolean carteTraitee = false;
                /********************cartes****************************/
                if (MetierDebit.IsCarte() && MetierDebit.IsCarteValide())
                {
                    carteTraitee = true;
                    TOptionCarte g = MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte();
                    // The card number is converted to text; a null number gives a null argument.
                    InstMajCarte Inst = new InstMajCarte(MetierDebit.MetierCarteClient.GetCarteClientNoCarte()?.ToString());
                    // A missing or false autoannulation flag means a normal sale: one visit and
                    // the sold article count. Otherwise the sale is a cancellation: -1 visit and
                    // the returned count.
                    if (MetierDebit._LigVte["autoannulation"] == null || (bool)MetierDebit._LigVte["autoannulation"] == false)
                    {
                        Int32 totalPointByAchat = 0;
                        if (MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.Point)
                        {
                            totalPointByAchat = MetierDebit.GetTotalPointUse();
                            // Points spent on this sale are deducted from the earned points. For
                            // example, 40 earned and 25 used leave 15. With ResetPoint and some
                            // points used, GetTotalPoint is deducted instead.
                            if (MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionPoint().ResetPoint && totalPointByAchat > 0)
                            {
                                MetierDebit.SetNPoint(MetierDebit.N_PointFull - MetierDebit.GetTotalPoint());
                            }
                            else
                            {
                                MetierDebit.SetNPoint(MetierDebit.N_PointFull - totalPointByAchat);
                            }
                        }

                        Inst.TotalArticle = n_article;
                        Inst.TotalPassage = 1;
                        Inst.TotalVente = totalHT;
                    }
                    else
                    {
                        Inst.TotalArticle = TmpNArticle;
                        Inst.TotalPassage = -1;
                        Inst.TotalVente = totalHT;
                    }
                    Inst.ModeBonus = 0;
                    Decimal montantRemise = 0;
                    // An active bonus sends the deltas that AddFidelite applied and sets CptBonus.
                    // A deactivated bonus sends the Tmp* fallbacks and copies them back onto the
                    // MetierDebit. Any other state sends the current counters without CptBonus.
                    if (MetierDebit.IsFidActive(ref montantRemise))
                    {
                        Inst.N_Point = MetierDebit.N_Point;
                        Inst.N_Passage = MetierDebit.N_Passage;
                        Inst.N_Article = MetierDebit.N_Article;
                        Inst.Vente = MetierDebit.Vente;
                        Inst.CptBonus = 1;
                        Inst.MontantCadeaux = MetierDebit.MontantCadeaux;
                    }
                    else if (MetierDebit.IsFidDesActive(ref montantRemise))
                    {
                        Inst.N_Point = MetierDebit.N_Point;
                        Inst.N_Passage = MetierDebit.TmpN_Passage;
                        Inst.N_Article = MetierDebit.TmpN_Article;
                        Inst.Vente = MetierDebit.TmpVente;
                        Inst.MontantCadeaux = MetierDebit.TmpMontantCadeaux;
                        Inst.CptBonus = 0;
                        MetierDebit.N_Passage = MetierDebit.TmpN_Passage;
                        MetierDebit.N_Article = MetierDebit.TmpN_Article;
                        MetierDebit.Vente = MetierDebit.TmpVente;
                        MetierDebit.MontantCadeaux = MetierDebit.TmpMontantCadeaux;
                    }
                    else
                    {
                        Inst.N_Point = MetierDebit.N_Point;
                        Inst.N_Passage = MetierDebit.N_Passage;
                        Inst.N_Article = MetierDebit.N_Article;
                        Inst.Vente = MetierDebit.Vente;
                        Inst.MontantCadeaux = MetierDebit.MontantCadeaux;
                        Inst.CptBonus = 0;
                    }

                    Inst.Date_Vte = MetierDebit._MetierJourneeVente.GetEntVteDateVte();
                    // Floating-point settings are copied only when the card type has point
                    // options.
                    TPoint t = MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionPoint();
                    if (t != null)
                    {
                        Inst.PointFlottant = t.PointFlottant;
                        Inst.NMoisPointFlottant= t.NMoisPointFlottant;
                    }

                    // NBJour always extends validity by NbJour. DATEFIX and NBJOURPURE change
                    // validity only when automatic change is allowed and the card is flagged
                    // Reset. DateFix is copied only when the card has a date.
                    if (g.Validite == torbeZo.Validite.NBJour)
                    {
                        Inst.ModifDateValidite = true;
                        Inst.NBJour = g.NbJour;
                        Inst.IsDateFix = false;
                        Inst.Reset = MetierDebit.MetierCarteClient.Reset;
                    }
                    else if (g.Validite == torbeZo.Validite.DATEFIX && g.AutoModifValidite && MetierDebit.MetierCarteClient.Reset)
                    {
                        Inst.ModifDateValidite = true;
                        Inst.IsDateFix = true;
                        if (MetierDebit.MetierCarteClient.GetMetaCarteDateValidite().HasValue)
                        {
                            Inst.DateFix = MetierDebit.MetierCarteClient.GetMetaCarteDateValidite().Value;
                        }
                        Inst.Reset = true;
                    }
                    else if (g.Validite == torbeZo.Validite.NBJOURPURE && g.AutoModifValidite && MetierDebit.MetierCarteClient.Reset)
                    {
                        Inst.ModifDateValidite = true;

                        Inst.NBJour = g.NbJour;
                        Inst.IsDateFix = false;
                        if (MetierDebit.MetierCarteClient.GetMetaCarteDateValidite().HasValue)
                        {
                            Inst.DateFix = MetierDebit.MetierCarteClient.GetMetaCarteDateValidite().Value;
                        }
                        Inst.Reset = MetierDebit.MetierCarteClient.Reset;
                    }

                    // The list always holds this single card instruction when a valid card was
                    // processed.
                    lraInst.Add(Inst);
                    if (MetierDebit._LigVte["autoannulation"] == null || (bool)MetierDebit._LigVte["autoannulation"] == false)
                    {
                        // For a normal sale, the point balance shown is the stored points plus the
                        // points earned here.
                        MetierDebit._LigVte["soldepoint"] = MetierDebit.MetierCarteClient.GetMetaCarteNPoint() + MetierDebit.N_PointFull;
                    }
                }
                // Without a valid card, every counter and the point balance are zeroed, and the
                // instruction list is returned empty.
                if (!carteTraitee)
                {
                    MetierDebit.N_Point = 0;
                    MetierDebit.N_Passage = 0;
                    MetierDebit.N_Article = 0;
                    MetierDebit.Vente = 0;
                    MetierDebit.MontantCadeaux = 0;
                    MetierDebit._LigVte["soldepoint"] = 0;
                }


                return lraInst;
            }
            #endregion

            #region LoadCadeaux
            /// <summary>
            /// Charge les cadeaux.
            /// </summary>
            /// <param name="ContexteMetier">Contexte métier.</param>
            /// <param name="MetierDebit">Métier débit.</param>
            /// <param name="Point">Point de fidélité.</param>
            /// <returns>Retourne les cadeaux fidélités associés.</returns>
            internal List<MetierCarteClient.InfoCadeaux> LoadCadeaux(ContexteMetier ContexteMetier, MetierDebit MetierDebit, Int32? Point = null)
            {
                // Without a card, a new empty list is returned and nothing is cached.
                if (MetierDebit.MetierCarteClient == null)
                {
                    return new List<MetierCarteClient.InfoCadeaux>();
                }
                if (!MetierDebit.MetierCarteClient.IsCadeaux)
                {
                    // The gift list is loaded once, when IsCadeaux is false, and stored on the
                    // card for later calls.
                    MetierDebit.MetierCarteClient.Cadeaux = _LoadCadeaux(ContexteMetier, MetierDebit);
                }
                if (Point.HasValue == false)
                {
                    // Without a point limit, the cached list itself is returned, not a copy.
                    return MetierDebit.MetierCarteClient.Cadeaux;
                }
                // With a limit, a new list keeps, in the same order, the gifts whose Point is at
                // most the limit. For example, a limit of 50 keeps gifts worth 20 and 50 but not
                // 60.
                List<MetierCarteClient.InfoCadeaux> retourLstCadeaux = new List<MetierCarteClient.InfoCadeaux>();
                foreach (var item in MetierDebit.MetierCarteClient.Cadeaux)
                {
                    if (item.Point <= Point.Value)
                    {
                        retourLstCadeaux.Add(item);
                    }
                }
                return retourLstCadeaux;
            }
            #endregion
        }
        #endregion
    }
}
