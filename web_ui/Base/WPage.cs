/*
 * Builds the full application page: the document head and the opening of the body as one string,
 * then the menu, the workspace switcher, the tray and the first workspace of the session, then a
 * footer that closes what the header left open. The constructor initialises the menu and switcher
 * from the renderer's context, and `Render` relies on that. A `test-touch=yes` query value
 * switches on several touch-debugging additions, and these are checked separately in each place
 * that depends on them.
 */
using System;
using System.Collections.Generic;

using System.Text;
using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;
using RepGestionBase;
using TemplateObjet.API;
using IOLicence;
using LoadResources;
using web_ui.Controls;
using WebServiceCore;
using System.Globalization;

namespace web_ui.Base
{
    internal class WPage : IHTMLRenderable
    {
        /// <summary>
        /// Built in the constructor and used twice by `Render`: once for the menu itself and once
        /// for its call button inside `GeneralSpace`.
        /// </summary>
        WMenu _Menu;
        public WWorkspaceSwitcher WorkspaceSwitcher;

        public WPage(HTMLRenderer HTMLDoc)
        {
            _Menu = new WMenu(HTMLDoc);
            _Menu.Init(HTMLDoc.Context);
            WorkspaceSwitcher = new WWorkspaceSwitcher();
            WorkspaceSwitcher.Init(HTMLDoc.Context);
        }

        /// <summary>
        /// Lists the JS files to include in any page
        /// </summary>
        public static string[] ListJSFiles(HttpRequest request)
        {
            // Scripts are emitted in array order, so jQuery precedes its plugins and hammer.js
            // precedes its jQuery adapter.
            var p = new string[] { 
                "/iw/js/jquery-1.9.1.js",
                "/iw/js/jquery-ui.1.10.1.js",
                "/iw/js/jquery.ambiance.js",
                "/iw/js/jquery.mousewheel.js",
                "/iw/js/hammer.js",
                "/iw/js/jquery.hammer.js",

                 //Rensaren JS required by widgets
                "/iw/js/base.js",
                "/iw/js/widgets.js", //Libs
                "/iw/js/WComboBox.js", 
                "/iw/js/WDataGrids.js", 
                "/iw/js/WScrollBar.js", 
                "/iw/js/WPhotoCollection.js",
                "/iw/js/WSelectionList.js", 
            };
            // Touch-test mode grows the list by two slots. With the 13 base entries, the copy has
            // 15, and slots 13 and 14 are filled below.
            if (request.QueryData["test-touch"] == "yes")
            {
                var Copy = new string[p.Length + 2];
                p.CopyTo(Copy, 0);
                // The last slot gets `showtouches` and the one before gets `fakemultitouch`, so
                // `fakemultitouch` loads first.
                Copy[Copy.Length - 1] = "/iw/js/hammer.showtouches.js";
                Copy[Copy.Length - 2] = "/iw/js/hammer.fakemultitouch.js";
                p = Copy;
            }
            return p;
        }

        /// <summary>
        /// A stylesheet entry; a null `MediaQuery` means the link carries no media attribute and
        /// applies everywhere.
        /// </summary>
        public struct CSS
        {
            public string File;
            public string MediaQuery;

            public CSS(string file, string mediaQuery = null)
            {
                this.File = file;
                this.MediaQuery = mediaQuery;
            }
        }

        public static CSS[] ListCSSFiles(HttpRequest request)
        {
            // The three width tiers split the screen at 40em and 70em: below 40em gets
            // `small.css`, 40em up to 70em gets `medium.css`, and 70em or wider gets `large.css`.
            // Each tier is layered after `default.css`.
            return new CSS[] { 
                new CSS("/iw/css/jquery-ui-1.10.0.min.css"), 
                new CSS("/iw/css/jquery.ambiance.css", "screen"),
                new CSS("/iw/css/default.css", "screen"), 
                new CSS("/iw/css/large.css", "screen and (min-width: 70em)"), 
                new CSS("/iw/css/medium.css", "screen and (40em <= width < 70em)"), 
                new CSS("/iw/css/small.css", "screen and (width < 40em)") 
            };
        }

        /// <summary>
        /// Returns everything up to the opening of `body-content` and leaves that div open;
        /// `BuildFooter` closes it. The 4000 passed to the builder is only its starting capacity.
        /// </summary>
        public static string BuildHeader(HttpRequest request, CultureInfo renderCulture, string title = null, CSS[] moreCSS = null)
        {
            var p = new StringBuilder(4000);
            p.AppendLine("<!DOCTYPE html>");
            p.Append("<html lang='");
            // Uses the two-letter language code, so a culture such as fr-FR gives `lang='fr'`.
            p.Append(renderCulture.TwoLetterISOLanguageName);
            p.AppendLine("' xmlns='http://www.w3.org/1999/xhtml' >");
            p.AppendLine("<head>");
            p.AppendLine("  <meta http-equiv='Content-Type' content='text/html; charset=utf-8'/>");
            p.Append("  <meta name='generator' content='");
            p.Append(FormatString.Escape(LoadPack.ProductName, true, false, true) + " " + LoadPack.ProductRelease);
            p.AppendLine("'/>");
            p.Append("  <meta name='author' content='");
            p.Append(LoadPack.PublisherName);
            p.AppendLine("'/>");
            p.AppendLine("  <meta name='apple-mobile-web-app-capable' content='yes'/>");//for iOS
            p.AppendLine("  <meta name='apple-mobile-web-app-status-bar-style' content='black'/>");//for iOS
            p.AppendLine("  <meta name='format-detection' content='telephone=no'/>");//for iOS
            p.AppendLine("  <meta name='viewport' content='initial-scale=1.0, minimum-scale=1.0, maximum-scale=1.0, user-scalable=no'/>");//for all
            p.AppendLine("  <link rel='shortcut icon' href='/iw/favicon.ico'/>");
            p.AppendLine("  <link rel='icon' type='image/x-icon' href='/iw/favicon.ico'/>");
            p.AppendLine("  <script type='text/javascript'>");
            // Touch support is detected from the `ontouchstart` property, and mouse support is
            // assumed to be its opposite.
            p.AppendLine("      var supportsTouch = !!('undefined' != typeof document.documentElement.ontouchstart);");
            p.AppendLine("      var supportsMouse = !supportsTouch;");
            // This override is appended after the detection in the same script, so in test mode it
            // replaces the detected values.
            if (request.QueryData["test-touch"] == "yes")
            {
                p.AppendLine("      supportsTouch = true;");
                p.AppendLine("      supportsMouse = false;");
            }
            p.AppendLine("  </script>");
            // Script tags come from `ListJSFiles` with the same request, so the test-mode extras
            // are included here exactly when that method adds them.
            foreach (var js in ListJSFiles(request))
            {
                p.Append("  <script src='");
                p.Append(js);
                p.AppendLine("' type='text/javascript'></script>");
            }
            foreach (var css in ListCSSFiles(request))
            {
                p.Append("  <link rel='stylesheet' type='text/css' ");
                if (css.MediaQuery != null)
                {
                    p.Append("media='");
                    p.Append(css.MediaQuery);
                    p.Append("' ");
                }
                p.Append("href='");
                p.Append(css.File);
                p.Append("' />");
            }
            // Extra stylesheets follow the base ones, so their rules take precedence when
            // specificity is equal.
            if (moreCSS != null)
            {
                foreach (var css in moreCSS)
                {
                    p.Append("  <link rel='stylesheet' type='text/css' ");
                    if (css.MediaQuery != null)
                    {
                        p.Append("media='");
                        p.Append(css.MediaQuery);
                        p.Append("' ");
                    }
                    p.Append("href='");
                    p.Append(css.File);
                    p.Append("' />");
                }
            }
            // The title is the product name, with ` :: ` and the page title appended when one is
            // given; for example, a title of `Stock` gives `<product> :: Stock`.
            p.Append("  <title>");
            p.Append(FormatString.Escape(LoadPack.ProductName, false, false, true));
            if (title != null)
            {
                p.Append(" :: ");
                p.Append(FormatString.Escape(title, false, false, true));
            }
            p.AppendLine("</title>");
            p.AppendLine("</head>");
            p.AppendLine("<body id='body'>");
            p.AppendLine("  <script type='text/javascript'>");
            p.AppendLine("    //<![CDATA[");
            // Guarded by the same test-touch check as `ListJSFiles`, because the Hammer plugin
            // files are only included in that mode.
            if (request.QueryData["test-touch"] == "yes")
            {
                p.AppendLine("      Hammer.plugins.showTouches();");
                p.AppendLine("      Hammer.plugins.fakeMultitouch();");
            }
            p.AppendLine("      $(function() { ");
            // Cancels every touchmove on the document once the DOM is ready, which stops the
            // browser's own touch scrolling of the page.
            p.AppendLine("            document.ontouchmove = function(e) { e.preventDefault(); };");
            if (request.QueryData["test-touch"] == "yes")
            {
                p.AppendLine("            $(document).hammer({prevent_default: true}).on('pinchin pinchout swipeup swipeleft swiperight swipedown tap doubletap hold drag dragstart dragend dragup dragdown dragleft dragright rotate', logTouchEvent);");
            }
            p.AppendLine("      });");
            p.AppendLine("    //]]>");
            p.AppendLine("  </script>");
            p.AppendLine("  <div id='tester'></div><div id='etalon-rem'></div>");

            // Stays empty when the server is not a RensarenWebService, giving an empty h1.
            var licenceName = "";
            var ws = request.HttpServer as RensarenWebService;
            if (ws != null)
                licenceName = ws.Licence.GetOption(IOLicenceOptions.Name);
            // The licence name goes in the h1 and the translated product and version string goes
            // in the h2; both are escaped.
            p.AppendFormat("  <div id='general-infos'><h1>{0}</h1><h2>{1}</h2></div>",
                FormatString.Escape(licenceName, false, false, true),
                FormatString.Escape(LoadPack.StringLangFormat(renderCulture, "{0} version {1}", LoadPack.ProductName, LoadPack.ProductRelease), false, false, true));
            p.AppendLine();
            
            p.AppendLine("  <div id='spinner'><div class='spin'></div></div>");
            // Builds a hidden-by-default disconnection block: a link to the site root with an
            // image, a heading and a message, all translated into the render culture. The inner
            // braces only group the appends.
            p.Append("  <div id='gdisconnected'><a href='/'><div><img src='/iw/imgs/disconnected.png?size=256' alt='");
            { 
                p.Append(FormatString.Escape(LoadPack.Translate(renderCulture, "Déconnexion détectée"), true, false, true));
                p.Append("'/><br/>");    
                p.Append("<h1>");
                p.Append(FormatString.Escape(LoadPack.Translate(renderCulture, "Ooups, le serveur est injoignable !"), false, false, true));
                p.Append("</h1>");
                p.Append("<p>");
                p.Append(FormatString.Escape(LoadPack.Translate(renderCulture, "Le serveur ne répond plus, la connexion a du être interrompue !"), false, false, true));
                p.Append("</p>");
            }
            p.AppendLine("</div></a></div>");

            // Left open on purpose: the page content written after the header lands inside it
            // until the footer's first line closes it.
            p.AppendLine("  <div id='body-content'>");
            p.AppendLine("  <!-- Start of automatic code -->");

            // The touch log panel appears only in test mode, next to the gesture binding added
            // above.
            if (request.QueryData["test-touch"] == "yes")
            {
                p.AppendLine("<div id='touchlog'><ul>");
                p.AppendLine("<li><span class='title'>gesture</span>&nbsp;: <span id='touchlog_gesture'></span></li>");
                p.AppendLine("<li><span class='title'>rotation</span>&nbsp;: <span id='touchlog_rotation'></span></li>");
                p.AppendLine("<li><span class='title'>scale</span>&nbsp;: <span id='touchlog_scale'></span></li>");
                p.AppendLine("<li><span class='title'>distance</span>&nbsp;: <span id='touchlog_distance'></span></li>");
                p.AppendLine("<li><span class='title'>direction</span>&nbsp;: <span id='touchlog_direction'></span></li>");
                p.AppendLine("</ul></div>");
            }
            return p.ToString();
        }

        public static string BuildFooter(HttpRequest request, CultureInfo renderCulture)
        {
            var p = new StringBuilder(4000);
            // This first line closes the `body-content` div that `BuildHeader` opened.
            p.AppendLine("</div>");//#body_content

            p.AppendLine();
            p.AppendLine("  <!-- End of automatic code -->");
            p.AppendLine("</body>");
            p.AppendLine("</html>");

            return p.ToString();
        }

        /// <summary>
        /// Each `OpenTag` is followed by a try/finally that closes it, and the footer is written in
        /// the outermost finally. A failure while rendering the menu or a workspace therefore still
        /// leaves the tags balanced and the document closed.
        /// </summary>
        public void Render(HTMLRenderer HTMLDoc)
        {
            HTMLDoc.Renderer.WriteLine(BuildHeader(HTMLDoc.Context.Request, HTMLDoc.Culture));
            try
            {
                _Menu.Render(HTMLDoc);

                HTMLDoc.Renderer.OpenTag("div", false, "GeneralSpace");
                try
                {
                    _Menu.CallButtonToHTML(HTMLDoc);

                    // The switcher's `Render` method is passed as the content callback for its
                    // div.
                    HTMLDoc.Renderer.OpenTag("div", false, "WWorkspaceSwitcher", "WWorkspaceSwitcher", null, WorkspaceSwitcher.Render);
                    HTMLDoc.Renderer.OpenTag("div", false, "stray");
                    try
                    {
                        // Calls the `tray` jQuery function on the `stray` div when the page loads.
                        HTMLDoc.Renderer.JS_CallJQueryAtLoad("stray", "tray", true);
                    }
                    finally
                    {
                        HTMLDoc.Renderer.CloseTag();
                    }

                    // The div is marked `data-nbws='1'`, and only the session's first workspace is
                    // rendered into it. When the session has no workspace, the div stays empty.
                    HTMLDoc.Renderer.OpenTag("div", false, "mainContent", null, null, null, false, HtmlAttribute.New("data-nbws", "1"));
                    try
                    {
                        var ws = HTMLDoc.Context.Session.GetFirstWorkspace();
                        if (ws != null)
                            ws.Render(HTMLDoc);
                    }
                    finally
                    {
                        HTMLDoc.Renderer.CloseTag(); //mainContent
                    }
                }
                finally
                {
                    HTMLDoc.Renderer.CloseTag(); //GeneralSpace
                }
            }
            finally
            {
                HTMLDoc.Renderer.Write(BuildFooter(HTMLDoc.Context.Request, HTMLDoc.Culture));
            }
        }
    }
}
