/*
 * Wires the whole load and save life cycle of a sale line (`_LigVte`) by attaching handlers to the
 * events of `CMetier`. After load, the handlers rebuild in-memory state from the stored rows: the
 * signature, the card, payment lines linked to detail lines, recognised sale prices, linked
 * customer orders, vouchers and service follow-ups. Before save, they either recompute every
 * line's discount, the totals and the per-rate VAT rows, or, for an auto-cancellation, only
 * reapply card discounts and prune payment lines. After save, they queue replication instructions
 * for vouchers, prepaid cards, orders and points. The lists filled at load and the single `ins`
 * batch created here are shared by the handlers, and that batch is sent once at the end of the
 * after-save, before-commit handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RepMetier;
using DalvaFen;
using ralrifen_GestionStock.Metier.Gestion;
using logger;
using RepGestionBase.Replication;
using ralrifen_GestionStock.Metier.Vente;
using static piu_GestionStock.QueVeuxTu;
using TemplateObjet;
using LoadResources;

namespace evroBex
{
    public partial class MetierDebit: CMetier
    {
        /// <summary>
        /// Keyed by long with int values.
        /// </summary>
        private Dictionary<long, int> _DicVte = new Dictionary<long, int>();

        /// <summary>
        /// Vouchers tied to this sale: those read at load through bon.no_ligvte, plus the dorrilix
        /// credit notes and end-of-ticket cheques added while preparing the save. Each one is saved
        /// before commit on the non-cancellation path.
        /// </summary>
        private List<MetierBon> _Listbon = new List<MetierBon>();
        /// <summary>
        /// Numbers of the vouchers returned by GetBonDebit at load; vouchers without a number are
        /// skipped. They are put in quarantine before commit only when the sale is an
        /// auto-cancellation and MetaFonction is false.
        /// </summary>
        private List<long> _ListbonRemove = new List<long>();
        /// <summary>
        /// Service follow-ups reached through the sale's detail lines; on auto-cancellation only
        /// the ones that already exist (IsCreation false) are quarantined.
        /// </summary>
        private List<MetierSuiviService> _ListSuiviService = new List<MetierSuiviService>();
        /// <summary>
        /// Customer order numbers read from si_lienvte at load; the set collapses duplicates, so
        /// each order gets a single InstMajCdeCliMagic before commit.
        /// </summary>
        private HashSet<long> _NoEntcdeclis = new HashSet<long>();

        /// <summary>
        /// Being private, this constructor can only be called from code inside MetierDebit; it sets
        /// the base flags and then attaches all event handlers below.
        /// </summary>
        private MetierDebit()
        {
            this.TransactionClient = true;
            this.SegmentationMagasin = true;
            // The same priority is reused for both SendToReplicateur calls in the save handlers.
            this.RepPriorities = Constantes.RepPriorities.Haute;

            // Rebuilds derived fields and helper objects from the freshly loaded sale line; later
            // save handlers depend on what is set up here.
            this.EvApresLoad += (object sender, ContexteMetierForLoadEventArgs e) =>
            {
                // Takes the signature of the newest duplicata row for this sale (highest ticket);
                // when no row exists the reader gives null and the loaded signature is left
                // unchanged.
                var sOldCarteSignature = (string)e.ContexteMetier.SQLReader(String.Format("SELECT duplicata.signature FROM " +
                    " duplicata WHERE duplicata.no_ligvte = {0} ORDER BY duplicata.ticket desc LIMIT 1", GetLigVteNoLigVte()));

                if (sOldCarteSignature != null)
                    this._LigVte["signature"] = sOldCarteSignature;

                //Création métier carte si carte utilisée
                if (this._LigVte["no_carte"] != null)
                {
                    // The card object is built from the loaded "carte" subtable only when a card
                    // number is present; vouchers and prepaid cards are then read for the sale
                    // date, and gifts are set.
                    this._MetierCarteClient = new MetierCarteClientInterne(e.ContexteMetier, this._LigVte.GetTable("carte"));

                    this._LectureBonEtCarteCP(e.ContexteMetier, this._MetierCarteClient, this._MetierJourneeVente.GetEntVteDateVte());
                    this.SetCadeaux(e.ContexteMetier);
                }

                if (this._LigVte["cptbonus"] == null)
                {
                    // A missing bonus counter is stored as 0, so the field always holds a number
                    // after load.
                    this._LigVte["cptbonus"] = 0;
                }

                if (this._LigVte["carteindex"] == null)
                {
                    // A missing card index is stored as 0, in the same way as cptbonus.
                    this._LigVte["carteindex"] = 0;
                }

                // A sale line without an entity revision cannot be loaded and throws a
                // FENBEZO_Exception; on a normal save the value is refreshed from the magasin row
                // anyway.
                if (this._LigVte["no_rev_entite"] == null)
                    throw new FENBEZO_Exception(150995079);

                // Filled by the bon query further down, then turned into MetierBon objects.
                List<long> bons = new List<long>();
                // Payment and detail rows are sorted by their numbers so every later pass runs in
                // ascending order; the save handler numbers code_ligne in this order, for example
                // detail rows 12, 9 and 15 become code_ligne 2, 1 and 3.
                this._LigVte.GetTables("modreg").Sort((TClassTable t1, TClassTable t2) => { return ((long)t1["no_modreg"]).CompareTo(((long)t2["no_modreg"])); });
                this._LigVte.GetTables("detvte").Sort((TClassTable t1, TClassTable t2) => { return ((long)t1["no_detvte"]).CompareTo(((long)t2["no_detvte"])); });
                foreach (TClassTable tModReg in this._LigVte.GetTables("modreg"))
                {
                    //avoir de partenaire
                    if (tModReg["no_bon"] != null)
                    {
                        // A payment line that carries a voucher number has a "bonlie" subtable;
                        // when its amount was not loaded, the voucher row is read by no_bon.
                        TClassTable tAvoir = tModReg.GetTable("bonlie");
                        if (tAvoir["montant"] == null)
                        {
                            tAvoir.Read(e.ContexteMetier, 
                                new ChampWhere("bonlie", String.Format("bonlie.no_bon = {0}", tModReg["no_bon"]))
                            );

                            // The wrapper's EvRg handler recomputes the voucher amount through
                            // RecalculMontantBon whenever this payment line's amount event fires;
                            // it is attached only when the voucher row had to be read.
                            ModReg ModRegAvoir = new ModReg(this, tModReg);
                            ModRegAvoir.EvRg += (sender2, e2) =>
                            {
                                var mrAvoir = (MetierDebit.ModReg)sender2;
                                this.RecalculMontantBon(mrAvoir);
                            };
                        }
                    }

                    //InfoVte
                    if (tModReg["infovte"] != null)
                    {
                        // Unreadable InfoVte XML is ignored; gift info is copied onto the payment
                        // row only when the parsed object has one.
                        try
                        {
                            var infovte = SerializableXml<InfoVte>.LoadFromXML((string)tModReg["infovte"]);

                            if (infovte.InfoCadeaux != null)
                                tModReg["infocadeaux"] = infovte.InfoCadeaux;
                        }
                        catch { }
                    }

                    // Payment lines tied to particular detail lines get a ModReg whose DetVtes are
                    // looked up by no_detvte in the sorted detail rows; these links are inserted
                    // again before commit.
                    if (tModReg.GetTables("lienmodregdetvte").Count > 0)
                    {
                        List<DetVte> Lignes = new List<DetVte>();
                        var detvte = this._LigVte.GetTables("detvte");
                        foreach (TClassTable tLinkDetVte in tModReg.GetTables("lienmodregdetvte"))
                        {
                            Lignes.Add(new DetVte(this, detvte.GetNo((long)tLinkDetVte["no_detvte"])));
                        }

                        if (Lignes.Count > 0)
                        {
                            var ModReg = new ModReg(this, tModReg);
                            ModReg.DetVtes = Lignes;
                        }
                    }
                }

                foreach (TClassTable tDetVte in this._LigVte.GetTables("detvte"))
                {
                    #region Infovte
                    // Both null and empty strings are skipped; parse errors are swallowed.
                    // RetourDorrilix copied here is what later makes the save create a dorrilix
                    // credit note.
                    if ((string)tDetVte["infovte"] != "" && (string)tDetVte["infovte"] != null)
                    {
                        try
                        {
                            var infovte = SerializableXml<InfoVte>.LoadFromXML((string)tDetVte["infovte"]);

                            if (infovte.InfoCadeaux != null)
                                tDetVte["infocadeaux"] = infovte.InfoCadeaux;

                            if (infovte.RetourDorrilix != null)
                                tDetVte["retourdorrilix"] = infovte.RetourDorrilix;
                        }
                        catch { }
                    }
                    #endregion
                    DetVte MDetVte = new DetVte(this, tDetVte);

                    // IsAchatCarte writes the card type into iTypecarte; when it returns 1 and the
                    // quantity is positive, the card's previous index is restored.
                    int iTypecarte = -1;
                    if ((MDetVte.IsAchatCarte(ref iTypecarte) == 1) && (MDetVte.QT_Vte > 0))
                    {
                        this._MetierCarteClient.RestaureCarteIndexOld();
                    }

                    // With a card discount, both pvt and pvtht are reset to the gross price so the
                    // save handler can subtract the discount once; for example qty 2 at 10 with
                    // RemiseCarte 3 gives 20 here and 17 after save.
                    if (MDetVte.RemiseCarte != decimal.Zero)
                    {
                        tDetVte["pvt"] = MDetVte.QT_Vte * MDetVte.PVUSaisie;
                        tDetVte["pvtht"] = MDetVte.QT_Vte * MDetVte.PVUSaisie;
                    }

                    //Essayer de redindentifier les soldes
                    if (MDetVte.IsSoldeOrPromo && tDetVte["no_article"] != null)
                    {
                        // Non-reducing sale (PVS) and promo (PVP) prices are fetched for the
                        // article so the entered total can be matched against them.
                        var PVSNonReducteur=P_PVS(e.ContexteMetier, (long)tDetVte["no_article"], false);
                        var PVPNonReducteur=P_PVP(e.ContexteMetier, (long)tDetVte["no_article"], false);
                        // PVS is tried before PVP; on a match the line is marked as an automatic
                        // sale price and the unit price is kept. For example PVS 8, qty 3 and
                        // PVTSaisie 24 give issoldeauto true and pvsauto 8; when neither price
                        // matches, the line is left untouched.
                        if (MDetVte.PVTSaisie == (PVSNonReducteur) * MDetVte.QT_Vte)
                        {
                            tDetVte["issoldeauto"] = true;
                            tDetVte["pvsauto"] = PVSNonReducteur;
                        }
                        else if (MDetVte.PVTSaisie == (PVPNonReducteur)*MDetVte.QT_Vte)
                        {
                            tDetVte["issoldeauto"] = true;
                            tDetVte["pvsauto"] = PVPNonReducteur;
                        }
                    }
                }

                // Collects each linked customer order once; the set is consumed before commit.
                foreach (TClassTable tVenLieCdeCli in this._LigVte.GetTables("si_lienvte"))
                {
                    long no_si_entcdecli = (long)tVenLieCdeCli["no_si_entcdecli"];
                    if (_NoEntcdeclis.Contains(no_si_entcdecli) == false)
                        _NoEntcdeclis.Add(no_si_entcdecli);
                }

                // Each bon row pointing to this sale line is loaded as a MetierBon into _Listbon.
                e.ContexteMetier.SQLReader(
                    string.Format("SELECT no_bon FROM bon WHERE no_ligvte = {0}", GetLigVteNoLigVte()),
                    data =>
                    {
                        bons.Add(data.DataReader.GetInt64(0));
                    });

                foreach (long NoBon in bons)
                    _Listbon.Add(MetierBon.LoadFromBon(e.ContexteMetier, NoBon));

                // Vouchers found by GetBonDebit are remembered by number so an auto-cancellation
                // can quarantine them.
                foreach (MetierBon mb in GetBonDebit(e.ContexteMetier))
                    if (mb.GetBonNoBon().HasValue)
                        _ListbonRemove.Add(mb.GetBonNoBon().Value);

                List<long> ts_suivis = new List<long>();
                // Follow-ups are reached through their detail line, since ts_suivis is filtered by
                // the detvte's no_ligvte.
                e.ContexteMetier.SQLReader(
                    string.Format("SELECT no_ts_suivis FROM ts_suivis LEFT JOIN detvte USING(no_detvte) WHERE no_ligvte = {0}", GetLigVteNoLigVte()),
                    data =>
                    {
                        ts_suivis.Add(data.DataReader.GetInt64(0));
                    });

                foreach (long NoSui in ts_suivis)
                    _ListSuiviService.Add(MetierSuiviService.LoadFromSuiviService(e.ContexteMetier, NoSui));

                // The cast assumes no_vendeur was loaded as a non-null number.
                this.SetVendeur(e.ContexteMetier, (long)this._LigVte["no_vendeur"]);

                // Guarantees that a RAndRemise payment line exists; a newly added one gets
                // TagValide false, so the save filter deletes it unless TagValide is set back to
                // true. RfCalcul is attached to whichever line is found or created.
                ModReg mr = this.RechercherRemise(ComportementReglement.RAndRemise);

                if (mr == null)
                {
                    mr = this.AddModReg(ComportementReglement.RAndRemise);
                    mr.TagValide = false;
                }

                mr.EvRg +=RfCalcul;

                // Same placeholder rule for RAndRemiseOff, without any event handler.
                mr = this.RechercherRemise(ComportementReglement.RAndRemiseOff);

                if (mr == null)
                    this.AddModReg(ComportementReglement.RAndRemiseOff).TagValide = false;
            };

            // Added before the second EvAvantSauvegardeBlock handler further down; it binds the
            // save context to the sale day's store.
            this.EvAvantSauvegardeBlock += (sender, e) =>
            {
                e.ContexteDeSauvegarde.SetMagasin(this._MetierJourneeVente.GetEntVteNoMagasin());
            };

            // A single instruction batch per instance, captured by the save handlers:
            // EvAvantSauvegarde adds dorrilix and loyalty instructions, and the before-commit
            // handler adds the rest and sends the whole batch.
            Instructions ins = new Instructions();
            // Prepares the sale line before it is written: profile revision, discounts, times,
            // totals, VAT rows and payment-line pruning.
            this.EvAvantSauvegarde += (sender, e) =>
            {
                // In isolated mode a save is refused with a FENBEZO_Exception unless the sale day
                // is an import.
                if (e.ContexteMetier.IsolatedMode && !this.MetierJourneeVente.Importation)
                    throw new FENBEZO_Exception(150995096);

                // The profile's user revision is read by profile number and stored on the sale
                // line.
                long iProfilNoRev = Convert.ToInt64(e.ContexteMetier.SQLReader(string.Format("SELECT no_rev_user FROM profil WHERE no_profil = {0}", e.ContexteMetier.UserParams.No_Profil)));

                this._LigVte["no_rev_profil"] = iProfilNoRev;

                // Runs before the per-line loop, which reads each line's RemiseAutoArticle.
                this.Calcule_Remise_Article();

                DateTime localNow = DateTime.Now;
                // A forced time replaces the local clock for the sale and detail rows; heureutc
                // below still comes from the real UTC clock.
                if (this._LigVte["heureforce"] != null) localNow = (DateTime)this._LigVte["heureforce"];

                DateTime utcNow = DateTime.UtcNow;

                // Normal path when autoannulation is null or false; otherwise the else branch only
                // reapplies card discounts and prunes payment lines.
                if (this._LigVte["autoannulation"] == null || ((bool)this._LigVte["autoannulation"] == false))
                {
                    this._LigVte["heure"] = localNow;
                    this._LigVte["heureutc"] = utcNow;

                    // Existing VAT rows are deleted, then rebuilt in the same collection from the
                    // current detail lines.
                    TClassTables tvavtes = this._LigVte.GetTables("tvavte");

                    foreach (TClassTable tTvaVte in tvavtes)
                    {
                        tTvaVte.Delete();
                    }

                    // One VAT row per distinct Taxe1 rate; for lines at 20, 5.5 and 20 two rows
                    // are built, and the first line seen at a rate supplies code_tva.
                    var reels = new Dictionary<decimal, TClassTable>();
                    decimal totalht = 0;
                    decimal totalttc = 0;
                    decimal totaletht = 0;
                    decimal totalettc = 0;
                    decimal totalremiseht = 0;
                    decimal totalremisettc = 0;
                    int iCodeLigne = 0;

                    foreach (TClassTable tDetvte in this._LigVte.GetTables("detvte"))
                    {
                        DetVte d = new DetVte(this, tDetvte);

                        // The store setting decides whether the discount is applied to the pre-tax
                        // price (pvtht) or the tax-inclusive price (pvt); the rule is the same in
                        // both branches.
                        if (this._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                        {
                            // The card discount wins when the price after it is smaller in
                            // absolute value than the price after the automatic discount. For
                            // example qty 1 at 50 with RemiseCarte 10 gives 40; pvtht 50 with
                            // RemiseAutoArticle 5 gives 45; 40 < 45, so pvtht becomes 40 with
                            // status RemiseCarte.
                            if ((d.RemiseCarte != decimal.Zero) && Math.Abs(d.QT_Vte * d.PVUSaisie - d.RemiseCarte) < Math.Abs((decimal)d._DetVte["pvtht"] - d.RemiseAutoArticle))
                            {
                                d.Statut = StatutVte.RemiseCarte;
                                tDetvte["pvtht"] = (d.QT_Vte * d.PVUSaisie) - d.RemiseCarte;
                            }
                            else
                            {
                                // Otherwise a non-zero automatic discount is subtracted from the
                                // current pvtht.
                                if (d.RemiseAutoArticle != decimal.Zero)
                                {
                                    d.Statut = StatutVte.RemiseAuto;
                                    tDetvte["pvtht"] = (decimal)tDetvte["pvtht"] - d.RemiseAutoArticle;
                                }
                            }
                        }
                        else
                        {
                            // Same choice as above, applied to pvt: the gross price less the card
                            // discount, or pvt less the automatic discount.
                            if ((d.RemiseCarte != decimal.Zero) && Math.Abs(d.QT_Vte * d.PVUSaisie - d.RemiseCarte) < Math.Abs((decimal)d._DetVte["pvt"] - d.RemiseAutoArticle))
                            {
                                d.Statut = StatutVte.RemiseCarte;
                                tDetvte["pvt"] = (d.QT_Vte * d.PVUSaisie) - d.RemiseCarte;
                            }
                            else
                            {
                                if (d.RemiseAutoArticle != decimal.Zero)
                                {
                                    d.Statut = StatutVte.RemiseAuto;
                                    tDetvte["pvt"] = (decimal)tDetvte["pvt"] - d.RemiseAutoArticle;
                                }
                            }
                        }
                        
                        // Once the chosen discount is part of the price, the automatic discount is
                        // reset to zero and the line is recalculated.
                        d.RemiseAutoArticle = decimal.Zero;
                        d.CalCulSurModification(false);

                        tDetvte["heure"] = localNow;
                        // code_ligne runs 1..n in the sorted detail order; every line gets the
                        // same time.
                        tDetvte["code_ligne"] = ++iCodeLigne;

                        // A new wrapper reads the values after recalculation; these feed the
                        // totals and the VAT row.
                        DetVte tDetVteUpdated = new DetVte(this, tDetvte);

                        totalht += tDetVteUpdated.PVTHT_Reel;
                        totalttc += tDetVteUpdated.PVTTTC_Reel;
                        totaletht += tDetVteUpdated.EcoTaxeHT;
                        totalettc += tDetVteUpdated.EcoTaxeTTC;

                        TClassTable r = null;
                        if (!reels.ContainsKey(tDetVteUpdated.Taxe1))
                        {
                            r = tvavtes.AddNewClassTable();
                            r["taxe1"] = tDetVteUpdated.Taxe1;
                            r["code_tva"] = tDetVteUpdated.CodeTva;

                            reels.Add(tDetVteUpdated.Taxe1, r);
                        }
                        else
                        {
                            r = reels[tDetVteUpdated.Taxe1];
                        }

                        // Each VAT row accumulates the discounts, VAT, eco-tax and real prices of
                        // every line at its rate.
                        r["remisettc"] = (decimal)r["remisettc"] + tDetVteUpdated.RemiseTTC;
                        r["remiseht"] = (decimal)r["remiseht"] + tDetVteUpdated.RemiseHT;
                        r["remiseartttc"] = (decimal)r["remiseartttc"] + tDetVteUpdated.RemiseArtTTC;
                        r["remiseartht"] = (decimal)r["remiseartht"] + tDetVteUpdated.RemiseArtHT;
                        r["tva"] = (decimal)r["tva"] + tDetVteUpdated.TVA;
                        r["ecotaxeht"] = (decimal)r["ecotaxeht"] + tDetVteUpdated.EcoTaxeHT;
                        r["ecotaxettc"] = (decimal)r["ecotaxettc"] + tDetVteUpdated.EcoTaxeTTC;
                        r["pvtttc"] = (decimal)r["pvtttc"] + tDetVteUpdated.PVTTTC_Reel;
                        r["pvtht"] = (decimal)r["pvtht"] + tDetVteUpdated.PVTHT_Reel;

                        // The sale's discount totals combine the global and the per-article
                        // discounts.
                        totalremiseht = totalremiseht + tDetVteUpdated.RemiseHT + tDetVteUpdated.RemiseArtHT;
                        totalremisettc = totalremisettc + tDetVteUpdated.RemiseTTC + tDetVteUpdated.RemiseArtTTC;
                        tDetVteUpdated.CalculInfoVte();
                        //Si retour dorrilix
                        if (tDetVteUpdated.RetourDorrilix != null)
                        {
                            // A dorrilix return produces a credit-note voucher for MontantCh, for
                            // the member, dated on the sale day, in the store currency and tied to
                            // this sale line; BFTypeDorrilix is OR-ed into its existing flags.
                            MetierBon MetierAvoirChequeCadeauDorrilix = new MetierBon();
                            MetierAvoirChequeCadeauDorrilix.SetBonDateEmis(e.ContexteMetier, _MetierJourneeVente.GetEntVteDateVte());
                            MetierAvoirChequeCadeauDorrilix.SetBonNoMonnaies(_MetierJourneeVente.MonnaiesMagasin.GetPariteNoMonnaies());
                            var dorrilix = tDetVteUpdated.RetourDorrilix;
                            MetierAvoirChequeCadeauDorrilix.SetBonTypeBon(e.ContexteMetier, TType_Bon.Avoir);
                            MetierAvoirChequeCadeauDorrilix.SetBonMontant(dorrilix.MontantCh);
                            MetierAvoirChequeCadeauDorrilix.SetBonNoMembre(dorrilix.No_Membre);
                            MetierAvoirChequeCadeauDorrilix.SetBonLibelle(dorrilix.Libelle);
                            MetierAvoirChequeCadeauDorrilix.SetBonNoLigVte(_LigVte.GetMagicField("no_ligvte"));
                            MetierAvoirChequeCadeauDorrilix.SetBonFlag((Int32)BonFlag.BFTypeDorrilix | MetierAvoirChequeCadeauDorrilix.GetBonFlag());

                            // With ParamsDorrilixNJ 30, the voucher is valid until the sale date
                            // plus 30 days; zero or a negative value leaves it without an end
                            // date.
                            int iNjRetourDorrilix = e.ContexteMetier.UserParams.GetInt32("ParamsDorrilixNJ");
                            if (iNjRetourDorrilix > 0)
                            {
                                MetierAvoirChequeCadeauDorrilix.SetBonDateValidite(this._MetierJourneeVente.GetEntVteDateVte().AddDays(iNjRetourDorrilix));
                            }
                            else
                            {
                                MetierAvoirChequeCadeauDorrilix.SetBonDateValidite(null);
                            }
                            // Saved with the other vouchers before commit. The dorrilix counter
                            // goes up by 1 here and is taken down by 1 when an auto-cancellation
                            // is committed.
                            _Listbon.Add(MetierAvoirChequeCadeauDorrilix);

                            //IndispensableWS : signalement nombre d'avoirs dorrilix remboursables par magasin
                            ins.Add(new InsUpdateMagic("dorrilix",
                                new Field[] { new UField("cptvte", 1, "+", string.Empty) },
                                tDetVteUpdated.RetourDorrilix.No_Dorrilix));

                            ins.Add(new InsUpdateMagic("detvte", new Field[] { new UField("maj", 2, "+",string.Empty) }, tDetVteUpdated.GetMagicField));
                        }

                        // A line with a zero real price that is not a prepaid-card line is logged
                        // as a free article, except while the sale day is in recovery.
                        if (tDetVteUpdated.PVTTTC_Reel==0 && (tDetVteUpdated.IsCPCarte()==-1) && !_MetierJourneeVente.Recuperation)//Audit Article offert sur Ligne de vente
                            e.ContexteMetier.Logs.NF525.Audit328_PassageArticleOfferte(InfoVente().ToString(),"Article offert : "+tDetVteUpdated._FormatDescriptif(true));
                    }

                    

                    ((TClassTables)tvavtes).Sort((x, y) =>
                    {
                        // VAT rows are ordered by ascending rate and numbered from 1; with rates
                        // 20 and 5.5, the 5.5 row gets code_ligne 1.
                        return ((decimal)x["taxe1"]).CompareTo((decimal)y["taxe1"]);
                    });

                    iCodeLigne = 0;
                    foreach (TClassTable tTvaVte in tvavtes)
                    {
                        tTvaVte["code_ligne"] = ++iCodeLigne;
                    }

                    // The sale totals are the sums over all lines; n_ligne is the detail count and
                    // soldepoint is reset to 0.
                    this._LigVte["pvtht"] = totalht;
                    this._LigVte["pvtttc"] = totalttc;
                    this._LigVte["ecotaxeht"] = totaletht;
                    this._LigVte["ecotaxettc"] = totalettc;
                    this._LigVte["remiseht"] = totalremiseht;
                    this._LigVte["remisettc"] = totalremisettc;
                    this._LigVte["n_ligne"] = this._LigVte.GetTables("detvte").Count;
                    this._LigVte["soldepoint"] = 0;

                    if (this.IsCarte())
                    {
                        // With a card, its account number is copied onto the sale line.
                        this._LigVte["no_carte_compte"] = this.MetierCarteClient.GetCarteClientNoCarte();
                    }

                    // A payment line is deleted when rg is null; or when rg is 0 with no
                    // transaction id, detaxe tag or linked order; or when tagvalide is false; or
                    // when desactivation is true. For example rg 0 with transacid "" is deleted,
                    // but rg 0 with transacid "T1" is kept.
                    foreach (TClassTable tModReg in this._LigVte.GetTables("modreg"))
                    {
                        // On ne sauvegarde que les lignes non déclenchées
                        if (tModReg["rg"] == null ||
                            (((decimal)tModReg["rg"] == 0 && (tModReg["transacid"] == null || (string)tModReg["transacid"] == "")
                            && tModReg["tagdetaxe"] == null && tModReg["no_si_entcdecli"] == null)
                             || ((tModReg["tagvalide"] != null && !(bool)tModReg["tagvalide"])
                                || ((tModReg["desactivation"] != null && (bool)tModReg["desactivation"])))))
                            tModReg.Delete();
                        var d = new ModReg(this, tModReg);

                        d.CalculInfoVte();
                    }

                    // The entity revision is taken from the store row; when no row is returned the
                    // loaded value stays.
                    e.ContexteMetier.SQLReader(string.Format("SELECT no_rev_entite FROM magasin WHERE no_magasin = {0}",
                        this._MetierJourneeVente.GetEntVteNoMagasin()),
                        data =>
                        {
                            this._LigVte["no_rev_entite"] = data.DataReader.GetInt64(0);
                        }
                        );

                    // End-of-ticket automatic cheques join _Listbon and are saved before commit.
                    _Listbon.AddRange(ChequeAutoFinDeTicket(e.ContexteMetier));
                }

                else
                {
                    // An auto-cancellation must run in the same training mode as the sale line,
                    // otherwise a FENBEZO_Exception is thrown.
                    if((bool)this._LigVte["modeecole"] != e.ContexteMetier.ModeEcoleCaisse)
                        throw new FENBEZO_Exception(150995097);

                    //Gestion des annulations on ne touche pas aux champs à zero
                    foreach (TClassTable tDetvte in this._LigVte.GetTables("detvte"))
                    {
                        // Only the card discount is reapplied here; automatic discounts, totals
                        // and VAT rows are left as loaded.
                        DetVte d = new DetVte(this, tDetvte);

                        if (this._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                        {
                            if ((d.RemiseCarte != decimal.Zero) && Math.Abs(d.QT_Vte * d.PVUSaisie - d.RemiseCarte) < Math.Abs((decimal)d._DetVte["pvtht"] - d.RemiseAutoArticle))
                            {
                                d.Statut = StatutVte.RemiseCarte;
                                tDetvte["pvtht"] = (d.QT_Vte * d.PVUSaisie) - d.RemiseCarte;
                            }
                        }
                        else
                        {
                            if ((d.RemiseCarte != decimal.Zero) && Math.Abs(d.QT_Vte * d.PVUSaisie - d.RemiseCarte) < Math.Abs((decimal)d._DetVte["pvt"] - d.RemiseAutoArticle))
                            {
                                d.Statut = StatutVte.RemiseCarte;
                                tDetvte["pvt"] = (d.QT_Vte * d.PVUSaisie) - d.RemiseCarte;
                            }
                        }
                    }

                    // Same pruning rule as on the normal path.
                    foreach (TClassTable tModReg in this._LigVte.GetTables("modreg"))
                    {
                        // On ne sauvegarde que les lignes non déclenchées
                        if (tModReg["rg"] == null ||
                            (((decimal)tModReg["rg"] == 0 && (tModReg["transacid"] == null || (string)tModReg["transacid"] == "")
                            && tModReg["tagdetaxe"] == null && tModReg["no_si_entcdecli"] == null)
                             || ((tModReg["tagvalide"] != null && !(bool)tModReg["tagvalide"])
                                || ((tModReg["desactivation"] != null && (bool)tModReg["desactivation"])))))
                            tModReg.Delete();
                    }
                }
                // On both paths the sale day's training mode must match the till's, and that mode
                // is then written onto the sale line.
                if( (bool)this.MetierJourneeVente._EntVte["modeecole"] != e.ContexteMetier.ModeEcoleCaisse)
                    throw new FENBEZO_Exception(150995097);

                this._LigVte["modeecole"] = e.ContexteMetier.ModeEcoleCaisse;

                // The loyalty closing instruction joins the batch sent before commit.
                ins.Add(FinFidelite());
                this.SetVersionProgramme();
            };

            // Handles auto-cancellation: when true, the cancelled line is flagged directly through
            // the replicator. When false, this sale records itself as a modification of that line,
            // and a reverse sale is built by Annulation, checked for training mode, and saved.
            this.EvAvantSauvegardeBlock += (sender, e) =>
            {
                if (this._LigVte["autoannulation"] != null)
                {
                    if ((bool)this._LigVte["autoannulation"] == true)
                    {
                        e.ContexteMetier.SendToReplicateur(new InstructionUpdate("ligvte",
                            new Field[] { new Field("annulation", true) },
                            Convert.ToString(this._LigVte["autoannule_no_ligvte"])), RepPriorities,
                            Constantes.JobTypes.Validation, new string[] { this._MetierJourneeVente.GetEntVteNoMagasin().ToString() });
                    }
                    else
                    {
                        this._LigVte["no_ligvteann"] = null;
                        this._LigVte["no_ligvtemodif"] = this._LigVte["autoannule_no_ligvte"];

                        MetierDebit MetierVenteInverse =
                            Annulation(e.ContexteMetier, (long?)this._LigVte["autoannule_no_ligvte"], (string)this._LigVte["annulationlibelle"]);

                        if(MetierVenteInverse != null && (bool)MetierVenteInverse._LigVte["modeecole"] != e.ContexteMetier.ModeEcoleCaisse)
                            throw new FENBEZO_Exception(150995097);

                        // The null-conditional call leaves a missing reverse sale untouched; the
                        // reverse sale keeps the till id of the line being cancelled.
                        MetierVenteInverse?.SetNomLogiciel("");// Annulation auto venant du nomlaogiciel courant, mais id caisse de la ligne à annuler
                        if (MetierVenteInverse != null)
                            MetierVenteInverse.Sauvegarde(e.ContexteMetier, false);
                    }

                    // The cancellation audit entry is written whenever a cancelled line number is
                    // set, on either branch.
                    if (this._LigVte["autoannule_no_ligvte"] != null)
                    {
                        e.ContexteMetier.Logs.NF525.Audit190_AnnulationComptableTicket(RepGestionBase.Signature.FormatNF525DocumentTicket((long)this._LigVte["autoannule_no_ligvte"]));
                    }
                }
            };

            // Turns the saved sale into replication instructions, saves vouchers and prepaid
            // cards, and finally sends the batch.
            this.EvApresSauvegardeAvantCommit += (sender, e) =>
            {
                foreach (TClassTable tDetVte in this._LigVte.GetTables("detvte"))
                {
                    // One detail-update instruction per detail line, keyed by its magic number.
                    ins.Add(new InstMajDetvteMagic(tDetVte.GetMagicField("no_detvte")));
                }

                if (this.MetaFonction == false)
                {
                    foreach (long no_si_entcdecli in this._NoEntcdeclis)
                    {
                        ins.Add(new InstMajCdeCliMagic(
                            no_si_entcdecli.ToString(),
                            this._LigVte.GetMagicField("no_ligvte")));
                    }
                }

                MetierBon b;
                if (this.MetaFonction == false)
                {
                    // For each payment line, the detail links restored at load are inserted again
                    // and its vouchers and prepaid cards are processed.
                    var reglements = this.GetModRegs(true);
                    foreach (ModReg r in reglements)
                    {
                        if (r.DetVtes != null && r.DetVtes.Count > 0)
                        {
                            foreach (DetVte d in r.DetVtes)
                            {
                                ins.Add(new InsInsertMagic("lienmodregdetvte",
                                    r._ModReg.GetMagicField("no_modreg"),
                                    d._DetVte.GetMagicField("no_detvte")));
                            }
                        }

                        // A voucher created by this payment gets the member, is saved, and its
                        // number is written back to the payment line.
                        b = r.GetMetierCreateBon(e.ContexteMetier);
                        if (b != null)
                        {
                            if (this.IsMembre())
                            {
                                b.SetBonNoMembre(this.MetierCarteClient.GetCarteClientNoMembre());
                            }

                            b.Sauvegarde(e.ContexteMetier);
                            ins.Add(new InsUpdateMagic("modreg", new Field[] { b.GetPrincipalMagicField("no_bon") }, r._ModReg.GetMagicField("no_modreg")));

                            long? noDocSrc = b.GetBonNoSiEntCdeCli();
                            // When the voucher comes from a customer order, the order's etat is
                            // set to 0 and each detail row found has its qte_annul set to 0.
                            if (noDocSrc.HasValue)
                            {
                                ins.Add(new InsUpdateMagic("si_entcdecli", new Field[] { new Field("etat", 0) }, b.GetBonNoSiEntCdeCli()));

                                e.ContexteMetier.SQLReader(string.Format(
                                "SELECT no_si_detcdecli, qte_cde - qte_exp FROM si_detcdecli LEFT JOIN si_ligcdecli USING(no_si_ligcdecli) WHERE no_si_entcdecli = {0}", b.GetBonNoSiEntCdeCli()),
                                    data =>
                                    {
                                        ins.Add(new InsUpdateMagic("si_detcdecli", new Field[] { new Field("qte_annul", 0) }, data.DataReader.GetInt32(0)));
                                    }
                                    );
                            }
                        }

                        b = r.GetMetierRetourBon();
                        if (b != null)
                        {
                            // A returned voucher is updated; the boolean is true unless this is an
                            // auto-cancellation.
                            ins.Add(new InstMajBon((long)b.GetBonNoBon(), this._LigVte["autoannulation"] == null || ((bool)this._LigVte["autoannulation"]) == false));
                        }
                        else if (this._LigVte["autoannulation"] != null && ((bool)this._LigVte["autoannulation"]) == true)
                        {
                            // On passe le bon créé en quarantaine dans le cas d'une auto-annulation
                            b = r.GetMetierEmissionBon();
                            // On auto-cancellation, an emission voucher that already existed is
                            // quarantined; its order gets etat 50 with the current time as
                            // date_annulation.
                            if (b != null && b.IsCreation() == false)
                            {
                                ins.Add(new InstructionQuarantaine("bon", b.GetBonNoBon().ToString()));

                                long? noDocSrc = b.GetBonNoSiEntCdeCli();
                                if (noDocSrc.HasValue)
                                {
                                    ins.Add(new InsUpdateMagic("si_entcdecli", new Field[] { new Field("etat", 50), new Field("date_annulation", DateTime.Now) }, b.GetBonNoSiEntCdeCli()));

                                    e.ContexteMetier.SQLReader(string.Format(
                                    "SELECT no_si_detcdecli, qte_cde - qte_exp FROM si_detcdecli LEFT JOIN si_ligcdecli USING(no_si_ligcdecli) WHERE no_si_entcdecli = {0}", b.GetBonNoSiEntCdeCli()),
                                      data =>
                                      {
                                          // qte_annul is the remaining quantity, floored at 0:
                                          // ordered 5 and shipped 2 gives 3, ordered 2 and shipped
                                          // 3 gives 0.
                                          ins.Add(new InsUpdateMagic("si_detcdecli", new Field[] { new Field("qte_annul", Math.Max(0, data.DataReader.GetInt32(1))) }, data.DataReader.GetInt32(0)));
                                      });
                                }
                            }
                        }
                        // Gestion compteurs dorrilix en cas d'annulation
                        if (this._LigVte["autoannulation"] != null && ((bool)this._LigVte["autoannulation"]) == true)
                        {
                            // On auto-cancellation, each dorrilix return line takes 1 off its
                            // counter, undoing the increment queued when the sale was made.
                            foreach (TClassTable tDetVte in this._LigVte.GetTables("detvte"))
                            {
                                DetVte detail = new DetVte(this, tDetVte);
                                // Dorrilix
                                if (detail.RetourDorrilix != null)
                                {
                                    //IndispensableWS : saisie ou annulation vente retour dorrilix
                                    ins.Add(new InsUpdateMagic("dorrilix",
                                        new Field[] { new UField("cptvte", 1, "-", string.Empty) },
                                        detail.RetourDorrilix.No_Dorrilix));
                                }
                            }
                        }

						if (r.TypeReglement == ComportementReglement.CPCarte)
						{
							MetierCPCarte mcpc = r.MetierCPCarte;
							// A newly sold prepaid card keeps its off amount, is marked sold, is
							// saved, and its number is written to the payment line.
							if (r.IsCreationCPCarte)
							{
								mcpc.SauveMontantOFF();
								mcpc.SetCPCarteVendue(true);
								mcpc.Sauvegarde(e.ContexteMetier);
								ins.Add(new InsUpdateMagic("modreg", new Field[] { mcpc.GetPrincipalMagicField("no_cp_carte") }, r._ModReg.GetMagicField("no_modreg")));
							}
							//Si la cp est rechargeable 
							else if (mcpc.MetierCPParam.OptionCP.Rechargeable)
							{
								// An expired rechargeable card has its whole value subtracted, so
								// a card at 25 gets "+ -25" and ends at 0.
								if (mcpc.MetierCPParam.OptionCP.ResetMontantSiRechercheDatePerime)
								{
									DateTime? dateValidité = mcpc.GetCPCarteDateValidite();
									//Le montant de la carte est remis à zéro
									//Si date_validite < date_jour)
									if ((mcpc.GetCPCarteDateValidite() != null) && (dateValidité < _MetierJourneeVente.GetEntVteDateVte()))
									{
										ins.Add(new InsUpdateMagic("cp_carte", new Field[] { new UField("valeur", -mcpc.GetCPCarteValeur(), "+", string.Empty) }, mcpc.GetPrincipalMagicField("no_cp_carte")));
									}
								}
								// The validity is recomputed from the sale date; "%nil%" is stored
								// when the card has no end date.
								if (mcpc.MetierCPParam.OptionCP.RecalculValidite)
								{
									DateTime? df = mcpc.GetCalculDateValidite(_MetierJourneeVente.GetEntVteDateVte());
									//Si une date de validité est défini
									if (df != null) {
										ins.Add(new InsUpdateMagic("cp_carte", 
											new Field[] { new Field("date_validite", StringSQL.FormatSQLDate((DateTime)df)) }, 
											mcpc.GetPrincipalMagicField("no_cp_carte")));
									}
									//Si la validité est sans fin 
									else {
                                        ins.Add(new InsUpdateMagic("cp_carte",
											new Field[] { new Field("date_validite", "%nil%") },
											mcpc.GetPrincipalMagicField("no_cp_carte")));
									}
								}
							}
							//Bonus actif + date droit aux bonus + date debut/fin respectée : on ajoute les bonus
							if (mcpc.MetierCPParam.OptionCP.ActiverBonus &&
								(!mcpc.MetierCPParam.OptionCP.ADateDebut || mcpc.MetierCPParam.OptionCP.DateDebut <= _MetierJourneeVente.GetEntVteDateVte()) &&
								(!mcpc.MetierCPParam.OptionCP.ADateFin || mcpc.MetierCPParam.OptionCP.DateFin >= _MetierJourneeVente.GetEntVteDateVte()))
							{
								ins.Add(new InsUpdateMagic("cp_carte", new Field[] { new UField("valeur", Math.Round(-r.Rg * mcpc.MetierCPParam.OptionCP.P100 / 100, e.ContexteMetier.UserParams.LocalComportement.TailleDecimal), "+", string.Empty) }, mcpc.GetPrincipalMagicField("no_cp_carte")));
							}
						}
						else if (r.TypeReglement == ComportementReglement.CPCarteGratuit)
						{
							MetierCPCarte mcpc = r.MetierCPCarte;
							// A free card usable once is locked after use.
							if (mcpc.MetierCPParam.OptionCP.UtilisableUneFois)
							{
								ins.Add(new InsUpdateMagic("cp_carte", new Field[] { new Field("verrou", true) }, mcpc.GetPrincipalMagicField("no_cp_carte")));
							}
						}
					}
                }

                

                // Auto-cancellation: vouchers and existing follow-ups of the cancelled sale are
                // quarantined, and quarantine instructions are added for each point row of the
                // cancelled line.
                if (this._LigVte["autoannulation"] != null && ((bool)this._LigVte["autoannulation"]) == true)
                {
                    if (this.MetaFonction == false)
                    {
                        foreach (long iNoBon in this._ListbonRemove)
                        {
                            ins.Add(new InstructionQuarantaine("bon", iNoBon.ToString()));
                        }
                    }
                    if (this.MetaFonction == false)
                    {
                        foreach (MetierSuiviService tsSuiv in this._ListSuiviService)
                        {
                            if (tsSuiv.IsCreation() == false)
                            {
                                ins.Add(new InstructionQuarantaine("ts_suivis", tsSuiv.GetTSSuivieNoTSSuivis().ToString()));
                            }
                        }
                    }
                    e.ContexteMetier.SQLReader(String.Format(
                        "SELECT point FROM cartepointflottant WHERE no_ligvte = {0}", this._LigVte["autoannule_no_ligvte"]),
                        Data =>
                        {
                            int ipoint = Data.DataReader.GetInt32(0);
                            ins.Add(new InstQuanrantaineWithCondition("cartepointflottant", "cartepointflottant.no_ligvte = {0}", TypeQuarantaine.Quarantaine,
                                new Field[] { new Field("no_ligvte", Convert.ToString(this._LigVte["autoannule_no_ligvte"])) }, false));
                            ins.Add(new InstQuanrantaineWithCondition("cartepointflottant", "cartepointflottant.no_ligvte = {0}", TypeQuarantaine.Quarantaine,
                                new Field[] { new Field("no_ligvte", Convert.ToString(this._LigVte["autoannule_no_ligvte"])) }, false));

                        }
                        );
                }
                else
                {
                    Instruction inspoints = null;
                    // A non-zero floating-point total inserts a cartepointflottant row for the
                    // card and sale day; the card number is null when the card has none.
                    if (this._LigVte["pointflottant"] != null && (int)this._LigVte["pointflottant"] != 0)
                    {
                        //remplir point sur vente 
                        inspoints = new InsInsertMagic("cartepointflottant",
                            new Field("point", (int)this._LigVte["pointflottant"]),
                            new Field("no_carte", this.MetierCarteClient.GetCarteClientNoCarte()?.ToString()),
                            new Field("datecreation", this._MetierJourneeVente.GetEntVteDateVte()),
                            this._LigVte.GetMagicField("no_ligvte"));
                        ins.Add(inspoints);
                    }



                    // Saves every voucher gathered at load or during save preparation.
                    foreach (MetierBon mb in this._Listbon)
                        mb.Sauvegarde(e.ContexteMetier);

                    // A gift-cheque payment whose gift info asks for a cheque creates a Cheque
                    // voucher. Its amount takes precedence over the percentage; it is tied to the
                    // member and to this sale.
                    ModReg ModChequeCadeau = RechercherReg(ComportementReglement.CCCadeau,
                        null );

                    if (ModChequeCadeau != null && ModChequeCadeau.InfoCadeaux != null && ModChequeCadeau.InfoCadeaux.cheque)
                    {
                        var _Bon = new MetierBon();
                        _Bon.SetBonTypeBon(e.ContexteMetier, TType_Bon.Cheque);
                        _Bon.SetBonDateEmis(e.ContexteMetier, _MetierJourneeVente.GetEntVteDateVte());
                        _Bon.SetBonNoMonnaies(_MetierJourneeVente.MonnaiesMagasin.GetPariteNoMonnaies());
                        _Bon.SetBonLibelle(LoadResources.LoadPack.StringFormat("Création Automatique : {0:d}", _Bon.GetBonDateEmis()));

                        if (ModChequeCadeau.InfoCadeaux.Montant != null)
                        {
                            _Bon.SetBonMontant(ModChequeCadeau.InfoCadeaux.Montant.Value);
                        }
                        else if (ModChequeCadeau.InfoCadeaux.Pourcentage != null)
                        {
                            _Bon.SetBonPourcentage(ModChequeCadeau.InfoCadeaux.Pourcentage.Value);
                        }

                        if (this.IsMembre())
                        {
                            _Bon.SetBonNoMembre(this.MetierCarteClient.GetCarteClientNoMembre());
                        }
                        _Bon.SetBonNoLigVte(this._LigVte.GetMagicField("no_ligvte"));

                        _Bon.Sauvegarde(e.ContexteMetier);
                    }
                }

                // Signing and ticket instructions are added last, then the whole batch goes to the
                // replicator for the store, after every instruction from the earlier handlers.
                ins.Add(new InsSignerVente("ligvte", this._LigVte.GetMagicField("no_ligvte")));
                ins.Add(new InsGrandTicket(this._LigVte.GetMagicField("no_ligvte")));

                e.ContexteMetier.SendToReplicateur(ins, RepPriorities, Constantes.JobTypes.Validation, new string[] { this._MetierJourneeVente.GetEntVteNoMagasin().ToString() });
            };

            // Outside recovery, the sale's info is written to the "Vte" log after save.
            this.EvApresSauvegarde += (sender, e) =>
            {
                if (!this._MetierJourneeVente.Recuperation)
                {
                    using (e.ContexteMetier.UseLog("Vte"))
                    {
                        var log = e.ContexteMetier.Logs;

                        var info = this.InfoVente();

                        log.Info(info.ToString());
                    }
                }
            };
        }
    }
}
