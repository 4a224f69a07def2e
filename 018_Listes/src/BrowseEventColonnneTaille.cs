using System;

namespace Listes
{
    /// <summary>
    /// Event data that carries the list column affected by a resize.
    /// </summary>
    public class BrowseEventColonnneTaille : EventArgs
    {
        public BColumnHeader ColonneTaille;
        /// <summary>
        /// Event de redimensionnement d'une colonne de liste (générique)
        /// </summary>
        public BrowseEventColonnneTaille()
        { }
        /// <summary>
        /// Event de redimensionnement d'une colonne de liste (générique)
        /// </summary>
        /// <param name="ColonneTaille">Colonne concernée</param>
        public BrowseEventColonnneTaille(BColumnHeader ColonneTaille)
        {
            // May be null when the parameterless constructor is used.
            this.ColonneTaille = ColonneTaille;
        }
    }

}
