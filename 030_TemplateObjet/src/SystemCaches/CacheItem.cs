using System.Data;
using System.Collections.Generic;
using System;
using LoadResources;
using TemplateObjet.API;

namespace TemplateObjet.SystemCaches
{
    public abstract class CacheItem
    {
        /// <summary>
        /// Numero unique global de l'objet pour le retrouver
        /// </summary>
        public long No { get; protected set; }

        public abstract string GetLoadSqlQuery();

        public abstract void LoadFromDbReader(IDataReader dbReader);
    }

    /// <summary>
    /// Définition du cache d'un objet
    /// </summary>
    public class CacheItemList<T> : IEnumerable<T> where T : CacheItem
    {
        /// <summary>
        /// Kept as given, not copied; enumeration reflects the source sequence.
        /// </summary>
        private IEnumerable<T> _Data;

        public IEnumerator<T> GetEnumerator()
        {
            return _Data.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Data.GetEnumerator();
        }

        /// <summary>
        /// A null list becomes empty so lookups never meet a null source.
        /// </summary>
        internal CacheItemList(IEnumerable<T> list)
        {
            _Data = list ?? new List<T>();
        }

        /// <summary>
        /// Retrouve un objet par son mumero interne
        /// </summary>
        /// <param name="noInterne">Numero à retrouver</param>
        /// <param name="exceptionIfNotFound">Si dans erreur si non trouvé, sinon retour NULL</param>
        /// <returns></returns>
        public T GetByNo(long noInterne, bool exceptionIfNotFound = true)
        {
            foreach (var item in this)
            {
                if (item.No == noInterne)
                {
                    return item;
                }
            }

            if (exceptionIfNotFound)
            {
                throw new LException("{0} #{1} n'a pas été trouvé dans le cache !", GetType().Name, noInterne);
            }

            return default(T);
        }

        public T GetByNo(long? noInterne, bool exceptionIfNotFound = true)
        {
            if (noInterne.HasValue)
            {
                return GetByNo(noInterne.Value, exceptionIfNotFound);
            }

            if (exceptionIfNotFound)
            {
                throw new LException("{0} null n'a pas été trouvé dans le cache !", GetType().Name);
            }

            return default(T);
        }

        /// <summary>
        /// An empty or non-numeric string returns null even when exceptionIfNotFound is true, since
        /// conversion errors and not-found exceptions are both caught.
        /// </summary>
        public T GetByNo(string noInterne, bool exceptionIfNotFound = true)
        {
            if (noInterne == null || noInterne == "")
            {
                return default(T);
            }

            try
            {
                return GetByNo(Convert.ToInt64(noInterne), exceptionIfNotFound);
            }
            catch
            {
                return default(T);
            }
        }
    }

    /// <summary>
    /// Cache spécifique : Magasin
    /// </summary>
    public class CacheMagasins : CacheItemList<Magasin>
    {
        internal CacheMagasins(IEnumerable<Magasin> list) : base(list) { }

        /// <summary>
        /// Retrouve un objet par son mumero magasin
        /// </summary>
        /// <param name="codeMagasin">Numero à retrouver</param>
        /// <param name="exceptionIfNotFound">Si dans erreur si non trouvé, sinon retour NULL</param>
        /// <returns></returns>
        public Magasin GetByCode(int codeMagasin, bool exceptionIfNotFound = true)
        {
            foreach (var item in this)
            {
                if (item.Code == codeMagasin)
                {
                    return item;
                }
            }

            if (exceptionIfNotFound)
            {
                throw new LException("Le magasin code {0} n'a pas été trouvé dans le cache !", codeMagasin);
            }

            return null;
        }
    }

    /// <summary>
    /// Cache spécifique : Monnaies
    /// </summary>
    public class CacheMonnaies : CacheItemList<Monnaie>
    {
        internal CacheMonnaies(IEnumerable<Monnaie> list) : base(list) { }

        /// <summary>
        /// Retrouve un objet par son code monnaie
        /// </summary>
        /// <param name="codeInt">Code monnaie (3 lettres) à retrouver</param>
        /// <param name="exceptionIfNotFound">Si dans erreur si non trouvé, sinon retour NULL</param>
        /// <returns></returns>
        public Monnaie GetByCodeIntA(string codeInt, bool exceptionIfNotFound = true)
        {
            // Lowercased before comparing, so stored codes must be lowercase to match.
            codeInt = codeInt.ToLower();

            foreach (var item in this)
            {
                if (item.CodeIntA == codeInt)
                {
                    return item;
                }
            }

            if (exceptionIfNotFound)
            {
                throw new LException("La monnaie code {0} n'a pas été trouvée dans le cache !", codeInt);
            }

            return null;
        }

        /// <summary>
        /// Retrouve un objet par son code monnaie numerique
        /// </summary>
        /// <param name="codeInt">Code monnaie numerique à retrouver</param>
        /// <param name="exceptionIfNotFound">Si dans erreur si non trouvé, sinon retour NULL</param>
        /// <returns></returns>
        public Monnaie GetByCodeIntN(int codeInt, bool exceptionIfNotFound = true)
        {
            // Compared as text, so a stored code with leading zeros, e.g. "036", will not match
            // 36.
            string codeAsString = codeInt.ToString();

            foreach (var item in this)
            {
                if (item.CodeIntN == codeAsString)
                {
                    return item;
                }
            }

            if (exceptionIfNotFound)
            {
                throw new LException("La monnaie code {0} n'a pas été trouvée dans le cache !", codeInt);
            }

            return null;
        }
    }

    /// <summary>
    /// Cache spécifique : Pays
    /// </summary>
    public class CachePays : CacheItemList<Pays>
    {
        internal CachePays(IEnumerable<Pays> list) : base(list) { }

        /// <summary>
        /// Retrouve un pays par son prefix téléphonique.
        /// Si non trouvé, recherche par son MagasinDéfaut.
        /// </summary>
        /// <param name="Tel">Numero de téléphone</param>
        /// <param name="exceptionIfNotFound">Si dans erreur si non trouvé, sinon retour NULL</param>
        /// <returns></returns>
        public Pays GetByTel(string Tel, long No_MagasinDefaut, bool exceptionIfNotFound = true)
        {
            // Only numbers longer than six characters are searched; the first country whose prefix
            // starts the number wins, so shorter prefixes listed earlier shadow longer ones.
            Tel = Tel.PhoneNumberToSQL();

            if (Tel.Length > 6)
            {
                foreach (var item in this)
                {
                    if (item.PrefixTelephone != "" && item.PrefixTelephone.Equals(Tel.Substring(0, item.PrefixTelephone.Length)))
                    {
                        return item;
                    }
                }
            }

            if (exceptionIfNotFound)
            {
                throw new LException("Le pays du tel  '{0}' n'a pas été trouvé dans le cache !", Tel);
            }

            // Autant prendre le pays du magasin par défaut.
            return GetByNo(No_MagasinDefaut, exceptionIfNotFound);
        }



        /// <summary>
        /// Retrouve un pays par son code ISO 3166 numerique
        /// </summary>
        /// <param name="codeInt">Code pays numerique à retrouver</param>
        /// <param name="exceptionIfNotFound">Si dans erreur si non trouvé, sinon retour NULL</param>
        /// <returns></returns>
        public Pays GetByISO3166n1(int codeInt, bool exceptionIfNotFound = true)
        {
            foreach (var item in this)
            {
                if (item.ISO3166n1 == codeInt)
                {
                    return item;
                }
            }

            if (exceptionIfNotFound)
            {
                throw new LException("Le pays code {0} n'a pas été trouvé dans le cache !", codeInt);
            }

            return null;
        }

        /// <summary>
        /// Retrouve un pays par son code ISO 3166 (2 lettres)
        /// </summary>
        /// <param name="codeInt">Code pays (2 lettres) à retrouver</param>
        /// <param name="exceptionIfNotFound">Si dans erreur si non trouvé, sinon retour NULL</param>
        /// <returns></returns>
        public Pays GetByISO3166a2(string codeInt, bool exceptionIfNotFound = true)
        {
            codeInt = codeInt.ToLower();

            foreach (var item in this)
            {
                if (item.ISO3166a2 == codeInt)
                {
                    return item;
                }
            }

            if (exceptionIfNotFound)
            {
                throw new LException("Le pays code {0} n'a pas été trouvé dans le cache !", codeInt);
            }

            return null;
        }

        /// <summary>
        /// Retrouve un pays par son code ISO 3166 (3 lettres)
        /// </summary>
        /// <param name="codeInt">Code pays (3 lettres) à retrouver</param>
        /// <param name="exceptionIfNotFound">Si dans erreur si non trouvé, sinon retour NULL</param>
        /// <returns></returns>
        public Pays GetByISO3166a3(string codeInt, bool exceptionIfNotFound = true)
        {
            codeInt = codeInt.ToLower();

            foreach (var item in this)
            {
                if (item.ISO3166a3 == codeInt)
                {
                    return item;
                }
            }

            if (exceptionIfNotFound)
            {
                throw new LException("Le pays code {0} n'a pas été trouvé dans le cache !", codeInt);
            }

            return null;
        }

        /// <summary>
        /// Accepts "country" or "country, province"; e.g. "Canada, Quebec" searches "canada
        /// quebec", compared with stored names as they are.
        /// </summary>
        public Pays GetByNom(string nom, bool exceptionIfNotFound = true)
        {
            nom = nom.Trim().ToLower();

            var parts = nom.Split(',');
            string nation = parts[0].Trim().ToLower();
            string province = "";

            if (parts.Length > 1)
            {
                province = parts[1].Trim().ToLower();
            }

            string search = (nation + " " + province).Trim();

            foreach (var item in this)
            {
                if ((item.Nom + " " + item.Province).Trim() == search)
                {
                    return item;
                }
            }

            if (exceptionIfNotFound)
            {
                throw new LException("Le pays code {0} n'a pas été trouvé dans le cache !", nom);
            }

            return null;
        }
    }


    /// <summary>
    /// Cache spécifique : Profils
    /// </summary>
    public class CacheProfils : CacheItemList<Profil>
    {
        internal CacheProfils(IEnumerable<Profil> list) : base(list) { }
    }

    /// <summary>
    /// Cache spécifique : Collections
    /// </summary>
    public class CacheCollections : CacheItemList<Collection>
    {
        internal CacheCollections(IEnumerable<Collection> list) : base(list) { }
    }

    /// <summary>
    /// Cache spécifique : Societe
    /// </summary>
    public class CacheSocietes : CacheItemList<Societe>
    {
        internal CacheSocietes(IEnumerable<Societe> list) : base(list) { }
    }
}
