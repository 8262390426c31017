using System.Windows.Forms;

namespace MelnoBex.Designers
{
    /// <summary>
    /// Interface for allow root designer to get the Nested Control
    /// </summary>
    public interface ISupportNestedDesigner
    {
        /// <summary>
        /// Implementers return the inner control that the root designer should reach.
        /// </summary>
        Control GetNestedControl();
    }
}
