using System.ComponentModel;
using RepClient;
using RepGestionSQL;
using LienSGBDM;
using Parametre;

namespace ExtractionWindow
{
	/// <summary>
	/// Composant de filtre du frontal : les extractions passent par le pool de connexions et le lien
	/// réplicateur de la session (SGBDM), pour l'utilisateur courant, avec les filtres forcés de la
	/// session.
	/// </summary>
	public class FrontEndFilterComponent : Filters.FilterComponent
	{
		/// <summary>
		/// Sélection forcée de la session (appliquée à tous les composants du frontal)
		/// </summary>
		public static Filters.Extractor.Filters CurrentSessionFF = new Filters.Extractor.Filters();
		static System.Collections.Generic.Dictionary<string, Filters.FilterComponent> _CurrentSessionFFComponents = new System.Collections.Generic.Dictionary<string, Filters.FilterComponent>();

		public FrontEndFilterComponent(IContainer container) : base(container)
		{
			InitSession();
		}

		public FrontEndFilterComponent() : base()
		{
			InitSession();
		}

		public FrontEndFilterComponent(string SqlQuery) : base(SqlQuery)
		{
			InitSession();
		}

		void InitSession()
		{
			UserParams = CurrentUser.Params;
			CurrentSessionForcedFilters = CurrentSessionFF;
			CurrentSessionForcedFilterComponents = _CurrentSessionFFComponents;
		}

		public override ISqlConnectionsPool GetLieur()
		{
			return SGBDM.ListeConnexions;
		}

		public override RepStream GetRepLink()
		{
			return SGBDM.Replicateur;
		}

		/// <summary>
		/// Applique le filtre XML forcé pour la session : SessionFilters porte la sélection, qui devient
		/// celle de tous les composants créés ensuite.
		/// </summary>
		public static void ApplySessionForcedDataFilters(FrontEndFilterComponent SessionFilters, string XMLFilter)
		{
			SessionFilters.ApplyForcedDataFilters(SessionFilters, XMLFilter);
			CurrentSessionFF = SessionFilters.CurrentSessionForcedFilters;
			_CurrentSessionFFComponents = SessionFilters.CurrentSessionForcedFilterComponents;
		}
	}
}
