using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Noeud de l'arbre des catégories (ParamsSet.BuildCategoryTree) : une catégorie, ses
    /// paramètres et ses sous-catégories, parcourues par foreach.
    /// </summary>
    public class CategoryTreeItem : IEnumerable<CategoryTreeItem>
    {
        private readonly ParamCategory _Category;
        private readonly Param[] _Params;
        private readonly CategoryTreeItem[] _SubCategories;

        internal CategoryTreeItem(ParamCategory Category, Param[] Params, CategoryTreeItem[] SubCategories)
        {
            _Category = Category;
            _Params = Params ?? new Param[0];
            _SubCategories = SubCategories ?? new CategoryTreeItem[0];
        }

        public ParamCategory Category { get { return _Category; } }

        /// <summary>
        /// Les paramètres rangés directement dans cette catégorie.
        /// </summary>
        public Param[] Params { get { return _Params; } }

        /// <summary>
        /// Les paramètres de cette catégorie et de toutes ses sous-catégories.
        /// </summary>
        public Param[] AllParams
        {
            get
            {
                List<Param> tous = new List<Param>(_Params);
                foreach (CategoryTreeItem sous in _SubCategories) tous.AddRange(sous.AllParams);
                return tous.ToArray();
            }
        }

        /// <summary>
        /// Les paramètres directs, par ordre croissant.
        /// </summary>
        public IEnumerable<Param> ParamOrdered
        {
            get { return _Params.OrderBy(p => p.Order).ToArray(); }
        }

        /// <summary>
        /// Les sous-catégories, par ordre croissant.
        /// </summary>
        public IEnumerable<CategoryTreeItem> Ordered
        {
            get { return _SubCategories.OrderBy(c => c.Category.Order).ToArray(); }
        }

        /// <summary>
        /// La même catégorie avec ses seuls paramètres directs.
        /// </summary>
        public CategoryTreeItem CloneWithoutSubCategories()
        {
            return new CategoryTreeItem(_Category, _Params, null);
        }

        public IEnumerator<CategoryTreeItem> GetEnumerator()
        {
            return ((IEnumerable<CategoryTreeItem>)_SubCategories).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
