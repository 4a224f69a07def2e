using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using LoadResources;

namespace VegaControl
{
    /// <summary>
    /// Combo box listing the values of an enumeration, shown by their (translated) Description.
    /// The items and SelectedItem are the enumeration's values.
    /// </summary>
    public class AvComboBoxEnum : VComboBox, IHotModifiableCtrl
    {
        /// <summary>An item shown by a label and standing for a value.</summary>
        public class ComboBoxFormatter
        {
            public readonly object Value;
            public readonly string Label;

            public ComboBoxFormatter(string Label, object Value)
            {
                this.Value = Value;
                this.Label = Label;
            }

            public override string ToString()
            {
                return Label;
            }
        }

        public event EventHandler DataChanged;

        private string _Enumeration = "";
        private Type _TypeEnum;

        /// <summary>Order of the values; No keeps the enumeration's (or the filter's) order.</summary>
        [DefaultValue(TypeTriEnum.No)]
        public TypeTriEnum SortMode { get; set; } = TypeTriEnum.No;

        public AvComboBoxEnum()
        {
            FormattingEnabled = true;
        }

        /// <summary>
        /// Type name of the enumeration ("Namespace.Type, Assembly"); setting it lists all its values.
        /// The type is also looked for by its full name in the loaded assemblies.
        /// </summary>
        [DefaultValue("")]
        public string Enumeration
        {
            get { return _Enumeration; }
            set
            {
                _Enumeration = value ?? "";
                _TypeEnum = FindType(_Enumeration);
                Items.Clear();
                if (_TypeEnum != null)
                    Filter(Enum.GetValues(_TypeEnum));
            }
        }

        private static Type FindType(string name)
        {
            if (name.Trim().Length == 0) return null;
            Type t = null;
            try { t = Type.GetType(name, false); }
            catch (Exception) { }
            if (t == null)
            {
                string fullName = name.Split(',')[0].Trim();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    t = a.GetType(fullName, false);
                    if (t != null) break;
                }
            }
            return t != null && t.IsEnum ? t : null;
        }

        /// <summary>Lists only the given values, in the given order; the selection is kept when it stays listed, else the first value is selected.</summary>
        public void Filter(params object[] values)
        {
            Filter((Array)values);
        }

        public void Filter(Array values)
        {
            object selected = SelectedItem;
            BeginUpdate();
            Items.Clear();
            // Two names of one value (an alias) are listed once.
            foreach (object v in values)
                if (!Items.Contains(v))
                    Items.Add(v);
            EndUpdate();
            if (selected != null && Items.Contains(selected))
                SelectedItem = selected;
            else if (Items.Count > 0)
                SelectedIndex = 0;
        }

        /// <summary>The value selected; a value that is not listed leaves the selection as it is.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                if (value == null || Items.Contains(value))
                    base.SelectedItem = value;
            }
        }

        /// <summary>The Description attribute of an enumeration's value, translated; else its name.</summary>
        private static string Description(object value)
        {
            if (value == null) return "";
            Type t = value.GetType();
            if (t.IsEnum)
            {
                string name = Enum.GetName(t, value);
                if (name != null)
                {
                    FieldInfo fi = t.GetField(name);
                    DescriptionAttribute[] attrs = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attrs.Length > 0) return LoadPack.Translate(attrs[0].Description);
                }
            }
            return value.ToString();
        }

        protected override void OnFormat(ListControlConvertEventArgs e)
        {
            if (e.ListItem != null && e.ListItem.GetType().IsEnum)
                e.Value = Description(e.ListItem);
            base.OnFormat(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            OnDataChanged();
        }

        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        public void SelectToCorrect()
        {
            Focus();
        }
    }

    /// <summary>Combo box over a data source (a map of values).</summary>
    public class AvComboBoxMap : VComboBox
    {
    }
}
