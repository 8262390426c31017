/*
 * Builds a per-client balance report from the compte table, showing for each member the balance at
 * the start date, two movement sums for the period and the balance at the end date. The
 * constructor reads the date range from the user's Date.Compte filter. OnBuild lays out one client
 * level and four money columns in ConstructReport, creates the DataSet, then fills it through
 * GetSoldes (rows dated before the start) and GetDebitsAndCreditsPeriode (rows matched by the user
 * filter). Each reader callback adds one row per member to the shared DataSet passed as
 * ContextData. BalanceClientsArgs carries options, sort, XML filter and client-name query, and
 * BalanceClientsCronArgs wraps them for scheduled runs.
 */
using System;
using System.Linq;
using System.Text;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using TemplateObjet.ParamsControl;
using Filters;
using Filters.Extractor;
using RepGestionSQL;
using TemplateObjet;
using VReport.ReportDatas;
using VReport.Formaters;
using LoadResources;
using DalvaFen;
using System.Globalization;
using InfosReaders;
using System.Diagnostics.Contracts;
using System.Drawing;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionBase;

namespace EditionsSpec.BalanceClients
{
	public class BalanceClients : VReport.VReport
	{
		private readonly BalanceClientsArgs _Args;
		private readonly DateTime _DateDeb;
		private readonly DateTime _DateFin;

		/// <summary>
		/// Eight type_reg codes; in both queries a row whose type_reg is one of these adds 0 to the
		/// CASE sum but still counts in the plain SUM(c.rg), so each balance equals minus the sum
		/// of these rows.
		/// </summary>
		private readonly String[] _OpComptables = new String[] {
			"ec",
			"rc",
			"ea",

			"ra",
			"er",
			"rr",

			"ep",
			"rp"
		};
		/// <summary>
		/// Session filter XML, passed again to every UserFilterComponent this class creates so that
		/// all queries share the same session context.
		/// </summary>
		private readonly string _XMLSessionFilter = "";

		public BalanceClients(IParamsValues userParams, string xmlSessionFilter, ISqlConnectionsPool SqlPool, BalanceClientsArgs args)
			: base(userParams)
		{
			this._Args = args;
			this._XMLSessionFilter = xmlSessionFilter;

			// This filter is built only to read the date range; it is parsed against "FROM compte"
			// and is not used to query data.
			UserFilterComponent Filter = new UserFilterComponent(SqlPool, this.UserParams, this._XMLSessionFilter);
			SafeFilter(Filter);
			Filter.FilterQuery("FROM compte");
			Filter.XMLFilter = this._Args.Filter;

			// Defaults when the filter has no Date.Compte entry: the range runs from 1990-01-01 to
			// the moment of construction, and these dates appear in the titles and bound the
			// opening-balance query.
			this._DateDeb = new DateTime(1990, 01, 01);
			this._DateFin = DateTime.Now;
			Filter Tmp;
			if (Filter.RAWFilter.TryGetValue("Date.Compte", out Tmp) == true)
			{
				// The Date.Compte entry is cast directly, so it must be a DateFilter or the cast
				// throws InvalidCastException.
				DateFilter df = (DateFilter)Tmp;
				this._DateDeb = df.GetStartTime();
				this._DateFin = df.GetEndTime();
			}
		}

		/// <summary>
		/// Resets and rebuilds the layout: one client level and four money columns, in the same
		/// order as the four values each reader callback passes to AddData.
		/// </summary>
		private void ConstructReport(ProgressTraitment LoadTraitment, CultureInfo Culture)
		{
			int ColumnOrder = 0;
			int LevelOrder = 0;

			LevelParameter Level = null;
			ColumnParameter Column = null;

			//Découpage de l'état
			this.ColumnsDesc.Clear();
			this.LevelsDesc.Clear();
			this.DetailsDesc.Clear();

			this.SetName(Culture, this.ToString(Culture));

			this.Description[Culture] = this.ToString(Culture);
			this.RefTitle[Culture] = LoadResources.LoadPack.Translate(Culture, "Client");
			#region NIVEAU UNIQUE
			Level = new LevelParameter();
			Level.Order = LevelOrder++;
			Level.Type = ElementFieldType.Reference;
			Level.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Client");
			Level.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Client");
			// The client-name query from the arguments supplies the label shown for each member
			// id.
			Level.LibRequest = this._Args.ClientsLib;
			Level.ProvideTotal = true;
			Level.Visible = true;
			Level.StyleOnCondition.TextColor = Color.Crimson;
			switch (this._Args.Sort)
			{
				case BalanceClientsSorts.ParNom:
					break;
				// "{SOLDE_FINAL}" is the UID given to the last column, so sorting, colouring and
				// hiding all depend on that UID staying unchanged.
				case BalanceClientsSorts.ParSoldeCrediteur:
					Level.SortDescription = new DataSetSorter(new DataSetSorter.Descriptor("{SOLDE_FINAL}", ReportSortOrder.Ascending), new DataSetSorter.Descriptor("", ReportSortOrder.Ascending));
					break;
				case BalanceClientsSorts.ParSoldeDebiteur:
					Level.SortDescription = new DataSetSorter(new DataSetSorter.Descriptor("{SOLDE_FINAL}", ReportSortOrder.Descending), new DataSetSorter.Descriptor("", ReportSortOrder.Ascending));
					break;
				// Any sort value other than these three stops the build here.
				default:
					throw new NotSupportedException();
			}

			// With AvecCouleur, clients whose final balance is above 0 are matched by
			// StyleCondition and take the crimson text colour set on StyleOnCondition.
			if ((this._Args.Options & BalanceClientsOptions.AvecCouleur) != 0)
			{
				Level.StyleCondition.IsActive = true;
				Level.StyleCondition.Operand1 = "{SOLDE_FINAL}";
				Level.StyleCondition.Operand2 = "0";
				Level.StyleCondition.Operator = ConditionOperator.Op1HigherThanOp2;
			}
			// Show condition on the final balance: with both flags only balances above 0 are
			// shown; with only ExclureSoldeCrediteur balances of 0 or more are shown, so -20 is
			// hidden; with only ExclureSoldeNul every balance except 0 is shown.
			if ((this._Args.Options & (BalanceClientsOptions.ExclureSoldeNul | BalanceClientsOptions.ExclureSoldeCrediteur)) != 0)
			{
				Level.ShowCondition.IsActive = true;
				Level.ShowCondition.Operand1 = "{SOLDE_FINAL}";
				Level.ShowCondition.Operand2 = "0";

				if ((this._Args.Options & (BalanceClientsOptions.ExclureSoldeNul | BalanceClientsOptions.ExclureSoldeCrediteur)) == (BalanceClientsOptions.ExclureSoldeNul | BalanceClientsOptions.ExclureSoldeCrediteur))
					Level.ShowCondition.Operator = ConditionOperator.Op1HigherThanOp2;
				else if ((this._Args.Options & BalanceClientsOptions.ExclureSoldeCrediteur) == BalanceClientsOptions.ExclureSoldeCrediteur)
					Level.ShowCondition.Operator = ConditionOperator.Op1HigherOrEqualThanOp2;
				else if ((this._Args.Options & BalanceClientsOptions.ExclureSoldeNul) == BalanceClientsOptions.ExclureSoldeNul)
					Level.ShowCondition.Operator = ConditionOperator.NotEqual;
			}

			this.LevelsDesc.Add(Level);
			#endregion
			#region Solde AU
			Column = new ColumnParameter();
			Column.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Sum);
			//MEMO : les UIDs doivent être stables
			Column.Order = ColumnOrder++;
			Column.Type = ElementFieldType.Money;
			Column.Title[Culture] = LoadResources.LoadPack.StringLangFormat(Culture, "Solde au {0}", this._DateDeb.ToString("d", Culture));
			Column.Name[Culture] = LoadResources.LoadPack.StringLangFormat(Culture, "Solde au {0}", this._DateDeb.ToString("d", Culture));
			Column.Legend[Culture] = LoadResources.LoadPack.Translate(Culture, "un montant positif indique un solde créditeur, i.e., vous devez de l'argent au client.");
			Column.Visible = true;
			// Unless SoldeAvecZero is set, zero values in the balance columns are cleared; the
			// movement columns keep their zeros.
			Column.ClearZeros = ((this._Args.Options & BalanceClientsOptions.SoldeAvecZero) == 0);
			Column.DataAreDiff = true;

			this.ColumnsDesc.Add(Column);
			#endregion
			#region Débits
			Column = new ColumnParameter();
			Column.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Sum);
			//MEMO : les UIDs doivent être stables
			Column.Order = ColumnOrder++;
			Column.Type = ElementFieldType.Money;
			Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Débits");
			Column.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Débits");
			Column.Visible = true;

			this.ColumnsDesc.Add(Column);
			#endregion
			#region Crédits
			Column = new ColumnParameter();
			Column.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Sum);
			//MEMO : les UIDs doivent être stables
			Column.Order = ColumnOrder++;
			Column.Type = ElementFieldType.Money;
			Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Crédits");
			Column.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Crédits");
			Column.Visible = true;

			this.ColumnsDesc.Add(Column);
			#endregion
			#region Solde AU
			Column = new ColumnParameter();
			Column.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Sum);
			//MEMO : les UIDs doivent être stables
			Column.UID = "{SOLDE_FINAL}";
			Column.Order = ColumnOrder++;
			Column.Type = ElementFieldType.Money;
			Column.Title[Culture] = LoadResources.LoadPack.StringLangFormat(Culture, "Solde au {0}", this._DateFin.ToString("d", Culture));
			Column.Name[Culture] = LoadResources.LoadPack.StringLangFormat(Culture, "Solde au {0}", this._DateFin.ToString("d", Culture));
			Column.Legend[Culture] = LoadResources.LoadPack.Translate(Culture, "un montant positif indique un solde créditeur, i.e., vous devez de l'argent au client.");
			Column.Visible = true;
			Column.ClearZeros = ((this._Args.Options & BalanceClientsOptions.SoldeAvecZero) == 0);
			Column.DataAreDiff = true;

			this.ColumnsDesc.Add(Column);
			#endregion
		}

		/// <summary>
		/// Sums movements per member over the rows matched by the user filter; no date clause is
		/// written here, so the Date.Compte range reaches the query only through Filter.SQLFilter.
		/// </summary>
		private void GetDebitsAndCreditsPeriode(ProgressTraitment LoadTraitment, ISqlConnectionsPool SqlPool, DataSet dataSet)
		{
			StringBuilder Sb = new StringBuilder();
			// First sum skips the _OpComptables codes, second sums every row; for a member with rg
			// 100 on an 'ec' row and 30 on another code, this gives 30 and 130.
			Sb.AppendFormat("SELECT c.no_membre, SUM(CASE WHEN c.type_reg NOT IN ({0}) THEN c.rg ELSE 0 END), SUM(c.rg) "
				+ "FROM compte AS c LEFT JOIN magasin AS m ON (m.no_magasin = c.no_magasin) "
				+ "WHERE (c.quarantaine = 0)", StringSQL.GenerationINCote(this._OpComptables));
			//On exclut le transfert
			Sb.Append(" AND (c.type_reg <> 're' AND c.type_reg <> 'ru' AND c.type_reg <> 'rf')");
			UserFilterComponent Filter = new UserFilterComponent(SqlPool, this.UserParams, this._XMLSessionFilter);
			SafeFilter(Filter);
			Filter.FilterQuery(Sb.ToString());
			Filter.XMLFilter = this._Args.Filter;
			// The user's conditions are appended only when the filter produced SQL text, keeping
			// the WHERE clause valid when it is empty.
			if (Filter.SQLFilter != "")
			{
				Sb.Append(" AND ");
				Sb.Append(Filter.SQLFilter);
			}
			Sb.Append(" GROUP BY c.no_membre");

			//Contrôle de la monnaie supportée
			InfosMonnaie[] monnaies = InfosMagasin.CreateFromBase(LoadTraitment, SqlPool, null).GetSelectedMonnaies(Filter);
			if (monnaies.Length > 1)
				throw new ArgumentException(LoadResources.LoadPack.Translate("La balance ne peut pas être demandée pour des magasins aux monnaies différentes !"));
			if (monnaies.Length > 0)
				dataSet.SetLibelleMonnaie(monnaies[0].Nom);
			else
				dataSet.SetLibelleMonnaie("");

			SQLDirectReader Reader = new SQLDirectReader(SqlPool, Sb.ToString());
			Reader.ContextData = dataSet;
			Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.getDebitsCredits_DatasTraitment);
			Reader.Execute(LoadTraitment);
		}
		/// <summary>
		/// Called by the reader with the result set; for each member it writes the period values
		/// into the shared DataSet.
		/// </summary>
		private void getDebitsCredits_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			DataSet ReportDataSet = (DataSet)Reader.ContextData;
			while (SqlDataResult.DataReader.Read() == true)
			{
				Object LevelID = SqlDataResult.DataReader.GetValue(0);
				decimal debiteurSolde = SqlDataResult.DataReader.GetDecimal(1);
				decimal crediteurSolde = SqlDataResult.DataReader.GetDecimal(2);

				// Values go to Débits, Crédits and the final balance; with the example of 30 and
				// 130 this gives Débits 130, Crédits 30 and a final-balance change of 30 - 130 =
				// -100. The opening column gets null.
				ReportDataSet.AddData(LevelID, null, crediteurSolde, debiteurSolde, debiteurSolde - crediteurSolde);
			}
		}

		/// <summary>
		/// Computes each member's balance from all rows dated strictly before _DateDeb, which
		/// becomes the opening balance and the starting part of the final balance.
		/// </summary>
		private void GetSoldes(ProgressTraitment LoadTraitment, ISqlConnectionsPool SqlPool, DataSet dataSet)
		{
			StringBuilder Sb = new StringBuilder();
			// The same two sums as the period query, here subtracted in SQL, so one value per
			// member is returned.
			Sb.AppendFormat("SELECT c.no_membre, SUM(CASE WHEN c.type_reg NOT IN ({0}) THEN c.rg ELSE 0 END) - SUM(c.rg) "
				+ "FROM compte AS c LEFT JOIN magasin AS m ON (m.no_magasin = c.no_magasin) "
				+ "WHERE (c.quarantaine = 0)", StringSQL.GenerationINCote(this._OpComptables));
			Sb.AppendFormat(" AND (c.date_vte < '{0}')", StringSQL.FormatSQLDate(this._DateDeb));
			//On exclut le transfert
			Sb.Append(" AND (c.type_reg <> 're' AND c.type_reg <> 'ru' AND c.type_reg <> 'rf')");
			UserFilterComponent Filter = new UserFilterComponent(SqlPool, this.UserParams, this._XMLSessionFilter);
			SafeFilter(Filter);
			// Date.Compte is marked as not extractable before FilterQuery runs, so the date range
			// in the user filter is kept out of this query while the other conditions still apply.
			Filter.AddImpossibleExtraction(new[] { "Date.Compte" });
			Filter.FilterQuery(Sb.ToString());
			Filter.XMLFilter = this._Args.Filter;
			if (Filter.SQLFilter != "")
			{
				Sb.Append(" AND ");
				Sb.Append(Filter.SQLFilter);
			}
			Sb.Append(" GROUP BY c.no_membre");

			SQLDirectReader Reader = new SQLDirectReader(SqlPool, Sb.ToString());
			Reader.ContextData = dataSet;
			Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.getSoldes_DatasTraitment);
			Reader.Execute(LoadTraitment);
		}
		/// <summary>
		/// Each member's earlier balance goes to both the opening column and the final column. Both
		/// columns aggregate with Sum, so the final value adds this amount to the period change,
		/// for example -50 and -100 giving -150.
		/// </summary>
		private void getSoldes_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			DataSet ReportDataSet = (DataSet)Reader.ContextData;
			while (SqlDataResult.DataReader.Read() == true)
			{
				Object LevelID = SqlDataResult.DataReader.GetValue(0);
				decimal soldeCrediteur = SqlDataResult.DataReader.GetDecimal(1);

				ReportDataSet.AddData(LevelID, soldeCrediteur, null, null, soldeCrediteur);
			}
		}

		/// <summary>
		/// Registers the two progress steps that OnBuild later selects by index 0 and 1.
		/// </summary>
		public override void OnCreateTraitment(ProgressTraitment TraitmentToUpdate)
		{
			TraitmentToUpdate.Title = this.ToString();
			TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Chargement des données"), LoadResources.LoadPack.Translate("Téléchargement des informations et construction de la balance..."), false));
			TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Mise en forme des données"), LoadResources.LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées"), false));
		}

		protected override DataSet OnBuild(ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, System.Globalization.CultureInfo RenderCulture)
		{
			// Step 0 is given three units, matching the three increments of CurrentNbMade done
			// before the switch to step 1.
			BuildTraitment.Stats.ChangeToStep(0, 3);

			// Report options are forced on each build: tree collapse enabled, sub-totals, graph,
			// column enlarging and pretty output turned off, and oversize allowed.
			this.Options &= ~ReportOptions.ENLARGE_COLUMNS;
			this.Options |= ReportOptions.ALLOW_EXCEED_SIZE;
			this.Options &= ~ReportOptions.ALLOW_TREE_COLLAPSE;
			this.Options |= ReportOptions.ENABLE_COLLAPSED_TREE;
			this.Options &= ~ReportOptions.PrimaryGraph;
			this.Options |= ReportOptions.WITHOUT_SUB_TOTAL;
			this.Options &= ~ReportOptions.PRETTY_OUTPUT;

			BuildTraitment.Stats.CurrentNbMade++;
			// The layout must exist before the DataSet is created, since the DataSet receives this
			// report and the callbacks fill values by column position.
			this.ConstructReport(BuildTraitment, RenderCulture);

			DataSet ReportDataSet = new DataSet(BuildTraitment, SQLLink, this, RenderCulture);

			BuildTraitment.Stats.CurrentNbMade++;
			// Both queries write into the same DataSet, so a member found by only one of them
			// still gets a row.
			this.GetSoldes(BuildTraitment, SQLLink, ReportDataSet);
			this.GetDebitsAndCreditsPeriode(BuildTraitment, SQLLink, ReportDataSet);

			BuildTraitment.Stats.ChangeToStep(1, 2);
			BuildTraitment.Stats.CurrentNbMade++;

			return ReportDataSet;
		}

		public override VReportFormater CreateDefaultFormater()
		{
			// Adds nothing to the base formatter.
			return base.CreateDefaultFormater();
		}

		public override string ToString()
		{
			return this.ToString(LoadResources.LoadPack.CurrentCulture);
		}

		public string ToString(CultureInfo culture)
		{
			// Title built from the start and end dates, each formatted as a short date in the
			// given culture.
			return LoadResources.LoadPack.StringLangFormat(culture, "Balance clients du {0} au {1}", this._DateDeb.ToString("d", culture), this._DateFin.ToString("d", culture));
		}

		/// <summary>
		/// Marks four filter keys as not extractable; every filter built in this class goes through
		/// it before FilterQuery.
		/// </summary>
		public static void SafeFilter(FilterComponent filter)
		{
			filter.AddImpossibleExtraction(new[] {
				"Decimal.CompteRg",
				"CaisseCompte",
				"Reglements",
				"Date.CompteDiff"
			});
		}
	}

	public class BalanceClientsArgs : TemplateObjet.SerializableXml<BalanceClientsArgs>
	{
		/// <summary>
		/// Defaults: hide zero final balances, colour balances above 0, sort by client name, and no
		/// user filter.
		/// </summary>
		public BalanceClientsOptions Options = BalanceClientsOptions.ExclureSoldeNul | BalanceClientsOptions.AvecCouleur;
		public BalanceClientsSorts Sort = BalanceClientsSorts.ParNom;
		public String Filter = "";
		/// <summary>
		/// Returns the member number, an empty second field and the upper-cased last name joined to
		/// the capitalised first name, using PostgreSQL-style casts.
		/// </summary>
		public String ClientsLib = "SELECT no_membre, '', CONCAT(UPPER(nom)::varchar, ' '::varchar, INITCAP(prenom)::varchar) FROM membre";
	}
	public class BalanceClientsCronArgs : TemplateObjet.SerializableXml<BalanceClientsCronArgs>
	{
		public RepGestionBase.Utilitaire.TacheCron.CronArgsReport ReportOptions = new RepGestionBase.Utilitaire.TacheCron.CronArgsReport();
		public BalanceClientsArgs BalanceOptions = new BalanceClientsArgs();
		public BalanceClientsCronArgs()
			: base()
		{
			// Default output name joins the product name, the translated report title and a brace
			// placeholder suffix.
			this.ReportOptions.Name = LoadResources.LoadPack.ProductName + "-" + LoadResources.LoadPack.Translate("Balance clients") + "-{y}-{m}-{d}-{h}-{i}";
		}
	}
}
