/*
 * Registers this module with the host by overriding three hooks of PlugIns.Plugin: a fixed name, a
 * fixed priority and an array of menu entries. Each entry builds translated menu paths whose
 * segments are joined with "|", names the form type to open, and requires the ChangeZooms right.
 */
namespace SelectionUniversel
{
    public class PluginInfos : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "SelectionUniversel";
        }

        protected override int GetPriority()
        {
            return 5001;
        }

        protected override PlugIns.PluginEntry[] GetEntries()
        {
            // A new array is built on every call. The first two entries leave their first argument
            // empty and sit under Analyses, opening the model and client selection actions; the
            // third fills its first argument with the System automated-tasks path and opens the
            // filter list form.
            return new PlugIns.PluginEntry[]
            {
                // Analyses
                new ObnoTor.VFormPluginEntry("", LoadResources.LoadPack.Translate("&Analyses")
                                                    + "|" + LoadResources.LoadPack.Translate("Travaux sur listes ou filtres de &modèles"),
                                                    "", typeof(SelectionAction.ModeleAction),
                                                    IOLicence.CSTRights.ChangeZooms),
                new ObnoTor.VFormPluginEntry("", LoadResources.LoadPack.Translate("&Analyses")
                                                    + "|" + LoadResources.LoadPack.Translate("Travaux sur listes ou filtres de &clients"),
                                                    "", typeof(SelectionAction.ClientAction),
                                                    IOLicence.CSTRights.ChangeZooms),

                // Gestion filtres
                new ObnoTor.VFormPluginEntry(LoadResources.LoadPack.Translate("S&ystème") + "|"
                                                    + LoadResources.LoadPack.Translate("Gestion des &tâches automatisées..."),
                                                    LoadResources.LoadPack.Translate("S&ystème") + "|"
                                                    + LoadResources.LoadPack.Translate("Gestion des &filtres"), "",
                                                    typeof(SelectionUniversel.Filtres.ListeFiltre), IOLicence.CSTRights.ChangeZooms)
            };
        }
    }
}
