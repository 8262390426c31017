/*
 * Paged list control that builds its columns from the connector's field descriptions and renders
 * one page of connector data inside a div. A "data" request event sets the current page, and the
 * next render fetches data from that position. Columns whose element the user has no rights to are
 * left out of the visible set.
 */
using System.Text;
using web_ui.Base;
using web_ui.Connectors;
using ManagedReports.Elements;
using EmbeddedHttpServer.Constants;
using System.Collections.Generic;
using RepMetier;


namespace web_ui.Controls.WList
{
    public abstract class WList : WConnectorFetcher
    {
        /// <summary>
        /// Only columns with an element that the session's rights allow are returned; columns
        /// without an element are skipped.
        /// </summary>
        protected virtual List<WListColumnHeader> GetVisibleColumns(HTTPContext httpContext)
        {
            ManagedReports.Elements.EMElementsRightsCatalog.EMElementsRights rights = httpContext.ElementRights;
            List<WListColumnHeader> toRet = new List<WListColumnHeader>();
            foreach (WListColumnHeader col in this._Columns)
            {
                EMElement field = col.FieldDesc.Element;
                if (field != null)
                {
                    if (rights[httpContext.Session.ElementsLibrary, field] == true)
                        toRet.Add(col);
                }
            }
            return toRet;
        }


        /// <summary>
        /// Set by the "data" request event and passed to FetchDatas as the start argument when
        /// rendering.
        /// </summary>
        private int _CurrentPage = 0;
        protected readonly List<WListColumnHeader> _Columns = new List<WListColumnHeader>();
        private int _LastColumnInternalId = 0;

        public WList(HTTPContext httpContext, web_ui.Connectors.GenericConnector connector)
            : base(httpContext, connector)
        {
            this.AddColumns(httpContext, connector.GlobalDefinition.Fields);
        }

        protected virtual void OnAddColumn(WListColumnHeader column)
        {
        }

        private void AddColumns(HTTPContext httpContext, params ConnectorDesc.Field[] fields)
        {
            this.AddColumns(httpContext, (IEnumerable<ConnectorDesc.Field>)fields);
        }

        /// <summary>
        /// Fields without an element get no column. Each added column gets the next internal id,
        /// counting from 0, before OnAddColumn is called.
        /// </summary>
        private void AddColumns(HTTPContext HTMLDoc, IEnumerable<ConnectorDesc.Field> fields)
        {
            foreach (ConnectorDesc.Field descCol in fields)
            {
                if (descCol.Element != null)
                {
                    WListColumnHeader col = new WListColumnHeader(HTMLDoc, descCol);
                    col.Init(this, this._LastColumnInternalId++);
                    this._Columns.Add(col);
                    this.OnAddColumn(col);
                }
            }
        }


        /// <summary>
        /// The data is fetched before the header is written. The JSON for the rows is built into
        /// dataIndex and passed to the content renderer. The finally blocks make sure the div is
        /// closed and OnEndRender runs even if rendering throws.
        /// </summary>
        protected override void ToHTML(HTMLRenderer HTMLDoc)
        {
            this.OnBeginRender(HTMLDoc.Context);
            try
            {
                HTMLDoc.Renderer.OpenTag("div", false, this._ID, "WList", null, null, false);

                try
                {
                    int indexPage = this._CurrentPage;

                    List<MetierData> datas = this.DataConnector.FetchDatas(HTMLDoc.Context.MetierEnv, indexPage, this.MaxResults);

                    this.OnRenderHeader(HTMLDoc);

                    StringBuilder dataIndex = new StringBuilder();
                    this.OnRenderDataToJSON(HTMLDoc.Context, datas, indexPage, dataIndex);


                    this.OnRenderContent(HTMLDoc, dataIndex, datas, indexPage);
                    this.OnRenderFooter(HTMLDoc);
                }
                finally
                {
                    HTMLDoc.Renderer.CloseTag();
                }
            }
            finally
            {
                this.OnEndRender(HTMLDoc.Context);
            }
        }

        protected override int OnBeginRender(HTTPContext Context)
        {
            return this._CurrentPage;
        }

        /// <summary>
        /// When the event is "data", the "s" value becomes the current page, and a missing value
        /// means page 0. A value that isn't an integer sets a 500 response and returns without
        /// calling the base handler.
        /// </summary>
        public override void OnRequest(HTMLRenderer HTMLDoc)
        {
            switch (HTMLDoc.Response.Request.QueryData["event"])
            {
                case "data":
                    string pageStr = HTMLDoc.Response.Request.QueryData["s"];
                    int page = 0;
                    if(pageStr != null)
                    { 
                        if (!int.TryParse(pageStr, out page))
                        {
                            HTMLDoc.Response.ResponseCode = HttpResponseCode.InternalServerError;
                            return;
                        }
                    }
                    this._CurrentPage = page;
                    break;
            }
            base.OnRequest(HTMLDoc);
        }


    }
}
