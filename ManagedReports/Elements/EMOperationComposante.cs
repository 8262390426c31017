using LoadResources;
using System.Globalization;
using VReport.Configuration;
using VReport.Constantes;

namespace ManagedReports.Elements
{
	/// <summary>
	/// One aggregated reference to an SQL element inside an operation formula.
	/// </summary>
	public class EMOperationComposante
	{
		public EMSQLElement SqlElement;
		public VReportAgregatMode AgregatMode = VReportAgregatMode.Sum;

		public EMOperationComposante()
		{
		}

		public EMOperationComposante(EMSQLElement sqlElement)
		{
			SqlElement = sqlElement;
		}

		public EMOperationComposante(EMSQLElement sqlElement, VReportAgregatMode agregatMode)
			:
			this(sqlElement)
		{
			AgregatMode = agregatMode;
		}

		/// <summary>The reference unique identifier corresponding to this composant.</summary>
		public string UID
		{
			get
			{
				// Same text as Encode, e.g. "{{uid}/Sum}", which is the token form the formula
				// parser matches.
				return Encode();
			}
		}

		public string GetHumanLegend(CultureInfo renderCulture, bool completeLegend = true)
		{
			string RetStr;
			switch (AgregatMode)
			{
				//Pour le moment, ces techniques de traduction sont inutiles, mais peuvent peut-être servir un jour...
				case VReportAgregatMode.Average: RetStr = LoadPack.StringLangFormat(renderCulture, "Moyenne de {0}", SqlElement.Name.Translate(renderCulture)); break;
				case VReportAgregatMode.Sum: RetStr = LoadPack.StringLangFormat(renderCulture, "Somme de {0}", SqlElement.Name.Translate(renderCulture)); break;
				case VReportAgregatMode.Minimum: RetStr = LoadPack.StringLangFormat(renderCulture, "Minimum de {0}", SqlElement.Name.Translate(renderCulture)); break;
				case VReportAgregatMode.Maximum: RetStr = LoadPack.StringLangFormat(renderCulture, "Maximum de {0}", SqlElement.Name.Translate(renderCulture)); break;
				default: RetStr = LoadPack.StringLangFormat(renderCulture, "{0}", SqlElement.Name.Translate(renderCulture)); break;
			}
			// The legend is appended in parentheses only when it translates to a non-empty string.
			if (null != SqlElement.Legend && completeLegend)
			{
				string l = SqlElement.Legend.Translate(renderCulture);
				if (l != "")
					RetStr += " (" + l + ")";
			}
			return RetStr;
		}

		public override string ToString()
		{
			return ColumnParameter.GetTitleWithAgregat(LoadPack.CurrentCulture, AgregatMode, SqlElement.Title.ToString());
		}

		/// <summary>
		/// Encode the composant data to re-use it later, for example in analyze
		/// preferences.
		/// </summary>
		/// <returns>The encoded version of the composant.</returns>
		public string Encode()
		{
			// Changing this format breaks the formula parsing in LinkWithContext and saved encoded
			// values.
			return "{" + SqlElement.UID + "/" + AgregatMode.ToString() + "}";
		}
	}
}
