/*
 * Describes a search criterion made of a value, the ColumnCasing used to read it and a sort
 * direction, and gathers these criteria in a plain list.
 */
using System.Collections.Generic;
using System.Windows.Forms ;
using System.ComponentModel;

namespace Listes
{
	public class OInfoRecherches : List<OInfoRecherche>
	{
		public OInfoRecherches()
		{
		}
	}

	/// <summary>
	/// The value can only be set from this assembly or from derived classes; the public constructor
	/// leaves it null, with Normal casing and ascending order.
	/// </summary>
	public class OInfoRecherche : Component
	{
		private Listes.ColumnCasing _ColumnCasing = Listes.ColumnCasing.Normal;
		protected internal object Donnee = null ;
		private bool _OrdreCroissant = true;

		public ColumnCasing ColumnCasing
		{
			get{ return _ColumnCasing ; }
			set{ _ColumnCasing = value ; }
		}

		public bool OrdreCroissant
		{
			get{ return _OrdreCroissant ; }
			set{ _OrdreCroissant = value ; }
		}
		
		public OInfoRecherche()
		{
            
		}
		
		protected internal OInfoRecherche(object Donnee, ColumnCasing ColumnCasing , bool OrdreCroissant )
		{
			_ColumnCasing = ColumnCasing;
			this.Donnee = Donnee ;
			_OrdreCroissant = OrdreCroissant ;
		}

	}



}
