/*
 * Moves rows by drag and drop from one BListView (ListFrom) to another (ListTo) and reports each
 * accepted drop through ListDragDropDone. Setting either list unhooks the handlers from both
 * current lists, stores the new one, then hooks both again. Both lists get DragDrop and
 * ListViewPainted, and only ListTo also gets DragEnter, DragLeave and DragOver. During a drag, the
 * thumbnail from the ListDragObject and the last pointer position are shared between handlers, so
 * that every repaint draws the thumbnail under the pointer. Any drop or leave clears the thumbnail
 * and the drop-before markers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace Listes.DragDroppers
{
    public class ListDragDropper2 : Component
    {
        // state
        public class ListDragDropDoneEventArgs
        {
            public BListViewItem[] DroppedItems = null;
            public BListViewItem DroppedOnItem = null;
        }

        public delegate void ListDragDropDoneEventHandler(ListDragDropper2 Source, ListDragDropDoneEventArgs Args);

        [Category("Comportement")]
        [Browsable(true)]
        [Description("Se déclenche après traitement d'un drag and drop réussi !")]
        public event ListDragDropDoneEventHandler ListDragDropDone = null;

        private BListView _listFrom = null;
        [Browsable(true)]
        [Description("Liste d'où le drag&drop démarre")]
        [Category("Comportement")]
        public BListView ListFrom
        {
            get { return _listFrom; }
            // Clearing first matters: without it, the old list would keep firing into this
            // component, and the other list would be hooked twice on the next InitListView.
            set
            {
                ClearListView();
                _listFrom = value; InitListView();
            }
        }

        private BListView _listTo = null;
        [Category("Comportement")]
        [Browsable(true)]
        [Description("Liste où accepter le drag&drop")]
        public BListView ListTo
        {
            get { return _listTo; }
            set
            { ClearListView(); _listTo = value; InitListView(); }
        }

        /// <summary>
        /// Last pointer position from DragOver, in screen coordinates as DragEventArgs gives them;
        /// each painting list converts it to its own client coordinates.
        /// </summary>
        private System.Drawing.Point _OldDrag = new Point();
        /// <summary>
        /// Non-null only while an accepted drag is in progress; ListViewPainted draws it only in
        /// that case.
        /// </summary>
        private System.Drawing.Bitmap _Thumbnail = null;

        public ListDragDropper2()
        {
        }

        /// <summary>
        /// Unsubscribing with new delegate instances works because delegates with the same target
        /// and method compare equal.
        /// </summary>
        private void ClearListView()
        {
            if (_listFrom != null)
            {
                this._listFrom._HandleDragAndDrop = false;
                this._listFrom.DragDrop -= new System.Windows.Forms.DragEventHandler(this._parentList_DragDrop);
                this._listFrom.ListViewPainted -= new System.Windows.Forms.PaintEventHandler(this._parentList_ListViewPainted);
            }

            if (_listTo != null)
            {
                this._listTo._HandleDragAndDrop = false;
                this._listTo.DragDrop -= new System.Windows.Forms.DragEventHandler(this._parentList_DragDrop);
                this._listTo.DragEnter -= new System.Windows.Forms.DragEventHandler(this._parentList_DragEnter);
                this._listTo.DragLeave -= new System.EventHandler(this._parentList_DragLeave);
                this._listTo.DragOver -= new System.Windows.Forms.DragEventHandler(this._parentList_DragOver);
                this._listTo.ListViewPainted -= new System.Windows.Forms.PaintEventHandler(this._parentList_ListViewPainted);
            }
        }

        private void InitListView()
        {
            if (_listFrom != null)
            {
                this._listFrom._HandleDragAndDrop = true;
                this._listFrom.DragDrop += new System.Windows.Forms.DragEventHandler(this._parentList_DragDrop);
                this._listFrom.ListViewPainted += new System.Windows.Forms.PaintEventHandler(this._parentList_ListViewPainted);
            }

            if (_listTo != null)
            {
                this._listTo._HandleDragAndDrop = true;
                this._listTo.DragDrop += new System.Windows.Forms.DragEventHandler(this._parentList_DragDrop);
                this._listTo.DragEnter += new System.Windows.Forms.DragEventHandler(this._parentList_DragEnter);
                this._listTo.DragLeave += new System.EventHandler(this._parentList_DragLeave);
                this._listTo.DragOver += new System.Windows.Forms.DragEventHandler(this._parentList_DragOver);
                this._listTo.ListViewPainted += new System.Windows.Forms.PaintEventHandler(this._parentList_ListViewPainted);
            }
        }

        private void _parentList_ListViewPainted(object sender, PaintEventArgs e)
        {
            if (_Thumbnail != null)
            {
                e.Graphics.CompositingMode = CompositingMode.SourceOver;
                System.Drawing.Point ColorParent = (sender as BListView).PointToClient(this._OldDrag);
                e.Graphics.DrawImage(this._Thumbnail, ColorParent.X, ColorParent.Y);
            }
            // _listTo, when set, is refreshed whenever another list paints.
            if ((this._listTo != null) && (sender != this._listTo))
                this._listTo.Invalidate();
        }

        /// <summary>
        /// Sets e.Effect to Move only for a ListDragObject whose first row belongs to ListFrom, and
        /// keeps its thumbnail; anything else gets None. Derived classes may widen or narrow this
        /// test.
        /// </summary>
        public virtual void IsDragDropDataHandled(DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent(typeof(ListDragObject)))
            {
                ListDragObject dragRowsObj = e.Data.GetData(typeof(ListDragObject)) as ListDragObject;
                // Checking the owner of the first row rejects drags that start in any other list,
                // even when ListTo would accept them.
                if ((dragRowsObj.FirstItem == null) || (dragRowsObj.FirstItem.Parent._ListParent != this._listFrom))
                    return;
                e.Effect = DragDropEffects.Move;
                this._Thumbnail = dragRowsObj.Thumbnail;
            }
        }

        /// <summary>
        /// Returns the rows to report, or null when nothing should happen; derived classes may
        /// override it to filter the rows.
        /// </summary>
        public virtual BListViewItem[] ConfirmDrop(DragEventArgs e)
        {
            if (_listTo == null)
            {
                e.Effect = DragDropEffects.None;
                return null;
            }
            if (e.Data.GetDataPresent(typeof(ListDragObject)))
            {
                ListDragObject dragRowsObj = e.Data.GetData(typeof(ListDragObject)) as ListDragObject;
                // A drop back into ListFrom in front of the first dragged row would leave the
                // order as it is, so it returns null and no event is raised.
                if ((dragRowsObj.FirstItem == null) || ((dragRowsObj.FirstItem.Parent._ListParent == this._listFrom) && (this._listFrom._DropBeforeItem == dragRowsObj.FirstItem)))
                    return null;
                return dragRowsObj.Items;
            }
            return null;
        }

        private void _parentList_DragOver(object sender, DragEventArgs e)
        {
            if (e.Effect != DragDropEffects.None)
            {
                // Work happens only when the pointer has actually moved, which avoids a repaint on
                // every DragOver at the same spot.
                if ((e.X != this._OldDrag.X) || (e.Y != this._OldDrag.Y))
                {
                    this._OldDrag.X = e.X;
                    this._OldDrag.Y = e.Y;
                    // The drop marker is kept on the list being dragged over.
                    BListView target = sender as BListView;
                    if (target._DropBeforeItem != target.PreSelectedItem)
                    {
                        if (e.Effect != DragDropEffects.None)
                            target._DropBeforeItem = target.PreSelectedItem;
                        else
                            target._DropBeforeItem = null;
                    }
                    // The repaint redraws the thumbnail at the new _OldDrag and the moved drop
                    // marker.
                    target.Invalidate();
                }
            }
        }

        /// <summary>
        /// Clears the marker on both the source list and the one left, so that neither keeps
        /// showing a stale insertion point.
        /// </summary>
        private void _parentList_DragLeave(object sender, EventArgs e)
        {
            if (this._listFrom == null)
                return;
            this._Thumbnail = null;
            this._listFrom.DropBeforeItem = null;
            (sender as BListView).DropBeforeItem = null;
        }

        private void _parentList_DragEnter(object sender, DragEventArgs e)
        {
            if (this._listTo == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            IsDragDropDataHandled(e);
        }

        /// <summary>
        /// The data is checked again on drop, because ListFrom also sends DragDrop here and never
        /// went through DragEnter.
        /// </summary>
        private void _parentList_DragDrop(object sender, DragEventArgs e)
        {
            if (this._listTo == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            IsDragDropDataHandled(e);
            if (e.Effect != DragDropEffects.None)
            {
                // Called before the markers are cleared, since ConfirmDrop compares ListFrom's
                // drop-before row with the first dragged row.
                BListViewItem[] elementsDeposes = ConfirmDrop(e);
                _Thumbnail = null;
                this._listFrom.DropBeforeItem = null;
                (sender as BListView).DropBeforeItem = null;
                // The event is raised only when ConfirmDrop returned rows. For example, a no-op
                // drop in place returns null and is silently ignored.
                if ((ListDragDropDone != null) && (elementsDeposes != null))
                {
                    ListDragDropDoneEventArgs args = new ListDragDropDoneEventArgs();
                    args.DroppedItems = elementsDeposes;
                    // The drop target is read from the list the drop happened on.
                    args.DroppedOnItem = (sender as BListView).PreSelectedItem;
                    ListDragDropDone(this, args);
                }
            }
            else
            {
                _Thumbnail = null;
                this._listFrom.DropBeforeItem = null;
                (sender as BListView).DropBeforeItem = null;
            }
        }
    }
}
