/*
 * Declares an empty class with only a parameterless constructor.
 */
using web_ui.Base;
using web_ui.Connectors;

namespace web_ui.Controls
{
    public class WInformativePanel
    {
        public WInformativePanel()
        {
        }
    }
}
