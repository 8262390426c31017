using PlugIns;
using LoadResources;
using ObnoTor;
using AnalysesParGraph;
using IOLicence;

namespace AnalysesParGraph
{
  /// <summary>
  /// Descriptif des plugins de l'application.
  /// </summary>
  public class PlugInfos : Plugin
  {
    /// <summary>
    /// Nom du plugin (affiché dans l'onglet de la fenêtre des plugins du menu Outils/Options...
    /// </summary>
    /// <returns>Nom du plugin</returns>
    protected override string GetName()
    {
      return "AnalysesParGraph";
    }

    /// <summary>
    /// Retourne la liste des enregistrements, c'est à dire les informations d'intégration
    /// du plugin dans l'application (menus, toolbars, fenêtre...
    /// </summary>
    /// <returns>Liste des enregistrements du plugin</returns>
    protected override PluginEntry[] GetEntries()
    {
      // The & in the text marks the menu access key, and | separates the menu levels, so both
      // entries sit under the translated Analyses menu.
      string X = LoadPack.Translate("&Analyses") + "|";
      // There is one entry, which opens StatsWindow, and it is shown only to users who have the
      // Admin_Fonctionnelle right.
      return new PluginEntry[1] 
      {
          new PluginMenuEntry(X+LoadPack.Translate("&Gestionnaire d'analyses"), X+LoadPack.Translate("&Statistiques par graphiques"), "stats", typeof(AnalysesParGraph.StatsWindow), new CSTRights[1] { CSTRights.ManagedReport_Graphique })
      };
    }

    /// <summary>
    /// Définition de la priorité du plugin, utilisé pour ordonner le chargement des
    /// boutons dans les toolbars et des menus.
    /// </summary>
    /// <returns>Priorité du plugin</returns>
    protected override int GetPriority()
    {
      // The priority sets the order in which this plug-in's menus and toolbar buttons are loaded.
      return 300;
    }
  }
}
