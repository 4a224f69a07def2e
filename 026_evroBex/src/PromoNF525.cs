/*
 * Computes automatic promotion discounts for the lines of a sale. Load reads the promotion groups
 * and units that are active for the sales day and store, and resolves each unit's XML filter into
 * the critmod or sub-family ids it covers. After SetDebit attaches a sale, ValidePromo resets the
 * automatic discounts and calls Recolte to match sale lines to units. PromoValide then keeps the
 * groups whose every unit has enough quantity, and _Max and _MaxGroup search for the combination
 * of group applications with the largest total discount. That combination is spread over the lines
 * either with _CalculRemiseAuto or with _RepartitionPromo, depending on the Promotion sales
 * option. Load must have filled the groups before ValidePromo can find anything.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RepGestionBase;
using RepGestionSQL;
using DalvaFen;
using Filters;
namespace evroBex
{
    /// <summary>
    /// Holds the loaded promotion groups and, for the attached sale, the line groupings; SetDebit
    /// lets one instance serve successive sales.
    /// </summary>
    public class PromoNF525
    {

        /// <summary>
        /// Sales-day context: supplies the date and store for Load, and the rounding, decimal-size
        /// and Promotion settings used throughout.
        /// </summary>
        MetierJourneeVente _MetierJourneeVente;
        /// <summary>
        /// Sale attached by SetDebit; while it is null, Recolte and ValidePromo return without
        /// doing anything.
        /// </summary>
        MetierDebit _MetierDebit;
        #region Chargement des structures
        /// <summary>
        /// Session XML filter; Load applies it to the promotion query and passes it to the article
        /// and sub-family filter components.
        /// </summary>
        readonly string _XMLFilterSession = "";
        /// <summary>
        /// Base queries listing critmod and sous_famille ids; Load appends each unit's filter as a
        /// WHERE clause to obtain the ids that unit covers.
        /// </summary>
        readonly string _QueryArticle = "";
        readonly string _QueryRFS = "";
        public PromoNF525(MetierJourneeVente MetierJourneeVente, string XMLFilter)
        {
            _MetierJourneeVente = MetierJourneeVente;
            _XMLFilterSession = XMLFilter;

            // The modele join adds nothing to the selected column; it makes model columns (alias
            // m) available to the WHERE clause appended later.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("no_critmod ");
            sb.Append("FROM critmod AS c ");
            sb.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
            this._QueryArticle = sb.ToString();

            StringBuilder sb1 = new StringBuilder();
            sb1.Append("SELECT ");
            sb1.Append("no_sous_famille ");
            sb1.Append("FROM sous_famille AS sf ");

            this._QueryRFS = sb1.ToString();

        }

        /// <summary>
        /// _PGroups maps no_promogroup to its group and is replaced as a whole by Load. _GVentes
        /// maps a line key ("A"+critmod or "F"+sub-family) to the lines and matching units found by
        /// Recolte; SetDebit and ValidePromo empty it.
        /// </summary>
        Dictionary<string, PGroup> _PGroups = new Dictionary<string, PGroup>();
        Dictionary<string, GVente>  _GVentes = new Dictionary<string, GVente>();

        /// <summary>
        /// Lines sharing one key, plus the units whose id sets contain that key; DetVtes is used as
        /// a set, so a line is listed once even when added repeatedly.
        /// </summary>
        private sealed class GVente
        {
            public readonly string Key;
            public Dictionary<MetierDebit.DetVte, Boolean> DetVtes = new Dictionary<MetierDebit.DetVte, bool>();
            public List<PUnite> PUnites = new List<PUnite>();
            public GVente()
            {
            }

            public GVente(string Key)
            {
                this.Key = Key;
            }
            public void AddDetVte(MetierDebit.DetVte DetVte)
            {
                if (!DetVtes.ContainsKey(DetVte))
                {
                    DetVtes.Add(DetVte, false);
                }
            }
        }

        /// <summary>
        /// One promotion group as read by Load; Pourcentage is a fraction, so a discount is total *
        /// Pourcentage. PEncours.Remise overwrites Pourcentage, PvMoinsChere and PvDernier, so
        /// these hold the values of the latest evaluation.
        /// </summary>
        private sealed class PGroup
        {
            public decimal Pourcentage = 0;

            public decimal PvFixe = 0;
            public bool IsFixe = false;

            /// <summary>
            /// VteRFS admits sub-family lines and Solde admits lines flagged IsSoldeOrPromo.
            /// IsNonLimite lets a unit take more than Qte items, IsDernier bases the discount on
            /// the cheapest picked item, and IsRoundEuro rounds amounts away from zero to whole
            /// units.
            /// </summary>
            public bool VteRFS = false;
            public bool Solde = false;

            public bool IsNonLimite = false;
            public bool IsDernier = false;
            public bool IsRoundEuro = false;
            public decimal PvMoinsChere =0;
            public decimal PvDernier = 0;
            public List<PUnite> PUnites = new List<PUnite>();
            public String Libelle = "";
            public String No_PGroup = "";
        }
        /// <summary>
        /// One requirement within a group: Qte items drawn from the critmod or sub-family ids
        /// collected by Load; a group applies only when every one of its units is satisfied.
        /// </summary>
        private sealed class PUnite
        {
            public readonly PGroup Parent;
            internal String RequeteArticle = "";
            internal String RequeteRFS = "";
            public int Qte = 1;
            public string No_PUnite = "";
            /// <summary>
            /// Dictionaries used as id sets; AddCritMod and AddSousFamille ignore duplicates, so
            /// repeated query rows are harmless.
            /// </summary>
            Dictionary<long, bool> _CritMod = new Dictionary<long, bool>();
            Dictionary<long, bool> _SousFamille = new Dictionary<long, bool>();
            public PUnite()
            {
            }

            public PUnite(PGroup Parent)
            {
                this.Parent = Parent;
            }

            public Boolean ExisteCritMod(long No_CritMod)
            {
                return _CritMod.ContainsKey(No_CritMod);
            }
            public Boolean ExisteRFS(long No_Sous_Famille)
            {
                return _SousFamille.ContainsKey(No_Sous_Famille);
            }

            internal void AddCritMod(long No_CritMod)
            {
                if (!_CritMod.ContainsKey(No_CritMod))
                {
                    _CritMod.Add(No_CritMod, true);
                }
            }

            internal void AddSousFamille(long No_SousFamille)
            {
                if (!_SousFamille.ContainsKey(No_SousFamille) )
                {
                    _SousFamille.Add(No_SousFamille, true);
                }
            }
        }


         /// <summary>
         /// Reads the promotions for the sales day and store, then fills each unit's id sets;
         /// everything is built in a local dictionary before it is published.
         /// </summary>
         public void  Load( ContexteMetier ContexteMetier)
         {
             StringBuilder sb = new StringBuilder();
             sb.Append("SELECT  ");
             sb.Append("pg.no_promogroup, pg.pourcentage, pg.libelle, pg.vterfs, pg.solde, pu.no_promounite, pu.qte, pu.filtrexml,pg.isnonlimite, pg.isfixe, pg.pvfixe, pg.isdernier, pg.IsRoundEuro ");
             sb.Append("FROM promounite AS pu ");
             sb.Append("LEFT JOIN promogroup AS pg ON(pu.no_promogroup = pg.no_promogroup) ");
             sb.Append("LEFT JOIN lotplan AS lp ON(lp.no_lotplan = pg.no_lotplan) ");
             sb.Append("LEFT JOIN lotplanmagasin AS lpm ON(lp.no_lotplan = lpm.no_lotplan) ");
             // A lot plan with a null start or end date is open on that side; the store number has
             // its single quotes doubled before it is embedded in the SQL text.
             sb.AppendFormat("WHERE (lp.datedebut IS NULL OR lp.datedebut <= '{0}') AND (lp.datefin IS NULL OR lp.datefin >= '{0}') AND lpm.no_magasin = '{1}' ",
             StringSQL.FormatSQLDate(_MetierJourneeVente.GetEntVteDateVte()),
              Convert.ToString((object)_MetierJourneeVente.GetEntVteNoMagasin()).Replace("'", "''"));

             // The session filter is translated to SQL against the promotion query, and a
             // non-empty result is ANDed onto the WHERE clause.
             FilterComponent filter = new UserFilterComponent(ContexteMetier, _XMLFilterSession, sb.ToString());
             filter.FilterQuery(sb.ToString());
             string Replacement = filter.SQLFilter;
             if (Replacement != "") //en fonction d'une liste de filtre
             {
                 sb.AppendFormat("AND {0} ", Replacement);
             }
               
             // These two components are created once and reused for every row: each row's XML
             // filter (column 7) is assigned to XMLFilter and the resulting SQLFilter is read
             // back.
             FilterComponent filterpromArticle = new Filters.UserFilterComponent(ContexteMetier, _XMLFilterSession);
             filterpromArticle.FilterQuery(_QueryArticle);
             

             FilterComponent filterpromRFS = new Filters.UserFilterComponent(ContexteMetier, _XMLFilterSession);
             filterpromRFS.FilterQuery(_QueryRFS);

             Dictionary<string, PGroup> promoGroups = new Dictionary<string, PGroup>();
             // Each row is one promotion unit; rows of the same group repeat the group columns,
             // which are read only from the first row seen for that group number.
             ContexteMetier.SQLReader(sb.ToString(), (data) =>
             {
                 String No_PGroup = data.DataReader.GetString(0);
                 

                 if (!promoGroups.ContainsKey(No_PGroup))
                 {
                     PGroup promogroup = new PGroup();

                     // Columns are read by position, so changing the SELECT list above requires
                     // renumbering these indexes.
                     promogroup.Pourcentage = data.DataReader.GetDecimal(1);
                     promogroup.Libelle = data.DataReader.GetString(2);
                     promogroup.VteRFS = data.DataReader.GetBoolean(3);
                     promogroup.Solde = data.DataReader.GetBoolean(4);
                     promogroup.IsFixe = data.DataReader.GetBoolean(9);
                     promogroup.PvFixe = data.DataReader.GetDecimal(10);
                     promogroup.IsNonLimite = data.DataReader.GetBoolean(8);
                     promogroup.IsDernier = data.DataReader.GetBoolean(11);
                     promogroup.IsRoundEuro = data.DataReader.GetBoolean(12);

                     promoGroups.Add(No_PGroup, promogroup);
                 }

                 PUnite promoUnite = new PUnite(promoGroups[No_PGroup]);
                 promoUnite.No_PUnite = data.DataReader.GetString(5);
                 promoUnite.Qte = data.DataReader.GetInt32(6);
                 filterpromArticle.XMLFilter = data.DataReader.GetString(7);
                 // An empty filter leaves the unit matching every critmod returned by the base
                 // query.
                 if (filterpromArticle.SQLFilter == "")
                 {
                     promoUnite.RequeteArticle = _QueryArticle;
                 }
                 else
                 {
                     promoUnite.RequeteArticle = string.Format("{0} WHERE {1}", _QueryArticle, filterpromArticle.SQLFilter);
                 }
                 // The sub-family query is built only for groups admitting sub-family lines;
                 // otherwise RequeteRFS stays empty and is never run.
                 if (promoGroups[No_PGroup].VteRFS)
                 {
                     filterpromRFS.XMLFilter = data.DataReader.GetString(7);
                     if (filterpromRFS.SQLFilter == "")
                     {
                         promoUnite.RequeteRFS = _QueryRFS;
                     }
                     else
                     {

                         promoUnite.RequeteRFS = string.Format("{0} WHERE {1}", _QueryRFS, filterpromRFS.SQLFilter);
                     }
                 }

                 promoGroups[No_PGroup].PUnites.Add(promoUnite);
             });
             // Second pass, run after the reader above has finished: one query per unit collects
             // its critmod ids, plus a second when the group has VteRFS.
             foreach (PGroup groupe in promoGroups.Values)
             {
                 foreach (PUnite promoUnite in groupe.PUnites)
                 {
                     ContexteMetier.SQLReader(promoUnite.RequeteArticle, (data) =>
                     {

                         promoUnite.AddCritMod(data.DataReader.GetInt64(0));
                     });

                     if (groupe.VteRFS)
                     {
                         ContexteMetier.SQLReader(promoUnite.RequeteRFS, (dataRFS) =>
                         {
                             promoUnite.AddSousFamille(dataRFS.DataReader.GetInt64(0));
                         });
                     }
                 }
             }
             
             // The finished dictionary replaces _PGroups in a single assignment under a lock on
             // this instance.
             lock (this)
             {
                 _PGroups = promoGroups;

             }
         }
        #endregion



        /// <summary>
        /// Groups the attached sale's lines by key and, when a key is first seen, finds the units
        /// covering it.
        /// </summary>
        internal void  Recolte()
        {
            if (_MetierDebit == null)
                return;

            foreach (MetierDebit.DetVte detvte in _MetierDebit.GetDetVtes())
            {
                // staut quarantaine : exlure
                if(detvte.GetQuarantaine()==TypeQuarantaine.Bloquee)
                    continue;

                // A sub-family sale is keyed by its sub-family, otherwise by its critmod, and
                // lines that are neither are ignored. Example: critmod 42 gives key "A42".
                String Key = "";
                if (detvte.IsVteRFS)
                {
                    Key = "F" + detvte.GetNoSousFamille().Value.ToString();
                }
                else if (detvte.IsCritMod)
                {
                    Key = "A" + detvte.GetNoCritMod().Value.ToString();
                }
                else
                {
                    continue;
                }
                // Later lines with a known key join it without rechecking groups; PromoValide
                // reapplies the quarantine, solde and sub-family checks per line.
                if (_GVentes.ContainsKey(Key))
                {
                    _GVentes[Key].AddDetVte(detvte);
                    continue;
                }
                // No GVente is created when no unit matches, so a later line with the same key
                // repeats this scan.
                foreach (PGroup groupe in _PGroups.Values)
                {
                    // Lines flagged IsSoldeOrPromo qualify only for groups with Solde, and
                    // sub-family lines only for groups with VteRFS.
                    if(detvte.IsSoldeOrPromo && !groupe.Solde)
                        continue;
                    if (detvte.IsVteRFS && ! groupe.VteRFS)
                        continue;
                    foreach (PUnite unite in groupe.PUnites)
                    {
                        Boolean ok = false;
                        if (detvte.IsVteRFS)
                        {
                            ok = unite.ExisteRFS(detvte.GetNoSousFamille().Value);
                        }
                        else if (detvte.IsCritMod)
                        {
                            ok = unite.ExisteCritMod(detvte.GetNoCritMod().Value);
                        }
                        else
                        {
                            continue;
                        }
                        if (ok)
                        {
                            if (!_GVentes.ContainsKey(Key))
                            {
                                GVente gv = new GVente(Key);
                                _GVentes.Add(Key, gv);
                            }
                            // Each unit is added at most once per key, since this loop runs only
                            // while the key is still new.
                            _GVentes[Key].PUnites.Add(unite);
                            _GVentes[Key].AddDetVte(detvte);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Attaches a sale and discards the groupings of the previous one; call it before
        /// ValidePromo.
        /// </summary>
        public void  SetDebit(MetierDebit MetierDebit)
        {
            _GVentes.Clear();
            _MetierDebit = MetierDebit;

        }

        /// <summary>
        /// For each group, collects the candidate items of each unit and drops groups that cannot
        /// be fully satisfied. Returns the best combination from _Max, or null when none gives a
        /// positive discount.
        /// </summary>
        List<PEncours> PromoValide()
        {
            Dictionary<string, GVente> DetVte = _GVentes;
            // Group -> unit -> PossibleGroup, where each qualifying line is expanded into one
            // Indice per unit of quantity.
            Dictionary<PGroup, Dictionary<PUnite, PossibleGroup>> lPossible =  new Dictionary<PGroup, Dictionary<PUnite, PossibleGroup>>();
            foreach (GVente Gv in DetVte.Values)
            {
                foreach(PUnite Pu in Gv.PUnites)
                {
                    PGroup lPGroup = Pu.Parent;
                    foreach (MetierDebit.DetVte dv in Gv.DetVtes.Keys)
                    {
                        // statut, carantaine : exlure
                        if(dv.GetQuarantaine()==TypeQuarantaine.Bloquee)
                            continue;

                        //promo pas sur article promo ou soldé
                        if (dv.IsSoldeOrPromo && !lPGroup.Solde)
                            continue;
                        // promo pas sur articles non RFS
                        if (dv.IsVteRFS && !lPGroup.VteRFS)
                            continue;
                        if (!lPossible.ContainsKey(lPGroup))
                        {
                            lPossible.Add(lPGroup,new Dictionary<PUnite,PossibleGroup>());
                        }
                        if (!lPossible[lPGroup].ContainsKey(Pu))
                        {
                            lPossible[lPGroup].Add(Pu, new PossibleGroup(Pu));
                        }
                        lPossible[lPGroup][Pu].AddDetVte(dv);
                    }
                }
            }
            //quantité insufisante
            List<PGroup> lPGroupsToDelete = new List<PGroup>();
            // A group survives only if every unit has candidates and enough quantity. Example: a
            // unit with Qte 2 and one line of quantity 3 counts q = 3 and is kept; a line of
            // quantity -1 subtracts 1.
            foreach (KeyValuePair<PGroup, Dictionary<PUnite, PossibleGroup>> p in lPossible)
            {
                if (p.Key.PUnites.Count != p.Value.Count)
                {
                    lPGroupsToDelete.Add(p.Key);
                    continue;
                }
                foreach (PUnite unit in p.Key.PUnites)
                {
                    if (!p.Value.ContainsKey(unit))
                    {
                        lPGroupsToDelete.Add(p.Key);
                        break;
                    }
                    // Candidates are sorted once, by descending unit price, and Trier prevents
                    // sorting again.
                    if (!p.Value[unit].Trier)
                    {
                        p.Value[unit].Indices.Sort(_SortIndice);
                        p.Value[unit].Trier = true;
                    }
                    int q = 0;
                    foreach (PossibleGroup.Indice i in p.Value[unit].Indices)
                    {
                        if(i.DetVte.GetQuarantaine()!=TypeQuarantaine.Bloquee)
                        q += i.Qte;
                    }
                    // A unit with Qte 0 or less also removes its group.
                    if (q < unit.Qte || unit.Qte <= 0)
                    {
                        lPGroupsToDelete.Add(p.Key);
                        break;
                    }
                }
            }
            foreach (PGroup pg in lPGroupsToDelete)
            {
                lPossible.Remove(pg);
            }
            // The search starts with no item used and an accumulated discount of 0.
            Dictionary<PossibleGroup.Key, Boolean> DejaUtiliser = new Dictionary<PossibleGroup.Key, bool>();
            decimal v = 0;
            List<PEncours> Ret = _Max(lPossible, DejaUtiliser, null, ref v);
            return Ret;
        }

        /// <summary>
        /// Exhaustive search. For each group that can still be filled from unused items, it applies
        /// the group, marks its items used and recurses for further applications, the same group
        /// included, keeping the list with the highest summed discount. Remises enters as the
        /// caller's accumulated discount and leaves as the best total; null is returned, with
        /// Remises unchanged, when no group gives a total above 0 here.
        /// </summary>
        private List<PEncours> _Max(Dictionary<PGroup, Dictionary<PUnite, PossibleGroup>> DicPossible, Dictionary<PossibleGroup.Key, bool> DejaUtiliser, List<PEncours> PEncourss, ref decimal Remises)
        {
            Boolean ok = false;
            decimal max = 0;
            List<PEncours> pretour = PEncourss;
            foreach (KeyValuePair<PGroup, Dictionary<PUnite, PossibleGroup>> Enregistrement in DicPossible)
            {
                PEncours PGresult = _MaxGroup(Enregistrement, DejaUtiliser);
                if (PGresult != null)
                {
                    // The used set is copied so that this choice does not affect sibling branches
                    // of the search.
                    Dictionary<PossibleGroup.Key, bool> Deja1 = new Dictionary<PossibleGroup.Key, bool>();
                    foreach (PossibleGroup.Key k in DejaUtiliser.Keys)
                    {
                        Deja1.Add(k, true);
                    }
                    PGresult.AddDeja(Deja1);
                    decimal vr = PGresult.Remise(_MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
                    
                    List<PEncours> PE = null;
                    if (PEncourss != null)
                    {
                        PE = new List<PEncours>();
                        foreach (PEncours pe in PEncourss)
                        {
                            PE.Add(pe);
                        }
                    }
                    else
                    {
                        PE = new List<PEncours>();
                    }
                    PE.Add(PGresult);
                    // Example: for groups A (discount 5) and B (3) on separate items, trying A
                    // records 5 and the recursion adds B for 8, returning [A, B]. Trying B first
                    // also reaches 8, which is not strictly greater, so [A, B] is kept and Remises
                    // becomes 8.
                    if (max < vr + Remises)
                    {
                        ok = true;
                        pretour = PE;
                        max = vr + Remises;
                    }
                    // After the call, vr holds this application's discount plus the best
                    // continuation. PE is null when nothing more could be applied, and the
                    // single-application result above then stands.
                    PE =_Max(DicPossible, Deja1, PE, ref vr);
                    if (max < vr + Remises && PE!=null)
                    {
                        pretour = PE;
                        max = vr + Remises;
                    }
                }
            }
            if (!ok)
            {
                return null;
            }
            
            Remises = max;
            return pretour;

        }

        /// <summary>
        /// Tries to fill every unit of the group from items not yet used, returning the filled
        /// PEncours, or null as soon as one unit cannot get its quantity.
        /// </summary>
        private PEncours _MaxGroup(KeyValuePair<PGroup, Dictionary<PUnite, PossibleGroup>> Enregistrement, Dictionary<PossibleGroup.Key, Boolean> DejaUtiliser)
        {
            PGroup G = Enregistrement.Key;
            PEncours PE = new PEncours(G);
            foreach (PUnite U in G.PUnites)
            {
                List<PossibleGroup.Indice> Now = new List<PossibleGroup.Indice>();
               
                PossibleGroup PossibleGroup = Enregistrement.Value[U];
                int inow = 0;
                List<PossibleGroup.Indice> lenvalideint = new List<PossibleGroup.Indice>();
                // Blocked lines are skipped, and the scan stops at the first candidate whose Qte
                // is 0 or negative, so later candidates are not considered.
                foreach (PossibleGroup.Indice i in PossibleGroup.Indices)
                {
                    if (i.DetVte.GetQuarantaine() != TypeQuarantaine.Bloquee)
                    {
                        if (i.Qte <= 0)
                        {
                            break;
                        }
                        lenvalideint.Add(i);
                    }

                }
                // Reorders the price-sorted candidates by alternating ends. Example: prices 10, 8,
                // 5, 2 become 10, 2, 8, 5, so a unit with Qte 2 takes the 10 and the 2.
                List<PossibleGroup.Indice> lenvalide = new List<PossibleGroup.Indice>();
                int l = 0;
                int r = lenvalideint.Count - 1;

                for (int im = 0; im < lenvalideint.Count; im++)
                {
                    if ((im & 1) == 0)
                    {
                        lenvalide.Add(lenvalideint[l++]);
                    }
                    else
                    {
                        lenvalide.Add(lenvalideint[r--]);
                    }

                }
                foreach (PossibleGroup.Indice i in lenvalide)
                {
                    // Items already used by earlier applications in this search branch are
                    // skipped.
                    if (DejaUtiliser.ContainsKey(i.Key))
                        continue;
                    if (Now.Count <= inow)
                    {
                        Now.Add(new PossibleGroup.Indice());
                    }
                    Now[inow] = i;
                    inow++;
                    // A limited unit stops at Qte items, while an IsNonLimite unit takes every
                    // unused candidate.
                    if (G.IsNonLimite)
                    { }
                    else
                    {
                        if (inow == U.Qte)
                        {
                            break;
                        }
                    }
                }
                // A limited unit needs exactly Qte items and a non-limited one at least Qte;
                // otherwise the whole group fails.
                if (!G.IsNonLimite)
                {
                    if (inow != U.Qte)
                    {
                        return null;
                    }
                }
                else if (inow < U.Qte)
                {
                    return null;
                }
                PE.AddIndice(Now.ToArray());
            }

            return PE;
        }

        /// <summary>
        /// Negated price comparison, so List.Sort orders candidates from the highest PV to the
        /// lowest.
        /// </summary>
        int _SortIndice(PossibleGroup.Indice X, PossibleGroup.Indice Y)
        {
            Decimal r = 0;
            r = r - X.PV.CompareTo(Y.PV);
            return (int)r;
        }

        /// <summary>
        /// Recomputes the automatic promotion discounts of the attached sale while holding a lock
        /// on it; modReg forces line matching even when the Promotion option is set.
        /// </summary>
        public void  ValidePromo(Boolean modReg = false)
        {
            if (_MetierDebit == null)
                return;

            lock (_MetierDebit)
            {
                // Previous automatic discounts and groupings are cleared first, because the
                // amounts below are added with += and would otherwise accumulate over repeated
                // runs.
                _MetierDebit.ResetRemiseAuto();
                _GVentes.Clear();
                // When Recolte is skipped, _GVentes stays empty from the Clear above and
                // PromoValide returns null.
                if (modReg || !_MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.Promotion)
                {
                    Recolte();
                }

                List<PEncours> Promos = PromoValide();
                // Looks up the sale's PromotionNF525 entry. TagValide is set only when promotions
                // exist and the Promotion option is off, and is cleared otherwise.
                MetierDebit.ModReg modReg2 = _MetierDebit.RechercherRemise(ComportementReglement.PromotionNF525);
                if (modReg2 != null)
                {
                    if (Promos == null || Promos.Count == 0 ||
                        _MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.Promotion)
                    {
                        modReg2.TagValide = false;
                    }
                    else if (!_MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.Promotion && Promos != null &&
                        Promos.Count > 0) // re tagune promo qu'on annule et que l'on reinitialise
                    {
                        modReg2.TagValide = true;
                    }
                }
                if (Promos == null)
                {
                    return  ;
                }

                // With the Promotion option off, discounts are spread over the lines and totalled
                // on the entry found above, and nothing is applied when there is no entry. With it
                // on, they are spread as article discounts.
                if (!_MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.Promotion)
                {
                    
                    if (modReg2 != null)
                        _CalculRemiseAuto(modReg2, Promos);
                }
                else
                {
                    _RepartitionPromo(Promos);
                }
                return  ;
            }
        }

        /// <summary>
        /// Spreads each application's discount over its items: every item but the last gets its own
        /// share, and the last gets what remains of the rounded total. The exception is a
        /// non-IsDernier group with IsRoundEuro, where the last item gets its own rounded share.
        /// </summary>
        private void _RepartitionPromo(List<PEncours> Promos)
        {

            // Shared across all applications: once an IsDernier discount has been placed, later
            // IsDernier applications give nothing to their non-last items, and their last item
            // receives the full remainder.
            Boolean plusCherAttribué = false;
            foreach (PEncours PE in Promos)
            {
                
                // Remise is called here before PvMoinsChere is read below, since that call sets it
                // for this application.
                decimal RemiseEuro = RoundEuro(PE.PGroup.IsRoundEuro, PE.Remise(_MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal));
                for (int i = 0; i < PE.Indices.Count -1; i++)
                {
                    PossibleGroup.Indice ind = PE.Indices[i];
                    decimal rp = 0;
                    if (PE.PGroup.IsDernier)
                    {
                        if (!plusCherAttribué && ind.PV==PE.PGroup.PvMoinsChere)
                        {
                            rp = RoundEuro(PE.PGroup.IsRoundEuro, PE.Remise(_MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal));
                            plusCherAttribué = true;
                        }
                    }
                    else
                    {
                        // Example with Pourcentage 0.1 and items priced 10 and 2: the total 1.2
                        // gives the first item 1.0 and the last the remainder 0.2. With
                        // IsRoundEuro the total rounds to 2, the first item gets 1 and the last
                        // gets RoundEuro(0.2) = 1.
                        rp = RoundEuro(PE.PGroup.IsRoundEuro, ind.PV * PE.PGroup.Pourcentage);
                    }
                    RemiseEuro -= rp;
                    // RemiseAutoRu receives the amount when the Promotion option is off, and
                    // RemiseAutoArticle when it is on.
                    if (!_MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.Promotion)
                    {
                        ind.DetVte.RemiseAutoRu += rp;
                    }
                    else 
                    {
                        ind.DetVte.RemiseAutoArticle += rp;
                    }
                }
                
                //la derniere prend le reste de la remise
                PossibleGroup.Indice ud = PE.Indices[PE.Indices.Count-1];
                if (!_MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.Promotion)
                {
                    if (PE.PGroup.IsDernier)
                    {
                        ud.DetVte.RemiseAutoRu += RemiseEuro;
                    }
                    else
                    {
                        if (!PE.PGroup.IsRoundEuro)
                        {
                            ud.DetVte.RemiseAutoRu += RemiseEuro;

                        }
                        else
                        {
                            ud.DetVte.RemiseAutoRu += RoundEuro(PE.PGroup.IsRoundEuro, ud.PV * PE.PGroup.Pourcentage);
                        }
                    }
                }
                else
                {
                    
                       
                        if (PE.PGroup.IsDernier)
                        {
                            ud.DetVte.RemiseAutoArticle += RemiseEuro;
                        }
                        else
                        {
                            if (!PE.PGroup.IsRoundEuro)
                            {
                                ud.DetVte.RemiseAutoArticle += RemiseEuro;

                            }
                            else
                            {
                                ud.DetVte.RemiseAutoArticle += RoundEuro(PE.PGroup.IsRoundEuro, ud.PV * PE.PGroup.Pourcentage);
                            }
                        }
                    
                }
            }
        }

        /// <summary>
        /// Spreads discounts like _RepartitionPromo, with two differences: non-IsDernier shares use
        /// the configured rounding rather than whole-euro rounding, and the last item always takes
        /// the remainder. The summed total is written to the entry's RgSaisie, or Remove is called
        /// on the entry when it is 0.
        /// </summary>
        private void _CalculRemiseAuto(MetierDebit.ModReg Remise, List<PEncours> Promos)
        {
            Decimal RemiseSaisie = 0;
            Boolean plusCherAttribué = false;
            foreach (PEncours PE in Promos)
            {
                decimal RemiseEuro = RoundEuro(PE.PGroup.IsRoundEuro, PE.Remise(_MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal));
                // RemiseSaisie sums each application's rounded total, and each total is fully
                // distributed below, so the line amounts add up to it.
                RemiseSaisie = RemiseSaisie + RemiseEuro;
                for (int i = 0; i < PE.Indices.Count - 1; i++)
                {
                    PossibleGroup.Indice ind = PE.Indices[i];
                    decimal rp = 0;
                    if (PE.PGroup.IsDernier)
                    {
                        if (!plusCherAttribué && ind.PV == PE.PGroup.PvMoinsChere)
                        {
                            rp = RoundEuro(PE.PGroup.IsRoundEuro, PE.Remise(_MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal));
                            plusCherAttribué = true;
                        }
                    }
                    else
                    {
                        //on ne rondit  pas à l'euro car cela fausserai le calcul de la remise
                        rp = RoundEuro(false, ind.PV * PE.PGroup.Pourcentage);
                    }
                    RemiseEuro -= rp;
                    if (!_MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.Promotion)
                    {
                        ind.DetVte.RemiseAutoRu += rp;
                    }
                    else 
                    {
                        ind.DetVte.RemiseAutoArticle += rp;
                    }
                }
                
                //la derniere prend le reste de la remise
                PossibleGroup.Indice ud = PE.Indices[PE.Indices.Count - 1];
                if (!_MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.Promotion)
                {
                    ud.DetVte.RemiseAutoRu += RemiseEuro;
                }
                else
                {
                    ud.DetVte.RemiseAutoArticle += RemiseEuro;
                }

            }
            if (RemiseSaisie != 0)
            {
                Remise.RgSaisie = RemiseSaisie;
            }
            else
            {
                Remise.Remove();
            }

        }

        /// <summary>
        /// rounds away from zero to the euro, or applies the configured rounding
        /// </summary>
        /// <param name="Valeur"></param>
        /// <returns></returns>
        public decimal RoundEuro(bool IsRoundEuro, decimal Valeur)
        {

            //arrondi à l'euro
            if (IsRoundEuro)
            {
                // Example: 2.3 becomes 3 and -2.3 becomes -3. An integral value, including 0,
                // returns here, so the sign division below never divides by 0.
                if (Valeur == Math.Truncate(Valeur))
                {
                    return Math.Round(Valeur, 0);
                }
                else
                {
                    return Math.Truncate(Valeur) + 1 * (Valeur) / Math.Abs(Valeur);
                }
            }

            // Without whole-euro rounding, ArrondiRemise applies when the Promotion option is off
            // and ArrondiSolde when it is on, both to TailleDecimal places.
            if (!_MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.Promotion)
                return _MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.ArrondiRemise.Round(Valeur, _MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
            else //promotion
                return _MetierJourneeVente._ParamsValues.LocalComportement.OptionVente.ArrondiSolde.Round(Valeur, _MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
        }




        /// <summary>
        /// Candidate items for one unit within one group; each qualifying line contributes one
        /// Indice per unit of its quantity.
        /// </summary>
        private sealed class PossibleGroup
        {
            public readonly PUnite PUnite;
            public Boolean Trier = false;
            public List<Indice> Indices = new List<Indice>();
            public PossibleGroup()
            {
            }

            public PossibleGroup(PUnite PUnite)
            {
                this.PUnite = PUnite;
            }

            public void AddDetVte(MetierDebit.DetVte DetVte)
            {
                // A line of quantity 3 or -3 yields three Indices numbered 0 to 2; quantity 0
                // yields none.
                for (int i = 0; i < Math.Abs(DetVte.QT_Vte); i++)
                {
                    Indices.Add(new Indice(i,DetVte));
                }
            }

            /// <summary>
            /// One unit of quantity of a line, identified by Key.
            /// </summary>
            public sealed class Indice
            {
                
                public  readonly Key Key;
                public readonly int Qte;
                public readonly MetierDebit.DetVte DetVte;
                public readonly decimal PV;
                public Indice()
            {
            }
            public Indice(int Cpt, MetierDebit.DetVte DetVte)
            {
                this.Key = new Key(Cpt, DetVte);
                this.DetVte = DetVte;
                if (DetVte.QT_Vte != 0)
                {
                    // Qte is the sign of the line quantity (1 or -1). PV is PVTHT_Reel when the
                    // store's GetMagasinEnPvht is true and PVT otherwise, divided by the absolute
                    // quantity. Example: PVT 30 for quantity 3 gives PV 10.
                    Qte = DetVte.QT_Vte / Math.Abs(DetVte.QT_Vte);
                    if(DetVte.MetierDebit._MetierJourneeVente._MetierMagasin.GetMagasinEnPvht())
                        PV = DetVte.PVTHT_Reel / Math.Abs(DetVte.QT_Vte);
                    else
                        PV = DetVte.PVT / Math.Abs(DetVte.QT_Vte);
                }
            }
            }

            /// <summary>
            /// Pairs the position within the line with the line itself, so the used set in _Max
            /// tracks each unit of quantity separately; equality is the struct's default field
            /// comparison.
            /// </summary>
            public struct Key
            {
                internal readonly int Cpt;
                internal readonly MetierDebit.DetVte DetVte;
                internal Key(int Cpt,MetierDebit.DetVte DetVte)
                {
                    this.Cpt = Cpt;
                    this.DetVte = DetVte;
                }

            }
        }

        /// <summary>
        /// One application of a group: the items picked for all its units, with their total price
        /// and cheapest price.
        /// </summary>
        private sealed class PEncours
        {
            public readonly PGroup PGroup;

            /// <summary>
            /// IsDernier groups discount the cheapest price minus PvDernier, where PvDernier is
            /// PvFixe or the cheapest price less Pourcentage. Other groups give total minus PvFixe
            /// when fixed, or total times Pourcentage. Example: total 30 with PvFixe 20 gives 10
            /// and sets Pourcentage to 10/30; cheapest 8 at 0.25 gives PvDernier 6, so the discount
            /// is 2.
            /// </summary>
            public decimal Remise(int TailleDecimal)
            {
                
                if (PGroup.IsDernier)
                {
                    PGroup.PvMoinsChere = _MoinsChere;
                    if (PGroup.IsFixe)
                    {
                        PGroup.Pourcentage = 0;
                        PGroup.PvDernier = PGroup.PvFixe;

                    }
                    else
                    {
                        PGroup.PvDernier = Math.Round(_MoinsChere * (1 - PGroup.Pourcentage), TailleDecimal);
                        
                    }
                    return _MoinsChere - PGroup.PvDernier;
                }
                else
                {
                    if (PGroup.IsFixe)
                    {
                        if (_TotalBonus != 0)
                        {
                            // A zero total leaves Pourcentage at 0 instead of dividing by zero.
                            PGroup.Pourcentage = (_TotalBonus - PGroup.PvFixe) / _TotalBonus;
                        }
                        else
                        {
                            PGroup.Pourcentage = 0;
                        }
                        return _TotalBonus - PGroup.PvFixe;
                    }
                    else
                    {
                        return Math.Round(_TotalBonus * PGroup.Pourcentage, TailleDecimal);
                    }
                }
            }

            /// <summary>
            /// _TotalBonus accumulates across every AddIndice call, while _MoinsChere is reset on
            /// each call and so holds the cheapest price of the most recent array passed.
            /// </summary>
            decimal _TotalBonus = 0;
            decimal _MoinsChere = 0;
            readonly internal List<PossibleGroup.Indice> Indices = new List<PossibleGroup.Indice>();
            public PEncours()
            {
            }
            public PEncours(PGroup PGroup)
            {
                this.PGroup = PGroup;
            }
            public void AddIndice(PossibleGroup.Indice[] Indices)
            {
                _MoinsChere = Decimal.MaxValue;
                this.Indices.AddRange(Indices);
                foreach (PossibleGroup.Indice p in Indices)
                {
                    _TotalBonus = _TotalBonus + p.PV;
                    if (_MoinsChere > p.PV)
                    {
                        _MoinsChere = p.PV;
                    }
                }
            }

            /// <summary>
            /// Adds this application's item keys to the given used set, skipping keys already
            /// present.
            /// </summary>
            public void AddDeja(Dictionary<PossibleGroup.Key, bool> Deja)
            {
                foreach (PossibleGroup.Indice p in Indices)
                {
                    if (!Deja.ContainsKey(p.Key))
                    {
                        Deja.Add(p.Key, true);
                    }
                }
            }


        }
    }
}
