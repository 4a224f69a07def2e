/*
 * Keeps the BStyle objects for a list view and keeps each style's _ListView in step with it.
 * OnInsertComplete gives each style added through Add, AddRange or Insert the collection's current
 * list view, and setting ListView pushes a new one to every style already held. The other members
 * are thin wrappers over the inner list.
 */
using System;
using System.Collections;

namespace Listes
{
	/// <summary>
	/// Description résumée de ListStyle.
	/// </summary>
	public class ListStyle : System.Collections.CollectionBase
	{
		BListView _ListView;
		public BListView ListView
		{
			get { return _ListView; }
			set
			{
				_ListView = value;
				foreach (BStyle st in this)
				{
					st._ListView = _ListView;
				}
			}
		}
		public ListStyle() : base() { }
		public ListStyle(BListView listview) : base()
		{
			_ListView = listview;
		}
		public virtual BStyle this[int index]
		{
			// The as cast returns null for an entry that is not a BStyle.
			get { return List[index] as BStyle; }
		}
		public virtual int Add(BStyle value)
		{
			return List.Add(value);
		}

		public virtual void AddRange(BStyle[] value)
		{
			// Each item goes through List.Add, so each one runs the insert hook.
			for (int i = 0; i < value.Length; i++)
			{
				List.Add(value[i]);
			}
		}

		public virtual int IndexOf(BStyle value)
		{
			return List.IndexOf(value);
		}

		public virtual int IndexOf(BStyle value, int startIndex)
		{
			return InnerList.IndexOf(value, startIndex);
		}

		public virtual int IndexOf(BStyle value, int startIndex, int count)
		{
			return InnerList.IndexOf(value, startIndex, count);
		}

		public virtual System.Collections.ArrayList GetRange(int index, int count)
		{
			return InnerList.GetRange(index, count);
		}
		public virtual void Insert(int index, BStyle value)
		{
			List.Insert(index, value);
		}

		public virtual int LastIndexOf(BStyle value)
		{
			return InnerList.LastIndexOf(value);
		}

		public virtual int LastIndexOf(BStyle value, int startIndex)
		{
			return InnerList.LastIndexOf(value, startIndex);
		}

		public virtual int LastIndexOf(BStyle value, int startIndex, int count)
		{
			return InnerList.LastIndexOf(value, startIndex, count);
		}
		public virtual void Remove(BStyle value)
		{
			List.Remove(value);
		}

		public virtual void RemoveAt(int index)
		{
			List.RemoveAt(index);
		}

		public virtual void SetRange(int index, BStyle[] value)
		{
			// SetRange and the Sort overloads act on InnerList and skip the insert hook, so styles
			// placed by SetRange do not get _ListView assigned.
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

		protected override void OnInsertComplete(int index, Object value)
		{
			((BStyle)value)._ListView = _ListView;
		}
	}
}
