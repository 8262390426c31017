namespace MelnoBex
{
    /// <summary>
    /// Panel styles
    /// </summary>
    public enum PanelExStyle
    {
        /// <summary>
        /// Normal is first, so it is value 0 and the default of an unassigned field.
        /// </summary>
        Normal,
        LightRaise,
        Warn,
        LightDown,
        XP,
        Double
    }
}
