/*
 * Lists criterion display sort orders, each with a French DescriptionAttribute text.
 */
namespace Port.Params
{
    public enum ModesTriAffichageCritere
    {        
        [System.ComponentModel.DescriptionAttribute("Tri par code modele")]
        CodeModele = 0,
        [System.ComponentModel.DescriptionAttribute("Tri par marque")]
        Marque = 1,
        [System.ComponentModel.DescriptionAttribute("Tri par sous-famille")]
        SousFamille = 2
    }
}
