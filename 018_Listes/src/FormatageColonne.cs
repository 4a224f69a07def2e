namespace Listes
{
    /// <summary>
    /// Mesures du texte des colonnes.
    /// </summary>
    public static class FormatageColonne
    {
        /// <summary>
        /// Largeur moyenne d'un caractère en pixels, pour dimensionner une colonne sur son plus long texte.
        /// </summary>
        public const int TailleChar = 7;
    }

    /// <summary>
    /// Comportement d'une colonne au redimensionnement automatique (AjustelentDesColonne).
    /// </summary>
    public enum TypeResizeColonne
    {
        /// <summary>
        /// Largeur du plus long texte.
        /// </summary>
        Normal,
        /// <summary>
        /// Largeur du premier texte, au plus 10 caractères.
        /// </summary>
        ResizeMoyen,
        /// <summary>
        /// Largeur gardée.
        /// </summary>
        ResizeForce,
    }
}
