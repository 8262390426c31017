/*
 * A Splitter that restores its SplitPosition from a UserConfort profile once UpdateIU is called
 * while it is on a form, and afterwards writes SplitPosition back under Name + ".SplitPosition" on
 * every resize. The resize handler also moves the splitter so it stays at least MinExtra pixels
 * from the form's far edge. When the visual-styles check returns 1, the background is drawn as a
 * thin centred gradient line over the parent colour instead of the default background.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// Summary :
    /// Permet comme son nom l'indiquel de changer la position d'un panel rapidement
    /// </summary>
    public class VSplitter:Splitter, TemplateObjet.IUpdateIU
    {
        /// <summary>
        /// Ensures SplitPosition is read from the profile only once.
        /// </summary>
        private bool _FirstLoad=false;

        private TemplateObjet.UserConfort _UserConfort =null;
        /// <summary>
        /// Stays true until that first read, so resizes before then save nothing.
        /// </summary>
        private bool _ModeLecture=true;

        #region Constructeur
        public VSplitter()
        {
            this.InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
        }
        #endregion

        #region Procédure pour l'initialisation des paramètres
        /// <summary>
        /// Procédure qui doit être appelée pour appliquer un profil.
        /// Cette procédure initialise automatiquement les valeurs de SplitPosition
        /// </summary>
        public virtual void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            // The profile is passed on first, even when it is null; the rest runs only with a
            // profile.
            MelnoBex.VUserControl.IUpDateIUControl(this, UserConfort);
            if (UserConfort!=null)
            {
                _UserConfort = UserConfort;
                // The read waits for a form: without one, _FirstLoad stays false and a later
                // UpdateIU call tries again.
                if (_FirstLoad==false)
                {
                    Form FForm = FindForm();
                    if (FForm != null)
                    {
                        _FirstLoad = true;
                        // The current position is the default when nothing is stored. Any Resize
                        // raised here saves nothing, because _ModeLecture is still true.
                        SplitPosition = (int)UserConfort.LoadParam(Name + ".SplitPosition", SplitPosition); 
                        _ModeLecture=false;
                    }
                }
            }
        }
        #endregion

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.Resize += new System.EventHandler(this.VSplitter_Resize);
        }

        #endregion


        #region Reaffiche d'un arrière plan
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Custom drawing only when the check returns 1; otherwise the standard Splitter
            // background is drawn.
            if (utilitaires.ThemeRoutines.IsThemeActive()==1)
            {
                int Type=2,intDégrés;
                Color depart,arrivee;
                // The parent colour is painted first. A zero-size control then stops before the
                // gradient brush, which cannot be built from an empty rectangle.
                using (SolidBrush fond = new SolidBrush(Parent.BackColor)) pevent.Graphics.FillRectangle(fond, ClientRectangle);
                if (ClientRectangle.Width < 1 || ClientRectangle.Height < 1) return;
                int Decal=0;
                bool Vertical=false;
                // Docked left or right gives a vertical line with a 90-degree gradient; any other
                // dock gives a horizontal line at 0 degrees.
                if (Dock==DockStyle.Left || Dock==DockStyle.Right)  {Vertical=true;intDégrés = 90;} else {Vertical=false;intDégrés = 0;}
                depart = Parametre.CurrentUser.Params.Theme.ParamsCouleurSeparateur1;
                arrivee = Parametre.CurrentUser.Params.Theme.ParamsCouleurSeparateur2;

                LinearGradientBrush linGrBrush = new LinearGradientBrush(ClientRectangle,depart,arrivee,intDégrés);
                Pen pen = new Pen(linGrBrush, Type);
                Point PointDepart=new Point (),PointArrivee=new Point ();
                // Decal is always 0 here, so the line is centred: a 6-pixel-wide vertical splitter
                // draws 2 pixels thick at X + 3, from top to bottom.
                if (Vertical) {
                    if (Decal <1) { PointDepart.X=this.ClientRectangle.X + (this.ClientRectangle.Width/2); }
                    else { PointDepart.X=this.ClientRectangle.X + Decal - 1; }
                    PointDepart.Y=this.ClientRectangle.Y; 
                    PointArrivee.X=PointDepart.X; 
                    PointArrivee.Y=this.ClientRectangle.Y+this.ClientRectangle.Height; 
                }
                else {
                    PointDepart.X=this.ClientRectangle.X;
                    if (Decal <1) { PointDepart.Y=this.ClientRectangle.Y + (this.ClientRectangle.Height/2); }
                    else { PointDepart.Y=this.ClientRectangle.Y + Decal - 1; }
                    PointArrivee.X=this.ClientRectangle.X + this.ClientRectangle.Width;  
                    PointArrivee.Y=PointDepart.Y; 
                }
                pevent.Graphics.DrawLine(pen, PointDepart,PointArrivee);
                pen.Dispose();
                linGrBrush.Dispose();
            }
            else
            {
                base.OnPaintBackground(pevent);
            }
        }
        #endregion

        #region Changement de taille
        private void VSplitter_Resize(object sender, System.EventArgs e)
        {
            Form FForm= FindForm();
            if (FForm==null) return;
            //Le control doit toujours rester éloigné d'au moins MinExtra pixels du bord de la form
            if (Dock==DockStyle.Bottom || Dock==DockStyle.Top)
            {
                // Example: a form 500 pixels high, Top 480 and MinExtra 25 gives 20 < 25, so
                // SplitPosition becomes 475.
                if (FForm.Height-Top<MinExtra)
                {
                    FForm.SuspendLayout();
                    SplitPosition=FForm.Height-MinExtra;
                    FForm.ResumeLayout ();
                }
            }
            else if (Dock==DockStyle.Left || Dock==DockStyle.Right)
            {
                if (FForm.Width-Left<MinExtra)
                {
                    FForm.SuspendLayout();
                    SplitPosition=FForm.Width-MinExtra;
                    FForm.ResumeLayout ();
                }
            }

            // Saved only after the first profile read.
            if (_UserConfort!=null && _ModeLecture==false)
            {
                _UserConfort.SauvParam (Name+".SplitPosition",SplitPosition);
            }
        }
        #endregion

    }
}
