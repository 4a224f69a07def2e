/*
 * Wraps one sale-line record (_DetVte) and exposes its fields and linked records (critmod, modele,
 * vterfs, article, rev_vendeur, libelleproduit) as typed values. The pricing setters (QT_Vte, PV,
 * PvUHT, PVT, PVTHT_Reel) store a changed amount, recompute the line total, and then call
 * CalCulSurModification. That method derives tax, article discount, eco-tax and the amounts on the
 * other side of the price, from HT to TTC or from TTC to HT. Which side is entered depends on
 * GetMagasinEnPvht: in HT mode the PV and PVT setters return early, otherwise the PvUHT and
 * PVTHT_Reel setters do. Entered amounts are truncated to TailleDecimal digits by _RoundTruncate.
 * Every recalculation ends with MetierDebit.AddFidelite unless CalFid is false.
 */
using DalvaFen;
using torbeZo;
using ralrifen_GestionStock;
using norroZo;
using RepMetier;
using System;

namespace evroBex
{
    public partial class MetierDebit : CMetier
    {
        public partial class DetVte : MetierData
        {
            /// <summary>
            /// When the line has a critmod record with a key, the code comes from modele's modrfs
            /// record; otherwise it is read straight from the line's vterfs record.
            /// </summary>
            public string Code_RFS
            {
                get
                {
                    TClassTable tBMod = _DetVte.GetTable("critmod");
                    if (tBMod.IsPrimaryKey)
                        return (string)tBMod.GetTable("modele").GetTable("modrfs")["code_rfs"];
                    else
                        return (string)_DetVte.GetTable("vterfs")["code_rfs"];
                }
            }
            /// <summary>
            /// Label of the model's first category, reached through critmod and modele; an empty
            /// string when the line has no critmod key.
            /// </summary>
            public string Categorie1
            {
                get
                {
                    TClassTable tb = _DetVte.GetTable("critmod");
                    if (tb.IsPrimaryKey)
                        return (string)tb.GetTable("modele").GetTable("categorie1")["libelle"];
                    return "";
                }
            }
            /// <summary>
            /// Same lookup as Categorie1, through the categorie2 record.
            /// </summary>
            public string Categorie2
            {
                get
                {
                    TClassTable tb = _DetVte.GetTable("critmod");
                    if (tb.IsPrimaryKey)
                        return (string)tb.GetTable("modele").GetTable("categorie2")["libelle"];
                    return "";
                }
            }
            /// <summary>
            /// Same lookup as Categorie1, through the categorie3 record.
            /// </summary>
            public string Categorie3
            {
                get
                {
                    TClassTable tb = _DetVte.GetTable("critmod");
                    if (tb.IsPrimaryKey)
                        return (string)tb.GetTable("modele").GetTable("categorie3")["libelle"];
                    return "";
                }
            }
            /// <summary>
            /// Same lookup as Categorie1, through the categorie4 record.
            /// </summary>
            public string Categorie4
            {
                get
                {
                    TClassTable tb = _DetVte.GetTable("critmod");
                    if (tb.IsPrimaryKey)
                        return (string)tb.GetTable("modele").GetTable("categorie4")["libelle"];
                    return "";
                }
            }

            public long? GetNoDetVte()
            {
                return (long?)_DetVte["no_detvte"];
            }

            public long? GetNoArticle()
            {
                return (long?)_DetVte["no_article"];
            }

            /// <summary>
            /// Unlike the sibling getters, this one also tolerates a null critmod table; both a
            /// missing table and a keyless one give null.
            /// </summary>
            public long? GetNoCritMod()
            {
                TClassTable tb = _DetVte.GetTable("critmod");
                if (tb != null && tb.IsPrimaryKey)
                    return (long)tb["no_critmod"];

                return null;
            }

            public TypeModeles GetTypeModeles()
            {
                TClassTable tb = _DetVte.GetTable("critmod");
                if (tb.IsPrimaryKey)
                    return (TypeModeles)((int)tb.GetTable("modele")["flag"] & 15);

                return 0;
            }

            public long? GetNoSousFamille()
            {
                // The sub-family number is only read when the line's vterfs record has a key;
                // otherwise the result is null.
                TClassTable tb = _DetVte.GetTable("vterfs");
                if (tb.IsPrimaryKey)
                    return (long)tb["no_sous_famille"];
                return null;
            }

             public long? GetNoSequencePhoto()
            {
                TClassTable tb = _DetVte.GetTable("critmod");
                if (tb.IsPrimaryKey)
                {
                    // The nullable cast lets a critmod record without a photo sequence return null
                    // instead of failing.
                    return (long?)tb["no_sequencephoto"];
                }
                return null;
            }



            public Vendeur GetVendeur()
            {
                // Name and user numbers come from the linked rev_vendeur record, but no_vendeur is
                // read from the line itself; SetVendeur writes both places so they stay matched.
                TClassTable tbVendeur = _DetVte.GetTable("rev_vendeur");
                return new Vendeur(Convert.ToInt32(tbVendeur["code_user"]), (string)tbVendeur["nom"], (string)tbVendeur["prenom"], (long)_DetVte["no_vendeur"], (long)tbVendeur["no_rev_user"]);
            }

            /// <summary>
            /// Builds a read-mode rev_vendeur record in the MetierDebit context from the seller
            /// data and attaches it to the line. It then copies no_rev_user and no_vendeur onto the
            /// line, so a later GetVendeur returns the same values.
            /// </summary>
            internal void SetVendeur(Vendeur donnees)
            {
                TClassTable tbVendeur = new TClassTable(new Ref_Rev_User(TypeRW.Read, "rev_vendeur"), MetierDebit._ContexteCMetier);
                tbVendeur["code_user"] = donnees.Code_Vendeur;
                tbVendeur["nom"] = donnees.Nom;
                tbVendeur["prenom"] = donnees.Prenom;
                tbVendeur["no_rev_user"] = donnees.No_Rev_User;
                _DetVte.SetTableIndependantRead("rev_vendeur", tbVendeur);
                _DetVte["no_rev_user"] = donnees.No_Rev_User;
                _DetVte["no_vendeur"] = donnees.No_Vendeur;
            }

            /// <summary>
            /// Looks the seller up by number through MetierDebit._GetVendeur in the given context,
            /// then stores it with the internal overload.
            /// </summary>
            public void SetVendeur(RepGestionBase.ContexteMetier ContexteMetier, long no_vendeur)
            {
                SetVendeur(MetierDebit._GetVendeur(ContexteMetier, no_vendeur));
            }

            public SystemeMetrique SystemeMetrique
            {
                get
                {
                    // A unit stored on the libelleproduit record wins; when that record or its
                    // unit is missing, the unit falls back to the model's.
                    TClassTable tBMod = _DetVte.GetTable("libelleproduit");
                    if (tBMod != null && tBMod["unite"] != null)
                        return (SystemeMetrique)tBMod["unite"];

                    return _SystemeMetrique;
                }
            }

            internal SystemeMetrique _SystemeMetrique
            {
                get
                {
                    // Gives 0 when the line has no critmod table or its model has no key.
                    TClassTable tb = _DetVte.GetTable("critmod");
                    if (tb != null)
                    {
                        TClassTable tBMod = tb.GetTable("modele");
                        if (tBMod.IsPrimaryKey)
                            return (SystemeMetrique)tBMod["unite"];

                        return 0;
                    }

                    return 0;
                }
            }

            public int TailleEnVente
            {
                get
                {
                    // The libelleproduit value wins when it is non-null; otherwise the model's
                    // value from _TailleEnVente is used.
                    TClassTable tBMod = _DetVte.GetTable("libelleproduit");
                    if (tBMod["tailleenvente"] != null)
                        return (int)tBMod["tailleenvente"];

                    return _TailleEnVente;
                }
            }

            internal int _TailleEnVente
            {
                get
                {
                    // Falls back to 1, not 0, when there is no critmod table or its model has no
                    // key.
                    TClassTable tb = _DetVte.GetTable("critmod");
                    if (tb != null)
                    {
                        TClassTable tBMod = tb.GetTable("modele");
                        if (tBMod.IsPrimaryKey)
                            return (int)tBMod["tailleenvente"];

                        return 1;
                    }
                    return 1;
                }
            }

            public object[] GetQteVteMetrique()
            {
                // Returns two items: the raw quantity, and the result of
                // ConvertionMetrique.AfficheQte for that quantity in the line's unit system and
                // sale size.
                SystemeMetrique systemeMetrique = SystemeMetrique;
                int g_LocalTailleContenance = TailleEnVente;
                int qte_vte = (int)_DetVte["qt_vte"];
                return new object[] { qte_vte, DalvaFen.ConvertionMetrique.AfficheQte(systemeMetrique, qte_vte, g_LocalTailleContenance) };
            }

            /// <summary>
            /// Quantity setter. In a return flow (RetourDorrilix set) the quantity is forced to 1
            /// or -1, keeping only the sign. A prepaid card line is always stored with quantity 1.
            /// </summary>
            public int QT_Vte
            {
                get { return (int)_DetVte["qt_vte"]; }
                set
                {
                    if (RetourDorrilix != null)
                    {
                        if (value >= 0)
                            value = 1;
                        else if (value < 0)
                            value = -1;
                    }

                    // The comparison uses the value after sign forcing. A return line going from 3
                    // to 5 therefore stays at 1 and triggers no recalculation.
                    if ((int?)_DetVte["qt_vte"] != value)
                    {
                        _DetVte["qt_vte"] = value;
                        // The new value is written first and then overwritten with 1 for a prepaid
                        // card, so every total below is computed with QT_Vte equal to 1.
                        if (DonneeCartePrePayer != null)
                            _DetVte["qt_vte"] = 1;
                        if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                        {
                            // In HT mode the HT total is rebuilt as PVS times the quantity,
                            // truncated; the TTC branch below does the same on pvt.
                            _DetVte["pvtht"] = _RoundTruncate(PVS * QT_Vte);
                            // A line sold for points turns its unit price times the quantity into
                            // gift points and zeroes the money total. It marks the line Fidelite
                            // and records the points with the line code in a fresh InfoCadeaux.
                            if (VenteEnPoint)
                            {
                                PointCadeaux = _CalculPoint(PvUHT) * QT_Vte;
                                _DetVte["pvtht"] = 0.0M;
                                _DetVte["statutvte"] = (int)StatutVte.Fidelite;
                                InfoCadeaux = new MetierCarteClient.InfoCadeaux();
                                InfoCadeaux.Point = PointCadeaux;
                                InfoCadeaux.code_barre = Code;
                            }
                        }
                        else
                        {
                            _DetVte["pvt"] = _RoundTruncate(PVS * QT_Vte);
                            if (VenteEnPoint)
                            {
                                PointCadeaux = _CalculPoint(PV) * QT_Vte;
                                _DetVte["pvt"] = 0.0M;
                                _DetVte["statutvte"] = (int)StatutVte.Fidelite;
                                InfoCadeaux = new MetierCarteClient.InfoCadeaux();
                                InfoCadeaux.Point = PointCadeaux;
                                InfoCadeaux.code_barre = Code;
                            }
                            
                        }
                        // Derives the taxes, discounts and the other-side amounts from the totals
                        // just written.
                        CalCulSurModification();
                    }
                }
            }

            public decimal PV
            {
                get { return (decimal)_DetVte["pv"]; }
                set
                {
                    // Ignored in HT mode, because there CalCulSurModification derives pv from
                    // PvUHT.
                    if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                        return;

                    if ((decimal)_DetVte["pv"] != value)
                    {
                        _DetVte["pv"] = value;
                        // The total is rebuilt from PVS and the quantity, not from the new PV
                        // directly.
                        _DetVte["pvt"] = _RoundTruncate(PVS * QT_Vte);
                        if (VenteEnPoint)
                        {
                            PointCadeaux = _CalculPoint(PV) * QT_Vte;
                            _DetVte["pvt"] = 0.0M;
                            _DetVte["statutvte"] = (int)StatutVte.Fidelite;
                            InfoCadeaux = new MetierCarteClient.InfoCadeaux();
                            InfoCadeaux.Point = PointCadeaux;
                            InfoCadeaux.code_barre = Code;
                        }
                        CalCulSurModification();
                    }
                }
            }

            public decimal PVRemise
            {
                // Discount is the gross amount minus the entered total: unit 10, quantity 3 and
                // total 25 give 5.
                get { return PVUSaisie * QT_Vte - PVTSaisie; }
                set
                {
                    // Goes through PVTSaisie, so the matching PVT or PVTHT_Reel setter and its
                    // recalculation run. With unit 10, quantity 3 and a value of 5, the total
                    // becomes 25 and PVS becomes 25/3 rounded, which is 8.33 with two decimals.
                    PVTSaisie = PVUSaisie * QT_Vte - _RoundTruncate(value);
                    PVS = Math.Round((this.PVTSaisie / QT_Vte), MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
                    // A non-zero discount takes the status from GetAutoStatut; a zero discount
                    // clears it to Aucun.
                    if (value != 0)
                        Statut = GetAutoStatut();
                    else
                        Statut = StatutVte.Aucun;
                }
            }

            public decimal PVUSaisie
            {
                // Unit price on the side the shop enters prices on: PvUHT in HT mode, PV
                // otherwise. The setter picks the matching property, so the early-return guards
                // never reject it.
                get { if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht()) return PvUHT; else return PV; }
                set
                {
                    if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht()) PvUHT = value; else PV = value;
                }
            }


            public decimal PVTSaisie
            {
                // Same side choice for the line total: PVTHT_Reel in HT mode, PVT otherwise.
                get { if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht()) return PVTHT_Reel; else return PVT; }
                set
                {
                    if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht()) PVTHT_Reel = value; else PVT = value;
                }
            }


            public bool IsPVUModifier
            {
                get
                {
                    // True only for article lines whose unit price differs from the article's
                    // reference price (pvaht in HT mode, pva otherwise) and whose unit price and
                    // total are both non-zero.
                    if (IsArticle())
                    {
                        TClassTable tBArt = _DetVte.GetTable("article");
                        // This getter writes 0 into the article's pvaht when it is null, so
                        // reading the property can change the linked record.
                        if (tBArt["pvaht"] == null)
                            tBArt["pvaht"] = 0.0M;
                        if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                            return (((decimal)_DetVte["pvuht"] != (decimal)tBArt["pvaht"]) && ((decimal)_DetVte["pvuht"] != 0) && ((decimal)_DetVte["pvtht"] != 0));
                        else
                            return (((decimal)_DetVte["pv"] != (decimal)tBArt["pva"]) && ((decimal)_DetVte["pv"] != 0) && ((decimal)_DetVte["pvt"] != 0));
                    }

                    return false;
                }
            }

            public decimal PVT
            {
                // In HT mode this is the stored pvt. Otherwise it is whichever is smaller in
                // absolute value: stored pvt minus RemiseAutoArticle, or quantity times unit price
                // minus RemiseCarte. With quantity 2, unit 10, RemiseCarte 3 and pvt 20, the
                // result is 17; ties go to the card-based figure.
                get { if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht()) return (decimal)_DetVte["pvt"]; else if (Math.Abs(((decimal)QT_Vte * PVUSaisie) - RemiseCarte) > Math.Abs((decimal)_DetVte["pvt"] - RemiseAutoArticle)) return (decimal)_DetVte["pvt"] - RemiseAutoArticle; else return ((decimal)QT_Vte * PVUSaisie) - RemiseCarte; }
                set
                {
                    // Rejected in HT mode, where the TTC total is produced by
                    // CalCulSurModification.
                    if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                        return;

                    
                    // The change test uses the entered value before truncation.
                    if ((decimal)_DetVte["pvt"] != value)
                    {
                        value = _RoundTruncate(value);
                        // A zero quantity is raised to 1 before the divisions below. This goes
                        // through the QT_Vte setter, which runs its own recalculation first.
                        if (QT_Vte == 0) QT_Vte = 1;
                        // Without critmod, the unit price is raised to |total/quantity| when it is
                        // zero or lower. For example, quantity 2, total 30 and PV 10 make PV 15.
                        // With critmod, PV is only filled when it is zero.
                        if (!IsCritMod)
                        {
                            if (PV == 0.0m || Math.Abs(value / QT_Vte) > PV)
                                PV = Math.Abs(value / QT_Vte);
                        }
                        if (IsCritMod && PV == 0.0m)
                            PV = Math.Abs(value / QT_Vte);

                        // Stores the absolute total carrying the quantity's sign: a value of -30
                        // with quantity 2 gives 30, and with quantity -2 gives -30.
                        _DetVte["pvt"] = Math.Abs(value) * QT_Vte / Math.Abs(QT_Vte);


                        // SetSolde is applied with the current article discount percentage. When
                        // that percentage is non-zero, the same signed total is written again
                        // before the final recalculation.
                        SetSolde(PourcentageDeRemiseArticle, StatutVte.Aucun);
                        if (PourcentageDeRemiseArticle != 0)
                            _DetVte["pvt"] = Math.Abs(value) * QT_Vte / Math.Abs(QT_Vte);


                        CalCulSurModification();
                    }
                }
            }


            /// <summary>
            /// Quand on veux avoir le montant de la remise TTC avant recalcul par les remises vendeurs (par ex)
            /// </summary>
            public decimal RemiseTTC
            {
                get { return (decimal)_DetVte["remise"]; }
                internal set
                {
                    // The new remise is stored before RemiseHT is derived, because RemiseTVA reads
                    // it back through RemiseTTC. The recalculation skips AddFidelite.
                    if ((decimal)_DetVte["remise"] != value)
                    {
                        _DetVte["remise"] = value;
                        RemiseHT = RemiseTTC - RemiseTVA;
                        CalCulSurModification(false);
                    }
                }
            }

            public decimal RemiseHT
            {
                get { return (decimal)_DetVte["remiseht"]; }
                private set { _DetVte["remiseht"] = value; }
            }


            /// <summary>
            ///         On remet la taxe sur RemiseTTC
            /// </summary>
            private decimal RemiseTVA
            {
                // Tax contained in a TTC discount, with Taxe1 used as a multiplier. With Taxe1 1.2
                // and a discount of 12 this gives 2, so RemiseHT becomes 10.
                get { return Math.Round((this.RemiseTTC * (this.Taxe1 - 1) / this.Taxe1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal); }
            }

            public decimal RemiseAutoRu
            {
                // The optional discount fields (remiseautoru, remisere, remiseautoart) read as 0
                // when null.
                get { if (_DetVte["remiseautoru"] != null) return (decimal)_DetVte["remiseautoru"]; else return 0.0M; }
                internal set { _DetVte["remiseautoru"] = value; }
            }
            public decimal RemiseRE
            {
                get { if (_DetVte["remisere"] != null) return (decimal)_DetVte["remisere"]; else return 0.0M; }
                internal set { _DetVte["remisere"] = value; }
            }

            public decimal RemiseAutoArticle
            {
                get { if (_DetVte["remiseautoart"] != null) return (decimal)_DetVte["remiseautoart"]; else return 0.0M; }
                internal set { _DetVte["remiseautoart"] = value; }
            }


            public bool IsArticle()
            {
                // A line counts as an article line when its linked article record has a key.
                return _DetVte.GetTable("article").IsPrimaryKey;
            }

            public int GetStock()
            {
                // A stored line (its own record has a key) returns 1 for a presentation model, and
                // otherwise the article stock, or 0 without an article.
                if (_DetVte.IsPrimaryKey)
                {
                    if (this.GetTypeModeles() == TypeModeles.TypePresentation)
                    {
                        return 1;
                    }
                    else
                    {
                        TClassTable tb = _DetVte.GetTable("article");
                        if (tb.IsPrimaryKey)
                            return (int)tb["stock"];
                        else
                            return 0;
                    }
                }
                else
                {
                    // For a line not yet stored, the amount recorded in MetierDebit._DicVte for
                    // the same article number is subtracted. Stock 5 with 2 recorded gives 3.
                    int stock = 0;
                    TClassTable tb = _DetVte.GetTable("article");
                    if (tb.IsPrimaryKey)
                    {
                        long no_article = (long)tb["no_article"];
                        int Val = (int)tb["stock"];

                        if (MetierDebit._DicVte.ContainsKey(no_article))
                            stock = Val - MetierDebit._DicVte[no_article];
                        else
                            stock = Val;
                    }

                    // Presentation models still report 1 here, even after the stock was computed.
                    if (this.GetTypeModeles() == TypeModeles.TypePresentation)
                    {
                        return 1;
                    }

                    return stock;
                }
            }

            public TypeQuarantaine GetQuarantaine()
            {
                TClassTable tb = _DetVte.GetTable("critmod");
                // Gives 0 when the line has no critmod key.
                if (tb.IsPrimaryKey)
                    return (TypeQuarantaine)tb["quarantaine"];
                return 0;
            }

            public decimal RemiseArtTTC
            {
                // Filled by CalCulSurModification whenever the gross amount exceeds the line
                // total, and reset to 0 otherwise.
                get { return (decimal)_DetVte["remiseartttc"]; }
                internal set { _DetVte["remiseartttc"] = value; }
            }

            public decimal RemiseArtHT
            {
                get { return (decimal)_DetVte["remiseartht"]; }
                internal set { _DetVte["remiseartht"] = value; }
            }


            public decimal PvUHT
            {
                get { return (decimal)_DetVte["pvuht"]; }
                set
                {
                    // Accepted only in HT mode; in TTC mode pvuht is derived from PV by
                    // CalCulSurModification.
                    if (!MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                        return;

                    if ((decimal)_DetVte["pvuht"] != value)
                    {
                        // The change test above used the untruncated value; only the stored value
                        // is truncated.
                        value = _RoundTruncate(value);
                        _DetVte["pvuht"] = value;
                        // Rebuilds the HT total from PVS and the quantity, then applies the same
                        // points handling as the QT_Vte setter.
                        _DetVte["pvtht"] = _RoundTruncate(PVS * QT_Vte);
                        if (VenteEnPoint)
                        {
                            PointCadeaux = _CalculPoint(PvUHT) * QT_Vte;
                            _DetVte["pvtht"] = 0.0M;
                            _DetVte["statutvte"] = (int)StatutVte.Fidelite;
                            InfoCadeaux = new MetierCarteClient.InfoCadeaux();
                            InfoCadeaux.Point = PointCadeaux;
                            InfoCadeaux.code_barre = Code;
                        }
                        CalCulSurModification();
                    }
                }
            }

            /// <param name="CalFid">false pour creation d'un retour dorrilix</param>
            internal void CalCulSurModification(bool CalFid = true)
            {
                // Recomputes the derived amounts after any price, quantity, tax or discount
                // change. It does nothing unless the entered total and taxe1 are both set. HT mode
                // applies the two rates Taxe1_1 and Taxe1_2 separately; TTC mode extracts a single
                // rate, Taxe1.
                if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                {

                    if (_DetVte["pvtht"] != null && _DetVte["taxe1"] != null)
                    {
                        // A missing HT unit price is rebuilt as |total/quantity|.
                        if (_DetVte["pvuht"] == null && QT_Vte != 0)
                            PvUHT = Math.Abs(this.PVTHT_Reel / QT_Vte);

                        


                        // TTC unit price is the HT unit price plus each rate's tax on it and on
                        // the model eco-tax, each rounded. For example, PvUHT 10, Taxe1_1 1.2,
                        // Taxe1_2 1 and no eco-tax give pv 12.
                        decimal m_TVA1Pvu = Math.Round(PvUHT * ((this.Taxe1_1) - 1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                        decimal m_TVA2Pvu = Math.Round(PvUHT * ((this.Taxe1_2) - 1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);

                        

                        decimal m_TVA1EchTax = Math.Round(EcoTaxeHtSurModele * ((this.Taxe1_1) - 1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                        decimal m_TVA2EchTax = Math.Round(EcoTaxeHtSurModele * ((this.Taxe1_2) - 1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);

                        _DetVte["pv"] = (decimal)PvUHT + (decimal)m_TVA1Pvu + (decimal)m_TVA2Pvu + (decimal)m_TVA1EchTax + (decimal)m_TVA2EchTax;


                        //      Je calcule les remises ARTicle si pvuht(QT_VTE) > PVT HT

                        if (Math.Abs(((decimal)QT_Vte * PvUHT)) > Math.Abs(this.PVTHT_Reel))
                        {
                            // Article discount applies only when quantity times unit price exceeds
                            // the real HT total. Quantity 2, unit 10 and PVTHT_Reel 18 give
                            // RemiseArtHT 2, and with a 1.2 rate RemiseArtTTC 2.4.
                            RemiseArtHT = (decimal)QT_Vte * PvUHT - PVTHT_Reel;

                            decimal m_TVA1Rmart = Math.Round((RemiseArtHT * ((this.Taxe1_1) - 1)), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                            decimal m_TVA2Rmart = Math.Round((RemiseArtHT * ((this.Taxe1_2) - 1)), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);

                            RemiseArtTTC = RemiseArtHT + m_TVA1Rmart + m_TVA2Rmart;
                        }
                        else
                        {
                            // No discount applies when the real total reaches the gross amount, so
                            // both discount fields are cleared.
                            RemiseArtTTC = 0;
                            RemiseArtHT = 0;
                        }

                        // The line eco-tax is the model's unit eco-tax times the quantity; the
                        // EcoTaxeHT setter also refreshes ecotaxettc.
                        this.EcoTaxeHT = EcoTaxeHtSurModele * (decimal)QT_Vte;

                        // Taxes are computed on PVTHT_Reel, which can differ from the stored pvtht
                        // by RemiseAutoArticle or RemiseCarte. pvtttc below starts from the stored
                        // pvtht.
                        decimal m_TVA1_PVT = Math.Round((this.PVTHT_Reel * ((this.Taxe1_1) - 1)), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                        decimal m_TVA2_PVT = Math.Round((this.PVTHT_Reel * ((this.Taxe1_2) - 1)), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);

                        decimal m_TVA1_EcoT = Math.Round(this.EcoTaxeHT * ((this.Taxe1_1) - 1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                        decimal m_TVA2_EcoT = Math.Round(this.EcoTaxeHT * ((this.Taxe1_2) - 1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);


                        this.TVA = m_TVA1_PVT + m_TVA2_PVT + m_TVA1_EcoT + m_TVA2_EcoT;
                        _DetVte["pvtttc"] = (decimal)_DetVte["pvtht"] + m_TVA1_PVT + m_TVA2_PVT;

                        _DetVte["valeur_taxe1_1"] = m_TVA1_PVT + m_TVA1_EcoT;
                        _DetVte["valeur_taxe1_2"] = m_TVA2_PVT + m_TVA2_EcoT;


                        // With pvtht 18, no eco-tax and rate 1.2, TVA is 3.6 and both pvtttc and
                        // pvt are 21.6; pvt also carries any eco-tax HT.
                        _DetVte["pvt"] = (decimal)_DetVte["pvtht"] + this.EcoTaxeHT + this.TVA;

                        // Skipped when CalFid is false, as when RemiseTTC changes.
                        if (CalFid)
                            MetierDebit.AddFidelite();
                    }
                }
                else
                {
                    if (_DetVte["pvt"] != null && _DetVte["taxe1"] != null)
                    {
                        // A missing TTC unit price is rebuilt as |PVT/quantity|.
                        if (_DetVte["pv"] == null && QT_Vte != 0)
                            PV = Math.Abs(this.PVT / QT_Vte);

                        // The HT unit price strips the included tax and the model eco-tax from PV.
                        // PV 12 with Taxe1 1.2 gives tax 2 and pvuht 10.
                        decimal TVA1 = Math.Round((this.PV * (this.Taxe1 - 1) / this.Taxe1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                        _DetVte["pvuht"] = (decimal)this.PV - TVA1 - this.EcoTaxeHtSurModele;


                        //      Je calcule les remises ARTicle si PV > PVT

                        if (Math.Abs(((decimal)QT_Vte * this.PV)) > Math.Abs(this.PVT))
                        {
                            // Quantity 2, PV 12 and PVT 20 give RemiseArtTTC 4, included tax 0.67
                            // and RemiseArtHT 3.33 with two decimals.
                            RemiseArtTTC = (decimal)QT_Vte * this.PV - this.PVT;
                            decimal TVA1_ART1 = Math.Round((RemiseArtTTC * (this.Taxe1 - 1) / this.Taxe1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                            RemiseArtHT = RemiseArtTTC - TVA1_ART1;
                        }
                        else
                        {
                            RemiseArtTTC = 0;
                            RemiseArtHT = 0;
                        }


                        this.EcoTaxeHT = EcoTaxeHtSurModele * (decimal)QT_Vte;


                        // EcoTaxeTTC is read after EcoTaxeHT was set above, so it already reflects
                        // the current quantity. The whole tax goes to valeur_taxe1_1, and the
                        // second rate is 0 in this mode.
                        _DetVte["pvtttc"] = (decimal)_DetVte["pvt"] - RemiseTTC;
                        decimal TVA2 = Math.Round((((decimal)_DetVte["pvtttc"] - this.EcoTaxeTTC) * (this.Taxe1 - 1) / this.Taxe1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                        this.TVA = TVA2 + this.EcoTaxeTVA;
                        _DetVte["valeur_taxe1_1"] = this.TVA;
                        _DetVte["valeur_taxe1_2"] = 0;

                        // With pvt 24, no remise, no eco-tax and rate 1.2, TVA is 4 and pvtht
                        // becomes 20.
                        _DetVte["pvtht"] = (decimal)_DetVte["pvtttc"] - this.TVA - this.EcoTaxeHT;

                        if (CalFid)
                            MetierDebit.AddFidelite();
                    }
                }
            }

           

            /// <summary>
            /// Utile pour la gestion des remises article en cas de DC
            /// </summary>
            /// <returns>PVT - EcoTaxe</returns>
            public decimal PVTSansEcoTaxe()
            {
                // Subtracts the model eco-tax times the quantity rather than the stored EcoTaxeHT.
                return this.PVT - EcoTaxeHtSurModele * (decimal)QT_Vte;
            }

            /// <summary>
            ///         On se base sur le tableau des modèles
            /// </summary>
            private decimal EcoTaxeHtSurModele
            {
                get
                {
                    // Model unit eco-tax for article lines; 0 for other lines or when the model
                    // has none.
                    if (this.IsArticle())
                    {
                        object o = _DetVte.GetTable("critmod").GetTable("modele")["ecotaxeht"];
                        if (o != null)
                            return (decimal)o;
                    }
                    return 0;
                }
            }

            public decimal EcoTaxeHT
            {
                get { return (decimal)_DetVte["ecotaxeht"]; }
                internal set
                {
                    // ecotaxeht is written first because EcoTaxeTVA reads it back. An HT eco-tax
                    // of 1 with Taxe1 1.2 stores 1.2 as TTC.
                    _DetVte["ecotaxeht"] = value;
                    _DetVte["ecotaxettc"] = EcoTaxeHT + EcoTaxeTVA;
                }
            }
            public decimal EcoTaxeTVA
            {
                get { return Math.Round(EcoTaxeHT * (Taxe1 - 1), MetierDebit._ParamsValues.LocalComportement.TailleDecimal); }
            }
            public decimal EcoTaxeTTC
            {
                get { return (decimal)_DetVte["ecotaxettc"]; }
            }


            public decimal TVA
            {
                get { return (decimal)_DetVte["tva"]; }
                internal set { _DetVte["tva"] = value; }
            }


            public decimal PVT_Reel
            {
                get
                {
                    // The real total on the entered side: PVTHT_Reel in HT mode, the stored pvtttc
                    // otherwise.
                    if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                        return PVTHT_Reel;
                    return PVTTTC_Reel;
                }

            }

            public decimal PVTTTC_Reel
            {
                get { return (decimal)_DetVte["pvtttc"]; }
                internal set { _DetVte["pvtttc"] = value; }
            }
            public decimal PVTHT_Reel
            {
                get
                {
                    if (MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                    {
                        // Mirrors the PVT getter in HT mode and picks the smaller of the two
                        // totals. In TTC mode it is simply the stored pvtht produced by
                        // CalCulSurModification.
                        if (Math.Abs(((decimal)QT_Vte * PVUSaisie) - RemiseCarte) > Math.Abs((decimal)_DetVte["pvtht"] - RemiseAutoArticle))
                            return (decimal)_DetVte["pvtht"] - RemiseAutoArticle;
                        else
                            return ((decimal)QT_Vte * PVUSaisie) - RemiseCarte;
                    }
                    else
                        return (decimal)_DetVte["pvtht"];
                }
                set
                {
                    // Rejected outside HT mode, where pvtht is derived from the TTC amounts.
                    if (!MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                        return;

                    if ((decimal)_DetVte["pvtht"] != value)
                    {
                        value = _RoundTruncate(value);
                        if (QT_Vte == 0) QT_Vte = 1;
                        // Same rule as the PVT setter, but it sets PvUHT. The comparisons here are
                        // made against PvUHT.
                        if (!IsCritMod)
                        {
                            if (PvUHT == 0.0m || Math.Abs(value / QT_Vte) > PvUHT)
                                PvUHT = Math.Abs(value / QT_Vte);
                        }
                        if (IsCritMod && PvUHT == 0.0m)
                            PvUHT = Math.Abs(value / QT_Vte);

                        // The stored HT total takes the quantity's sign, as in the PVT setter.
                        _DetVte["pvtht"] = Math.Abs(value) * QT_Vte / Math.Abs(QT_Vte);


                        // Same SetSolde step and rewrite of the total as in the PVT setter.
                        SetSolde(PourcentageDeRemiseArticle, StatutVte.Aucun);
                        if (PourcentageDeRemiseArticle != 0)
                            _DetVte["pvtht"] = Math.Abs(value) * QT_Vte / Math.Abs(QT_Vte);

                        CalCulSurModification();
                    }
                }
            }
            public decimal? PAMP
            {
                get
                {
                    return (decimal)_DetVte["pamp"];
                }
                set
                {
                    // Only lines from an external source accept a new value; otherwise the
                    // assignment is silently dropped. Maj and Taxe1 follow the same rule.
                    if (MetierDebit.GetLigVteExterieur())
                        _DetVte["pamp"] = value;
                }
            }
            public DalvaFen.OpMaj Maj
            {
                get
                {
                    return (DalvaFen.OpMaj)_DetVte["maj"];
                }
                set
                {
                    if (MetierDebit.GetLigVteExterieur())
                        _DetVte["maj"] = (int)value;
                }
            }

            internal void Clone()
            {
                // Resets the update marker to Aucun and the quantity in qteres to 0 on this line;
                // it copies nothing itself.
                _DetVte["maj"] = (int)DalvaFen.OpMaj.Aucun;
                _DetVte["qteres"] = (int)0;
            }
            
            private int _Flag
            {
                get { return (int)_DetVte["flag"]; }
            }
            private decimal Taxe2
            {
                get { return (decimal)_DetVte["taxe2"]; }
            }
            public decimal Taxe1
            {
                get { return (decimal)_DetVte["taxe1"]; }
                set
                {
                    // Writes both taxe1 and taxe1_1, so the first HT-mode rate matches the
                    // TTC-mode rate, then recalculates.
                    if (MetierDebit.GetLigVteExterieur())
                    {
                        _DetVte["taxe1"] = value;
                        _DetVte["taxe1_1"] = value;
                        CalCulSurModification();
                    }
                }
            }
            public decimal Taxe1_1
            {
                get { return (decimal)_DetVte["taxe1_1"]; }
            }
            public decimal Taxe1_2
            {
                get { return (decimal)_DetVte["taxe1_2"]; }
            }

            public byte GroupeEdit
            {
                // Edit group is bits 8 to 15 of the flag: flag 0x1234 gives 0x12.
                get { return (byte)((_Flag >> 8) & 0xFF); }
                set
                {
                    if (GroupeEdit != value)
                        _DetVte["flag"] = (_Flag & ~0xFF00) | (value << 8);
                }
            }

            /// <summary>
            ///     Si sur une vente en dorrilix on vent un article inconnu (en veillant à faire le cumul avant)
            /// </summary>
            public bool IsVteRFS
            {
                // The line counts as an unknown-article sale when its code is empty, null or
                // "%nil%".
                get { return (string)_DetVte["code"] == "" || (string)_DetVte["code"] == null || (string)_DetVte["code"] == "%nil%"; }
            }

            public bool IsCritMod
            {
                get
                {
                    return _DetVte.GetTable("critmod").IsPrimaryKey;
                }
            }

            private StatutVte _OldStatutVte
            {
                get
                {
                    // A never-set previous status reads as Aucun.
                    if (_DetVte["oldstatutvte"] == null)
                        return StatutVte.Aucun;
                    return (StatutVte)_DetVte["oldstatutvte"];
                }
                set { _DetVte["oldstatutvte"] = value; }
            }

            public StatutVte Statut
            {
                get
                {
                    // The status is partly derived. Fidelite is returned when a card discount
                    // exists and the card-based total does not exceed PVT in absolute value.
                    // RemiseAuto is returned when an automatic discount exists. Only otherwise is
                    // the stored status returned.
                    if (this.RemiseCarte != 0 && (Math.Abs(((decimal)QT_Vte * PVUSaisie) - RemiseCarte) <= Math.Abs(PVT)))
                        return StatutVte.Fidelite;
                    else if (this.RemiseAutoArticle != 0)
                        return StatutVte.RemiseAuto;
                    else
                        return (StatutVte)_DetVte["statutvte"];
                }
                set
                {
                    // The change test uses the stored status, not the derived one. Every non-Aucun
                    // status is remembered in oldstatutvte before the label check.
                    if ((StatutVte)_DetVte["statutvte"] != value)
                    {
                        _DetVte["statutvte"] = (int)value;
                        if ((StatutVte)_DetVte["statutvte"] != StatutVte.Aucun)
                            _OldStatutVte = (StatutVte)_DetVte["statutvte"];
                        resetLibelle();
                    }
                }
            }

            private void resetLibelle()
            {
                // Uses the derived Statut; the label survives only for Fidelite lines or defective
                // lines.
                if (Statut != StatutVte.Fidelite && !Defectueux)
                    Libelle = "";
            }

            public DateTime Heure
            {
                get { return (DateTime)_DetVte["heure"]; }
                internal set { _DetVte["heure"] = value; }
            }

            internal DetVte(MetierDebit MetierDebit, TClassTable DetVte)
                : base(DetVte)
            {
                // The owning MetierDebit supplies the shop mode, decimal settings, vendor lookup
                // and AddFidelite for every calculation here.
                this.MetierDebit = MetierDebit;
                _DetVte = DetVte;

            }

            private decimal _RoundTruncate(decimal valeur)
            {
                // Truncates toward zero rather than rounding: with 2 decimals, 12.349 becomes
                // 12.34 and -12.349 becomes -12.34.
                decimal echelle = (decimal)Math.Pow(10, MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                return (Math.Truncate(valeur * echelle) / echelle);
            }

            public bool IsMessageDefectueux
            {
                // True only for a defective line that carries a non-empty label.
                get { return this.Libelle != "" && Defectueux; }
            }

            public string Libelle
            {
                get
                {
                    // A null label is written back as an empty string, so reading it normalizes
                    // the record.
                    if (_DetVte["libelle"] == null)
                        _DetVte["libelle"] = "";
                    return (string)_DetVte["libelle"];
                }
                set { _DetVte["libelle"] = value; }
            }

            public bool Defectueux
            {
                get
                {
                    return (bool)_DetVte["defectueux"];
                }
                set 
                {
                    // Clearing the defect flag also clears the label unless the line is in
                    // Fidelite status.
                    _DetVte["defectueux"] = value;
                    resetLibelle();
                }
            }

            public decimal PourcentageDeRemiseArticle
            {
                get 
                {
                    // Share of the gross amount given away: PV 10, quantity 2 and PVT 15 give 1 -
                    // 15/20 = 0.25. A zero gross amount gives 0.
                    if (PV * QT_Vte != 0)
                        return 1 - (_RoundTruncate(Math.Abs(PVT)) / Math.Abs(_RoundTruncate(PV * QT_Vte)));
                    return _RoundTruncate(0.0m);
                }
            }
        }
    }
}
