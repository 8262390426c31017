/*
 * Provides the shared fetch-and-render sequence for controls fed by a GenericConnector. A full
 * render asks OnBeginRender for an ordering value, fetches at most MaxResults rows, then calls the
 * header, JSON, content and footer hooks inside the control's div, with OnEndRender in a finally.
 * A data event repeats the fetch with ordering and row limit from the query string and returns
 * only the JSON. AutoLink ties the connector's auto filter to a selector so that a new selection
 * re-renders the control.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using RepGestionBase;
using DalvaFen;
using RepMetier;
using ManagedReports.Elements;
using VReport.Constantes;
using web_ui.Base;
using web_ui.Containers;
using web_ui.Controls.Elements;
using web_ui.Connectors;
using web_ui.Controls.WList;
using web_ui.Controls.Events;
using EmbeddedHttpServer.Constants;
using LoadResources;

namespace web_ui.Controls.WList
{
    /// <summary>
    /// Controle de base générique d'affichage de données {JSON} provenant d'un système tabulaire tel qu'un {DataConnector}.
    /// Ce type d'élement permet un grand nombre de liberté de rendu des données.
    /// {WList} {WGrid} {WInfoPanel} utilisent tous ce conteneur de base.
    /// </summary>
    public abstract class WConnectorFetcher : WElement
    {
        /// <summary>
        /// Set once in the constructor; every fetch, title lookup and auto filter goes through it.
        /// </summary>
        public readonly GenericConnector DataConnector;

        /// <summary>
        /// Upper bound on rows: used as-is for a full render and as the ceiling for the row count a
        /// data request may ask for.
        /// </summary>
        protected virtual int MaxResults
        {
            get
            {
                return 100000;
            }
        }

        /// <summary>
        /// An explicit _Title wins, then the connector's list name, and an empty string when
        /// neither is set.
        /// </summary>
        public string GetTitle(CultureInfo renderCulture)
        {
            if (this._Title != null)
                return this._Title.Translate(renderCulture);
            else
            {
                if (this.DataConnector.GlobalDefinition.ListName != null)
                    return this.DataConnector.GlobalDefinition.ListName.Translate(renderCulture);
                else
                    return "";
            }
        }
        
        protected ILString _Title = null;

        protected virtual string CSSClassName
        {
            get
            {
                return "WList";
            }
        }

        public WConnectorFetcher(HTTPContext httpContext, GenericConnector connector)
        {
            DataConnector = connector;

            ConnectorDesc globalDef = connector.GlobalDefinition;
        }

        protected virtual void OnRenderHeader(HTMLRenderer HTMLDoc)
        {
        }

        protected virtual void OnRenderFooter(HTMLRenderer HTMLDoc)
        {
        }

        #region WList technic

        protected override void ToHTML(HTMLRenderer HTMLDoc)
        {
            // OnBeginRender is called before the try, so if it throws OnEndRender is not called;
            // its return value is passed on both as the fetch ordering and as startFrom.
            int orderBy = OnBeginRender(HTMLDoc.Context);
            try
            {
                HTMLDoc.Renderer.OpenTag("div", false, this._ID, this.CSSClassName);
                try
                {
                    // Rows are fetched after the div is opened, so the finally below still closes
                    // it if the fetch throws.
                    List<MetierData> rows = DataConnector.FetchDatas(HTMLDoc.Context.MetierEnv, orderBy, MaxResults);

                    OnRenderHeader(HTMLDoc);

                    StringBuilder dataJSON = new StringBuilder();
                    // The JSON is built before OnRenderContent, which receives the finished
                    // builder.
                    OnRenderDataToJSON(HTMLDoc.Context, rows, orderBy, dataJSON);

                    OnRenderContent(HTMLDoc, dataJSON, rows, orderBy);

                    OnRenderFooter(HTMLDoc);
                }
                finally
                {
                    HTMLDoc.Renderer.CloseTag();
                }


            }
            finally
            {
                OnEndRender(HTMLDoc.Context);
            }
        }

        /// <summary>
        /// Subclasses write the rows as JSON into outBuilder; the same output serves both the full
        /// render and the data event.
        /// </summary>
        protected abstract void OnRenderDataToJSON(HTTPContext httpContext, List<MetierData> rows, int startFrom, StringBuilder outBuilder);
        
        /// <summary>
        /// Genere le contenue du WConnectorFetcher
        /// </summary>
        /// <param name="HTMLDoc"></param>
        protected abstract void OnRenderContent(HTMLRenderer HTMLDoc, StringBuilder dataJSON, List<MetierData> rows, int startFrom);

        protected virtual int OnBeginRender(HTTPContext Context)
        {
            return 0;
        }

        protected virtual void OnEndRender(HTTPContext Context)
        {
        }

        public override void OnRequest(HTMLRenderer HTMLDoc)
        {
            switch (HTMLDoc.Response.Request.QueryData["event"])
            {
                #region event=data

                case "data":
                    // s carries the ordering value and c the row limit; a missing parameter keeps
                    // the default of 0 or MaxResults.
                    string ss   = HTMLDoc.Response.Request.QueryData["s"];
                    string scfg = HTMLDoc.Response.Request.QueryData["c"];
                    
                    int orderBy     = 0;
                    int maxResults  = MaxResults;

                    if (ss != null)
                    {
                        // A value that is not an integer ends the request with a 500 before
                        // OnBeginRender is called, so no begin/end pair is left open.
                        if (!Int32.TryParse(ss, out orderBy))
                        {
                            HTMLDoc.Response.ResponseCode = HttpResponseCode.InternalServerError;
                            return;
                        }
                    }

                    if (scfg != null)
                    {
                        if (!Int32.TryParse(scfg, out maxResults))
                        {
                            HTMLDoc.Response.ResponseCode = HttpResponseCode.InternalServerError;
                            return;
                        }

                        // Out-of-range limits fall back to the cap: with the default 100000, c=0
                        // or c=200000 become 100000 while c=50 stays 50.
                        if (maxResults <= 0 || maxResults > MaxResults)
                            maxResults = MaxResults;
                    }

                    // The ordering value returned here is ignored; the one from the query string
                    // is used instead.
                    OnBeginRender(HTMLDoc.Context);
                    try
                    {
                        List<MetierData> rows = DataConnector.FetchDatas(HTMLDoc.Context.MetierEnv, orderBy, maxResults);
                        StringBuilder dataJSON = new StringBuilder();
                        OnRenderDataToJSON(HTMLDoc.Context, rows, orderBy, dataJSON);

                        HTMLDoc.Response.ContentType = "application/json; charset=utf-8";
                        HTMLDoc.Renderer.WriteLine(dataJSON.ToString());
                    }
                    finally
                    {
                        OnEndRender(HTMLDoc.Context);
                    }
                    break;
                #endregion
            }
        }
        #endregion

        public override string ToString()
        {
            return GetTitle(LoadPack.CurrentCulture);
        }

        /// <summary>
        /// Lien cette list avec la sélection d'un sélecteur. {no} est l'index du paramêtre auto auquel vous voulez affecter la sélection du sélecteur, 0 pour le premier et ainsi de suites.
        /// Si selector  est null alors le sélecteur principale de la fenêtre sera utilisé
        /// </summary>
        public void AutoLink(int no = 0, ISelector selector = null)
        {
            // Without a selector the parent form's SelectionList is used; a missing form throws,
            // while a null SelectionList leaves nothing subscribed.
            if (selector == null)
            {
                WForm form = this.FindForm();

                if (form == null)
                    throw new LException("impossible de trouver la fenêtre parente");
                
                selector = form.SelectionList;
            }

            if (selector != null)
                selector.SelectChange += delegate(SelectChangeEventArgs args)
                {
                    // An empty selection leaves the previous filter in place; otherwise parameter
                    // no gets the selected references and a visible control is replaced in the
                    // page by a fresh render under its _ID.
                    if (args.SelectedItemsRef.Length > 0)
                    {
                        this.DataConnector.SetAutoFilterData(no, StringSQL.GenerationINCote(args.SelectedItemsRef));

                        if (IsVisible)
                            args.HTMLDoc.RenderThrowJQuery(_ID, "replaceWith", this);
                    }
                };
        }
    }
}
