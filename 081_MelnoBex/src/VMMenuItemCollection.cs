using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// Collection des sous-menus d'un VMainMenu, VContextMenu ou VMMenuItem : c'est la collection
    /// du menu propriétaire elle-même, les éléments ajoutés s'y retrouvent donc directement.
    /// </summary>
    public class VMMenuItemCollection : Menu.MenuItemCollection
    {
        public VMMenuItemCollection(Menu owner) : base(owner)
        {
        }
    }
}
