/*
 * Passes the given type's Name to the PluginMetier base and supplies a TPluginTable whose
 * EvConstruction handler does nothing.
 */
using System;
using DalvaFen;

namespace RepMetier
{
  public class PluginMetierVide : PluginMetier
  {
    public PluginMetierVide(Type Parent)
      : base(Parent.Name)
    {
    }
    
    TPluginTableVide _TPluginTableVide = new TPluginTableVide();
    protected internal override TPluginTable PluginTable
    {
      get
      {
        return _TPluginTableVide;
      }
    }

    class TPluginTableVide : TPluginTable
    {
      public override void EvConstruction(object sender, TRefTable.EventArgsConstruction e)
      { }
    }
  }
}
