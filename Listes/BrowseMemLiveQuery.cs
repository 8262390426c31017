using System.Collections.Generic;
using RepGestionBase.Utilitaires;
using LienSGBDM;

namespace Listes
{
	/// <summary>
	/// Browse en mémoire rempli par une requête LiveQuery envoyée au service de réplication.
	/// </summary>
	/// <typeparam name="T">Type des éléments dans la liste</typeparam>
	/// <typeparam name="A">Type de l'argument de la requête</typeparam>
	/// <remarks>
	/// Les classes dérivées choisissent la requête (FormatQuery) et transforment les lignes
	/// du résultat en éléments (FillData) ; Reload relance la requête avec un nouvel argument.
	/// </remarks>
	public abstract class BrowseMemLiveQuery<T, A> : BrowseMem<T>
	{
		private A _Args;

		public BrowseMemLiveQuery()
			: base()
		{
			Action = new TAction(ChargementLiveQuery);
		}

		/// <summary>
		/// Recharge la liste avec l'argument donné
		/// </summary>
		public void Reload(A Args)
		{
			_Args = Args;
			if (Liste == null) Liste = new List<T>();
			GeneListe();
		}

		/// <summary>
		/// Définit le type de requête et ses arguments
		/// </summary>
		protected abstract void FormatQuery(LiveQuery Query, A Args);

		/// <summary>
		/// Transforme les lignes du résultat en éléments ; lignes est dimensionné au nombre de lignes du résultat
		/// </summary>
		protected abstract void FillData(List<string[]> resultat, ref T[] lignes);

		/// <summary>
		/// Exécute la requête et remplit la liste
		/// </summary>
		private void ChargementLiveQuery(List<T> Liste)
		{
			Liste.Clear();
			LiveQuery Query = new LiveQuery();
			FormatQuery(Query, _Args);
			LiveQuery.LiveResults Resultats = Query.Query(_Traitment, SGBDM.Replicateur);
			List<string[]> Valeurs = (Resultats == null || Resultats.lignes == null) ? new List<string[]>() : Resultats.lignes;
			T[] Lignes = new T[Valeurs.Count];
			FillData(Valeurs, ref Lignes);
			foreach (T Ligne in Lignes)
			{
				if (Ligne != null) Liste.Add(Ligne);
			}
		}
	}
}
