/*
 * Keeps a list view's BColumnHeader objects and mirrors every change on the list view's panel. The
 * inner list holds display order, which Sort can change, and OriginalOrder keeps the order in
 * which headers were added. The insert hook adds each header's control to bPanel, subscribes its
 * click, move and edit events, recomputes sizes and sets its height and tooltip; the remove and
 * clear hooks detach them. AddRange raises multiadd so the per-item hook skips positioning and the
 * height refresh, which then run once at the end. When no list view is attached, the hooks only
 * store headers.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Listes
{
	/// <summary>
	/// Description résumée de ListColumnHeader.
	/// </summary>
	public class ListColumnHeader : System.Collections.CollectionBase
	{
		BListView _ListView;
		public BListView ListView
		{
			get { return _ListView; }
			// Pushes the new list view to every header already held.
			set
			{
				_ListView = value;
				foreach (BColumnHeader ch in this)
				{
					ch._ListView = _ListView;
				}
			}
		}
		public virtual BColumnHeader this[int index]
		{
			get { return (BColumnHeader)List[index]; }
		}
		/// <summary>
		/// Sort reorders only the inner list, so after a sort this list still gives the order in
		/// which headers were added.
		/// </summary>
		public readonly List<BColumnHeader> OriginalOrder = new List<BColumnHeader>();
		public ListColumnHeader() : base() { }

		public ListColumnHeader(BListView listParent)
			: base()
		{
			_ListView = listParent;
		}

		/// <summary>
		/// List.Add triggers OnInsertComplete, which wires the header into the panel.
		/// </summary>
		public virtual int Add(BColumnHeader value)
		{
			OriginalOrder.Add(value);
			return List.Add(value);
		}

		public virtual void AddRange(BColumnHeader[] value)
		{
			// With multiadd set, adding 5 columns makes one positioning pass after the loop
			// instead of five.
			OriginalOrder.AddRange(value);
			if (_ListView != null)
				_ListView.bPanel.SuspendLayout();
			multiadd = true;
			for (int i = 0; i < value.Length; i++)
			{
				List.Add(value[i]);
			}
			multiadd = false;
			if (_ListView != null)
			{
				// The horizontal scroll value is passed as a negative offset; a scroll of 40
				// places the headers starting at -40.
				if (_ListView.Visible)
					_ListView._CalculPosHeader(-_ListView.bhScrollBar.Value);
				if (_ListView.benColumnHeader0.Height != _ListView._TailleHeader)
				{
					_ListView.benColumnHeader0.Height = _ListView._TailleHeader;
					if (_ListView.Visible) _ListView.benColumnHeader0.Invalidate();
				}
				if (_ListView.benColumnCheck0.Height != _ListView._TailleHeader)
				{
					_ListView.benColumnCheck0.Height = _ListView._TailleHeader;
					if (_ListView.Visible) _ListView.benColumnCheck0.Invalidate();
				}
				_ListView.ActiveColleEntete();
				_ListView.bPanel.ResumeLayout();
			}
		}

		public virtual int IndexOf(BColumnHeader value)
		{
			OriginalOrder.IndexOf(value);
			return List.IndexOf(value);
		}

		public virtual int IndexOf(BColumnHeader value, int startIndex)
		{
			OriginalOrder.IndexOf(value, startIndex);
			return InnerList.IndexOf(value, startIndex);
		}

		public virtual int IndexOf(BColumnHeader value, int startIndex, int count)
		{
			OriginalOrder.IndexOf(value, startIndex, count);
			return InnerList.IndexOf(value, startIndex, count);
		}

		public virtual System.Collections.ArrayList GetRange(int index, int count)
		{
			return InnerList.GetRange(index, count);
		}
		public virtual void Insert(int index, BColumnHeader value)
		{
			OriginalOrder.Insert(index, value);
			List.Insert(index, value);
		}

		public virtual int LastIndexOf(BColumnHeader value)
		{
			return InnerList.LastIndexOf(value);
		}

		public virtual int LastIndexOf(BColumnHeader value, int startIndex)
		{
			return InnerList.LastIndexOf(value, startIndex);
		}

		public virtual int LastIndexOf(BColumnHeader value, int startIndex, int count)
		{
			return InnerList.LastIndexOf(value, startIndex, count);
		}
		public virtual void Remove(BColumnHeader value)
		{
			OriginalOrder.Remove(value);
			List.Remove(value);
		}

		public virtual void RemoveAt(int index)
		{
			// The header is first found by its position in the inner list and then removed from
			// OriginalOrder by reference, because the two orders can differ after a sort.
			OriginalOrder.Remove((BColumnHeader)List[index]);
			List.RemoveAt(index);
		}

		public virtual void SetRange(int index, BColumnHeader[] value)
		{
			InnerList.SetRange(index, value);
		}
		public virtual void Sort()
		{
			InnerList.Sort();
		}

		public virtual void Sort(System.Collections.IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		public virtual void Sort(int index, int count, System.Collections.IComparer comparer)
		{
			InnerList.Sort(index, count, comparer);
		}
		private bool multiadd;
		/// <summary>
		/// Orders headers by ascending PosIndex; pass it to Sort(IComparer) to put the inner list
		/// in display order.
		/// </summary>
		public class TrieDansLOdreDAffichage : IComparer
		{
			public int Compare(Object x, Object y)
			{
				int xi = ((BColumnHeader)x).PosIndex, yi = ((BColumnHeader)y).PosIndex;
				return xi.CompareTo(yi);
			}
		}

		/// <summary>
		/// Hides CollectionBase.Clear: it empties OriginalOrder, then base.Clear runs OnClear to
		/// detach the controls.
		/// </summary>
		public void Clear()
		{
			OriginalOrder.Clear();
			base.Clear();
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			if (_ListView != null)
			{
				// Layout is suspended at index 0 and resumed when the insert lands on index 0 or
				// on the last index. An insert in the middle therefore neither suspends nor resumes.
				if (index == 0) _ListView.bPanel.SuspendLayout();
				BColumnHeader ch = (BColumnHeader)value;
				// Skips headers whose control is already on the panel, so their events are not
				// subscribed a second time.
				if (!_ListView.bPanel.Controls.Contains(ch.ControlHeader))
				{
					// Sizes are recomputed before the header height is copied from _TailleHeader.
					_ListView._CalTailleHeader();
					_ListView._CalSubTailleHeader();
					_ListView._CalTailleLigne();
					ch.ListView = _ListView;
					ch._Index = index;
					ch.ControlHeader.HeaderClickColumn += new Listes.BListView.PHeaderClickColumn(_ListView.HeaderClick);
					ch.ControlHeader.ChangeColonneDePlace += new Listes.BListView.PChangeColonneDePlace(_ListView.ActionChangeColonneDePlace);
					ch.ControlHeader.Cliquable = _ListView._HeaderCliquable;
					ch.ControlHeader.Height = _ListView._TailleHeader;
					_ListView.bPanel.Controls.Add(ch.ControlHeader);
					ch.ControlHeader.AllowDrop = true;
					ch.ControlHeader._Colonne = ch;
					ch.ControlHeader.Index = index;
					if (!multiadd)
					{
						if (_ListView.Visible) _ListView._CalculPosHeader(-_ListView.bhScrollBar.Value);
					}
					if (ch.ControlHeader.Text != null)
					{
						// The tooltip is rewritten only when its text differs from the header
						// text.
						if (_ListView._BToolTip.GetToolTip(ch.ControlHeader) != ch.ControlHeader.Text)
							_ListView._BToolTip.SetToolTip(ch.ControlHeader, ch.ControlHeader.Text);
					}
					if (!multiadd)
					{
						if (_ListView.benColumnHeader0.Height != _ListView._TailleHeader)
						{
							_ListView.benColumnHeader0.Height = _ListView._TailleHeader;
							if (_ListView.Visible) _ListView.benColumnHeader0.Invalidate();
						}
						if (_ListView.benColumnCheck0.Height != _ListView._TailleHeader)
						{
							_ListView.benColumnCheck0.Height = _ListView._TailleHeader;
							if (_ListView.Visible) _ListView.benColumnCheck0.Invalidate();
						}
					}
					ch._EvColonneEdit += new Listes.BListView.PEdit(_ListView._EvColonneEdit);
				}
				if (index == 0 || index == Count - 1) _ListView.bPanel.ResumeLayout();
			}
		}
		protected override void OnRemoveComplete(int index, Object value)
		{
			if (_ListView != null)
			{
				// Unsubscribing with new delegate instances works because delegates compare equal
				// by target and method; removing a handler that was never added does nothing.
				_ListView.bPanel.SuspendLayout();
				_ListView._CalTailleLigne();
				BColumnHeader ch = (Listes.BColumnHeader)value;
				if (_ListView.bPanel.Controls.Contains(ch.ControlHeader))
				{
					ch._ListView = null;
					ch.ControlHeader.HeaderClickColumn -= new Listes.BListView.PHeaderClickColumn(_ListView.HeaderClick);
					ch.ControlHeader.ChangeColonneDePlace -= new Listes.BListView.PChangeColonneDePlace(_ListView.ActionChangeColonneDePlace);
					ch.ControlHeader.AllowDrop = false;
					_ListView.bPanel.Controls.Remove(ch.ControlHeader);
				}
				_ListView.bPanel.Invalidate();
				_ListView.bPanel.ResumeLayout();
				ch._EvColonneEdit -= new Listes.BListView.PEdit(_ListView._EvColonneEdit);
			}
		}
		protected override void OnClear()
		{
			if (_ListView != null)
			{
				_ListView.bPanel.SuspendLayout();
				// The controls are copied first because removing them while enumerating
				// bPanel.Controls would change the collection being walked.
				System.Windows.Forms.Control[] col = new System.Windows.Forms.Control[_ListView.bPanel.Controls.Count];
				int i = 0;
				foreach (System.Windows.Forms.Control ctn in _ListView.bPanel.Controls)
				{
					col[i] = ctn;
					i++;
				}
				foreach (System.Windows.Forms.Control ctn in col)
				{
					// Controls that are not headers, and headers flagged _BoisMort, stay on the
					// panel.
					if (ctn is Listes.BenColumnHeader && !((Listes.BenColumnHeader)ctn)._BoisMort)
					{
						((Listes.BenColumnHeader)ctn).HeaderClickColumn -= new Listes.BListView.PHeaderClickColumn(_ListView.HeaderClick);
						((Listes.BenColumnHeader)ctn).ChangeColonneDePlace -= new Listes.BListView.PChangeColonneDePlace(_ListView.ActionChangeColonneDePlace);
						((Listes.BenColumnHeader)ctn).AllowDrop = false;
						_ListView.bPanel.Controls.Remove(ctn);
					}
				}
				_ListView.bPanel.ResumeLayout();
			}
		}

	}
}
