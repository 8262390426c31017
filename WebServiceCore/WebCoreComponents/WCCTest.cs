/*
 * Serves /core/test as an HTML page for a logged-in session. A side list shows the non-quarantined
 * reports from mr_report, each linking back to this path with its uid. A page area shows the
 * selected report, loaded from the database and rendered by an HTMLFormater. Everything goes
 * through one StreamWriter wrapped around the response, so the output appears in the order it is
 * written. Without a uid argument, a fixed default uid is used.
 */
using RepGestionSQL;

using LoadResources;

using TemplateObjet;

using EmbeddedHttpServer.Core;

using ManagedReports;
using WebServiceCore.WebCoreComponents;
using PlugIns;
using RepGestionBase;
using VReport.Formaters;
using TemplateObjet.API;
using VReport.ReportDatas;
using InfosReaders;

namespace WebServiceCore.WebCoreComponents
{
    class WCCTest : WebCoreComponent
    {
        #region Config
        protected override string GetPath()
        {
            return "/core/test";
        }
        public WCCTest(RensarenWebService service)
            : base(service)
        {
        }
        protected override LString GetDescription()
        {
            return "Obtient le résultat d'un test.".ToLString();
        }
        protected override WebCoreComponentArg[] GetArgs()
        {
            return null;
        }
        protected override bool NeedSession()
        {
            return true;
        }

        #endregion

        protected override void OnServe(HttpResponse response, RepGestionBase.ContexteMetier context, WebServiceSession session)
        {
            // The writer wraps the response as a stream. Disposing it at the end of the using
            // block flushes everything written, report output included, and closes the response
            // stream with it.
            using (System.IO.StreamWriter renderStream = new System.IO.StreamWriter(response))
            {
                string uid = response.Request.QueryData["uid"];
                if (string.IsNullOrEmpty(uid))
                    uid = "{7f608369-ca3a-433f-b79e-045c2dcff9d1}";

                renderStream.WriteLine("<style>");
                renderStream.WriteLine("body { background-color: #666; padding: 2ex 1em;}");
                renderStream.WriteLine(".nav { margin: 0; background-color: white; border: 2px solid black; padding: 1ex 1em; display: inline-block; vertical-align: top; font-family: verdana; font-size: 8pt; }");
                renderStream.WriteLine(".page { margin: 0 0 0 1em; background-color: white; border: 2px solid black; padding: 2ex 2em; display: inline-block; vertical-align: top;}");
                renderStream.WriteLine(".nav a { text-decoration: none; color: SteelBlue; }");
                renderStream.WriteLine(".nav a:hover { text-decoration: none; color: LightSteelBlue; text-decoration: underline;}");
                renderStream.WriteLine("</style>");

                renderStream.WriteLine("<div class='nav'>");
                renderStream.WriteLine("<ul>");
                SQLDirectReader reader = new SQLDirectReader(context.Pool, "SELECT uid_export, libelle FROM mr_report WHERE quarantaine = 0");
                reader.DatasTraitment += delegate(SQLDirectReader r, SQLReaderResult result)
                {
                    while (result.DataReader.Read())
                    {
                        renderStream.Write("<li>");
                        string uid1 = result.DataReader.GetString(0);
                        // The report currently shown is bold without a link; each other report
                        // links to /core/test with its uid. Names are HTML-escaped through
                        // FormatString.Escape.
                        if (uid1 == uid)
                            renderStream.Write("<strong>{0}</strong>", FormatString.Escape(result.DataReader.GetString(1), false, false, true));
                        else
                            renderStream.Write("<a href='/core/test?uid={0}'>{1}</a>", uid1, FormatString.Escape(result.DataReader.GetString(1), false, false, true));
                        renderStream.WriteLine("</li>");
                    }
                };
                // Execute runs before the page div opens, so the navigation list is complete
                // before any report output.
                reader.Execute(context.ProgressTraitment);
                renderStream.WriteLine("</ul>");
                renderStream.WriteLine("</div>");

                renderStream.WriteLine("<div class='page'>");

                ManagedReport report = new ManagedReport(context.Pool, context.UserParam);
                // The report is loaded by the uid taken from the query string, or by the default
                // one.
                report.LoadReportFromBdd(context.ProgressTraitment, null, uid);

                // The formater writes into the same renderStream, so its HTML lands inside the
                // page div.
                VReportFormater formater = new HTMLFormater(renderStream);
                ManagedReport.MngReportArgs args = new ManagedReport.MngReportArgs(new VReport.Formaters.VReportFormater[] { formater });
                // The currency comes from the shop information for the shop number given here.
                args.Monnaie = InfosMagasin.CreateFromNo(context.ProgressTraitment, context.Pool, "16384").Monnaie;
                // Rendering happens during Compute, through the formaters listed in args.
                DataSet set = report.Compute(context.ProgressTraitment, args);

                renderStream.WriteLine("</div>");
            }
        }
    }
}
