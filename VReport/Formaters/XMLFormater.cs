/*
 * Writes a report dataset as an XML document: one element per level group and, inside it, one
 * element per visible column holding the formatted value. Render sets up the character tables and
 * opens the target, a file named at construction or a stream that was supplied. It then writes the
 * report root and runs the base page loop, which calls RenderLine for each line. RenderLine keeps
 * the last key seen at each level in _LastLevels to decide when to close one group and open the
 * next. GetTitle builds element names from localized titles and caches them for the run.
 */
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;

using VReport.ReportDatas;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters.PrintableUtils;

using LoadResources;

namespace VReport.Formaters
{
    public class XMLFormater : VReportFormater
    {
        private StreamWriter _FileStream = null;
        private string _Filename = "";
        /// <summary>
        /// Set only when Render opens the file itself; Render closes _FileStream only when this
        /// flag is set.
        /// </summary>
        private bool _MustCloseStream = false;
        private XmlWriter _Writer = null;
        /// <summary>
        /// Key of the group currently open at each level, or null before the first group at that
        /// level is opened.
        /// </summary>
        string[] _LastLevels = null;
       
        #region [ Protected methods ]
        List<char> _PermChar = null;
        Dictionary<char, char> _ReplaceChar = new Dictionary<char, char>();
        Dictionary<string, string> _Cache = new Dictionary<string, string>();
        #endregion

        #region [ Constructor ]
        /// <summary>
        /// The file is created only when Render runs.
        /// </summary>
        public XMLFormater(string Filename)
        {
            _Filename = Filename;
        }
        public XMLFormater(Stream Stream)
        {
            _FileStream = new StreamWriter(Stream);
        }
        public XMLFormater(StreamWriter Stream)
        {
            _FileStream = Stream;
        }

        #endregion

        #region [ Gestion publique et requise des classes génériques XPrinter/IPrinter ]

        public override string ToString()
        {
            if (_Filename != "")
                return LoadPack.StringFormat("Exportation XML vers le fichier '{0}'", Path.GetFileName(_Filename));
            return LoadPack.Translate("Exportation XML");
        }

        /// <summary>
        /// Lowercases the title, folds a few accented letters and replaces any other character
        /// outside a-z and 0-9 with "_": "Prix été" becomes "prix ete", then "prix_ete".
        /// </summary>
        private string GetTitle(ElementParameter Element)
        {
            string Title = Element.CompleteLocalizedTitle.ToLower();
            // The cache key is the lowercased title, so titles that differ only in case share one
            // name.
            if (_Cache.ContainsKey(Title))
                return _Cache[Title];
            string Value = "";
            string TMP;
            TMP = Title;
            foreach (KeyValuePair<char, char> Couple in _ReplaceChar)
                TMP = TMP.Replace(Couple.Key, Couple.Value);
            char c;
            foreach (char s in TMP)
            {
                c = s;

                if (_PermChar.Contains(c))
                {
                    Value += c;
                }
                else
                {
                    Value += "_";
                }
            }
            // A name that would be empty or begin with a digit gets a leading "_": "3 mois"
            // becomes "_3_mois".
            if (Value.Length == 0 || char.IsDigit(Value[0]))
                Value = "_" + Value;
            _Cache.Add(Title, Value);
            return Value;
        }

        #endregion

        #region [ Rendering Methods ]

        /// <summary>
        /// Only lines with a DetailLevel of 0 are written, and nothing is written when Evaluate is
        /// true; the result is always 0, because XML output takes no page height.
        /// </summary>
        protected override double RenderLine(double Position, DataSetLine Datas, bool Evaluate)
        {
            if (Datas.DetailLevel != 0)
                return 0;
            
            if (!Evaluate)
            {
                // Level is compared with _nbLevels first, so _LastLevels, which has _nbLevels
                // slots, is never indexed with that value.
                if (Datas.Level != _nbLevels && _LastLevels[Datas.Level] != Datas.Key.ToString())
                {
                    // Closes the previous group at this level before opening the one for the new
                    // key.
                    if (_LastLevels[Datas.Level] != null)
                    {
                        _Writer.WriteEndElement();
                    }
                    _LastLevels[Datas.Level] = Datas.Key.ToString();
                    // Level n > 0 takes its name from level definition n - 1; level 0 opens a
                    // "data" element.
                    if (Datas.Level > 0)
                    {
                        _Writer.WriteStartElement(this.GetTitle(ReportDataSet._LevelsDef[Datas.Level-1]));
                        _Writer.WriteAttributeString("name", ReportDataSet._LevelsDef[Datas.Level-1].Format(Datas.Key).ToString());
                    }
                    else
                    {
                        _Writer.WriteStartElement("data");
                    }
                    // A line that starts a new group only opens that group and writes no columns.
                    return 0;
                }
                else
                {
                    // Any other line becomes its own element, named after its level definition and
                    // closed after its columns.
                    _Writer.WriteStartElement(this.GetTitle(ReportDataSet._LevelsDef[Datas.Level-1]));
                    _Writer.WriteAttributeString("name", ReportDataSet._LevelsDef[Datas.Level-1].Format(Datas.Key).ToString());
                }

                object dataToShow;
                int index;

                foreach (ColumnParameter column in ReportDataSet._ColumnsDef)
                {
                    if (column.Visible)
                    {
                        dataToShow = Datas.ColumnsDatas[column.DataStockIndex];

                        _Writer.WriteStartElement(this.GetTitle(column));
                        
                        // A column with a DetailsElement writes a "total" child and then one child
                        // per sorted key; a DataIndex outside ColumnsDatas formats null instead.
                        if (column.DetailsElement != null)
                        {
                            _Writer.WriteElementString(
                                LoadPack.Translate("total"),
                                column.Format(dataToShow).Text
                                );
                            foreach (object Key in column.ExDataInfosSortedKeys)
                            {
                                index = column.ExDataInfos[Key].DataIndex;
                                if (index >= 0 && index < Datas.ColumnsDatas.Count)
                                    dataToShow = Datas.ColumnsDatas[index];
                                else
                                    dataToShow = null;

                                _Writer.WriteStartElement(this.GetTitle(column.DetailsElement));
                                _Writer.WriteAttributeString("name", column.DetailsElement.Format(Key).ToString());
                                _Writer.WriteString(column.Format(dataToShow).Text);
                                _Writer.WriteEndElement();
                            }
                        }
                        else
                        {
                            _Writer.WriteString(column.Format(dataToShow).Text);
                        }

                        _Writer.WriteEndElement();
                    }
                }
                _Writer.WriteEndElement();
            }
            return 0;
        }

        /// <summary>
        /// <para xml:lang="fr">
        ///     Rendu du document spécifié au format XML
        /// </para>
        /// </summary>
        /// <param name="DataSet">
        ///     <para xml:lang="fr">
        ///         Set de données à utilisé
        ///     </para>
        /// </param>
        public override void Render(DataSet DataSet)
        {
            base.Render(DataSet);

            char[] permChar = new char[] { 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            _ReplaceChar.Clear();
            _ReplaceChar.Add('é', 'e');
            _ReplaceChar.Add('è', 'e');
            _ReplaceChar.Add('ê', 'e');
            _ReplaceChar.Add('à', 'a');
            _ReplaceChar.Add('â', 'a');
            _ReplaceChar.Add('î', 'i');
            
            _PermChar = new List<char>(permChar);
            // One slot per level, all null until RenderLine fills them.
            _LastLevels = new string[_nbLevels];

            try
            {
                // A stream supplied to the constructor is used as is; otherwise the named file is
                // opened and marked for closing.
                if (_FileStream == null)
                {
                    _MustCloseStream = true;
                    _FileStream = new StreamWriter(_Filename);
                }
                _Writer = XmlWriter.Create(_FileStream);
                _Writer.WriteStartDocument(true);
                _Writer.WriteComment("Rensaren XML Generation");
                _Writer.WriteComment("Generated on (UTC) " + DateTime.Now.ToUniversalTime().ToShortDateString());
                _Writer.WriteStartElement("report");

                _Cache.Clear();
                // Runs until RenderPage returns true; each page feeds its lines to RenderLine.
                while (!RenderPage(false))
                {}

                // Closes one open element per level; WriteEndDocument then closes whatever is
                // still open, including the report root.
                for (int i = 0; i < _nbLevels; ++i)
                    _Writer.WriteEndElement();
                _Writer.WriteEndDocument();
            }
            finally
            {
                // Runs even when writing fails, and resets the stream fields so a later Render on
                // a filename reopens the file.
                if (_Writer != null) _Writer.Close();
                if (_FileStream != null && _MustCloseStream)
                {
                    _FileStream.Close();
                    _FileStream = null;
                    _MustCloseStream = false;
                }
                // GetTitle relies on _PermChar, so it can only be used while Render runs.
                _PermChar = null;
                _Cache.Clear();
            }
        }
        #endregion
    }
}
