/*
 * Turns a custom report description, kept as XML in a user parameter, into SQL connectors and
 * fetched rows, then hands the report to a formatter for drawing. A report is built from a
 * description or loaded by name through GetConfigurationFor, which reads the parameter whose key
 * GetParamName derives. Build first calls CheckReport to clone the description into a work copy
 * and fill in missing collections and block heights. It then gives each bound field a unique UID
 * and the entity fields that window it, creates one connector for each group that has a query, and
 * fetches that connector's rows. Render wraps the report in a CustomReportFormater for the chosen
 * culture.
 */
using System;
using System.Globalization;
using System.Xml;
using LoadResources;
using ManagedReports;
using ManagedReports.Elements;
using PdfSharp.Drawing;
using RepGestionBase;
using RepMetier;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport;
using VReport.Formaters;
using VReport.Utilitaires;
using web_ui;
using web_ui.Connectors;
using static ManagedReports.Elements.EMElementsRightsCatalog;
using System.Xml.Serialization;
using CustomReports.Description;

namespace CustomReports
{
	/// <summary>
	/// Définition du rapport
	/// </summary>
	public class CustomReport : SerializableXml<CustomReport>
	{
		/// <summary>
		/// Serialized description as loaded or given; Build never edits it, only the clone held in
		/// _WorkReportDescription.
		/// </summary>
		private CustomReports.Description.CustomReportDesc _OriginalReportDescription = null;
		/// <summary>
		/// Rebuilt on each CheckReport call as an XML round-trip copy of the description, so the
		/// UID suffixes Build appends start fresh each time instead of piling up.
		/// </summary>
		private CustomReports.Description.CustomReportDesc _WorkReportDescription = null;
		/// <summary>
		/// Rows fetched by Build, keyed by group Id; null until Build has run.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<MetierData>> _Datas = null;
		/// <summary>
		/// Connector for each group Id, the one that produced the matching rows in _Datas.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, GenericConnector> _GenericConnectors = null;

		/// <summary>
		/// Description originale
		/// </summary>
		[System.Xml.Serialization.XmlElement("definition")]
		public CustomReports.Description.CustomReportDesc ReportDescription
		{
			get { return _OriginalReportDescription; }
			set { _OriginalReportDescription = value; }
		}
		/// <summary>
		/// Description travail
		/// </summary>
		[XmlIgnore]
		public CustomReports.Description.CustomReportDesc WorkReportDescription
		{
			get { return _WorkReportDescription; }
		}
		/// <summary>
		/// Retourne le titre du rapport dans la culture demandée
		/// </summary>
		/// <param name="culture"></param>
		/// <returns></returns>
		public string GetReportName(CultureInfo culture)
		{
			return _OriginalReportDescription.Title[culture];
		}


		#region Constructeurs

		/// <summary>
		/// Constructeur vide pour la sérialisation
		/// </summary>
		public CustomReport()
		{
		}

		/// <summary>
		/// Constructeur depuis une description
		/// </summary>
		/// <param name="description"></param>
		public CustomReport(CustomReports.Description.CustomReportDesc description)
		{
			_OriginalReportDescription = description;
		}


		/// <summary>
		/// Loads the description from the user parameter for reportName; the chained constructor
		/// runs first, so the null check below tells whether that parameter was missing or empty.
		/// </summary>
		public CustomReport(IParamsValues userParams, string reportName)
			: this(GetConfigurationFor(userParams, reportName))
		{
			if (_OriginalReportDescription == null)
			{
				string msg = "Edition {0} non trouvée";
				throw new LException(msg, reportName);
			}
		}
		#endregion

		#region Config

		/// <summary>
		/// Returns null when the parameter text is null or empty; any other text, whitespace
		/// included, is parsed by LoadFromXMLWithError.
		/// </summary>
		public static CustomReports.Description.CustomReportDesc GetConfigurationFor(IParamsValues userParams, string configurationName)
		{
			CustomReports.Description.CustomReportDesc ret = null;
			string xml = userParams.GetString(GetParamName(configurationName));
			if (!(xml == null || xml == ""))
				ret = CustomReports.Description.CustomReportDesc.LoadFromXMLWithError(xml);

			return ret;
		}

		public static string GetParamName(string configurationName)
		{
			// Example: "Sales" gives "CUSTOMREPORT_DESCRIPTION_SALES", so lookups ignore the case
			// of the report name; a null name throws NullReferenceException.
			return "CUSTOMREPORT_DESCRIPTION_"+configurationName.ToUpper();
		}

		/// <summary>
		/// Fabrique un paramètre par défaut
		/// </summary>
		/// <returns></returns>
		public static Param CreateDefaultForReport(string reportName, CustomReports.Description.CustomReportDesc description)
		{
			// Stores the description's XML under the key from GetParamName, so GetConfigurationFor
			// can read it back; the parameter is created as a structured-text user option.
			return new Param("misc", GetParamName(reportName), string.Format("Définition de l'édition '{0}'", reportName), ParamType.PTStructuredText,
				description.ToXml(),
				ParamLocation.UserOption, "");
		}
		#endregion

		#region Controle

		/// <summary>
		/// Null blocks are left as they are; otherwise a missing item list becomes empty, and a
		/// height of zero or less is computed by AutoHeight from the largest effective font size,
		/// e.g. 10 gives ceil(20 × 25 / 91) = 6.
		/// </summary>
		private void CheckBlock(CustomReports.Description.CustomReportBlock block)
		{
			if (block != null)
			{
				if (block.Items == null)
					block.Items = new CRItem[0];
				if (block.Height <= 0)
					block.AutoHeight();
			}

		}
		private void CheckReport()
		{
			if (_OriginalReportDescription == null)
				throw new Exception(LoadPack.Translate("La définition du rapport personnalisé n'a pas été fournie"));

			// Clones by serializing to XML and reading it back, so the normalization here and the
			// UID edits in Build never reach the serialized description.
			_WorkReportDescription = CustomReportDesc.LoadFromXML(_OriginalReportDescription.ToXml());

			// Null collections are replaced by empty ones so Build and the loops below can iterate
			// without null checks.
			if (_WorkReportDescription.Groups == null)
				_WorkReportDescription.Groups = new CustomReportLevelableGroupDesc[0];

			if (_WorkReportDescription.GeneralHeaders == null)
				_WorkReportDescription.GeneralHeaders = new CustomReportGroupDesc();
			CheckBlock(_WorkReportDescription.GeneralHeaders.Head);
			CheckBlock(_WorkReportDescription.GeneralHeaders.Foot);

			foreach (CustomReportLevelableGroupDesc group in _WorkReportDescription.Groups)
			{
				CheckBlock(group.Head);
				CheckBlock(group.Foot);
				if (group.Levels == null)
					group.Levels = new CustomReportLevelDesc[0];
				foreach (CustomReportLevelDesc level in group.Levels)
				{
					CheckBlock(level.Head);
					CheckBlock(level.Foot);

				}

			}
		}

		#endregion

		/// <summary>
		/// Indique si le rendu est vide
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// Always false, so the formatter's IsEmpty also reports false.
				return false;
			}
		}

		#region Rendu

		/// <summary>
		/// A value starting with '{' is passed as a UID reference; anything else is wrapped as an
		/// SQL field expression in an EMSQLElement.
		/// </summary>
		private ConnectorDesc.WindowField CreateWindowField(string UIDOrSQL)
		{
			if (UIDOrSQL.StartsWith("{"))
				return new ConnectorDesc.WindowField(UIDOrSQL,null);
			else
			{
				EMSQLElement EMSQLField = new EMSQLElement();
				EMSQLField.SQLField = new EMSQLField(UIDOrSQL);
				return new ConnectorDesc.WindowField(null, EMSQLField);
			}
		}
		/// <summary>
		/// A level of -1 stands for a group's own head or foot.
		/// </summary>
		private void BuildItems(ConnectorDesc connDesc, System.Collections.Generic.IEnumerable<CustomReports.Description.CRItem> items, ref int fieldUniqueId, CustomReports.Description.CustomReportLevelableGroupDesc group, int level)
		{
			foreach(CustomReports.Description.CRItem item in items)
			{
				if (item.Field != null)
				{
					// The shared counter keeps UIDs unique across the whole report: fields "{A}"
					// then "{B}" become "{A}/0" and "{B}/1", even when they sit in different
					// groups.
					item.Field.UID += "/" + (fieldUniqueId++);

					System.Collections.Generic.List<ConnectorDesc.WindowField> Fields = new System.Collections.Generic.List<ConnectorDesc.WindowField>();

					// The window list always starts with the report entity, then adds each level
					// entity from 0 through level: level -1 adds none, and level 1 adds levels 0
					// and 1 for three entries in all; with no levelable group only the report
					// entity is used.
					Fields.Add(CreateWindowField(_WorkReportDescription.Entity));

					if (group != null)
					{
						for (int idx = 0; idx <= level; idx++)
						{
							Fields.Add(CreateWindowField(group.Levels[idx].Entity));
						}
					}

					item.Field.WindowedBy = Fields.ToArray();
					connDesc.Fields.Add(item.Field);
				}
			}
		}
		/// <summary>
		/// Rebuilds the work copy each time, so a second call discards the earlier UIDs, connectors
		/// and rows.
		/// </summary>
		public void Build(ContexteMetier context, EMElementLibrary library, EMElementsRights libraryRights, string selector)
		{
			CheckReport();

			System.Collections.Generic.Dictionary<string, ConnectorDesc> Connectors = new System.Collections.Generic.Dictionary<string, ConnectorDesc>();

			int fieldUniqueId=0;

			// This same EntityField object is added to every group's connector below.
			_WorkReportDescription.EntityField.UID += "/custom-report-entity";

			System.Collections.Generic.List<CustomReportGroupDesc> groups = new System.Collections.Generic.List<CustomReportGroupDesc>();
			// The general header group is handled first, then each group; a group without a Query
			// gets no connector and no data.
			groups.Add(_WorkReportDescription.GeneralHeaders);

			groups.AddRange(_WorkReportDescription.Groups);

			foreach (CustomReportGroupDesc group in groups)
			{
				if (group.Query != null)
				{
					// The query's join field is set to the literal "1" before the query becomes
					// the connector's only source.
					group.Query.JoinField = "1";

					ConnectorDesc desc = new ConnectorDesc(new ConnectorDesc.From[] { group.Query });
				
					EMSQLElement EMSQLField = new EMSQLElement();
					EMSQLField.SQLField = new EMSQLField(_WorkReportDescription.Entity);

					desc.Fields.Add(_WorkReportDescription.EntityField);

					// The cast yields null for a plain group, so its items are windowed by the
					// report entity alone.
					CustomReportLevelableGroupDesc lchildGroup = group as CustomReportLevelableGroupDesc;

					if (group.Head != null)
						BuildItems(desc, group.Head.Items, ref fieldUniqueId, lchildGroup, -1);
					if (group.Foot != null)
						BuildItems(desc, group.Foot.Items, ref fieldUniqueId, lchildGroup, -1);

					CustomReportLevelableGroupDesc childGroup = group as CustomReportLevelableGroupDesc;
					if (childGroup != null)
					{
						// Level index handed to BuildItems, so fields in level n are windowed by
						// levels 0 to n.
						int level = 0;

						foreach (CustomReports.Description.CustomReportLevelDesc level_1 in childGroup.Levels)
						{
							desc.Fields.Add(level_1.EntityField);

							if (level_1.Head != null)
								BuildItems(desc, level_1.Head.Items, ref fieldUniqueId, lchildGroup, level);
							if (level_1.Foot != null)
								BuildItems(desc, level_1.Foot.Items, ref fieldUniqueId, lchildGroup, level);
							level++;
						}
					}
					// Keyed by group Id; two groups with the same Id make Add throw.
					Connectors.Add(group.Id, desc);
				}
			}

			_Datas = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<MetierData>>();
			_GenericConnectors = new System.Collections.Generic.Dictionary<string, GenericConnector>();
			foreach (System.Collections.Generic.KeyValuePair<string, ConnectorDesc> entry in Connectors)
			{
				SqlConnector connector = new SqlConnector(context, library, libraryRights, entry.Value);
				// Each connector gets the selector as auto-filter data at index 0, and its rows
				// are fetched at once with arguments 0 and -1.
				connector.SetAutoFilterData(0, selector);
				_GenericConnectors.Add(entry.Key, connector);

				_Datas.Add(entry.Key, connector.FetchDatas(context, 0, -1));
			}
		}
		public IPrintableFormater Render(ContexteMetier context, CultureInfo renderCulture = null)
		{
			// Without an explicit culture, the user's profile culture is used.
			if (renderCulture == null)
				renderCulture = context.UserParam.ProfilCulture;

			return new CustomReportFormater(this, context.UserParam, renderCulture);
		}
		#endregion
  
  }
} // namespace
