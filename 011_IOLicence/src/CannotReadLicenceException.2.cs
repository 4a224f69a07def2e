using System;

namespace IOLicence {
    public class CannotReadLicenceException : ApplicationException {
        public CannotReadLicenceException(Exception ParentException)
            : base(LoadResources.LoadPack.Translate("Licence incorrecte!"), ParentException) {
        }

        public CannotReadLicenceException()
            : base("Licence incorrecte!") {
        }
    }
}
