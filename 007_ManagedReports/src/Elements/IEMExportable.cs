/*
 * Contract for writing an object to an XML string and reading one back.
 */
namespace ManagedReports.Elements
{
    public interface IEMExportable
    {
        string ExportToXml();
        IEMExportable ImportFromXml(string Xml);
    }
}
