using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Drawing;
using System.ComponentModel;
using VegaControl;
using Constantes;

namespace Listes
{
	//-----------------------------
	public abstract class ControlSaisie : UserControl
	{
		#region Attribut
		//----------
		public int Ligne;
		/// <summary>
		/// Row and column of the cell being edited; they are public fields, not properties, so
		/// setting them raises nothing.
		/// </summary>
		public int Colonne;
		/// <summary>
		/// Set by the owning collection in OnInsert; it links the control back to its list for
		/// EnsureVisibleColumn.
		/// </summary>
		internal ControlSaisies _ListParent;
		private int _TailleMin=0;
		//--------------
		#endregion

		#region event
		public event System.EventHandler<CancelEventArgs> EvValidating;
		//-----
		#endregion

		public int TailleMin
		{
			get
			{
				return _TailleMin;
			}
			set
			{
				_TailleMin=value;
			}
		}
		
		public abstract Font Font {get;set;}

        public abstract Color BackColor { get; set; }
        public abstract object Donnee {get;set;}
		public virtual string Text
		{
			get
			{
				if(Donnee==null) return "";
				return Donnee.ToString();
			}
		}
		//-----
		public bool Focused
		{
			get
			{
				return this.ContainsFocus;
			}
		}
		public abstract int SelectionStart {get;set;}
		public abstract int SelectionLength {get;set;}
		public abstract int TextLength {get;}
		//------------
		public ControlSaisie()
		{
			// Edit controls start hidden; the list shows one when a cell goes into edit mode.
			this.Visible=false;
			this.DoubleBuffered=true;
		}
		
		/// <summary>
		/// Scrolls the owning list so its selected column is in view; it does nothing when the
		/// control is not attached to a list.
		/// </summary>
		public void EnsureVisibleColumn()
		{
			if(_ListParent!=null && _ListParent._Parent !=null)
			{
				_ListParent._Parent.EnsureVisibleColumn(_ListParent._Parent._ColSelect);
			}
		}
		public virtual bool OnValidating()
		{
			return true;
		}
		/// <summary>
		/// OnValidating gives the default result; subscribers to EvValidating may then override it
		/// through Cancel. Returns true when the value is accepted.
		/// </summary>
		internal bool ControleValidating()
		{
			if(EvValidating!=null)
			{
				CancelEventArgs e=new CancelEventArgs();
				e.Cancel=!OnValidating();
				EvValidating(this,e);
				return !e.Cancel;
			}
			else
				return OnValidating();
		}
		public virtual void SelectEdit(BColumnHeader Column,int Ligne)
		{
		}
		public abstract Rectangle DefBounds(Rectangle rectangle);
		public abstract void SelectAll();
	}
	//======Collection de ControlSaisie====================
	public class ControlSaisies : CollectionBase
	{
		internal BListView _Parent;
		public bool Visible
		{
			get
			{
				foreach(ControlSaisie ctrl in this)
				{
					if(ctrl.Visible) return true;
				}
				return false;
			}
		}
		public void SetVisibleFalse()
		{
		  // Focus is moved to the list before the controls are hidden, so focus is not left on a
		  // hidden control.
		  if(_Parent!=null && _Parent.ContainsFocus) _Parent.Focus();
			foreach(ControlSaisie ctrl in this)
			{
				ctrl.Visible=false;
			}
		}
		//--------------
		public ControlSaisies(BListView Parent)
		{
			_Parent=Parent;
		}
		// Indexer:
		public ControlSaisie this[int index]
		{
			get
			{
				return (ControlSaisie) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		// Methods:

		// Adds a ControlSaisie to the end of the collection:
		public int Add(ControlSaisie value)
		{
			// The list insert runs first, so OnInsert sets _ListParent before the control is
			// placed on the panel.
			Int32 i=List.Add(value);
			value.Visible=false;
			_Parent.bPanel.Controls.Add(value);
			value.BringToFront();
			// The list's context menu is applied recursively so that right-clicking any child of
			// the edit control shows the same menu.
			value.ContextMenu=_Parent.ContextMenu;
			_ContextMenu(value);
			return i;
		}
		private void _ContextMenu(Control Control)
		{
			foreach(Control ctrl in Control.Controls)
			{
				ctrl.ContextMenu=_Parent.ContextMenu;
				_ContextMenu(ctrl);
			}
		}
		// Adds the elements of an array to the end of this ControlSaisies:
		public void Add(ControlSaisie[] value)
		{
			// Unlike Add(ControlSaisie), this does not hide the controls, add them to the panel or
			// set their context menu.
			foreach(ControlSaisie ctrl in value)
				List.Add(ctrl);
		}

		// Returns the index of a ControlSaisie in this ControlSaisies:
		public int IndexOf(ControlSaisie value)
		{
			return(List.IndexOf(value));
		}

		// Inserts a ControlSaisie into this ControlSaisies at a specified index:
		public void Insert(int index, ControlSaisie value)
		{
			value.Visible=false;
			// Added to the list itself rather than to bPanel as Add does, and no context menu is
			// set.
			_Parent.Controls.Add(value);
			value.BringToFront();
			List.Insert(index, value);
		}

		// Removes a ControlSaisie from this ControlSaisies:
		public void Remove(ControlSaisie value)
		{
			_Parent.Controls.Remove(value);
			_Parent.bPanel.Controls.Remove(value);
			List.Remove(value);
		}

		// Returns true if this ControlSaisies contains the specified ControlSaisie:
		public bool Contains(ControlSaisie value)
		{
			return(List.Contains(value));
		}

		// Provides additional behavior when elements are inserted into this ControlSaisies:
		protected override void OnInsert(int index, Object value)
		{
			if (! (value is ControlSaisie))
				throw new ArgumentException("value must be of type ControlSaisie.",
					"value");
			(value as ControlSaisie)._ListParent=this;
		}

		// Provides additional behavior when elements are removed from this ControlSaisies:
		protected override void OnRemove(int index, Object value)
		{
			if (! (value is ControlSaisie))
				throw new ArgumentException("value must be of type ControlSaisie.", 
					"value");
		}
        
		// Provides additional behavior when elements are set in this ControlSaisies:
		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (! (newValue is ControlSaisie))
				throw new ArgumentException("newValue must be of type ControlSaisie.", 
					"newValue");
		}
        
		// Provides additional behavior when elements are validated for this ControlSaisies:
		protected override void OnValidate(Object value)
		{
			if (! (value is ControlSaisie))
				throw new ArgumentException("value must be of type ControlSaisie.");
		}
	}
}
