/*
 * Edits arrays of option descriptions in the property grid. The array is turned into a list for
 * the standard collection editor, which offers five option types, and the edited list is turned
 * back into an array.
 */
using System;
using System.Collections.Generic;
using CustomReports.Description;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace CustomReports.Editor
{
	public class CROptionsCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		public CROptionsCollectionEditor(Type type) : base(type){}

		protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
		{
			var form = base.CreateCollectionForm();
			form.Text = "Choix des éléments du bloc";
			return form;
		}

		/// <summary>
		/// The array is copied into a list for the base editor and the edited list comes back as a
		/// new array; null starts empty.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			List<CROptionDescription> lstCRElements = new List<CROptionDescription>();
			if (value != null)
				lstCRElements.AddRange(value as CROptionDescription[]);
			lstCRElements = base.EditValue(context, provider, lstCRElements) as List<CROptionDescription>;
			return lstCRElements.ToArray();
		}
		/// <summary>
		/// New entries can only be one of these five option description types.
		/// </summary>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[]
            {
                typeof(CROptionBoolDescription),
				typeof(CROptionDateDescription),
				typeof(CROptionTextDescription),
				typeof(CROptionFilterDescription),
				typeof(CROptionDatePeriodeDescription)
            };
		}

		protected override bool CanSelectMultipleInstances()
		{
			return false;
		}
	}
}
