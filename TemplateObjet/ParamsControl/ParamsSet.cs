using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Jeu des paramètres et catégories déclarés par les modules (SetParamsList des plugins).
    /// Les paramètres se retrouvent par leur nom sans tenir compte de la casse ; une nouvelle
    /// déclaration sous le même nom remplace l'ancienne, à sa place.
    /// </summary>
    public class ParamsSet : IEnumerable<Param>
    {
        private readonly List<Param> _Params = new List<Param>();
        private readonly Dictionary<string, Param> _ParamsByName = new Dictionary<string, Param>(StringComparer.OrdinalIgnoreCase);
        private readonly List<ParamCategory> _Categories = new List<ParamCategory>();
        private readonly Dictionary<string, ParamCategory> _CategoriesByName = new Dictionary<string, ParamCategory>();
        private readonly List<ParamDependency> _Dependencies = new List<ParamDependency>();

        public ParamsSet() { }

        public void AddParam(Param Param)
        {
            if (Param == null) throw new ArgumentNullException("Param");
            Param old;
            if (_ParamsByName.TryGetValue(Param.Name, out old))
                _Params[_Params.IndexOf(old)] = Param;
            else
                _Params.Add(Param);
            _ParamsByName[Param.Name] = Param;
        }

        public void AddCategory(ParamCategory Category)
        {
            if (Category == null) throw new ArgumentNullException("Category");
            ParamCategory old;
            if (_CategoriesByName.TryGetValue(Category.Name, out old))
                _Categories[_Categories.IndexOf(old)] = Category;
            else
                _Categories.Add(Category);
            _CategoriesByName[Category.Name] = Category;
        }

        /// <summary>
        /// Le paramètre de ce nom, ou null.
        /// </summary>
        public Param this[string Name]
        {
            get
            {
                Param p;
                if (Name != null && _ParamsByName.TryGetValue(Name, out p)) return p;
                return null;
            }
        }

        /// <summary>
        /// La catégorie de ce nom, ou null.
        /// </summary>
        private ParamCategory GetCategory(string Name)
        {
            ParamCategory c;
            if (Name != null && _CategoriesByName.TryGetValue(Name, out c)) return c;
            return null;
        }

        /// <summary>
        /// Les paramètres classés par ordre croissant (à égalité, dans l'ordre de déclaration).
        /// </summary>
        public IEnumerable<Param> Ordered
        {
            get { return _Params.OrderBy(p => p.Order).ToArray(); }
        }

        /// <summary>
        /// Les liens entre paramètres déclarés dans ce jeu.
        /// </summary>
        public IEnumerable<ParamDependency> GetDependencies()
        {
            return _Dependencies.ToArray();
        }

        /// <summary>
        /// Copie du jeu ne gardant que les paramètres enregistrés dans l'un des lieux demandés
        /// (toutes les catégories sont gardées).
        /// </summary>
        public ParamsSet FiltreSet(ParamLocation Locations)
        {
            ParamsSet set = new ParamsSet();
            foreach (ParamCategory c in _Categories) set.AddCategory(c);
            foreach (Param p in _Params)
                if ((p.SaveMethod & Locations) != 0) set.AddParam(p);
            set._Dependencies.AddRange(_Dependencies);
            return set;
        }

        /// <summary>
        /// Catégorie racine (sans parent connu) de la catégorie du paramètre ; null si le paramètre
        /// n'est dans aucune catégorie déclarée.
        /// </summary>
        public ParamCategory GetTopRootCategory(Param Param)
        {
            if (Param == null) return null;
            ParamCategory cat = GetCategory(Param.Category);
            HashSet<string> vues = new HashSet<string>();
            while (cat != null && vues.Add(cat.Name))
            {
                ParamCategory parent = GetCategory(cat.ParentName);
                if (parent == null) break;
                cat = parent;
            }
            return cat;
        }

        /// <summary>
        /// Arbre des catégories : les racines (catégories sans parent connu) et, sous chacune, ses
        /// sous-catégories et ses paramètres. Un paramètre dont la catégorie n'est pas déclarée est
        /// rangé dans la catégorie DefaultCategory si elle est déclarée, sinon il est laissé de côté.
        /// </summary>
        public CategoryTreeItem[] BuildCategoryTree(string DefaultCategory)
        {
            Dictionary<string, List<Param>> paramsParCategorie = new Dictionary<string, List<Param>>();
            foreach (Param p in Ordered)
            {
                string cat = _CategoriesByName.ContainsKey(p.Category) ? p.Category : DefaultCategory;
                if (cat == null || !_CategoriesByName.ContainsKey(cat)) continue;
                List<Param> liste;
                if (!paramsParCategorie.TryGetValue(cat, out liste))
                    paramsParCategorie[cat] = liste = new List<Param>();
                liste.Add(p);
            }

            List<CategoryTreeItem> racines = new List<CategoryTreeItem>();
            foreach (ParamCategory c in _Categories.OrderBy(c => c.Order))
                if (!_CategoriesByName.ContainsKey(c.ParentName) || c.ParentName == c.Name)
                    racines.Add(BuildItem(c, paramsParCategorie, new HashSet<string>()));
            return racines.ToArray();
        }

        private CategoryTreeItem BuildItem(ParamCategory Category, Dictionary<string, List<Param>> ParamsParCategorie, HashSet<string> Chemin)
        {
            Chemin.Add(Category.Name);
            List<CategoryTreeItem> sous = new List<CategoryTreeItem>();
            foreach (ParamCategory c in _Categories.OrderBy(c => c.Order))
                if (c.ParentName == Category.Name && !Chemin.Contains(c.Name))
                    sous.Add(BuildItem(c, ParamsParCategorie, Chemin));
            Chemin.Remove(Category.Name);

            List<Param> liste;
            Param[] directs = ParamsParCategorie.TryGetValue(Category.Name, out liste) ? liste.ToArray() : new Param[0];
            return new CategoryTreeItem(Category, directs, sous.ToArray());
        }

        public IEnumerator<Param> GetEnumerator()
        {
            return _Params.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
