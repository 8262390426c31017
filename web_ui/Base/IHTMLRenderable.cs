/*
 * Contract for objects that write themselves into an HTMLRenderer document.
 */
namespace web_ui.Base
{
    public interface IHTMLRenderable
    {
        void Render(HTMLRenderer HTMLDoc);
    }
}
