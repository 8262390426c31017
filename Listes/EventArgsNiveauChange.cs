/*
 * Event data that carries no values beyond EventArgs.
 */
using System;

namespace Listes
{
	public class EventArgsNiveauChange : System.EventArgs
	{
		public EventArgsNiveauChange()
		{
			
		}
	}
}
