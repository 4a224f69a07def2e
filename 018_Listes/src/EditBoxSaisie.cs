/*
 * Hosts a borderless VTextBox that fills the whole control and forwards the font, color and
 * selection members to it. Setting Donnee writes the value's string form into the box, and each
 * TextChanged stores the box text back into _Donnee and calls EnsureVisibleColumn. After any edit,
 * Donnee therefore holds a string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;

namespace Listes
{
	/// <summary>
	/// Description résumée de EditBoxSaisie.
	/// </summary>
	public class EditBoxSaisie : ControlSaisie
	{
		public override Font Font { get { return _Edit.Font; } set { _Edit.Font = value; } }
		public override Color BackColor { get { return _Edit.BackColor; } set { _Edit.BackColor = value; } }
		/// <summary>
		/// Starts as "" so that reading before any edit never returns null.
		/// </summary>
		protected object _Donnee = "";
		public override object Donnee
		{
			get
			{
				if (_Donnee is string)
					_Edit.Text.Trim();
				return _Donnee;
			}
			set
			{
				_Donnee = value;
				// Whenever TextChanged fires, the handler below replaces _Donnee with the text, so
				// an assigned 42 can read back as "42".
				_Edit.Text = Convert.ToString(value);
			}
		}
		public override int SelectionStart { get { return _Edit.SelectionStart; } set { _Edit.SelectionStart = value; } }
		public override int SelectionLength { get { return _Edit.SelectionLength; } set { _Edit.SelectionLength = value; } }
		public override int TextLength { get { return _Edit.TextLength; } }
		public VTextBox Edit { get { return _Edit; } }
		protected VTextBox _Edit = new VegaControl.VTextBox();
		public EditBoxSaisie()
		{
			// No border and no auto-sizing let ISize stretch the box exactly over the control on
			// every resize.
			_Edit.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_Edit.AutoSize = false;
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();
			Controls.Add(_Edit);
			_Edit.BringToFront();
			_Edit.TextChanged += new System.EventHandler(_Edit_TextChanged);
		}

		private void _Edit_TextChanged(object sender, EventArgs e)
		{
			_Donnee = _Edit.Text;
			EnsureVisibleColumn();
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// EditBoxSaisie
			// 
			this.Name = "EditBoxSaisie";
			this.Resize += new System.EventHandler(this.EditBoxSaisie_Resize);
			this.ResumeLayout(false);

		}
		private void EditBoxSaisie_Resize(object sender, EventArgs e)
		{
			ISize();
		}
		private void ISize()
		{
			_Edit.SetBounds(0, 0, Width, Height);
		}
		public override void SelectAll()
		{
			_Edit.SelectAll();
		}
		/// <summary>
		/// Shrinks the given cell rectangle by 3 in height and moves it down by 2; for example,
		/// (0,10,100,20) becomes (0,12,100,17).
		/// </summary>
		public override Rectangle DefBounds(Rectangle rectangle)
		{
			rectangle.Height -= 3;
			rectangle.Y += 2;
			return rectangle;
		}
	}
}
