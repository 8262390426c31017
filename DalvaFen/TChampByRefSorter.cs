using System;
using System.Collections;
using System.Collections.Generic;
using DalvaFen.Utilitaires;

namespace DalvaFen
{
	/// <summary>
	/// Tri une liste de TChamp par rapport à leurs attributs Reference
	/// </summary>
	public class TChampByRefSorter : IComparer, IComparer<TChamp>,
		IComparer<InfoTable>
	{
		public int Compare(object x, object y)
		{
			return ((TChamp)x).Reference.CompareTo(((TChamp)y).Reference);
		}

		public int Compare(TChamp x, TChamp y)
		{
			return x.Reference.CompareTo(y.Reference);
		}

		/// <summary>
		/// The parameters are named in reverse, so InfoTable is sorted by Reference in descending
		/// order. TChamp is sorted in ascending order.
		/// </summary>
		public int Compare(InfoTable y, InfoTable x)
		{
			return x.Reference.CompareTo(y.Reference);
		}
	}
}
