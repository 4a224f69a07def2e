using System.Collections.Concurrent;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Statistiques de transfert par point d'écoute, indexées par la description du point d'écoute.
    /// </summary>
    public class IOStatsCollection : ConcurrentDictionary<string, IOStats>
    {
        private readonly bool _IsCopy;

        /// <param name="isCopy">Vrai pour un relevé figé : il ne crée plus d'entrée</param>
        public IOStatsCollection(bool isCopy)
        {
            _IsCopy = isCopy;
        }

        public IOStats GetOrCreateForLAD(ListenAddressDirective lad)
        {
            if (_IsCopy)
            {
                IOStats stats;
                TryGetValue(lad.ToString(), out stats);
                return stats;
            }
            return GetOrAdd(lad.ToString(), k => new IOStats());
        }

        public IOStatsCollection Copy()
        {
            var res = new IOStatsCollection(true);
            foreach (var kv in this)
                res[kv.Key] = kv.Value.Copy();
            return res;
        }
    }
}
