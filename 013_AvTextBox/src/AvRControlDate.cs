/*
 * A date entry control that wraps a VTextBox filling its whole area. The date is kept in a
 * DateTime field, where DateTime.MinValue means empty. Writing Donnee converts the value and shows
 * it in short date format, and OnValidating parses the typed text back into that field. Font,
 * colour and selection members forward to the inner box, and each text change raises DataChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Listes;
using VegaControl;
using TemplateObjet;
using TemplateObjet.API;

namespace AvTextBox
{
	public class AvRControlDate : ControlSaisie,VegaControl.IHotModifiableCtrl
	{
		#region Object proprietes
		public override Font Font
		{
			get
			{
				return(_AvDate.Font);
			}
			set
			{
				_AvDate.Font=value;
			}
		}

		public override Color BackColor
		{
			get{return(_AvDate.BackColor);}
			set{_AvDate.BackColor=value;}
		}

		#endregion

		#region Data Access

		[Browsable(true), DefaultValue (0),Category("Données"),Description("Valeur")]
		public DateTime Value
		{
			get{return (_value);}
			set{if (_value!=value)	{_value = value;}}
		}


		/// <summary>
		/// Reads return the stored date, so an empty control yields DateTime.MinValue.
		/// </summary>
		public override object Donnee
		{
			get
			{
				if (_value != DateTime.MinValue)
					return _value;
				else
					return DateTime.MinValue;
			}
			set
			{
				// Any value that Convert.ToDateTime rejects resets the control to empty instead of
				// letting the exception escape.
				try
				{
				    _value = Convert.ToDateTime(value);

					if (_value!=DateTime.MinValue)
						_AvDate.Text = String.Format("{0:d}",_value);
					else
						_AvDate.Text ="";

				}
				catch
				{
					_value =DateTime.MinValue;
					_AvDate.Text ="";
				}
			}
		}

		public override int SelectionStart
		{
			get{return(_AvDate.SelectionStart);}
			set{_AvDate.SelectionStart=value;}
		}

		public override int SelectionLength
		{
			get{return(_AvDate.SelectionLength);}
			set{_AvDate.SelectionLength=value;}
		}

		public override int TextLength
		{
			get{return(_AvDate.TextLength);}
		}
		#endregion

		public event EventHandler DataChanged;

		VTextBox _AvDate;
		DateTime _value = DateTime.MinValue;

		/// <summary>
		/// The inner box is created before InitializeComponent so the Resize handler wired there
		/// has a box to size, and ISize then makes it cover the control.
		/// </summary>
		public AvRControlDate()
		{
			_AvDate=new VTextBox();
			InitializeComponent();
			Controls.Add(_AvDate);
			_AvDate.BringToFront();
			ISize();
			TailleMin = 20;
			
			_AvDate.TextChanged+=new EventHandler(vSaisieNum_TextChanged);
		}

		private void vSaisieNum_TextChanged(object sender, EventArgs e)
		{
			// Keeps the caret's column in view before listeners see the change.
			EnsureVisibleColumn();
			if (DataChanged!=null) DataChanged(this,EventArgs.Empty);
		}
		#region Code généré par le Concepteur de composants
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// EditBoxSaisie
			// 
			this.Name = "EditBoxSaisie";
			this.Resize += new System.EventHandler(this.AvRControlNumerique_Resize);
			this.ResumeLayout(false);
		}
		#endregion

		private void AvRControlNumerique_Resize(object sender, EventArgs e)
		{
			ISize();
		}

		public override void SelectAll()
		{
			_AvDate.SelectAll();
		}

		private void ISize()
		{
			_AvDate.SetBounds(0,0,Width,Height);
		}

		/// <summary>
		/// Makes the given bounds 2 px shorter and 4 px wider, moved 1 px down and 2 px left; for
		/// example (10, 5, 100, 20) becomes (8, 6, 104, 18).
		/// </summary>
		public override Rectangle DefBounds(Rectangle rectangle)
		{
			rectangle.Height-=2;
			rectangle.Y+=1;
			rectangle.X-=2;
			rectangle.Width+=4;
			return (rectangle);
		}

		/// <summary>
		/// Returns false and leaves the typed text untouched when FormatDate.GetDate throws. On
		/// success the text is rewritten in short date form, and an empty box clears the date.
		/// </summary>
		public override bool OnValidating()
		{
			try
			{
				if (_AvDate.Text!="")
				{
					_value=FormatDate.GetDate(_AvDate.Text);
					_AvDate.Text=String.Format("{0:d}",_value);
				}
				else
                {
                    _value = DateTime.MinValue;
                }
			}
			catch
			{
				return (false);
			}
			return (true);
		}
	
		#region IHotModifiableCtrl
		public void SelectToCorrect()
		{
		}

		public void OnDataChanged()
		{
			if (DataChanged!=null)	DataChanged(this,EventArgs.Empty);
		}

		#endregion

	}
}
