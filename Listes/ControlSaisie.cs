/*
 * Base class for an editing control placed in a BListView row: it starts hidden and
 * double-buffered, records its row and column, and belongs to a ControlSaisies collection that
 * links it back to the list. Subclasses supply the value, font, selection and bounds, and
 * validation runs through ControleValidating.
 */
namespace Listes
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Classe de bas niveau permettent de créer un control de saisie classique qui pourra
	/// etre utilisé dans une ligne de saisie (BListView)
	/// </summary>
	public abstract class ControlSaisie : UserControl
	{
		public abstract Font Font 
		{
			get;
			set;
		}
		
		public abstract Color BackColor
		{
			get;
			set;
		}
		
		public abstract object Donnee 
		{
			get;
			set;
		}

		public abstract int SelectionStart
		{
			get;
			set;
		}
		
		public abstract int SelectionLength
		{
			get;
			set;
		}
		
		public abstract int TextLength
		{
			get;
		}

		public int Ligne=0;

		public int Colonne=0;

		public event System.EventHandler<System.ComponentModel.CancelEventArgs> EvValidating=null;

		internal ControlSaisies _ListParent=null;
		private int _TailleMin=0;
		
		public ControlSaisie()
		{
			Visible=false;
			DoubleBuffered=true;
		}

		public void EnsureVisibleColumn()
		{
			// Does nothing unless the control is in a collection attached to a list, and it
			// scrolls to the list's selected column, not to this control's Colonne.
			if (_ListParent!=null)
				if (_ListParent._Parent!=null)
					_ListParent._Parent.EnsureVisibleColumn(_ListParent._Parent._ColSelect);
		}

		public int TailleMin
		{
			get { return _TailleMin;}
			set 
			{
				_TailleMin=value;
			}
		}

		public abstract void SelectAll();
		
		public virtual string Text
		{
			get
			{
				return Donnee.ToString();
			}
		}

		public bool Focused 
		{
			get 
			{
				return this.ContainsFocus;
			}
		}
		
		public virtual bool OnValidating()
		{
			return true;
		}
		
		/// <summary>
		/// With no EvValidating subscriber the result is OnValidating alone; otherwise Cancel is
		/// preset to its negation and handlers may override it. For example, OnValidating false
		/// gives Cancel true, and a handler that sets Cancel false makes this return true.
		/// </summary>
		internal bool ControleValidating()
		{
			if (EvValidating!=null)
			{
				CancelEventArgs Ev = new CancelEventArgs();
				Ev.Cancel=!OnValidating();
				EvValidating(this, Ev);
				return !Ev.Cancel;
			}
			else
				return OnValidating();
		}
		
		public virtual void SelectEdit(Listes.BColumnHeader Column, int Ligne)
		{
		}
		
		public abstract Rectangle DefBounds(Rectangle rectangle);
	}
}
