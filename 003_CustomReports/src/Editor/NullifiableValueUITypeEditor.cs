/*
 * Edits an optional property through a two-item drop-down. The first item returns null; the second
 * keeps the current value or, when there is none, creates a new instance of the property's type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CustomReports.Editor
{
	/// <summary>
	/// Drop-down of an optional layout object: "(aucun)" empties the property, the other choice keeps
	/// the object or creates one of the property's type.
	/// </summary>
	public class NullifiableValueUITypeEditor<T> : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// Without the editor service no drop-down can open, so the value comes back unchanged.
			if (editorService == null)
				return value;

			ListBox list = new ListBox();
			list.Items.Add("(aucun)");
			list.Items.Add(value != null ? value.ToString() : "(nouveau)");
			list.SelectedIndex = value != null ? 1 : 0;
			list.Click += (s, e) => editorService.CloseDropDown();
			// Blocks until the drop-down closes, here on a click, and then reads the selected
			// index.
			editorService.DropDownControl(list);

			if (list.SelectedIndex == 0)
				return null;
			if (value != null)
				return value;
			// Falls back to T when the context gives no property type; Activator needs a public
			// parameterless constructor.
			Type type = (context != null && context.PropertyDescriptor != null) ? context.PropertyDescriptor.PropertyType : typeof(T);
			return Activator.CreateInstance(type);
		}
	}
}
