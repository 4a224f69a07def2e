/*
 * Abstract base for the sales editors. A borderless VTextBox fills the whole control, and the
 * control's font, colour and text selection are read from and written to that box. Subclasses
 * supply Donnee, validation and Defaut.
 */
using AvTextBox;
using Listes;
using TemplateObjet.ParamsControl;
using System;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;

namespace Ventes
{
	public abstract class EditBoxVte : ControlSaisie, iDefaut
	{
		public EditBoxVte()
		{
			this._Edit.BorderStyle = BorderStyle.None;
			// AutoSize is turned off so that SetBounds in ISize can give the box a height other
			// than the one its font implies.
			this._Edit.AutoSize = false;
			this.InitializeComponent();
			base.Controls.Add(this._Edit);
			this._Edit.BringToFront();
			this._Edit.TextChanged += this._Edit_TextChanged;
			this._Edit.LostFocus += this._Edit_LostFocus;
		}

		public abstract void Defaut();

		private void _Edit_LostFocus(object sender, EventArgs e)
		{
			// Raises this control's own LostFocus when the inner box loses focus, so code watching
			// the wrapper is told.
			this.OnLostFocus(e);
		}

		private void _Edit_TextChanged(object sender, EventArgs e)
		{
			base.EnsureVisibleColumn();
		}

		private void InitializeComponent()
		{
			base.SuspendLayout();
			base.Name = "EditBoxSaisie";
			this.Resize += this.EditBoxSaisie_Resize;
			base.ResumeLayout(false);
		}

		private void EditBoxSaisie_Resize(object sender, EventArgs e)
		{
			this.ISize();
		}

		private void ISize()
		{
			this._Edit.SetBounds(0, 0, base.Width, base.Height);
		}

		public override void SelectAll()
		{
			this._Edit.SelectAll();
		}

		public override Rectangle DefBounds(Rectangle rectangle)
		{
			// Example: a rectangle at Y 10 with height 20 becomes Y 12 with height 17.
			rectangle.Height -= 3;
			rectangle.Y += 2;
			return rectangle;
		}

		public override object Donnee
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public override Font Font
		{
			get
			{
				return this._Edit.Font;
			}
			set
			{
				this._Edit.Font = value;
			}
		}

		public override Color BackColor
		{
			get
			{
				return this._Edit.BackColor;
			}
			set
			{
				this._Edit.BackColor = value;
			}
		}

		public override int SelectionStart
		{
			get
			{
				return this._Edit.SelectionStart;
			}
			set
			{
				this._Edit.SelectionStart = value;
			}
		}

		public override int SelectionLength
		{
			get
			{
				return this._Edit.SelectionLength;
			}
			set
			{
				this._Edit.SelectionLength = value;
			}
		}

		public override int TextLength
		{
			get
			{
				return this._Edit.TextLength;
			}
		}

		protected VTextBox _Edit = new VTextBox();
	}
}
