/*
 * Design-time support for the property grid. A type converter shows rectangles and margins as text
 * and parses margins back. A collection editor edits arrays of block elements by turning them into
 * a list and back, offering three element types. A modal type editor opens the sorting-field
 * window and returns the field picked there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using CustomReports.Description;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace CustomReports.Editor
{
    /// <summary>
    /// Shows an XRect as text in the property grid, and the report margins (its one user) as
    /// "left; right; top; bottom", which strings are converted back from.
    /// </summary>
    class XRectConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// An `XRect` uses its own `ToString`. Margins are joined with "; ", for example left 10,
        /// right 10, top 15, bottom 15 gives "10; 10; 15; 15". Anything else goes to the base
        /// converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is PdfSharp.Drawing.XRect)
                return value.ToString();
            CRMargins margins = value as CRMargins;
            if (destinationType == typeof(string) && margins != null)
                return string.Join("; ", margins._Left, margins._Right, margins._Top, margins._Bottom);
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }
        /// <summary>
        /// A string splitting on ';' into exactly four parts becomes a `CRMargins` with each part
        /// trimmed. Example: "10;10;15;15" sets Left "10" and Bottom "15". Other input, including
        /// three parts, goes to the base converter. No `XRect` is ever rebuilt from text.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string[] parts = value is string ? ((string)value).Split(';') : null;
            if (parts != null && parts.Length == 4)
                return new CRMargins { Left = parts[0].Trim(), Right = parts[1].Trim(), Top = parts[2].Trim(), Bottom = parts[3].Trim() };
            return base.ConvertFrom(context, culture, value);
        }
    }

    public class CRElementsCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
        public CRElementsCollectionEditor(Type type) : base(type){}

        protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
        {
            var form = base.CreateCollectionForm();
            form.Text = "Choix des éléments du bloc";
            return form;
        }

        /// <summary>
        /// The collection editor works on a `List`, so the array is copied into one, edited, and
        /// returned as a new array. A null value starts from an empty list.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            List<CRElement> lstCRElements = new List<CRElement>();
            if (value != null)
                lstCRElements.AddRange(value as CRElement[]);
            lstCRElements = base.EditValue(context, provider, lstCRElements) as List<CRElement>;
            return lstCRElements.ToArray();
        }
        /// <summary>
        /// Only these three element types can be added from the form.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[]
            {
                typeof(CRItem),
                typeof(CRShape),
                typeof(CRGroup)
            };
        }

        /// <summary>
        /// Returning false lets the collection form's list select one item at a time.
        /// </summary>
        protected override bool CanSelectMultipleInstances()
        {
            return false;
        }
	}

    class SortingFieldUITypeEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Held in a field so other members can close the drop-down.
        /// </summary>
        IWindowsFormsEditorService _editorService = null;

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// The base `UITypeEditor` passes the value through unchanged, so the window opens on the
        /// current field. OK returns the window's field, which is null when no field was picked;
        /// any other result returns the original value.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            SortingFieldEditorWin editor = new SortingFieldEditorWin();
            editor.ValueField = base.EditValue(context, provider, value) as CustomReportSortingField;
            
            if (_editorService.ShowDialog(editor) == System.Windows.Forms.DialogResult.OK)
                return editor.ValueField;
            return base.EditValue(context, provider, value);
        }
        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {
            _editorService.CloseDropDown();
        }
    }
}
