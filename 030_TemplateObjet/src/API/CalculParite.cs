namespace TemplateObjet.API
{
    public enum CalculParite
    {
        /// <summary>
        /// Whether an exchange rate is applied by dividing or by multiplying.
        /// </summary>
        Div,
        Multi,
        /// <summary>
        /// Masque des bits de calcul dans un indicateur entier.
        /// </summary>
        Bool = 1
    }
}
