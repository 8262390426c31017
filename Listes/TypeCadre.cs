/*
 * Holds border sides as bit flags; each combined member is a sum, for example HautBasDroite = 4 +
 * 8 + 1 = 13.
 */
using System;

namespace Listes
{
	[Flags]
	public enum TypeCadre
	{
		Aucun = 0,
		Droite = 1,
		Gauche = 2,
		Haut = 4,
		Bas = 8,
		DroiteGauche = 3,
		HautBas = 12,
		DroiteGaucheHaut = 7,
		DroiteGaucheBas = 11,
		HautBasDroite = 13,
		HautBasGauche = 14,
		DroiteHaut = 5,
		DroiteBas = 9,
		GaucheHaut = 6,
		GaucheBas = 10,
		Full = 15
	}
}
