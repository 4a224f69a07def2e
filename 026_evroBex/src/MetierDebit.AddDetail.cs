/*
 * Builds the detail lines of a sale and computes their totals and discount shares. Each AddDetail
 * overload adds a new "detvte" row under _LigVte, wraps it in a DetVte, and stores the tax rates
 * of a tax group on it. It then sets quantity, status and price, and finishes with the label,
 * ValidePromo and Filtrage. The private PVS_P, PVS_A, P_PVS and P_PVP helpers read special prices
 * from database functions for the sale's date. The remaining methods sum the lines, spread a
 * global discount across them, and expose a few list and sale-level fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using torbeZo;
using ralrifen_GestionStock;
using evroBex;
using ralrifen_GestionStock.Metier.Vente;
using TemplateObjet.ParamsControl;
using System.Windows;
using static piu_GestionStock.QueVeuxTu;
using System.Data;

namespace evroBex
{
    public partial class MetierDebit : CMetier
    {
        /// <summary>
        /// Adds a line for a catalogue article. With a model criterion it resolves the article,
        /// reads the criterion, model and sub-family rows, and takes the tax group from the model.
        /// Without one, it uses the user's default tax group or a fixed fallback group. The
        /// article's price and any special price are applied next. The switch on Action finally
        /// adjusts quantity, status and defect flag. Code must be non-null by the time it is
        /// trimmed, either passed in or found by the query.
        /// </summary>
        private DetVte AddDetail(ContexteMetier ContexteMetier, long? No_Critmod, long? No_LibTaille, long? no_article, string Code = null, TAction Action = (TAction.PdtNormal), int Qte = 1, decimal? Pv = null)
        {
            var detVte = _LigVte.GetTables("detvte").AddNewClassTable();
            var no_groupe_taxe = (long)0;
            var ecoTax = (decimal)0;

            if (No_Critmod.HasValue)
            {
                if (No_LibTaille.HasValue && !no_article.HasValue)
                {
                    // Looks up the store's article for this criterion and size. For each article
                    // it keeps the smallest code among codes with type 0 or 1. The query only runs
                    // when no article number was given.
                    var query = string.Format("SELECT a.no_article, min(co.code) FROM article as a LEFT JOIN critcode AS c ON(a.no_critmod = c.no_critmod and a.no_libtaille = c.no_libtaille) LEFT JOIN code as co USING(no_code) WHERE a.no_magasin = {0} AND a.no_critmod = {1} AND a.no_libtaille = {2} and co.type <= 1 GROUP BY a.no_article", _MetierJourneeVente.GetEntVteNoMagasin(), No_Critmod, No_LibTaille);
                    ContexteMetier.SQLReader(query, data =>
                    {
                        no_article = data.DataReader.GetInt64(0);
                        // A code passed by the caller wins. Only a missing code is taken from the
                        // query, in lower case.
                        if (Code == null)
                        {
                            Code = data.DataReader.GetString(1).ToLower();
                        }
                    }
                            );
                }

                // With an article, the whole article row is read. With only a size, just the size
                // row under the article table is loaded, so the line still carries its size.
                if (no_article.HasValue)
                {
                    detVte.GetTable("article").Read(ContexteMetier, new ChampWhere("article", "article.no_article = " + no_article.Value));
                }
                else if (No_LibTaille.HasValue)
                {
                    detVte.GetTable("article").GetTable("libtaille").Read(ContexteMetier, new ChampWhere("libtaille", "libtaille.no_libtaille = " + No_LibTaille.Value));
                }

                var critmod = detVte.GetTable("critmod");
                critmod.Read(ContexteMetier, new ChampWhere("critmod", "critmod.no_critmod = " + No_Critmod));

                var modele = critmod.GetTable("modele");
                // The model row, reached through the criterion, must hold non-null no_sous_famille
                // and no_groupe_taxe. The long casts here and below throw otherwise.
                detVte.GetTable("vterfs").Read(ContexteMetier, new ChampWhere("vterfs", "vterfs.no_sous_famille = " + (long)modele["no_sous_famille"]));

                no_groupe_taxe = (long)modele["no_groupe_taxe"];
                detVte["no_collection"] = (long)critmod["no_collection"];
                if (modele["ecotaxeht"] != null)
                    ecoTax = (decimal)modele["ecotaxeht"];
            }
            else
            {
                // Any failure while converting the configured default tax group falls back to the
                // fixed group below.
                try
                {
                    no_groupe_taxe = Convert.ToInt64(ContexteMetier.UserParams.LocalComportement.TaxeDefault);
                }
                catch (Exception)
                {
                    no_groupe_taxe = 16384;
                }
            }

            decimal pvsP = 0;
            decimal pvsA = 0;
            var detV = new DetVte(this, detVte);
            detV.SetVendeur(this.GetVendeur());
            // Every tax field is taken from the same tax group, so the rates on a line stay
            // consistent with each other.
            detVte["taxe1"] = _MetierJourneeVente.GetTaxe(no_groupe_taxe);
            detVte["taxe1_1"] = _MetierJourneeVente.GetTaxe1(no_groupe_taxe);
            detVte["taxe1_2"] = _MetierJourneeVente.GetTaxe1_2(no_groupe_taxe);
            detVte["taxe2"] = _MetierJourneeVente.GetTaxe2(no_groupe_taxe);
            detVte["code_tva"] = _MetierJourneeVente.GetCodeTva(no_groupe_taxe);
            detV.QT_Vte = Qte;
            detV.Statut = StatutVte.PdtNormal;
            detV.Defectueux = false;

            detVte["issoldeauto"] = false;
            detVte["pvsauto"] = decimal.Zero;
            int test = -1;
            // When IsAchatCarte reports a card purchase (any result other than -1), the loyalty
            // entry is added first. Filtering then runs over all lines of the sale, not just this
            // one. In this overload, filtering happens before any price is set.
            if (detV.IsAchatCarte(ref test) != -1)
            {
                AddFidelite();
                Filtrage(ContexteMetier, detV.MetierDebit.GetDetVtes());
            }
            else
            {

                Filtrage(ContexteMetier, detV);
            }

            // The article is read again so its price is available even when no model criterion was
            // given. Stores that work in prices excluding tax get PvUHT, others get PV.
            if (no_article.HasValue)
            {
                detVte.GetTable("article").Read(ContexteMetier, new ChampWhere("article", "article.no_article = " + no_article));

                if (_MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                {
                    if (detVte.GetTable("article")["pvaht"] != null)
                        detV.PvUHT = (decimal)detVte.GetTable("article")["pvaht"];
                    else
                        detV.PvUHT = decimal.Zero;
                }
                else
                {
                    detV.PV = (decimal)detVte.GetTable("article")["pva"];
                }                
                // Action is tested bitwise in a fixed order: ProdNormal, then Promo, then Cadeaux.
                // The first matching flag wins. Only the first two fetch the next and previous
                // special prices, so pvsP and pvsA stay zero in every other case.
                if ((Action & TAction.ProdNormal) == TAction.ProdNormal)
                {
                    pvsP = PVS_P(ContexteMetier, no_article.Value, false);
                    pvsA = PVS_A(ContexteMetier, no_article.Value, false);
                }
                else if ((Action & TAction.Promo) == TAction.Promo)
                {
                    pvsP = PVS_P(ContexteMetier, no_article.Value, true);
                    pvsA = PVS_A(ContexteMetier, no_article.Value, true);
                }
                else if ((Action & TAction.Cadeaux) == TAction.Cadeaux)
                {
                    detV.Statut = StatutVte.Cadeaux;
                    detV.PVS = decimal.Zero;
                }
                else
                {
                    decimal pvs = P_PVS(ContexteMetier, no_article.Value);
                    decimal pvp = P_PVP(ContexteMetier, no_article.Value);
                    // With no explicit flag, the automatic sale price and promotion price are
                    // compared, and the lower one is kept. For example, pvs 30 and pvp 25 zeroes
                    // pvs, giving a Promo line at 25. pvs 20 and pvp 25 gives a ProdNormal line at
                    // 20. If they are equal, the sale price is kept.
                    if (pvs != decimal.Zero && pvp != decimal.Zero)
                    {
                        if (pvs <= pvp)
                            pvp = decimal.Zero;
                        else
                            pvs = decimal.Zero;
                    }

                    if (pvs != decimal.Zero)
                    {
                        detV.Statut = StatutVte.ProdNormal;
                        detV.PVS = pvs;
                        // issoldeauto and pvsauto record that the special price was applied
                        // automatically rather than chosen by the user.
                        detVte["issoldeauto"] = true;
                        detVte["pvsauto"] = pvs;
                    }
                    else if (pvp != decimal.Zero)
                    {
                        detV.Statut = StatutVte.Promo;
                        detV.PVS = pvp;
                        detVte["issoldeauto"] = true;
                        detVte["pvsauto"] = pvp;
                    }
                }
            }
            else if ((Action & TAction.Cadeaux) == TAction.Cadeaux)
            {
                detV.Statut = StatutVte.Cadeaux;
                detV.PVS = decimal.Zero;
            }

            // Trimming removes surrounding spaces from both caller and database codes before
            // storage.
            detVte["code"] = Code.Trim();
            detVte["pvs_p"] = pvsP;
            detVte["pvs_a"] = pvsA;

            // An explicit price replaces the article price, in the same HT or TTC mode as the
            // store. It leaves any special price already set on PVS untouched.
            if (Pv != null)
            {
                if (_MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                    detV.PvUHT = (decimal)Pv;
                else
                    detV.PV = (decimal)Pv;
            }

            // The line's time is stored in UTC, not local time.
            detVte["heure"] = DateTime.UtcNow;

            detV.GroupeEdit = _GroupeEdit;
            // This switch compares Action exactly, so a value combining several flags matches no
            // case and keeps the settings above. Every return-style case forces QT_Vte to -1
            // whatever Qte was passed. When the line has no solde or promo yet, the return cases
            // prefer the previous special price (pvsA) and fall back to the next one. ProdNormal
            // and Promo use the opposite order.
            switch (Action)
            {
                case TAction.AjTq:
                    if (detV.IsSoldeOrPromo == false)
                    {
                        if (pvsA != decimal.Zero)
                            detV.PVS = pvsA;
                        else if (pvsP != decimal.Zero)
                            detV.PVS = pvsP;
                    }
                    detV.QT_Vte = -1;
                    detV.Statut = StatutVte.ProdNormal;
                    break;
                case TAction.AjPdtNormaux:
                    if (detV.IsSoldeOrPromo == false)
                    {
                        if (pvsA != decimal.Zero)
                            detV.PVS = pvsA;
                        else if (pvsP != decimal.Zero)
                            detV.PVS = pvsP;
                    }
                    detV.QT_Vte = -1;
                    detV.Statut = StatutVte.ProdNormal;
                    detV.Defectueux = true;
                    break;
                case TAction.AjPdtSoldes:
                    if (detV.IsSoldeOrPromo == false)
                    {
                        if (pvsA != decimal.Zero)
                            detV.PVS = pvsA;
                        else if (pvsP != decimal.Zero)
                            detV.PVS = pvsP;
                    }
                    detV.QT_Vte = -1;
                    detV.Statut = StatutVte.Promo;
                    break;
                case TAction.Avoir:
                    detV.QT_Vte = -1;
                    break;
                case TAction.Retour:
                    detV.QT_Vte = -1;
                    detV.Defectueux = true;
                    break;
                case TAction.ProdNormal:
                    if (detV.IsSoldeOrPromo == false)
                    {
                        if (pvsP != decimal.Zero)
                            detV.PVS = pvsP;
                        else if (pvsA != decimal.Zero)
                            detV.PVS = pvsA;
                    }
                    detV.Statut = StatutVte.ProdNormal;
                    break;
                case TAction.Promo:
                    if (detV.IsSoldeOrPromo == false)
                    {
                        if (pvsP != decimal.Zero)
                            detV.PVS = pvsP;
                        else if (pvsA != decimal.Zero)
                            detV.PVS = pvsA;
                    }
                    detV.Statut = StatutVte.Promo;
                    break;
                case TAction.PdtCadeaux:
                    detV.Statut = StatutVte.Cadeaux;
                    break;
                case TAction.VenteEnPoint:
                    detV.VenteEnPoint = true;
                    break;
                case TAction.AjPdtCadeaux:
                    detV.QT_Vte = -1;
                    detV.Statut = StatutVte.Cadeaux;
                    break;
                case TAction.RetourCadeaux:
                    detV.QT_Vte = -1;
                    detV.Statut = StatutVte.Cadeaux;
                    detV.Defectueux = true;
                    break;
                case TAction.AjPdtSoldesDefectueux:
                    if (detV.IsSoldeOrPromo == false)
                    {
                        if (pvsA != decimal.Zero)
                            detV.PVS = pvsA;
                        else if (pvsP != decimal.Zero)
                            detV.PVS = pvsP;
                    }
                    detV.QT_Vte = -1;
                    detV.Statut = StatutVte.Promo;
                    detV.Defectueux = true;
                    break;
                case TAction.AvoirVenteEnPoint:
                    detV.QT_Vte = -1;
                    detV.VenteEnPoint = true;
                    break;
            }
            // The label is set only after status and price are final. ValidePromo then re-checks
            // promotions with the complete line.
            detV._AffecteLibelleProduit(ContexteMetier);

            ValidePromo();

            return detV;
        }

        /// <summary>
        /// Adds a line from a RetourDorrilix result. Its code is normalised first: " 00123A"
        /// becomes "123a". If a line with that code already exists, that line is returned unchanged
        /// and nothing is added. Otherwise the line is built through the sub-family overload with
        /// quantity 1 and the return's price including tax.
        /// </summary>
        public DetVte AddDetail(ContexteMetier ContexteMetier, RetourDorrilix rf)
        {
            rf.Code = rf.Code.Trim().ToLower().TrimStart('0');
            foreach (var d in GetDetVtes())
            {
                if (d.Code == rf.Code)
                {
                    return d;
                }
            }
            var detV = AddDetail(ContexteMetier, rf.No_Classification, 1, rf.PvTTC, rf.Code, rf.Libelle, null);
            // pamp is MontantCh with its tax share removed, rounded to 2 decimals, with Taxe1 used
            // as a rate multiplier. For example, MontantCh 120 and Taxe1 1.2 give 120 - round(120
            // × 0.2 / 1.2, 2) = 120 - 20 = 100.
            detV._DetVte["pamp"] = rf.MontantCh - Math.Round(rf.MontantCh * (detV.Taxe1 - 1) / detV.Taxe1, 2);
            detV.RetourDorrilix = rf;
            detV.VenteDorrilix = true;
            return detV;
        }

        /// <summary>
        /// Adds a line that is not tied to an article, classified only by sub-family. The tax group
        /// comes from the sub-family row when that row has one, otherwise from the user default or
        /// the fixed fallback. The price goes into PVUSaisie rather than PV. An empty code is
        /// stored as null. pvs_p and pvs_a are stored as null rather than zero. Here filtering runs
        /// last, after ValidePromo.
        /// </summary>
        public DetVte AddDetail(ContexteMetier ContexteMetier, long? No_Sous_Famille, int Qte = 1, decimal? Pv = null, string code = null, string libelle = null, decimal? pa = null)
        {
            var detVte = _LigVte.GetTables("detvte").AddNewClassTable();
            long? no_groupe_taxe = null;
            if (No_Sous_Famille != null)
            {
                detVte.GetTable("vterfs").Read(ContexteMetier, new ChampWhere("vterfs", "vterfs.no_sous_famille = " + No_Sous_Famille));
                no_groupe_taxe = (long?)detVte.GetTable("vterfs")["no_groupe_taxe"];
            }

            if (no_groupe_taxe == null)
            {
                try
                {
                    no_groupe_taxe = Convert.ToInt64(ContexteMetier.UserParams.LocalComportement.TaxeDefault);
                }
                catch (Exception)
                {
                    no_groupe_taxe = 16384;
                }
            }

            var detV = new DetVte(this, detVte);
            detV.SetVendeur(this.GetVendeur());
            detVte["taxe1"] = _MetierJourneeVente.GetTaxe((long)no_groupe_taxe);
            detVte["taxe1_1"] = _MetierJourneeVente.GetTaxe1((long)no_groupe_taxe);
            detVte["taxe1_2"] = _MetierJourneeVente.GetTaxe1_2((long)no_groupe_taxe);
            detVte["taxe2"] = _MetierJourneeVente.GetTaxe2((long)no_groupe_taxe);
            detVte["code_tva"] = _MetierJourneeVente.GetCodeTva((long)no_groupe_taxe);
            detV.QT_Vte = Qte;
            if (Pv != null)
                detV.PVUSaisie = (decimal)Pv;
            detV.Statut = StatutVte.PdtNormal;
            detV.Defectueux = false;

            detVte["issoldeauto"] = false;
            detVte["pvsauto"] = decimal.Zero;

            if (code == "")
                code = null;
            detVte["code"] = code;
            detVte["pvs_p"] = null;
            detVte["pvs_a"] = null;
            if (pa != null)
                detVte["pa"] = pa;
            detV.GroupeEdit = _GroupeEdit;
            detV._AffecteLibelleProduit(ContexteMetier, libelle);
            ValidePromo();

            Filtrage(ContexteMetier, detV);

            return detV;
        }

        private decimal PVS_P(ContexteMetier ContexteMetier, long no_article, bool Promo, bool ReadFull = false)
        {
            decimal pvs = 0;
            // Calls returnprochainsolde with the article and the sale date. The string.Format
            // indexes reorder the arguments into the order !Promo, Promo, ReadFull. Booleans are
            // written by their .NET text, True or False. If the reader yields no row, 0 is
            // returned.
            var query = string.Format("SELECT returnprochainsolde({0}, '{1}' :: date, {3}, {4}, {2}, true)", no_article, StringSQL.FormatSQLDate(_MetierJourneeVente.GetEntVteDateVte()), ReadFull, !Promo, Promo);
            ContexteMetier.SQLReader(query, data =>
            {
                pvs = data.DataReader.GetDecimal(0);
            }
                );
            return pvs;
        }

        private decimal PVS_A(ContexteMetier ContexteMetier, long no_article, bool Promo, bool ReadFull = false)
        {
            decimal pvs = 0;
            // Same call shape and argument order as PVS_P, but through returnanciensolde.
            var query = string.Format("SELECT returnanciensolde({0}, '{1}' :: date, {3}, {4}, {2}, true)", no_article, StringSQL.FormatSQLDate(_MetierJourneeVente.GetEntVteDateVte()), ReadFull, !Promo, Promo);
            ContexteMetier.SQLReader(query, data =>
            {
                pvs = data.DataReader.GetDecimal(0);
            }
                );
            return pvs;
        }

        private decimal P_PVS(ContexteMetier ContexteMetier, long no_article, bool ReadFull = false)
        {
            decimal pvs = 0;
            // Both P_PVS and P_PVP call returnsolde with the same arguments except the two flags
            // after the date. This method passes true,false; P_PVP passes false,true. Those flags
            // are what let the caller compare the sale price with the promotion price.
            var query = string.Format("SELECT returnsolde({0}, '{1}' :: date, true, false, {2}, true, '')", no_article, StringSQL.FormatSQLDate(_MetierJourneeVente.GetEntVteDateVte()), ReadFull);
            ContexteMetier.SQLReader(query, data =>
            {
                pvs = data.DataReader.GetDecimal(0);
            }
                );
            return pvs;
        }

        private decimal P_PVP(ContexteMetier ContexteMetier, long no_article, bool ReadFull = false)
        {
            decimal pvs = 0;
            var query = string.Format("SELECT returnsolde({0}, '{1}' :: date, false, true, {2}, true, '')", no_article, StringSQL.FormatSQLDate(_MetierJourneeVente.GetEntVteDateVte()), ReadFull);
            ContexteMetier.SQLReader(query, data =>
            {
                pvs = data.DataReader.GetDecimal(0);
            }
                );
            return pvs;
        }

        public decimal GetTotalDetail()
        {
            decimal total = 0;
            // Adds up PVT over all lines. Return lines contribute whatever sign their PVT has.
            foreach (DetVte d in GetDetVtes())
            {
                total += d.PVT;
            }
            return total;
        }

        public int GetTotalArticle()
        {
            int total = 0;
            // Return lines have QT_Vte -1, so each one reduces the article count.
            foreach (var d in GetDetVtes())
            {
                total += d.QT_Vte;
            }
            return total;
        }

        /// <summary>
        /// Removes every line that carries gift information, then clears the gift information on
        /// the payment found by RechercherReg, if there is one.
        /// </summary>
        private void ResetCadeaux()
        {
            foreach (var d in GetDetVtes())
            {
                if (d.InfoCadeaux != null)
                {
                    d.Remove();
                }
            }
            var modreg = RechercherReg(ComportementReglement.All, null);
            if (modreg != null)
            {
                modreg.InfoCadeaux = null;
            }
        }

        /// <summary>
        /// Spreads the sale's global discount over the lines, and only while the sale is being
        /// created and not cancelled. Per-payment manual discounts are first rebuilt into RemiseRE.
        /// The part already covered by automatic and manual amounts is subtracted, and the rest is
        /// shared in proportion to PVT. The lines are sorted by absolute PVT, and the largest takes
        /// the rounding remainder so the shares add up exactly. For example, 10 over 33.33, 33.33
        /// and 33.34 gives 3.33, 3.33 and 3.34.
        /// </summary>
        public void Calcule_Remise_Article()
        {
            if (!IsCreation() || _Annulation)
                return;

            var tailleDeci = _MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal;

            var remise = RechercherRemise((MetierDebit.ModReg)null);
            // RemiseRE is reset before redistribution so that amounts from an earlier run are not
            // counted twice.
            foreach (var mdv in GetDetVtes())
                mdv.RemiseRE = decimal.Zero;

            foreach (var mr in GetModRegs(true, null))
                if (mr.IsRemiseManuel && (mr.DetVtes != null))
                    _RepartitionRE(mr.RgSaisie, mr.DetVtes);

            if (remise == decimal.Zero)
            {
                foreach (var mdv in GetDetVtes())
                {
                    mdv.RemiseTTC = decimal.Zero;
                    mdv.RemiseAutoRu = decimal.Zero;
                }
            }
            else
            {
                decimal total_pvt = 0;
                decimal rpcAuto = 0;
                List<DetVte> listdv = new List<DetVte>();
                foreach (var mdv in GetDetVtes())
                {
                    // Zero-value lines get no share. Their RemiseRE is also cleared, so any manual
                    // amount assigned to them above is dropped.
                    if (mdv.PVT == decimal.Zero)
                    {
                        mdv.RemiseAutoRu = decimal.Zero;
                        mdv.RemiseTTC = decimal.Zero;
                        mdv.RemiseRE = decimal.Zero;
                    }
                    else
                    {
                        total_pvt += mdv.PVT;
                        rpcAuto += mdv.RemiseAutoRu + mdv.RemiseRE;
                        listdv.Add(mdv);
                    }
                }
                remise -= rpcAuto;
                {
                    decimal coef = 0;
                    if (total_pvt != decimal.Zero)
                        coef = remise / total_pvt;
                    else
                        coef = 0;

                    decimal total_remise = 0;
                    listdv.Sort((x1, x2) => Math.Abs(x1.PVT).CompareTo(Math.Abs(x2.PVT)));
                    foreach (var mdv in listdv)
                        if (mdv != listdv[listdv.Count - 1])
                        {
                            mdv.RemiseTTC = Math.Round(mdv.PVT * coef, tailleDeci);
                            total_remise += mdv.RemiseTTC;
                            // RemiseTTC ends up as the proportional share plus the line's
                            // automatic and manual discounts. Only the proportional part counts
                            // toward total_remise.
                            mdv.RemiseTTC += mdv.RemiseAutoRu + mdv.RemiseRE;
                        }
                        else
                        {
                            mdv.RemiseTTC = remise - total_remise;
                            mdv.RemiseTTC += mdv.RemiseAutoRu + mdv.RemiseRE;
                        }
                }
            }
        }

        /// <summary>
        /// Returns the article and global discounts as a percentage of the gross value PV × QT_Vte.
        /// For example, discounts of 20 on a gross 200 give 10. A zero gross total returns 0
        /// instead of dividing.
        /// </summary>
        public decimal PourcentageRemiseTotal()
        {
            decimal total = 0;
            decimal total_remise = 0;
            foreach (var d in GetDetVtes())
            {
                total += d.PV * d.QT_Vte;
                total_remise += d.RemiseArtTTC + d.RemiseTTC;
            }
            if (total != decimal.Zero)
                return total_remise / total * 100;
            return decimal.Zero;
        }

        public List<MetierBon> Listbon { get { return _Listbon; } }
        public List<MetierSuiviService> ListSuiviService { get { return _ListSuiviService; } }

        /// <summary>
        /// Stored as a nullable int in _LigVte. A null column maps to a null enum value, and
        /// setting null writes null back.
        /// </summary>
        public TypeVenteInternet? TypeVenteInternet
        {
            get
            {
                var r = (int?)_LigVte["typeventeinternet"];
                return r == null ? (TypeVenteInternet?)null : (TypeVenteInternet)r;
            }
            set
            {
                _LigVte["typeventeinternet"]= value == null ? null : (int?)value;
            }
        }
    }
}
