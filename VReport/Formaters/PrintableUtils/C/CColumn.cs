using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using VReport.Configuration;
using VReport.ReportDatas;
using VReport.Constantes;
using VReport.Utilitaires;

namespace VReport.Formaters.PrintableUtils.C
{
    /// <summary>
    /// Colonne du schéma de calcul : mesure la place que prendront les données d'une colonne avant
    /// que le schéma d'impression (PSchema) ne la place sur la page.
    /// </summary>
    public abstract class CColumn : IDisposable
    {
        public readonly CSchema Schema;
        public string DataUID = "";
        public PrintableString Title = new PrintableString("");
        public string MultiTitle = "";
        public double Width;
        // Place libre donnée par SpreadFreeSpace ; elle est gardée quand la mise en page est recalculée.
        protected double _FreeSpace = 0;

        protected CColumn(CSchema Schema)
        {
            this.Schema = Schema;
        }

        /// <summary>
        /// Nombre de cellules empilées dans la colonne
        /// </summary>
        public abstract double NbLines { get; }

        /// <summary>
        /// Multiplicateur de hauteur de ligne demandé par les cellules (images)
        /// </summary>
        public abstract double MinHeightMultiply { get; }

        /// <summary>
        /// Calcule la largeur de la colonne à partir des plus grandes valeurs du jeu de données
        /// </summary>
        public abstract void ComputeLayout(ReportDatas.DataSet Set);

        /// <summary>
        /// Donne à la colonne la place libre restante sur la largeur de la page
        /// </summary>
        public virtual void SpreadFreeSpace(double FreeSpace)
        {
            _FreeSpace += FreeSpace;
            Width += FreeSpace;
        }

        public void Dispose()
        {
            // Rien n'est retenu par la colonne : elle reste utilisable dans le schéma.
        }

        /// <summary>
        /// Largeur d'un texte dans une police, marges de cellule comprises
        /// </summary>
        internal double MeasureText(string Text, XFont Font)
        {
            if (string.IsNullOrEmpty(Text)) return 2 * Schema.Styles.HConvSpace;
            double Result = 0;
            foreach (string Line in Text.Split('\n'))
            {
                double W = Schema.Renderer.MeasureString(Line, Font).Width;
                if (W > Result) Result = W;
            }
            return Result + 2 * Schema.Styles.HConvSpace;
        }

        /// <summary>
        /// Crée la colonne de calcul d'une colonne d'édition : simple, ou regroupée par l'élément de détail.
        /// </summary>
        public static CColumn CreateFromColumnParameter(CSchema Schema, PrintableConditionStyle Style, ColumnParameter Column)
        {
            if (Column.DetailsElement != null)
            {
                CMultiColumns Multi = new CMultiColumns(Schema, Column.DetailsElement.UID);
                Multi.MultiTitle = Column.Header[Schema.Set.RenderCulture];
                AddOtherLine(Multi, Style, Column);
                return Multi;
            }
            CSingleColumn Single = new CSingleColumn(Schema, Column.UID);
            Single.Title = new PrintableString(Column.CompleteLocalizedTitle);
            Single.MultiTitle = Column.Header[Schema.Set.RenderCulture];
            Single.Cells.Add(new CCell(Single, Style, Column, null, null));
            return Single;
        }

        /// <summary>
        /// Ajoute une ligne (une colonne d'édition de plus) à une colonne regroupée par détail
        /// </summary>
        public static void AddOtherLine(CMultiColumns Multi, PrintableConditionStyle Style, ColumnParameter Column)
        {
            Multi.AddLine(Style, Column);
        }
    }

    /// <summary>
    /// Colonne simple : une pile de cellules de même largeur
    /// </summary>
    public class CSingleColumn : CColumn
    {
        public readonly List<CCell> Cells = new List<CCell>();
        // Largeur minimale demandée par le titre, dans la police des entêtes
        internal XFont TitleFont;

        public CSingleColumn(CSchema Schema, string DataUID)
            : base(Schema)
        {
            this.DataUID = DataUID;
            TitleFont = Schema.Styles.GetFont(Schema.Styles.ColumnHeaders.FontModifier).Font;
        }

        /// <summary>
        /// Colonne simple d'une colonne d'édition, avec sa cellule (d'une valeur de détail, si donnée)
        /// </summary>
        public CSingleColumn(CSchema Schema, PrintableConditionStyle Style, ColumnParameter Column, ColumnParameter.ExtendedInfo DetailInfo)
            : this(Schema, Column.UID)
        {
            Title = new PrintableString(Column.CompleteLocalizedTitle);
            MultiTitle = Column.Header[Schema.Set.RenderCulture];
            Cells.Add(new CCell(this, Style, Column, DetailInfo, null));
        }

        public override double NbLines { get { return Cells.Count; } }

        public override double MinHeightMultiply
        {
            get
            {
                double Ret = 1.0;
                foreach (CCell C in Cells)
                    if (C.MinHeightMultiply > Ret) Ret = C.MinHeightMultiply;
                return Ret;
            }
        }

        public override void ComputeLayout(ReportDatas.DataSet Set)
        {
            double Result = MeasureText(Title.Text, TitleFont);
            foreach (CCell C in Cells)
            {
                C.ComputeLayout(Set);
                if (C.Width > Result) Result = C.Width;
            }
            Width = Result + _FreeSpace;
            foreach (CCell C in Cells) C.Width = Width;
        }

        public override void SpreadFreeSpace(double FreeSpace)
        {
            base.SpreadFreeSpace(FreeSpace);
            foreach (CCell C in Cells) C.Width = Width;
        }
    }

    /// <summary>
    /// Colonne de référence : clés des niveaux et des détails, en tête de ligne
    /// </summary>
    public class CRefColumn : CSingleColumn
    {
        public CRefColumn(CSchema Schema)
            : base(Schema, "{REF}")
        {
            Title = new PrintableString(Schema.Set.Report.RefTitle[Schema.Set.RenderCulture]);
            Cells.Add(new CCell(this, Schema.Styles.GetStyleForColumn(null), null, null, null));
        }
    }

    /// <summary>
    /// Colonne regroupée par un élément de détail : une sous-colonne de titres (quand plusieurs
    /// colonnes partagent le détail), une sous-colonne de total, puis une sous-colonne par clé de détail.
    /// </summary>
    public class CMultiColumns : CColumn
    {
        public readonly List<CSingleColumn> Columns = new List<CSingleColumn>();
        private readonly List<ColumnParameter> _Lines = new List<ColumnParameter>();
        private readonly List<PrintableConditionStyle> _Styles = new List<PrintableConditionStyle>();

        public CMultiColumns(CSchema Schema, string DataUID)
            : base(Schema)
        {
            this.DataUID = DataUID;
        }

        internal void AddLine(PrintableConditionStyle Style, ColumnParameter Column)
        {
            _Lines.Add(Column);
            _Styles.Add(Style);
            BuildColumns();
        }

        private void BuildColumns()
        {
            Columns.Clear();
            ColumnParameter First = _Lines[0];
            System.Globalization.CultureInfo Culture = Schema.Set.RenderCulture;
            if (_Lines.Count > 1)
                Title = new PrintableString(First.DetailsElement.Title[Culture]);
            else
                Title = new PrintableString(LoadResources.LoadPack.StringLangFormat(Culture, "{0} par {1}", First.CompleteLocalizedTitle, First.DetailsElement.Title[Culture]));

            if (_Lines.Count > 1)
            {
                CSingleColumn Titles = NewSubColumn(LoadResources.LoadPack.Translate(Culture, "Donnée"));
                for (int i = 0; i < _Lines.Count; i++)
                    Titles.Cells.Add(new CCell(Titles, _Styles[i], _Lines[i], null, _Lines[i].CompleteLocalizedTitle));
            }
            CSingleColumn Total = NewSubColumn(LoadResources.LoadPack.Translate(Culture, "Total"));
            for (int i = 0; i < _Lines.Count; i++)
                Total.Cells.Add(new CCell(Total, _Styles[i], _Lines[i], null, null));

            if (First.ExDataInfosSortedKeys != null)
            {
                foreach (object Key in First.ExDataInfosSortedKeys)
                {
                    CSingleColumn Sub = NewSubColumn(First.DetailsElement.Format(Key).Text);
                    for (int i = 0; i < _Lines.Count; i++)
                    {
                        ColumnParameter.ExtendedInfo Info = null;
                        if (_Lines[i].ExDataInfos != null && _Lines[i].ExDataInfos.ContainsKey(Key))
                            Info = _Lines[i].ExDataInfos[Key];
                        Sub.Cells.Add(new CCell(Sub, _Styles[i], _Lines[i], Info, null));
                    }
                }
            }
        }

        private CSingleColumn NewSubColumn(string SubTitle)
        {
            CSingleColumn Sub = new CSingleColumn(Schema, DataUID);
            Sub.Title = new PrintableString(SubTitle);
            Sub.MultiTitle = MultiTitle;
            Sub.TitleFont = Schema.Styles.GetFont(Schema.Styles.SubColumnHeaders.FontModifier).Font;
            Columns.Add(Sub);
            return Sub;
        }

        public override double NbLines
        {
            get
            {
                double Ret = 0;
                foreach (CSingleColumn C in Columns)
                    if (C.NbLines > Ret) Ret = C.NbLines;
                return Ret;
            }
        }

        public override double MinHeightMultiply
        {
            get
            {
                double Ret = 1.0;
                foreach (CSingleColumn C in Columns)
                    if (C.MinHeightMultiply > Ret) Ret = C.MinHeightMultiply;
                return Ret;
            }
        }

        public override void ComputeLayout(ReportDatas.DataSet Set)
        {
            double Sum = -Schema.Styles.HConvSpace;
            foreach (CSingleColumn C in Columns)
            {
                C.ComputeLayout(Set);
                Sum += C.Width + Schema.Styles.HConvSpace;
            }
            // Le titre du groupe doit tenir sur toutes les sous-colonnes : la dernière prend le manque.
            double TitleWidth = MeasureText(Title.Text, Schema.Styles.GetFont(Schema.Styles.ColumnHeaders.FontModifier).Font);
            if (TitleWidth > Sum && Columns.Count > 0)
            {
                Columns[Columns.Count - 1].SpreadFreeSpace(TitleWidth - Sum);
                Sum = TitleWidth;
            }
            if (_FreeSpace != 0 && Columns.Count > 0)
            {
                double Part = _FreeSpace / Columns.Count;
                foreach (CSingleColumn C in Columns) C.Width += Part;
                foreach (CSingleColumn C in Columns) foreach (CCell Cell in C.Cells) Cell.Width = C.Width;
                Sum += _FreeSpace;
            }
            Width = Sum;
        }

        public override void SpreadFreeSpace(double FreeSpace)
        {
            base.SpreadFreeSpace(FreeSpace);
            if (Columns.Count == 0) return;
            double Part = FreeSpace / Columns.Count;
            foreach (CSingleColumn C in Columns) C.SpreadFreeSpace(Part);
        }
    }

    /// <summary>
    /// Cellule d'une colonne de calcul : une colonne d'édition (ou un détail de celle-ci), un texte
    /// inliné, ou la référence de la ligne quand il n'y a ni l'un ni l'autre.
    /// </summary>
    public class CCell
    {
        public enum TypeCell
        {
            Text,
            Img,
            Icon
        }

        public readonly CSingleColumn Column;
        public readonly PrintableConditionStyle CellStyle;
        public readonly ColumnParameter ReportColumn;
        public readonly ColumnParameter.ExtendedInfo DetailInfo;
        public readonly string Text;
        public readonly TypeCell DataType = TypeCell.Text;
        public double Width;
        public double NbLines = 1.0;
        public double MinHeightMultiply = 1.0;

        // Hauteur des images en nombre de lignes de texte
        private const double ImageLines = 3.0;

        public CCell(CSingleColumn Column, PrintableConditionStyle CellStyle, ColumnParameter ReportColumn, ColumnParameter.ExtendedInfo DetailInfo, string Text)
        {
            this.Column = Column;
            this.CellStyle = CellStyle;
            this.ReportColumn = ReportColumn;
            this.DetailInfo = DetailInfo;
            this.Text = Text;
            if (Text == null && ReportColumn != null)
            {
                if (ReportColumn.Type == ElementFieldType.Image || ReportColumn.Type == ElementFieldType.RefPhoto)
                    DataType = TypeCell.Img;
                else if (ReportColumn.TextTransformation == TextTransformations.Iconize || ReportColumn.TextTransformation == TextTransformations.IconizeYes
                    || ReportColumn.TextTransformation == TextTransformations.IconizeNo || ReportColumn.TextTransformation == TextTransformations.IconizeYesNo)
                    DataType = TypeCell.Icon;
            }
            if (DataType == TypeCell.Img) MinHeightMultiply = ImageLines;
        }

        /// <summary>
        /// Largeur de la cellule d'après la plus grande valeur à imprimer
        /// </summary>
        public void ComputeLayout(ReportDatas.DataSet Set)
        {
            CSchema Schema = Column.Schema;
            // Les lignes de niveaux sont en gras : on mesure avec la police grasse.
            PFontModifier Modifier = (CellStyle != null ? CellStyle.Normal.FontModifier : PFontModifier.None).MergeWith(new PFontModifier(XFontStyle.Bold));
            XFont Font = Schema.Styles.GetFont(Modifier).Font;
            double LineHeight = Font.GetHeight();

            if (DataType == TypeCell.Img)
            {
                Width = LineHeight * ImageLines;
                return;
            }
            if (DataType == TypeCell.Icon)
            {
                Width = LineHeight + 2 * Schema.Styles.HConvSpace;
                return;
            }

            string Biggest;
            if (Text != null)
                Biggest = Text;
            else if (ReportColumn == null)
            {
                Biggest = (Set.BiggestReferenceValue != null) ? Set.BiggestReferenceValue.StringTag : "";
                Width = Column.MeasureText(Biggest, Font) + Schema.Styles.HLLSpace;
                return;
            }
            else if (ReportColumn.FixedSizeTo != null)
                Biggest = ReportColumn.FixedSizeTo;
            else if (DetailInfo != null)
                Biggest = (DetailInfo.BiggestValue != null) ? DetailInfo.BiggestValue.StringTag : "";
            else
                Biggest = (ReportColumn.BiggestValue != null) ? ReportColumn.BiggestValue.StringTag : "";

            Width = Column.MeasureText(Biggest, Font);
            // Les codes-barres sont imprimés trois fois plus grands.
            if (ReportColumn != null && Text == null && ReportColumn.TextTransformation == TextTransformations.EAN13)
                Width = Width * 3;
        }
    }
}
