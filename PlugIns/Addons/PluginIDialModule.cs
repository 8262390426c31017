/*
 * Plugin entry that also carries an icon name, "printscreen16" by default, which only the
 * constructor that takes an Icon argument replaces.
 */
using System;
using IOLicence;

namespace PlugIns.Addons
{
    public class PluginIDialModule : PluginEntry
    {
        public readonly string Icon = "printscreen16";

        public PluginIDialModule(string EntryName, Type TypePlugin, params CSTRights[] NeededRights) : base(EntryName, TypePlugin, NeededRights) { }

        public PluginIDialModule(string Icon, string EntryName, Type TypePlugin, params CSTRights[] NeededRights) : this(EntryName, TypePlugin, NeededRights)
            => this.Icon = Icon;
    }
}
