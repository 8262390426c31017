using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace utilitaires
{
    /// <summary>
    /// Routines de dessin partagées : transformations de couleurs en Teinte/Luminance/Saturation,
    /// matrices de couleurs pour les images désactivées, code HTML d'une couleur et rectangle arrondi.
    /// </summary>
    public static class Drawsplus
    {
        #region HLS
        /// <summary>
        /// Décale la luminance et la saturation d'une couleur, en pourcentage (-100 à 100).
        /// Une valeur négative rapproche du noir (ou du gris pour la saturation), une valeur positive
        /// rapproche du blanc (ou de la couleur pure). Ex : HLS_Transform(c, 0, -100) donne le gris de c.
        /// </summary>
        public static Color HLS_Transform(this Color Couleur, int PourcentLuminance, int PourcentSaturation)
        {
            double H, L, S;
            RGBToHLS(Couleur, out H, out L, out S);
            L = Decale(L, PourcentLuminance);
            S = Decale(S, PourcentSaturation);
            return HLSToRGB(Couleur.A, H, L, S);
        }

        /// <summary>
        /// Couleur de fond de sélection tirée d'une couleur de contour : même teinte, moitié plus claire.
        /// </summary>
        public static Color HLSSelect(Color Couleur)
        {
            return HLS_Transform(Couleur, 50, 0);
        }

        private static double Decale(double Valeur, int Pourcent)
        {
            if (Pourcent > 100) Pourcent = 100;
            if (Pourcent < -100) Pourcent = -100;
            if (Pourcent < 0) return Valeur * (100 + Pourcent) / 100d;
            return Valeur + (1d - Valeur) * Pourcent / 100d;
        }

        private static void RGBToHLS(Color Couleur, out double H, out double L, out double S)
        {
            double r = Couleur.R / 255d, g = Couleur.G / 255d, b = Couleur.B / 255d;
            double max = Math.Max(r, Math.Max(g, b));
            double min = Math.Min(r, Math.Min(g, b));
            L = (max + min) / 2d;
            if (max == min)
            {
                H = 0; S = 0;
                return;
            }
            double d = max - min;
            S = L > 0.5 ? d / (2d - max - min) : d / (max + min);
            if (max == r) H = (g - b) / d + (g < b ? 6d : 0d);
            else if (max == g) H = (b - r) / d + 2d;
            else H = (r - g) / d + 4d;
            H /= 6d;
        }

        private static Color HLSToRGB(int Alpha, double H, double L, double S)
        {
            double r, g, b;
            if (S == 0)
            {
                r = g = b = L;
            }
            else
            {
                double q = L < 0.5 ? L * (1d + S) : L + S - L * S;
                double p = 2d * L - q;
                r = Teinte(p, q, H + 1d / 3d);
                g = Teinte(p, q, H);
                b = Teinte(p, q, H - 1d / 3d);
            }
            return Color.FromArgb(Alpha, Octet(r), Octet(g), Octet(b));
        }

        private static double Teinte(double p, double q, double t)
        {
            if (t < 0) t += 1d;
            if (t > 1) t -= 1d;
            if (t < 1d / 6d) return p + (q - p) * 6d * t;
            if (t < 1d / 2d) return q;
            if (t < 2d / 3d) return p + (q - p) * (2d / 3d - t) * 6d;
            return p;
        }

        private static int Octet(double v)
        {
            int i = (int)Math.Round(v * 255d);
            if (i < 0) return 0;
            if (i > 255) return 255;
            return i;
        }
        #endregion

        #region Images
        /// <summary>
        /// Remplit ImageAttributes d'une matrice qui dessine l'image en niveaux de la couleur donnée
        /// (la luminosité de chaque pixel teinte la couleur), la transparence étant conservée.
        /// </summary>
        public static void CalculDisable(ref ImageAttributes Attributs, Color Couleur)
        {
            float r = Couleur.R / 255f, g = Couleur.G / 255f, b = Couleur.B / 255f;
            ColorMatrix Matrice = new ColorMatrix(new float[][] {
                new float[] { 0.299f * r, 0.299f * g, 0.299f * b, 0, 0 },
                new float[] { 0.587f * r, 0.587f * g, 0.587f * b, 0, 0 },
                new float[] { 0.114f * r, 0.114f * g, 0.114f * b, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 1 } });
            if (Attributs == null) Attributs = new ImageAttributes();
            Attributs.SetColorMatrix(Matrice, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
        }
        #endregion

        #region HTML
        /// <summary>
        /// Code HTML "#RRGGBB" d'une couleur.
        /// </summary>
        public static string getHTMLColorCode(Color Couleur)
        {
            return "#" + Couleur.R.ToString("X2") + Couleur.G.ToString("X2") + Couleur.B.ToString("X2");
        }
        #endregion

        #region Formes
        /// <summary>
        /// Chemin d'un rectangle aux coins arrondis de rayon Rayon.
        /// </summary>
        public static GraphicsPath GetRoundedRect(RectangleF Rect, int Rayon)
        {
            GraphicsPath Chemin = new GraphicsPath();
            float Diametre = Rayon * 2f;
            if (Rayon <= 0 || Diametre > Rect.Width || Diametre > Rect.Height)
            {
                Chemin.AddRectangle(Rect);
                return Chemin;
            }
            Chemin.AddArc(Rect.X, Rect.Y, Diametre, Diametre, 180, 90);
            Chemin.AddArc(Rect.Right - Diametre, Rect.Y, Diametre, Diametre, 270, 90);
            Chemin.AddArc(Rect.Right - Diametre, Rect.Bottom - Diametre, Diametre, Diametre, 0, 90);
            Chemin.AddArc(Rect.X, Rect.Bottom - Diametre, Diametre, Diametre, 90, 90);
            Chemin.CloseFigure();
            return Chemin;
        }
        #endregion
    }
}
