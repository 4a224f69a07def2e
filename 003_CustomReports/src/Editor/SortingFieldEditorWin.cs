/*
 * Lets the user pick a sort field in a selector control, with extra settings shown in a property
 * grid. `ValueField` syncs the field object with the selector: setting it fills the selector and
 * grid, and reading it copies the selector's choice back into the object.
 */
using System;
using System.Windows.Forms;
using CustomReports.Description;

namespace CustomReports.Editor
{
	public partial class SortingFieldEditorWin : Form
	{
		public string RefQuery { get { return fieldSelector1.RefQuery; } set { fieldSelector1.RefQuery = value; } }

        private CustomReportSortingField _ValueField;
        public CustomReportSortingField ValueField
        {
            // No selected UID means no field and returns null. Otherwise the existing object is
            // reused, or a new one is created, and it receives the selector's `UID` and `LibUID`,
            // so settings edited in the grid are kept.
            get
            {
				if (fieldSelector1.UID == "" || fieldSelector1.UID == null)
					return null;

                if (_ValueField == null)
                    this._ValueField = new CustomReportSortingField();

                this._ValueField.UID = fieldSelector1.UID;
                this._ValueField.LibUID = fieldSelector1.LibUID;
                return this._ValueField;
            }
            set
            {
                // Null clears the selector. The grid is only updated for a non-null field, so
                // after null it still shows the previous object.
                this._ValueField = value;
                if (this._ValueField == null)
                {
                    fieldSelector1.UID = "";
                    fieldSelector1.LibUID = "";
                }
                else
                {
                    fieldSelector1.UID = this._ValueField.UID;
                    fieldSelector1.LibUID = this._ValueField.LibUID;
                }
                if (this._ValueField != null)
                    propertyGrid1.SelectedObject = this._ValueField;
            }
        }
        public SortingFieldEditorWin()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The selector's library is shown once the form is displayed, after the value has been
        /// set.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.fieldSelector1.ShowLibrary();
        }

    }
}
