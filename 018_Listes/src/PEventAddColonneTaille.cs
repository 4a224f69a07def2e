namespace Listes
{
    public delegate void PEventAddColonneTaille(object sender, BrowseEventColonnneTaille e);

    public delegate void PEventArpreConstructeur(object sender, EventRecord e);
    public delegate int PIcone(ref System.Data.IDataReader Reader);
    public delegate void EventBrowse(object sender, EventBrowseArgs e);
    public delegate void EventData(object sender, BrowseEventDataArgs e);

    /// <summary>
    /// IndexDeSelection is passed by ref, so a handler can replace the selected item.
    /// </summary>
    public delegate void PAppelTraitement(DesignProgress.Traitment Source,TemplateObjet.ProgressStats Stats, ref BListViewItem IndexDeSelection,
        BListViewItemCollection Items);

    /// <summary>
    /// Taille d'une compo
    /// </summary>
    public enum PosTaille : long
    {
        /// <summary>
        /// The enum's underlying type is long, so casts to int narrow the value.
        /// </summary>
        Bas = 0, Haut = 1
    }

    /// <summary>
    /// Defince la methode a apeler pour fabriquer un objet enfant de l'arbre
    /// </summary>
    /// <param name="sender">The console calling</param>
    /// <param name="Champ">All Fileds onlyPlus the Primary key</param>
    /// <param name="Reftree">très ~Primary Key~</param>
    /// <returns>An array containing the data to include in the listview</returns>
    public delegate object[] TTreeFormat(object sender, object[] Champ, out object[] Reftree, out object[] Quarantaine);

}
