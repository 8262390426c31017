/*
 * Base class for reports that take their columns from a database element library and their
 * visibility from the user profile's rights. OnBuild loads the elements, loads or reloads the
 * rights on a pooled connection released in a finally block, then calls the subclass's
 * ConstructReport to get the queries. It then runs those queries with a SQLDirectReader whose
 * ContextData is the new DataSet, routing each result to the virtual EasyReadDatas. The EasyCreate
 * helpers turn an element UID into a column, detail or level parameter. They can only run after
 * OnBuild has loaded Elements.
 */
using System;
using System.Globalization;
using System.Data;

using TemplateObjet;
using TemplateObjet.ParamsControl;

using LoadResources;

using RepGestionSQL;

using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.ReportDatas;

using ManagedReports.Elements;

using DataSet = VReport.ReportDatas.DataSet;

namespace EditionsSpec.Utils
	{
	public abstract class EasyVReport : VReport.VReport
		{
		protected abstract SQLQuery[] ConstructReport(ProgressTraitment ConstructTraitment, ISqlConnectionsPool SqlPool, CultureInfo RenderCulture);

		protected EMElementLibrary Elements = null;
		/// <summary>
		/// Rights of the current profile; null until the first OnBuild, then reloaded on each later
		/// build.
		/// </summary>
		private ManagedReports.Elements.EMElementsRightsCatalog.EMElementsRights _Rights = null;

		public EasyVReport(IParamsValues UserParams) :
			base(UserParams)
			{

			}

		/// <summary>
		/// Without loaded rights every element is treated as not allowed, which hides the columns
		/// built from it.
		/// </summary>
		protected bool HaveRightsFor(string UID)
			{
			if (_Rights == null)
				return false;

			return _Rights[UID];
			}

		/// <summary>
		/// Throws when the library is not loaded; a missing UID throws only when HandleException is
		/// true, otherwise null is returned.
		/// </summary>
		protected EMElement EasyFindElement (string ElementUID, bool HandleException)
			{
			if (Elements == null)
				throw new ArgumentException(LoadPack.Translate("La collection d'éléments n'est pas chargée, impossible de localiser les élements !"));

			EMElement Element = Elements[ElementUID];

			if ((Element == null) && (HandleException))
				throw new ArgumentException(LoadPack.StringFormat("Impossible de trouver l'élément «{0}» !", ElementUID));

			return Element;
			}

		/// <summary>
		/// "auto" returns the first label query of the element; without a match the result is null
		/// unless HandleNotFound asks for an exception.
		/// </summary>
		protected string EasyFindLibRequest (EMElement Element, string ElementLibUID, bool HandleNotFound)
			{
			foreach (EMSQLQuery SqlQuery in Element.SQLGetRowLibs)
				if ((SqlQuery.UID == ElementLibUID) || (ElementLibUID == "auto")) // Premier pour rendre les choses simples
					return SqlQuery.SQLQuery;

			if (HandleNotFound)
				throw new ArgumentException(LoadPack.StringFormat("Impossible de trouver le libellé d'élément «{0}» !", ElementLibUID));

			return null;
			}

		protected ColumnParameter EasyCreateColumn (CultureInfo RenderCulture, string ElementUID, string ElementLibUID)
			{
			return EasyCreateColumn(RenderCulture, ElementUID, ElementLibUID, VReportAgregatMode.Invariant);
			}

		/// <summary>
		/// Passes a null label UID, so the created column never gets a LibRequest.
		/// </summary>
		protected ColumnParameter EasyCreateColumn(CultureInfo RenderCulture, string ElementUID, VReportAgregatMode Aggregat)
			{
			return EasyCreateColumn(RenderCulture, ElementUID, null, Aggregat);
			}

		/// <summary>
		/// Visibility follows the profile rights, and a label query is looked up only for text
		/// columns given a non-empty label UID, failing loudly when that UID is absent.
		/// </summary>
		protected ColumnParameter EasyCreateColumn (CultureInfo RenderCulture, string ElementUID, string ElementLibUID, VReportAgregatMode Aggregat)
			{
			EMElement Element = EasyFindElement(ElementUID, true);
			ColumnParameter ColumnDesc = new ColumnParameter();

			ColumnDesc.CreateNoFormulaColumns(Element.Type, Aggregat);
			ColumnDesc.UID = Element.UID;
			ColumnDesc.Title = Element.Title;
			ColumnDesc.Name = Element.Name;
			ColumnDesc.Legend = Element.Legend;
			ColumnDesc.RenderCulture = RenderCulture;
			ColumnDesc.Visible = HaveRightsFor(Element.UID);

            if (ColumnDesc.Type == ElementFieldType.Texte && ElementLibUID != null && ElementLibUID != "")
				ColumnDesc.LibRequest = EasyFindLibRequest(Element, ElementLibUID, true);

			return ColumnDesc;
			}

		protected DetailParameter EasyCreateDetail (CultureInfo RenderCulture, string ElementUID, string ElementLibUID)
			{
			EMElement Element = EasyFindElement(ElementUID, true);
			DetailParameter ColumnDesc = new DetailParameter();

			ColumnDesc.UID = Element.UID;
			ColumnDesc.Title = Element.Title;
			ColumnDesc.Name = Element.Name;
			ColumnDesc.Legend = Element.Legend;
			ColumnDesc.RenderCulture = RenderCulture;
			ColumnDesc.Visible = HaveRightsFor(Element.UID);

			if (ColumnDesc.Type == ElementFieldType.Texte && ElementLibUID != null && ElementLibUID != "")
				ColumnDesc.LibRequest = EasyFindLibRequest(Element, ElementLibUID, true);

			return ColumnDesc;
			}

		protected LevelParameter EasyCreateLevel (CultureInfo RenderCulture, string ElementUID, string ElementLibUID)
			{
			EMElement Element = EasyFindElement(ElementUID, true);
			LevelParameter ColumnDesc = new LevelParameter();

			ColumnDesc.UID = Element.UID;
			ColumnDesc.Title = Element.Title;
			ColumnDesc.Name = Element.Name;
			ColumnDesc.Legend = Element.Legend;
			ColumnDesc.RenderCulture = RenderCulture;
			ColumnDesc.Type = Element.Type;
			ColumnDesc.Visible = HaveRightsFor(Element.UID);

			if (ColumnDesc.Type == ElementFieldType.Texte && ElementLibUID != null && ElementLibUID != "")
				ColumnDesc.LibRequest = EasyFindLibRequest(Element, ElementLibUID, true);

			return ColumnDesc;
			}

		/// <summary>
		/// Elements are reloaded on every build; rights are loaded once for UserParams.No_Profil
		/// and only refreshed afterwards.
		/// </summary>
		protected override DataSet OnBuild(ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
			{
			Elements = EMElementLibrary.CreateFromBdd(BuildTraitment, SQLLink);

			IDbConnection DBConn = SQLLink.GetConnection(BuildTraitment);
			try
				{
				if (_Rights == null)
					{
					ManagedReports.Elements.EMElementsRightsCatalog Catalog = new ManagedReports.Elements.EMElementsRightsCatalog();
					Catalog.LoadFromBdd(BuildTraitment, DBConn, UserParams.No_Profil);
					_Rights = Catalog[UserParams.No_Profil];
					}
				else
					{
					_Rights.Reload(BuildTraitment, DBConn);
					}

				}
			finally
				{
				// The connection is given back to the pool even when loading rights throws.
				SQLLink.Delock(DBConn);
				}

			// ConstructReport runs after elements and rights are available, since the EasyCreate
			// helpers need both.
			SQLQuery[] Queries = ConstructReport(BuildTraitment, SQLLink, RenderCulture);
			DataSet DataSet = new DataSet(BuildTraitment, SQLLink, this, RenderCulture);

			SQLDirectReader SqlReader = new SQLDirectReader(SQLLink, Queries);
			SqlReader.ContextData = DataSet;
			SqlReader.DatasTraitment += EasyReadDatas;
			SqlReader.Execute(BuildTraitment);

			return DataSet;
			}

		/// <summary>
		/// Adapter matching the reader's event signature; it takes the DataSet back from
		/// ContextData and forwards to the overridable reader.
		/// </summary>
		private void EasyReadDatas (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{
			DataSet DataSet = (DataSet)Reader.ContextData;

			EasyReadDatas(Reader, DataSet, SqlDataResult);
			}

		/// <summary>
		/// Default reading copies every row unchanged into the DataSet, checking for cancellation
		/// between rows.
		/// </summary>
		protected virtual void EasyReadDatas (SQLDirectReader Reader, DataSet DataSet, SQLReaderResult SqlDataResult)
			{
			object[] DataBuffer = new object[DataSet.NbDataWaited];

			while (SqlDataResult.DataReader.Read())
				{
				Reader.CancelCheck();

				SqlDataResult.DataReader.GetValues(DataBuffer);
				DataSet.AddData(DataBuffer);
				}
			}
		}
	}
