namespace Listes
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using logger;

	/// <summary>
	/// Keeps two lists: this ArrayList holds only the visible rows, and _ListTree holds every row
	/// of the tree in depth-first order. Every tree operation must update both so that they stay in
	/// step.
	/// </summary>
	public class BListViewItemCollection : ArrayList
	{
		internal BListViewItemCollection	_ListTree=null;
		internal BListView					_ListParent=null;

		/// <summary>
		/// List de controle sur lequel nous pointons
		/// </summary>
		public BListViewItemCollection ListTree 
		{
			get {return _ListTree;}
		}
		/// <summary>
		/// ListView parent auquelle est ratachée la collection de BListViewItem
		/// </summary>
		public BListView ListView
		{
			get {return _ListParent;}
			set 
			{
				_ListParent=value;
				if (_ListParent!=null)
					if (_ListParent._ImediateModification)
					{
						if (Count>0)
						{
							_ListParent.bvScrollBar.Maximum=Count-1;
							if (_ListParent.bvScrollBar.Value > _ListParent.bvScrollBar.Maximum)
								_ListParent.bvScrollBar.Value=_ListParent.bvScrollBar.Maximum;
						}
						else
							if (_ListParent.bvScrollBar.Maximum!=-1)
						{
							_ListParent.bvScrollBar.Value=0;
							_ListParent.bvScrollBar.Maximum=0;
						}
					}
			}
		}

		/// <summary>
		/// Récupére ou permet d'attribué un BListViewItem spécifique dans la collection d'item
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public new virtual BListViewItem this[int index] 
		{
			get {
				return (BListViewItem)(base[index]);
			}
			set 
			{
				base[index] = value;
				if (_ListParent!=null)
				{
					ApresAdd();
				}
			}
		}		

		/// <summary>
		/// Création d'un collection de BListViewItem 
		/// </summary>
		public BListViewItemCollection()
		{
		}

		/// <summary>
		/// Creation d'un colection de BListViewItem associé à un BListView simple
		/// </summary>
		/// <param name="list"></param>
		public BListViewItemCollection(BListView list)
		{
			_ListParent=list;
		}
		
		/// <summary>
		/// Ajoute dans l'arbre
		/// </summary>
		/// <param name="value">le BListViewItem a ajouté</param>
		/// <param name="parent">le pere du BListViewItem value</param>
		/// <returns>l'index dans l'arbre</returns>
		public virtual int AddTree(BListViewItem value, BListViewItem parent)
		{
			return AddTree(value, parent, true);
		}
		/// <summary>
		/// Ajoute dans l'arbre
		/// </summary>
		/// <param name="value">le BListViewItem a ajouté</param>
		/// <param name="parent">le pere du BListViewItem value</param>
		/// <param name="open">defini si le node est inialement ouvert(expander off) ou fermé(expander on)</param>
		/// <returns>l'index dans l'arbre</returns>
		public virtual int AddTree(BListViewItem value, BListViewItem parent, bool open)
		{
			ControlTree();
			int i=_InternalAddTree(value, parent, open);
			ApresAdd();
			return i;
		}

		/// <summary>
		/// Ajoute une liste dans l'arbre
		/// </summary>
		/// <param name="value">la collection de BListViewItem a ajouté</param>
		/// <param name="parent">le pere de la collection</param>
		public virtual void AddTreeRange(BListViewItemCollection value, BListViewItem parent)
		{
			ControlTree();
			foreach(BListViewItem li in value)
			{
				// Items that already carry a _Node keep that parent, and only root-less items are
				// attached to parent. A positive _Niveau on an incoming item means it stays open.
				if (li._Node==null)
					_InternalAddTree(li, parent, li._Niveau>0);
				else
					_InternalAddTree(li, li._Node, li._Niveau>0);
			}
			ApresAdd();
		}

		private int _InternalAddTree(BListViewItem value, BListViewItem parent,bool open)
		{
			if (_ListParent!=null)
			{
				value.Height=_ListParent._Tailleligne;
			}

			int i=_ListTree.Add(value);
			value._Node=parent;

			if (parent!=null)
			{
				value._Node._NBChild++;
				// _NBChildTotal counts each child as 2 and _NBChildCheck counts checked as 2 and
				// indeterminate as 1. With two children, one checked and one indeterminate, that
				// gives 3 out of 4, so _ControlCheck can compare against a full score of 4.
				value._Node._NBChildTotal+=2;
				if (value.CheckTree==System.Windows.Forms.CheckState.Indeterminate)
					value._Node._NBChildCheck++;
				else if (value.CheckTree==System.Windows.Forms.CheckState.Checked)
					value._Node._NBChildCheck+=2;

				value._Node._ControlCheck();

				if (open)
				{
					// On ajoute.
					value._Niveau=parent.NiveauAbs+1;
				}
				else
				{
					// A negative level marks a closed node. Its absolute value is still the depth,
					// which is why every comparison uses NiveauAbs. For example, a closed child of
					// a depth-2 parent gets -3.
					value._Niveau=-(parent.NiveauAbs+1);
				}
			}
			else if (_ListParent!=null)
			{
				if (_ListParent._EnteteTreeView) value._Niveau = 0; else value._Niveau=1;
			}
			else value._Niveau=1;
			
			// Chainage avec les autres copains.
			if (_ListTree.Count>1)
			{
				// Walks up from the row just before value to find its previous sibling and link it
				// through _NodeSuivant. The walk stops at the first shallower row, because that
				// row is the parent and there is no earlier sibling.
				BListViewItem ln=_ListTree[_ListTree.Count-2];
				do
				{
					if (ln.NiveauAbs==value.NiveauAbs)
					{
						ln._NodeSuivant=value;
						break;
					}
					if (ln.NiveauAbs < value.NiveauAbs)
					{
						// Pas de fils de même niveau
						break;
					}
					ln=ln._Node;
				}
				while (ln!=null);
			}
			if (_ListTree.TreeVisible(value))
			{
				base.Add(value);
			}
			value.Parent=this;
			return i;
		}

		internal void _AddInterne(int index, BListViewItem value)
		{
			base.Insert(index, value);
		}

		internal bool TreeVisible(BListViewItem value)
		{
			BListViewItem l=value._Node;
			while (l!=null)
			{
				// A row is visible only if no ancestor is closed. Its own sign does not matter,
				// only the signs of the nodes above it.
				if (l._Niveau < 0)
					return false;
				l=l._Node;
			}
			return true;
		}

		/// <summary>
		/// retourne l'index du node le plus proche en amont de value
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int IndexOfPrecedant(BListViewItem value)
		{
			int i=IndexOfTree(value)+1;

			for(;i<_ListTree.Count;i++)
			{
                // Scans past every descendant of value, meaning each row deeper than it. The
                // result is the index just after the end of its branch, or _ListTree.Count if the
                // branch runs to the end of the tree.
                if (_ListTree[i].NiveauAbs <= value.NiveauAbs)
				{
					break;
				}
			}
			return i;
		}

		/// <summary>
		/// Retourne l'index donnée par la variable Value
		/// </summary>
		/// <param name="value">BListViewItem recherché</param>
		/// <returns>index</returns>
		public int IndexOfTree(BListViewItem value)
		{
			return _ListTree.IndexOf(value);
		}

		private void ControlTree()
		{
			if (_ListTree==null) _ListTree=new BListViewItemCollection();
		}

		/// <summary>
		/// Permet de supprimé une node
		/// </summary>
		/// <param name="value"></param>
		public void RemoveTree(BListViewItem value)
		{
			int index=_ListTree.IndexOf(value);
			RemoveTree(index);
		}

		/// <summary>
		/// Permet de supprimé une node
		/// </summary>
		/// <param name="index"></param>
		public void RemoveTree(int index)
		{
			if (index<0)
			{
				ApresRemove();
				return;
			}
			if (_ListTree[index]._Node!=null)
			{
				_ListTree[index]._Node._NBChildTotal-=2;
				_ListTree[index]._Node._NBChild--;

				if (_ListTree[index].CheckTree==System.Windows.Forms.CheckState.Indeterminate)
					_ListTree[index]._Node._NBChildCheck--;
				else if (_ListTree[index].CheckTree==System.Windows.Forms.CheckState.Checked)
					_ListTree[index]._Node._NBChildCheck-=2;

				_ListTree[index]._Node._ControlCheck();


				// The parent's first child directly follows it in the tree, and the sibling chain
				// is walked from there to unlink the removed row. This relies on the row having a
				// parent, so index i exists.
				int i=_ListTree.IndexOf(_ListTree[index]._Node)+1;
				BListViewItem ln=_ListTree[i];
				
				while (ln._NodeSuivant!=_ListTree[index] && ln._NodeSuivant!=null)
					ln=ln._NodeSuivant;

				
				if (ln._NodeSuivant==_ListTree[index])
				{
                    ln._NodeSuivant=_ListTree[index]._NodeSuivant;
				}
			}
			// The visible slice must be removed before the tree slice. _InernalListe measures the
			// branch by levels, and those levels are read from rows that are still present.
			int index2=-1;
			int count2=0;
			if (TreeVisible(_ListTree[index]))
			{
				index2=IndexOf(_ListTree[index]);
				count2=_InernalListe(this, index2)-index2;
				base.RemoveRange(index2, count2);
			}
			// Supprimons toute l'arborescence
			int count=_InernalListe(_ListTree, index)-index;

			_ListTree.InternalRemoveRange(index, count);

			// The selection is shifted by the number of visible rows removed. An index that was
			// selected inside the removed branch is cleared.
			if (_ListParent!=null && index2>=0)
			{
				if (_ListParent._Selected>=index2+count2) _ListParent._Selected-=count2;
				else if (_ListParent._Selected>=index2) _ListParent._Selected=-1;
			}
			ApresRemove();
		}

		private int _InernalListe(BListViewItemCollection list, int index)
		{
			for(int i=index+1;i<list.Count;i++)
			{
				if (list[i].NiveauAbs <= list[index].NiveauAbs)
				{
					return i;
				}
			}
			return list.Count;
		}

		/// <summary>
		/// Insère un BListViewItem à la fin d'un branche
		/// </summary>
		/// <param name="value">le BListViewItem a inséré</param>
		/// <param name="parent">le pere dans lequel insérer</param>
		public virtual void InsertFinDeBranche(BListViewItem value, BListViewItem parent, bool open)
		{
			int i=IndexOfPrecedant(parent);

			ControlTree();
			_InternalInsertTree(value, parent, i, open);
			ApresAdd();
		}

		/// <summary>
		/// Insère la liste à la fin d'un branche
		/// </summary>
		/// <param name="value">la collection de BListViewItem a inséré</param>
		/// <param name="parent">le pere dans lequel insérer</param>
		public virtual void InsertRangeFinDeBranche(BListViewItemCollection value, BListViewItem parent, bool open)
		{
			int i=IndexOfPrecedant(parent);
			ControlTree();
			foreach(BListViewItem li in value)
			{
				if (li._Node==null)
					_InternalInsertTree(li, parent, i, li._Niveau>0);
				else
					_InternalInsertTree(li, li._Node, i, li._Niveau>0);

				i++;
			}
			ApresAdd();
		}

		/// <summary>
		/// Insère la liste à partir d'un index
		/// </summary>
		/// <param name="value">la collection de BListViewItem a inséré</param>
		/// <param name="parent">le pere de la collection</param>
		/// <param name="index">index de début d'insertion</param>
		public virtual void InsertRangeTree(BListViewItemCollection value, BListViewItem parent, int index, bool open)
		{
			int j=0;
			ControlTree();
			foreach(BListViewItem li in value)
			{
				if (li._Node==null)
					_InternalInsertTree(li, parent, index+j, li._Niveau>0);
				else
					_InternalInsertTree(li, li._Node, index+j, li._Niveau>0);

				j++;
			}
			ApresAdd();
		}

		/// <summary>
		/// Insère un élément à un index saisie
		/// </summary>
		/// <param name="value">le BListViewItem a inséré</param>
		/// <param name="parent">le pere dans lequel insérer</param>
		/// <param name="index">index ou insérer</param>
		public virtual void InsertTree(BListViewItem value, BListViewItem parent, int index, bool open)
		{
			ControlTree();
			_InternalInsertTree(value, parent, index, open);
			ApresAdd();
		}

		private void _InternalInsertTree(BListViewItem value, BListViewItem parent, int index, bool open)
		{
			// The index is a tree index. An index past the tree rows falls back to appending at
			// the end of the tree.
			if (index >= _ListTree.Count)
			{
				// Cas ou on ajoute à la fin.
				_InternalAddTree(value, parent, open);
				return;
			}

			if (_ListParent!=null)
			{
				value.Height=_ListParent._Tailleligne;
			}


			_ListTree.Insert(index, value);
			value._Node=parent;

			if (parent!=null)
			{
				value._Node._NBChild++;
				value._Node._NBChildTotal+=2;
				if (value.CheckTree==System.Windows.Forms.CheckState.Indeterminate)
					value._Node._NBChildCheck++;
				else if (value.CheckTree==System.Windows.Forms.CheckState.Checked)
					value._Node._NBChildCheck+=2;

				value._Node._ControlCheck();

				if (open)
				{
					// On ajoute.
					value._Niveau=parent.NiveauAbs+1;
				}
				else
				{
					value._Niveau=-(parent.NiveauAbs+1);
				}
			}
			else if (_ListParent!=null)
			{
				if (_ListParent._EnteteTreeView) value._Niveau = 0; else value._Niveau=1;
			}
			else value._Niveau=1;

			// Chainage avec les autres copains.
			if (_ListTree.Count>1 && index > 0)
			{
				BListViewItem ln=_ListTree[index-1];
				do
				{
					if (ln.NiveauAbs==value.NiveauAbs)
					{
						// C'est des voisins.
						if (_ListTree.TreeVisible(value))
						{
							// Places value in the visible list after the sibling's own subtree,
							// meaning before the first visible row that is not deeper.
							for(int i=IndexOf(ln)+1;i<Count;i++)
							{
								if (this[i].NiveauAbs <= value.NiveauAbs)
								{
									base.Insert(i, value);
									break;
								}
							}
						}
						value._NodeSuivant=ln._NodeSuivant;
						ln._NodeSuivant=value;
						break;
					}
					if (ln.NiveauAbs < value.NiveauAbs)
					{
						// Pas de fils de même niveau
						if (value.NiveauAbs == _ListTree[index+1].NiveauAbs)
						{
							// Cool le premier element copain du paniers.
							value._NodeSuivant=_ListTree[index+1];
							if (_ListTree.TreeVisible(value))
							{
								base.Insert(IndexOf(value._Node)+1, value);
							}
						}
						else if (value.NiveauAbs > _ListTree[index+1].NiveauAbs)
						{
							// apres la fin de se branche on se place en dernier.
							value._NodeSuivant=null;
							if (_ListTree.TreeVisible(value))
							{
								base.Insert(IndexOf(value._Node)+1, value);
							}
						}
						break;
					}
					ln=ln._Node;
				}
				while (ln!=null);
			}
			
			if (_ListTree.TreeVisible(value))
			{
				if (value._Node==null && index==0)
					base.Insert(0, value);
				else if (index==_ListTree.Count-1)
					base.Add(value);
			}
			value.Parent=this;
		
			// The selection is a visible index, so it only moves when value was inserted at or
			// before it in the visible list.
			int index2=IndexOf(value);
			if (_ListParent!=null && index2>=0)
				if (_ListParent._Selected>=index2) _ListParent._Selected++;
		}

		/// <summary>
		/// Ajoute un BListViewItem à la fin de la collection
		/// </summary>
		/// <param name="value">le BListViewItem a inséré</param>
		/// <returns>Index</returns>
		public virtual int Add(BListViewItem value)
		{
			if (_ListParent!=null)
			{
				value.Height=_ListParent._Tailleligne;
				// The flat-list methods refuse to work while a tree column is set, because they
				// would bypass the bookkeeping in _ListTree.
				if (_ListParent.TreeColumn!=null)
				{
					throw new UEG_Exception(16777306);
				}
			}
			int i=base.Add(value);
			value.Parent=this;
			ApresAdd();
			return i;
		}

		/// <summary>
		/// Ajoute une liste à la fin de la collection
		/// </summary>
		/// <param name="c">la collection a inséré</param>
		public virtual void AddRange(System.Collections.ICollection c)
		{
			if (_ListParent!=null)
			{
				if (_ListParent.TreeColumn!=null)
				{
					throw new UEG_Exception(16777306);
				}
				foreach(BListViewItem li in c)
				{
					li.Height=_ListParent._Tailleligne;
					// Rows in a flat range get level 0, so they have no indentation and are never
					// treated as closed.
					li._Niveau=0;
					li.Parent=this;
				}
			}
			base.AddRange(c);
			ApresAdd();
		}

		/// <summary>
		/// Insère un BListViewItem à un index saisie
		/// </summary>
		/// <param name="index">index</param>
		/// <param name="value">le BListViewItem a inséré</param>
		public virtual void Insert(Int32 index, BListViewItem value)
		{
			if (_ListParent!=null)
			{
				if (_ListParent.TreeColumn!=null)
				{
					throw new UEG_Exception(16777306);
				}
				value.Height=_ListParent._Tailleligne;
			}

			base.Insert(index, value);
			value.Parent=this;
			ApresAdd();
		}

		/// <summary>
		/// Insère une liste à un index saisie
		/// </summary>
		/// <param name="index">index</param>
		/// <param name="c">la collection a inséré</param>
		public virtual void InsertRange(Int32 index, ICollection c)
		{
			if (_ListParent!=null)
			{
				if (_ListParent.TreeColumn!=null)
				{
					throw new UEG_Exception(16777306);
				}
				foreach(BListViewItem li in c)
				{
					li.Height=_ListParent._Tailleligne;
					li.Parent=this;
				}
			}

			base.InsertRange(index, c);
			ApresAdd();
		}

		/// <summary>
		/// Supprimé tous les éléments de la collection
		/// </summary>
		public virtual void Clear()
		{
			base.Clear();
			if (_ListTree!=null) _ListTree.Clear();
			if(_ListParent != null)
			{
				// Any open editor is closed first, so that it does not stay bound to a row that no
				// longer exists.
				_ListParent.AnnuleSaisie();	//Perte de focus générale du contrôle (destruction de la zone de saisie, ...)

				_ListParent._Selected=-1;
				_ListParent._ColSelect=-1;
				// Forces the editor to reload, even if the next selected index equals one that was
				// already selected before the clear.
				_ListParent._ForceLoadEdit=true;	//Permet de forcer le rechargement des données de la nouvelle ligne sélectionnée (utile si 1 ligne était déjà sélectionnée et ce cas s'il y a w/clear)

				_ListParent.ControlSaisies.SetVisibleFalse();	//Masquage de t'out les saisies (editeurs autres qu'en cours d'édition)

				if (_ListParent._ImediateModification)
				{
					_ListParent._PremierVisible=0;
					_ListParent.bvScrollBar.Maximum=0;
					_ListParent.bvScrollBar.Value=0;
					_ListParent.bvScrollBar.Invalidate();
					_ListParent.bPanel.Invalidate();
					_ListParent.Invalidate();
				}
				if (_ListParent._ListeMultiSelect.Count>0)
				{
					_ListParent._ListeMultiSelect.Clear();
					_ListParent.OnEvMultiSelectChange();
				}
			}
		}

		/// <summary>
		/// Unlike Clear, this also empties the tree recursively and detaches both the parent
		/// control and the tree. The collection cannot be used for tree operations again until a
		/// tree list is recreated.
		/// </summary>
		public void Purge()
		{
			base.Clear();
			if (_ListTree!=null)
			{
				_ListTree.Purge();
			}
			
			if (_ListParent!=null)
			{
				if (_ListParent._ListeMultiSelect.Count>0)
				{
					_ListParent._ListeMultiSelect.Clear();
					_ListParent.OnEvMultiSelectChange();
				}
			}
			_ListParent=null;
			_ListTree=null;
		}
		/// <summary>
		/// Supprimé un BListViewItem
		/// </summary>
		/// <param name="obj">le BListViewItem a supprimé</param>
		public virtual void Remove(BListViewItem obj)
		{
			if (_ListParent!=null)
			{
				if (_ListParent.TreeColumn!=null)
				{
					throw new UEG_Exception(16777306);
				}
			}
			base.Remove(obj);
			ApresRemove();
		}
		/// <summary>
		/// Supprimé un BListViewItem à un index saisie
		/// </summary>
		/// <param name="index">index</param>
		public virtual void RemoveAt(int index)
		{
			if (_ListParent!=null)
			{
				if (_ListParent.TreeColumn!=null)
				{
					throw new UEG_Exception(16777306);
				}
			}
			base.RemoveAt(index);
			ApresRemove();
		}

		/// <summary>
		/// Supprimé des BListViewItem
		/// </summary>
		/// <param name="index">index de début</param>
		/// <param name="count">nombre de BListViewItem a supprimé</param>
		public virtual void RemoveRange(int index, int count)
		{
			if (_ListParent!=null)
			{
				if (_ListParent.TreeColumn!=null)
				{
					throw new UEG_Exception(16777306);
				}
			}
			base.RemoveRange(index, count);
			ApresRemove();
		}

		internal void InternalRemoveRange(int index, int count)
		{
			base.RemoveRange(index, count);
			ApresRemove();
		}

		internal virtual void ApresAdd()
		{
			if (_ListParent!=null)
			{
				if(_ListParent._ImediateModification)
				{
					_ListParent.bvScrollBar.Maximum=Count-1;
					_ListParent.bvScrollBar.Invalidate();
					_ListParent.bPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Drops multi-selected rows that are no longer visible, raising one change event only if
		/// something was dropped. It then clamps the scrollbar so that Value never exceeds Maximum.
		/// </summary>
		internal virtual void ApresRemove()
		{
			if (_ListParent!=null)
			{
				int i=0;
				bool b=false;
				while (i<_ListParent._ListeMultiSelect.Count)
				{
					BListViewItem li=_ListParent._ListeMultiSelect[i];
					if (this.IndexOf(li)==-1) 
					{
						_ListParent._ListeMultiSelect.Remove(li);
						b=true;
					}
					else
						i++;
				}
				if (b) _ListParent.OnEvMultiSelectChange();
				
				if(_ListParent._ImediateModification)
				{
					// With zero rows, both the scrollbar value and its maximum are reset to 0.
					// Otherwise the maximum is Count-1, so 5 rows give a range of 0 to 4.
					if (Count>0)
					{
						_ListParent.bvScrollBar.Maximum=Count-1;
						if (_ListParent.bvScrollBar.Value > _ListParent.bvScrollBar.Maximum)
							_ListParent.bvScrollBar.Value=_ListParent.bvScrollBar.Maximum;
					}
					else
						if (_ListParent.bvScrollBar.Maximum!=-1)
					{
						_ListParent.bvScrollBar.Value=0;
						_ListParent.bvScrollBar.Maximum=0;
					}
					_ListParent.bvScrollBar.Invalidate();
					_ListParent.bPanel.Invalidate();
				}
			}
			
		}

		/// <summary>
		/// Permet de chercher le premier node qui après se branche
		/// C'est si un node X à des fils. ce fils seront indenté (cond espace) à droite en écartant les fils des frères
		/// </summary>
		/// <param name="Item"></param>
		/// <returns></returns>
		public BListViewItem ReturnBoutBranche(BListViewItem Item)
		{
			int index=_ListTree.IndexOf(Item);
			int niv=Item.NiveauAbs;
			// Scans forward past every row deeper than Item and returns the last row of Item's
			// branch. If the branch runs to the end of the tree, the final row is returned.
			while(index+1 < _ListTree.Count)
			{
				if (_ListTree[index+1].NiveauAbs > Item.NiveauAbs)
				{
					index++;
					niv=_ListTree[index].NiveauAbs;
					continue;
				}
				else
				{
					return _ListTree[index];
				}
			}
			return _ListTree[_ListTree.Count-1];
		}

		/// <summary>
		/// The two lists are sorted separately with the same comparer. The tree order is not
		/// preserved by this, so parent and child adjacency can be lost.
		/// </summary>
		public void Sort(IComparer IComparer)
		{
			// On trie les deux listes.
			base.Sort(IComparer);
			if (_ListTree!=null) _ListTree.Sort(IComparer);
		}

		public void Sort()
		{
			base.Sort();
			if (_ListTree!=null) _ListTree.Sort();
		}
	}
}
