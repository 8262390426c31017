/*
 * Describes a report and drives its build. The class holds a localized name, description, options,
 * and the column, level, detail and survey descriptions, plus the filter texts to show; it
 * serializes to XML except for the runtime fields. Build advances the progress steps, lets a
 * subclass supply data through OnBuild, or falls back to an empty dataset tied to this report. It
 * then consolidates and linearizes that dataset, renders it with each formatter in turn, and
 * returns the first formatter. GetSubName turns the level and detail names into a readable phrase.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VReport.Configuration;
using VReport.ReportDatas;
using RepGestionSQL;
using VReport.Formaters;
using TemplateObjet.ParamsControl;
using PdfSharp.Drawing;
using System.Xml.Serialization;
using System.Globalization;
using System.ComponentModel;
using VReport.Constantes;
using TemplateObjet;
using LoadResources;

namespace VReport
{
    [Serializable]
    public class VReport : TemplateObjet.SerializableXml<VReport>
    {
        private LoadResources.LocalizableString _Name = new LoadResources.LocalizableString();
        public LocalizableString Description = new LocalizableString();
        public LocalizableString RefTitle = new LocalizableString();
        /// <summary>
        /// By default, legends, description, filters and sort legend are shown.
        /// </summary>
        public ReportOptions Options = ReportOptions.Legends | ReportOptions.Description | ReportOptions.Filters | ReportOptions.SortLegend;

        public int AutoSizeableColumn = -1;

        public readonly Elements<ColumnParameter> ColumnsDesc = new Elements<ColumnParameter>();
        public readonly Elements<LevelParameter> LevelsDesc = new Elements<LevelParameter>();
        public readonly Elements<DetailParameter> DetailsDesc = new Elements<DetailParameter>();
        public readonly Elements<SurveyParameter> SurveysDesc = new Elements<SurveyParameter>();

        public readonly List<FilterShowData> TextualShowedFilters = new List<FilterShowData>();
        public readonly List<FilterShowData> TextualShowedComparativeFilters = new List<FilterShowData>();

        /// <summary>
        /// Runtime settings kept out of serialization; the constructor reads Drafting, so it needs
        /// a non-null value.
        /// </summary>
        [NonSerialized, XmlIgnore]
        public IParamsValues UserParams = null;

        [NonSerialized, XmlIgnore]
        public bool DoNotApproximateLineSize = false;

        [NonSerialized, XmlIgnore]
        public bool SkipQuarantaine = false;

        public void ClearShowedFilters()
        {
            TextualShowedFilters.Clear();
        }
        public void AddShowedFilter(FilterShowData Filter)
        {
            TextualShowedFilters.Add(Filter);
        }

        public void AddShowedFilter(IEnumerable<FilterShowData> Filters)
        {
            foreach (FilterShowData Filter in Filters)
                TextualShowedFilters.Add(Filter);
        }


        public void ClearShowedComparativeFilters()
        {
            TextualShowedComparativeFilters.Clear();
        }
        public void AddShowedComparativeFilter(FilterShowData Filter)
        {
            TextualShowedComparativeFilters.Add(Filter);
        }
        public void AddShowedComparativeFilter(IEnumerable<FilterShowData> Filters)
        {
            foreach (FilterShowData Filter in Filters)
                TextualShowedComparativeFilters.Add(Filter);
        }


        /// <summary>
        /// Draft mode adds the Brouillon option on top of the defaults.
        /// </summary>
        public VReport(IParamsValues UserParams)
        {
            this.UserParams = UserParams;
            if (this.UserParams.Drafting)
                Options |= ReportOptions.Brouillon;
        }

        /// <summary>
        /// The base version returns null, which makes Build create an empty dataset.
        /// </summary>
        protected virtual ReportDatas.DataSet OnBuild(ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
        {
            return null;
        }

        /// <summary>
        /// Registers two steps, data loading then report generation; Build moves through them by
        /// index.
        /// </summary>
        public virtual void OnCreateTraitment(ProgressTraitment TraitmentToUpdate)
        {
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement des données"), LoadPack.Translate("Téléchargement des informations, calcul et construction du rapport..."), false));
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Génération rapport"), LoadPack.Translate("La disposition des données est préparée et publiée..."), false));
        }

        public override string ToString()
        {
            return GetName(LoadResources.LoadPack.CurrentCulture); 
        }

        /// <summary>
        /// An empty name for the culture falls back to the translated "Rapport sans nom".
        /// </summary>
        public virtual string GetName(CultureInfo Culture) 
        {
            string Name = _Name[Culture];
            if (Name == "")
                return LoadResources.LoadPack.Translate(Culture, "Rapport sans nom");
            else
                return Name;
        }

        public void SetName(LoadResources.LocalizableString Name)
        {
            this._Name = Name;
        }

        /// <summary>
        /// Sets only the current culture's entry and leaves the other cultures untouched.
        /// </summary>
        public void SetName(string Name)
        {
            this._Name[LoadResources.LoadPack.CurrentCulture] = Name;
        }

        public void SetName(CultureInfo Culture, string Name)
        {
            this._Name[Culture] = Name;
        }

        /// <summary>
        /// Example: levels "Client" and "Article" and a detail "Mois" give "client, et article,
        /// avec détails par mois".
        /// </summary>
        public virtual string GetSubName(CultureInfo Culture)
        {
            string Result = "";
            int ind = 0;

            foreach (LevelParameter Level in LevelsDesc)
            {
                ind++;
                // A level with neither name nor title is skipped, but "et" depends on the index,
                // so it only appears when the last level has a name.
                string Name = Level.Name[Culture].ToLower();
                if (Name == "")
                    Name = Level.Title[Culture].ToLower();
                if (Name != "")
                {
                    Result += ", ";
                    if( ind == LevelsDesc.Count && ind > 1 )
                        Result = Result + LoadResources.LoadPack.Translate( Culture, "et" ) + " ";
                    Result += Name;
                }
            }

            if (DetailsDesc.Count > 0)
            {
                Result += ", " + LoadResources.LoadPack.Translate( Culture, "avec détails par" ) + " ";
                string buf = "";
                ind = 0;

                foreach (DetailParameter Detail in DetailsDesc)
                {
                    ind++;
                    string Name = Detail.Name[Culture].ToLower();
                    if (Name == "")
                        Name = Detail.Title[Culture].ToLower();
                    // Each detail is listed even when its name and title are empty.
                    buf += ", ";
                    if( ind == DetailsDesc.Count && ind > 1 )
                        buf = buf + LoadResources.LoadPack.Translate( Culture, "et" ) + " ";
                    buf += Name;
                }

                Result += buf.Substring(2);
            }

            // Every part starts with ", ", so the first two characters are dropped; an empty
            // result stays "".
            if (Result.Length > 1)
                return Result.Substring(2);
            else
                return "";
        }

        public virtual VReportFormater CreateDefaultFormater()
        {
            return new PrintableFormater();
        }

        /// <summary>
        /// With no formatters, a PrintableFormater is used, and Build returns the first formatter.
        /// </summary>
        public VReportFormater Build(ISqlConnectionsPool SQLLink, ProgressTraitment WorkingTraitment, CultureInfo RenderCulture, params VReportFormater[] Formaters)
        {
            // Opens the first progress step with 3 units and counts 1 as done before the data are
            // fetched.
            WorkingTraitment.Stats.ChangeToStep(0, 3);
            WorkingTraitment.Stats.CurrentNbMade += 1;

            if (Formaters == null || Formaters.Length < 1)
                Formaters = new VReportFormater[] { CreateDefaultFormater() };

            ReportDatas.DataSet ReportDataSet = OnBuild(SQLLink, WorkingTraitment, RenderCulture);

            // The next step gets one unit per formatter; each render adds one unit and checks for
            // cancellation.
            WorkingTraitment.Stats.ChangeToStep(WorkingTraitment.Stats.CurrentStepIndex + 1, Formaters.Length);

            if (ReportDataSet == null)
                ReportDataSet = new ReportDatas.DataSet(WorkingTraitment, SQLLink, this, RenderCulture);

            // Data are consolidated before being linearized, and every formatter then renders the
            // same linearized dataset.
            ReportDataSet.ConsolidateData(WorkingTraitment, UserParams,SQLLink );
            ReportDataSet.Linearize(WorkingTraitment);

            foreach (VReportFormater Formater in Formaters)
            {
                Formater.Render(ReportDataSet);
                WorkingTraitment.Stats.CurrentNbMade += 1;
                WorkingTraitment.CancelCheck();
            }

            return Formaters[0];
        }
    }
}
