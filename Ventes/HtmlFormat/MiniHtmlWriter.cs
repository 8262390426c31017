/*
 * Collects HTML as a list of strings: the tag helpers append one opening or closing tag per call,
 * and AddBody, AddBodyLn and AddBalise append trimmed text. GenerationBody hands out the list as
 * it is, while StreamHtml wraps it into a full page with the blink script, title and stylesheet in
 * the head. The stylesheet is built for each new writer from the current user's theme colours and
 * stays editable through the CSS property. Every id and class passed to the helpers is
 * lower-cased, and nothing is HTML-encoded here.
 */
namespace Ventes.HtmlFormat
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    /// <summary>
    /// Instruction de génération HTML
    /// </summary>
    internal class MiniHtmlWriter
    {
        /// <summary>
        /// CSS
        /// </summary>
        private List<string> _CSS = CSSVente();
        /// <summary>
        /// Returns the live list, so rules a caller adds appear in the page built by StreamHtml.
        /// </summary>
        public List<string> CSS
        {
            get { return _CSS; }
        }
        /// <summary>
        /// Titre de l'onglet
        /// </summary>
        private string _Titre = "";
        /// <summary>
        /// Inserted into the title element without encoding.
        /// </summary>
        public string Titre
        {
            get { return _Titre; }
            set { _Titre = value; }
        }
        /// <summary>
        /// information blink publicité
        /// </summary>
        private string[] _Blink =new string[]{"<script type=\"text/javascript\">",
"<!--",
"/*",
"* Le code suivant va apprendre la balise blink à IE",
"*/",
"if ( document.all )",
"{",
"\tfunction blink_show()",
"\t{",
"\t\tblink_tags  = document.all.tags('blink');",
"\t\tblink_count = blink_tags.length;",
"\t\tfor ( i = 0; i < blink_count; i++ )",
"\t\t{",
"\t\t\tblink_tags[i].style.visibility = 'visible';",
"\t\t}",
"",
"\t\twindow.setTimeout( 'blink_hide()', 700 );",
"\t}",
"",
"\tfunction blink_hide()",
"\t{",
"\t\tblink_tags  = document.all.tags('blink');",
"\t\tblink_count = blink_tags.length;",
"\t\tfor ( i = 0; i < blink_count; i++ )",
"\t\t{",
"\t\t\tblink_tags[i].style.visibility = 'hidden';",
"\t\t}",
"",
"\t\twindow.setTimeout( 'blink_show()', 250 );",
"\t}",
"",
"\twindow.onload = blink_show;",
"}",
"-->",
"</script>"};
        /// <summary>
        /// liste des informations de la balise body
        /// </summary>
        private List<string> _Body = new List<string>();
        public List<string> Body
        {
            get { return _Body; }
        }
        // Ajout d'une balise html
        public void AddBalise(string chaine)
        {
            // Same rule as AddBody: the empty check runs before Trim.
            if (chaine != "") _Body.Add(chaine.Trim());
        }
        public void AddBody(string chaine)
        {
            // Only the empty string is skipped; a whitespace-only string passes the check and is
            // stored as an empty entry after Trim.
            if (chaine != "")
            {
                _Body.Add(chaine.Trim());
            }
        }
        public void AddBodyLn(string chaine)
        {
            if (chaine != "")
            {
                // Each entry ends with a line break tag, so " Paris " becomes "Paris<br/>".
                _Body.Add(string.Format("{0}<br/>", chaine.Trim()));
            }
        }
        // flux de génération
        public StringBuilder StreamHtml()
        {
            // The page order is fixed: blink script, then title, then every CSS line inside one
            // style element, then each body entry on its own line.
            StringBuilder rx = new StringBuilder();
            rx.AppendLine("<html>");
            rx.AppendLine("<head>");
            foreach (string cstr in _Blink) rx.AppendLine(cstr);
            rx.AppendLine(string.Format("<title>{0}</title>", _Titre));
            rx.AppendLine("<style type =\"text/css\">");
            foreach (string cstr1 in _CSS) rx.AppendLine(cstr1);
            rx.AppendLine("</style>");
            rx.AppendLine("</head>");
            rx.AppendLine("<body>");
            foreach (string cstr2 in _Body) rx.AppendLine(cstr2);
            rx.AppendLine("</body>");
            rx.AppendLine("</html>");
            return rx;
        }
        //  la génération HTML
        public string GenerationHtml()
        {
            StringBuilder rx = StreamHtml();
            // Taking the range 0 to Length yields the whole builder content.
            return rx.ToString(0,rx.Length);
        }
        // la génération body
        public List<string> GenerationBody()
        {
            // Returns the same list the writer keeps adding to, not a snapshot.
            return Body;
        }
        public void Table()
        {
            _Body.Add("<table>");
        }
        public void TableFin()
        {
            _Body.Add("</table>");
        }
        public void Tr()
        {
            _Body.Add("<tr>");
        }
        public void TrFin()
        {
            _Body.Add("</tr>");
        }
        public void Th()
        {
            _Body.Add("<th>");
        }
        public void ThFin()
        {
            _Body.Add("</th>");
        }
        public void Td()
        {
            _Body.Add("<td>");
        }
        public void Td(string Class)
        {
            // Despite the parameter name this writes an id, while TdClass writes a class:
            // Td("Adresse") gives <td id="adresse">.
            _Body.Add(string.Format("<td id=\"{0}\">", Class.ToLower()));
        }
        public void TdClass(string Class)
        {
            _Body.Add(string.Format("<td class=\"{0}\">", Class.ToLower()));
        }
        public void TdClass(string Class,int NBColonne)
        {
            // The column count goes into colspan: TdClass("Total", 3) gives <td colspan="3"
            // class="total">.
            _Body.Add(string.Format("<td colspan=\"{1}\" class=\"{0}\">", Class.ToLower(), NBColonne));
        }
        public void Td(string Class,int NBColonne)
        {
            _Body.Add(string.Format("<td colspan=\"{1}\" id=\"{0}\">", Class.ToLower(), NBColonne));
        }
        public void TdFin()
        {
            _Body.Add("</td>");
        }
        internal void Th(string Class)
        {
            // Writes an id, like Td(string); HTMLClient passes "th_" plus the key name here.
            _Body.Add(string.Format("<th id=\"{0}\">", Class.ToLower()));
        }
        internal void ThClass(string Class)
        {
            _Body.Add(string.Format("<th class=\"{0}\">", Class.ToLower()));
        }
        internal void ThClass(string Class, int NBColonne)
        {
            _Body.Add(string.Format("<th colspan=\"{1}\" class=\"{0}\">", Class.ToLower(), NBColonne));
        }
        internal void ThClass(string Class,string Id, int NBColonne)
        {
            // Both class and id are lower-cased, and the column count goes into colspan.
            _Body.Add(string.Format("<th colspan=\"{1}\" class =\"{0}\" id=\"{2}\">", Class.ToLower(), NBColonne,Id.ToLower()));
        }
        internal void Th(string Class, int NBColonne)
        {
            _Body.Add(string.Format("<th colspan=\"{1}\" id=\"{0}\">", Class.ToLower(), NBColonne));
        }
        internal void Th(int NBligne,string Class)
        {
            // Putting the int first selects rowspan; Th(string, int) gives colspan instead.
            _Body.Add(string.Format("<th rowspan=\"{1}\" id=\"{0}\">", Class.ToLower(),NBligne));
        }


        /// <summary>
        /// styles pour les commandes en vente
        /// </summary>
        /// <returns></returns>
        public static List<string> CSSVente()
        {
            // Theme colours are read when the list is built, and the _CSS initializer builds it
            // for each writer, so a theme change reaches writers created afterwards. The th, td
            // and table rules set the layout, and #identifiant and #adresse target the ids that Td
            // and Th write.
            return new List<string>{
"th{",
"width: 40%;",
"vertical-align: text-top;",
"text-align: left;",
"font-family: verdana;",
"font-variant: small-caps;font-size: smaller;",
"padding: 1px 1em;",
"font-weight: bold;",
"margin: 0;",
string.Format("background-color: {0};",TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurFondTitreHtml)),
string.Format("color: {0};",TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurEcritureTitreHtml)),
string.Format("border: 1px solid {0};",TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurBordureHtml)),
" }",
"td{",
"font-family: arial;",
"font-size: smaller;",
"border-style: outset;",
"border-width: thin;",
"padding: 1px 1em;",
"margin: 0;",
"background-color:White;",
string.Format("border: 1px solid {0};",TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurBordureHtml)),
"}",
"body",
"{",
"background-color:Transparent;",
"margin: 0;",
"/*background-image: url(VWBwhite.bmp);*/",
"background-repeat:repeat;",
"",
"}",
"",
"#identifiant",
"{",
"font-variant: small-caps;",
"}",
"#adresse",
"{",
"font-style: italic;",
"}",
"table",
"{",
"width: 100%;",
"border-collapse: collapse;",
"margin:0;",
"margin-bottom: 4px;",
"background-color:Transparent;",
"}",
"a",
"{",
"text-decoration : none;",
"}",
"a:hover",
"{",
"text-decoration : underline;",
"}" };

        }
    }
}
