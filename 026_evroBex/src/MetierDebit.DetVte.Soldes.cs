/*
 * Extends the sale-line class DetVte with discounted-price calculation, flag bits, gift-point
 * sales, prepaid-card handling, line removal and reclassification, and declares how the ligvte,
 * detvte, modreg and related tables nest and which defaults they read with. Every DetVte value
 * lives in the `_DetVte` row under a column name, so properties read and write that row directly.
 * Price and status changes go through the PVS setter, which rewrites the line total and calls
 * `CalCulSurModification`. The SetSolde methods then call `MetierDebit.ValidePromo` so promotions
 * are re-evaluated afterwards. Store-wide settings such as decimal size, sale date and card
 * parameters are read from `MetierDebit._MetierJourneeVente` and `_ParamsValues`.
 */
using System;
using System.Collections.Generic;
using torbeZo;
using DalvaFen;
using RepGestionBase;
using RepMetier;
using Parametre;


namespace evroBex
{
    public partial class MetierDebit : CMetier
    {
        #region DetVte

        public partial class DetVte : MetierData
        {
            /// <summary>
            /// Prix unitaire Soldé . 
            /// </summary>
            public decimal PVSD
            {
                // Converts the entered line total `PVTSaisie` with the `MonnaiesSDMagasin`
                // converter, passing the store currency and the configured decimal size. It
                // returns 0 when no such converter is set.
                get
                {
                    decimal result = 0;

                    if (MetierDebit._MetierJourneeVente.MonnaiesSDMagasin != null)
                    {
                        result = MetierDebit._MetierJourneeVente.MonnaiesSDMagasin.ToConvert(PVTSaisie, MetierDebit._MetierJourneeVente.MonnaiesMagasin, MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                    }
                    return result;
                }
            }

            /// <summary>
            /// Pourcentage de solde saisi ou calculé par le poste .
            /// P100 = 1-(PVTsaisie / (PVUSaisie * Qté))
            /// </summary>
            public decimal P100Solde
            {
                get
                {
                    // Derives the discount rate from totals rather than storing it. For example,
                    // PVUSaisie 20, quantity 2 and PVTSaisie 30 give 1 - 30/40 = 0.25. Math.Abs
                    // makes a negative-quantity line with negative total give the same rate. A
                    // zero undiscounted total returns 0 instead of dividing by zero.
                    if (_RoundTruncate(PVUSaisie * QT_Vte) != decimal.Zero)
                    {
                        return decimal.One - Math.Abs(PVTSaisie / _RoundTruncate(PVUSaisie * QT_Vte));

                    }
                    else
                    {
                        return decimal.Zero;

                    }
                }
            }

            /// <summary>
            /// Vrai si le PVT calculé est différent du PVT saisi (soldé ou remisé)
            /// </summary>
            public bool IsSoldeOrPromo
            {
                get
                {
                    // Stores priced without tax compare the rounded unit HT price times quantity
                    // with the stored `pvtht`. Other stores compare PV times quantity with PVT.
                    // Both sides are absolute, so a return line compares by magnitude. For
                    // example, PV 10 × 3 = 30 against PVT 24 gives true, while an equal or higher
                    // total gives false.
                    if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                    {
                        return Math.Abs(_RoundTruncate(PvUHT * QT_Vte)) > Math.Abs((decimal)_DetVte["pvtht"]);

                    }
                    else
                    {
                        return Math.Abs(_RoundTruncate(PV * QT_Vte)) > Math.Abs(PVT);

                    }

                }
            }

            /// <summary>
            /// total de la ligne soldé
            /// </summary>
            public decimal PVHS
            {
                get
                {
                    // Undiscounted line total built from the entered unit price, rounded by
                    // `_RoundTruncate`, so it can differ from the discounted PVT.
                    return _RoundTruncate(QT_Vte * PVUSaisie);
                }

            }

            /// <summary>
            /// total de la ligne
            /// </summary>
            public decimal PVS
            {
                get
                {
                    // While `pvs` is null, no discounted price has been set, and the getter falls
                    // back to the list unit price (`pvuht` in HT stores, `pv` otherwise). An
                    // untouched line therefore reads as full price.
                    if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                    {
                        return (_DetVte["pvs"] == null) ? (decimal)_DetVte["pvuht"] : (decimal)_DetVte["pvs"];
                    }
                    else
                    {
                        return (_DetVte["pvs"] == null) ? (decimal)_DetVte["pv"] : (decimal)_DetVte["pvs"];

                    }
                }
                set
                {
                    // Acting only on a real change avoids a needless total rewrite and
                    // `CalCulSurModification` call when the same price is assigned again.
                    if (PVS != value)
                    {
                        // The price is stored as an absolute value, so the reads of PVS below see
                        // the positive value even when a negative one was assigned.
                        _DetVte["pvs"] = System.Math.Abs(value);

                        if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                        {
                            // Recomputes the stored line total from the new unit price. If the
                            // price is back at list price, the status drops back to a plain sale.
                            // For example, PVS 7.5 × quantity 4 gives `pvtht` 30.
                            _DetVte["pvtht"] = _RoundTruncate(PVS * QT_Vte);
                            if (PvUHT == PVS)
                            {
                                Statut = StatutVte.Vente;
                            }
                        }
                        else
                        {
                            // Same rewrite for TTC stores, using `pvt` and PV instead of `pvtht`
                            // and PvUHT.
                            _DetVte["pvt"] = _RoundTruncate(PVS * QT_Vte);
                            if (PV == PVS)
                            {
                                Statut = StatutVte.Vente;
                            }
                        }
                        // Recalculation runs last so it sees the new unit price, total and status
                        // together.
                        CalCulSurModification(true);
                    }
                }
            }

            /// <summary>
            /// Applies rate P100 to Pv. The rate is first made absolute and capped at 1, so 150%
            /// gives a price of 0 and a zero rate returns Pv unchanged. Pv is formatted with the
            /// store's decimal size and parsed back. If that changes it, Pv carries more decimals
            /// than the store uses, and the result is plain-rounded to 4 places; for example,
            /// 10.005 at 0.5 gives 5.0025. Otherwise the result goes through the sale-rounding rule
            /// from `GetArrondiSolde`.
            /// </summary>
            public decimal GetCalculSolde(decimal Pv, decimal P100)
            {
                P100 = Math.Abs(P100);

                if (P100 > 1)
                    P100 = 1;

                if (P100 != 0)
                {
                    if (Convert.ToDecimal(Pv.ToString("n" + MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal))
                        != Pv)
                    {

                        return Math.Round((Pv * (1 - P100)), 4);

                    }
                    else
                    {
                        return MetierDebit._MetierJourneeVente.GetArrondiSolde().Round(Pv * (1 - P100), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                    }
                }
                else
                {
                    return Pv;
                }
            }

            /// <summary>
            /// The discounted price is always computed from the entered unit price, so repeated
            /// calls do not compound discounts. PVS is set before the status, so its setter's reset
            /// to Vente is overridden here. With the default Vente request and a non-zero rate,
            /// `GetAutoStatut` picks the status. An explicit status applies only when the rate is
            /// non-zero, and a zero rate always restores Vente. `ValidePromo(false)` runs last,
            /// against the final price and status.
            /// </summary>
            public void SetSolde(decimal P100, StatutVte StatutVte = StatutVte.Vente)
            {
                PVS = GetCalculSolde(PVUSaisie, P100);
                if (StatutVte == StatutVte.Vente)
                {
                    if (P100 != 0)
                    {
                        Statut = GetAutoStatut();
                    }
                    else
                    {
                        Statut = StatutVte.Vente;
                    }
                }
                else
                {
                    if (P100 != 0)
                    {
                        Statut = StatutVte;
                    }
                    else
                    {
                        Statut = StatutVte.Vente;
                    }
                }
                MetierDebit.ValidePromo(false);
            }


            /// <summary>
            /// Gift-point sale flag stored as bit value 2 of `flag`.
            /// </summary>
            public bool VenteEnPoint
            {
                get { return ((int)_DetVte["flag"] & 2) == 2; }
                set
                {
                    if (VenteEnPoint != value)
                    {
                        // Clears bit 2 with the mask, which also clears the sign bit, then adds 2
                        // when turning it on. For example, flag 7 set to false gives 7 & ~2 = 5.
                        _DetVte["flag"] = ((int)_DetVte["flag"] & (int.MaxValue & ~2)) + (value ? 2 : 0);
                        // Turning the flag on converts the line to a points sale. Points are the
                        // rounded-up unit price times quantity, the entered total becomes 0, and
                        // the status becomes EnPoint. A new InfoCadeaux records the points and the
                        // article code. Turning it off only clears the bit and leaves points,
                        // price and status as they are.
                        if (VenteEnPoint)
                        {
                            PointCadeaux = _CalculPoint(PVUSaisie) * QT_Vte;
                            PVTSaisie = 0;
                            Statut = StatutVte.EnPoint;
                            InfoCadeaux = new MetierCarteClient.InfoCadeaux();
                            InfoCadeaux.Point = PointCadeaux;
                            InfoCadeaux.code_barre = Code;
                        }
                    }
                }
            }

            /// <summary>
            /// Separate flag at bit value 4 of `flag`, updated with the same clear-then-add mask as
            /// VenteEnPoint, with no other side effects.
            /// </summary>
            public bool VenteDorrilix
            {
                get { return ((int)_DetVte["flag"] & 4) == 4; }
                set
                {
                    if (VenteDorrilix != value)
                    {
                        _DetVte["flag"] = ((int)_DetVte["flag"] & (int.MaxValue & ~4)) + (value ? 4 : 0);
                    }
                }
            }

            /// <summary>
            /// Gift details kept in the row; `CalculInfoVte` serialises them into `infovte`.
            /// </summary>
            public MetierCarteClient.InfoCadeaux InfoCadeaux
            {
                get { return (MetierCarteClient.InfoCadeaux)_DetVte["infocadeaux"]; }
                internal set { _DetVte["infocadeaux"] = value; }
            }

            /// <summary>
            /// Return details kept in the row; `CalculInfoVte` serialises them alongside
            /// InfoCadeaux.
            /// </summary>
            public piu_GestionStock.QueVeuxTu.RetourDorrilix RetourDorrilix
            {
                get { return (piu_GestionStock.QueVeuxTu.RetourDorrilix)_DetVte["retourdorrilix"]; }
                internal set { _DetVte["retourdorrilix"] = value; }
            }

            public int PointCadeaux
            {
                get { return (int)_DetVte["pointcadeaux"]; }
                set { _DetVte["pointcadeaux"] = value; }
            }

            /// <summary>
            /// Rounds a price up to whole points: 12 gives 12, and 12.3 truncates to 12 then adds 1
            /// to give 13.
            /// </summary>
            private int _CalculPoint(decimal Pv)
            {
                if ((int)System.Math.Truncate(Pv) == Pv)
                {
                    return (int)Pv;
                }
                else
                {
                    return (int)System.Math.Truncate(Pv) + 1;
                }
            }

            /// <summary>
            /// `facteur` is a whole percentage, so 25 becomes a rate of 0.25. For every action
            /// except F16, 0 restores the entered unit price through PVS alone, without any status
            /// change or `ValidePromo` call. F11 lets the status be chosen automatically. F12 and
            /// F3 force Promotion, F5 forces Solde, and F6 and F4 force EnPoint. Actions not listed
            /// leave the line untouched.
            /// </summary>
            public void SetSolde(int facteur, piu_GestionStock.QueVeuxTu.TAction Action)
            {
                decimal P100 = 0;

                switch (Action)
                {
                    case piu_GestionStock.QueVeuxTu.TAction.F11:
                        if (facteur == 0) PVS = PVUSaisie;
                        else
                        {
                            P100 = (decimal)facteur / 100;
                            SetSolde(P100);
                        }
                        break;

                    case piu_GestionStock.QueVeuxTu.TAction.F12:
                        if (facteur == 0) PVS = PVUSaisie;
                        else
                        {
                            P100 = (decimal)facteur / 100;
                            SetSolde(P100, StatutVte.Promotion);
                        }
                        break;

                    // With F16, 0 toggles the defect mark without changing the price. A non-zero
                    // factor applies a Promotion discount and always sets the line as defective.
                    case piu_GestionStock.QueVeuxTu.TAction.F16:
                        if (facteur == 0)
                            Defectueux = !Defectueux;
                        else
                        {
                            P100 = (decimal)facteur / 100;
                            SetSolde(P100, StatutVte.Promotion);
                            Defectueux = true;
                        }
                        break;

                    case piu_GestionStock.QueVeuxTu.TAction.F5:
                        if (facteur == 0) PVS = PVUSaisie;
                        else
                        {
                            P100 = (decimal)facteur / 100;
                            SetSolde(P100, StatutVte.Solde);
                        }
                        break;

                    case piu_GestionStock.QueVeuxTu.TAction.F6:
                        if (facteur == 0) PVS = PVUSaisie;
                        else
                        {
                            P100 = (decimal)facteur / 100;
                            SetSolde(P100, StatutVte.EnPoint);
                        }
                        break;

                    case piu_GestionStock.QueVeuxTu.TAction.F3:
                        if (facteur == 0) PVS = PVUSaisie;
                        else
                        {
                            P100 = (decimal)facteur / 100;
                            SetSolde(P100, StatutVte.Promotion);
                        }
                        break;

                    case piu_GestionStock.QueVeuxTu.TAction.F4:
                        if (facteur == 0) PVS = PVUSaisie;
                        else
                        {
                            P100 = (decimal)facteur / 100;
                            SetSolde(P100, StatutVte.EnPoint);
                        }
                        break;
                }
            }


            /// <summary>
            /// A remembered previous status other than Vente takes priority. A plain sale becomes
            /// Solde when the sale date lies between the configured start and end dates, both
            /// inclusive and compared by their date part, and Promotion otherwise. Any other
            /// current status is kept.
            /// </summary>
            private StatutVte GetAutoStatut()
            {
                if (_OldStatutVte != StatutVte.Vente)
                    return _OldStatutVte;

                if (Statut == StatutVte.Vente)
                {
                    if (MetierDebit._ParamsValues.GetDateTime("ParamDateSoleDebut").Date <= MetierDebit._MetierJourneeVente.GetEntVteDateVte() &&
                        MetierDebit._ParamsValues.GetDateTime("ParamDateSoleFin").Date >= MetierDebit._MetierJourneeVente.GetEntVteDateVte())
                    {
                        return StatutVte.Solde;
                    }
                    else
                    {
                        return StatutVte.Promotion;
                    }
                }
                else
                {
                    return Statut;
                }
            }

            /// <summary>
            /// True when a prepaid-card payment has been attached to this line by
            /// `CPCarteInitModReg`.
            /// </summary>
            public bool IsDonneeCarteInterne
            {
                get
                {
                    return (DonneeCartePrePayer != null);
                }
            }

            /// <summary>
            /// Links the line to its prepaid card and payment entry; `Remove` uses it to delete
            /// that payment.
            /// </summary>
            public MetierDebit.DonneeCartePrePayer DonneeCartePrePayer
            {
                get { return (MetierDebit.DonneeCartePrePayer)_DetVte["donneecarteprepayer"]; }
                internal set
                {
                    _DetVte["donneecarteprepayer"] = value;
                }
            }
            /// <summary>
            /// A null card number delegates to `GetCPCarte`, which builds a new card. Otherwise the
            /// existing card is loaded, and it is wired to this line only when the line's criterion
            /// number is configured as a prepaid card for the current store. In other cases null is
            /// returned. `.Value` throws when the line has no criterion number.
            /// </summary>
            public MetierCPCarte CreateOrLoadCPCarte(ContexteMetier ContexteMetier, long? No_Cp_Carte)
            {
                if (No_Cp_Carte == null) return this.GetCPCarte();

                MetierCPCarte mcpc = MetierCPCarte.LoadFromCPCarte(ContexteMetier, (long)No_Cp_Carte);
                var noc = this.GetNoCritMod().Value;
                if (MetierDebit.MetierJourneeVente._DicCritModParam.ContainsKey(noc) &&
                    MetierDebit.MetierJourneeVente._DicCritModParam[noc].IsMagasin(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin()))
                {
                    return CPCarteInitModReg(mcpc);
                }

                return null;
            }
            /// <summary>
            /// Locked on the line so concurrent calls cannot each attach a card and payment. A card
            /// already attached is returned as is, so repeated calls never add a second payment
            /// entry. A new card is created only for positive-quantity article lines whose
            /// criterion number is configured and enabled for the store.
            /// </summary>
            public MetierCPCarte GetCPCarte()
            {
                lock (this)
                {
                    if (DonneeCartePrePayer != null) return DonneeCartePrePayer.MetierCPCarte;

                    if (QT_Vte > 0 && IsArticle())
                    {
                        var noc = this.GetNoCritMod().Value;
                        if (MetierDebit.MetierJourneeVente._DicCritModParam.ContainsKey(noc) &&
                            MetierDebit.MetierJourneeVente._DicCritModParam[noc].IsMagasin(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin()))
                        {
                            MetierCPCarte mcpc = new MetierCPCarte();
                            mcpc.SetMetierCPParam(MetierDebit.MetierJourneeVente._DicCritModParam[noc]);
                            // The card value is read from the entered unit price here, before
                            // `CPCarteInitModReg` sets that price to 0.
                            mcpc.SetCPCarteValeur(PVUSaisie);
                            mcpc.SetCPCarteDateEmit(MetierDebit.MetierJourneeVente.GetEntVteDateVte());
                            if (MetierDebit.IsMembre())
                                mcpc.SetCPCarteNoMembre(MetierDebit.MetierCarteClient.GetCarteClientNoMembre());

                            // Everything else returns null, including non-articles, zero or
                            // negative quantities and unconfigured criteria.
                            return CPCarteInitModReg(mcpc);
                        }
                    }

                    return null;
                }
            }

            /// <summary>
            /// Sets the start date to the sale date and zeroes the line's entered prices, so the
            /// card's value is not counted as article revenue. It adds an "rpp" payment entry
            /// carrying the card, with a negative amount equal to the card value; a card worth 50
            /// gives rg -50. It then cross-links the payment row to this line and the card row to
            /// the payment.
            /// </summary>
            private MetierCPCarte CPCarteInitModReg(MetierCPCarte metiercpcarte)
            {
                metiercpcarte.SetCPCarteDateDepart(MetierDebit.MetierJourneeVente.GetEntVteDateVte());
                PVUSaisie = 0;
                PVTSaisie = 0;

                MetierDebit.ModReg mdr = MetierDebit.AddModReg("rpp");
                mdr.MetierCPCarte = metiercpcarte;

                DonneeCartePrePayer = new DonneeCartePrePayer(metiercpcarte, mdr);
                mdr.Rg = -metiercpcarte.GetCPCarteValeur();

                mdr._ModReg["detvte"] = this;
                metiercpcarte._CPCarte["modreg"] = mdr;
                return metiercpcarte;
            }

            /// <summary>
            /// Returns a three-way answer. 1 means a prepaid-card criterion enabled in this store.
            /// 0 means configured, but not for this store. -1 means not a card: a non-article, a
            /// zero or negative quantity, or an unknown criterion.
            /// </summary>
            public int IsCPCarte()
            {
                lock (this)
                {
                    if (QT_Vte > 0 && IsArticle())
                    {
                        var noc = this.GetNoCritMod().Value;
                        if (MetierDebit.MetierJourneeVente._DicCritModParam.ContainsKey(noc))
                        {
                            if (MetierDebit.MetierJourneeVente._DicCritModParam[noc].IsMagasin(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin())) return 1;
                            return 0;
                        }
                    }

                    return -1;
                }
            }

            /// <summary>
            /// Like `IsCPCarte`, but for client-card criteria, and quantity does not gate the
            /// check. `niveau` is set to 1, 2 or 3 according to which option-card slot holds the
            /// criterion. It stays -1 when no slot matches, and becomes 0 for a zero or negative
            /// quantity. The return value is 1 when enabled in the store, 0 when configured
            /// elsewhere, and -1 otherwise.
            /// </summary>
            public int IsAchatCarte(ref int niveau)
            {
                lock (this)
                {
                    niveau = -1;

                    if (IsArticle())
                    {
                        var noc = this.GetNoCritMod().Value;
                        if (MetierDebit.MetierJourneeVente._DicCritModTypeCarteClient.ContainsKey(noc))
                        {
                            if (MetierDebit.MetierJourneeVente._DicCritModTypeCarteClient[noc].IsMagasin(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin()))
                            {
                                var occ = MetierDebit.MetierJourneeVente._DicCritModTypeCarteClient[noc].GetOptionCarte();
                                if (occ.NoCritmod1 == noc) niveau = 1;
                                else if (occ.NoCritmod2 == noc) niveau = 2;
                                else if (occ.NoCritmod3 == noc) niveau = 3;

                                if (QT_Vte <= 0)
                                    niveau = 0;

                                return 1;
                            }
                            return 0;
                        }
                    }

                    return -1;
                }

            }

            /// <summary>
            /// A missing `issoldeauto` value counts as false.
            /// </summary>
            public bool IsSoldeAuto
            {
                get
                {
                    return _DetVte["issoldeauto"] != null && (bool)_DetVte["issoldeauto"];
                }
            }

            /// <summary>
            /// A missing automatic sale price reads as 0.
            /// </summary>
            public decimal PvSoldeAuto
            {
                get
                {
                    if (_DetVte["pvsauto"] == null)
                        return 0;
                    else
                        return (decimal)_DetVte["pvsauto"];
                }
            }

            /// <summary>
            /// The attached prepaid payment row is removed first so no negative payment remains
            /// without its line. The audit entry is written while the line row is still in place,
            /// so its description can be formatted. The line row is removed next, then any linked
            /// lines. Promotions and loyalty are recomputed last, over the remaining lines.
            /// </summary>
            public void Remove()
            {
                if (DonneeCartePrePayer != null && DonneeCartePrePayer.ModReg != null)
                    MetierDebit._LigVte.GetTables("modreg").Remove(DonneeCartePrePayer.ModReg._ModReg);

                this.MetierDebit.Logs.NF525.Audit323_AnnulationArticle(this.MetierDebit.InfoVente().ToString(), "Suppression de : " + this._FormatDescriptif(true, null));

                MetierDebit._LigVte.GetTables("detvte").Remove(_DetVte);

                if (_DetVte["ligvtelien"] != null)
                    MetierDebit.RemouveNoDetVteLien((long)_DetVte["ligvtelien"]);

                MetierDebit.ValidePromo();
                MetierDebit.AddFidelite();
            }
            /// <summary>
            /// Changing quantity can change which promotions apply, so they are re-validated right
            /// after.
            /// </summary>
            public void SetFacteur(int Qte)
            {
                QT_Vte = Qte;
                MetierDebit.ValidePromo();
            }
            /// <summary>
            /// Indique si le DetVte est un service 
            /// </summary>
            public bool IsService()
            {
                // Only criterion lines with positive quantity can be services, and only when a
                // ticket-service manager exists; in all other cases the result is false.
                if (IsCritMod && QT_Vte > 0 && MetierDebit._MetierJourneeVente._MetierTicketServiceGestionVente != null)
                    return MetierDebit._MetierJourneeVente._MetierTicketServiceGestionVente.IsService(this.GetNoCritMod().Value);
                else
                    return false;

            }
            /// <summary>
            /// Retourne le MetierTicketServiceGestion pour que l'utilisateur puisse mettre a jour des informations pour le ticketservice
            /// utilisé pour le resto pour fixer un numéro de table
            /// </summary>
            /// <returns></returns>
            public ralrifen_GestionStock.Metier.Vente.MetierTicketService GetMetierTicketService()
            {
                // Relies on the ticket-service manager being set and on the line having a
                // criterion number, which are the conditions `IsService` checks.
                return MetierDebit._MetierJourneeVente._MetierTicketServiceGestionVente.GetMetierTicketService(this.GetNoCritMod().Value);
            }

            internal void CalculInfoVte()
            {
                // Serialises gift and return details together as XML into `infovte`. When neither
                // is present the column becomes null, so stale data is not kept.
                if (this.InfoCadeaux != null || this.RetourDorrilix != null)
                {
                    InfoVte infoVte = new InfoVte();
                    infoVte.InfoCadeaux = InfoCadeaux;
                    infoVte.RetourDorrilix = RetourDorrilix;
                    _DetVte["infovte"] = infoVte.ToXml();
                }
                else
                {
                    _DetVte["infovte"] = null;
                }
            }

            /// <summary>
            /// Each index has its own column, so index 2 reads `optioncartecomportement2`. A
            /// missing value means Non.
            /// </summary>
            internal OptionCarteComportement GetOptionCarteComportement(int index)
            {
                if (_DetVte["optioncartecomportement" + index.ToString()] == null)
                    return OptionCarteComportement.Non;
                else
                    return (OptionCarteComportement)_DetVte["optioncartecomportement" + index.ToString()];
            }

            internal void SetOptionCarteComportement(int index, OptionCarteComportement value)
            {
                // The value is stored as an int; unboxing that int back to the int-based enum in
                // the getter is valid in C#.
                _DetVte["optioncartecomportement" + index.ToString()] = (int)value;
            }


            /// <summary>
            /// Fills the line's `libelleproduit` sub-row. The label comes from `_FormatDescriptif`.
            /// Article lines take their metric unit and sale size, while other lines use 0 and 1.
            /// It then looks up an existing row with the same label, unit and size. Single quotes
            /// are doubled for the SQL literal, so "l'été" is matched as written. The found number,
            /// or null when none exists, goes into `no_libelleproduit`; `Ref_LibelleProduit`
            /// declares this table as GetOrCreate.
            /// </summary>
            internal void _AffecteLibelleProduit(ContexteMetier contexteMetier, string libelle = null)
            {
                var libProduit = _DetVte.GetTable("libelleproduit");

                libProduit["libelle"] = _FormatDescriptif(true, libelle);

                if (IsArticle())
                {
                    libProduit["unite"] = (int)_SystemeMetrique;
                    libProduit["tailleenvente"] = _TailleEnVente;
                }
                else
                {
                    libProduit["unite"] = 0;
                    libProduit["tailleenvente"] = 1;
                }

                //On va chercher un no_libelleproduit existant
                long? no_libelleproduit = (long?)contexteMetier.SQLReader(string.Format("SELECT no_libelleproduit FROM libelleproduit WHERE libelle = '{0}' and unite = {1} and tailleenvente = {2} LIMIT 1",
                     ((string)libProduit["libelle"]).Replace("'", "''"), libProduit["unite"], libProduit["tailleenvente"]));


                libProduit["no_libelleproduit"] = no_libelleproduit;
            }

            /// <summary>
            /// Applies only to non-criterion lines with a non-empty code, and only when the
            /// `ParamsRFSInconnue` user parameter is on. It reads the sub-family row, falling back
            /// to the default tax group when that row has none. It then copies the sub-family
            /// number, the three taxes, `taxe2` and the VAT code from that group. Totals are
            /// recalculated before the label is rebuilt.
            /// </summary>
            public void SetClassification(ContexteMetier ContexteMetier, long no_classification)
            {
                if (!IsCritMod)
                {
                    if (this.Code != null && this.Code != "" && ContexteMetier.UserParams.GetBool("ParamsRFSInconnue"))
                    {
                        // Recupère les libellés issus de la table VteRfs
                        _DetVte.GetTable("vterfs").Read(ContexteMetier,
                            new ChampWhere[] { new ChampWhere("vterfs", string.Format("vterfs.no_sous_famille = {0}", no_classification), "", "") });

                        long? no_groupe_taxe = (long?)_DetVte.GetTable("vterfs")["no_groupe_taxe"];
                        if (no_groupe_taxe == null)
                            no_groupe_taxe = System.Convert.ToInt64(ContexteMetier.UserParams.LocalComportement.TaxeDefault);

                        _DetVte["no_sous_famille"] = no_classification;
                        // Récupération de la taxe et le code tva associé au no_groupe_taxe
                        _DetVte["taxe1"] = MetierDebit._MetierJourneeVente.GetTaxe(no_groupe_taxe.Value);
                        _DetVte["taxe1_1"] = MetierDebit._MetierJourneeVente.GetTaxe1(no_groupe_taxe.Value);
                        _DetVte["taxe1_2"] = MetierDebit._MetierJourneeVente.GetTaxe1_2(no_groupe_taxe.Value);
                        _DetVte["taxe2"] = MetierDebit._MetierJourneeVente.GetTaxe2(no_groupe_taxe.Value);
                        _DetVte["code_tva"] = MetierDebit._MetierJourneeVente.GetCodeTva(no_groupe_taxe.Value);

                        CalCulSurModification(true);
                        _AffecteLibelleProduit(ContexteMetier);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a prepaid card with the payment entry that carries it; the payment may be null
        /// when built with the one-argument constructor.
        /// </summary>
        public class DonneeCartePrePayer
        {
            public ModReg ModReg;
            /// <summary>
            /// corespond au MetierCPCarte
            /// </summary>
            public MetierCPCarte MetierCPCarte;

            public DonneeCartePrePayer() { }

            public DonneeCartePrePayer(MetierCPCarte MetierCPCarte, ModReg ModReg = null)
                : this()

            {
                this.MetierCPCarte = MetierCPCarte;
                this.ModReg = ModReg;
            }
        }


        #endregion


        #region Ref_LigVte

        /// <summary>
        /// Describes the `ligvte` sale header for the table layer. `n_debit` is auto-numbered from
        /// `no_entvte`. The header owns line, payment, VAT and link collections, plus single card,
        /// entity and cashier references. The listed columns are forced to be written and read with
        /// the given defaults.
        /// </summary>
        private class Ref_LigVte : TRefTable
        {
            public Ref_LigVte()
                : base("ligvte")
            {
                EvConstruction += (sender, e) =>
                {
                    e.Parent.AddAutoCalcul(new RepGestionBase.Replication.AutoCode("n_debit", "no_entvte"));

                    new TClassTables(e.Parent, new Ref_DetVte());
                    new TClassTables(e.Parent, new Ref_ModReg());
                    new TClassTable(e.Parent, MetierCarteClient.GetRefCarte(TypeRW.Write));
                    new TClassTable(e.Parent, new Ref_Rev_Entite(TypeRW.Write));
                    new TClassTable(e.Parent, new Ref_Rev_User(TypeRW.Write, "rev_caissier"));
                    new TClassTables(e.Parent, new Ref_TvaVte());
                    new TClassTables(e.Parent, new Ref_Si_LienVte());
                    new TClassTables(e.Parent, new Ref_LigVteLien());

                    e.Parent.Comportement.Force(TypeRW.Write, "n_detail", "maj", "n_maj");

                    //Mis des valeurs par Défaut
                    e.Parent.SetLecture("libelle", "");
                    e.Parent.SetLecture("flag", 0);
                    e.Parent.SetLecture("maj", 0);
                    e.Parent.SetLecture("n_article", 0);
                    e.Parent.SetLecture("n_passage", 0);
                    e.Parent.SetLecture("n_point", 0);
                    e.Parent.SetLecture("cptbonus", 0);
                    e.Parent.SetLecture("carteindex", 0);
                    e.Parent.SetLecture("montant_cadeaux", 0m);
                    e.Parent.SetLecture("vente", 0m);
                    e.Parent.SetLecture("ticket", 0);
                    e.Parent.Comportement.Force(TypeRW.Write, "ticket");
                    e.Parent.SetLecture("exterieur", true);
                    e.Parent.SetLecture("typevente", 0);
                    e.Parent.SetLecture("tmpn_article", 0);
                    e.Parent.SetLecture("tmpn_passage", 0);
                    e.Parent.SetLecture("tmpn_point", 0);
                    e.Parent.SetLecture("tmpcptbonus", 0);
                    e.Parent.SetLecture("tmpmontantcadeaux", 0m);
                    e.Parent.SetLecture("tmpvente", 0m);
                };
            }
        }

        /// <summary>
        /// Created and written with Update as its insert mode, and carries the linked
        /// customer-order header.
        /// </summary>
        private class Ref_Si_LienVte : TRefTable
        {
            public Ref_Si_LienVte()
                : base("si_lienvte", TypeRW.Create)
            {
                TypeInsWrite = TypeInsWrite.Update;
                EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_Si_EntCdeCli());
                };
            }
        }

        private class Ref_LigVteLien : TRefTable
        {
            public Ref_LigVteLien()
                : base("ligvtelien", TypeRW.Create)
            {
                EvConstruction += (sender, e) =>
                {
                };
            }
        }

        /// <summary>
        /// Every customer-order column is read-only except its number, so linking a sale never
        /// rewrites the order itself.
        /// </summary>
        private class Ref_Si_EntCdeCli : TRefTable
        {
            public Ref_Si_EntCdeCli()
                : base("si_entcdecli")
            {
                TypeRW = TypeRW.Write;
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.ForceAll(TypeRW.Read);
                    e.Parent.Comportement.Force(TypeRW.Write, "no_si_entcdecli");
                };
            }
        }

        #endregion

        #region Ref_DetVte

        /// <summary>
        /// Describes a sale line with its article, criterion and sub-family references; the
        /// sub-family uses the alias `vterfs` that `SetClassification` reads. It also holds the
        /// seller and product-label references. Quantity defaults to 1 and all amounts and flags
        /// default to 0.
        /// </summary>
        private class Ref_DetVte : TRefTable
        {
            public Ref_DetVte()
                : base("detvte")
            {
                EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_Article(TypeRW.Write));
                    new TClassTable(e.Parent, new Ref_CritMod(TypeRW.Write));
                    new TClassTable(e.Parent, new Ref_Sous_Famille("vterfs", TypeRW.Write));
                    new TClassTable(e.Parent, new Ref_Rev_User(TypeRW.Write, "rev_vendeur"));
                    new TClassTable(e.Parent, new Ref_LibelleProduit());

                    e.Parent.Comportement.Force(TypeRW.Write, "maj");

                    //Mis des valeurs par Défaut
                    e.Parent.SetLecture("pv", 0m);
                    e.Parent.SetLecture("pvuht", 0m);
                    e.Parent.SetLecture("pvt", 0m);
                    e.Parent.SetLecture("qt_vte", 1);
                    e.Parent.SetLecture("pamp", 0m);
                    e.Parent.SetLecture("remise", 0m);
                    e.Parent.SetLecture("remiseht", 0m);
                    e.Parent.SetLecture("ecotaxeht", 0m);
                    e.Parent.SetLecture("ecotaxettc", 0m);
                    e.Parent.SetLecture("pvtttc", 0m);
                    e.Parent.SetLecture("pvtht", 0m);
                    e.Parent.SetLecture("maj", 0);
                    e.Parent.SetLecture("quarantaine", 0);
                    e.Parent.SetLecture("pointcadeaux", 0);
                    e.Parent.SetLecture("qteres", 0);
                    e.Parent.SetLecture("statutvte", 0);
                    e.Parent.SetLecture("defectueux", false);
                    e.Parent.SetLecture("flag", 0);
                };
            }
        }

        /// <summary>
        /// GetOrCreate lets a label row be reused when `_AffecteLibelleProduit` found its number.
        /// </summary>
        private class Ref_LibelleProduit : TRefTable
        {
            public Ref_LibelleProduit()
                : base("libelleproduit")
            {
                TypeInsWrite = TypeInsWrite.GetOrCreate;

                EvConstruction += (sender, e) =>
                {
                };
            }
        }

        /// <summary>
        /// Per-rate VAT breakdown rows of a sale, with every amount defaulting to 0.
        /// </summary>
        private class Ref_TvaVte : TRefTable
        {
            public Ref_TvaVte()
                : base("tvavte")
            {
                EvConstruction += (sender, e) =>
                {
                    //Mis des valeurs par Défaut
                    e.Parent.SetLecture("remisettc", 0m);
                    e.Parent.SetLecture("remiseht", 0m);
                    e.Parent.SetLecture("tva", 0m);
                    e.Parent.SetLecture("taxe1", 0m);
                    e.Parent.SetLecture("pvtttc", 0m);
                    e.Parent.SetLecture("pvtht", 0m);
                    e.Parent.SetLecture("remiseartttc", 0m);
                    e.Parent.SetLecture("remiseartht", 0m);
                    e.Parent.SetLecture("ecotaxeht", 0m);
                    e.Parent.SetLecture("ecotaxettc", 0m);
                };
            }
        }



        #endregion

        #region Ref_ModReg

        /// <summary>
        /// A payment entry carries its payment type, its line links and a voucher under the name
        /// `bonlie`. It also carries the prepaid card that `CPCarteInitModReg` attaches. The amount
        /// `rg` defaults to 0.
        /// </summary>
        private class Ref_ModReg : TRefTable
        {

            public Ref_ModReg()
                : base("modreg")
            {

                EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_Rev_Reglement());
                    new TClassTables(e.Parent, new Ref_LienModregDetvte());

                    ralrifen_GestionStock.Metier.Vente.MetierBon.AddRefBon(e.Parent, "bonlie", TypeRW.Write);

                    new TClassTable(e.Parent, new MetierCPCarte.Ref_CP_Carte(TypeRW.Write));
                    e.Parent.SetLecture("quarantaine", 0);
                    e.Parent.SetLecture("rg", 0m);
                };
            }
        }

        /// <summary>
        /// Link rows between payments and sale lines, always written.
        /// </summary>
        private class Ref_LienModregDetvte : TRefTable
        {

            public Ref_LienModregDetvte()
                : base("lienmodregdetvte")
            {
                TypeRW = TypeRW.Write;
                EvConstruction += (sender, e) =>
                {
                };
            }
        }

        #endregion

        #region Ref_Reglement

        /// <summary>
        /// Access mode is supplied by the caller; each payment type also carries its
        /// `rev_reglement` reference.
        /// </summary>
        internal class Ref_Reglement : TRefTable
        {
            public Ref_Reglement(TypeRW TypeRW)
                : base("reglement")
            {
                this.TypeRW = TypeRW;
                EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_Rev_Reglement());
                };
            }
        }


        #endregion

        #region Ref_Article


        /// <summary>
        /// Article reference whose access mode comes from the caller, always with its size label
        /// written.
        /// </summary>
        private class Ref_Article : TRefTable
        {
            public Ref_Article(TypeRW TypeRW)
                : base("article")
            {
                this.TypeRW = TypeRW;
                EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_LibTaille(TypeRW.Write));
                };
            }
        }
        #endregion
    }
}
