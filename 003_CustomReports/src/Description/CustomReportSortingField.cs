/*
 * Sorting field that shows a readable label in the property grid, resolving the field's display
 * name before falling back to the base text.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Globalization;

using ManagedReports.DataConnectors;
using ManagedReports.Expressions;
using ManagedReports.Elements;

using CustomReports.Editor;

namespace CustomReports.Description
{
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CustomReportSortingField>))]
    [Editor(typeof(SortingFieldUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class CustomReportSortingField : ConnectorDesc.SortingField
    {
        public override string ToString()
        {
            // Lookup order: the attached custom element, then the library entry for UID when UID
            // is non-empty and found, otherwise the base ToString. Names are translated with a
            // null culture.
            EMElementLibrary library = FieldSelector.Library;

            // Recherche du nom d'affichage pour le champ
            if (CustomElement != null)
                return ((EMElement)CustomElement).Name.Translate((CultureInfo)null);
            else if (library != null && UID != "" && UID != null && library[UID] != null)
                return library[UID].Name.Translate((CultureInfo)null);
            else
                return base.ToString();
        }
    }
}
