using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// Menu contextuel aux éléments dessinés par eux-mêmes, comme VMainMenu : ColorBar, liste
    /// d'icônes IconMenu et collection MenuItems.
    /// </summary>
    public class VContextMenu : ContextMenu
    {
        private ImageList _IconMenu = null;
        private Color _ColorBar = SystemColors.Highlight;
        private VMMenuItemCollection IMenu = null;

        [Description("Couleur de la barre vertical// désactivé"), Category("Comportement"), Browsable(true)]
        public Color ColorBar
        {
            get { return _ColorBar; }
            set { _ColorBar = value; }
        }

        [Description("Liste d'icone pour le menu"), Category("Comportement"), Browsable(true)]
        public ImageList IconMenu
        {
            get { return _IconMenu; }
            set { _IconMenu = value; }
        }

        public VContextMenu()
        {
            IMenu = new VMMenuItemCollection(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("Enumeration des menus"), Category("Comportement"), Browsable(true)]
        public new VMMenuItemCollection MenuItems
        {
            get { return this.IMenu; }
        }
    }
}
