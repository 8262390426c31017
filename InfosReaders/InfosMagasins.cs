using System;
using System.Collections.Generic;

using Filters.Extractor;
using DalvaFen;

namespace InfosReaders
{
	/// <summary>
	/// Liste des magasins
	/// </summary>
	public class InfosMagasins : InfosReaderCollection<InfosMagasin>
	{
		#region Constructor

		/// <summary>
		/// Each access builds a new, separate empty collection, so callers never share one instance
		/// through this property.
		/// </summary>
		public static InfosMagasins Empty
		{
			get { return new InfosMagasins(null); }
		}

		internal InfosMagasins(IEnumerable<InfosMagasin> magasins) :
			base(magasins)
		{
		}

		#endregion

		#region InfosReaderCollection

		/// <summary>
		/// The store number is the key the base collection uses to identify each store.
		/// </summary>
		protected override string ReturnNoForReader(InfosMagasin Reader)
		{
			return Reader.NoMagasin;
		}
		
		#endregion

		#region For filters

		#region Filters by profil

		/// <summary>
		/// Retorune une collection d'InfosMagasin pour le profil de chargement (uniquement les magasins visibles)
		/// </summary>
		/// <param name="fullMagList"></param>
		/// <returns></returns>
		public static InfosMagasins CreateFromProfilVisibleOnly(InfosMagasins fullMagList)
		{
			return new InfosMagasins(fullMagList.GetMagasinsVisibleForLoadingProfil());
		}

		/// <summary>
		/// Retorune une collection d'InfosMagasin pour le profil de chargement (uniquement les magasins émetteurs)
		/// </summary>
		/// <param name="fullMagList"></param>
		/// <returns></returns>
		public static InfosMagasins CreateFromProfilEmetteurOnly(InfosMagasins fullMagList)
		{
			List<InfosMagasin> magasins = new List<InfosMagasin>();

			// Only stores flagged IsVisibleByTraD are kept; the source order is preserved and an
			// empty source gives an empty collection.
			foreach (InfosMagasin mag in fullMagList)
				if (mag.IsVisibleByTraD)
					magasins.Add(mag);

			return new InfosMagasins(magasins.ToArray());
		}

		/// <summary>
		/// Retorune une collection d'InfosMagasin pour le profil de chargement (uniquement les magasins recepteurs)
		/// </summary>
		/// <param name="fullMagList"></param>
		/// <returns></returns>
		public static InfosMagasins CreateFromProfilRecepteurOnly(InfosMagasins fullMagList)
		{
			List<InfosMagasin> magasins = new List<InfosMagasin>();

			// Only stores flagged IsVisibleByTraC are kept, in source order.
			foreach (InfosMagasin mag in fullMagList)
				if (mag.IsVisibleByTraC)
					magasins.Add(mag);

			return new InfosMagasins(magasins.ToArray());
		}

		/// <summary>
		/// Retourne le magasin par son code magasin. Retourne null si aucun trouvé
		/// </summary>
		/// <param name="Code"></param>
		/// <returns></returns>
		public InfosMagasin GetByCodeMagasin(int Code)
		{
			// This is a linear scan that returns the first match on CodeMagasin, so with duplicate
			// codes the later stores are never returned.
			foreach (InfosMagasin mag in this)
				if (mag.CodeMagasin == Code)
					return mag;

			return null;
		}

		/// <summary>
		/// Retorune la liste des magasins qui sont visible pour le profil connecté
		/// </summary>
		/// <returns></returns>
		public InfosMagasin[] GetMagasinsVisibleForLoadingProfil()
		{
			List<InfosMagasin> magasins = new List<InfosMagasin>();

			foreach (InfosMagasin mag in this)
				if (mag.IsVisibleByLoadingUser)
					magasins.Add(mag);

			return magasins.ToArray();
		}

		/// <summary>
		/// Retorune la liste des magasins qui sont des dépots
		/// </summary>
		/// <returns></returns>
		public InfosMagasin[] GetDepots()
		{
			List<InfosMagasin> magasins = new List<InfosMagasin>();

			foreach (InfosMagasin mag in this)
				if (mag.IsDepot)
					magasins.Add(mag);

			return magasins.ToArray();
		}

		#endregion Filters by profil

		#region Filters by no

		/// <summary>
		/// Récupère la collection de pays de tous les magasins de cette instance
		/// </summary>
		/// <returns></returns>
		public InfosPays[] GetPays()
		{
			// Countries are keyed by NoPays, so each country appears once even when many stores
			// share it; the first store's InfosPays object is kept for that key.
			Dictionary<string, InfosPays> pays = new Dictionary<string, InfosPays>();

			foreach (InfosMagasin mag in this)
			{
				if (!pays.ContainsKey(mag.Pays.NoPays))
					pays.Add(mag.Pays.NoPays, mag.Pays);
			}

			// The result array follows the dictionary's value order, which is not guaranteed to
			// match the store order.
			InfosPays[] ret = new InfosPays[pays.Count];
			pays.Values.CopyTo(ret, 0);
			return ret;
		}
		
		#endregion Filters by no

		#endregion

		#region Monnaies
		
		#region Filters

		private static IEnumerable<InfosMagasin> _FilterMags(IEnumerable<InfosMagasin> magasins, Filters.Extractor.Filters filters)
		{
			// A null filter set means no restriction, and the input sequence is returned as is
			// rather than copied.
			if (filters == null) return magasins;

			List<InfosMagasin> newmags = new List<InfosMagasin>();

			foreach (InfosMagasin mag in magasins)
			{
				// A store is kept only when none of the five dimensions excludes it, so one
				// excluding dimension is enough to drop the store.
				if(	!filters.IsFiltered("Magasin", mag.NoMagasin) &&
					!filters.IsFiltered("MagasinCli", mag.NoMagasin) &&
					!filters.IsFiltered("Societe", mag.Societe.NoSociete) &&
					!filters.IsFiltered("Pays", mag.Pays.NoPays) &&
					!filters.IsFiltered("Monnaie", mag.Monnaie.NoMonnaie) )

					newmags.Add(mag);
			}

			return newmags;
		}

		public InfosMonnaie[] GetSelectedMonnaies(Filters.FilterComponent filterComponent)
		{
			// Forced session filters are applied first and the user's raw filter is applied to
			// what remains, so a store must pass both.
			IEnumerable<InfosMagasin> magasins = _FilterMags(this, filterComponent.CurrentSessionForcedFilters);
			magasins = _FilterMags(magasins, filterComponent.RAWFilter);

			List<InfosMonnaie> monnaies = new List<InfosMonnaie>();

			foreach (InfosMagasin mag in magasins)
			{
				// Contains uses InfosMonnaie equality as defined by that type, so two distinct
				// objects for the same currency number may both be listed.
				if (!monnaies.Contains(mag.Monnaie))
					monnaies.Add(mag.Monnaie);
			}

			return monnaies.ToArray();
		}

		/// <summary>
		/// Retourn si plusieurs monnaies sont utilisé dans cette collection de magasins
		/// </summary>
		/// <returns></returns>
		public bool IsMultiMonnaie(Filters.FilterComponent filterComponent)
		{
			IEnumerable<InfosMagasin> magasins = _FilterMags(this, filterComponent.CurrentSessionForcedFilters);
			magasins = _FilterMags(magasins, filterComponent.RAWFilter);

			// The empty string marks that no currency has been seen yet, and the first store's
			// NoMonnaie is taken as the reference value.
			string no_premiere_monnaie = "";

			foreach (InfosMagasin mag in magasins)
			{
				if (no_premiere_monnaie == "") no_premiere_monnaie = mag.Monnaie.NoMonnaie;

				// This returns as soon as a second currency number appears; zero or one store
				// always passes this loop.
				if (mag.Monnaie.NoMonnaie != no_premiere_monnaie) return true;
			}

			// Child filter components are checked recursively with the same test, so a mix in any
			// one of them makes the whole result true.
			foreach (Filters.FilterComponent composant in filterComponent.GetFilterComponentsList())
			{
				if (IsMultiMonnaie(composant)) return true;
			}

			return false;
		}

		public bool CanMultiMonnaies(Filters.FilterComponent filterComponent)
		{
			return filterComponent.CanMultiMonnaies();
		}

		/// <summary>
		/// Restreint une instance de FilterComponent à une monnaie du choix de l'utilisateur
		/// </summary>
		/// <param name="filterComponent"></param>
		/// <param name="monnaie"></param>
		public void RestrictToMoney(Filters.FilterComponent filterComponent, InfosMonnaie monnaie)
		{
			// Only the first dimension present in this order is narrowed: Monnaie, Magasin,
			// MagasinCli, Societe, Pays. When none of them is present, the component is left
			// unchanged.
			if (filterComponent.Contains("Monnaie"))
			{
				filterComponent.ExcludeAll("Monnaie");
				filterComponent.Include("Monnaie", monnaie.NoMonnaie);
			}
			else if (filterComponent.Contains("Magasin"))
			{
				// Every store is excluded first, then the stores using the chosen currency are
				// included again. This scans the full list, not just the filtered one.
				filterComponent.ExcludeAll("Magasin");

				foreach (InfosMagasin mag in this)
					if (mag.Monnaie.NoMonnaie == monnaie.NoMonnaie)
						filterComponent.Include("Magasin", mag.NoMagasin);
			}
			else if (filterComponent.Contains("MagasinCli"))
			{
				filterComponent.ExcludeAll("MagasinCli");

				foreach (InfosMagasin mag in this)
					if (mag.Monnaie.NoMonnaie == monnaie.NoMonnaie)
						filterComponent.Include("MagasinCli", mag.NoMagasin);
			}
			else if (filterComponent.Contains("Societe"))
			{
				filterComponent.ExcludeAll("Societe");

				// A company or country is included when at least one of its stores uses the
				// currency, so other currencies inside it may still pass.
				foreach (InfosMagasin mag in this)
					if (mag.Monnaie.NoMonnaie == monnaie.NoMonnaie)
						filterComponent.Include("Societe", mag.Societe.NoSociete);
			}
			else if (filterComponent.Contains("Pays"))
			{
				filterComponent.ExcludeAll("Pays");

				foreach (InfosMagasin mag in this)
					if (mag.Monnaie.NoMonnaie == monnaie.NoMonnaie)
						filterComponent.Include("Pays", mag.Pays.NoPays);
			}
		}

		#endregion

		#endregion
	}
}
