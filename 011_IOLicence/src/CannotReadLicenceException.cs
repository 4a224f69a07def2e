using System;

namespace IOLicence
{
    /// <summary>
    /// Exception trhown si la licence n'a pu être lue
    /// </summary>
    public class CannotReadLicenceException : ApplicationException
    {
        /// <summary>
        /// Wraps the read failure as InnerException so the cause survives behind the translated
        /// message.
        /// </summary>
        public CannotReadLicenceException(Exception ex)
            : base(LoadResources.LoadPack.Translate("Impossible de lire la licence"), ex)
        {

        }

        public CannotReadLicenceException()
            : base("Licence incorrecte!")
        {
        }
    }
}
