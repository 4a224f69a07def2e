/*
 * Flags naming the sides of a frame, one bit per side, combined by bitwise OR.
 */
using System;
using Drawing = System.Drawing;

namespace Listes
{
    [Flags]
    public enum TypeCadre : int
    {
        Aucun = 0,
        Droite = 1,
        Gauche = 2,
        Haut = 4,
        Bas = 8,
        /// <summary>
        /// Combined values are the sums of their sides: Droite 1 + Gauche 2 = 3, and Full 15 sets
        /// all four bits.
        /// </summary>
        DroiteGauche = 3,
        HautBas = 12,
        DroiteGaucheHaut = 7,
        DroiteGaucheBas = 11,
        HautBasDroite = 13,
        HautBasGauche = 14,
        DroiteHaut = 5,
        DroiteBas = 9,
        GaucheHaut = 6,
        GaucheBas = 10,
        Full = 15
    }


}
