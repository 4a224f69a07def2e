/*
 * Lists the ways a criterion's declination information can be shown, each with a French
 * DescriptionAttribute text.
 */
namespace Port.Params
{
    public enum ModesAffichageCritere
    {
        [System.ComponentModel.DescriptionAttribute("Pas d'information de déclinaison")]
        Aucun = 0,
        [System.ComponentModel.DescriptionAttribute("Libellé critère")]
        LibelleCritere = 1,
        [System.ComponentModel.DescriptionAttribute("Déclinaisons")]
        LibellesDesNiveaux = 2,
        /// <summary>
        /// Per its description, shows the criterion label when one exists, otherwise the level
        /// labels.
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("Libellé si existant, sinon déclinaisons")]
        LibCritOuNiveaux = 3,
        [System.ComponentModel.DescriptionAttribute("Libellé et déclinaisons")]
        LesDeux = 4
    }
}
