/*
 * Renders one logical column of an HTML report table. A column is either a single plain field, or
 * a group of fields that share one details element, where each field is split into an optional
 * total cell plus one cell per detail key. HTMLLayout builds these groups and then calls Render
 * once per passage (one HTML row of a record), with a null line for headers and with each data
 * line, and all output goes to the layout's shared TextWriter. A plain column writes one cell
 * spanning every passage on passage 0, while a grouped column writes one field per passage.
 * Headers use passage 0 for the group title and passage 1 for the sub-titles.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VReport.ReportDatas;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Utilitaires;
using LoadResources;

namespace VReport.Formaters.PrintableUtils.HTML
{
    public class HTMLColumn
    {
        private readonly HTMLLayout _Layout;
        /// <summary>
        /// UID of the details element of the last added field that had one. Null marks a plain
        /// column, which Render draws as a single cell.
        /// </summary>
        internal String DetailUID = null;
        public readonly List<ColumnParameter> Columns = new List<ColumnParameter>();
        /// <summary>
        /// Cleared as soon as any field has one detail key or none, which removes the Total cell
        /// and its header for the whole group.
        /// </summary>
        private bool _HaveTotalColumn = true;
        /// <summary>
        /// Width in cells of a grouped column, used as the colspan of its main header; it keeps the
        /// largest count computed over the added fields.
        /// </summary>
        private int _NbSubColumns = 0;

        public HTMLColumn(HTMLLayout layout)
        {
            this._Layout = layout;
        }

        /// <summary>
        /// For example, a first field with 3 detail keys gives 3+1 (total) = 4. A second field with
        /// 3 keys gives 3+1+1 (the field-name cell, since the group now holds two fields) = 5, so
        /// _NbSubColumns becomes 5. A field whose key list is null leaves both counters unchanged.
        /// </summary>
        public void Add(ColumnParameter column)
        {
            this.Columns.Add(column);
            if (column.DetailsElement != null) this.DetailUID = column.DetailsElement.UID;
            if (column.ExDataInfosSortedKeys != null)
            {
                int nbc = 0;
                nbc = column.ExDataInfosSortedKeys.Count;
                if (nbc > 1) nbc++;
                else this._HaveTotalColumn = false;
                if (this.Columns.Count > 1) nbc++;
                if (nbc > this._NbSubColumns) this._NbSubColumns = nbc;
            }
        }

        private string FormatHTML(string text)
        {
            // Null or empty text becomes a non-breaking space so the cell is not empty; other text
            // is HTML-encoded.
            if (text == null || text == "") return "&nbsp;";
            return System.Net.WebUtility.HtmlEncode(text);
        }

        private string GetClasses(ColumnParameter column, object obj)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Every column except the last one of the layout gets c-int; the test compares
            // references.
            if (this != this._Layout.Columns[this._Layout.Columns.Count - 1])
            {
                sb.Append(" c-int");
            }
            if (column != null)
            {
                // Adds c-tp- followed by the lower-cased name of the field type.
                sb.Append(" c-tp-");
                sb.Append(column.Type.ToString().ToLower());
            }
            return sb.ToString();
        }
        
        private void RenderClass(ColumnParameter column, object obj)
        {
            String str = this.GetClasses(column, obj);
            // When there are no classes, the class attribute is left out entirely.
            if (str.Length > 0)
            {
                this._Layout.HTMLStream.Write(" class='");
                this._Layout.HTMLStream.Write(str.Trim());
                this._Layout.HTMLStream.Write("'");
            }
        }

        private void RenderData(ElementFieldType type, PrintableString data, object rawData)
        {
            System.IO.TextWriter curWriter = this._Layout.HTMLStream;
            String vTXT = data.Text;
            // Deleted values are wrapped in a c-quarant span, around the text or around the image.
            if (data.Deleted) curWriter.Write("<span class='c-quarant'>");
            if (type != ElementFieldType.RefPhoto)
            {
                curWriter.Write(this.FormatHTML(data.Text));
            }
            else
            {
                // A photo field shows an image only when its formatted text is neither empty nor
                // "-"; the image id comes from the raw value, encoded for the attribute.
                if (data.Text != null && data.Text != "" && data.Text != "-")
                    curWriter.Write("<img class='c-photo' src='/core/photo?id={0}&isDiapo=vrai&type=small' />", System.Net.WebUtility.HtmlEncode(Convert.ToString(rawData)));
                else
                    curWriter.Write(this.FormatHTML(""));
            }
            if (data.Deleted) curWriter.Write("</span>");
        }

        /// <summary>
        /// With a data line it writes the data cells for one passage; with null it writes header
        /// cells. For a grouped column, the passage number picks which field of the group to draw.
        /// </summary>
        public void Render(DataSetLine resultLine, int passage)
        {
            System.IO.TextWriter curWriter = this._Layout.HTMLStream;
            if (resultLine != null)
            {
                if (this.DetailUID == null)
                {
                    // A plain column writes its cell only on passage 0, with a rowspan over all
                    // passages, so the later rows of the record have no cell for it.
                    if (passage == 0)
                    {
                        ColumnParameter curParam = this.Columns[0];
                        curWriter.Write("<td");
                        if (this._Layout.NbPassages > 1) curWriter.Write(" rowspan='{0}'", this._Layout.NbPassages);
                        Object curData = resultLine.ColumnsDatas[curParam.DataStockIndex];
                        this.RenderClass(curParam, curData);
                        curWriter.Write(">");
                        curWriter.Write("<div class='c'>");
                        this.RenderData(curParam.Type, curParam.Format(curData), curData);
                        curWriter.Write("</div>");
                        curWriter.Write("</td>");
                    }
                }
                else
                {
                    // Passages past this group's field count write nothing for this group.
                    if (this.Columns.Count > passage)
                    {
                        ColumnParameter curParam = this.Columns[passage];
                        if (curParam != null)
                        {
                            // A group of several fields starts each of its rows with a sub-header
                            // naming the field, which lines up with the header cell written on
                            // passage 1.
                            if (this.Columns.Count > 1)
                            {
                                curWriter.Write("<th class='c-sub");
                                curWriter.Write(this.GetClasses(null, null));
                                curWriter.Write("'>");
                                curWriter.Write("<div class='c'>");
                                curWriter.Write(this.FormatHTML(curParam.CompleteLocalizedTitle));
                                curWriter.Write("</div>");
                                curWriter.WriteLine("</th>");
                            }
                            if (this._HaveTotalColumn)
                            {
                                Object curData = resultLine.ColumnsDatas[curParam.DataStockIndex];
                                curWriter.Write("<td class='c-total");
                                curWriter.Write(this.GetClasses(curParam, curData));
                                curWriter.Write("'>");
                                curWriter.Write("<div class='c'>");
                                this.RenderData(curParam.Type, curParam.Format(curData), curData);
                                curWriter.Write("</div>");
                                curWriter.Write("</td>");
                            }
                            // Writes one cell per detail key, in sorted key order. A DataIndex
                            // outside ColumnsDatas leaves the value null, and DetailedFormat still
                            // formats it.
                            foreach (Object id in curParam.ExDataInfosSortedKeys)
                            {
                                Object formatKey = id;
                                Object curData = null;
                                int curIndex = curParam.ExDataInfos[formatKey].DataIndex;
                                if (resultLine.ColumnsDatas.Count > curIndex && curIndex >= 0)
                                    curData = resultLine.ColumnsDatas[curIndex];
                                curWriter.Write("<td");
                                this.RenderClass(curParam, curData);
                                curWriter.Write(">");
                                curWriter.Write("<div class='c'>");
                                this.RenderData(curParam.Type, curParam.DetailedFormat(curData), curData);
                                curWriter.Write("</div>");
                                curWriter.Write("</td>");
                            }
                        }
                    }
                }
            }
            else
            {
                if (this.DetailUID == null)
                {
                    if (passage == 0)
                    {
                        // The main header spans the two header rows (group titles, then
                        // sub-titles), not NbPassages rows.
                        if (this._Layout.NbPassages > 1)
                            curWriter.Write("<th rowspan='2' class='c-main c-main-only");
                        else curWriter.Write("<th class='c-main c-main-only");
                        curWriter.Write("'>");
                        curWriter.Write("<div class='c'>");
                        curWriter.Write(this.FormatHTML(this.Columns[0].CompleteLocalizedTitle));
                        curWriter.Write("</div>");
                        curWriter.WriteLine("</th>");

                    }
                }
                else
                {
                    if (passage == 0)
                    {
                        // The group title spans all its sub-columns. With several fields it shows
                        // the details element's title in the render culture; with a single field
                        // it formats the field title and the detail title through a localized
                        // pattern.
                        curWriter.Write("<th colspan='{0}' class='c-main c-main-sub'>", this._NbSubColumns);
                        curWriter.Write("<div class='c'>");
                        if (this.Columns.Count > 1)
                            curWriter.Write(System.Net.WebUtility.HtmlEncode(Convert.ToString(this.Columns[0].DetailsElement.Title[this._Layout.CurrentSet.RenderCulture])));
                        else
                            curWriter.Write(this.FormatHTML(LoadResources.LoadPack.StringLangFormat(this._Layout.CurrentSet.RenderCulture, "{0} par {1}", 
                                this.Columns[0].CompleteLocalizedTitle, this.Columns[0].DetailsElement.Title[this._Layout.CurrentSet.RenderCulture])));
                        curWriter.Write("</div>");
                        curWriter.WriteLine("</th>");
                    }
                    else if (passage == 1)
                    {
                        // Header cells follow the order of the data rows: field name, Total, then
                        // one per key. The key labels come from the first field's keys and details
                        // element.
                        if (this.Columns.Count > 1) curWriter.WriteLine("<th class='c-sub'><div class='c'>{0}</div></th>", this.FormatHTML(LoadResources.LoadPack.Translate("Donnée")));
                        if (this._HaveTotalColumn) curWriter.WriteLine("<th class='c-sub'><div class='c'>{0}</div></th>", this.FormatHTML(LoadResources.LoadPack.Translate("Total")));
                        ColumnParameter curParam = this.Columns[0];
                        foreach (Object id in curParam.ExDataInfosSortedKeys)
                        {
                            Object formatKey = id;
                            curWriter.Write("<th class='c-sub'>");
                            curWriter.Write("<div class='c'>");
                            curWriter.Write(this.FormatHTML(curParam.DetailsElement.Format(formatKey).Text));
                            curWriter.Write("</div>");
                            curWriter.WriteLine("</th>");
                        }
                    }
                }
            }
        }
    }
}
