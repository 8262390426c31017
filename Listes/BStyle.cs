/*
 * Holds the drawing settings for a cell of a BListView: colours and fonts for the normal and
 * selected states, alignment, border sides, border pen, and an image given directly, by index or
 * by icon-pack name. A style built with a list keeps it in _ListView, and nearly every property
 * setter stores its value and then invalidates that list's bPanel so the change is repainted. A
 * style without a list only stores values. The internal fields are read and written directly by
 * other classes in the namespace, and such writes skip that repaint. Clone gives a detached copy.
 */
namespace Listes
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.ComponentModel.Design.Serialization;
		
	/// <summary>
	/// défini les propriétées d'un style
	/// </summary>
	[DesignTimeVisible(false)]
	public class BStyle : Component, System.ICloneable
	{
		
		/// <summary>
		/// Null for styles made with the parameterless constructor or by Clone; every repainting
		/// setter checks it first.
		/// </summary>
		internal BListView _ListView=null;
		internal bool _FixFont=false;
		/// <summary>
		/// Cleared by the IconPackImg and IconSize setters, so an image assigned through Image is
		/// lost if either of those is set afterwards.
		/// </summary>
		internal Image _Image;
		/// <summary>
		/// Defaults are icon size 32, image index -1 and frame distance 0, matching the
		/// DefaultValue attributes of ImageIndex and DistanceDuCadre below.
		/// </summary>
		internal int _IconSize=32, 
					_ImageIndex=-1, 
					_DistanceDuCadre=0;
		internal string _IconPackImg=null;
		/// <summary>
		/// Plain background starts white and selected background starts as the system highlight
		/// colour; _CadreColor starts black to match the colour of _Pen.
		/// </summary>
		internal Color _ForeColor=Control.DefaultForeColor, 
				       _SelectForeColor=Control.DefaultForeColor, 
				       _BackColor=Color.White, 
				       _SelectBackColor=SystemColors.Highlight, 
				       _CadreColor=Color.Black;
		/// <summary>
		/// Both fonts start as Control.DefaultFont, so normal and selected text look the same until
		/// one of them is changed.
		/// </summary>
		internal Font _SelectFont=Control.DefaultFont, 
					   _Font=Control.DefaultFont;
		/// <summary>
		/// All of these flags start true except _ReturnLigne, which starts false.
		/// </summary>
		internal bool _EcritureStyleDefaut=true, 
					  _ColorStyleDefaut=true, 
					  _ColorStyleBackDefaut=true, 
					  _AlignCol=true, 
					  _ReturnLigne=false;
		internal ContentAlignment _ImageAlign=ContentAlignment.MiddleLeft, 
					  _TextAlign=ContentAlignment.MiddleLeft;
		/// <summary>
		/// None means no side is set in the AnchorStyles flags; sides combine with bitwise OR, so
		/// Top | Bottom holds two sides.
		/// </summary>
		internal AnchorStyles _Bordure=AnchorStyles.None;
		/// <summary>
		/// One pen per style, recoloured in place by the CadreColor setter.
		/// </summary>
		internal Pen _Pen=new Pen(Color.Black);
		
		/// <summary>
		/// Constructor par défaut
		/// </summary>
		public BStyle()
		{}

		/// <summary>
		/// Constructor d'un style dans le parent
		/// </summary>
		/// <param name="listview">Liste où le style sera associé</param>
		public BStyle(BListView listview)
		{
			// Linking the list here is what makes the property setters repaint it.
			_ListView=listview;
		}
		
		/// <summary>
		/// The copy has no _ListView, so its setters never repaint a list until it is attached.
		/// _Image and the fonts are shared by reference, not duplicated; _Pen is duplicated.
		/// _ListView keeps its field default (null).
		/// </summary>
		public object Clone()
		{
			// _Pen is a separate object in each style, so setting CadreColor on one changes
			// only its own border colour.
			return new BStyle()
			{_FixFont=_FixFont,
			 _IconSize=_IconSize,
			 _ColorStyleBackDefaut=_ColorStyleBackDefaut,
			 _Image=_Image,
			 _ForeColor=_ForeColor, 
			 _SelectForeColor=_SelectForeColor, 
			 _BackColor=_BackColor, 
			 _SelectBackColor=_SelectBackColor, 
			 _SelectFont=_SelectFont, 
			 _Font=_Font, 
			 _EcritureStyleDefaut=_EcritureStyleDefaut, 
			 _ColorStyleDefaut=_ColorStyleDefaut, 
			 _AlignCol=_AlignCol, 
			 _ImageIndex=_ImageIndex, 
			 _IconPackImg=_IconPackImg, 
			 _ImageAlign=_ImageAlign, 
			 _TextAlign=_TextAlign, 
			 _ReturnLigne=_ReturnLigne, 
			 _Bordure=_Bordure, 
			 _CadreColor=_CadreColor, 
			 _Pen=(Pen)_Pen.Clone(),
			 _DistanceDuCadre=_DistanceDuCadre
			};
		}

		[Browsable(true), DefaultValue(0), 
		Description("Retourne ou définit la distance intérieur entre le bord de la case et celui du cadre"), Category("Case")]
		public int DistanceDuCadre
		{
			get {return this._DistanceDuCadre;}
			set 
			{
				this._DistanceDuCadre = value;
				// Like the other setters below, this repaints only when the style is attached to a
				// list.
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}
		
		/// <summary>
		/// Hidden from the property grid and from designer-generated code, so the pen itself is not
		/// persisted; CadreColor is the visible way to set its colour.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Description("Retourne ou définit le pinceau pour les cadres"), Category("Case")]
		public Pen Pen
		{
			get {return this._Pen;}
			set 
			{
				// Replacing the pen does not update _CadreColor, so the CadreColor getter may
				// differ from Pen.Color until CadreColor is set again, which then recolours the
				// new pen.
				this._Pen = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true),  
		Description("Retourne ou définit la couleur du cadre"), Category("Case")]
		public Color CadreColor
		{
			get {return _CadreColor;}
			set 
			{
				_CadreColor=value;
				// Keeps the border pen's colour in step; if Pen was replaced earlier, it is that
				// new pen that gets recoloured.
				_Pen.Color=_CadreColor;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), DefaultValue(AnchorStyles.None), 
		Description("Retourne ou définit le cadrage"), Category("Case")]
		public AnchorStyles Bordure
		{
			get {return this._Bordure;}
			set 
			{
				this._Bordure = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), DefaultValue(false), 
		Description("Retourne ou définit si le style doit tenir compte du thème"), Category("Case")]
		public bool FixFont
		{
			get {return this._FixFont;}
			// Unlike the other setters this one only stores the flag and does not invalidate the
			// list, so the change appears at the next repaint triggered elsewhere.
			set 
			{
				this._FixFont = value;
			}
		}
		
		[Browsable(true), DefaultValue(false), 
		Description("Retourne ou définit le retour à la ligne du texte dans la case"), Category("Case")]
		public bool ReturnLigne
		{
			get {return this._ReturnLigne;}
			set 
			{
				this._ReturnLigne = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}
		
		[Browsable(true), 
		Description("Retourne ou défini la this._Font lors d'une sélection"), Category("Case")]
		public Font SelectFont
		{
			get {return this._SelectFont;}
			set 
			{
				this._SelectFont = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), 
		Description("Retourne ou définit la couleur d'écriture lors d'une sélection"), Category("Case")]
		public Color SelectForeColor
		{
			get {return this._SelectForeColor;}
			set 
			{
				this._SelectForeColor = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}
		
		[Browsable(true), 
		Description("Retourne ou définit la couleur de fond"), Category("Case")]
		public Color BackColor
		{
			get {return this._BackColor;}
			set 
			{
				this._BackColor = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), 
		Description("Couleur de this._Font de la sélection"), Category("Case")]
		public Color SelectBackColor
		{
			get {return this._SelectBackColor;}
			set 
			{
				this._SelectBackColor = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}
		
		[Browsable(true), DefaultValue(true), 
		Description("Retourne ou définit si le style utilise la couleur de fond pas défaut (celui de la colonne)"), Category("Case")]
		public bool ColorStyleBackDefaut
		{
			get {return this._ColorStyleBackDefaut;}
			set 
			{
				this._ColorStyleBackDefaut = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}
		
		[Browsable(true), DefaultValue(true), 
		Description("Retourne ou définit si le style utilise la couleur de fond pas défaut (celui de la colonne)"), Category("Case")]
		public bool ColorStyleDefaut
		{
			get {return this._ColorStyleDefaut;}
			set 
			{
				this._ColorStyleDefaut = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), DefaultValue(true), 
		Description("Retourne ou définit si le style utilise la couleur d'écriture pas défaut (celui de la colonne)"), Category("Case")]
		public bool EcritureStyleDefaut
		{
			get {return this._EcritureStyleDefaut;}
			set 
			{
				this._EcritureStyleDefaut = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), DefaultValue(true), 
		Description("Retourne ou définit si le style utilise l'alignement par défaut (celui de la colonne)"), Category("Case")]
		public bool AlignCol
		{
			get {return this._AlignCol;}
			set 
			{
				this._AlignCol = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}
		
		[Browsable(true), DefaultValue(ContentAlignment.MiddleLeft), 
		Description("Retourne ou définit l'alignement du texte"), Category("Case")]
		public ContentAlignment TextAlign
		{
			get {return this._TextAlign;}
			set 
			{
				this._TextAlign = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}
		
		[Browsable(true), DefaultValue(ContentAlignment.MiddleLeft), 
		Description("Retourne ou définit l'alignement de l'image"), Category("Case")]
		public ContentAlignment ImageAlign
		{
			get {return this._ImageAlign;}
			set 
			{
				this._ImageAlign = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), DefaultValue(""), 
		Description("Retourne ou définit un image dans l'iconepack"), Category("Case")]
		public string IconPackImg 
		{
			get {return _IconPackImg;}
			set 
			{
				_IconPackImg = value;
				// Dropping _Image means a directly assigned image does not survive a switch to an
				// icon-pack name: setting Image and then IconPackImg leaves Image null.
				_Image = null;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}
		
		[Browsable(true), DefaultValue(""), 
		Description("Retourne ou définit la taille de retaillage de l'image issue de l'iconePack"), Category("Case")]
		public int IconSize
		{
			get {return this._IconSize;}
			set 
			{
				this._IconSize = value;
				// Same clearing as IconPackImg: setting Image and then IconSize = 16 leaves Image
				// null.
				_Image = null;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), DefaultValue(-1), 
		Description("Retourne ou définit l'index de l'image"), Category("Case")]
		public int ImageIndex
		{
			get {return this._ImageIndex;}
			set 
			{
				// Only the index is stored; _Image is left as it is, unlike in the IconPackImg and
				// IconSize setters.
				this._ImageIndex = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), 
		Description("Retourne ou définit la Font d'écriture"), Category("Case")]
		public Font Font
		{
			get {return this._Font;}
			set 
			{
				this._Font = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), 
		Description("Retourne ou définit la couleur d'écriture"), Category("Case")]
		public Color ForeColor
		{
			get {return this._ForeColor;}
			set 
			{
				this._ForeColor = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

		[Browsable(true), DefaultValue(null), 
		Description("Retourne ou définit une image directement dans le style"), Category("Case")]
		public Image Image
		{
			get {return this._Image;}
			set 
			{
				// Setting Image does not clear IconPackImg or ImageIndex, so all three can hold
				// values at once.
				this._Image = value;
				if (_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}
	}
}
