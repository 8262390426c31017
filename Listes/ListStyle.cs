/*
 * Holds BStyle objects and keeps each one pointing at the BListView that owns the collection.
 * Styles written through List get the owner in OnInsertComplete, SetRange sets it by hand, and
 * setting ListView relinks every stored style. Removing a style leaves its link as it was.
 */
using System;
using System.Collections;

namespace Listes
	{
	public class ListStyle : CollectionBase
		{
		private BListView _ListView=null;
		public BListView ListView
			{ 
			get {return _ListView;}  
			// Walks the whole collection, so styles added before the owner was set get it too.
			set 
				{
				_ListView=value;
				foreach(BStyle Style in this) {Style._ListView=_ListView;}
				}
			}
		/// <summary>
		/// SetRange can store null entries, which come back here as null.
		/// </summary>
		public virtual BStyle this[int index] { get { return List[index] as BStyle; } }

        public ListStyle()
		{}

		/// <summary>
		/// A new collection is empty, so only the field needs setting.
		/// </summary>
		public ListStyle(BListView listview)
			{_ListView=listview;}
		
		
		public virtual int Add(BStyle value) {return List.Add(value);}
		public virtual void AddRange(BStyle[] value) {for (int i = 0; ( i < value.Length ); i = ( i + 1 )) {List.Add(value[i]);}}
		
		public virtual int IndexOf(BStyle value) {return List.IndexOf(value);}
		public virtual int IndexOf(BStyle value, int startIndex) { return InnerList.IndexOf(value, startIndex); }
		public virtual int IndexOf(BStyle value, int startIndex, int count) { return InnerList.IndexOf(value, startIndex, count);}
		/// <summary>
		/// The result is a view over the inner storage, so writes through it change this collection
		/// without passing the insert hook.
		/// </summary>
		public virtual System.Collections.ArrayList GetRange(int index, int count) {return InnerList.GetRange(index, count);}

		public virtual void Insert(int index, BStyle value) {List.Insert(index,value);}
		
		public virtual int LastIndexOf(BStyle value) {return InnerList.LastIndexOf(value);}
		public virtual int LastIndexOf(BStyle value, int startIndex) {return InnerList.LastIndexOf(value, startIndex);}
		public virtual int LastIndexOf(BStyle value, int startIndex, int count) {return InnerList.LastIndexOf(value, startIndex, count);}
		
		public virtual void Remove(BStyle value) {List.Remove(value);}
		public virtual void RemoveAt(int index) {List.RemoveAt(index);}
		public virtual void SetRange(int index, BStyle[] value) {InnerList.SetRange(index, value); foreach(BStyle Style in value) {if (Style!=null) Style._ListView=_ListView;}}

		public virtual void Sort() {InnerList.Sort();}
		public virtual void Sort(System.Collections.IComparer comparer) {InnerList.Sort(comparer);}
		public virtual void Sort(int index, int count, System.Collections.IComparer comparer) {InnerList.Sort(index, count, comparer);}
		
		/// <summary>
		/// Only writes through List (Add, AddRange, Insert) reach this hook, so SetRange links its
		/// styles to the owning list itself. SetRange and the Sort overloads work on InnerList directly and
		/// never come here.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) {((BStyle)value)._ListView=_ListView;}
		
		}
	}
