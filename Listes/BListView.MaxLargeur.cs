using System;
using System.Windows.Forms;

namespace Listes
{
	public partial class BListView
	{
		/// <summary>
		/// Largeur maximale que le redimensionnement automatique donne à la colonne indCol : la
		/// largeur visible de la liste à partir du bord gauche de la colonne, moins la barre de
		/// défilement verticale et la colonne des cases à cocher.
		/// </summary>
		internal int MaxLargeur(int indCol)
		{
			int largeur = Width - 5;
			if (IsVScrollVisible())
				largeur -= HauteurScrollBarV;
			if (MultiSelect)
				largeur -= benColumnCheck0.Width;
			// Les colonnes visibles affichées avant celle-ci occupent déjà leur place.
			foreach (BColumnHeader col in Columns)
				if (col != Columns[indCol] && !col.NonVisible && col.PosIndex < Columns[indCol].PosIndex)
					largeur -= col.Width;
			return Math.Max(largeur, 0);
		}
	}
}
