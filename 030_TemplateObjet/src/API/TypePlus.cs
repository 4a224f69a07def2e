using System;

namespace TemplateObjet.API
{
    /// <summary>
    /// Classes imcubée par un ensemble de méthodes pour aider à la manipulation des types de données.
    /// </summary>
    public class TypePlus
    {
        /// <summary>
        /// Permet de tester si les types herites de l'un de l'autre
        /// </summary>
        /// <param name="Type1">Type de l'item a evaluer</param>
        /// <param name="Type2">Type de l'item de recherche</param>
        /// <returns>True s'il y a heritage</returns>
        public static bool Herites(Type Type1, Type Type2)
        {
            // Walks up the BaseType chain, so it covers the type itself and its base classes only,
            // not interfaces. Type1 must not be null.
            var tmpType = Type1;
            do
            {
                if (tmpType.Equals(Type2))
                    return true;
                tmpType = tmpType.BaseType;
            } while (tmpType != null);

            return false;
        }
    }
}
