/*
 * Contract that computes schema strings from a DbConnection, updating the InfoTables passed by
 * ref.
 */
using System.Data.Common;

namespace DalvaFen.SchemaHandler
{
    public interface ISchemaHandler
    {
        string[] ComputeSchema(ref InfoTables infoTables, DbConnection Connection);
    }
}
