/*
 * Builds, from the report's user parameters, the fonts, pens, spacing values and text styles a
 * printable formatter needs to draw a report. The constructor reads the configured text and title
 * fonts and scales them to 80%, derives spacing from the fat pen width, then creates the fixed
 * styles and the per-level and per-detail condition styles. Column styles are built on first
 * request by GetStyleForColumn and cached per column. Colors go through the GetPrefered helpers,
 * which in fax mode force black text and drop backgrounds, so every style built through them
 * follows that option.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VReport.Constantes;
using VReport.Configuration;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using LoadResources;
using VReport.ReportDatas;

namespace VReport.Formaters.PrintableUtils
{
    /// <summary>
    /// Holds the report passed in and reads its options and user parameters on every color lookup,
    /// not only during construction.
    /// </summary>
    public class PrintableFormaterStyles
    {
        #region [ Private Members ]

        /// <summary>
        /// Read by every GetPrefered method, so it must be assigned before the first of them runs
        /// in the constructor.
        /// </summary>
        private readonly VReport _Report = null;// : référence du rapport

        #endregion

        #region [ Public Static Data ]

        /// <summary>
        /// <para xml:lang="fr">
        /// Taille d'un rectangle permetant d'encadrer une référence à un contenu dans un autre endroit du document
        /// </para>
        /// </summary>
        public readonly XSize BoundsForRectangle;
        /// <summary>
        /// <para xml:lang="fr">
        /// Hauteur de la ligne à réserver dans le document pour l'affichage d'un élément sur une seule ligne
        /// </para>
        /// </summary>
        public double HConvSpace;
        /// <summary>
        /// <para xml:lang="fr">
        /// Espace minimum entre deux éléments verticaux jointif
        /// </para>
        /// </summary>
        public double VConvSpace;
        /// <summary>
        /// <para xml:lang="fr">
        /// Police de caractère choisie par défaut
        /// </para>
        /// </summary>
        public PFont BaseFont;
        /// <summary>
        /// Taken from "VReport_TitleFont" and scaled to 80%; unlike BaseFont, its size is not
        /// replaced by CapFontSize.
        /// </summary>
        public PFont TitleFont;

        // tous les formats par défaut sont défini ici
        public PrintableFormaterStyle MainTitle;
        public PrintableFormaterStyle Headers;
        public PrintableFormaterStyle MainFilters;
        public PrintableFormaterStyle ComparativeFilters;
        public PrintableFormaterStyle Legend;
        public PrintableFormaterStyle SortsLegend;
        public PrintableFormaterStyle Mark;
        public PrintableFormaterStyle ColumnHeaders;
        public PrintableFormaterStyle SubColumnHeaders;
        public PrintableFormaterStyle InlineHeaders;
        public PrintableFormaterStyle DefaultStyle;
        /// <summary>
        /// BaseFont with bold-italic added, set near the end of the constructor.
        /// </summary>
        public PFont BigMama;

        // gestion des polices de caractères :
        public readonly PrintableFontStyle FontCollection = new PrintableFontStyle();

        /// <summary>
        /// <para xml:lang="fr">
        /// Espace requis pour une ligne de total de niveau
        /// </para>
        /// </summary>
        public double HLLSpace;

        #region [ Formatting Utils ]

        /// <summary>
        /// Applies the modifier to BaseFont to get a derived PFont, then looks that font up in
        /// FontCollection, so every style's font is relative to the base text font.
        /// </summary>
        public PrintableFontStyle.FontData GetFont(PFontModifier Modifier)
        {
            return FontCollection.GetFontData(
                Modifier.GetPFont(BaseFont)
            );
        }
        

        /// <summary>
        /// When the Fax flag is set in the report options, any brush is replaced by black;
        /// otherwise the given brush is returned unchanged.
        /// </summary>
        public XBrush GetPreferedForeground(XBrush Brush)
        {
            if ((_Report.Options & ReportOptions.Fax) > 0)
                return XBrushes.Black;
            return Brush;
        }

        /// <summary>
        /// In fax mode this returns null, meaning no background, so callers must accept a null
        /// brush.
        /// </summary>
        public XBrush GetPreferedBackground(XBrush Brush)
        {
            if ((_Report.Options & ReportOptions.Fax) > 0)
                return null;
            return Brush;
        }

        /// <summary>
        /// Looks up the named color in the user parameters and wraps it in a new solid brush,
        /// keeping its alpha; fax mode returns black before any lookup.
        /// </summary>
        public XBrush GetPreferedForeground(string ColorName)
        {
            if ((_Report.Options & ReportOptions.Fax) > 0)
            {
                return XBrushes.Black;
            }
            Color clr = _Report.UserParams.GetColor(ColorName);
            return new XSolidBrush(XColor.FromArgb(clr.A, clr.R, clr.G, clr.B));
        }

        /// <summary>
        /// Same rules as the string overload of GetPreferedForeground, but returns the color
        /// itself, as needed to build a pen such as PenSeparator.
        /// </summary>
        public XColor GetPreferedForecolor(string ColorName)
        {
            if ((_Report.Options & ReportOptions.Fax) > 0)
            {
                return XColors.Black;
            }
            Color clr = _Report.UserParams.GetColor(ColorName);
            return XColor.FromArgb(clr.A, clr.R, clr.G, clr.B);
        }

        /// <summary>
        /// Besides fax mode, a null result also comes from a configured color that equals
        /// Color.Transparent or Color.White, so such backgrounds are left unpainted.
        /// </summary>
        public XBrush GetPreferedBackground(string ColorName)
        {
            if ((_Report.Options & ReportOptions.Fax) > 0)
            {
                return null;
            }
            Color clr = _Report.UserParams.GetColor(ColorName);
            if (clr == Color.Transparent || (clr == Color.White && (clr.A == 0 || clr.A == 255)))
            {
                return null;
            }
            return new XSolidBrush(XColor.FromArgb(clr.A, clr.R, clr.G, clr.B));
        }

        #endregion

        #region [ Public Data ]

        public bool RoundedAlternateLine = true;

        /// <summary>
        /// <para xml:lang="fr">
        ///     Gestion des styles de lignes
        /// </para>
        /// </summary>
        private Dictionary<object, PrintableConditionStyle> _Columns = null;
        /// <summary>
        /// Slot 0 is the report total; slot i + 1 belongs to LevelsDesc[i], hence one more slot
        /// than there are levels.
        /// </summary>
        public PrintableConditionStyle[] Levels = null;
        /// <summary>
        /// Filled only with visible details, packed from index 0 in order; with three details and
        /// the second hidden, the array is [first, third, null].
        /// </summary>
        public PrintableConditionStyle[] Details = null;

        /// <summary>
        /// Width 1; HConvSpace, VConvSpace and HLLSpace are derived from this width in the
        /// constructor.
        /// </summary>
        public XPen PenFat = null;
        public XPen PenLight = null;
        public XPen PenSeparator = null;

        /// <summary>
        /// May be null under the same rules as GetPreferedBackground.
        /// </summary>
        public XBrush BrushAlternativeBackgroundColor = null;

        // style de ligne spécifique :
        public XFont FontLevelMark = null;
        #endregion

        #endregion

        #region [ Public Accessors ]

        #endregion

        #region [ Constructor ]

        /// <summary>
        /// A cap of 0 keeps the configured text font size.
        /// </summary>
        public PrintableFormaterStyles(VReport Report) : this(Report, 0)
        {
        }

        /// <summary>
        /// Fonts and pens are built first because BoundsForRectangle and the spacing values depend
        /// on BaseFont and PenFat, and the styles depend on the color helpers.
        /// </summary>
        public PrintableFormaterStyles(VReport Report, int CapFontSize)
        {
            _Report = Report;
            // définit les styles principaux (police de base, police de titre, bordure)
            {
                // font
                Font TxtFont = Report.UserParams.GetFont("VReport_TextFont");
                try
                {
                    // la taille configurée est réduite de 20% pour le rendu imprimable
                    float ComputedFontSize = TxtFont.Size;
                    // A positive cap replaces the configured size before the 80% reduction: a cap
                    // of 10 gives a BaseFont of size 8, whatever the configured size.
                    if (CapFontSize > 0) ComputedFontSize = CapFontSize;
                    BaseFont = new PFont(TxtFont.Name, ComputedFontSize * 0.8, TxtFont.Style);
                }
                finally
                {
                    // Only the name, size and style are copied into PFont, so the Font object can
                    // be released at once, even when building PFont throws.
                    if (TxtFont != null) TxtFont.Dispose();
                }
                TxtFont = Report.UserParams.GetFont("VReport_TitleFont");
                try
                {
                    TitleFont = new PFont(TxtFont.Name, TxtFont.Size * 0.8, TxtFont.Style);
                }
                finally
                {
                    if (TxtFont != null) TxtFont.Dispose();
                }
                PenFat = new XPen(XColors.Black, 1);
                PenLight = new XPen(XColors.Black, 0.5);
                PenSeparator = new XPen(GetPreferedForecolor("VReport_PenColorSep"), 0.25);
                // A square half the base font size: a configured 10-point text font gives BaseFont
                // 8 and a 4 by 4 rectangle.
                BoundsForRectangle = new XSize(
                    BaseFont.Size / 2.0,
                    BaseFont.Size / 2.0
                    );
                // With PenFat at width 1, both spacings are 2 and HLLSpace is 12.
                HConvSpace = PenFat.Width * 2;
                VConvSpace = PenFat.Width * 2;
                HLLSpace = HConvSpace * 6;
            }
            // définit les styles pré définit pour l'impression
            {
                // style par défaut du texte
                DefaultStyle = new PrintableFormaterStyle();
                // Styles not given a foreground here keep whatever PrintableFormaterStyle sets by
                // default.
                DefaultStyle.BrushForeground = GetPreferedForeground("VReport_TextColor");
                // repère de distance des titre au bord de la feuille
                Mark = new PrintableFormaterStyle();
                Mark.FontModifier = new PFontModifier(0.5); // Text normal avec une taille réduite de 50%
                Mark.StringFormat.Alignment = XStringAlignment.Near; // et aligné à gauche
                // occupe la job part dans le titre (pour reporter le nb de page par exemple)
                MainTitle = new PrintableFormaterStyle();
                MainTitle.FontModifier = new PFontModifier(XFontStyle.Bold); // Text en gras
                MainTitle.BrushBackground = GetPreferedBackground("VReport_BackColorTitle");
                //  pour les titre de niveau uniquement
                Headers = new PrintableFormaterStyle(); // :
                Headers.FontModifier = new PFontModifier(XFontStyle.Italic);
                Headers.StringFormat.Alignment = XStringAlignment.Near;
                Headers.BrushForeground = GetPreferedForeground("VReport_TextColorHeader");
                // filtres points sur la description du rapport
                MainFilters = new PrintableFormaterStyle();
                MainFilters.BrushForeground = GetPreferedForeground("VReport_FilterColor");
                MainFilters.StringFormat.Alignment = XStringAlignment.Near;
                // comparaison de point de repère
                ComparativeFilters = new PrintableFormaterStyle();
                ComparativeFilters.BrushForeground = GetPreferedForeground("VReport_FilterCompColor");
                ComparativeFilters.StringFormat.Alignment = XStringAlignment.Near;
                // légendes sur la description du rapport
                Legend = new PrintableFormaterStyle();
                Legend.BrushForeground = GetPreferedForeground("VReport_LegendColor");
                Legend.StringFormat.Alignment = XStringAlignment.Near;
                // légende d'ordre de trie sur la droite
                SortsLegend = new PrintableFormaterStyle();
                SortsLegend.BrushForeground = GetPreferedForeground("VReport_SortsLegendColor");
                SortsLegend.StringFormat.Alignment = XStringAlignment.Near;
                // en tête des colonnes du rapports
                ColumnHeaders = new PrintableFormaterStyle();
                ColumnHeaders.FontModifier = new PFontModifier(XFontStyle.Bold);
                ColumnHeaders.BrushForeground = GetPreferedForeground("VReport_TextColor");
                ColumnHeaders.BrushBackground = GetPreferedBackground("VReport_BackColorHeader");
                SubColumnHeaders = new PrintableFormaterStyle();
                SubColumnHeaders.FontModifier = new PFontModifier(XFontStyle.Bold);
                SubColumnHeaders.BrushForeground = GetPreferedForeground("VReport_TextColor");
                SubColumnHeaders.BrushBackground = GetPreferedBackground("VReport_BackColorSubHeader");
                InlineHeaders = new PrintableFormaterStyle();
                InlineHeaders.FontModifier = new PFontModifier(XFontStyle.Italic);
                InlineHeaders.StringFormat.Alignment = XStringAlignment.Far;
            }
            // définition des alterations de ligne :
            {
                // Looked up once here; a change to the user parameter after construction is not
                // reflected.
                BrushAlternativeBackgroundColor = GetPreferedBackground("VReport_BackColorAltLine");

                _Columns = new Dictionary<object, PrintableConditionStyle>();
                Levels = new PrintableConditionStyle[_Report.LevelsDesc.Count + 1];
                Details = new PrintableConditionStyle[_Report.DetailsDesc.Count];

                int Count = 0;
                // Default style
                PrintableFormaterStyle DefaultStyle = new PrintableFormaterStyle();
                DefaultStyle.FontModifier = new PFontModifier(XFontStyle.Bold);
                DefaultStyle.StringFormat.Alignment = XStringAlignment.Near;
                PrintableConditionStyle NewCond = new PrintableConditionStyle(DefaultStyle);
                // The boxed -1 is the key GetStyleForColumn uses for a null column, so it is
                // separate from every ColumnParameter key.
                _Columns.Add(-1, NewCond);
                // font size modifier :
                this.BigMama = BaseFont.AddStyle(XFontStyle.BoldItalic);
                // Total du rapport
                Count = 0;
                // The report total gets a plain bold style and takes no element style from the
                // level definitions.
                Levels[Count] = new PrintableConditionStyle(new PrintableFormaterStyle());
                Levels[Count++].Normal.FontModifier = new PFontModifier(XFontStyle.Bold);
                foreach (LevelParameter Level in Report.LevelsDesc)
                {
                    NewCond = new PrintableConditionStyle(new PrintableFormaterStyle());
                    // Loads the level's normal style and conditional style into the condition
                    // style.
                    NewCond.FetchFromElementStyle(this, Level.NormalStyle, Level.StyleOnCondition);
                    Levels[Count++] = NewCond;
                }
                Count = 0;
                // Each visible detail gets a modifier 0.9 times the previous one: 0.9, then 0.81,
                // then 0.729; hidden details do not advance it.
                double MarginMod = 0.9;
                foreach (DetailParameter Detail in Report.DetailsDesc)
                {
                    if (Detail.Visible)
                    {
                        NewCond = new PrintableConditionStyle(new PrintableFormaterStyle());
                        NewCond.Normal.FontModifier = new PFontModifier(MarginMod, XFontStyle.Italic);
                        MarginMod *= 0.9;
                        NewCond.FetchFromElementStyle(this, Detail.NormalStyle, Detail.StyleOnCondition);
                        Details[Count++] = NewCond;
                    }
                }
            }
        }

        #endregion

        #region [ Methodes Publiques ]

        /// <summary>
        /// Returns the cached style when there is one; a null column gets the bold, left-aligned
        /// fallback built in the constructor.
        /// </summary>
        public PrintableConditionStyle GetStyleForColumn(ColumnParameter Column)
        {
            if (Column == null)
                return _Columns[-1];
            if (_Columns.ContainsKey(Column))
                return _Columns[Column];
            PrintableConditionStyle NewCond = new PrintableConditionStyle(new PrintableFormaterStyle());
            // Numeric types are right-aligned, dates and booleans centred, and everything else
            // left-aligned, before the column's own element styles are applied.
            switch (Column.Type)
            {
                case ElementFieldType.Money:
                case ElementFieldType.UnitPrice:
                case ElementFieldType.Quantity:
                case ElementFieldType.Percentage:
                case ElementFieldType.Multiplic:
                    NewCond.Normal.StringFormat.Alignment = XStringAlignment.Far;
                    break;
                case ElementFieldType.Date:
                case ElementFieldType.Bool:
                    NewCond.Normal.StringFormat.Alignment = XStringAlignment.Center;
                    break;
                default:
                    NewCond.Normal.StringFormat.Alignment = XStringAlignment.Near;
                    break;
            }
            NewCond.FetchFromElementStyle(this, Column.NormalStyle, Column.StyleOnCondition);
            // Cached after the ContainsKey check, so the key is never added twice and later calls
            // for the same column return this same instance.
            _Columns.Add(Column, NewCond);
            return NewCond;
        }
        #endregion
    }
}
