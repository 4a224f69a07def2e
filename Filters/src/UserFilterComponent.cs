using RepGestionSQL;
using TemplateObjet.ParamsControl;
using Filters.Extractor;

namespace Filters
{
    /// <summary>
    /// Composant de filtre d'un traitement : la base et l'utilisateur sont ceux du contexte, et le
    /// filtre imposé à l'utilisateur (son XmlFilter, ou celui donné) s'applique toujours.
    /// </summary>
    public class UserFilterComponent : FilterComponent
    {
        readonly RawFilters _Forced;
        public readonly IParamsValues UserParams;

        public UserFilterComponent(ISqlConnectionsPool Pool, IParamsValues UserParams)
            : this(Pool, UserParams, UserParams == null ? null : UserParams.XmlFilter) { }

        public UserFilterComponent(ISqlConnectionsPool Pool, IParamsValues UserParams, string XmlForcedFilter)
        {
            this.Pool = Pool;
            this.UserParams = UserParams;
            _Forced = ReadFilters(XmlForcedFilter);
        }

        public UserFilterComponent(IContexteMetier Contexte)
            : this(Contexte.PoolPrimaire as ISqlConnectionsPool, Contexte.UserParams) { }

        public UserFilterComponent(IContexteMetier Contexte, string XmlForcedFilter)
            : this(Contexte.PoolPrimaire as ISqlConnectionsPool, Contexte.UserParams, XmlForcedFilter) { }

        public UserFilterComponent(IContexteMetier Contexte, string XmlForcedFilter, string Query)
            : this(Contexte, XmlForcedFilter)
        {
            FilterQuery(Query);
        }

        protected override RawFilters ForcedFilters { get { return _Forced; } }
    }
}
