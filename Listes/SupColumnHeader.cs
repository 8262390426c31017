/*
 * Draws a super-header that sits above a group of BColumnHeader columns in a BListView, lets the
 * user widen or narrow the whole group, and lets the user drag the group to a new position.
 * Painting happens off screen in CalBuffPaint, which draws the background, the image and the text
 * into _BufferControl, which OnPaint then copies. The right-docked splitter resizes the group:
 * pressing it caches each column's share of the width in _Taille_Relative, and moving it hands out
 * the new width by those shares. Dragging the header body captures a bitmap of the header and its
 * columns and stores it in _Mask and _PostXPrimaire on every sibling header, so each sibling's
 * _RePaint draws it under the cursor. The drop handler then rewrites the columns' PosIndex values,
 * and the list is re-sorted and resized.
 */
namespace Listes {
using utilitaires;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using MelnoBex;
		[System.ComponentModel.DesignTimeVisible(false)]
		internal class SupColumnHeader : System.Windows.Forms.Control
		{
			/// <summary>
			/// The header expects to sit two levels deep: Parent is the header panel and
			/// Parent.Parent is the BListView, so the cast fails for any other hosting.
			/// </summary>
			private BListView List
			{
				get
				{
					return ((BListView) Parent.Parent);
				}
			}
			/// <summary>
			/// Smallest width in pixels allowed for each visible column of the group while
			/// resizing; the group's floor is this value times the number of visible columns.
			/// </summary>
			const int MinTaille = 15;
			/// <summary>
			/// Docked on the right edge, this splitter acts as the resize handle; its mouse events
			/// drive the proportional resize below.
			/// </summary>
			internal BSplitter bSplitter1;
			/// <summary>
			/// When true, the drag image covers only this header's own height; when false, it also
			/// takes in the column-header band beneath it.
			/// </summary>
			public bool Unique
			{
				get
				{
					return _Unique;
				}
				set
				{
					_Unique = value;
				}
			}
			private bool _Unique = false;
			public List<BColumnHeader> BColumnHeaders
			{
				get
				{
					return _BColumnHeaders;
				}
				set
				{
					_BColumnHeaders = value;
					// Clearing the cached ratios forces bSplitter1_MouseDown to recompute them
					// from the new columns the next time the splitter is pressed.
					_Taille_Relative.Clear();
				}
			}
			/// <summary>
			/// Permet de gerer la position de la colonne 
			/// </summary>
			public Rectangle MargeColumn
			{
				get
				{
					return _MargeColumn;
				}
				set
				{
					_MargeColumn = value;
				}
			}
			/// <summary>
			/// Si info, en plus du control, il y a un tooltip
			/// </summary>
			public string InfoToolTip
			{
				get
				{
					return _InfoToolTip;
				}
				set
				{
					_InfoToolTip = value;
				}
			}
			/// <summary>
			/// A second tooltip line, appended after InfoToolTip when the tooltip text is built
			/// during painting.
			/// </summary>
			public string IInfoToolTip
			{
				get
				{
					return _IInfoToolTip;
				}
				set
				{
					_IInfoToolTip = value;
				}
			}
			/// <summary>
			/// Permet de savoir si on va controler le click
			/// </summary>
			[System.ComponentModel.Category("Comportement"), System.ComponentModel.Description("Retourne ou définit si le control est this._Cliquable"), System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue( true)] 
			public bool Cliquable
			{
				get
				{
					return _Cliquable;
				}
				set
				{
					_Cliquable = value;
				}
			}
			/// <summary>
			/// Permet de savoir si le texte doit accepter le fait de retourner à la ligne si nécessaire
			/// </summary>
			[System.ComponentModel.DefaultValue( false), System.ComponentModel.Category("Apparence"), System.ComponentModel.Browsable(true), System.ComponentModel.Description("Retourne ou définit si le texte retourne à la ligne si la largeur est trop petite")] 
			public bool ReturnLigne
			{
				get
				{
					return _ReturnLigne;
				}
				set
				{
					_ReturnLigne = value;
				}
			}
			/// <summary>
			/// Last X reported by SupColumnHeader_MouseMove; a drag starts only when this is
			/// non-zero and differs from the current X, so the mouse must move between two events
			/// while the left button is held.
			/// </summary>
			private int _OldX = 0;
			/// <summary>
			/// Gere la modification de place en live
			/// </summary>
			internal int _PostXPrimaire = 0;
			/// <summary>
			/// Permet d'avoir un masque de la box que l'on déplace
			/// </summary>
			internal Bitmap _Mask = null;
			/// <summary>
			/// Off-screen image of the whole header, rebuilt on each paint and then copied to the
			/// screen.
			/// </summary>
			internal Bitmap _BufferControl = null;
			/// <summary>
			/// Permet d'avoir l'index de l'image de header, obsolete
			/// </summary>
			[System.ComponentModel.DefaultValue( -1), System.ComponentModel.Browsable(true), System.ComponentModel.Description("Retourne ou définit l'index de l'image affiché"), System.ComponentModel.Category("Apparence")] 
			public int ImageIndex
			{
				get{return _ImageIndex;}
				set{_ImageIndex = value;}
			}
			private int _ImageIndex = -1;
			[System.ComponentModel.Category("Apparence"), System.ComponentModel.Description("Image en direct"),System.ComponentModel.Browsable(true),System.ComponentModel.DefaultValue(null)]
			public Image Image
			{
				get{return _Image;}
				set{_Image=value;}
			}
			private Image _Image=null;
			/// <summary>
			/// True from a splitter press until its release or mouse-leave; splitter moves resize
			/// the group only while it is set.
			/// </summary>
			private bool _VSplitMove = false;
			private bool _BMouseEnter = false;
			private bool _BMousePress = false;
			/// <summary>
			/// Si ce header à était supprimer ,
			/// donc vide de tous control
			/// mais encore affichable
			/// </summary>
			internal bool _BoisMort = false;
			/// <summary>
			/// Marge de la column
			/// </summary>
			private Rectangle _MargeColumn = new Rectangle();
			/// <summary>
			/// Permet de rajouter des infos au header si ce n'est pas assez complet
			/// </summary>
			private string _InfoToolTip = "";
			/// <summary>
			/// Permet de rajouter un autre tooltip qui dépend directement du developpeur
			/// </summary>
			private string _IInfoToolTip = "";
			/// <summary>
			/// Last non-zero width, updated by SupColumnHeader_SizeChanged, so a collapse to zero
			/// width does not lose the previous size.
			/// </summary>
			internal int _SauvWidth = 40;

			#region Propriété
			/// <summary>
			/// Permet de desactiver toutes les gestions graphique,
			///ce n'est utileson que si sa position est à l'extrème gauche
			/// </summary>
			[System.ComponentModel.Description("Désactive toutes les gestions graphiques"),System.ComponentModel.Browsable(true), System.ComponentModel.Category("Apparence"), System.ComponentModel.DefaultValue(false)]
			public bool BoisMort
			{
				get
				{
					return _BoisMort;
				}
				// Turning BoisMort on hides the resize handle and raises the header above its
				// siblings; turning it off shows the handle again.
				set
				{
					_BoisMort = value;
					if (_BoisMort)
					{
						bSplitter1.Visible = false;
						BringToFront();
					}
					else
						bSplitter1.Visible = true;
				}
		}

		[System.ComponentModel.Browsable(true), System.ComponentModel.Category("Comportement"), System.ComponentModel.Description("Position de la colonne")]
		public int Index
		{
			get
			{
				// Position of this header in the list's _SupColumns; it is -1 if the header is not
				// in that list.
				return ((BListView)Parent.Parent)._SupColumns.IndexOf(this);
			}
			set
			{
			}
		}
		/// <summary>
		/// Permet de gerer l'alignement du texte
		/// </summary>
		[System.ComponentModel.DefaultValue(ContentAlignment.MiddleLeft), System.ComponentModel.Browsable(true), System.ComponentModel.Description("Retourne ou définit l'alignement du texte dans le contrôle"), System.ComponentModel.Category("Apparence")]
		public ContentAlignment TextAlign
		{
			get
			{
				return _TextAlign;
			}
			set
			{
				_TextAlign = value;
			}
		}
		/// <summary>
		/// Permet de gerer l'alignement de l'image
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.Description("Retourne ou définit l'alignement de l'image"), System.ComponentModel.DefaultValue(ContentAlignment.MiddleLeft), System.ComponentModel.Category("Apparence")]
		public ContentAlignment ImageAlign
		{
			get
			{
				return _ImageAlign;
			}
			set
			{
				_ImageAlign = value;
			}
		}
		string _IconPackImg;
		/// <summary>
		/// Fait une utilisation de l'iconepack pour appeler une image de l'icone pack
		/// </summary>
		[System.ComponentModel.DefaultValue(""), System.ComponentModel.Browsable(true), System.ComponentModel.Category("Apparence"), System.ComponentModel.Description("Retourne ou définit le nom de l'image dans l'iconepack")]
		public string IconPackImg
		{
			get
			{
				return _IconPackImg;
			}
			// A null or blank name leaves _Image untouched. In design mode the image is cleared
			// and a repaint is requested, so CalBuffPaint looks the name up on each paint; at run
			// time the pack image is loaded once into _Image.
			set
			{
				_IconPackImg = value;
				if (_IconPackImg != null)
				{
					if (_IconPackImg.Trim() != "")
					{
						if (Parametre.Params.DesignMode)
						{
							_Image = null;
							this.Invalidate(this.ClientRectangle, true);
						}
						else
						{
							_Image = LoadResources.LoadPack.Images(_IconPackImg);
						}
					}
				}
			}
		}
		#endregion
			#region Gestion graphique
		ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;
		ContentAlignment _ImageAlign = ContentAlignment.MiddleLeft;
		bool _Cliquable = false;
		/// <summary>
		/// autorise le retour à la ligne automatique
		/// </summary>
		bool _ReturnLigne = false;
		List<BColumnHeader> _BColumnHeaders  = new List<BColumnHeader>();
		/// <summary>
		/// UserPaint with double buffering is set because every pixel comes from CalBuffPaint, and
		/// ResizeRedraw is turned off.
		/// </summary>
		public SupColumnHeader()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// InitializeComponent creates the splitter but does not add it to Controls, so it is
			// added here.
			this.Controls.Add(this.bSplitter1);
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.DoubleBuffer | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, false);
			// _BoisMort is still false at this point, so a new header starts with its splitter
			// visible.
			if (_BoisMort)
			{
				bSplitter1.Visible = false;
				BringToFront();
			}
			else
				bSplitter1.Visible = true;
		}
		private void InitializeComponent()
		{
			this.bSplitter1 = new BSplitter();
			this.SuspendLayout();
			// 
			// bSplitter1
			// 
			this.bSplitter1.BackColor = System.Drawing.Color.Transparent;
			this.bSplitter1.Dock = System.Windows.Forms.DockStyle.Right;
			this.bSplitter1.Location = new System.Drawing.Point(17, 17);
			this.bSplitter1.Name = "bSplitter1";
			this.bSplitter1.Size = new System.Drawing.Size(5, 10);
			this.bSplitter1.StatusBarHelp = "";
			this.bSplitter1.TabIndex = 0;
			this.bSplitter1.TabStop = false;
			this.bSplitter1.MouseLeave += new System.EventHandler(this.bSplitter1_MouseLeave);
			this.bSplitter1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseMove);
			this.bSplitter1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseDown);
			this.bSplitter1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseUp);
			// 
			// SupColumnHeader
			// 
			this.AllowDrop = true;
			this.TabStop = false;
			this.MouseLeave += new System.EventHandler(this.SupColumnHeader_MouseLeave);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.SupColumnHeader_DragOver);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SupColumnHeader_MouseMove);
			this.Click += new System.EventHandler(this.SupColumnHeader_Click);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.SupColumnHeader_DragDrop);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SupColumnHeader_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SupColumnHeader_MouseUp);
			this.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.SupColumnHeader_GiveFeedback);
			this.SizeChanged += new System.EventHandler(this.SupColumnHeader_SizeChanged);
			this.MouseEnter += new System.EventHandler(this.SupColumnHeader_MouseEnter);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Taille relative de chaque colonne du groupe
		/// </summary>
		List<decimal> _Taille_Relative = new List<decimal>();
		/// <summary>
		/// Floor width for the group: MinTaille times the number of visible columns, computed when
		/// the splitter is pressed.
		/// </summary>
		int _MimalWidth = 0;
	   /// <summary>
	   /// Informations sur la taille du sur-entête
	   /// </summary>
		internal BListView._SupEnteteInfo SupEnteteInfo = null;
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Nothing is painted while the list is not in immediate mode, nor once the header is out
			// of its list (a paint that comes as the list is disposed).
			if (Parent == null || Parent.Parent == null || !List._ImediateModification)
				return;
			CalBuffPaint();
			// The buffer stays null when the width has never been greater than zero, and then
			// nothing is drawn.
			if (_BufferControl != null)
				pe.Graphics.DrawImage(_BufferControl, 0,0);
		}
		/// <summary>
		/// Builds a new 32-bit ARGB bitmap the size of DisplayRectangle and draws into it, in
		/// order: the background for the current style, the metro separator, the image and text,
		/// and last the drag overlay. When the width is zero, nothing happens and the previous
		/// buffer is kept.
		/// </summary>
		internal void CalBuffPaint()
		{
			if (this.DisplayRectangle.Width > 0)
			{
				if (_BufferControl != null)
					_BufferControl.Dispose();
				_BufferControl = new Bitmap(DisplayRectangle.Width, DisplayRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				Graphics gcontrol = Graphics.FromImage(_BufferControl);
				#region Control
				// Style 1 is normal, 3 is pressed and 2 is hot; hot applies only when the header
				// is Cliquable, and a BoisMort header always uses style 1.
				int style = 1;
				if (!(_BoisMort))
				{
					if(_BMousePress)
					{
						style = 3;
					}
					else
						if(_BMouseEnter&& _Cliquable)
					{
						style=2;
					}
				}
				// An IsThemeActive result of 1 selects the visual-style header renderer; any other
				// result falls back to classic ControlPaint buttons, with Flat standing in for
				// hot.
				if (ThemeRoutines.IsThemeActive() == 1)
				{
					System.Windows.Forms.VisualStyles.VisualStyleRenderer v;
					v = null;
					switch (style)
					{
						case 1:
							//Normal
							v = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Normal);
							break;
						case 3:
							//enfoncé
							v = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Pressed);
							break;
						case 2:
							//Sour la souris
							v = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Hot);
							break;
					}
					v.DrawBackground(gcontrol, this.DisplayRectangle);
				}
				else
				{
					if (style == 3)
					{
						ControlPaint.DrawButton(gcontrol, this.DisplayRectangle, ButtonState.Pushed);
					}
					else if (style == 2)
					{
						ControlPaint.DrawButton(gcontrol, this.DisplayRectangle, ButtonState.Flat);
					}
					else
						ControlPaint.DrawButton(gcontrol, this.DisplayRectangle, ButtonState.Normal);
				}
				#endregion
				#region Indication sur le tire
				if (!_BoisMort)
				{
					// In metro mode a one-pixel line at the right edge, from y=1 to Height-2,
					// serves as the column separator.
					if (List._Metro)
					{
						gcontrol.DrawLine(List._PenContour,Width - 1, 1, Width - 1,Height-2);
					}
				}
				#endregion
				#region dessin de l'image/text
				if (!_BoisMort)
				{
					#region Text
					StringFormat string_format;
					string_format = new StringFormat();
					string_format.Trimming = StringTrimming.EllipsisCharacter;
					// NoWrap keeps the text on one line with an ellipsis; LineLimit lets it wrap
					// but shows only lines that fit completely.
					if (!_ReturnLigne)
						string_format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap;
					else
						string_format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit;
					// With HotkeyPrefix.Show, an ampersand in Text underlines the next character
					// instead of being drawn.
					string_format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
					SolidBrush brush1 = new SolidBrush(this.ForeColor);
					switch (_TextAlign)
					{
						case ContentAlignment.BottomCenter:
							string_format.LineAlignment = StringAlignment.Far;
							string_format.Alignment = StringAlignment.Center;
							break;
						case ContentAlignment.BottomLeft:
							string_format.LineAlignment = StringAlignment.Far;
							string_format.Alignment = StringAlignment.Near;
							break;
						case ContentAlignment.BottomRight:
							string_format.LineAlignment = StringAlignment.Far;
							string_format.Alignment = StringAlignment.Far;
							break;
						case ContentAlignment.MiddleCenter:
							string_format.LineAlignment = StringAlignment.Center;
							string_format.Alignment = StringAlignment.Center;
							break;
						case ContentAlignment.MiddleLeft:
							string_format.LineAlignment = StringAlignment.Center;
							string_format.Alignment = StringAlignment.Near;
							break;
						case ContentAlignment.MiddleRight:
							string_format.LineAlignment = StringAlignment.Center;
							string_format.Alignment = StringAlignment.Far;
							break;
						case ContentAlignment.TopCenter:
							string_format.LineAlignment = StringAlignment.Near;
							string_format.Alignment = StringAlignment.Center;
							break;
						case ContentAlignment.TopLeft:
							string_format.LineAlignment = StringAlignment.Near;
							string_format.Alignment = StringAlignment.Near;
							break;
						case ContentAlignment.TopRight:
							string_format.LineAlignment = StringAlignment.Near;
							string_format.Alignment = StringAlignment.Far;
							break;
					}
					#endregion
					// These hold the space the image takes on the left (ax), top (bx), bottom (cx)
					// and right (dx), which the text rectangle subtracts. cx and dx are reused
					// afterwards as outputs of MeasureString.
					int ax = 0;
					int bx = 0;
					int cx = 0;
					int dx = 0;
					Bitmap _bimp = null;
					bool _bimpCopie = false;
					//Recuperation de l'image dans le cas d'une imagelist souris
					if (List._HeaderImageList != null && this._ImageIndex >= 0)
					{
						if (this._ImageIndex < List._HeaderImageList.Images.Count)
						{
							_bimp = ((Bitmap)List._HeaderImageList.Images[_ImageIndex]);
							_bimpCopie = true;
						}
					}
					else
						if (this._Image != null)
					{
						//Image fixe
						_bimp = ((Bitmap)this._Image);
					}
					else
						//Gestion iconpack
						if (Parametre.Params.DesignMode && this._IconPackImg != null)
					{
						if (_IconPackImg.Trim() != "")
						{
							_bimp = ((Bitmap)LoadResources.LoadPack.Images(_IconPackImg));
							if (_bimp == null)
							{
								// When the pack returns nothing, the field is cleared directly,
								// without the setter, so later paints skip the lookup.
								_IconPackImg = "";
							}
						}
					}
					//Affichage de l'image
					Rectangle rect = DisplayRectangle;
					// MargeColumn acts as offsets: X and Y move the origin, and Width and Height
					// are added to the size, so negative values shrink the area.
					rect.X += _MargeColumn.X;
					rect.Y += _MargeColumn.Y;
					rect.Width += _MargeColumn.Width;
					rect.Height += _MargeColumn.Height;
					if (_bimp != null)
					{
						Rectangle Rect = new Rectangle();
						Rectangle Source = new Rectangle();
						//
						// create an ImageAttributes object that will be used to actually perform the tinting.
						System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
						Point[] DestinationPoints = new Point[3];
						//
						// create a rectangle to which we will draw the image.  note that this rectangle is at the
						// upper left corner of the control and is the same dimensions as the source image.
						//
						switch (_ImageAlign)
						{
							case ContentAlignment.BottomCenter:
								cx = Math.Min(rect.Height - 4,_bimp.Width);
								Rect = new Rectangle(rect.Left + 4 + (rect.Width - rect.Height)/2, rect.Top + 4, rect.Height-8, rect.Height-8);
								Source = new Rectangle((_bimp.Width - (rect.Height-4))/2, _bimp.Height - (rect.Height-4), rect.Height-4, rect.Height -4);
								break;
							case ContentAlignment.MiddleCenter:
								Rect = new Rectangle(rect.Left + 4 + (rect.Width - rect.Height)/2, rect.Top + 4, rect.Height-8, rect.Height-8);
								Source = new Rectangle((_bimp.Width - (rect.Height-4))/2, (_bimp.Height - (rect.Height-4))/2, rect.Height-4, rect.Height -4);
								break;
							case ContentAlignment.TopCenter:
								bx = Math.Min(rect.Height - 4,_bimp.Width);
								Rect = new Rectangle(rect.Left + 4 + (rect.Width - rect.Height)/2, rect.Top + 4, rect.Height-8, rect.Height-8);
								Source = new Rectangle((_bimp.Width - (rect.Height-4))/2, 0, rect.Height-4, rect.Height -4);
								break;
							case ContentAlignment.BottomLeft:
								ax = Math.Min(rect.Height - 8,_bimp.Width);
								Rect = new Rectangle(rect.Left + 4, rect.Top + 4, rect.Height-8, rect.Height-8);
								Source = new Rectangle(0, _bimp.Height - (rect.Height-4), rect.Height-4, rect.Height -4);
								break;
							case ContentAlignment.MiddleLeft:
								ax = Math.Min(rect.Height - 8,_bimp.Width);
								Rect = new Rectangle(rect.Left + 4, rect.Top + 4, rect.Height-8, rect.Height-8);
								Source = new Rectangle(0, (_bimp.Height - (rect.Height-4))/2, rect.Height-4, rect.Height -4);
								break;
							case ContentAlignment.TopLeft:
								ax = Math.Min(rect.Height - 8,_bimp.Width);
								Rect = new Rectangle(rect.Left + 4, rect.Top + 4, rect.Height-8, rect.Height-8);
								Source = new Rectangle(0, 0, rect.Height-4, rect.Height -4);
								break;
							case ContentAlignment.BottomRight:
								dx = Math.Min(rect.Height - 8,_bimp.Width);
								Rect = new Rectangle(rect.Left + rect.Width - 4 - dx, rect.Top + 4, rect.Height-8, rect.Height-8);
								Source = new Rectangle(0, _bimp.Height - (rect.Height-4), rect.Height-4, rect.Height -4);
								break;
							case ContentAlignment.MiddleRight:
								dx = Math.Min(rect.Height - 8,_bimp.Width);
								Rect = new Rectangle(rect.Left + rect.Width - 4 - dx, rect.Top + 4, rect.Height-8, rect.Height-8);
								Source = new Rectangle(0, (_bimp.Height - (rect.Height-4))/2, rect.Height-4, rect.Height -4);
								break;
							case ContentAlignment.TopRight:
								dx = Math.Min(rect.Height - 8,_bimp.Width);
								Rect = new Rectangle(rect.Left + rect.Width - 4 - dx, rect.Top + 4, rect.Height-8, rect.Height-8);
								Source = new Rectangle(0, 0, rect.Height-4, rect.Height -4);
								break;
						}
						// When the bitmap is at least as wide as the crop, a centred crop replaces
						// the alignment's crop. For a 32-pixel bitmap and a height of 24, this
						// gives (6,6,20,20). A narrower bitmap keeps the alignment's crop.
						if (_bimp.Width - (rect.Height - 4) >= 0)
						{
							Source = new Rectangle((_bimp.Width - (rect.Height-4))/2, (_bimp.Height - (rect.Height-4))/2, rect.Height-4, rect.Height -4);
						}
						// DrawImage with a Point array takes the upper-left, upper-right and
						// lower-left corners of the target, given here from Rect.
						DestinationPoints[0].X = Rect.X;
						DestinationPoints[0].Y = Rect.Y;
						DestinationPoints[1].X = Rect.X + Rect.Width;
						DestinationPoints[1].Y = Rect.Y;
						DestinationPoints[2].X = Rect.X;
						DestinationPoints[2].Y = Rect.Y + Rect.Height;
						// A disabled header passes ia to Drawsplus.CalculDisable with GrayText
						// before the image is drawn.
						if (!Enabled)
						{
							Drawsplus.CalculDisable(ref ia, System.Drawing.SystemColors.GrayText);
						}
						gcontrol.DrawImage(_bimp, DestinationPoints, Source, GraphicsUnit.Pixel, ia);
						// Only the image-list bitmap is disposed here; _Image and pack images
						// remain in use by their holders.
						if (_bimpCopie)
							_bimp.Dispose();
						ia.Dispose();
					}
					//calcul de l'affichage du texte
					Rectangle affichtext = new Rectangle(rect.Left + 4 + ax, rect.Top + 2 + bx, rect.Width-8 - ax - dx , rect.Height-4 - bx - cx);
					// The outputs reuse dx for the number of characters that fit and cx for the
					// number of lines filled.
					SizeF sizetext = gcontrol.MeasureString(this.Text, this.Font, new SizeF(affichtext.Width, affichtext.Height), string_format, out dx, out cx);
					string TipText = "";
					// The tooltip shows the full Text only when it was cut short, then adds
					// InfoToolTip and IInfoToolTip on new lines, and falls back to Text when all
					// of these are empty. It is set only when it differs, so it is not reset on
					// every paint.
					if (dx < this.Text.Length) TipText = this.Text;
					if (_InfoToolTip.Length > 0)
					{
						if (TipText != "") TipText += "\n";
						TipText += _InfoToolTip;
					}
					if (_IInfoToolTip.Length > 0)
					{
						if (TipText != "") TipText += "\n";
						TipText += _IInfoToolTip;
					}
					if (TipText == "") TipText = this.Text;
					if (List._BToolTip.GetToolTip(this) != TipText) List._BToolTip.SetToolTip(this, TipText);
					//Affichage du texte
					if (this.Enabled)
					{
						gcontrol.DrawString(this.Text, this.Font, brush1,affichtext, string_format);
					}
					else
					{
						ControlPaint.DrawStringDisabled(gcontrol, Text, Font, SystemColors.GrayText, affichtext, string_format);
					}
					brush1.Dispose();
					string_format.Dispose();
				}
				else
				{
					// A BoisMort header draws nothing but the metro separator, and only when its
					// first column is the list's check column.
					if (List._Metro && _BColumnHeaders.Count > 0 && _BColumnHeaders[0].ControlHeader == List.benColumnCheck0)
					{
						gcontrol.DrawLine(List._PenContour,Width - 1, 1, Width - 1,Height-2);
					}
				}
				#endregion
				#region dessin du bourrelet
				// The drag overlay is drawn last so it lies on top of the text and image.
				_RePaint(gcontrol);
				#endregion
				gcontrol.Dispose();
			}
		}

		#region Gestion de mouvement
		/// <summary>
		/// Si la souris est dedans
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SupColumnHeader_MouseEnter(object sender, System.EventArgs e)
		{
			_BMouseEnter = true;
			// Entering marks the header hot; CalBuffPaint shows this only when the header is
			// Cliquable.
			this.Invalidate();
		}
		private void SupColumnHeader_MouseLeave(object sender, System.EventArgs e)
		{
			_BMouseEnter = false;
			this.Invalidate();
			// Refresh repaints at once, so the hot look clears right away when the mouse leaves.
			this.Refresh();
		}
		private void SupColumnHeader_MouseUp(object sender, MouseEventArgs e)
		{
			_BMousePress = false;
			this.Invalidate();
		}
		private void SupColumnHeader_MouseDown(object sender, MouseEventArgs e)
		{
			// Only the left button shows the pressed look; MouseUp clears it for any button.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				_BMousePress = true;
				this.Invalidate();
			}
		}
		#endregion
		#region Gestion des déplacements
		/// <summary>
		/// e.X is relative to the splitter. A value above 2 widens the header by x. A value of 0 or
		/// less narrows it while the result stays above MinTaille, and otherwise snaps it to
		/// _MimalWidth. Values 1 and 2 are a dead zone. For example, a width of 120 with x=-10
		/// gives 110.
		/// </summary>
		private void bSplitter1_MouseMove(object sender, MouseEventArgs e)
		{
			if (_VSplitMove && e.Button == MouseButtons.Left)
			{
				int x = e.X;
				if (x > 2)
					this.Width = this.Width + x;
				else if (x < 2)
				{
					if (x <= 0)
					{
						if ((Width + (x + 2)) > MinTaille )
							this.Width = this.Width + x;
						else if (Width != _MimalWidth)
							this.Width = _MimalWidth;
					}
				}
				// Each visible column gets copywidth times its ratio, with a floor of MinTaille
				// whose extra pixels are taken out of copywidth. The column at the last ratio
				// index gets whatever is left of Width. For a width of 200 with ratios .5/.3/.2,
				// the columns get 100, 60 and 40. A ratio of .2 on a width of 40 gives 8, which is
				// raised to 15, and copywidth drops by 7.
				int copywidth = Width;
				int w = 0;
				for (int cpt = 0; cpt < _BColumnHeaders.Count; cpt++)
				{
					if (!_BColumnHeaders[cpt].IsCacher())
					{
						if (cpt == _Taille_Relative.Count - 1)
						{
							_BColumnHeaders[cpt].Control.Width = Width - w;
						}
						else
						{
							decimal pourc = _Taille_Relative[cpt];
							int newW = (int)(copywidth * pourc);
							if (newW < MinTaille)
							{
								copywidth -= MinTaille - newW;
								newW = MinTaille;
							}
							w += newW;
							_BColumnHeaders[cpt].Control.Width = newW;
						}
					}
				}
				// The new width is stored in SupEnteteInfo, then the list page, the columns and
				// both list headers are redrawn right away.
				this.SupEnteteInfo.Taille = Width;
				List.RefreshPageList(false);
				foreach (BColumnHeader bcol in _BColumnHeaders)
				{
					bcol.Control.Invalidate();
				}
				this.Invalidate();
				List.benColumnHeader0.Refresh();
				List.benColumnCheck0.Refresh();
				Parent.Update();
			}
			_OldLeft = Parent.Left;
		}

		private void bSplitter1_MouseDown(object sender, MouseEventArgs e)
		{
			// Ratios are recomputed only when their count no longer matches the column count. Each
			// is a column's width over the total width of all columns, hidden ones included; for
			// widths 60 and 40 they are .6 and .4. The list stays empty when the total is 0.
			if (_Taille_Relative.Count != _BColumnHeaders.Count)
			{
				_Taille_Relative.Clear();
				int w = 0;
				_MimalWidth = 0;
				BColumnHeader col;
				foreach (BColumnHeader bcol in _BColumnHeaders)
				{
					col = bcol;
					w += col.Width;
					if (!col.IsCacher())
						_MimalWidth += MinTaille;
				}
				if (w > 0)
				{
					foreach (BColumnHeader bcol in _BColumnHeaders)
					{
						col = bcol;
						_Taille_Relative.Add(col.Width / (decimal)w);
					}
				}
			}
			// The header is made visible and resize mode is armed for the splitter moves that
			// follow.
			this.Visible = true;
			_VSplitMove = true;
		}
		private void bSplitter1_MouseLeave(object sender, EventArgs e)
		{
			_VSplitMove = false;
		}
		/// <summary>
		/// Ends resizing, re-enables the list header, recomputes header positions at the current
		/// negative scroll offset, and resets the panel's _PosMove to -1.
		/// </summary>
		private void bSplitter1_MouseUp(object sender, MouseEventArgs e)
		{
			_VSplitMove = false;
			List._DesactiveHeader = false;
			List._CalculPosHeader(-List.bhScrollBar.Value);
			((BPanel)Parent)._PosMove = -1;
		}
		#endregion
		#region gestion du changement de place
		/// <summary>
		/// Permet de detecter si une action de déplacement doit etre réanimer
		/// </summary>
		private int _OldLeft = 0;
		/// <summary>
		/// A drag starts only with the left button held, on a header that is not BoisMort, after a
		/// real move since the last recorded X, and when the list allows ColumnMove.
		/// </summary>
		private void SupColumnHeader_MouseMove(object sender, MouseEventArgs e)
		{
			//DoDrag 
			if (((e.Button & MouseButtons.Left) == MouseButtons.Left) && !_BoisMort && _OldX != e.X && _OldX != 0 && List.ColumnMove)
			{
				_Mask = null;
				_BMousePress = true;
				Bitmap _image = null;
				//capture de la box
				//de toute la longeur
				if (_Unique)
				{
					// A Unique header captures only itself; otherwise the capture is tall enough
					// for the super-header plus the column-header band.
					_image = new Bitmap(DisplayRectangle.Width, DisplayRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				}
				else
				{
					_image = new Bitmap(DisplayRectangle.Width, List.TailleSupHeader + List.TailleHeader, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				}
				Graphics g = Graphics.FromImage(_image);
				g.Clear(this.BackColor);

				//Attention _image est encore propre à son origine
				this.OnPaint(new PaintEventArgs(g, DisplayRectangle));
				if (!_Unique)
				{
					//indexation des box entre elles
					int w = 0;
					// Each column header is drawn in its hot look into its own bitmap and placed
					// at a running x, just below the super-header band. Headers with a zero size
					// are skipped but still advance x by their width.
					foreach(BColumnHeader colheader in _BColumnHeaders)
					{
						if(colheader.ControlHeader.Width!=0 && colheader.ControlHeader.Height!=0)
						{
							Bitmap elem = new Bitmap(colheader.ControlHeader.Width, colheader.ControlHeader.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
							Graphics gelem = Graphics.FromImage(elem);
							colheader.ControlHeader._BMouseEnter = true;
							colheader.ControlHeader.ForceOnPaint(new PaintEventArgs(gelem, colheader.ControlHeader.DisplayRectangle));
							colheader.ControlHeader._BMouseEnter = false;
							gelem.Dispose();
							g.DrawImage(elem, new Rectangle(w, List.TailleSupHeader, colheader.ControlHeader.Width, colheader.ControlHeader.Height), 0, 0, colheader.ControlHeader.Width, colheader.ControlHeader.Height, GraphicsUnit.Pixel);
							elem.Dispose();
						}
						w += colheader.ControlHeader.Width;
					}
				}
				g.Dispose();
				//creation de la dernier bande
				Bitmap last = null;
				//dans tout les cas
				last = new Bitmap(DisplayRectangle.Width,List.TailleHeader,System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				Graphics gelemlast = Graphics.FromImage(last);
				gelemlast.DrawImage(_image, new Rectangle(0,0,DisplayRectangle.Width,List.TailleHeader), 0, _image.Height - List.TailleHeader, _image.Width, List.TailleHeader, GraphicsUnit.Pixel);
				gelemlast.Dispose();
				// The cursor X inside this header is stored as _PostXPrimaire on every sibling;
				// _RePaint subtracts it so the grabbed point stays under the cursor.
				Point p = PointToClient(Control.MousePosition);
				foreach (Control c in Parent.Controls)
				{
					if (c is SupColumnHeader)
					{
						SupColumnHeader d = c as SupColumnHeader;
						//liste de conversion
						d._PostXPrimaire= p.X;
						//Desactive tous les splitter
						d.bSplitter1.Visible = false;
						d._Mask = _image;
						// On each sibling group, only the last column header gets _Trait set and a
						// reference back to its super-header; the other columns have both cleared.
						for (int i = 0; i < d.BColumnHeaders.Count - 1; i++)
						{
							d.BColumnHeaders[i].ControlHeader._Trait = false;
							d.BColumnHeaders[i].ControlHeader._RefSubTitre = null;
						}
						d.BColumnHeaders[d.BColumnHeaders.Count - 1].ControlHeader._Trait = true;
						d.BColumnHeaders[d.BColumnHeaders.Count - 1].ControlHeader._RefSubTitre = d;
					}
					else if (c is BenColumnHeader)
					{
						((BenColumnHeader)c)._PostXPrimaire = p.X;
						((BenColumnHeader)c).bSplitter1.Visible = false;
						if (((BenColumnHeader)c)._BoisMort)
						{
							((BenColumnHeader)c)._Mask = _image;
						}
						else
						{
							((BenColumnHeader)c)._Mask = last;
						}
					}
				}
				// DoDragDrop blocks until the drop or a cancel. The payload carries this header
				// and its Index, which SupColumnHeader_DragDrop reads as the source position.
				DragDropEffects dde = DoDragDrop(new DataDragDrop(this, this.Index), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);

				// After the drag, the splitters come back on every header that is not BoisMort,
				// and all masks are cleared so _RePaint stops drawing the overlay.
				_BMousePress = false;
				foreach (Control c in Parent.Controls)
				{
					if (c is SupColumnHeader)
					{
						if (!((SupColumnHeader)c)._BoisMort)((SupColumnHeader)c).bSplitter1.Visible = true;
						((SupColumnHeader)c)._Mask = null;
					}
					else if (c is BenColumnHeader)
					{
						if (!((BenColumnHeader)c)._BoisMort)((BenColumnHeader)c).bSplitter1.Visible = true;
						((BenColumnHeader)c)._Mask = null;
					}

				}
				_image.Dispose();
				last.Dispose();
				// The drop changed PosIndex values, so the list's columns are re-sorted into
				// display order, the headers are resized, and ChangeColonneDePlace fires once for
				// each column of this group.
				ListColumnHeader.TrieDansLOdreDAffichage trie = new ListColumnHeader.TrieDansLOdreDAffichage();
				List._Columns.Sort(trie);
				List._SizeHeader(0);
				if (cn != null)
				{
					foreach(BColumnHeader col in BColumnHeaders)
					{
						cn(Parent.Parent, new EventArgsColonneChange(col.Index));
					}
				}
				((BListView)Parent.Parent).Refresh();
				_OldX = 0;
			}
			_OldX = e.X;
		}
		private void SupColumnHeader_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			// While a mask is set, every sibling is repainted so the translucent image follows the
			// cursor without leaving copies behind.
			if (_Mask != null)
			{
				foreach (Control c in Parent.Controls)
				{
					c.Refresh();//stopper le phenoméne d'empilement
				}
			}
		}
		/// <summary>
		/// // recois les header par drag drop,
		/// on ne peut pas le faire graphiquement sur les abonnées
		/// car les ListViewItem s'entremelent avec les subitems
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void  SupColumnHeader_DragDrop(object sender, DragEventArgs e)
		{
			// pos is the dragged group's index. A drop on a BoisMort header changes nothing.
			if (e.Data.GetDataPresent(typeof(DataDragDrop)))
			{
				DataDragDrop donneesGlissees = (DataDragDrop)e.Data.GetData(typeof(DataDragDrop));
				int pos = donneesGlissees.Index;

				//calcul de la nouvelle position
				if (!_BoisMort)
				{
					int index = this.Index;
					SupColumnHeader test = null;
					test = List._SupColumns[index];
							

					if (test != null)
					{
						Point p = PointToClient(Control.MousePosition);

						// A move happens when the drop lands on the right half of a header after
						// the source, on the left half of a header before it, or on any header two
						// or more places away.
						if (((p.X >= Width / 2 && index > pos) || (p.X < Width / 2 && index < pos)) || (Math.Abs(index - pos) >= 2))
						{

							// Dropping on the left half of a header two or more places to the
							// right of the source targets the header just before it.
							if (pos - index <= -2 && index > 0 && p.X < Width / 2)
							{
								test = List._SupColumns[index - 1];
							}

							int hh = 0;
							int w;
							// The loop finds the dragged group at position pos. w starts at the
							// target's first PosIndex, or at its last when the dragged group lies
							// before the target. Each column above w gets w, and w then advances.
							// For example, columns 6 and 7 dropped before a target starting at 2
							// become 2 and 3.
							foreach (SupColumnHeader sh in List._SupColumns)
							{
								if (hh == pos)
								{
									w = test.BColumnHeaders[0].PosIndex;
									if (sh.BColumnHeaders[0].PosIndex < w) w = test.BColumnHeaders[test.BColumnHeaders.Count - 1].PosIndex;
									foreach (BColumnHeader bc in sh.BColumnHeaders)
									{
										if (bc.PosIndex <= w)
										{
											bc.PosIndex = w;
										}
										else
										{
											bc.PosIndex = w;
											w++;
										}
										// When ColSelect equalled the dragged position, it follows
										// the column's new PosIndex; after the loop it is set to
										// the group's first PosIndex.
										if (List.ColSelect == hh)
										{
											List.ColSelect = bc.PosIndex;
										}
									}
									List.ColSelect = sh.BColumnHeaders[0].PosIndex;
								}
								hh++;
							}
						}
					}

				}
			}
		}
		private void SupColumnHeader_DragOver(object sender, DragEventArgs e)
		{
			// Only header drags are accepted, as a move; any other data is refused.
			if (e.Data.GetDataPresent(typeof(DataDragDrop)))
			{
				e.Effect = DragDropEffects.Move;
			}
			else
				e.Effect = DragDropEffects.None;
		}
		/// <summary>
		/// Draws only during a drag. The mask is drawn at half opacity through the colour matrix,
		/// at the cursor X minus the grab offset, with its top at 0. A 2-pixel navy line marks
		/// where the drop would go.
		/// </summary>
		private void _RePaint(Graphics gcontrol)
		{
			if (_Mask != null)
			{
				float[][] colorMatrixElements = {
                                            new float[] {1,  0,  0,  0, 0},        // red scaling factor is 1
                                            new float[] {0,  1,  0,  0, 0},        // green scaling factor is 1
                                            new float[] {0,  0,  1,  0, 0},        // blue scaling factor is 1
                                            new float[] {0,  0,  0,  0.5f, 0},        // alpha scaling factor is 0.5
                                            new float[] {0, 0, 0, 0, 1}};

				System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(colorMatrixElements);
				System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes();
				imageAttributes.SetColorMatrix(colorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
				gcontrol.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
				Point p = PointToClient(Control.MousePosition);
				Pen pen = new Pen(Color.Navy, 2);
				if (!_BoisMort)
				{
					int index = List._SupColumns.IndexOf(this);
					Control next = null;
					if (index + 1 < List._SupColumns.Count) next = List._SupColumns[index + 1];
					if (next != null)
					{
						// The right-edge marker shows while the cursor is between this header's
						// middle and the middle of the next header; the last header shows it
						// anywhere in its right half.
						if ((p.X >= Width / 2) && (p.X < Width + next.Width / 2))
						{
							gcontrol.DrawLine(pen, Width - 1, 0, Width - 1, Height - 0);
						}
					}
					else
						if (p.X >= Width / 2)
					{
						gcontrol.DrawLine(pen, Width - 1, 0, Width - 1, Height - 0);
					}
					// Only the first header can show a left-edge marker, when the cursor is in its
					// left half.
					if (index == 0)
						if (p.X < Width / 2) gcontrol.DrawLine(pen, 1, 0, 1, Height - 0);
				}
				Rectangle rect = new Rectangle(p.X - _PostXPrimaire, 0, _Mask.Width, _Mask.Height);
				gcontrol.DrawImage(_Mask, rect, 0, 0, _Mask.Width, _Mask.Height, GraphicsUnit.Pixel, imageAttributes);
				pen.Dispose();
				imageAttributes.Dispose();
			}
		}
		#endregion

		/// <summary>
		/// Permet de controler la fonction click
		/// </summary>
		BListView.PHeaderClickColumn cm = null;
		/// <summary>
		/// HeaderClickColumn is raised only for a Cliquable header with subscribers, and passes the
		/// header's current Index.
		/// </summary>
		private void SupColumnHeader_Click(object sender, EventArgs e)
		{
			if (_Cliquable && cm != null)
				cm(sender,this.Index);
		}
		/// <summary>
		/// The custom accessors store subscribers in cm, which SupColumnHeader_Click invokes.
		/// </summary>
		public event BListView.PHeaderClickColumn HeaderClickColumn
		{
			add
			{
				cm =(BListView.PHeaderClickColumn) Delegate.Combine(cm, value);
			}
			remove
			{
				cm = (BListView.PHeaderClickColumn)Delegate.Remove(cm, value);
			}
		}
		/// <summary>
		/// Gestion du changement de place des colonnes
		/// </summary>
		BListView.PChangeColonneDePlace cn = null;
		/// <summary>
		/// Subscribers are kept in cn and called after a completed drag, once for each column of
		/// the moved group.
		/// </summary>
		public event BListView.PChangeColonneDePlace ChangeColonneDePlace
		{
			add
			{
				cn = (BListView.PChangeColonneDePlace)Delegate.Combine(cn, value);
			}
			remove
			{
				cn = (BListView.PChangeColonneDePlace)Delegate.Remove(cn, value);
			}
		}

		#endregion

		private void SupColumnHeader_SizeChanged(object sender, EventArgs e)
		{
			// A zero width is not saved, so _SauvWidth keeps the last real size when the header is
			// collapsed.
			if (Width != 0)
			{
				this._SauvWidth = Width;
			}
		}

		#region operations externes
		/// <summary>
		/// Permet de faire simuler un click,utilisé lors du changement de couleur des box
		/// </summary>
		public void PerformClick()
		{
			// This goes through OnClick and so through SupColumnHeader_Click, and the Cliquable
			// check still applies.
			this.OnClick(EventArgs.Empty);
		}
		#endregion
	}
}
