/*
 * Works on the payment modes of the current sale, taken from GetModRegs(true) or read directly
 * from the _LigVte record, and classifies them by their ComportementReglement bit flags. A mode
 * counts as a discount when it has the RemisePoucentageParCaisse flag or its masked type is
 * RemisePoucentageRecuCaisse, and the summing, listing and splitting methods all reuse that
 * mask-and-compare test. Entry rights for a mode come from the same flags and, for voucher types,
 * from whether a voucher code is already loaded. Sellers are looked up once per number and cached
 * in the day-wide _MetierJourneeVente._DicVendeur dictionary, which SetCaissier then copies into
 * the sale's cashier table. The nested Ticket type exports sales in batches of 100 ordered by
 * keytlr, carrying the last key read forward so that each batch resumes where the previous one
 * stopped.
 */
using System;
using System.Collections.Generic;
using RepGestionBase;
using RepGestionSQL;
using DalvaFen;
using RepMetier;
using IOLicence;
using ralrifen_GestionStock.Metier.Vente;
using norroZo;
using torbeZo;
using TemplateObjet.ParamsControl;

namespace evroBex
{
    public partial class MetierDebit : CMetier
    {
        /// <summary>
        /// Recherche si une remise peut être appliquée
        /// </summary>
        public ModReg RechercherRemise(ComportementReglement Remise)
        {
            #region Check
            // The request passes only if it carries the RemisePoucentageParCaisse flag or if its
            // masked type is RemisePoucentage, RemisePoucentageTotal or RemisePoucentageRecu. Any
            // other behaviour returns null without scanning the payment rows.
            if ((Remise & ComportementReglement.RemisePoucentageParCaisse) != ComportementReglement.RemisePoucentageParCaisse)
                if ((Remise & ComportementReglement.MasqueTypeReglement) != ComportementReglement.RemisePoucentage)
                    if ((Remise & ComportementReglement.MasqueTypeReglement) != ComportementReglement.RemisePoucentageTotal)
                        if ((Remise & ComportementReglement.MasqueTypeReglement) != ComportementReglement.RemisePoucentageRecu)
                            return null;
            #endregion
            // Scans the raw modreg rows of the sale record and compares only the masked type bits
            // of each row's rev_reglement flag with those of the request, so extra flag bits on
            // either side are ignored. The first matching row is wrapped in a new ModReg, and null
            // means no row matched.
            foreach (TClassTable mr in _LigVte.GetTables("modreg"))
            {
                if (((ComportementReglement)mr.GetTable("rev_reglement")["flag"] & ComportementReglement.MasqueTypeReglement) == (Remise & ComportementReglement.MasqueTypeReglement))
                    return new ModReg(this, mr);
            }
            return null;
        }

        /// <summary>
        /// Supprime le règlement de la vente.
        /// </summary>
        public void Remove(ModReg ModReg)
        {
            // Deletion is handled by the ModReg itself; a null argument raises
            // NullReferenceException here.
            ModReg.Remove();
        }

        /// <summary>
        /// Retourne les droits de saisie liés aux règlements
        /// </summary>
        /// <param name="modreg">Le mode de règlement</param>
        private void _DroitReglement(ModReg modreg, out CSTRights DroitRc, out CSTRights QuestionRc)
        {
            //Comportement du règlement
            ComportementReglement comp = modreg.ComportementReglement;

            //Par défaut on met le droit à Pas d'accès
            DroitRc = CSTRights.Commun_Pas_Acces;
            QuestionRc = CSTRights.Commun_Pas_Acces;

            // temp receives only the type bits after MasqueTypeReglement, so each case label is
            // compared against the type alone. Flags such as DontRemiseOrange or RechercheBon are
            // tested separately on comp.
            ComportementReglement temp;

            //Test si il y a les flags Vert
            if ((comp & ComportementReglement.Vert) == ComportementReglement.Vert)
            {
                //Préparation des tests
                temp = comp & ComportementReglement.MasqueTypeReglement;

                //Alimentation des droits suivant les infos
                switch (temp)
                {
                    // With the Vert flag there are three outcomes. A mixed percentage is split on
                    // DontRemiseOrange, a code discount gets its own pair, and every other type
                    // falls to the Remise_1 rights.
                    case ComportementReglement.RemisePoucentageMixte:
                        {
                            if ((comp & ComportementReglement.DontRemiseOrange) == ComportementReglement.DontRemiseOrange)
                            {
                                DroitRc = CSTRights.Vente_Question_Reglement_Vert_Pourcentage2_DontOrange;
                                QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Vert_Pourcentage2_DontOrange;
                            }
                            else
                            {
                                DroitRc = CSTRights.Vente_Question_Reglement_Vert_Pourcentage2;
                                QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Vert_Pourcentage2;
                            }
                        }
                        break;
                    // This is the same type as the later RemiseDontRemiseXCode case, but it gets
                    // the Vert variant of the code-discount rights.
                    case ComportementReglement.RemiseDontRemiseXCode:
                        DroitRc = CSTRights.Vente_Question_Reglement_Vert_CodeRemise;
                        QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Vert_CodeRemise;
                        break;
                    default:
                        DroitRc = CSTRights.Vente_Question_Reglement_Remise_1;
                        QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Remise_1;
                        break;
                }

                // Returning here keeps a Vert mode from being reassigned by the general switch
                // below, which maps RemisePoucentageMixte and RemiseDontRemiseXCode to different
                // rights.
                return;
            }

            //Préparation des tests
            temp = comp & ComportementReglement.MasqueTypeReglement;

            //Alimentation des droits suivant les infos
            switch (temp)
            {
                case ComportementReglement.Monnaie2:
                    DroitRc = CSTRights.Vente_Question_Reglement_Monnaie2;
                    QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Monnaie2;
                    break;
                case ComportementReglement.RemiseDefautPourcentage:
                    DroitRc = CSTRights.Vente_Question_Reglement_Remise_Defaut_Pourcentage1;
                    QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Remise_Defaut_Pourcentage1;
                    break;
                case ComportementReglement.RemiseDefaut:
                    DroitRc = CSTRights.Vente_Question_Reglement_Remise_Defaut;
                    QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Remise_Defaut;
                    break;
                case ComportementReglement.RemiseDontRemiseXCode:
                    DroitRc = CSTRights.Vente_Question_Reglement_Remise_CodeRemise;
                    QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Remise_CodeRemise;
                    break;
                case ComportementReglement.RemisePoucentageMixte:
                    {
                        // DontRemiseOrange lies outside the type mask, so it is read from comp
                        // rather than from temp.
                        if ((comp & ComportementReglement.DontRemiseOrange) == ComportementReglement.DontRemiseOrange)
                        {  //64
                            DroitRc = CSTRights.Vente_Question_Reglement_Remise_Pourcentage2_DontOrange;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Remise_Pourcentage2_DontOrange;
                        }
                        else
                        {
                            DroitRc = CSTRights.Vente_Question_Reglement_Remise_Pourcentage2;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Remise_Pourcentage2;
                        }

                        break;
                    }
                case ComportementReglement.Monnaie1:// 1048576
                    DroitRc = CSTRights.Vente_Question_Reglement_Monnaie1;
                    QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Monnaie1;
                    break;
                case ComportementReglement.CreditCadeau:// 134217728
                    DroitRc = CSTRights.Vente_Question_Credit_Cadeau;
                    QuestionRc = CSTRights.Vente_Demande_Question_Credit_Cadeau;
                    break;
                // This label matches only the exact combination of the three type values. A mode
                // whose masked type is CreditCadeau alone takes the case above, and only the full
                // combination maps to the identification-skip rights.
                case ComportementReglement.CreditCadeau | ComportementReglement.Ameli | ComportementReglement.Rp: //402653184
                    DroitRc = CSTRights.Caisse_Autoriser_Sauter_Identification;
                    QuestionRc = CSTRights.Caisse_Autoriser_Sauter_Identification_Question;
                    break;
                case ComportementReglement.RetourBonPourcentage:
                    {
                        // With RechercheBon, the question rights are required while no voucher is
                        // attached or its code is null or empty. Once a voucher with a code is
                        // loaded, the pair becomes Aucun_Droit. Without RechercheBon, the
                        // Pourcentage1 discount rights apply.
                        if ((comp & ComportementReglement.RechercheBon) == ComportementReglement.RechercheBon)
                        {
                            MetierBon MBon = modreg.GetMetierRetourBon();
                            if (MBon == null || MBon.GetBonCode() == null || MBon.GetBonCode() == "")
                            {
                                DroitRc = CSTRights.Vente_Question_Reglement_Retour_Bon;
                                QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Retour_Bon;
                            }
                            else
                            {
                                DroitRc = CSTRights.Aucun_Droit;
                                QuestionRc = CSTRights.Aucun_Droit;
                            }
                        }
                        else
                        {
                            DroitRc = CSTRights.Vente_Question_Reglement_Remise_Pourcentage1;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Remise_Pourcentage1;
                        }

                        break;
                    }
                // Unlike the other voucher cases, RbPourcentage and DMinuteBon choose their rights
                // from RechercheBon alone, without loading the voucher. Without the flag, the _SQL
                // variants are used.
                case ComportementReglement.RbPourcentage:
                    {
                        if ((comp & ComportementReglement.RechercheBon) == ComportementReglement.RechercheBon)
                        {
                            DroitRc = CSTRights.Vente_Question_Reglement_Rb_Pourcentage;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Rb_Pourcentage;
                        }
                        else
                        {
                            DroitRc = CSTRights.Vente_Question_Reglement_Rb_Pourcentage_SQL;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Rb_Pourcentage_SQL;
                        }
                        break;
                    }
                case ComportementReglement.DMinuteBon:
                    {
                        if ((comp & ComportementReglement.RechercheBon) == ComportementReglement.RechercheBon)
                        {
                            DroitRc = CSTRights.Vente_Question_Reglement_Dt_Bon;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Dt_Bon;
                        }
                        else
                        {
                            DroitRc = CSTRights.Vente_Question_Reglement_Dt_Bon_SQL;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Dt_Bon_SQL;
                        }
                        break;
                    }
                // This follows the RetourBonPourcentage pattern with three outcomes: RechercheBon
                // with no voucher code gives the question rights, a loaded code gives Aucun_Droit,
                // and no RechercheBon gives the _SQL rights. DteBonPointE,
                // RemisePoucentageRecuCaisse and BonPourcentage below use the same pattern.
                case ComportementReglement.DMinuteBonPourcentage: //5242880
                    {
                        if ((comp & ComportementReglement.RechercheBon) == ComportementReglement.RechercheBon)
                        {
                            MetierBon MBon = modreg.GetMetierRetourBon();
                            if (MBon == null || MBon.GetBonCode() == null || MBon.GetBonCode() == "")
                            {
                                DroitRc = CSTRights.Vente_Question_Reglement_Dt_Bon_Pourcentage;
                                QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Dt_Bon_Pourcentage;
                            }
                            else
                            {
                                DroitRc = CSTRights.Aucun_Droit;
                                QuestionRc = CSTRights.Aucun_Droit;
                            }
                        }
                        else
                        {
                            DroitRc = CSTRights.Vente_Question_Reglement_Dt_Bon_Pourcentage_SQL;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Dt_Bon_Pourcentage_SQL;
                        }
                        break;
                    }
                case ComportementReglement.DteBonPointE: //4718592
                    {
                        if ((comp & ComportementReglement.RechercheBon) == ComportementReglement.RechercheBon)
                        {
                            MetierBon MBon = modreg.GetMetierRetourBon();
                            if (MBon == null || MBon.GetBonCode() == null || MBon.GetBonCode() == "")
                            {
                                DroitRc = CSTRights.Vente_Question_Reglement_Dt_Bon_PointE_Pourcentage;
                                QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Dt_Bon_PointE_Pourcentage;
                            }
                            else
                            {
                                DroitRc = CSTRights.Aucun_Droit;
                                QuestionRc = CSTRights.Aucun_Droit;
                            }
                        }
                        else
                        {
                            DroitRc = CSTRights.Vente_Question_Reglement_Dt_Bon_PointE_Pourcentage_SQL;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Dt_Bon_PointE_Pourcentage_SQL;
                        }
                        break;
                    }
                case ComportementReglement.RemisePoucentageRecuCaisse: //5767168
                    {
                        if ((comp & ComportementReglement.RechercheBon) == ComportementReglement.RechercheBon)
                        {
                            MetierBon MBon = modreg.GetMetierRetourBon();
                            if (MBon == null || MBon.GetBonCode() == null || MBon.GetBonCode() == "")
                            {
                                DroitRc = CSTRights.Vente_Question_Reglement_Retour_Bon_Pourcentage;
                                QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Retour_Bon_Pourcentage;
                            }
                            else
                            {
                                DroitRc = CSTRights.Aucun_Droit;
                                QuestionRc = CSTRights.Aucun_Droit;
                            }
                        }
                        else
                        {
                            DroitRc = CSTRights.Vente_Question_Reglement_Retour_Bon_Pourcentage_SQL;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Retour_Bon_Pourcentage_SQL;
                        }
                        break;
                    }
                case ComportementReglement.BonPourcentage: //1572864
                    {
                        if ((comp & ComportementReglement.RechercheBon) == ComportementReglement.RechercheBon)
                        {
                            MetierBon MBon = modreg.GetMetierRetourBon();
                            if (MBon == null || MBon.GetBonCode() == null || MBon.GetBonCode() == "")
                            {
                                DroitRc = CSTRights.Vente_Question_Reglement_Bon_Pourcentage;
                                QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Bon_Pourcentage;
                            }
                            else
                            {
                                DroitRc = CSTRights.Aucun_Droit;
                                QuestionRc = CSTRights.Aucun_Droit;
                            }
                        }
                        else
                        {
                            DroitRc = CSTRights.Vente_Question_Reglement_Bon_Pourcentage_SQL;
                            QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Bon_Pourcentage_SQL;
                        }
                        break;
                    }
                // Types not listed above are split by their flags. A per-till discount
                // (RemisePoucentageParCaisse) gets the mixed discount rights, unless SQLRemise is
                // also set, which gives Aucun_Droit. Otherwise a TypeChargeCaisse flag selects the
                // till-charge rights, and anything else gets the generic payment rights.
                default:
                    {
                        if ((comp & ComportementReglement.RemisePoucentageParCaisse) == ComportementReglement.RemisePoucentageParCaisse)
                        {
                            if ((comp & ComportementReglement.SQLRemise) != ComportementReglement.SQLRemise)
                            {
                                DroitRc = CSTRights.Vente_Question_Reglement_Remise_Mixte;
                                QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Remise_Mixte;
                            }
                            else
                            {
                                DroitRc = CSTRights.Aucun_Droit;
                                QuestionRc = CSTRights.Aucun_Droit;
                            }
                        }
                        else
                            if ((comp & ComportementReglement.TypeChargeCaisse) == ComportementReglement.TypeChargeCaisse)
                            {
                                DroitRc = CSTRights.Vente_Question_Reglement_Charge_Caisse;
                                QuestionRc = CSTRights.Vente_Demande_Question_Reglement_Charge_Caisse;
                            }
                            else
                            {
                                DroitRc = CSTRights.Vente_Question_Reglement;
                                QuestionRc = CSTRights.Vente_Demande_Question_Reglement;
                            }
                        break;
                    }
            }
        }

        /// <summary>
        /// Retourne le rendus monnaies pour 
        /// </summary>
        /// <returns>Les rendus monnaies ou 0 si rendu impossible</returns>
        public decimal GetRenduMonnaies()
        {
            // The change is the Rg of the Monnaie2 mode found with the "-" argument. It is
            // reported only when no Monnaie1 mode exists; otherwise, or when no such Monnaie2 mode
            // is found, 0 is returned.
            ModReg MR = RechercherReg(ComportementReglement.Monnaie2, "-");
            if (MR == null || RechercherReg(ComportementReglement.Monnaie1, null) != null)
                return 0;
            return ((ModReg)MR).Rg;
        }

        /// <summary>
        /// Retourne si une remise est effectuée dans les modes de règlements
        /// </summary>
        public bool RechercherRemiseCaisse(bool SansRB)
        {
            // Goes through every mode without stopping early, so the result is true if at least
            // one mode passes either test. A RecuCaisse-type mode counts only when SansRB is set,
            // while a per-till discount without SQLRemise counts in both cases.
            bool tRemise = false;
            foreach (ModReg MR in GetModRegs(true))
            {
                if (SansRB && (MR.ComportementReglement & ComportementReglement.MasqueTypeReglement) == ComportementReglement.RemisePoucentageRecuCaisse)
                    tRemise = true;

                if ((MR.ComportementReglement & ComportementReglement.RemisePoucentageParCaisse) == ComportementReglement.RemisePoucentageParCaisse
                    && (MR.ComportementReglement & ComportementReglement.SQLRemise) != ComportementReglement.SQLRemise)
                    tRemise = true;
            }

            return tRemise;
        }

        /// <summary>
        /// Calcul la somme des remises des modes de règlements via Méthode Decimal
        /// </summary>
        /// <param name="SansLui">Le mode de règlement à ne pas prendre en compte</param>
        public decimal RechercherRemise(ModReg SansLui = null)
        {
            // Sums Rg over every discount mode (per-till flag or RecuCaisse type), skipping the
            // mode equal to SansLui. For example, a 5 per-till discount, a 3 RecuCaisse voucher
            // and a 20 cash payment give 8, or 5 when SansLui is the voucher. A call with no
            // argument or with null resolves to this overload, since null cannot convert to the
            // enum parameter of the other one.
            decimal tMontant = 0;
            foreach (ModReg MR in GetModRegs(true))
            {
                if ((MR.ComportementReglement & ComportementReglement.RemisePoucentageParCaisse) == ComportementReglement.RemisePoucentageParCaisse // ⤇ 4096
                    || (MR.ComportementReglement & ComportementReglement.MasqueTypeReglement) == ComportementReglement.RemisePoucentageRecuCaisse)
                {
                    // Exclusion relies on Equals, which is reference equality unless ModReg
                    // overrides it.
                    if ((SansLui == null) || (MR.Equals(SansLui) == false))
                        tMontant += MR.Rg;
                }
            }
            return tMontant;
        }

        /// <summary>
        /// Uses the same selection and SansLui exclusion as RechercherRemise(ModReg), but leaves
        /// out percentage-based amounts. These are a RecuCaisse mode whose voucher reports
        /// IsPourcentage, and a RemisePoucentageRecu mode that is not TagValide or whose gift info
        /// has a Pourcentage value.
        /// </summary>
        public decimal RechercherRemiseSansRremiseP100(ModReg SansLui = null)
        {
            decimal tMontant = 0;
            foreach (ModReg MR in GetModRegs(true))
            {
                if ((MR.ComportementReglement & ComportementReglement.RemisePoucentageParCaisse) == ComportementReglement.RemisePoucentageParCaisse // ⤇ 4096
                    || (MR.ComportementReglement & ComportementReglement.MasqueTypeReglement) == ComportementReglement.RemisePoucentageRecuCaisse)
                {
                    if ((SansLui == null) || (MR.Equals(SansLui) == false))
                    {
                        if ((MR.ComportementReglement & ComportementReglement.MasqueTypeReglement) == ComportementReglement.RemisePoucentageRecuCaisse)
                        {
                            // A RecuCaisse mode with no voucher stays in the sum.
                            MetierBon MBon = MR.GetMetierRetourBon();
                            if (MBon != null && MBon.IsPourcentage())
                                continue;
                        }

                        // Both parts must hold: an invalid tag or a gift percentage only skips the
                        // mode when its masked type is RemisePoucentageRecu.
                        if ((MR.ComportementReglement & ComportementReglement.MasqueTypeReglement) == ComportementReglement.RemisePoucentageRecu
                            && (MR.TagValide == false || (MR.InfoCadeaux != null && MR.InfoCadeaux.Pourcentage.HasValue)))
                            continue;

                        tMontant += MR.Rg;
                    }
                }
            }
            return tMontant;
        }

        /// <summary>
        /// Retourne les modes de règlement correspondant au critère
        /// </summary>
        public List<ModReg> GetRemises()
        {
            // The test is the same as in RechercherRemise, and GetNotRemises uses its exact
            // negation by De Morgan. Every mode from GetModRegs(true) therefore lands in exactly
            // one of the two lists, keeping its original order.
            List<ModReg> tRetour = new List<ModReg>();

            foreach (ModReg MR in GetModRegs(true))
            {
                if ((MR.ComportementReglement & ComportementReglement.RemisePoucentageParCaisse) == ComportementReglement.RemisePoucentageParCaisse // ⤇ 4096
                    || (MR.ComportementReglement & ComportementReglement.MasqueTypeReglement) == ComportementReglement.RemisePoucentageRecuCaisse)
                {
                    tRetour.Add(MR);
                }
            }
            return tRetour;
        }


        /// <summary>
        /// Retourne les modes de règlement nom correspondant
        /// </summary>
        public List<ModReg> GetNotRemises()
        {
            // Keeps the modes that have neither the per-till flag nor the RecuCaisse type.
            List<ModReg> tRetour = new List<ModReg>();

            foreach (ModReg MR in GetModRegs(true))
            {
                if ((MR.ComportementReglement & ComportementReglement.RemisePoucentageParCaisse) != ComportementReglement.RemisePoucentageParCaisse // ⤇ 4096
                    && (MR.ComportementReglement & ComportementReglement.MasqueTypeReglement) != ComportementReglement.RemisePoucentageRecuCaisse)
                {
                    tRetour.Add(MR);
                }
            }

            return tRetour;
        }

        /// <summary>
        /// Réparti un montant de remise dans les vente en prenant en compte les pourcentage
        /// </summary>
        private void _RepartitionRE(decimal MontantRemise, List<DetVte> Detvtes)
        {
            //Calcul du montant total des vente
            decimal MontantTotalVente = 0;
            // The total is the sum of PVT over the given lines. An empty list or a zero total
            // makes the division below throw DivideByZeroException, because decimal division by
            // zero throws.
            decimal RemiseTemp;

            foreach (DetVte tDv in Detvtes)
            {
                MontantTotalVente += (decimal)tDv.PVT;
            }

            // tPourcent is the discount per unit of price. For example, 10 spread over three lines
            // of PVT 10 gives 0.3333…, so each of the first two lines gets 3.33 at two decimals.
            decimal tPourcent = MontantRemise / MontantTotalVente;
            decimal RestRemise = MontantRemise;

            int NoLigne = 0;
            foreach (DetVte tDv in Detvtes)
            {
                // Every line except the last receives its rounded share, and the last takes
                // whatever is left. The shares therefore always add up to MontantRemise exactly:
                // 10 − 3.33 − 3.33 leaves 3.34 for the third line.
                if (NoLigne < Detvtes.Count - 1)
                {
                    // Math.Round on decimal uses banker's rounding (midpoint to even) at
                    // TailleDecimal decimals.
                    RemiseTemp = System.Math.Round(tDv.PVT * tPourcent, _MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
                    // Shares are added to the existing RemiseRE, so calling this twice on the same
                    // lines accumulates both discounts.
                    tDv.RemiseRE += RemiseTemp;
                    RestRemise -= RemiseTemp;
                }
                else
                    tDv.RemiseRE += RestRemise;
                NoLigne++;
            }
        }


        /// <summary>
        /// Test si le tiroir caisse doit être ouvert suite à ce débit
        /// </summary>
        public bool IsOpenTiroir()
        {
            // The global OpenTiroir option opens the drawer for every sale without looking at the
            // payments.
            if (_ParamsValues.LocalComportement.OptionVente.OpenTiroir)
                return true;

            string[] CodesReglementOpenTiroir = new string[] { };

            // The code list is the option trimmed, lowercased and split on spaces. An empty option
            // leaves the list empty, so only the OpenTiroirES test can then open the drawer.
            if (_ParamsValues.LocalComportement.OptionVente.OpenTiroirListeReglement != "")
                CodesReglementOpenTiroir = _ParamsValues.LocalComportement.OptionVente.OpenTiroirListeReglement.Trim().ToLower().Split(" ".ToCharArray());

            foreach (ModReg MR in GetModRegs(true))
            {
                if (_ParamsValues.LocalComportement.OptionVente.OpenTiroirES)
                {
                    // With OpenTiroirES, a cash mode (type exactly Monnaie2 or Monnaie1) or a mode
                    // having any bit of TypeChargeCaisse opens the drawer.
                    if (MR.TypeReglement == ComportementReglement.Monnaie2 || MR.TypeReglement == ComportementReglement.Monnaie1
                        || (MR.ComportementReglement & ComportementReglement.TypeChargeCaisse) != 0)
                        return true;
                }

                foreach (string Code in CodesReglementOpenTiroir)
                {
                    // The mode's Type_Reg is lowercased and trimmed before comparison, so matching
                    // ignores case. The first mode matching a listed code returns true.
                    if (Code == MR.Type_Reg.ToLower().Trim())
                        return true;
                }
            }

            return false;
        }

        public Vendeur GetVendeur()
        {
            // Returns the _Vendeur field as last set by SetVendeur or by a database load in
            // _GetVendeur; no lookup is done here.
            return _Vendeur;
        }

        public void SetVendeur(ContexteMetier ContexteMetier, long No_Vendeur)
        {
            _Vendeur = _GetVendeur(ContexteMetier, No_Vendeur);
        }

        internal Vendeur _GetVendeur(ContexteMetier ContexteMetier, long No_Vendeur)
        {
            // The dictionary on _MetierJourneeVente is shared for the whole sale day, so a cached
            // seller number is read without a query. Concurrent first calls may both query, and
            // the recheck under the lock keeps only the first result.
            if (!_MetierJourneeVente._DicVendeur.ContainsKey(No_Vendeur))
                ContexteMetier.SQLReader(String.Format("SELECT ru.code_user, ru.nom ,ru.prenom ,v.no_vendeur, ru.no_rev_user FROM vendeur AS v LEFT JOIN rev_user AS ru USING(no_rev_user) WHERE v.no_vendeur = {0}", No_Vendeur), (SQLReaderResult data) =>
                {
                    long NoRevUser = (long)data.DataReader.GetInt64(4);
                    // Columns are read in SELECT order: code_user as Int32, then nom, prenom,
                    // no_vendeur and no_rev_user. Loading also assigns the _Vendeur field as a
                    // side effect, even when this method is called only for a lookup.
                    Vendeur vendeur = _Vendeur = new Vendeur((int)data.DataReader.GetInt32(0), (String)data.DataReader.GetString(1), (String)data.DataReader.GetString(2), (long)data.DataReader.GetInt64(3), (long)data.DataReader.GetInt64(4));

                    lock (_MetierJourneeVente._DicVendeur)
                    {
                        lock (_MetierJourneeVente._DicVendeur)
                        {
                            // Another caller may have added the same number between the first
                            // check and this lock. The recheck stops Add from throwing on a
                            // duplicate key.
                            if (!_MetierJourneeVente._DicVendeur.ContainsKey(No_Vendeur))
                                _MetierJourneeVente._DicVendeur.Add(No_Vendeur, vendeur);
                        }
                    }
                });

            // If the query returned no row, nothing was added and this indexer throws
            // KeyNotFoundException.
            return _MetierJourneeVente._DicVendeur[No_Vendeur];
        }

        public void SetCaissier(ContexteMetier ContexteMetier, long No_Vendeur)
        {
            // SetVendeur must run first because it fills _DicVendeur, which the indexer below
            // needs, and it also sets _Vendeur.
            SetVendeur(ContexteMetier, No_Vendeur);

            // The seller number is stored on the sale record, and the user fields of the cached
            // entry are copied into the rev_caissier table. GetCaissier can then rebuild the
            // seller without a query.
            _LigVte["no_vendeur"] = No_Vendeur;
            TClassTable Caissier = _LigVte.GetTable("rev_caissier");
            Vendeur vue = _MetierJourneeVente._DicVendeur[No_Vendeur];
            Caissier["no_rev_user"] = vue.No_Rev_User;
            Caissier["code_user"] = vue.Code_Vendeur;
            Caissier["nom"] = vue.Nom;
            Caissier["prenom"] = vue.Prenom;
        }

        public Vendeur GetCaissier()
        {
            // Builds a fresh Vendeur from the stored table on each call. The (long) casts unbox,
            // so no_vendeur and no_rev_user must be stored as boxed long values, as SetCaissier
            // does for no_vendeur.
            TClassTable Caissier = _LigVte.GetTable("rev_caissier");
            return new Vendeur(Convert.ToInt32(Caissier["code_user"]), (String)Caissier["nom"], (String)Caissier["prenom"], (long)_LigVte["no_vendeur"], (long)Caissier["no_rev_user"]);
        }

        #region Bons

        /// <summary>
        /// The semaphore is static, so its two slots are shared by every MetierDebit instance.
        /// </summary>
        private static System.Threading.SemaphoreSlim Semaphore = new System.Threading.SemaphoreSlim(2);
        public ListeBons LBons
        {
            get
            {
                // lock(this) guards only the read of the reference; callers receive the same
                // ListeBons object and use it outside the lock.
                lock (this)
                {
                    return _ListeBons;
                }
            }
        }
        static object _lockobjet = new object();
        private static long? _keytlr = null;
        private ListeBons LoadListeBons(ContexteMetier ContexteMetier, List<Int64> No_Membres)
        {
            // Loads the members' vouchers for the sale day's date and currency number. The .Value
            // call requires GetNoMonnaies to return a value.
            return ListeBons.LoadFromMembre(ContexteMetier, No_Membres, _MetierJourneeVente.GetEntVteDateVte(), _MetierJourneeVente.GetNoMonnaies().Value);
        }

        #endregion

        #region Ticket recent

        public List<Recent> ListTicketRecent
        {
            get
            {
                // As with LBons, the lock covers only the read of _ListRecent.
                lock (this)
                {
                    return _ListRecent;
                }
            }
        }

        private List<Recent> LoadTicketRecent(ContexteMetier ContexteMetier, DateTime? datevte, List<Int64> No_Membres)
        {
            var liste = new List<Recent>();
            // Without a sale date, no query runs and an empty list is returned.
            if (datevte.HasValue)
            {
                // The lower bound is datevte minus ParamNBJourTicketAfficher days, so a setting of
                // 7 covers the previous week. Rows are kept where annulation is false or
                // no_ligvteann is null, for cards of the listed members, newest first. Placeholder
                // {2} is the store field list from ChampSqlMagasin.
                ContexteMetier.SQLReader(String.Format("SELECT date_vte, no_ligvte, {2} FROM carte as c LEFT JOIN ligvte as l USING(no_carte) LEFT JOIN entvte AS e USING(no_entvte) LEFT JOIN magasin as m USING(no_magasin) WHERE (l.annulation = false or no_ligvteann is null) and e.date_vte >= '{0}'and c.no_membre IN({1}) order by date_vte desc", StringSQL.FormatSQLDate(datevte.Value.AddDays(-ContexteMetier.UserParams.GetInt32("ParamNBJourTicketAfficher"))), StringSQL.GenerationIN(No_Membres), ProcedureFormatage.ChampSqlMagasin("m")), (SQLReaderResult data) =>
                {
                    var u = new Recent();
                    u.DateVte = data.DataReader.GetDateTime(0);
                    u.no_ligvte = data.DataReader.GetInt64(1);
                    var m = new List<object>();
                    // Store columns start at index 2, and their count must equal
                    // NbSqlField_Magasin to match the field list that ChampSqlMagasin put in the
                    // query.
                    for (var x = 2; x < 2 + ProcedureFormatage.NbSqlField_Magasin; x++)
                        m.Add(data.DataReader.GetValue(x));
                    u.Magasin = ProcedureFormatage.PMagasin(ContexteMetier.UserParams, null, m.ToArray());
                    liste.Add(u);
                });
            }
            return liste;
        }

        #endregion

        #region En comptes

        public EnComptes Comptes
        {
            get
            {
                lock (this)
                {
                    return _EnComptes;
                }
            }
        }
        private EnComptes LoadEnComptes(ContexteMetier ContexteMetier, List<Int64> No_Membres)
        {
            // Loads the members' account entries for the sale day's date.
            return EnComptes.LoadFromMembre(ContexteMetier, No_Membres, _MetierJourneeVente.GetEntVteDateVte());
        }



        #endregion

        #region Ticket


        [System.ComponentModel.Description("Ticket de vente")]
        public partial class Ticket
        {
            /// <summary>
            /// Export uses these internal fields for its follow-up queries: _No_Ligvte selects
            /// detail and payment rows, and _No_Membre loads the client.
            /// </summary>
            internal long? _No_Membre;
            internal long _No_Ligvte;
            [System.ComponentModel.Description("Code de magasin de la vente")]
            public int? CodeMagasin;
            [System.ComponentModel.Description("Date de valeur de la vente")]
            public DateTime? DateValeur;
            [System.ComponentModel.Description("Numéro de caisse")]
            public int? Caisse;
            [System.ComponentModel.Description("Tag du Méta-Central")]
            public string TagMeta;
            [System.ComponentModel.Description("Heure de saisie")]
            public DateTime? Heure;
            [System.ComponentModel.Description("Decription total du client")]
            public MetierClient.Client Client;
            [System.ComponentModel.Description("Annulation")]
            public bool Annulation;
            [System.ComponentModel.Description("Lien d'annulation entre les débits")]
            public string TagMetaLienAnnulation;
            [System.ComponentModel.Description("Lien de modifications entre les débits")]
            public string TagMetaLienModification;

            /// <summary>
            /// Pages through sales whose keytlr is above the starting key, 100 at a time in
            /// ascending key order. For each sale it loads the lines, payments and, optionally, the
            /// client, then hands every ticket with content to action.
            /// </summary>
            public static void Export(ContexteMetier ContexteMetier, MetaCentral.EtatServeur EtatServeur, System.Action<Ticket> action)
            {
                #region Préparations

                // Fails early with ArgumentException when no store is configured, since the store
                // list feeds the IN filter of the query.
                if (EtatServeur.MetaComportement.Magasins == null || EtatServeur.MetaComportement.Magasins.Count == 0)
                    throw new System.ArgumentException("Aucun magasin de paramétré");

                // The starting key comes from MetaCentral for the sale tag and licence, and only
                // rows with a later key are exported.
                Int64 keytlr = MetaCentral.GetKeytlr(EtatServeur.TagVente, MetaCentral.GetLicenceID(ContexteMetier));

                #endregion

                ContexteMetier.Logs.Info("Exportation des ventes");

                var tickets = new List<Ticket>();

                // Each pass reuses the list, and the loop ends on the first pass that reads no
                // row.
                do
                {
                    tickets.Clear();
                    // keytlr is formatted into the query on each pass, and the reader overwrites
                    // it with every row's key. Because rows come sorted by keytlr, it ends at the
                    // batch maximum: a start of 500 reading keys up to 600 makes the next pass ask
                    // for keytlr > 600. The client prefix has its quotes doubled before going into
                    // the string literal.
                    ContexteMetier.SQLReader(String.Format(@"
SELECT l.keytlr, e.date_vte, m.code_magasin, e.caisse, l.no_ligvte, heure,
(SELECT ARRAY_ACCUM(cle) FROM cachemembre as cm LEFT JOIN carte as ca USING(no_membre) WHERE ca.no_carte = l.no_carte and cm.prefix = '{2}'), no_membre, annulation, (SELECT l1.keytlr FROM ligvte as l1 WHERE l1.no_ligvte = l.no_ligvteann ), (SELECT l1.keytlr FROM ligvte as l1 WHERE l1.no_ligvte = l.no_ligvtemodif) 
FROM ligvte as l
LEFT JOIN carte as C USING(no_carte)
LEFT JOIN entvte as e USING(no_entvte)
LEFT JOIN magasin as m USING(no_magasin)
WHERE l.keytlr > {0} and m.code_magasin IN({1}) 
ORDER BY l.keytlr limit 100", keytlr, StringSQL.GenerationIN(EtatServeur.MetaComportement.Magasins), (EtatServeur.MetaComportement.PrefixClient ?? "").Replace("'", "''")), (data) =>
{
    var t = new Ticket();

    var _x = 0;
    keytlr = data.DataReader.GetInt64(_x++);
    t.DateValeur = data.DataReader.GetDateTime(_x++);
    t.CodeMagasin = data.DataReader.GetInt32(_x++);
    t.Caisse = data.DataReader.GetInt32(_x++);
    t._No_Ligvte = data.DataReader.GetInt64(_x++);
    t.Heure = data.DataReader.GetDateTime(_x++);
    // TagMeta is built from this row's key, just read into keytlr, together with AppelLicenceID.
    t.TagMeta = MetaCentral.GetTagKeyTlr(keytlr, EtatServeur.AppelLicenceID);
    // The key array from ARRAY_ACCUM is kept only when it is a non-empty string array whose first
    // entry passes TagExiste; otherwise Cles is left untouched.
    var cles = data.DataReader.GetValue(_x++) as string[];
    if (cles != null && cles.Length != 0 && MetaCentral.TagExiste(cles[0]))
        t.Cles.AddRange(cles);
    // Each nullable column follows the same pattern: the index advances inside the IsDBNull test,
    // so the value is read at _x - 1. A null leaves the field at its default.
    if (!data.DataReader.IsDBNull(_x++))
        t._No_Membre = data.DataReader.GetInt64(_x - 1);
    if (!data.DataReader.IsDBNull(_x++))
        t.Annulation = data.DataReader.GetBoolean(_x - 1);
    if (!data.DataReader.IsDBNull(_x++))
        t.TagMetaLienAnnulation = MetaCentral.GetTagKeyTlr(data.DataReader.GetInt64(_x - 1), EtatServeur.AppelLicenceID);
    if (!data.DataReader.IsDBNull(_x++))
        t.TagMetaLienModification = MetaCentral.GetTagKeyTlr(data.DataReader.GetInt64(_x - 1), EtatServeur.AppelLicenceID);

    tickets.Add(t);
});

                    ContexteMetier.Logs.Info("Exportation des ventes : " + tickets.Count);

                    // Detail and payment queries run only after the batch reader has finished,
                    // with one pair of queries per ticket.
                    foreach (var t in tickets)
                    {
                        // Lines with zero quantity are skipped. The barcode is the highest type-1
                        // code for the article's critmod and libtaille, or the line's own code
                        // when there is none, and rows keep no_detvte order.
                        ContexteMetier.SQLReader(String.Format(@"
SELECT COALESCE((SELECT MAX(c.code) FROM code as c LEFT JOIN critcode as cc USING(no_code) WHERE cc.no_critmod = a.no_critmod and cc.no_libtaille = a.no_libtaille and type = 1 ), d.code), qt_vte, pvt, taxe1, cl.t_coderef
FROM detvte as d
LEFT JOIN article AS a USING(no_article)
LEFT JOIN classification as cl USING(no_classification)
WHERE d.no_ligvte = {0} and qt_vte != 0
ORDER BY no_detvte", t._No_Ligvte), (data) =>
{
    var d = new Detail();
    var _x = 0;
    d.CodeBarre = data.DataReader.GetString(_x++);
    d.Qte = data.DataReader.GetInt32(_x++);
    d.PVT = data.DataReader.GetDecimal(_x++);
    d.Taxe = data.DataReader.GetDecimal(_x++);
    d.Classification = data.DataReader.GetString(_x++);

    t.Details.Add(d);
});
                        // Payment rows keep no_modreg order. The date, foreign amount, currency
                        // name and voucher code are optional and stay unset when null.
                        ContexteMetier.SQLReader(String.Format(@"
SELECT type_reg, rg, date_dif, valeurdevise, mon.nom, co.code
FROM modreg as mo
LEFT JOIN monnaies as mon USING(no_monnaies)
LEFT JOIN reglement USING(no_reglement)
LEFT JOIN bon AS b USING(no_bon)
LEFT JOIN code AS co USING(no_code)
WHERE mo.no_ligvte = {0} 
ORDER BY mo.no_modreg", t._No_Ligvte), (data) =>
{
    var r = new Reglement();

    var _x = 0;
    r.Type = data.DataReader.GetString(_x++);
    r.Rg = data.DataReader.GetDecimal(_x++);
    if (!data.DataReader.IsDBNull(_x++))
        r.DateValeur = data.DataReader.GetDateTime(_x - 1);
    if (!data.DataReader.IsDBNull(_x++))
        r.RgDevise = data.DataReader.GetDecimal(_x - 1);
    if (!data.DataReader.IsDBNull(_x++))
        r.Devise = data.DataReader.GetString(_x - 1);
    if (!data.DataReader.IsDBNull(_x++))
        r.CodeBarre = data.DataReader.GetString(_x - 1);
    t.Reglements.Add(r);
});

                        // The client is loaded only when the sale has a member and GestionClient
                        // is enabled.
                        if (t._No_Membre.HasValue && EtatServeur.MetaComportement.GestionClient)
                            t.Client = MetierClient.Client.GetClient(ContexteMetier, EtatServeur.MetaComportement, null, t._No_Membre);
                    }

                    // Tickets with neither lines nor payments are not passed to action, but their
                    // keys have already advanced keytlr, so the next pass does not return them.
                    foreach (var t in tickets)
                        if (t.Details.Count > 0 || t.Reglements.Count > 0)
                            action(t);

                } while (tickets.Count > 0);

            ContexteMetier.Logs.Info("Exportation des ventes terminées");
        }



        }
        #endregion
    }
}
