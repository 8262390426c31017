/*
 * Converts a rate held as a double to percentage text and back. Text is parsed, divided by 100
 * when it has a % sign or exceeds 1, then clamped to 0–1; a double is multiplied by 100, rounded
 * and suffixed with " %". Any other type goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace TemplateObjet
{
	/// <summary>
	/// Convertit un taux (double de 0 à 1) en texte de pourcentage ("85 %") et inversement, pour la grille de propriétés.
	/// </summary>
	public class PourcentageConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string Texte = ((string)value).Replace("%", "").Trim();
				// A null culture falls back to the current culture; text left empty or
				// non-numeric, such as "%", makes double.Parse throw.
				double Pourcentage = double.Parse(Texte, NumberStyles.Float, culture ?? CultureInfo.CurrentCulture);
				// "85 %" comme "85" donnent 0,85 ; une valeur déjà entre 0 et 1 sans signe % est gardée telle quelle
				if (((string)value).IndexOf('%') >= 0 || Pourcentage > 1.0)
					Pourcentage = Pourcentage / 100.0;
				// Example: "150 %" gives 1.5 and is clamped to 1; "-5" is not divided, so it is
				// clamped to 0.
				if (Pourcentage < 0.0) Pourcentage = 0.0;
				if (Pourcentage > 1.0) Pourcentage = 1.0;
				return Pourcentage;
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is double)
			{
				// Example: 0.854 gives 85.4, which rounds to 85 and is shown as "85 %".
				double Pourcentage = Math.Round((double)value * 100.0);
				return Pourcentage.ToString(culture ?? CultureInfo.CurrentCulture) + " %";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
