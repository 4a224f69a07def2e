/*
 * Extends a business context with access to one shared library of analysis elements, loaded from
 * the database on first fetch and then reused from the context's cache store.
 */
using RepGestionBase;

namespace ManagedReports.Elements
{
    /// <summary>
    /// Classe destinée à mettre en cache une collection d'éléments d'analyses.
    /// </summary>
    public static class EMElementLibraryCache
    {
        public static EMElementLibrary GetCacheElementLibrary(this ContexteMetier ctx)
        {
            // Every call fetches the same key "*", and the loader ignores its key, so the cache
            // holds one library covering all elements.
            return ctx.CacheStore.GetOrCreate(() =>
                new USingleCache<string, EMElementLibrary>(
                    "éléments d'analyses",
                    (c, k) =>
                    {
                        using (c.Doing("Chargement des briques de données"))
                            return EMElementLibrary.CreateFromBdd(c, true);
                    },
                    "definitions"
                )
            ).Fetch(ctx, "*");
        }
    }
}
