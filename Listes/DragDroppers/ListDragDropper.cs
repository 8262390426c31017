/*
 * Adds drag-and-drop reordering to one BListView. Setting ParentListView moves the drag and paint
 * handlers from the old list to the new one. DragEnter and DragDrop accept only a ListDragObject
 * allowed by Restriction and keep its thumbnail. DragOver records the cursor and the row under it,
 * and the paint hook draws the thumbnail there. On drop, ConfirmDrop inserts the item before that
 * row, raising EvAvantSwap first; then the drag state is cleared and DragDropCompletedSuccessfully
 * fires.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Listes.DragDroppers
{
	public class ListDragDropper : Component
	{
		/// <summary>
		/// Compared through the owning list of the first dragged item.
		/// </summary>
		public enum RestrictMode
		{
			[Description("Uniquement d'autre listes")]
			AcceptOnlyFromOther = 0,
			[Description("Uniquement cette liste")]
			AcceptOnlyFromThis = 1,
			[Description("Aucune")]
			AcceptAll = 2,
		}

		[Description("Evenement généré avant les swaps")]
		[Category("Event rensaren")]
		[Browsable(true)]
		public event EventHandler<SwapEventArgs> EvAvantSwap = null;

		private RestrictMode _Restriction = RestrictMode.AcceptAll;
		[Category("Comportement")]
		[Description("Restriction de drag and drop")]
		[Browsable(true)]
		public RestrictMode Restriction
		{
			get { return _Restriction; }
			set { _Restriction = value; }
		}

		private BListView _parentList = null;
		[Browsable(true)]
		[Description("Restreint le drag and drop entre les lignes d'une même liste")]
		[Category("Comportement")]
		public BListView ParentListView
		{
			get { return _parentList; }
			set { InitListView(value); }
		}

		/// <summary>
		/// Held in screen coordinates; the paint hook converts it with PointToClient.
		/// </summary>
		Point _OldDrag = new Point();
		Bitmap _Thumbnail = null;

		[Category("Comportement")]
		[Browsable(true)]
		[Description("Se déclenche après traitement d'un drag and drop réussi !")]
		public event DragEventHandler DragDropCompletedSuccessfully = null;

		public ListDragDropper()
		{
		}

		/// <summary>
		/// Unhooks the old list before hooking the new one, so a replaced list stops routing drag
		/// events here; null only unhooks.
		/// </summary>
		private void InitListView(BListView ParentList)
		{
			if (_parentList != null)
			{
				_parentList._HandleDragAndDrop = false;
				_parentList.DragDrop -= new DragEventHandler(_parentList_DragDrop);
				_parentList.DragEnter -= new DragEventHandler(_parentList_DragEnter);
				_parentList.DragLeave -= new EventHandler(_parentList_DragLeave);
				_parentList.DragOver -= new DragEventHandler(_parentList_DragOver);
				_parentList.ListViewPainted -= new PaintEventHandler(_parentList_ListViewPainted);
			}

			_parentList = ParentList;

			if (_parentList != null)
			{
				_parentList._HandleDragAndDrop = true;
				_parentList.DragDrop += new DragEventHandler(_parentList_DragDrop);
				_parentList.DragEnter += new DragEventHandler(_parentList_DragEnter);
				_parentList.DragLeave += new EventHandler(_parentList_DragLeave);
				_parentList.DragOver += new DragEventHandler(_parentList_DragOver);
				_parentList.ListViewPainted += new PaintEventHandler(_parentList_ListViewPainted);
			}
		}

		void _parentList_ListViewPainted(object sender, PaintEventArgs e)
		{
			if (_Thumbnail != null)
			{
				e.Graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
				Point curP = _parentList.PointToClient(_OldDrag);
				e.Graphics.DrawImage(_Thumbnail, curP.X, curP.Y);
			}
		}

		/// <summary>
		/// Effect starts at None so each early return refuses the drop; e.g. under
		/// AcceptOnlyFromThis, an item from another list keeps Effect None and no thumbnail is
		/// kept.
		/// </summary>
		public virtual void IsDragDropDataHandled(DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;

			if (e.Data.GetDataPresent(typeof(ListDragObject)))
			{
				ListDragObject dragObj = e.Data.GetData(typeof(ListDragObject)) as ListDragObject;
				
				switch (_Restriction)
				{
					case RestrictMode.AcceptOnlyFromOther:
						{
							if (dragObj.FirstItem.Parent._ListParent == _parentList) return;
						}
						break;
					case RestrictMode.AcceptOnlyFromThis:
						{
							if (dragObj.FirstItem.Parent._ListParent != _parentList) return;
						}
						break;
				}
				
				
				e.Effect = DragDropEffects.Move;
				_Thumbnail = dragObj.Thumbnail;
			}
		}

		public virtual void ConfirmDrop(DragEventArgs e)
		{
			if (_parentList == null)
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			if (e.Data.GetDataPresent(typeof(ListDragObject)))
			{
				ListDragObject dragObj = e.Data.GetData(typeof(ListDragObject)) as ListDragObject;

				BListViewItem itBef = dragObj.FirstItem;

				// An item of this list dropped just before itself leaves the order unchanged, so
				// nothing is done.
				if (dragObj.FirstItem.Parent._ListParent == _parentList && _parentList._DropBeforeItem == itBef)
					return; //<=rien à faire!

				// The selection is captured before removal so the same row can be reselected after
				// indices shift.
				BListViewItem itSelected = null;
				if (_parentList.SelectValide())
				{
					itSelected = _parentList.Items[_parentList.Selected];
				}

				// Under Move the item leaves its source list, possibly this one, before the target
				// index is looked up, so the index reflects the removal.
				if (e.Effect == DragDropEffects.Move)
				{
					itBef.Parent._ListParent.Items.Remove(itBef);
				}

				int ind = -1;
				if(_parentList._DropBeforeItem != null)
					ind = _parentList.Items.IndexOf(_parentList._DropBeforeItem);

				if (EvAvantSwap != null)
					EvAvantSwap(this, new SwapEventArgs(itBef, ind));

				// An index of -1, when no target row is set, appends at the end.
				if (ind >= 0 && ind < _parentList.Items.Count)
					_parentList.Items.Insert(ind, itBef);
				else
					_parentList.Items.Add(itBef);

				if (itSelected != null)
				{
					_parentList.Selected = _parentList.Items.IndexOf(itSelected);
				}

				_parentList.Invalidate();
			}
		}

		/// <summary>
		/// Works only when the cursor has moved, recording the row under it as the insertion point
		/// and repainting so the thumbnail follows.
		/// </summary>
		void _parentList_DragOver(object sender, DragEventArgs e)
		{
			if (e.Effect == DragDropEffects.None)
				return;
			if (e.X != _OldDrag.X || e.Y != _OldDrag.Y)
			{
				_OldDrag.X = e.X;
				_OldDrag.Y = e.Y;
			
				if (_parentList._DropBeforeItem != _parentList.PreSelectedItem)
				{
					if (e.Effect != DragDropEffects.None)
						_parentList._DropBeforeItem = _parentList.PreSelectedItem;
					else 
						_parentList._DropBeforeItem = null;
				}
				_parentList.Invalidate();
			}
			
		}

		void _parentList_DragLeave(object sender, EventArgs e)
		{
			if (_parentList == null)
				return;
			_Thumbnail = null;
			_parentList.DropBeforeItem = null;
		}

		void _parentList_DragEnter(object sender, DragEventArgs e)
		{
			if (_parentList == null)
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			else
				IsDragDropDataHandled(e);
		}

		/// <summary>
		/// The acceptance check runs again on drop; thumbnail and target row are cleared whether or
		/// not the drop was accepted.
		/// </summary>
		void _parentList_DragDrop(object sender, DragEventArgs e)
		{
			
			if (_parentList == null)
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			IsDragDropDataHandled(e);

			if (e.Effect != DragDropEffects.None)
			{
				ConfirmDrop(e);
				_Thumbnail = null;
				_parentList.DropBeforeItem = null;

				if (DragDropCompletedSuccessfully != null)
					DragDropCompletedSuccessfully(sender, e);
			}
			else
			{
				_Thumbnail = null;
				_parentList.DropBeforeItem = null;
			}
		}
	}
}
