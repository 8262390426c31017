/*
 * Shows a list of available updates as an HTML page in an embedded browser. ShowUpdates builds the
 * page in one StringBuilder: a translated title, an inline stylesheet, then a heading and
 * description for each update. When an update carries fixes, a bulleted list follows, giving each
 * fix's number, category, title and optional description. The finished markup is assigned to the
 * browser's DocumentText, and the close button simply closes the form.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Net;
using ObnoTor;
using RepClient.RepMessaging;
using LoadResources;

namespace Rensaren.Utilitaires {
    public partial class UpdateSeeDescription : ObnoTor.VForm {
        public UpdateSeeDescription() {
            InitializeComponent();
        }
        private void vButtonTemplateClose_Click(object sender, EventArgs e) {
            this.Close();
        }
        /// <summary>
        /// Each call rebuilds the whole page from UpdatesDescriptions, so a second call replaces
        /// what was shown. Both UpdatesDescriptions and its Updates must be non-null, because the
        /// foreach dereferences them.
        /// </summary>
        public void ShowUpdates(RensarenUpdatesDescriptions UpdatesDescriptions) {
            StringBuilder sb = new StringBuilder();


            sb.AppendLine("<html>");
            sb.Append("<title>");
                sb.Append(LoadPack.Translate("Liste des mises à jour disponibles"));
            sb.AppendLine("</title>");
            sb.AppendLine("<style>");

            // The element classes generated in the loop below rely on these rules, so renaming a
            // class here means changing the matching class attribute there too.
            sb.AppendLine("body { font-family: verdana; font-size: 8pt; margin: 0; padding: 2ex 2em; color:black; }");
            sb.AppendLine("h1 { font-size : 125%; padding: 2ex 0 0 0; margin: 0; color: IndianRed; }");
            sb.AppendLine(".udate { padding: 0; margin: 0 0 2ex 0; color: darkgray; }");
            sb.AppendLine(".udesc { padding: 0; margin: 1ex 2em;}");
            sb.AppendLine(".uddet { padding: 0; margin: 1ex 2em;}");
            sb.AppendLine(".udet { padding: 0; margin: 1ex 0;}");
            sb.AppendLine(".udet ul {list-style-type: square; }");

            sb.AppendLine(".fixnb { color: royalblue; }");
            sb.AppendLine(".fixcat { color: black; font-weight:bold; }");
            sb.AppendLine(".fixname { color: black; }");
            sb.AppendLine(".fixdesc { color: darkgray; padding: 1ex 1em; margin:0;}");


            sb.AppendLine("</style>");
            sb.AppendLine("<body>");

            foreach (RensarenUpdateDescription updDesc in UpdatesDescriptions.Updates) {
                sb.Append("<h1 class=\"uname\">");
                    // The heading is encoded after formatting, so markup in Version or Title shows
                    // as text; a title "A<B" is emitted as "A&lt;B".
                    sb.Append(WebUtility.HtmlEncode(LoadPack.StringFormat("Mise à jour n°{0} : {1}", updDesc.Version, updDesc.Title)));
                sb.AppendLine("</h1>");
                sb.Append("<p class=\"udesc\">");
                    // A null description becomes an empty paragraph. Newlines are replaced only
                    // after encoding, so the inserted <br/> tags stay live while the update's own
                    // text stays escaped.
                    sb.Append(WebUtility.HtmlEncode(updDesc.Description ?? "").Replace("\n", "<br/>"));
                sb.Append("</p>");

                // A null or empty Fix array produces neither the introductory sentence nor the
                // list.
                if (updDesc.Fix != null && updDesc.Fix.Length > 0) {
                    sb.Append("<div class=\"uddet\">");
                       sb.Append("<p class=\"udet\">");
                           sb.Append(LoadPack.Translate("Cette mise à jour prend également en charge la résolution des problèmes constatés suivants :"));
                       sb.AppendLine("</p>");

                       sb.AppendLine("<ul class=\"fixlist\">");
                       foreach (RensarenUpdateFixDescription fix in updDesc.Fix) {
                          sb.AppendLine("<li>");
                             sb.Append("<span class=\"fixnb\">");
                                 // A null value appends nothing here, whether Convert.ToString
                                 // returns null or an empty string, because HtmlEncode and
                                 // StringBuilder.Append both pass that through.
                                 sb.Append(WebUtility.HtmlEncode(Convert.ToString(fix.NoFix)));
                             sb.Append("</span>");
                             sb.Append("&nbsp;: ");
                             sb.Append("<span class=\"fixcat\">");
                                 sb.Append("[");
                                     sb.Append(WebUtility.HtmlEncode(Convert.ToString(fix.Category)));
                                 sb.Append("]");
                             sb.Append("</span>");
                             sb.Append(" ");
                             sb.Append("<span class=\"fixname\">");
                                 sb.Append(WebUtility.HtmlEncode(Convert.ToString(fix.Title)));
                             sb.Append("</span>");

                             // Unlike the update description, a missing fix description omits the
                             // paragraph entirely rather than leaving it empty.
                             if (fix.Description != null && fix.Description != "") {
                                 sb.Append("<p class=\"fixdesc\">");
                                     sb.Append(WebUtility.HtmlEncode(fix.Description).Replace("\n", "<br/>"));
                                 sb.Append("</p>");
                             }
                          sb.AppendLine("</li>");
                       }

                       sb.AppendLine("</ul>");
                    sb.AppendLine("</div>");//End div uddet
                }
            }

            sb.AppendLine("</ul>");

            sb.AppendLine("</body>");
            sb.AppendLine("</html>");

            // Setting DocumentText replaces the browser's current content with the generated page.
            this.vWebBrowser1.DocumentText = sb.ToString();
        }
    }
}
