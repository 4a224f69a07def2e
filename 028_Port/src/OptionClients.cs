/*
 * Holds either a single card number or, when built from a filter, SQL text in that same field,
 * along with a quantity of 1 by default and a postal-code sort flag.
 */
using System.Linq;
using System.Text;
using Filters;

namespace Port
{
    public class OptionClients
    {
        public string IN_No_Carte = "";

        public int Qte = 1;

        public bool TrieCodePostal;

        public OptionClients()
        {
        }

        public OptionClients(string IN_No_Carte) : this()
        {
            this.IN_No_Carte = IN_No_Carte;
        }

        /// <summary>
        /// Builds a query that, for each member matched by the filter, groups that member's cards
        /// with quarantaine = 0 and returns element [1] of the accumulated array, relying on the
        /// subquery's ORDER BY to put the preferred card first.
        /// </summary>
        public OptionClients(FilterComponent FilterComponent, bool TrieCodePostal) : this()
        {
            this.TrieCodePostal = TrieCodePostal;
            string fc = FilterComponent.SQLFilter;

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT (array_accum(tmp.no_carte) :: bigint[])[1] ");
            sb.Append("FROM");
            sb.Append("(");
            sb.Append("SELECT c.no_carte, no_membre ");
            sb.Append("FROM carte AS c ");

            sb.Append("WHERE c.quarantaine = 0 AND c.no_membre IN((");
            sb.Append("SELECT no_membre FROM membre");
            // An empty filter adds no WHERE clause, so every member is included.
            if (fc != "")
            {
                sb.Append(" WHERE ");
                sb.Append(fc);
            }
            sb.Append(")) ");

            // COALESCE treats a missing validity date as the far future, so dated cards sort ahead
            // of undated ones, and ties are broken by emission date.
            sb.Append("ORDER BY no_membre, COALESCE(c.date_validite, '3999-12-31') ASC,  c.date_emit");
            sb.Append(") AS tmp ");
            sb.Append("GROUP BY tmp.no_membre");

            // From here on, IN_No_Carte holds query text, not a card number.
            IN_No_Carte = sb.ToString();
        }
    }
}
