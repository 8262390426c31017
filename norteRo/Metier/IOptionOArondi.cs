/*
 * Contract for any type that hands out an Arrondi value on request.
 */
using TemplateObjet.ParamsControl.TypeParametre;

namespace norteRo.Metier
{
    public interface IOptionOArondi
    {
        Arrondi GetArrondi();
    }
}
