using TemplateObjet.ParamsControl;

namespace InfosReaders
{
    /// <summary>
    /// A detail that can build its display text from the user's display settings.
    /// </summary>
    public interface IInfosReader
    {
        /// <summary>
        /// Génère une dénomination en fonction des paramètres utilisateur
        /// </summary>
        string ToString(IParamsValues UserParam);
    }
}
