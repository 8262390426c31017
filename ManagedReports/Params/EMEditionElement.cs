using VReport.Configuration;
using ManagedReports.Elements;

namespace ManagedReports.Params {
	/// <summary>
	/// Element d'édition des paramètres
	/// </summary>
	public interface EMEditionElement {
		/// <summary>
		/// Renvoi l'élément correspond
		/// </summary>
		/// <returns>Element de paramètres</returns>
		ElementParameter GetElement();
		/// <summary>
		/// Renvoi l'élément de rapport original
		/// </summary>
		/// <returns>Element original</returns>
		EMElement GetTemplateElement();
		/// <summary>
		/// Renvoi vrai si l'élément doit être rendu
		/// </summary>
		bool Compute { get; }

	}
}
