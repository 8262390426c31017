/*
 * Lists the preset button templates, one for each common dialog action.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace MelnoBex.Templates
{
    /// <summary>
    /// Default numbering runs from OK as 0 to Clone as 14, so reordering members changes their
    /// numeric values.
    /// </summary>
    public enum VButtonTemplateType
    {
        OK,
        Add,
        Cancel,
        Apply,
        Close,
        Select,
        Create,
        Modify,
        Delete,
        DeleteAll,
        Restauration,
        Edition,
        CronTab,
        See,
        Clone
    }
}
