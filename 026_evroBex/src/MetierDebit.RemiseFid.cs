/*
 * Manages the sale's discount payment lines (the gift remise, the university reduction and the
 * RemiseFid loyalty remise), and marks which detail lines a card's offers apply to. Gift
 * information arrives through AddCadeaux or GestionRemiseRF and is stored on a detail line or a
 * payment line. RfCalcul, a static handler whose sender is a ModReg, then turns that information
 * into an amount capped by ControlRemise and sets TagValide from the resulting rg. Whether a
 * RemiseFid line counts as active depends on its TagValide and Desactivation flags. Filtrage runs
 * one database query per filter and writes Ok, Pas or Inconnue into each line's option slot.
 */
using DalvaFen;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using IOLicence;
using LoadResources;
using logger;
using torbeZo;
using ralrifen_GestionStock;
using static piu_GestionStock.QueVeuxTu;
using RepGestionBase;
using RepMetier;

namespace evroBex
{
    public partial class MetierDebit : RepMetier.CMetier
    {
        /// <summary>
        /// Reuses the existing Cadeaux remise or creates one. When a percentage is given, the
        /// amount in the info is cleared and RgSaisie is left unchanged; otherwise the amount is
        /// written through RgSaisie. A null Montant alongside a percentage compares null != 0,
        /// which is true, so the line stays valid.
        /// </summary>
        internal ModReg GestionRemiseRF(decimal? Montant, decimal? P100)
        {
            ModReg Reg = RechercherRemise(ComportementReglement.Cadeaux);
            if (Reg == null)
            {
                Reg = AddModReg(ComportementReglement.Cadeaux, Montant);
            }

            MetierCarteClient.InfoCadeaux IC = new MetierCarteClient.InfoCadeaux();
            IC.Montant = Montant;
            IC.Pourcentage = P100;
            if (IC.Pourcentage != null)
            {
                IC.Montant = null;
            }
            else
            {
                Reg.RgSaisie = Montant.Value; // on passe par la localisation pour mettre a jour le rg comme ceci si c'est un montant.
            }

            Reg.InfoCadeaux = IC;

            Reg.TagValide = (Montant != 0); //on desactive le tag pour un cadeau nul, pour avoir l'aperçu de la remise au montant demandé, meme null
            return Reg;
        }

        /// <summary>
        /// While automatic processing is stopped, the stored amount is kept and only the validity
        /// flag follows it. Otherwise the new amount replaces the stored one, and an amount of zero
        /// disables the line.
        /// </summary>
        private ModReg GestionRemiseRU(decimal Montant)
        {
            ModReg Reg = RechercherRemise(ComportementReglement.ReductionUniversite);
            if (Reg == null)
            {
                Reg = AddModReg(ComportementReglement.ReductionUniversite, Montant);
            }
            if (ArretAutoTraitement())
            {
                Reg.TagValide = (Reg.Rg != 0M);
                return Reg;
            }
            Reg.Rg = Montant;
            Reg.TagValide = (Montant != 0M);
            return Reg;
        }

        /// <summary>
        /// permet de controler la valeur de la remise
        /// </summary>
        internal decimal ControlRemise(decimal Rg, decimal MontantDebit)
        {
            // When both values are non-negative, the discount is capped at the debit amount, so 30
            // against 20 gives 20. In every other sign combination the larger value is returned:
            // -30 against -20 gives -20, and 5 against -10 gives 5.
            if (Rg >= 0 && MontantDebit >= 0)
            {
                if (Rg > MontantDebit)
                {
                    return MontantDebit;
                }
                return Rg;
            }
            else
            {
                if (Rg < MontantDebit)
                {
                    return MontantDebit;
                }
                return Rg;
            }
        }

        /// <summary>
        /// Gestion des remises fidélités par points
        /// </summary>
        public bool IsErreurFid()
        {
            // Reports an error when more points are used than earned, or when a valid RemiseFid
            // line is larger than the detail total, for example 60 against 50. A RemiseFid line
            // that is not valid is ignored.
            bool ErreurFid = false;
            if (GetTotalPoint() - GetTotalPointUse() < 0)
            {
                ErreurFid = true;
            }

            //retrouver le reg RF
            var rg = RechercherReg(ComportementReglement.RemiseFid, null);
            if (rg != null && !rg.TagValide)
            {
                rg = null;
            }
            if ((rg != null) && (rg.Rg > GetTotalDetail()))
            {
                ErreurFid = true;
            }
            return ErreurFid;
        }
        /// <summary>
        /// Returns true only for a RemiseFid line with TagValide, and in that case copies its
        /// amount into montantremise. Otherwise montantremise keeps its incoming value.
        /// </summary>
        public bool IsFidActive(ref decimal montantremise)
        {
            ModReg Reg = RechercherReg(ComportementReglement.RemiseFid);
            if (Reg != null)
            {
                if (!Reg.TagValide)
                {
                    Reg = null;
                }
                else
                {
                    montantremise = Reg.Rg;
                }
            }
            return Reg != null;
        }
        /// <summary>
        /// Also accepts a line that is not valid but is marked Desactivation, so a deactivated
        /// discount still reports its amount.
        /// </summary>
        public bool IsFidDesActive(ref decimal montantremise)
        {
            ModReg Reg = RechercherReg(ComportementReglement.RemiseFid);
            if (Reg != null)
            {
                if (!Reg.TagValide && !Reg.Desactivation)
                {
                    Reg = null;
                }
                else
                {
                    montantremise = Reg.Rg;
                }
            }
            return Reg != null;
        }

        /// <summary>
        /// Changes only the Desactivation flag; TagValide is left as it is.
        /// </summary>
        public void RFActive()
        {
            ModReg Reg = RechercherReg(ComportementReglement.RemiseFid);
            if (Reg != null)
            {
                Reg.Desactivation = false;
            }
        }
        public void RFDesactive()
        {
            ModReg Reg = RechercherReg(ComportementReglement.RemiseFid);
            if (Reg != null)
            {
                Reg.Desactivation = true;
            }
        }

        /// <summary>
        /// Checks the gift information in priority order: barcode, then percentage, then amount,
        /// then model and size. The barcode and model cases add a gift detail line and return it.
        /// The percentage and amount cases attach the information to an existing RemiseFid line and
        /// validate it, doing nothing when no such line exists. Empty information clears the line
        /// and invalidates it. Only the detail cases return a non-null result.
        /// </summary>
        public DetVte AddCadeaux(ContexteMetier ContexteMetier, MetierCarteClient.InfoCadeaux InfoCadeaux)
        {
            DetVte Det = null;

            if (InfoCadeaux.code_barre != null)
            {
                Det = AddDetail(ContexteMetier, InfoCadeaux.code_barre, TAction.Cadeaux, 1);
                Det.InfoCadeaux = InfoCadeaux;
            }
            else if (InfoCadeaux.Pourcentage.HasValue)
            {
                ModReg Reg = RechercherReg(ComportementReglement.RemiseFid);
                if (Reg != null)
                {
                    Reg.InfoCadeaux = InfoCadeaux;
                    Reg.TagValide = true;
                }
            }
            else if (InfoCadeaux.Montant.HasValue)
            {
                ModReg Reg = RechercherReg(ComportementReglement.RemiseFid);
                if (Reg != null)
                {
                    Reg.InfoCadeaux = InfoCadeaux;
                    Reg.TagValide = true;
                }
            }
            else if (InfoCadeaux.No_CritMod != null)
            {
                Det = AddDetail(ContexteMetier, InfoCadeaux.No_CritMod.Value, InfoCadeaux.No_LibTaille.Value, null, TAction.Cadeaux, 1);
                Det.InfoCadeaux = InfoCadeaux;
            }
            else
            {
                var Reg = RechercherReg(ComportementReglement.RemiseFid);
                if (Reg != null)
                {
                    Reg.InfoCadeaux = null;
                    Reg.TagValide = false;
                }
            }
            return Det;
        }

        /// <summary>
        /// While automatic processing is stopped, no amount is recalculated. TagValide follows the
        /// stored rg unless ArretAutoFinDebit is also true.
        /// </summary>
        public static void RfCalcul(object sender, EventArgs e)
        {
            ModReg reg = (sender as ModReg);

            if (reg.MetierDebit.ArretAutoTraitement())
            {
                if (!reg.MetierDebit.ArretAutoFinDebit())
                {
                    reg.TagValide = reg._ModReg["rg"] != null && (decimal)reg._ModReg["rg"] != 0M;
                }
                return;
            }

            lock (reg)
            {
                if (reg.InfoCadeaux != null)
                {
                    decimal MontantRemise = 0M;
                    // A cheque gift keeps the computed amount at zero.
                    if (!reg.InfoCadeaux.cheque)
                    {
                        torbeZo.TOptionCarte option = reg.MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte();
                        decimal totalEnvoler = 0M;
                        int NCarte = 0;
                        decimal totalDetail = reg.MetierDebit.GetTotalDetail();
                        // Without _IFid, the card total is the whole detail total.
                        if (reg.MetierDebit.MetierJourneeVente._IFid != null)
                        {
                            reg.MetierDebit.MetierJourneeVente._IFid.CalculTotalCarte(reg.MetierDebit, ref totalEnvoler, ref NCarte, option, null);
                        }
                        else
                        {
                            totalEnvoler = totalDetail;
                        }
                        // A fixed amount is capped at the detail total minus the negative
                        // payments. A percentage is applied to the card total minus the negative
                        // payments, rounded with the card's rounding to TailleDecimal decimals,
                        // and then capped at that same base. For example, 0.10 of 125.55 gives a
                        // rounded 12.555.
                        var ECARTfid = totalDetail - reg.MetierDebit.GetTotalRegNegatif();
                        var LMTfid = totalEnvoler - reg.MetierDebit.GetTotalRegNegatif();
                        if (reg.InfoCadeaux != null)
                        {
                            if (reg.InfoCadeaux.Montant.HasValue)
                            {
                                MontantRemise = reg.MetierDebit.ControlRemise(reg.InfoCadeaux.Montant.Value, ECARTfid);
                            }
                            else if (reg.InfoCadeaux.Pourcentage.HasValue)
                            {
                                MontantRemise = reg.MetierDebit.ControlRemise(reg.MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().Arrondi.Round(LMTfid * reg.InfoCadeaux.Pourcentage.Value, reg.MetierDebit._ParamsValues.LocalComportement.TailleDecimal), LMTfid);
                            }
                        }

                    }
                    // The locking column is set to 1 around the RgSaisie write and reset in the
                    // finally block, even if the write throws. When it is already non-zero, the
                    // write goes ahead without touching the column, which stays with whoever set
                    // it.
                    if (reg._ModReg["locking"] == null || (int)reg._ModReg["locking"] == 0)
                    {
                        reg._ModReg["locking"] = 1;
                        try
                        {
                            reg.RgSaisie = MontantRemise;
                        }
                        finally
                        {
                            reg._ModReg["locking"] = 0;
                        }
                    }
                    else
                    {
                        reg.RgSaisie = MontantRemise;
                    }
                }
                // Validity is recomputed from the resulting rg: a null or zero rg gives false.
                reg.TagValide = reg._ModReg["rg"] != null && (decimal)reg._ModReg["rg"] != 0M;
            }
        }

        public void Filtrage(ContexteMetier ContexteMetier, DetVte DetVte)
        {
            var ds = new List<DetVte> { DetVte };
            this.Filtrage(ContexteMetier, ds);
        }

        /// <summary>
        /// Applies only to a sale with a card. Slot 1 uses the card's own filter when it is
        /// enabled; for EuroFidelite cards, slots 2 to 4 use the filters of whichever of Remise1 to
        /// Remise3 are active. A single filter component is reused, with its XMLFilter replaced
        /// before each pass.
        /// </summary>
        public void Filtrage(ContexteMetier ContexteMetier, List<DetVte> ListVte)
        {
            if (IsCarte())
            {
                Filters.FilterComponent filtercomponent = ContexteMetier.CreateFilter("");

                if (MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().Filtre)
                {
                    filtercomponent.XMLFilter = MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().DonneeFiltre;
                    filtrage(ContexteMetier, filtercomponent, ListVte, 1);
                }


                if (MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.EuroFidelite)
                {
                    if (MetierCarteClient.MetierTypeCarteClient.GetOptionRemise().Remise1.Actif)
                    {
                        filtercomponent.XMLFilter = MetierCarteClient.MetierTypeCarteClient.GetOptionRemise().Remise1.Filtre;
                        filtrage(ContexteMetier, filtercomponent, ListVte, 2);
                    }
                    if (MetierCarteClient.MetierTypeCarteClient.GetOptionRemise().Remise2.Actif)
                    {
                        filtercomponent.XMLFilter = MetierCarteClient.MetierTypeCarteClient.GetOptionRemise().Remise2.Filtre;
                        filtrage(ContexteMetier, filtercomponent, ListVte, 3);
                    }
                    if (MetierCarteClient.MetierTypeCarteClient.GetOptionRemise().Remise3.Actif)
                    {
                        filtercomponent.XMLFilter = MetierCarteClient.MetierTypeCarteClient.GetOptionRemise().Remise3.Filtre;
                        filtrage(ContexteMetier, filtercomponent, ListVte, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Lines with an unknown code are marked Inconnue. Model-criteria lines and RFS lines are
        /// gathered into comma-separated id lists, one query per list. Each of those lines is then
        /// marked Ok if its id is returned and Pas otherwise, and lines of any other kind are left
        /// untouched.
        /// </summary>
        private void filtrage(ContexteMetier ContexteMetier, Filters.FilterComponent filtercomponent, List<DetVte> ListVte, int index)
        {
            //récupérer tous les nocritmod et les non_sous_famille des produits.

            //liste des nocritmod que l'on souhaite connaitre s'il correspondent aux filtres de promotions, fidélité ou remise
            string noCritmod = "";
            string noSousFamille = "";

            foreach (DetVte det in ListVte)
            {
                if (det.IsCodeInexistant())
                {
                    det.SetOptionCarteComportement(index, OptionCarteComportement.Inconnue);
                }
                else if (det.IsCritMod)
                {
                    noCritmod += ", " + det.GetNoCritMod().ToString();
                }
                else if (det.IsVteRFS)
                {
                    noSousFamille += ", " + det.GetNoSousFamille().ToString();
                }
            }

            if (noCritmod.Length > 0)
            {
                // Removes the leading ", " added by the loop, so ", 12, 15" becomes "12, 15".
                noCritmod = noCritmod.Substring(2);
                string sql = string.Format("SELECT c.no_critmod FROM critmod AS c LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) WHERE c.no_critmod IN ({0})", noCritmod);

                // FilterQuery is called before SQLFilter is read; an empty filter leaves only the
                // IN condition in the query.
                filtercomponent.FilterQuery(sql);
                string sqlfilter = filtercomponent.SQLFilter;
                if (sqlfilter != "")
                {
                    sql += " AND " + sqlfilter;
                }
                List<long> Ids = ContexteMetier.SqlList<long>(sql);

                foreach (DetVte ligne in ListVte)
                {
                    if (!ligne.IsCodeInexistant())
                    {
                        if (ligne.IsCritMod)
                        {
                            ligne.SetOptionCarteComportement(index, Ids.Contains((long)ligne.GetNoCritMod().Value) ? OptionCarteComportement.Ok : OptionCarteComportement.Pas);
                        }
                    }
                }
            }

            if (noSousFamille.Length > 2)
            {
                noSousFamille = noSousFamille.Substring(2);

                string sql = string.Format("SELECT sf.no_sous_famille FROM sous_famille AS sf WHERE sf.no_sous_famille IN ({0})", noSousFamille);

                filtercomponent.FilterQuery(sql);
                string sqlfilter = filtercomponent.SQLFilter;
                if (sqlfilter != "")
                {
                    sql += " AND " + sqlfilter;
                }
                List<long> Ids = ContexteMetier.SqlList<long>(sql);

                foreach (DetVte ligne in ListVte)
                {
                    if (!ligne.IsCodeInexistant())
                    {
                        if (ligne.IsVteRFS)
                        {
                            ligne.SetOptionCarteComportement(index, Ids.Contains((long)ligne.GetNoSousFamille().Value) ? OptionCarteComportement.Ok : OptionCarteComportement.Pas);
                        }
                    }
                }
            }
        }
    }
}
