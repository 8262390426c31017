/*
 * Composite sort key for cash-register entries, ordered by date, then shop number, then register
 * number, with a dash-joined text form.
 */
using System;
using LoadResources;

namespace EditionsSpec.Brouillard
{
	public struct DateMagCaisseIndex : IComparable<DateMagCaisseIndex>
	{
		public String no_magasin;
		public Int32 no_caisse;
		public DateTime date;

		public Int32 CompareTo(DateMagCaisseIndex other)
		{
			if (this.date < other.date)
			{
				return -1;
			}
			else if (this.date > other.date)
			{
				return 1;
			}
			else
			{
				// Shop numbers compare as strings, so "10" sorts before "9".
				Int32 diff = this.no_magasin.CompareTo(other.no_magasin);
				if (diff != 0)
					return diff;

				if (this.no_caisse < other.no_caisse)
					return -1;
				else if (this.no_caisse > other.no_caisse)
					return 1;
				else
					return 0;
			}
		}

		public override string ToString()
		{
			return this.date.ToShortDateString() + "-" + this.no_magasin.ToString() + "-" + this.no_caisse.ToString();
		}

	}
}
