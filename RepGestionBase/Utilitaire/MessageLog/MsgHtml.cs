/*
 * Base for log messages that render themselves as HTML from the given user parameters.
 */
using IOLicence;
using LoadResources;
using DalvaFen.Constantes;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;


namespace RepGestionBase.Utilitaire.MessageLog {
	public abstract class MsgHtml : IMsgHtml {
		public abstract string ToStringForHtml(IParamsValues UserParam);
	}
}
