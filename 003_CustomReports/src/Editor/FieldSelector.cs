using System.Collections.Generic;
using System.Windows.Forms;
using DalvaFen;
using ManagedReports.DataConnectors;
using ManagedReports.Elements;

namespace CustomReports.Editor
{
	/// <summary>
	/// Picks an element of the library (UID) and one of its label queries (LibUID). The list holds the
	/// elements compatible with the reference query when the database schema is known.
	/// </summary>
	public class FieldSelector : UserControl
	{
		/// <summary>
		/// Library shared by the designer's editors; the designer sets it when it loads one.
		/// </summary>
		public static EMElementLibrary Library;
		public static InfoTables BddSchema;
		public static string DefaultQuery;
		public static bool DefaultNonNumericHide;

		public string RefQuery;

		CheckBox _NonNumericHide = new CheckBox();
		ListBox _Elements = new ListBox();
		ComboBox _Libs = new ComboBox();
		string _UID;
		string _LibUID;

		public FieldSelector()
		{
			_NonNumericHide.Text = "Masquer les éléments non numériques";
			_NonNumericHide.Dock = DockStyle.Top;
			_NonNumericHide.Checked = DefaultNonNumericHide;
			_NonNumericHide.CheckedChanged += (s, e) => ShowLibrary();
			_Libs.Dock = DockStyle.Bottom;
			_Libs.DropDownStyle = ComboBoxStyle.DropDownList;
			_Libs.SelectedIndexChanged += (s, e) => _LibUID = (_Libs.SelectedItem as EMSQLQuery)?.UID;
			_Elements.Dock = DockStyle.Fill;
			_Elements.SelectedIndexChanged += (s, e) => SelectElement(_Elements.SelectedItem as EMElement);
			Controls.Add(_Elements);
			Controls.Add(_Libs);
			Controls.Add(_NonNumericHide);
		}

		public string UID
		{
			get { return _UID; }
			set { _UID = value; SelectElement(Library != null && value != null && value != "" ? Library[value] : null); }
		}

		public string LibUID
		{
			get { return _LibUID; }
			set { _LibUID = value; foreach (EMSQLQuery q in _Libs.Items) if (q.UID == value) _Libs.SelectedItem = q; }
		}

		/// <summary>
		/// Fills the list from the library, keeping the current choice selected.
		/// </summary>
		public void ShowLibrary()
		{
			_Elements.Items.Clear();
			if (Library == null)
				return;
			string query = (RefQuery != null && RefQuery != "") ? RefQuery : DefaultQuery;
			EMElementLibrary library = (BddSchema != null && query != null && query != "") ? Library.GetCompatiblesWith(BddSchema, query) : Library;
			List<EMElement> elements = new List<EMElement>(library);
			elements.Sort(EMElement.ComparisonByName);
			string uid = _UID;
			foreach (EMElement element in elements)
			{
				DataOperation operation = ConnectorDesc.Field.GetDefaultOperationFor(element.Type);
				if (_NonNumericHide.Checked && operation != DataOperation.Sum && operation != DataOperation.Avg && element.UID != uid)
					continue;
				_Elements.Items.Add(element);
				if (element.UID == uid)
					_Elements.SelectedItem = element;
			}
		}

		void SelectElement(EMElement element)
		{
			string libUID = _LibUID;
			_Libs.Items.Clear();
			if (element == null)
				return;
			_UID = element.UID;
			_LibUID = null;
			foreach (EMSQLQuery q in element.SQLGetRowLibs)
				_Libs.Items.Add(q);
			LibUID = libUID;
			if (_Libs.SelectedItem == null)
				_LibUID = null;
		}
	}
}
