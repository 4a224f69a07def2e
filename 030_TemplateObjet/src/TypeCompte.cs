namespace TemplateObjet
{
    public enum TypeCompte
    {
        /// <summary>
        /// A loyalty account is either a family account or one of its members.
        /// </summary>
        Famille,
        Membre
    }
}
