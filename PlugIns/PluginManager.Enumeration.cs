/*
 * Makes PluginManager enumerable over its registered plug-ins, by name-keyed value order, and
 * exposes a shared static DefaultManager instance.
 */
using System.Collections;
using System.Collections.Generic;

namespace PlugIns
{
    /// <summary>
    /// Gestionnaire des Plugs IN/OUT
    /// </summary>
    public partial class PluginManager : IEnumerable
    {
        public IEnumerator GetEnumerator()
        {
            return _PlugInsRef.Values.GetEnumerator();
        }

        public static PluginManager DefaultManager = new PluginManager();
    }
}
