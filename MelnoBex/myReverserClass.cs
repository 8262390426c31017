/*
 * Orders ListViewColumn objects by ascending Order value for use as a sort comparer. Arguments of
 * any other type make the casts throw InvalidCastException.
 */
namespace MelnoBex
{
	using System;
	using System.Collections;

	/// <summary>
	/// Summary description for myReverserClass.
	/// </summary>
	public class myReverserClass:IComparer
	{

		int IComparer.Compare( Object x, Object y )
		{
			ListViewColumn l_colx=(ListViewColumn) x;
			ListViewColumn l_coly=(ListViewColumn) y;
			if (l_colx.Order == l_coly.Order)
				return 0;
			if (l_colx.Order<l_coly.Order)
				return -1;
			else
				return 1;
		}
	

	}
}
