/*
 * Builds the daily sheet report for sales: one page per ticket header (entvte row), its sale
 * debits, detail lines and columns for seller, brand, quantity, prices, gap, line nature, till
 * discount and payment. ConstructReport sets the levels and columns and returns five SQL queries,
 * four of them narrowed by the same Filter. EasyReadDatas then consumes each result by query UID.
 * Query 0 feeds the report rows and creates a FeuilleJourneeJourneeData per no_entvte in
 * _JourneeExtraDatas. Queries 1, 2 and 4 enrich those entries with debits, payments and
 * store/till/date data, and query 3 fills _DescReglements. level_GetLibelle reads the
 * store/till/date data back to label each journée.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.API;

using LoadResources;

using RepGestionSQL;
using DalvaFen;

using InfosReaders;

using EditionsSpec.Utils;

using VReport;
using VReport.Configuration;
using VReport.ReportDatas;
using VReport.Constantes;
using VReport.Formaters;


using Filters;
using static Filters.Extractor.Filters;

namespace EditionsSpec.FeuilleJournee
	{
	public class FeuilleJournee : EasyVReport
		{
		/// <summary>
		/// Optional filter; when null no WHERE clause is added to any query and no textual filters
		/// are shown.
		/// </summary>
		public FilterComponent Filter = null;

		internal FeuilleJourneeColumnsDescriber _ColumnsDescriber = new FeuilleJourneeColumnsDescriber();
		/// <summary>
		/// Per-journée side data keyed by the no_entvte value exactly as the reader returns it, so
		/// lookups in the read cases and in level_GetLibelle must use that same boxed value.
		/// </summary>
		internal Dictionary<object, FeuilleJourneeJourneeData> _JourneeExtraDatas = new Dictionary<object, FeuilleJourneeJourneeData>();
		InfosMagasins _Magasins = null;
		/// <summary>
		/// Payment descriptions keyed by no_reglement; cleared and refilled each time query 3 is
		/// read.
		/// </summary>
		internal Dictionary<object, ReglementDesc> _DescReglements = new Dictionary<object, ReglementDesc>();

		/// <summary>
		/// Gives only the bare FROM clause on entvte, the table that every filtered query below
		/// reaches under the alias e.
		/// </summary>
		public static string GetQueryForFilter ()
			{
			return "FROM entvte";
			}

		/// <summary>
		/// Display data for one payment type as built from query 3: Code is the upper-cased
		/// type_reg and Libelle is that code followed by the styled short label.
		/// </summary>
		public class ReglementDesc
			{
			public string Id = "";
			public string Code = "";
			public string Libelle = "";
			public ComportementReglement Comportement;

			public ReglementDesc(string Id, string Code, string Libelle, ComportementReglement Comportement)
				{
				this.Id = Id; this.Code = Code; this.Libelle = Libelle; this.Comportement = Comportement;
				}
			}

		public FeuilleJournee(IParamsValues UserParams) :
			base(UserParams)
			{
			SetName(LoadPack.Translate("Feuille de journée"));
			}

		public override VReportFormater CreateDefaultFormater()
			{
			return new FeuilleJourneeFormater();
			}

		/// <summary>
		/// Returns null for an id that query 3 did not load, so callers must handle a missing
		/// description.
		/// </summary>
		public ReglementDesc GetReglementDesc (object Id)
			{
			if (_DescReglements.ContainsKey(Id))
				return _DescReglements[Id];
			else
				return null;
			}

		/// <summary>
		/// Declares levels and columns on the report, then returns queries indexed by their UID 0
		/// to 4, which is the value EasyReadDatas switches on.
		/// </summary>
		protected override SQLQuery[] ConstructReport(ProgressTraitment BuildTraitment, ISqlConnectionsPool SqlPool, CultureInfo RenderCulture)
			{
			SQLQuery[] Queries = new SQLQuery[5];

			// Turns the main total line, page headers, head and classic titles and page-number
			// decorations back on, and marks the report as having hidden columns.
			Options &= ~ReportOptions.NoMainTotalLine;
			Options &= ~ReportOptions.SkipPagesHeader;
			Options |= ReportOptions.vrReportHaveHidenColumns;
			Options &= ~ReportOptions.vrHideHeadTitles; // On le rétablit pour cette édition
			Options &= ~ReportOptions.vrShowPageNoDecorations;
			Options &= ~ReportOptions.vrHideClassicTitles;
			
			if (Filter != null)
				TextualShowedFilters.AddRange(Filter.GetTextualFilters(BuildTraitment, RenderCulture));

			int No = 0;
			// First journée level, on buffer position 0, forces a page break so each ticket header
			// starts a new page.
			LevelParameter LevelDesc = new LevelParameter(RenderCulture, No, "{DAY}", LoadPack.Translate("Journée"), "", "", ElementFieldType.Texte);
			LevelDesc.GetLibelle += level_GetLibelle;
			LevelDesc.BreakPage = true;
			LevelDesc.DataIndex = No++;
			LevelsDesc.Add(LevelDesc);

			// Second level on the same journée key (buffer position 1) carries the journée total
			// at the bottom; its label also comes from level_GetLibelle.
			LevelDesc = new LevelParameter(RenderCulture, No, "{DAY}", LoadPack.Translate("Journée"), "", "", ElementFieldType.Texte);
			LevelDesc.GetLibelle += level_GetLibelle;
			LevelDesc.PositionTotal = PositionTotal.Bas;
			LevelDesc.DataIndex = No++;
			LevelsDesc.Add(LevelDesc);

			// Debit level with its own total at the bottom, then the detail level below it, which
			// is unique per sale line.
			LevelDesc = new LevelParameter(RenderCulture, No, "{VTE/DEB}", LoadPack.Translate("Débit"), "", "", ElementFieldType.Quantity);
			LevelDesc.PositionTotal = PositionTotal.Bas;
			LevelDesc.DataIndex = No++;
			LevelsDesc.Add(LevelDesc);

			LevelDesc = new LevelParameter(RenderCulture, No, "{VTE/DET}", LoadPack.Translate("Détail vte."), "", "", ElementFieldType.Quantity);
			LevelDesc.DataIndex = No++;
			LevelsDesc.Add(LevelDesc);

			// Remplissage des caracteristique statiques du rapport
			// Attribut définit les colonnes d'affichage
			// Ces attributs prennent en compte les DataIndex !
			// ATTENTION, ça conditionne l'ordre d'enregistrement des colonnes !!!
			_ColumnsDescriber.Vendeur = EasyCreateColumn(RenderCulture, "{6fb488cf-8689-493e-9576-d1826e110612}", "{519bf021-0f3b-41ea-902b-4ac3310ad7c3}");
			_ColumnsDescriber.Marque = EasyCreateColumn(RenderCulture, "{d5ec042c-e1fe-4d17-aa07-f356643aed6d}", "{d0285783-41e2-48af-b597-f87634facd44}");
			_ColumnsDescriber.RFS = EasyCreateColumn(RenderCulture, "{c89dca8f-b44e-46be-ac46-c83b59352965}", "{a4260d07-9418-4aa1-894c-3604a5bf440d}");
			_ColumnsDescriber.Critere = EasyCreateColumn(RenderCulture, "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "{6ea3523a-52cc-419f-9640-221114d3fea5}");
			_ColumnsDescriber.Taille = EasyCreateColumn(RenderCulture, "{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}"); _ColumnsDescriber.Taille.TextTransformation = TextTransformations.Upper;
			// Columns not backed by the element library are built directly, each taking the next
			// No after the four levels; money and quantity columns are summed in totals while the
			// nature column is Invariant.
			_ColumnsDescriber.Qte = new ColumnParameter(RenderCulture, No++, "{QTY}", LoadPack.Translate("Qté."), "", "", ElementFieldType.Quantity, VReportAgregatMode.Sum);
			_ColumnsDescriber.Qte.CreateNoFormulaColumns(ElementFieldType.Quantity, VReportAgregatMode.Sum);
			_ColumnsDescriber.PrixTheorique = new ColumnParameter(RenderCulture, No++, "{PT}", LoadPack.Translate("PVThéo."), "", "", ElementFieldType.Money, VReportAgregatMode.Sum);
			_ColumnsDescriber.PrixTheorique.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Sum);
			_ColumnsDescriber.PrixVente = new ColumnParameter(RenderCulture, No++, "{PV}", LoadPack.Translate("PVTTC."), "", "", ElementFieldType.Money, VReportAgregatMode.Sum);
			_ColumnsDescriber.PrixVente.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Sum);
			_ColumnsDescriber.Ecart = new ColumnParameter(RenderCulture, No++, "{ECART}", LoadPack.Translate("Ecart"), "", "", ElementFieldType.Money, VReportAgregatMode.Sum);
			_ColumnsDescriber.Ecart.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Sum);
			// Nature holds FeuilleJourneeTypeLigne values that EasyReadDatas writes in place of
			// the raw SQL text.
			_ColumnsDescriber.NatureVente = new ColumnParameter(RenderCulture, No++, "{NATURE}", LoadPack.Translate("Nature"), "", "", ElementFieldType.Enum, VReportAgregatMode.Invariant);
			_ColumnsDescriber.NatureVente.CreateNoFormulaColumns(ElementFieldType.Enum, VReportAgregatMode.Invariant); _ColumnsDescriber.NatureVente.EnumType = typeof(FeuilleJourneeTypeLigne);
			_ColumnsDescriber.RemiseCaisse = new ColumnParameter(RenderCulture, No++, "{REM.C.}", LoadPack.Translate("Remise Caisse"), "", "", ElementFieldType.Money, VReportAgregatMode.Sum);
			_ColumnsDescriber.RemiseCaisse.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Sum);
			_ColumnsDescriber.MontantReglement = new ColumnParameter(RenderCulture, No++, "{REG}", LoadPack.Translate("Reglement"), "", "", ElementFieldType.Money, VReportAgregatMode.Sum);
			_ColumnsDescriber.MontantReglement.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Sum);
			// Fin du remplissage

			_ColumnsDescriber.AddToReport(this);

			// ATTENTION, il faut changer le numéro quand on rajoute/enlève des colonnes à la mimine
			AutoSizeableColumn = 3;

			// The SELECT positions below are the buffer indexes that GetValues fills in
			// EasyReadDatas, so they must stay aligned with the level and column DataIndex values.
			StringBuilder QueryBuilder = new StringBuilder();

			// Requete no 0, les grosses données...
			QueryBuilder.Append("SELECT ");
			// no_entvte is selected twice because both journée levels read their own buffer
			// position.
			QueryBuilder.Append("e.no_entvte, "); // 0
			QueryBuilder.Append("e.no_entvte, "); // 1
			QueryBuilder.Append("l.n_debit, "); // 2
			QueryBuilder.Append("d.no_detvte, "); // 3 Est unique, pas besoin de no de ligne d'achats !
			QueryBuilder.Append("d.no_vendeur, "); // 4
			QueryBuilder.Append("m.no_marque, "); // 5
			QueryBuilder.Append("d.no_sous_famille, "); // 6
			QueryBuilder.Append("c.no_critmod, "); // 7
			QueryBuilder.Append("a.no_libtaille, "); // 8
			QueryBuilder.Append("d.qt_vte, "); // 9
			QueryBuilder.Append("(d.qt_vte * d.pv), "); // 10 PV
			QueryBuilder.Append("d.pvt, "); // 11 PVT
			// Gap between theoretical and actual price, e.g. qt_vte 2, pv 30, pvt 50 gives ABS(60
			// - 50) = 10.
			QueryBuilder.Append("ABS(d.qt_vte * d.pv - d.pvt), "); // 12 Ecart
			// Packs status, defect flag and quarantine into one text such as "2,false,0", which
			// EasyReadDatas splits on commas.
			QueryBuilder.Append("CONCAT(d.statutvte::varchar, ','::varchar, CONCAT((SELECT CASE WHEN d.defectueux THEN 'true' ELSE 'false' END)::varchar, ','::varchar, d.quarantaine::varchar)), "); // 13 Nature (top litige ! Ordre sur articles !!!)
			QueryBuilder.Append("d.remise, "); // 14 RemiseCaisse
			QueryBuilder.Append("0 "); // 15 RemiseEspeces
			QueryBuilder.Append("FROM entvte AS e ");
			QueryBuilder.Append("LEFT JOIN ligvte AS l ON (e.no_entvte = l.no_entvte) ");
			QueryBuilder.Append("LEFT JOIN detvte AS d ON (l.no_ligvte = d.no_ligvte) ");
			QueryBuilder.Append("LEFT JOIN critmod AS c ON (c.no_critmod = d.no_critmod) ");
			QueryBuilder.Append("LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");
			QueryBuilder.Append("LEFT JOIN article AS a ON (a.no_article = d.no_article) ");

			if (Filter != null)
				{
				Filter.IncludeQuarantineDatas = QuarantineState.No; // Enleve données de quarantaine, sinon les filtres ajouteront des jointures supplémentaires (donc annulation des jointures précédentes)
				// The filter receives the query text built so far and produces SQLFilter, appended
				// after WHERE only when non-empty; IncludeQuarantineDatas stays set on the shared
				// Filter for the later queries.
				Filter.FilterQuery(QueryBuilder.ToString());
				if (Filter.SQLFilter != "")
					{
					QueryBuilder.Append(" WHERE ");
					QueryBuilder.Append(Filter.SQLFilter);
					}
				}

			Queries[0] = new SQLQuery(0, QueryBuilder.ToString());
			// FIN : Requete no 0, les grosses données...

			// Requete no 1 les débits associés
			QueryBuilder = new StringBuilder();
			// One row per debit with customer name and the latest detail time; libelle and names
			// are coalesced to empty strings.
			QueryBuilder.Append("SELECT l.no_entvte, l.n_debit, COALESCE(l.libelle, ''), m.no_membre, COALESCE(m.nom, ''), COALESCE(m.prenom, ''), MAX(d.heure) ");
			QueryBuilder.Append("FROM ligvte AS l LEFT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN carte AS c ON (c.no_carte = l.no_carte) LEFT JOIN membre AS m ON (m.no_membre = c.no_membre) ");

			if (Filter != null)
				{
				Filter.FilterQuery(QueryBuilder.ToString());
				if (Filter.SQLFilter != "")
					{
					QueryBuilder.Append(" WHERE ");
					QueryBuilder.Append(Filter.SQLFilter);
					}
				}
			// Le GROUP BY suit le WHERE, donc nécessairement la dernière clause
			QueryBuilder.Append(" GROUP BY l.no_entvte, l.n_debit, l.libelle, m.no_membre, m.nom, m.prenom");

			Queries[1] = new SQLQuery(1, QueryBuilder.ToString());
			// FIN : Requete no 1 les débits associés

			// Requete no 2 les reglements des journées...
			QueryBuilder = new StringBuilder();
			// Not grouped, so a debit with several payment rows yields several rows, each passed
			// to AddReglement.
			QueryBuilder.Append("SELECT l.no_entvte, l.n_debit, m.no_reglement, rg ");
			QueryBuilder.Append("FROM ligvte AS l LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN modreg AS m ON (l.no_ligvte = m.no_ligvte) ");

			if (Filter != null)
				{
				Filter.FilterQuery(QueryBuilder.ToString());
				if (Filter.SQLFilter != "")
					{
					QueryBuilder.Append(" WHERE ");
					QueryBuilder.Append(Filter.SQLFilter);
					}
				}

			Queries[2] = new SQLQuery(2, QueryBuilder.ToString());
			// FIN : Requete no 2 les reglements des journées

			// Requete no 3 les description de règlements
			Queries[3] = new SQLQuery(3, "SELECT no_reglement, libellecourt, flag, type_reg FROM reglement");
			// FIN : Requete no 3 les description de règlements

			_Magasins = InfosMagasin.CreateFromBase(BuildTraitment, SqlPool, null);

			// Requete no 4 les données supplémentaires par magasin / caisse / date
			QueryBuilder = new StringBuilder();
			// Sums cash float and cash bank deposit per ticket header, joining gestioncaisse only
			// for the store's own currency.
			QueryBuilder.Append("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, SUM(gc.fondcaisse), SUM(gc.remiseespece) ");
			QueryBuilder.Append("FROM entvte AS e LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) LEFT JOIN gestioncaisse AS gc ON (gc.no_entvte = e.no_entvte AND gc.no_monnaies = m.no_monnaies) ");

			if (Filter != null)
				{
				Filter.FilterQuery(QueryBuilder.ToString());
				if (Filter.SQLFilter != "")
					{
					QueryBuilder.Append(" WHERE ");
					QueryBuilder.Append(Filter.SQLFilter);
					}
				}

			QueryBuilder.Append(" GROUP BY e.no_entvte, e.date_vte, e.no_magasin, e.caisse");

			Queries[4] = new SQLQuery(4, QueryBuilder.ToString());
			// FIN : Requete no 4 les données supplémentaires par magasin / caisse / date

			return Queries;
			}

		/// <summary>
		/// Labels a journée as store code / SQL date / till number; the label stays empty when
		/// query 0 or 4 created no side data for this key or no store was found.
		/// </summary>
		private void level_GetLibelle(ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
			{
			Libelle = new ElementParameter.ElementLib("", "");

			if (_JourneeExtraDatas.ContainsKey(Data))
				{
				FeuilleJourneeJourneeData ExtraDatas = _JourneeExtraDatas[Data];

				if (ExtraDatas.Magasin != null)
					Libelle.Libelle = string.Format("{0:N3}", ExtraDatas.Magasin.CodeMagasin) + '/' +
						StringSQL.FormatSQLDate(ExtraDatas.Date) + "/" +
						string.Format("{0:N3}", ExtraDatas.NoCaisse);
				}

			// Sorting uses the label text itself, so journées are ordered by store code, then
			// date, then till as strings.
			Libelle.Order = Libelle.Libelle;
			}

		// Fonction de lecture des lignes de données résultats
		protected override void EasyReadDatas(SQLDirectReader Reader, DataSet DataSet, SQLReaderResult SqlDataResult)
			{
			// One buffer reused for every row; DataSet.AddData is called with it each time.
			object[] DataBuffer = new object[DataSet.NbDataWaited];

			switch (SqlDataResult.Query.UID)
				{
				case 0:
					{
					// Clearing here drops any side data added before query 0 is read.
					_JourneeExtraDatas.Clear();

					while (SqlDataResult.DataReader.Read())
						{
						Reader.CancelCheck();

						SqlDataResult.DataReader.GetValues(DataBuffer);

						bool Defectueux = false;
						bool Annule = false;

						// A null nature, or fewer than three parts, or an empty status falls back
						// to Normale.
						if (!(DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] is DBNull))
							{
							// Quick and DIRTY, tous les germes nécessaires à la création de ce rapport avant informatique !
							string[] Fusion = Convert.ToString(DataBuffer[_ColumnsDescriber.NatureVente.DataIndex]).Split(',');
							// A negative quantity wins over the status; a status without a nature
							// of its own (3 remise, 4 geste commercial) is a normal line.
							if (Fusion.Length > 2 && Fusion[0].Trim() != "")
								{
								// Example "1,true,0": status 1, defective true, quarantine 0, so
								// not cancelled.
								Int16 StatutVente = Convert.ToInt16(Fusion[0].Trim());
								Defectueux = Convert.ToBoolean(Fusion[1].Trim());
								Annule = Fusion[2].Trim() != "" && Convert.ToInt16(Fusion[2].Trim()) != 0;

								if (!(DataBuffer[_ColumnsDescriber.Qte.DataIndex] is DBNull) && Convert.ToInt32(DataBuffer[_ColumnsDescriber.Qte.DataIndex]) < 0)
									{
									DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Retour;
									}
								else
									switch (StatutVente)
									{
									// Status 0 is Normale, 1 Solde, 2 Promotion; any other status
									// is treated as Normale.
									case 0:
										DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Normale;
										break;

									case 1:
										DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Solde;
										break;

									case 2:
										DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Promotion;
										break;

									default:
										DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Normale;
										break;
									}
								}
							else
								DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Normale; // Cas impossible occulté
							}
						else
							DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Normale; // Cas impossible occulté

						// Priority after the status mapping: cancelled first, then defective, then
						// a zero sale price gives Gratuit, which can replace Retour or a status
						// nature.
						if (Annule)
							{
							DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Annule;
							}
						else 
							if (Defectueux)
								{
								DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Defectueux;
								}
							else
								{
								if (!(DataBuffer[_ColumnsDescriber.PrixVente.DataIndex] is DBNull) && Convert.ToDecimal(DataBuffer[_ColumnsDescriber.PrixVente.DataIndex]) == 0)
									DataBuffer[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Gratuit;
								}
						// Fin : Quick and DIRTY, tous les germes nécessaires à la création de ce rapport avant informatique !

						DataSet.AddData(DataBuffer);

						// The first detail row of a ticket header creates its side data; later
						// rows only add debit lines to it.
						if (!_JourneeExtraDatas.ContainsKey(DataBuffer[0]))
							_JourneeExtraDatas.Add(DataBuffer[0], new FeuilleJourneeJourneeData());

						_JourneeExtraDatas[DataBuffer[0]].AddDebitLine(_ColumnsDescriber, DataBuffer);
						}
					break;
					}

				// Debit details are attached only to journées already present in
				// _JourneeExtraDatas; rows for other ticket headers are ignored.
				case 1:
					{
					while (SqlDataResult.DataReader.Read())
						{
						Reader.CancelCheck();

						object NoEntvte = SqlDataResult.DataReader.GetValue(0);

						if (_JourneeExtraDatas.ContainsKey(NoEntvte))
							{
							FeuilleJourneeJourneeData ExtraDatas = _JourneeExtraDatas[NoEntvte];

							object NoDebit = SqlDataResult.DataReader.GetValue(1);
							if (!ExtraDatas.Debits.ContainsKey(NoDebit))
								{
								ExtraDatas.Debits.Add(NoDebit, new FeuilleJourneeDebitData());
								}

							FeuilleJourneeDebitData Debit = ExtraDatas.Debits[NoDebit];
							
							long NoDebitCalc = Convert.ToInt64(NoDebit);
							// The low 14 bits and the remaining high bits are printed as two
							// parts, e.g. 81927 gives "7-000005".
							Debit.NoDebit = string.Format("{0}-{1:000000}", NoDebitCalc & 16383, NoDebitCalc >> 14);
							Debit.Libelle = SqlDataResult.DataReader.GetString(2);

							string ClientNoMbr = SqlDataResult.DataReader.GetString(3);
							if (ClientNoMbr != null)
								{
								Debit.ClientNomPrenom = (FormatString.StylePrenom(SqlDataResult.DataReader.GetString(5)) + " " + SqlDataResult.DataReader.GetString(4).ToUpper()).Trim();
								// Each member is counted once per journée in ClientsAvecAchat
								// whatever the number of debits.
								if (!ExtraDatas.ClientsAvecAchat.ContainsKey(ClientNoMbr))
									ExtraDatas.ClientsAvecAchat.Add(ClientNoMbr, true);
								}

							if (SqlDataResult.DataReader.GetString(6) != null)
								{
								// The time of the last detail line of the debit is shown in short
								// time format.
								Debit.HeureDebit = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(6)).ToShortTimeString();
								}
							}

						}
					break;
					}

				// Payments are added only for known journées, with the debit number, payment
				// number and amount rg.
				case 2:
					{
					while (SqlDataResult.DataReader.Read())
						{
						Reader.CancelCheck();

						object NoEntvte = SqlDataResult.DataReader.GetValue(0);

						if (_JourneeExtraDatas.ContainsKey(NoEntvte))
							{
							FeuilleJourneeJourneeData ExtraDatas = _JourneeExtraDatas[NoEntvte];
							ExtraDatas.AddReglement(SqlDataResult.DataReader.GetValue(1), SqlDataResult.DataReader.GetValue(2), SqlDataResult.DataReader.GetDecimal(3));
							}
						}
					break;
					}

				// Descriptions are rebuilt from scratch; the label part is styled and cut to 14
				// characters.
				case 3:
					{
					_DescReglements.Clear();
					while (SqlDataResult.DataReader.Read())
						{
						Reader.CancelCheck();

						object Id = SqlDataResult.DataReader.GetValue(0);

						// A repeated no_reglement keeps the first description read.
						if (!_DescReglements.ContainsKey(Id))
							_DescReglements.Add(Id,
								new ReglementDesc(Convert.ToString(Id),
									SqlDataResult.DataReader.GetString(3).ToUpper(),
									SqlDataResult.DataReader.GetString(3).ToUpper() + " " + FormatString.TruncateWithGlyph(FormatString.Style(SqlDataResult.DataReader.GetString(1)), 14),
									(ComportementReglement)SqlDataResult.DataReader.GetInt32(2)));
						}
					break;
					}

				// Unlike cases 1 and 2, this case creates side data for ticket headers that query
				// 0 did not return.
				case 4:
					{
					while (SqlDataResult.DataReader.Read())
						{
						Reader.CancelCheck();

						object NoEntvte = SqlDataResult.DataReader.GetValue(0);

						if (!_JourneeExtraDatas.ContainsKey(NoEntvte))
							_JourneeExtraDatas.Add(NoEntvte, new FeuilleJourneeJourneeData());

						FeuilleJourneeJourneeData ExtraDatas = _JourneeExtraDatas[NoEntvte];

						ExtraDatas.Date = SqlDataResult.DataReader.GetDateTime(1);
						// Uses the store list loaded in ConstructReport, so that method must run
						// before this result is read.
						ExtraDatas.Magasin = _Magasins.GetByNo(SqlDataResult.DataReader.GetString(2));
						ExtraDatas.NoCaisse = SqlDataResult.DataReader.GetInt32(3);

						ExtraDatas.FondCaisseInitial = SqlDataResult.DataReader.GetDecimal(4);
						ExtraDatas.RemiseEnBanqueEspece = SqlDataResult.DataReader.GetDecimal(5);
						}
					break;
					}
				}
			}
		}
	}
