/*
 * Builds the gift choices offered by a client card, and wraps one payment row of a sale debit.
 * StandardIFid reads the card type's options and article selectors, then turns them into
 * InfoCadeaux entries. ModReg stores all of its state as keyed entries of a TClassTable row: the
 * amount "rg", its pre-tax part "rght", the handler list "evrg", a reentry flag "locking" and
 * cached card objects. Any ModReg built over the same row therefore sees the same values. Reading
 * Rg runs the EvRg handlers once. Writing Rg rounds the value, recomputes the pre-tax part and
 * refreshes loyalty on the owning MetierDebit.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using Filters;
using RepGestionSQL;
using RepGestionBase;
using DalvaFen;
using RepMetier;
using LoadResources;
using PlugIns;
using norroZo;
using WebServiceCore;
using torbeZo;
using ralrifen_GestionStock.Metier.Vente;
using static torbeZo.MetierCarteClient;
using ralrifen_GestionStock;
using System.Runtime.CompilerServices;

namespace evroBex
{
    public partial class MetierDebit : CMetier
    {
        internal partial class StandardIFid : IFid
        {
            private int _MinPoint = int.MaxValue;

            /// <summary>
            /// Returns the gift list for the debit's card. Fixed rewards from the card options come
            /// first, then up to 50 article rows from the database. The switch only fills the list
            /// for Fidelite and Points cards. Any other card type leaves the cadeau flag false, so
            /// the result is an empty list.
            /// </summary>
            private List<InfoCadeaux> _LoadCadeaux(ContexteMetier ContexteMetier, MetierDebit MetierDebit)
            {
                List<InfoCadeaux> infoCadeaux = new List<InfoCadeaux>();
                var cadeau = false;
                switch (MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte)
                {
                    case TypeCarte.Fidelite:
                        cadeau = MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionFidelite().Cadeau;
                        break;
                    case TypeCarte.Points:
                        var point = MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionPoint();
                        cadeau = point.Cadeau;
                        // Each ListMontant or ListPourcentage item is a pair: item[0] is the
                        // amount or percentage, and item[1] is the point cost, truncated to int.
                        // For example, an item {10, 500} gives a gift worth 10 for 500 points. The
                        // cheque flag of the point options is copied onto every entry.
                        if (point.Montant)
                        {
                            foreach (var item in point.ListMontant)
                            {
                                InfoCadeaux infoCadeau = new InfoCadeaux();
                                infoCadeau.Montant = item[0];
                                infoCadeau.Point = (int)item[1];
                                infoCadeau.cheque = point.Cheque;

                                infoCadeaux.Add(infoCadeau);
                            }
                        }

                        // Amount and percentage rewards can both be on, and then both sets are
                        // appended, amount entries first.
                        if (point.Pourcentage)
                        {
                            foreach (var item in point.ListPourcentage)
                            {
                                InfoCadeaux infoCadeau = new InfoCadeaux();
                                infoCadeau.Pourcentage = item[0];
                                infoCadeau.Point = (int)item[1];
                                infoCadeau.cheque = point.Cheque;

                                infoCadeaux.Add(infoCadeau);
                            }
                        }
                        break;
                }

                if (cadeau)
                {
                    string query = "";

                    // This base query uses a constant 0 in the points column. It is given to the
                    // filter component, which seems to need it before its SQLFilter can be read.
                    // The query that actually runs is the one assembled below.
                    UserFilterComponent  FilterComponent = ContexteMetier.CreateFilter("");
                    FilterComponent.FilterQuery("SELECT distinct m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, 0, " + 0 + ", c.no_critmod, lt.no_libtaille " +
                                                "FROM critmod AS c " +
                                                "LEFT JOIN critcode USING(no_critmod) " +
                                                "LEFT JOIN libtaille AS lt USING(no_libtaille) " +
                                                "LEFT JOIN modele AS m USING(no_modele) " +
                                                "LEFT JOIN niveau1 AS n1 USING (no_niveau1) " +
                                                "LEFT JOIN niveau2 AS n2 USING (no_niveau2) " +
                                                "LEFT JOIN niveau3 AS n3 USING(no_niveau3) " +
                                                "LEFT JOIN niveau4 AS n4 USING (no_niveau4)");

                    foreach (var item in MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetSelecteurs())
                    {
                        // Only selectors that are out of quarantine and of Article type add
                        // articles. Every other selector is skipped.
                        if (item.Quarantaine == TypeQuarantaine.no
                            && item.Type == TypeSelecteur.Article)
                        {
                            // Loading the selector's XML into the shared filter component replaces
                            // the previous filter. SQLFilter then yields the WHERE clause for this
                            // selector alone.
                            FilterComponent.XMLFilter = item.ParamSelecteur;
                            var where = FilterComponent.SQLFilter;

                            string subQuery = "";

                            // An empty filter means no WHERE clause, so the selector matches every
                            // article row. The selector's Donnee is written into column 9 as a
                            // constant, which is the point cost that each row of this sub-query
                            // carries.
                            if (where != "")
                            {
                                subQuery = @"
                                            SELECT distinct m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, 0, " + Convert.ToInt32(item.Donnee) + @", c.no_critmod, lt.no_libtaille
                                            FROM critmod AS c
                                            LEFT JOIN critcode USING(no_critmod) 
                                            LEFT JOIN libtaille AS lt USING(no_libtaille)
                                            LEFT JOIN modele AS m USING(no_modele)
                                            LEFT JOIN niveau1 AS n1 USING (no_niveau1)
                                            LEFT JOIN niveau2 AS n2 USING (no_niveau2)
                                            LEFT JOIN niveau3 AS n3 USING(no_niveau3)
                                            LEFT JOIN niveau4 AS n4 USING (no_niveau4)
                                            WHERE " + where;
                            }
                            else
                            {
                                subQuery = @"
                                            SELECT distinct m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, 0, " + Convert.ToInt32(item.Donnee) + @", c.no_critmod, lt.no_libtaille
                                            FROM critmod AS c
                                            LEFT JOIN critcode USING(no_critmod) 
                                            LEFT JOIN libtaille AS lt USING(no_libtaille)
                                            LEFT JOIN modele AS m USING(no_modele)
                                            LEFT JOIN niveau1 AS n1 USING (no_niveau1)
                                            LEFT JOIN niveau2 AS n2 USING (no_niveau2)
                                            LEFT JOIN niveau3 AS n3 USING(no_niveau3)
                                            LEFT JOIN niveau4 AS n4 USING (no_niveau4)";
                            }

                            // The sub-queries are joined with UNION, so a row with the same
                            // columns from two selectors appears once. The same article listed by
                            // two selectors with different point costs appears twice.
                            if (query == "")
                            {
                                query = subQuery;
                            }
                            else
                            {
                                query = query + " UNION " + subQuery + "";
                            }
                        }
                    }

                    if (query != "")
                    {
                        // LIMIT 50 applies to the whole union. The callback adds its own cap: once
                        // the list, counting the amount and percentage rewards added earlier,
                        // holds 50 entries, further rows are ignored.
                        ContexteMetier.SQLReader(query + " LIMIT 50 ", delegate (SQLReaderResult data)
                        {
                            if (infoCadeaux.Count >= 50) { return; }
                            List<string> str = new List<string>();
                            str.Add(data.DataReader.GetString(0).ToUpper());
                            // The label is the upper-cased model code, then the styled level
                            // labels joined by SansChaineVide, then the size label in parentheses.
                            // Column 9 is read as text and converted to the point cost, and
                            // columns 10 and 11 are the criteria and size keys.
                            str.Add(FormatString.SansChaineVide(FormatString.Style(data.DataReader.GetString(3)), FormatString.Style(data.DataReader.GetString(4)), FormatString.Style(data.DataReader.GetString(5)), FormatString.Style(data.DataReader.GetString(6))));
                            str.Add("(" + data.DataReader.GetString(7).ToUpper() + ")");
                            InfoCadeaux infoCadeau = new InfoCadeaux();
                            infoCadeau.Libelle = FormatString.SansChaineVide(str);
                            infoCadeau.Point = Convert.ToInt32(data.DataReader.GetString(9));
                            infoCadeau.No_CritMod = data.DataReader.GetInt64(10);
                            infoCadeau.No_LibTaille = data.DataReader.GetInt64(11);
                            infoCadeaux.Add(infoCadeau);
                        });
                    }
                }
                return infoCadeaux;
            }

            public void SetCadeaux(ContexteMetier ContexteMetier, MetierDebit MetierDebit)
            {
                // Nothing is assigned unless the debit is a card sale and has a client card
                // object. In that case the card's previous Cadeaux list stays unchanged.
                if (MetierDebit.IsCarte() && MetierDebit.MetierCarteClient != null)
                {
                    MetierDebit.MetierCarteClient.Cadeaux = LoadCadeaux(ContexteMetier, MetierDebit, null);
                }
            }
        }

        public partial class ModReg : MetierData
        {
            /// <summary>
            /// Only bits inside this mask identify the payment type. TypeReglement keeps just these
            /// bits, and IsReg compares the masked flag exactly, so other flags such as remise or
            /// devise bits do not affect the match.
            /// </summary>
            private const ComportementReglement MasqueTypeReglement = (ComportementReglement)0x07F80000;
            /// <summary>
            /// Règlement au montant fixe.
            /// </summary>
            public const int COMPORT_REG_FIXE = (int)ComportementReglement.MontantFix;

            /// <summary>
            /// This is the payment row. Every property below reads or writes keyed entries of it
            /// rather than fields of this object.
            /// </summary>
            internal readonly TClassTable _ModReg;
            private readonly MetierDebit _MetierDebit;
            internal List<DetVte> DetVtes
            {
                get => (List<DetVte>)_ModReg["detvtes"];
                set => _ModReg["detvtes"] = value;
            }
            private event EventHandler evrg;
            public event EventHandler EvRg
            {
                // The combined delegate is written back into the row so that the Rg getter, which
                // reloads it from the row, sees the same handlers.
                add { evrg += value; _ModReg["evrg"] = evrg; }
                // The handler list is reloaded from the row before the handler is removed.
                // Removing through another ModReg over the same row therefore acts on the shared
                // list.
                remove { evrg = (EventHandler)_ModReg["evrg"]; evrg -= value; _ModReg["evrg"] = evrg; }
            }
            
            internal ModReg(MetierDebit MetierDebit, TClassTable ModReg) : base(ModReg)
            {
                this._ModReg = ModReg;
                this._MetierDebit = MetierDebit;
            }

            public MetierDebit MetierDebit { get => _MetierDebit; }
            public long? No_ModReg { get => (long?)_ModReg["no_modreg"]; }
            public long No_Reglement { get => (long)_ModReg["no_reglement"]; }
            public long? No_CP_Carte { get => (long?)_ModReg["no_cp_carte"]; }
            public long? No_Monnaies { get => (long?)_ModReg.GetTable("rev_reglement")["no_monnaies"]; }
            public ComportementReglement ComportementReglement { get => (ComportementReglement)_ModReg.GetTable("rev_reglement")["flag"]; }
            public ComportementReglement TypeReglement { get => ComportementReglement & MasqueTypeReglement; }
            /// <summary>
            /// A remise is manual when the EstRemise bits are set without EstRemiseAuto. When both
            /// are set it is automatic, and Remove refuses to delete an automatic one.
            /// </summary>
            public bool IsRemiseManuel { get => (ComportementReglement & ComportementReglement.EstRemise) == ComportementReglement.EstRemise && !((ComportementReglement & ComportementReglement.EstRemiseAuto) == ComportementReglement.EstRemiseAuto); }
            public bool IsRemiseAuto { get => (ComportementReglement & ComportementReglement.EstRemise) == ComportementReglement.EstRemise && (ComportementReglement & ComportementReglement.EstRemiseAuto) == ComportementReglement.EstRemiseAuto; }
            public bool IsRemise { get => (ComportementReglement & ComportementReglement.EstRemise) == ComportementReglement.EstRemise; }
            public object TagDetaxe { get => _ModReg["tagdetaxe"]; set => _ModReg["tagdetaxe"] = value; }
            /// <summary>
            /// The discarded read of Rg after storing is deliberate: it runs the EvRg handlers so
            /// that they react to the new gift.
            /// </summary>
            public InfoCadeaux InfoCadeaux { get => (InfoCadeaux)_ModReg["infocadeaux"]; internal set { _ModReg["infocadeaux"] = value; decimal Rg = this.Rg; } }
            public bool IsVerrouTPE { get => _ModReg["verroutpe"] != null && (bool)_ModReg["verroutpe"]; }
            public bool IsBonRetour { get => GetMetierRetourBon() != null; }
            public bool IsCreationCPCarte { 
                get
                {
                    // With no card object there is nothing existing to point to, so the line
                    // counts as creating a card.
                    if (this.MetierCPCarte == null) { return true; }

                    // A card line's unsold card (typed by its code) is sold here, as a new one.
                    return this.MetierCPCarte.GetCPCarteNoCPCarte() == null || _ModReg["detvte"] != null && !this.MetierCPCarte.GetCPCarteVendue();
                }
            }
            /// <summary>
            /// The card object is built lazily from the "cp_carte" sub-table, only when that table
            /// exists and is not a row in creation. It is then cached under "metiercpcarte".
            /// Otherwise the getter returns null until a card is set.
            /// </summary>
            public MetierCPCarte MetierCPCarte { 
                get
                {
                    if (_ModReg["metiercpcarte"] == null)
                    {
                        if (_ModReg.GetTable("cp_carte") is TClassTable cp_carte && !cp_carte.IsCreation)
                        {
                            _ModReg["metiercpcarte"] = MetierCPCarte.CreateCPCarte(cp_carte);
                        }
                    }
                    return (MetierCPCarte)_ModReg["metiercpcarte"];
                }
                internal set
                {
                    // The card table is linked for creation when the given card has no number yet,
                    // otherwise for update. The cache is written after the link.
                    this._ModReg.GetTable("cp_carte").LienTClassTable(value, 0, value.GetCPCarteNoCPCarte() == null? TypeRW.Create : TypeRW.Update);
                    _ModReg["metiercpcarte"] = value;
                }
            }
            public bool IsReg(ComportementReglement CReglement) => (ComportementReglement & MasqueTypeReglement) == CReglement;

            public decimal Rg
            {
                get
                {
                    // The value before the handlers run is kept so that a change made by a handler
                    // can be detected.
                    var old_Rg = (decimal)_ModReg["rg"];

                    evrg = (EventHandler)_ModReg["evrg"];
                    if (evrg != null)
                    {
                        // lock(this) does not stop the same thread from re-entering, so the
                        // "locking" entry in the row is what prevents recursion. A handler that
                        // reads Rg finds locking at 1 and skips the handlers. The finally block
                        // resets the flag even when a handler throws.
                        lock (this)
                        {
                            if (_ModReg["locking"] == null || ((int?)_ModReg["locking"] ?? 0) == 0)
                            {
                                _ModReg["locking"] = 1;
                                try
                                {
                                    evrg?.Invoke(this, EventArgs.Empty);
                                }
                                finally
                                {
                                    _ModReg["locking"] = 0;
                                }
                            }
                        }
                    }

                    // The pre-tax part is only recomputed when a handler actually changed rg.
                    if ((decimal)_ModReg["rg"] != old_Rg)
                    {
                        CalCuleRemiseHT();
                    }

                    return (decimal)_ModReg["rg"];
                }
                set
                {
                    // Nothing happens when the value equals the stored one. The comparison uses
                    // the raw value before rounding, so setting 12.34 twice reruns the rounding
                    // and AddFidelite the second time.
                    if ((decimal?)_ModReg["rg"] != value)
                    {
                        decimal newValue = value;

                        // For Canadian stores, payments of type EstNuxCommercial are rounded to a
                        // multiple of 0.05. newValue100 is the hundredths digit, and the value is
                        // truncated to tenths. A digit from 3 to 7 adds 0.05 and a digit of 8 or
                        // more adds 0.1, both in the sign of the value. For example, 12.34 becomes
                        // 12.35, 12.38 becomes 12.4, 12.32 becomes 12.3, and -12.34 becomes
                        // -12.35.
                        if (_MetierDebit._MetierJourneeVente._MetierMagasin.IsCanada() && this.TypeReglement == ComportementReglement.EstNuxCommercial)
                        {
                            decimal newValue100 = Math.Abs(value * 100 % 10);
                            newValue = Math.Truncate(value * 10) / 10;

                            if (newValue100 >= 3 && newValue100 <= 7)
                            {
                                newValue = newValue + (0.05M * Math.Sign(value));
                            }
                            else if (newValue100 >= 8)
                            {
                                newValue = newValue + (0.1M * Math.Sign(value)); 
                            }
                        }
                        
                        _ModReg["rg"] = newValue;
                        CalCuleRemiseHT();

                        // Any change of amount refreshes the debit's loyalty data, after rg and
                        // rght are already up to date.
                        this._MetierDebit.AddFidelite();
                    }
                }
            }

            /// <summary>
            /// Applies only to discounts in Canadian stores; otherwise rght keeps its last value.
            /// The tax inside the discount is rg*(t-1)/t, rounded to TailleDecimal, where t is the
            /// factor from TaxeDefaut. For example, rg 11.50 with t 1.15 gives a tax of 1.50 and
            /// rght 10.00.
            /// </summary>
            void CalCuleRemiseHT()
            {
                if (_MetierDebit._MetierJourneeVente._MetierMagasin.IsCanada() && IsRemise)
                {
                    decimal TaxeDefaut = this.TaxeDefaut();
                    decimal RemiseTaxe = Math.Round(((decimal)_ModReg["rg"] * (TaxeDefaut - 1) / TaxeDefaut), _MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                    _ModReg["rght"] = (decimal)_ModReg["rg"] - RemiseTaxe;
                }
            }

            public decimal? RgHT
            {
                get => (decimal?)_ModReg["rght"];
                set
                {
                    if (_MetierDebit._MetierJourneeVente._MetierMagasin.IsCanada())
                    {
                        // For Canadian stores, rg is derived from the new pre-tax value by adding
                        // rght*(t-1), rounded. For example, 10.00 with t 1.15 gives rg 11.50. rg
                        // is written directly, so the Rg setter's rounding, handlers and
                        // AddFidelite do not run here.
                        if (this.RgHT != value)
                        {
                            decimal TaxeDefaut = this.TaxeDefaut();
                            _ModReg["rght"] = value;
                            decimal RemiseTaxe = Math.Round(((decimal)_ModReg["rght"] * (TaxeDefaut - 1)), _MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                            _ModReg["rg"] = (decimal)_ModReg["rght"] + RemiseTaxe;
                        }
                    }
                    else
                    {
                        // Outside Canada, any value written is discarded and rght is cleared.
                        _ModReg["rght"] = null;
                    }
                }
            }

            /// <summary>
            /// Returns the factor that GetTaxe gives for the store's default tax setting. If that
            /// setting cannot be converted to a long, the fixed code below is used instead.
            /// </summary>
            private decimal TaxeDefaut()
            {
                long TaxeDefault = 0;
                try
                {
                    TaxeDefault = Convert.ToInt64(this._MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TaxeDefault);
                }
                catch
                {
                    TaxeDefault = 16384;
                }

                return this._MetierDebit._MetierJourneeVente.GetTaxe(TaxeDefault);
            }

            /// <summary>
            /// The amount as the cashier enters and sees it. For Canadian discounts this is the
            /// pre-tax value; otherwise it is Rg, whose read runs the EvRg handlers.
            /// </summary>
            public decimal RgSaisie 
            { 
                get
                {
                    if (_MetierDebit._MetierJourneeVente._MetierMagasin.IsCanada() && this.IsRemise)
                    {
                        // rght may be missing here. CalCuleRemiseHT runs under the same conditions
                        // as this branch, so it fills rght before .Value is read.
                        if (RgHT == null) { CalCuleRemiseHT(); }

                        return RgHT.Value;
                    }
                    else
                    {
                        return Rg;
                    }
                }
                set
                {
                    if (_MetierDebit._MetierJourneeVente._MetierMagasin.IsCanada() && this.IsRemise)
                    {
                        RgHT = value;
                    }
                    else
                    {
                        Rg = value;
                    }
                }
            }

            public Nullable<DateTime> Date_Dif { get => (Nullable<DateTime>)_ModReg["date_dif"]; set => _ModReg["date_dif"] = value; }
            public Nullable<decimal> ValeurDevise { get => (decimal?)_ModReg["valeurdevise"]; internal set => _ModReg["valeurdevise"] = value; }
            public string TransacId { get => (string)_ModReg["transacid"]; set => _ModReg["transacid"] = value; }
            public Nullable<decimal> Taux { get => (Nullable<decimal>)_ModReg["taux"]; internal set => _ModReg["taux"] = value; }

            public string Type_Reg => ((string)_ModReg.GetTable("rev_reglement")["type_reg"]).ToUpper();
            /// <summary>
            /// The stored labels are format strings. Any {0} in them is replaced by the name of the
            /// store's second currency.
            /// </summary>
            private string _LibelleCourtReg => string.Format(FormatString.Style((string)_ModReg.GetTable("rev_reglement")["libellecourt"]), _MetierDebit._MetierJourneeVente.GetSecondeNomMonnaire());
            private string _LibelleLongReg => string.Format(FormatString.Style((string)_ModReg.GetTable("rev_reglement")["libelle"]), _MetierDebit._MetierJourneeVente.GetSecondeNomMonnaire());
            /// <summary>
            /// When the payment type has no currency label, the second currency name is used.
            /// Either text passes through string.Format with no arguments.
            /// </summary>
            public string LibelleDevise => string.Format((string)_ModReg.GetTable("rev_reglement")["libelledevise"] == null ? _MetierDebit._MetierJourneeVente.GetSecondeNomMonnaire() : (string)_ModReg.GetTable("rev_reglement")["libelledevise"]);
            public string LibelleCourtReg => Type_Reg + "-" + _LibelleCourtReg;
            public string LibelleLongReg => Type_Reg + "-" + _LibelleLongReg;
            /// <summary>
            /// Returns a pair of [detail, flag], where the detail is chosen by the first case that
            /// matches. Foreign currency gives ValeurDevise; an anticipated cheque gives Date_Dif;
            /// a client credit note gives the line label. The voucher types give the return
            /// voucher's code when IsBonRetour, otherwise the issued voucher's code, or "" when
            /// there is none. Point-card and credit payments give the card code unless a card is
            /// being created. A manual discount gives GetP100Remise(). Every other case gives "".
            /// </summary>
            public object[] DataReg => ((ComportementReglement & (ComportementReglement.EstDevise | ComportementReglement.EstDeviseSD)) != 0) ? new object[] { this.ValeurDevise, ComportementReglement } : ((ComportementReglement & ComportementReglement.EstChequeAnticipe) != 0 ? new object[] { Date_Dif, ComportementReglement } : (IsReg(ComportementReglement.EstAvoirClient)) ? new object[] { _MetierDebit.GetLigVteLibelle(), ComportementReglement } : ((IsReg(ComportementReglement.EstBonValeur) || IsReg(ComportementReglement.EstValeurSortante) || IsReg(ComportementReglement.EstCadeau) || IsReg(ComportementReglement.EstValeurEntrante) || IsReg(ComportementReglement.EstVF)) ? (IsBonRetour ? GetMetierRetourBon() is MetierBon MetierBon ? new object[] { MetierBon.GetBonCode(), ComportementReglement } : new object[] { "", ComportementReglement } : GetMetierEmissionBon() is MetierBon MetierBonRetour ? new object[] { MetierBonRetour.GetBonCode(), ComportementReglement } : new object[] { "", ComportementReglement }) : ((IsReg(ComportementReglement.EstPointCarte) || IsReg(ComportementReglement.EstCredit)) ? (!IsCreationCPCarte ? new object[] { this.MetierCPCarte.GetCodeCode(), ComportementReglement } : new object[] { "", ComportementReglement }) : ((ComportementReglement & ComportementReglement.EstRemise) == ComportementReglement.EstRemise && (ComportementReglement & ComportementReglement.EstRemiseAuto) != ComportementReglement.EstRemiseAuto) ? new object[] { GetP100Remise(), ComportementReglement } : new object[] { "", ComportementReglement } )));
            public bool TagValide
            {
                get
                {
                    if (Desactivation) { return false; }

                    // Reading Rg runs the EvRg handlers first, so a handler can set "tagvalide"
                    // before it is returned.
                    decimal Rg = this.Rg;
                    return _TagValide;
                }
                internal set => _ModReg["tagvalide"] = value;
            }
            /// <summary>
            /// A row that never received a tag counts as valid, unless it is deactivated.
            /// </summary>
            internal bool _TagValide => !Desactivation && ((_ModReg["tagvalide"] == null) || (bool)_ModReg["tagvalide"]);
            public bool Desactivation { get => _ModReg["desactivation"] != null && (bool)_ModReg["desactivation"]; internal set => _ModReg["desactivation"] = value; }
            public void ActiveVerrouTPE() => _ModReg["verroutpe"] = true;
            public void Remove()
            {
                // A litige payment is never removed, only flagged as deactivated. An automatic
                // discount is left in place without any message.
                if (TypeReglement == ComportementReglement.EstLitige)
                {
                    Desactivation = true;
                    return;
                }

                if (IsRemiseAuto) return;

                // The linked sale detail row is removed together with the payment row.
                // Recalculation comes after both removals so that totals no longer include them.
                if (_ModReg["detvte"] != null)
                {
                    _MetierDebit._LigVte.GetTables("detvte").Remove(((DetVte)_ModReg["detvte"])._DetVte);
                }
                _MetierDebit._LigVte.GetTables("modreg").Remove(_ModReg);
                // When two or fewer payment rows remain, the promotions are revalidated with
                // false.
                if (_MetierDebit._LigVte.GetTables("modreg").Count <= 2)
                {
                    _MetierDebit.ValidePromo(false);
                }
                // The article discounts are recomputed only when this payment carried detail
                // lines. Loyalty and balance are always refreshed afterwards.
                if (DetVtes != null)
                {
                    _MetierDebit.Calcule_Remise_Article();
                }

                _MetierDebit.AddFidelite();
                _MetierDebit.IsEquilibrer();
            }
            /// <summary>
            /// Article discounts are recomputed first so that the detail total is current. The
            /// result is that total minus what GetTotalReg returns for this payment.
            /// </summary>
            private decimal GetTotalRestant()
            {
                this._MetierDebit.Calcule_Remise_Article();
                return this._MetierDebit.GetTotalDetail() - this._MetierDebit.GetTotalReg(this);
            }
            /// <summary>
            /// A given amount is returned as it is. With no amount, the remaining balance is
            /// returned, and for Canadian discounts its tax share is removed. For example, a
            /// remaining 23.00 with t 1.15 gives 23.00 - 3.00 = 20.00.
            /// </summary>
            private decimal GetMontant(Nullable<decimal> Montant)
            {
                if (Montant == null)
                {
                    if (_MetierDebit._MetierJourneeVente._MetierMagasin.IsCanada() && this.IsRemise)
                    {
                        decimal Taxevendeur = this.TaxeDefaut();
                        decimal MonMag = GetTotalRestant();
                        decimal RemiseMonMag = Math.Round((MonMag * (Taxevendeur - 1) / Taxevendeur), _MetierDebit._ParamsValues.LocalComportement.TailleDecimal);
                        return (MonMag - RemiseMonMag);
                    }
                    return GetTotalRestant();
                }
                return Montant.Value;
            }
            /// <summary>
            /// Converts a foreign amount into store currency. For the second store currency, the
            /// amount is returned unchanged when no second currency is configured. Other foreign
            /// currencies use the parity stored under No_Monnaies. Payments of neither kind pass
            /// through unchanged.
            /// </summary>
            private decimal DeviseVerMonMag(decimal Montant)
            {
                if ((ComportementReglement & ComportementReglement.EstDeviseSD) != 0)
                {
                    return _MetierDebit._MetierJourneeVente.MonnaiesSDMagasin != null ? _MetierDebit._MetierJourneeVente.MonnaiesMagasin.ToConvert(Montant, _MetierDebit._MetierJourneeVente.MonnaiesSDMagasin, _MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal) : Montant;
                }
                if ((ComportementReglement & ComportementReglement.EstDevise) == ComportementReglement.EstDevise)
                {
                    return _MetierDebit._MetierJourneeVente.MonnaiesMagasin.ToConvert(GetMontant(Montant), _MetierDebit._MetierJourneeVente.DicParite[No_Monnaies.Value], _MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
                }
                return Montant;
            }
            /// <summary>
            /// This is the reverse of DeviseVerMonMag: it converts a store-currency amount into the
            /// payment's currency, with the same rules for a missing second currency and for
            /// payments of neither kind.
            /// </summary>
            private decimal MonMagVerDevise(decimal Montant)
            {
                if ((ComportementReglement & ComportementReglement.EstDeviseSD) != 0)
                {
                    return _MetierDebit._MetierJourneeVente.MonnaiesSDMagasin != null ? _MetierDebit._MetierJourneeVente.MonnaiesSDMagasin.ToConvert(Montant, _MetierDebit._MetierJourneeVente.MonnaiesMagasin, _MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal) : Montant;
                }
                if ((ComportementReglement & ComportementReglement.EstDevise) == ComportementReglement.EstDevise)
                {
                    return _MetierDebit._MetierJourneeVente.DicParite[No_Monnaies.Value].ToConvert(GetMontant(Montant), _MetierDebit._MetierJourneeVente.MonnaiesMagasin, _MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
                }
                return Montant;
            }
            public void SetDevise(decimal? Montant = null, decimal? CustomRg = null)
            {
                // Si la devise n'est pas renseigné on met le montant a 0, sinon par exemple dans la vente chinoise la monnaie est mis sur yen et le montant de base est de 1200 et on rentre un montant de 0
                if(Montant == null)
                {
                    Montant = 0;
                }

                // For the second store currency, the entered amount is kept and converted into Rg.
                // Taux is the store value of one unit.
                if ((ComportementReglement & ComportementReglement.EstDeviseSD) != 0)
                {
                    ValeurDevise = Montant;
                    Rg = DeviseVerMonMag(Montant.Value);
                    Taux = DeviseVerMonMag(1);       
                }
                else if ((ComportementReglement & ComportementReglement.EstDevise) == ComportementReglement.EstDevise && Montant != null)
                {
                    // The remaining balance is taken before Rg changes, because GetTotalRestant
                    // leaves this payment out of the total. When the entered amount equals its
                    // converted value, with DeviseSup applied where that option is on, Rg falls
                    // back to this remaining balance instead of the converted amount.
                    decimal OldRg = GetTotalRestant();
                    ValeurDevise = Montant.Value;
                    Rg = DeviseVerMonMag(Montant.Value);
                    Taux = DeviseVerMonMag(1);

                    LocalComportement LocalComportement = this._MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement;
                    if (LocalComportement.OptionVente.DeviseSup)
                    {
                        ValeurDevise = _MontantSup(ValeurDevise);
                        // With DeviseSup on, the stored foreign amount goes through _MontantSup.
                        // The comparison uses the converted amount after _DeviceSup, with both
                        // sides rounded to TailleDecimal.
                        if (Math.Round(Montant.Value, Parametre.CurrentUser.Params.LocalComportement.TailleDecimal) != Math.Round(this._MetierDebit._DeviceSup(DeviseVerMonMag(Montant.Value)), LocalComportement.TailleDecimal))
                        {
                            Rg = DeviseVerMonMag(Montant.Value);
                        }
                        else
                        {
                            Rg = OldRg;
                        }
                    }
                    else if (Math.Round(Montant.Value, LocalComportement.TailleDecimal) != DeviseVerMonMag(Montant.Value))
                    {
                        Rg = DeviseVerMonMag(Montant.Value);
                    }
                    else
                    {
                        Rg = OldRg;
                    }
                }

                // A custom amount overrides Rg and redefines Taux as Rg per foreign unit. For
                // example, CustomRg 150 for Montant 100 gives Taux 1.5. When Montant is 0, Taux is
                // 0.
                if (CustomRg != null)
                {
                    Rg = CustomRg.Value;
                    Taux = Montant.Value != 0 ? CustomRg.Value / Montant.Value : new decimal();
                }
            }
            /// <summary>
            /// Sets the payment from a store-currency amount: Rg takes the amount, and ValeurDevise
            /// takes its converted value. A null amount counts as 0. For payments in neither
            /// currency kind, nothing is written.
            /// </summary>
            private void SetMonMag(decimal? Montant = null)
            {
                if (Montant == null)
                {
                    Montant = 0;
                }

                if ((ComportementReglement & ComportementReglement.EstDeviseSD) != 0)
                {
                    ValeurDevise = MonMagVerDevise(Montant.Value);
                    Rg = Montant.Value;
                }
                else if ((ComportementReglement & ComportementReglement.EstDevise) == ComportementReglement.EstDevise)
                {
                    ValeurDevise = MonMagVerDevise(Montant.Value);
                    Rg = Montant.Value;
                    // As in SetDevise, DeviseSup passes the foreign amount through _MontantSup. Rg
                    // keeps the exact store amount.
                    if (this._MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.DeviseSup)
                    {
                        ValeurDevise = _MontantSup(ValeurDevise);
                    }
                }
            }
        }
    }
}
