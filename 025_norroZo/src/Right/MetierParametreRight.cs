/*
 * Builds and serves the rights of a user profile. The store-level overload gets a cache keyed by
 * profile number as text. Its loader reads the profile's own rights, merges in the rights of its
 * active groups, and caps the result by what the licence grants for the profile's type. The two
 * ContexteMetier overloads handle a missing number and profile 16384 before reaching that cache,
 * so neither case touches the database.
 */
using IOLicence;
using LoadResources;
using RepGestionBase;
using RepGestionSQL;
using System;

namespace norroZo.Right
{
    public static class MetierParametreRight
    {
        public static UCache<String, Rights> GetCacheRights(UCacheStore cacheStore)
        {
            return cacheStore.GetOrCreate<String, Rights>(() =>
            {
                return new USingleCache<String, Rights>("droits",
                    (ct, k) =>
                    {
                        using (ct.Doing("Chargement des droits du profil n°{0}", k))
                        {
                            Rights Rights = null;
                            TokenKind TypeProfil = default(TokenKind);
                            // Doubling single quotes keeps the profile number inside the quoted
                            // SQL literal of both queries below.
                            string kSql = k == null ? null : k.Replace("'", "''");

                            ct.SQLReader(String.Format("SELECT rights, type_prog FROM profil WHERE no_profil = '{0}'", kSql),
                                delegate (SQLReaderResult dr)
                                {
                                    Rights = Rights.FromString(dr.DataReader.GetString(0), false);
                                    TypeProfil = (TokenKind)dr.DataReader.GetValue(1);
                                });

                            // Rights stays null only when the first query produced no row, so an
                            // unknown profile number raises LException instead of returning empty
                            // rights.
                            if (Rights == null)
                                throw new LException("Profil n°{0} non trouvé !", k);

                            // The query drops groups in quarantine and groups whose rights are
                            // '*'. Each remaining group's rights are ORed in, so group membership
                            // can only add rights to the profile's own.
                            ct.SQLReader(String.Format("SELECT gp.rights FROM groupe_profils_composition gpc LEFT JOIN groupe_profils AS gp ON (gp.no_groupe_profils = gpc.no_groupe_profils) WHERE gp.quarantaine = 0 AND gpc.no_profil = '{0}' and gp.rights <> '*'", kSql),
                                delegate (SQLReaderResult dr)
                                {
                                    Rights.LogicalOr(Rights.FromString(dr.DataReader.GetString(0), false));
                                });

                            // ANDing last caps the merged rights by the licence's master rights
                            // for the profile type, so a group can never grant more than the
                            // licence allows.
                            Rights.LogicalAnd(OriginalToken.GetMasterRights(ct.IOLicence, TypeProfil));

                            return Rights;
                        }
                    },
                    new string[] { "profil", "groupe_profils", "groupe_profils_composition" });
            });
        }


        public static Rights GetCacheRights(ContexteMetier ctx, long? NoProfil)
        {
            if (!NoProfil.HasValue)
            {
                return new Rights(false);
            }

            long CodeAdministrateur = 16384;

            if (NoProfil == CodeAdministrateur)
                return new Rights(true);
            
            // NoProfil 42 becomes key "42", the same key the string overload uses for "42", so
            // both share one cache entry. A string such as "042" would be a separate key.
            return GetCacheRights(ctx.CacheStore).Fetch(ctx, NoProfil.ToString());
        }

        public static Rights GetCacheRights(ContexteMetier ctx, string NoProfil)
        {
            if (NoProfil == "" || NoProfil == null)
            {
                return new Rights(false);
            }

            long CodeAdministrateur = 16384;

            if (NoProfil == CodeAdministrateur.ToString())
                return new Rights(true);
            
            return GetCacheRights(ctx.CacheStore).Fetch(ctx, NoProfil);
        }
    }
}
