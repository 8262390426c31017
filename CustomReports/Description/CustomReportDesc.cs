using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using TemplateObjet.ParamsControl;
using LoadResources;

namespace CustomReports.Description
{
	#region Enums

	public enum CRTextAlign
	{
		[Description("En haut à gauche")]
		TopLeft,
		[Description("En haut au milieu")]
		TopCenter,
		[Description("En haut à droite")]
		TopRight,
		[Description("Au centre à gauche")]
		MiddleLeft,
		[Description("Au centre au milieu")]
		MiddleCenter,
		[Description("Au centre à droite")]
		MiddleRight,
		[Description("En bas à gauche")]
		BottomLeft,
		[Description("En bas au milieu")]
		BottomCenter,
		[Description("En bas à droite")]
		BottomRight,
	}

	/// <summary>
	/// Flag values are combined bitwise; Italic is 2 and Underline 4, so the order of declaration
	/// does not follow the values.
	/// </summary>
	[Flags]
	public enum CRTextStyle
	{
		Normal = 0,
		[Description("Gras")]
		Bold = 1,
		[Description("Souligné")]
		Underline = 4,
		[Description("Italique")]
		Italic = 2,
		[Description("Barré")]
		StrikeOut = 8,
	}
	#endregion

	/// <summary>
	/// Thickness is in tenths of a millimetre, so 5 means 0.5 mm.
	/// </summary>
	public class CRBorder
	{
		/// <summary>
		/// Couleur en texte
		/// </summary>
		[XmlElement("color")]
		[DefaultValue("Black")]
		public string ColorStr
		{
			get { return Color.Name; }
			// Color.FromName turns an unknown name into a colour with all components at zero
			// rather than throwing.
			set { Color = System.Drawing.Color.FromName(value); }
		}

		/// <summary>
		/// Couleur
		/// </summary>
		[XmlIgnore]
		public System.Drawing.Color Color = System.Drawing.Color.Black;


		/// <summary>
		/// Epaisseur en dixième de mm
		/// </summary>
		[XmlElement("thick")]
		[DefaultValue(0)]
		public int Thick = 0;
	}
	public partial class CRItem
	{
		/// <summary>
		/// Gauche
		/// </summary>
		[XmlAttribute("left")]
		public double Left = -1;
		/// <summary>
		/// Droite
		/// </summary>
		[XmlAttribute("right")]
		public double Right = -1;
		/// <summary>
		/// Haut
		/// </summary>
		[XmlAttribute("top")]
		public double Top = -1;
		/// <summary>
		/// Bas
		/// </summary>
		[XmlAttribute("bottom")]
		public double Bottom = -1;

		/// <summary>
		/// Couleur du texte en texte
		/// </summary>
		[XmlAttribute("textColor")]
		[DefaultValue("Transparent")]
		public string TextColorStr
		{
			get { return TextColor.Name; }
			set { TextColor = System.Drawing.Color.FromName(value); }
		}

		/// <summary>
		/// Couleur du texte
		/// </summary>
		[XmlIgnore]
		public Color TextColor = Color.Transparent;

		/// <summary>
		/// Couleur de fond en texte
		/// </summary>
		[XmlElement("backColor")]
		[DefaultValue("Transparent")]
		public string BackColorStr
		{
			get { return BackColor.Name; }
			set { BackColor = Color.FromName(value); }
		}

		/// <summary>
		/// Couleur du fond
		/// </summary>
		[XmlIgnore]
		public Color BackColor = Color.Transparent;

		/// <summary>
		/// Taille supplémentaire pour la police du texte
		/// </summary>
		[XmlElement("fontSize")]
		[DefaultValue(0)]
		public int FontSizeModifier = 0;

		/// <summary>
		/// Police utilisée pour le texte. Si vide, la police par défaut est utilisée
		/// </summary>
		[XmlElement("fontName")]
		public string FontName = null;

		/// <summary>
		/// Bordure
		/// </summary>
		[XmlElement("border")]
		public CRBorder Border = new CRBorder();

		/// <summary>
		/// Style du texte
		/// </summary>
		[XmlElement("textStyle")]
		[DefaultValue(CRTextStyle.Normal)]
		public CRTextStyle TextStyle = CRTextStyle.Normal;

		[XmlElement("align")]
		[DefaultValue(CRTextAlign.MiddleLeft)]
		public CRTextAlign Align = CRTextAlign.MiddleLeft;

		/// <summary>
		/// Texte à afficher
		/// </summary>
		[XmlElement("text")]
		public LocalizableString Text = new LocalizableString();

		/// <summary>
		/// Champ à lire dans le databinds spécifié
		/// </summary>
		[XmlElement("field")]
		public web_ui.Connectors.ConnectorDesc.Field Field;
	}

	[XmlInclude(typeof(CustomReportLevelableGroupDesc))]
	public class CustomReportGroupDesc
	{
		public CustomReportGroupDesc()
		{
			// Each new group gets a fresh Guid as Id, which Build uses as the connector key; a
			// deserialised Id replaces it.
			Id = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Identifiant unique du groupe
		/// </summary>
		[XmlAttribute("id")]
		public string Id;

		/// <summary>
		/// Période de validité
		/// </summary>
		[XmlElement("period")]
		public long Period;

		/// <summary>
		/// Requête de définition
		/// </summary>
		[XmlElement("query")]
		public web_ui.Connectors.ConnectorDesc.From Query;
		/// <summary>
		/// Champ principal
		/// </summary>
		[XmlElement("entity")]
		public string Entity;

		/// <summary>
		/// Champ principal
		/// </summary>
		[XmlElement("entityField")]
		public web_ui.Connectors.ConnectorDesc.WindowField EntityField = new web_ui.Connectors.ConnectorDesc.WindowField();
		/// <summary>
		/// Le groupe est-il actif
		/// </summary>
		[DefaultValue(true)]
		[XmlElement("enabled")]
		public bool Enabled = true;
		/// <summary>
		/// Entête de groupe
		/// </summary>
		[XmlElement("head")]
		public CustomReportBlock Head;
		/// <summary>
		/// Bas de page
		/// </summary>
		[XmlElement("foot")]
		public CustomReportBlock Foot;
	}

	[XmlInclude(typeof(CustomReportLevelDesc))]
	[XmlInclude(typeof(CustomReportGroupDesc))]
	public class CustomReportLevelableGroupDesc : CustomReportGroupDesc
	{
		/// <summary>
		/// Niveaux pour ce groupe
		/// </summary>
		[XmlArray("levels")]
		[XmlArrayItem("level")]
		public CustomReportLevelDesc[] Levels;
	}

	/// <summary>
	/// Description d'un niveau pour un groupe
	/// </summary>
	public class CustomReportLevelDesc
	{
		/// <summary>
		/// Champ principal
		/// </summary>
		[XmlElement("entity")]
		public string Entity;

		/// <summary>
		/// Champ principal
		/// </summary>
		[XmlElement("entityField")]
		public web_ui.Connectors.ConnectorDesc.WindowField EntityField = new web_ui.Connectors.ConnectorDesc.WindowField();
		/// <summary>
		/// Le niveau est-il actif
		/// </summary>
		[DefaultValue(true)]
		[XmlElement("enabled")]
		public bool Enabled = true;
		/// <summary>
		/// Entête de groupe
		/// </summary>
		[XmlElement("head")]
		public CustomReportBlock Head;
		/// <summary>
		/// Bas de page
		/// </summary>
		[XmlElement("foot")]
		public CustomReportBlock Foot;
	}

	public partial class CustomReportBlock
	{
		/// <summary>
		/// Calcule si besoin la taille du block suivant son contenu
		/// </summary>
		public void AutoHeight()
		{
			if (Height <= 0)
			{
				int fontSize = 0;
				// Treats one font point as 25/91 mm; the block gets twice the largest font size
				// among its items.
				double pixelSizeY = 25.0f / 91.0f;//Approximation

				if (Items != null)
					foreach (CRItem item in Items)
						if (item.FontSizeModifier + FontSizeModifier + FontSize > fontSize)
							fontSize = FontSize + FontSizeModifier + item.FontSizeModifier;

				// With a report size of 8 and no modifiers: 16 × 25/91 ≈ 4.4, rounded up to 5 mm.
				// With no items the size stays 0 and the height becomes 0.
				Height = Math.Ceiling((fontSize * 2) * pixelSizeY);
			}
		}

		/// <summary>
		/// Le block est-il actif
		/// </summary>
		[DefaultValue(true), XmlAttribute("enabled")]
		public bool Enabled = true;

		/// <summary>
		/// Saut de page avant le block
		/// </summary>
		[DefaultValue(false), XmlAttribute("pageBreakBefore")]
		public bool PageBreakBefore = false;

		/// <summary>
		/// Saut de page après le block
		/// </summary>
		[DefaultValue(false), XmlAttribute("pageBreakAfter")]
		public bool PageBreakAfter = false;
		/// <summary>
		/// Taille supplémentaire pour la police du block
		/// </summary>
		[DefaultValue(0), XmlElement("fontSize")]
		public int FontSizeModifier = 0;

		/// <summary>
		/// Couleur du texte en texte
		/// </summary>
		[XmlAttribute("textColor")]
		[DefaultValue("Transparent")]
		public string TextColorStr
		{
			get { return TextColor.Name; }
			set { TextColor = System.Drawing.Color.FromName(value); }
		}

		/// <summary>
		/// Couleur du texte
		/// </summary>
		[XmlIgnore]
		public Color TextColor = Color.Transparent;

		/// <summary>
		/// Couleur de fond en texte
		/// </summary>
		[XmlElement("backColor")]
		[DefaultValue("Transparent")]
		public string BackColorStr
		{
			get { return BackColor.Name; }
			set { BackColor = Color.FromName(value); }
		}

		/// <summary>
		/// Couleur du fond
		/// </summary>
		[XmlIgnore]
		public Color BackColor = Color.Transparent;

		/// <summary>
		/// Police utilisée pour le texte. Si vide, la police par défaut est utilisée
		/// </summary>
		[XmlElement("fontName")]
		public string FontName = null;

		/// <summary>
		/// Hauteur
		/// </summary>
		[XmlAttribute("height")]
		public double Height = 0;
		/// <summary>
		/// Eléments du block
		/// </summary>
		[XmlArray("items")]
		[XmlArrayItem("item")]
		public CRItem[] Items = null;
	}

	/// <summary>
	/// Explication d'un rapport personnalisé
	/// </summary>
	[Serializable]
	[XmlRoot("definition")]
	[XmlInclude(typeof(CustomReportLevelableGroupDesc))]
	[XmlInclude(typeof(CustomReportLevelDesc))]
	[XmlInclude(typeof(CustomReportGroupDesc))]
	public class CustomReportDesc : TemplateObjet.SerializableXml<CustomReportDesc>
	{
		/// <summary>
		/// Titre
		/// </summary>
		[XmlIgnore()]
		public LocalizableString Title = new LocalizableString();

		/// <summary>
		/// Police utilisée pour le texte. Si vide, la police par défaut est utilisée
		/// </summary>
		[XmlElement("fontName")]
		public string FontName = null;

		/// <summary>
		/// Taille de police par défaut
		/// </summary>
		[XmlElement("fontSize")]
		[DefaultValue(8)]
		public int FontSize = 8;

		/// <summary>
		/// Période de validité
		/// </summary>
		[XmlElement("period")]
		public long Period;

		/// <summary>
		/// Entête de groupe
		/// </summary>
		[XmlElement("generalHeader")]
		public CustomReportGroupDesc GeneralHeaders;

		/// <summary>
		/// Champ principal
		/// </summary>
		[XmlElement("entity")]
		public string Entity;

		/// <summary>
		/// Champ principal
		/// </summary>
		[XmlElement("entityField")]
		public web_ui.Connectors.ConnectorDesc.WindowField EntityField = new web_ui.Connectors.ConnectorDesc.WindowField();

		/// <summary>
		/// Groupes
		/// </summary>
		[XmlArray("groups")]
		[XmlArrayItem("group")]
		public CustomReportLevelableGroupDesc[] Groups;
	}



}
