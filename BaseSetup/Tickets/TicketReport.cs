/*
 * Builds the sale ticket report: a ManagedReport over sale lines, filtered by line number, whose
 * DataSet is printed through TicketFormater. GetTicketReportFromLigneVte creates the report and a
 * filter that holds the chosen lines. OnBuild then prepares the query with PrepareSqlQuery, copies
 * that filter, applies it and computes the data. CreateFilter defines the no_ligvte extraction
 * category that the include and exclude calls rely on.
 */
using System;
using System.Collections.Generic;
using RepGestionSQL;
using TemplateObjet.ParamsControl;
using ManagedReports.Params;
using System.Globalization;
using VReport.ReportDatas;
using VReport.Formaters;
using ManagedReports.Elements;
using VReport;
using VReport.Constantes;
using TemplateObjet;
using Filters;
using Filters.Extractor;
using ManagedReports;
using LoadResources;


namespace BaseSetup.Tickets
{
    public class TicketReport : VReport.VReport
    {
        private Ticket _Ticket;

        private List<EMEditionColumn> _Columns;

        public EMElementLibrary EMCollection = null;

        public FilterComponent Filters = null;

        public TicketReport(IParamsValues UserParams, Ticket Ticket, List<EMEditionColumn> Columns)
            : base(UserParams)
        {
            this._Ticket = Ticket;
            this.SetName(LoadPack.Translate("Ticket de caisse"));
            this._Columns = Columns;
        }

        /// <param name="Filters">Filtres des lignes de vente a mettre sur le ticket</param>
        /// <param name="NoLignes">Les lignes de vente qui appartiendrond au tickets</param>
        public static TicketReport GetTicketReportFromLigneVte(IParamsValues UserParams, ISqlConnectionsPool Lieur, List<EMEditionColumn> Columns,  Ticket Ticket, FilterComponent Filters, string[] NoLignes)
        {
            // Copies the caller's XML filter onto a fresh filter from CreateFilter, so the
            // no_ligvte category exists for the calls below.
            TicketReport NewBL = new TicketReport(UserParams, Ticket, Columns);
            FilterComponent FC = NewBL.CreateFilter(UserParams, Lieur);
            FC.XMLFilter = Filters.XMLFilter;
            
            // When line numbers are given, every line is excluded and only the listed ones are
            // included back. A null or empty array keeps the copied filter unchanged.
            if (NoLignes != null && NoLignes.Length > 0)
            {
                FC.ExcludeAll("no_ligvte");
                foreach (string NoLigne in NoLignes)
                    FC.Include("no_ligvte", NoLigne);
            }

            // Affecte les filtres
            NewBL.Filters = FC;

            return NewBL;
        }

        /// <summary>
        /// Returns null when no report could be prepared or when Compute yields nothing.
        /// </summary>
        protected override DataSet OnBuild(ISqlConnectionsPool SQLLink,
            ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
        {
            ManagedReport tmpReport;
            // Construction de la reqûete SQL
            this.PrepareSqlQuery(BuildTraitment, SQLLink, out tmpReport);

            if (tmpReport == null) return null;

            tmpReport.PublishFilters = false;


            FilterComponent FC;
            // A new filter copies the stored filter's extraction setup and raw filter, so the
            // stored filter itself is never attached to the report. Without stored filters, the
            // default filter from CreateFilter is used.
            if (this.Filters != null)
            {
                FC = new UserFilterComponent(SQLLink, UserParams, "");
                FC.MakeSameExtractionThan(this.Filters);
                FC.RAWFilter = this.Filters.RAWFilter;
            }
            else
                FC = this.CreateFilter(UserParams, SQLLink);


            FC.Invalidate();

            tmpReport.SetFilters(FC);

            ProgressStats PStats = new ProgressStats();
            for (int i = 0; i < 5; i++)
                PStats.AddStep(new ProgressStep("", "", false));

            DataSet RetVar = tmpReport.Compute(BuildTraitment, new ManagedReport.MngReportArgs(null), PStats);
            if (RetVar == null)
                return null;

            return RetVar;
        }


        /// <summary>
        /// The extraction lists distinct sale line numbers from ligvte, left-joined to detvte,
        /// under the Id no_ligvte. Its field ligvte.no_ligvte is the one Include and ExcludeAll act
        /// on.
        /// </summary>
        public FilterComponent CreateFilter(IParamsValues UserParams, ISqlConnectionsPool Lieur) 
        {
            // Création du filtre
            FilterComponent Filter = new UserFilterComponent(Lieur, UserParams, "");
            Filter.AddBuiltinCategories();

            // Extraction des composants du templates

            ExtractCategoryInfos ExtCategTemplObjetN = new ExtractCategoryInfos();
            ExtCategTemplObjetN.bNeedCache = false;
            ExtCategTemplObjetN.ConcernedFields = new ExtractFieldInfos[] { 
                new ExtractFieldInfos("ligvte", "no_ligvte") };
            ExtCategTemplObjetN.Id = "no_ligvte";
            ExtCategTemplObjetN.RetrieveDataSqlQuery = "SELECT DISTINCT ligvte.no_ligvte, ligvte.no_ligvte FROM ligvte LEFT JOIN detvte ON (ligvte.no_ligvte = detvte.no_ligvte) ";

            Filter.AddPossibleExtraction(new ExtractCategory[]  {
                    new ExtractCategory(ExtCategTemplObjetN)});

            return Filter;
        }

        /// <summary>
        /// Builds an extraction for any table whose key is no_ followed by the table name, with Id
        /// no_ligne. For 'ligvte' the query is SELECT no_ligvte, no_ligvte FROM ligvte.
        /// </summary>
        private static ExtractCategory GetNoLignesExtraction(string fichier)
        {
            ExtractCategoryInfos ExtCategTemplObjetN = new ExtractCategoryInfos();
            ExtCategTemplObjetN.bNeedCache = false;
            ExtCategTemplObjetN.ConcernedFields = new ExtractFieldInfos[] { 
                new ExtractFieldInfos(fichier, "no_" + fichier) };
            ExtCategTemplObjetN.Id = "no_ligne";
            ExtCategTemplObjetN.RetrieveDataSqlQuery = "SELECT no_"+fichier+", no_" + fichier + " FROM " + fichier;

            return new ExtractCategory(ExtCategTemplObjetN);
        }

        /// <summary>
        /// EMCollection is loaded from the database on first use and then kept. The {NO_DETVTE}
        /// reference column on detvte.no_detvte is added first, followed by the caller's columns,
        /// and a level is keyed on that same element.
        /// </summary>
        private void PrepareSqlQuery(ProgressTraitment WorkingTraitment, ISqlConnectionsPool Lieur, out ManagedReport report)
        {
            // Création du dossier de rapports
            if (this.EMCollection == null) this.EMCollection = EMElementLibrary.CreateFromBdd(WorkingTraitment, Lieur);
            report = new ManagedReport(Lieur, this.UserParams, this.EMCollection);
            report.UseSolidView = false;
            report.MoneyChecksByPass = true;

            /*  Champ ajouté systématiquement */
            EMSQLElement NoDetvteElement = new EMSQLElement();
            NoDetvteElement.SQLField = new EMSQLField();
            NoDetvteElement.SQLField.SQLField = "detvte.no_detvte";
            NoDetvteElement.UID = "{NO_DETVTE}";
            NoDetvteElement.Type = ElementFieldType.Reference;
            this.EMCollection.Add(NoDetvteElement);
            EMEditionColumn NoDetvteColumn = new EMEditionColumn("{NO_DETVTE}");
            NoDetvteColumn.Relevance = DataRelevance.PropertiesOnLevel;
            report.Parametres.Columns.Add(NoDetvteColumn);

            report.Parametres.Columns.AddRange(this._Columns);
        
            EMEditionLevel Level = new EMEditionLevel("{NO_DETVTE}");
            report.Parametres.Levels.Add(Level);
        }

        public override string ToString()
        {
            return LoadResources.LoadPack.Translate("Ticket de caisse");
        }

        /// <summary>
        /// The formater shares this report's ticket.
        /// </summary>
        public override VReportFormater CreateDefaultFormater()
        {
            return new TicketFormater(this._Ticket);
        }
    }

}
