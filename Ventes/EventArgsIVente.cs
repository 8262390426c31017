using System;


namespace Ventes
{
	/// <summary>
	/// Summary description for EventArgsIVente.
	/// </summary>
	public class EventArgsIVente : EventArgs
	{
		/// <summary>
		/// Set once in the constructor and exposed read-only to event handlers.
		/// </summary>
		private object _Donnees ;
 
		public object Donnees
		{
			get {return _Donnees ;}			
		}

		public EventArgsIVente(object Donnees)
		{
			_Donnees = Donnees ;
		}
	}

}
