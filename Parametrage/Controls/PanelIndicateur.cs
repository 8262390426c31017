/*
 * Draws a small coloured dot near the right edge of a user control to show where a setting is
 * stored. The dot's colour and tooltip depend on the ParamLocation passed to the constructor.
 * OnPaint reads the chosen brush and draws the dot each time the control repaints.
 */
using System.Windows.Forms;
using System.Drawing;
using MelnoBex.Templates;
using TemplateObjet.ParamsControl;
namespace Parametrage.Controls
{
    internal class PanelIndicateur : MelnoBex.VUserControl
    {
        /// <summary>
        /// Fill colour for the dot. When it is null, OnPaint draws nothing. It stays null after the
        /// parameterless constructor or for a location the switch does not list.
        /// </summary>
        public Brush BrushToUse = null;
        /// <summary>
        /// Width of the strip kept free at the right edge; the dot is drawn inside it.
        /// </summary>
        public const int PlaceForDrawing = 16;
        /// <summary>
        /// Diameter of the dot in pixels.
        /// </summary>
        private const int _Far = 8;
        private System.ComponentModel.IContainer components = null;
        public PanelIndicateur()
        {
            InitializeComponent();
        }
        public PanelIndicateur(ParamLocation TypeLocation, MelnoBex.VTooltip ToolTip)
        {
            InitializeComponent();
            // Each location gets its own colour. When a tooltip is supplied, the control also gets
            // a translated text saying who the setting applies to.
            switch (TypeLocation)
            {
                case ParamLocation.COMPANY:
                    BrushToUse = Brushes.Pink;
                    if (ToolTip != null)
                        ToolTip.SetToolTip(this, LoadResources.LoadPack.Translate("Ce paramétrage concerne tous les utilisateurs de tous les services de réplication"));
                    break;
                case ParamLocation.IniFile:
                    BrushToUse = Brushes.DarkSeaGreen;
                    if (ToolTip != null)
                        ToolTip.SetToolTip(this, LoadResources.LoadPack.Translate("Ce paramétrage concerne cette machine uniquement"));
                    break;
                case ParamLocation.User:
                    BrushToUse = Brushes.LightSteelBlue;
                    if (ToolTip != null)
                        ToolTip.SetToolTip(this, LoadResources.LoadPack.Translate("Ce paramétrage concerne ce profil d'utilisation uniquement"));
                    break;
                case ParamLocation.UserOption:
                    BrushToUse = Brushes.Thistle;
                    if (ToolTip != null)
                        ToolTip.SetToolTip(this, LoadResources.LoadPack.Translate("Ce paramétrage concerne ce profil d'utilisation sur ce service de réplication"));
                    break;
                case ParamLocation.DataBase:
                    BrushToUse = Brushes.NavajoWhite;
                    if (ToolTip != null)
                        ToolTip.SetToolTip(this, LoadResources.LoadPack.Translate("Ce paramétrage concerne tous les utilisateurs de votre service de réplication"));
                    break;

            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The brush is read once, so the null test and both drawing calls use the same value.
            Brush toUse = BrushToUse;
            if (toUse != null)
            {

                Size si = new Size(_Far, _Far);
                // With the designer size of 248 by 157, x = 248 - 16 + 7 = 239 and y = 78 - 8 =
                // 70. The dot then ends at the right edge, and its bottom touches the vertical
                // middle.
                Point pi = new Point(base.Width - PlaceForDrawing + (_Far - 1), (base.Height / 2) - si.Height);
                e.Graphics.FillEllipse(toUse, new Rectangle(pi, si));
                // The outline is drawn after the fill so the fill does not cover it.
                e.Graphics.DrawEllipse(SystemPens.ControlDark, new Rectangle(pi, si));
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PanelIndicateur";
            this.Size = new System.Drawing.Size(248, 157);
            this.ResumeLayout(false);
        }

    }
}
