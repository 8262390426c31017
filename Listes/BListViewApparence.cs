using System;

namespace Listes
{
	/// <summary>
	/// Index de style (dans StyleCase de la liste) d'une cellule qui porte un état : l'état normal
	/// est le premier style, l'erreur mineure le deuxième, l'erreur majeure le troisième.
	/// Les valeurs s'affectent directement à BListViewModule.Apparence.
	/// </summary>
	public static class BListViewItemApparenceType
	{
		public const int Status = 0;
		public const int StatusMinorError = 1;
		public const int StatusMajorError = 2;
	}

	/// <summary>
	/// Index de style (dans StyleCase de la liste) des cellules d'une ligne de titre : le premier
	/// style pour les cellules de valeur, le deuxième pour le libellé du titre.
	/// </summary>
	public enum ApparenceBListView
	{
		Image = 0,
		Titre1 = 1
	}
}
