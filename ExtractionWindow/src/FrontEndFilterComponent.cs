using System.ComponentModel;
using Filters;
using Filters.Extractor;
using RepGestionSQL;

namespace ExtractionWindow
{
    /// <summary>
    /// Composant de filtre des écrans : les filtres de données imposés au profil connecté (magasins
    /// autorisés, ...) s'appliquent à chacun d'eux.
    /// </summary>
    public class FrontEndFilterComponent : FilterComponent
    {
        static RawFilters _SessionForcedFilters;
        /// <summary>
        /// Base de la session, pour lire les valeurs proposées à l'utilisateur.
        /// </summary>
        public static ISqlConnectionsPool SessionPool;

        /// <summary>
        /// Filtre propre à la fenêtre qui possède le composant (nom et numéro), vide sinon.
        /// </summary>
        public string Name_OwnedFilter { get; set; } = "";
        public string No_OwnedFilter { get; set; } = "";

        public FrontEndFilterComponent()
        {
            Pool = SessionPool;
        }

        public FrontEndFilterComponent(IContainer container) : base(container)
        {
            Pool = SessionPool;
        }

        public FrontEndFilterComponent(string Query) : this()
        {
            FilterQuery(Query);
        }

        protected override RawFilters ForcedFilters { get { return _SessionForcedFilters; } }

        /// <summary>
        /// Retient les filtres de données du profil (XML, vide : aucun) pour tous les composants de la session.
        /// </summary>
        public static void ApplySessionForcedDataFilters(FrontEndFilterComponent Reader, string XmlFilters)
        {
            _SessionForcedFilters = string.IsNullOrWhiteSpace(XmlFilters) ? null : Reader.ReadFilters(XmlFilters);
        }
    }
}
