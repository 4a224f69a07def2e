using System;

namespace TemplateObjet.API
{
    /// <summary>
    /// Class permettant de calculer la puissance de 10 est permettant de calculer la position de la virgule.
    /// </summary>
    public class Power10
    {
        /// <summary>
        /// Puissance commune par rapport à la valeur donnée.
        /// Exemple 10.5 = 1 puisque la virgule se trouve après 1 dans le nombre 10.5.
        /// </summary>
        /// <param name="valeur"></param>
        /// <returns></returns>
        public static int FindPower10(double valeur)
        {
            valeur = Math.Abs(valeur);  // On force le signe plus pour calculer à coup sur.
            if (valeur == 0)
                return 0;
            if (valeur >= 1)
                return SubNombreDecimal(valeur);
            return SubZeroNombreDecimal(valeur);
        }

        /// <summary>
        /// Calcul la position de la virgule pour un nombre supérieur à 1.
        /// </summary>
        /// <param name="valeur"></param>
        /// <returns></returns>
        public static int SubNombreDecimal(double valeur)
        {
            // Each division by 10 that stays at or above 1 adds one: 250 gives 25, then 2.5, which
            // is 2.
            double newVal = valeur / 10;
            if (newVal >= 1)
                return SubNombreDecimal(newVal) + 1;
            return 0;
        }

        /// <summary>
        /// Calcul la position de la virgule pour un nombre décimal.
        /// </summary>
        /// <param name="valeur"></param>
        /// <returns></returns>
        public static int SubZeroNombreDecimal(double valeur)
        {
            // Each multiplication by 10 that stays below 1 takes one more away, starting from -1:
            // 0.05 gives 0.5, then 5, which is -2.
            double newVal = valeur * 10;
            if (newVal < 1)
                return SubZeroNombreDecimal(newVal) - 1;
            return -1;
        }
    }
}
