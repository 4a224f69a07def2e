using System;

namespace IOLicence
{
    /// <summary>
    /// Exception trhown si la versoin de la licence n'est pas autorisée
    /// </summary>
    public class ErrBadLicenceVersionException : Exception
	{
        /// <summary>
        /// The message is translated at construction through the resource pack; the original
        /// exception is kept as InnerException.
        /// </summary>
        public ErrBadLicenceVersionException(Exception ex)
            : base(LoadResources.LoadPack.Translate("Licence incorrecte"), ex)
        {
            
        }
    }
}
