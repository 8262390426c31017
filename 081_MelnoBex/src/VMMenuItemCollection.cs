using System.Reflection;
using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// Collection des sous-menus d'un VMainMenu, VContextMenu ou VMMenuItem : c'est la collection
    /// du menu propriétaire elle-même, les éléments ajoutés s'y retrouvent donc directement.
    /// </summary>
    public class VMMenuItemCollection : Menu.MenuItemCollection
    {
        /// <summary>
        /// Liste interne des éléments, propre à chaque collection sous Mono (sous .NET la collection
        /// lit directement les éléments du menu propriétaire et ce champ n'existe pas).
        /// </summary>
        private static readonly FieldInfo _ListeInterne = typeof(Menu.MenuItemCollection).GetField("items", BindingFlags.Instance | BindingFlags.NonPublic);

        public VMMenuItemCollection(Menu owner) : base(owner)
        {
            // Sous Mono, partager la liste de la collection du propriétaire : sinon les éléments ajoutés
            // ici n'appartiendraient pas au menu (affichage, Index, Parent.MenuItems).
            if (_ListeInterne != null)
                _ListeInterne.SetValue(this, _ListeInterne.GetValue(owner.MenuItems));
        }

        public new VMMenuItem this[int index]
        {
            get { return (VMMenuItem)base[index]; }
        }
    }
}
