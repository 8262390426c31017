namespace TemplateObjet.ParamsControl.TypeParametre
{
    /// <summary>
    /// Options des bons cadeaux. L'arrondi par défaut est demandé à l'application par l'événement
    /// GetDefaultArrondiEvent (Parametre.CurrentUser y répond avec l'arrondi du comportement).
    /// </summary>
    public class OptionsBonCadeaux
    {
        public delegate void GetDefaultArrondiEventHandler(ref Arrondi DefaultArrondi);
        public static event GetDefaultArrondiEventHandler GetDefaultArrondiEvent;
    }
}
