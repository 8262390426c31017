using System.ComponentModel;

namespace MelnoBex
{
    /// <summary>
    /// Panel rangé par un VFlowPanelResize : ListPos donne son rang, MinWidth la largeur en dessous de
    /// laquelle il passe à la ligne suivante.
    /// </summary>
    public class VPanelFlow : VPanel
    {
        private int _MinWidth = 100;
        private int _ListPos = 0;

        [Browsable(true), DefaultValue(100), Description("Largeur minimale du panel"), Category("Disposition")]
        public int MinWidth
        {
            get { return _MinWidth; }
            set
            {
                _MinWidth = value;
                if (Parent != null) Parent.PerformLayout();
            }
        }

        [Browsable(true), DefaultValue(0), Description("Rang du panel dans son conteneur"), Category("Disposition")]
        public int ListPos
        {
            get { return _ListPos; }
            set
            {
                _ListPos = value;
                if (Parent != null) Parent.PerformLayout();
            }
        }
    }
}
