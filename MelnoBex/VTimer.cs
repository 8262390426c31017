/*
 * Wraps the Windows Forms timer without adding behavior; its initializer is empty.
 */
#region Using Directives

using System.Windows.Forms;

#endregion

namespace MelnoBex
{
	public class VTimer : System.Windows.Forms.Timer
	{
		#region Construct / Destruct
		public VTimer():base ()
		{
			
			InitializeComponent();
		}
		#endregion
		#region InitializeComponent
		private void InitializeComponent()
		{
		}
		#endregion
	}
}
