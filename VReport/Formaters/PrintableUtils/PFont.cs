/*
 * Describes fonts for PDF output as value types. PFont is a concrete name, size and PdfSharp
 * style, and PFontModifier is a relative change to one: a replacement name, a size factor and an
 * optional style. Modifiers combine with MergeWith and are applied to a base font with GetPFont.
 * WrapStyle turns System.Drawing font styles into PdfSharp styles for the constructors of both
 * types.
 */
using System;
using System.Drawing;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

namespace VReport.Formaters.PrintableUtils
{
    public struct PFont
    {
        public String Name;
        public double Size;
        public XFontStyle Style;
        /// <summary>
        /// Empty name with size 0, which is exactly what IsNull tests.
        /// </summary>
        public static readonly PFont None = new PFont("", 0, FontStyle.Regular);

        public bool Equals(PFont f2)
        {
            // Field-by-field value equality; the size is compared exactly as a double.
            if (f2.Name == this.Name && f2.Size == this.Size && f2.Style == this.Style) return true;
            else return false;
        }

        public PFont(String Name, double Size, FontStyle FStyle)
        {
            this.Name = Name;
            this.Size = Size;
            this.Style = PFontModifier.WrapStyle(FStyle);
        }

        public PFont(String Name, double Size, XFontStyle FStyle)
        {
            this.Name = Name;
            this.Size = Size;
            this.Style = FStyle;
        }

        public bool IsNull()
        {
            return ((this.Size == 0) && this.Name == "");
        }

        /// <summary>
        /// AddStyle ORs the flags onto the current style, while Variant replaces it. A Bold font
        /// with AddStyle(Italic) becomes BoldItalic; with Variant(Italic) it becomes plain Italic.
        /// </summary>
        public PFont AddStyle(XFontStyle VariantStyle)
        {
            return new PFont(this.Name, this.Size, this.Style | VariantStyle);
        }

        public PFont Variant(XFontStyle VariantStyle)
        {
            return new PFont(this.Name, this.Size, VariantStyle);
        }

        public PFont Variant(FontStyle VariantStyle)
        {
            return this.Variant(PFontModifier.WrapStyle(VariantStyle));
        }
    }

    public struct PFontModifier
    {
        /// <summary>
        /// Empty name, factor 1 and no style, so IsNull is true for it.
        /// </summary>
        public static readonly PFontModifier None = new PFontModifier("");
        public String Name;
        public double VarSize;
        public XFontStyle Style;
        /// <summary>
        /// Tells whether Style replaces the base font's style; when false, GetPFont ignores Style.
        /// </summary>
        public bool HaveStyle;

        public PFontModifier(String Name, double VarSize, FontStyle FStyle)
        {
            this.Name = Name;
            this.VarSize = VarSize;
            this.Style = WrapStyle(FStyle);
            this.HaveStyle = true;
        }

        public PFontModifier(String Name, double VarSize, XFontStyle FStyle)
        {
            this.Name = Name;
            this.VarSize = VarSize;
            this.Style = FStyle;
            this.HaveStyle = true;
        }

        /// <summary>
        /// Constructors without a style leave HaveStyle false, so their Regular value never
        /// overrides a base style.
        /// </summary>
        public PFontModifier(String Name, double VarSize)
        {
            this.Name = Name;
            this.VarSize = VarSize;
            this.Style = XFontStyle.Regular;
            this.HaveStyle = false;
        }

        public PFontModifier(double VarSize, XFontStyle FStyle)
        {
            this.Name = "";
            this.VarSize = VarSize;
            this.Style = FStyle;
            this.HaveStyle = true;
        }

        /// <summary>
        /// A factor of 1 keeps the base size unchanged.
        /// </summary>
        public PFontModifier(String Name)
        {
            this.Name = Name;
            this.VarSize = 1;
            this.Style = XFontStyle.Regular;
            this.HaveStyle = false;
        }

        public PFontModifier(double VarSize)
        {
            this.Name = "";
            this.VarSize = VarSize;
            this.Style = XFontStyle.Regular;
            this.HaveStyle = false;
        }

        public PFontModifier(XFontStyle FStyle)
        {
            this.Name = "";
            this.VarSize = 1;
            this.Style = FStyle;
            this.HaveStyle = true;
        }

        public bool IsNull()
        {
            return (this.VarSize == 1) && this.Name == "" && this.Style == XFontStyle.Regular && !this.HaveStyle;
        }

        public static XFontStyle WrapStyle(FontStyle WindowsStyle)
        {
            XFontStyle Ret = XFontStyle.Regular;
            if ((WindowsStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold && (WindowsStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
            {
                Ret |= XFontStyle.BoldItalic;
            }
            else
            {
                if ((WindowsStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold) Ret |= XFontStyle.Bold;
                if ((WindowsStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic) Ret |= XFontStyle.Italic;
            }
            if ((WindowsStyle & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout) Ret |= XFontStyle.Strikeout;
            if ((WindowsStyle & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline) Ret |= XFontStyle.Underline;
            return Ret;
        }

        /// <summary>
        /// The base modifier's name wins when it is not empty, otherwise this name stays. Size
        /// factors multiply and styles OR together, and the result carries a style if either side
        /// had one. Example: factor 1.2 merged with a base of 0.5 gives 0.6.
        /// </summary>
        public PFontModifier MergeWith(PFontModifier BaseModifier)
        {
            String newName = this.Name;
            if (BaseModifier.Name != "") newName = BaseModifier.Name;
            double newSize = BaseModifier.VarSize * this.VarSize;
            XFontStyle newStyle = BaseModifier.Style | this.Style;
            if (this.HaveStyle || BaseModifier.HaveStyle)
                return new PFontModifier(newName, newSize, newStyle);
            else
                return new PFontModifier(newName, newSize);
        }

        /// <summary>
        /// Example: factor 1.5 with no style applied to Arial 10 Bold gives Arial 15 Bold. An empty
        /// name keeps the base font's name.
        /// </summary>
        public PFont GetPFont(PFont OtherFont)
        {
            String newName;
            if (this.Name != "") newName = this.Name;
            else newName = OtherFont.Name;
            double newSize = OtherFont.Size * this.VarSize;
            XFontStyle newStyle;
            if (this.HaveStyle) newStyle = this.Style;
            else newStyle = OtherFont.Style;
            return new PFont(newName, newSize, newStyle);
        }
    }
}
