using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// Texte d'aide des panneaux d'un VSplitContainer (SplitterPanel est scellé) : montré par une
    /// bulle d'aide commune, créée au premier texte donné.
    /// </summary>
    public static class SplitterPanelTipText
    {
        private static ToolTip _ToolTip = null;

        extension(SplitterPanel panel)
        {
            public string TipText
            {
                get
                {
                    return _ToolTip == null ? null : _ToolTip.GetToolTip(panel);
                }
                set
                {
                    if (_ToolTip == null)
                    {
                        if (string.IsNullOrEmpty(value)) return;
                        _ToolTip = new ToolTip();
                    }
                    _ToolTip.SetToolTip(panel, value);
                }
            }
        }
    }
}
