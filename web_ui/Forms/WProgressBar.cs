using web_ui.Controls;

namespace web_ui.Forms
{
    /// <summary>
    /// Barre de progression qu'un traitement déclare dans la session web (WSession.ProgressBar) ;
    /// le traitement en fournit le rendu.
    /// </summary>
    public abstract class WProgressBar : WElement
    {
    }
}
