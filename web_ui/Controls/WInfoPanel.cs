/*
 * Renders a panel that shows one labelled value per connector field, taken from the first row the
 * connector returns. The constructor turns each field with an element into a column header stored
 * in _Infos. At render time the headers are filtered by the session's element rights, grouped by
 * their definition's group number and written as nested group, slot, title and value divs in
 * ascending group order. The JSON hook writes nothing and a data event gets an empty reply, so
 * values arrive only with the full HTML render.
 */
using System;
using System.Collections.Generic;
using web_ui.Base;
using web_ui.Connectors;
using RepMetier;
using VReport.Constantes;
using System.Text;
using web_ui.Controls.WList;
using DalvaFen;
using LoadResources;
using ManagedReports.Elements;
using RepGestionBase;

namespace web_ui.Controls
{
    public class WInfoPanel : WConnectorFetcher
    {
        /// <summary>
        /// Headers in the order their fields were added; filled during construction and read at
        /// render time through GetVisibleColumns.
        /// </summary>
        protected readonly List<WListColumnHeader> _Infos = new List<WListColumnHeader>();
        private readonly Dictionary<int, WListColumnHeader> _ColumnsById = new Dictionary<int, WListColumnHeader>();

        /// <summary>
        /// Keeps a header only when its field has an element and the rights indexer, asked with the
        /// session's element library, grants that element; headers without an element are dropped
        /// rather than shown.
        /// </summary>
        protected virtual List<WListColumnHeader> GetVisibleColumns(HTTPContext httpContext)
        {
            EMElementsRightsCatalog.EMElementsRights metierRights = httpContext.ElementRights;
            List<WListColumnHeader> filteredList = new List<WListColumnHeader>();

            foreach (WListColumnHeader field in this._Infos)
            {
                EMElement element = field.FieldDesc.Element;
                if(element != null)
                    if (metierRights[httpContext.Session.ElementsLibrary, element])
                        filteredList.Add(field);
            }

            return filteredList;
        }
        
        protected override string CSSClassName
        {
            get
            {
                // With the default TypeStyle of 1 this gives "WPanelInfo Type1", so CSS can match
                // both the panel and its variant.
                return "WPanelInfo" + " Type" + this.TypeStyle.ToString();
            }
        }

        protected virtual void OnAddInfo(WListColumnHeader info)
        {
        }

        public WInfoPanel(HTTPContext httpContext, GenericConnector connector) : base(httpContext, connector)
        {
            // The base constructor has already set DataConnector, and field initialisers have
            // already created _Infos and zeroed the id counter, so headers can be added here.
            this.AddInfos(httpContext, connector.GlobalDefinition.Fields);
        }

        private void AddInfos(HTTPContext httpContext, params ConnectorDesc.Field[] fields)
        {
            // The cast selects the IEnumerable overload; without it an array would bind to this
            // params overload again and recurse.
            this.AddInfos(httpContext, (IEnumerable<ConnectorDesc.Field>)(object)fields);
        }

        private void AddInfos(HTTPContext HTMLDoc, IEnumerable<ConnectorDesc.Field> fields)
        {
            foreach (ConnectorDesc.Field divf in fields)
            {
                if (divf.Element != null)
                {
                    WListColumnHeader wlHeaderCol = new WListColumnHeader(HTMLDoc, divf);
                    // Ids are consecutive in field order and only fields with an element take one:
                    // fields A, B without element, and C get ids 0 and 1.
                    int internalID = this._LastInfoInternalId++;
                    wlHeaderCol.Init(this, internalID);
                    this._Infos.Add(wlHeaderCol);
                    OnAddInfo(wlHeaderCol);
                }
            }
        }

        private int _LastInfoInternalId = 0;
        public int TypeStyle = 1;

        /// <summary>
        /// Left empty because values are written straight into the HTML, so the dataJSON passed to
        /// OnRenderContent stays empty.
        /// </summary>
        protected override void OnRenderDataToJSON(HTTPContext httpContext, List<MetierData> rows, int startFrom, StringBuilder outBuilder)
        {
        }
        
        protected override void OnRenderContent(HTMLRenderer HTMLDoc, StringBuilder dataJSON, List<MetierData> rows, int startFrom)
        {
            int groupMax = 0;
            Dictionary<int, List<WListColumnHeader>> groups = new Dictionary<int, List<WListColumnHeader>>();
            
            foreach (WListColumnHeader wListColumnHeader in this.GetVisibleColumns(HTMLDoc.Context))
            {
                WListColumnHeader c = wListColumnHeader;
                // Headers are bucketed by group number while groupMax records the highest one
                // seen, which bounds the render loop below.
                int group = c.FieldDataDefinition.OriginalDefinition.Group;

                if (group > groupMax) groupMax = group;
                if (!groups.ContainsKey(group))
                    groups.Add(group, new List<WListColumnHeader>());
                
                groups[group].Add(c);
            }

            // Only the first row is shown; with no rows the titles still render over empty value
            // divs.
            MetierData cur     = rows.Count > 0 ? rows[0] : null;
            int        i       = 0;
            var        metierE = HTMLDoc.Context.MetierEnv;

            // Groups render in ascending number, skipping absent ones: headers in groups 2 and 0
            // give group0 then group2, and a negative group number is never reached by this loop.
            for (int n = 0; n <= groupMax; n++)
                if (groups.ContainsKey(n))
                {
                    HTMLDoc.Renderer.OpenTag("div", false, null, ("group group" + n.ToString()));

                    try
                    {
                        foreach (WListColumnHeader wListColumnHeader in groups[n])
                        {
                            WListColumnHeader c = wListColumnHeader;
                            // The slot counter runs across all groups, so two headers in group 0
                            // and one in group 2 get sld1, sld2 and sld3.
                            i++;

                            HTMLDoc.Renderer.OpenTag("div", false, null, ("sld sld" + i.ToString()));
                                try{
                                    // The title div is opened with true and its text, and no
                                    // CloseTag follows it, unlike the divs opened with false.
                                    HTMLDoc.Renderer.OpenTag("div", true, null, "title", c.FieldDesc.GetName(HTMLDoc.Context));
                                    
                                    HTMLDoc.Renderer.OpenTag("div", false, null, "value");
                                    try
                                    {
                                        if(cur != null)
                                        {
                                            // Image and photo reference fields are written with
                                            // WriteLine; other fields go through WriteValue and
                                            // show "-" for an empty string.
                                            if (c.FieldDataDefinition.Element.Type == ElementFieldType.Image ||
                                               c.FieldDataDefinition.Element.Type == ElementFieldType.RefPhoto)
                                            {
                                                HTMLDoc.Renderer.WriteLine (c.FieldDataDefinition.GetFormatedData(metierE, cur, null));
                                            }
                                            else
                                            {
                                                string wResult = c.FieldDataDefinition.GetFormatedData(HTMLDoc.Context.MetierEnv, cur, null);

                                                if (wResult == "")
                                                    HTMLDoc.Renderer.Write ("-");
                                                else
                                                    HTMLDoc.Renderer.WriteValue (wResult);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        // Each finally closes the tag its block opened, so the div
                                        // nesting stays balanced if formatting throws.
                                        HTMLDoc.Renderer.CloseTag();
                                    }
                                }
                                finally
                                {
                                    HTMLDoc.Renderer.CloseTag();
                                }
                        }
                    }
                    finally
                    {
                        HTMLDoc.Renderer.CloseTag();
                    }
                }

            HTMLDoc.Renderer.OpenTag("div", false, null, null, "", null, false, HtmlAttribute.New("style", "clear: both;"));
        }

        public override void OnRequest(HTMLRenderer HTMLDoc)
        {
            // A data event is answered with nothing written, so the base JSON handling is
            // bypassed; any other event goes to the base handler.
            switch (HTMLDoc.Response.Request.QueryData["event"])
            {
                #region event=data
                case "data":
                    return;
                #endregion
                default:
                    base.OnRequest(HTMLDoc);
                    return;
            }
        }
    }
}
