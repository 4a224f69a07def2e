/*
 * Holds one row of a BListView: an array of cell modules, two free tags, a pixel height, and the
 * tree links used when the list shows a hierarchy. An item lives in a BListViewItemCollection
 * (Parent), whose own rows are the shown ones, while its _ListTree holds every item in depth-first
 * order. OpenTree and CloseTree copy rows between the two. The sign of _Niveau records whether the
 * item's branch is open, and its absolute value records the depth. Tree-column check states are
 * aggregated upward: each child adds a weight to its parent's counters, and _ControlCheck turns
 * those counters into the parent's CheckState, which climbs further through the CheckTree setter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TemplateObjet;

namespace Listes
{
	/// <summary>
	/// Représente une les données d'une ligne de BListView avec ses styles d'apparence.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false)]
	public class BListViewItem : System.ComponentModel.Component, IAutoObject, System.ICloneable, System.IComparable
	{
		/// <summary>
		/// Collection whose shown rows contain this item; tree operations reach the full tree
		/// through its _ListTree.
		/// </summary>
		[NonClone()] internal BListViewItemCollection Parent;
        /// <summary>
        /// Parent item in the tree, or null for a root or for a row added without tree methods.
        /// </summary>
        [NonClone()] internal BListViewItem _Node;
        /// <summary>
        /// Next item at the same depth under the same parent, in tree order, linked by the
        /// collection's tree insert methods; null for a last child.
        /// </summary>
        [NonClone()] internal BListViewItem _NodeSuivant;
		public BListViewModule[] data;

		public object Tag;

		public object Tag2;

        /// <summary>
        /// Depth in the tree. It is positive while the item's branch is open and the negated depth
        /// while closed. Roots are 0 when the list's _EnteteTreeView is set, so such roots can
        /// never be closed.
        /// </summary>
        internal int _Niveau;
        /// <summary>
        /// Direct child count. The check weights follow: each child adds 2 to _NBChildTotal, and
        /// adds 2 (checked), 1 (indeterminate) or 0 to _NBChildCheck.
        /// </summary>
        internal int _NBChild;
        internal int _NBChildCheck;
        internal int _NBChildTotal;

        internal int NBChildCheck
        {
            get { return _NBChildCheck; }
            set { _NBChildCheck = value; _ControlCheck(); }
        }

		internal int NBChildTotal
		{
            get { return _NBChildTotal; }
            set { _NBChildTotal = value; _ControlCheck(); }
		}

        /// <summary>
        /// Derives the tree check state from the children's weights. Example: three children give a
        /// total of 6; one checked and one indeterminate give 3, which is neither 0 nor 6, so
        /// Indeterminate. Setting CheckTree passes the change to this item's own parent, so the
        /// recomputation climbs to the root.
        /// </summary>
        internal void _ControlCheck()
        {
            if (_NBChildCheck == 0)
            {
                CheckTree = CheckState.Unchecked;
            }
            else if (_NBChildCheck != _NBChildTotal)
            {
                CheckTree = CheckState.Indeterminate;
            }
            else
            {
                CheckTree = CheckState.Checked;
            }
        }

		/// <summary>
		/// Retourne le BListViewItem parent de ce BListViewItem
		/// </summary>
		public BListViewItem Node
        {
            get { return _Node; }
        }

		/// <summary>
		/// Retourne le this._Niveau de l'arbre dans la liste. Ce nombre peut être négatif si la branche de l'arbre n'est pas étendu
		/// </summary>
		[Description("Retourne le this._Niveau de l'arbre dans la liste. Ce nombre peut être négatif si la branche de l'arbre n'est pas étendu"),
		Category("Comportement"), Browsable(true), DefaultValue(0)]
        public int Niveau
        {
            get { return _Niveau; }
        }

		/// <summary>
		/// Retourne le niveau absolut du this._Niveau
		/// </summary>
		public int NiveauAbs
		{
            get { return Math.Abs(_Niveau); }
		}

        internal int _Height = 20;
		/// <summary>
		/// Retourne ou définit la hauteur (en pixel de) la ligne
		/// </summary>
		[Description("Retourne ou définit la hauteur (en pixel de) la ligne"),
		Category("Comportement"), Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Height
		{
			get 
			{
				// While the list edits a cell (SaisieBox) of an editable column in this selected
				// row, the row grows to at least that column's edit-control minimum height.
				if(Parent != null && Parent._ListParent != null && Parent._ListParent.SaisieBox &&
					Parent._ListParent._ColSelect >= 0 && Parent._ListParent._ColSelect < Parent._ListParent._Columns.Count &&
					Parent._ListParent._Columns[Parent._ListParent._ColSelect].GetColonneEdit(Parent._ListParent.Selected) &&
					Parent.IndexOf(this) == Parent._ListParent.Selected)
				{
					int Taille = Parent._ListParent.ControlSaisies[Parent._ListParent._Columns[Parent._ListParent._ColSelect]._TypeSaisie].TailleMin;
					if(Taille > this._Height) return Taille;
				}
				return this._Height; 
			}
			set { this._Height = value; }
        }

		/// <summary>
		/// Retourne ou définit une description de toutes les cases de la ligne enregistrable par l'éditeur
		/// </summary>
		[Description("Retourne ou définit une description de toutes les cases de la ligne enregistrable par l'éditeur"),
		Category("Comportement"), Browsable(true)]
		public string Data
		{
			get
			{
				string retour = "";
				// Serialises cells as text§appearance joined by '|'. For example, cells "a" (3)
				// and "b" (0) give "a§3|b§0". Texts are trimmed, and a null data array gives an
				// empty string.
				if(data != null)
				{
					for(int i = 0; i < data.Length ; i++)
					{
						if(i == data.Length - 1)
						{
							retour += data[i].Text.Trim()+"§"+data[i].Apparence.ToString();
						}
						else
						{
							retour += data[i].Text.Trim()+"§"+data[i].Apparence.ToString()+"|";
						}
					}
				}
				return retour;
			}
			set
			{
				// Rebuilds data with one cell per '|' piece, so an empty string yields one cell
				// with empty text. A piece without § keeps the default appearance, and a
				// non-numeric appearance makes Convert.ToInt32 throw.
				string[] test = value.Split("|".ToCharArray());
				data = new BListViewModule[test.Length];
				for(int i = 0; i < test.Length; i++)
				{
					string[] test2 = test[i].Split("§".ToCharArray());
					data[i].Text = test2[0].Trim();
					if(test2.Length >= 2)
					{
						data[i].Apparence = Convert.ToInt32(test2[1]);
					}
				}
			}
		}

		// Constructeurs
		public BListViewItem()
		{
		}

		public BListViewItem(System.String donnee)
		{
			this.data = new BListViewModule[1];
			this.data[0].Text = donnee;
		}

		public BListViewItem(System.String[] donnee)
		{
			this.data = new BListViewModule[donnee.Length];
			for(int i = 0;i < donnee.Length; i++)
			{
				this.data[i].Text = donnee[i];
			}
		}

		/// <summary>
		/// Stores the value in the cell's donnee rather than its Text; a string argument picks the
		/// string overload instead.
		/// </summary>
		public BListViewItem(object donnee)
		{
			this.data = new BListViewModule[1];
			this.data[0].donnee = donnee;
		}

		public BListViewItem(params object[] donnee)
		{
			this.data = new BListViewModule[donnee.Length];
			for(int i = 0;i < donnee.Length; i++)
			{
				this.data[i].donnee = donnee[i];
			}
		}
		public BListViewItem(BListViewModule donnee)
		{
			this.data = new BListViewModule[1];
			this.data[0] = donnee;
		}

		public BListViewItem(params BListViewModule[] donnee)
		{
			// Keeps the caller's array itself as data, so later changes to that array show in the
			// row.
			this.data = donnee;
		}
		public BListViewItem(int NbColonnes)
		{
			this.data = new BListViewModule[NbColonnes];
		}

		// Méthodes pour affichées/Cachées les sous-items
		public void OpenTree()
		{
            // Marks the branch open, then copies descendants from the full tree back into the
            // shown rows right after this one. mSaveDiff holds the depth of the nearest closed
            // descendant, so its hidden subtree is skipped until a row of that depth returns.
            // Example from depth 1 with A(2), A1(3), closed B(-2), B1(3), C(2): A, A1 and B are
            // added and mSaveDiff becomes 2. B1 is skipped, then C resets mSaveDiff and is added.
            this._Niveau = this.NiveauAbs;
			int mIndex = Parent.IndexOf(this);
            int mIndexTree = Parent._ListTree.IndexOf(this);
            if (mIndexTree + 1 < Parent._ListTree.Count)
            {
                int i = 1;
                int compteur = 0;
                int mSaveDiff = 2000000000;
                while (Parent._ListTree[mIndexTree + i].NiveauAbs > this.NiveauAbs)
                {
                    if (Parent._ListTree[mIndexTree + i].NiveauAbs == mSaveDiff)
                    {
                        mSaveDiff = 2000000000;
                    }

                    if (Parent._ListTree[mIndexTree + i].NiveauAbs < mSaveDiff)
                    {
                        compteur++;
                        Parent._AddInterne(mIndex + compteur, Parent._ListTree[mIndexTree + i]);
                        if (Parent._ListTree[mIndexTree + i]._Niveau < 0)
                        {
                            mSaveDiff = Parent._ListTree[mIndexTree + i].NiveauAbs;
                        }
                    }
                    i++;
                    if ((mIndexTree + i) >= Parent._ListTree.Count)
                        break;
                }

                // _AddInterne skips the scroll-bar update, so it is done once here. A selection
                // below this row moves down by the number of rows inserted.
                Parent.ApresAdd();
				if(Parent._ListParent != null)
				{
					if(mIndex < Parent._ListParent._Selected )
					{
						Parent._ListParent._Selected += compteur;
					}
				}
			}			
		}

		public void CloseTree()
		{
            // Marks the branch closed, then removes the following shown rows that are deeper than
            // this one, i.e. its whole shown subtree.
            this._Niveau = -this.NiveauAbs;
            int mIndex = Parent.IndexOf(this);
            if (mIndex + 1 < Parent.Count)
            {
                int x = 0;
                while (Parent[mIndex + x + 1].NiveauAbs > this.NiveauAbs)
                {
                    x++;
                    if (mIndex + x + 1 >= Parent.Count)
                        break;
                }
                
                Parent.InternalRemoveRange(mIndex + 1, x);
				// A selection below the removed rows moves up by x; a selection inside them moves
				// to this row through the Selected property.
				if(Parent._ListParent != null )
				{
					if(Parent._ListParent._Selected > mIndex + x )
					{
						Parent._ListParent._Selected -= x;
					}
					else if(Parent._ListParent._Selected > mIndex && Parent._ListParent._Selected <= mIndex + x)
					{
						Parent._ListParent.Selected = mIndex;
					}
				}
            }
		}

		/// <summary>
		/// Inverse l'état de la branche (ouvert/fermé) d'un item-Tree
		/// </summary>
		public void InverseTree()
		{
            // Level 0 roots have no sign to flip, so they are neither opened nor closed.
            if (this._Niveau > 0)
            {
                this.CloseTree();
            }
            else
            {
                if (this._Niveau < 0)
                {
                    this.OpenTree();
                }
            }
		}

        /// <summary>
        /// Write-only. For an item with children it sets every leaf of its subtree to value, and
        /// the counters then rebuild the inner states upward; a leaf just sets itself. Nothing
        /// happens without a tree column.
        /// </summary>
        public CheckState ForceCheckTree
        {
            set
            {
                if (this.Parent != null && this.Parent._ListParent != null && this.Parent._ListParent._TreeColumn != null)
                {
                    if (this._NBChild > 0)
                    {
                        int mIndexTree = Parent._ListTree.IndexOf(this);
                        if (mIndexTree + 1 < Parent._ListTree.Count)
                        {
                            for (int i = mIndexTree + 1; i < Parent._ListTree.Count; i++)
                            {
                                if (Parent._ListTree[i].NiveauAbs <= this.NiveauAbs) { break; }

                                if (Parent._ListTree[i]._NBChild == 0)
                                {
                                    Parent._ListTree[i].CheckTree = value;
                                }
                            }
                        }
                    }
                    else
                    {
                        CheckTree = value;
                    }
                }
            }
        }
		/// <summary>
		/// Permet de tester si l'auteur à cocher ou non la case à cocher de la ligne
		/// </summary>
		public CheckState CheckTree
		{
			get
			{
				CheckState retour = CheckState.Unchecked;
                // Reads the tree column's cell; without a collection, list or tree column the row
                // reports Unchecked.
                if (this.Parent != null && this.Parent._ListParent != null && this.Parent._ListParent._TreeColumn != null)
				{
                    retour = this.data[this.Parent._ListParent._TreeColumn.Index].Check;
				}
				return retour;
			}
			set
			{
                if (this.Parent != null && this.Parent._ListParent != null)
				{
                    if (this.Parent._ListParent._TreeColumn != null)
					{
                        int mIndex = this.Parent._ListParent._TreeColumn.Index;
						CheckState mChek = CheckState.Unchecked;
						// The stored state is the tree-column cell's Tag; anything other than a
						// CheckState counts as Unchecked.
						if(data[mIndex].Tag is CheckState)
						{
							mChek = (CheckState)data[mIndex].Tag;
						}
						
						if(mChek != value)
						{

							// diff is the change of this item's weight in its parent's count
							// (Checked 2, Indeterminate 1, Unchecked 0). Example: Indeterminate to
							// Checked gives -1 + 2 = 1.
							int diff = 0;
							// Traitement sur le noeud de l'item
							switch (mChek)
							{
								case CheckState.Checked:
									diff += -2;
									break;
								case CheckState.Indeterminate:
									diff += -1;
									break;
							}

							switch (value)
							{
								case CheckState.Checked:
									diff += 2;
									break;
								case CheckState.Indeterminate:
									diff += 1;
									break;
							}
						
							data[mIndex].Tag = value;

							if(this.Node != null)
							{
                                // The NBChildCheck setter reruns _ControlCheck on the parent,
                                // which can change its state and climb further.
                                this.Node.NBChildCheck += diff;
							}
						}
					}

                    // Raised whenever the row has a collection and list, even when the state did
                    // not change or there is no tree column.
                    this.Parent._ListParent.OnCheckStateChange(this);
				}
			}
		}

		#region IAutoObject Membres
        public object Clone(System.Collections.Hashtable Analyse)
        {
            return AutoObject.StaticClone(Analyse, this);
        }

        public int CompareTo(System.Collections.Hashtable Analyse, object obj)
        {
            return AutoObject.StaticCompareTo(this, obj);
        }

		#endregion
		#region ICloneable Membres

		/// <summary>
		/// Each top-level Clone or CompareTo passes a new Hashtable to the AutoObject helpers.
		/// </summary>
		public object Clone()
		{
            Hashtable Analyse = new Hashtable();
            return this.Clone(Analyse);
		}

		#endregion
		#region IComparable Membres
	
		public int CompareTo(object obj)
		{
            Hashtable Analyse = new Hashtable();
            return this.CompareTo(Analyse,obj);
		}

		#endregion
	}
}
