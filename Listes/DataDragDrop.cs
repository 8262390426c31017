/*
 * Pairs a control with an integer index; the empty constructor leaves them null and 0.
 */
namespace Listes
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Description résumée de DataDragDrop.
	/// </summary>
	internal class DataDragDrop
	{
		public Control Control=null;
		public int Index=0;
		
		public DataDragDrop(){}
		public DataDragDrop(Control Control, int Index)
		{
			
			this.Control = Control;
			this.Index = Index;
		}
	}
}
