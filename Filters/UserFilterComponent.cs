using RepGestionSQL;

using RepClient;

namespace Filters
{
	/// <summary>
	/// Composant permettant de gérer des filtres par utilisateur
	/// </summary>
	public class UserFilterComponent : FilterComponent
	{
		private readonly ISqlConnectionsPool _Lieur;
		
		public override ISqlConnectionsPool GetLieur()
		{
			return _Lieur;
		}
		
		/// <summary>
		/// This component has no RepStream link and always returns null; callers must use GetLieur.
		/// </summary>
		public override RepStream GetRepLink()
		{
			return null;
		}

		/// <summary>
		/// Constructeur sur un ensemble d'objets permettant de construire un lienur
		/// </summary>
		/// <param name="DbLinker">Lienur</param>
		/// <param name="UserParam">Ensemble de paramètre à partir du quel on va extraire l'utilisateur et le sécurité associé</param>
		/// <param name="XMLSessionFilters">Ensemble de filtres à appliquer lors de l'initialisation</param>
		public UserFilterComponent(ISqlConnectionsPool DbLinker, TemplateObjet.ParamsControl.IParamsValues UserParam, string XMLSessionFilters) : this(DbLinker, UserParam, XMLSessionFilters, (System.ComponentModel.IContainer)null)
		{
		}

		/// <summary>
		/// Constructeur sur un conteneur, un lieur et un object utilisateur
		/// </summary>
		/// <param name="DbLinker">Lienur</param>
		/// <param name="UserParam">Value contenant l'identifiant de l'utilisateur courant, et son groupe actif</param>
		/// <param name="XMLSessionFilters">Ensemble de filtres à appliquer lors de l'initialisation</param>
		/// <param name="Container">Conteneur auquel appartient le control</param>
		public UserFilterComponent(ISqlConnectionsPool DbLinker, TemplateObjet.ParamsControl.IParamsValues UserParam, string XMLSessionFilters, System.ComponentModel.IContainer Container) : base(Container)
		{
			// Stored before the filters are applied so GetLieur returns this pool during
			// ApplyForcedDataFilters.
			_Lieur = DbLinker;
			UserParams = UserParam;
			// Same rule as the query constructor: only an exact empty string skips applying the
			// session filters.
			if(XMLSessionFilters != "")
				ApplyForcedDataFilters(new UserFilterComponent(DbLinker, UserParam, ""),XMLSessionFilters);
		}

		/// <summary>
		/// Constructeur pour lequel on ne donne pas de connection
		/// </summary>
		/// <param name="DbLinker">Lienur</param>
		/// <param name="UserParam">value des parametres utilisateurs</param>
		/// <param name="XMLSessionFilters">XML des filtres à appliquer à la requête</param>
		/// <param name="SqlQuery">Query sur laquelle on souhaite appliquer les filtres</param>
		public UserFilterComponent(ISqlConnectionsPool DbLinker, TemplateObjet.ParamsControl.IParamsValues UserParam, string XMLSessionFilters, string SqlQuery) : base(SqlQuery)
		{
			_Lieur = DbLinker;
			UserParams = UserParam;
			// A non-empty filter string is applied through a second component built with the same
			// pool and user but an empty filter string, so that inner instance applies nothing and
			// cannot recurse; only an exact empty string skips this, and null still calls
			// ApplyForcedDataFilters.
			if(XMLSessionFilters != "")
				ApplyForcedDataFilters(new UserFilterComponent(DbLinker, UserParam, ""),XMLSessionFilters);
		}
	}
}
