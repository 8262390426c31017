/*
 * Holds the ordered search columns of a BListView, each with an ascending or descending flag.
 */
using System.Collections.Generic;

namespace Listes
{
	public class ORecherches : List<ORecherche>
	{

		BListView _Parent ;

		public ORecherches( BListView Parent )
		{
			_Parent = Parent ;
		}

		/// <summary>
		/// Hides List.Add to clear the owner's search text after each addition; calls made through
		/// a List&lt;ORecherche&gt; reference, or through AddRange, skip this reset.
		/// </summary>
		new public void Add( ORecherche item )
		{
			 base.Add(item);
			_Parent.ChampRecherche = "" ;		
		}
	}

	public class ORecherche
	{
		private BColumnHeader _ColonneRecherche = null;
		private bool _OrdreCroissant = true;

		public BColumnHeader ColonneRecherche
		{
			get{ return _ColonneRecherche; }
			set{ _ColonneRecherche = value ;}
		}

		public bool OrdreCroissant
		{
			get{ return _OrdreCroissant; }
			set{ _OrdreCroissant = value ;}
		}
		
		public ORecherche()
		{
		}

		public ORecherche(BColumnHeader ColonneRecherche, bool OrdreCroissant)
		{
			_ColonneRecherche = ColonneRecherche;
			_OrdreCroissant = OrdreCroissant ;
		}
	}

}
