/*
 * Keeps two lists for a BListView. The ArrayList itself holds the rows currently shown, while
 * _ListTree holds every tree item in depth-first order, including rows hidden under closed
 * branches. Tree methods insert into _ListTree and set the level, parent and next-sibling links.
 * They also update the parent's check counters and add the row to the shown list only when every
 * ancestor is open. Flat methods such as Add or Remove touch only the shown rows. After a change,
 * ApresAdd or ApresRemove resizes and repaints the owner's scroll bar; ApresRemove also drops
 * multi-selected rows no longer shown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Listes
{
	/// <summary>
	/// Représente une collection de BListViewItem. Idée reprise sur le comportement de TreeViewliste
	/// </summary>
	public class BListViewItemCollection : System.Collections.ArrayList
	{
		public object Tag;

		/// <summary>
		/// Full tree in depth-first order. ControlTree creates it with the default constructor, so
		/// its own _ListParent is null and its ApresAdd and ApresRemove do nothing.
		/// </summary>
		internal BListViewItemCollection _ListTree;
		public BListViewItemCollection ListTree
		{
            get { return _ListTree; }
		}
		
		internal BListView _ListParent;
        public BListView ListView
        {
            get { return _ListParent; }
            set{
                _ListParent = value;
                // Attaching to a list in immediate mode resynchronises its scroll bar: the maximum
                // becomes Count - 1 with the value clamped, or value and maximum become 0 when
                // empty.
                if(_ListParent != null && _ListParent._ImediateModification)
                {
                    if(this.Count > 0)
                    {
                        _ListParent.bvScrollBar.Maximum = this.Count - 1;                        
                        if (_ListParent.bvScrollBar.Value > _ListParent.bvScrollBar.Maximum) 
                            _ListParent.SetValuebvScrollBar(_ListParent.bvScrollBar.Maximum);
                    }
                   else if (_ListParent.bvScrollBar.Maximum != -1) 
                    {
                        _ListParent.SetValuebvScrollBar(0);
                        _ListParent.bvScrollBar.Maximum = 0;
                    }
                }
            }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual BListViewItem this[int index]
		{
            get { return (BListViewItem)base[index]; }
            set
            {
                // Replacing a row refreshes the scroll bar only when a list is attached.
                base[index] = value;
                if (this._ListParent != null)
                {
                    this.ApresAdd();
                }
            }
		}

		public BListViewItemCollection()
		{
		}

		public BListViewItemCollection(BListView list)
		{
			_ListParent = list;
		}

		public virtual int AddTree(BListViewItem value, BListViewItem parent)
		{
			// Adds as an open branch, so children added later are shown.
			return AddTree(value, parent, true);
		}

		public virtual int AddTree(BListViewItem value, BListViewItem parent, bool open)
		{
			ControlTree();
			int retour = _InternalAddTree(value, parent, open);
			ApresAdd();
			return retour;
		}

		public virtual void AddTreeRange(BListViewItemCollection value, BListViewItem parent)
		{
			ControlTree();
			// Items keep a parent they already have. The open state comes from each item's current
			// level sign, so a new item whose level is still 0 is added closed.
			foreach(BListViewItem mValue in value)
			{
				if(mValue._Node == null)
				{
					_InternalAddTree(mValue, parent, (mValue._Niveau > 0));
				}
				else
				{
					_InternalAddTree(mValue, mValue._Node, (mValue._Niveau > 0));
				}
			}
			ApresAdd();
		}

		/// <summary>
		/// Appends at the end of the tree, so parent must already be in it. The return value is the
		/// index in _ListTree, not among shown rows.
		/// </summary>
		private int _InternalAddTree(BListViewItem value, BListViewItem parent, bool open)
		{
			// Pour faire passer la hauteur de la ligne(/colonne) à la hauteur standar
			if(this._ListParent != null) value.Height = this._ListParent._Tailleligne;
			
			// Gestion de l'arbre
            int retour = this._ListTree.Add(value);
            value._Node = parent;            

			// Gestion des branches de l'arbres
			if(parent != null)
			{
                // The child adds 2 to the parent's total and its own weight to the checked count,
                // then _ControlCheck recomputes the parent's state.
                value._Node._NBChild++;
                value._Node._NBChildTotal += 2;
                if (value.CheckTree == CheckState.Indeterminate)
                {
                    value._Node._NBChildCheck += 1;
                }
                else if (value.CheckTree == CheckState.Checked)
                {
                    value._Node._NBChildCheck += 2;
                }
                value._Node._ControlCheck();

				// open sets the sign of this item's own level; it hides this item's future
				// children, not the item itself.
				if(open)
				{
                    value._Niveau = parent.NiveauAbs + 1;
				}
				else
				{
                    value._Niveau = -(parent.NiveauAbs + 1);
				}
			}
			else
			{
				if(_ListParent != null)
				{
					// Roots sit at level 0 under a tree header, otherwise at level 1.
					if(this._ListParent._EnteteTreeView == true)
					{
						value._Niveau = 0;
					}
					else
					{
						value._Niveau = 1;
					}
				}
				else
				{
					value._Niveau = 1;
				}
			}

			// Gestion du lien Nodesuivant
			if(_ListTree.Count > 1)
			{
				BListViewItem mItemTestNodeSuivant = _ListTree[_ListTree.Count - 2];
				while(mItemTestNodeSuivant != null)
				{
					if(mItemTestNodeSuivant.NiveauAbs == value.NiveauAbs)
					{
                        mItemTestNodeSuivant._NodeSuivant = value;
						break;
					}
					else
					{
                        if (mItemTestNodeSuivant.NiveauAbs < value.NiveauAbs) { break; }

						mItemTestNodeSuivant = mItemTestNodeSuivant.Node;
					}
				}
			}
            // Appending to the shown rows keeps their order because value is also last in tree
            // order. It is shown only if no ancestor is closed.
            if (_ListTree.TreeVisible(value)) base.Add(value);
			value.Parent = this;
            return retour;
		}

        /// <summary>
        /// Inserts a shown row without refreshing the scroll bar; OpenTree calls ApresAdd once
        /// after all its inserts.
        /// </summary>
        internal void _AddInterne(int index, BListViewItem value)
        {
            base.Insert(index, value);
        }

		// Permet de définir si la branche est visible
        internal bool TreeVisible(BListViewItem value)
		{
			// Only ancestors are checked; value's own level sign does not affect its visibility.
			BListViewItem mItem = value._Node;
			while(mItem != null)
			{
                if (mItem._Niveau < 0)
				{
					return false;
				}
                mItem = mItem._Node;
			}
			return true;
		}
		// Permet de définir l'Index du précédant d'un éléments
		public int IndexOfPrecedant(BListViewItem value)
		{
			// Returns the tree index just after value's subtree, where a new last child of value
			// goes. Example: R(1), A(2), A1(3), B(2) at indices 0..3 give 3 for A; the tree count
			// is returned when the subtree runs to the end.
			int i = this.IndexOfTree(value);
			for(i+=1 ; i < this._ListTree.Count ; i++)
			{
                if (this._ListTree[i].NiveauAbs <= value.NiveauAbs)
                {
                    return i;
                }
			}
			return this._ListTree.Count;
		}
		
		// Permet de trouver l'index de l'élément, récursivement
		public int IndexOfTree(BListViewItem value)
		{
            return _ListTree.IndexOf(value);
		}

		// Supprime branchement des éléments
		private void ControlTree()
		{
			if(this._ListTree == null) this._ListTree = new BListViewItemCollection();
		}

		public void RemoveTree(BListViewItem value)
		{
			// An item not in the tree gives -1, which removes nothing but still runs ApresRemove.
			int index = this._ListTree.IndexOf(value);
			this.RemoveTree(index);
		}
		public void RemoveTree(int index)
		{
            if (index >= 0)
            {
                // Reverses the weights the item added to its parent at insert time.
                if (_ListTree[index]._Node != null)
                {
                    _ListTree[index]._Node._NBChildTotal -= 2;
                    _ListTree[index]._Node._NBChild--;

                    if (_ListTree[index].CheckTree == System.Windows.Forms.CheckState.Indeterminate)
                    {
                        _ListTree[index]._Node._NBChildCheck -= 1;
                    }
                    else if (_ListTree[index].CheckTree == System.Windows.Forms.CheckState.Checked)
                    {
                        _ListTree[index]._Node._NBChildCheck -= 2;
                    }
                    _ListTree[index]._Node._ControlCheck();

                    // Gestion du lien Nodesuivant
                    int indexNSuiv = _ListTree.IndexOf(_ListTree[index]._Node) + 1;
                    BListViewItem mItemTestNodeSuivant = _ListTree[indexNSuiv];
                    while (mItemTestNodeSuivant._NodeSuivant != _ListTree[index])
                    {
                        if (mItemTestNodeSuivant._NodeSuivant == null) { break; }
                        mItemTestNodeSuivant = mItemTestNodeSuivant._NodeSuivant;
                    }
                    if (mItemTestNodeSuivant._NodeSuivant == _ListTree[index])
                    {
                        mItemTestNodeSuivant._NodeSuivant = _ListTree[index]._NodeSuivant;
                    }
                }

                int IndexVisible = -1;
                int NbVisible = 0;
                // Shown rows and tree rows are removed separately, each time the item plus the
                // following deeper rows counted by _InernalListe.
                if (TreeVisible(_ListTree[index]))
                {
                    int IndexAutre = IndexOf(_ListTree[index]);
                    IndexVisible = IndexAutre;
                    NbVisible = _InernalListe(this, IndexAutre) - IndexAutre;
                    base.RemoveRange(IndexAutre, NbVisible);
                }
                int NbElements = _InernalListe(_ListTree, index) - index;

                _ListTree.InternalRemoveRange(index, NbElements);

                if (_ListParent != null)
                {
                    if (NbVisible > 0 && _ListParent._Selected >= IndexVisible)
                    {
                        // Example: removing shown rows 4 to 6 moves selection 8 to 5, and moves
                        // selection 5 to max(2, 3) = 3, the row just above the block.
                        _ListParent._Selected = Math.Max(_ListParent._Selected - NbVisible, IndexVisible - 1);
                    }
                }
            }
			ApresRemove();
		}

		/// <summary>
		/// Returns the index just past the subtree rooted at index, or the list count when no shallower
		/// row follows.
		/// </summary>
		private int _InernalListe(BListViewItemCollection list, int index)
		{
			for(int i = index + 1; i < list.Count; i++)
			{
                if (list[i].NiveauAbs <= list[index].NiveauAbs)
                {
                    return i;
                }
			}
			return list.Count;
		}

		public virtual void InsertFinDeBranche(BListViewItem value, BListViewItem parent, bool open)
		{
			// The index is the end of parent's subtree, so value becomes parent's last child.
			int index = this.IndexOfPrecedant(parent);

			this.ControlTree();
			this._InternalInsertTree(value, parent, index, open);
			this.ApresAdd();
		}

		public virtual void InsertRangeFinDeBranche(BListViewItemCollection value, BListViewItem parent, bool open)
		{
			int index = this.IndexOfPrecedant(parent);

			this.ControlTree();
			foreach(BListViewItem mValue in value)
			{
				if(mValue._Node == null)
				{
					this._InternalInsertTree(mValue, parent, index, (mValue._Niveau > 0));
				}
				else
				{
					this._InternalInsertTree(mValue, mValue._Node, index, (mValue._Niveau > 0));
				}
				// Consecutive indices keep the range in its own order after parent's subtree; each
				// item keeps a parent it already has.
				index++;
			}
			this.ApresAdd();
		}

		public virtual void InsertRangeTree(BListViewItemCollection value, BListViewItem parent, int index, bool open)
		{
			int conteurElements = 0;
			this.ControlTree();
			foreach(BListViewItem mValue in value)
			{
				if(mValue._Node== null)
				{
					this._InternalInsertTree(mValue, parent, index + conteurElements, (mValue._Niveau > 0));
				}
				else
				{
					this._InternalInsertTree(mValue, mValue._Node, index + conteurElements, (mValue._Niveau > 0));
				}
				// Items go to consecutive tree indices starting at index.
				conteurElements++;
			}
			this.ApresAdd();
		}

		public virtual void InsertTree(BListViewItem value, BListViewItem parent, int index, bool open)
		{
			this.ControlTree();
            this._InternalInsertTree(value, parent, index, open);
			this.ApresAdd();
		}
		
		private void _InternalInsertTree(BListViewItem value, BListViewItem parent, int index, bool open)
		{
			// An index past the tree count falls back to appending at the end of the tree.
			if(index >= this._ListTree.Count)
			{
				this._InternalAddTree(value, parent, open);
				return;
			}

			// Pour faire passer la hauteur de la ligne(/colonne) à la hauteur standar
			if(this._ListParent != null) value.Height = this._ListParent._Tailleligne;
			
			// Gestion de l'arbre
			this._ListTree.Insert(index, value);

            value._Node = parent;

			// Gestion des branches de l'arbres
			if(parent != null)
			{
                value._Node._NBChild++;
                value._Node._NBChildTotal += 2;
				if(value.CheckTree == CheckState.Indeterminate)
				{
					value._Node._NBChildCheck ++;
				}
				else if(value.CheckTree == CheckState.Checked)
				{
					value._Node._NBChildCheck += 2;
				}
				value._Node._ControlCheck();

				if(open)
				{
                    value._Niveau = parent.NiveauAbs + 1;
				}
				else
				{
                    value._Niveau = -(parent.NiveauAbs + 1);
				}
			}
			else
			{
				if(this._ListParent != null)
				{
					if(this._ListParent._EnteteTreeView == true)
					{
						value._Niveau = 0;
					}
					else
					{
						value._Niveau = 1;
					}
				}
				else
				{
					value._Niveau = 1;
				}
			}
			// Gestion du lien Nodesuivant
			if(this._ListTree.Count > 1 && index > 0)
			{
				BListViewItem mItemTestNodeSuivant = this._ListTree[index - 1];
				while(mItemTestNodeSuivant != null)
				{
					if(mItemTestNodeSuivant.NiveauAbs == value.NiveauAbs)
					{
						// Gestion articulaire
						if(_ListTree.TreeVisible(value))
						{
							for(int i = IndexOf(mItemTestNodeSuivant)+1; i < this.Count; i++)
							{
                                if (this[i].NiveauAbs <= value.NiveauAbs)
								{
									base.Insert(i, value);
									break;
								}
							}
						}
                        value._NodeSuivant = mItemTestNodeSuivant._NodeSuivant;
                        mItemTestNodeSuivant._NodeSuivant = value;
						break;
					}
					else
					{
                        // Reaching a shallower item means value is a first child. The next tree
                        // item becomes its sibling when at the same depth, and none when
                        // shallower; the row is shown right after the parent's row.
                        if (mItemTestNodeSuivant.NiveauAbs < value.NiveauAbs) 
                        {
                            if (value.NiveauAbs == this._ListTree[index + 1].NiveauAbs)
                            {
                                value._NodeSuivant = this._ListTree[index + 1];
                                if (_ListTree.TreeVisible(value)) base.Insert(this.IndexOf(value._Node) + 1, value);
                            }
                            else if (value.NiveauAbs > this._ListTree[index + 1].NiveauAbs)
                            {
                                value._NodeSuivant = null;
                                if (_ListTree.TreeVisible(value)) base.Insert(this.IndexOf(value._Node) + 1, value);
                            }
                            break; 
                        }

						mItemTestNodeSuivant = mItemTestNodeSuivant.Node;
					}
				}
			}
			// Gestion de la visibilité 
			if(_ListTree.TreeVisible(value))
			{
                // A root inserted at tree index 0 has no predecessor to climb from, so it is
                // placed first among shown rows.
                if (value._Node == null && index == 0)
                {
                    base.Insert(0, value);
                }
                // Si l'item inséré est placé à la fin, on fait un Add sinon impossible de trouver l'index
                else if (index == this._ListTree.Count - 1)
                {
                    base.Add(value);
                }
			}
            
			value.Parent = this;

			if(this._ListParent != null)
			{
				// Keeps the selection on the same row. Visible indices are compared here.
				if(this.IndexOf(value) >= 0 && this._ListParent._Selected >= this.IndexOf(value))
				{
					this._ListParent._Selected++;
				}
			}
		}

		#region Méthodes ArrayList redéfinis
		// ArrayList

		public virtual int Add(BListViewItem value)
			// Ajoute un élément aux items
		{
			// Flat add: the row goes only to the shown list, with no level, parent link or tree
			// entry.
			if(this._ListParent != null) value.Height = this._ListParent._Tailleligne;
			int retour = base.Add (value);

			value.Parent = this;
			ApresAdd();
			return retour;
		}

		public virtual void AddRange(System.Collections.ICollection c)
			// Ajoute une pléhade d'éléments dans cet objet
		{
			if(this._ListParent != null)
			{
				// Attached rows also get level 0; without a list they get neither height nor
				// Parent. Every element must be a BListViewItem, or the foreach cast throws.
				foreach(BListViewItem i in c)
				{
					i.Height = this._ListParent._Tailleligne;
					i._Niveau = 0;
					i.Parent = this;
				}
			}
			base.AddRange (c);
			ApresAdd();
		}

		public virtual void Insert(int index, BListViewItem value)
		{
			if(this._ListParent != null) value.Height = this._ListParent._Tailleligne;
			base.Insert (index, value);
			value.Parent = this;
			ApresAdd();
		}
		
		public virtual void InsertRange(int index, System.Collections.ICollection c)
		{
			if(this._ListParent != null)
			{
				foreach(BListViewItem i in c)
				{
					i.Height = this._ListParent._Tailleligne;
					i.Parent = this;
				}
			}
			base.InsertRange(index, c);
			ApresAdd();
		}

		public virtual void Clear()
		{
			// Besides emptying both lists, it resets the list's selection and selected column to
			// -1, cancels an edit and hides edit controls. The multi-selection event fires only if
			// something was selected.
			base.Clear();

            if (this._ListTree != null)
            {
                _ListTree.Clear();
            }

			if(_ListParent != null)
			{
                _ListParent.AnnuleSaisie();

				_ListParent._Selected = -1;
				_ListParent._ColSelect = -1;
                _ListParent._ForceLoadEdit = true;
                _ListParent.ControlSaisies.SetVisibleFalse();
                if (_ListParent._ImediateModification)
                {
                    _ListParent._PremierVisible = 0;
                    _ListParent.bvScrollBar.Maximum = 0;
                    _ListParent.SetValuebvScrollBar(0);
                    _ListParent.bvScrollBar.Invalidate();
                    _ListParent.bPanel.Invalidate();
                    _ListParent.Invalidate();
                }

                if (_ListParent._ListeMultiSelect.Count > 0)
                {
                    _ListParent._ListeMultiSelect.Clear();
                    _ListParent.OnEvMultiSelectChange();
                }
			}

		}

		public void Purge()
		{
			// Unlike Clear, it also empties and drops the tree recursively and detaches the list,
			// without touching selection or scroll bar; AddTree recreates the tree through
			// ControlTree.
			base.Clear();

			if(_ListTree != null) _ListTree.Purge();
			if(_ListParent != null)
			{
                if (_ListParent._ListeMultiSelect.Count > 0)
                {
                    _ListParent._ListeMultiSelect.Clear();
                    _ListParent.OnEvMultiSelectChange();
                }
				_ListParent = null;
			}
			_ListTree = null;
		}

		public virtual void Remove(BListViewItem obj)
		{
			// Flat removals act on shown rows only; the tree and its counters are untouched.
			base.Remove (obj);
			ApresRemove();
		}
		
		public virtual void RemoveAt(int index)
		{
			base.RemoveAt(index);
			ApresRemove();
		}
		
		public virtual void RemoveRange(int index, int count)
		{
			base.RemoveRange (index, count);
            ApresRemove();
		}

        internal void InternalRemoveRange(int index, int count)
        {
            // Same as RemoveRange but not virtual, and used by CloseTree and RemoveTree; an
            // override of RemoveRange does not apply here.
            base.RemoveRange(index, count);
            ApresRemove();
        }
		
		protected internal virtual void ApresAdd()
		{
            if (this._ListParent != null && this._ListParent._ImediateModification)
            {
                // Applies only in immediate mode; the maximum is the last shown row index.
                this._ListParent.bvScrollBar.Maximum = this.Count - 1;
                this._ListParent.bvScrollBar.Invalidate();
                this._ListParent.bPanel.Invalidate();
            }
		}
        		
		protected internal virtual void ApresRemove()
		{
            if (this._ListParent != null)
            {
                bool mHasChanged = false;
                int i = 0;
                // Drops multi-selected rows that are no longer shown, for example after a branch
                // closes. i advances only when the current entry stays, and the change event fires
                // once.
                while (i < _ListParent._ListeMultiSelect.Count)
                {
                    BListViewItem mitem = (BListViewItem)_ListParent._ListeMultiSelect[i];
                    if (this.IndexOf(mitem) == -1)
                    {
                        _ListParent._ListeMultiSelect.Remove(mitem);
                        mHasChanged = true;
                    }
                    else i++;
                }

                if (mHasChanged)
                {
                    _ListParent.OnEvMultiSelectChange();
                }

                if (this._ListParent._ImediateModification)
                {
                    if (this.Count > 0)
                    {
                        this._ListParent.bvScrollBar.Maximum = this.Count - 1;
                        if (this._ListParent.bvScrollBar.Value > this._ListParent.bvScrollBar.Maximum)
                        {
                            this._ListParent.SetValuebvScrollBar(this._ListParent.bvScrollBar.Maximum);
                        }
                    }
                    else if (this._ListParent.bvScrollBar.Maximum != -1)
                    {
                        // An empty list sets value and maximum to 0, unless the maximum is already
                        // -1.
                        this._ListParent.SetValuebvScrollBar(0);
                        this._ListParent.bvScrollBar.Maximum = 0;
                    }
                    this._ListParent.bvScrollBar.Invalidate();
                    this._ListParent.bPanel.Invalidate();
                }
            }
		}
		
		#endregion
        /// <summary>
        /// Retourne l'éléments de s'il pas de fils ou le dernier fils
        /// </summary>
        public BListViewItem ReturnBoutBranche(BListViewItem Item)
        {
            // Returns the last item of Item's subtree in tree order, or Item itself when it has no
            // children. Example: R(1), A(2), A1(3), B(2) give A1 for A and B for B.
            int mIndex = _ListTree.IndexOf(Item);
            int level = Item.NiveauAbs;
            while (mIndex + 1 < _ListTree.Count)
            {
                if (_ListTree[mIndex + 1].NiveauAbs <= level)
                    break;
                mIndex++;
            }
            if (mIndex >= _ListTree.Count - 1) return _ListTree[_ListTree.Count - 1];
            return _ListTree[mIndex];
        }
        #region Méthodes redéfinies ArrayList

        public void Sort(IComparer IComparer)
		{
			// Sorts shown rows and the full tree separately with the same comparer; levels,
			// parents and sibling links stay as they were.
			base.Sort (IComparer);
			if(this._ListTree != null)
			{
				this._ListTree.Sort(IComparer);
			}
		}
		public void Sort()
		{
			base.Sort();
			if(this._ListTree != null)
			{
				this._ListTree.Sort();
			}
		}

		#endregion
	}
}
