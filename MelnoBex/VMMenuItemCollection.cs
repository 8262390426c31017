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

        private readonly Menu _Owner;

        public VMMenuItemCollection(Menu owner) : base(owner)
        {
            _Owner = owner;
            // Sous Mono, partager la liste de la collection du propriétaire : sinon les éléments ajoutés
            // ici n'appartiendraient pas au menu (affichage, Index, Parent.MenuItems).
            if (_ListeInterne != null)
                _ListeInterne.SetValue(this, _ListeInterne.GetValue(owner.MenuItems));
        }

        /// <summary>
        /// Sous Mono, l'insertion à une position remplace la liste interne de la collection : elle se fait donc
        /// dans la collection du propriétaire, dont la nouvelle liste est de nouveau partagée.
        /// </summary>
        public override int Add(int index, MenuItem item)
        {
            if (_ListeInterne == null)
                return base.Add(index, item);
            int Position = _Owner.MenuItems.Add(index, item);
            _ListeInterne.SetValue(this, _ListeInterne.GetValue(_Owner.MenuItems));
            return Position;
        }

        public new VMMenuItem this[int index]
        {
            get { return (VMMenuItem)base[index]; }
        }
    }
}
