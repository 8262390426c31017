using TemplateObjet;

namespace PlugIns.Addons
{
    /// <summary>
    /// Messages a screen can receive through IPluginSupportMessage; the enum carries no explicit
    /// values, so reordering members changes their numeric values.
    /// </summary>
    public enum PluginMessage
    {
        DataCreate,
        DataSave,
        DataLoad,
        DataDelete,
        DataShow,
        DataSaved
    }

    /// <summary>
    /// Interface permettant à un écran de s'enregistrer sur une série de messages de fonctionnement
    /// </summary>
    public interface IPluginSupportMessage
    {
        /// <summary>
        /// Fonction de rappel - A utiliser avant action de sauvegarde - Un retour non nul signale l'interruption de l'opération en cours pour la remplacer
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Message"></param>
        /// <returns></returns>
        object GetPluginParentMessage(ProgressTraitment Traitment, object Source, PluginMessage Message, object Context);
    }
}
