/*
 * Contract for an edition element: its ElementParameter, its template EMElement, and a Compute
 * flag.
 */
using VReport.Configuration;

namespace ManagedReports.Params
{
    public interface EMEditionElement
    {
        ElementParameter GetElement();
        ManagedReports.Elements.EMElement GetTemplateElement();

        bool Compute { get; }
    }
}
