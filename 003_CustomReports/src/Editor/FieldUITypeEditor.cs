/*
 * Edits a BasicField property through a modal window built around a FieldSelector. The selector
 * opens on the field's current element and label query. On OK the chosen UID and LibUID are
 * written into the field, which is created when the property was empty. Cancel returns the old
 * value unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using static ManagedReports.DataConnectors.ConnectorDesc;

namespace CustomReports.Editor
{
	/// <summary>
	/// Chooses the element (and label query) of a field property in a window holding a FieldSelector.
	/// An empty choice empties the property.
	/// </summary>
	public class FieldUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			BasicField field = value as BasicField;

			Form form = new Form();
			form.Text = "Editeur de champ";
			form.ShowIcon = false;
			form.Size = new System.Drawing.Size(500, 500);
			FieldSelector selector = new FieldSelector();
			selector.Dock = DockStyle.Fill;
			Button validate = new Button();
			validate.Text = "Valider";
			validate.Dock = DockStyle.Bottom;
			validate.DialogResult = DialogResult.OK;
			form.Controls.Add(selector);
			form.Controls.Add(validate);
			form.AcceptButton = validate;
			if (field != null)
			{
				// UID must be set before LibUID: setting UID fills the list of label queries, and
				// LibUID can only select a query already in that list.
				selector.UID = field.UID;
				selector.LibUID = field.LibUID;
			}
			// Fills the element list last, so the element chosen above shows as selected.
			selector.ShowLibrary();

			// Any result other than OK, closing the window for example, leaves the property
			// unchanged.
			if (editorService.ShowDialog(form) != DialogResult.OK)
				return value;
			if (selector.UID == null || selector.UID == "")
				return null;
			if (field == null)
				field = (BasicField)Activator.CreateInstance(context.PropertyDescriptor.PropertyType);
			field.UID = selector.UID;
			field.LibUID = selector.LibUID;
			return field;
		}
	}
}
