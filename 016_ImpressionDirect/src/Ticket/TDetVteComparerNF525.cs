/*
 * Provides two orderings for sale details before ticket printing; both sort by GroupeEdit first.
 * TDetVteEditNF525 then sorts by detail number when both details have one, and otherwise by Magic.
 * TDetVteComparerNF525 then applies the chosen grouping: brand, RFS label, or none.
 */
using static evroBex.MetierDebit;
using System;
using System.Collections.Generic;

namespace ImpressionDirect.Ticket
{
    public class TDetVteEditNF525 : IComparer<DetVte>
    {
        #region "IComparer"

        public int Compare(DetVte x, DetVte y)
        {
            if (x.GroupeEdit == y.GroupeEdit)
            {
                if (x.GetNoDetVte() != null)
                {
                    if (y.GetNoDetVte() != null)
                    {
                        return x.GetNoDetVte().Value.CompareTo(y.GetNoDetVte().Value);
                    }
                }
                // Used whenever either side lacks a detail number.
                return x.MagicDetVte.Magic.CompareTo(y.MagicDetVte.Magic);
            }
            return x.GroupeEdit.CompareTo(y.GroupeEdit);
        }

        #endregion

    }
    public enum TypeRegroupementTicket
    {
        Aucun,
        RFS,
        Marque,
        /// <summary>
        /// Same value as Aucun, so the Aucun case also handles Auto.
        /// </summary>
        Auto = Aucun
    }
    public class TDetVteComparerNF525 : IComparer<DetVte>
    {
        #region "Propriétés"
        private TypeRegroupementTicket _sort;
        public TypeRegroupementTicket Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        #endregion
        #region "Constructeur"
        public TDetVteComparerNF525(TypeRegroupementTicket sort)
        {
            _sort = sort;
        }
        #endregion

        #region "IComparer"
        public int Compare(DetVte det1, DetVte det2)
        {
            if (det1.GroupeEdit == det2.GroupeEdit)
            {
                switch (_sort)
                {
                    case TypeRegroupementTicket.Marque:
                        // Within a group, details without IsCritMod come first and keep equal
                        // order. Details with it follow, ordered by LibMarque.
                        if (det1.IsCritMod && det2.IsCritMod)
                        {
                            return det1.LibMarque.CompareTo(det2.LibMarque);
                        }
                        else if (det1.IsCritMod)
                            return 1;
                        else if (det2.IsCritMod)
                            return -1;
                        else return 0;
                    case TypeRegroupementTicket.RFS:
                        return det1.LibelleRFS.CompareTo(det2.LibelleRFS);
                    case TypeRegroupementTicket.Aucun:
                        // Details in the same group compare equal; List.Sort is not stable, so
                        // their relative order is not guaranteed.
                        return 0;
                    default:
                        // Reached only for a value outside the declared members.
                        throw new NotImplementedException("Type de tri inconnu");
                }
            }
            return det1.GroupeEdit.CompareTo(det2.GroupeEdit);
        }
        #endregion
    }
}
