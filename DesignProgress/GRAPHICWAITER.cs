/*
 * Draws a waiting animation with optional text, or an error message, over a parent control. The
 * owner's paint code calls Paint, which returns true when it has drawn. StartWait, StopWait and
 * DisplayError may be called from any thread. Off the constructing thread they are queued to the
 * parent with BeginInvoke. A timer steps through the frames of an animated image. The first tick
 * comes after 500 ms and turns the display on, so short waits show nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

namespace DesignProgress
{
    public class GraphicWaiter
    {
        private int _loadingImgMaxFrame = 0;
        private Image _loadingImg = null;
        private int _loadingImgFrame = 0;
        private System.Windows.Forms.Timer _animTimer = null;
        private bool _waiting = false;
        private string _Error = null;
        private Control _parentCtrl = null;
        private string _txt = "";
        private Color _backColor = Color.White;
        private bool _ShowProgress = true;
        /// <summary>
        /// Thread that built the object, taken as the UI thread. The object must be created on that
        /// thread.
        /// </summary>
        private readonly Thread _UIThread = null;
        /// <summary>
        /// Set on the first timer tick of a wait. Paint draws the waiting display only while it is
        /// true.
        /// </summary>
        private bool _Affiche = false;

        public bool Waiting { get { return _waiting; } }

        public string Text { get { return _txt; } set { _txt = value; } }
        public Color BackColor { get { return _backColor; } set { _backColor = value; } }

        public bool ShowProgress { get { return _ShowProgress; } set { _ShowProgress = value; } }

        public event EventHandler EvAffichageProgress = null;

        public GraphicWaiter(Control ControlParent)
        {
            _UIThread = Thread.CurrentThread;
            _parentCtrl = ControlParent;
        }
        public void StartWait()
        {
            // A new wait clears any error shown before.
            _Error = null;
            if (Thread.CurrentThread != _UIThread) _parentCtrl.BeginInvoke(new ThreadStart(_BeginWait));
            else _BeginWait();

        }


        public void StopWait()
        {
            if (Thread.CurrentThread != _UIThread) _parentCtrl.BeginInvoke(new ThreadStart(_StopWait));
            else _StopWait();
        }

        public void DisplayError(string ErrorTxt )
        {
            // An empty string removes the error message, and any other text replaces it.
            if (ErrorTxt == "") _Error = null;
            else _Error = ErrorTxt;

            if (Thread.CurrentThread != _UIThread) _parentCtrl.BeginInvoke(new ThreadStart(_parentCtrl.Invalidate));
            else _parentCtrl.Invalidate();
        }



        /// <summary>
        /// Paint the Waiting Image if needed...
        /// </summary>
        /// <returns>True if the painting is done. Else False.</returns>
        public bool Paint(Graphics g, Color BackColor)
        {
            // An error message takes priority over the waiting display.
            if (_Error != null)
            {
                g.Clear(BackColor);


                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.Character;

                g.DrawString(_Error, _parentCtrl.Font, Brushes.DarkGray, new RectangleF(0, 0, _parentCtrl.ClientRectangle.Width, _parentCtrl.ClientRectangle.Height), format);

                return true;
            }
            else
            {
                if (_waiting && _Affiche)
                {
                    string msg = _txt;
                    // The BackColor property only decides whether to clear. The clear itself uses
                    // the colour passed to Paint.
                    if (_backColor != Color.Transparent) g.Clear(BackColor);

                    Size parentSize = _parentCtrl.ClientRectangle.Size;
                    SizeF stringSize = new Size(0, 0);


                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.Character;

                    if (msg != "")
                    {
                        stringSize = g.MeasureString(msg, _parentCtrl.Font, _parentCtrl.ClientRectangle.Width, format);
                        // Adds a 4-pixel gap between the text and the animation.
                        if (_ShowProgress) stringSize.Height += 4;
                    }

                    PointF iconLocation = new PointF((parentSize.Width - _loadingImg.Width) / 2, (float)(parentSize.Height - _loadingImg.Height - stringSize.Height) / 2);

                    if (msg != "")
                    {
                        // The text area leaves out the image height so the text sits above the
                        // animation.
                        if (_ShowProgress) g.DrawString(msg, _parentCtrl.Font, Brushes.Black, new RectangleF(0, 0, _parentCtrl.ClientRectangle.Width, _parentCtrl.ClientRectangle.Height - _loadingImg.Height), format);
                        else g.DrawString(msg, _parentCtrl.Font, Brushes.Black, new RectangleF(0, 0, _parentCtrl.ClientRectangle.Width, _parentCtrl.ClientRectangle.Height), format);
                    }
                    if (_ShowProgress)
                    {
                        iconLocation.Y += stringSize.Height;
                        g.DrawImage(_loadingImg, iconLocation);
                    }

                    return true;
                }
                else
                    return false;
            }
        }

        private void _BeginWait()
        {
            // Repeated calls during a wait do nothing.
            if (_waiting) return;
            // The image and timer are created once and reused for every later wait.
            if (_loadingImg == null)
            {
                _loadingImg = LoadResources.LoadPack.Images("working");
                _loadingImgMaxFrame = _loadingImg.GetFrameCount(FrameDimension.Time);
                _loadingImgFrame = 0;
                _animTimer = new System.Windows.Forms.Timer();
                _animTimer.Interval = 500;
                _animTimer.Tick += new EventHandler(_animTimer_Tick);
            }
            else _animTimer.Interval = 500;
            _waiting = true;
            _animTimer.Start();
        }

        private void _StopWait()
        {
            if (!_waiting) return;
            _animTimer.Stop();
            _waiting = false;
            // Clears the visible flag so the next wait has the initial delay again. Invalidate
            // repaints the parent without the waiting display.
            _Affiche = false;
            _parentCtrl.Invalidate();

        }

        private void _animTimer_Tick(object sender, EventArgs e)
        {
            // The post-increment shows the current frame, then advances. The index wraps to 0
            // after the last frame.
            _loadingImg.SelectActiveFrame(FrameDimension.Time, _loadingImgFrame++);
            if (_loadingImgFrame >= _loadingImgMaxFrame) _loadingImgFrame = 0;
            
            // Raised once per wait, just before the display first becomes visible.
            if (!_Affiche && EvAffichageProgress != null) EvAffichageProgress(this, EventArgs.Empty);
            _Affiche = true;
            _parentCtrl.Invalidate();
            // After the first visible frame, the animation runs at 50 ms per frame.
            _animTimer.Interval = 50;
        }
    }
}
