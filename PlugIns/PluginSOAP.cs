/*
 * Plugin entry run with an environment that carries a progress object, a database connection, a
 * message string, rights, a licence and a context. Launch creates the entry's type, requires
 * IPluggable and passes the environment to RunPlug, without the base licence and rights check or
 * its logging, so exceptions reach the caller.
 */
using System;
using System.Data;
using IOLicence;
using TemplateObjet;
using LoadResources;
using logger;

namespace PlugIns
{
    public class PluginSOAP : PluginEntry
    {
        public override bool IsDirectLaunchable()
        {
            // Unlike the other entry kinds here, this one reports itself as directly launchable.
            return true;
        }
        public class PluginSOAPEnvironment
        {
            public readonly ProgressTraitment Traitment;
            public readonly IDbConnection SqlConnection;
            public readonly string SOAPMessage;
            public readonly Rights Rights;
            public readonly IOLicence.IOLicence Licence;
            public readonly object Context;
            public string NoReturns;
            public PluginSOAPEnvironment(ProgressTraitment Traitment, IDbConnection SqlConnection, string SOAPMessage,Rights Rights, IOLicence.IOLicence Licence, object Context)
            {
                this.Traitment = Traitment;
                this.SqlConnection = SqlConnection;
                this.SOAPMessage = SOAPMessage;
                this.Rights = Rights;
                this.Licence = Licence;
                this.Context = Context;
            }
        }
        /// <summary>
        /// The rights array holds one default CSTRights element, so NeededRights is never empty and
        /// ControlRights always consults the given rights.
        /// </summary>
        public PluginSOAP(string SOAPModuleName, Type SOAPObjectType):base( SOAPModuleName, SOAPObjectType, new CSTRights[1])
        {
            
        }
        public void Launch(PluginSOAPEnvironment Args)
        {
            
            object Result = CreatePluginObject();
            if (!(Result is IPluggable))
                throw new ArgumentException(LoadPack.Translate("Le plugin n'est pas au format IPluggable : point d'entrée non trouvé !!"));
            (Result as IPluggable).RunPlug(this, Args);

        }
    }
}
