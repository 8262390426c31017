/*
 * Turns the report's result lines into labels for a label sheet. Each detail line yields one
 * label's formatted column values and print quantity, and each group line can yield a separator
 * label when separators are switched on. ConstructMappage builds the field-ID to column map that
 * every detail label receives. ActiveEtiquetteIntercalaire and DeactiveEtiquetteIntercalaire
 * decide whether group lines produce labels at all. NextResult does the work from a cursor the
 * caller passes in, while Rewind, Read and Next keep their own cursor and repeat each detail line
 * as many times as its quantity.
 */
using System;
using System.Collections.Generic;
using VReport.ReportDatas;
using System.Globalization;
using RepGestionSQL;
using TemplateObjet;
using System.Drawing;
using VReport.Configuration;
using VReport.Constantes;

namespace VReport.Etiquette
{
    public class PlancheEtiquettesDataSet : DataSet
    {
        /// <summary>
        /// Constructeur d'un DataSet d'étiquettes
        /// </summary>
        /// <param name="Traitment">Suivi du traitement</param>
        /// <param name="Lieur">Connexion à la base</param>
        /// <param name="ParentReport">Parent</param>
        public PlancheEtiquettesDataSet(ProgressTraitment Traitment, ISqlConnectionsPool Lieur, VReport ParentReport, Etiquette Etiquette,
                                        System.Globalization.CultureInfo Culture)
            : base(Traitment, Lieur, ParentReport, Culture)
        {
            this.Etiquette = Etiquette;

            // Keeps the columns whose UID matches either fixed identifier as the sources of the
            // primary and secondary money symbols. If a UID appears more than once, the last match
            // wins; if none matches, that symbol stays empty in NextResult.
            for (int Boucle = 0; Boucle < ParentReport.ColumnsDesc.Count; Boucle++)
            {
                if (ParentReport.ColumnsDesc[Boucle].UID == "{5f546330-d907-4227-9ba5-1980110f9a88}")
                    _SymbMonnaie1Column = ParentReport.ColumnsDesc[Boucle];
                else if (ParentReport.ColumnsDesc[Boucle].UID == "{15e2e0de-7562-40b4-a1c2-85ad5ead2109}")
                    _SymbMonnaie2Column = ParentReport.ColumnsDesc[Boucle];
            }
        }

        /// <summary>
        /// Contructeur du mapping d'ID de la base -> Descripteur de colonnes
        /// </summary>
        public void ConstructMappage()
        {
            _MappageID_NoColumn = new Dictionary<int, int>();

            // Each column tagged with a label field maps that field's ID to the column's storage
            // index. The first column for an ID wins, untagged columns are skipped, and a Tag that
            // is not an EtiquetteField makes the cast throw.
            foreach (ColumnParameter ColDesc in Report.ColumnsDesc)
            {
                if (ColDesc.Tag != null
                    && !_MappageID_NoColumn.ContainsKey(((EtiquetteField)ColDesc.Tag).ID))
                    _MappageID_NoColumn.Add(((EtiquetteField)ColDesc.Tag).ID, ColDesc.DataStockIndex);
            }
        }

        /// <summary>
        /// Désactive les étiquettes d'intercalaires
        /// </summary>
        public void DeactiveEtiquetteIntercalaire()
        {
            // With both cleared, NextResult skips group lines instead of emitting separator
            // labels.
            _EtiquetteIntercalaire = null;
            _MappageIntercalaireID_NoColumn = null;
        }

        /// <summary>
        /// Active les étiquettes d'intercalaire
        /// </summary>
        public void ActiveEtiquetteIntercalaire()
        {
            // The separator label carries a single value, so its map sends key 0 to slot 0 of the
            // one-element array built in NextResult.
            _MappageIntercalaireID_NoColumn = new Dictionary<int, int>();
            _MappageIntercalaireID_NoColumn.Add(0, 0);

            // The clone keeps the main label's size and settings. Its fields are replaced by one
            // field covering the whole label: centred, bold Arial 10, with a thin frame.
            _EtiquetteIntercalaire = (Etiquette)AutoObject.StaticClone(Etiquette);
            _EtiquetteIntercalaire._Fields.Clear();

            EtiquetteField ElementField = new EtiquetteField();

            ElementField.Bounds = new RectangleF(new PointF(0, 0), _EtiquetteIntercalaire.EtiquetteSize);
            ElementField.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;
            ElementField.Alignment = PdfSharp.Drawing.XStringAlignment.Center;
            ElementField.Font = new PdfSharp.Drawing.XFont("arial", 10, PdfSharp.Drawing.XFontStyleEx.Bold);
            ElementField.FrameWidth = 0.5f;
            ElementField.FieldUID = "{INFOS}";

            _EtiquetteIntercalaire._Fields.Add(ElementField);
        }

        internal void BeginRender()
        {
            // Both layouts are prepared when separators are active, and EndRender closes them the
            // same way, so the two calls are meant to be paired.
            Etiquette.BeginRender();

            if (_EtiquetteIntercalaire != null)
                _EtiquetteIntercalaire.BeginRender();
        }

        internal void EndRender()
        {
            Etiquette.EndRender();

            if (_EtiquetteIntercalaire != null)
                _EtiquetteIntercalaire.EndRender();
        }

        public class CoupleEtiquetteData
        {
            public Etiquette Etiquette;
            public EtiquetteData Data;
        }

        private Dictionary<int, int> _MappageID_NoColumn = null;
        public readonly Etiquette Etiquette;
        public bool ShowMarquee = false;
        private ColumnParameter _SymbMonnaie1Column = null;
        private ColumnParameter _SymbMonnaie2Column = null;

        /// <summary>
        /// Cache of images keyed by photo reference, kept for the dataset's lifetime so that a
        /// photo shared by many lines is formatted only once.
        /// </summary>
        private Dictionary<string, Image> _ImgBuffer = new Dictionary<string, Image>();

        public string PageBreakOn = "";
        internal Etiquette _EtiquetteIntercalaire = null;
        private Dictionary<int, int> _MappageIntercalaireID_NoColumn = null;

        /// <summary>
        /// Recupère le résultat suivant
        /// </summary>
        /// <returns></returns>
        public CoupleEtiquetteData NextResult(ref int NoLine)
        {
            CoupleEtiquetteData CoupleEtiq = new CoupleEtiquetteData();
            DataSetLine Line = null;

            // NoLine is advanced before reading, so the caller passes the index of the last line
            // consumed. Lines at the deepest level are detail lines; shallower ones are group
            // lines, returned as a separator label when separators are active and otherwise
            // skipped.
            while (Line == null)
            {
                NoLine++;

                // Reading past the end of Datas returns null, which ends sequential reading.
                if (NoLine >= Datas.Count)
                    return null;

                if (Datas[NoLine].Level == _LevelsDef.Length)
                {
                    CoupleEtiq.Etiquette = Etiquette;
                    Line = Datas[NoLine];
                }
                else
                {
                    if (_EtiquetteIntercalaire != null)
                    {
                        CoupleEtiq.Etiquette = _EtiquetteIntercalaire;

                        string textToRender = "";
                        // When the event is handled, it supplies the separator text; otherwise the
                        // group's level definition formats the group key. A separator is always
                        // printed once.
                        if(FormatEtiqIntercalaire != null)
                            FormatEtiqIntercalaire(this, Datas[NoLine], ref textToRender);
                        else
                            textToRender = _LevelsDef[Datas[NoLine].Level - 1].Format(Datas[NoLine].Key).Text;
                        CoupleEtiq.Data = new EtiquetteData(_MappageIntercalaireID_NoColumn, new object[] { textToRender }, 1);

                        return CoupleEtiq;
                    }
                }
            }

            // Values are stored in column order starting at slot 0, one per column, not at each
            // column's storage index.
            object[] ColumnsDatas = new object[1 + Report.ColumnsDesc.Count];

            // The first stored value of a detail line is the number of copies of its label to
            // print.
            int Qty = Convert.ToInt32(Line.ColumnsDatas[0]);
            int CurColumnsDatas = 0;

            string SymbMonnaie1;
            if (_SymbMonnaie1Column != null)
                SymbMonnaie1 = _SymbMonnaie1Column.Format(Line.ColumnsDatas[_SymbMonnaie1Column.DataStockIndex]).Text.ToUpper();
            else
                SymbMonnaie1 = "";

            string SymbMonnaie2;
            if (_SymbMonnaie2Column != null)
                SymbMonnaie2 = _SymbMonnaie2Column.Format(Line.ColumnsDatas[_SymbMonnaie2Column.DataStockIndex]).Text.ToUpper();
            else
                SymbMonnaie2 = "";

            foreach (global::VReport.Configuration.ColumnParameter Column in Report.ColumnsDesc)
            {
                if (Column.Type == ElementFieldType.RefPhoto)
                {
                    // A null reference leaves the slot null but still advances the slot counter,
                    // which keeps later values aligned with their columns.
                    object DataCol = Line.ColumnsDatas[Column.DataStockIndex];

                    if (DataCol != null)
                    {
                        string RefPhoto = DataCol.ToString();
                        if (!_ImgBuffer.ContainsKey(RefPhoto))
                            _ImgBuffer.Add(RefPhoto, Column.FormatImage(RefPhoto));
                        ColumnsDatas[CurColumnsDatas++] = _ImgBuffer[RefPhoto];
                    }
                    else
                        CurColumnsDatas++;
                }
                else if ((Column.Type == ElementFieldType.Money
                        || Column.Type == ElementFieldType.UnitPrice)
                    && Column.TextTransformation != TextTransformations.EncodedPrice)
                {
                    // The money symbol is set on the shared column before formatting, so each line
                    // gets the symbols read from its own row. The sheet's own columns (the quantity)
                    // carry no label field, hence no symbol.
                    switch (Column.Tag is EtiquetteField ? ((EtiquetteField)Column.Tag).Symbole : EtiquetteMoneyMode.None)
                    {
                        // Modes other than these two leave whatever symbol the column last
                        // received.
                        case EtiquetteMoneyMode.Principal:
                            Column.SetMoneySymbole(SymbMonnaie1);
                            break;
                        case EtiquetteMoneyMode.Secondaire:
                            Column.SetMoneySymbole(SymbMonnaie2);
                            break;
                    }

                    if (Column.Type == ElementFieldType.Money
                        && Column.MoneyCulture != null)
                    {
                        decimal ValBase = Convert.ToDecimal(Line.ColumnsDatas[Column.DataStockIndex]);
                        int PrevDigits = Column.MoneyCulture.NumberFormat.CurrencyDecimalDigits;

                        try
                        {
                            // A whole amount is formatted without decimals. For example, 12.00
                            // equals (int)12, so the digit count drops to 0, while 12.50 keeps the
                            // culture's usual digits.
                            if (ValBase == (int)ValBase)
                                Column.MoneyCulture.NumberFormat.CurrencyDecimalDigits = 0;

                            ColumnsDatas[CurColumnsDatas++] = Column.Format(Line.ColumnsDatas[Column.DataStockIndex]);
                        }
                        finally
                        {
                            // The culture is shared by all lines, so the digit count is restored
                            // even if formatting throws.
                            Column.MoneyCulture.NumberFormat.CurrencyDecimalDigits = PrevDigits;
                        }
                    }
                    else
                        ColumnsDatas[CurColumnsDatas++] = Column.Format(Line.ColumnsDatas[Column.DataStockIndex]);
                }
                else
                    ColumnsDatas[CurColumnsDatas++] = Column.Format(Line.ColumnsDatas[Column.DataStockIndex]);
            }

            CoupleEtiq.Data = new EtiquetteData(_MappageID_NoColumn, ColumnsDatas, Qty);

            return CoupleEtiq;
        }

        #region Accès séquentiels
        /// <summary>
        /// The first field is the cursor of the last line consumed; the second is how many copies
        /// of the current line Next has already counted. Starting at 0 means the first line read
        /// after Rewind is at index 1.
        /// </summary>
        private int _CurrentNoLine = 0;
        private int _CurrentQte = 0;

        /// <summary>
        /// Réinitialise la lecture séquentielle
        /// </summary>
        public void Rewind()
        {
            _CurrentNoLine = 0;
            _CurrentQte = 0;
        }

        /// <summary>
        /// Returns the label after the cursor without moving it. NextIndex receives the index of
        /// the line actually read, including any skipped group lines.
        /// </summary>
        public CoupleEtiquetteData Read(out int NextIndex)
        {
            NextIndex = _CurrentNoLine;

            return NextResult(ref NextIndex);
        }

        public CoupleEtiquetteData Read()
        {
            int NextIndex = _CurrentNoLine;
            return NextResult(ref NextIndex);
        }

        public delegate void FormatEtiqIntercalaireEventHandler(PlancheEtiquettesDataSet DataSet, DataSetLine ResultLine, ref string Formatage);
        /// <summary>
        /// Evénement de formatage des étiquettes d'intercalaire
        /// </summary>
        public event FormatEtiqIntercalaireEventHandler FormatEtiqIntercalaire = null;

        /// <summary>
        /// Counts one copy of the label at the cursor, and once the count reaches the line's
        /// quantity, moves the cursor onto that line. With a quantity of 3, the first two calls
        /// stay on the line and the third advances. Separator labels have a quantity of 1, so they
        /// advance at once.
        /// </summary>
        public bool Next()
        {
            int NextIndex;

            CoupleEtiquetteData CoupleEtiq = Read(out NextIndex);

            if (CoupleEtiq == null)
                return false;
            else
            {
                _CurrentQte++;

                if (_CurrentQte >= CoupleEtiq.Data.Qty)
                {
                    _CurrentQte = 0;
                    _CurrentNoLine = NextIndex;
                }

                // Returns false when no line follows the cursor, including on the call that
                // advances onto the last line.
                if (_CurrentNoLine + 1 >= Datas.Count)
                    return false;

                return true;
            }
        }
        #endregion
    }
}
