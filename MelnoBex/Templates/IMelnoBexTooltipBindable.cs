/*
 * Implementers return their own tooltip text as a string through GetToolTip.
 */
namespace MelnoBex.Templates
{
    public interface IMelnoBexTooltipBindable
    {
        string GetToolTip();
    }
}
