/*
 * Wraps one HTTP response so page code can write HTML tags and JavaScript calls into it, with a
 * `Context` built from the session, request and business context. `Renderer` is the top of a chain
 * of output streams. Escaping or discarding streams are pushed over it, and `EndOfUse` restores
 * the one below. Every push has to be undone before later output, and `Dispose` keeps restoring
 * until the chain is empty.
 */
using System;
using System.Collections.Generic;

using EmbeddedHttpServer.Core;
using RepGestionBase;
using System.Globalization;

namespace web_ui.Base
{
    public class HTMLRenderer : IDisposable
    {
        public HTTPContext Context;

        /// <summary>
        /// Read on every access from the remote endpoint of the request this response answers.
        /// </summary>
        public string RemoteAddr { get { return Response.Request.RemoteEndpoint.Address.ToString(); } }
        /// <summary>
        /// The culture comes from the user's profile, so a page renders in that user's language.
        /// </summary>
        public CultureInfo Culture { get { return Context.MetierEnv.UserParam.ProfilCulture; } }
        public readonly HttpResponse Response = null;
        public HTMLRendererStream Renderer;

        private HTMLRenderer(HttpResponse Response, ContexteMetier Context, WSession Session)
        {
            this.Renderer = new HTMLRendererStream(this, Response);
            this.Response = Response;
            this.Context = new HTTPContext(Session, Response.Request, Context);
        }

        /// <summary>
        /// The constructor is private, so callers outside the class get an instance only through
        /// this factory.
        /// </summary>
        internal static HTMLRenderer CreateAndUse(HttpResponse Response, ContexteMetier Context, WSession Session)
        {
            return new HTMLRenderer(Response, Context, Session);
        }

        public void RenderThrowJQuery(string onId, string functionName, params object[] elements)
        {
            // Builds a jQuery selector call such as `$('#grid').data` and hands it to
            // `RenderThrowJS` with the same arguments.
            RenderThrowJS("$('#" + onId + "')." + functionName, elements);
        }

        public void StartSendToGarbage()
        {
            // Pushes a stream that swallows output; it stays in place until `StopSendToGarbage`
            // pops it, so the two calls must be paired.
            Renderer = new DummyHTMLRendererStream(this, Renderer);
        }

        public void StopSendToGarbage()
        {
            Renderer = Renderer.EndOfUse();
        }

        public delegate void RenderHandler(HTMLRenderer renderer);

        /// <summary>
        /// Writes `name('a', 'b');` with each argument quoted. For example, `("f", "x", 5)`
        /// produces `f('x', '5');`.
        /// </summary>
        public void RenderThrowJS(string functionName, params object[] elements)
        {
            Renderer.Write(functionName);
            Renderer.Write("(");
            bool atLeastOne = true;
            foreach (var element in elements)
            {
                if (!atLeastOne)
                    Renderer.Write(", ");
                else
                    atLeastOne = false;
                Renderer.Write("'");
                // Each argument is written through a stream holding replacement pairs for
                // backslash, single quote, CR and LF, so the output can sit inside a single-quoted
                // JS literal.
                Renderer = new HTMLRendererStream(this, Renderer, new KeyValuePair<string, string>("\\", "\\\\"), new KeyValuePair<string, string>("'", "\\'"), new KeyValuePair<string, string>("\r", "\\r"), new KeyValuePair<string, string>("\n", "\\n"));
                try
                {
                    // Renderable objects and `RenderHandler` callbacks write into the escaping
                    // stream themselves; anything else falls back to `ToString`.
                    var e = element as IHTMLRenderable;
                    if (e != null)
                        e.Render(this);
                    else
                    {
                        var h = element as RenderHandler;
                        if (h != null)
                            h(this);
                        else
                            Renderer.Write(element.ToString());
                    }
                }
                finally
                {
                    // Runs even when rendering throws, so the escaping stream never stays on top
                    // for later writes.
                    Renderer = Renderer.EndOfUse();
                }
                Renderer.Write("'");
            }
            Renderer.Write(");");
        }

        public void IncludeJS(string scriptName)
        {
            Renderer.OpenTag("script", false, null, null, "", null, false, HtmlAttribute.New("src", scriptName, "type", "text/javascript"));
        }

        public void IncludeMeta(params HtmlAttribute[] attributes)
        {
            Renderer.OpenTag("meta", false, null, null, null, null, false, attributes);
        }

        public void IncludeCSS(string cssName, string media = null)
        {
            // A media attribute is added only when a media query is given.
            if (media == null)
                Renderer.OpenTag("link", false, null, null, null, null, false, HtmlAttribute.New("rel", "stylesheet", "type", "text/css", "href", cssName));
            else
                Renderer.OpenTag("link", false, null, null, null, null, false, HtmlAttribute.New("rel", "stylesheet", "type", "text/css", "media", media, "href", cssName));
        }

        public void Dispose()
        {
            while (Renderer != null)
                Renderer = Renderer.EndOfUse();
        }
    }
}
