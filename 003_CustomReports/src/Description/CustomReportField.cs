/*
 * Report field that shows a readable name in the editor. It prefers its custom element's name,
 * then the name of the library element found by UID, and falls back to the base text.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using CustomReports.Editor;
using LoadResources;
using ManagedReports.DataConnectors;
using static ManagedReports.DataConnectors.ConnectorDesc;
using ManagedReports.Elements;

namespace CustomReports.Description
{
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CustomReportField>))]
    [Editor(typeof(FieldUITypeEditor), typeof(UITypeEditor))]
    public class CustomReportField : Field
    {
        public CustomReportField()
        {

        }
        public CustomReportField(string uid) : base(uid)
        {
        }

        /// <summary>
        /// FieldSelector.Library is read once. The UID lookup runs only when there is a library and
        /// a UID that is not empty, and the found element must not be null.
        /// </summary>
        public override string ToString()
        {
            EMElementLibrary lib = FieldSelector.Library;
            if (this.CustomElement != null)
            {
                return this.CustomElement.Name.Translate();
            }
            else if (lib != null && this.UID != "" && this.UID != null && lib[this.UID] != null)
            {
                return lib[this.UID].Name.Translate();
            }
            return base.ToString();
        }
    }
}
