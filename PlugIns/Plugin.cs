/*
 * Defines the client plugin model: a Plugin groups PluginEntry objects and decides from a licence
 * whether they may be used, and entry subclasses add a window name, a tab container or tree-item
 * data. The Plugin constructor fills the name, dependency, priority, entries and licence needs
 * from virtual getters, then attaches every entry to itself so entries can reach the plugin's
 * manager and name. The manager is set afterwards through SetPluginManager, Initialization runs
 * OnInitialization once, and SortByPriority orders plugins by priority, then by name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using IOLicence;
using TemplateObjet;
using PlugIns.Addons;
using System.Reflection.Emit;
using LoadResources;
using System.ComponentModel;
using TemplateObjet.ParamsControl;
using logger;

#pragma warning disable 1591

namespace PlugIns
{
    /// <summary>
    /// Entry tied to a named window instead of being launched directly; IsDirectLaunchable returns
    /// false, and OnThemeChanged reloads the optional icon.
    /// </summary>
    public abstract class PluginWindowsAddon : PluginEntry
    {
        /// <summary>
        /// Nom de la fenêtre à compléter, par exemple Client pour la fenêtre du client
        /// </summary>
        public readonly string WindowToComplete;
        /// <summary>
        /// Icone (facultatif)
        /// </summary>
        public readonly PluginIcon pIcon = null;

        public PluginWindowsAddon(string Window, string EntryName, string EntryIcon, Type EntryType, params CSTRights[] Rights):base(EntryName,  EntryType, Rights)
        {
            WindowToComplete = Window;
            // An empty icon name leaves pIcon null, and any exception while loading images is
            // swallowed and also leaves pIcon null, so callers must handle a missing icon.
            try
            {
                if (EntryIcon != "")
                    pIcon = new PluginIcon(EntryIcon);
            }
            catch
            {
                pIcon = null;
            }
        }

        /// <summary>
        /// This overload never creates an icon, so pIcon stays null and OnThemeChanged does
        /// nothing.
        /// </summary>
        public PluginWindowsAddon(string Window, string EntryName, Type EntryType, params CSTRights[] Rights)
            : base(EntryName, EntryType, Rights)
        {
            WindowToComplete = Window;
        }

        public override bool IsDirectLaunchable()
        {
            return false;
        }
        public override void OnThemeChanged()
        {
            if (pIcon!=null)
                pIcon.ReloadIcons();
        }
    }

    /// <summary>
    /// Adds the name of the container that receives the extra tab and otherwise behaves like its
    /// base.
    /// </summary>
    public class PluginWindowsAddonTab : PluginWindowsAddon
    {
        /// <summary>
        /// Nom du container qui va recevoir l'onglet supplémentaire
        /// </summary>
        public readonly string ContainerName;
        
        public PluginWindowsAddonTab(string Window, string Container, string EntryName, string EntryIcon, Type EntryType, params CSTRights[] Rights)
            : base(Window, EntryName, EntryIcon, EntryType, Rights)
        {
            ContainerName = Container;
        }

        public PluginWindowsAddonTab(string Window, string Container, string EntryName, Type EntryType, params CSTRights[] Rights)
            : base(Window, EntryName, EntryType, Rights)
        {
            ContainerName = Container;
        }
    }

    #region Plugins client

    /// <summary>
    /// Enumerating a Plugin yields its PluginEntries in the order GetEntries returned them.
    /// </summary>
    public abstract class Plugin : IEnumerable
    {
        public readonly string[] PluginsNeeded = null;
        public readonly string PluginDepend;
        public readonly string PluginName;
        public readonly PluginEntry[] PluginEntries;
        protected readonly IOLicenceOptions[] _PluginLicenceOptionsNeeded;
        readonly string[] _SpecifiquesClientNeeded = null;
        private bool _Inited = false;
        /// <summary>
        /// Replaced by GetPriority in the constructor; lower values sort first in SortByPriority.
        /// </summary>
        public readonly int PluginPriority = 500;
        /// <summary>
        /// Valeur de l'objet de paramétrage liés au plug-in (facultatif) : valide seulement après le point d'entrée ApplyParams
        /// </summary>
        public IParamsValues ParamsValues = null;

        protected abstract PluginEntry[] GetEntries();
        /// <summary>
        /// Recherche du plugin via son identité texte
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public PluginEntry this[string Name]
        {
            get
            {
                // Matching ignores case: the searched name is lowercased once here, and each entry
                // compares it with its own lowercased Name. The first entry that answers wins, and
                // a null Name throws.
                string LName = Name.ToLower();
                foreach (PluginEntry pl in PluginEntries)
                {
                    PluginEntry res = pl.SearchPlugEntry(LName);
                    if (res != null)
                        return res ;
                }
                return null;
            }
        }

        public PluginManager Manager
        {
            get
            {
                return _Manager;
            }
        }

        private PluginManager _Manager = null;

        /// <summary>
        /// Starts empty; nothing in Plugin itself adds to it.
        /// </summary>
        internal List<Plugin> ChildsPlugins = new List<Plugin>();
        protected virtual IOLicenceOptions[] GetLicenceNeed()
        {
            return new IOLicence.IOLicenceOptions[0];
        }
        protected virtual string GetDependPlugin()
        {
            return "";
        }

        protected virtual string GetSpecificsNeed()
        {
            return null;
        }
        /// <summary>
        /// Retourne l'ensemble des catégories de filtres dynamique utilisées par les filtres de ce plugin
        /// </summary>
        /// <remarks>
        /// <example>
        /// <code>
        /// public string GetFiltersDynamiqueCategories()
        /// {
        ///     return "Clients"; 
        /// }
        /// </code>
        /// </example>
        /// Gérer le retour de plusieurs catégories utilisées et séparées par des virgules : 
        /// <example>
        /// <code>
        /// public string GetFiltersDynamiqueCategories()
        /// {
        ///     return "Clients, Cloture"; 
        /// }
        /// </code>
        /// </example>
        /// </remarks>
        public virtual object[] GetFiltersCategories()	
        {
            return null;
        }

        public virtual void Registering(PluginManager Manager, bool FullRegister)
        {

        }
        protected virtual void OnInitialization()
        {
        }

        public void Initialization()
        {
            // OnInitialization runs at most once per instance. The flag is set only after it
            // returns, so if it throws, a later call runs it again.
            if (!_Inited)
            {
                OnInitialization();
                _Inited = true;
            }
        }

        public virtual void OnInitContext(object context)
        {

        }

        protected virtual int GetPriority()
        {
            return 500;
        }

        /// <summary>
        /// Obtient le nom du plugin - doit obligatoirement être étendu pour devenir accessible
        /// </summary>
        /// <returns></returns>
        protected virtual string GetName()
        {
            // The default joins the assembly's full name and the type's full name with a dot,
            // which gives a distinct name for each type in each assembly.
            return GetType().Assembly.FullName + "." + GetType().FullName;
        }


        /// <summary>
        /// Constructeur du plugin
        /// </summary>
        public Plugin()
        {

            // These virtual getters run from the base constructor, before any derived constructor
            // body, so overrides must not rely on fields that a derived constructor sets.
            PluginName = GetName();
            PluginDepend = GetDependPlugin();
            PluginPriority = GetPriority();
            PluginEntries = GetEntries();
            _PluginLicenceOptionsNeeded = GetLicenceNeed();
            string SpecifiquesNeeded = GetSpecificsNeed();
            if (SpecifiquesNeeded != null && SpecifiquesNeeded != "")
            {
                List<string> list = new List<string>();
                // Splits on commas, semicolons and spaces, then trims, lowercases and drops empty
                // pieces: "Clients, Cloture" splits into "Clients", "", "Cloture" and keeps
                // ["clients", "cloture"]. A null or empty string leaves the array null, which
                // means no specific is required.
                string[] resultat = SpecifiquesNeeded.Split(new char[] { ',', ';', ' ' });
                foreach (string Elt in resultat)
                {
                    string LElt = Elt.Trim().ToLower();
                    if (LElt != "")
                        list.Add(LElt);
                }
                _SpecifiquesClientNeeded = list.ToArray();
            }
            else
                _SpecifiquesClientNeeded = null;
            // Each entry gets this plugin as its parent, which the entry's ControlLicence,
            // GetUniqueIdentifier, Launch and ToString rely on.
            foreach (PluginEntry e in PluginEntries)
                e.SetParentPlugin(this);
        }

        
        internal void SetPluginManager(PluginManager Manager)
        {
            _Manager = Manager;
        }

        public virtual void SetParamsList(ParamsSet Params)
        {
        }


        public virtual void ApplyParams(IParamsValues ParamsValues)
        {
            // ParamsValues becomes valid only through this assignment, so an override must call
            // the base method or set the field itself.
            this.ParamsValues = ParamsValues;

        }
        public bool ControlLicence(IOLicence.IOLicence Licence)
        {
            // Specifics are checked first: when any are required, a null licence fails and the
            // licence must contain all of them. Then an empty option list passes; otherwise the
            // licence must be non-null and contain every option. For example, no specifics and no
            // options give true even with a null licence.
            if (_SpecifiquesClientNeeded != null)
            {
                if (Licence == null)
                    return false;
                if (!Licence.ContainsAllSpecifics(_SpecifiquesClientNeeded))
                    return false;
            }
            if (_PluginLicenceOptionsNeeded == null || _PluginLicenceOptionsNeeded.Length == 0)
                return true;
            if (Licence == null)
                return false;
            return Licence.ContainsAll(_PluginLicenceOptionsNeeded);
        }

        public virtual void NewSessionStarted()
        {

        }
        public override string ToString()
        {
            // The display text is the plugin name translated through LoadPack.
            return LoadPack.Translate(PluginName);
        }

        public virtual object[] GetBaseInstallationObjects()
        {
            return null;
        }
        public virtual string GetFiltersDynamiqueCategories()
        {
            return null;
        }
        public Assembly Assembly
        {
            get
            {
                // GetExecutingAssembly here returns the assembly that holds this getter's code,
                // which is the assembly of the Plugin base class.
                return Assembly.GetExecutingAssembly();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return PluginEntries.GetEnumerator();
        }
        public static int SortByPriority(Plugin X, Plugin Y)
        { 
            // Sorts ascending by PluginPriority and breaks ties by comparing PluginName:
            // priorities 100 and 500 put the 100 plugin first, and two plugins at 500 are ordered
            // by name.
            if (X.PluginPriority > Y.PluginPriority)
                return 1;
            else if (X.PluginPriority < Y.PluginPriority)
                return -1;
            else
            {
                return X.PluginName.CompareTo(Y.PluginName);
            }
        }
    }


    /// <summary>
    /// Entry exposed as a categorizable tree item: its Name and CallEntry serve as the task name
    /// and object type, and it also keeps a category path, an image name and a configuration type
    /// name string.
    /// </summary>
    public class PluginCronTache : PluginEntry, TemplateObjet.Interfaces.ICategorizableItem
    {

        public string TacheCronName
        {
            get
            {
                return Name;
            }
        }

        public Type TacheCronObjectType
        {
            get
            {
                return CallEntry;
            }
        }

        public string VisualConfigObjectType
        {
            get
            {
                return _VisualConfigObjectType;
            }
        }
        private string _VisualConfigObjectType = null;

        public PluginCronTache(string TacheCronName, Type TacheCronObjectType, string VisualTCConfigObjectType, string Cat, params CSTRights[] Rights)
            : base(TacheCronName, TacheCronObjectType, Rights)
        {
            _Categorie = Cat;
            _VisualConfigObjectType = VisualTCConfigObjectType;
        }

        public PluginCronTache(string TacheCronName, Type TacheCronObjectType, string VisualTCConfigObjectType, string Cat, string Img, params CSTRights[] Rights)
            : base(TacheCronName, TacheCronObjectType, Rights)
        {
            _Categorie = Cat;
            _Image = Img;
            _VisualConfigObjectType = VisualTCConfigObjectType;
        }

        /// <summary>
        /// Without a category or image, both stay "", which puts the item at an empty category
        /// path.
        /// </summary>
        public PluginCronTache(string TacheCronName, Type TacheCronObjectType, string VisualTCConfigObjectType, params CSTRights[] Rights)
            : base(TacheCronName, TacheCronObjectType, Rights)
        {
            _VisualConfigObjectType = VisualTCConfigObjectType;
        }

        private string _Categorie = "";
        private string _Image = "";

        #region ICategorizableItem Membres pour l'arborecence

        public string Image { get { return _Image; } }
        public string CategoryPath { get { return _Categorie; } set { _Categorie = value; } }
        public bool AlwaysVisible { get { return false; } }
        /// <summary>
        /// Id is the entry's unique identifier, "PluginName|TypeFullName", or "" when no type was
        /// given.
        /// </summary>
        public string Id { get { return GetUniqueIdentifier(); } }
        public string Titre
        {
            get
            {
                // Titre reads and writes the same title that RefreshTitles keeps, so a later
                // RefreshTitles call overwrites a value set here whenever the recomputed title
                // differs.
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }
        public bool IsEditable { get { return false; } }
        public bool IsEnabled(Rights rights)
        {
            // The enabled state depends only on rights, never on the licence.
            return ControlRights(rights);
        }


        #endregion

        public override bool IsDirectLaunchable()
        {
            return false;
        }
    }





    #endregion

}
