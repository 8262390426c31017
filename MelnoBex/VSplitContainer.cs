/*
 * A two-panel SplitContainer that restores and saves its orientation and splitter position through
 * a UserConfort profile, under keys built from the control's Name. UpdateIU must be called to
 * start it. It recolours the panels from the parent, loads the saved layout once through
 * SauvOrientationPos, passes the profile to both panels, and only then clears _ModeLecture. From
 * that point every size change of the container or of either panel writes the layout back. A
 * right-click menu swaps the orientation or toggles saving, and Action disables that menu and
 * blocks applying a saved orientation.
 */
#pragma warning disable 414 //Suppression de l'alerte message de variable non utilisée
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using utilitaires ;
using TemplateObjet;

namespace MelnoBex
{
    /// <summary>
    /// Summary :
    /// Permet comme son nom l'indiquel de diviser un contrôle en 2 parties
    /// remplace le contrôle standard splitContainer (dispo .Net 2.0)
    /// 
    /// 31/05/2006 :
    /// Gestion de la sauvegarde de l'orientation :
    /// Propriété SavOrientation True/False pour activer la sauvegarde 
    /// lors appel de la méthode UpdateIU (cette méthode est appelé entre autre à chaque changement de 
    /// configuration de style ("theme"))
    /// Le menu contextuel permet soit de changer l'orientation, soit de sauvegarder l'orientation.
    /// Limites :
    /// Le contrôle ne peut contenir que 2 panels (le premier et le second panel des splitcontainer .net 2.0)
    /// </summary>
    public class VSplitContainer : System.Windows.Forms.SplitContainer,TemplateObjet.IUpdateIU
    {
        #region Variables
        /// <summary>
        /// Context menu with three items: swap orientation, a separator, and the checkable save
        /// toggle, all built in InitializeComponent.
        /// </summary>
        private MelnoBex.VContextMenu vContextMenu1;
        private MelnoBex.VMenuItem vMenuItem1;
        private MelnoBex.VMenuItem vMenuItem2;
        private MelnoBex.VMenuItem vMenuItem3;
        /// <summary>
        /// Profile store captured by SauvOrientationPos. It stays null until a profile is supplied
        /// while the control is on a form, and nothing is saved while it is null.
        /// </summary>
        private UserConfort _UserConfort = null;
        private bool _SavOrientation = true;
        /// <summary>
        /// Gates the context menu items and whether a saved orientation is applied on load.
        /// </summary>
        private bool _Action = true;
        /// <summary>
        /// True until UpdateIU finishes. While it is true, size changes and the SavOrientation
        /// setter write nothing, so values being restored are not written straight back.
        /// </summary>
        protected bool _ModeLecture = true;
        /// <summary>
        /// Set before the first load so SauvOrientationPos reads the profile only once, even when
        /// the size changes that load causes re-enter it.
        /// </summary>
        private bool _FirstLoad = false;
        #endregion

        #region Propriétés

        /// <summary>
        /// Autorise la modification de l'état
        /// </summary>
        [
        Browsable (true),
        DefaultValue (true),
        Category("VSplitContainer"),
        Description ("Autorise la modification de l'orientation")
        ]
        public bool Action
        {
            // Setting Action saves nothing; the value is read when the context menu opens and by
            // SauvOrientationPos.
            set
            {
                _Action = value;
            }
            get
            {
                return _Action;
            }
        }

        /// <summary>
        /// Permet d'activer la sauvegarde de l'orientation en fonction du fichier de conf
        /// </summary>
        [
        Category ("VSplitContainer"),
        Browsable(true),
        DefaultValue (true),
        Description ("Sauvegarde de l'orientation du SplitContainer")
        ]
        public bool SavOrientation
        {
            set
            {
                _SavOrientation=value;
                // Persisted only after UpdateIU has run. The load in SauvOrientationPos writes the
                // field directly, so restoring the value never saves it back.
                if (_UserConfort!=null && _ModeLecture==false)
                {
                    _UserConfort.SauvParam (Name+".SavOrientation",value);
                }
            }
            get
            {
                return _SavOrientation;
            }
        }

        /// <summary>
        /// Couleurs du séparateur et du titre : le contrôle ne dessine ni l'un ni l'autre, il les garde.
        /// </summary>
        [Category("VSplitContainer"), Browsable(true)]
        public System.Drawing.Color BackgroundColorTitle { get; set; } = System.Drawing.SystemColors.Control;

        [Category("VSplitContainer"), Browsable(true)]
        public System.Drawing.Color ColorSplitter { get; set; } = System.Drawing.SystemColors.GrayText;

        [Category("VSplitContainer"), Browsable(true)]
        public System.Drawing.Color ColorTitle { get; set; } = System.Drawing.SystemColors.ControlText;

        [Category("VSplitContainer"), Browsable(true), DefaultValue(128)]
        public int RGBColorSplitter { get; set; } = 128;
        #endregion

        #region Constructeur
        public VSplitContainer()
        {
            InitializeComponent();
            // Swaps the orientation and centres the splitter on the new axis, inside one suspended
            // layout pass.
            vMenuItem1.Click+=delegate(object sender, EventArgs e)
            {
                SuspendLayout();
                if (Orientation == Orientation.Horizontal)
                {
                    // SplitterDistance is set first while the old orientation is still active, and
                    // the SplitContainer throws when the value does not fit that axis. For
                    // example, a 600 x 200 horizontal container given 300 throws here, so the
                    // catch switches the orientation and then centres the splitter.
                    try
                    {
                        SplitterDistance = this.Width / 2;
                        Orientation = Orientation.Vertical;
                        SplitterDistance = this.Width / 2;
                    }
                    catch
                    {
                        Orientation = Orientation.Vertical;
                        SplitterDistance = this.Width / 2;
                    }
                }
                else
                {
                    try
                    {
                        SplitterDistance = this.Height / 2;
                        Orientation = Orientation.Horizontal;
                        SplitterDistance = this.Height / 2;
                    }
                    catch
                    {
                        Orientation = Orientation.Horizontal;
                        SplitterDistance = this.Height / 2;
                    }
                }
                ResumeLayout();
            };
            // Goes through the SavOrientation property, so the new choice is stored once
            // _ModeLecture is false.
            vMenuItem3.Click+=delegate(object sender, EventArgs e)
            {
                SavOrientation =!_SavOrientation;
            };
            DoubleBuffered=true;
            ResizeRedraw=false;
            // Panel1, Panel2 and the container share one handler, so a splitter move (which
            // resizes the panels) or a resize of the container both save the layout.
            Panel1.SizeChanged += new System.EventHandler(this.Panel_SizeChanged);
            Panel2.SizeChanged += new System.EventHandler(this.Panel_SizeChanged);
            this.SizeChanged += new System.EventHandler(this.Panel_SizeChanged);
        }
        #endregion

        #region Events
        private void Panel_SizeChanged(object sender,EventArgs e)
        {
            int Size;
                // Saves only when a profile is known, loading has finished and the control is
                // visible. The ratio is the distance over the height for a horizontal split and
                // over the width otherwise: distance 100 in a 400-pixel-high horizontal split
                // stores 0.25. Otherwise SauvOrientationPos runs, which does nothing without a
                // profile or form, performs the first load if it has not happened yet, and returns
                // at once after that.
                if (_UserConfort!=null && _ModeLecture==false && Visible)
                {
                    _UserConfort.SauvParam(Name+".Orientation",(int)Orientation);
                    _UserConfort.SauvParam (Name+".SplitterDistance",SplitterDistance);
                    Size=0;
                    if (Orientation==Orientation.Horizontal) Size=this.Height; else Size=this.Width;
                    _UserConfort.SauvParam(Name+".SplitterDistanceP100",SplitterDistance/(double)Size);
                }else SauvOrientationPos(_UserConfort);
        }
        #endregion 



        /// <summary>
        /// Utiliser cette fonction pour appliquer les changements de l'orientation,
        /// </summary>
        public virtual void UpdateIU(UserConfort UserConfort)
        {
            // Returns in design mode or without a profile. Otherwise the parent must exist, since
            // its BackColor is copied to the container and to both panels.
            if (Parametre.Params.DesignMode || UserConfort == null) return;
            BackColor = this.Parent.BackColor;
            Panel1.BackColor = this.Parent.BackColor;
            Panel2.BackColor = this.Parent.BackColor;
            // Any exception while restoring the layout is swallowed, so the panels still receive
            // the profile below.
            try
            {
                SauvOrientationPos(UserConfort);
            }
            catch
            { }
            VUserControl.IUpDateIUControl(Panel1, UserConfort);
            VUserControl.IUpDateIUControl(Panel2, UserConfort);
            // Cleared last so the size changes caused by restoring and recolouring are not saved;
            // from here on Panel_SizeChanged and SavOrientation write to the profile.
            _ModeLecture=false;
        }

        /// <summary>
        /// Méthode interne de sauvegarde de l'orientation
        /// </summary>
        protected void SauvOrientationPos(UserConfort UserConfort)
        {
            int intDistance;
            double PourcentPosition;
            Orientation MyOrientation;
            // Nothing happens until the control sits on a form and a profile is given. The profile
            // is remembered even when the load has already been done.
            if (UserConfort != null && FindForm()!=null)
            {
                _UserConfort=UserConfort;
                if (_FirstLoad || UserConfort==null) return;
                // Flagged before any property is applied, so a SizeChanged raised by setting
                // Orientation or SplitterDistance re-enters here and returns.
                _FirstLoad = true;
                // Each LoadParam call passes the current value as its default and casts the result
                // back. The stored SavOrientation choice is read first because it decides which
                // branch runs.
                _SavOrientation = (bool)UserConfort.LoadParam(Name + ".SavOrientation", _SavOrientation);
                intDistance = (int)UserConfort.LoadParam(Name + ".SplitterDistance", SplitterDistance);
                PourcentPosition = Convert.ToDouble(UserConfort.LoadParam(Name + ".SplitterDistanceP100", 0));
                if (PourcentPosition == 0) PourcentPosition = 0.5;

                // When saving is enabled and allowed, the stored orientation is applied and then
                // the stored distance. A distance the SplitContainer rejects falls back to
                // Panel1MinSize, and nothing is set when the splitter is fixed or the relevant
                // size is 0.
                if (SavOrientation && Action)
                {
                    //Récupération configuration de la sauvegarde pour ouverture future
                    Orientation = (Orientation)UserConfort.LoadParam(Name + ".Orientation", (int)Orientation);
                    if (IsSplitterFixed == false)
                    {
                        if (Orientation == Orientation.Vertical)
                        {
                            if (Width != 0)
                            {
                                try
                                {
                                    SplitterDistance = intDistance;
                                }
                                catch
                                {
                                    SplitterDistance = Panel1MinSize;
                                }
                            }
                        }
                        else
                        {
                            if (Height != 0)
                            {
                                try
                                {
                                    SplitterDistance = intDistance;
                                }
                                catch
                                {
                                    SplitterDistance = Panel1MinSize;
                                }
                            }

                        }
                    }
                }
                else
                {
                    // Otherwise the orientation stays as designed, and the stored distance is
                    // applied only when it was saved for that same orientation, since otherwise it
                    // was measured along the other axis.
                    MyOrientation = (Orientation)UserConfort.LoadParam(Name + ".Orientation", (int)Orientation);
                    if (IsSplitterFixed == false)
                    {
                        if (Orientation == MyOrientation)
                        {
                            if (Orientation == Orientation.Vertical)
                            {
                                if (Width != 0)
                                {
                                    try
                                    {
                                        SplitterDistance = intDistance;
                                    }
                                    catch
                                    {
                                        SplitterDistance = Panel1MinSize;
                                    }
                                }
                            }
                            else
                            {
                                if (Height != 0)
                                {
                                    try
                                    {
                                        SplitterDistance = intDistance;
                                    }
                                    catch
                                    {
                                        SplitterDistance = Panel1MinSize;
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.vContextMenu1 = new MelnoBex.VContextMenu ();
            this.vMenuItem1 = new MelnoBex.VMenuItem ();
            this.vMenuItem2 = new MelnoBex.VMenuItem ();
            this.vMenuItem3 = new MelnoBex.VMenuItem ();
            // 
            // vContextMenu1
            // 
            this.vContextMenu1.ColorBar = System.Drawing.SystemColors.Highlight;
            this.vContextMenu1.IconMenu = null;
            this.vContextMenu1.MenuItems.AddRange (new MelnoBex.VMenuItem[] {
            this.vMenuItem1,
            this.vMenuItem2,
            this.vMenuItem3});
            this.vContextMenu1.Popup += new System.EventHandler (this.vContextMenu1_Popup);
            // 
            // vMenuItem1
            // 
            this.vMenuItem1.Image = null;
            this.vMenuItem1.ImageFromIconPack = null;
            this.vMenuItem1.Index = 0;
            this.vMenuItem1.OwnerDraw = true;
            this.vMenuItem1.Text = "Changement d\'orientation";
            // 
            // vMenuItem2
            // 
            this.vMenuItem2.Image = null;
            this.vMenuItem2.ImageFromIconPack = null;
            this.vMenuItem2.Index = 1;
            this.vMenuItem2.OwnerDraw = true;
            this.vMenuItem2.Text = "-";
            // 
            // vMenuItem3
            // 
            this.vMenuItem3.ActiveChecked = true;
            this.vMenuItem3.Image = null;
            this.vMenuItem3.ImageFromIconPack = null;
            this.vMenuItem3.Index = 2;
            this.vMenuItem3.OwnerDraw = true;
            this.vMenuItem3.Text = "Sauvegarder l\'orientation";
            this.TabStop = false;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.VSplitContainer_MouseDown);

        }


        #endregion

        #region Menu Contextuel
        /// <summary>
        /// Only right-clicks on the container's own surface, such as the splitter bar, reach this
        /// handler, because clicks inside a panel go to that panel. The menu opens at the click
        /// point.
        /// </summary>
        private void VSplitContainer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                this.vContextMenu1.Show(this, e.Location);
            }
        }

        /// <summary>
        /// Refreshes the menu each time it opens: all three items follow Action, and the save
        /// item's check mark shows the current SavOrientation.
        /// </summary>
        private void vContextMenu1_Popup(object sender, System.EventArgs e)
        {
            if (_Action)
            {
                this.vMenuItem1.Enabled = true;
                this.vMenuItem2.Enabled = true;
                this.vMenuItem3.Enabled = true;
            }
            else
            {
                this.vMenuItem1.Enabled = false;
                this.vMenuItem2.Enabled = false;
                this.vMenuItem3.Enabled = false;
            }
            this.vMenuItem3.Checked = _SavOrientation;
        }
        #endregion

    }
}
#pragma warning restore 414 //Rappel d'affichage du message de variable non utilisée
