/*
 * Builds and fills the printed report for bons: one SQL query is assembled from overridable SQL
 * fragments, alongside the report's levels, surveys and columns, then read row by row into a
 * report DataSet. ConstructSqlQuery appends each SELECT expression at the same point where it adds
 * the level or column that expression belongs to. OnBuild runs that query, and each row also
 * records its bon key in EntInfos. A second query then loads extra per-bon fields into EntInfos
 * for those keys. Currencies are loaded last into a cache that GetMonnaie serves. Subclasses
 * supply the FROM clause, the bon key and the extra-info query, and can override the other
 * fragments and hooks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;
using VReport.ReportDatas;
using Filters;
using static Filters.Extractor.Filters;
using RepGestionBase.Utilitaire.TacheCron;

namespace EditionsSpec.Bons
{
    /// <summary>
    /// Abstract report base: each derived bon type supplies its table aliases and SQL fragments,
    /// and the shared query, column layout and two-pass loading below are built from them.
    /// </summary>
    public abstract class Bons : VReport.VReport
    {
        internal const int _KeyPosition = 1;
        public readonly FilterComponent Filter;
        /// <summary>
        /// Its text is placed after "SELECT DISTINCT &lt;key&gt; AS no, " and before " WHERE {0}"
        /// in OnBuild, so it must hold the extra column list and its own FROM part.
        /// </summary>
        protected abstract string GetEntInfos();
        protected abstract string GetNoLigne();
        /// <summary>
        /// Followed directly by " WHERE True ", so it must be a complete FROM body that defines
        /// every alias the fragments below use.
        /// </summary>
        protected abstract string GetFromClause();
        /// <summary>
        /// SQL expression for the bon key; it feeds the second level, the NoBons equality tests and
        /// the EntInfos lookup query unless SpecialRegroupEnt replaces it.
        /// </summary>
        protected abstract string GetNoEnt();
        /// <summary>
        /// Also decides the report's display name, because ToString returns the description of this
        /// value.
        /// </summary>
        public CronArgsBon.TypeEditionBon TypeBon
        {
            get { return _TypeBon; }
            set { _TypeBon = value; }
        }
        /// <summary>
        /// Splits a packed integer: the low 14 bits come first, the rest shifted right by 14 and
        /// padded to six digits; e.g. 16387 gives 3 and 1, so "3-000001".
        /// </summary>
        public static string FormatCode(object Data)
        {
            long _key = Convert.ToInt64(Data);
            return string.Format("{0}-{1:000000}", _key & 0x3FFF, _key >> 14);
        }
        /// <summary>
        /// Turns the user's boolean options into ParamMvtEdition flags, one flag per key. If any
        /// GetBool call throws, the flags set so far are still returned and the remaining keys are
        /// skipped.
        /// </summary>
        public static ParamMvtEdition LoadDefaultParams(TemplateObjet.ParamsControl.IParamsValues UserParams)
        {
            ParamMvtEdition _params = ParamMvtEdition.VM_None;
            try
            {
                if (UserParams.GetBool("BI_PAUHT")) _params |= ParamMvtEdition.PAOHT;
                if (UserParams.GetBool("BI_PVUHT")) _params |= ParamMvtEdition.PVOHT;
                if (UserParams.GetBool("BI_PAHT")) _params |= ParamMvtEdition.PANHT;
                if (UserParams.GetBool("BI_PVTTC")) _params |= ParamMvtEdition.PVNTTC;
                if (UserParams.GetBool("BI_PAMP")) _params |= ParamMvtEdition.REPORTER_PAMP_SUR_DETAIL;
                if (UserParams.GetBool("BI_DateLiv")) _params |= ParamMvtEdition.DateLiv;
                if (UserParams.GetBool("BI_Mult")) _params |= ParamMvtEdition.Mult;
                if (UserParams.GetBool("BI_LibMod")) _params |= ParamMvtEdition.LibMod;
                if (UserParams.GetBool("BI_LibCrit")) _params |= ParamMvtEdition.LibCrit;
                if (UserParams.GetBool("BI_FullRFS")) _params |= ParamMvtEdition.FullRFS;
                if (UserParams.GetBool("BI_Marque")) _params |= ParamMvtEdition.Marque;
                if (UserParams.GetBool("BI_LibCats")) _params |= ParamMvtEdition.LibCat;
            }
            catch
            {

            }
            return _params;
        }

        /// <summary>
        /// Per-bon extra fields, keyed by the bon value read at row index 1; the data pass creates
        /// the empty entries and EntDataReader_DatasTraitment fills them by column name.
        /// </summary>
        public readonly Dictionary<object,Dictionary<string, object>> EntInfos = new Dictionary<object,Dictionary<string, object>>();
        /// <summary>
        /// Récupère ou définit les paramètres de l'état des mouvements
        /// </summary>
        public ParamMvtEdition Params = ParamMvtEdition.VM_None;
        /// <summary>
        /// Set only by the list constructor; each entry becomes an equality test on GetNoEnt in the
        /// WHERE clause.
        /// </summary>
        public readonly string[] NoBons = null;
        public readonly string NoCollection = "";
        /// <summary>
        /// Set only by the range constructor; each range adds its own SQL through PlageBon.GetSQL,
        /// and a non-empty array also restricts the query to NoCollection.
        /// </summary>
        public readonly CronArgsBon.PlageBon[] CodeBons = null;
        /// <summary>
        /// Raw SQL condition, wrapped in parentheses and ANDed into the query when it is not empty.
        /// </summary>
        public string SqlAddWhere = "";

        protected CronArgsBon.TypeEditionBon _TypeBon = CronArgsBon.TypeEditionBon.Bon;
        /// <summary>
        /// Currency cache rebuilt on each OnBuild; it keeps the first entry read for each currency
        /// number.
        /// </summary>
        private Dictionary<string, InfosReaders.InfosMonnaie> _Monnaies = new Dictionary<string, InfosReaders.InfosMonnaie>();
        /// <summary>
        /// Range mode: the bons are chosen by code ranges within one collection, and the params are
        /// loaded from the user's values before any query is built.
        /// </summary>
        public Bons(TemplateObjet.ParamsControl.IParamsValues UserParam,FilterComponent Filter, string no_collection, params CronArgsBon.PlageBon[] CodeBons)
            : base(UserParam)
        {
            DoNotApproximateLineSize = true;
            this.Filter = Filter;
            Params = LoadDefaultParams(UserParam);

            this.NoCollection = no_collection;
            this.CodeBons = CodeBons;
        }

        /// <summary>
        /// List mode: the bons are chosen by key; NoCollection keeps its empty default and CodeBons
        /// stays null.
        /// </summary>
        public Bons(TemplateObjet.ParamsControl.IParamsValues UserParam, FilterComponent Filter,params string[] NoBons)
            : base(UserParam)
        {
            DoNotApproximateLineSize = true;
            this.Filter = Filter;
            Params = LoadDefaultParams(UserParam);
            this.NoBons = NoBons;
        }
        /// <summary>
        /// Default fragments refer to aliases such as crit, e, l, mod, art, taille and mag, which
        /// the derived FROM clause has to define.
        /// </summary>
        protected virtual string GetPM()
        {
            return "crit.pm";
        }
		protected virtual string GetCodeEnt()
		{
			return "e.code_ent";
		}
		protected virtual string GetCodeLigne()
		{
			return "l.code_ligne";
		}
        /// <summary>
        /// With the flag set, COALESCE takes e.no_double_monnaie and falls back to mag.no_monnaies
        /// only when it is NULL.
        /// </summary>
        protected virtual string GetNoMonnaie()
        {
            if ((Params & ParamMvtEdition.TakeMonnaieKadooSociete) == ParamMvtEdition.TakeMonnaieKadooSociete)
                return "COALESCE(e.no_double_monnaie, mag.no_monnaies)";
            else
                return "mag.no_monnaies";
        }
		/// <summary>
		/// Sorts by bon code, then line code, both ascending, using the same fragments as the level
		/// and range filters.
		/// </summary>
		protected virtual string GetOrderBy()
		{
            return GetCodeEnt() + " ASC, " + GetCodeLigne() + " ASC";
		}
        protected virtual string GetNoCollection()
        {
            return "e.no_collection";
        }
        /// <summary>
        /// Gates the purchase-price columns (unit, total and multiplier), even when their flags are
        /// set.
        /// </summary>
        protected virtual bool CanShowPA()
        {
            return true;
        }
		protected virtual string GetRFS()
		{
			return "mod.no_sous_famille";
		}
        protected virtual string GetMarque()
        {
            return "mod.no_marque";
        }
        /// <summary>
        /// Product, size, quantity and price default to the literal '' and are meant to be
        /// overridden; the totals and formulas below are built from them.
        /// </summary>
        protected virtual string GetProduit()
        {
            return "''";
        }
		protected virtual string GetTaille()
		{
			return "''";
		}
		protected virtual string GetQte()
		{
			return "''";
		}
        /// <summary>
        /// Optional SQL condition that keeps zero-quantity rows when FilterFlag is active; null or
        /// empty means no exception.
        /// </summary>
        protected virtual string DoNotFilterQtyOnFlag()
        {
            return null;
        }
		protected virtual string GetPA()
		{
			return "''";
		}
		protected virtual string GetPV()
		{
			return "''";
		}
        /// <summary>
        /// Promotional price computed by the database function for the article at today's date;
        /// only used when PVPromoOHT is set.
        /// </summary>
        protected virtual string GetPVS()
        {
            return "RETURNSOLDE(art.no_article, CURRENT_DATE, true, true, true, true, '')";
        }
		/// <summary>
		/// Totals are built as text products of GetQte and GetPA/GetPV, so overriding those two
		/// also changes every total and multiplier column.
		/// </summary>
		protected virtual string GetTPA()
		{
			return GetQte() + " * " + GetPA();
		}
		protected virtual string GetTPV()
		{
			return GetQte() + " * " + GetPV();
		}
		/// <summary>
		/// Advances Order through ref, so columns created one after another get consecutive display
		/// orders. Zeros are cleared from display.
		/// </summary>
		protected ColumnParameter NewColumn(CultureInfo Culture, ref int Order, string LTitle, ElementFieldType DataType, VReportAgregatMode Agregat)
		{
			ColumnParameter colEuros = new ColumnParameter();
			colEuros.CreateNoFormulaColumns(DataType, Agregat);
			colEuros.Order = Order++;
			colEuros.ClearZeros = true;
			colEuros.Title[Culture] = LTitle;
			return colEuros;
		}
		/// <summary>
		/// Hook called after the model column and before the quantities; an override adds columns
		/// and their SELECT expressions together, keeping them in order.
		/// </summary>
		protected virtual void GetOtherDatas(CultureInfo Culture, ref string Query, ref int Order, Elements<ColumnParameter> Columns)
		{

		}
        protected virtual void GetOtherSurvey(CultureInfo Culture, ref string Query, Elements<SurveyParameter> Survey)
		{
		}
        protected virtual void ForceParams()
        {
        }
		/// <summary>
		/// When it returns non-empty text, that text replaces GetNoEnt as the bon-level expression
		/// and as the key of the extra-info query.
		/// </summary>
		protected virtual string SpecialRegroupEnt()
		{
			return "";
		}
		protected virtual void FinishCodeLigneLevel(LevelParameter level)
		{
		}
		/// <summary>
		/// The returned text is appended directly to the SELECT list, so it must begin with ", "
		/// for each expression it adds.
		/// </summary>
		protected virtual string AddSomeColumns(ref int Order, CultureInfo Culture, VReport.VReport Edition)
		{
			return "";
		}
		/// <summary>
		/// Rebuilds the report description from scratch and returns the full SQL. Every level,
		/// survey or column added here has its SELECT expression appended right beside it, so the
		/// row layout follows the order of the calls.
		/// </summary>
		protected virtual string ConstructSqlQuery(TemplateObjet.ProgressTraitment LoadTraitment, CultureInfo Culture)
		{
            // Runs first so that derived types can change Params before any flag below is tested.
            ForceParams();
			string query = "";
			string NO_ENT = GetNoEnt();

            // Clearing the descriptions lets the method run again without doubling the columns and
            // levels.
            ColumnsDesc.Clear();
            LevelsDesc.Clear();
            DetailsDesc.Clear();

            Description[Culture] = LoadResources.LoadPack.Translate(Culture, "Edition de Bons");
            RefTitle[Culture] = LoadResources.LoadPack.Translate(Culture, "Ligne");

			int Order = 0;
            LevelParameter LastParameter = null;
            ColumnParameter Column = null;

            // Hidden first level, holding the currency number at row index 0, with no total.
            LastParameter = new LevelParameter();
            LastParameter.UID = "{NO_MONNAIE}";
            LastParameter.Order = Order ++;
            LastParameter.Type = ElementFieldType.Reference;
            LastParameter.Title[Culture] = "";
            LastParameter.ProvideTotal = false;
            LastParameter.Visible = false;
            LevelsDesc.Add(LastParameter);
            query += ", "+GetNoMonnaie();
            
            // Second level groups by bon and totals per bon; its value sits at row index 1, which
            // DataReader_DatasTraitment uses as the EntInfos key.
            LastParameter = new LevelParameter();
            LastParameter.UID = "{NO_BON}";
            LastParameter.Order = Order ++;
            LastParameter.Type = ElementFieldType.CodeBon;
            LastParameter.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Bon");
            LastParameter.ProvideTotal = true;
            LastParameter.GetLibelle += new ElementParameter.GetLibelleHandler(Level_GetLibelle);
            LevelsDesc.Add(LastParameter);

            string NO_ENT_SPEC = SpecialRegroupEnt();
            if (NO_ENT_SPEC != "")
                query += ", " + NO_ENT_SPEC;
            else
                query += ", " + NO_ENT;

            // Text level whose value is "<line code>-<product>" in upper case; its label handler
            // reads the number before the first dash.
            LastParameter = new LevelParameter();
            LastParameter.Order = Order++;
            LastParameter.Type = ElementFieldType.Texte;
            LastParameter.Title[Culture] = "";
            LastParameter.GetLibelle += new ElementParameter.GetLibelleHandler(levelCodeProd_GetLibelle);
            LastParameter.SortDescription = GetSort();
            LevelsDesc.Add(LastParameter);

            query += ", ADDSTR(UPPER(" + GetCodeLigne() + "), '-', UPPER(" + GetProduit() + "))";

            // Boolean line level; FinishCodeLigneLevel lets a subclass finish it before the title
            // is set and it is added.
            LastParameter = new LevelParameter();
            LastParameter.Order = Order++;
            LastParameter.Type = ElementFieldType.Bool;
            FinishCodeLigneLevel(LastParameter);
            LastParameter.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Ligne");
            LevelsDesc.Add(LastParameter);
            query += ", " + GetCodeLigne();

            // Size-grid survey at the last level only, repeated on each new page; its grid number
            // is the next SELECT expression.
            GrTaillesSurveyParameter surv = new GrTaillesSurveyParameter();
            surv.LastLevelOnly = true;
            surv.RepeatOnNewPage = true;
            SurveysDesc.Add(surv);

            query += ", taille.no_grille_taille";
            GetOtherSurvey(Culture, ref query, SurveysDesc);

            // Columns use their own order sequence starting at 0, separate from the levels.
            Order = 0;
            Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "RFS"), ElementFieldType.Reference, VReportAgregatMode.Invariant);
            Column.UID = "{RFS}";
            Column.ProvideTotal = false;
            ColumnsDesc.Add(Column);
            // FullRFS picks a label of the form "CODE-Label" in place of the bare code.
            if ((Params & ParamMvtEdition.FullRFS) > 0)
                Column.LibRequest = "SELECT no_sous_famille, code_rfs, ADDSTR(upper(code_rfs), '-', ucfirst(libelle)) FROM sous_famille";
            else
                Column.LibRequest = "SELECT no_sous_famille, code_rfs, code_rfs FROM sous_famille";
            query += ", " + GetRFS();

            if ((Params & ParamMvtEdition.Marque) > 0)
            {
                Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "Marque"), ElementFieldType.Reference, VReportAgregatMode.Invariant);
                Column.UID = "{MARQUE}";
                Column.ProvideTotal = false;
                ColumnsDesc.Add(Column);
                Column.LibRequest = "SELECT no_marque, '', ucfirst(nom) FROM marque";
                query += ", " + GetMarque();
            }

            Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "Modèle"), ElementFieldType.Reference, VReportAgregatMode.Invariant);
            Column.UID = "{NO_CRITMOD}";
            Column.NormalStyle.TextStyle = FontStyle.Bold;
            Column.ProvideTotal = false;
            string sQueryLib = string.Empty;
            // LibCat appends the category labels after the four level labels; the non-LibCat
            // branch stops at the level labels and omits the category joins.
            if ((Params & ParamMvtEdition.LibCat) > 0)
            {
                sQueryLib = "ADDSTR(UPPER(m.code_modele), '-', ADDSTR(n1.libelle,' ', ADDSTR(n2.libelle, ' ', ADDSTR(n3.libelle, ' ', ADDSTR(n4.libelle, ' ', ADDSTR(c1.libelle,' ', ADDSTR(c2.libelle, ' ', ADDSTR(c3.libelle, ' ', c4.libelle))))))))";
                // EMPILESTR wraps the label built so far, so when both flags are set the criterion
                // label is applied last, around the model label.
                if ((Params & ParamMvtEdition.LibMod) > 0)
                    sQueryLib = "EMPILESTR(" + sQueryLib + ", m.libelle)";
                if ((Params & ParamMvtEdition.LibCrit) > 0)
                    sQueryLib = "EMPILESTR(" + sQueryLib + ", c.libelle)";
                Column.LibRequest = "SELECT no_critmod, '', " + sQueryLib + " FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1) LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2) LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3) LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4)";
                Column.LibRequest += " LEFT JOIN categorie1 AS c1 ON (c1.no_categorie1 = m.no_categorie1) LEFT JOIN categorie2 AS c2 ON (c2.no_categorie2 = m.no_categorie2) LEFT JOIN categorie3 AS c3 ON (c3.no_categorie3 = m.no_categorie3) LEFT JOIN categorie4 AS c4 ON (c4.no_categorie4 = m.no_categorie4)";
            }
            else
            {
                sQueryLib = "ADDSTR(UPPER(m.code_modele), '-', ADDSTR(n1.libelle,' ', ADDSTR(n2.libelle, ' ', ADDSTR(n3.libelle, ' ', n4.libelle))))";
                if ((Params & ParamMvtEdition.LibMod) > 0)
                    sQueryLib = "EMPILESTR(" + sQueryLib + ", m.libelle)";
                if ((Params & ParamMvtEdition.LibCrit) > 0)
                    sQueryLib = "EMPILESTR(" + sQueryLib + ", c.libelle)";
                Column.LibRequest = "SELECT no_critmod, '', " + sQueryLib + " FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1) LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2) LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3) LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4)";
            }
            // Lists the critmod numbers where the criterion or its model has a non-zero quarantine
            // value.
            Column.QuaRequest = "SELECT no_critmod FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) WHERE c.quarantaine <> 0 OR m.quarantaine <> 0";
            // Count is read before Add, so it is the index the model column takes.
            AutoSizeableColumn = ColumnsDesc.Count;
            ColumnsDesc.Add(Column);
            query += ", " + GetProduit();


			GetOtherDatas(Culture, ref query, ref Order, ColumnsDesc);
			// Quantity summed across rows, with a per-size detail filled by the size expression
			// followed by the quantity.
			Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "Quantités"), ElementFieldType.Quantity, VReportAgregatMode.Sum);
			ColumnsDesc.Add(Column);
			Column.DetailsElement = new DetailParameter();
			Column.DetailsElement.UID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
			Column.DetailsElement.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Taille");
			Column.DetailsElement.Type = ElementFieldType.Texte;
			query += ", "+GetTaille();
			query += ", "+GetQte();

            // Hidden averaged PM column; its UID is kept so the unit-price columns below can
            // compare against it.
            Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "PM"), ElementFieldType.UnitPrice, VReportAgregatMode.Average);
			Column.Visible = false;
			ColumnsDesc.Add(Column);
            query += ", "+GetPM();
            string uidPM = Column.UID;

			// Two columns per unit price: a per-size detail column and a weighted average computed
			// from three summed parts.
			if ((Params & ParamMvtEdition.PAOHT) > 0 && CanShowPA())
			{
				Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "PAHT\nUnitaire"), ElementFieldType.UnitPrice, VReportAgregatMode.Average);
               
				ColumnsDesc.Add(Column);
                // The per-size unit column's line display depends on the PM column being equal to
                // "1".
                Column.ShowLineMultiColumnsCondition.IsActive = true;
                Column.ShowLineMultiColumnsCondition.Operand1 = uidPM;
                Column.ShowLineMultiColumnsCondition.Operator = ConditionOperator.Equality;
                Column.ShowLineMultiColumnsCondition.Operand2 = "1";

				Column.DetailsElement = new DetailParameter();
				Column.DetailsElement.UID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
				Column.DetailsElement.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Taille");
				Column.DetailsElement.Type = ElementFieldType.Texte;
				query += ", "+GetTaille();
				query += ", "+GetPA();

				Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "PAHT\nUnitaire"), ElementFieldType.UnitPrice, VReportAgregatMode.Average);
				Column.Composantes = new ColumnComposanteParameter[] { new ColumnComposanteParameter(ElementFieldType.UnitPrice), new ColumnComposanteParameter(ElementFieldType.UnitPrice), new ColumnComposanteParameter(ElementFieldType.Quantity) };
				Column.Composantes[0].AgregatMode = VReportAgregatMode.Sum;
				Column.Composantes[0].RestrictAgregat();
				Column.Composantes[1].AgregatMode = VReportAgregatMode.Sum;
				Column.Composantes[1].RestrictAgregat();
				Column.Composantes[2].AgregatMode = VReportAgregatMode.Sum;
				Column.Composantes[2].RestrictAgregat();
				// Weighted unit price: the sum of totals divided by the sum of quantities, e.g.
				// totals 30 over quantity 3 give 10. When the quantity sum is 0 or null, the
				// summed unit price is used instead.
				Column.Formula = "(nombre[2] == 0 || nombre[2] == null)?nombre[1]:(nombre[0]/nombre[2])";
				Column.FormulaHandleNull = true;
				ColumnsDesc.Add(Column);
				query += ", " + GetTPA();
				query += ", " + GetPA();
				query += ", " + GetQte();
			}
			// Same two-column pattern for the sale price, italic; the averaged column is tagged
			// {PVU}.
			if ((Params & ParamMvtEdition.PVOHT) > 0)
			{
				Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "PVTTC\nUnitaire"), ElementFieldType.UnitPrice, VReportAgregatMode.Average);
				Column.NormalStyle.TextStyle = FontStyle.Italic;
				ColumnsDesc.Add(Column);
                Column.ShowLineMultiColumnsCondition.IsActive = true;
                Column.ShowLineMultiColumnsCondition.Operand1 = uidPM;
                Column.ShowLineMultiColumnsCondition.Operator = ConditionOperator.Equality;
                Column.ShowLineMultiColumnsCondition.Operand2 = "1";

				Column.DetailsElement = new DetailParameter();
				Column.DetailsElement.UID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
				Column.DetailsElement.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Taille");
				Column.DetailsElement.Type = ElementFieldType.Texte;
				query += ", "+GetTaille();
				query += ", "+GetPV();

				Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "PVTTC\nUnitaire"), ElementFieldType.UnitPrice, VReportAgregatMode.Average);
				Column.UID = "{PVU}";
				Column.NormalStyle.TextStyle = FontStyle.Italic;
				Column.Composantes = new ColumnComposanteParameter[] { new ColumnComposanteParameter(ElementFieldType.UnitPrice), new ColumnComposanteParameter(ElementFieldType.UnitPrice), new ColumnComposanteParameter(ElementFieldType.Quantity) };
				Column.Composantes[0].AgregatMode = VReportAgregatMode.Sum;
				Column.Composantes[0].RestrictAgregat();
				Column.Composantes[1].AgregatMode = VReportAgregatMode.Sum;
				Column.Composantes[1].RestrictAgregat();
				Column.Composantes[2].AgregatMode = VReportAgregatMode.Sum;
				Column.Composantes[2].RestrictAgregat();
				Column.Formula = "(nombre[2] == 0 || nombre[2] == null)?nombre[1]:(nombre[0]/nombre[2])";
				Column.FormulaHandleNull = true;
				ColumnsDesc.Add(Column);
				query += ", " + GetTPV();
				query += ", " + GetPV();
				query += ", " + GetQte();
			}
            // Same pattern with the database promotional price, tagged {PVS}; its total is the
            // quantity times GetPVS.
            if ((Params & ParamMvtEdition.PVPromoOHT) > 0)
            {
                Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "PVTTC\nPromo"), ElementFieldType.UnitPrice, VReportAgregatMode.Average);
                Column.NormalStyle.TextStyle = FontStyle.Italic;
                ColumnsDesc.Add(Column);
                Column.ShowLineMultiColumnsCondition.IsActive = true;
                Column.ShowLineMultiColumnsCondition.Operand1 = uidPM;
                Column.ShowLineMultiColumnsCondition.Operator = ConditionOperator.Equality;
                Column.ShowLineMultiColumnsCondition.Operand2 = "1";

                Column.DetailsElement = new DetailParameter();
                Column.DetailsElement.UID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
                Column.DetailsElement.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Taille");
                Column.DetailsElement.Type = ElementFieldType.Texte;
                query += ", " + GetTaille();
                query += ", " + GetPVS();

                Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "PVTTC\nPromo"), ElementFieldType.UnitPrice, VReportAgregatMode.Average);
                Column.UID = "{PVS}";
                Column.NormalStyle.TextStyle = FontStyle.Italic;
                Column.Composantes = new ColumnComposanteParameter[] { new ColumnComposanteParameter(ElementFieldType.UnitPrice), new ColumnComposanteParameter(ElementFieldType.UnitPrice), new ColumnComposanteParameter(ElementFieldType.Quantity) };
                Column.Composantes[0].AgregatMode = VReportAgregatMode.Sum;
                Column.Composantes[0].RestrictAgregat();
                Column.Composantes[1].AgregatMode = VReportAgregatMode.Sum;
                Column.Composantes[1].RestrictAgregat();
                Column.Composantes[2].AgregatMode = VReportAgregatMode.Sum;
                Column.Composantes[2].RestrictAgregat();
                Column.Formula = "(nombre[2] == 0 || nombre[2] == null)?nombre[1]:(nombre[0]/nombre[2])";
                Column.FormulaHandleNull = true;
                ColumnsDesc.Add(Column);
                query += ", " + GetQte() + " * " + GetPVS();
                query += ", " + GetPVS();
                query += ", " + GetQte();
            }
			// Plain summed purchase total per row.
			if ((Params & ParamMvtEdition.PANHT) > 0 && CanShowPA())
			{
				Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "PAHT\nTotal"), ElementFieldType.Money, VReportAgregatMode.Sum);
				ColumnsDesc.Add(Column);
				query += ", " + GetTPA();
			}
			// Summed sale total, tagged {PVTU}.
			if ((Params & ParamMvtEdition.PVNTTC) > 0)
			{
				Column = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "PVTTC\nTotal"), ElementFieldType.Money, VReportAgregatMode.Sum);
				Column.UID = "{PVTU}";
				Column.NormalStyle.TextStyle = FontStyle.Italic;
				ColumnsDesc.Add(Column);
				query += ", " + GetTPV();
			}
			// Multiplier built from four summed money parts: sale total, purchase total, sale
			// price and purchase price, in that SELECT order.
			if ((Params & ParamMvtEdition.Mult) > 0 && CanShowPA())
			{
				Column = new ColumnParameter();
				Column.Type = ElementFieldType.Multiplic;
                Column.Composantes = new ColumnComposanteParameter[] { new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Money) };
				Column.Composantes[0].AgregatMode = VReportAgregatMode.Sum;
				Column.Composantes[1].AgregatMode = VReportAgregatMode.Sum;
                Column.Composantes[2].AgregatMode = VReportAgregatMode.Sum;
                Column.Composantes[3].AgregatMode = VReportAgregatMode.Sum;
                // Sale total over purchase total, e.g. 200 / 100 gives 2. When the purchase total
                // is 0 or null, unit sale price over unit purchase price is used.
                Column.Formula = "(nombre[1] == 0 || nombre[1] == null)?(nombre[2]/nombre[3]):(nombre[0]/nombre[1])";
				Column.Order = Order++;
				Column.ClearZeros = true;
				Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Mult.");
				ColumnsDesc.Add(Column);
				query += ", " + GetTPV();
				query += ", " + GetTPA();
				query += ", " + GetPV();
				query += ", " + GetPA();
			}
			// Columns added by subclasses come last, after every built-in column.
			query += AddSomeColumns(ref Order, Culture, this);

			// Substring(1) drops the leading comma of the first ", expr" piece; "WHERE True" lets
			// every later condition start with AND.
			query = "SELECT" + query.Substring(1) + " FROM " + GetFromClause()+" WHERE True ";

			// The flag must be set in full; rows are then kept only with a non-zero quantity, or
			// when the optional exception condition holds.
			if ((Params & ParamMvtEdition.FilterFlag) == ParamMvtEdition.FilterFlag)
            {
                string dontFilter = DoNotFilterQtyOnFlag();
                if (dontFilter != null && dontFilter != "")
                    query += " AND (" + GetQte() + " <> 0 OR (" + dontFilter + "))";
                else
				    query += " AND (" + GetQte() + " <> 0)";
            }

            // Each condition is prefixed with " OR "; Substring(4) later strips the first one,
            // e.g. " OR a OR b" becomes "a OR b".
            string sBonSql = "";
            if (CodeBons != null)
            {
                string codeent = GetCodeEnt();
                foreach (CronArgsBon.PlageBon pb in CodeBons)
                    sBonSql += " OR " + pb.GetSQL(codeent);
            }
            if (NoBons != null)
            {
                // Quotes in each key are doubled and null becomes an empty string before the key
                // is placed in a quoted literal.
                foreach (string no_ent in NoBons)
                    sBonSql += " OR " + NO_ENT + " = '" + (no_ent ?? "").Replace("'", "''") + "'";
            }

            if (sBonSql.Length > 0)
                query += " AND (" + sBonSql.Substring(4) + ")";

            // Only range mode with at least one range pins the collection; NoCollection is quoted
            // the same way.
            if (CodeBons != null && CodeBons.Length > 0)
                query += " AND (" + GetNoCollection() + " = '" + (NoCollection ?? "").Replace("'", "''") + "')";

			if (SqlAddWhere.Length > 0)
				query += " AND (" + SqlAddWhere + ")";

            // Quarantine handling is set on the filter before it builds its SQL from the current
            // query, and its non-empty output is ANDed in.
            if (Filter != null)
            {
                Filter.RAWFilter.QuarantineMethod = QuarantineState.Yes;
                Filter.FilterQuery(query);
                string addon = Filter.SQLFilter;
                if (addon.Length > 0)
                    query += " AND (" + addon+")"; 
            }

			// ORDER BY is added last, after every WHERE part.
			return query + " ORDER BY " +GetOrderBy();
		}
        /// <summary>
        /// Default sort for the code/product level: one ascending descriptor with an empty key.
        /// </summary>
        protected virtual DataSetSorter GetSort()
        {
            return new DataSetSorter(new DataSetSorter.Descriptor("", ReportSortOrder.Ascending));
        }
        #region Events
        /// <summary>
        /// The bon level shows its raw value with an empty label.
        /// </summary>
        void Level_GetLibelle(ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
        {
            Libelle = new ElementParameter.ElementLib(Data, "");
        }
        /// <summary>
        /// Reads the numeric part before the first dash as the sort value and keeps the whole
        /// string as the label. Non-string or null data leaves Libelle unchanged.
        /// </summary>
        void levelCodeProd_GetLibelle(ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
        {
            UInt64 v = 0;
            if (Data != null && Data is string)
            {
                // Split with a limit of 2, so "12-AB-C" gives "12" and "AB-C"; Convert.ToUInt64
                // throws if the first part is not a number.
                string[] lres = ((string)Data).Split(new char[] { '-' }, 2);
                v = Convert.ToUInt64(lres[0]);
                Libelle = new ElementParameter.ElementLib(v, (string)Data);
            }
        }
        #endregion

        /// <summary>
        /// Declares three progress steps: data load, extra bon information, and formatting.
        /// </summary>
        public override void OnCreateTraitment(TemplateObjet.ProgressTraitment TraitmentToUpdate)
        {
            TraitmentToUpdate.Title = LoadResources.LoadPack.StringFormat("Edition des {0}", this);
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Chargement des données"), LoadResources.LoadPack.Translate("Téléchargement des informations et construction des bons..."), false));
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Informations de bons"), LoadResources.LoadPack.Translate("Les informations complémentaires tels que les frais, les adresses et les noms sont téléchargées depuis serveur"), false));
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Mise en forme des données"), LoadResources.LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées"), false));
        }
        protected override VReport.ReportDatas.DataSet OnBuild(ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
		{
            // Moves progress to step 0 with three parts; the step numbers below are moved in the
            // order 0, 2, 1.
            BuildTraitment.Stats.ChangeToStep(0, 3);

			Options |= ReportOptions.KeepConnectionAlive;

            base.SetName(LoadResources.LoadPack.StringFormat("Edition des {0}", this));

			// These options are cleared on every build, whatever value they had before.
			Options &= ~ReportOptions.NoHeaderAligned;
			Options &= ~ReportOptions.CreateCSVExtra;
			Options &= ~ReportOptions.ExtraQuaranteColumns;
			Options &= ~ReportOptions.ReportTitleCantBePages;

            // The query must be built before the DataSet is created, because building it fills the
            // columns and levels the DataSet reads.
            string query = ConstructSqlQuery(BuildTraitment, RenderCulture);
            BuildTraitment.Stats.CurrentNbMade++;

			VReport.ReportDatas.DataSet rDAta = new VReport.ReportDatas.DataSet(BuildTraitment, SQLLink, this, RenderCulture);
            BuildTraitment.Stats.CurrentNbMade++;

			// The DataSet travels as ContextData, so the row handler can reach it without a field.
			SQLDirectReader DataReader = new SQLDirectReader(SQLLink, query);
			DataReader.ContextData = rDAta;
			DataReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(DataReader_DatasTraitment);
			DataReader.Execute(BuildTraitment);

            BuildTraitment.Stats.ChangeToStep(2, 2);
            BuildTraitment.Stats.CurrentNbMade++;
            // The extra-info pass runs only when the data pass found at least one bon key.
            if (EntInfos.Count > 0)
            {
                query = SpecialRegroupEnt();
                if (query == "")
                    query = GetNoEnt();

                // GetQueriesForWhere fills the {0} placeholder with conditions on the bon
                // expression over the collected keys; the key is aliased "no" and read at index 0.
                SQLDirectReader DataReader2 = new SQLDirectReader(SQLLink, SQLQuery.GetQueriesForWhere("SELECT DISTINCT "+query+" AS no, "+GetEntInfos()+" WHERE {0}", query, EntInfos.Keys));
                DataReader2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(EntDataReader_DatasTraitment);
                DataReader2.Execute(BuildTraitment);
            }

            // Currencies are reloaded after the data passes; duplicate numbers keep the first
            // entry.
            _Monnaies.Clear();
            foreach (InfosReaders.InfosMonnaie im in InfosReaders.InfosMonnaie.CreateFromBase(BuildTraitment, SQLLink))
            {
                if (!_Monnaies.ContainsKey(im.NoMonnaie))
                    _Monnaies.Add(im.NoMonnaie, im);
            }

            BuildTraitment.Stats.ChangeToStep(1, 2);
			BuildTraitment.Stats.CurrentNbMade++;
            return rDAta;
		}
        /// <summary>
        /// Direct dictionary lookup: an unknown currency number throws KeyNotFoundException.
        /// </summary>
        public InfosReaders.InfosMonnaie GetMonnaie(string noMonnaie)
        {
            return _Monnaies[noMonnaie];
        }
        /// <summary>
        /// Copies each extra-info row into the EntInfos entry for its key. The first value of a
        /// column name wins, except for "code", which collects every formatted code.
        /// </summary>
        void EntDataReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                object no = SqlDataResult.DataReader.GetValue(0);
                // Index 0 is the key itself, so it is also stored under the name "no". NULL values
                // are stored as an empty string.
                for (int it = 0; it < SqlDataResult.DataReader.FieldCount; it++)
                {
                    object Data = SqlDataResult.DataReader.GetValue(it);
                    if (Data is DBNull) Data = "";
                    string nom = SqlDataResult.DataReader.GetName(it);
                    if (nom != "code")
                    {
                        if (!EntInfos[no].ContainsKey(nom))
                            EntInfos[no].Add(nom, Data);
                    }
                    else
                    {
                        // Several rows for one bon join their codes, e.g. "3-000001, 5-000002".
                        if (!EntInfos[no].ContainsKey(nom))
                            EntInfos[no].Add(nom, FormatCode(Data));
                        else
                            EntInfos[no][nom] = EntInfos[no][nom] + ", " + FormatCode(Data);
                    }
                }
            }
        }
        /// <summary>
        /// Copies each result row into the DataSet and records its bon key for the second pass.
        /// </summary>
        void DataReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			VReport.ReportDatas.DataSet rDAta = (VReport.ReportDatas.DataSet)Reader.ContextData;
			// One buffer sized to the values the DataSet expects is reused for every row, which
			// GetValues fills in place before AddData receives it.
			object[] zData = new object[rDAta.NbDataWaited];

            // Keys from a previous build are dropped so that only bons in this result get extra
            // info.
            EntInfos.Clear();
			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				SqlDataResult.DataReader.GetValues(zData);
				rDAta.AddData(zData);
                // Index 1 holds the bon-level value, because the currency number is selected
                // first.
                if (!EntInfos.ContainsKey(zData[1]))
                    EntInfos.Add(zData[1], new Dictionary<string, object>());
			}
		}
		/// <summary>
		/// Bon reports are rendered with PFormatBon by default.
		/// </summary>
		public override VReportFormater CreateDefaultFormater()
		{
            return new PFormatBon(this);
		}
        /// <summary>
        /// Survey placed at the last level only and repeated on each new page.
        /// </summary>
        public class SurveyDateLiv : SurveyParameter
        {
            public SurveyDateLiv()
            {
                LastLevelOnly = true;
                RepeatOnNewPage = true;
            }
        }

        /// <summary>
        /// Returns the description attached to the current TypeBon value; the build titles pass the
        /// report itself as the format argument.
        /// </summary>
        public override String ToString()
        {
            return EnumDescription.ReturnDescription(_TypeBon);
        }







        /// <summary>
        /// Select-list fragment for a store, its company and its country row. Each output name gets
        /// the store alias as a prefix, e.g. alias "m" gives "m.code_magasin AS mcode". This keeps
        /// the names distinct when two stores are selected.
        /// </summary>
        protected static string GenerateSQLForMag(string alias_mag, string alias_soc, string alias_pays)
	    {
		    return alias_mag + ".code_magasin AS " + alias_mag + "code"
						    + ", " + alias_mag + ".nom AS " + alias_mag + "nom"
						    + ", " + alias_soc + ".nom AS " + alias_mag + "soc"
						    + ", " + alias_mag + ".adresse1 AS " + alias_mag + "adr1"
						    + ", " + alias_mag + ".adresse2 AS " + alias_mag + "adr2"
						    + ", " + alias_mag + ".adresse3 AS " + alias_mag + "adr3"
						    + ", " + alias_mag + ".code_postal AS " + alias_mag + "cp"
						    + ", " + alias_mag + ".ville AS " + alias_mag + "city"
						    + ", " + alias_pays + ".province AS " + alias_mag + "province"
						    + ", " + alias_pays + ".pays AS " + alias_mag + "country"
						    + ", " + alias_mag + ".tel1 AS " + alias_mag + "tel1"
						    + ", " + alias_mag + ".fax AS " + alias_mag + "fax"
						    + ", " + alias_mag + ".mail1 AS " + alias_mag + "mail";
	    }

	    /// <summary>
	    /// Same pattern for a company alone: each output name is prefixed with the company alias
	    /// and country fields come from alias_pays.
	    /// </summary>
	    protected static string GenerateSQLForSoc(string alias_soc, string alias_pays)
	    {
		    return alias_soc + ".nom AS " + alias_soc + "nom"
						    + ", " + alias_soc + ".adresse1 AS " + alias_soc + "adr1"
						    + ", " + alias_soc + ".adresse2 AS " + alias_soc + "adr2"
						    + ", " + alias_soc + ".adresse3 AS " + alias_soc + "adr3"
						    + ", " + alias_soc + ".code_postal AS " + alias_soc + "cp"
						    + ", " + alias_soc + ".ville AS " + alias_soc + "city"
						    + ", " + alias_pays + ".province AS " + alias_soc + "province"
						    + ", " + alias_pays + ".pays AS " + alias_soc + "country"
						    + ", " + alias_soc + ".tel1 AS " + alias_soc + "tel1"
						    + ", " + alias_soc + ".fax AS " + alias_soc + "fax"
						    + ", " + alias_soc + ".siret AS " + alias_soc + "mail";
	    }
    }
}
