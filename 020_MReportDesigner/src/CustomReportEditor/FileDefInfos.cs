namespace MReportDesigner.CustomReportEditor
{
    /// <summary>
    /// Infos lié a une catégorie
    /// </summary>
    public class FileCatInfo
    {
        public string id;
        public string title;

        /// <summary>
        /// The combo box shows categories through ToString, so a category with a null title shows
        /// as blank.
        /// </summary>
        public override string ToString()
        {
            return title;
        }
    }

    /// <summary>
    /// Infos liées a une définition de fichier
    /// </summary>
    public class FileDefInfos
    {
        /// <summary>
        /// id is the value InsertDef returns; uid is the identifier typed or passed in.
        /// </summary>
        public string id;
        public string uid;
        public string title;
        public string cat;
    }
}
