/*
 * Lists the three pop-up modes a hot spot can take.
 */
using System.Windows.Forms;
using ObnoTor;


namespace ObnoTor.HotSpot
{
	public enum VCtrlHotSpotMode { PopAndStay, PopWhenFocused, PopAndGo };
}
