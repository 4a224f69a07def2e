/*
 * Bundles the user parameter values with the primary SQL connection pool.
 */
using System.Data.SqlClient;
using System.Data.Common;

namespace TemplateObjet.ParamsControl
{
    public interface IContexteMetier
    {
        IParamsValues UserParams { get; }
        ISqlConnectionsPoolPrimaire PoolPrimaire { get; }

    }
}
