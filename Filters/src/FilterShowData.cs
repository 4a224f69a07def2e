using System.Globalization;
using LoadResources;

namespace Filters
{
    /// <summary>
    /// Un filtre actif tel qu'on l'imprime : la catégorie et la liste de ce qui est retenu.
    /// </summary>
    public class FilterShowData
    {
        public string Category;
        public string List;

        public FilterShowData() { }
        public FilterShowData(string Category, string List)
        {
            this.Category = Category;
            this.List = List;
        }

        public static FilterShowData NoFilter(CultureInfo Culture)
        {
            return new FilterShowData(LoadPack.Translate(Culture, "Filtres"), LoadPack.Translate(Culture, "Aucun"));
        }
    }
}
