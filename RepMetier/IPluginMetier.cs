/*
 * Exposes a get-only list of PluginMetier objects.
 */
using System.Collections.Generic;

namespace RepMetier
{
  public interface IPluginMetier
  {
    List<PluginMetier> PluginMetiers
    {
      get;
    }

  }
}
