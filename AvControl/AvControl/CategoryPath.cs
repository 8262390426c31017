using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using TemplateObjet.Interfaces;

namespace AvControl
{
    /// <summary>
    /// Description résumée de CategoryPath.
    /// </summary>
    public class CategoryPath : IEnumerable<CategoryPath>
    {
        private string _Nom = null;
        private string _Image = null;
        private bool _IsEnabled = true;

        private bool _IsChildSorted = false;

        private ICategorizableItem _Object = null;
        private CategoryPath _Parent = null;
        private List<CategoryPath> _Childs = null;

        /// <summary>
        /// Le parent de l'enregistrement courant (null si racine).
        /// <seealso cref="HaveChilds"/>
        /// </summary>
        public CategoryPath Parent
        {//Getter
            get
            {
                return this._Parent;
            }
        }
        /// <summary>
        /// Le nom d'affichage de l'enregistrement courant.
        /// Nom du répertoire, ou titre de l'objet.
        /// </summary>
        public string Nom
        {//Getter and Setter
            get
            {
                if (this._Object != null)
                    return this._Object.Titre;
                else
                    return this._Nom;
            }
            set
            {
                if (this._Object != null)
                {
                    // When the object is not editable, the assignment is silently ignored.
                    if (this._Object.IsEditable == true)
                    {
                        this._Object.Titre = value;

                        // On demande le tri en cas de réorganisation
                        if (this._Parent != null)
                            this._Parent._IsChildSorted = false;
                    }
                }
                else
                {
                    this._Nom = value;

                    // On demande le tri en cas de réorganisation
                    if (this._Parent != null)
                        this._Parent._IsChildSorted = false;
                }
            }
        }
        /// <summary>
        /// Informe de l'activation de la sélection de l'enregistrement courant.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                if (this._Object != null)
                    return this._IsEnabled;
                else
                    return true;
            }
            set
            {
                // Directories are always enabled, so the setter does nothing for them.
                if (this._Object != null)
                    this._IsEnabled = value;
            }
        }
        /// <summary>
        /// Le chemin d'accés à l'image de l'enregistrement courant.
        /// Image du répertoire, ou image de l'objet (Exercice, colonne feuille, ...).
        /// </summary>
        public string Image
        {
            get
            {
                if (this._Object != null)
                    return this._Object.Image;
                else
                    return this._Image;
            }
            set
            {
                // An item's image comes from its object, so setting it on an item has no effect.
                if (this._Object == null)
                    this._Image = value;
            }
        }
        /// <summary>
        /// Indique que l'éléments courant est un répertoire ou un objet.
        /// </summary>
        public bool IsDirectory
        {
            get
            {
                if (this._Object != null)
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// Retourne le chemin complet de l'enregistrement sous la forme :
        /// Id_{Parent}/Id_{Item}
        /// </summary>
        public string CompleteId
        {
            get
            {
                // The Id is built recursively from the root. A directory whose _Nom is empty adds
                // no segment, but the separator has still been added, so the result can hold "//"
                // or end with "/".
                string Id = "";
                if (this._Parent != null)
                    Id += this._Parent.CompleteId;

                // The slash is added only when the ancestors produced some text, so a root item's
                // Id has no leading separator.
                if (Id != "")
                    Id += '/';

                if (this._Object != null)
                    Id += this._Object.Id;
                else if (this._Nom != "")
                    Id += this._Nom;

                return Id;
            }
        }
        /// <summary>
        /// La référence de l'objet courant.
        /// </summary>
        public ICategorizableItem Object
        {
            get
            {
                return this._Object;
            }
        }

        // Constructeur caché.
        private CategoryPath() { }

        /// <summary>
        /// Indique si l'enregistrement courant possède des sous enregistrements.
        /// </summary>
        /// <returns></returns>
        public bool HaveChilds()
        {
            if ((this._Childs != null) && (this._Childs.Count > 0))
                return true;
            else
                return false;
        }

        // Fonction de tri des éléments.
        // Lorsque l'un est un répertoire et que l'autre non, le répertoire est mis tout en haut.
        public static int SortingPath(CategoryPath A, CategoryPath B)
        {
            // Directories come before items whatever their names are. Two nodes of the same kind
            // compare by Nom with the culture-sensitive string.CompareTo, and a null Nom on A
            // throws.
            if (A.IsDirectory && !B.IsDirectory)
                return -1; // Replace A before B.
            else if (B.IsDirectory && !A.IsDirectory)
                return 1; // Replace B before A.
            else
                return A.Nom.CompareTo(B.Nom);
        }
        // Rechercher un élément enfant d'après son nom.
        // Retourne l'enregistrement si trouvé, null sinon.
        // Directory = true Si on recherche un répertoire, false si on recherche un enregistrement.
        private CategoryPath SearchChild(string Name, bool Directory)
        {
            // Calling this on an item node throws, because _Childs is null there.
            foreach (CategoryPath CEnreg in this._Childs)
            {
                // The name must match and so must the kind, so a folder and an item with the same
                // name can live side by side. Only the first match is returned.
                if ((CEnreg.Nom == Name) && ((CEnreg._Object == null) == Directory) )
                    return CEnreg;
            }

            return null;
        }

        /// <summary>
        /// Retourne l'ensemble des objets contenus dans l'enregistrement courant
        /// et dans ses sous répertoires.
        /// </summary>
        /// <returns></returns>
        public ICategorizableItem[] GetAllItems()
        {
            List<ICategorizableItem> LookedItems = new List<ICategorizableItem>();
            this._GetAllItems(this, LookedItems);
            return LookedItems.ToArray();
        }
        private void _GetAllItems(CategoryPath Entry, List<ICategorizableItem> LookedItems)
        {
            // The objects are collected depth-first in sorted order. When the starting node is
            // itself an item, the result is that single object.
            if (Entry.Object != null)
            {
                LookedItems.Add(Entry.Object);
            }
            else
            {
                // Recursion goes through the enumerator, so each directory visited also gets its
                // children sorted.
                foreach (CategoryPath item in Entry)
                    this._GetAllItems(item, LookedItems);
            }
        }

        /// <summary>
        /// Rechercher un répertoire d'après son nom.
        /// </summary>
        /// <param name="DirectoryName">Le nom du répertoire.</param>
        /// <returns>L'objet trouvé. Null sinon.</returns>
        public CategoryPath SearchDirectory(string DirectoryName)
        {
            return this.SearchChild(DirectoryName, true);
        }
        /// <summary>
        /// Rechercher un enregistrement d'après son nom.
        /// </summary>
        /// <param name="EntryName">Le nom de l'enregistrement.</param>
        /// <returns>L'objet trouvé. Null sinon.</returns>
        public CategoryPath SearchEntry(string EntryName)
        {
            return this.SearchChild(EntryName, false);
        }
        /// <summary>
        /// Rechercher un enregistrement d'après son Id récursivement parmis tout les enfants
        /// de l'enregistrement courant.
        /// </summary>
        /// <param name="Id">Sans le Nom du répertoire.</param>
        /// <returns></returns>
        public CategoryPath SearchRecursiveEntryById(string Id)
        {
            if (this.IsDirectory == false)
            {//Ici, on est sur un enregistrement
                // An item whose _Object.Id is null throws here. Among the children, the first
                // match found in list order wins.
                if (this._Object.Id == Id)
                    return this;
            }
            else
            {
                CategoryPath FoundCategory;
                // The children are read in raw list order, without sorting.
                foreach (CategoryPath CEnreg in this._Childs)
                {
                    FoundCategory = CEnreg.SearchRecursiveEntryById(Id);
                    if (FoundCategory != null)
                        return FoundCategory;
                }
            }

            return null;
        }

        /// <summary>
        /// Insérer une branche comme enfant directe de l'enregistrement courant.
        /// Seul l'enregistrement courant doit être un répertoire, le bout de la branche peut en contenir un ou non.
        /// l'ordre d'affichage sera effectif la prochaine requêtage de l'arbre.
        /// <seealso cref="IsDirectory"/>
        /// <seealso cref="CreateDirectory(string, string)"/>
        /// <seealso cref="CreateItem(ICategorizableItem, bool)"/>
        /// </summary>
        /// <param name="ChildToAdd">La branche à insérer.</param>
        public void AddChild(CategoryPath ChildToAdd)
        {
            // Duplicates are found by reference equality only. An existing child is left
            // untouched, and the parent is not changed either.
            if (this._Childs.Contains(ChildToAdd) == false)
            {
                // A child that still belongs to another node is not removed from that node's list,
                // so it can end up listed under two parents while pointing back only to this one.
                ChildToAdd._Parent = this;
                this._Childs.Add(ChildToAdd);
                this._IsChildSorted = false;
            }
        }
        /// <summary>
        /// Supprime un enregistrement. Si l'enregistrement possède des enfants
        /// ils sont également supprimés.
        /// </summary>
        /// <param name="ChildToRemove">Référence de l'enregistrement à supprimer.</param>
        public void RemoveChild(CategoryPath ChildToRemove)
        {
            int Index = this._Childs.IndexOf(ChildToRemove);
            if (Index >= 0)
            {
                // The removed branch keeps its _Parent reference. Its descendants are dropped only
                // in the sense that they are no longer reachable from this node.
                this._Childs.RemoveAt(Index);
            }
        }
        /// <summary>
        /// Sauvegarde l'état courant des CategoryPath dans une TemplateObjet.
        /// </summary>
        public void SaveChanges()
        {
            if (this._Object != null)
            {
                if (this._Object.IsEditable == true)
                {
                    StringBuilder Path = new StringBuilder();
                    CategoryPath CPTemp = this;
                    // This walks up through the ancestors and prepends each parent's name, so an
                    // item under Root/Budget gets "Root/Budget/" with a trailing slash. The item's
                    // own name is not part of the path.
                    while (CPTemp._Parent != null)
                    {
                        Path.Insert(0, '/');
                        Path.Insert(0, CPTemp._Parent.Nom);
                        CPTemp = CPTemp.Parent;
                    }

                    // The path is written only for editable items, so read-only items keep their
                    // stored CategoryPath. The root's own name is included in the path.
                    this._Object.CategoryPath = Path.ToString();
                }
            }
            else
            {
                // A directory writes nothing itself and only passes the save down to its children.
                // The children list is not sorted by this walk.
                foreach (CategoryPath CChilds in this._Childs)
                    CChilds.SaveChanges();
            }
        }

        /// <summary>
        /// Créer un répertoire.
        /// </summary>
        /// <param name="Nom">Le nom du répertoire.</param>
        /// <param name="Image">L'image du répertoire.</param>
        /// <returns></returns>
        public static CategoryPath CreateDirectory(string Nom, string Image)
        {
            // Only directories get a child list. Items keep _Childs null, so HaveChilds returns
            // false for them.
            return new CategoryPath { _Nom = Nom, _Image = Image, _Childs = new List<CategoryPath>() };
        }
        /// <summary>
        /// Créer un enregistrement.
        /// </summary>
        /// <param name="Object"></param>
        /// <param name="IsEnabled"></param>
        /// <returns></returns>
        public static CategoryPath CreateItem(ICategorizableItem Object, bool IsEnabled)
        {
            // The Object is not checked for null. A null value makes the node act as a directory
            // without a child list.
            return new CategoryPath { _Object = Object, _IsEnabled = IsEnabled };
        }
        
        #region IEnumerable Member
        /// <summary>
        /// Retourne un Enumerator des enfants triés (répertoires en premier, puis par nom).
        /// </summary>
        /// <returns>IEnumerator</returns>
        public IEnumerator<CategoryPath> GetEnumerator()
        {
            // Children are re-sorted on every enumeration until _IsChildSorted is set, and nothing
            // shown sets it to true. Renames and AddChild set it back to false so that the next
            // enumeration reorders the list.
            if (this._IsChildSorted == false)
                this._Childs.Sort(CategoryPath.SortingPath);
            // Enumerating an item node throws, because only CreateDirectory allocates _Childs.
            // Modifying the list while the enumerator is live makes List throw on the next
            // MoveNext.
            return this._Childs.GetEnumerator();
        }
        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            if (this._IsChildSorted == false)
                this._Childs.Sort(CategoryPath.SortingPath);
            return this._Childs.GetEnumerator();
        }
        #endregion
    }
}
