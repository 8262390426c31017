using System;
using System.Collections.Generic;

namespace TemplateObjet
{
	/// <summary>
	/// Comparaison "naturelle" de chaînes : les suites de chiffres sont comparées selon leur valeur numérique, ce qui
	/// ordonne les numéros de version ("9.10" après "9.9") et les noms de fichiers numérotés.
	/// </summary>
	public class NaturalComparer : IComparer<string>
	{
		public int Compare(string x, string y)
		{
			return Comp(x, y);
		}

		/// <summary>
		/// Compare x et y dans l'ordre naturel
		/// </summary>
		public static int Comp(string x, string y)
		{
			if (x == null && y == null) return 0;
			if (x == null) return -1;
			if (y == null) return 1;
			int i = 0, j = 0;
			while (i < x.Length && j < y.Length)
			{
				if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
				{
					int si = i, sj = j;
					while (i < x.Length && char.IsDigit(x[i])) i++;
					while (j < y.Length && char.IsDigit(y[j])) j++;
					string nx = x.Substring(si, i - si).TrimStart('0');
					string ny = y.Substring(sj, j - sj).TrimStart('0');
					if (nx.Length != ny.Length)
						return nx.Length.CompareTo(ny.Length);
					int c = string.CompareOrdinal(nx, ny);
					if (c != 0)
						return c;
				}
				else
				{
					int c = char.ToUpperInvariant(x[i]).CompareTo(char.ToUpperInvariant(y[j]));
					if (c != 0)
						return c;
					i++;
					j++;
				}
			}
			return (x.Length - i).CompareTo(y.Length - j);
		}
	}
}
