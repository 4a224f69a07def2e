/*
 * Value changes: None (0) or DispatchFromTotal (1).
 */
namespace ManagedReports.DataConnectors
{
    public enum ValueTransformation
    {
        None,
        DispatchFromTotal,
    }
}
