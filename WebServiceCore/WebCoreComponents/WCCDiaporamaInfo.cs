/*
 * Serves the /core/diaporama-info call. For the id in the query string, it reads one
 * non-quarantined slideshow row and, through a subquery, the numbers of its non-quarantined
 * pictures as text in list order. It fills a diaporama_info from that row and passes it to
 * SerializeAndSend. The row handler is attached before Execute and writes into a local captured by
 * the delegate, so the result is checked only after Execute returns. If no row comes back, that
 * local stays null and the response becomes 404.
 */
using System;
using LoadResources;
using RepGestionSQL;
using TemplateObjet.API;
using EmbeddedHttpServer.Constants;
using EmbeddedHttpServer.Core;

namespace WebServiceCore.WebCoreComponents
{
    /// <summary>
    /// Serializable payload. The string fields start empty and PictId starts as an empty array, so
    /// they hold no nulls unless something assigns one.
    /// </summary>
    [Serializable]
    public class diaporama_info
    {
        public string Id = "";

        public string Name = "";

        public string[] PictId = new string[0];

        public diaporama_info()
        {
        }
    }

    class WCCDiaporamaInfo : WebCoreComponent
    {
        protected override string GetPath()
        {
            return "/core/diaporama-info";
        }
        protected override bool NeedSession()
        {
            return true;
        }
        protected override LString GetDescription()
        {
            return "Retourne des informations du diaporama souhaité, comme son nom, son numéro interne et la liste, triée, des numéros internes des photos qui le composent.".ToLString();
        }
        protected override WebCoreComponentArg[] GetArgs()
        {
            return new WebCoreComponentArg[]
            {   
                new WebCoreComponentArg("id", "Numéro interne du diaporama pour lequel vous souhaitez obtenir des informations".ToLString(), null, false, true)
            };
        }

        public WCCDiaporamaInfo(RensarenWebService service)
            : base(service)
        {
        }
        protected override void OnServe(HttpResponse response, RepGestionBase.ContexteMetier context, WebServiceSession session)
        {
            string id = response.Request.QueryData["id"];

            diaporama_info diaporama = null;
            // The id goes through SqlEscape before being quoted into the query. The inner ORDER BY
            // index keeps the picture numbers in slideshow order, and the join on photo drops
            // pictures whose row is quarantined.
            SQLDirectReader reader = new SQLDirectReader(_WebService._SqlPool,
               string.Format(
                   "SELECT sp.no_sequencephoto, sp.nom, (SELECT ARRAY_ACCUM(tp.no_photo) FROM (SELECT ls.no_photo::VARCHAR FROM listesequencephoto AS ls LEFT JOIN photo AS ph ON (ph.no_photo = ls.no_photo) WHERE ls.no_sequencephoto = sp.no_sequencephoto AND ph.quarantaine = 0 ORDER BY index) AS tp) FROM sequencephoto AS sp WHERE sp.no_sequencephoto = '{0}' AND sp.quarantaine = 0",
                   FormatString.SqlEscape(id)));

            reader.DatasTraitment +=
                delegate(SQLDirectReader r, SQLReaderResult result)
                {
                    // Each row read overwrites diaporama, so if several rows matched, the last one
                    // would be sent.
                    while (result.DataReader.Read())
                    {
                        diaporama = new diaporama_info();
                        diaporama.Id = result.DataReader.GetString(0);
                        diaporama.Name = result.DataReader.GetString(1);

                        // When the aggregated column is not a string array, such as a database
                        // null when no picture qualifies, the as-cast yields null and an empty
                        // array is used instead.
                        diaporama.PictId = result.DataReader.GetValue(2) as string[] ?? new string[0];
                    }
                };
            reader.Execute(_WebService._GeneralTraitment);

            if (diaporama != null)
            {
                this.SerializeAndSend(response, diaporama);
            }
            else
            {
                response.ResponseCode = HttpResponseCode.NotFound;
            }
        }
    }
}
