/*
 * Contract returning an element label for a data value, with an optional ContexteMetier.
 */
using System;
using static VReport.Configuration.ElementParameter;

namespace ManagedReports.DataConnectors
{
    public interface ILibWrapper
    {
        ElementLib FetchLibelle(Object data, RepGestionBase.ContexteMetier context = null);
    }
}
