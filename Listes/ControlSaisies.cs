namespace Listes
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	
	/// <summary>
	/// Une collection de Liste de saisie
	/// </summary>
	public class ControlSaisies : CollectionBase
	{
		internal BListView _Parent=null;
		
		/// <summary>
		/// Constructeur par defaut
		/// </summary>
		public ControlSaisies(BListView Parent)
		{
			_Parent=Parent;
		}

		public ControlSaisie this[int index]
		{
			get
			{
				return ((ControlSaisie) List[index]);
			}
			set
			{
				List[index] = value;
			}
		}
		
		/// <summary>
		/// Ajoute une liste de saisie
		/// </summary>
		public int Add(ControlSaisie value)
		{
			// Added editors go into bPanel, hidden and on top of the cells, and they inherit the
			// list's context menu.
			int i=0;
			
			i=List.Add(value);
			value.Visible=false;
			_Parent.bPanel.Controls.Add(value);
			value.BringToFront();
			value.ContextMenu=_Parent.ContextMenu;
			_ContextMenu(value);
			return i;
		}
		
		/// <summary>
		/// Walks all nested child controls so right-clicking anywhere inside the editor shows the
		/// list's menu.
		/// </summary>
		void _ContextMenu(Control Control)
		{
			foreach(Control ctrl in Control.Controls)
			{
				ctrl.ContextMenu=_Parent.ContextMenu;
				_ContextMenu(ctrl);
			}
		}
		
		/// <summary>
		/// Ajoute un tableau de controlSaisies
		/// </summary>
		public void Add(ControlSaisie[] value)
		{
			// Unlike the single Add, these editors are only stored in the list. They are not
			// placed in bPanel, hidden, or given the context menu. OnInsert still sets their
			// _ListParent.
			foreach (ControlSaisie Value in value)
				List.Add(Value);
			return;
		}

		/// <summary>
		/// Met à faux tout les control de saisie
		/// </summary>
		public void SetVisibleFalse()
		{
				foreach (ControlSaisie Control in this)
				{
					Control.Visible=false;
				}
		}

		public int IndexOf(ControlSaisie value)
		{
			return List.IndexOf(value);
		}
	    
		/// <summary>
		/// Insert une liste de saisie
		/// </summary>
	    public void Insert(int index, ControlSaisie value)
	    {
			value.Visible=false;
			// Inserted editors go into the list's own Controls, not into bPanel as Add does.
			// Remove takes them from the same collection.
			_Parent.Controls.Add(value);
			value.BringToFront();		    	
	        List.Insert(index, value);
	    }
	    
		/// <summary>
		/// Supprime une liste de saisie
		/// </summary>
	    public void Remove(ControlSaisie value)
	    {	
			_Parent.Controls.Remove(value);
			_Parent.bPanel.Controls.Remove(value);
			List.Remove(value);
	    }
	
		/// <summary>
		/// Test si la liste est contenu dans la collection
		/// </summary>
	    public bool Contains(ControlSaisie value)
	    {
	        return List.Contains(value);
	    }
	    
	    /// <summary>
	    /// Propriété <see cref="CollectionBase.OnInsert"/>
	    /// </summary>
	    protected override void OnInsert(int index, object value)
	    {
	        // Linking back to the collection lets an editor reach the BListView through
	        // _ListParent._Parent.
	        if (value is ControlSaisie)
	            (value as ControlSaisie)._ListParent = this;
	        else
	            throw new ArgumentException("value must be of type ControlSaisie.", "value");
	    }
	 	
	 	/// <summary>
	 	/// Propriété <see cref="CollectionBase.OnRemove"/>
	 	/// </summary>
	    protected override void OnRemove(int index, object value)
	    {
	        if (!(value is ControlSaisie))
	            throw new ArgumentException("value must be of type ControlSaisie.", "value");
	    }
	    
	    /// <summary>
	    /// Propriété <see cref="CollectionBase.OnSet"/>
	    /// </summary>
	    protected override void OnSet(int index, object oldValue, object newValue)
	    {
	        if (!(newValue is ControlSaisie))
	            throw new ArgumentException("newValue must be of type ControlSaisie.", "newValue");
	    }

	    /// <summary>
	    /// Propriété <see cref="CollectionBase.OnValidate"/>
	    /// </summary>
	    protected override void OnValidate(object value)
	    {
	        if (!(value is ControlSaisie))
	            throw new ArgumentException("value must be of type ControlSaisie.");
	    }
	    
		/// <summary>
		/// True as soon as at least one editor is shown. It is false for an empty collection.
		/// </summary>
		public bool Visible
		{
			get
			{
				foreach (ControlSaisie Control in this)
				{
					if (Control.Visible)
						return true;
				}
				return false;
			}
		}
	}
}
