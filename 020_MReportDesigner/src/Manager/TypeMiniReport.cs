/*
 * Two TypeMiniReport values, Client and Critmod, fixed at 0 and 1.
 */
namespace MReportDesigner.Manager
{
    public enum TypeMiniReport
    {
        Client = 0,
        Critmod = 1
    }
}
