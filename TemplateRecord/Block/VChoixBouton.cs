/*
 * Draws a themed header button by hand: a title in a font 1.5 times the control font and, when
 * active, an italic info line below it, with the control's height fitted to that text. The
 * TitreInfo, InfoFormation and Actif setters refresh the tooltip, height or colours. Hover and
 * parent changes go through ColorPaint, which sets _Colorbloque for OnPaint to fill the
 * background. SizePanel measures with the same fonts, widths and conditions as OnPaint, so the
 * height matches what is drawn.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Parametre;
using logger;
using TemplateObjet;
using norteRo;
using MelnoBex;
using utilitaires;

namespace TemplateRecord.Block
{
	public class VChoixBouton : MelnoBex.VButton
	{
		#region Paramètres
		[System.ComponentModel.Description("Cliquable")]
		[System.ComponentModel.Category("VChoixBouton")]
		[System.ComponentModel.DefaultValue(false)]
		public bool Cliquable {
			// The setter only repaints; the value takes effect on the next MouseEnter, where
			// _Select copies it.
			get { return _Cliquable; } set { _Cliquable = value;Invalidate(); }
		}
		/// <summary>
		/// Changing Actif resizes because the info line is measured and drawn only when active,
		/// then recolors.
		/// </summary>
		[System.ComponentModel.Description("Bouton actif")]
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Category("VChoixBouton")]
		public bool Actif { get { return _Actif; } set { _Actif = value; SizePanel();ColorPaint(null); } }

		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Description("Titre du bouton")]
		[System.ComponentModel.Category("VChoixBouton")]
        public string TitreInfo
        {
            get { return _TitreInfo; }
            // Setting the title also updates base.Text, the tooltip and the height.
            set
            {
                _TitreInfo = value;
                base.Text = value;
                Tooltip();
                SizePanel();
            }
        }

        /// <summary>
        /// Hides the base Text: reads return the title and writes are ignored, so only TitreInfo
        /// changes what is shown.
        /// </summary>
        public new string Text
        {
            get { return _TitreInfo; }
            set { }
        }

        string _InfoFormation = "";
        [System.ComponentModel.Category("VChoixBouton")]
		[System.ComponentModel.Description("information sous le bouton")]
		[System.ComponentModel.DefaultValue("")]
		public string InfoFormation {
			get { return _InfoFormation; } set { _InfoFormation = value;Tooltip(); SizePanel(); }
		}
		#endregion

		#region Variables
		private System.ComponentModel.IContainer components = null;
		protected const int Distance = 6;
		
		protected bool _Cliquable = false;
		protected bool _Actif = true;
		protected Color _Colorbloque = System.Drawing.SystemColors.Control;
		protected bool _Select=false;
		protected string _TitreInfo = "";
		protected VTooltip vTooltip1;
		#endregion
		#region Constructeurs
		public VChoixBouton()
		{
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.Selectable, false);

			// Cet appel est requis par le Concepteur de composants.
			InitializeComponent();
			// Keeps the current size but changes the family; OnPaint and SizePanel derive their
			// fonts from this Font.
			this.Font = new Font("Arial Black", this.Font.SizeInPoints);
		} 
		#endregion

		#region	Méthodes
		/// <summary>
		/// Fills the whole control with _Colorbloque, then draws text in a rectangle inset by
		/// Distance on each side; a 388-pixel-wide control gives a 376-pixel text area starting at
		/// x=6.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			int y=12;
			Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
			using (SolidBrush fond = new SolidBrush(_Colorbloque))
				e.Graphics.FillRectangle(fond, rect);
			Font font = new Font(Font.FontFamily, Font.SizeInPoints * 1.5f); ;
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Near;
			format.Alignment = StringAlignment.Near;
			format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip;
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			rect.X += Distance;
			rect.Y += Distance;
			rect.Width -= Distance * 2;
			rect.Height -= Distance * 2;
			SolidBrush brush =null;
			// Text is white only when active, not hovered and not in design mode; otherwise it
			// uses the theme colour darkened by 50.
			if (_Actif == true && _Select == false && Params.DesignMode == false)  {
				brush=new SolidBrush(System.Drawing.Color.White);
			} else {
				brush = new SolidBrush(Drawsplus.HLS_Transform(Parametre.CurrentUser.Params.Theme.ParamsCouleurfond1, -50, 0));
			}
			e.Graphics.DrawString(_TitreInfo, font, brush, rect, format);
			SizeF rTitre=e.Graphics.MeasureString(_TitreInfo, font, this.Width - Distance * 2, format);
			y += (int)rTitre.Height;
			// Same condition as in SizePanel, so the measured height and the drawn lines agree.
			if (_InfoFormation!="" && _Actif==true)  {
				// The info rectangle starts below the measured title plus a Distance gap.
				rect.Y += (int)rTitre.Height + Distance;
				rect.Height -= (int)rTitre.Height + Distance;
				font.Dispose();
				font = new Font("Arial", Font.Size, FontStyle.Italic);
				format.LineAlignment = StringAlignment.Near;
				format.Alignment = StringAlignment.Near;
				format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip;
				format.Trimming = StringTrimming.None;
                format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
				e.Graphics.DrawString(_InfoFormation, font, brush, rect, format);
			}
			font.Dispose();
			brush.Dispose();
			format.Dispose();
		}

		private void VChoixBouton_EnabledChanged(object sender, EventArgs e) {
			ColorPaint(null);
		}

		public override void UpdateIU(UserConfort UserConfort)
		{
			ColorPaint(UserConfort);
		}

        /// <summary>
        /// Chooses the background colour from the hover state, Actif and the parent's colour, then
        /// repaints. In design mode it returns at once, leaving the default colour.
        /// </summary>
        protected virtual void ColorPaint(UserConfort UserConfort) {
            if (Params.DesignMode)
                return;

            if (_Select == true) {
                if (Parent != null) {
                    _Colorbloque = Parametre.CurrentUser.Params.Theme.ParamsCouleurfond1;
                    // When the parent already has the theme colour, darkening it by 15 keeps the
                    // hovered button visible against it.
                    if (Parent.BackColor.Equals(_Colorbloque))  {
                        _Colorbloque = Drawsplus.HLS_Transform(Parametre.CurrentUser.Params.Theme.ParamsCouleurfond1, -15, 0);
                    }
                }
            } else if (Actif == true) {
                _Colorbloque = Drawsplus.HLS_Transform(Parametre.CurrentUser.Params.Theme.ParamsCouleurfond1, -50, 0);

            } else {
                // An inactive button takes its parent's colour and blends in.
                if (Parent != null)
                    _Colorbloque = Parent.BackColor;
            }
			if (this.Parent != null)
				this.BackColor = this.Parent.BackColor;
			VUserControl.IUpDateIUControl(this, UserConfort);
			Invalidate();
		}

		private void VChoixBouton_MouseEnter(object sender, EventArgs e) {
			// Hovering highlights the button only if it is clickable.
			_Select = _Cliquable;
			ColorPaint(null);
		}

		private void VChoixBouton_MouseLeave(object sender, EventArgs e) {
			_Select = false;
			ColorPaint(null);
		}

		private void VChoixBouton_SizeChanged(object sender, EventArgs e) {
			SizePanel();
		}

		/// <summary>
		/// Height is 12 plus the title height, plus Distance and the info height when the info line
		/// is shown. With a 22-pixel title and a 14-pixel info line: 12+22+6+14=54. Any change to
		/// fonts or widths here must match OnPaint.
		/// </summary>
		protected internal virtual void SizePanel()
		{
			int y=12;
			Graphics g=this.CreateGraphics();
			try
			{
				Font font = new Font(Font.FontFamily, Font.SizeInPoints * 1.5f); ;
				StringFormat format = new StringFormat();
				format.LineAlignment = StringAlignment.Near;
				format.Alignment = StringAlignment.Near;
				format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip;
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				SizeF rTitre=g.MeasureString(_TitreInfo, font, this.Width - Distance * 2, format);
				y += (int)rTitre.Height;
                if (_InfoFormation != "" && _Actif == true) {
				    y += Distance;
				    font.Dispose();
				    font = new Font("Arial", this.Font.Size, FontStyle.Italic);
				    format.LineAlignment = StringAlignment.Near;
				    format.Alignment = StringAlignment.Near;
				    format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip;
				    format.Trimming = StringTrimming.None;
				    rTitre = g.MeasureString(_InfoFormation, font, this.Width - Distance * 2, format);
   				    y += (int)rTitre.Height;
				}
				font.Dispose();
				format.Dispose();
            }
            finally { 
                g.Dispose(); 
            }
			// Setting Height raises SizeChanged, which calls SizePanel again; this check lets that
			// second pass stop once the height is already right.
			if (this.Height != y)
				this.Height = y;
            this.Invalidate();
		}

		private void Tooltip() {
			StringBuilder s=new StringBuilder();
			// Ampersands are removed because the painted title treats them as hotkey prefixes, not
			// as text.
			s.Append(_TitreInfo.Replace("&", ""));
			if (_InfoFormation!="") {
				s.Append("\n");
				s.Append(_InfoFormation);
			}
			this.vTooltip1.SetToolTip(this, s.ToString());
		}
		/// <summary>
		/// Colours depend on the parent's BackColor, so a new parent needs a recolor.
		/// </summary>
		private void VChoixBouton_ParentChanged(object sender, EventArgs e) {
			ColorPaint(null);
		}
		#endregion

		#region IControlParamDefaut Membres
		#endregion 

		#region Dispose et code généré par le windows form designer
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composants
		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.vTooltip1 = new MelnoBex.VTooltip();
            this.components.Add(this.vTooltip1);
            this.SuspendLayout();
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            // 
            // VChoixBouton
            // 
            this.Size = new System.Drawing.Size(388, 55);
            this.vTooltip1.SetToolTip(this, "");
            this.MouseLeave += new System.EventHandler(VChoixBouton_MouseLeave);
            this.ParentChanged += new System.EventHandler(VChoixBouton_ParentChanged);
            this.EnabledChanged += new System.EventHandler(VChoixBouton_EnabledChanged);
            this.SizeChanged += new System.EventHandler(this.VChoixBouton_SizeChanged);
            this.MouseEnter += new System.EventHandler(VChoixBouton_MouseEnter);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
