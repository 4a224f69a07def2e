using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LienSGBDM;

namespace AvControl
{
	/// <summary>
	/// Choice of a CustomReport layout by its uid among the enabled definitions; the empty entry stands for DefaultUID.
	/// </summary>
	public class CustomReportDefParam : UserControl
	{
		readonly ComboBox _Choix = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
		string _SelectedUID = "";

		public CustomReportDefParam()
		{
			Controls.Add(_Choix);
			_Choix.SelectedIndexChanged += (s, e) => { if (_Choix.SelectedItem != null) _SelectedUID = _Choix.SelectedItem.ToString(); };
		}

		public string DefaultUID { get; set; } = "";

		public string SelectedUID
		{
			get { return _SelectedUID == "" ? DefaultUID ?? "" : _SelectedUID; }
			set
			{
				_SelectedUID = value ?? "";
				if (!_Choix.Items.Contains(_SelectedUID))
					_Choix.Items.Add(_SelectedUID);
				_Choix.SelectedItem = _SelectedUID;
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (DesignMode || SGBDM.Replicateur == null)
				return;
			List<string> uids = new List<string>();
			SGBDM.Action(FindForm(), c => c.SQLReader("SELECT uid FROM definitions WHERE quarantaine = 0 AND enabled = 1 AND uid <> '' ORDER BY uid",
				rd => uids.Add(rd.DataReader.GetString(0))),
				t =>
				{
					string choix = _SelectedUID;
					_Choix.Items.Clear();
					_Choix.Items.Add("");
					foreach (string u in uids)
						_Choix.Items.Add(u);
					SelectedUID = choix;
				});
		}
	}
}
