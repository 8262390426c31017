/*
 * Holds and reports application logs. A LogWriter gathers LigneWriter lines, each stamped in UTC
 * and tagged with a severity, and keeps the most severe tag seen in the low bits of its flag.
 * GenerationHtml turns the log into an XHTML table styled by CSS lines built either from the
 * user's theme colours (CSSWriter) or from a fixed black-on-white set (CSSBlack), and decodes
 * XML-serialised lines through MessageLog. InstructionsWrite and InsertLigne translate the log
 * into insert instructions for the logapplicatif header table and the detlog line table. Read
 * loads a log back through a joined query whose rows are processed in a reader callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using logger;
using LoadResources;
using TemplateObjet;
using DalvaFen;
using RepGestionSQL;
using RepGestionBase.Replication;

namespace RepGestionBase.Utilitaire
{
    /// <summary>
    /// One log line. Donnees holds either plain text or an XML-serialised
    /// MessageLog.MsgSerialliseur, and TypeMessage tells which, so ToStringForHtml decodes it only
    /// in the second case.
    /// </summary>
    public class LigneWriter : MessageLog.IMsgHtml
    {
        /// <summary>
        /// By default a line is Information, dated DateTime.MinValue, with empty text and String
        /// type; only the constructors that take text stamp the current time.
        /// </summary>
        public Typeligne Typeligne = Typeligne.Information;
        public DateTime DateTime = DateTime.MinValue;
        public String Donnees = "";
        /// <summary>
        /// Saved and reloaded through detlog's RefSolution column; it stays 0 unless the
        /// five-argument constructor sets it.
        /// </summary>
        public long RefSolution;
        public TypeMessage TypeMessage = TypeMessage.String;

        public LigneWriter() { }
        /// <summary>
        /// Stamps the line with DateTime.UtcNow so that rendering can convert it to local time
        /// later; the severity stays Information.
        /// </summary>
        public LigneWriter(String Donnees)
        {
            this.Donnees = Donnees;
            this.DateTime = DateTime.UtcNow;
        }

        public LigneWriter(String Donnees, Typeligne Typeligne)
        {
            this.Donnees = Donnees;
            this.Typeligne = Typeligne;
            this.DateTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Used when rebuilding lines read from detlog: the timestamp is kept exactly as given
        /// instead of being set to the current time.
        /// </summary>
        public LigneWriter(String Donnees, Typeligne Typeligne, DateTime DateTime, long RefSolution, TypeMessage TypeMessage)
        {
            this.Donnees = Donnees;
            this.Typeligne = Typeligne;
            this.DateTime = DateTime;
            this.RefSolution = RefSolution;
            this.TypeMessage = TypeMessage;
        }

        /// <summary>
        /// For a String message, returns Donnees unchanged; otherwise deserialises Donnees into a
        /// MsgSerialliseur and lets it produce the HTML with the user's parameters.
        /// </summary>
        public string ToStringForHtml(TemplateObjet.ParamsControl.IParamsValues UserParam)
        {
            if (this.TypeMessage == TypeMessage.String)
                return this.Donnees;

            MessageLog.MsgSerialliseur exml = TemplateObjet.SerializableXml<MessageLog.MsgSerialliseur>.LoadFromXML(this.Donnees);
            return exml.ToStringForHtml(UserParam);
        }
    }

    /// <summary>
    /// A plain list of lines. A LogWriter and the reader callback share one instance, so lines
    /// added to it after the log is constructed appear in the log.
    /// </summary>
    public class LigneWriters : List<LigneWriter>
    {
        public LigneWriters() { }
    }

    /// <summary>
    /// Il contient les instructions de log 
    /// </summary>
    public class LogWriter
    {
        #region Bitmap
        /// <summary>
        /// Bit field stored as logapplicatif.flag. The low six bits (mask 0x3F) hold the highest
        /// severity reached, and the higher bits are carried along untouched.
        /// </summary>
        private int _Flag = 0x0;

        /// <summary>
        /// Example: with _Flag = 0x45, 0x45 &amp; 0x3F = 0x05, so the level read back is the
        /// Typeligne whose value is 5.
        /// </summary>
        public Typeligne NiveauErreur { get { return (Typeligne)(_Flag & 0x3F); } }
        
        /// <summary>
        /// Clears the low six bits, then adds the new level and keeps the other bits. With _Flag =
        /// 0x45 and a level of 2, (0x45 &amp; ~0x3F) + 2 = 0x40 + 2 = 0x42. A level must fit in
        /// 0..63 to stay inside the mask.
        /// </summary>
        private Typeligne _NiveauErreur { set { _Flag = (_Flag & ~0x3F) + (int)value; } }
        
        /// <summary>
        /// The raw flag, with the severity bits included, exactly as InstructionsWrite stores it.
        /// </summary>
        public int Flag { get { return _Flag; } }
        #endregion

        /// <summary>
        /// Creation time in UTC. InstructionsWrite writes it to both the DateTime and the date
        /// columns.
        /// </summary>
        public DateTime DateTime = DateTime.UtcNow;

        public String Titre;
        public TypeLogApplicatif TypeLogApplicatif = TypeLogApplicatif.Inconnue;

        /// <summary>
        /// CSS lines used by the page header. It stays null until GenerationHtml builds it from the
        /// user's theme or BlackCSS/NormalCSS sets it; once set, it is reused on every later call.
        /// </summary>
        private List<string> _CSS = null;
        /// <summary>
        /// Exposed by reference through LigneWriters. The four-argument constructor replaces it
        /// with the caller's list.
        /// </summary>
        private LigneWriters _LigneWriters = new LigneWriters();
        public LigneWriters LigneWriters { get { return _LigneWriters; } }

        public LogWriter() { }

        /// <summary>
        /// Starts with no lines, a flag of 0 and the current UTC time.
        /// </summary>
        public LogWriter(String Titre, TypeLogApplicatif TypeLogApplicatif)
        {
            this.Titre = Titre;
            this.TypeLogApplicatif = TypeLogApplicatif;
        }

        /// <summary>
        /// Rebuilds a stored log. The flag is taken as saved, so the severity bits come from
        /// storage rather than from the lines.
        /// </summary>
        public LogWriter(String Titre, TypeLogApplicatif TypeLogApplicatif, int Flag, LigneWriters LigneWriters)
        {
            this.Titre = Titre;
            this.TypeLogApplicatif = TypeLogApplicatif;
            this._LigneWriters = LigneWriters;
            this._Flag = Flag;
        }

        /// <summary> Permet de spécifier une nouvelle ligne </summary>
        /// <param name="Donnees">Contient les messages</param>
        public void Add(String Donnees)
        {
            // Adds the line as Information and leaves the severity bits of the flag unchanged.
            _LigneWriters.Add(new LigneWriter(Donnees));
        }

        /// <summary>
        /// Keeps the worst severity: the level rises only when the new line's enum value is higher.
        /// If the log stands at 2 and a line of level 1 arrives, it stays at 2; a line of level 3
        /// raises it to 3.
        /// </summary>
        public void Add(String Donnees, Typeligne Typeligne)
        {
            _LigneWriters.Add(new LigneWriter(Donnees, Typeligne));
            //Priorité de l'état le plus grave.
            if ((int)NiveauErreur < (int)Typeligne)
                _NiveauErreur = Typeligne;
        }

        /// <summary>
        /// Permet de générer une page HTML avec un design.
        /// </summary>
        public String GenerationHtml(TemplateObjet.ParamsControl.IParamsValues UserParams)
        {
            // Produces a full page with header and footer, in the mode that points at external
            // image files (Autonome false).
            return GenerationHtml(UserParams, false);
        }

        /// <summary>
        /// Emits the XHTML doctype, then a head with the UTF-8 charset, the title and the _CSS
        /// rules inside a style element, then opens body. It needs _CSS to be set, which
        /// GenerationHtml ensures before calling it.
        /// </summary>
        private void GenerationHeader(System.Text.StringBuilder pageHtml)
        {
            pageHtml.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
            pageHtml.AppendLine("<html xmlns='http://www.w3.org/1999/xhtml'>");
            //--------------------
            // Debut de la partie DOS
            pageHtml.AppendLine("<head>");
            pageHtml.AppendLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\">");
            pageHtml.AppendLine(String.Format("<title>{0}</title>", this.Titre));

            // Inclusion du CSS
            pageHtml.AppendLine("<style>");
            // _CSS cannot be null here, because GenerationHtml returns early when it cannot build
            // the CSS.
            foreach (string _css in _CSS)
                pageHtml.AppendLine(_css);

            pageHtml.AppendLine("</style>");
            pageHtml.AppendLine("</head>");
            pageHtml.AppendLine("<body>");
        }

        /// <summary>
        /// Closes body and html, matching what GenerationHeader opened; GenerationHtml calls it
        /// only when Close is true.
        /// </summary>
        private void GenerationFooter(System.Text.StringBuilder pageHtml)
        {
            //--------------------
            // Fin du body
            pageHtml.AppendLine("</body>");
            pageHtml.AppendLine("</html>");
        }

        /// <summary>
        /// Permet de générer une page HTML avec un design.
        /// </summary>
        /// <param name="Autonome">Si on est autonome, on suppose qu'il y a pas d'accès à internet, du coup, on renvoi tout en "locale".</param>
        public String GenerationHtml(TemplateObjet.ParamsControl.IParamsValues UserParams, bool Autonome)
        {
            return GenerationHtml(UserParams, Autonome, true, true);
        }

        /// <summary>
        /// Open and Close decide whether the doctype/head and the closing tags are emitted. Several
        /// logs can therefore be rendered as fragments and joined into one page, with the header
        /// written only for the first and the footer only for the last. The h1 title and the table
        /// are always produced.
        /// </summary>
        public String GenerationHtml(TemplateObjet.ParamsControl.IParamsValues UserParams, bool Autonome, bool Open, bool Close)
        {
            // Builds the theme CSS on first use. When there is no CSS yet and no UserParams, the
            // method returns an empty string instead of a page, because CSSWriter needs the theme.
            if (this._CSS == null)
                if( UserParams != null )
                    this._CSS = CSSWriter(UserParams);
                else
                    return "";

            System.Text.StringBuilder pageHtml = new System.Text.StringBuilder();
            if (Open) GenerationHeader(pageHtml);

            pageHtml.AppendLine("<h1>" + Titre + "</h1>");
            pageHtml.AppendLine("<table>");

            String img;
            // Each line becomes a table row of three cells: the severity icon, the local date and
            // time, and the rendered message.
            foreach (LigneWriter _tr in LigneWriters)
            {
                img = "";

                // In Autonome mode, the icon is an empty cell whose CSS class carries the image as
                // a base64 background; only CSSWriter defines these Img-* classes. Otherwise, the
                // icon is an img tag whose file URL still contains the literal [(PATH)] token.
                switch (_tr.Typeligne)
                {
                    case Typeligne.Warning:
                        if (Autonome)
                            img = "<td class=\"Img-Warning\"></td>";
                        else
                            img = "<td class=\"Image\"><img src=\"file:///[(PATH)]/Resources/Warning.png\" align=\"left\"/></td>";
                        break;
                    case Typeligne.Erreur:
                        if (Autonome)
                            img = "<td class=\"Img-Error\"></td>";
                        else
                            img = "<td class=\"Image\"><img src=\"file:///[(PATH)]/Resources/Error.png\" align=\"left\"/></td>";
                        break;
                    case Typeligne.Critique:
                        if (Autonome)
                            img = "<td class=\"Img-CriticalError\"></td>";
                        else
                            img = "<td class=\"Image\"><img src=\"file:///[(PATH)]/Resources/CriticalError.png\" align=\"left\"/></td>";
                        break;
                    // Information, and any other level not listed above, falls back to the blank
                    // Vide icon.
                    default:
                        if (Autonome)
                            img = "<td class=\"Img-Vide\"></td>";
                        else
                            img = "<td class=\"Image\"><img src=\"file:///[(PATH)]/Resources/Vide.png\" align=\"left\"/></td>";
                        break;

                }

                pageHtml.AppendLine("<tr>");
                pageHtml.AppendLine(img);
                // Stored times are UTC and are converted to local time for display; {0:d} and
                // {0:T} give the current culture's short date and long time.
                pageHtml.AppendLine(String.Format("<td class=\"Date\" nowrap> {0:d} {0:T}</td>", _tr.DateTime.ToLocalTime()));
                // The cell's CSS class is the name of the Typeligne value, which matches the
                // .Information, .Warning, .Erreur and .Critique rules; a level whose name has no
                // rule stays unstyled.
                pageHtml.AppendLine(String.Format("<td class=\"{1}\"> {0} </td>", _tr.ToStringForHtml(UserParams), _tr.Typeligne));
                pageHtml.AppendLine("</tr>");
            }
            pageHtml.AppendLine("</table>");
            // The table is closed even when Close is false; only body and html are left open.
            if (Close) GenerationFooter(pageHtml);
            return pageHtml.ToString();
        }

        /// <summary>
        /// Reads the embedded resource "RepGestionBase.Utilitaire.&lt;Nom&gt;.png" from this
        /// assembly and returns its bytes as base64 for a data: URL. For example, "Warning"
        /// resolves to RepGestionBase.Utilitaire.Warning.png, so Nom must match a resource name
        /// exactly.
        /// </summary>
        private static String ImageInclude64(string Nom)
        {
            System.IO.Stream pngResource = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RepGestionBase.Utilitaire." + Nom + ".png");

            // The buffer is sized to the whole stream length, and that length is read in a single
            // call.
            byte[] buffer = new byte[pngResource.Length];

            pngResource.Read(buffer, 0, (int)pngResource.Length);

            return Convert.ToBase64String(buffer);
        }

        /// <summary>
        /// Permet de générer les instructions qui corresponde au log
        /// </summary>
        public Instructions InstructionsWrite()
        {
            // The returned list holds only the header insert; the line inserts are nested inside
            // it through insert.Instructions.
            Instructions result = new Instructions();

            // Every value is passed as a string: the dates are formatted by StringSQL, the log
            // type becomes its enum number, and the whole flag is stored, so the severity and any
            // higher bits go in together.
            InstructionInsert insert = new InstructionInsert("logapplicatif",
                    new Field("DateTime", DalvaFen.StringSQL.FormatSQLDateTime(this.DateTime)),
                    new Field("date", DalvaFen.StringSQL.FormatSQLDate(this.DateTime)),
                    new Field("titre", this.Titre),
                    new Field("type", ((int)this.TypeLogApplicatif).ToString()),
                    new Field("flag", this._Flag.ToString())
                    );

            result.Add(insert);
            // The line rows are attached as child instructions of the logapplicatif insert and
            // carry no No_LogApplicatif field of their own.
            insertLigne(insert.Instructions);

            return result;
        }
        
        /// <summary>
        /// Permet de générer les instructions qui corresponde au log
        /// </summary>
        public Instructions InstructionsWrite(string No_Magasin)
        {
            Instructions result = new Instructions();
            
            // Same as the overload above, plus a no_magasin column filled from No_Magasin.
            InstructionInsert insert = new InstructionInsert("logapplicatif",
                new Field("DateTime", DalvaFen.StringSQL.FormatSQLDateTime(this.DateTime)), 
                new Field("date", DalvaFen.StringSQL.FormatSQLDate(this.DateTime)),
                new Field("no_magasin", No_Magasin), 
                new Field("titre", this.Titre), 
                new Field("type", ((int)this.TypeLogApplicatif).ToString()),
                new Field("flag", this._Flag.ToString())
                );

            result.Add(insert);
            insertLigne(insert.Instructions);

            return result;
        }

        /// <summary>
        /// Adds one detlog insert per line, in list order, with Donnees as the message and the
        /// numeric fields converted to strings.
        /// </summary>
        private void insertLigne(Instructions liste)
        {
            foreach (LigneWriter _tr in this.LigneWriters)
            {
                liste.Add(new InstructionInsert("detlog",
                        new Field("DateTime", DalvaFen.StringSQL.FormatSQLDateTime(_tr.DateTime)),
                        new Field("message", _tr.Donnees),
                        new Field("type", ((int)_tr.Typeligne).ToString()),
                        new Field("RefSolution", _tr.RefSolution.ToString()),
                        new Field("typemessage", ((int)_tr.TypeMessage).ToString())
                    ));
            }
        }

        /// <summary>
        /// Unlike insertLigne, the caller supplies the target list and the parent key, and each row
        /// carries No_LogApplicatif explicitly. The message also passes through
        /// SerializableXml.StringXML, and the numeric fields are given as numbers rather than
        /// strings.
        /// </summary>
        public void InsertLigne(Instructions liste, string No_LogApplicatif )
        {
            foreach (LigneWriter _tr in this.LigneWriters)
            {
                liste.Add(new InstructionInsert("detlog",
                        new Field("No_LogApplicatif", No_LogApplicatif), 
                        new Field("DateTime", DalvaFen.StringSQL.FormatSQLDateTime(_tr.DateTime)),
                        new Field("message", SerializableXml.StringXML(_tr.Donnees)),
                        new Field("type", (int)_tr.Typeligne),
                        new Field("RefSolution", _tr.RefSolution),
                        new Field("typemessage", (int)_tr.TypeMessage)
                    ));
            }
        }

        /// <summary>
        /// Switches this writer to the fixed monochrome stylesheet; later GenerationHtml calls
        /// reuse it instead of building the theme CSS.
        /// </summary>
        public void BlackCSS(TemplateObjet.ParamsControl.IParamsValues UserParam)
        {
            this._CSS = CSSBlack(UserParam);
        }

        /// <summary>
        /// Rebuilds the theme stylesheet from UserParam and replaces any CSS set earlier.
        /// </summary>
        public void NormalCSS(TemplateObjet.ParamsControl.IParamsValues UserParam)
        {
            this._CSS = CSSWriter(UserParam);
        }

        /// <summary>
        /// Permet de retourner le css
        /// </summary>
        public static List<string> CSSWriter(TemplateObjet.ParamsControl.IParamsValues UserParam)
        {
            // Three colours come from UserParam.Theme (title background, title text and borders)
            // and are converted with CouleurToHtml, so UserParam and its Theme must be non-null.
            // The four Img-* classes embed the icons as base64 data, and each resource is loaded
            // again on every call.
            return new List<String>()
            {
                "h1{",
                "vertical-align: text-top;",
                "text-align: Center;",
                "font-family: verdana;",
                "font-variant: small-caps;font-size: smaller;",
                "padding: 1px 1em;",
                "font-weight: bold;",
                "margin: 0;",
                string.Format("background-color: {0};", TemplateObjet.API.HTML.CouleurToHtml(UserParam.Theme.ParamsCouleurFondTitreHtml)),
                string.Format("color: {0};", TemplateObjet.API.HTML.CouleurToHtml(UserParam.Theme.ParamsCouleurEcritureTitreHtml)),
                string.Format("border: 1px solid {0};", TemplateObjet.API.HTML.CouleurToHtml(UserParam.Theme.ParamsCouleurBordureHtml)),
                " }",
                "th{",
                "vertical-align: text-top;",
                "text-align: left;",
                "font-family: verdana;",
                "font-variant: small-caps;font-size: smaller;",
                "padding: 1px 1em;",
                "font-weight: bold;",
                "margin: 0;",
                string.Format("background-color: {0};", TemplateObjet.API.HTML.CouleurToHtml(UserParam.Theme.ParamsCouleurFondTitreHtml)),
                string.Format("color: {0};", TemplateObjet.API.HTML.CouleurToHtml(UserParam.Theme.ParamsCouleurEcritureTitreHtml)),
                string.Format("border: 1px solid {0};", TemplateObjet.API.HTML.CouleurToHtml(UserParam.Theme.ParamsCouleurBordureHtml)),
                " }",
                "td{",
                "font-family: arial;",
                "font-size: smaller;",
                "border-style: outset;",
                "border-width: thin;",
                "margin: 0;",
                "background-color:White;",
                string.Format("border: 1px solid {0};", TemplateObjet.API.HTML.CouleurToHtml(UserParam.Theme.ParamsCouleurBordureHtml)),
                "border-top-style: none;",
                "border-right-style: none;",
                "border-left-style: none;",
                "border-bottom-style: none;",
                "}",
                "body",
                "{",
                "font-family: Arial;",
                "background-color:Transparent;",
                "margin: 10px;",
                "/*background-image: url(VWBwhite.bmp);*/",
                "background-repeat:repeat;",
                "",
                "}",
                "",
                ".identifiant",
                "{",
                "font-variant: small-caps;",
                "}",
                "table",
                "{",
                "border-collapse: collapse;",
                "margin:0;",
                "background-color:Transparent;",
                "width:100%;",
                "}",
                ".Information",
                "{",
                "font-size: 13;",
                "border-left-style : solid;",
                "width:100%;",
                "padding: 1px 1em;",
                "}",
                ".Warning",
                "{",
                "font-style: italic;",
                "color: blue;",
                "font-size: 13;",
                "border-left-style : solid;",
                "width:100%;",
                "padding: 1px 1em;",
                "}",
                ".Erreur",
                "{",
                "color: red;",
                "font-weight: bold;",
                "font-size: 13;",
                "border-left-style : solid;",
                "width:100%;",
                "padding: 1px 1em;",
                "}",
                ".Critique",
                "{",
                "font-style: italic;",
                "color: white;",
                "font-weight: bold;",
                "font-size: 13;",
                "background-color: red;",
                "border-left-style : solid;",
                "width:100%;",
                "padding: 1px 1em;",
                "}",
                ".Date",
                "{",
                "padding: 0px 1em 0px 0em;",
                "vertical-align: top;",
                "}",
                ".Image",
                "{",
                "padding: 8px 1em 4px 1em;",
                "}",
                "p{",
                "margin:0;",
                "}",
                "blockquote{",
                "padding: 0px 0em 0px 1em;",
                "margin:0;",
                "}",
                ".Img-Vide",
                "{",
                "padding: 8px 1em 4px 1em;",
                "background-repeat: no-repeat;",
                "background-position: center center;",
                String.Format("background-image:url(data:image/png;base64,{0});", ImageInclude64("Vide")),
                "}",
                ".Img-Warning",
                "{",
                "padding: 8px 1em 4px 1em;",
                "background-repeat: no-repeat;",
                "background-position: center center;",
                String.Format("background-image:url(data:image/png;base64,{0});", ImageInclude64("Warning")),
                "}",
                ".Img-Error",
                "{",
                "padding: 8px 1em 4px 1em;",
                "background-repeat: no-repeat;",
                "background-position: center center;",
                String.Format("background-image:url(data:image/png;base64,{0});", ImageInclude64("Error")),
                "}",
                ".Img-CriticalError",
                "{",
                "padding: 8px 1em 4px 1em;",
                "background-repeat: no-repeat;",
                "background-position: center center;",
                String.Format("background-image:url(data:image/png;base64,{0});", ImageInclude64("CriticalError")),
                "}"
            };
        }

        /// <summary>
        /// Uses fixed black-and-white colours with no coloured severity text and no Img-* icon
        /// classes, so with Autonome set the icon cells render without an image.
        /// </summary>
        public static List<String> CSSBlack(TemplateObjet.ParamsControl.IParamsValues UserParam)
        {
            return new List<String>()
            {
                        "h1{",
                        "vertical-align: text-top;",
                        "text-align: Center;",
                        "font-family: verdana;",
                        "font-variant: small-caps;font-size: smaller;",
                        "padding: 1px 1em;",
                        "font-weight: bold;",
                        "margin: 0;",
                        "background-color:White;",
                        "color:black;",
                        "border: 1px solid black;",
                        " }",
                        "th{",
                        "vertical-align: text-top;",
                        "text-align: left;",
                        "font-family: verdana;",
                        "font-variant: small-caps;font-size: smaller;",
                        "padding: 1px 1em;",
                        "font-weight: bold;",
                        "margin: 0;",
                        "background-color:White;",
                        "color:black;",
                        "border: 1px solid black;",
                        " }",
                        "td{",
                        "font-family: arial;",
                        "font-size: smaller;",
                        "border-style: outset;",
                        "border-width: thin;",
                        "margin: 0;",
                        "background-color:White;",
                        "border: 1px solid black;",
                        "border-top-style: none;",
                        "border-right-style: none;",
                        "border-left-style: none;",
                        "border-bottom-style: none;",
                        "}",
                        "body",
                        "{",
                        "font-family: Arial;",
                        "background-color:Transparent;",
                        "margin: 10;",
                        "/*background-image: url(VWBwhite.bmp);*/",
                        "background-repeat:repeat;",
                        "",
                        "}",
                        "",
                        ".identifiant",
                        "{",
                        "font-variant: small-caps;",
                        "}",
                        "table",
                        "{",
                        "border-collapse: collapse;",
                        "margin:0;",
                        "background-color:Transparent;",
                        "width:100%;",
                        "}",
                        ".Information",
                        "{",
                        "font-size: 13;",
                        "border-left-style : solid;",
                        "width:100%;",
                        "padding: 1px 1em;",
                        "}",
                        ".Warning",
                        "{",
                        "font-style: italic;",
                        "font-size: 13;",
                        "border-left-style : solid;",
                        "width:100%;",
                        "padding: 1px 1em;",
                        "}",
                        ".Erreur",
                        "{",
                        "font-weight: bold;",
                        "font-size: 13;",
                        "border-left-style : solid;",
                        "width:100%;",
                        "padding: 1px 1em;",
                        "}",
                        ".Critique",
                        "{",
                        "font-style: italic;",
                        "font-weight: bold;",
                        "font-size: 13;",
                        "border-left-style : solid;",
                        "width:100%;",
                        "padding: 1px 1em;",
                        "}",
                        ".Date",
                        "{",
                        "padding: 0px 1em 0px 0em;",
                        "vertical-align: top;",
                        "}",
                        "p{",
                        "margin:0;",
                        "}"
                };
        }

        public static LogWriter Read(ProgressTraitment ReadPrincipal, IDbConnection SQLConnection, string No_Log)
        {
            // The left join returns one row even when the log has no detlog lines, with null
            // detail columns that the callback skips. Ordering by datetime, then no_detlog, keeps
            // lines with equal timestamps in a stable order. A null No_Log becomes an empty
            // string, and quotes are doubled before the value is placed in the literal.
            RepGestionSQL.SQLDirectReader s = new SQLDirectReader(SQLConnection,
                String.Format("SELECT d.message, UPPER(d.datetime), d.type, d.refsolution, l.titre, l.type, l.flag, d.typemessage, d.no_detlog " +
                                        "FROM logapplicatif AS l LEFT JOIN detlog AS d ON(l.no_logapplicatif = d.no_logapplicatif) " +
                                        "WHERE l.no_logapplicatif = '{0}' " +
                                        "ORDER BY d.datetime, d.no_detlog",
                (No_Log ?? "").Replace("'", "''")));
            // The handler reads the rows and leaves its result in the reader's ContextReturnData,
            // where this method picks it up after Execute.
            s.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);

            s.Execute(ReadPrincipal);

            // The handler assigns a LogWriter on every path, a placeholder when no row matched, so
            // the cast receives a log rather than null.
            return (LogWriter)s.ContextReturnData;
        }

        public static LogWriter Read(SQLDirectReader Reader, string No_Log)
        {
            // Passes the given reader as the ProgressTraitment argument and uses its SQLConnection
            // for the query.
            return LogWriter.Read(Reader, Reader.SQLConnection, No_Log);
        }

        /// <summary>
        /// Column positions follow the SELECT in Read: 0 message, 1 time, 2 line type, 3
        /// RefSolution, 4 title, 5 log type, 6 flag, 7 message type.
        /// </summary>
        private static void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Created before the loop and handed to the LogWriter constructor, so the lines added
            // later in the loop land in the log's own list.
            LigneWriters ligneWriters = new LigneWriters();
            LogWriter log = null;

            //On parcour les message.
            while (SqlDataResult.DataReader.Read())
            {
                //Checkage de l'annulation.
                Reader.CancelCheck();

                //Si on a pas de log on le créer.
                if (log == null)
                {
                    // The header columns repeat on every row of the join, so the log is built from
                    // the first row only.
                    log = new LogWriter(
                        SqlDataResult.DataReader.GetString(4),
                        (TypeLogApplicatif)SqlDataResult.DataReader.GetInt32(5),
                        SqlDataResult.DataReader.GetInt32(6),
                        ligneWriters);
                }

                //Ajout d'une ligne
                string message = SqlDataResult.DataReader.IsDBNull(0) ? null : SqlDataResult.DataReader.GetString(0);

                // A log with no detail lines yields one row whose detail columns are null.
                // Skipping null or empty messages avoids reading those nulls as numbers and dates.
                if(message != null && message != "")
                    ligneWriters.Add(new LigneWriter(message, (Typeligne)SqlDataResult.DataReader.GetInt32(2), SqlDataResult.DataReader.GetDateTime(1), 
                        SqlDataResult.DataReader.GetInt64(3), (TypeMessage)SqlDataResult.DataReader.GetInt32(7) ));
            }

            //Si on a pas de log
            if (log == null)
            {
                // No row at all means the id matched no logapplicatif entry. A placeholder is
                // returned instead of null, with the translated "Inconnue" title, unknown type, a
                // flag of 0 and no lines.
                log = new LogWriter(LoadResources.LoadPack.Translate("Inconnue"), TypeLogApplicatif.Inconnue, 0, ligneWriters);
            }

            // Read retrieves this value after Execute and casts it back to LogWriter.
            Reader.ContextReturnData = log;
        }
    }
}
