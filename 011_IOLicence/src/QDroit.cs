/*
 * Each constructor sets one pair of fields and leaves the other pair at its default (Connected for
 * the rights, -1 for the percentages), so an instance carries either a rights pair or a threshold
 * pair.
 */
namespace IOLicence
{
    /// <summary>
    /// Informations de contrôle pour un droit
    /// </summary>
    public class QDroit
    {
        /// <summary>
        /// Le droit de connection a utiliser pour répondre
        /// sur la question préventive
        /// </summary>
        public readonly CSTRights DroitRc = CSTRights.Connected;
        /// <summary>
        /// Le droit de connection a demander à l'utilisateur
        /// pour avoir le droit de faire l'action
        /// Par défaut : CSTRights.Connected
        /// </summary>
        public readonly CSTRights QuestionRc = CSTRights.Connected;

        /// <summary>
        /// Poucentage du prix de vente à partir duquel le vendeur n'a pas le droit
        /// de vendre
        /// </summary>
        public readonly decimal PSolde = -1;
        /// <summary>
        /// Poucentage de remise à partir duquel le vendeur n'a pas le droit
        /// de vendre
        /// </summary>
        public readonly decimal PRemise = -1;
        public QDroit(CSTRights DroitRc, CSTRights QuestionRc)
        {
            this.DroitRc = DroitRc;
            this.QuestionRc = QuestionRc;
        }

        public QDroit(decimal PSolde, decimal PRemise)
        {
            this.PSolde = PSolde;
            this.PRemise = PRemise;
        }

        /// <summary>
        /// Only DroitRc is compared, so two instances built from thresholds are always equal, since
        /// both keep DroitRc = Connected whatever their PSolde and PRemise. A null or non-QDroit
        /// argument always yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var x = obj as QDroit;
            if (x == null)
            {
                return base.Equals(obj);
            }

            return this.DroitRc.Equals(x.DroitRc);
            
        }

        /// <summary>
        /// Uses DroitRc alone, matching Equals, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.DroitRc.GetHashCode();
        }
    }
}
