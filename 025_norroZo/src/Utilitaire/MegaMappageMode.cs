namespace norroZo.Utilitaire
{
    /// <summary>
    /// Lecture d'une catégorie de mappage : Direct (la base à chaque appel), Buffered (toute la
    /// catégorie chargée au premier appel), Cached (chaque correspondance gardée une fois lue).
    /// </summary>
    public enum MegaMappageMode
    {
        Direct,
        Buffered,
        Cached,
    }
}
