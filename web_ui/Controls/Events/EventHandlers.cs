/*
 * Delegate type for selection-change handlers, taking one SelectChangeEventArgs argument.
 */
namespace web_ui.Controls.Events
{
    public delegate void SelectChangeEventHandler(SelectChangeEventArgs args);
}
