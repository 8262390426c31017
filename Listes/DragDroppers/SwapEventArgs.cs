/*
 * Carries the item being moved and the index it is headed for; -1 means appended at the end.
 */
namespace Listes.DragDroppers
{
	public class SwapEventArgs : System.EventArgs
	{
		public BListViewItem Item = null;
		public int Index = 0;

		public SwapEventArgs()
			: base()
		{
		}

		public SwapEventArgs(BListViewItem Item, int Index)
		{
			this.Item = Item;
			this.Index = Index;
		}

	}
}
