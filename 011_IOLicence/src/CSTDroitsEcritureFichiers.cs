using System;

using System.Collections;

namespace IOLicence
{
    /// <summary>
    /// Maps a table name to the rights needed to write it; lookups are case-insensitive because
    /// keys are stored in lower case and the argument is lowered.
    /// </summary>
    class CSTDroitsEcritureFichiers
    {
        private static Hashtable Droits;

        /// <summary>
        /// A null Table throws on ToLower; a table with no entry yields an empty array rather than
        /// null, so callers can iterate without a null check.
        /// </summary>
        public static CSTRights[] Get(string Table)
        {
            string test = Table.ToLower();

            if (Droits.ContainsKey(test))
                return Droits[test] as CSTRights[];
            else
            {                
                // An empty result means no right is listed for that table, not that writing is
                // forbidden.
                return new CSTRights[0];
            }
        }

        /// <summary>
        /// Keys added here must be lower case, otherwise Get can never match them.
        /// </summary>
        static CSTDroitsEcritureFichiers()
        {
            Droits = new Hashtable();
            // addition de toutes les permission pour un fichier de la table / critère de la requete :-)            
            Droits.Add("societe", new CSTRights[] { CSTRights.Params_WriteSociete });
        }
    }
}
