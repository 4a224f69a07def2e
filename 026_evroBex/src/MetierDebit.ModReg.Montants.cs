/*
 * Computes and adjusts the amount of one payment line of a sale according to its settlement type,
 * with helpers for discount rates, linked vouchers and stored-value cards, and defines the lookup
 * types used around payments. SetMontant is the entry point: it branches first on TypeReglement
 * and then on ComportementReglement bits. For cash-like types it creates, resizes or removes a
 * separate negative cash line so that the sale's totals balance. The voucher methods share the
 * 'bonlie' table of the payment row, and a return voucher is cached under 'metierbon'. ListeBons
 * and EnComptes are lists loaded from SQL for a set of members and sorted newest first; they
 * refuse single removals, and EnComptes keeps per-category counts and totals that are updated on
 * each Add.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LoadResources;
using torbeZo;
using ralrifen_GestionStock.Metier.Vente;
using static piu_GestionStock.QueVeuxTu;
using evroBex.CdeClient;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;

namespace evroBex
{
    public partial class MetierDebit : RepMetier.CMetier
    {
        public partial class ModReg : MetierData
        {
            public void SetMontant(Nullable<decimal> Montant = null)
            {
                // Every call first looks up the line returned by RechercherReg for "aes" and,
                // unless ArretAutoTraitement() reports true, clears its TagValide;
                // TextErreurReglement treats a false TagValide as a reason to report the sales
                // threshold message.
                ModReg ModPermissif = _MetierDebit.RechercherReg("aes");
                if (ModPermissif != null && !_MetierDebit.ArretAutoTraitement()) ModPermissif.TagValide = false;// Passer d'un encaissement type espèce à un débit type chèque ou carte
                // The TypeReglement tests come before the ComportementReglement bit tests further
                // down, so a line of type Carte, VenteAvoir, Monnaie or Espèces never reaches the
                // Credit, Debit, Contre or Monaie flag branches.
                if (this.TypeReglement == DalvaFen.ComportementReglement.Carte)
                {
                    // Without a loaded card nothing is set, so Rg keeps its previous value.
                    if (MetierCPCarte != null)
                    {
                        if (Montant == null) Montant = GetMontant(Montant);
                        // A null Montant is first replaced by GetMontant's result, and the amount
                        // is then capped at the card's value: asking 50 on a card worth 30 sets Rg
                        // to 30.
                        if (Montant > MetierCPCarte.GetCPCarteValeur()) Montant = MetierCPCarte.GetCPCarteValeur();
                        this.Rg = Montant.Value;
                    }
                }
                else if (this.TypeReglement == DalvaFen.ComportementReglement.VenteAvoir)
                {
                    // A null amount becomes 0, so a top-up with no amount stores 0.
                    if (Montant == null) Montant = 0;
                    if (!IsCreationCPCarte)
                    {
                        MetierCPCarte MetierCPCarte = this.MetierCPCarte;
                        OptionCP OptionCP = MetierCPCarte.MetierCPParam.OptionCP;
                        // When the card options enforce a maximum, the amount is cut to the room
                        // left: with MaxValue 500, card value 450 and a request of 100, 550 > 500,
                        // so Montant becomes 50. This check is skipped while the card itself is
                        // being created.
                        if (OptionCP.ValeurMax && Math.Abs(Montant.Value) + MetierCPCarte.GetCPCarteValeur() > OptionCP.MaxValue) // Depot maximum atteind
                            Montant = OptionCP.MaxValue - MetierCPCarte.GetCPCarteValeur();
                    }
                    // The amount is stored negative whatever sign the caller used, so 50 and -50
                    // both give Rg = -50.
                    this.Rg = -Math.Abs(Montant.Value);
                }
                else if (TypeReglement == DalvaFen.ComportementReglement.Monnaie)// Lis un code de monnaies
                {
                    // Looks for the cash line matched with "-"; the branches below receive the
                    // overpayment on that line, either by creating it, resizing it or removing it.
                    ModReg ModMonnaies = _MetierDebit.RechercherReg(DalvaFen.ComportementReglement.Espèces, "-");
                    if (ModMonnaies == null)
                    {
                        this.Rg = GetMontant(Montant);

                        // This is the sale total minus all payments, and a negative value means
                        // the customer overpaid. Example: total 80 and payments 100 give -20, so a
                        // new Espèces line of -20 is added.
                        Decimal RestantFinVente = _MetierDebit.GetTotalDetail() - _MetierDebit.GetTotalReg(null);
                        if (RestantFinVente < 0)
                            // Création de modreg encaissement monnaie
                            _MetierDebit.AddModReg(DalvaFen.ComportementReglement.Espèces, RestantFinVente, null);
                    }
                    else
                    {
                        // When the change line is another line, it is recomputed after this line's
                        // new amount: it takes its own negative GetTotalRestant value, or it is
                        // removed once nothing is overpaid. If this line is the change line, only
                        // its amount is set.
                        if (!ModMonnaies.Equals(this))
                        {
                            this.Rg = GetMontant(Montant);
                            Decimal RestantFinVente = ModMonnaies.GetTotalRestant();
                            if (RestantFinVente < 0)
                            {
                                ModMonnaies.Rg = RestantFinVente;
                            }
                            else ModMonnaies.Remove();
                        }
                        else this.Rg = GetMontant(Montant);
                    }
                }
                else if (TypeReglement == DalvaFen.ComportementReglement.Espèces) // Mon Mag
                {
                    ModReg ModMonnaies = _MetierDebit.RechercherReg(
                       DalvaFen.ComportementReglement.Espèces, "-");
                    if (ModMonnaies == null)
                    {
                        this.Rg = GetMontant(Montant);
                        Decimal RestantFinVente = _MetierDebit.GetTotalDetail() - _MetierDebit.GetTotalReg(null);

                        // In a Canadian store an overpayment of 0.02 or less creates no change
                        // line: -0.02 is ignored, while -0.05 adds a line of -0.05.
                        if (this._MetierDebit._MetierJourneeVente._MetierMagasin.IsCanada())
                        {
                            if (Math.Abs(RestantFinVente) > 0.02m && RestantFinVente < 0)
                            {
                                // Création de modreg encaissement espèce
                                _MetierDebit.AddModReg(DalvaFen.ComportementReglement.Espèces, RestantFinVente, null);
                            }
                        }
                        else
                        {
                            if (RestantFinVente < 0)
                            {
                                // Création de modreg encaissement espèce
                                _MetierDebit.AddModReg(DalvaFen.ComportementReglement.Espèces, RestantFinVente, null);
                            }
                        }
                    }
                    else
                    {
                        if (!ModMonnaies.Equals(this))
                        {
                            this.Rg = GetMontant(Montant);
                            Decimal RestantFinVente = ModMonnaies.GetTotalRestant();
                            if (RestantFinVente < 0)
                            {
                                ModMonnaies.Rg = RestantFinVente;
                            }
                            else ModMonnaies.Remove();
                        }
                        else this.Rg = GetMontant(Montant);
                    }
                    // Only the Espèces branch calls IsEquilibrer, after the change line has been
                    // settled; its result is not used here.
                    this.MetierDebit.IsEquilibrer();
                }
                else if ((ComportementReglement & DalvaFen.ComportementReglement.Credit) != 0)
                {
                    // Credit lines stay non-negative. With no amount they take the remaining
                    // balance when it is 0 or more, else 0; an explicit amount is made positive.
                    // Credit is tested before Debit, so a behaviour carrying both bits takes this
                    // branch.
                    if (Montant == null)
                    {
                        Decimal Rg = GetTotalRestant();
                        if (Rg >= 0) this.Rg = Rg;
                        else this.Rg = 0;
                    }
                    else this.Rg = Math.Abs(Montant.Value);
                }
                else if ((ComportementReglement & DalvaFen.ComportementReglement.Debit) != 0)
                {
                    // Mirror of the credit rule: with no amount the line takes the remaining
                    // balance only if it is 0 or less, otherwise 0; an explicit amount is made
                    // negative, so 40 gives -40.
                    if (Montant == null)
                    {
                        Decimal Rg = GetTotalRestant();
                        if (Rg <= 0) this.Rg = Rg;
                        else this.Rg = 0;
                    }
                    else this.Rg = -Math.Abs(Montant.Value);
                }
                else if ((this.ComportementReglement & DalvaFen.ComportementReglement.Contre) != 0)
                {
                    // Contre and Monaie lines pass the computed amount through SetMonMag instead
                    // of assigning Rg directly.
                    Decimal Rg = this.GetMontant(Montant);
                    this.SetMonMag(Rg);
                }
                else if ((this.ComportementReglement & DalvaFen.ComportementReglement.Monaie) != 0)
                {
                    // A Monaie line without No_Monnaies gets 0.
                    if (this.No_Monnaies != null)
                    {
                        Decimal Rg = this.GetMontant(Montant);
                        this.SetMonMag(Rg);
                    }
                    else this.Rg = 0;
                }
                else this.RgSaisie = GetMontant(Montant);
            }

            /// <summary>
            /// Rounds up to the next whole number, and null gives 0. Examples: 12.3 truncates to
            /// 12, which is below 12.3, so the result is 13; 12.0 stays 12; -12.3 truncates to -12,
            /// which is not below -12.3, so the result is -12.
            /// </summary>
            private Decimal _MontantSup(Nullable<Decimal> montant)
            {
                if (montant == null) return 0;

                Decimal newMontant = Math.Truncate(montant.Value);
                if (newMontant < montant) newMontant += 1;
                return newMontant;
            }

            /// <summary>
            /// Returns this line's share of the sale detail total as a positive fraction: Rg -15
            /// over a total of 150 gives 0.1. A zero total returns 0 instead of dividing.
            /// </summary>
            public Decimal GetP100Remise()
            {
                Decimal PVT = _MetierDebit.GetTotalDetail();
                if (PVT != 0) return Math.Abs(this.Rg / PVT);
                else return 0;
            }

            /// <summary>
            /// Accepts rates in (0, 1]. A rate of 0, a negative rate or a rate above 1 resets Rg to
            /// 0.
            /// </summary>
            public void SetP100Remise(Decimal P100)
            {
                if (P100 > 0 && P100 <= 1)
                {
                    // Compares the new rate and the current rate as text at TailleDecimal
                    // decimals. A rate that already matches at display precision therefore leaves
                    // Rg untouched instead of recomputing and re-rounding it.
                    if (P100.ToString("n" + _MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal) != this.GetP100Remise().ToString("n" + _MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal))
                    {
                        Decimal PVT = 0;
                        // A manual discount with its own detail lines uses the sum of their PVT as
                        // its base; otherwise the whole sale detail total is used.
                        if (this.IsRemiseManuel && DetVtes != null) foreach (DetVte DetVte in DetVtes) PVT += DetVte.PVT;
                        else PVT = _MetierDebit.GetTotalDetail();
                        // The base times the rate, rounded by the day's discount rounding rule: a
                        // base of 200 at 0.1 gives 20 before rounding. The stored result is
                        // positive, while GetP100Remise reads either sign through Math.Abs.
                        this.Rg = _MetierDebit._MetierJourneeVente.GetArrondiRemise().Round(PVT * P100,
                            _MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                    }
                }
                else this.Rg = 0;
            }

            /// <summary>
            /// Returns the return voucher tied to this line, or null when the settlement type has
            /// no return voucher type. The voucher is cached in the row's 'metierbon' entry and
            /// built from the 'bonlie' table only when that cache is empty.
            /// </summary>
            public MetierBon GetMetierRetourBon()
            {
                if (MetierBon.GetTypeBonRetour(this.ComportementReglement) != null)
                {
                    MetierBon MetierBon = _ModReg["metierbon"] as MetierBon;

                    if (MetierBon == null) MetierBon = MetierBon.CreateBon(_ModReg.GetTable("bonlie"));

                    // Si le modreg est mis à sans préciser bonlie est une primary key
                    if (!_ModReg.GetTable("bonlie").IsPrimaryKey ||
                        MetierBon.GetBonNoModReg() != null && MetierBon.GetBonNoModReg() != this.No_ModReg)
                    {
                        // The voucher is rejected when 'bonlie' is not a primary key or the
                        // voucher already belongs to another payment line. The cache is cleared in
                        // that case, so the next call rebuilds it.
                        _ModReg["metierbon"] = null;
                        return null;
                    }

                    _ModReg["metierbon"] = MetierBon;

                    return MetierBon;
                }

                return null;
            }

            /// <summary>
            /// Builds a fresh voucher object from 'bonlie' on every call, without caching, and
            /// returns null when the settlement type issues no voucher.
            /// </summary>
            public MetierBon GetMetierEmissionBon()
            {
                if (MetierBon.GetTypeBonEmission(this.ComportementReglement) != null)
                {
                    MetierBon MetierBon = MetierBon.CreateBon(_ModReg.GetTable("bonlie"));
                    return MetierBon;
                }
                return null;
            }

            /// <summary>
            /// Duplicates the linked voucher row for types that issue vouchers. The 'bonlie' table
            /// must be in Clone mode while CloneNew runs, and it is then set to Write, not back to
            /// whatever mode it had before.
            /// </summary>
            internal void CloneBon()
            {
                if (GetMetierEmissionBon() != null)
                {
                    TClassTable CTable = _ModReg.GetTable("bonlie");
                    CTable.TypeRW = TypeRW.Clone;
                    CTable.CloneNew();
                    CTable.TypeRW = TypeRW.Write;
                }
            }

            /// <summary>
            /// Returns the voucher this line issues, creating it when needed. Only a line with a
            /// negative Rg qualifies, and only when the voucher is new or already bound to this
            /// line's No_ModReg; otherwise the result is null.
            /// </summary>
            public MetierBon GetMetierCreateBon(ContexteMetier ContexteMetier)
            {
                if (MetierBon.GetTypeBonEmission(this.ComportementReglement) != null)
                {
                    TClassTable CTable = _ModReg.GetTable("bonlie");
                    MetierBon MetierBon = MetierBon.CreateBon(CTable);
                    if ((MetierBon.IsCreation() || MetierBon.GetBonNoModReg() != null && MetierBon.GetBonNoModReg() == this.No_ModReg) &&
                        this.Rg < 0)
                    {
                        // A new voucher is built only when the table is in Write mode; in any
                        // other mode the object from CreateBon is returned as it is.
                        if (MetierBon.IsCreation() && CTable.TypeRW == TypeRW.Write)
                        {
                            MetierBon = new MetierBon();
                            MetierBon.SetBonDateEmis(ContexteMetier, _MetierDebit._MetierJourneeVente.GetEntVteDateVte());
                            MetierBon.SetBonNoMonnaies(_MetierDebit._MetierJourneeVente.MonnaiesMagasin.GetPariteNoMonnaies());
                            // The voucher amount is the positive counterpart of Rg: Rg -25 gives a
                            // voucher of 25.
                            MetierBon.SetBonMontant(-this.Rg);
                            MetierBon.SetBonTypeBon(ContexteMetier, this.TypeReglement);
                            MetierBon.SetBonLibelle(LoadPack.StringFormat("Création Automatique : {0:d}", MetierBon.GetBonDateEmis()));

                            // The customer order number comes from the stored value when present,
                            // and otherwise from the magic field set by the MetierCdeClient
                            // overload of SetSiEntCdeCli.
                            if (CTable["no_si_entcdecli"] != null) MetierBon.SetBonNoSiEntCdeCli((Nullable<Int64>)CTable["no_si_entcdecli"]);
                            else if (CTable.IsMagicField("no_si_entcdecli")) MetierBon.SetBonNoSiEntCdeCli(CTable.GetMagicField("no_si_entcdecli"));
                            // The newly built voucher is linked in Read mode.
                            SetBon(MetierBon, TypeRW.Read);
                        }
                        return MetierBon;
                    }
                }
                return null;
            }

            /// <summary>
            /// Links the voucher at position 0 of the 'bonlie' table. GetMetierCreateBon passes
            /// Read; callers that omit the mode get Write.
            /// </summary>
            internal void SetBon(MetierBon Bon, TypeRW TypeRW = TypeRW.Write)
            {
                _ModReg.GetTable("bonlie").LienTClassTable(Bon, 0, TypeRW);
            }

            /// <summary>
            /// Stores the customer order number on the row and, for lines that are not return
            /// vouchers, copies it to the issued voucher. Calling this may create that voucher as a
            /// side effect of GetMetierCreateBon.
            /// </summary>
            public void SetSiEntCdeCli(ContexteMetier ContexteMetier, Nullable<Int64> No_SiEntCdeCli)
            {
                _ModReg["no_si_entcdecli"] = No_SiEntCdeCli;
                if (!this.IsBonRetour)
                {
                    MetierBon MetierBon = GetMetierCreateBon(ContexteMetier);
                    if (MetierBon != null) MetierBon.SetBonNoSiEntCdeCli(No_SiEntCdeCli);
                }
            }

            /// <summary>
            /// Works like the numeric overload, but stores the order's principal magic field
            /// instead of a number and passes that field on to the voucher.
            /// </summary>
            public void SetSiEntCdeCli(ContexteMetier ContexteMetier, MetierCdeClient MetierCdeClient)
            {
                MagicField MagicField = MetierCdeClient.GetPrincipalMagicField("no_si_entcdecli");
                _ModReg.SetMagicField("no_si_entcdecli", MagicField);
                if (!this.IsBonRetour)
                {
                    MetierBon MetierBon = GetMetierCreateBon(ContexteMetier);
                    if (MetierBon != null) MetierBon.SetBonNoSiEntCdeCli(MagicField);
                }
            }

            /// <summary>
            /// Builds the warning text for this line, or returns an empty string when nothing
            /// applies. The checks run in order: first an amount voucher only partly used, then the
            /// sales threshold when TagValide is false, then a return voucher only partly used.
            /// </summary>
            public string TextErreurReglement()
            {
                MetierBon MetierBon = GetMetierRetourBon();
                // Example: a voucher of 50 with Rg 30 reports 20 left plus the lost-amount suffix;
                // Rg 0 reports 50 left and ends with a full stop; a negative Rg gives no message.
                if (MetierBon != null && MetierBon.GetBonTypeBon() == TType_Bon.Montant
                    && MetierBon.GetBonMontant() > this.Rg && this.Rg >= 0)
                    return LoadPack.StringFormat(this._MetierDebit._MetierJourneeVente.GetNumberFormatInfo(),
                        "Le bon [{2}] est de {0:c}. Il reste encore {1:c} à utiliser",
                        MetierBon.GetBonMontant(), MetierBon.GetBonMontant() - this.Rg,
                        MetierBon.GetBonCode()) + (this.Rg > 0 ? LoadPack.Translate(", sinon ils seront perdus.") : ".");
                // When TagValide is false and a threshold is set, the return-voucher check below
                // is skipped even if there is no voucher, and the method then returns an empty
                // string.
                if (this.TagValide == false && this._MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.SeuilRb > 0)
                {
                    if (MetierBon != null) return LoadPack.StringFormat(this._MetierDebit._MetierJourneeVente.GetNumberFormatInfo(),
                        "La vente doit être d'au-moins de {0:c} pour profiter de l'avantage  de {1} du bon [{2}]",
                        this._MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.SeuilRb,
                        MetierBon.IsPourcentage() ? string.Format("{0:n0} %", MetierBon.GetBonP100()) : string.Format(this._MetierDebit._MetierJourneeVente.GetNumberFormatInfo(), "{0:c}", MetierBon.GetBonMontant()),
                        MetierBon.GetBonCode());
                }
                else if (MetierBon != null && MetierBon.GetBonTypeBon() == TType_Bon.Retour
                    && MetierBon.GetBonMontant() > this.Rg && this.Rg >= 0)
                    return LoadPack.StringFormat(this._MetierDebit._MetierJourneeVente.GetNumberFormatInfo(),
                        "Le bon [{2}] est de {0:c}. Il reste encore {1:c} à utiliser",
                        MetierBon.GetBonMontant(), MetierBon.GetBonMontant() - this.Rg,
                        MetierBon.GetBonCode()) + (this.Rg > 0 ? LoadPack.Translate(", sinon ils seront perdus.") : ".");

                return "";
            }

            /// <summary>
            /// Only VenteAvoir lines load a card; other types ignore the call. This overload stores
            /// a given amount negated, so 30 and -30 both give Rg = -30.
            /// </summary>
            public void RechercheCPCarte(ContexteMetier ContexteMetier, string Code, Nullable<decimal> Montant = null)
            {
                if (TypeReglement == DalvaFen.ComportementReglement.VenteAvoir)
                {
                    MetierCPCarte MetierCPCarte = MetierCPCarte.LoadFromCPCarte(ContexteMetier, Code);
                    this.MetierCPCarte = MetierCPCarte;
                    if (Montant != null) this.Rg = -Math.Abs(Montant.Value); // Pour les calculs internes
                }
            }

            /// <summary>
            /// Same lookup by card number, but here the given amount is stored with the sign the
            /// caller used.
            /// </summary>
            public void RechercheCPCarte(ContexteMetier ContexteMetier, Int64 No_CP_Carte, Nullable<decimal> Montant = null)
            {
                if (TypeReglement == DalvaFen.ComportementReglement.VenteAvoir)
                {
                    MetierCPCarte MetierCPCarte = MetierCPCarte.LoadFromCPCarte(ContexteMetier, No_CP_Carte);
                    this.MetierCPCarte = MetierCPCarte;
                    if (Montant != null) this.Rg = Montant.Value; // Pour les calculs internes
                }
            }

            /// <summary>
            /// Serialises the gift information into the row's 'infovte' entry as XML, or clears
            /// that entry when there is none, so no stale value is left behind.
            /// </summary>
            internal void CalculInfoVte()
            {
                if (this.InfoCadeaux != null)
                {
                    InfoVte InfoVte = new InfoVte();
                    InfoVte.InfoCadeaux = this.InfoCadeaux;
                    _ModReg["infovte"] = InfoVte.ToXml();
                }
                else _ModReg["infovte"] = null;
            }
        }

        /// <summary>
        /// Holds a seller as a positional array: index 0 is Code_Vendeur, 1 is Nom, 2 is Prenom and
        /// 3 is No_Vendeur, each read back by the typed properties below.
        /// </summary>
        public class Vendeur
        {
            private Int64 _No_Rev_User;
            private Object[] _Vendeur;

            /// <summary>
            /// Returns the array itself, so any change the caller makes to it shows through the
            /// properties.
            /// </summary>
            public Object[] GetAffichage()
            {
                return _Vendeur;
            }

            /// <summary>
            /// The array must follow the order and types the properties read (Int32, String,
            /// String, Int64); otherwise their casts throw.
            /// </summary>
            public Vendeur(Object[] vendeur, Int64 No_Rev_User)
            {
                _Vendeur = vendeur;
                _No_Rev_User = No_Rev_User;
            }

            public Vendeur(Int32 Code_Vendeur, String Nom, String Prenom, Int64 No_Vendeur, Int64 No_Rev_User)
                : this(new Object[] { Code_Vendeur, Nom, Prenom, No_Vendeur }, No_Rev_User)
            {

            }

            public Int32 Code_Vendeur { get { return (Int32)_Vendeur[0]; } }
            public String Nom { get { return (String)_Vendeur[1]; } }
            public String Prenom { get { return (String)_Vendeur[2]; } }
            public Int64 No_Vendeur { get { return (Int64)_Vendeur[3]; } }
            public Int64 No_Rev_User { get { return _No_Rev_User; } }
        }

        /// <summary>
        /// A list of vouchers that blocks single removals: Remove, RemoveAt, RemoveRange and
        /// RemoveAll throw, while Add, AddRange and Clear pass through. These methods are hidden
        /// with new, so calls made through a List&lt;OBon&gt; reference reach the base methods
        /// instead.
        /// </summary>
        public class ListeBons : List<MetierDebit.OBon>
        {
            private DateTime _DateVte;
            public ListeBons(DateTime DateVte) { _DateVte = DateVte; }

            public new void Add(OBon OBon)
            {
                base.Add(OBon);
            }

            public new void AddRange(IEnumerable<OBon> IOBons)
            {
                foreach (OBon OBon in IOBons)
                    Add(OBon);
            }

            public new void Clear()
            {
                base.Clear();
            }

            public new void RemoveRange(int index, int count)
            {
                throw new Exception("Fonction OComptes non supportée");
            }

            public new void RemoveAt(int index)
            {
                throw new Exception("Fonction OComptes non supportée");
            }

            public new void RemoveAll(Predicate<OBon> OBon)
            {
                throw new Exception("Fonction OComptes non supportée");
            }

            public new void Remove(OBon OBon)
            {
                throw new Exception("Fonction OComptes non supportée");
            }

            private class Comp : IComparer<OBon>
            {

                #region IComparer<OBon> Membres

                public int Compare(OBon x, OBon y)
                {
                    // The negated comparison sorts by validity date, latest first; vouchers with
                    // no validity date keep DateTime.MaxValue and come first.
                    return -x.Date_Validite.CompareTo(y.Date_Validite);
                }

                #endregion
            }

            public new void Sort()
            {
                base.Sort(new ListeBons.Comp());
            }

            /// <summary>
            /// Loads the vouchers of the given members that are usable on DateVte in currency
            /// No_Monnaies, then sorts them latest validity first.
            /// </summary>
            public static ListeBons LoadFromMembre(ContexteMetier ContexteMetier, List<Int64> No_Membres, DateTime DateVte, Int64 No_Monnaies)
            {
                ListeBons Temp = new ListeBons(DateVte);

                // Keeps vouchers that are not in quarantine value 1, were issued on or before
                // DateVte, have n_retour 0 and are not reserved. Each must also have no validity
                // date, or be valid up to DateVte moved back by the 'moisperention' user setting
                // counted in days. The columns are read by position below, so the SELECT order
                // must match.
                ContexteMetier.SQLReader(String.Format(
                    "SELECT c.code, b.montant, b.type_bon, b.date_validite, b.date_emis, b.pourcentage, b.n_retour, b.libelle" +
                    " FROM bon AS b" +
                    " LEFT JOIN code AS c ON(c.no_code = b.no_code)" +
                    " WHERE b.no_membre IN({0}) AND b.quarantaine <> '{1}' AND (b.date_validite IS NULL OR b.date_validite >= '{4}')" +
                    " AND b.date_emis <= '{2}' AND b.n_retour = 0 AND b.no_monnaies = {3}" +
                    " AND (b.reservation IS NULL OR b.reservation = 0)", StringSQL.GenerationIN(No_Membres), 1, StringSQL.FormatSQLDate(DateVte), No_Monnaies,
                         (StringSQL.FormatSQLDate(DateVte.AddDays(-ContexteMetier.UserParams.GetInt32("moisperention"))))), delegate(SQLReaderResult data)
                         {
                             OBon OBon = new OBon();
                             OBon.Code = data.DataReader.GetString(0).Trim();
                             OBon.Montant = data.DataReader.GetDecimal(1);
                             OBon.TypeBon = (TType_Bon)data.DataReader.GetInt32(2);
                             // A null validity date leaves the MaxValue default and a null
                             // percentage leaves P100 null; the code is trimmed of padding.
                             if (!data.DataReader.IsDBNull(3)) OBon.Date_Validite = data.DataReader.GetDateTime(3);
                             OBon.Date_Emis = data.DataReader.GetDateTime(4);
                             if (!data.DataReader.IsDBNull(5)) OBon.P100 = data.DataReader.GetDecimal(5);
                             OBon.NbRetour = data.DataReader.GetInt32(6);
                             OBon.Libelle = data.DataReader.GetString(7);
                             Temp.Add(OBon);
                         });
                Temp.Sort();
                return Temp;
            }
        }
        /// <summary>
        /// One voucher row read by ListeBons.LoadFromMembre. Date_Validite stays at
        /// DateTime.MaxValue when the stored date is null, which puts the voucher first in the
        /// sort.
        /// </summary>
        public class OBon
        {
            public DateTime Date_Validite = DateTime.MaxValue;
            public DateTime Date_Emis;
            public decimal Montant;
            public decimal? P100;
            public string Code;
            public TType_Bon TypeBon;
            public int NbRetour;
            public string Libelle;
        }

        public class Recent
        {
            public DateTime DateVte;
            public long no_ligvte;
            public string Magasin;

        }
        /// <summary>
        /// A list of account movements whose per-category counts and totals are updated in Add.
        /// Because single removals throw and Clear resets every counter, the totals match the
        /// contents as long as the list is changed through EnComptes.
        /// </summary>
        public class EnComptes: List<EnCompte>
        {
            /// <summary>
            /// This is the reference date: deferred cheques dated after it count towards
            /// TotalCheDifRestant.
            /// </summary>
            private DateTime _DateVte;
            private Decimal _TotalCredit;
            private Decimal _TotalAvoir;
            private Decimal _TotalAcompte;
            private Decimal _TotalArrhes;
            private Decimal _TotalCheDifRestant;
            private Int32 _NBAvoir;
            private Int32 _NBCredit;
            private Int32 _NBChequeDif;
            private Int32 _NBAcompte;
            private Int32 _NBArrhes;

            public Int32 NBAcompte { get { return _NBAcompte; } }
            public Int32 NBArrhes { get { return _NBArrhes; } }
            public Decimal TotalAcompte { get { return _TotalAcompte; } } 
            public Decimal TotalArrhes { get { return _TotalArrhes; } }
            public Decimal TotalCredit { get { return _TotalCredit; } }
            public Decimal TotalAvoir { get { return _TotalAvoir; } }
            public Decimal TotalCheDifRestant { get { return _TotalCheDifRestant; } }
            public Int32 NBAvoir { get { return _NBAvoir; } }
            public Int32 NBCredit { get { return _NBCredit; } }
            public Int32 NBChequeDif { get { return _NBChequeDif; } }
            public EnComptes(DateTime DateVte) { _DateVte = DateVte; }

            public new void Add(EnCompte OCompte)
            {
                base.Add(OCompte);

                // The behaviour is masked with ReglementClient and must equal one category
                // exactly; Avoir, CreditClient, Acompte and Arrhes are tested in that order. Any
                // other line is checked only for carrying all DebitClient bits, and a line that
                // matches nothing is stored without touching any counter.
                if ((OCompte.ComportementReglement & ComportementReglement.ReglementClient) == ComportementReglement.Avoir)
                {
                    _NBAvoir++;
                    _TotalAvoir += OCompte.Rg;
                }
                else if ((OCompte.ComportementReglement & ComportementReglement.ReglementClient) == ComportementReglement.CreditClient)
                {
                    _NBCredit++;
                    _TotalCredit += OCompte.Rg;
                }
                else if ((OCompte.ComportementReglement & ComportementReglement.ReglementClient) == ComportementReglement.Acompte)
                {
                    _NBAcompte++;
                    _TotalAcompte += OCompte.Rg;
                }
                else if ((OCompte.ComportementReglement & ComportementReglement.ReglementClient) == ComportementReglement.Arrhes)
                {
                    _NBArrhes++;
                    _TotalArrhes += OCompte.Rg;
                }
                else if ((OCompte.ComportementReglement & DalvaFen.ComportementReglement.DebitClient) == DalvaFen.ComportementReglement.DebitClient)
                {
                    // Every deferred cheque is counted, but its amount is added only when Date_dif
                    // is after the sale date, so a Date_dif of MinValue never adds.
                    _NBChequeDif++;
                    // Il faudrait du futur
                    if (OCompte.Date_dif > _DateVte) _TotalCheDifRestant += OCompte.Rg;
                }
            }

            /// <summary>
            /// Goes through Add so that each item updates the counters.
            /// </summary>
            public new void AddRange(IEnumerable<EnCompte> IOComptes)
            {
                foreach (EnCompte OCompte in IOComptes) Add(OCompte);
            }

            public new void Clear()
            {
                base.Clear();
                _TotalCredit = 0;
                _TotalAvoir = 0;
                _TotalCheDifRestant = 0;
                _TotalAcompte = 0;
                _TotalArrhes = 0;

                _NBAvoir = 0;
                _NBCredit = 0;
                _NBChequeDif = 0;
                _NBArrhes = 0;
                _NBAcompte = 0;
            }

            public new void RemoveRange(int index, int count)
            {
                throw new Exception("Fonction OComptes non supportée");
            }

            public new void RemoveAt(int index)
            {
                throw new Exception("Fonction OComptes non supportée");
            }

            public new void RemoveAll(Predicate<EnCompte> pOCompte)
            {
                throw new Exception("Fonction OComptes non supportée");
            }

            public new void Remove(EnCompte OCompte)
            {
                throw new Exception("Fonction OComptes non supportée");
            }

            private class Comp : IComparer<EnCompte>
            {

                #region IComparer<EnCompte> Membres

                public int Compare(EnCompte x, EnCompte y)
                {
                    // Sorts by Date_Vte, latest first.
                    return -x.Date_Vte.CompareTo(y.Date_Vte);
                }

                #endregion
            }

            public new void Sort()
            {
                base.Sort(new EnComptes.Comp());
            }

            /// <summary>
            /// Builds the members' account: first a starting balance for each member, then the
            /// client payment lines linked to their cards, and finally the result is sorted latest
            /// first.
            /// </summary>
            internal static EnComptes LoadFromMembre(ContexteMetier ContexteMetier,
                List<Int64> No_Membres, DateTime DateVte)
            {
                EnComptes Temp = new EnComptes(DateVte);

                StringBuilder SB = new StringBuilder();
                // A starting balance dated more than five years before DateVte counts as 0, and
                // the WHERE clause repeats that expression to drop zero balances. A missing date
                // becomes 1900-01-01, so such members are dropped. DISTINCT removes repeated rows
                // coming from the joins.
                SB.AppendFormat("SELECT distinct COALESCE(me.datecomptedepart, '1900-01-01'::date), CASE WHEN (COALESCE(me.datecomptedepart, '1900-01-01'::date) + interval '5 year') < '{0}' THEN 0 ELSE COALESCE(me.comptedepart, 0) END  ", StringSQL.FormatSQLDate(DateVte));
                SB.Append(" FROM membre AS me LEFT JOIN familleclient AS f USING(no_familleclient) LEFT JOIN carte AS ca USING(no_membre) ");
                SB.AppendFormat(" WHERE no_membre IN({1}) and (CASE WHEN (COALESCE(me.datecomptedepart, '1900-01-01'::date) + interval '5 year') < '{0}' THEN 0 ELSE COALESCE(me.comptedepart, 0) END) != 0 ", StringSQL.FormatSQLDate(DateVte), StringSQL.GenerationIN(No_Membres));
                ContexteMetier.SQLReader(SB.ToString(), delegate(SQLReaderResult data)
                {
                    // Each starting balance becomes a CreditClient entry, so Add counts it in
                    // TotalCredit; its Date_dif of MinValue keeps it out of the deferred cheque
                    // total.
                    EnCompte OCompte = new EnCompte();
                    OCompte.Date_Vte = data.DataReader.GetDateTime(0);
                    OCompte.Rg = data.DataReader.GetDecimal(1);
                    OCompte.Type_Reg = "";
                    OCompte.Libelle = "Compte de départ";
                    OCompte.Date_dif = DateTime.MinValue;
                    OCompte.ComportementReglement = DalvaFen.ComportementReglement.CreditClient;

                    Temp.Add(OCompte);
                });

                // Selects the payment lines of the members' cards whose flag, masked with
                // ReglementClient, is one of the four client categories, or whose flag carries all
                // DebitClient bits, excluding lines in quarantine value 1.
                ContexteMetier.SQLReader(String.Format(
                    "SELECT e.date_vte, c.rg, r.type_reg, r.libelle, c.date_dif," +
                    "r.flag" +
                    " FROM modreg AS c" +
                    " LEFT JOIN ligvte as l USING(no_ligvte)" +
                    " LEFT JOIN carte as ca USING(no_carte)" +
                    " LEFT JOIN entvte as e USING(no_entvte)" +
                    " LEFT JOIN reglement AS r USING(no_reglement)" +
                    " WHERE ca.no_membre IN({0}) AND (r.flag & {1} IN('{2}', '{3}', '{4}', '{5}') OR " +
                    " r.flag & {6} = '{6}') AND c.quarantaine <> '{7}'",
                    StringSQL.GenerationIN(No_Membres),
                    (int)ComportementReglement.ReglementClient,
                    (int)ComportementReglement.Avoir,
                    (int)ComportementReglement.CreditClient,
                    (int)ComportementReglement.Arrhes,
                    (int)ComportementReglement.Acompte,
                    (int)DalvaFen.ComportementReglement.DebitClient,
                    1),
                    delegate(SQLReaderResult data)
                    {
                        EnCompte OCompte = new EnCompte();
                        OCompte.Date_Vte = data.DataReader.GetDateTime(0);
                        OCompte.Rg = data.DataReader.GetDecimal(1);
                        OCompte.Type_Reg = data.DataReader.GetString(2);
                        OCompte.Libelle = data.DataReader.GetString(3);
                        // A null deferral date becomes MinValue, so the line never counts as a
                        // remaining deferred cheque.
                        if (!data.DataReader.IsDBNull(4)) OCompte.Date_dif = data.DataReader.GetDateTime(4);
                        else OCompte.Date_dif = DateTime.MinValue;
                        // The raw flag becomes the behaviour that Add uses to pick a category.
                        OCompte.ComportementReglement = (DalvaFen.ComportementReglement)data.DataReader.GetInt32(5);

                        Temp.Add(OCompte);
                    });

                Temp.Sort();

                return Temp;
            }
        }
        /// <summary>
        /// One account movement, taken either from a starting balance or from a payment line; its
        /// fields mirror the columns read by EnComptes.LoadFromMembre.
        /// </summary>
        public class EnCompte
        {
            public DateTime Date_Vte;
            public Decimal Rg;
            public string Type_Reg;
            public string Libelle;
            public DateTime Date_dif;
            public DalvaFen.ComportementReglement ComportementReglement;
        }

        /// <summary>
        /// Ok and Pas are aliases that share the values of Oui and Non.
        /// </summary>
        public enum OptionCarteComportement { Inconnue, Oui, Non, Ok = Oui, Pas = Non }
    }
}
