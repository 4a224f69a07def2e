/*
 * Manages a sale ticket held in _LigVte for the sales day in _MetierJourneeVente. It numbers
 * ticket rows for replication, builds an API snapshot of the ticket's lines, payments and client,
 * and can create an end-of-ticket credit voucher from tiered thresholds. It also adds prepaid
 * cards as lines, payments or recharges, and adds vouchers as payments. When a voucher payment is
 * added or its amount event fires, RecalculMontantBon recomputes the amounts of every credit
 * voucher on the ticket. That recalculation runs under lock(this) with the _reentrance counter
 * capped by MaxEntrance, because recalculating can raise the same event again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Filters;
using LoadResources;
using logger;
using Parametre;
using torbeZo;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier.Vente;
using static piu_GestionStock.QueVeuxTu;
using norroZo;
using DalvaFen;
using DalvaFen.OutputClass;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using WebServiceCore;

namespace evroBex
{
    public partial class MetierDebit : RepMetier.CMetier
    {
        /// <summary>
        /// Cap on nested entries into the voucher recalculation in RecalculMontantBon: with 2, a
        /// third nested call returns at once without changing any amount.
        /// </summary>
        public const int MaxEntrance = 2;

        /// <summary>
        /// Liste des cartes en cours.
        /// </summary>
        List<MetierCPCarte> _ListeCPCarte;

        /// <summary>
        /// Depth counter for RecalculMontantBon, raised and lowered under lock(this); the EvRg
        /// handler attached in AddBonModReg can call back into the recalculation while it runs.
        /// </summary>
        int _reentrance = 0;

        MetierCarteClient _MetierCarteClient;

        /// <summary>
        /// Running point total for the ticket, shared with the other parts of this partial class.
        /// </summary>
        internal int _Totalpoint = 0;

        /// <summary>
        /// Ticket row; its "modreg" child tables are the payments, and a non-null "no_ligvte" makes
        /// RecalculMontantBon stop at once.
        /// </summary>
        internal TClassTable _LigVte;

        /// <summary>
        /// Sales day context that supplies the store, sale date, currency, card parameters and the
        /// automatic voucher settings.
        /// </summary>
        internal MetierJourneeVente _MetierJourneeVente;

        internal bool MetaFonction = false;

        bool _Annulation = false;

        bool FinDebit = false;

        byte _GroupeEdit = 0;

        bool _IFEntrant = false;

        internal long NumeroTmp = 0;
        bool IsPause = false;

        Vendeur _Vendeur;

        ListeBons _ListeBons;

        /// <summary>
        /// Les paramètres généraux.
        /// </summary>
        IParamsValues _ParamsValues;

        System.Collections.Generic.List<Recent> _ListRecent;

        EnComptes _EnComptes;

        /// <summary>
        /// CalculTLRKey
        /// </summary>
        public static long CalculTLRKey(ContexteMetier ContexteMetier)
        {
            // The key counter _keytlr is static, so the lock serializes numbering across every
            // instance and thread.
            lock (_lockobjet)
            {
                // The counter is seeded once, from the larger of the highest key already in ligvte
                // and the value saved under 'keytlrligvte' in maxtable.
                if (_keytlr == null)
                {
                    _keytlr = Convert.ToInt32(ContexteMetier.SQLReader(
                        @"SELECT max(keytlr) FROM (SELECT max(COALESCE(keytlr, 0)) as keytlr FROM ligvte UNION SELECT max_no_interne::integer as keytlr FROM maxtable WHERE nomtable = 'keytlrligvte') as r"));
                }
                // Takes at most 1000 unkeyed rows, oldest first by insert time, falling back to
                // heure when t_dateinsert is null.
                var insertvalues = ContexteMetier.SqlList<long>(@"SELECT no_ligvte FROM ligvte WHERE keytlr is null ORDER BY COALESCE(t_dateinsert, heure)  limit 1000");
                if (insertvalues.Count > 0)
                {
                    Instructions instructions = new Instructions();
                    foreach (var item in insertvalues)
                    {
                        // Keys follow on from the counter: seeded at 500 with three rows, they get
                        // 501, 502 and 503. A null counter stays null.
                        _keytlr = _keytlr == null ? null : _keytlr + 1;
                        instructions.Add(new InsUpdateMagic(@"ligvte", new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("keytlr", _keytlr) }, item));
                    }
                    // Saves the last key handed out (503 in the example) in maxtable through an
                    // upsert, so a later seed carries on from it even before the ligvte updates
                    // are applied.
                    instructions.Add(new InstSQL(string.Format(@"INSERT INTO maxtable (max_no_interne, nomtable) VALUES ({0}, 'keytlrligvte') ON CONFLICT (nomtable) DO  UPDATE SET max_no_interne = {0}", _keytlr)));
                    // The row updates and the counter upsert go to the replicator as a single
                    // batch of instructions.
                    ContexteMetier.SendToReplicateur(100, instructions, DalvaFen.Constantes.RepPriorities.Normal, DalvaFen.Constantes.JobTypes.Configurationservice);
                }
                // Returns how many rows were keyed; a result of 1000 means the batch was full and
                // more rows may still lack a key.
                return insertvalues.Count;
            }
        }

        /// <summary>
        /// Builds the API view of the ticket. The displayed balance is line totals minus payments:
        /// lines of 30 and 20 with a payment of 50 give 0.
        /// </summary>
        public TicketApi GetTicketApi(ContexteMetier ctx)
        {
            var tapi = new TicketApi();
            decimal totalAfficher = 0;
            foreach (var det in this.GetDetVtes())
            {
                totalAfficher += det.PVT;
                tapi.Details.Add(GetTicketApiDetail(det));
            }

            foreach (var reg in this.GetModRegs(true, null))
            {
                totalAfficher -= reg.Rg;
                tapi.Reglement.Add(GetTicketApiReglement(reg));
            }
            // A member gets full client details; an identified card without a member gets only its
            // code and card number.
            if (IsMembre())
            {
                tapi.Client = new ClientApi()
                {
                    MagicTicket = this._LigVte.MagicNumber.Magic,
                    Code = this._MetierCarteClient.GetCodes()[0].Code,
                    Nom = this._MetierCarteClient.GetMembreNom().ToUpper(),
                    Prenom = FormatString.StylePrenom(this._MetierCarteClient.GetMembrePrenom()),
                    NoCarte = this._MetierCarteClient.GetCarteClientNoCarte(),
                    NoMembre = this._MetierCarteClient.GetCarteClientNoMembre(),
                    EMail = this._MetierCarteClient.GetMembreMail1(),

                };
                // Vouchers, prepaid cards and recent tickets are attached only while the ticket
                // has no number.
                if (!this.NoLigVte.HasValue)
                {
                    var bonapis = new List<BonApi>();
                    foreach (var bon in this.LBons)
                    {
                        bonapis.Add(new BonApi()
                        {
                            Code = bon.Code,

                            DateEmis = bon.Date_Emis,
                            DateValidite = bon.Date_Validite,
                            Libelle = bon.Libelle,
                            Montant = bon.Montant,
                            P100 = bon.P100,
                            TypeBon = bon.TypeBon,
                        });
                    }
                    tapi.Client.BonApis = bonapis;

                    var cpapis = new List<CartePApi>();
                    foreach (var cpc in LCPCarte)
                    {
                        cpapis.Add(new CartePApi()
                        {
                            Code = cpc.GetCodeCode(),
                            Montant = cpc.GetCPCarteValeur(),
                            DateDepart = cpc.GetCPCarteDateDepart(),
                            DateValidite = cpc.GetCPCarteDateValidite(),
                            Rechargeable = cpc.MetierCPParam.OptionCP.Rechargeable
                        });
                    }
                    tapi.Client.CartePApis = cpapis;

                    var tapis = new List<TicketRApi>();

                    if (this.ListTicketRecent != null)
                    {
                        foreach (var ticket in this.ListTicketRecent)
                        {
                            tapis.Add(new TicketRApi()
                            {
                                NoLigVte = ticket.no_ligvte,
                                DateVte = ticket.DateVte,
                                Magasin = ticket.Magasin,
                            });
                        }
                    }
                    tapi.Client.TicketRApis = tapis;
                }

            }
            else if (IsCarte())
            {
                tapi.Client = new ClientApi()
                {
                    Code = this._MetierCarteClient.GetCodes()[0].Code,
                    NoCarte = this._MetierCarteClient.GetCarteClientNoCarte(),
                };
            }


            tapi.TotalAfficher = StringTotal(ctx, totalAfficher);
            tapi.NoLigVte = this.NoLigVte;
            tapi.NoEntVte = this._MetierJourneeVente.GetEntVteNoEntVte();
            tapi.MagicTicket = this._LigVte.MagicNumber.Magic;
            // Reports the ticket as ready to save only when it has no number yet, its balance is
            // zero and it holds at least one line or payment; an empty ticket with zero balance
            // gives false.
            tapi.IsSauve = !NoLigVte.HasValue && totalAfficher == 0 && (tapi.Details.Count > 0 || tapi.Reglement.Count > 0);
            return tapi;
        }
        public TicketApiReglement GetTicketApiReglement(ModReg rg)
        {
            // Maps one payment to its API form; the barcode is taken from the first DataReg entry.
            var r = new TicketApiReglement()
            {
                MagicTicket = this._LigVte.MagicNumber.Magic,
                MagicReg = rg._ModReg.MagicNumber.Magic,
                Type = rg.Type_Reg,
                Rg = rg.Rg,
                RgDevise = rg.ValeurDevise,
                DateValeur = rg.Date_Dif,
                Devise = rg.LibelleDevise,
                Libelle = rg.LibelleLongReg,
                CodeBarre = rg.DataReg[0].ToString(),
                NoReglement = rg.No_Reglement
            };
            return r;
        }

        public TicketApiDetail GetTicketApiDetail(DetVte detail)
        {
            // Maps one sale line to its API form, including its salesperson code and stock.
            var t = new TicketApiDetail()
            {
                MagicTicket = this._LigVte.MagicNumber.Magic,
                MagicDetail = detail._DetVte.MagicNumber.Magic,
                CodeBarre = detail.Code,
                Libelle = detail.FormatDescriptif(),
                Qte = detail.QT_Vte,
                PVT = detail.PVT,
                StatutVte = detail.Statut,
                Defectueux = detail.Defectueux,
                CodeVendeur = detail.GetVendeur().Code_Vendeur,
                Stock = detail.GetStock(),
                PVU = detail.PV,
            };
            return t;
        }

        /// <summary>
        /// Returns at most one automatic credit voucher. The list is empty when there are no
        /// parameters, the type is Aucun, SansRemise is set and the ticket has a discount,
        /// SansFidelite is set and a valid loyalty payment exists, or the computed amount is not
        /// positive.
        /// </summary>
        List<MetierBon> ChequeAutoFinDeTicket(ContexteMetier ContexteMetier)
        {
            var r = new List<MetierBon>();
            if (_MetierJourneeVente._MetierParamCHAuto == null)
            {
                return r;
            }
            TOptionChAuto OptionChAuto = _MetierJourneeVente._MetierParamCHAuto.OptionChAuto;
            if (OptionChAuto.TypeChAuto == TypeChAuto.Aucun)
            {
                return r;
            }
            decimal TotalRemise = RechercherRemise();
            var lReg = RechercherRemise(TypeReglement.LOY_FID_TYPE);
            // A loyalty payment that is not TagValide counts as absent for the SansFidelite test.
            if (lReg != null && !lReg.TagValide)
            {
                lReg = null;
            }
            if (OptionChAuto.SansRemise && TotalRemise != 0)
            {
                return r;
            }
            if (OptionChAuto.SansFidelite && lReg != null)
            {
                return r;
            }

            HashSet<long> HashFam = new HashSet<long>();
            HashSet<long> HashCrit = new HashSet<long>();
            // With a filter, the model criteria and sub-family ids of the lines are checked
            // against the saved XML filter in SQL. Only ids returned by those queries are kept in
            // HashCrit and HashFam.
            if (OptionChAuto.Filtre)
            {
                FilterComponent fd = ContexteMetier.CreateFilter("");
                fd.XMLFilter = OptionChAuto.DonneeFiltre;
                List<long> listcritmod = new List<long>();
                List<long> listsousfamille = new List<long>();
                foreach (DetVte dv in GetDetVtes())
                {
                    if (dv.GetNoCritMod() != null)
                    {
                        listcritmod.Add(dv.GetNoCritMod().Value);
                    }
                    // Sub-families are collected only for lines that are not model-criteria lines;
                    // those lines are tested by their criterion instead.
                    if (!dv.IsCritMod)
                    {
                        if (dv.GetNoSousFamille() != null)
                        {
                            listsousfamille.Add(dv.GetNoSousFamille().Value);
                        }
                    }
                }

                if (listcritmod.Count > 0)
                {
                    string sql = string.Format(@"SELECT no_critmod FROM critmod AS c LEFT JOIN modele AS m USING(no_modele) WHERE c.no_critmod IN ({0})", StringSQL.GenerationIN(listcritmod));
                    fd.FilterQuery(sql);
                    string f = fd.SQLFilter;
                    // FilterQuery prepares the filter for this query, and an empty SQLFilter
                    // leaves the id query unrestricted.
                    if (f != "")
                    {
                        sql = sql + " AND " + f;
                    }
                    ContexteMetier.SQLReader(sql, (SQLReaderResult data) =>
                    {
                        if (!HashCrit.Contains(data.DataReader.GetInt64(0)))
                        {
                            HashCrit.Add(data.DataReader.GetInt64(0));
                        }
                    });
                }

                if (listsousfamille.Count > 0)
                {
                    string sql = string.Format(@"SELECT sf.no_sous_famille FROM sous_famille AS sf WHERE sf.no_sous_famille IN ({0})", StringSQL.GenerationIN(listsousfamille));
                    fd.FilterQuery(sql);
                    string f = fd.SQLFilter;
                    if (f != "")
                    {
                        sql = sql + " AND " + f;
                    }
                    ContexteMetier.SQLReader(sql, (SQLReaderResult data) =>
                    {
                        if (!HashFam.Contains(data.DataReader.GetInt64(0)))
                        {
                            HashFam.Add(data.DataReader.GetInt64(0));
                        }
                    });
                }
            }

            decimal ArticlesPVT = 0;
            decimal ArticlesPVTTTCReel = 0;
            foreach (DetVte d in GetDetVtes())
            {
                // Under the filter, a line that is neither RFS nor model-criteria is kept only
                // when ArtErr is set. A model-criteria line must be in HashCrit, and any other
                // line must have its sub-family in HashFam.
                if (OptionChAuto.Filtre)
                {
                    if (!d.IsVteRFS && !d.IsCritMod)
                    {
                        if (!OptionChAuto.ArtErr)
                        {
                            continue;
                        }
                    }
                    else if (d.IsCritMod)
                    {
                        if (!HashCrit.Contains(d.GetNoCritMod().Value))
                        {
                            continue;
                        }
                    }
                    else if (!HashFam.Contains(d.GetNoSousFamille().Value))
                    {
                        continue;
                    }
                }
                // ArticlesPVT is the base compared with the thresholds, and ArticlesPVTTTCReel is
                // the base for percentage vouchers. AvecRemiseSansSoldeNiPromo counts every line
                // in the threshold base but leaves sale and promo lines out of the percentage
                // base.
                switch (OptionChAuto.CalculChAuto)
                {

                    case CalculChAuto.ToutesLesLignes:
                        {
                            ArticlesPVT += d.PVTSaisie;
                            ArticlesPVTTTCReel += d.PVTTTC_Reel;
                            break;
                        }
                    case CalculChAuto.SansPromoNiSolde:
                        {
                            if (!d.IsSoldeOrPromo)
                            {
                                ArticlesPVT += d.PVTSaisie;
                                ArticlesPVTTTCReel += d.PVTTTC_Reel;
                            }
                            break;
                        }
                    case CalculChAuto.AvecRemiseSansSoldeNiPromo:
                        {
                            ArticlesPVT += d.PVTSaisie;
                            if (!d.IsSoldeOrPromo)
                            {
                                ArticlesPVTTTCReel += d.PVTTTC_Reel;
                            }
                            break;
                        }
                }
            }
            decimal montant = 0;
            switch (OptionChAuto.TypeChAuto)
            {
                case TypeChAuto.Achat:
                    {
                        // Tiers are scanned from the last one back, and the first whose Seuil is
                        // at most ArticlesPVT decides the amount.
                        for (int i = OptionChAuto.NbPalier - 1; i >= 0; i--)
                        {
                            if (OptionChAuto.Paliers[i].Seuil <= ArticlesPVT)
                            {
                                // With Repeat on the last tier, the reward is given once per whole
                                // threshold reached: Seuil 50, Remise 5 and ArticlesPVT 130 give
                                // truncate(2.6) = 2, so 10. A Seuil of 0 leaves the amount at 0
                                // and avoids a division by zero.
                                if (i == OptionChAuto.NbPalier - 1 && OptionChAuto.Repeat)
                                {
                                    if (OptionChAuto.Paliers[i].Seuil > 0)
                                    {
                                        montant = Decimal.Truncate(ArticlesPVT / OptionChAuto.Paliers[i].Seuil) * OptionChAuto.Paliers[i].Remise;
                                    }
                                    break;
                                }
                                montant = OptionChAuto.Paliers[i].Remise;
                                break;
                            }
                        }
                        break;
                    }
                case TypeChAuto.Unitaire:
                    {
                        // Unitaire takes the tier's Remise as it is; that value is later stored as
                        // the voucher's P100 rather than as an amount.
                        for (int i = OptionChAuto.NbPalier - 1; i >= 0; i--)
                        {
                            if (OptionChAuto.Paliers[i].Seuil <= ArticlesPVT)
                            {
                                montant = OptionChAuto.Paliers[i].Remise;
                                break;
                            }
                        }
                        break;
                    }
                case TypeChAuto.Pourcentage:
                    {
                        // Percentage of the real inclusive total, rounded with the option's
                        // rounding to the configured decimals: 80 at 10 gives 8.
                        for (int i = OptionChAuto.NbPalier - 1; i >= 0; i--)
                        {
                            if (OptionChAuto.Paliers[i].Seuil <= ArticlesPVT)
                            {
                                montant = OptionChAuto.Arrondi.Round(ArticlesPVTTTCReel * OptionChAuto.Paliers[i].Remise / 100, Parametre.CurrentUser.Params.LocalComportement.TailleDecimal);
                                break;
                            }
                        }
                        break;
                    }
            }
            if (montant > 0)
            {
                MetierBon b;
                b = new MetierBon();
                // The issue date starts as the sale date and may be replaced by the date rules
                // below.
                b.SetBonDateEmis(ContexteMetier, _MetierJourneeVente.GetEntVteDateVte());
                b.SetBonNoMonnaies(_MetierJourneeVente.MonnaiesMagasin.GetPariteNoMonnaies());
                if (OptionChAuto.TypeChAuto == TypeChAuto.Unitaire)
                {
                    b.SetBonP100(montant);
                }
                else
                {
                    b.SetBonMontant(montant);
                }
                b.SetBonTypeBon(ContexteMetier, TemplateObjet.TType_Bon.CREDIT);
                b.SetBonLibelle(LoadPack.StringFormat("Création en fin de ticket : {0:d}", b.GetBonDateEmis()));
                b.SetBonFlag(Bon_Flag.ChAutoFinTicket | b.GetBonFlag());
                if (IsMembre())
                {
                    b.SetBonNoMembre(MetierCarteClient.GetCarteClientNoMembre());
                }
                r.Add(b);
                // Links the voucher to the ticket row through no_ligvte.
                _LigVte.LienTClassTable("no_ligvte", b);
                // DDEnJour false uses the fixed date, and true with a non-zero DDNJour uses the
                // sale date plus that many days. True with 0 keeps the sale date.
                if (OptionChAuto.DDEnJour == false || OptionChAuto.DDNJour != 0)
                {
                    if (OptionChAuto.DDEnJour)
                    {
                        b.SetBonDateEmis(ContexteMetier, this.MetierJourneeVente.GetEntVteDateVte().AddDays(OptionChAuto.DDNJour));
                    }
                    else
                    {
                        b.SetBonDateEmis(ContexteMetier, OptionChAuto.DDDateFixe);
                    }
                }
                // Same rule for the expiry: DFEnJour true with DFNJour 0 leaves the expiry date
                // unset.
                if (OptionChAuto.DFEnJour == false || OptionChAuto.DFNJour != 0)
                {
                    if (OptionChAuto.DFEnJour)
                    {
                        b.SetBonDateValidite(this.MetierJourneeVente.GetEntVteDateVte().AddDays(OptionChAuto.DFNJour));
                    }
                    else
                    {
                        b.SetBonDateValidite(OptionChAuto.DFDateFixe);
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Only for a ticket that already has a number, replicates its email-ticket flag to the
        /// ligvte row.
        /// </summary>
        public void ImpressionEmail(ContexteMetier ContexteMetier, bool TiketMail)
        {
            if (this.GetLigVteNoLigVte() != null)
            {

                ContexteMetier.SendToReplicateur(new InsUpdateMagic(@"ligvte",
                        new Field[] { new RepGestionBase.Replication.Field("tiketmail", TiketMail) },
                        this.GetLigVteNoLigVte())
                       , RepPriorities, DalvaFen.Constantes.JobTypes.Configurationservice);
            }
        }
        /// <summary>
        /// Only for a ticket that already has a number, replicates the flag recording that the
        /// customer asked for the ticket.
        /// </summary>
        public void ImpressionDemandeClient(ContexteMetier ContexteMetier, bool TiketClient)
        {
            if (this.GetLigVteNoLigVte() != null)
            {

                ContexteMetier.SendToReplicateur(new InsUpdateMagic(@"ligvte",
                        new Field[] { new RepGestionBase.Replication.Field("tiketclient", TiketClient) },
                        this.GetLigVteNoLigVte())
                       , RepPriorities, DalvaFen.Constantes.JobTypes.Configurationservice);
            }
        }


        public List<MetierCPCarte> LCPCarte
        {
            get
            {
                // Reads the card list reference under lock(this); the list's content is not locked
                // by this.
                lock (this)
                {
                    return _ListeCPCarte;
                }
            }
        }

        /// <summary>
        ///   <para>Ajoute une carte prépayée comme ligne de ticket.</para>
        /// </summary>
        /// <param name="ContexteMetier"></param>
        /// <param name="CarteInterne"></param>
        /// <returns>
        ///   <para>Retourne la MetierDebit.DetVte créé;</para>
        /// </returns>
        public DetVte AddCPCarte(ContexteMetier ContexteMetier, RetourCarteInterne CarteInterne)
        {
            // The card's parameter must be loaded in the sales day, otherwise an exception is
            // thrown.
            if (_MetierJourneeVente._DicParam.ContainsKey(CarteInterne.No_CP_Param))
            {
                long no_param_crit = _MetierJourneeVente._DicParam[CarteInterne.No_CP_Param].GetCPParamNoCritMod();
                long? no_libtaille = null;
                string code = "";

                StringBuilder sql = new StringBuilder();
                sql.Append(@"SELECT ");
                // Lists the sizes of the parameter's model in this store that have a type 0 code,
                // in size order, with each size's price and highest code.
                sql.Append("a.no_libtaille, a.pva, MAX(c.code) ");
                sql.Append("FROM article AS a ");
                sql.Append(@"LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) ");
                sql.Append("LEFT JOIN critcode AS cc ON(cc.no_libtaille = a.no_libtaille AND cc.no_critmod = a.no_critmod) ");
                sql.Append("LEFT JOIN code AS c ON(cc.no_code = c.no_code) ");
                sql.AppendFormat("WHERE a.no_magasin = '{0}' AND a.no_critmod = '{1}' AND c.type = 0 ", _MetierJourneeVente.GetEntVteNoMagasin(), no_param_crit);
                sql.Append("GROUP BY a.no_libtaille, a.pva, lt.ordre ");
                sql.Append("ORDER BY lt.ordre ");

                ContexteMetier.SQLReader(sql.ToString(), (SQLReaderResult data) =>
                {
                    // The first size is the default, and any size whose price equals the card
                    // value replaces it, the last match winning. With prices 10, 20, 50 and value
                    // 20 the 20 size is chosen; with value 30 the 10 size stays.
                    if (!no_libtaille.HasValue)
                    {
                        no_libtaille = data.DataReader.GetInt64(0);
                        code = data.DataReader.GetString(2);
                    }
                    if (data.DataReader.GetDecimal(1) == CarteInterne.Valeur)
                    {
                        no_libtaille = data.DataReader.GetInt64(0);
                        code = data.DataReader.GetString(2);
                    }
                });

                // When the query returns no row, no line is added and null is returned.
                if (no_libtaille.HasValue)
                {
                    // Adds one unit priced at the card value with the card-creation action, then
                    // creates or loads the card on that line.
                    var dv = AddDetail(ContexteMetier, no_param_crit, no_libtaille, code, TAction.CarteProgressive_Create, 1, CarteInterne.Valeur);
                    dv.CreateOrLoadCPCarte(ContexteMetier, CarteInterne.No_CP_Carte);
                    return dv;
                }
            }
            else
            {
                throw new FENBEZO_Exception(Message.CarteProgressifNoMetierParamTrouve);
            }
            return null;
        }

        public ModReg AddRegCPCarte(ContexteMetier ContexteMetier, string code, decimal? montant = null)
        {
            // Payment by prepaid card ("cpp") found by code; a null amount is passed on to
            // SetMontant.
            ModReg modreg = AddModReg("cpp");
            MetierCPCarte cpmetier = MetierCPCarte.LoadFromCPCarte(ContexteMetier, code);
            modreg.MetierCPCarte = cpmetier;
            modreg.SetMontant(montant);
            return modreg;
        }

        public ModReg AddRegCPCarte(ContexteMetier ContexteMetier, RetourCarteInterne CarteInterne)
        {
            ModReg modreg = AddModReg("cpp");
            // Same as the code overload but by card number, which must have a value here.
            MetierCPCarte cpmetier = MetierCPCarte.LoadFromCPCarte(ContexteMetier, CarteInterne.No_CP_Carte.Value);
            modreg.MetierCPCarte = cpmetier;
            modreg.SetMontant(null);
            return modreg;
        }

        public ModReg AddRechargeCPCarte(ContexteMetier ContexteMetier, long No_CP_Carte, decimal? Montant = null)
        {
            // Recharge of a prepaid card ("rpp"), with the card looked up by number.
            ModReg modreg = AddModReg("rpp");
            modreg.RechercheCPCarte(ContexteMetier, No_CP_Carte, Montant);
            return modreg;
        }

        public ModReg AddRechargeCPCarte(ContexteMetier ContexteMetier, string code, decimal? Montant = null)
        {
            // Recharge of a prepaid card ("rpp"), with the card looked up by code.
            ModReg modreg = AddModReg("rpp");
            modreg.RechercheCPCarte(ContexteMetier, code, Montant);
            return modreg;
        }

        private List<MetierCPCarte> LoadListCPCarte(ContexteMetier ContexteMetier, List<long> No_Membres)
        {
            List<long> cp_cartes = new System.Collections.Generic.List<long>();
            // Usable cards of the members: no expiry or an expiry no older than one month before
            // the sale date, started on or before the sale date, not in quarantine, not locked,
            // positive value, and tied to this store.
            ContexteMetier.SQLReader(string.Format(@"SELECT no_cp_carte FROM cp_carte LEFT JOIN cp_magasin USING(no_cp_param) WHERE no_membre IN({0}) and (date_validite is null or date_validite >= '{1}') and quarantaine = 0 and date_depart <= '{2}' AND no_magasin = {3} and not verrou and valeur > 0", StringSQL.GenerationIN(No_Membres), StringSQL.FormatSQLDate(_MetierJourneeVente.GetEntVteDateVte().AddMonths(-1)), StringSQL.FormatSQLDate(_MetierJourneeVente.GetEntVteDateVte()), _MetierJourneeVente.GetEntVteNoMagasin()), (SQLReaderResult data) =>
            {
                cp_cartes.Add(data.DataReader.GetInt64(0));
            });
            List<MetierCPCarte> lcp = new System.Collections.Generic.List<MetierCPCarte>();
            foreach (long no_cp_carte in cp_cartes)
            {
                // Each matching card is loaded separately from its number.
                lcp.Add(MetierCPCarte.LoadFromCPCarte(ContexteMetier, no_cp_carte));
            }
            return lcp;
        }
        /// <summary>
        ///   <para>Ajoute un mode de règlement pour un bon, pour cela il faut que le numéro de monnaies du bon soit égal à celui de la journée de vente.</para>
        /// </summary>
        /// <param name="ContexteMetier"></param>
        /// <param name="Code_Bon"></param>
        /// <returns>
        ///   <para> Retourne le MetierDebit.ModReg créé</para>
        /// </returns>
        public ModReg AddBonModReg(ContexteMetier ContexteMetier, string Code_Bon)
        {
            // The code is escaped, trimmed and stripped of leading zeros before lookup, so
            // "000123" is searched as "123". Null is returned when no voucher matches.
            var no_bon = (long?)ContexteMetier.SQLReader(string.Format(@"SELECT no_bon FROM bon LEFT JOIN code USING(no_code) WHERE code = '{0}'", FormatString.SqlEscape(Code_Bon).Trim().TrimStart(new char[] { '0' })));
            if (no_bon.HasValue)
            {
                return AddBonModReg(ContexteMetier, no_bon.Value);
            }
            return null;
        }

        /// <summary>
        ///   <para>Ajoute un mode de règlement pour un bon, pour cela il faut que
        /// le numéro de monnaies du bon soit égal à celui de la journée de vente.</para>
        /// </summary>
        /// <param name="no_bon"></param>
        /// <returns>
        ///   <para> Retourne le MetierDebit.ModReg créé</para>
        /// </returns>
        public ModReg AddBonModReg(ContexteMetier ContexteMetier, long no_bon)
        {
            MetierBon b = MetierBon.LoadFromBon(ContexteMetier, no_bon);
            // A voucher in another currency than the sales day is refused with null.
            if (b.GetBonNoMonnaies() != this._MetierJourneeVente.GetNoMonnaies().Value)
            {
                return null;
            }

            // When a payment of the same type already carries a voucher with the same code, that
            // payment is recalculated and returned instead of adding a duplicate.
            foreach (TClassTable mr in _LigVte.GetTables("modreg"))
            {
                ModReg mrm = new ModReg(this, mr);
                if (mrm.TypeReglement == b.GetTypeReglementBon())
                {
                    MetierBon mb = mrm.GetMetierRetourBon();
                    if (mb != null)
                    {
                        if (b.GetBonCode() == mb.GetBonCode())
                        {
                            RecalculMontantBon(mrm);
                            return mrm;
                        }
                    }
                }
            }

            // The new payment's behaviour is the voucher's payment type combined with
            // COMPORT_REG_FIXE, starting at 0.
            ModReg modreg = AddModReg((DalvaFen.ComportementReglement)((int)b.GetTypeReglementBon() | ModReg.COMPORT_REG_FIXE), 0);
            // Each amount change event on this payment recalculates the vouchers again; that is
            // why RecalculMontantBon guards against re-entry.
            modreg.EvRg += (object sender, EventArgs e) =>
            {
                RecalculMontantBon((sender as ModReg));
            };
            modreg.SetBon(b, TypeRW.Parametrable);
            RecalculMontantBon(modreg);
            return modreg;
        }

        /// <summary>
        /// Recalcul du montant ou recherche d'autres bons pour ajouter dans le ticket.
        /// </summary>
        /// <param name="modreg"></param>
        private void RecalculMontantBon(ModReg modreg)
        {
            // No recalculation once the ticket is cancelled, numbered, or stopped by
            // ArretAutoFinDebit.
            if (GetAnnulation() || _LigVte["no_ligvte"] != null || ArretAutoFinDebit())
            {
                return;
            }
            MetierBon mb = modreg.GetMetierRetourBon();
            TType_Bon tType = mb.GetBonTypeBon();
            // Discount codes, alternative, loyalty and credit-note vouchers always pay their face
            // amount.
            if (tType == TType_Bon.CODE_REMISE || tType == TType_Bon.ALTERNATIF || tType == TType_Bon.FIDELITE || tType == TType_Bon.AVOIR)
            {
                modreg._ModReg["rg"] = mb.GetBonMontant();
                return;
            }
            if (_MetierJourneeVente.Importation && !ArretAutoFinDebit() && _LigVte["no_ligvte"] == null)
            {
                // During import an amount already present is kept; only a null or zero amount is
                // replaced by the face amount.
                if (modreg._ModReg["rg"] == null || (decimal)modreg._ModReg["rg"] == 0)
                {
                    modreg._ModReg["rg"] = mb.GetBonMontant();
                }
                return;
            }
            // A gift cheque that may be split pays its face amount directly.
            if (mb.GetBonTypeBon() == TemplateObjet.TType_Bon.CHEQUECADEAU && !_ParamsValues.GetBool("ParamsChequecadeauNonSecable"))
            {
                modreg._ModReg["rg"] = mb.GetBonMontant();
                return;
            }
            lock (this)
            {
                // Past MaxEntrance nested calls, the recalculation is skipped.
                if (_reentrance >= MaxEntrance)
                {
                    return;
                }
                _reentrance++;
                try
                {
                    List<KeyValuePair<ModReg, MetierBon>> l = new List<System.Collections.Generic.KeyValuePair<MetierDebit.ModReg, MetierBon>>();
                    foreach (TClassTable modregTable in _LigVte.GetTables("modreg"))
                    {

                        ModReg modregLoadFromTable = new ModReg(this, modregTable);

                        MetierBon mbRecursif = modregLoadFromTable.GetMetierRetourBon();
                        if (mbRecursif != null)
                        {
                            // Collects credit vouchers, plus gift cheques when they cannot be
                            // split. && binds tighter than ||, so the setting applies only to gift
                            // cheques.
                            if (mbRecursif.GetBonTypeBon() == TemplateObjet.TType_Bon.CREDIT || mbRecursif.GetBonTypeBon() == TemplateObjet.TType_Bon.CHEQUECADEAU && _ParamsValues.GetBool("ParamsChequecadeauNonSecable"))
                            {
                                l.Add(new KeyValuePair<ModReg, MetierBon>(modregLoadFromTable, mbRecursif));
                            }
                        }

                    }
                    // Vouchers are sorted by ascending face amount so the smallest ones are spread
                    // first.
                    l.Sort(new Comparison<KeyValuePair<ModReg, MetierBon>>((KeyValuePair<ModReg, MetierBon> x, KeyValuePair<ModReg, MetierBon> y) => x.Value.GetBonMontant(0, _MetierJourneeVente.GetArrondiRemise(), _ParamsValues.LocalComportement.TailleDecimal).CompareTo(y.Value.GetBonMontant(0, _MetierJourneeVente.GetArrondiRemise(), _ParamsValues.LocalComportement.TailleDecimal))));
                    // The base is the line total minus the other negative payments, then minus
                    // discounts other than percentage ones. ReferenceComptant is passed by ref, so
                    // each voucher's GetMontant can change what is left for the next one.
                    decimal Remise = GetTotalDetail() - GetTotalRegNegatif(modreg) - RechercherRemiseSansRremiseP100();
                    decimal ReferenceComptant = GetTotalDetail() - GetTotalRegNegatif(modreg);
                    decimal ReferenceComptantOrigine = ReferenceComptant;
                    foreach (KeyValuePair<ModReg, MetierBon> v in l)
                    {
                        v.Key._ModReg["rg"] = v.Value.GetMontant(Remise, ref ReferenceComptant, ReferenceComptantOrigine, _MetierJourneeVente.GetArrondiRemise(), _ParamsValues.LocalComportement.TailleDecimal, _ParamsValues.GetBool("ParamsChequecadeauNonSecable"), _ParamsValues.LocalComportement.OptionVente.SeuilRb);
                        ModReg mm = new ModReg(this, v.Key._ModReg);
                        // A voucher counts as valid only when its computed amount is neither null
                        // nor zero.
                        mm.TagValide = v.Key._ModReg["rg"] != null && (decimal)v.Key._ModReg["rg"] != 0;
                    }
                    // When no credit voucher was found, this payment takes its face amount.
                    if (l.Count <= 0)
                    {
                        modreg._ModReg["rg"] = mb.GetBonMontant();
                    }
                }
                finally
                {
                    // The finally block lowers the depth even when a calculation throws, so the
                    // guard does not stay raised.
                    _reentrance--;
                }
                // Loyalty is recomputed after the voucher amounts, still under the lock, and only
                // when no exception was thrown.
                AddFidelite();
            }
        }

    }
}
