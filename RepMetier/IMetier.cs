/*
 * Declares loading filtered by ChampWhere values, saving with optional reload, NewMetier and
 * change detection.
 */
using RepGestionBase;

namespace RepMetier
{
  public interface IMetier
  {
    void Load(ContexteMetier ContexteMetier, params ChampWhere[] ChampWheres); 
    void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false);
    void NewMetier();
    bool IsModification();
  }
}
