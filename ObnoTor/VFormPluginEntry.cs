/*
 * A menu entry that opens its window at most once: launching it again brings the open window
 * forward. An extension method builds such an entry from the window's Type.
 */
namespace ObnoTor {
    using System;
    using System.Windows.Forms;
    using IOLicence;

    public class VFormPluginEntry : PluginMenuEntry {
        public VFormPluginEntry(string RefPriority, string EntryName, string EntryIcon, Type EntryType, params CSTRights[] Rights) : base(RefPriority, EntryName, EntryIcon, EntryType, Rights) {
        }

        public VFormPluginEntry(string RefPriority, string EntryName, Type EntryType, bool CanStart, params CSTRights[] Rights) : base(RefPriority, EntryName, EntryType, CanStart, Rights) {
        }

        /// <summary>
        /// Searches the window manager by CallEntry. If any windows match, the first one is raised
        /// and made visible; otherwise the base launch runs.
        /// </summary>
        public override void Launch() {
            System.Windows.Forms.Form[] t = WindowsManager.Manager.Search(this.CallEntry);
            if (t.Length > 0) {
                t[0].BringToFront();
                t[0].Visible = true;
            } else {
                base.Launch();
            }
        }
    }

    /// <summary>Écriture de l'entrée de menu à partir du type de la fenêtre qu'elle ouvre.</summary>
    public static class VFormPluginEntryType {
        /// <summary>
        /// Lets callers write the window type first; the arguments are passed to the icon
        /// constructor.
        /// </summary>
        public static VFormPluginEntry FVFormPluginEntry(this Type EntryType, string RefPriority, string EntryName, string EntryIcon, params CSTRights[] Rights) {
            return new VFormPluginEntry(RefPriority, EntryName, EntryIcon, EntryType, Rights);
        }
    }
}
