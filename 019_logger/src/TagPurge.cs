/*
 * Marks OperationAuditNF525 values with a boolean purge tag and reads it back through reflection.
 * Return gives false whenever a value has no tag or can't be looked up.
 */
using System;

namespace logger
{
    /// <summary>
    /// Attribut à mettre avant un opérateur de l'énumération OperationAuditNF525
    /// L'opérateur est présent dans l'énumération uniquement pour la rétro-compatbilité.
    /// </summary>
    public class TagPurge : Attribute
    {
        private bool _Tag;

        /// <summary>
        /// Simple création d'un tag Purge qui peut facilement représenter un boolean. (Vrai : on ne refait pas l'opération, faux : on la refait)
        /// </summary>
        /// <param name="purge">valeur du tag</param>
        public TagPurge(bool purge)
        {
            _Tag = purge;
        }
        /// <summary>
        /// Simple création d'un tag Purge, de valeur faux.
        /// </summary>
        public TagPurge()
        {
        }

        /// <summary>
        /// Retourne la valeur du tag correspondant à l'option de l'énumération passée en paramètre
        /// </summary>
        /// <param name="value">Option de l'énumération OperationAuditNF525</param>
        /// <returns>valeur du tag. faux si il n'y a pas de tag</returns>

        public static bool Return(OperationAuditNF525 value)
        {
            try
            {
                Type type = value.GetType();
                string name = Enum.GetName(type, value);
                // An untagged value gives an empty attribute array, so index 0 throws. A value not
                // defined in the enum gives a null name, so GetField throws. Both land in the
                // catch and give false.
                var attr = (TagPurge)type.GetField(name).GetCustomAttributes(typeof(TagPurge), false)[0];
                return attr._Tag;
            }
            catch { return false; }
        }
    }
}
