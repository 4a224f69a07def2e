/*
 * Two display enums with French Description text: TypeAffichage sets alignment or scroll
 * direction, and TypeGestionLigne sets how lines advance.
 */
using System.ComponentModel;

namespace DalvaFen.Constantes.Afficheur
{
    public enum TypeAffichage
    {
        [Description("A gauche")]
        Gauche = 0,
        [Description("A droite")]
        Droite = 1,
        [Description("Au centre")]
        Centrer = 2,
        /// <summary>
        /// Values 3 and 4 scroll the text, while 0 to 2 place it at a fixed position.
        /// </summary>
        [Description("Défilement vers la droite")]
        DDroit = 3,
        [Description("Défilement vers la gauche")]
        DGauche = 4
    }
    public enum TypeGestionLigne
    {
        [Description("Gestion des lignes une par une")]
        UneAUne = 0,
        [Description("Défilement vers le bas")]
        DBas = 1,
        [Description("Défilement vers le haut")]
        DHaut = 2

    }
}
