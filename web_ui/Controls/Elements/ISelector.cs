using web_ui.Controls.Events;

namespace web_ui.Controls.Elements
{
    /// <summary>
    /// Interface for providing a choice
    /// </summary>
    public interface ISelector
    {
        /// <summary>
        /// An UI event generated when the value (it may be a data-field type or a criterion type) has changed
        /// </summary>
        event SelectChangeEventHandler SelectChange;
    }
}
