/*
 * Event data naming a column by its integer index.
 */
using System;

namespace Listes
{
	public class EventArgsColonneChange : EventArgs
	{
		public int Colonne;

		public EventArgsColonneChange()
		{
		}

		public EventArgsColonneChange(int colonne)
		{
			this.Colonne = colonne;
		}
	}
}
