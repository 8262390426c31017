/*
 * Operations a connector field can apply to its values, like Sum.
 */
namespace web_ui.Connectors
{
    public enum DataOperation
    {
        None,

        Unique,
        Min,
        Max,
        Sum,
        Avg,
        Multiply,
    }
}
