/*
 * Declares the browse and data event signatures used by the list.
 */
using System;
using System.Windows.Forms ;
namespace Listes
{
	#region Delegate

	public delegate void EventBrowse(object sender, EventBrowseArgs e);

	public delegate void EventData(object sender, BrowseEventDataArgs e);

	#endregion
}
