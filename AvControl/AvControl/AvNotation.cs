/*
 * Five-star rating control. Each child picture box has an Active, Inactive or Hover state in a
 * dictionary. Every mouse handler or NoteSelected change rewrites those states and then calls
 * Display to redraw all stars from them. The chosen star number lives in _IndexSelected and is
 * exposed as NoteSelected on a 0–100 scale. Star order comes from each picture box's Tag parsed as
 * an integer, not from its position in Controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MelnoBex;

namespace AvControl
{
    public partial class AvNotation : VUserControl
    {
        public event EventHandler NoteHasChanged;

        /// <summary>
        /// Scales the star number by 20 both ways, so 3 stars reads as 60. On set, integer division
        /// truncates, so 70 becomes 3 and any value below 20 clears all stars. Setting it never
        /// raises NoteHasChanged.
        /// </summary>
        public int NoteSelected
        {
            get
            {
                return this._IndexSelected * 20;
            }

            set
            {
                this._IndexSelected = value / 20;

                if (this._IndexSelected != 0)
                {
                    foreach (VPictureBox picture in this._AllStars.Keys)
                    {
                        if (Convert.ToInt32(picture.Tag) == this._IndexSelected)
                        {
                            this.DefineActive(picture, true);
                            break;
                        }
                    }
                }
                else
                {
                    this.InactiveAll();
                }
            }
        }

        [Description("Définit si le contrôle est en lecture seule.")]
        [Browsable(true)]
        [Category("Comportement")]
        public new bool ReadOnly
        {
            get
            {
                return this._ReadOnly;
            }

            set
            {
                this._ReadOnly = value;
            }
        }

        private class StarInfo
        {
            public StarState StarState;

            public StarInfo(StarState etat)
            {
                this.StarState = etat;
            }
        }

        private enum StarState
        {
            Active,
            Inactive,
            Hover
        }

        /// <summary>
        /// StarInfo is a class, so handlers can change StarState on the stored object while
        /// iterating Keys without modifying the dictionary itself.
        /// </summary>
        private Dictionary<VPictureBox, StarInfo> _AllStars = new Dictionary<VPictureBox, StarInfo>();
        private int _IndexSelected = 0;
        private bool _ReadOnly = false;
        public AvNotation()
        {
            InitializeComponent();
            // The foreach casts every child to VPictureBox, so adding any other control type to
            // this user control throws InvalidCastException here.
            foreach (VPictureBox cntrl in Controls)
                _AllStars.Add(cntrl, new StarInfo(StarState.Inactive));
        }

        private void Display()
        {

            foreach (VPictureBox picture in _AllStars.Keys)
            {
                switch (this._AllStars[picture].StarState)
                {
                    case StarState.Active:
                        picture.ImageFromIconPack = "Star_col16"; break;
                    case StarState.Inactive:
                        picture.ImageFromIconPack = "Star_nb16"; break;
                    case StarState.Hover:
                        picture.ImageFromIconPack = "Star_colh16"; break;
                }
            }
        }

        private void InactiveAll()
        {
            foreach (VPictureBox picture in _AllStars.Keys)
                _AllStars[picture].StarState = StarState.Inactive;

            Display();
        }

        private void vStar_MouseEnter(object sender, EventArgs e)
        {
            if (this._ReadOnly)
                return;

            int index = Convert.ToInt32(((VPictureBox)sender).Tag);

            // Only a currently Inactive star starts a hover preview, and stars that are already
            // Active stay Active. Example: with a rating of 2, the pointer entering star 4 turns
            // stars 3 and 4 to Hover.
            if (this._AllStars[(VPictureBox)sender].StarState == StarState.Inactive)
            {
                foreach (VPictureBox picture in _AllStars.Keys)
                {
                    if (Convert.ToInt32(picture.Tag) <= index && _AllStars[picture].StarState != StarState.Active)
                        _AllStars[picture].StarState = StarState.Hover;
                }
            }
            Display();
        }

        private void vStar_MouseLeave(object sender, EventArgs e)
        {
            if (this._ReadOnly)
                return;

            foreach (VPictureBox picture in _AllStars.Keys)
            {
                // Reverting only Hover leaves the Active stars of the current rating untouched.
                if (_AllStars[picture].StarState == StarState.Hover)
                    _AllStars[picture].StarState = StarState.Inactive;
            }
            Display();
        }

        private void vStar_Click(object sender, EventArgs e)
        {
            if (this._ReadOnly)
                return;

            this.DefineActive((VPictureBox)sender);

            // Raised even when the click has just cleared the rating to 0.
            if (this.NoteHasChanged != null)
                this.NoteHasChanged(this, EventArgs.Empty);
        }

        private void DefineActive(VPictureBox picture, bool Def = false)
        {
            int index = Convert.ToInt32(picture.Tag);

            VPictureBox cntrl;

            // Clicking an Active star either clears or trims the rating. The highest selected star
            // clears everything, and a lower one turns off the stars above it. Example: with a
            // rating of 4, clicking star 4 gives 0, and clicking star 2 sets stars 3 and 4
            // Inactive and gives 2.
            if (this._AllStars[picture].StarState == StarState.Active && !Def)
            {
                if (index == _IndexSelected)
                {
                    foreach (VPictureBox p in _AllStars.Keys)
                    {
                        cntrl = p;
                        this._AllStars[cntrl].StarState = StarState.Inactive;
                    }
                }
                else
                {
                    foreach (VPictureBox p in _AllStars.Keys)
                    {
                        cntrl = p;
                        if (Convert.ToInt32(cntrl.Tag) > index)
                            _AllStars[cntrl].StarState = StarState.Inactive;
                    }
                }
            }
            else
            {
                // This is the usual case after MouseEnter, where the clicked star is Hover or
                // Inactive: stars up to its index become Active and the rest Inactive.
                foreach (VPictureBox p in _AllStars.Keys)
                {
                    cntrl = p;
                    if (Convert.ToInt32(cntrl.Tag) <= index)
                        _AllStars[cntrl].StarState = StarState.Active;
                    else
                        this._AllStars[cntrl].StarState = StarState.Inactive;
                }
            }

            // Re-clicking the selected star resets the selection to 0. A Def call from the
            // NoteSelected setter leaves it unchanged, because the setter has already stored this
            // index.
            if (index == _IndexSelected)
            {
                if (!Def)
                    _IndexSelected = 0;
            }
            else
                _IndexSelected = index;

            this.Display();
        }
    }
}
