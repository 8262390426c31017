/*
 * Keeps a typed list of BColumnHeader objects and keeps a BListView's header panel (bPanel) in
 * step with it. Add, Insert, Remove, RemoveAt and Clear go through CollectionBase's List, so they
 * fire OnInsertComplete, OnRemoveComplete and OnClear. When a list view is attached, those hooks
 * add or remove each column's ControlHeader and wire or unwire its events. Methods that work on
 * InnerList (SetRange, Sort, the IndexOf overloads with a start index, LastIndexOf, GetRange) skip
 * those hooks and never touch the panel. When no list view is attached, the list only stores
 * columns.
 */
using System;
using System.Windows.Forms;
using MelnoBex;
using System.Collections;
using TemplateObjet;

namespace Listes
{
    public class ListColumnHeader : System.Collections.CollectionBase
    {
        /// <summary>
        /// When this is null, every hook skips the panel work, so columns added before an owner is
        /// set get no ControlHeader on the panel.
        /// </summary>
        private BListView _ListView = null;

        public BListView ListView
        {
            get
            {
                return _ListView;
            }
            set
            {
                // The field is set first so that every column already in the list gets the new
                // owner; the setter does not add their controls to the panel.
                _ListView = value;
                foreach (BColumnHeader colonne in this)
                {
                    colonne._ListView = _ListView;
                }
            }
        }



        public ListColumnHeader()
        {
            // Constructeur par défaut
        }

        public ListColumnHeader(BListView listParent)
        {
            _ListView = listParent;
        }

        
        public virtual BColumnHeader this[int index]
        {
            get { return (BColumnHeader) List[index]; }
        }


        public virtual int Add(BColumnHeader value)
        {
            return List.Add( value );
        }
        /// <summary>
        /// Each List.Add fires OnInsertComplete, so the panel is suspended around the whole loop
        /// and ActiveColleEntete runs once after all columns are in. A null array throws at
        /// value.Length.
        /// </summary>
        public virtual void AddRange(BColumnHeader[] value) 
        {
            if( _ListView != null ) _ListView.bPanel.SuspendLayout();
            for (int i = 0; (i < value.Length); i = (i + 1)) 
            {                List.Add(value[i]);
            }            if( _ListView != null )
            {
                _ListView.ActiveColleEntete();
                _ListView.bPanel.ResumeLayout();
            }        }

        public virtual int IndexOf(BColumnHeader value)
        {
            return List.IndexOf( value );
        }

        public virtual int IndexOf(BColumnHeader value, int startIndex)
        {
            return InnerList.IndexOf( value, startIndex );
        }

        public virtual int IndexOf(BColumnHeader value, int startIndex, int count )
        {
            return InnerList.IndexOf( value, startIndex, count );
        }

        /// <summary>
        /// ArrayList.GetRange returns a view over the inner list, so changes made through it bypass
        /// the insert and remove hooks.
        /// </summary>
        public virtual ArrayList GetRange(int index, int count)
        {
            return InnerList.GetRange( index, count );
        }

        public virtual void Insert(int index, BColumnHeader value)
        {
            List.Insert( index, value );
        }

        public virtual int LastIndexOf(BColumnHeader value)
        {
            return InnerList.LastIndexOf( value );
        }
        public virtual int LastIndexOf(BColumnHeader value, int startIndex)
        {
            return InnerList.LastIndexOf( value, startIndex );
        }

        public virtual int LastIndexOf(BColumnHeader value, int startIndex, int count )
        {
            return InnerList.LastIndexOf( value, startIndex, count );
        }

        public virtual void Remove(BColumnHeader value)
        {
            List.Remove( value );
        }

        public virtual void RemoveAt(int index)
        {
            List.RemoveAt( index );
        }

        /// <summary>
        /// Replaces items directly in InnerList with no insert or remove hooks, so the header
        /// controls on the panel are neither added nor removed.
        /// </summary>
        public virtual void SetRange(int index, BColumnHeader[] value)
        {
            InnerList.SetRange( index, value );
        }

        /// <summary>
        /// Reorders only the stored columns; the _Index and ControlHeader.Index values given at
        /// insertion are not renumbered.
        /// </summary>
        public virtual void Sort()
        {
            InnerList.Sort();
        }

        public virtual void Sort(System.Collections.IComparer comparer)
        {
            InnerList.Sort( comparer );
        }

        public virtual void Sort(int index, int count, System.Collections.IComparer comparer)
        {
            InnerList.Sort( index, count, comparer );
        }

        /// <summary>
        /// base.Clear runs OnClear before it empties the list, which is why OnClear can still walk
        /// InnerList.
        /// </summary>
        public void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Orders columns by PosIndex, ascending; passing it to Sort(IComparer) puts a column with
        /// PosIndex 0 ahead of one with PosIndex 2. Any item that is not a BColumnHeader throws on
        /// the cast.
        /// </summary>
        public class TrieDansLOdreDAffichage : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                int tmpPosX = ((BColumnHeader) x).PosIndex;
                int tmpPosY = ((BColumnHeader) y).PosIndex;
                return tmpPosX.CompareTo(tmpPosY);
            }
        }

        #region Method
        protected override void OnInsertComplete(int index, object value)
        {
            if( _ListView != null )
            {
                // Layout is suspended only for an insert at slot 0; the matching resume is below.
                if( index == 0 ) _ListView.bPanel.SuspendLayout();
                BColumnHeader col = (BColumnHeader) value;
                // If the control is already on the panel, the wiring is skipped, so the same
                // header is not subscribed twice.
                if( !_ListView.bPanel.Controls.Contains( col.ControlHeader))
                {
                    _ListView._CalTailleHeader();
                    _ListView._CalSubTailleHeader();
                    _ListView._CalTailleLigne();
                    col.ListView = _ListView;
                    // The column gets its insertion index; columns after it keep their old index
                    // values.
                    col._Index = index;
                    col.ControlHeader.HeaderClickColumn += new BListView.PHeaderClickColumn(_ListView.HeaderClick);
                    col.ControlHeader.ChangeColonneDePlace += new BListView.PChangeColonneDePlace(_ListView.ActionChangeColonneDePlace);
                    col.ControlHeader.Cliquable = _ListView._HeaderCliquable;
                    col.ControlHeader.Height = _ListView._TailleHeader;
                    
                    _ListView.bPanel.Controls.Add(col.ControlHeader);
                    col.ControlHeader._Colonne = col;
                    col.ControlHeader.Index = index;

                    // The headers are laid out against the horizontal scroll position; a scroll
                    // value of 40 passes -40.
                    _ListView._CalculPosHeader( -_ListView.bhScrollBar.Value );

                    if( col.ControlHeader.Text != null )
                    {
                        // The tooltip is written only when it differs from the header text.
                        if( _ListView._BToolTip.GetToolTip( col.ControlHeader ) != col.ControlHeader.Text )
                            _ListView._BToolTip.SetToolTip( col.ControlHeader, col.ControlHeader.Text );
                    }

                    // The two fixed header controls follow _TailleHeader and are refreshed only
                    // when their height changes.
                    if( _ListView.benColumnHeader0.Height != _ListView._TailleHeader )
                    {
                        _ListView.benColumnHeader0.Height = _ListView._TailleHeader;
                        _ListView.benColumnHeader0.Refresh();
                    }
                    if( _ListView.benColumnCheck0.Height != _ListView._TailleHeader )
                    {
                        _ListView.benColumnCheck0.Height = _ListView._TailleHeader;
                        _ListView.benColumnCheck0.Refresh();
                    }
                    col._EvColonneEdit += new BListView.PEdit(_ListView._EvColonneEdit);
                }
                // Resumes when the item lands in the first or the last slot, pairing with the
                // suspend at index 0; an insert into the middle of a non-empty list neither
                // suspends nor resumes here.
                if( index == 0 || index == Count - 1 ) _ListView.bPanel.ResumeLayout();
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            if( _ListView != null )
            {
                _ListView.bPanel.SuspendLayout();
                BColumnHeader col = (BColumnHeader) value;
                // The unhooking runs only if the control is still on the panel, but the panel is
                // suspended, invalidated and resumed in every case.
                if( _ListView.bPanel.Controls.Contains( col.ControlHeader ) )
                {
                    col._ListView = null;
                    col.ControlHeader.HeaderClickColumn -= new BListView.PHeaderClickColumn(_ListView.HeaderClick);
                    col.ControlHeader.ChangeColonneDePlace -= new BListView.PChangeColonneDePlace(_ListView.ActionChangeColonneDePlace);
                    col.ControlHeader.AllowDrop = false;
                    _ListView.bPanel.Controls.Remove(col.ControlHeader);
                }
                _ListView.bPanel.Invalidate();
                _ListView.bPanel.ResumeLayout();
                // Unlike on insert, the edit handler is detached even when the control was not
                // found on the panel.
                col._EvColonneEdit -= new BListView.PEdit(_ListView._EvColonneEdit);
            }
        }

        protected override void OnClear()
        {
            if( _ListView != null )
            {
                _ListView.bPanel.SuspendLayout();

                // The controls are copied into an array first, because removing from Controls
                // while enumerating it would break the enumeration.
                Control[] tmpControl = new Control[_ListView.bPanel.Controls.Count];
                int tmpInd = 0;
                Control col;
                
                foreach( Control boucle in _ListView.bPanel.Controls )
                {
                    col = boucle;
                    tmpControl[ tmpInd ] = col;
                    tmpInd++; 
                }

                foreach( Control controle in tmpControl )
                {
                    col = controle;
                    // Only BenColumnHeader controls whose _BoisMort is false are unhooked and
                    // removed; every other control stays on the panel.
                    if( col is BenColumnHeader )
                    {
                        if( !((BenColumnHeader)col)._BoisMort )
                        {
                            ((BenColumnHeader)col).HeaderClickColumn -= new BListView.PHeaderClickColumn(_ListView.HeaderClick);
                            ((BenColumnHeader)col).ChangeColonneDePlace -= new BListView.PChangeColonneDePlace(_ListView.ActionChangeColonneDePlace);
                            ((BenColumnHeader)col).AllowDrop = false;
                            _ListView.bPanel.Controls.Remove(col);
                        }
                    }
                }

                // After the removals, any column whose control is off the panel loses its edit
                // handler; this runs while InnerList still holds the columns.
                foreach( BColumnHeader colonne in InnerList )
                {
                    if( !_ListView.bPanel.Controls.Contains( colonne.ControlHeader ) )
                        colonne._EvColonneEdit -= new BListView.PEdit(_ListView._EvColonneEdit);
                }

                _ListView.bPanel.ResumeLayout();
            }
        }
        #endregion
    }
}
