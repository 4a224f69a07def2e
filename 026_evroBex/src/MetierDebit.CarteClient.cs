/*
 * Links a customer card to the current sale line, reloads that member's vouchers, accounts, recent
 * tickets and CP cards, and answers loyalty point and gift questions from the sale's detail lines
 * and its gift payment. The search overloads of AddCarte go through LoadFromCarteClient, which
 * clears the client data and refills it through _LectureBonEtCarteCP. They then sort the results
 * with TriDesCartes and hand one card to the MetierCarteClient overload. That overload swaps
 * _MetierCarteClient under lock(this), resets gifts, strips payments that belong to another member
 * and writes no_carte into _LigVte. GetDetVtes rebuilds the shared _DicVte quantity map on each
 * call and deletes quarantined rows, and the gift queries all read the single ACHAT_CADEAUX
 * payment returned by RechercherReg.
 */
using logger;
using torbeZo;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier;
using ralrifen_GestionStock.Metier.Vente;
using static piu_GestionStock.QueVeuxTu;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using System;
using System.Collections.Generic;
using System.Text;

namespace evroBex
{
    public partial class MetierDebit: CMetier
    {
        /// <summary>
        /// Collects the created voucher of each payment from GetModRegs(true, null) and skips
        /// payments that return null. The vouchers already held in _Listbon are appended after
        /// them, so payment-derived vouchers always come first.
        /// </summary>
        public List<MetierBon> GetBonDebit(ContexteMetier ContexteMetier)
        {
            List<MetierBon> listDebit = new List<MetierBon>();
            {
                foreach (MetierDebit.ModReg @reg in GetModRegs(true, null))
                {
                    MetierBon bon = @reg.GetMetierCreateBon(ContexteMetier);
                    if ((!(bon == null)))
                    {
                        listDebit.Add(bon);
                    }
                }
            }
            listDebit.AddRange(this._Listbon);
            return listDebit;
        }
        /// <summary>
        /// Works the same way as GetBonDebit, but asks each payment for its return voucher through
        /// GetMetierRetourBon and needs no context.
        /// </summary>
        public List<MetierBon> GetBonRetour()
        {
            List<MetierBon> listDebit;
            listDebit = new List<MetierBon>();
            {
                foreach (MetierDebit.ModReg @reg in GetModRegs(true, null))
                {
                    MetierBon bon = @reg.GetMetierRetourBon();
                    if ((!(bon == null)))
                    {
                        listDebit.Add(bon);
                    }
                }
            }
            listDebit.AddRange(this._Listbon);
            return listDebit;
        }
        /// <summary>
        /// Has a side effect: when no card object is attached, the no_carte field is nulled so the
        /// field and the object cannot disagree. The result is true only while no_carte holds a
        /// value, so a card object whose number was never written still counts as no card.
        /// </summary>
        public bool IsCarte()
        {
            if ((this.MetierCarteClient == null))
            {
                this._LigVte["no_carte"] = null;
            }
            return (!(this._LigVte["no_carte"] == null));
        }
        /// <summary>
        /// Returns false when no card is attached, so callers can test membership without checking
        /// for null first.
        /// </summary>
        public bool IsMembre()
        {
            return (this._MetierCarteClient != null && this._MetierCarteClient.IsMembre());
        }
        /// <summary>
        /// Locks on this, like AddCarte, so a read cannot interleave with a card swap. Because
        /// Monitor locks are reentrant, IsCarte can still read this property from inside AddCarte's
        /// lock.
        /// </summary>
        public MetierCarteClient MetierCarteClient // get MetierCarteClient
        {
            get
            {
                lock (this)
                {
                    return this._MetierCarteClient;
                }
            }
        }
        /// <summary>
        /// With only No_Carte set, LoadFromCarteClient builds a one-element list, so index 0
        /// exists. That element is passed on as it is, and the existing client lists are cleared
        /// first as a side effect of the load.
        /// </summary>
        public MetierCarteClient AddCarte(ContexteMetier ContexteMetier, long No_Carte)
        {
            return AddCarte(ContexteMetier, this.LoadFromCarteClient(ContexteMetier, null, null, No_Carte)[0]);
        }
        /// <summary>
        /// Prefers the first card of ListMagasin, then the first of ListFinal, both sorted against
        /// the sale's store number and date. When matches exist only in ListAutre, or nothing
        /// matches, the result is null and the current card is left attached, although
        /// LoadFromCarteClient has already cleared the client lists.
        /// </summary>
        public MetierCarteClient AddCarte(ContexteMetier ContexteMetier, long? No_FamilleClient = null, long? No_Membre = null, long? No_Carte = null, string CodeCarte = null, string Mail = null)
        {
            List<MetierCarteClient> ListFinal = null;
            List<MetierCarteClient> ListMagasin = null;
            List<MetierCarteClient> ListAutre = null;
            List<MetierCarteClient> ListMVente = this.LoadFromCarteClient(ContexteMetier, No_FamilleClient, No_Membre, No_Carte, CodeCarte, Mail);
            // The first out list of TriDesCartes is bound to ListMagasin here, and that list is
            // the one checked first.
            MetierCarteClient.TriDesCartes(ContexteMetier, ListMVente, out ListMagasin, out ListFinal, out ListAutre, _MetierJourneeVente.GetEntVteNoMagasin(), _MetierJourneeVente.GetEntVteDateVte());
            if ((ListMagasin.Count >= 1))
            {
                return AddCarte(ContexteMetier, ListMagasin[0]);
            }
            if ((ListFinal.Count >= 1))
            {
                return AddCarte(ContexteMetier, ListFinal[0]);
            }
            if ((ListAutre.Count >= 1))
            {
                return null;
            }
            return null;
        }
        /// <summary>
        /// A card already attached is replaced only when its card number or the MagicID of its
        /// principal no_carte field differs. Example: the same card number with the same MagicID
        /// counts as no change, so nothing is reset. Having no current card, or passing null,
        /// always counts as a change, and passing null detaches the card. The argument is returned
        /// whether or not anything changed.
        /// </summary>
        public MetierCarteClient AddCarte(ContexteMetier ContexteMetier, MetierCarteClient MetierCarteClient)
        {
            lock (this)
            {
                bool Change = false;
                if ((this.IsCarte() && MetierCarteClient != null))
                {
                    if ((this._MetierCarteClient.GetCarteNoCarte() != MetierCarteClient.GetCarteNoCarte() || this._MetierCarteClient.GetPrincipalMagicField("no_carte").MagicID != MetierCarteClient.GetPrincipalMagicField("no_carte").MagicID))
                    {
                        this._MetierCarteClient = MetierCarteClient;
                        Change = true;
                    }
                }
                else
                {
                    this._MetierCarteClient = MetierCarteClient;
                    Change = true;
                }
                if ((Change))
                {
                    {
                        // Runs before the new card's data is written, so gifts and payments tied
                        // to the previous member cannot carry over to the new card.
                        this.ResetCadeaux();
                        this.SuppressionRegClient();
                        if ((this._MetierCarteClient == null))
                        {
                            this._LigVte["no_carte"] = null;
                            this.ClearClient();
                        }
                        // Runs with the new object already in _MetierCarteClient but before
                        // no_carte is written. It runs again inside the try block once no_carte
                        // and the postal code are set.
                        this.SetCadeaux(ContexteMetier);
                        if ((this._MetierCarteClient != null))
                        {
                            try
                            {
                                {
                                    // Stores the card number on the sale line and copies the
                                    // member's postal code. It then clears _IFid on the sale day
                                    // and filters the current detail lines against the new card.
                                    this._LigVte["no_carte"] = this._MetierCarteClient.GetCarteClientNoCarte();
                                    this.SetLigVteCodePostal(MetierCarteClient.GetMembreCodePostal());
                                    this.MetierJourneeVente._IFid = null;
                                    this.SetCadeaux(ContexteMetier);
                                    this.Filtrage(ContexteMetier, this.GetDetVtes());
                                }
                            }
                            catch (Exception)
                            {
                                {
                                    // Any failure in the steps above clears no_carte and the
                                    // client lists but keeps the card object, so IsCarte then
                                    // reports false.
                                    this._LigVte["no_carte"] = null;
                                    this.ClearClient();
                                }
                            }
                        }
                        else
                        {
                            this._LigVte["no_carte"] = null;
                            this.ClearClient();
                        }
                    }
                }
            }
            return MetierCarteClient;
        }
        /// <summary>
        /// _ListRecent is null-checked because it is only assigned when a member's data is loaded.
        /// The other three lists are emptied in place. Counters are zeroed and the postal code is
        /// set to an empty string.
        /// </summary>
        private void ClearClient()
        {
            {
                if ((this._ListRecent != null))
                {
                    this._ListRecent.Clear();
                }
                this._ListeBons.Clear();
                this._EnComptes.Clear();
                this._ListeCPCarte.Clear();
                this.CompteurAZero();
                this.SetLigVteCodePostal("");
            }
        }
        /// <summary>
        /// Payments whose return voucher names a member are removed when the sale has no member
        /// card or the member differs. Example: card of member 12, voucher of member 15, so the
        /// payment is removed; voucher of member 12, so it is kept. Payments tied to a CP card
        /// follow the same member rule. Force removes every payment that has a return voucher or a
        /// CP card. A gift payment that survives has its gift, rank and validity reset.
        /// </summary>
        internal void SuppressionRegClient(bool Force = false)
        {
            {
                foreach (MetierDebit.ModReg @reg in GetModRegs(false, null))
                {
                    MetierBon bon = @reg.GetMetierRetourBon();
                    if ((bon != null)) {
                        if ((bon.GetBonNoMembre() != null) | Force)
                        {
                            // The non-short-circuit operator binds tighter than ||, so when the
                            // sale has no member the card is never dereferenced. With Force the
                            // test is always true.
                            if ((!this.IsMembre()) || (this.MetierCarteClient.GetCarteClientNoMembre() != bon.GetBonNoMembre()) | Force)
                            {
                                // The continue skips the later checks, so a removed payment is
                                // never reset as a gift payment.
                                reg.Remove();
                                continue;
                            }
                        }
                    }
                    if ((@reg.MetierCPCarte != null))
                    {
                        if (((!this.IsMembre()) || (@reg.MetierCPCarte.GetCPCarteNoMembre() != this.MetierCarteClient.GetCarteClientNoMembre())) | Force)
                        {
                            reg.Remove();
                            continue;
                        }
                    }
                    if ((@reg.TypeReglement == TypeCompMet.ACHAT_CADEAUX))
                    {
                        lock (@reg)
                        {
                            {
                                reg.InfoCadeaux = null;
                                reg.Rg = 0;
                                reg.TagValide = false;
                            }
                        }
                    }
                }
                {
                    // Clears the card discount on every detail line. This also rebuilds _DicVte
                    // through GetDetVtes.
                    foreach (MetierDebit.DetVte det in this.GetDetVtes())
                    {
                        {
                            det.RemiseCarte = 0;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clears the client data first and then uses exactly one criterion, in this order:
        /// No_Membre, No_FamilleClient, CodeCarte, Mail, No_Carte. Example: with No_Membre 5 and
        /// No_Carte 9 both given, only the member lookup runs. Vouchers and related lists are
        /// loaded for the first card returned only.
        /// </summary>
        public List<MetierCarteClient> LoadFromCarteClient(ContexteMetier ContexteMetier, long? No_FamilleClient = null, long? No_Membre = null, long? No_Carte = null, string CodeCarte = null, string Mail = null)
        {
            List<MetierCarteClient> Liste = null;
            ClearClient();
            if (No_Membre != null) {
                Liste = MetierCarteClient.LoadFromCarteClient(ContexteMetier, null, No_Membre);
            } else if (No_FamilleClient != null) {
                Liste = MetierCarteClient.LoadFromCarteClient(ContexteMetier, No_FamilleClient);
            } else if (CodeCarte!= null) {
                Liste = MetierCarteClient.LoadFromCarteClient(ContexteMetier, null, null, null, CodeCarte);
            } else if (Mail != null) {
                Liste = MetierCarteClient.LoadFromCarteClient(ContexteMetier, null, null, null, null, Mail);
            } else if (No_Carte != null) {
                // The card-number lookup returns a single card rather than a list, so it is
                // wrapped in a new list to match the other branches.
                Liste = new List<MetierCarteClient>();
                Liste.Add(MetierCarteClient.LoadFromCarteClient(ContexteMetier, No_Carte.Value, null));
            }
            if ((Liste.Count > 0))
            {
                _LectureBonEtCarteCP(ContexteMetier, Liste[0], this._MetierJourneeVente.GetEntVteDateVte());
            }
            return Liste;
        }
        /// <summary>
        /// Does nothing during an import or for non-member cards, so the lists keep whatever
        /// ClearClient left. The card's meta data is loaded only when a sale date is known.
        /// </summary>
        private void _LectureBonEtCarteCP(ContexteMetier ContexteMetier, MetierCarteClient MetierCarteClient, DateTime? date_vte)
        {
            if (MetierJourneeVente.Importation)
            {
                return;
            }
            if ((MetierCarteClient.IsMembre()))
            {
                if ((date_vte != null))
                {
                    MetierCarteClient.LoadMetaCarte(ContexteMetier, date_vte.Value);
                }
                // The four lists are loaded for every member number the meta card lists, and they
                // are loaded outside the lock.
                ListeBons ListBon = this.LoadListeBons(ContexteMetier, MetierCarteClient.GetMetaCartNoMembres());
                EnComptes EnCompte = this.LoadEnComptes(ContexteMetier, MetierCarteClient.GetMetaCartNoMembres());
                List<Recent> Listrecent = this.LoadTicketRecent(ContexteMetier, date_vte, MetierCarteClient.GetMetaCartNoMembres());
                List<MetierCPCarte> ListCP = this.LoadListCPCarte(ContexteMetier, MetierCarteClient.GetMetaCartNoMembres());
                // Only the assignments are locked, so readers see either the old set of lists or
                // the new one.
                lock (this)
                {
                    {
                        this._ListeBons = ListBon;
                        this._EnComptes = EnCompte;
                        this._ListeCPCarte = ListCP;
                        this._ListRecent = Listrecent;
                    }
                }
            }
        }
        /// <summary>
        /// For a BLOQUE card this returns _Totalpoint. For a POINT_FLOTTANT card it adds the
        /// floating points still available at the sale date, for example 120 + 30 = 150. Any other
        /// card type, or no card, gives 0.
        /// </summary>
        public int GetTotalPoint()
        {
            int total = 0;
            if (IsCarte())
            {
                {
                    switch (this.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte)
                    {
                        case TypeCarte.BLOQUE:
                            return _Totalpoint;

                        case TypeCarte.POINT_FLOTTANT:
                            return this._Totalpoint + this.MetierCarteClient.GetMetaCartePointFlottantRestant(this._MetierJourneeVente.GetEntVteDateVte());
                    }
                }
            }
            return total;
        }
        /// <summary>
        /// Adds quantity times points for each detail line carrying a gift, then the gift payment's
        /// points. Example: 2 units of a 50-point gift plus a 100-point voucher give 200. Returns 0
        /// when the sale has no card.
        /// </summary>
        public int GetTotalPointUse()
        {
            int total = 0;
            if (IsCarte())
            {
                {
                    {
                        foreach (MetierDebit.DetVte det in this.GetDetVtes())
                        {
                            {
                                if ((det.InfoCadeaux != null))
                                {
                                    total = total + det.QT_Vte * det.InfoCadeaux.Point;
                                }
                            }
                        }
                    }
                    ModReg Bon = this.RechercherReg(ComportementReglement.ACHAT_CADEAUX);
                    if ((Bon != null))
                    {
                        {
                            if ((Bon.InfoCadeaux != null))
                            {
                                // Cheque-type gifts always count. Other gifts count only while the
                                // payment is active and validated.
                                if (Bon.InfoCadeaux.cheque)
                                {
                                    total = total + Bon.InfoCadeaux.Point;
                                }
                                else
                                {
                                    if ((!Bon.Desactivation && Bon.TagValide))
                                    {
                                        total = total + Bon.InfoCadeaux.Point;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return total;
        }
        /// <summary>
        /// Counts units, not lines: quantities of every detail line carrying a gift are summed, and
        /// a card is not required.
        /// </summary>
        public int GetTotalArticleCadeaux()
        {
            int total = 0;
            {
                {
                    foreach (MetierDebit.DetVte det in this.GetDetVtes())
                    {
                        {
                            if ((det.InfoCadeaux != null))
                            {
                                total = total + det.QT_Vte;
                            }
                        }
                    }
                }
            }
            return total;
        }
        /// <summary>
        /// Returns 0 unless the gift payment exists, is validated and holds an amount.
        /// </summary>
        public decimal GetTotalMontanBonCadeaux()
        {
            decimal total;
            {
                total = 0;
                ModReg Bon = this.RechercherReg(ComportementReglement.ACHAT_CADEAUX);
                if ((Bon != null) && (Bon.InfoCadeaux != null) && Bon.TagValide && Bon.InfoCadeaux.Montant != null)
                {
                    total = total + Bon.InfoCadeaux.Montant.Value;
                }
            }
            return total;
        }
        /// <summary>
        /// Works the same way as GetTotalMontanBonCadeaux but for the percentage. The value is
        /// assigned, not added, since only one gift payment is read.
        /// </summary>
        public decimal GetTotalP100BonCadeaux()
        {
            decimal total;
            {
                total = 0;
                ModReg Bon = this.RechercherReg(ComportementReglement.ACHAT_CADEAUX);
                if ((Bon != null) && (Bon.InfoCadeaux != null) && Bon.InfoCadeaux.Pourcentage != null && Bon.TagValide)
                {
                    total = Bon.InfoCadeaux.Pourcentage.Value;
                }
            }
            return total;
        }
        /// <summary>
        /// Drops only the gift information; the gift payment itself stays in place.
        /// </summary>
        public void RemoveCadeauBon()
        {
            {
                ModReg Bon = this.RechercherReg(ComportementReglement.ACHAT_CADEAUX);
                if ((Bon != null) && (Bon.InfoCadeaux != null))
                {
                    Bon.InfoCadeaux = null;
                }
            }
        }
        /// <summary>
        /// An amount takes precedence: when both values are given, only Montant is stored. Either
        /// case marks the gift as a cheque, which makes IsBonCadeaux true. With neither value the
        /// gift is cleared, and without a gift payment nothing happens.
        /// </summary>
        public void AddCadeauBonEnFin(decimal? montant = null, decimal? P100 = null)
        {
            {
                MetierCarteClient.InfoCadeaux IfC = new MetierCarteClient.InfoCadeaux();
                ModReg Bon = this.RechercherReg(ComportementReglement.ACHAT_CADEAUX);
                if ((Bon == null))
                {
                    return;
                }
                if (montant != null)
                {
                    IfC.Montant = montant;
                    IfC.cheque = true;
                    Bon.InfoCadeaux = IfC;
                    return;
                }
                else if (P100 != null)
                {
                    IfC.Pourcentage = P100;
                    IfC.cheque = true;
                    Bon.InfoCadeaux = IfC;
                    return;
                }
                else
                {
                    Bon.InfoCadeaux = null;
                }
            }
        }
        /// <summary>
        /// Unlike the total methods, this ignores TagValide: any gift on a detail line, or any
        /// amount or percentage on the gift payment, counts as in progress.
        /// </summary>
        public bool IsCadeauxEnCours()
        {
            if (IsCarte())
            {
                {
                    {
                        foreach (MetierDebit.DetVte det in this.GetDetVtes())
                        {
                            {
                                if ((det.InfoCadeaux != null))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    ModReg Bon = this.RechercherReg(ComportementReglement.ACHAT_CADEAUX);
                    {
                        if ((Bon != null) && (Bon.InfoCadeaux != null))
                        {
                            if (Bon.InfoCadeaux.Montant != null || Bon.InfoCadeaux.Pourcentage != null)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Needs no card; only a cheque-type gift on the gift payment makes this true.
        /// </summary>
        public bool IsBonCadeaux()
        {
            {
                ModReg Bon = this.RechercherReg(ComportementReglement.ACHAT_CADEAUX);
                if ((Bon != null) && (Bon.InfoCadeaux != null) && Bon.InfoCadeaux.cheque)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns an empty list when the sale has no card. For BLOQUE cards, a cheque gift on the
        /// payment is added as a copy carrying its percentage and amount, with Point set to -1.
        /// </summary>
        public List<MetierCarteClient.InfoCadeaux> GetCadeaux()
        {
            List<MetierCarteClient.InfoCadeaux> ListCadeaux = new List<MetierCarteClient.InfoCadeaux>();
            {
                if (IsCarte())
                {
                    {
                        ListCadeaux.AddRange(this.MetierCarteClient.Cadeaux);
                        if (this.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.BLOQUE)
                        {
                            ModReg Bon = this.RechercherReg(ComportementReglement.ACHAT_CADEAUX);
                            if ((Bon != null) && (Bon.InfoCadeaux != null))
                            {
                                if (Bon.InfoCadeaux.cheque)
                                {
                                    MetierCarteClient.InfoCadeaux iff = new MetierCarteClient.InfoCadeaux();
                                    iff.Pourcentage = Bon.InfoCadeaux.Pourcentage;
                                    iff.Montant = Bon.InfoCadeaux.Montant;
                                    iff.Point = -1;
                                    iff.cheque = true;
                                    ListCadeaux.Add(iff);
                                }
                            }
                        }
                    }
                }
            }
            return ListCadeaux;
        }
        /// <summary>
        /// The out lists are passed through in the same positions as in the AddCarte search
        /// overload, so CarteValide receives the list that overload calls ListMagasin.
        /// </summary>
        public void TriDesCarte(ContexteMetier Contexte, List<MetierCarteClient> Cartes, out List<MetierCarteClient> CarteValide, out List<MetierCarteClient> CarteMagasin, out List<MetierCarteClient> AutreCarte)
        {
            MetierCarteClient.TriDesCartes(Contexte, Cartes, out CarteValide, out CarteMagasin, out AutreCarte, this._MetierJourneeVente.GetEntVteNoMagasin(), this._MetierJourneeVente.GetEntVteDateVte());
        }
        /// <summary>
        /// Validity is judged against the sale's store and date, and is false when no card is
        /// attached.
        /// </summary>
        public bool IsCarteValide()
        {
            return IsCarte() && MetierCarteClient.IsCarteValide(this.MetierJourneeVente.GetEntVteNoMagasin(), this.MetierJourneeVente.GetEntVteDateVte());
        }
        /// <summary>
        /// Each call clears and rebuilds _DicVte, which maps an article number to its summed
        /// quantity. Example: two lines for article 42 with quantities 1 and 3 give 4. Lines marked
        /// for deletion are still returned but not counted. Quarantined rows are deleted while the
        /// loop runs.
        /// </summary>
        public List<DetVte> GetDetVtes()
        {
            List<DetVte> liste = new List<DetVte>();
            this._DicVte.Clear();
            foreach (TClassTable _DetVte in this._LigVte.GetTables("detvte").A_Afficher)
            {
                TClassTable table = (TClassTable)_DetVte;
                if ((TypeQuarantaine)table["quarantaine"] == TypeQuarantaine.PAS_DE_PROBLEME)
                {
                    {
                        MetierDebit.DetVte DetVte = new MetierDebit.DetVte(this, _DetVte);
                        liste.Add(DetVte);
                        TClassTable articletable = table.GetTable("article");
                        if ((articletable.IsPrimaryKey && (OpMaj)table["maj"] != OpMaj.SUPPRESSION))
                        {
                            long articleId = (long)articletable["no_article"];
                            if (this._DicVte.ContainsKey(articleId))
                            {
                                this._DicVte[articleId] = this._DicVte[articleId] + DetVte.QT_Vte;
                            }
                            else
                            {
                                this._DicVte.Add(articleId, DetVte.QT_Vte);
                            }
                        }
                    }
                }
                else
                {
                    {
                        _DetVte.Delete();
                    }
                }
            }
            return liste;
        }
        /// <summary>
        /// Returns a new wrapper for the first non-quarantined line whose magic number matches, or
        /// null. Quarantined rows met before the match are deleted, and _DicVte is left untouched.
        /// </summary>
        public MetierDebit.DetVte GetDetVte(MagicNumber magic)
        {
            foreach (TClassTable _DetVte in this._LigVte.GetTables("detvte").A_Afficher)
            {
                {
                    TClassTable table = (TClassTable)_DetVte;
                    if ((TypeQuarantaine)table["quarantaine"] == TypeQuarantaine.PAS_DE_PROBLEME)
                    {
                        {
                            if ((table.MagicNumber.Magic == magic.Magic))
                            {
                                return new MetierDebit.DetVte(this, _DetVte);
                            }
                        }
                    }
                    else
                    {
                        {
                            _DetVte.Delete();
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Only codes of type 0 are matched. The first row read sets the values, and when no row
        /// matches, 0, 0 and a null code are passed on.
        /// </summary>
        public MetierDebit.DetVte AddDetail(ContexteMetier ContexteMetier, long No_Article, TAction Action, int Qte = 1, decimal? Pv = null)
        {
            {
                long No_critmod = 0;
                long No_LibTaille = 0;
                string Code = null;
                ContexteMetier.SQLReader(string.Format(@"SELECT a.no_critmod, a.no_libtaille, c.code 
                        FROM article as a LEFT JOIN critcode AS cc ON(a.no_critmod = cc.no_critmod and a.no_libtaille = cc.no_libtaille) LEFT JOIN code AS c USING(no_code) WHERE c.type = 0 and a.no_article = {0} LIMIT 1",
                    No_Article), delegate (SQLReaderResult data)
                    {
                        {
                            No_critmod = data.DataReader.GetInt64(0);
                            No_LibTaille = data.DataReader.GetInt64(1);
                            Code = data.DataReader.GetString(2);
                        }
                        return;
                    }
                );
                return AddDetail(ContexteMetier, No_critmod, No_LibTaille, Code, Action, Qte, Pv);
            }
        }
        /// <summary>
        /// Trims spaces and leading zeros, so " 000123 " becomes "123". An all-zero or blank code
        /// throws.
        /// </summary>
        public MetierDebit.DetVte AddDetail(ContexteMetier ContexteMetier, string Code, TAction Action, int Qte = 1, decimal? Pv = null)
        {
            long? No_critmod;
            long? No_LibTaille;
            {
                Code = Code.Trim().TrimStart(new Char[] { '0' });
                if ((Code == ""))
                {
                    throw new FENBEZO_Exception(16777397, new object[] { });
                }
                No_critmod = null;
                No_LibTaille = null;
                // Backslashes and single quotes are doubled before the code is placed inside the
                // quoted SQL literal. Codes of types 0, 1 and 2 match, and when no row matches
                // both keys stay null.
                ContexteMetier.SQLReader(string.Format(@"SELECT a.no_critmod, a.no_libtaille, c.code 
                        FROM article as a LEFT JOIN critcode AS cc ON(a.no_critmod = cc.no_critmod and a.no_libtaille = cc.no_libtaille) LEFT JOIN code AS c USING(no_code) WHERE (c.type = 0 or c.type = 1 or c.type = 2) and c.code = '{0}' LIMIT 1",
                    Code.Replace("\\", "\\\\").Replace("'", "''")), delegate (SQLReaderResult data)
                    {
                        {
                            No_critmod = data.DataReader.GetInt64(0);
                            No_LibTaille = data.DataReader.GetInt64(1);
                        }
                        return;
                    }
                );
                return AddDetail(ContexteMetier, No_critmod, No_LibTaille, Code, Action, Qte, Pv);
            }
        }
        /// <summary>
        /// Passes an extra null argument ahead of Code to the overload that does the actual
        /// insertion.
        /// </summary>
        public MetierDebit.DetVte AddDetail(ContexteMetier ContexteMetier, long? No_Critmod, long? No_LibTaille, string Code = null, TAction Action = TAction.CALCUL, int Qte = 1, decimal? Pv = null)
        {
            {
                return AddDetail(ContexteMetier, No_Critmod, No_LibTaille, null, Code, Action, Qte, Pv);
            }
        }
    }
}
