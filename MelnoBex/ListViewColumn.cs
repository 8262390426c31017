/*
 * Serializable record of one list view column's header text, width, display order and index,
 * filled by its four-argument constructor.
 */
namespace MelnoBex
{
	using System;

	/// <summary>
	/// Summary description for ListViewColumn.
	/// </summary>
	[Serializable]
	public class ListViewColumn 
	{
		public string Header;
		public int Width;
		public int Order;
		public int Index;

		public ListViewColumn(string colHeader, int colWidth,
			int colOrder, int colIndex)
		{
			Header=colHeader;
			Width=colWidth;
			Order=colOrder;
			Index=colIndex;
		}
	}
}
