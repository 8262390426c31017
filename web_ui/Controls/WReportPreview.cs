using System;
using System.Collections.Generic;
using ManagedReports;
using VReport;
using web_ui.Base;

namespace web_ui.Controls
{
    public class WReportPreview : WElement {
    private ManagedReport _CurrentReport = null;
    /// <summary>
    /// Loads the stored report numbered noReport and keeps it, so later "page" events can render
    /// it.
    /// </summary>
    public void LoadReport(HTMLRenderer HTMLDoc, string noReport)
    {
      var repMng = new ManagedReport(HTMLDoc.Context.MetierEnv.Pool, HTMLDoc.Context.MetierEnv.UserParam, HTMLDoc.Context.Session.ElementsLibrary);
      
      repMng.LoadReportFromBdd(HTMLDoc.Context.MetierEnv.ProgressTraitment, noReport);
		
       
		_CurrentReport = repMng;
		  GetSendEventJSAttr(HTMLDoc, "page", true);
      }

    

    protected override void ToHTML(HTMLRenderer HTMLDoc) {
      HTMLDoc.Renderer.OpenTag("div", false, _ID, "WReportPreview");
				try {
					// The report already chosen (by the list's own first selection, whose script is not sent, or before the page was reloaded) is drawn at once
					if (_CurrentReport != null)
						HTMLDoc.Renderer.JS_AtLoad("sendEvent('" + _ID + "', 'page', '', false, true);");
				}
				finally {
				  HTMLDoc.Renderer.CloseTag();
				}
      } 

    public override void OnRequest(HTMLRenderer HTMLDoc) {
    
      switch (HTMLDoc.Response.Request.QueryData["event"])
			{ case "page": 
				int noPage = 1;
				// If "no" is missing or not a number, TryParse sets noPage to 0, not to its
				// starting value of 1.
				int.TryParse(HTMLDoc.Response.Request.QueryData["no"], out noPage);
				
				HTMLDoc.Renderer.Write("$('#" + _ID + "').html('");
				if (_CurrentReport != null) {
          RepGestionBase.ContexteMetier Context = HTMLDoc.Context.MetierEnv;
						// The pairs turn a line end (the stream's, \r\n on every system) into a space and a quote into \', which keeps
						// the HTML inside the single-quoted literal.
						var stream = new HTMLRendererStream(HTMLDoc, HTMLDoc.Renderer, new KeyValuePair<string, string>( "\r\n" ,  " "), new KeyValuePair<string, string>(  "'"  ,  "\\'"));
						try {
        VReport.Formaters.HTMLFormater HTMLFormater = new VReport.Formaters.HTMLFormater(stream); // Création de la variable de formatage de rapport
        var reportArg = new ManagedReport.MngReportArgs(new VReport.Formaters.VReportFormater[] { HTMLFormater} ); // Création des arguments de calcul de rapport managé

         //Paramétrage des arguments de calculs en-dessous
         reportArg.Monnaie = InfosReaders.InfosMagasin.CreateFromNo(Context.ProgressTraitment, Context.Pool, "16384").Monnaie; // Paramétrage la monnaie à utiliser lors de l'utilisation du rapport
        // Fin du paramétrage de(s) argument(s)
        VReport.ReportDatas.DataSet ds = _CurrentReport.Compute(Context.ProgressTraitment, reportArg); // Lancement du calcul preview avec les arguments pour la génération du rapport
						}
						finally {
						  // Runs even when the computation throws.
						  stream.EndOfUse();
						}
				}

			   HTMLDoc.Renderer.WriteLine("');");
        break; default : base.OnRequest(HTMLDoc); break;}

      }
    }
}
