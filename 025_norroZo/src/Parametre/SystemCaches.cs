/*
 * Registers the shared system caches. Each one is a bulk cache filled by a single SQL query, keyed
 * by the item's No and tied to the tables whose changes invalidate it. CreateCommonCache goes
 * through cacheStore.GetOrCreate, so a cache the store already holds is reused, and
 * InitSystemCache installs the six resulting caches in the system cache of paramsSet.
 */
using RepGestionBase;
using RepGestionSQL;
using System.Collections.Generic;
using TemplateObjet.Bonification;
using TemplateObjet.CBO;
using TemplateObjet.ParamsControl;
using TemplateObjet.Stockv2;
using TemplateObjet.SystemCaches;

namespace norroZo.Parametre
{
    public static class SystemCaches
    {
        static IEnumerable<T> CreateCommonCache<T>(UCacheStore cacheStore, string cacheName, string query, params string[] invalidateOnTables) where T : CacheItem, new()
            => cacheStore.GetOrCreate<long, T>(() => new UBulkCache<long, T>(null, true, cacheName, (lctx, cache) => lctx.SQLReader(query, r => {
                // Each row read becomes a new T, filled from the reader through a DataVega wrapper
                // and added under its No.
                var item = new T();
                item.LoadFromDbReader(new DalvaFen.DataVega(r.DataReader));
                cache.TryAdd(item.No, item);
            }), invalidateOnTables));

        /// <summary>
        /// Global API caches
        /// </summary>
        public static void InitSystemCache(UCacheStore cacheStore, ParamsSet paramsSet)
        {
            // The magasins query adds a logosmagasin column, a comma-separated list of no_photo
            // values for the store's type 3 photos, so magasinphoto and listesequencephoto are
            // also in its invalidation list.
            paramsSet.SystemCache.InstallCache(
                CreateCommonCache<Magasin>(cacheStore, "magasins", @"SELECT m.*, 
 (SELECT array_to_string(array_agg(no_photo), ',')
FROM magasinphoto as mp LEFT JOIN(
SELECT no_photo, no_sequencephoto FROM listesequencephoto as lp  ORDER BY index
) as ls USING(no_sequencephoto) WHERE mp.no_magasin = m.no_magasin and mp.type = 3) as logosmagasin
FROM magasin as m ", "magasin", "magasinphoto", "listesequencephoto"),
                CreateCommonCache<Societe>(cacheStore, "societes", "SELECT * FROM societe", "societe"),
                CreateCommonCache<Monnaie>(cacheStore, "monnaies", "SELECT * FROM monnaies", "monnaies"),
                CreateCommonCache<Pays>(cacheStore, "pays", "SELECT * FROM pays", "pays"),
                CreateCommonCache<Profil>(cacheStore, "profils", "SELECT * FROM profil", "profil"),
                CreateCommonCache<Collection>(cacheStore, "collections", "SELECT * FROM collection", "collection")
            );
        }
    }
}
