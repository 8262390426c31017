/*
 * Shows a photo sequence held by a MetierSequencePhoto as a slideshow control that cross-fades
 * between control-sized bitmaps and slides a two-line caption bar in when the mouse enters.
 * Setting NoDiaporama or calling LoadCollection starts a background Traitment; its completion
 * callback adopts the loaded sequence only if no newer load has begun, then PositionCurrentPhoto
 * picks the current photo and RecomputeImgs rebuilds the scaled bitmaps that OnPaint draws. The
 * slide timer advances photos once a fade has finished, while the animation timer repaints as long
 * as the fade or menu counters are still running. Context menu items and drag and drop edit the
 * sequence, and each edit ends in AutoSauve, which saves in the background only when
 * AutoSauvegarde is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DesignProgress;
using DalvaFen.Constantes;
using DesignProgress;
using SqlPhotosCollection;
using System.ComponentModel;
using norroZo.Utilitaire;
using System.Threading;
using RepGestionBase;
using TemplateObjet;
using RepGestionBase;
using ObnoTor;
using LoadResources;
using LoadResources;
using Parametre;
using RepMetier;
using MelnoBex;
using LienSGBDM;


namespace SqlPhotosCollection
{
	/// <summary>
	/// Paint state is kept in fields shared by the paint, timer, mouse and drag handlers, all of
	/// which run on the UI thread except the Traitment procedures.
	/// </summary>
	public class Diaporama : UserControl
	{
		/// <summary>
		/// Last load percentage seen by vTimerAnim_Tick, so the control repaints only when the
		/// percentage actually changes.
		/// </summary>
		private int _OldP100;
		private int _PhotosSizeMax;
		/// <summary>
		/// UTC time the current load started; OnPaint leaves the image area blank for the first 200
		/// ms after it. DateTime.MinValue disables that wait.
		/// </summary>
		private DateTime _DebLecture;
		private bool _AutoSauvegarde;
		private RepPriorities _RepPriorities;
		private bool _OnePictureOnly;
		/// <summary>
		/// The sequence that is shown and edited. It is null while a numbered load is running, so
		/// Length is 0 and the edit handlers do nothing.
		/// </summary>
		protected MetierSequencePhoto _MetierSequencePhoto;
		/// <summary>
		/// The sequence the latest load was started on. LoadCollection's completion callback
		/// compares against it, so a load that has been superseded is ignored.
		/// </summary>
		protected MetierSequencePhoto _MetierSequencePhotoEncoursDeLecture;
		private DiaporamaModifiableState _Modifiable;
		private StdDiaporamaEvent DiaporamaBindedEvent;
		private StdDiaporamaEvent DiaporamaLoadedEvent;
		private EventHandler<EventArgsSequencePhoto> DiaporamaSqlSauveEvent;

		private long _NoDiaporama;
		private int _IndexPhoto;
		private bool _bPlay;
		private bool _bPause;
		private bool _bMouseDown;
		private bool _bDragOut;
		private MetierSequencePhoto.Photo _CurrentPhoto;
		/// <summary>
		/// Photo captured on a left mouse-down; timer_dragOut_Tick exports it if the button is
		/// still held.
		/// </summary>
		private MetierSequencePhoto.Photo _DragImg;
		/// <summary>
		/// Message drawn by PaintErrorProcess when there is no image to paint.
		/// </summary>
		private string _StrOut;
		/// <summary>
		/// While not empty, this replaces _StrImgTitle on the second line of the caption bar.
		/// </summary>
		private string _StrDragDropTitle;
		private string _StrImgTitle;
		private string _TitleDefaultNameDiaporama;

		/// <summary>
		/// Fade frame counter. It runs from 0 up to _key_anim_maxkeys (40) and grows by one per
		/// PaintImages call; values above the maximum mean the fade is over.
		/// </summary>
		private int _key_anim_transition;
		private int _key_anim_maxkeys;
		/// <summary>
		/// Menu slide counter. PaintMenu raises it by 2 per paint up to _key_menu_maxkeys;
		/// _showMenu chooses whether it slides in or out.
		/// </summary>
		private int _key_anim_menu;
		private bool _showMenu;

		/// <summary>
		/// Images faded from and to. They belong to photos or to the drag preview, whereas
		/// _cmpSrc_Img and _cmpDst_Img are control-sized copies owned and disposed here.
		/// </summary>
		private Image _Source_Img;
		private Image _Dest_Img;
		/// <summary>
		/// File image loaded during DragEnter for previewing. It is kept so the next DragEnter can
		/// dispose it.
		/// </summary>
		private Image _PreviewImg;
		private Bitmap _cmpSrc_Img;
		private Bitmap _cmpDst_Img;
		/// <summary>
		/// Colour matrix whose alpha entry Matrix33 is rewritten on each fade frame and applied
		/// through imgAttr.
		/// </summary>
		private ColorMatrix clrMatrix;
		private ImageAttributes imgAttr;

		private int _key_menu_maxkeys;

		/// <summary>
		/// Photo that was current when the context menu opened. The menu actions work on this
		/// snapshot.
		/// </summary>
		private MetierSequencePhoto.Photo _SavePhoto;

		/// <summary>
		/// Link target handed to the sequence through SetLien just before each save.
		/// </summary>
		private string _TableLien;
		private string _NomRefLien;
		private long _NoRefLien;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer;
		private VMenuItem vMI_DiapoLecture;
		private VMenuItem vMISep2;
		private VMenuItem vMISaveImg;
		private ToolTip toolTip1;
		private VTimer vTimerAnim;
		private VMenuItem vMISep1;
		private VMenuItem vMIDelPhoto;
		private VMenuItem vMIAddPhoto;
		private VMenuItem vMIClearDiapo;
		private VMenuItem vMILienDiapo;
        protected VContextMenu vContextMenuStripSPC;
        private VMenuItem vMiSep0;
        private VMenuItem vMIApres;
        private VMenuItem vMiAvant;
        private VMenuItem vZoom;
        private VMenuItem vRename;

		[Category("Comportement")]
		[Description("Taille maximum des photos permises avant insertion dans la base (photos plus grande redimensionnée). 0 = selon l'utilisateur.")]
		[Browsable(true)]
		public int PhotosSizeMax
		{
			// Reads from the sequence when one exists, otherwise from the field.
			get
			{
				if (_MetierSequencePhoto != null)
					return _MetierSequencePhoto.PhotosSizeMax;
				return _PhotosSizeMax;
			}
			set
			{
				if (_MetierSequencePhoto != null)
					_MetierSequencePhoto.PhotosSizeMax = value;
				_PhotosSizeMax = value;
			}
		}

		[Category("Comportement")]
		[Description("Sauvegarde automatiquement après chaque modification sur les photos")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool AutoSauvegarde
		{
			get
			{
				return _AutoSauvegarde;
			}
			set
			{
				_AutoSauvegarde = value;
			}
		}

		[Browsable(false)]
		public string TitleDiaporama
        {
			get
            {
				if (_MetierSequencePhoto != null)
					return _MetierSequencePhoto.GetSequencePhotoNom();
				return "";
            }
        }

		public string TitleDiaporamaByDefault
		{
			get
			{
				return _TitleDefaultNameDiaporama;
			}
			set
            {
				_TitleDefaultNameDiaporama = value;
            }
		}

		public RepPriorities RepPriorities
		{
			get
			{
				return _RepPriorities;
			}
			set
			{
				// The field is kept so that LienMetierSequencePhoto can reapply the value to every
				// sequence loaded later.
				_RepPriorities = value;
				if (_MetierSequencePhoto != null)
					_MetierSequencePhoto.SetRepPriorities(value);
			}
		}

		[Browsable(false)]
		public Image CurrentImage
		{
			get
			{
				if (_CurrentPhoto == null)
					return null;
				return _CurrentPhoto.Image;
			}
		}

		[Browsable(false)]
		public int Length
		{
			get
			{
				if (_MetierSequencePhoto != null)
					return _MetierSequencePhoto.CountPhoto();
				return 0;
			}
		}

		[Browsable(false)]
		public CMetier.SqlPCState ReadStatus
		{
			get
			{
				if (_MetierSequencePhoto != null)
					return _MetierSequencePhoto.ReadStatus;
				// Zero carries no flags, so callers testing for Lue treat a missing sequence as
				// not read.
				return 0;
			}
		}

		[Category("Comportement")]
		[Description("Indique si l'utilisateur final peut modifier ou non le diaporama")]
		[Browsable(true)]
		public DiaporamaModifiableState Modifiable
		{
			get
			{
				return _Modifiable;
			}
			set
			{
				_Modifiable = value;
				Invalidate();
			}
		}

		[Browsable(false)]
		public bool IsModifiable
		{
			get
			{
				// True for Always, or for OnlineSQLState when the current user's parameters allow
				// online slideshow edits; every other case gives false.
				if (_Modifiable == DiaporamaModifiableState.Always || (_Modifiable == DiaporamaModifiableState.OnlineSQLState && Parametre.CurrentUser.Params.Comportement.DiaporamaModificationEnLigne))
				{
					return true;
				}
				return false;
			}
		}

		[Category("Comportement")]
		[Description("Indique en ms le temps d'affichage d'une photo")]
		[Browsable(true)]
		public int SlideTime
		{
			get
			{
				// A value of 0 stands for the user's default slide time in seconds. For example,
				// with a default of 5 the interval 5000 reads back as 0, and writing 0 sets 5000.
				if (timer.Interval == Parametre.CurrentUser.Params.Comportement.DiaporamaDefaultSlideTime * 1000)
					return 0;
				return timer.Interval;
			}
			set
			{
				int interval = value;
				if (interval == 0)
					interval = (Parametre.CurrentUser.Params.Comportement.DiaporamaDefaultSlideTime * 1000);
				timer.Interval = interval;
			}
		}

		[Category("Comportement")]
		[Description("Indique que le diaporama ne doit accepter qu'une seule photo")]
		[Browsable(true)]
		[DefaultValue(false)]
		public bool OnePictureOnly
		{
			get
			{
				if (_MetierSequencePhoto != null)
					return _MetierSequencePhoto.OnePictureOnly;
				return _OnePictureOnly;
			}
			set
			{
				if (_MetierSequencePhoto != null)
					_MetierSequencePhoto.OnePictureOnly = value;
				_OnePictureOnly = value;
			}
		}

		[Category("Comportement")]
		[Description("Evènement se produisant lors de la sélection d'un nouveau diaporama par l'utilisateur pour l'objet visionné")]
		[Browsable(true)]
		public event StdDiaporamaEvent DiaporamaBinded
		{
			// Lock-free subscription: the loop builds the combined delegate from a snapshot and
			// stores it only if the field still holds that snapshot, retrying otherwise. The
			// remove accessor and the other two events follow the same pattern.
			add
			{
				StdDiaporamaEvent stdDiaporamaEvent;
				StdDiaporamaEvent stdDiaporamaEvent2 = DiaporamaBindedEvent;
				do
				{
					stdDiaporamaEvent = stdDiaporamaEvent2;
					StdDiaporamaEvent value2 = (StdDiaporamaEvent)Delegate.Combine(stdDiaporamaEvent, value);
					stdDiaporamaEvent2 = Interlocked.CompareExchange(ref DiaporamaBindedEvent, value2, stdDiaporamaEvent);
				}while (stdDiaporamaEvent2 != stdDiaporamaEvent);
			}
			remove
			{
				StdDiaporamaEvent stdDiaporamaEvent;
				StdDiaporamaEvent stdDiaporamaEvent2 = DiaporamaBindedEvent;
				do
				{
					stdDiaporamaEvent = stdDiaporamaEvent2;
					StdDiaporamaEvent value2 = (StdDiaporamaEvent)Delegate.Remove(stdDiaporamaEvent, value);
					stdDiaporamaEvent2 = Interlocked.CompareExchange(ref DiaporamaBindedEvent, value2, stdDiaporamaEvent);
				}while (stdDiaporamaEvent2 != stdDiaporamaEvent);
			}
		}

		[Category("Comportement")]
		[Description("Evènement se produisant lorsque le chargement du diaporama depuis la base est terminé")]
		[Browsable(true)]
		public event StdDiaporamaEvent DiaporamaLoaded
		{
			add
			{
				StdDiaporamaEvent stdDiaporamaEvent;
				StdDiaporamaEvent stdDiaporamaEvent2 = DiaporamaLoadedEvent;
				do
				{
					stdDiaporamaEvent = stdDiaporamaEvent2;
					StdDiaporamaEvent value2 = (StdDiaporamaEvent)Delegate.Combine(stdDiaporamaEvent, value);
					stdDiaporamaEvent2 = Interlocked.CompareExchange(ref DiaporamaLoadedEvent, value2, stdDiaporamaEvent);
				}while (stdDiaporamaEvent2 != stdDiaporamaEvent);
			}
			remove
			{
				StdDiaporamaEvent stdDiaporamaEvent;
				StdDiaporamaEvent stdDiaporamaEvent2 = DiaporamaLoadedEvent;
				do
				{
					stdDiaporamaEvent = stdDiaporamaEvent2;
					StdDiaporamaEvent value2 = (StdDiaporamaEvent)Delegate.Remove(stdDiaporamaEvent, value);
					stdDiaporamaEvent2 = Interlocked.CompareExchange(ref DiaporamaLoadedEvent, value2, stdDiaporamaEvent);
				}while (stdDiaporamaEvent2 != stdDiaporamaEvent);
			}
		}

		[Category("Comportement")]
		[Description("Evènement se produisant après la sauvegarde")]
		[Browsable(true)]
		public event EventHandler<EventArgsSequencePhoto> DiaporamaSqlSauve
		{
			add
			{
				EventHandler<EventArgsSequencePhoto> eventHandler;
				EventHandler<EventArgsSequencePhoto> eventHandler2 = DiaporamaSqlSauveEvent;
				do
				{
					eventHandler = eventHandler2;
					EventHandler<EventArgsSequencePhoto> value2 = (EventHandler<EventArgsSequencePhoto>)Delegate.Combine(eventHandler, value);
					eventHandler2 = Interlocked.CompareExchange(ref DiaporamaSqlSauveEvent, value2, eventHandler);
				}while (eventHandler2 != eventHandler);
			}
			remove
			{
				EventHandler<EventArgsSequencePhoto> eventHandler;
				EventHandler<EventArgsSequencePhoto> eventHandler2 = DiaporamaSqlSauveEvent;
				do
				{
					eventHandler = eventHandler2;
					EventHandler<EventArgsSequencePhoto> value2 = (EventHandler<EventArgsSequencePhoto>)Delegate.Remove(eventHandler, value);
					eventHandler2 = Interlocked.CompareExchange(ref DiaporamaSqlSauveEvent, value2, eventHandler);
				}while (eventHandler2 != eventHandler);
			}
		}

		[Browsable(false)]
		public int PhotoIndex
		{
			get
			{
				return _IndexPhoto;
			}
		}

		[Browsable(false)]
		[Category("Comportement")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Numéro de la collection de photos à afficher")]
		public long NoDiaporama
		{
			get
			{
				if (_MetierSequencePhoto == null)
					return _NoDiaporama;
				return _MetierSequencePhoto.GetSequencePhotoNoSequencePhoto();
			}
			set
			{
				// Skipped in design mode so the designer never loads from the database. Because
				// the load is asynchronous, the getter returns the stored number until the loaded
				// sequence is adopted.
				if (!Params.DesignMode)
				{
					_NoDiaporama = value;
					LoadCollection(value);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Progress of the sequence being read, 0 when there is none; it feeds the loading bar and
		/// vTimerAnim_Tick.
		/// </summary>
		private int _PercentageLoad
		{
			get
			{
				if (_MetierSequencePhotoEncoursDeLecture != null)
					return _MetierSequencePhotoEncoursDeLecture.PercentageLoad;
				return 0;
			}
		}

		/// <summary>
		/// Draws _StrOut centred over the whole client area. The default ControlText colour is
		/// swapped for ControlDark so the message appears muted.
		/// </summary>
		private void PaintErrorProcess(Graphics g)
		{
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;

			g.SmoothingMode = SmoothingMode.Default;
			g.CompositingQuality = CompositingQuality.HighQuality;
			Color c = ForeColor;
			if (ForeColor == SystemColors.ControlText)
				c = SystemColors.ControlDark;
			else
				c = ForeColor;
			Brush brush = new SolidBrush(c);
			g.DrawString(_StrOut, Font, brush, ClientRectangle, stringFormat);

		}

		/// <summary>
		/// The text is centred above the bottom 32 pixels, and a 12-pixel bar sits in the middle
		/// third of the width. For example, at width 176 the bar is 58 wide; at 50% the fill is
		/// (58-4)*50/100 = 27 pixels with alpha 50*255/100 = 127.
		/// </summary>
		private void PaintLoadingProcess(Graphics g)
		{
			Rectangle rect = new Rectangle(Width/3, (Height - 12)/2, Width/3, 12);
			Rectangle r = new Rectangle(0,0, Width, Height - 32);
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;
			Color c = ForeColor;
			if(ForeColor == SystemColors.ControlText)
				c = SystemColors.ControlDark;
			else
				c = ForeColor;
			Brush brush = new SolidBrush(c);

			g.SmoothingMode = SmoothingMode.Default;
			g.CompositingQuality = CompositingQuality.HighQuality;
			g.DrawString(LoadPack.Translate("Chargement en cours..."), Font, brush, r, stringFormat);

			g.DrawRectangle(new Pen(brush), rect);
			Rectangle inside = new Rectangle(rect.X + 2, rect.Y + 2, (rect.Width - 4) * _PercentageLoad / 100, rect.Height - 3);
			brush = new SolidBrush(Color.FromArgb(_PercentageLoad * 255/100, c));
			g.FillRectangle(brush, inside);
		}

		/// <summary>
		/// Rebuilds both scaled bitmaps at the current size, reusing one bitmap when source and
		/// destination are the same image. The old bitmaps are disposed only after the new ones
		/// exist, and the old destination only when it was not the shared source bitmap, so nothing
		/// is disposed twice.
		/// </summary>
		private void RecomputeImgs()
		{
			Bitmap oldSrc = _cmpSrc_Img;
			Bitmap oldDst = _cmpDst_Img;
			_cmpSrc_Img = GetScaledImg(_Source_Img, Width, Height);
			if (_Source_Img != _Dest_Img)
				_cmpDst_Img = GetScaledImg(_Dest_Img, Width, Height);
			else
				_cmpDst_Img = _cmpSrc_Img;
			if (oldSrc != null)
				oldSrc.Dispose();
			if (oldDst != null && oldDst != oldSrc)
				oldDst.Dispose();
		}

		/// <summary>
		/// Callers reach this only when _cmpDst_Img is not null. The fade path runs while frames
		/// remain and the two bitmaps differ; otherwise the destination is drawn opaque. The
		/// counter grows on both paths, so one opaque paint pushes it past the maximum and the
		/// animation timer stops repainting.
		/// </summary>
		private void PaintImages(Graphics g)
		{
			if (_key_anim_transition < _key_anim_maxkeys && _cmpDst_Img != _cmpSrc_Img)
			{
				if (_cmpSrc_Img != null)
				{
					// Opacity of the source goes from 1 down to 0 while the destination's goes
					// from 0 up to 1. For example, at frame 10 of 40 the source is drawn at 0.75
					// and the destination at 0.25.
					clrMatrix.Matrix33 = 1.0F - ((float)_key_anim_transition / _key_anim_maxkeys);
					imgAttr.SetColorMatrix(clrMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

					g.DrawImage(_cmpSrc_Img, ClientRectangle, 0, 0, _cmpSrc_Img.Width, _cmpSrc_Img.Height, GraphicsUnit.Pixel, imgAttr);
				}

				clrMatrix.Matrix33 = (float)_key_anim_transition / _key_anim_maxkeys;
				imgAttr.SetColorMatrix(clrMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

				g.DrawImage(_cmpDst_Img, ClientRectangle, 0, 0, _cmpDst_Img.Width, _cmpDst_Img.Height, GraphicsUnit.Pixel, imgAttr);
				_key_anim_transition++;
			}
			else
			{
				_key_anim_transition++;
				g.DrawImage(_cmpDst_Img, ClientRectangle);
			}
		}

		/// <summary>
		/// The bar is 32 pixels high. Its top is Height - 32*k/30 while showing, which slides it
		/// up, and Height - 32*(30-k)/30 while hiding. For example, with Height 206 and k 15 the
		/// top is at 190 in both directions.
		/// </summary>
		private void PaintMenu(Graphics g)
		{
			int nHauteurMenu = 32;
			int offsetMenu = 0;

			if (_key_anim_menu < _key_menu_maxkeys)
				_key_anim_menu += 2;

			if (_showMenu)
				offsetMenu = ClientRectangle.Height - (int)(nHauteurMenu * ((float)_key_anim_menu / _key_menu_maxkeys));
			else
				offsetMenu = ClientRectangle.Height - (int)(nHauteurMenu * ((float)(_key_menu_maxkeys - _key_anim_menu) / _key_menu_maxkeys));

			Brush brush = new SolidBrush(Color.FromArgb(150, 0, 0, 0));
			Brush textBrush = new SolidBrush(Color.FromArgb(150, 255, 255, 255));
			Font bold_font = new Font(Font, FontStyle.Bold);

			g.FillRectangle(brush, new Rectangle(0, offsetMenu, ClientRectangle.Width, nHauteurMenu));

			StringFormat format = new StringFormat();
			format.FormatFlags = StringFormatFlags.NoWrap;
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Far;
			Rectangle rectText = new Rectangle(8, offsetMenu, ClientRectangle.Width - 16, nHauteurMenu / 2);

			// First line: the sequence number in brackets followed by its name; the number is 0
			// for a sequence that has not been saved.
			string str = _MetierSequencePhoto != null ? _MetierSequencePhoto.GetSequencePhotoNom() : "";
			str = string.Format("({0}) {1}", NoDiaporama, str);

			g.DrawString(str, bold_font, textBrush, rectText, format);

			format.LineAlignment = StringAlignment.Near;
			rectText.Y += nHauteurMenu / 2;
			if (_StrDragDropTitle != "")
				str = _StrDragDropTitle;
			else
				str = _StrImgTitle;
			g.DrawString(str, Font, textBrush, rectText, format);
			brush.Dispose();
			textBrush.Dispose();
			bold_font.Dispose();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The image area is painted only once a sequence exists and 200 ms have passed since
			// the load began, so quick loads never flash the progress bar.
			if (_MetierSequencePhotoEncoursDeLecture != null && (DateTime.UtcNow - _DebLecture).TotalMilliseconds > 200.0d)
			{
				// A numbered sequence shows the progress bar until its status has the Lue flag.
				// During a load _MetierSequencePhoto is null, so ReadStatus is 0 and this branch
				// is taken.
				if (_MetierSequencePhotoEncoursDeLecture.GetSequencePhotoNoSequencePhoto() != 0)
				{
					if ((ReadStatus & CMetier.SqlPCState.Lue) > 0)
					{
						if (_cmpDst_Img != null)
							PaintImages(e.Graphics);
						else
							PaintErrorProcess(e.Graphics);
					}
					else
						PaintLoadingProcess(e.Graphics);
				}
				else if(Length == 0 && _cmpDst_Img == null)
					PaintErrorProcess(e.Graphics);
				else
				{
					if (_cmpDst_Img != null)
						PaintImages(e.Graphics);
					else
						PaintErrorProcess(e.Graphics);
				}
			}

			// The menu is also painted while it is sliding out, that is, while the counter is
			// still below its maximum.
			if (_showMenu || _key_anim_menu < _key_menu_maxkeys)
				PaintMenu(e.Graphics); //sert de partie animé;
			// One pixel is taken off the width and height so the right and bottom border lines
			// fall inside the client area.
			Rectangle rect = ClientRectangle;
			rect.Height--;
			rect.Width--;
			e.Graphics.DrawRectangle(new Pen(SystemBrushes.ControlDark), rect);
		}

        /// <summary>
        /// Returns null for a null image or a zero size; otherwise the caller owns the new bitmap.
        /// The image is fitted to the box with its aspect ratio kept and centred on a ControlDark
        /// background. For example, 4000x3000 into 176x206 gives ratio 1.333, width 176 and height
        /// 132, drawn at (0, 37).
        /// </summary>
        public static Bitmap GetScaledImg(Image Img, int width, int height)
        {
			if (Img == null || width == 0 || height == 0)
				return null;
			Bitmap cmpImg = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			Graphics gCmp = Graphics.FromImage(cmpImg);
			try
			{
				gCmp.FillRectangle(SystemBrushes.ControlDark, new Rectangle(0, 0, width, height));
				if (Img != null)
				{ //Calcul de coordonnées respectuant le ratio de l'image.
					float ratio = (float)Img.Width / Img.Height;
					int nW = width;
					int nH = (int)(nW / ratio);
					if (nH > height)
					{
						nH = height;
						nW = (int)(nH * ratio);
					}
					Rectangle rect = new Rectangle((width - nW) / 2, (height - nH) / 2, nW, nH);
					gCmp.DrawImage(Img, rect);
				}
			}
			finally
			{
				gCmp.Dispose();
			}
			return cmpImg;
		}

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Windows.Forms.MessageBox.Show(System.Windows.Forms.IWin32Window,System.String,System.String,System.Windows.Forms.MessageBoxButtons,System.Windows.Forms.MessageBoxIcon)")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void LoadCollection(long NoCollection)
		{
			// Display state is reset before either branch, so the previous photo is not shown
			// while the new sequence is loading.
			_StrOut = LoadPack.Translate("Aucune photo dans le diaporama !");
			_OldP100 = 0;
			_cmpDst_Img = null;
			_IndexPhoto = 0;
			_CurrentPhoto = null;
			// Number 0 gives an empty sequence straight away, with no wait before painting because
			// _DebLecture is set to MinValue.
			if (NoCollection == 0L)
			{
				_DebLecture = DateTime.MinValue;
				_CreateVideMetier();
            }
			else
			{
				// The shown sequence is cleared first, so edits and Length see no sequence until
				// the load completes.
				_MetierSequencePhoto = null;
				MetierSequencePhoto enCours = new MetierSequencePhoto(Parametre.CurrentUser.Params);
				_MetierSequencePhotoEncoursDeLecture = enCours;
				_DebLecture = DateTime.UtcNow;

				Traitment traitment = new Traitment();
				traitment.QuietTime = -1;
				traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
				{ enCours.Load(new ContexteFrontEnd(Source), NoCollection.ToString()); };
				traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
				{
					// A newer LoadCollection or ClonePhoto has replaced the sequence being read,
					// so this result is dropped.
					if (enCours != _MetierSequencePhotoEncoursDeLecture)
						return;
					if (Error == null)
					{
						_MetierSequencePhoto = _MetierSequencePhotoEncoursDeLecture;
						LienMetierSequencePhoto(_MetierSequencePhoto);
						if (_MetierSequencePhoto.CountPhoto() == 0)
							_StrOut = LoadPack.Translate("Aucune photo dans le diaporama !");
						LoadHaveBeenCompleted();
					}
					else
					{
						// On failure the error is kept in the message and an empty sequence takes
						// its place, so the control stays usable.
						_StrOut = LoadPack.StringFormat("Erreur dans le chargement du diaporama ({0}) !", Error);
						_CreateVideMetier();
					}
				};
				// The Traitment needs a form; the main window is used when this control is not
				// placed on a form.
				Form form = FindForm();
				if (form == null)
					form = WindowsManager.Manager.MainWindow;
				traitment.BeginExecute(form);
			}
		}

		/// <summary>
		/// One new empty sequence is used both as the shown sequence and as the one being read,
		/// which satisfies OnPaint's check for a sequence being read.
		/// </summary>
		private void _CreateVideMetier()
		{
			_MetierSequencePhotoEncoursDeLecture = new MetierSequencePhoto(Parametre.CurrentUser.Params);
			_MetierSequencePhoto = _MetierSequencePhotoEncoursDeLecture;
			LienMetierSequencePhoto(_MetierSequencePhoto);
			LoadHaveBeenCompleted();
		}

		/// <summary>
		/// Reapplies the control's settings to a new sequence. This includes the default name,
		/// which is set when the sequence has none.
		/// </summary>
		private void LienMetierSequencePhoto(MetierSequencePhoto MetierSequencePhoto)
		{
			if (MetierSequencePhoto != null)
			{
				MetierSequencePhoto.SetRepPriorities(_RepPriorities);
				MetierSequencePhoto.OnePictureOnly = _OnePictureOnly;
				if (string.IsNullOrEmpty(MetierSequencePhoto.GetSequencePhotoNom()))
					MetierSequencePhoto.SetSequencePhotoNom(_TitleDefaultNameDiaporama);
			}
		}

		/// <summary>
		/// DiaporamaLoaded is raised only for a numbered sequence, so empty sequences complete
		/// without raising it.
		/// </summary>
		private void LoadHaveBeenCompleted()
		{
			PositionCurrentPhoto();
			if (DiaporamaLoadedEvent != null && NoDiaporama != 0L)
				DiaporamaLoadedEvent(this);
        }

		/// <summary>
		/// Wraps from the last photo to 0. With no photos the index ends at 0.
		/// </summary>
		public void GoToNextPhoto()
		{
			_IndexPhoto++;
			if (_IndexPhoto >= Length)
				_IndexPhoto = 0;
			PositionCurrentPhoto();
		}

		/// <summary>
		/// Wraps from 0 to Length - 1. With no photos this gives -1, which PositionCurrentPhoto
		/// resets to 0.
		/// </summary>
		public void GoToPreviousPhoto()
		{
			_IndexPhoto--;
			if (_IndexPhoto < 0)
				_IndexPhoto = Length - 1;
			PositionCurrentPhoto();
		}

		/// <summary>
		/// An out-of-range index goes to 0; it is not clamped. For example, with 5 photos,
		/// GoToPhoto(7) shows the first photo.
		/// </summary>
		public void GoToPhoto(int Index)
		{
			_IndexPhoto = Index;
			if (_IndexPhoto < 0 || _IndexPhoto >= Length)
				_IndexPhoto = 0;
			PositionCurrentPhoto();
		}

		/// <summary>
		/// Opens a non-modal zoom window owned by this control's form.
		/// </summary>
		public void ZoomOn(Image Img)
		{
			PhotoZoomForm photoZoom = new PhotoZoomForm(Img);
			photoZoom.Owner = FindForm();
			photoZoom.Show();
		}

		/// <summary>
		/// Restarts the fade: the image of the photo that was current becomes the source, and the
		/// photo at _IndexPhoto becomes the destination.
		/// </summary>
		public void PositionCurrentPhoto()
        {
			_key_anim_transition = 0;
			if (_CurrentPhoto != null)
				_Source_Img = _CurrentPhoto.Image;
			else
				_Source_Img = null;
			// An out-of-range index resets to 0. With no photos this still fails the next test and
			// falls to the empty branch.
			if (_IndexPhoto >= Length || _IndexPhoto < 0)
			{
				_IndexPhoto = 0;
            }
			if (_IndexPhoto < Length)
			{
				if (_MetierSequencePhoto != null)
				{
					List<MetierSequencePhoto.Photo> Photos = _MetierSequencePhoto.GetPhotos();
					_CurrentPhoto = Photos[_IndexPhoto];
					_StrImgTitle = LoadPack.StringFormat("Image {0} sur {1}", _IndexPhoto + 1, Length);
					_Dest_Img = _CurrentPhoto.Image;
				}
			}
			else
			{
                // With no photos the caption invites a drop only when the slideshow can be edited.
                if (IsModifiable)
						_StrImgTitle = LoadPack.Translate("Déposez une photo ici pour l'ajouter au diaporama !");
					else
						_StrImgTitle = LoadPack.Translate("Ce diaporama ne contient pas d'image.");
					_CurrentPhoto = null;
					_Dest_Img = null;
			}
			RecomputeImgs();
		}

		/// <summary>
		/// This runs on a 1 ms interval. It repaints when the load percentage changes, and on every
		/// tick while either animation counter has not passed its maximum.
		/// </summary>
		private void vTimerAnim_Tick(object sender, EventArgs e)
		{
			if (_OldP100 != _PercentageLoad)
			{
				_OldP100 = _PercentageLoad;
				Invalidate();
			}
			if(_key_anim_menu <= _key_menu_maxkeys || _key_anim_transition <= _key_anim_maxkeys)
				Invalidate(true);
		}

		/// <summary>
		/// Both MouseEnter and MouseLeave restart the menu counter from 0; _showMenu sets the
		/// direction of the slide.
		/// </summary>
		private void Diaporama_MouseEnter(object sender, EventArgs e)
		{
			_showMenu = true;
			_key_anim_menu = 0;
		}

		private void Diaporama_MouseLeave(object sender, EventArgs e)
		{
			_showMenu = false;
			_key_anim_menu = 0;
		}

        private void Diaporama_DoubleClick(object sender, EventArgs e)
        {
			Image Img = null;
			if (_CurrentPhoto != null)
				Img = _CurrentPhoto.Image;
			if (Img != null)
				ZoomOn(Img);
        }

		/// <summary>
		/// The field setup needs the animation limits and imgAttr in place before
		/// InitializeComponent creates the timers, and before the first LoadCollection and
		/// PositionCurrentPhoto, which paint or rebuild images.
		/// </summary>
		public Diaporama()
		{
			_OldP100 = 0;
			_PhotosSizeMax = 0;
			_DebLecture = System.DateTime.MinValue;
			_AutoSauvegarde = true;
			_RepPriorities = RepPriorities.Local;
			_OnePictureOnly = false;
			_MetierSequencePhoto = null;
			_MetierSequencePhotoEncoursDeLecture = null;
			_Modifiable = DiaporamaModifiableState.Never;
			DiaporamaBindedEvent = null;
			DiaporamaLoadedEvent = null;
			DiaporamaSqlSauveEvent = null;

			_NoDiaporama = 0;
			_IndexPhoto = 0;
			_bPlay = true;
			_bPause = false;
			_bMouseDown = false;
			_bDragOut = false;
			_CurrentPhoto = null;
			_DragImg = null;
			_StrOut = "";
			_StrDragDropTitle = "";
			_StrImgTitle = "";
			_TitleDefaultNameDiaporama = LoadPack.Translate("Diaporama");

			_key_anim_transition = 0;
			_key_anim_maxkeys = 40;
			_key_anim_menu = 0;
			_showMenu = false;

			_Source_Img = null;
			_Dest_Img = null;
			_cmpSrc_Img = null;
			_cmpDst_Img = null;
			clrMatrix = null;
			imgAttr = new ImageAttributes();

			_key_menu_maxkeys = 30;

			_SavePhoto = null;

			_TableLien = "";
			_NomRefLien = "";
			_NoRefLien = 0;

			// Painting is fully custom and double-buffered, which keeps the fade frames from
			// flickering.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, false);

			// The counter starts past its maximum, so the bar is neither shown nor animated until
			// the mouse first enters.
			_key_anim_menu = _key_menu_maxkeys + 1;

			// Red, green, blue and the last diagonal entry stay at 1; only the alpha entry
			// Matrix33 changes per frame in PaintImages.
			clrMatrix = new ColorMatrix();
			clrMatrix.Matrix00 =
			clrMatrix.Matrix11 =
			clrMatrix.Matrix22 =
			clrMatrix.Matrix44 = 1.0f;

			// Cet appel est requis par le concepteur de fenêtres Windows.
			this.InitializeComponent();

			BorderStyle = BorderStyle.None;

			// Scaled bitmaps depend on the control size, so they are rebuilt on every resize.
			Resize += delegate(object sender, EventArgs e)
            {
				RecomputeImgs();
            };

			// Outside design mode the control starts on an empty sequence; PositionCurrentPhoto
			// then sets the caption either way.
			if (!Params.DesignMode)
				LoadCollection(0L);
			PositionCurrentPhoto();

			// Stops animation ticks once the control has been disposed.
			Disposed += delegate (object sender, EventArgs e)
			{
				vTimerAnim.Stop();
			};

		}

		private void Diaporama_MouseUp(object sender, MouseEventArgs e)
		{
			_bMouseDown = false;
		}

		/// <summary>
		/// A left press snapshots the current photo and starts a one-shot 250 ms timer. The press
		/// becomes a drag-out only if the button is still held when that timer fires.
		/// </summary>
		private void Diaporama_MouseDown(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) > 0)
			{
				_bMouseDown = true;
				_DragImg = null;
				if(_CurrentPhoto != null)
					_DragImg = _CurrentPhoto;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Tick += new System.EventHandler(timer_dragOut_Tick);
				timer.Interval = 250;
				timer.Start();
			}
		}

		/// <summary>
		/// The timer is stopped at once so it fires only one time. The photo is written as a JPEG
		/// named after its number in the temp folder and offered as a file drop.
		/// </summary>
		private void timer_dragOut_Tick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Timer timer = sender as System.Windows.Forms.Timer;
			timer.Stop();
			if (_bMouseDown)
			{
				if (_DragImg != null && _DragImg.Image != null)
				{
					// Set during the drag so the slide timer holds and this control's own
					// DragEnter and DragDrop do not add the photo back.
					_bDragOut = true;
					string filename = Path.GetTempPath() + string.Format("photo-{0}.jpg", _DragImg.No_Photo);
					using (Image retailImg = LoadPack.RetailImg(_DragImg.Image, 0))
						retailImg.Save(filename, ImageFormat.Jpeg);
					DragDropEffects effect = DragDropEffects.None;
					try
					{
						effect = DoDragDrop(new DataObject(DataFormats.FileDrop, new string[] { filename }), DragDropEffects.Move);
					}
					finally
					{
						// A drop target that accepted nothing leaves the temp file unused, so it
						// is deleted; _bDragOut is cleared even if DoDragDrop throws.
						if (effect == DragDropEffects.None)
						{
							File.Delete(filename);
						}
						_bDragOut = false;
					}
				}
			}
		}

		/// <summary>
		/// Advances only when playing, not paused, not dragging out, once the fade has finished,
		/// with at least one photo, and, for a numbered sequence, once it has been read.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			if (_bPlay && !_bPause && !_bDragOut && _key_anim_transition >= _key_anim_maxkeys && (((NoDiaporama != 0) && (ReadStatus & CMetier.SqlPCState.Lue) > 0) || NoDiaporama == 0L) && Length > 0)
			{
				GoToNextPhoto();
			}
		}

		/// <summary>
		/// Opening the menu pauses the slideshow, and the current photo is captured in _SavePhoto
		/// so every action works on the photo that was shown.
		/// </summary>
		private void vContextMenuStripSPC_Popup(object sender, EventArgs e)
		{
			_bPause = true;
			if (_CurrentPhoto != null)
			{
				if (_Source_Img != _CurrentPhoto.Image)
				{
					_Source_Img = _CurrentPhoto.Image;
					Refresh();
				}
			}
			_SavePhoto = _CurrentPhoto;
			long NoCollection = NoDiaporama;

			if (_bPlay)
				vMI_DiapoLecture.Text = LoadPack.Translate("&Arrêter le défilement");
			else
				vMI_DiapoLecture.Text = LoadPack.Translate("&Lecture du diaporama");

			if (OnePictureOnly)
				vMIAddPhoto.Text = LoadPack.Translate("&Remplacer la photo...");
			else
				vMIAddPhoto.Text = LoadPack.Translate("A&jouter une photo...");

			// Clear and rename need a saved sequence, that is, a positive number.
			if (NoCollection > 0L)
			{
				vMIClearDiapo.Enabled = true;
				vRename.Enabled = true;
			}
			else
			{
				vMIClearDiapo.Enabled = false;
				vRename.Enabled = false;
			}

			// Move items only make sense with two or more photos.
			if (Length > 1)
			{
				vMIApres.Visible = true;
				vMiAvant.Visible = true;
				vMiSep0.Visible = true;
			}
			else
			{
				vMIApres.Visible = false;
				vMiAvant.Visible = false;
				vMiSep0.Visible = false;
			}

			if (Length == 0)
				vMI_DiapoLecture.Enabled = false;
			else
				vMI_DiapoLecture.Enabled = true;

			if (_SavePhoto != null)
			{
				vMISaveImg.Enabled = true;
				vMIDelPhoto.Enabled = true;
				vZoom.Enabled = true;
			}
			else
			{
				vMISaveImg.Enabled = false;
				vMIDelPhoto.Enabled = false;
				vZoom.Enabled = false;
			}
			if (NoCollection == 0L)
			{
				vMILienDiapo.Enabled = false;
			}
			else
			{
				vMILienDiapo.Enabled = true;
			}

			// Editing items are hidden when the slideshow cannot be edited, whatever their enabled
			// state.
			if(IsModifiable)
            {
				vMILienDiapo.Visible = true;
				vMIDelPhoto.Visible = true;
				vMIAddPhoto.Visible = true;
				vMISep1.Visible = true;
				vMISep2.Visible = true;
				vMIClearDiapo.Visible = true;
				vMISaveImg.Visible = true;
			}
			else
			{
				vMILienDiapo.Visible = false;
				vMIDelPhoto.Visible = false;
				vMIAddPhoto.Visible = false;
				vMISep1.Visible = false;
				vMISep2.Visible = false;
				vMIClearDiapo.Visible = false;
				vMISaveImg.Visible = false;
			}
            
		}

		/// <summary>
		/// Closing the menu resumes the slideshow.
		/// </summary>
		private void vContextMenuStripSPC_Collapse(object sender, EventArgs e)
		{
			_bPause = false;
		}

		private void lectureDuDiaporamaToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_bPlay = !_bPlay;
		}

		/// <summary>
		/// Paused while the dialog is open; the finally block resumes even if writing the file
		/// throws.
		/// </summary>
		private void enregistrerLimageSousToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_bPause = true;
			try
			{
				if (_SavePhoto != null && _SavePhoto.Image != null)
				{
					SaveFileDialog saveFileDialog = new SaveFileDialog();
					saveFileDialog.AddExtension = true;
					saveFileDialog.RestoreDirectory = true;
					saveFileDialog.FileName = "photo-" + _SavePhoto.No_Photo.ToString() + ".jpg";
					saveFileDialog.CheckPathExists = true;
					saveFileDialog.DefaultExt = ".jpg";
					saveFileDialog.Filter = "Image JPEG|*.jpg";
					saveFileDialog.FilterIndex = 0;
					saveFileDialog.OverwritePrompt = true;
					saveFileDialog.Title = LoadPack.Translate("Enregistrer cette photo sous...");

					if (saveFileDialog.ShowDialog() == DialogResult.OK)
					{
						using (Image retailImg = LoadPack.RetailImg(_SavePhoto.Image, 0))
							retailImg.Save(saveFileDialog.FileName, ImageFormat.Jpeg);
					}
				}
			}
			finally
			{
				_bPause = false;
			}
		}

		/// <summary>
		/// Moves the snapshot photo one place later and raises the index with it, so the same photo
		/// stays current when the display is next repositioned, for example after the save
		/// completes.
		/// </summary>
		private void vMiAvant_Click(object sender, EventArgs e)
		{
			_bPause = true;
			if (_SavePhoto != null && _SavePhoto.Image != null)
			{
				if (_MetierSequencePhoto != null)
				{
					_MetierSequencePhoto.SetSequencePhotoPhotoPosition(_SavePhoto.MagicRef, 1, false);
					_IndexPhoto++;
					AutoSauve();
				}
			}
			_bPause = false;
		}

		/// <summary>
		/// Mirror of vMiAvant_Click: one place earlier, with the index lowered.
		/// </summary>
		private void vMIApres_Click(object sender, EventArgs e)
		{
			_bPause = true;
			if (_SavePhoto != null && _SavePhoto.Image != null)
			{
				if (_MetierSequencePhoto != null)
					_MetierSequencePhoto.SetSequencePhotoPhotoPosition(_SavePhoto.MagicRef, -1, false);
				_IndexPhoto--;
				AutoSauve();
			}
			_bPause = false;
		}

		private void vMIAddPhoto_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			if (OnePictureOnly)
				openFileDialog.Title = LoadPack.Translate("Remplacer l'image par...");
			else
				openFileDialog.Title = LoadPack.Translate("Ajouter une image au diaporama...");
			openFileDialog.RestoreDirectory = true;
			openFileDialog.Multiselect = true;
			openFileDialog.AddExtension = true;
			openFileDialog.CheckPathExists = true;
			openFileDialog.DefaultExt = ".jpg";
			openFileDialog.Filter = "Image JPEG|*.jpg|Image BitMaP|*.bmp|Image PNG|*.png|Image GIF|*.gif";
			openFileDialog.FilterIndex = 0;

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				string Filename = "";
				try
				{
					if (_MetierSequencePhoto != null)
					{
						// The slide timer stops while files are added. The index is set to the old
						// count, so the first new photo is shown; for example, with 3 photos,
						// adding 2 shows photo 4.
						timer.Enabled = false;
						_IndexPhoto = Length;
						foreach (string fileName in openFileDialog.FileNames)
						{
							Filename = fileName;
							_MetierSequencePhoto.AddPhoto(fileName);
						}
						// The new photo appears without a fade, and saving happens only after
						// every file has been added.
						ReStartAnime();
						timer.Enabled = true;
						AutoSauve();
					}
				}
				catch
				{
					// If any file fails, files added before it stay in the sequence but nothing is
					// saved. The message is set and the slideshow restarts.
					_StrDragDropTitle = LoadPack.StringFormat("Photo incompatible!", Path.GetFileName(Filename));
					ReStartAnime();
					timer.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Deletes the snapshot photo by its MagicRef after a Yes/No confirmation.
		/// </summary>
		private void vMIDelPhoto_Click(object sender, EventArgs e)
		{
			if (_SavePhoto != null)
			{
				if (MessageBox.Show(LoadPack.Translate("Souhaitez-vous réellement effacer cette photo du diaporama ?"), LoadPack.Translate("Attention!"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
				{
					if (_MetierSequencePhoto != null)
					{
						_MetierSequencePhoto.DeletePhoto(_SavePhoto.MagicRef);
						AutoSauve();
					}
				}
			}
		}

		private void vMIClearDiapo_Click(object sender, EventArgs e)
		{
			if (_MetierSequencePhoto == null)
				return;
			if (MessageBox.Show(LoadPack.Translate("Vous êtes sur le point d'effacer toutes les photos du diaporama. Etes-vous sûr de vouloir continuer ?"), LoadPack.Translate("Attention!"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				_MetierSequencePhoto.DeleteAllPhoto();
				AutoSauve();
			}
		}

		/// <summary>
		/// Asks for confirmation, then calls DeleleSequencePhoto on the sequence and saves.
		/// </summary>
		private void vMILienDiapo_Click(object sender, EventArgs e)
		{
			if (_MetierSequencePhoto == null)
				return;
			if (MessageBox.Show(LoadPack.Translate("Vous êtes sur le point d'effacer le lien avec l'enregistrement. Etes-vous sûr de vouloir continuer ?"), LoadPack.Translate("Attention!"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				_MetierSequencePhoto.DeleleSequencePhoto();
				AutoSauve();
			}
		}

		/// <summary>
		/// The dialog is non-modal; its result is applied when the parent is reactivated, only on
		/// OK and only if a sequence still exists.
		/// </summary>
		private void vRename_Click(object sender, EventArgs e)
		{
			if (_MetierSequencePhoto == null)
				return;
			SqlSequenceName pbox = new SqlSequenceName(_MetierSequencePhoto.GetSequencePhotoNom());
			pbox.ApresParentReactive += delegate(object sender2, EventArgs e2)
			{
				if (pbox.DialogResult == DialogResult.OK && _MetierSequencePhoto != null)
				{
					_MetierSequencePhoto.SetSequencePhotoNom(pbox.CollectionName);
					AutoSauve();
				}
			};
			pbox.ShowOwned(FindForm());
		}

		private void vZoom_Click(object sender, EventArgs e)
        { 
			_bPause = true;
			if (_SavePhoto != null && _SavePhoto.Image != null)
			{
				ZoomOn(_SavePhoto.Image);
			}
			_bPause = false;
		}

		/// <summary>
		/// Ends any drag over the control: resumes play, clears the drag caption and starts the
		/// menu sliding out.
		/// </summary>
		private void EndDragDrop()
		{
			_bPause = false;
			_StrDragDropTitle = "";
			_showMenu = false;
			_key_anim_menu = 0;
			// If a preview was shown instead of the current photo, source and destination are
			// swapped so the display fades back from the preview.
			if (_CurrentPhoto == null || _Dest_Img != _CurrentPhoto.Image)
			{
				Image tpmImg = _Source_Img;
				_Source_Img = _Dest_Img;
				_Dest_Img = tpmImg;
				RecomputeImgs();
				_key_anim_transition = 0;
			}
		}

		/// <summary>
		/// Repositions, then marks the fade as done so the photo appears at once.
		/// </summary>
		private void ReStartAnime()
		{
			PositionCurrentPhoto();
			_key_anim_transition = _key_anim_maxkeys;
			Invalidate();
			// Writes the current interval back; the getter's 0 maps to the default again, so the
			// value does not change.
			SlideTime = SlideTime;
		}

		/// <summary>
		/// The file image is disposed after RetailImg returns; the caller owns the returned image.
		/// </summary>
		private Image _LoadImageFromFile(string Filename)
		{
			using (Image Img = Image.FromFile(Filename))
			{
				return LoadPack.RetailImg(Img, 0);
			}
		}

		/// <summary>
		/// Loads only the first dropped file, and only when Copy is allowed. Any exception yields
		/// null, which DragEnter reports as an incompatible photo.
		/// </summary>
		private Image _GetImageFromDragDrop(DragEventArgs e, out string FilenameSent)
		{
			Image Img = null;
			FilenameSent = "";
			try
			{
				if ((e.AllowedEffect & DragDropEffects.Copy) > 0)
				{
					Array aFilenameSent = e.Data.GetData(DataFormats.FileDrop) as Array;
					if (aFilenameSent != null)
					{
						if (aFilenameSent.Length > 0 && aFilenameSent.GetValue(0) is string)
						{
							FilenameSent = ((string[])aFilenameSent)[0];
							Img = _LoadImageFromFile(FilenameSent);
						}
					}
				}
			}
			catch
			{
			}
			return Img;
		}

		/// <summary>
		/// Returns every string entry of the file drop list. An empty array is returned when Copy
		/// is not allowed, there is no list, its first entry is not a string, or reading fails.
		/// </summary>
		private string[] _GetNameFileDragDrop(DragEventArgs e)
		{
			Array aFilenameSent;
			try
			{
				if ((e.AllowedEffect & DragDropEffects.Copy) > 0)
				{
					aFilenameSent = e.Data.GetData(DataFormats.FileDrop) as Array;
					if (aFilenameSent != null)
					{
						if (aFilenameSent.Length > 0 && aFilenameSent.GetValue(0) is string)
						{
							List<string> FilenameSent = new List<string>();
							foreach (object Filename in aFilenameSent)
							{
								if (Filename is string)
									FilenameSent.Add((string)Filename);
							}
							return FilenameSent.ToArray();
						}
					}
				}
			}
			catch
			{
			}
			return new string[] { };
		}

		private void Diaporama_DragDrop(object sender, DragEventArgs e)
		{
			// EndDragDrop runs first so the preview fade reverses and the caption clears even when
			// the drop is refused.
			EndDragDrop();
			// A drop of this control's own drag-out, or onto a slideshow that cannot be edited,
			// changes nothing.
			if (!IsModifiable || _bDragOut)
				return;
			string Filename = "";
			try
			{
				if (_MetierSequencePhoto != null)
				{
					timer.Enabled = false;
					// Same ordering as vMIAddPhoto_Click: the index points at the first added
					// photo, and the save follows all additions.
					_IndexPhoto = Length;
					foreach (string fileName in _GetNameFileDragDrop(e))
					{
						Filename = fileName;
						_MetierSequencePhoto.AddPhoto(Filename);
					}
					ReStartAnime();
					timer.Enabled = true;
					AutoSauve();
				}
			}
			catch
			{
				_StrDragDropTitle = LoadPack.StringFormat("Photo incompatible!", Path.GetFileName(Filename));
				ReStartAnime();
				timer.Enabled = true;
			}
		}

		private void Diaporama_DragEnter(object sender, DragEventArgs e)
		{
			// The drop is refused by default; only a loadable image switches the effect to Copy.
			e.Effect = DragDropEffects.None;
			_bPause = true;
			_showMenu = true;
			_key_anim_menu = 0;
			if (_bDragOut)
			{
				_StrDragDropTitle = LoadPack.Translate("Déplacer cette image vers...");
				return;
			}
			if (!IsModifiable)
			{
				_StrDragDropTitle = LoadPack.Translate("Ce diaporama n'est pas modifiable!");
				return;
			}
			string Filename;
			// Only the first file is previewed, and its size is shown in the caption.
			Image Img = _GetImageFromDragDrop(e, out Filename);
			if (Img != null)
			{
				if (OnePictureOnly)
					_StrDragDropTitle = LoadPack.StringFormat("Remplace par {0} ({1} x {2})", Path.GetFileName(Filename), Img.Width, Img.Height);
				else
					_StrDragDropTitle = LoadPack.StringFormat("Ajoute {0} ({1} x {2})", Path.GetFileName(Filename), Img.Width, Img.Height);
				e.Effect = DragDropEffects.Copy;
				// Fades from the shown image to the preview. The previous preview is disposed
				// unless it has just become the source.
				_Source_Img = _Dest_Img;
				_Dest_Img = Img;
				RecomputeImgs();
				if (_PreviewImg != null && _PreviewImg != _Source_Img)
					_PreviewImg.Dispose();
				_PreviewImg = Img;
				_key_anim_transition = 0;
			}
			else
				_StrDragDropTitle = LoadPack.StringFormat("Photo incompatible!", Path.GetFileName(Filename));
		}

		private void Diaporama_DragLeave(object sender, EventArgs e)
		{
			EndDragDrop();
		}

		/// <summary>
		/// Every edit handler ends here, so edits stay in memory only while AutoSauvegarde is
		/// false.
		/// </summary>
		private void AutoSauve()
		{
			if (_AutoSauvegarde)
				SauveSequencePhoto();
		}

		/// <summary>
		/// Null, empty or the "%nil%" sentinel mean no slideshow. A number equal to the current one
		/// does not reload, and non-numeric text throws from Convert.ToInt64.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Convert.ToInt32(System.String,System.IFormatProvider)")]
		public void SetNoDiaporama(string NoDiaporama)
		{
			if (NoDiaporama != null && NoDiaporama != "" && NoDiaporama != "%nil%")
			{
				if (NoDiaporama != this.NoDiaporama.ToString())
				{
					this.NoDiaporama = Convert.ToInt64(NoDiaporama);
				}
			}
			else
				this.NoDiaporama = 0L;
		}

		/// <summary>
		/// Inverse of SetNoDiaporama: 0 gives the "%nil%" sentinel.
		/// </summary>
		public string GetNoDiaporama()
		{
			if (NoDiaporama == 0L)
			{
				return "%nil%";
            }
			else
			{
				return NoDiaporama.ToString();
			}
		}

		/// <summary>
		/// Empty text leaves the link unchanged; anything else goes through the string overload of
		/// SetLien.
		/// </summary>
		public void SetCritmodReference(string No_Reference)
		{
			if (No_Reference != "")
			{
				SetLien("critmod", "no_critmod", No_Reference);
			}
		}

		/// <summary>
		/// Only stored here; the sequence receives the link at the next save.
		/// </summary>
		public void SetLien(string Table, string NomRef, long NoRef)
		{
			_TableLien = Table;
			_NomRefLien = NomRef;
			_NoRefLien = NoRef;
		}

        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Convert.ToInt32(System.String,System.IFormatProvider)")]
        public void SetLien(string Table, string NomRef, string NoRef)
        {
			SetLien(Table, NomRef, Convert.ToInt64(NoRef));
        }

		/// <summary>
		/// A clone of the given sequence becomes both the shown sequence and the one being read,
		/// which also makes any running load's result be ignored. DiaporamaBinded is posted through
		/// BeginInvoke, so handlers run later on the UI thread.
		/// </summary>
		public void ClonePhoto(Traitment Source, MetierSequencePhoto MetierSequencePhoto)
		{
			_MetierSequencePhotoEncoursDeLecture = MetierSequencePhoto.Clone();
			_MetierSequencePhoto = _MetierSequencePhotoEncoursDeLecture;
			LienMetierSequencePhoto(_MetierSequencePhoto);
			LoadHaveBeenCompleted();
			BeginInvoke(new System.Threading.ThreadStart(delegate
			{
				if (DiaporamaBindedEvent != null)
					DiaporamaBindedEvent(this);
			}));
		}

		/// <summary>
		/// Does nothing when the other control has no sequence.
		/// </summary>
		public void ClonePhoto(Traitment Source, Diaporama Diaporama)
		{
			MetierSequencePhoto MSP = Diaporama._MetierSequencePhoto;
			if (MSP != null)
			{
				ClonePhoto(Source, MSP);
			}
		}

		private void SauveSequencePhoto()
		{
			// The local copy makes both callbacks act on the sequence that was saved, even if a
			// later load replaces the field.
			MetierSequencePhoto metier = _MetierSequencePhoto;
			metier.SetLien(_TableLien, _NomRefLien, _NoRefLien);
			Traitment traitment = new Traitment();
			traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
			{ metier.Sauvegarde(new ContexteFrontEnd(Source), true); };
			traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				// On success, subscribers get the sequence number as text, then the display is
				// repositioned to reflect the saved order.
				if (Error == null)
				{
					if (DiaporamaSqlSauveEvent != null)
					{
						DiaporamaSqlSauveEvent(this, new EventArgsSequencePhoto(metier.GetSequencePhotoNoSequencePhoto().ToString(), "", false));
					}
					if (DiaporamaBindedEvent != null)
						DiaporamaBindedEvent(this);
					PositionCurrentPhoto();
				}
				else if (Error is RepException)
				{
					RepException repEx = (RepException)Error;
					// For this raw error code the collection is reloaded from the database, which
					// replaces the unsaved edits, and the error is marked handled; other errors
					// are left to Traitment.
					if (repEx.RepError.BaseTypeRawError == "23505")
					{
						LoadCollection(NoDiaporama);
						MessageBox.Show(this, LoadPack.Translate("Une photo ne peut être affectée deux fois à la même séquence"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						ExceptionHandled = true;
					}
				}
			};
			Form form = FindForm();
			if (form == null)
				form = WindowsManager.Manager.MainWindow;
			traitment.BeginExecute(form);
		}

		/// <summary>
		/// Disposes the designer container, which holds the slide timer and the tooltip.
		/// </summary>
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
		/// The slide timer starts enabled at 2000 ms and the animation timer at 1 ms. The menu
		/// items appear in the order of their Index values, and AllowDrop enables the drag events
		/// handled above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.vContextMenuStripSPC = new MelnoBex.VContextMenu();
			this.vMI_DiapoLecture = new MelnoBex.VMenuItem();
			this.vMiSep0 = new MelnoBex.VMenuItem();
			this.vMiAvant = new MelnoBex.VMenuItem();
			this.vMIApres = new MelnoBex.VMenuItem();
			this.vMISep1 = new MelnoBex.VMenuItem();
			this.vMIAddPhoto = new MelnoBex.VMenuItem();
			this.vMIDelPhoto = new MelnoBex.VMenuItem();
			this.vMIClearDiapo = new MelnoBex.VMenuItem();
			this.vMILienDiapo = new MelnoBex.VMenuItem();
			this.vMISep2 = new MelnoBex.VMenuItem();
			this.vMISaveImg = new MelnoBex.VMenuItem();
			this.vTimerAnim = new MelnoBex.VTimer();
			this.vZoom = new MelnoBex.VMenuItem();
			this.vRename = new MelnoBex.VMenuItem();
			this.SuspendLayout();
			// 
			// timer
			// 
			this.timer.Enabled = true;
			this.timer.Interval = 2000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// vContextMenuStripSPC
			// 
			this.vContextMenuStripSPC.ColorBar = System.Drawing.SystemColors.Highlight;
			this.vContextMenuStripSPC.IconMenu = null;
			this.vContextMenuStripSPC.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
            this.vMI_DiapoLecture,
            this.vZoom,
            this.vMiSep0,
            this.vMiAvant,
            this.vMIApres,
            this.vMISep1,
            this.vMIAddPhoto,
            this.vMIDelPhoto,
            this.vMIClearDiapo,
            this.vMILienDiapo,
            this.vRename,
            this.vMISep2,
            this.vMISaveImg});
			this.vContextMenuStripSPC.Popup += new System.EventHandler(this.vContextMenuStripSPC_Popup);
			this.vContextMenuStripSPC.Collapse += new System.EventHandler(this.vContextMenuStripSPC_Collapse);
			// 
			// vMI_DiapoLecture
			// 
			this.vMI_DiapoLecture.Image = null;
			this.vMI_DiapoLecture.ImageFromIconPack = null;
			this.vMI_DiapoLecture.Index = 0;
			this.vMI_DiapoLecture.OwnerDraw = true;
			this.vMI_DiapoLecture.Text = "Lecture du diaporama";
			this.vMI_DiapoLecture.Click += new System.EventHandler(this.lectureDuDiaporamaToolStripMenuItem_Click);
			// 
			// vMiSep0
			// 
			this.vMiSep0.Image = null;
			this.vMiSep0.ImageFromIconPack = null;
			this.vMiSep0.Index = 2;
			this.vMiSep0.OwnerDraw = true;
			this.vMiSep0.Text = "-";
			// 
			// vMiAvant
			// 
			this.vMiAvant.Image = null;
			this.vMiAvant.ImageFromIconPack = null;
			this.vMiAvant.Index = 3;
			this.vMiAvant.OwnerDraw = true;
			this.vMiAvant.Text = "Éloigner la photo du début de la séquence";
			this.vMiAvant.Click += new System.EventHandler(this.vMiAvant_Click);
			// 
			// vMIApres
			// 
			this.vMIApres.Image = null;
			this.vMIApres.ImageFromIconPack = null;
			this.vMIApres.Index = 4;
			this.vMIApres.OwnerDraw = true;
			this.vMIApres.Text = "Raprocher la photo du début de la séquence";
			this.vMIApres.Click += new System.EventHandler(this.vMIApres_Click);
			// 
			// vMISep1
			// 
			this.vMISep1.Image = null;
			this.vMISep1.ImageFromIconPack = null;
			this.vMISep1.Index = 5;
			this.vMISep1.OwnerDraw = true;
			this.vMISep1.Text = "-";
			// 
			// vMIAddPhoto
			// 
			this.vMIAddPhoto.Image = null;
			this.vMIAddPhoto.ImageFromIconPack = null;
			this.vMIAddPhoto.Index = 6;
			this.vMIAddPhoto.OwnerDraw = true;
			this.vMIAddPhoto.Text = "Ajouter une photo...";
			this.vMIAddPhoto.Click += new System.EventHandler(this.vMIAddPhoto_Click);
			// 
			// vMIDelPhoto
			// 
			this.vMIDelPhoto.Image = null;
			this.vMIDelPhoto.ImageFromIconPack = null;
			this.vMIDelPhoto.Index = 7;
			this.vMIDelPhoto.OwnerDraw = true;
			this.vMIDelPhoto.Text = "Supprimer la photo du diaporama";
			this.vMIDelPhoto.Click += new System.EventHandler(this.vMIDelPhoto_Click);
			// 
			// vMIClearDiapo
			// 
			this.vMIClearDiapo.Image = null;
			this.vMIClearDiapo.ImageFromIconPack = null;
			this.vMIClearDiapo.Index = 8;
			this.vMIClearDiapo.OwnerDraw = true;
			this.vMIClearDiapo.Text = "Supprimer toutes les photos du diaporama";
			this.vMIClearDiapo.Click += new System.EventHandler(this.vMIClearDiapo_Click);
			// 
			// vMILienDiapo
			// 
			this.vMILienDiapo.Image = null;
			this.vMILienDiapo.ImageFromIconPack = null;
			this.vMILienDiapo.Index = 9;
			this.vMILienDiapo.OwnerDraw = true;
			this.vMILienDiapo.Text = "Plus de diaporama pour cet enregistrement";
			this.vMILienDiapo.Click += new System.EventHandler(this.vMILienDiapo_Click);
			// 
			// vMISep2
			// 
			this.vMISep2.Image = null;
			this.vMISep2.ImageFromIconPack = null;
			this.vMISep2.Index = 11;
			this.vMISep2.OwnerDraw = true;
			this.vMISep2.Text = "-";
			// 
			// vMISaveImg
			// 
			this.vMISaveImg.Image = null;
			this.vMISaveImg.ImageFromIconPack = null;
			this.vMISaveImg.Index = 12;
			this.vMISaveImg.OwnerDraw = true;
			this.vMISaveImg.Text = "&Enregistrer l\'image sous...";
			this.vMISaveImg.Click += new System.EventHandler(this.enregistrerLimageSousToolStripMenuItem_Click);
			// 
			// vTimerAnim
			// 
			this.vTimerAnim.Enabled = true;
			this.vTimerAnim.Interval = 1;
			this.vTimerAnim.Tick += new System.EventHandler(this.vTimerAnim_Tick);
			// 
			// vZoom
			// 
			this.vZoom.Image = null;
			this.vZoom.ImageFromIconPack = null;
			this.vZoom.Index = 1;
			this.vZoom.OwnerDraw = true;
			this.vZoom.Text = "Zoom";
			this.vZoom.Click += new System.EventHandler(this.vZoom_Click);
			// 
			// vRename
			// 
			this.vRename.Image = null;
			this.vRename.ImageFromIconPack = null;
			this.vRename.Index = 10;
			this.vRename.OwnerDraw = true;
			this.vRename.Text = "Renomer la séquence";
			this.vRename.Click += new System.EventHandler(this.vRename_Click);
			// 
			// Diaporama
			// 
			this.AllowDrop = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ContextMenu = this.vContextMenuStripSPC;
			this.Name = "Diaporama";
			this.Size = new System.Drawing.Size(176, 206);
			this.DoubleClick += new System.EventHandler(this.Diaporama_DoubleClick);
			this.MouseLeave += new System.EventHandler(this.Diaporama_MouseLeave);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Diaporama_DragDrop);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Diaporama_MouseDown);
			this.DragLeave += new System.EventHandler(this.Diaporama_DragLeave);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Diaporama_MouseUp);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Diaporama_DragEnter);
			this.MouseEnter += new System.EventHandler(this.Diaporama_MouseEnter);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
