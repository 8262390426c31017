/*
 * Caches PDF fonts by their name, size and style so that each distinct combination builds one
 * XFont, shared by every later request. Get and GetFontData read and fill the same dictionary
 * under one lock, so a font made through one is returned by the other. Each FontData also caches
 * its line height; ClearTemporary clears those heights so they are measured again, while Clear
 * drops the fonts as well.
 */
using System.Collections.Generic;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

namespace VReport.Formaters.PrintableUtils
{
    public class PrintableFontStyle
    {
        /// <summary>
        /// Pairs a font with its measured line height.
        /// </summary>
        public class FontData
        {
            public XFont Font = null;
            private double _BaseLineHeight = 0;
            public double BaseLineHeight(XGraphics gfx)
            {
                // Zero means not yet measured; the height comes from the font itself, not from the
                // graphics passed in.
                if (_BaseLineHeight == 0) _BaseLineHeight = Font.GetHeight();
                return _BaseLineHeight;
            }
            public void ResetBaseLine(){
                _BaseLineHeight = 0;
            }
            public FontData(XFont Font)
            {
                this.Font = Font;
            }
        }

        /// <summary>
        /// Keyed by the font description, so equal descriptions find the same cached entry; every
        /// access locks this dictionary.
        /// </summary>
        private readonly Dictionary<PFont, FontData> _InternalDictionary = new Dictionary<PFont, FontData>();

        public PrintableFontStyle()
        {

        }

        public void Clear()
        {
            lock (_InternalDictionary)
                _InternalDictionary.Clear();
        }

        public XFont Get(string Name,double Size,System.Drawing.FontStyle Style){
            return Get(new PFont(Name, Size, Style));
        }
        public XFont Get(string Name, double Size, XFontStyle Style)
        {
            return Get(new PFont(Name, Size, Style));
        }
        
        /// <summary>
        /// Returns the cached font or builds one with Unicode encoding and default embedding,
        /// adding it before returning.
        /// </summary>
        public XFont Get(PFont Header)
        {
            lock (_InternalDictionary)
            {
                if (_InternalDictionary.ContainsKey(Header)) return _InternalDictionary[Header].Font;
                XPdfFontOptions opts = new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode,PdfSharp.Pdf.PdfFontEmbedding.Default);
                FontData tFD = new FontData(new XFont(Header.Name, Header.Size, Header.Style,opts));
                _InternalDictionary.Add(Header,tFD);
                return tFD.Font;
            }
        }

        /// <summary>
        /// Same lookup and build as Get, but returns the entry so callers can reach its cached line
        /// height.
        /// </summary>
        public FontData GetFontData(PFont Header)
        {
            lock (_InternalDictionary)
            {
                if (_InternalDictionary.ContainsKey(Header)) return _InternalDictionary[Header];
                XPdfFontOptions opts = new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode, PdfSharp.Pdf.PdfFontEmbedding.Default);
                FontData tFD = new FontData(new XFont(Header.Name, Header.Size, Header.Style,opts));
                _InternalDictionary.Add(Header, tFD);
                return tFD;
            }
        }

        /// <summary>
        /// Keeps the fonts but clears each cached line height, so the next BaseLineHeight call
        /// measures it again.
        /// </summary>
        public void ClearTemporary()
        {
            lock (_InternalDictionary)
                foreach (var v in _InternalDictionary) v.Value.ResetBaseLine();
        }
    }
}
