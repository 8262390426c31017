/*
 * Wraps a ListView's column collection so columns can be added, removed and read as VColumnHeader
 * objects. Every member forwards to the owner's own Columns collection, not to state kept here.
 * Add, Insert, Remove and RemoveAt then raise ColumnAdded or ColumnRemoved. ActiveIcon fetches the
 * native header control and attaches the owner's HeaderImageList to it. That call needs the
 * ListView's handle and an owner that is a VListView, since the cast would otherwise throw
 * InvalidCastException.
 */
namespace MelnoBex
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for VColumnHeaderCollection.
	/// </summary>
	public class VColumnHeaderCollection:ListView.ColumnHeaderCollection
	{
		public ListView listview;

		private EventHandler eventAdd;

		private EventHandler eventRemove;

		/// <summary>
		/// Subscribing uses a compare-and-swap loop. The combined delegate is stored only if
		/// eventAdd still holds the value read; otherwise the loop retries with the newer value, so
		/// concurrent subscribers are not lost.
		/// </summary>
		public event EventHandler ColumnAdded
		{
			add
			{
				EventHandler b;
				EventHandler eventHandler=eventAdd;
				do
				{
					b=eventHandler;
					EventHandler eventHandler2=(EventHandler)System.Delegate.Combine(b,value);
					eventHandler=System.Threading.Interlocked.CompareExchange(ref eventAdd,eventHandler2,b);
				}
				while((object)eventHandler!=(object)b);
			}
			remove
			{
				EventHandler b;
				EventHandler eventHandler=eventAdd;
				do
				{
					b=eventHandler;
					EventHandler eventHandler2=(EventHandler)System.Delegate.Remove(b, value);
					eventHandler=System.Threading.Interlocked.CompareExchange(ref eventAdd,eventHandler2,b);
				}
				while((object)eventHandler!=(object)b);
			}
		}

		/// <summary>
		/// Same retry loop as ColumnAdded, applied to eventRemove.
		/// </summary>
		public event EventHandler ColumnRemoved
		{
			add
			{
				EventHandler b;
				EventHandler eventHandler=eventRemove;
				do
				{
					b=eventHandler;
					EventHandler eventHandler2=(EventHandler)System.Delegate.Combine(b,value);
					eventHandler=System.Threading.Interlocked.CompareExchange(ref eventRemove,eventHandler2,b);
				}
				while((object)eventHandler!=(object)b);
			}
			remove
			{
				EventHandler b;
				EventHandler eventHandler=eventRemove;
				do
				{
					b=eventHandler;
					EventHandler eventHandler2=(EventHandler)System.Delegate.Remove(b, value);
					eventHandler=System.Threading.Interlocked.CompareExchange(ref eventRemove,eventHandler2,b);
				}
				while((object)eventHandler!=(object)b);
			}
		}

		/// <summary>
		/// Reads the owner's Columns, so columns added by any route are counted, not only those
		/// added through this wrapper.
		/// </summary>
		public virtual new int Count
		{
			get {return listview.Columns.Count;}
		}

		/// <summary>
		/// Header control handle; it stays zero until ActiveIcon runs.
		/// </summary>
		public IntPtr Handle=(IntPtr)0;

		public VColumnHeaderCollection(ListView owner):base(owner)
		{
			listview=owner;
		}

		public virtual void ActiveIcon()
		{
			// LVM_GETHEADER returns the header control's handle, or zero when the list view has
			// none.
			Handle = Win32Types.Win32.SendMessage(listview.Handle, Win32Types.Message.LVM_GETHEADER, (IntPtr)0, (IntPtr)0);
            
			if (((VListView)listview).HeaderImageList!=null && Handle != (IntPtr)0)
				Win32Types.Win32.SendMessage(Handle, Win32Types.Message.HDM_SETIMAGELIST, (IntPtr)0, ((VListView)listview).HeaderImageList.Handle);
		}

		public virtual int Add(VColumnHeader value)
		{
			int l_idx;
			l_idx=listview.Columns.Add(value);
			if (eventAdd!=null)
				eventAdd(this, EventArgs.Empty);
			return l_idx;
		}

		public virtual VColumnHeader Add( string str, int width, HorizontalAlignment textAlign, HorizontalAlignment colAlign)
		{
			VColumnHeader  l_ch = new VColumnHeader();
			l_ch.Text = str;
			l_ch.Width = width;
			l_ch.TextAlign = textAlign;
			l_ch.ColAlign =colAlign;
			this.Add(l_ch);
			// The new column is appended, so the last position holds it; the indexer casts it back
			// to VColumnHeader.
			return this[Count-1];
		}

		public virtual void AddRange(VColumnHeader[] values)
		{ 
			foreach (VColumnHeader item in values)
			{
				Add(item);
			}
		}
		
		/// <summary>
		/// Uses as, so a column that is not a VColumnHeader yields null instead of throwing.
		/// </summary>
		public virtual new VColumnHeader this[int index]
		{
			get{return listview.Columns[index] as VColumnHeader;}
		}

		public virtual void Remove(VColumnHeader value)
		{
			listview.Columns.Remove(value);
			// The removed header is passed as sender, whereas Add and Insert pass the collection
			// itself.
			if (eventRemove!=null)
				eventRemove(value, EventArgs.Empty);
		}

		public virtual new void RemoveAt(int index)
		{
			VColumnHeader  l_ch;
			// The header is read before removal, because afterwards the index points at another
			// column or is out of range.
			l_ch = this[index];
			listview.Columns.RemoveAt(index);
			if (eventRemove!=null)
				eventRemove(l_ch, EventArgs.Empty);
		}

		public virtual new void Insert(int index, VColumnHeader  value)
		{
			listview.Columns.Insert(index, value);
			if (eventAdd!=null)
				eventAdd(this, EventArgs.Empty);
		}
		
		public virtual new int IndexOf(VColumnHeader  value)
		{
			return listview.Columns.IndexOf(value);
		}

		public virtual new bool Contains(VColumnHeader  value)
		{
			return listview.Columns.Contains(value);
		}
		
		/// <summary>
		/// Clears the owner's columns without raising ColumnRemoved.
		/// </summary>
		public virtual new void Clear()
		{
			listview.Columns.Clear();
		}
		
		public virtual new System.Collections.IEnumerator GetEnumerator()
		{
			return listview.Columns.GetEnumerator();
		}

		public new bool IsReadOnly
		{
			get {return listview.Columns.IsReadOnly;}
		}
	}
}
