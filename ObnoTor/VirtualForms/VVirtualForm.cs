using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ObnoTor.VirtualForms
{
    /// <summary>
    /// Fenêtre "virtuelle" : fenêtre sans bord, au premier plan, qui ne prend pas l'activation et que la
    /// classe dérivée dessine entièrement dans PerformPaint (bulles d'erreur VCtrlHotSpot, alertes
    /// GeneralAlertWindow). Les zones non dessinées restent transparentes ; Alpha règle l'opacité
    /// globale, atteinte en fondu par ShowAnimate et quittée en fondu par HideAnimate.
    /// </summary>
    public class VVirtualForm : Form
    {
        /// <summary>
        /// Mode d'animation à l'affichage et au masquage
        /// </summary>
        public enum AnimateMode
        {
            /// <summary>
            /// Fondu de l'opacité
            /// </summary>
            Blend
        }

        /// <summary>
        /// Couleur de fond rendue transparente (les pixels non dessinés par PerformPaint)
        /// </summary>
        private static readonly Color CouleurTransparente = Color.FromArgb(1, 2, 3);
        /// <summary>
        /// Nombre d'étapes d'un fondu
        /// </summary>
        private const int EtapesFondu = 10;
        private byte _Alpha = 255;

        public VVirtualForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ControlBox = false;
            BackColor = CouleurTransparente;
            TransparencyKey = CouleurTransparente;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Opacité de la fenêtre affichée, de 0 (invisible) à 255 (opaque)
        /// </summary>
        public byte Alpha
        {
            get { return _Alpha; }
            set
            {
                _Alpha = value;
                if (base.Visible) Opacity = _Alpha / 255d;
            }
        }

        /// <summary>
        /// Rectangle de dessin de la fenêtre, en coordonnées client
        /// </summary>
        public Rectangle Bound
        {
            get { return new Rectangle(0, 0, Width, Height); }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_EX_TOPMOST | WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE
                cp.ExStyle |= 0x00000008 | 0x00000080 | 0x08000000;
                return cp;
            }
        }

        /// <summary>
        /// Affiche la fenêtre sans l'activer, à l'opacité Alpha
        /// </summary>
        public new virtual void Show()
        {
            Opacity = _Alpha / 255d;
            FondEcran();
            base.Show();
        }

        /// <summary>
        /// Hors Windows, la couleur transparente n'est pas rendue (ni une Region, qui n'y fait que limiter le dessin) : le fond
        /// non dessiné reprend l'écran que la fenêtre va couvrir (le champ que pointe une bulle reste lisible sous sa pointe)
        /// </summary>
        private void FondEcran()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT || base.Visible) return;
            Bitmap Ecran = new Bitmap(Width, Height);
            using (Graphics g = Graphics.FromImage(Ecran)) g.CopyFromScreen(Location, Point.Empty, Size);
            BackgroundImage = Ecran;
        }

        /// <summary>
        /// Ferme la fenêtre
        /// </summary>
        public new virtual void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Affiche la fenêtre en fondu de l'opacité 0 jusqu'à Alpha, en TimeMs millisecondes
        /// </summary>
        public void ShowAnimate(AnimateMode Mode, uint TimeMs)
        {
            if (IsDisposed) return;
            double cible = _Alpha / 255d;
            if (!base.Visible)
            {
                Opacity = 0;
                FondEcran();
                base.Show();
            }
            Fondu(Opacity, cible, TimeMs);
        }

        /// <summary>
        /// Masque la fenêtre en fondu de l'opacité courante jusqu'à 0, en TimeMs millisecondes
        /// </summary>
        public void HideAnimate(AnimateMode Mode, uint TimeMs)
        {
            if (IsDisposed || !base.Visible) return;
            Fondu(Opacity, 0, TimeMs);
            base.Hide();
        }

        private void Fondu(double De, double A, uint TimeMs)
        {
            int pause = (int)(TimeMs / EtapesFondu);
            for (int i = 1; i <= EtapesFondu; i++)
            {
                Opacity = De + ((A - De) * i / EtapesFondu);
                Refresh();
                if (pause > 0) Thread.Sleep(pause);
            }
        }

        /// <summary>
        /// Dessin du contenu de la fenêtre, à réécrire
        /// </summary>
        protected virtual void PerformPaint(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PerformPaint(e);
            base.OnPaint(e);
        }
    }
}
