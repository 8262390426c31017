using System;
using System.ComponentModel;
using System.Xml.Serialization;
using LoadResources;
using System.Drawing;
using web_ui.Connectors;
using TemplateObjet;
using TemplateObjet.API;
using ManagedReports.Elements;
using web_ui.Common;
using ManagedReports;

namespace CustomReports.Description
{
	/// <summary>
	/// Root of a report layout saved as XML. Groups and GeneralHeaders may be null, and EntityField
	/// is derived from Entity rather than stored.
	/// </summary>
	public class CustomReportDesc : SerializableXml<CustomReportDesc>
	{
		/// <summary>
		/// Generate a search query for an element
		/// </summary>
		[XmlIgnore]
		public ConnectorDesc.Field EntityField
		{
			get
			{
				// The field is built once and cached. Changing Entity after the first read does
				// not rebuild it, and it stays null while Entity is null.
				if ((_EntityField == null) && (Entity != null))
				{
					// An entity starting with "{" is handed to the connector field as it stands.
					// Any other text is wrapped as the SQL field of an element with a fixed UID
					// and read through DataOperation.Max.
					if (Entity.StartsWith("{"))
					{	// Ok, this is a managed report (v2) element
						_EntityField = new ConnectorDesc.Field(Entity);
					}
					else
					{	// No, it's a legacy element
						EMSQLElement legacyElement = new ManagedReports.Elements.EMSQLElement();
						legacyElement.UID = "{custom-report-entity}";
						legacyElement.SQLField = new ManagedReports.Elements.EMSQLField(Entity);
						_EntityField = new ConnectorDesc.Field(null, "", null,
							DataOperation.Max, TextTransformation.None, ValueTransformation.None, null, null, null, legacyElement
						);
					}
				}

				return _EntityField;
			}
		}
		
		[XmlElement("title")]
		public LocalizableString Title = new LocalizableString("Edition sans nom");

		/// <summary>
		/// Groups/sub-queries that contains headers, items, sub-totals, etc.
		/// </summary>
		[DefaultValue(null), XmlArray("groups"), XmlArrayItem("group")]
		public CustomReportLevelableGroupDesc[] Groups = null;

		/// <summary>
		/// Common headers group (from the "implicit" entity query)
		/// </summary>
		[XmlElement("headers")]
		public CustomReportGroupDesc GeneralHeaders = null;

		/// <summary>
		/// Name of the font used to draw everything
		/// </summary>
		[DefaultValue("arial"), XmlElement("font")]
		public string FontName = "arial";

		/// <summary>
		/// Size of the (normal) font in point
		/// </summary>
		[XmlElement("font-size")]
		public int FontSize = 11;

		/// <summary>
		/// Main query, from which headers, normal items, sub-totals and others are based on
		/// </summary>
		[DefaultValue(null), XmlElement("entity")]
		public string Entity = null;

		private ConnectorDesc.Field _EntityField = null;
		

		public CustomReportDesc()
		{
		}

		/// <summary>
		/// Init an edition definition
		/// </summary>
		/// <param name="entity">entity field/comparison</param>
		/// <param name="headers">common headers (for each pages of the edition)</param>
		public CustomReportDesc(string entity = null, CustomReportGroupDesc headers = null)
		{
			Entity = entity;
			GeneralHeaders = headers;
		}

		/// <summary>
		/// Append a group at the edition order
		/// </summary>
		public CustomReportDesc AddGroup(params CustomReportLevelableGroupDesc[] groupDesc)
		{
			// A null or empty argument leaves Groups unchanged, so it stays null if nothing was
			// ever added.
			if ((groupDesc == null) || (groupDesc.Length == 0))
				return this;

			// The existing groups come first and the new ones are added after them, which keeps
			// the edition order. Groups may be null before the first call.
			Groups = ArrayManipulations<CustomReportLevelableGroupDesc>.Concat(new CustomReportLevelableGroupDesc[][] { Groups, groupDesc });

			return this;
		}
	}

	/// <summary>
	/// A single group = query + blocks where you'll set layout
	/// </summary>
	public class CustomReportGroupDesc
	{
		/// <summary>
		/// ID of the group (used for overriding)
		/// </summary>
		[XmlAttribute("id"), DefaultValue(null)]
		public string Id
		{
			get { return _Id; }
			// A null id, including the one the parameterless constructor passes, is replaced by a
			// new GUID string. Once set, Id is never null.
			set
			{
				_Id = value;
				if (_Id == null)
					_Id = Guid.NewGuid().ToString();
			}
		}

		public CustomReportGroupDesc()
			: this(null)
		{
		}

		private string _Id = null;

		/// <summary>
		/// Query for this group
		/// </summary>
		[DefaultValue(null), XmlElement("query")]
		public ConnectorDesc.From Query = null;

		/// <summary>
		/// Layout for the head block
		/// </summary>
		[DefaultValue(null), XmlElement("head-block")]
		public CustomReportBlock Head = null;

		/// <summary>
		/// Layout for the foot block
		/// </summary>
		[DefaultValue(null), XmlElement("foot-block")]
		public CustomReportBlock Foot = null;

		/// <summary>
		/// If disabled, everything inside is ignored
		/// </summary>
		[XmlElement("enabled"), DefaultValue(true)]
		public bool Enabled = true;

		public CustomReportGroupDesc(string id = null, ConnectorDesc.From query = null, CustomReportBlock head = null, CustomReportBlock foot = null)
		{
			Id = id;
			Query = query;
			Head = head;
			Foot = foot;
		}
	}

	/// <summary>
	/// A single group that can have children levels
	/// </summary>
	public class CustomReportLevelableGroupDesc : CustomReportGroupDesc
	{
		/// <summary>
		/// List of levels
		/// </summary>
		[DefaultValue(null), XmlArray("levels"), XmlArrayItem("level")]
		public CustomReportLevelDesc[] Levels = null;

		public CustomReportLevelableGroupDesc()
		{
		}

		public CustomReportLevelableGroupDesc(ConnectorDesc.From query = null, CustomReportBlock head = null, CustomReportBlock foot = null)
			: base(null, query, head, foot)
		{ }

		/// <summary>
		/// Append sub-queries or layouts
		/// </summary>
		/// <param name="levelDesc">The level desc</param>
		public CustomReportLevelableGroupDesc AddLevel(params CustomReportLevelDesc[] levelDesc)
		{
			if ((levelDesc == null) || (levelDesc.Length == 0))
				return this;

			// New levels are added after the existing ones. Levels may start out null.
			Levels = ArrayManipulations<CustomReportLevelDesc>.Concat(new CustomReportLevelDesc[][] { Levels, levelDesc });

			return this;
		}
	}

	/// <summary>
	/// Used in a <see cref="CustomReportLevelableGroupDesc"/>
	/// </summary>
	public class CustomReportLevelDesc
	{
		/// <summary>
		/// Generate a search query for an element
		/// </summary>
		[XmlIgnore]
		public ConnectorDesc.Field EntityField
		{
			get
			{
				// Same cached build as the report-level EntityField: built once from Entity, not
				// rebuilt if Entity changes later, and null while Entity is null.
				if ((_EntityField == null) && (Entity != null))
				{
					// A "{" prefix selects the connector field form. Anything else becomes a
					// legacy SQL element with a fixed UID, read through DataOperation.Max.
					if (Entity.StartsWith("{"))
					{	// Ok, this is a managed report (v2) element
						_EntityField = new ConnectorDesc.Field(Entity);
					}
					else
					{	// No, it's a legacy element
						EMSQLElement legacyElement = new ManagedReports.Elements.EMSQLElement();
						legacyElement.UID = "{custom-report-entity}";
						legacyElement.SQLField = new ManagedReports.Elements.EMSQLField(Entity);
						_EntityField = new ConnectorDesc.Field(null, "", null,
							DataOperation.Max, TextTransformation.None, ValueTransformation.None, null, null, null, legacyElement
						);
					}
				}

				return _EntityField;
			}
		}

		/// <summary>
		/// Query of this level
		/// </summary>
		[XmlElement("entity"), DefaultValue(null)]
		public string Entity = null;

		private ConnectorDesc.Field _EntityField = null;

		/// <summary>
		/// Layout for the head block
		/// </summary>
		[DefaultValue(null), XmlElement("head-block")]
		public CustomReportBlock Head = null;

		/// <summary>
		/// Layout for the foot block
		/// </summary>
		[DefaultValue(null), XmlElement("foot-block")]
		public CustomReportBlock Foot = null;

		/// <summary>
		/// If disabled, everything inside is ignored
		/// </summary>
		[XmlElement("enabled"), DefaultValue(true)]
		public bool Enabled = true;

		public CustomReportLevelDesc()
		{
		}

		public CustomReportLevelDesc(string entity = null, CustomReportBlock head = null, CustomReportBlock foot = null)
		{
			Entity = entity;
			Head = head;
			Foot = foot;
		}
	}

	/// <summary>
	/// A layout block
	/// </summary>
	public class CustomReportBlock
	{
		/// <summary>
		/// Hexadecimal color (or ARGB) for item's text 
		/// </summary>
		[DefaultValue("black"), XmlElement("color")]
		public string TextColorStr
		{
			get
			{
				return TextColor.Name;
			}
			set
			{
				// ParseColor takes a known color name or a hexadecimal ARGB value. The getter writes
				// back Color.Name, so a known name round-trips as the same name.
				TextColor = ParseColor(value);
			}
		}

		/// <summary>
		/// Hexadecimal color (or ARGB) for the block background
		/// </summary>
		[DefaultValue("auto"), XmlElement("bgcolor")]
		public string BackColorStr
		{
			get
			{
				// A transparent background is written as "auto", and "auto" reads back as
				// transparent, so the default survives an XML round trip.
				return (BackColor == Color.Transparent) ? "auto" : BackColor.Name;
			}
			set
			{
				BackColor = (value == "auto") ? Color.Transparent : ParseColor(value);
			}
		}

		/// <summary>
		/// Fixed height block (0 = no, >0 = yes)
		/// </summary>
		[DefaultValue(0.0), XmlAttribute("height")]
		public double Height = 0;

		/// <summary>
		/// Color for the text
		/// </summary>
		[XmlIgnore]
		public Color TextColor = Color.Black;

		/// <summary>
		/// Color for the block background
		/// </summary>
		[XmlIgnore]
		public Color BackColor = Color.Transparent;

		/// <summary>
		/// Used items invole the main element
		/// </summary>
		[DefaultValue(null), XmlElement("item")]
		public CRItem[] Items = null;

		/// <summary>
		/// Name of the font used
		/// </summary>
		[DefaultValue(null), XmlElement("font")]
		public string FontName = null;

		/// <summary>
		/// Modifier for the font size (+1, -1, ...)
		/// </summary>
		[DefaultValue(0), XmlElement("font-size")]
		public int FontSizeModifier = 0;

		[DefaultValue(true), XmlElement("enabled")]
		public bool Enabled = true;

		internal static Color ParseColor(string value)
		{
			string hex = ((value != null) && value.StartsWith("#")) ? value.Substring(1) : value;
			int argb;
			if ((hex != null) && ((hex.Length == 6) || (hex.Length == 8)) && int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out argb))
				return Color.FromArgb((hex.Length == 6) ? (argb | unchecked((int)0xFF000000)) : argb);
			return Color.FromName(value);
		}

		public CustomReportBlock()
		{ }

		/// <summary>
		/// Creates a block (margins are relative to drawing context, basically 1px = 1%)
		/// </summary>
		/// <param name="height">height margin (used if >= 0.0 only, 0 = auto)</param>
		public CustomReportBlock(double height = 0)
		{
			Height = height;
		}

		/// <summary>
		/// Compute the block height
		/// </summary>
		public void AutoHeight()
		{
			// Auto-height takes the lowest item edge: an item with Height > 0 ends at Top +
			// Height, any other at Bottom. For example, items {Top 10, Height 5} and {Bottom 12}
			// give Height = 15. With no items, or only items whose edges stay at the -1 default,
			// Height stays 0.
			double age = 0;
			// Auto height?
			if (Height <= 0)
			{
				Height = 0;
				// Check the maximal offset
				if (Items != null)
					foreach (CRItem item in Items)
					{
						double itemBottom = item.Bottom;

						// Bottom or Height?
						if (item.Height > 0)
							itemBottom = item.Top + item.Height;

						if (itemBottom > age)
						{
							age = itemBottom;
							Height = itemBottom;
						}
					}

				// Height starts at 0 and is only raised to a larger bottom, so this does not
				// trigger here.
				if (Height < 0)
					Height = 0;
			}
		}

		/// <summary>
		/// Set text color
		/// </summary>
		public CustomReportBlock SetColor(Color color)
		{
			TextColor = color;

			return this;
		}

		/// <summary>
		/// Set background color
		/// </summary>
		public CustomReportBlock SetBackColor(Color color)
		{
			BackColor = color;

			return this;
		}

		/// <summary>
		/// Set (forced, > 0) height
		/// </summary>
		public CustomReportBlock SetHeight(double height)
		{
			Height = height;

			return this;
		}

		public CustomReportBlock AddItem(params CRItem[] itemDesc)
		{
			// A null or empty argument leaves Items unchanged.
			if ((itemDesc == null) || (itemDesc.Length == 0))
				return this;

			// New items are added after the existing ones. Items may start out null.
			Items = ArrayManipulations<CRItem>.Concat(new CRItem[][] { Items, itemDesc });

			return this;
		}
	}

	/// <summary>
	/// An independent item
	/// </summary>
	public class CRItem
	{
		/// <summary>
		/// Color name for the item's text ("auto" = transparent)
		/// </summary>
		[DefaultValue("auto"), XmlElement("color")]
		public string TextColorStr
		{
			get
			{
				// "auto" stands for a transparent text color. It is the default, so an item with
				// no color set is written as "auto".
				return (TextColor == Color.Transparent) ? "auto" : TextColor.Name;
			}
			set
			{
				TextColor = (value == "auto") ? Color.Transparent : CustomReportBlock.ParseColor(value);
			}
		}

		/// <summary>
		/// Color name for the item's background ("auto" = transparent)
		/// </summary>
		[DefaultValue("auto"), XmlElement("bgcolor")]
		public string BackColorStr
		{
			get
			{
				return (BackColor == Color.Transparent) ? "auto" : BackColor.Name;
			}
			set
			{
				BackColor = (value == "auto") ? Color.Transparent : CustomReportBlock.ParseColor(value);
			}
		}

		/// <summary>
		/// Unique and optional item ID
		/// </summary>
		[XmlAttribute("id"), DefaultValue(null)]
		public string Id = null;

		/// <summary>
		/// Item position from left
		/// </summary>
		[XmlElement("left"), DefaultValue(-1)]
		public double Left = -1;

		/// <summary>
		/// Item position from right
		/// </summary>
		[XmlElement("right"), DefaultValue(-1)]
		public double Right = -1;

		/// <summary>
		/// Item position from top
		/// </summary>
		[XmlElement("top"), DefaultValue(-1)]
		public double Top = -1;

		/// <summary>
		/// Item position from bottom
		/// </summary>
		[XmlElement("bottom"), DefaultValue(-1)]
		public double Bottom = -1;

		/// <summary>
		/// Item width
		/// </summary>
		[XmlElement("width"), DefaultValue(-1)]
		public double Width = -1;

		/// <summary>
		/// Item height
		/// </summary>
		[XmlElement("height"), DefaultValue(-1)]
		public double Height = -1;

		/// <summary>
		/// Change the size of the font
		/// </summary>
		[XmlElement("font-size"), DefaultValue(0)]
		public int FontSizeModifier = 0;

		/// <summary>
		/// Nom de police de caractère
		/// </summary>
		[XmlElement("font"), DefaultValue(null)]
		public string FontName = null;

		/// <summary>
		/// Text style
		/// </summary>
		[XmlElement("style"), DefaultValue(CRFontStyle.Normal)]
		public CRFontStyle TextStyle = CRFontStyle.Normal;

		/// <summary>
		/// Text transforming
		/// </summary>
		[XmlElement("text-transform"), DefaultValue(CRTextTransformation.None)]
		public CRTextTransformation TextTransform = CRTextTransformation.None;

		/// <summary>
		/// Item font color
		/// </summary>
		[XmlIgnore]
		public Color TextColor = Color.Transparent;

		/// <summary>
		/// Item background color
		/// </summary>
		[XmlIgnore]
		public Color BackColor = Color.Transparent;

		/// <summary>
		/// Ressource key text (or inline string)
		/// </summary>
		[DefaultValue(null), XmlElement("text")]
		public LocalizableString Text = null;

		/// <summary>
		/// Field/entity query
		/// </summary>
		[XmlElement("field"), DefaultValue(null)]
		public ConnectorDesc.Field Field = null;

		/// <see cref="CRTextAlign"/>
		[DefaultValue(CRTextAlign.MiddleCenter), XmlElement("align")]
		public CRTextAlign Align = CRTextAlign.MiddleCenter;

		public CRItem()
		{ }

		public CRItem(string id)
		{
			Id = id;
		}

		/// <summary>
		/// Only values above -1 are applied. Passing -1, the default, keeps the current coordinate,
		/// so callers can set some edges without clearing the others.
		/// </summary>
		public CRItem SetPosition(double left = -1, double top = -1, double right = -1, double bottom = -1)
		{
			if (left > -1) Left = left;
			if (top > -1) Top = top;
			if (right > -1) Right = right;
			if (bottom > -1) Bottom = bottom;

			return this;
		}

		/// <summary>
		/// As with SetPosition, -1 keeps the current width or height.
		/// </summary>
		public CRItem SetDimension(double width = -1, double height = -1)
		{
			if (width > -1) Width = width;
			if (height > -1) Height = height;
			
			return this;
		}

		public CRItem SetFont(string fontName)
		{
			FontName = fontName;
			return this;
		}

		public CRItem SetStyle(CRFontStyle fontStyle)
		{
			TextStyle = fontStyle;
			return this;
		}

		public CRItem SetFontSizeModifier(int modifier)
		{
			FontSizeModifier = modifier;
			return this;
		}

		public CRItem SetTextTransformation(CRTextTransformation textTransformation)
		{
			TextTransform = textTransformation;
			return this;
		}

		public CRItem SetText(string text)
		{
			return SetText(new LocalizableString(text));
		}

		/// <summary>
		/// An item is placed only when each axis has a start (Left/Right, Top/Bottom) and a size:
		/// either both opposite edges or an explicit Width/Height. Any -1 that leaves an axis
		/// unresolved throws.
		/// </summary>
		public void Check()
		{
			bool ok;

			// X test
			ok = (Left >= 0) || (Right >= 0);
			if (!ok)
				throw new LException("Paramètres de positionnement incorrects !");

			// Y test
			ok = (Top >= 0) || (Bottom >= 0);
			if (!ok)
				throw new LException("Paramètres de positionnement incorrects !");

			// Width test
			ok = ((Left >= 0) && (Right >= 0)) || (Width >= 0);
			if (!ok)
				throw new LException("Paramètres de positionnement incorrects !");

			// Height test
			ok = ((Top >= 0) && (Bottom >= 0)) || (Height >= 0);
			if (!ok)
				throw new LException("Paramètres de positionnement incorrects !");
		}

		public CRItem SetField(ConnectorDesc.Field field)
		{
			Field = field;
			return this;
		}

		public CRItem SetAlign(CRTextAlign align)
		{
			Align = align;
			return this;
		}

		public CRItem SetText(LocalizableString text)
		{
			Text = text;
			return this;
		}
	}

	/// <summary>
	/// Number of pixels that have to be added to the position in one direction
	/// </summary>
	public class CRMargin
	{
		[DefaultValue(0), XmlElement("left")]
		public double Left = 0.0;
		[DefaultValue(0), XmlElement("right")]
		public double Right = 0.0;
		[DefaultValue(0), XmlElement("top")]
		public double Top = 0.0;
		[DefaultValue(0), XmlElement("bottom")]
		public double Bottom = 0.0;

		public CRMargin()
		{
		}

		/// <summary>
		/// The parameters are in the order top, bottom, left, right, which differs from the field
		/// order.
		/// </summary>
		public CRMargin(double top = 0, double bottom = 0, double left = 0, double right = 0)
		{
			Top = top;
			Bottom = bottom;
			Left = left;
			Right = right;
		}
	}

	/// <summary>
	/// The styles are bit flags and can be combined, for example Bold | Italic = 3. Normal (0)
	/// means no flag is set.
	/// </summary>
	[Flags]
	public enum CRFontStyle
	{
		/// <summary>
		/// No specific typo for the text
		/// </summary>
		Normal = 0,

		/// <summary>
		/// Bold typo
		/// </summary>
		Bold = 1,
		
		/// <summary>
		/// Italic typo
		/// </summary>
		Italic = 2,

		/// <summary>
		/// Underlined typo
		/// </summary>
		Underlined = 4,

		/// <summary>
		/// Striked typo
		/// </summary>
		Striked = 8
	};

	public enum CRTextTransformation : int
	{
		/// <summary>
		/// Untouched text
		/// </summary>
		None = 0,

		/// <summary>
		/// Lower-cased text
		/// </summary>
		LowerCase = 1,

		/// <summary>
		/// Upper-cased text
		/// </summary>
		UpperCase = 2,

		/// <summary>
		/// Each first letter of the words upper-cased
		/// </summary>
		UcWords = 3,

		/// <summary>
		/// Upper-cased first letter
		/// </summary>
		UcFirst = 4
	}

	/// <summary>
	/// The values run row by row, so value / 3 gives the vertical position (0 top, 1 middle, 2
	/// bottom) and value % 3 the horizontal one.
	/// </summary>
	public enum CRTextAlign
	{
		TopLeft = 0,
		TopCenter = 1,
		TopRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		BottomLeft = 6,
		BottomCenter = 7,
		BottomRight = 8
	}
}
