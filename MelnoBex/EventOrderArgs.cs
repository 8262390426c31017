using System;

namespace MelnoBex
{
	/// <summary>
	/// Summary description for EventOrderArgs.
	/// </summary>
	public class EventOrderArgs:EventArgs
	{
		public int Index;
		
		/// <summary>
		/// Index is stored as given; nothing here checks its range.
		/// </summary>
		public EventOrderArgs(int index)
		{
			Index=index;
		}

	}
}
