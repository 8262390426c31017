/*
 * Typed collection of order lines, adding nothing to the base collection.
 */
using RepGestionBase.Replication;
using RepGestionBase;
using GestionBase.Carte;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    public class TDetCdes : TClassWrites<TDetCde>
    {

    }
}
