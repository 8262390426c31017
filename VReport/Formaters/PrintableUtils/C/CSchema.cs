/*
 * Holds the columns of one printable table and combines their measures: total width with
 * horizontal spacing between columns, the largest line count and height multiplier, and whether
 * any column is a CMultiColumns. The combined properties recompute from the current column values
 * each time they are read. ComputeLayout passes a data set to each column in list order.
 */
using System;
using System.Collections.Generic;
using RepGestionSQL;
using VReport.Configuration;
using VReport.ReportDatas;
using VReport.Constantes;
using VReport.Utilitaires;

namespace VReport.Formaters.PrintableUtils.C
{
    public class CSchema
    {
        public readonly PrintableFormaterStyles Styles;
        public PdfSharp.Drawing.XGraphics Renderer;
        public ReportDatas.DataSet Set;
        public readonly List<CColumn> Columns = new List<CColumn>();

        public double Width
        {
            get
            {
                // Starting at minus one spacing gives N columns N-1 gaps. For example, widths 10
                // and 20 with spacing 2 give -2+12+22 = 32. With no columns the result is
                // -HConvSpace, not zero.
                double Ret = -Styles.HConvSpace;
                foreach (CColumn C in this.Columns)
                {
                    Ret += C.Width + Styles.HConvSpace;
                }
                return Ret;
            }
        }

        public double NbLines
        {
            get
            {
                // Takes the maximum over the columns, starting from 0, so it stays 0 when the list
                // is empty or no column reports more than 0.
                double Ret = 0.0;
                double cNb;
                foreach (CColumn C in this.Columns)
                {
                    cNb = C.NbLines;
                    if (cNb > Ret) Ret = cNb;
                }
                return Ret;
            }
        }

        public double MinHeightMultiply
        {
            get
            {
                double Ret = 0.0;
                double cMHM;
                foreach (CColumn C in this.Columns)
                {
                    cMHM = C.MinHeightMultiply;
                    if (cMHM > Ret) Ret = cMHM;
                }
                return Ret;
            }
        }

        public Boolean ContainMultiColumns
        {
            get
            {
                foreach (CColumn C in this.Columns)
                {
                    if (C is CMultiColumns) return true;
                }
                return false;
            }
        }

        public CSchema(PrintableFormaterStyles Styles, PdfSharp.Drawing.XGraphics gfx, ReportDatas.DataSet Set)
        {
            this.Renderer = gfx;
            this.Styles = Styles;
            this.Set = Set;
        }

        /// <summary>
        /// Works on the Set argument, not on the Set field stored by the constructor.
        /// </summary>
        public void ComputeLayout(ReportDatas.DataSet Set)
        {
            foreach (CColumn Col in this.Columns)
            {
                Col.ComputeLayout(Set);
            }
        }
    }
}
