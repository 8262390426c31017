/*
 * Extends the standard text box with a gray italic hint shown while the box is empty, a
 * DataChanged event raised on every text change, a cancellable Tab notification and theme
 * coloring. The hint depends on the UserPaint style. When the style is on, OnPaint runs and draws
 * the hint over the base painting. The TextInterieur setter, the TextChanged handler, Leave and
 * UpdateIU each set the style again from the hint and the current text. Enter always switches it
 * off, so a focused box paints natively.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Parametre;
using TemplateObjet;
using System.Drawing;

#endregion

namespace MelnoBex
{
	public class VTextBox : TextBox, IHotModifiableCtrl, IUpdateIU
	{
		#region IHotModifiableCtrl Members

            /// <summary>
            /// Raised by the TextChanged handler after hint painting has been updated, and on
            /// demand through OnDataChanged.
            /// </summary>
            [System.ComponentModel.Browsable(true), System.ComponentModel.Description("Evénement produit lorsque la valeur principale du contrôle change"), System.ComponentModel.Category("Rensaren Event")]
            public event EventHandler DataChanged;
		/// <summary>
		/// Selects the whole text so the user can retype the value in one go.
		/// </summary>
		public void SelectToCorrect()
		{

			this.SelectAll();

		}
		/// <summary>
		/// Lets outside code raise DataChanged without any text change; does nothing when no
		/// handler is attached.
		/// </summary>
		public void OnDataChanged()
		{
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);

		}
		#endregion

		#region MemberVar

		/// <summary>
		/// When true, UpdateIU keeps the current ForeColor instead of applying the theme's input
		/// color.
		/// </summary>
		bool _ForceColor = false;
        bool _SupportTransparency = false;
        /// <summary>
        /// Hint text; the empty string turns the hint off.
        /// </summary>
        string _TextInterieur = "";
        #endregion
        #region Propriety
        [System.ComponentModel.Browsable(true), System.ComponentModel.Description("Autorise la modification manuelle de la couleur"), System.ComponentModel.Category("Comportement")]
        public bool ForceColor
        {
            get { return _ForceColor; }
            set { _ForceColor = value; }
        }

        public bool SupportTransparency
       {
           // Turns the SupportsTransparentBackColor style on or off along with the stored flag;
           // the constructor starts with the style off.
           set
           {
               _SupportTransparency = value;
               if (value)
                   SetStyle(ControlStyles.SupportsTransparentBackColor, true);
               else
                   SetStyle(ControlStyles.SupportsTransparentBackColor, false);
           }

           get { return _SupportTransparency; }

       }

        [System.ComponentModel.Category("Comportement"), System.ComponentModel.Description("Texte à l'interieur de la saisie"), System.ComponentModel.Browsable(true)]
        public string TextInterieur
        {
            get { return _TextInterieur; }

            // Setting a hint enables custom painting only if the box is empty at that moment;
            // clearing the hint always disables it.
            set
            {
                _TextInterieur = value;
                if (_TextInterieur != "")
                {
                    if (Text == "")
                    {
                        SetStyle(ControlStyles.UserPaint, true);
                    }
                    else
                        SetStyle(ControlStyles.UserPaint, false);
                }
                else
                {
                    SetStyle(ControlStyles.UserPaint, false);
                }
            }
        }
        #endregion
        #region Constructor
        public VTextBox()
         {


            // Double buffering with all painting done in WM_PAINT reduces flicker when the hint is
            // drawn over the base painting.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			InitializeComponent();
            SetStyle(ControlStyles.SupportsTransparentBackColor,false);
            			// Every text change sets hint painting again and then raises DataChanged.
            			TextChanged+=new EventHandler(VTextBox_TextChanged );
        }
		#endregion
        #region Override
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            /*We have our text to draw at request*/
            if (_TextInterieur != "" && Text == "")
            {
                // Runs only when a hint is set and the box is empty. The hint is drawn in gray
                // italic, left aligned and vertically centered, on one line inside the area being
                // repainted.
                using (Font fnt = new Font(Font, FontStyle.Italic))
                using (StringFormat format = new StringFormat())
                using (SolidBrush brush = new SolidBrush(Color.Gray))
                {
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Near;
                format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap;

                e.Graphics.DrawString(_TextInterieur, fnt, brush, e.ClipRectangle, format);
                /*Dessiner le texte*/
                }
            }
        }
        /// <summary>
        /// Typing the first character turns custom painting off so the native control shows the
        /// text. Deleting the last character turns it back on so the hint reappears.
        /// </summary>
        private void VTextBox_TextChanged(object sender, EventArgs e)
        {
            /*This shows we have no text to draw, and we need the OnPaint routine to draw our test */
            if (_TextInterieur != "")
            {
                if (Text == "")
                {
                    SetStyle(ControlStyles.UserPaint, true);
                }
                else
                    SetStyle(ControlStyles.UserPaint, false);
            }
            else
            {
                SetStyle(ControlStyles.UserPaint, false);
            }



            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
        #endregion
        #region TextBox Effect (enter/leave)

        /// <summary>
        /// Hooks the focus events: Enter hides the hint, and Leave restores it if the box is still
        /// empty.
        /// </summary>
        private void InitializeComponent()
        {
            Leave+=new EventHandler(VTextBox_Leave);
			Enter+=new EventHandler(VTextBox_Enter);
		}
		
		/// <summary>
		/// Skipped in design mode. Otherwise applies the theme input color unless ForceColor is
		/// set, then sets hint painting again to match the current text.
		/// </summary>
		public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
			if (!_ForceColor)
                ForeColor = CurrentUser.Params.Theme.ParamsCouleurSaisie;

            if (_TextInterieur != "")
            {
                if (Text == "")
                {
                    SetStyle(ControlStyles.UserPaint, true);
                }
                else
                    SetStyle(ControlStyles.UserPaint, false);
            }
            else
            {
                SetStyle(ControlStyles.UserPaint, false);
            }
        }


		#endregion


            #region Gestion PressTAb
            /// <summary>
            /// Passed to PressTabKey handlers; a handler that sets Cancel to true consumes the Tab
            /// key.
            /// </summary>
            public class EventArgTab : System.EventArgs
            {
                public bool Cancel = false;
            }

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {

                // The key is read from the message's WParam and masked to the key-code bits, so
                // Tab is detected even when Shift or Ctrl is held.
                Keys keyCode = (Keys)(msg.WParam.ToInt32() & (int)Keys.KeyCode);

                if (keyCode == Keys.Tab)
                {
                    EventArgTab e = new EventArgTab();
                    if (PressTabKey != null)
                        PressTabKey(this, e);
                    // Returning true marks a cancelled Tab as handled, so it is not processed
                    // further. Otherwise normal key processing continues.
                    if (e.Cancel)
                        return true;
                }


                return base.ProcessCmdKey(ref msg, keyData);

            }

            [System.ComponentModel.DefaultValue(false), System.ComponentModel.Description("Retourne ou définit l'événement se produisant après la frappe de la touche Tab"), System.ComponentModel.Category("Comportement"), System.ComponentModel.Browsable(true)]
            public event EventHandler<EventArgTab> PressTabKey;

            /// <summary>
            /// Entering the box turns custom painting off so the hint disappears while editing, and
            /// restores a regular font style.
            /// </summary>
            void VTextBox_Enter(object sender, System.EventArgs e)
			{
				SetStyle(ControlStyles.UserPaint, false); 
                if (Font.Style != FontStyle.Regular) Font = new Font(Font, FontStyle.Regular); //Make text Regular
			}
			
			
			/// <summary>
			/// Follows the same hint rule as the TextChanged handler, and resets the font to
			/// regular in every branch.
			/// </summary>
			void VTextBox_Leave(object sender, System.EventArgs e)
			{
                if (_TextInterieur != "")
                {
                    if (Text == "")
                    {
                        SetStyle(ControlStyles.UserPaint, true);
                        if (Font.Style != FontStyle.Regular) Font = new Font(Font, FontStyle.Regular); //Make text Regular
                    }
                    else
                    {
                        SetStyle(ControlStyles.UserPaint, false);
                        if (Font.Style != FontStyle.Regular) Font = new Font(Font, FontStyle.Regular); //Make text Regular
                    }
                }
                else
                {
                    SetStyle(ControlStyles.UserPaint, false);
                    if (Font.Style != FontStyle.Regular) Font = new Font(Font, FontStyle.Regular); //Make text Regular
                }
			}
		
		#endregion
    }
}
