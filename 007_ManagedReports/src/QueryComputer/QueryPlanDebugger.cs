using System;
using System.Collections.Generic;
using System.Text;

namespace ManagedReports.QueryComputer
{
    /// <summary>
    /// This class debug all the query generation steps.
    /// </summary>
    public class QueryPlanDebugger
    {
        #region Propriétés

        private QueryPlanDebugger _Section;

        public readonly string Msg;

        public QueryPlanDebugger Section
        {
            get { return _Section; }
        }

        List<QueryPlanDebugger> _InnerInfos=null;

        public bool HaveInners
        {
            get { return _InnerInfos != null && _InnerInfos.Count > 0; }
        }

        public QueryPlanDebugger[] InnerInfos
        {
            // Throws when no inner entry was ever added; check HaveInners first.
            get { return _InnerInfos.ToArray(); }
        }

        #endregion

        #region Constructeur

        /// <summary>
        /// Initializes a new instance of the <see cref="T:QueryPlanDebugger"/> class.
        /// </summary>
        public QueryPlanDebugger(string Msg)
        {
            // Newlines, carriage returns and tabs become spaces and runs of spaces collapse to
            // one, so each trace entry stays on a single readable line.
            this.Msg = StripNLandSpace(Msg);
        }

        public static string StripNLandSpace(string Msg)
        {
            string str = Msg.Replace('\n', ' ').Replace('\r', ' ').Replace('\t', ' ');
            // Loops until a pass changes nothing; one Replace of two spaces leaves "  " from an
            // odd run, e.g. five spaces become three, then two, then one.
            for (string old = ""; old != str; )
            {
                old = str;
                str = str.Replace("  ", " ");
            }

            return str;
        }

        /// <summary>
        /// Adds the inner.
        /// </summary>
        /// <param name="Info">The info.</param>
        /// <returns>The added info.</returns>
        public QueryPlanDebugger AddInner(QueryPlanDebugger Info)
        {
            if (_InnerInfos == null)
            {
                _InnerInfos = new List<QueryPlanDebugger>();
            }

            // The added node records this node as its parent section, so the trace can be walked
            // upward as well as downward.
            Info._Section = this;
            _InnerInfos.Add(Info);

            // Returns the child so callers can chain further AddInner calls under it.
            return Info;
        }

        #endregion

        #region Méthodes

        /// <summary>
        /// Linearizes this instance.
        /// </summary>
        /// <returns>The indented messages.</returns>
        public string[] Linearize()
        {
            List<string> Msgs = new List<string>();
            _Linearize(0, this, Msgs);
            return Msgs.ToArray();
        }

        /// <summary>
        /// Linearizes the specified debugger and its inner infos recursively.
        /// </summary>
        /// <param name="Level">The level.</param>
        /// <param name="Debugger">The debugger.</param>
        /// <param name="Messages">The messages.</param>
        private static void _Linearize(int Level, QueryPlanDebugger Debugger, List<string> Messages)
        {
            // Indents four spaces per depth before the arrow, e.g. level 2 with message "abc" pads
            // "-> abc" to 6 + 8 = 14 characters.
            Messages.Add(("-> " + Debugger.Msg).PadLeft(Debugger.Msg.Length + 3 + Level * 4, ' '));
            if (Debugger._InnerInfos != null)
            {
                foreach (QueryPlanDebugger Info in Debugger._InnerInfos)
                {
                    // Children are emitted depth first, right after their parent, so the array
                    // reads as an indented tree.
                    _Linearize(Level + 1, Info, Messages);
                }
            }
        }

        #endregion

        #region Convertion en chaîne

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string msg in Linearize())
            {
                sb.AppendLine(msg);
            }
            return sb.ToString();
        }

        #endregion
    }

}
