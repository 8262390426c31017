/*
 * Renders a list as a client-side grid. Rows are serialised into one JSON object that holds the
 * title, a column description array, an optional total row, the data rows, an orientation flag and
 * optional detail labels. Every row and the total go through `OnRenderJSONLine` with the same
 * visible columns and the same ordered detail keys. Because of this, the detail indices written in
 * the column descriptions point into each row's `SubData` array. `OnRenderContent` then attaches
 * the JSON to the element and starts the grid script.
 */
using System;
using System.Collections.Generic;

using System.Text;

using LoadResources;
using RepMetier;
using TemplateObjet.API;
using ManagedReports.Elements;
using web_ui.Base;
using web_ui.Connectors;
using web_ui.Controls.WList;
using System.Globalization;

namespace web_ui.Controls
{
    public class WDataGrid : WList.WList
    {
        public readonly bool _Totalize;

        /// <summary>
        /// Raises the row cap to 100000 for this list type.
        /// </summary>
        protected override int MaxResults { get { return 100000; } }

        public WDataGrid(HTTPContext httpContext, GenericConnector connector, bool totalize = true) : base(httpContext, connector)
        {
            // Totalisation is on only when requested and when at least one field uses Sum, Max,
            // Min or Avg. For example, fields (None, Sum) enable it and the scan stops at the Sum.
            // In that case the connector is asked to compute totals.
            _Totalize = false;
            if (totalize)
                foreach (var field in connector.GlobalDefinition.Fields)
                    if (field.DataOperation == DataOperation.Sum || field.DataOperation == DataOperation.Max || field.DataOperation == DataOperation.Min || field.DataOperation == DataOperation.Avg)
                    {
                        _Totalize = true;
                        break;
                    }
            if (_Totalize)
                connector.Totalize();
        }

        /// <summary>
        /// Writes `{ "Data": [...] }` with one formatted value per column. For each detailed column
        /// it also collects one value per detail key into a flat `SubData` array. With columns A
        /// (detailed), B and C (detailed) and details d1 and d2, `SubData` is A@d1, A@d2, C@d1,
        /// C@d2. When nothing is collected, `SubData` is omitted.
        /// </summary>
        static void OnRenderJSONLine(HTTPContext httpContext, StringBuilder outBuilder, MetierData row, List<WListColumnHeader> columns, List<Object> details)
        {
            StringBuilder detailsJSON = new StringBuilder();
            outBuilder.Append("{ \"Data\": [");
            int i = 0;
            foreach (WListColumnHeader columnH in columns)
            {
                if (i++ > 0) outBuilder.Append(", ");
                outBuilder.Append("\"");
                // A null detail asks for the row-level value rather than a per-detail one.
                outBuilder.Append(FormatString.Escape(columnH.FieldDataDefinition.GetFormatedData(httpContext.MetierEnv, row, null), false, true));
                outBuilder.Append("\"");
                if (columnH.FieldDesc.Detailed)
                {
                    foreach (var detail in details)
                    {
                        detailsJSON.Append("\"");
                        detailsJSON.Append(FormatString.Escape(columnH.FieldDataDefinition.GetFormatedData(httpContext.MetierEnv, row, detail), false, true));
                        detailsJSON.Append("\",");
                    }
                }
            }
            outBuilder.Append("]");
            if (detailsJSON.Length > 0)
            {
                outBuilder.Append(", \"SubData\": [");
                // Each detail value is followed by a comma, so the last one is removed before
                // closing the array.
                outBuilder.Append(detailsJSON.Remove(detailsJSON.Length - 1, 1));
                outBuilder.Append("]");
            }
            outBuilder.Append(" }");
        }

        protected override void OnRenderDataToJSON(HTTPContext httpContext, List<MetierData> rows, int startFrom, StringBuilder outBuilder)
        {
            CultureInfo curCulture = httpContext.MetierEnv.UserParam.ProfilCulture;
            // These detail keys, in this order, are used for the column indices, every row's
            // `SubData` and the `Details` labels.
            List<object> details = DataConnector.FetchOrderedDetailsKey(httpContext.MetierEnv);
            List<WListColumnHeader> columns = GetVisibleColumns(httpContext);

            outBuilder.Append("{ \"Title\": \"");
            outBuilder.Append(FormatString.Escape(GetTitle(curCulture), false, true));
            outBuilder.Append("\", ");

            outBuilder.Append("\"Columns\": [");
            {
                // `i` only drives the separators. `j` keeps counting across columns: with two
                // details, the first detailed column gets [0, 1] and the next gets [2, 3],
                // matching positions in `SubData`.
                int i = 0, j = 0;
                foreach (WListColumnHeader columnH in columns)
                {
                    if (i++ > 0) outBuilder.Append(", ");
                    outBuilder.Append("{ ");
                    outBuilder.Append("\"Id\": \"");
                    outBuilder.Append(columnH.Id);
                    outBuilder.Append("\", \"Title\": \"");
                    outBuilder.Append(FormatString.Escape(columnH.FieldDesc.GetTitle(httpContext), false, true));
                    outBuilder.Append("\", \"Name\": \"");
                    outBuilder.Append(FormatString.Escape(columnH.FieldDesc.GetName(httpContext), false, true));
                    outBuilder.Append("\", \"Legend\": \"");
                    // The legend stays an empty string when the field has no element or the
                    // element yields no legend.
                    if (columnH.FieldDesc.Element != null)
                    {
                        var legend = columnH.FieldDesc.GetLegend(httpContext);
                        if (legend != null)
                            outBuilder.Append(FormatString.Escape(legend, false, true));
                    }
                    outBuilder.Append("\", \"Formula\": ");
                    // Operation elements add their readable formula and a `FormulaDesc` array
                    // describing each term. Other columns get an empty `Formula` and no
                    // `FormulaDesc` key.
                    var oElement = columnH.FieldDesc.Element as EMOperationElement;
                    if (oElement != null)
                    {
                        outBuilder.Append("\"");
                        outBuilder.Append(FormatString.Escape(oElement.GetHumanReadableFormule(), false, true));
                        outBuilder.Append("\", \"FormulaDesc\": [");
                        bool atLeastOne = true;
                        foreach (var term in oElement.PrimaryData)
                        {
                            if (atLeastOne)
                                atLeastOne = false;
                            else
                                outBuilder.Append(", ");
                            outBuilder.Append("{\"Composante\": \"");
                            outBuilder.Append(FormatString.Escape(term.ToString(), false, true));
                            outBuilder.Append("\", \"Legend\": \"");
                            outBuilder.Append(FormatString.Escape(term.GetHumanLegend(curCulture, true), false, true));
                            outBuilder.Append("\"}");
                        }
                        outBuilder.Append("], ");
                    }
                    else
                        outBuilder.Append("\"\", ");
                    outBuilder.Append("\"Type\": \"");
                    outBuilder.Append(columnH.FieldDesc.Element.Type.ToString());
                    outBuilder.Append("\", \"ResultRewriting\": ");
                    // Without a rewriting rule, the value is a JSON null rather than an empty
                    // string.
                    if (columnH.FieldDesc.ResultRewriting != null)
                        outBuilder.Append("\""+ FormatString.Escape(columnH.FieldDesc.ResultRewriting.Translate(curCulture), false, true) +"\"");
                    else
                        outBuilder.Append("null");
                    outBuilder.Append(", \"Detail\": ");
                    // A column gets a detail index list only if it is detailed and detail keys
                    // exist; otherwise `Detail` is null.
                    if (columnH.FieldDesc.Detailed && details.Count > 0)
                    {
                        outBuilder.Append("[");
                        foreach (var detail in details)
                        {
                            outBuilder.Append(j++);
                            outBuilder.Append(", ");
                        }
                        // Drops the trailing `, ` after the last index.
                        outBuilder.Remove(outBuilder.Length - 2, 2);
                        outBuilder.Append("]");
                    }
                    else outBuilder.Append("null");
                    outBuilder.Append("}");
                }
            }
            outBuilder.Append("], \"Total\": ");
            var total = DataConnector.TotalRow;
            // The total row is sent only when totalisation was enabled and the connector produced
            // one; otherwise `Total` is null.
            if (_Totalize && total != null)
            {
                OnRenderJSONLine(httpContext, outBuilder, total, columns, details);
            }
            else
                outBuilder.Append("null");
            outBuilder.Append(", \"Rows\": [ ");
            {
                // The first row is written without a separator and each later row is preceded by
                // `, `, so an empty list gives `[  ]`.
                var e = rows.GetEnumerator();
                if (e.MoveNext())
                    OnRenderJSONLine(httpContext, outBuilder, e.Current, columns, details);
                while (e.MoveNext())
                {
                    outBuilder.Append(", ");
                    OnRenderJSONLine(httpContext, outBuilder, e.Current, columns, details);
                }
            }
            outBuilder.Append(" ] ");

            outBuilder.Append(", \"Inverted\": ");
            // Written as the number 1 or 0, not as a JSON boolean.
            if (DataConnector.GlobalDefinition.Inverted)
                outBuilder.Append(1);
            else
                outBuilder.Append(0);
                
            
            outBuilder.Append("");
            
            outBuilder.Append(", \"TotalTitle\": \"");
            outBuilder.Append(LoadPack.Translate(curCulture, "Total"));
            outBuilder.Append("\"");

            // The detail block is added only when there are detail keys and the connector has a
            // detail definition. Since the list is then non-empty, the trailing-separator removal
            // below always has something to strip.
            if (details.Count > 0 && DataConnector.Detail != null)
            {
                outBuilder.Append(", \"DetailTitle\": \"");
                outBuilder.Append(FormatString.Escape(DataConnector.Detail.Title.Translate(curCulture), false, true));
                outBuilder.Append("\", \"DetailName\": \"");
                outBuilder.Append(FormatString.Escape(DataConnector.Detail.Name.Translate(curCulture), false, true));
                outBuilder.Append("\", \"Details\": [");
                foreach (var detail in details)
                {
                    outBuilder.Append("\"");
                    // Detail keys are shown through the label wrapper when one exists; otherwise
                    // the raw key is converted to a string.
                    if (DataConnector.DetailsLibWrapper != null)
                        outBuilder.Append(FormatString.Escape(DataConnector.DetailsLibWrapper.FetchLibelle(httpContext.MetierEnv, detail).Libelle, false, true));
                    else
                        outBuilder.Append(FormatString.Escape(Convert.ToString(detail), false, true));
                    outBuilder.Append("\"");
                    outBuilder.Append(", ");
                }
                outBuilder.Remove(outBuilder.Length - 2, 2);
                outBuilder.Append("]");
            }

            outBuilder.Append(" } ");
        }

        protected override void OnRenderContent(HTMLRenderer HTMLDoc, StringBuilder JSONdata, List<MetierData> rows, int startFrom)
        {
            // The JSON text is stored as jQuery data under `griddata` on the grid element.
            // `MakeWDataGrid` then builds the grid from it and is run again on every window
            // resize.
            HTMLDoc.Renderer.JS_CallJQueryAtLoad(_ID, "data", true, "griddata", JSONdata.ToString());
            HTMLDoc.Renderer.JS_CallAtLoad("MakeWDataGrid", true, "#" + _ID.ToString());
            HTMLDoc.Renderer.JS_AtLoad("$(window).resize(function() { MakeWDataGrid(\"#" + _ID + "\"); });");
        }
    }
}
