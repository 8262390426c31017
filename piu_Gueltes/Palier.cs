/*
 * Holds a tier with a threshold Valeur and a Gain; SortByQte orders tiers by ascending Valeur, so
 * 5 comes before 10.
 */
using System;

namespace piu_Gueltes
{
	//*************************** PALIER *******************
	public class Palier
	{
		public String NoPalier = "";
		public int Valeur;
		public decimal Gain;
		public Boolean Deleted = false;

		public Palier(int Valeur)
		{
			this.Valeur = Valeur;
		}

		static public int SortByQte(Palier x, Palier y)
		{
			if (x.Valeur < y.Valeur)
				return -1;
			if (x.Valeur > y.Valeur)
				return 1;
			return 0;
		}
	}
}
