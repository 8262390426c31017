/*
 * Prints loyalty cards, one card per page, on a landscape page with zero margins. Four text blocks
 * hold the holder name, a fixed notice, the formatted card code and an optional validity date.
 * Each block reads its visibility, font and rectangle from user parameters that share a cf-peeble-
 * prefix. SetData supplies the cards, OnBeginPrint rewinds the index, and OnPrintPage draws the
 * current card and advances until the array is exhausted.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using TemplateObjet.ParamsControl;
using LoadResources;
using TemplateObjet.API;
using System.Drawing.Drawing2D;

namespace EditionsSpec.RawPrinting
{
    public class CarteFidelite : PrintDocument
    {
        /// <summary>
        /// Selects the page unit in OnPrintPage: millimetres when true, inches otherwise. It must
        /// match the scale used when each block's position was read.
        /// </summary>
        private bool UseMM = true;

        readonly ParamsBloc Nom = new ParamsBloc();
        readonly ParamsBloc Validite = new ParamsBloc();
        readonly ParamsBloc Avertissement = new ParamsBloc();
        readonly ParamsBloc CodeCarte = new ParamsBloc();

        class ParamsBloc
        {
            public bool Show = false;
            public Font Police = null;
            public Brush Couleur = Brushes.Black;
            public RectangleF Position = new RectangleF();
            /// <summary>
            /// Shared by every Draw call, so text is centred both ways inside the block rectangle.
            /// </summary>
            StringFormat _SF = new StringFormat();

            public ParamsBloc()
            {
                _SF.Alignment = StringAlignment.Center;
                _SF.LineAlignment = StringAlignment.Center;
            }

            public void ReadFromParams(IParamsValues UserParams, string paramName)
            {
                Show = UserParams.GetBool(paramName + "show");
                bool UseMM = UserParams.GetBool("cf-peeble-use-mm");
                float multi = 1;
                // Without millimetres, the stored numbers are read as thousandths of an inch, so
                // "1500" becomes 1.5 to match the Inch page unit.
                if (!UseMM) multi = 1000;
                Police = UserParams.GetFont(paramName + "font");
                try
                {
                    string[] bits = UserParams.GetString(paramName + "pos").Split(',');
                    // If there are fewer than four comma-separated parts, Position is left
                    // unchanged. A part that fails to convert also leaves it unchanged, because
                    // the exception is swallowed before the assignment.
                    if (bits.Length > 3)
                    {
                        Position = new RectangleF(Convert.ToSingle(bits[0]) / multi, Convert.ToSingle(bits[1]) / multi, Convert.ToSingle(bits[2]) / multi, Convert.ToSingle(bits[3]) / multi);
                    }
                }
                catch
                { }
            }

            public void Draw(Graphics g, string value)
            {
                if (Show)
                {
                    g.DrawString(value, Police, Couleur, Position, _SF);
                }
            }
        }

        public class Data
        {
            public string Titre;
            public string Nom;
            public string Prenom;
            public string CodeCarte;

            public string Fullname
            {
                get
                {
                    StringBuilder sb = new StringBuilder();
                    // Each part is trimmed, and the title and last name are upper-cased. For
                    // example, title " m " and last name "abc" give "M", the styled first name,
                    // then "ABC", separated by single spaces.
                    sb.Append(Titre.Trim().ToUpper());
                    sb.Append(" ");
                    sb.Append(FormatString.StylePrenom(Prenom.Trim()));
                    sb.Append(" ");
                    sb.Append(Nom.Trim().ToUpper());

                    return sb.ToString();
                }
            }

            /// <summary>
            /// MinValue means no expiry date, and OnPrintPage then skips the validity block.
            /// </summary>
            public DateTime Validite = DateTime.MinValue;

            public Data(string Titre, string Nom, string Prenom, string CodeCarte)
            {
                this.Titre = Titre;
                this.Nom = Nom;
                this.Prenom = Prenom;
                this.CodeCarte = CodeCarte;
            }

            public Data(string Titre, string Nom, string Prenom, string CodeCarte, DateTime Validite)
                : this(Titre, Nom, Prenom, CodeCarte)
            {
                this.Validite = Validite;
            }
        }

        Data[] _Datas = new Data[0];
        int _CurrentIndex = 0;


        public CarteFidelite(IParamsValues UserParams)
        {
            DocumentName = LoadPack.Translate("Carte de fidélité");

            DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            // With zero margins and OriginAtMargins false, block positions are not shifted by any
            // margin.
            OriginAtMargins = false;
            DefaultPageSettings.Landscape = true;

            UseMM = UserParams.GetBool("cf-peeble-use-mm");

            Nom.ReadFromParams(UserParams, "cf-peeble-nom-");
            Validite.ReadFromParams(UserParams, "cf-peeble-valid-");
            Avertissement.ReadFromParams(UserParams, "cf-peeble-avert-");
            CodeCarte.ReadFromParams(UserParams, "cf-peeble-codecarte-");

            string printerName = UserParams.GetString("cf-peeble-printer");
            // An empty or missing printer name keeps the default printer.
            if (printerName != null && printerName != "") PrinterSettings.PrinterName = printerName;
        }

        public void SetData(params Data[] cartes)
        {
            _Datas = cartes;
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            // Rewinding here lets the same document be printed again after an earlier run.
            _CurrentIndex = 0;

            base.OnBeginPrint(e);
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            // When no card is left, or the array is empty, nothing is drawn on the page and
            // printing stops.
            if (!(_CurrentIndex < _Datas.Length))
            {
                e.HasMorePages = false;
                return;
            }

            Graphics g = e.Graphics;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.CompositingMode = CompositingMode.SourceCopy;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            if (UseMM) g.PageUnit = GraphicsUnit.Millimeter;
            else g.PageUnit = GraphicsUnit.Inch;
            
            Data value = _Datas[_CurrentIndex];

            Nom.Draw(g, value.Fullname);
            Avertissement.Draw(g, LoadPack.Translate("Cette carte est réservée à :"));
            CodeCarte.Draw(g, Ean13.FormatEan(value.CodeCarte));
            // The date uses the short date pattern of the current LoadPack culture.
            if(value.Validite > DateTime.MinValue) Validite.Draw(g, LoadPack.Translate("Carte valable jusqu'au : ") + value.Validite.ToString("d", LoadPack.CurrentCulture));

            _CurrentIndex++;
            // Three cards give three pages: HasMorePages is true after the first and second cards
            // and false after the third.
            if (_CurrentIndex < _Datas.Length) e.HasMorePages = true;
            else e.HasMorePages = false;
        }
    }
}
