/*
 * Keeps six entity caches (Magasins, Societes, Monnaies, Pays, Profils, Collections) as one set
 * and rebuilds them together. The constructor calls InstallCache with no arguments, so every
 * property starts as an empty cache rather than null.
 */
using System.Collections.Generic;
using LoadResources;
using TemplateObjet.API;

namespace TemplateObjet.SystemCaches
{
    public class CacheBase
    {
        public CacheMagasins Magasins { get; private set; }
        public CacheSocietes Societes { get; private set; }
        public CacheMonnaies Monnaies { get; private set; }
        public CachePays Pays { get; private set; }
        public CacheProfils Profils { get; private set; }
        public CacheCollections Collections { get; private set; }

        public CacheBase()
        {
            InstallCache();
        }

        /// <summary>
        /// Each call assigns six new cache objects, so any code still holding a cache from an
        /// earlier call keeps the old contents. An argument left null becomes an empty cache,
        /// because the CacheItemList constructor replaces a null list with an empty List.
        /// </summary>
        public void InstallCache(IEnumerable<Magasin> magasins = null,
            IEnumerable<Societe> societes = null,
            IEnumerable<Monnaie> monnaies = null,
            IEnumerable<Pays> pays = null,
            IEnumerable<Profil> profils = null,
            IEnumerable<Collection> collections = null)
        {
            Magasins = new CacheMagasins(magasins);
            Societes = new CacheSocietes(societes);
            Monnaies = new CacheMonnaies(monnaies);
            Pays = new CachePays(pays);
            Profils = new CacheProfils(profils);
            Collections = new CacheCollections(collections);
        }
    }
}
