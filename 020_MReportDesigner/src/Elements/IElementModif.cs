/*
 * Contract for elements that can be made read-only or bound to a remote revision.
 */
using MReportDesigner.CustomReportEditor;
using System.Windows.Forms;
namespace MReportDesigner.Elements
{    
    public interface IElementModif
    {
        void SetReadOnly();
        void RemotelyHandled(LicenceClient Lic, FileDefRelease RemoteRevision);
    }
}
