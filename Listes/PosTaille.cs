/*
 * Gives the totals line position; for Bas, TPanel draws its border along the top.
 */
namespace Listes
{
	public enum PosTaille : long
	{
		Bas = 0,
		Haut = 1
	}
}
