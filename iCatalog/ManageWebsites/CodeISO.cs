using System.ComponentModel;

namespace iCatalog.ManageWebsites
{
    /// <summary>
    /// Langue d'un site Internet (si_site.lang_iso), par son code ISO
    /// </summary>
    public enum CodeISO
    {
        [Description("Français")] fr,
        [Description("Anglais")] en,
        [Description("Allemand")] de,
        [Description("Espagnol")] es,
        [Description("Italien")] it,
        [Description("Néerlandais")] nl
    }
}
