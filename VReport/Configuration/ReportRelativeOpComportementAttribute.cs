using System;

namespace VReport.Configuration
{
	/// <summary>
	/// Spécifie le comportement des composantes par rapport aux opérations relatives
	/// </summary>
	/// <remarks>
	/// Normalement les colonnes et N-valeurs contrairement des N-libelles
	/// présentent le même comportement par rapport a la classes d'opérations relatives.
	/// </remarks>
	public class ReportRelativeOpComportementAttribute : Attribute
	{
		/// <summary>
		/// Besoin de la savauge de la donnée originale
		/// </summary>
		public bool NeedOriginalDataBackup = false;
		/// <summary>
		/// Mode ration propostionelle du calcul relatif (calcul multiplicatif)
		/// </summary>
		public bool IsPercentage = false;
		/// <summary>
		/// Mode calcul de différence
		/// </summary>
		public bool IsDataDiff = false;


		/// <summary>
		/// The parameter spelled NeedOrignalDataBackup sets the field NeedOriginalDataBackup.
		/// </summary>
		public ReportRelativeOpComportementAttribute(bool NeedOrignalDataBackup, bool IsPercentage, bool IsDataDiff)
		{
			NeedOriginalDataBackup = NeedOrignalDataBackup;
			this.IsPercentage = IsPercentage;
			this.IsDataDiff = IsDataDiff;
		}

        /// <summary>
        /// Renvoi les informations second l'enumaration passée en paramètre
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ReportRelativeOpComportementAttribute ReturnAttribute(object value)
		{
			try
			{
				// value must be an enum member carrying this attribute; a non-member, a missing
				// attribute or a null value returns null through the catch.
				System.Reflection.FieldInfo fi = value.GetType().GetField(Enum.GetName(value.GetType(), value));
				return (ReportRelativeOpComportementAttribute)fi.GetCustomAttributes(typeof(ReportRelativeOpComportementAttribute), false)[0];
			}
			catch
			{
				return null;
			}
		}
	}
}
