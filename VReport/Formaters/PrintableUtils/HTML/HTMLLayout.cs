/*
 * Builds the HTML table layout for a report data set and writes its rows. The constructor walks
 * the visible column definitions in order, merges the ones that share a details element UID into a
 * single HTMLColumn, and sets NbPassages to the number of HTML rows each record needs: 1 without
 * detail columns, at least 2 with them, and raised to the largest group size. Render with null
 * writes the thead; with a data line it writes that line's rows. Each row starts with a reference
 * cell on passage 0, then asks every HTMLColumn to render the same passage.
 */
using System;
using System.Collections.Generic;
using VReport.ReportDatas;
using VReport.Configuration;
using LoadResources;
namespace VReport.Formaters.PrintableUtils.HTML
{
    public class HTMLLayout
    {
        public readonly System.IO.TextWriter HTMLStream;
        public readonly ReportDatas.DataSet CurrentSet;
        public readonly List<HTMLColumn> Columns = new List<HTMLColumn>();
        /// <summary>
        /// Number of HTML rows per record; only the constructor changes it.
        /// </summary>
        public readonly int NbPassages = 1;
        /// <summary>
        /// Row striping flag. It is toggled after each last-level line and reset by a line of any
        /// other level.
        /// </summary>
        private bool lineAlt = false;

        public HTMLLayout(System.IO.TextWriter htmlStream, ReportDatas.DataSet set)
        {
            this.HTMLStream = htmlStream;
            this.CurrentSet = set;
            foreach (ColumnParameter columnP in CurrentSet._ColumnsDef)
            {
                if (columnP.Visible)
                {
                    Boolean neoCol = true;
                    if (columnP.DetailsElement != null)
                    {
                        // For example, fields A, B and C under one UID plus D under another give
                        // NbPassages 3. A sets it to 2, C makes its group hold 3 fields, and D
                        // opens a new group.
                        if (this.NbPassages < 2) this.NbPassages = 2;
                        foreach (HTMLColumn curCol in this.Columns)
                        {
                            if (curCol.DetailUID == columnP.DetailsElement.UID)
                            {
                                neoCol = false;
                                curCol.Add(columnP);
                                int nbc = curCol.Columns.Count;
                                if (nbc > this.NbPassages) this.NbPassages = nbc;
                                // Only the first group with a matching UID receives the field.
                                break;
                            }
                        }
                    }
                    // Plain fields and the first field of each detail group open a new HTMLColumn,
                    // so the order of first appearance sets the column order.
                    if (neoCol)
                    {
                        HTMLColumn cur = new HTMLColumn(this);
                        cur.Add(columnP);
                        this.Columns.Add(cur);
                    }
                }
            }
        }

        public void Render(DataSetLine resultLine)
        {
            System.IO.TextWriter curWriter = this.HTMLStream;
            if (resultLine != null)
            {
                // A line that is not at the last level (a subtotal or the grand total) resets
                // striping, so stripes restart after each group.
                if (resultLine.Level != CurrentSet._nbLevels)
                {
                    this.lineAlt = false;
                }
                for (int passage = 0; passage < this.NbPassages; passage++)
                {
                    curWriter.Write("<tr class='");
                    // Level 0 is the grand total and level _nbLevels holds the detail lines. Any
                    // level in between gets level-int plus its number as classes.
                    if (resultLine.Level == 0)
                    {
                        curWriter.Write("level-first");
                    }
                    else
                    {
                        if (resultLine.Level == CurrentSet._nbLevels) curWriter.Write("level-last");
                        else curWriter.Write("level-int level-{0}", resultLine.Level);
                    }
                    if (this.lineAlt) curWriter.Write(" line-alt");
                    curWriter.WriteLine("'>");
                    if (passage == 0)
                    {
                        LevelParameter curLv;
                        curWriter.Write("<th");
                        if (this.NbPassages > 1) curWriter.Write(" rowspan='{0}'", this.NbPassages);
                        curWriter.Write(" class='c-ref'>");
                        curWriter.Write("<div class='c'>");

                        if (resultLine.Level == 0)
                        {
                            curWriter.Write(LoadResources.LoadPack.Translate(CurrentSet.RenderCulture, "Total général").ToUpper());
                        }
                        else
                        {
                            // Levels are counted from 1 here, so _LevelsDef[Level - 1] holds the
                            // definition.
                            curLv = this.CurrentSet._LevelsDef[resultLine.Level - 1];
                            if (resultLine.Level == CurrentSet._nbLevels) curWriter.Write("<div class='level-title'>{0}</div>", System.Net.WebUtility.HtmlEncode(Convert.ToString(curLv.Title[CurrentSet.RenderCulture])));
                            else curWriter.Write("<div class='level-title'>{1}</div>", resultLine.Level,  System.Net.WebUtility.HtmlEncode(Convert.ToString(curLv.Title[CurrentSet.RenderCulture])));
                            curWriter.Write(System.Net.WebUtility.HtmlEncode(curLv.Format(resultLine.Key).Text));
                        }

                        curWriter.Write("</div>");
                        curWriter.WriteLine("</th>");
                    }
                    foreach (HTMLColumn curCol in this.Columns)
                    {
                        curCol.Render(resultLine, passage);
                    }
                    curWriter.WriteLine("</tr>");
                }
                // The toggle happens after all passages, so every row of one record shares the
                // same stripe.
                if (resultLine.Level == CurrentSet._nbLevels) this.lineAlt = !this.lineAlt;
            }
            else
            {
                curWriter.WriteLine("<thead>");
                for (int passage = 0; passage < this.NbPassages; passage++)
                {
                    curWriter.WriteLine("<tr>");
                    if (passage == 0)
                    {
                        // The reference header spans two rows when there are several passages,
                        // matching the two header rows of the grouped columns.
                        curWriter.Write("<th class='c-main c-main-only'");
                        if (this.NbPassages > 1) curWriter.Write(" rowspan='2'");
                        curWriter.Write(">");
                        curWriter.Write("<div class='c'>");
                        curWriter.Write(LoadResources.LoadPack.Translate(CurrentSet.RenderCulture, "Référence"));
                        curWriter.Write("</div>");
                        curWriter.WriteLine("</th>");
                    }
                    foreach (HTMLColumn curCol in this.Columns)
                    {
                        curCol.Render(resultLine, passage);
                    }
                    curWriter.WriteLine("</tr>");
                }
                curWriter.WriteLine("</thead>");
            }
        }
    }
}
