/*
 * Defines the base plugin entry and its select-list variants. An entry holds a name, a type to
 * instantiate and the rights it needs. Launch checks the licence and rights held by the parent
 * plugin's manager, creates the type through its parameterless constructor, requires IPluggable
 * and hands the parameter to RunPlug. Launch, GetUniqueIdentifier and ToString read the parent
 * plugin, which Plugin's constructor sets through SetParentPlugin. The title starts as the name
 * and is recomputed through the ReloadTitle event.
 */
using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using PlugIns.Addons;
using IOLicence;
using logger;
using TemplateObjet;
using LoadResources;
using TemplateObjet.ParamsControl;
using TemplateObjet.Interfaces;

#pragma warning disable 1591

namespace PlugIns
{
    /// <summary>
    /// Type descriptors turn an entry into text through VTextPluginEntryConverter, which yields
    /// GetUniqueIdentifier.
    /// </summary>
    [TypeConverter(typeof(VTextPluginEntryConverter))]
    public abstract class PluginEntry
    {
        public readonly string   Name;
        public Plugin    ParentPlugin => _ParentPlugin;
        public readonly Type     CallEntry;
        public readonly CSTRights[] NeededRights;

        protected Plugin _ParentPlugin = null;

        public readonly string RefPriority = "";
        protected string _Title = "";

        public event PluginEntryAskNameDelegate ReloadTitle = null;
        public PluginEntry.CustomInfosEventHandler CustomInfos = null;

        public delegate void CustomInfosEventHandler(PluginEntry Source, CustomInfosEventArgs Args);

        public class CustomInfosEventArgs
        {
            public string TextInfos ="";
        }

        public void PostCustomInfos(CustomInfosEventArgs Infos)
        {
            if (CustomInfos != null)
                CustomInfos(this, Infos);
        }

        /// <summary>
        /// One counter is shared by all entries of every subclass and is used only to number names
        /// that end in "-".
        /// </summary>
        private static int NbEntry = 0;

        public PluginEntry(string EntryName, Type EntryType, params CSTRights[] Rights):this("", EntryName,  EntryType, Rights)
        {

        }

        public PluginEntry(string RefPriority, string EntryName, Type EntryType, params CSTRights[] Rights)
        {
            this.RefPriority = RefPriority;
            // A null name falls back to the runtime type's full name.
            if (EntryName == null)
                EntryName = GetType().ToString();
            Name = EntryName;
            // A trailing "-" marks a name to be numbered: with the counter at 0, "Export-" becomes
            // "Export-0-", and the next such entry gets "Export-1-".
            if (Name.EndsWith("-"))
                Name += NbEntry++ + "-";

            CallEntry = EntryType;
            NeededRights = Rights;
            // Runs in the constructor, where no ReloadTitle handler can be attached yet, so the
            // title starts equal to Name.
            RefreshTitles();
        }

        public virtual void SetParentPlugin(Plugin plug)
        {
            _ParentPlugin = plug;
        }

        public virtual PluginEntry SearchPlugEntry(string SearchedName)
        {
            // SearchedName is expected to be lowercased already, as the Plugin indexer passes it.
            if (Name.ToLower() == SearchedName)
                return this;
            return null;
        }

        public virtual bool IsDirectLaunchable()
        {
            return true;
        }

        public virtual void Launch()
        {
            Launch(null);
        }

        public virtual object CreatePluginObject()
        {
            // Needs a type with a public parameterless constructor; a null CallEntry throws here.
            return Activator.CreateInstance(CallEntry);
        }

        public virtual void Launch(object Param)
        {
            try
            {
                // Returns without doing anything when the licence or rights check fails or no type
                // is set. A missing parent or manager throws instead, and that exception, like any
                // from object creation or RunPlug, is caught below and only logged as critical.
                if (!Control(_ParentPlugin.Manager.Licence, ParentPlugin.Manager.Rights) || CallEntry == null)
                    return;
                object Result = CreatePluginObject();
                if (!(Result is IPluggable))
                    throw new ArgumentException(LoadPack.Translate("Le plugin n'est pas au format IPluggable : point d'entrée non trouvé !!"));
                (Result as IPluggable).RunPlug(this, Param);
            }
            catch (Exception e)
            {
                RensarenLogs.logs.AddEntry(LogType.Critical, e);

            }
        }

        public virtual string GetUniqueIdentifier()
        {
            if (CallEntry != null)
                return ParentPlugin.PluginName + "|" + CallEntry.FullName;
            else return "";
        }

        public virtual void OnThemeChanged()
        {

        }

        /// <summary>
        /// A null or empty NeededRights means no restriction. Otherwise one matching right is enough.
        /// </summary>
        public bool ControlRights(Rights Rights)
        {
            if (NeededRights == null || NeededRights.Length == 0)
                return true;
            if (Rights == null)
                return false;
            return Rights.ContainsAtLeastOne(NeededRights);
        }

        public bool ControlLicence(IOLicence.IOLicence Licence)
        {
            // An entry without a parent passes. With a parent, a null licence fails even when the
            // plugin requires nothing; otherwise the plugin's own rules decide.
            if (ParentPlugin == null)
                return true;
            if (Licence == null)
                return false;
            return ParentPlugin.ControlLicence(Licence);
        }

        public bool Control(IOLicence.IOLicence Licence, Rights Rights)
        {
            // Uses & rather than &&, so both checks always run.
            return ControlLicence(Licence) & ControlRights(Rights);
        }

        public virtual bool RefreshTitles()
        {
            // Returns true only when the title changed. A ReloadTitle handler that yields "" falls
            // back to Name, and with no handler the title is Name.
            bool result = false;
            if (ReloadTitle != null)
            {
                string S = "";
                ReloadTitle(this, out S);
                if (S == "")
                    S = Name;
                if (_Title != S)
                {
                    result = true;
                    _Title = S;
                }
            }
            else
            {
                if (_Title != Name)
                {
                    result = true;
                    _Title = Name;
                }
                    
            }
            return result;
        }
        public override string ToString()
        {
            // Needs a parent plugin; gives its translated name, a comma and the title.
            return _ParentPlugin.ToString() +", " + _Title;
        }
    }

    public class PluginMAJTraitment: PluginEntry
    {
        public override bool IsDirectLaunchable()
        {
            return false;
        }
        public PluginMAJTraitment(string MAJModuleName, Type MAJObjectType, params CSTRights[] Rights):base(MAJModuleName, MAJObjectType, Rights)
        {
            
        }
    }
    
    /// <summary>
    /// Entry launched with a filter control and a control, where TypeDonnees tells the plug which
    /// kind of list it receives.
    /// </summary>
    public abstract class PluginSelectList : PluginEntry
    {
        /// <summary>
        /// Placed on TypeParam members to carry a filter id, a table name, identifiers, an assembly
        /// name and an action type name.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        public class TypeParamConvertorAttribute : Attribute
        {
            public string FiltreId = "";
            public string FiltreTables = "";
            public string[] UIDs = new string[0];
            public string SActionName = "";
            public string Assembly = "";
            
            public TypeParamConvertorAttribute(string FiltreId, string FiltreTables, string[] UIDs, string Assembly, string SActionName)
            {
                this.FiltreId = FiltreId;
                this.FiltreTables = FiltreTables;
                this.UIDs = UIDs;
                this.Assembly = Assembly;
                this.SActionName = SActionName;
            }
           
        }

        public enum TypeParam
        {
            [TypeParamConvertor("Modele", "critmod", new string[]{ @"{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}"}, @"SelectionUniversel", @"SelectionUniversel.SelectionAction.ModeleAction")]
            [Description("Travaux sur liste de modèles")]
            ListCrit, 
            [TypeParamConvertor("Client", "membre", new string[]{@"{b8b91ec6-eebd-4601-833f-88c88be8daa0}"}, @"SelectionUniversel", @"SelectionUniversel.SelectionAction.ClientAction")]
            [Description("Travaux sur liste de clients")]
            ListClient,
            /// <summary>Paramètre 1 : FilterComponent dont le filtre devient le filtre de base de la liste</summary>
            FiltreBase,
            /// <summary>Paramètre 1 : FilterComponent transmis à la fenêtre</summary>
            FilterComponent,
            /// <summary>Paramètre 1 : code barre lu</summary>
            NoCodeBarre,
            /// <summary>Paramètre 1 : nom du fournisseur internet</summary>
            FounisseurInternet,
            /// <summary>Paramètre 1 : FilterComponent sur lequel exécuter l'action</summary>
            Execute,
            /// <summary>Paramètre 1 : contexte de la préparation d'inventaire</summary>
            PI_NOINIT};
        public abstract TypeParam TypeDonnees {get;}
        /// <summary>
        /// Interface standard permettant le contrôleur de filtres d'importer des filtres
        /// </summary>
        public interface ISAction
        {
           
            void ImporteXMLFilter(string XMLFilter);
            
        }
        public override bool IsDirectLaunchable()
        {
            return false;
        }
        public PluginSelectList(string SelectListName, Type SelectListType, params CSTRights[] Rights): base(SelectListName, SelectListType, Rights)
        {
            
        }
        
        public void Launch(object FilterControl, object Control)
        {
            // The plug receives an object array with the TypeParam first, followed by the two
            // given controls, and it goes through the base Launch with its licence and rights
            // checks and its logging.
            object[] Objet = new object[]{TypeDonnees, FilterControl, Control}; 
            base.Launch(Objet);
        }
    }

    public class PluginSelectClient : PluginSelectList
    {
        /// <summary>
        /// A FROM fragment that starts at the membre table named in the ListClient attribute.
        /// </summary>
        public const string SQL = "FROM membre AS m LEFT JOIN familleclient AS ac ON (m.no_familleclient = ac.no_familleclient) LEFT JOIN adresses AS ad";
        public PluginSelectClient(string SelectListName, Type SelectListType, params CSTRights[] Rights): base(SelectListName, SelectListType, Rights)
        {
            
        }
        public override TypeParam TypeDonnees
        {
            get
            {
                return TypeParam.ListClient;
            }
        }
    }

    public class PluginSelectModele : PluginSelectList
    {
        /// <summary>
        /// A FROM fragment that starts at the critmod table named in the ListCrit attribute.
        /// </summary>
        public const string SQL = "FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)";
        
        public override TypeParam TypeDonnees
        {
            get
            {
                return TypeParam.ListCrit;
            }
        }
        public PluginSelectModele(string SelectListName, Type SelectListType, params CSTRights[] Rights): base(SelectListName, SelectListType, Rights)
        {
            
        }
    }
    
}
