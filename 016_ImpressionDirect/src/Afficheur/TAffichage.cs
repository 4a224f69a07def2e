/*
 * Lists alignment and scroll-direction choices for one display row.
 */
namespace ImpressionDirect.Afficheur
{
    public enum TAffichage
    {
        Droit,
        Gauche,
        Centrer,
        DefilementGauche,
        DefilementDroit
    }
}
