using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// Infobulle dont chaque ligne peut commencer par des marques de mise en forme (Gras, Italique,
    /// CoulorRed, CoulorBlue) : la marque s'applique jusqu'à la fin de sa ligne. Sans marque, l'infobulle
    /// est dessinée comme une infobulle ordinaire.
    /// </summary>
    public class VTooltip : ToolTip
    {
        #region Marques
        public static readonly string Gras = "\u0001G";
        public static readonly string Italique = "\u0001I";
        public static readonly string CoulorRed = "\u0001R";
        public static readonly string CoulorBlue = "\u0001B";
        private const char Marque = '\u0001';
        private const int Marge = 3;
        #endregion

        public VTooltip()
        {
            OwnerDraw = true;
            Popup += new PopupEventHandler(VTooltip_Popup);
            Draw += new DrawToolTipEventHandler(VTooltip_Draw);
        }

        /// <summary>
        /// Mono's ToolTip asks a control that has its handle whether the mouse is over it through its parent's
        /// handle, which it makes then, out of the window: a tab page so made before its tab control stays out of
        /// it, blank (a list has its handle from its constructor on). A control of such a page takes its tip once
        /// the page has its handle. Any other parent so made, or a control without handle, not yet in a window, makes its children's
        /// handles with it, before they are in the window: a user control among them loads outside the window (003's
        /// store choice AvMultiMag then never reads its stores). A control takes its tip once it and its parent have
        /// their handles.
        /// </summary>
        public new void SetToolTip(Control control, string caption)
        {
            Control Page = control.IsHandleCreated ? control.Parent : control;
            if (Page != null && !Page.IsHandleCreated && (Page is TabPage || Page.FindForm() == null))
            {
                EventHandler Cree = null;
                Cree = delegate { Page.HandleCreated -= Cree; SetToolTip(control, caption); };
                Page.HandleCreated += Cree;
            }
            else
                base.SetToolTip(control, caption);
        }

        #region Lignes
        private class Ligne
        {
            public string Texte = "";
            public FontStyle Style = FontStyle.Regular;
            public Color Couleur = Color.Empty;
        }

        private static List<Ligne> Decoupe(string Texte)
        {
            List<Ligne> Lignes = new List<Ligne>();
            foreach (string Brute in (Texte ?? "").Replace("\r", "").Split('\n'))
            {
                Ligne L = new Ligne();
                string Reste = Brute;
                while (Reste.Length >= 2 && Reste[0] == Marque)
                {
                    switch (Reste[1])
                    {
                        case 'G': L.Style |= FontStyle.Bold; break;
                        case 'I': L.Style |= FontStyle.Italic; break;
                        case 'R': L.Couleur = Color.Red; break;
                        case 'B': L.Couleur = Color.Blue; break;
                    }
                    Reste = Reste.Substring(2);
                }
                L.Texte = Reste;
                Lignes.Add(L);
            }
            return Lignes;
        }

        private static Font Police(Font Base, FontStyle Style)
        {
            return Style == FontStyle.Regular ? Base : new Font(Base, Style);
        }
        #endregion

        #region Dessin
        private void VTooltip_Popup(object sender, PopupEventArgs e)
        {
            string Texte = GetToolTip(e.AssociatedControl);
            Font Base = SystemFonts.StatusFont;
            int Largeur = 0, Hauteur = 0;
            foreach (Ligne L in Decoupe(Texte))
            {
                Font F = Police(Base, L.Style);
                Size Taille = TextRenderer.MeasureText(L.Texte.Length == 0 ? " " : L.Texte, F, Size.Empty, TextFormatFlags.NoPrefix);
                Largeur = Math.Max(Largeur, Taille.Width);
                Hauteur += Taille.Height;
                if (F != Base) F.Dispose();
            }
            if (!string.IsNullOrEmpty(ToolTipTitle))
            {
                using (Font F = new Font(Base, FontStyle.Bold))
                {
                    Size Taille = TextRenderer.MeasureText(ToolTipTitle, F);
                    Largeur = Math.Max(Largeur, Taille.Width);
                    Hauteur += Taille.Height;
                }
            }
            e.ToolTipSize = new Size(Largeur + Marge * 2, Hauteur + Marge * 2);
        }

        private void VTooltip_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            Font Base = SystemFonts.StatusFont;
            int y = e.Bounds.Top + Marge;
            if (!string.IsNullOrEmpty(ToolTipTitle))
            {
                using (Font F = new Font(Base, FontStyle.Bold))
                {
                    TextRenderer.DrawText(e.Graphics, ToolTipTitle, F, new Point(e.Bounds.Left + Marge, y), SystemColors.InfoText);
                    y += TextRenderer.MeasureText(ToolTipTitle, F).Height;
                }
            }
            foreach (Ligne L in Decoupe(e.ToolTipText))
            {
                Font F = Police(Base, L.Style);
                Color Couleur = L.Couleur == Color.Empty ? SystemColors.InfoText : L.Couleur;
                TextRenderer.DrawText(e.Graphics, L.Texte, F, new Point(e.Bounds.Left + Marge, y), Couleur, TextFormatFlags.NoPrefix);
                y += TextRenderer.MeasureText(L.Texte.Length == 0 ? " " : L.Texte, F, Size.Empty, TextFormatFlags.NoPrefix).Height;
                if (F != Base) F.Dispose();
            }
        }
        #endregion
    }
}
