/*
 * Loads plug-in assemblies from a folder, creates each exported Plugin subclass and registers it
 * under its PluginName, grouping window add-on entries by lowercased target window name. After
 * each scan, parent/child links are rebuilt from PluginDepend, and lookup tables (cron tasks,
 * SOAP, update and web form entries, plus all entries by unique identifier) are built in fresh
 * collections and then swapped into the fields; readers copy a field reference before using it.
 * GetAddonsForWindow filters entries with the licence and rights set by Attrib, which are null
 * until Attrib is called. The remaining methods pass calls on to every registered plug-in, and
 * GetSortPlugEntries orders entries by plug-in priority adjusted by each entry's RefPriority.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Drawing;
using System.Net.Security;
using System.IO;
using System.Reflection;
using TemplateObjet;
using TemplateObjet.API;
using logger;
using IOLicence;
using TemplateObjet.ParamsControl;
using System.Security.Cryptography.X509Certificates;

using LoadResources;

namespace PlugIns
{
    /// <summary>
    /// Gestionnaire des Plugs IN/OUT
    /// </summary>
    public partial class PluginManager : IEnumerable
    {
        /// <summary>
        /// Assemblies kept by LookForPlugins, in load order; CreateInstance and TypeExists search
        /// only these. Cleared only when a scan is asked to clean first.
        /// </summary>
        private List<Assembly> _LoadedAssemblies = new List<Assembly>();
        /// <summary>
        /// Window add-on entries keyed by lowercased WindowToComplete; filled by AddPlugin and read
        /// under the same lock by GetAddonsForWindow.
        /// </summary>
        Dictionary<string, List<PluginEntry>> _PluginWindowsAddon = new Dictionary<string, List<PluginEntry>>();
        /// <summary>
        /// Registered plug-ins keyed by PluginName; AddPlugin keeps the first plug-in of a given
        /// name and ignores later ones.
        /// </summary>
        private Dictionary<string, Plugin> _PlugInsRef = new Dictionary<string, Plugin>();
        /// <summary>
        /// This and the tables below are replaced by assignment in ComputePluginsObjects, so they
        /// stay empty until the first scan, and a plug-in added directly through AddPlugin shows up
        /// in them only after the next scan.
        /// </summary>
        private PluginCronTache[] _CronTasks = new PluginCronTache[0];
        private Dictionary<string, PluginCronTache> _CronTasksDict = new Dictionary<string, PluginCronTache>();
        private Dictionary<string, PluginSOAP> _SoapDict = new Dictionary<string, PluginSOAP>();
        private Dictionary<string, PluginEntry> _PluginsDict = new Dictionary<string, PluginEntry>();
        private Dictionary<string, PluginMAJTraitment> _MajDict = new Dictionary<string, PluginMAJTraitment>();
        /// <summary>
        /// Keyed by entry Name; when two web forms share a name, TryAdd keeps the first one met.
        /// </summary>
        private ConcurrentDictionary<string, PluginWebForm> _WebAppsDict = new ConcurrentDictionary<string, PluginWebForm>();
        
        
        /// <summary>
        /// Returns the array itself, holding the cron entries found by the latest scan.
        /// </summary>
        public PluginCronTache[] CronTasks { get { return _CronTasks; } }

        /// <summary>
        /// Accède à un plug-in à partir de son nom
        /// </summary>
        public Plugin this[string Name]
        {
            // Returns null for an unknown name instead of throwing; a null name still throws from
            // ContainsKey.
            get
            {
                if (_PlugInsRef.ContainsKey(Name))
                    return _PlugInsRef[Name];
                return null;
            }
        }
        /// <summary>
        /// Retourner la liste des plug-ins indexés sur leur nom 
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Plugin> GetPluginsRefList()
        {
            // Returns the live internal dictionary, so changes made by the caller alter the
            // registry directly.
            return _PlugInsRef;            
        }

        /// <summary>
        /// Retourne l'entrée de plug-in correspondant à l'identifiant unique
        /// </summary>
        /// <returns></returns>
        public PluginEntry GetPluginEntry(string Identifier)
        {
            // The part before the first '|' names the plug-in; e.g. "Sales|X" looks up plug-in
            // "Sales" and then compares the whole string with each entry's GetUniqueIdentifier. A
            // string without '|' returns null without searching.
            string[] Base = Identifier.Split('|');
            if (Base.Length > 1)
            {
                Plugin plug = this[Base[0]];
                if (plug != null)
                    foreach (PluginEntry plugin in plug)
                    {
                        if (plugin.GetUniqueIdentifier() == Identifier)
                            return plugin;
                    }
            }
            return null;
        }

        /// <summary>
        /// Retourne l'entrée de plug-in correspondant au type appelé
        /// </summary>
        /// <returns></returns>
        public PluginEntry GetPluginEntry(Type Identifier)
        {
            // Linear search over all plug-ins in enumeration order; the first entry whose
            // CallEntry equals the type exactly wins, a subclass does not match.
            foreach (Plugin plug in this)
                if (plug != null)
                    foreach (PluginEntry plugin in plug)
                        if (plugin.CallEntry == Identifier)
                            return plugin;
            return null;
        }

        /// <summary>
        /// Retourne la liste des entrées de plug-ins
        /// </summary>
        /// <returns></returns>
        public List<PluginEntry> GetAllEntries()
        {
            // Entries whose name ends with "-" are left out, which also hides them from
            // SignalThemeChange.
            List<PluginEntry> entries = new List<PluginEntry>();
            foreach (Plugin plug in this)
                foreach (PluginEntry entry in plug)
                    if (!entry.Name.EndsWith("-"))
                        entries.Add(entry);
            return entries;
        }

        IOLicence.Rights _Rights = null;
        IOLicence.IOLicence _Licence = null;

        /// <summary>
        /// Représente les droits du plug-in
        /// </summary>
        public IOLicence.Rights Rights { get { return _Rights; } }

        /// <summary>
        /// Représente la licence logiciel du plug-in
        /// </summary>
        public IOLicence.IOLicence Licence { get { return _Licence; } }




        /// <summary>
        /// Does nothing; Attrib sets licence and rights, and LookForPlugins or AddPlugin fill the
        /// registry.
        /// </summary>
        public PluginManager()
        {
        }


        /// <summary>
        /// Null arguments are replaced by a default licence and a Rights(false) instance, so after
        /// this call both properties are non-null. The object casts make the null tests plain
        /// reference comparisons.
        /// </summary>
        public void Attrib(IOLicence.IOLicence UserLicence, IOLicence.Rights UserRights)
        {
            if ((object)UserLicence != null)
                _Licence = UserLicence;
            else
                _Licence = new IOLicence.IOLicence();
            if ((object)UserRights != null)
                _Rights = UserRights;
            else
                _Rights = new IOLicence.Rights(false);
        }

        /// <summary>
        /// Forcer la définition des titres de plugins
        /// </summary>
        public void RefreshTitles()
        {
            // Each entry recomputes its own titles; entries ending with "-" are included here,
            // unlike GetAllEntries.
            foreach (Plugin plug in _PlugInsRef.Values)
                foreach (PluginEntry plguin in plug.PluginEntries)
                    plguin.RefreshTitles();
        }

        public PlugIns.Addons.PluginIDialModule[] GetWebModules()
        {
            List<PlugIns.Addons.PluginIDialModule> mods = new List<Addons.PluginIDialModule>();
            foreach (Plugin plug in _PlugInsRef.Values)
            {
                // An exception while enumerating one plug-in is swallowed, so it contributes the
                // modules found before the failure and the other plug-ins are still scanned.
                try
                {
                    foreach (PluginEntry entry in plug)
                    {
                        if (entry is PlugIns.Addons.PluginIDialModule)
                            mods.Add((PlugIns.Addons.PluginIDialModule)entry);
                    }
                }
                catch { }
            }
            return mods.ToArray();
        }

        /// <summary>
        /// Rebuilds parent/child links from scratch: every ChildsPlugins list is emptied, then each
        /// plug-in is added to the children of the plug-in named by its PluginDepend, with an empty
        /// PluginDepend meaning no parent.
        /// </summary>
        public void RecomputeLinks()
        {
            // D'abord on reset les liens
            foreach (Plugin plugin in _PlugInsRef.Values)
                plugin.ChildsPlugins.Clear();

            // Actualiser les liens internes
            Plugin dp;
            foreach (Plugin plugin in _PlugInsRef.Values)
            {
                try
                {
                    if (plugin.PluginDepend != "")
                    {
                        // A dependency name that is not registered makes the dictionary indexer
                        // throw; the catch skips that link only.
                        dp = _PlugInsRef[plugin.PluginDepend];
                        if (dp != null)
                            dp.ChildsPlugins.Add(plugin);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Indique si l'objet porte un attribut de nom de plugin
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public bool HavePluginNameAttribute(object o)
        {
            try
            {
                object[] p;
                // For an enum value the attribute is read from the field of that member, otherwise
                // from the object's type. A null object, or an enum value with no named member
                // (GetName gives null and GetField then throws), ends in the catch and returns
                // false.
                Type t = o.GetType();
                if (o is Enum)
                {
                    string s = Enum.GetName(t, o);
                    FieldInfo fi = t.GetField(s);
                    p = fi.GetCustomAttributes(typeof(PluginNameAttribute), false);
                }
                else
                {
                    // inherit is false, so an attribute declared only on a base type is not seen.
                    p = t.GetCustomAttributes(typeof(PluginNameAttribute), false);
                }
                if (p.Length > 0)
                {
                    // Only the first attribute counts; its content is not used for the answer.
                    PluginNameAttribute pna = (PluginNameAttribute)p[0];
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Same attribute lookup as HavePluginNameAttribute, then returns the plug-in registered
        /// under the attribute's PluginName; a name not registered throws inside and yields null.
        /// </summary>
        public Plugin GetPluginByPluginNameAttribute(object o)
        {
            try
            {
                object[] p;
                Type t = o.GetType();
                if (o is Enum)
                {
                    string s = Enum.GetName(t, o);
                    FieldInfo fi = t.GetField(s);
                    p = fi.GetCustomAttributes(typeof(PluginNameAttribute), false);
                }
                else
                {
                    p = t.GetCustomAttributes(typeof(PluginNameAttribute), false);
                }
                if (p.Length > 0)
                {
                    PluginNameAttribute pna = (PluginNameAttribute)p[0];
                    return _PlugInsRef[pna.PluginName];
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Notification du chargement d'un fichier de plug-in
        /// </summary>
        public delegate void LoadedPluginEventHandler(PluginManager Manager, string PluginFileName);

        /// <summary>
        /// Recherche les plugins dans le répertoire spécifié, avec l'extension "PluginsTerm"
        /// </summary>
        /// <param name="PathPlugins"></param>
        /// <param name="PluginsTerm"></param>
        /// <param name="CleanBefore"></param>
        /// <param name="Controller"></param>
        /// <param name="FullRegister"></param>
        public void LookForPlugins(string PathPlugins, string PluginsTerm, bool CleanBefore, LoadedPluginEventHandler Controller, bool FullRegister, params string[] exceptions)
        {
            // CleanBefore forgets window add-ons, plug-ins and assemblies; the lookup tables keep
            // their old contents until ComputePluginsObjects replaces them at the end of this
            // scan.
            if (CleanBefore)
            {
                lock (this)
                {
                    _PluginWindowsAddon.Clear();

                    _PlugInsRef.Clear();

                    // Oubliés ce qui a déjà été chargé
                    _LoadedAssemblies.Clear();
                }
            }
            // After the file loop, links and lookup tables are rebuilt even if every file failed
            // to load.
            try
            {
                // PluginsTerm is a Directory.GetFiles search pattern, e.g. "*.dll"; a missing
                // folder throws and is rethrown below with a translated prefix.
                string[] Files = Directory.GetFiles(PathPlugins, PluginsTerm);
                foreach (string str in Files)
                {
                    bool Load = true;
                    // Exceptions are matched as prefixes of the full paths that GetFiles returns,
                    // which start with PathPlugins, so an exception must include that folder; e.g.
                    // PathPlugins + "\\Old" skips both "Old.dll" and "OldTools.dll".
                    if (exceptions != null)
                        foreach (string except in exceptions)
                            if (str.StartsWith(except))
                            {
                                Load = false;
                                break;
                            }
                    if (Load)
                    {
                        // The callback runs before loading, so it is also called for a file that
                        // then fails.
                        if (Controller != null)
                            Controller(this, str);

                        // Any failure with one file is swallowed. The assembly is kept before its
                        // types are read, and plug-ins already added from it stay registered; a
                        // type that cannot be created ends the processing of that file's remaining
                        // types.
                        try
                        {
                            // Charger le plugin
                            Assembly MonPlugIn = Assembly.LoadFrom(str);

                            // Référence à ne pas libérer
                            _LoadedAssemblies.Add(MonPlugIn);

                            foreach (Type type in MonPlugIn.GetExportedTypes())
                            {
                                // IsSubclassOf matches direct and indirect subclasses of Plugin,
                                // each created through its parameterless constructor and
                                // registered through AddPlugin.
                                if (type.IsSubclassOf(typeof(Plugin)))
                                {
                                    Plugin p = Activator.CreateInstance(type) as Plugin;
                                    AddPlugin(p, FullRegister);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // Recheck Links
                RecomputeLinks();

                // Compute objects (tables)
                ComputePluginsObjects();
            }
            catch (Exception ex)
            {
                // Only the message is kept; the caught exception is not attached as inner
                // exception.
                throw new Exception(LoadPack.Translate("Erreur à l'intégration des plugins : ") + ex.Message);
            }
        }

        /// <summary>
        /// Crée une instancec à partir d'un type donné
        /// </summary>
        /// <param name="TypeName">Nom du type</param>
        /// <returns>Instance du nouveau dataset ou NULL si le dataset n'a pu être crée</returns>
        public object CreateInstance(string TypeName)
        {
            // An empty assembly name makes the two-argument overload try every loaded assembly.
            return CreateInstance("", TypeName);
        }
        /// <summary>
        /// Crée une instancec à partir d'un type donné
        /// </summary>
        /// <param name="AssemblyName">Nom de l'assembly</param>
        /// <param name="TypeName">Nom du type</param>
        /// <returns>Instance du nouveau dataset ou NULL si le dataset n'a pu être crée</returns>
        public object CreateInstance(string AssemblyName, string TypeName)
        {
            // Names are lowercased on both sides, so assembly matching ignores case. The first
            // non-null instance in load order is returned; TypeName goes to
            // Assembly.CreateInstance as given, so it must be the full type name.
            AssemblyName = AssemblyName.ToLower();
            foreach (Assembly assy in _LoadedAssemblies)
            {
                if ((AssemblyName == "") || (AssemblyName == assy.GetName().Name.ToLower()))
                {
                    object result = assy.CreateInstance(TypeName);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        public bool TypeExists(string AssemblyName, string TypeName)
        {
            // Unlike CreateInstance, only exported (public) types are checked, by exact comparison
            // of their full name.
            AssemblyName = AssemblyName.ToLower();
            foreach (Assembly assy in _LoadedAssemblies)
            {
                if ((AssemblyName == "") || (AssemblyName == assy.GetName().Name.ToLower()))
                {
                    foreach (Type t in assy.GetExportedTypes())
                    {
                        if (t.FullName == TypeName)
                            return true;
                    }
                }
            }
            return false;
        }



        /// <summary>
        /// Shared empty result, so callers get an empty array, not null, when no add-on targets a
        /// window.
        /// </summary>
        private static PluginEntry[] NoAddon = new PluginEntry[0];

        /// <summary>
        /// Obtenir les addons pour une fenêtre
        /// </summary>
        /// <param name="FullQualifiedName"></param>
        /// <returns></returns>
        public PluginEntry[] GetAddonsForWindow(string FullQualifiedName)
        {
            // Lowercased to match the keys written by AddPlugin, so window names compare without
            // regard to case.
            string Name = FullQualifiedName.ToLower();

            lock (this)
            {
                if (_PluginWindowsAddon.ContainsKey(Name))
                {
                    List<PluginEntry> entries = _PluginWindowsAddon[Name];
                    List<PluginEntry> result = new List<PluginEntry>();
                    // An entry is kept only when its Control accepts the current licence and
                    // rights; a new array is built on each call.
                    foreach (PluginEntry childs in entries)
                        if (childs.Control(_Licence, _Rights))
                            result.Add(childs);
                    return result.ToArray();
                }
                return NoAddon;
            }
        }
        /// <summary>
        /// Obtenir le programme de mise à jour attaché à ce nom
        /// </summary>
        /// <returns></returns>
        public Type GetMAJTraitment(string TraitmentName)
        {
            return null;
        }


        /// <summary>
        /// Sort record for GetSortPlugEntries: ordered by FinalSortKey first, then by plug-in
        /// priority, then by entry name.
        /// </summary>
        class sortingEntry
        {
            public int PluginPriority;
            public PluginEntry PluginEntry;
            public string FinalSortKey;
            public override string ToString()
            {
                return PluginEntry.Name;
            }

            /// <summary>
            /// Keys compare as strings, so a moved key sorts right after its base; e.g.
            /// "n00000003+" falls after "n00000003" and before "n00000004". On equal keys, the
            /// entry with the higher plug-in priority goes later, and equal priorities fall back to
            /// name order.
            /// </summary>
            public static int PrioritySorter(sortingEntry entry1, sortingEntry entry2)
            {
                int result = entry1.FinalSortKey.CompareTo(entry2.FinalSortKey);
                if (result == 0)
                {
                    if (entry1.PluginPriority == entry2.PluginPriority)
                        result = entry1.PluginEntry.Name.CompareTo(entry2.PluginEntry.Name);
                    else
                        if (entry1.PluginPriority > entry2.PluginPriority)
                            return 1;
                        else
                            return -1;
                }
                return result;
            }
        }



        /// <summary>
        /// Signal a theme change
        /// </summary>
        public void SignalThemeChange()
        {
            // Goes through GetAllEntries, so entries whose name ends with "-" are not told about
            // the theme change.
            foreach (PluginEntry entry in GetAllEntries())
                entry.OnThemeChanged();
        }

        /// <summary>
        /// Add a new plugin and register all entries
        /// </summary>
        /// <param name="PlugToAdd"></param>
        /// <param name="FullRegister"></param>
        public void AddPlugin(Plugin PlugToAdd, bool FullRegister)
        {
            // The manager is set on the plug-in even when its name is already taken; such a
            // duplicate then gets no Registering call and is not stored. Registering runs before
            // the plug-in enters _PlugInsRef, so the name indexer cannot find it yet during that
            // call.
            lock (this)
            {
                PlugToAdd.SetPluginManager(this);

                if (!_PlugInsRef.ContainsKey(PlugToAdd.PluginName))
                {
                    // La signature de rappel de plugin facilite la copie en annexe de types, d'objets ou de données par assembly dans le host
                    PlugToAdd.Registering(this, FullRegister);
                    _PlugInsRef.Add(PlugToAdd.PluginName, PlugToAdd);
                    foreach (PluginEntry entry in PlugToAdd.PluginEntries)
                    {
                        // Si il s'agit d'un addon fenêtre
                        if (entry is PluginWindowsAddon)
                        {
                            // The target window name is lowercased to form the key that
                            // GetAddonsForWindow looks up.
                            string n = (entry as PluginWindowsAddon).WindowToComplete.ToLower();
                            if (!_PluginWindowsAddon.ContainsKey(n))
                                _PluginWindowsAddon.Add(n, new List<PluginEntry>());
                            _PluginWindowsAddon[n].Add(entry);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recherche les plugins dans le répertoire spécifié, avec l'extension "PluginsTerm"
        /// </summary>
        /// <param name="PathPlugins"></param>
        /// <param name="PluginsTerm"></param>
        /// <param name="CleanBefore"></param>
        /// <param name="Controller"></param>
        /// <param name="FullRegister"></param>
        public void UILookForPlugins(string PathPlugins, string PluginsTerm, bool CleanBefore, LoadedPluginEventHandler Controller, bool FullRegister)
        {
            // Same as LookForPlugins with no excluded paths.
            LookForPlugins(PathPlugins, PluginsTerm, CleanBefore, Controller, FullRegister, new string[0]);
        }

        /// <summary>
        /// Every table is built in locals and the fields are assigned only after the loop, so a
        /// reader that copied a field reference sees either the whole old table or the whole new
        /// one. Each entry goes into entrydic first, then into at most one typed table, chosen by
        /// the first match among cron, SOAP, update and web form.
        /// </summary>
        private void ComputePluginsObjects()
        {
            List<PluginCronTache> crons = new List<PluginCronTache>();
            Dictionary<string, PluginCronTache> crondic = new Dictionary<string, PluginCronTache>();
            Dictionary<string, PluginSOAP> soapdic = new Dictionary<string, PluginSOAP>();
            Dictionary<string, PluginMAJTraitment> majdic = new Dictionary<string, PluginMAJTraitment>();
            Dictionary<string, PluginEntry> entrydic = new Dictionary<string, PluginEntry>();
           
            ConcurrentDictionary<string, PluginWebForm> webdic = new ConcurrentDictionary<string, PluginWebForm>();
            

            foreach (Plugin plug in _PlugInsRef.Values)
            {
                try
                {
                    foreach (PluginEntry pentry in plug)
                    {
                        try
                        {
                        // A duplicate unique identifier or name throws and only that entry is
                        // skipped; the plug-in's other entries are still registered.
                        entrydic.Add(pentry.GetUniqueIdentifier(), pentry);
                        // Because entrydic is filled first, an entry refused by a typed table
                        // still stays findable by SearchPluginEntryById. Cron tasks are keyed by
                        // unique identifier; SOAP and update entries are keyed by Name, and a
                        // duplicate name throws and skips only that entry.
                        if (pentry is PluginCronTache)
                        {
                            PluginCronTache pc = (PluginCronTache)pentry;
                            crons.Add(pc);
                            crondic.Add(pc.GetUniqueIdentifier(), pc);
                        }
                        else
                            if (pentry is PluginSOAP)
                            {
                                soapdic.Add(pentry.Name, (PluginSOAP)pentry);
                            }
                            else
                                if (pentry is PluginMAJTraitment)
                                {
                                    majdic.Add(pentry.Name, (PluginMAJTraitment)pentry);
                                }
                                else if (pentry is PluginWebForm)
                                    webdic.TryAdd(pentry.Name, (PluginWebForm)pentry);
                        }
                        catch { }
                    }
                }
                catch { }
            }
            // The fields are swapped only here, after all plug-ins have been scanned.
            _CronTasks = crons.ToArray();
            _CronTasksDict = crondic;
            _SoapDict = soapdic;
            _PluginsDict = entrydic;
            _MajDict = majdic;
            _WebAppsDict = webdic;
        }

        public PluginWebForm[] GetPluginWebForms()
        {
            // The reference is copied once, so Count and CopyTo work on the same dictionary even
            // if a scan replaces the field meanwhile.
            ConcurrentDictionary<string, PluginWebForm> webdic = _WebAppsDict;
            PluginWebForm[] results = new PluginWebForm[webdic.Count];
            webdic.Values.CopyTo(results, 0);
            return results;
        }

        public PluginWebForm GetPluginWebFormForType(string typeString)
        {
            PluginWebForm result = null;
            var webDic = _WebAppsDict;
            // The key is the entry's Name; an unknown key leaves result at null.
            webDic.TryGetValue(typeString, out result);
            return result;
        }

        /// <summary>
        /// Unlike the lookup tables, this scans the live plug-ins, so it also finds entries added
        /// through AddPlugin since the last scan; matching is done by TypePlus.Herites on each
        /// entry's runtime type.
        /// </summary>
        public PluginEntry[] GetEntriesByType(Type SearchedType)
        {
            List<PluginEntry> ally = new List<PluginEntry>();
            foreach (Plugin plug in _PlugInsRef.Values)
            {
                try
                {
                    foreach (PluginEntry plugin in plug)
                    {
                        if (TemplateObjet.API.TypePlus.Herites(plugin.GetType(), SearchedType))
                            ally.Add(plugin);
                    }
                }
                catch { }
            }
            return ally.ToArray();
        }

        /// <summary>
        /// The cron table is keyed by the entry's unique identifier, so the argument must be that
        /// identifier; null means no cron task from the latest scan.
        /// </summary>
        public PluginCronTache SearchCronTaskByEntryName(string EntryName)
        {
            Dictionary<string, PluginCronTache> crondic = _CronTasksDict;
            if (crondic.ContainsKey(EntryName))
                return crondic[EntryName];
            return null;
        }

        /// <summary>
        /// SOAP entries are keyed by Name.
        /// </summary>
        public PluginSOAP SearchSOAPByEntryName(string ModuleName)
        {
            Dictionary<string, PluginSOAP> soapic = _SoapDict;
            if (soapic.ContainsKey(ModuleName))
                return soapic[ModuleName];
            return null;
        }

        /// <summary>
        /// Covers every entry type found by the latest scan, not just cron or SOAP entries.
        /// </summary>
        public PluginEntry SearchPluginEntryById(string UniqueIdentifier)
        {
            Dictionary<string, PluginEntry> soapic = _PluginsDict;
            if (soapic.ContainsKey(UniqueIdentifier))
                return soapic[UniqueIdentifier];
            return null;
        }

        /// <summary>
        /// Update entries are keyed by Name.
        /// </summary>
        public PluginMAJTraitment SearchMAJTraitmentByEntryName(string ModuleName)
        {
            Dictionary<string, PluginMAJTraitment> majdic = _MajDict;
            if (majdic.ContainsKey(ModuleName))
                return majdic[ModuleName];
            return null;
        }

        /// <summary>
        /// Plug-ins are first sorted by Plugin.SortByPriority, and their entries get sequential
        /// keys in that order; entries with a RefPriority are then moved next to a named entry, and
        /// the list is sorted by PrioritySorter.
        /// </summary>
        public PluginEntry[] GetSortPlugEntries()
        {
            List<sortingEntry> pluglist = new List<sortingEntry>();
            List<Plugin> plugs = new List<Plugin>();
            int UniqueKey = 0;

            foreach (Plugin p in _PlugInsRef.Values)
            {
                plugs.Add(p);
            }
            plugs.Sort(Plugin.SortByPriority);

            foreach (Plugin p in plugs)
            {
                Plugin plug = p;
                foreach (PluginEntry entry in plug.PluginEntries)
                {
                    sortingEntry se = new sortingEntry();
                    // Keys are "n" plus eight uppercase hex digits, e.g. the eleventh entry gets
                    // "n0000000A", so string order matches creation order.
                    se.FinalSortKey = "n" + string.Format("{0:X8}", UniqueKey);
                    UniqueKey++;
                    se.PluginEntry = entry;
                    se.PluginPriority = plug.PluginPriority;
                    pluglist.Add(se);
                }
            }

            //Pour chaque entrée, rechercher à descendre sa priorité
            foreach (sortingEntry plugd in pluglist)
            {
                sortingEntry se = plugd;
                // RefPriority holds entry names separated by '¤', each optionally prefixed with
                // '+' (place after) or '-' (place before), with no prefix meaning after. Only the
                // first name that matches an existing entry is used.
                if (!string.IsNullOrEmpty(se.PluginEntry.RefPriority))
                {
                    string[] refs = se.PluginEntry.RefPriority.Split('¤');
                    foreach (string r in refs)
                    {
                        string otherentry = r;
                        bool pos = true;

                        if (r[0] == '+')
                        {
                            otherentry = r.Substring(1);
                        }
                        else
                            if (r[0] == '-')
                            {
                                otherentry = r.Substring(1);
                                pos = false;
                            }

                        // Rechercher si une entrée du même nom existe, sinon rechercher la suivante
                        sortingEntry pe = null;

                        // FirstIndex ends as the matched entry's position in pluglist, which is
                        // still in creation order.
                        int FirstIndex = 0;
                        foreach (sortingEntry plugs0 in pluglist)
                        {
                            if (plugs0.PluginEntry.Name == otherentry)
                            {
                                pe = plugs0;
                                break;
                            }
                            FirstIndex++;
                        }

                        // With '+', the target's key gets a '+' appended, e.g. "n00000005" becomes
                        // "n00000005+", which sorts just after it. With '-', the key of the entry
                        // one position earlier is used, e.g. "n00000004+", landing just before the
                        // target; for the first entry the index stays 0, so it lands after it. The
                        // key read is the current one, which may already have been moved earlier
                        // in this loop, and two entries placed against the same target get equal
                        // keys and are ordered by PrioritySorter's tie-breaks.
                        if (pe != null)
                        {
                            // Mettre à jour la prioprité de l'été en question en se calant dessus
                            // Trouver l'entrée
                            if (!pos) FirstIndex--;
                            if (FirstIndex < 0) FirstIndex = 0;
                            string Prio = pluglist[FirstIndex].FinalSortKey + '+';
                            se.FinalSortKey = Prio;
                            break;
                        }
                    }
                }
            }

            // Sorting only at the end lets moved keys interleave with the sequential ones.
            pluglist.Sort(sortingEntry.PrioritySorter);

            PluginEntry[] final = new PluginEntry[pluglist.Count];
            int i = 0;
            foreach (sortingEntry se in pluglist)
            {
                final[i++] = se.PluginEntry;
            }
            return final;
        }

        /// <summary>
        /// The same ParamsSet is handed to every registered plug-in.
        /// </summary>
        public void SetParamsList(TemplateObjet.ParamsControl.ParamsSet ParamsList)
        {
            foreach (Plugin plug in _PlugInsRef.Values)
                plug.SetParamsList(ParamsList);
        }

        /// <summary>Les paramètres sont recopiés par chaque plug-in (ApplyParams), ou par ceux que Modules retient.</summary>
        public void ApplyOptions(IParamsValues ParamsValues, Predicate<Plugin> Modules = null)
        {
            foreach (Plugin plug in _PlugInsRef.Values)
            {
                if (Modules != null && !Modules(plug))
                    continue;
                // An exception from one plug-in is logged as a warning naming that plug-in, and
                // the loop continues with the others.
                try
                {
                    plug.ApplyParams(ParamsValues);
                }
                catch (Exception ex)
                {
                    RensarenLogs.logs.AddWarning(new Exception(LoadPack.StringFormat("Erreur à la propagation des paramètres à l'extension «{0}»", plug.PluginName), ex));
                }
            }
        }

        /// <summary>
        /// No exception handling here, unlike ApplyOptions: a plug-in that throws stops the loop
        /// for the remaining ones.
        /// </summary>
        public void NewSessionStarted()
        {
            foreach (Plugin p in _PlugInsRef.Values)
                p.NewSessionStarted();
        }

        #region Utilisés dans le cas des plug-ins dont les paramètres nécessitent des sources d'informations extérieures


        /// <summary>
        /// Permet aux plugins de s'initialiser - à l'ouverture d'une session
        /// </summary>
        public void InitPlugins()
        {
            // Each plug-in's Initialization runs in dictionary order; an exception stops the
            // remaining plug-ins.
            foreach (Plugin p in _PlugInsRef.Values)
                p.Initialization();
        }
        /// <summary>
        /// The same context object goes to every plug-in's OnInitContext; an exception stops the
        /// remaining plug-ins.
        /// </summary>
        public void InitContext(object context)
        {
            foreach (Plugin p in _PlugInsRef.Values)
                p.OnInitContext(context);
        }
        #endregion
    }
}
