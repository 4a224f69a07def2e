/*
 * Maps internal numeric identifiers to external string codes, stored as rows of mega_mappage_item
 * grouped by category under a named map. MegaMappage finds or creates the map row by name, then
 * hands out one shared MegaMappageCategory per category name, which is also created in the
 * database on first use. Each category translates in both directions according to its mode: Direct
 * always queries the database, Buffered loads the whole category once and answers only from
 * memory, and Cached fills two mirrored dictionaries lazily from single-row queries. Writes go
 * through the replicator, and each category serializes cache access on one monitor, which it
 * re-enters when its methods call each other while holding it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using RepGestionBase;
using RepGestionSQL;
using RepGestionBase.Replication;
using TemplateObjet;
using TemplateObjet.API;

using FfSql = TemplateObjet.API.FormatString;

namespace norroZo.Utilitaire
{
    /// <summary>
    /// Contient la définition des mappages en base.
    /// </summary>
    public class MegaMappage : IDisposable
    {
        /// <summary>
        /// Creé un mappage spécifique.
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="mappageName"></param>
        /// <param name="defaultMode"></param>
        public MegaMappage(ContexteMetier ctx, string mappageName, MegaMappageMode defaultMode = MegaMappageMode.Buffered)
        {
            // Stays 0 when the SELECT returns no row, which is how a missing map is detected
            // below; if several rows match, the last one read wins.
            ulong no_interne = 0;
            ctx.SQLReader(string.Format("SELECT no_mega_mappage_map FROM mega_mappage_map WHERE nom = '{0}'", FfSql.SqlEscape(mappageName)), result =>
                {
                    no_interne = Convert.ToUInt64(result.DataReader.GetInt64(0));
                });
            if (no_interne == 0)
            {
                // The name is absent, so a map row is inserted through the replicator and its
                // generated number is read back from the job's returns by table name.
                var instruction = new InstructionInsert("mega_mappage_map", new Field("nom", mappageName));
                NoReturns retour = ctx.SendToReplicateur(new RepJob(instruction));
                no_interne = Convert.ToUInt64(retour.ReturnNo_Interne("mega_mappage_map"));
            }
            _NoInterne = no_interne;
        }
        /// <summary>
        /// Number of the map row; every category query and insert below is scoped by it.
        /// </summary>
        private readonly ulong _NoInterne;
        public ulong MappageID { get { return _NoInterne; } }
        /// <summary>
        /// One category object per name for this map, so all callers share the same caches, monitor
        /// and mode.
        /// </summary>
        private readonly ConcurrentDictionary<string, MegaMappageCategory> _Categories = new ConcurrentDictionary<string, MegaMappageCategory>();
        /// <summary>
        /// Mode given to newly built categories before GetCategory switches them to the mode that
        /// was asked for.
        /// </summary>
        private MegaMappageMode _DefaultMode = MegaMappageMode.Buffered;

        /// <summary>
        /// Passes the map's default mode, so an existing category that was switched to another mode
        /// is switched back by this call.
        /// </summary>
        public MegaMappageCategory GetCategory(ContexteMetier ctx, string categoryName)
        {
            return GetCategory(ctx, categoryName, _DefaultMode);
        }
        /// <summary>
        /// Looks the category up in memory, then in mega_mappage_category, and inserts it through
        /// the replicator when both miss. The result is switched to the requested mode even when it
        /// came from memory, so the last caller's mode applies to every holder of the shared
        /// object.
        /// </summary>
        public MegaMappageCategory GetCategory(ContexteMetier ctx, string categoryName, MegaMappageMode mode)
        {
            MegaMappageCategory category = null;
            lock (_Categories)
            if (!_Categories.TryGetValue(categoryName, out category))
            {
                // The callback only runs for a returned row, so category stays null when this map
                // has no category of that name.
                ctx.SQLReader(string.Format("SELECT no_mega_mappage_category FROM mega_mappage_category WHERE no_mega_mappage_map = {0} AND nom = '{1}'", _NoInterne, FfSql.SqlEscape(categoryName)), result =>
                {
                    category = new MegaMappageCategory(ctx, Convert.ToUInt64(result.DataReader.GetInt64(0)), categoryName, _DefaultMode);
                });
                if (category == null)
                {
                    var instruction = new InstructionInsert("mega_mappage_category",
                            new Field("no_mega_mappage_map", _NoInterne.ToString()),
                            new Field("nom", categoryName));
                    NoReturns retour = ctx.SendToReplicateur(new RepJob(instruction));
                    category = new MegaMappageCategory(ctx, Convert.ToUInt64(retour.ReturnNo_Interne("mega_mappage_category")), categoryName, _DefaultMode);
                }
                if (category != null)
                {
                    // Callers missing at the same moment wait on the lock, so only one instance
                    // is built and added.
                    _Categories.TryAdd(categoryName, category);
                }
            }
            category.ChangeMode(ctx, mode);
            return category;
        }

        /// <summary>
        /// Drops every category's caches without a context, then forgets the categories so the next
        /// GetCategory reads them from the database again; objects already handed out still work
        /// but are no longer shared with new callers.
        /// </summary>
        public void ResetCache()
        {
            foreach(MegaMappageCategory category in _Categories.Values)
            {
                category.Free(null);
            }
            _Categories.Clear();
        }

        /// <summary>
        /// Releases the caches of every known category; the dictionary of categories is left as it
        /// is.
        /// </summary>
        public void Dispose()
        {
            foreach (MegaMappageCategory category in _Categories.Values)
            {
                category.Dispose();
            }
        }
    }

    /// <summary>
    /// Two-way translation for one category. _CacheIn2Out and _CacheOut2In mirror each other and
    /// are either both null or both set, since every method that assigns them assigns both.
    /// </summary>
    public class MegaMappageCategory : IDisposable
    {
        private MegaMappageMode _Mode;
        private ulong _NoInterne;
        private string _CategoryName;
        public string CategoryName { get { return _CategoryName; } }
        private ConcurrentDictionary<string, long> _CacheOut2In;
        private ConcurrentDictionary<long, string> _CacheIn2Out;
        /// <summary>
        /// The field is copied into a local because it is read without the monitor and Free may set
        /// it to null in between.
        /// </summary>
        public int MapCacheCount
        {
            get
            {
                int count = 0;
                var bag = _CacheIn2Out;
                if (bag != null)
                {
                    count = bag.Count;
                }
                return count;
            }
        }
        /// <summary>
        /// Walks the cache without the monitor. Example: an entry whose external code is "AB12"
        /// adds 2*8 = 16, plus 4*2*2 = 16 for the text, so 32.
        /// </summary>
        public long MapCacheApproxSize
        {
            get
            {
                long cacheSize = 0;
                var bag = _CacheIn2Out;
                if (bag != null)
                {
                    foreach (var pair in bag)
                    {
                        // pour cette size, on prends en compte que c'est utf16 toujours stocké dans des strings
                        // ici on compte 16 bytes par entrée pour la partie numérique
                        cacheSize += 2 * sizeof(long);
                        cacheSize += pair.Value.Length * sizeof(char) * sizeof(char);
                    }
                }
                return cacheSize;
            }
        } // la taille en mémoire du cache

        /// <summary>
        /// Guards the mode and the cache fields. Monitor is reentrant, which Delete relies on when
        /// it calls Interne2Externe, and the lookups rely on when they call PreLoad while holding
        /// it.
        /// </summary>
        private object _SyncObj = new object();

        /// <summary>
        /// Extra per-item values kept only in memory, keyed by internal number; they are never
        /// written to the database and Free leaves them, only Delete or a null value removes one.
        /// </summary>
        private ConcurrentDictionary<long, object> _CacheCustomProperty = new ConcurrentDictionary<long, object>();
        /// <summary>
        /// 0 stands for no item, so it never has a property.
        /// </summary>
        public object GetCustomVolatilePropertyForNoInterne(ContexteMetier ctx, long no_interne)
        {
            if (no_interne == 0)
            {
                return null;
            }
            object retObject;
            if (_CacheCustomProperty.TryGetValue(no_interne, out retObject))
            {
                return retObject;
            }
            return null;
        }
        /// <summary>
        /// An external code the category does not know resolves to 0 and therefore yields null.
        /// </summary>
        public object GetCustomVolatilePropertyForNoExterne(ContexteMetier ctx, string no_externe)
        {
            return GetCustomVolatilePropertyForNoInterne(ctx,Externe2Interne(ctx, no_externe));
        }

        /// <summary>
        /// 0 is ignored; a null value removes the entry rather than storing null, so a null lookup
        /// always means absent.
        /// </summary>
        public void SetCustomVolatilePropertyForNoInterne(ContexteMetier ctx, long no_interne, object propertyValue)
        {
            if (no_interne == 0)
            {
                return;
            }
            if (propertyValue != null)
            {
                _CacheCustomProperty.AddOrUpdate(no_interne, propertyValue, (k, o) => { return propertyValue; });
            }
            else
            {
                _CacheCustomProperty.TryRemove(no_interne, out propertyValue);
            }
        }
        public void SetCustomVolatilePropertyForNoExterne(ContexteMetier ctx, string no_externe, object propertyValue)
        {
            SetCustomVolatilePropertyForNoInterne(ctx, Externe2Interne(ctx, no_externe), propertyValue);
        }

        /// <summary>
        /// Caches stay null until first use, so a Buffered category loads its rows on the first
        /// lookup.
        /// </summary>
        internal MegaMappageCategory(ContexteMetier ctx, ulong noInterne, string categoryName, MegaMappageMode mode)
        {
            _NoInterne = noInterne;
            _CategoryName = categoryName;
            _Mode = mode;
        }
        /// <summary>
        /// null maps to null; any other text must parse as a 64-bit integer or Convert.ToInt64
        /// throws.
        /// </summary>
        public string Interne2Externe(ContexteMetier ctx, string no_interne)
        {
            if (no_interne == null)
            {
                return null;
            }
            return Interne2Externe(ctx, Convert.ToInt64(no_interne));
        }

        /// <summary>
        /// Buffered answers only from the preloaded cache, so a row added to the database after the
        /// preload, other than through Set on this object, reads as missing. Cached tries memory
        /// and then the database and remembers hits. Direct, whose caches are null, always queries.
        /// </summary>
        public string Interne2Externe(ContexteMetier ctx, long no_interne)
        {
            if (no_interne == 0)
            {
                return null;
            }
            string no_externe = null;
            // Entered through the context's progress object and released in the finally block,
            // including on the early returns inside.
            ctx.ProgressTraitment.CancelableEnterMonitor(_SyncObj);
            try
            {
                if (_Mode == MegaMappageMode.Buffered)
                {
                    if (_CacheIn2Out == null)
                    {
                        // PreLoad takes the same monitor again, which the reentrant monitor
                        // allows.
                        PreLoad(ctx);
                    }
                    if (_CacheIn2Out.TryGetValue(no_interne, out no_externe))
                    {
                        return no_externe;
                    }
                    else
                    {
                        return null;
                    }
                }
                else if (_Mode == MegaMappageMode.Cached)
                {
                    if (_CacheIn2Out == null)
                    {
                        // Cached mode starts from empty dictionaries and grows one looked-up pair
                        // at a time.
                        _CacheIn2Out = new ConcurrentDictionary<Int64, string>();
                        _CacheOut2In = new ConcurrentDictionary<string,long>();
                    }
                    if (_CacheIn2Out.TryGetValue(no_interne, out no_externe))
                    {
                        return no_externe;
                    }
                }
                ctx.SQLReader(string.Format("SELECT no_externe FROM mega_mappage_item WHERE no_mega_mappage_category = {0} AND no_interne = {1}", _NoInterne, no_interne), result =>
                {
                    no_externe = result.DataReader.GetString(0);
                });
                // Misses are not remembered, so an unknown number queries the database again on
                // every call.
                if (no_externe != null && _Mode == MegaMappageMode.Cached)
                {
                    _CacheIn2Out.TryAdd(no_interne, no_externe);
                    _CacheOut2In.TryAdd(no_externe, no_interne);
                }
            }
            finally
            {
                Monitor.Exit(_SyncObj);
            }
            return no_externe;
        }

        /// <summary>
        /// Mirror of Interne2Externe; 0 means either a null input or no mapping, whatever the mode.
        /// </summary>
        public long Externe2Interne(ContexteMetier ctx, string no_externe)
        {
            if (no_externe == null)
            {
                return 0;
            }
            long no_interne = 0;
            ctx.ProgressTraitment.CancelableEnterMonitor(_SyncObj);
            try
            {
                if (_Mode == MegaMappageMode.Buffered)
                {
                    if (_CacheOut2In == null)
                    {
                        PreLoad(ctx);
                    }
                    if (_CacheOut2In.TryGetValue(no_externe, out no_interne))
                    {
                        return no_interne;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else if (_Mode == MegaMappageMode.Cached)
                {
                    if (_CacheOut2In == null)
                    {
                        _CacheIn2Out = new ConcurrentDictionary<Int64, string>();
                        _CacheOut2In = new ConcurrentDictionary<string, long>();
                    }
                    if (_CacheOut2In.TryGetValue(no_externe, out no_interne))
                    {
                        return no_interne;
                    }
                }
                // The external code is escaped with SqlEscape because it sits inside a quoted
                // literal, whereas the numbers are formatted directly.
                ctx.SQLReader(string.Format("SELECT no_interne FROM mega_mappage_item WHERE no_mega_mappage_category = {0} AND no_externe = '{1}'", _NoInterne, FfSql.SqlEscape(no_externe)), result =>
                {
                    no_interne = result.DataReader.GetInt64(0);
                });
                if (no_interne != 0 && _Mode == MegaMappageMode.Cached)
                {
                    _CacheIn2Out.TryAdd(no_interne, no_externe);
                    _CacheOut2In.TryAdd(no_externe, no_interne);
                }
            }
            finally
            {
                Monitor.Exit(_SyncObj);
            }
            return no_interne;
        }
        /// <summary>
        /// Removes a mapping from the caches, the custom properties and the database. With only
        /// no_interne or only no_externe the row is matched on that column; with both, modeOR picks
        /// OR or AND. Example: no_interne 5, no_externe "X", modeOR false deletes where no_interne
        /// = 5 AND no_externe = 'X'; with 0 and null nothing is sent.
        /// </summary>
        public void Delete(ContexteMetier ctx, long no_interne, string no_externe = null, bool modeOR = false)
        {
            ctx.ProgressTraitment.CancelableEnterMonitor(_SyncObj);
            try
            {
                if (_CacheIn2Out != null)
                {
                    string noExterenToKill;
                    long nointerneToKill;

                    // Finds the external code currently known for the number so its reverse entry
                    // can go too; the call re-enters the monitor already held here.
                    string cachedExterne = Interne2Externe(ctx, no_interne);
                    if (cachedExterne != null)
                    {
                        _CacheOut2In.TryRemove(cachedExterne, out nointerneToKill);
                    }
                    _CacheIn2Out.TryRemove(no_interne, out noExterenToKill);
                    // The external key is also dropped from the caches when it is the only key
                    // given, or when modeOR lets it match a different row.
                    if (no_externe != null && (no_interne == 0 || modeOR) && _CacheOut2In.TryRemove(no_externe, out nointerneToKill))
                    {
                        _CacheIn2Out.TryRemove(nointerneToKill, out noExterenToKill);
                    }
                }
                // Clears the custom property of no_interne; with 0 this does nothing.
                SetCustomVolatilePropertyForNoInterne(ctx, no_interne, null);
                InstructionDeleteWithCondition instruction = null;
                if (no_interne != 0)
                {
                    if (no_externe == null)
                        instruction = new InstructionDeleteWithCondition("mega_mappage_item", string.Format("no_mega_mappage_category = {0} AND no_interne = {1}", _NoInterne, no_interne));
                    else
                        instruction = new InstructionDeleteWithCondition("mega_mappage_item", string.Format("no_mega_mappage_category = {0} AND (no_interne = {1} {2} no_externe = '{3}')", _NoInterne, no_interne, (modeOR ? "OR" : "AND"), FfSql.SqlEscape(no_externe)));
                }
                else
                {
                    if (no_externe != null)
                        instruction = new InstructionDeleteWithCondition("mega_mappage_item", string.Format("no_mega_mappage_category = {0} AND no_externe = '{1}'", _NoInterne, FfSql.SqlEscape(no_externe)));
                }
                if (instruction != null)
                    ctx.SendToReplicateur(new RepJob(instruction));
            }
            finally
            {
                Monitor.Exit(_SyncObj);
            }
        }

        /// <summary>
        /// A null external code makes the call do nothing. A non-null custom value is stored before
        /// the equality check below, so it is kept even when the mapping itself is unchanged.
        /// </summary>
        public void Set(ContexteMetier ctx, long no_interne, string no_externe, object customVolatilePropertyValue = null)
        {
            if (no_externe == null)
            {
                return;
            }

            if (customVolatilePropertyValue != null)
            {
                SetCustomVolatilePropertyForNoInterne(ctx, no_interne, customVolatilePropertyValue);
            }

            // Returns without writing when the current mode already resolves the number to this
            // code; in Buffered or Cached mode that answer may come from memory alone.
            if (Interne2Externe(ctx, no_interne) == no_externe)
            {
                return;
            }
            ctx.ProgressTraitment.CancelableEnterMonitor(_SyncObj);
            try
            {
                // Caches are updated only when loaded; with null caches the next lookup reads the
                // new row from the database or through PreLoad.
                if (_CacheIn2Out != null)
                {
                    string oldExterne;
                    long oldInterne;
                    if (_CacheIn2Out.TryGetValue(no_interne, out oldExterne))
                    {
                        _CacheOut2In.TryRemove(oldExterne, out oldInterne);
                    }
                    _CacheIn2Out.AddOrUpdate(no_interne, no_externe, (k, o) => { return no_externe; });
                    // An old external code for this number has been dropped from _CacheOut2In
                    // above.
                    _CacheOut2In.AddOrUpdate(no_externe, no_interne, (k, o) => { return no_interne; });
                }
                var instruction = new InstInsToUpdate("mega_mappage_item",
                        new Field("no_mega_mappage_category", _NoInterne.ToString()),
                        new Field("no_interne", no_interne.ToString()),
                        new Field("no_externe", no_externe));
                ctx.SendToReplicateur(new RepJob(instruction));
            }
            finally
            {
                Monitor.Exit(_SyncObj);
            }
        }
        /// <summary>
        /// Direct and Buffered discard the caches, so the next lookup either queries the database
        /// or reloads the whole category. Switching to Cached keeps whatever is loaded, so a
        /// preloaded Buffered cache becomes the starting content of the Cached one.
        /// </summary>
        public void ChangeMode(ContexteMetier ctx,MegaMappageMode mode)
        {
            if (mode == _Mode)
            {
                return;
            }

            switch (mode)
            {
                case MegaMappageMode.Direct:
                case MegaMappageMode.Buffered:
                    Free(ctx);
                    _Mode = mode;
                    break;
                case MegaMappageMode.Cached:
                    ctx.ProgressTraitment.CancelableEnterMonitor(_SyncObj);
                    try
                    {
                        _Mode = mode;
                    }
                    finally
                    {
                        Monitor.Exit(_SyncObj);
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Does nothing if the caches are already loaded. Both dictionaries are filled in locals
        /// and assigned only after the read completes, so a failing query leaves the fields null
        /// and readers that skip the monitor never see a half-filled cache. For a duplicate key,
        /// TryAdd keeps the first row read.
        /// </summary>
        public void PreLoad(ContexteMetier ctx)
        {
            ctx.ProgressTraitment.CancelableEnterMonitor(_SyncObj);
            try
            {
                if (_CacheIn2Out != null)
                {
                    return;
                }
                var cacheIn2Out = new ConcurrentDictionary<long, string>();
                var cacheOut2In = new ConcurrentDictionary<string, long>();
                ctx.SQLReader(string.Format("SELECT no_interne, no_externe FROM mega_mappage_item WHERE no_mega_mappage_category = {0}", _NoInterne), result =>
                {
                    Int64 no_interne = result.DataReader.GetInt64(0);
                    string no_externe = result.DataReader.GetString(1);

                    cacheIn2Out.TryAdd(no_interne, no_externe);
                    cacheOut2In.TryAdd(no_externe, no_interne);
                });
                _CacheIn2Out = cacheIn2Out;
                _CacheOut2In = cacheOut2In;
            }
            finally
            {
                Monitor.Exit(_SyncObj);
            }
        }

        /// <summary>
        /// With a null context the monitor is taken by a plain Monitor.Enter, as ResetCache and
        /// Dispose do; otherwise the context's cancelable entry is used. Only the two caches are
        /// dropped, and the mode and custom properties stay.
        /// </summary>
        public void Free(ContexteMetier ctx)
        {
            if (ctx == null)
            {
                Monitor.Enter(_SyncObj);
            }
            else
            {
                ctx.ProgressTraitment.CancelableEnterMonitor(_SyncObj);
            }

            try
            {
                _CacheIn2Out = null;
                _CacheOut2In = null;
            }
            finally
            {
                Monitor.Exit(_SyncObj);
            }
        }

        /// <summary>
        /// Same as Free without a context; the object remains usable and rebuilds its caches on
        /// demand.
        /// </summary>
        public void Dispose()
        {
            Free(null);
        }
    }
}
