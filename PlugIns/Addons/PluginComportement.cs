/*
 * Runs a plugin entry of the behaviour kind, which reports itself as not directly launchable and
 * is started only through Launch with an environment object. Launch creates the entry's type,
 * requires it to implement IPluggable and passes the environment to RunPlug. No licence or rights
 * check runs on this path, and exceptions reach the caller.
 */
using System;
using IOLicence;
using PlugIns.Addons;
using LoadResources;
using TemplateObjet.ParamsControl;
using TemplateObjet.Interfaces;

namespace PlugIns.Addons
{ 
    public class PluginComportement: PluginEntry
    {
        public class PluginComportementEnvironment
        {
            /// <summary>
            /// Holds the values given at construction; NoReturns is the only field that stays
            /// writable afterwards.
            /// </summary>
            public readonly object[] Context;
            public string NoReturns;
            public PluginComportementEnvironment(params object[] Context)
            {
                this.Context = Context;
            }
        }
        public PluginComportement(string ComportementName, Type ComportementObjectType):base(ComportementName, ComportementObjectType, new CSTRights[1])
        {
            
        }
        public override bool IsDirectLaunchable()
        {
            return false;
        }
        public void Launch(PluginComportementEnvironment Args)
        {
            
            object Result = CreatePluginObject();
            if (!(Result is IPluggable))
                throw new ArgumentException(LoadPack.Translate("Le plugin n'est pas au format IPluggable : point d'entrée non trouvé !!"));
            (Result as IPluggable).RunPlug(this, Args);

        }
    }
}
