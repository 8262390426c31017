using System;
using System.ComponentModel;
using System.Drawing;

namespace VReport.Configuration
{
	/// <summary>
	/// Représente un style, simplifié pour un composante visuelle type texte ou couleur.
	/// </summary>
    [Serializable]
	public class ElementStyle
	{
        /// <summary>
        /// Couleur du texte
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
		public Color TextColor = Color.Black;

        /// <summary>
        /// Couleur arrière plan
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
		public Color BackColor = Color.White;

        /// <summary>
        /// Style du texte affiché
        /// </summary>
        [System.ComponentModel.DefaultValue(FontStyle.Regular)]
		public FontStyle TextStyle = FontStyle.Regular;

        /// <summary>
        /// Joue le role du couverteur des couleurs de texte et de fond vers des type string
        /// </summary>
        /// <param name="Color">Couleur</param>
        /// <returns>couleur en string</returns>
		private string ColorToString(Color Color)
		{
			// Colours are stored as text through the string properties, because Color fields are
			// skipped by XML serialization.
			return TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(Color);
		}
        /// <summary>
        /// Joue le role du couverteur des couleurs de texte et de fond vers des type string
        /// </summary>
        /// <param name="Color">Couleur</param>
        /// <returns>retourne la couleur</returns>
        private Color StringToColor(string Color)
		{
			// An unreadable colour name throws from the converter.
			return (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(Color);
		}

        /// <summary>
        /// Couleur du texte
        /// </summary>
        [System.ComponentModel.DefaultValue("Black")]
        public string StrTextColor
        {
            // The DefaultValue "Black" and "White" match the field initialisers, so default
            // colours are left out of the XML.
            get { return ColorToString(TextColor); }
            set { TextColor = StringToColor(value); }
        }

        /// <summary>
        /// Couleur du arrière plan
        /// </summary>
        [System.ComponentModel.DefaultValue("White")]
        public string StrBackColor
        {
            get { return ColorToString(BackColor); }
            set { BackColor = StringToColor(value); }
        }

		/// <summary>
		/// Défini le style idéal style
		/// </summary>
		/// <param name="Style">Style type</param>
		/// <returns>defaut sinon</returns>
        public bool IsSame(ElementStyle Style)
        {
            // Style must not be null.
            if (TextColor == Style.TextColor && BackColor == Style.BackColor && TextStyle == Style.TextStyle)
                return true;
            return false;
        }

        /// <summary>
        /// Rendu en chaine de l'inforlation passé par les crochets ("normal /")
        /// </summary>
        /// <returns></returns>
		public override string ToString()
		{
			// Default black on white with regular text displays as "normal".
			if (TextColor == Color.Black && BackColor == Color.White && TextStyle == FontStyle.Regular)
				return "normal";
			else
				return TextStyle + " " + TextColor + "/" + BackColor;
		}
    }

}
