namespace web_ui.Connectors
{
    public enum DataOperation
    {
        Undefined,

        Unique,
        Min,
        Max,
        Sum,
        Avg,
    }
}
