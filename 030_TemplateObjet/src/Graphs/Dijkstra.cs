using System.Collections.Generic;

namespace TemplateObjet.Graphs
{
    /// <summary>
    /// Coût du passage d'un noeud à un autre ; int.MaxValue interdit le passage.
    /// </summary>
    public delegate int InternodeTraversalCost(int start, int finish);

    /// <summary>
    /// Noeuds atteignables depuis un noeud.
    /// </summary>
    public delegate IEnumerable<int> NearbyNodesHint(int startingNode);

    /// <summary>
    /// Plus court chemin entre les noeuds 0..TotalNodeCount-1 d'un graphe orienté à poids positifs.
    /// </summary>
    public class Dijkstra
    {
        readonly int _TotalNodeCount;
        readonly InternodeTraversalCost _TraversalCost;
        readonly NearbyNodesHint _Hint;

        public Dijkstra(int totalNodeCount, InternodeTraversalCost traversalCost, NearbyNodesHint hint)
        {
            _TotalNodeCount = totalNodeCount;
            _TraversalCost = traversalCost;
            _Hint = hint;
        }

        /// <summary>
        /// Distances et prédécesseurs depuis start ; les noeuds hors graphe et les passages de coût
        /// int.MaxValue sont ignorés.
        /// </summary>
        void Compute(int start, out long[] distances, out int[] previous)
        {
            distances = new long[_TotalNodeCount];
            previous = new int[_TotalNodeCount];
            bool[] done = new bool[_TotalNodeCount];
            for (int i = 0; i < _TotalNodeCount; i++)
            {
                distances[i] = long.MaxValue;
                previous[i] = -1;
            }
            distances[start] = 0;
            SortedSet<(long, int)> queue = new SortedSet<(long, int)> { (0, start) };
            while (queue.Count > 0)
            {
                (long dist, int node) = queue.Min;
                queue.Remove(queue.Min);
                if (done[node])
                    continue;
                done[node] = true;
                foreach (int next in _Hint(node))
                {
                    if (next < 0 || next >= _TotalNodeCount || done[next])
                        continue;
                    int cost = _TraversalCost(node, next);
                    if (cost == int.MaxValue)
                        continue;
                    long d = dist + cost;
                    if (d < distances[next])
                    {
                        distances[next] = d;
                        previous[next] = node;
                        queue.Add((d, next));
                    }
                }
            }
        }

        public bool PathExists(int start, int finish)
        {
            Compute(start, out long[] distances, out int[] previous);
            return distances[finish] != long.MaxValue;
        }

        /// <summary>
        /// Les noeuds du chemin après start, jusqu'à finish compris ; tableau vide si aucun chemin.
        /// </summary>
        public int[] GetMinimumPath(int start, int finish)
        {
            Compute(start, out long[] distances, out int[] previous);
            List<int> path = new List<int>();
            if (distances[finish] == long.MaxValue)
                return path.ToArray();
            for (int node = finish; node != start; node = previous[node])
                path.Insert(0, node);
            return path.ToArray();
        }
    }
}
