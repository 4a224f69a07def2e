/*
 * Computes loyalty points, counters and the current gift for a sale made with a points card, and
 * builds the card update sent when the sale ends. AddFidelite runs while the sale is open: it
 * totals the lines, picks the points tier for the card's trigger, and writes provisional points
 * and counters onto the MetierDebit. FinFidelite runs at the end of the sale and turns those
 * values into an InstMajCarte. SetCadeaux and LoadCadeaux build the gift list, which sets
 * _MinPoint and _GetCompteur. FinFidelite reads _GetCompteur through GetCompteur, which is 0 until
 * _LoadCadeaux has run, so the gifts should be loaded before the sale is closed.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Replication;
using torbeZo;
using RepGestionBase;
using DalvaFen;
using RepMetier;
using Filters;
using RepGestionSQL;
using norroZo;
using TemplateObjet.API;

namespace evroBex
{
    /// <summary>
    /// Gestion de la fidélité par compteur.
    /// </summary>
    public class FidCarteProgressive : IFid
    {
        /// <summary>
        /// Point minimum pour le cadeau.
        /// </summary>
        public int MinPoint
        {
            // Holds the point cost of the gift level that the last _LoadCadeaux run chose by
            // rotation. It stays at int.MaxValue before any load, and also when the card offers no
            // gift level.
            get { return _MinPoint; }
        }
        private int _MinPoint = int.MaxValue;
        /// <summary>
        /// Holds the number of distinct point levels found by the last _LoadCadeaux run. It is the
        /// modulus used for the gift rotation, and FinFidelite compares the card's bonus counter
        /// against it.
        /// </summary>
        private int _GetCompteur;
        /// <summary>
        /// Calcul le totale de la carte.
        /// </summary>
        /// <param name="MetierDebit">Metier Débit</param>
        /// <param name="MontantDeb">Montant du débit</param>
        /// <param name="QteDeb">Quantite du débit</param>
        /// <param name="OptionCarte">Option de la carte</param>
        public void CalculTotalCarte(MetierDebit MetierDebit, ref decimal MontantDeb, ref int QteDeb, TOptionCarte OptionCarte, TOptionCarte OptionCarteFitre = null)
        {
            // Delegates all totalling to the shared StandardIFid logic. MontantDeb and QteDeb are
            // accumulators passed by ref, so callers start them at 0, as AddFidelite does.
            MetierDebit.StandardIFid.CalculTotalCarteStatic(MetierDebit, ref MontantDeb, ref QteDeb, OptionCarte, OptionCarteFitre);
        }

        /// <summary>
        /// (A utiliser uniquement dans CalculTotalCarte)
        /// Calcul le totale des articles pour le nombre d'article maximum
        /// </summary>
        /// <param name="MontantDebArticle">Montant du débit</param>
        /// <param name="detvte">Detail de vente en cours</param>
        /// <param name="qtepalierMax">Quantité du palier max</param>
        /// <param name="qtepalier">quantité du palier</param>
        /// <returns>True/False pour continuer sur la ligne suivante</returns>
        private bool CalculArticle(MetierDebit MetierDebit, ref decimal MontantDebArticle, MetierDebit.DetVte detvte, int qtepalierMax, ref int qtepalier)
        {

            // Steps one unit at a time over the absolute quantity, so return lines (negative
            // quantity) are walked the same way as sales.
            for (int i = 0; i < Math.Abs(detvte.QT_Vte); i++)
            {
                 if (detvte.QT_Vte != 0)
                {
                    // The integer division QT_Vte / |QT_Vte| gives +1 or -1, so the tier counter
                    // moves by one unit in the direction of the line's sign.
                    qtepalier = qtepalier + (detvte.QT_Vte / Math.Abs(detvte.QT_Vte));
                    // Once the running unit count passes qtepalierMax, it stops before adding the
                    // price of that unit. The true result tells the caller to move on to the next
                    // line.
                    if (qtepalier > qtepalierMax)
                    {
                        return true;
                    }
                    // Adds the net price of one unit, which is the line total less its discount,
                    // divided by the quantity. Example: QT_Vte 3, PVT 30, RemiseTTC 6 and
                    // qtepalierMax 2, starting from qtepalier 0. The first two units add 8 each,
                    // and the third raises qtepalier to 3, so it returns true after adding 16.
                    MontantDebArticle = MontantDebArticle + ((detvte.PVT - detvte.RemiseTTC) / Math.Abs(detvte.QT_Vte));
                }
            }
            // The whole line fit under the maximum. qtepalier and MontantDebArticle keep the
            // totals reached.
            return false;
        }
        /// <summary>
        /// Ajoute la fidélite et calcul les informations.
        /// </summary>
        /// <param name="MetierDebit">Metier Débit</param>
        public void AddFidelite(MetierDebit MetierDebit)
        {

            // Points are computed only when a card is attached and MiseAJourDate accepts the
            // sale's store and date. Otherwise the else branch cancels any bonus already on the
            // debit.
            if (MetierDebit.IsCarte() && MetierDebit.MetierCarteClient.MiseAJourDate(MetierDebit._MetierJourneeVente.GetEntVteNoMagasin(), MetierDebit._MetierJourneeVente.GetEntVteDateVte()))
            {
                MetierCarteClient MetierCarteClient = MetierDebit.MetierCarteClient;
                int NArticleBase = MetierCarteClient.GetMetaCarteNArticle();
                decimal VenteBase = MetierCarteClient.GetMetaCarteVente();
                int NPassageBase = MetierCarteClient.GetMetaCarteNPassage();
                decimal MontantCadeauxBase = MetierCarteClient.GetCarteMetaCarteMontantCadeaux();
                MetierTypeCarteClient MetierTypeCarteClient = MetierCarteClient.MetierTypeCarteClient;
                TOptionCarte OptionCarte = MetierTypeCarteClient.GetOptionCarte();

                decimal NouveauMontantArticle = 0;
                int NouvelleQTarticle = 0;
                // Totals the sale's quantity and amount from zero, with no filter option. These
                // two totals drive the choice of tier below.
                CalculTotalCarte(MetierDebit, ref NouveauMontantArticle, ref NouvelleQTarticle, OptionCarte, null);

                decimal NouveauMontantArticle2 = NouveauMontantArticle;
                int NouvelleQTarticle2 = NouvelleQTarticle;

                // Clears any previous loyalty message on the sale before it is worked out again.
                MetierDebit.SetLigVteMessage(null);

                // Only cards whose action is Point use tiers. Any other card type has its bonus
                // cancelled, and the method stops before any counters are written.
                if ((TypeCarte)OptionCarte.ActionCarte != TypeCarte.Point)
                {
                    MetierDebit.AnnuleBonnusCarte();

                    return;
                }
                
                MetierCarteClient.GetMetaCartePointFlottantRestant(MetierDebit._MetierJourneeVente.GetEntVteDateVte());
                decimal ValeurDeclancheur = 0;
                // -1 means no tier. It stays -1 when the trigger is not handled, or when a Passage
                // sale has no positive quantity and amount.
                int Palier = -1;
                TPoint OptionTypeCarte = MetierTypeCarteClient.GetOptionPoint();
                switch (((TDeclancheur)OptionTypeCarte).Declancheur)
                {
                    case Declancheur.Cumul:
                        // The tier is looked up on the absolute quantity, while ValeurDeclancheur
                        // keeps the sign. A return is therefore rated on its size, and the sign
                        // later flips the points.
                        Palier = OptionTypeCarte.ReturnPalier(Math.Abs(NouvelleQTarticle2));
                        ValeurDeclancheur = NouvelleQTarticle2;
                        break;
                    case Declancheur.Montant:
                        Palier = OptionTypeCarte.ReturnPalier(Math.Abs(NouveauMontantArticle2));
                        ValeurDeclancheur = NouveauMontantArticle2;
                        break;
                    // A visit counts only when both the quantity and the amount of this sale are
                    // positive. Example: 2 visits stored and a sale of 3 items for 45 gives
                    // NPassage 3, so the tier is looked up for 3 visits. A return leaves NPassage
                    // at 2, and no tier is picked.
                    case Declancheur.Passage:
                        int NPassage = NPassageBase;
                        if ((NouvelleQTarticle2 > 0) && (NouveauMontantArticle2 > 0))
                        {
                            NPassage++;
                            Palier = OptionTypeCarte.ReturnPalier(NPassage);
                        }
                        ValeurDeclancheur = NPassage;
                        break;
                    // Triggers such as Date or Semaine are not rated here. The bonus is cancelled,
                    // and Palier stays -1, so the else branch below runs as well.
                    default:
                        MetierDebit.AnnuleBonnusCarte();
                        break;
                }
                if (Palier != -1)
                {
                    int multiplicateur = 1;
                    // A negative trigger value, which is a return, gives negative points.
                    if (ValeurDeclancheur < 0)
                        multiplicateur = -1;
                    // On the last tier, with Repeat on and a positive threshold, the points repeat
                    // once for every full threshold reached. Example: threshold 100, tier points
                    // 10 and a value of 350 give a multiplier of 3 and 30 points. A value of -350
                    // truncates to -3, which gives -30.
                    if ((Palier == OptionTypeCarte.NbPalier - 1) && (OptionTypeCarte.Repeat) && (OptionTypeCarte.Paliers[Palier][0] > 0))
                        multiplicateur = Convert.ToInt32(Math.Truncate(ValeurDeclancheur / OptionTypeCarte.Paliers[Palier][0]));
                    int NouveauPointFidTmp = Convert.ToInt32(OptionTypeCarte.Paliers[Palier][1] * multiplicateur);
                    // With NoDebitEncours, this sale shows no total points. The computed points
                    // still reach SetNPoint below.
                    if (OptionTypeCarte.NoDebitEncours)
                        MetierDebit._Totalpoint = 0;
                    else
                        MetierDebit._Totalpoint = NouveauPointFidTmp;
                    switch (((TDeclancheur)OptionTypeCarte).Declancheur)
                    {
                        case Declancheur.Cumul:
                            // All three triggers write the same values. The stored card counters
                            // are negated, so the debit's counters cancel what the card already
                            // holds once it is applied to the card.
                            MetierDebit.N_Article = -NArticleBase;
                            MetierDebit.Vente = -VenteBase;
                            MetierDebit.N_Passage = -NPassageBase;
                            MetierDebit.MontantCadeaux = -MontantCadeauxBase;
                            break;
                        case Declancheur.Montant:
                            MetierDebit.N_Article = -NArticleBase;
                            MetierDebit.Vente = -VenteBase;
                            MetierDebit.N_Passage = -NPassageBase;
                            MetierDebit.MontantCadeaux = -MontantCadeauxBase;
                            break;
                        case Declancheur.Passage:
                            MetierDebit.N_Article = -NArticleBase;
                            MetierDebit.Vente = -VenteBase;
                            MetierDebit.N_Passage = -NPassageBase;
                            MetierDebit.MontantCadeaux = -MontantCadeauxBase;
                            break;
                    }
                    // SetNPoint is called only when the value changes, so calling AddFidelite
                    // again with an unchanged sale does not set the points again.
                    if (MetierDebit.N_PointFull != NouveauPointFidTmp)
                        MetierDebit.SetNPoint(NouveauPointFidTmp);
                }
                else
                {
                    // No tier was reached. Amount, quantity and date triggers drop the bonus. The
                    // other triggers still record this sale's quantity, amount and visit with zero
                    // points, so the visit keeps counting toward the next tier.
                    switch (((TDeclancheur)OptionTypeCarte).Declancheur)
                    {
                        case Declancheur.Montant:
                        case Declancheur.Cumul:
                        case Declancheur.Date:
                        case Declancheur.Semaine:
                            MetierDebit.AnnuleBonnusCarte();
                            break;
                        default:
                            MetierDebit.N_Article = NouvelleQTarticle2;
                            MetierDebit.Vente = NouveauMontantArticle2;
                            MetierDebit.SetNPoint(0);
                            if ((NouvelleQTarticle2 > 0) && (NouveauMontantArticle2 > 0))
                                MetierDebit.N_Passage = 1;
                            else
                                MetierDebit.N_Passage = 0;
                            break;
                    }
                }
                // Automatic assignment picks the most expensive gift the sale's points can pay
                // for. Only amount or percentage gifts qualify, because product gifts have neither
                // value set.
                if (OptionTypeCarte.AffectationAuto)
                {
                    MetierCarteClient.InfoCadeaux infocadeaux = new MetierCarteClient.InfoCadeaux();
                    infocadeaux.Point = 0;
                    int pointdebit = MetierDebit.GetTotalPoint();
                    // Because the comparison is strict, the first gift met wins a tie. Example:
                    // gifts at 50, 100 and 200 with 150 points picks the 100 gift. If none
                    // qualifies, an empty gift with Point 0 is kept.
                    foreach (MetierCarteClient.InfoCadeaux element in MetierCarteClient.Cadeaux)
                    {
                        if (element.Montant != null || element.Pourcentage != null)
                            if (element.Point <= pointdebit && infocadeaux.Point < element.Point)
                                infocadeaux = element;
                    }
                    // The gift is attached to the payment line with cheque behaviour, if one
                    // exists. It is replaced only when that line has no gift or has one at a
                    // different point level.
                    MetierDebit.ModReg modReg = MetierDebit.RechercherRemise(ComportementReglement.Cheque);
                    if (modReg != null)
                        if (modReg.InfoCadeaux == null || modReg.InfoCadeaux.Point != infocadeaux.Point)
                            modReg.InfoCadeaux = infocadeaux;
                }
                // The Tmp counters hold what this sale alone adds. FinFidelite copies them onto
                // the card when loyalty is deactivated for the sale. Amount, quantity and date
                // triggers add nothing there.
                switch (((TDeclancheur)OptionTypeCarte).Declancheur)
                {
                    case Declancheur.Montant:
                    case Declancheur.Cumul:
                    case Declancheur.Date:
                    case Declancheur.Semaine:
                        MetierDebit.TmpN_Article = 0;
                        MetierDebit.TmpVente = 0;
                        MetierDebit.TmpMontantCadeaux = 0;
                        MetierDebit.TmpN_Passage = 0;
                        break;
                    default:
                        // Passage and the other triggers keep this sale's quantity and amount. The
                        // visit is 1 only for a positive sale, with the same rule as the tier
                        // lookup above.
                        MetierDebit.TmpN_Article = NouvelleQTarticle2;
                        MetierDebit.TmpVente = NouveauMontantArticle2;
                        MetierDebit.TmpMontantCadeaux = 0;
                        if ((NouvelleQTarticle2 > 0) && (NouveauMontantArticle2 > 0))
                            MetierDebit.TmpN_Passage = 1;
                        else
                            MetierDebit.TmpN_Passage = 0;
                        break;
                }

            }
            else
            {
                MetierDebit.AnnuleBonnusCarte();
            }

        }

        /// <summary>
        /// Ajoute la fidélité et calcul les informations.
        /// </summary>
        /// <param name="MetierDebit">Metier Débit</param>
        public Instructions FinFidelite(MetierDebit MetierDebit)
        {
            // The result stays empty when no valid card is attached. Callers then have no card
            // update to apply.
            Instructions Instructions = new Instructions();
            //Recupere le nombre d'articles
            int NArticle = 0;
            int NNegArticle = 0;
            decimal TotalVte = 0;
            // Counts positive and negative lines separately, so a normal sale can report the item
            // count and a cancellation the returned count.
            foreach (TClassTable ClassTable in MetierDebit._LigVte.GetTables("detvte"))
            {
                MetierDebit.DetVte detvte = new MetierDebit.DetVte(MetierDebit, ClassTable);
                if (detvte.QT_Vte > 0)
                {
                    // Items with criteria that are not sold by dimension count once per line,
                    // whatever the quantity. Example: 3 such units count as 1, while 3 units sold
                    // by dimension, or of a plain item, count as 3.
                    if (detvte.IsCritMod)
                    {
                        if (detvte.SystemeMetrique != SystemeMetrique.Dimension)
                            NArticle++;
                        else
                            NArticle += detvte.QT_Vte;
                    }
                    else
                        NArticle += detvte.QT_Vte;
                }
                else if (detvte.QT_Vte < 0)
                {
                    if (detvte.IsCritMod)
                    {
                        if (detvte.SystemeMetrique != SystemeMetrique.Dimension)
                            NNegArticle--;
                        else
                            NNegArticle += detvte.QT_Vte;
                    }
                    else
                        NNegArticle += detvte.QT_Vte;
                }
                // The sale amount adds the entered price of every line, including lines with zero
                // quantity, whatever their sign.
                TotalVte += detvte.PVTSaisie;
            }
            bool IsTraite = false;
            // IsTraite records that a valid card was handled. Without it, the counters on the
            // debit are zeroed at the end.
            if (MetierDebit.IsCarte() && MetierDebit.IsCarteValide())
            {
                IsTraite = true;
                TOptionCarte OptionCarte = MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte();
                InstMajCarte InstMajCarte = new InstMajCarte(MetierDebit.MetierCarteClient.GetCarteClientNoCarte()?.ToString());
                // When autoannulation is missing or false, this is a normal sale; otherwise it is
                // an automatic cancellation. The cast needs the stored value to be a bool.
                if (((MetierDebit._LigVte["autoannulation"] == null) || !(bool)MetierDebit._LigVte["autoannulation"]))
                {
                    int NPoint = 0;
                    if (MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.Point)
                    {
                        // The points used as payment are taken off the sale's full point total
                        // before the card update is built.
                        NPoint = MetierDebit.GetTotalPointUse();
                        MetierDebit.SetNPoint(MetierDebit.N_PointFull - NPoint);
                    }
                    InstMajCarte.TotalArticle = NArticle;
                    InstMajCarte.TotalPassage = 1;
                }
                else
                {
                    // A cancellation reports the negative item count and removes one visit.
                    InstMajCarte.TotalArticle = NNegArticle;
                    InstMajCarte.TotalPassage = -1;
                }
                InstMajCarte.TotalVente = TotalVte;

                // ModeBonus carries the number of gift levels from the last gift load, which is 0
                // if no load has run.
                InstMajCarte.ModeBonus = this.GetCompteur;
                decimal MontantDeb = 0;
                // Three cases follow: loyalty active, loyalty deactivated, or neither. On an
                // annulation each case keeps the debit's own bonus counter and points.
                if (MetierDebit.IsFidActive(ref MontantDeb))
                {
                    if (MetierDebit.GetAnnulation())
                    {
                        InstMajCarte.CptBonus = MetierDebit.CptBonus;
                        InstMajCarte.N_Point = MetierDebit.N_Point;
                    }
                    else
                    {
                        InstMajCarte.CptBonus = 1;
                        // While the bonus counter plus one has not reached the number of levels,
                        // the points used are added back to N_Point. Example: 3 levels and a
                        // counter of 1 gives 2 < 3, so the points are added back. A counter of 2
                        // gives 3, and N_Point is sent as it is.
                        if (MetierDebit.MetierCarteClient.GetCarteClientCptBonus() + 1 >= this.GetCompteur)
                            InstMajCarte.N_Point = MetierDebit.N_Point;
                        else
                        {
                            InstMajCarte.N_Point = MetierDebit.N_Point + MetierDebit.GetTotalPointUse();
                            MetierDebit.N_Point = MetierDebit.N_Point + MetierDebit.GetTotalPointUse();
                        }
                    }
                    InstMajCarte.N_Passage = MetierDebit.N_Passage;
                    InstMajCarte.N_Article = MetierDebit.N_Article;
                    InstMajCarte.Vente = MetierDebit.Vente;
                    InstMajCarte.MontantCadeaux = MetierDebit.MontantCadeaux;
                }
                else if (MetierDebit.IsFidDesActive(ref MontantDeb))
                {
                    if (MetierDebit.GetAnnulation())
                    {
                        InstMajCarte.CptBonus = MetierDebit.CptBonus;
                        InstMajCarte.N_Point = MetierDebit.N_Point;
                    }
                    else
                    {
                        InstMajCarte.CptBonus = 0;
                        InstMajCarte.N_Point = MetierDebit.N_Point;
                    }
                    InstMajCarte.N_Passage = MetierDebit.TmpN_Passage;
                    InstMajCarte.N_Article = MetierDebit.TmpN_Article;
                    InstMajCarte.Vente = MetierDebit.TmpVente;
                    InstMajCarte.MontantCadeaux = MetierDebit.TmpMontantCadeaux;
                    MetierDebit.N_Passage = MetierDebit.TmpN_Passage;
                    MetierDebit.N_Article = MetierDebit.TmpN_Article;
                    MetierDebit.Vente = MetierDebit.TmpVente;
                    MetierDebit.MontantCadeaux = MetierDebit.TmpMontantCadeaux;
                }
                else
                {
                    // Neither active nor deactivated. The bonus counter moves by 1 only while a
                    // gift is in progress, and points use the same level rule as the active case.
                    if (MetierDebit.GetAnnulation())
                    {
                        InstMajCarte.CptBonus = MetierDebit.CptBonus;
                        InstMajCarte.N_Point = MetierDebit.N_Point;
                    }
                    else
                    {
                        if (MetierDebit.IsCadeauxEnCours())
                        {
                            InstMajCarte.CptBonus = 1;
                        }
                        else
                        {
                            InstMajCarte.CptBonus = 0;
                        }
                        if (MetierDebit.MetierCarteClient.GetCarteClientCptBonus() + 1 >= this.GetCompteur)
                            InstMajCarte.N_Point = MetierDebit.N_Point;
                        else
                        {
                            InstMajCarte.N_Point = MetierDebit.N_Point + MetierDebit.GetTotalPointUse();
                            MetierDebit.N_Point = MetierDebit.N_Point + MetierDebit.GetTotalPointUse();
                        }
                    }
                    InstMajCarte.N_Passage = MetierDebit.N_Passage;
                    InstMajCarte.N_Article = MetierDebit.N_Article;
                    InstMajCarte.Vente = MetierDebit.Vente;
                    InstMajCarte.MontantCadeaux = MetierDebit.MontantCadeaux;
                }
                // Outside an annulation, the debit keeps the bonus step just decided, so that
                // later reads agree with the update sent.
                if (!MetierDebit.GetAnnulation())
                {
                    MetierDebit.CptBonus = InstMajCarte.CptBonus;
                }
                InstMajCarte.Date_Vte = MetierDebit._MetierJourneeVente.GetEntVteDateVte();
                TPoint PointReEval = MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionPoint();
                if (PointReEval != null)
                {
                    InstMajCarte.PointFlottant = PointReEval.PointFlottant;
                    InstMajCarte.NMoisPointFlottant = PointReEval.NMoisPointFlottant;
                }
                // NbJour always resets the validity by a number of days. FinAnnee and Reset change
                // it only when auto-modification is on and the card is flagged Reset.
                if (OptionCarte.Validite == Validite.NbJour)
                {
                    InstMajCarte.ModifDateValidite = true;
                    InstMajCarte.NBJour = OptionCarte.NbJour;
                    InstMajCarte.IsDateFix = false;
                    InstMajCarte.Reset = MetierDebit.MetierCarteClient.Reset;
                }
                else if ((OptionCarte.Validite == Validite.FinAnnee) && OptionCarte.AutoModifValidite && MetierDebit.MetierCarteClient.Reset)
                {
                    InstMajCarte.ModifDateValidite = true;
                    InstMajCarte.IsDateFix = true;
                    // DateFix is copied only when the card has a validity date. Otherwise it keeps
                    // whatever value InstMajCarte starts with.
                    if (MetierDebit.MetierCarteClient.GetMetaCarteDateValidite() != null)
                        InstMajCarte.DateFix = (DateTime)MetierDebit.MetierCarteClient.GetMetaCarteDateValidite();
                    InstMajCarte.Reset = true;
                }
                else if ((OptionCarte.Validite == Validite.Reset) && OptionCarte.AutoModifValidite && MetierDebit.MetierCarteClient.Reset)
                {
                    InstMajCarte.ModifDateValidite = true;
                    InstMajCarte.NBJour = OptionCarte.NbJour;
                    InstMajCarte.IsDateFix = false;
                    if (MetierDebit.MetierCarteClient.GetMetaCarteDateValidite() != null)
                        InstMajCarte.DateFix = (DateTime)MetierDebit.MetierCarteClient.GetMetaCarteDateValidite();
                    InstMajCarte.Reset = MetierDebit.MetierCarteClient.Reset;
                }
                // At most one card update is added, and only when a valid card was handled.
                Instructions.Add(InstMajCarte);
                // The balance shown on the sale is the card's stored points plus this sale's full
                // points. It is not updated on an automatic cancellation.
                if ((MetierDebit._LigVte["autoannulation"] == null) || !(bool)MetierDebit._LigVte["autoannulation"])
                {
                    MetierDebit._LigVte["soldepoint"] = MetierDebit.MetierCarteClient.GetMetaCarteNPoint() + MetierDebit.N_PointFull;
                }
            }
            // No valid card was handled, so every loyalty counter and the shown balance are
            // zeroed, and the sale carries no loyalty data.
            if (!IsTraite)
            {
                MetierDebit.N_Point = 0;
                MetierDebit.N_Passage = 0;
                MetierDebit.N_Article = 0;
                MetierDebit.Vente = 0;
                MetierDebit.MontantCadeaux = 0;
                MetierDebit._LigVte["soldepoint"] = 0;
            }
            return Instructions;

        }

        /// <summary>
        /// Set les cadeaux de la carte
        /// </summary>
        /// <param name="ContexteMetier">Contexte metier</param>
        /// <param name="MetierDebit">Mettier debit</param>
        public void SetCadeaux(ContexteMetier ContexteMetier, MetierDebit MetierDebit)
        {
            // Any exception while loading gifts is discarded. Cadeaux keeps whatever was last
            // assigned.
            try
            {
                if (MetierDebit.IsCarte() && MetierDebit.MetierCarteClient != null)
                {
                    // Loading also sets _GetCompteur, which the negative-counter adjustment below
                    // relies on.
                    MetierDebit.MetierCarteClient.Cadeaux = LoadCadeaux(ContexteMetier, MetierDebit);
                    if (MetierDebit.MetierCarteClient.GetCarteClientCptBonusReel() != null)
                        if (MetierDebit.MetierCarteClient.GetCarteClientCptBonusReel() < 0)
                        {
                            // A negative real counter is moved up by the number of levels.
                            // Example: -1 with 3 levels becomes 2, which points the rotation at
                            // the last level.
                            MetierDebit.MetierCarteClient.SetCarteClientCptBonus(MetierDebit.MetierCarteClient.GetCarteClientCptBonusReel().Value + this._GetCompteur);
                            // Cadeaux is set to null before loading again, because LoadCadeaux
                            // rebuilds the list only when IsCadeaux is false.
                            MetierDebit.MetierCarteClient.Cadeaux = null;
                            MetierDebit.MetierCarteClient.Cadeaux = LoadCadeaux(ContexteMetier, MetierDebit);
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Charge les cadeaux autorisé dans cette carte
        /// </summary>
        /// <returns>Retourne des Bonus disponibles</returns>
        internal List<MetierCarteClient.InfoCadeaux> LoadCadeaux(ContexteMetier ContexteMetier, MetierDebit MetierDebit, int? Point = null)
        {
            // The list is built only when IsCadeaux is false. Otherwise the list already on the
            // card is reused.
            if (!MetierDebit.MetierCarteClient.IsCadeaux)
                MetierDebit.MetierCarteClient.Cadeaux = _LoadCadeaux(ContexteMetier, MetierDebit);
            // Without a point limit, the card's own list is returned, not a copy.
            if (Point == null)
                return MetierDebit.MetierCarteClient.Cadeaux;
            List<MetierCarteClient.InfoCadeaux> listInfoCadeauxPoint = new List<MetierCarteClient.InfoCadeaux>();
            foreach (MetierCarteClient.InfoCadeaux InfoCadeaux in MetierDebit.MetierCarteClient.Cadeaux)
            {
                // With a limit, this keeps only the gifts whose cost is within it. Example: a
                // limit of 120 keeps the 50 and 100 gifts and drops the 200 gift.
                if (InfoCadeaux.Point <= Point)
                    listInfoCadeauxPoint.Add(InfoCadeaux);
            }
            return listInfoCadeauxPoint;
        }

        /// <summary>
        /// Retourne le nombre tourner de la fidélité.
        /// </summary>
        public int GetCompteur {get { return _GetCompteur; } }

        /// <summary>
        /// Charge les cadeaux autorisé dans cette carte
        /// </summary>
        /// <returns>Retourne des Bonus disponibles</returns>
        private List<MetierCarteClient.InfoCadeaux> _LoadCadeaux(ContexteMetier ContexteMetier, MetierDebit MetierDebit)
        {
            bool CarteCadeau = false;
            Dictionary<int, List<MetierCarteClient.InfoCadeaux>> diccadeaux = new Dictionary<int, List<MetierCarteClient.InfoCadeaux>>();

            // Only points cards offer gifts. Any other card returns an empty list and leaves
            // _MinPoint and _GetCompteur unchanged.
            if (MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.Point)
            {
                TPoint OptionPoint = MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionPoint();
                CarteCadeau = OptionPoint.Cadeau;
                // Each configured entry holds the value at index 0 and the point cost at index 1.
                // Gifts are grouped by cost, so one level can hold several gifts.
                if (OptionPoint.Montant)
                {
                    foreach (List<decimal> elementmontant in OptionPoint.ListMontant)
                    {
                        MetierCarteClient.InfoCadeaux infocadeaux = new MetierCarteClient.InfoCadeaux();
                        infocadeaux.Montant = elementmontant[0];
                        infocadeaux.Point = (int)elementmontant[1];
                        infocadeaux.cheque = OptionPoint.Cheque;
                        if (!diccadeaux.ContainsKey(infocadeaux.Point))
                            diccadeaux.Add(infocadeaux.Point, new List<MetierCarteClient.InfoCadeaux>());
                        diccadeaux[infocadeaux.Point].Add(infocadeaux);
                    }
                }
                if (OptionPoint.Pourcentage)
                {
                    foreach (List<decimal> elementpourcentage in OptionPoint.ListPourcentage)
                    {
                        MetierCarteClient.InfoCadeaux infocadeaux = new MetierCarteClient.InfoCadeaux();
                        infocadeaux.Pourcentage = elementpourcentage[0];
                        infocadeaux.Point = (int)elementpourcentage[1];
                        infocadeaux.cheque = OptionPoint.Cheque;
                        if (!diccadeaux.ContainsKey(infocadeaux.Point))
                            diccadeaux.Add(infocadeaux.Point, new List<MetierCarteClient.InfoCadeaux>());
                        diccadeaux[infocadeaux.Point].Add(infocadeaux);
                    }
                }
            }
            else
                return new List<MetierCarteClient.InfoCadeaux>();
            // Product gifts come from the database. The point cost of each selector is placed in
            // the query as a constant column, so every row carries its level.
            if (CarteCadeau)
            {
                string SQLFiltre = "";
                UserFilterComponent FilterProduit = ContexteMetier.CreateFilter("");
                // Gives the filter component its base query, so that it can turn each selector's
                // XML into a SQL condition.
                FilterProduit.FilterQuery(string.Format("SELECT distinct m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, 0, {0}, c.no_critmod, lt.no_libtaille FROM critmod AS c LEFT JOIN critcode USING(no_critmod) LEFT JOIN libtaille AS lt USING(no_libtaille) LEFT JOIN modele AS m USING(no_modele) LEFT JOIN niveau1 AS n1 USING (no_niveau1) LEFT JOIN niveau2 AS n2 USING (no_niveau2) LEFT JOIN niveau3 AS n3 USING(no_niveau3) LEFT JOIN niveau4 AS n4 USING (no_niveau4)", 0));
                foreach (MetierTypeCarteClient.Selecteur Selecteur in MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetSelecteurs())
                {
                    // Only selectors of type ProduitSimple that are not in quarantine add
                    // products.
                    if (Selecteur.Quarantaine == TypeQuarantaine.No && Selecteur.Type == TypeSelecteur.ProduitSimple)
                    {
                        FilterProduit.XMLFilter = Selecteur.ParamSelecteur;
                        string SQL_TmpFiltre = FilterProduit.SQLFilter;
                        string TmpRequete = "";
                        // An empty filter condition selects every product row with that selector's
                        // cost. Otherwise the condition is added as the WHERE clause.
                        if( SQL_TmpFiltre != "")
                            TmpRequete = string.Format("{0} WHERE {1}", string.Format("SELECT distinct m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, 0, {0}, c.no_critmod, lt.no_libtaille FROM critmod AS c LEFT JOIN critcode USING(no_critmod) LEFT JOIN libtaille AS lt USING(no_libtaille) LEFT JOIN modele AS m USING(no_modele) LEFT JOIN niveau1 AS n1 USING (no_niveau1) LEFT JOIN niveau2 AS n2 USING (no_niveau2) LEFT JOIN niveau3 AS n3 USING(no_niveau3) LEFT JOIN niveau4 AS n4 USING (no_niveau4)", Convert.ToInt32(Selecteur.Donnee)), SQL_TmpFiltre);
                        else
                            TmpRequete = string.Format("SELECT distinct m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, 0, {0}, c.no_critmod, lt.no_libtaille FROM critmod AS c LEFT JOIN critcode USING(no_critmod) LEFT JOIN libtaille AS lt USING(no_libtaille) LEFT JOIN modele AS m USING(no_modele) LEFT JOIN niveau1 AS n1 USING (no_niveau1) LEFT JOIN niveau2 AS n2 USING (no_niveau2) LEFT JOIN niveau3 AS n3 USING(no_niveau3) LEFT JOIN niveau4 AS n4 USING (no_niveau4)", Convert.ToInt32(Selecteur.Donnee));
                        // The queries of all selectors are joined with UNION, which also drops
                        // duplicate rows.
                        if (SQLFiltre == "")
                            SQLFiltre = TmpRequete;
                        else
                            SQLFiltre = SQLFiltre + " UNION " + TmpRequete;
                    }
                }


                if (SQLFiltre != "")
                {
                    // LIMIT 50 applies to the whole union, so all product gifts together are
                    // capped at 50 rows. The callback runs once per row.
                    ContexteMetier.SQLReader(string.Format("{0} LIMIT 50 ", SQLFiltre), (RepGestionSQL.SQLReaderResult data) =>
                    {
                        List<string> TmpLibelle = new List<string>();
                        TmpLibelle.Add(data.DataReader.GetString(0).ToUpper());
                        // The label joins the upper-cased model code, the styled names of the four
                        // category levels and the upper-cased size in brackets. SansChaineVide is
                        // applied to the parts.
                        TmpLibelle.Add(FormatString.SansChaineVide(FormatString.Style(data.DataReader.GetString(3)), FormatString.Style(data.DataReader.GetString(4)), FormatString.Style(data.DataReader.GetString(5)), FormatString.Style(data.DataReader.GetString(6))));
                        TmpLibelle.Add(string.Format("({0})", data.DataReader.GetString(7).ToUpper()));

                        MetierCarteClient.InfoCadeaux infocadeaux = new MetierCarteClient.InfoCadeaux();
                        infocadeaux.Libelle = FormatString.SansChaineVide(TmpLibelle);
                        // Column 9 is the selector's cost. The row is filed under that level, next
                        // to any amount or percentage gifts that cost the same.
                        infocadeaux.Point = Convert.ToInt32(data.DataReader.GetString(9));
                        infocadeaux.No_CritMod = data.DataReader.GetInt64(10);
                        infocadeaux.No_LibTaille = data.DataReader.GetInt64(11);
                        if (!diccadeaux.ContainsKey(infocadeaux.Point))
                            diccadeaux.Add(infocadeaux.Point, new List<MetierCarteClient.InfoCadeaux>());
                        diccadeaux[infocadeaux.Point].Add(infocadeaux);
                    });
                }
            }
            List<int> listkey = new List<int>();
            listkey.AddRange(diccadeaux.Keys);
            // Sorts the levels from cheapest to most expensive, so that the rotation walks them in
            // ascending order.
            listkey.Sort((x, y) => x.CompareTo(y));
            int Compteur = MetierDebit.MetierCarteClient.GetCarteClientCptBonus();
            List<MetierCarteClient.InfoCadeaux> listcadeaux = new List<MetierCarteClient.InfoCadeaux>();
            if (listkey.Count > 0)
            {
                // The card's bonus counter chooses one level by rotation, and only gifts of
                // exactly that cost are offered. Example: levels 50, 100 and 200 with a counter of
                // 4 give index 1, so the 100-point gifts are offered.
                _MinPoint = listkey[Compteur % listkey.Count];
                listcadeaux.AddRange(diccadeaux[_MinPoint]);
            }
            else
            {
                _MinPoint = int.MaxValue;
            }
            // Saves the level count for SetCadeaux and FinFidelite, where it is 0 when no level
            // exists.
            _GetCompteur = listkey.Count;
            return listcadeaux;
        }
    }
}
