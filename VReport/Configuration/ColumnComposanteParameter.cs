/*
 * Keeps a column component's aggregation mode consistent with its field type. The typed
 * constructor calls SetDefaultAgregate, which takes a default from GetDefaultValue and then passes
 * it through RestrictAgregat. RestrictAgregat can also be called on its own after AgregatMode is
 * changed, to pull a mode the type does not allow back to Invariant.
 */
using System;
using System.Collections.Generic;

namespace VReport.Configuration
{
	/// <summary>
	/// Configuration d'une composante de colonne
	/// </summary>
	[Serializable]
	public class ColumnComposanteParameter : ElementParameter
	{
		/// <summary>
		/// Starts as Sum, and only the typed constructor replaces it, so the parameterless
		/// constructor keeps Sum whatever the inherited Type is.
		/// </summary>
		public Constantes.VReportAgregatMode AgregatMode = Constantes.VReportAgregatMode.Sum;


		public ColumnComposanteParameter() { }
		/// <summary>
		/// Types not listed here keep any mode. For example, a Texte component set to Sum becomes
		/// Invariant, while one set to Count stays Count.
		/// </summary>
		public void RestrictAgregat()
		{
			switch (Type)
			{
				case Constantes.ElementFieldType.Image:
				case Constantes.ElementFieldType.RefPhoto:
					if (AgregatMode != Constantes.VReportAgregatMode.Invariant)
						AgregatMode = Constantes.VReportAgregatMode.Invariant;
					break;
				case Constantes.ElementFieldType.Date:
				case Constantes.ElementFieldType.Semaine:
				case Constantes.ElementFieldType.Quinzaine:
				case Constantes.ElementFieldType.Mois:
				case Constantes.ElementFieldType.Trimestre:
				case Constantes.ElementFieldType.Heure:
					// Date-like types keep only Count, List, Maximum or Minimum, so Sum or Average
					// falls back to Invariant.
					if (AgregatMode != Constantes.VReportAgregatMode.Count && AgregatMode != Constantes.VReportAgregatMode.List && AgregatMode != Constantes.VReportAgregatMode.Maximum && AgregatMode != Constantes.VReportAgregatMode.Minimum)
						AgregatMode = Constantes.VReportAgregatMode.Invariant;
					break;
				case Constantes.ElementFieldType.Reference:
				case Constantes.ElementFieldType.Texte:
				case Constantes.ElementFieldType.Bool:
				case Constantes.ElementFieldType.CodeBon:
				case Constantes.ElementFieldType.Enum:
					if (AgregatMode != Constantes.VReportAgregatMode.Count && AgregatMode != Constantes.VReportAgregatMode.List)
						AgregatMode = Constantes.VReportAgregatMode.Invariant;
					break;
			}
		}
		/// <summary>
		/// Types outside the listed groups, such as numeric ones, default to Sum, and UnitPrice
		/// defaults to Average.
		/// </summary>
		public static Constantes.VReportAgregatMode GetDefaultValue(Constantes.ElementFieldType Type)
		{
			switch (Type)
			{
				case Constantes.ElementFieldType.Reference:
				case Constantes.ElementFieldType.Texte:
				case Constantes.ElementFieldType.Bool:
				case Constantes.ElementFieldType.CodeBon:
				case Constantes.ElementFieldType.Enum:
				case Constantes.ElementFieldType.Image:
				case Constantes.ElementFieldType.RefPhoto:
					return Constantes.VReportAgregatMode.Invariant;
				case Constantes.ElementFieldType.Date:
				case Constantes.ElementFieldType.Semaine:
				case Constantes.ElementFieldType.Quinzaine:
				case Constantes.ElementFieldType.Mois:
				case Constantes.ElementFieldType.Trimestre:
				case Constantes.ElementFieldType.Heure:
					return Constantes.VReportAgregatMode.Invariant;
				case Constantes.ElementFieldType.UnitPrice:
					return Constantes.VReportAgregatMode.Average;
				default:
					return Constantes.VReportAgregatMode.Sum;
			}
		}
		public void SetDefaultAgregate()
		{
			// The default is set before the restriction runs, so the stored mode is one that
			// RestrictAgregat accepts for the type.
			AgregatMode = GetDefaultValue(Type);
			RestrictAgregat();
		} 
		#region Construction
		public ColumnComposanteParameter(Constantes.ElementFieldType Type)
            : base(Type)
		{
			SetDefaultAgregate();
		}
		#endregion
	}

}
