/*
 * Plugin entry that decodes an incoming SOAP message and runs each of its requests in order,
 * passing all of them one shared return buffer. The text gathered in that buffer is handed back
 * through the environment.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using TemplateObjet;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using TacheCron = RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using DalvaFen;
using PlugIns;
using LoadResources;
using sydaZo.Importation.Requests;

namespace sydaZo.Importation
{
	public class SOAPInternetSite : IPluggable
	{
		public event EventHandler EvPlugIn;
		
		public void RunPlug(PluginEntry Options, object Param)
		{
			// Param must be a PluginSOAPEnvironment whose Context is a RepEnvironment, otherwise
			// the casts throw.
			var Env = (PlugIns.PluginSOAP.PluginSOAPEnvironment)Param;
		    RepEnvironment Context = (RepEnvironment)Env.Context;
			SOAPMsg msg;

			try
			{
			    if (Env.SOAPMessage == null || Env.SOAPMessage == "")
			        throw new TacheCron.SOAPException(LoadPack.Translate("Import vide !"));

                msg = SOAPMsg.LoadFromXMLWithError(Env.SOAPMessage);
                if (msg == null)
                    throw new TacheCron.SOAPException(LoadPack.Translate("Message vide !"));
			}
			catch (Exception e)
			{
				// Any decoding failure, including the empty-message checks above, is rethrown as a
				// generic Exception with the original as its inner exception.
				throw new Exception(LoadPack.Translate("Le message SOAP n'a pas pu être décodé !"), e);
			}

			StringBuilder RetMsg = new StringBuilder();
			// Each request gets its own ContexteReplicateur over the same traitment, context and
			// connection. An exception stops the loop, so later requests are skipped and NoReturns
			// is left unset.
			foreach (SOAPRequest Item in msg.Requests)
			{
				Item.Process(new ContexteReplicateur(Env.Traitment, Context, Env.SqlConnection), RetMsg);
			}

			Env.NoReturns = RetMsg.ToString();
			
			// Raised only after every request has been processed.
			if (EvPlugIn != null)
				EvPlugIn(this, EventArgs.Empty);
		}
	}
}
