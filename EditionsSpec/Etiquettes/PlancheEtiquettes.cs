/*
 * Builds label sheets as a VReport. Static factories set up a PlancheEtiquettes with a label
 * model, a quantity SQL expression, a sheet type and a FilterComponent. When the report is built,
 * OnBuild calls PrepareSqlQuery, which adds {ETIQ_...} elements to a shared EMElementLibrary and
 * sets up the levels, columns and sort keys of a ManagedReport. The filter is then copied,
 * narrowed by AcceleratorByFilters for BL sheets, and computed into a PlancheEtiquettesDataSet
 * through report_CreateDataSet. GetTravailPrepare runs that build, counts labels and separators,
 * and renders a base64 PDF. TypeGeneration, and TypeBon for BL, must be set before CreateFilter or
 * PrepareSqlQuery, since both switch on them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Globalization;
using System.Drawing;
using System.Drawing.Printing;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using LoadResources;
using VReport;
using VReport.Configuration;
using VReport.Etiquette;
using VReport.Utilitaires;
using VReport.Renderer;
using VReport.Constantes;
using VReport.Formaters;
using RepGestionSQL;
using ManagedReports;
using DalvaFen;
using ManagedReports.Elements;
using Filters;
using Filters.Extractor;
using ManagedReports.Params;
using EditionsSpec.TravailPrepare;

namespace EditionsSpec.Etiquettes
{
    /// <summary>
    /// Report that turns label-model fields into ManagedReport columns. It keeps its working state
    /// in ConfigurationTravail, EMCollection and Filters between the factory call, the build and
    /// PDF preparation.
    /// </summary>
    public class PlancheEtiquettes : VReport.VReport
    {
        /// <summary>
        /// Sheet kinds. Each member's PlancheAttribute gives the label type, the filter category
        /// that the factories restrict with the passed numbers, and the default quantity SQL
        /// expression. It can also give an extra report level and extra root tables. BL has an
        /// empty filter name, so GetPlancheFromTypePlanche refuses it and BL sheets come only from
        /// GetPlancheFromLigneBons.
        /// </summary>
        public enum TypePlanche
        {
            [PlancheAttribute(TypeEtiquette.Article, "custom_no_art", "article.stock")]
            Article,
            [PlancheAttribute(TypeEtiquette.Article, "", "")]
            BL,
            /// <summary>
            /// Solde reads the default quantity through a correlated subquery on article for each
            /// soldeprix row. It adds a level keyed on soldeprix.no_soldemagasin and appends
            /// soldeprix to the root tables of the Article label type.
            /// </summary>
            [PlancheAttribute(TypeEtiquette.Article, "EntSol", "(SELECT ___art.stock FROM article AS ___art WHERE ___art.no_article = soldeprix.no_article)", "soldeprix.no_soldemagasin", "soldeprix")]
            Solde,
            /// <summary>
            /// Client and Mailing default to the literal '1', so each selected row yields one label
            /// unless a quantity expression is passed.
            /// </summary>
            [PlancheAttribute(TypeEtiquette.Client, "Client", "'1'")]
            Client,
            [PlancheAttribute(TypeEtiquette.Client, "Mailing", "'1'", "climailing.no_entmail", "climailing")]
            Mailing
        }

        /// <summary>
        /// Attribut des types de planche 
        /// </summary>
        public class PlancheAttribute : System.Attribute
        {
            /// <summary>
            /// Label type given to the constructor; PrepareSqlQuery branches on it to choose the
            /// Article or Client sort.
            /// </summary>
            public readonly TypeEtiquette EtiquetteType;
            public readonly string FilterName;
            /// <summary>
            /// SQL expression used as the label quantity when a factory receives a null or empty
            /// qty.
            /// </summary>
            public readonly string QtyDefaultField;
            /// <summary>
            /// Settings of the label type, resolved once in the constructor. Its SQLField becomes
            /// the {ETIQ_NO_OBJECT} element and its RootTables seed RootTables.
            /// </summary>
            public readonly EtiquetteTypeAttribute EtiquetteAttributes;
            /// <summary>
            /// SQL column that gets its own report level named "{ETIQ_" + No_Addon + "}". The empty
            /// default means no extra level.
            /// </summary>
            public readonly string No_Addon = "";
            /// <summary>
            /// Root tables of the label type, extended by the second constructor when addon tables
            /// are passed.
            /// </summary>
            public readonly string[] RootTables = null;

            /// <summary>
            /// Créé une entrée de planche d'étiquettes
            /// </summary>
            /// <param name="typeEtiquette">Type d'étiquettes à présenter à la construction</param>
            /// <param name="FilterName">Nom du filtre qui va être utilisé pour la génération</param>
            /// <param name="QtyDefault">Champs correspondant à la quantité étiquette par défaut dans le filtre</param>
            public PlancheAttribute(TypeEtiquette typeEtiquette, string FilterName, string QtyDefault)
            {
                // The type's EtiquetteTypeAttribute is required. With no such attribute,
                // construction throws NotSupportedException, and the reflection in ReturnAttribute
                // then yields null for that enum member.
                this.EtiquetteType = typeEtiquette;
                this.FilterName = FilterName;
                this.QtyDefaultField = QtyDefault;
                this.EtiquetteAttributes = EtiquetteTypeAttribute.ReturnAttribute(typeEtiquette);
                if (EtiquetteAttributes == null)
                    throw new System.NotSupportedException(LoadPack.StringFormat("Type d'étiquette «{0}» non géré !", typeEtiquette.ToString()));
                this.RootTables = EtiquetteAttributes.RootTables;
            }

            /// <summary>
            /// Créé une entrée de planche d'étiquettes supplémentaire
            /// </summary>
            /// <param name="typeEtiquette">Type d'étiquettes à présenter à la construction</param>
            /// <param name="FilterName">Nom du filtre qui va être utilisé pour la génération</param>
            /// <param name="QtyDefault">Champs correspondant à la quantité étiquette par défaut dans le filtre</param>
            /// <param name="no_addon">Champs additionnel à ajouter au rapport</param>
            public PlancheAttribute(TypeEtiquette typeEtiquette, string FilterName, string QtyDefault, string no_addon, params string[] RootTableAddon)
                : this(typeEtiquette, FilterName, QtyDefault)
            {
                // Chains to the base constructor first, so EtiquetteAttributes and the default
                // RootTables are already set here.
                this.No_Addon = no_addon;
                //
                // Ajoute une table racine supplémentaire (si nécessaire)...
                //
                if ((RootTableAddon != null) && (RootTableAddon.Length > 0))
                {
                    // The new array is the label type's root tables followed by the addon tables.
                    // For example, base tables {X} plus addon {"soldeprix"} give {X, "soldeprix"}.
                    // With no addon, the inherited array is left as it is.
                    string[] RootTables = new string[RootTableAddon.Length + EtiquetteAttributes.RootTables.Length];
                    EtiquetteAttributes.RootTables.CopyTo(RootTables, 0);
                    RootTableAddon.CopyTo(RootTables, EtiquetteAttributes.RootTables.Length);
                    this.RootTables = RootTables;
                }
            }

            /// <summary>
            /// Reads the PlancheAttribute on an enum value by reflection on the field that has the
            /// value's name. Any exception is swallowed and null is returned: a null value, a value
            /// without a named field, or a field without the attribute.
            /// </summary>
            public static PlancheAttribute ReturnAttribute(object value)
            {
                try
                {
                    System.Reflection.FieldInfo info = value.GetType().GetField(System.Enum.GetName(value.GetType(), value));
                    return (PlancheAttribute)(info.GetCustomAttributes(typeof(PlancheAttribute), false)[0]);
                }
                catch { }

                return null;
            }
        }
		
        /// <summary>
        /// Working settings (label model, quantity expression, sheet and document type, option
        /// flags, sort choices, offsets) read by CreateFilter, PrepareSqlQuery, OnBuild and
        /// GetTravailPrepare.
        /// </summary>
        public ConfigurationPlanche ConfigurationTravail = new ConfigurationPlanche();

        /// <summary>
        /// Element library, loaded from the database on the first PrepareSqlQuery and then kept.
        /// The synthetic {ETIQ_...} elements and the rewritten SQL fields stay in it for later
        /// builds of this instance.
        /// </summary>
        public ManagedReports.Elements.EMElementLibrary EMCollection = null;

		/// <summary>
		/// Selection filter set by the factories. OnBuild copies its extraction and raw filter into
		/// a fresh component, and PrepareSqlQuery creates a default one when it is still null.
		/// </summary>
		public Filters.FilterComponent Filters = null;


        #region Création du rapport


        /// <summary>
        /// Créé le rapport donné
        /// </summary>
        /// <param name="UserParams">Utilisateur ayant crée le rapport</param>
        /// <param name="Etiquette">Etiquette à utiliser pour générer la planche</param>
        /// <param name="QtyString">Champs contenant la quantité étiquette (valeur par défaut, sera réinitialisée durant le chargement) !</param>
        public PlancheEtiquettes(IParamsValues UserParams, VReport.Etiquette.Etiquette Etiquette, string QtyString)
            : base(UserParams)
        {
            // QtyString is only the starting quantity expression. PrepareSqlQuery reads it when it
            // first creates the {ETIQ_QTE_ETIQUETTE} element.
            ConfigurationTravail.Etiquette = Etiquette;
            ConfigurationTravail.QtyString = QtyString;
            SetName(LoadPack.Translate("Planche d'étiquettes"));
        }

        /// <summary>
        /// Charge l'étiquette
        /// </summary>
        /// <param name="No_Etiquette"></param>
        /// <returns></returns>
        public static VReport.Etiquette.Etiquettes LoadEtiquettes(ProgressTraitment LoadTraitment, ISqlConnectionsPool Lieur, string No_Etiquette, bool UpdateStats)
        {
            // When UpdateStats is set, a progress step is added and selected before the query
            // runs, so the caller's progress display shows the model loading.
            if (UpdateStats)
            {
                LoadTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement du modèle d'étiquettes"), LoadPack.Translate("Le programme charge et prépare la mise en forme de votre modèle d'étiquettes..."), false));
                LoadTraitment.Stats.Invalidate();
                LoadTraitment.Stats.ChangeToStep(0, 3);
                LoadTraitment.Stats.CurrentNbMade++;
            }
            //
            // On effectue le chargement par le pool de connexions
            //
            StringBuilder etqQuery = new StringBuilder(string.Format("SELECT {0} FROM etiquette AS e WHERE e.no_etiquette = '{1}'", VReport.Etiquette.Etiquettes.SqlFields("e"), (No_Etiquette ?? "").Replace("'", "''")));
            SQLDirectReader etqReader = new SQLDirectReader(Lieur, etqQuery.ToString());
            // The handler stores the loaded model in ContextReturnData, which is read back once
            // Execute returns.
            etqReader.DatasTraitment += etqReader_DatasTraitment;
            etqReader.Execute(LoadTraitment);
            return (VReport.Etiquette.Etiquettes)etqReader.ContextReturnData;
        }

        /// <summary>
        /// Reads every row and keeps only the last one built, checking for cancellation before each
        /// row. With no row the stored result is null.
        /// </summary>
        private static void etqReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            VReport.Etiquette.Etiquettes etq = null;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                etq = VReport.Etiquette.Etiquettes.CreateFromSQLResult(SqlDataResult.DataReader, true);
            }
            Reader.ContextReturnData = etq;
        }

        /// <summary>
        /// Shortcut to GetPlancheFromTypePlanche without a label-number restriction or an XML
        /// filter.
        /// </summary>
        public static PlancheEtiquettes GetPlanche(IParamsValues UserParams, 
            ISqlConnectionsPool Lieur, VReport.Etiquette.Etiquette Etiquette, PlancheEtiquettes.TypePlanche PlancheType, string qty, params string[] nos)
        {
            return GetPlancheFromTypePlanche(UserParams, Lieur, Etiquette, PlancheType, null, qty, null, nos);
        }

        public static PlancheEtiquettes GetPlancheFromTypePlanche(IParamsValues UserParams, 
            ISqlConnectionsPool Lieur, VReport.Etiquette.Etiquette Etiquette, PlancheEtiquettes.TypePlanche PlancheType, string no_etiquette, string qty, string XMLFilter, params string[] nos)
        {
            // The attribute is needed before anything else: its filter name decides whether the
            // type is accepted and which category the passed numbers restrict.
            PlancheAttribute att = PlancheAttribute.ReturnAttribute(PlancheType);
            if (string.IsNullOrEmpty(att.FilterName)) throw new NotSupportedException();
            //
            if ((qty == null) || (qty == "")) qty = att.QtyDefaultField;
            PlancheEtiquettes Etq = new PlancheEtiquettes(UserParams, Etiquette, qty);
            // TypeGeneration must be set before CreateFilter, which picks the extra extraction
            // from it.
            Etq.ConfigurationTravail.TypeGeneration = PlancheType;
            Etq.Filters = Etq.CreateFilter(UserParams, Lieur);
            // An XML filter is applied before the explicit number lists, so the ExcludeAll/Include
            // calls below narrow it further.
            if ((XMLFilter != null) && (XMLFilter != "")) Etq.Filters.XMLFilter = XMLFilter;
            if ((nos != null) && (nos.Length > 0))
            {
                // Passing numbers switches the category to "only these": everything is excluded,
                // then each number is included again. Duplicates simply repeat an Include.
                Etq.Filters.ExcludeAll(att.FilterName);
                foreach (string no in nos)
                    Etq.Filters.Include(att.FilterName, no);
            }
            if ((no_etiquette != null) && (no_etiquette != ""))
            {
                // A label number restricts the "Etiquettes" category to that single value in the
                // same exclude-then-include way.
                Etq.Filters.ExcludeAll("Etiquettes");
                Etq.Filters.Include("Etiquettes", no_etiquette);
            }
            return Etq;
        }

        public static PlancheEtiquettes GetPlancheFromRetours(IParamsValues UserParams, ISqlConnectionsPool Lieur, VReport.Etiquette.Etiquette Etiquette, string no_etiquette, string XMLFilter)
        {
            // Return sheets use the absolute sold quantity as their count, so a line with qt_vte
            // of -3 yields 3 labels, the same as +3.
            PlancheEtiquettes Etq = new PlancheEtiquettes(UserParams, Etiquette, "abs(detvte.qt_vte)");
            Etq.ConfigurationTravail.TypeGeneration = PlancheEtiquettes.TypePlanche.Article;
            Etq.Filters = Etq.CreateFilter(UserParams, Lieur);
            if ((XMLFilter != null) && (XMLFilter != "")) Etq.Filters.XMLFilter = XMLFilter;
            // Restricts the "VteRetour" category to the value "true".
            Etq.Filters.ExcludeAll("VteRetour");
            Etq.Filters.Include("VteRetour", "true");
            if ((no_etiquette != null) && (no_etiquette != ""))
            {
                Etq.Filters.ExcludeAll("Etiquettes");
                Etq.Filters.Include("Etiquettes", no_etiquette);
            }
            return Etq;
        }

        /// <summary>
        /// Like GetPlancheFromTypePlanche, but the numbers restrict the category named by the
        /// EtiquetteTypeAttribute of EtiquetteType, not by the sheet attribute. The sheet
        /// attribute's FilterName still has to be non-empty. No XML filter or label number is
        /// applied here.
        /// </summary>
        public static PlancheEtiquettes GetPlancheFromTypePlancheByTypeEtq(IParamsValues UserParams,
            ISqlConnectionsPool Lieur, VReport.Etiquette.Etiquette Etiquette, PlancheEtiquettes.TypePlanche PlancheType, TypeEtiquette EtiquetteType, string qty, params string[] nos)
        {
			PlancheAttribute att = PlancheAttribute.ReturnAttribute(PlancheType);
			EtiquetteTypeAttribute etqAtt = EtiquetteTypeAttribute.ReturnAttribute(EtiquetteType);
			if (string.IsNullOrEmpty(att.FilterName)) throw new NotSupportedException();
			//
			if ((qty == null) || (qty == "")) qty = att.QtyDefaultField;
            PlancheEtiquettes Etq = new PlancheEtiquettes(UserParams, Etiquette, qty);
            Etq.ConfigurationTravail.TypeGeneration = PlancheType;
            Etq.Filters = Etq.CreateFilter(UserParams, Lieur);
            if (((nos != null) && (nos.Length > 0)))
            {
                Etq.Filters.ExcludeAll(etqAtt.FilterName);
                foreach (string no in nos)
                    Etq.Filters.Include(etqAtt.FilterName, no);
            }
            return Etq;
        }

        /// <summary>
        /// Builds a BL sheet for lines of an order, movement or transfer document. Filters must be
        /// non-null, since its XML filter is copied into a new component.
        /// </summary>
        public static PlancheEtiquettes GetPlancheFromLigneBons(IParamsValues UserParams, ISqlConnectionsPool Lieur, VReport.Etiquette.Etiquette Etiquette, TypeBon TypeBon, FilterComponent Filters, string[] NoLignes)
        {
            string fieldqty;
            switch (TypeBon)
            {
                // Labels still to receive on an order are ordered minus delivered minus cancelled.
                // For example, 10 - 4 - 1 gives 5.
                case TypeBon.Commande: fieldqty = "detcde.qt_cde - detcde.qt_liv - detcde.qt_ann"; break;
                case TypeBon.Mouvement: fieldqty = "detmvt.qt_liv"; break;
                case TypeBon.Transfert: fieldqty = "dettra.qt_t"; break;
                default: throw new NotSupportedException();
            }
            PlancheEtiquettes Etq = new PlancheEtiquettes(UserParams, Etiquette, fieldqty);
            Etq.ConfigurationTravail.TypeGeneration = PlancheEtiquettes.TypePlanche.BL;
            // TypeBon is set before CreateFilter, whose BL branch adds the line extraction
            // matching the document type.
            Etq.ConfigurationTravail.TypeBon = TypeBon;
            FilterComponent fc = Etq.CreateFilter(UserParams, Lieur);
            fc.XMLFilter = Filters.XMLFilter;
            if ((NoLignes != null) && (NoLignes.Length > 0))
            {
                // The "no_ligne" category comes from GetNoLignesExtraction, so these numbers are
                // line ids of ligcde, ligmvt or ligtra depending on TypeBon.
                fc.ExcludeAll("no_ligne");
                foreach (string noliq in NoLignes)
                    fc.Include("no_ligne", noliq);
            }
            Etq.Filters = fc;
            return Etq;
        }

        /// <summary>
        /// Makes a user filter with the built-in categories plus, depending on TypeGeneration, a
        /// line-number or article-number extraction. Client and Mailing get only the built-ins.
        /// </summary>
        public FilterComponent CreateFilter(IParamsValues UserParams, ISqlConnectionsPool Lieur)
        {
            //
            // Crée le filtre sur lequel nous allons travailler
            //
            FilterComponent Filt = new UserFilterComponent(Lieur, UserParams, "");
            Filt.AddBuiltinCategories();
            //
            // Utilise des filtres propres au bon en fonction du type
            //
            switch (ConfigurationTravail.TypeGeneration)
            {
                case TypePlanche.BL:
                    // For BL the document type picks the line table. Any other TypeBon throws
                    // NotSupportedException.
                    switch (ConfigurationTravail.TypeBon)
                    {
                        case TypeBon.Commande:
                            Filt.AddPossibleExtraction(new ExtractCategory[] { GetNoLignesExtraction("ligcde") });
                            break;
                        case TypeBon.Mouvement:
                            Filt.AddPossibleExtraction(new ExtractCategory[] { GetNoLignesExtraction("ligmvt") });
                            break;
                        case TypeBon.Transfert:
                            Filt.AddPossibleExtraction(new ExtractCategory[] { GetNoLignesExtraction("ligtra") });
                            break;
                        default: throw new NotSupportedException();
                    }
                    break;
                case TypePlanche.Article:
                    // Article and Solde both get the "custom_no_art" extraction. Only Article's
                    // FilterName refers to it.
                    Filt.AddPossibleExtraction(new ExtractCategory[] { GetNoArticleExtraction() });
                    break;
                case TypePlanche.Solde:
                    Filt.AddPossibleExtraction(new ExtractCategory[] { GetNoArticleExtraction() });
                    break;
                default: break;
            }
            //
            return Filt;
        }

        // Utilisé aussi pour le filtre de retout manuel
        public static void CreateFilterType(FilterComponent fc, TypeBon Bon)
        {
            switch (Bon)
            {
                case TypeBon.Commande:
                    fc.AddPossibleExtraction(new ExtractCategory[] { GetNoLignesExtraction("ligcde") });
                    break;
                case TypeBon.Mouvement:
                    fc.AddPossibleExtraction(new ExtractCategory[] { GetNoLignesExtraction("ligmvt") });
                    break;
                case TypeBon.Transfert:
                    fc.AddPossibleExtraction(new ExtractCategory[] { GetNoLignesExtraction("ligtra") });
                    break;
                default: throw new NotSupportedException();
            }
        }

        public override string ToString()
        {
            return LoadPack.Translate("Planche d'étiquettes");
        }

        public override VReport.Formaters.VReportFormater CreateDefaultFormater()
        {
            // The formatter receives the column and line offsets from the working settings when it
            // is created, so later changes to those settings do not reach a formatter already
            // made.
            return (new PlancheEtiquettesFormater() { DecalageColumn = ConfigurationTravail.DecalageColumn, DecalageLine = ConfigurationTravail.DecalageLine });
        }

        private bool UseModeleCollection()
        {
            // False only for BL sheets.
            return !((ConfigurationTravail.TypeGeneration == TypePlanche.BL));
        }

        private void PrepareSqlQuery(ProgressTraitment WorkingTraitment, ISqlConnectionsPool Lieur, out ManagedReports.ManagedReport report)
        {

            //
            // Création d'une librairie d'élements
            //
            if (EMCollection == null) EMCollection = EMElementLibrary.CreateFromBdd(WorkingTraitment, Lieur);
            //
            PlancheAttribute attributes = PlancheAttribute.ReturnAttribute(ConfigurationTravail.TypeGeneration);
            //
            // Ajoune l'objet pour la sortie de l'étiqueette
            //
            EMSQLElement fld = new EMSQLElement();
            fld.SQLField = new EMSQLField();
            // {ETIQ_NO_OBJECT} carries the object key of the label type. It becomes the innermost
            // level below, so each object forms its own group.
            fld.SQLField.SQLField = attributes.EtiquetteAttributes.SQLField;
            fld.UID = "{ETIQ_NO_OBJECT}";
            fld.Type = ElementFieldType.Texte;
            EMCollection.Add(fld);
            //
            // Pour la quantité «imprimée»
            //
            if (EMCollection["{ETIQ_QTE_ETIQUETTE}"] == null)
            {
                fld = new EMSQLElement();
                fld.Title[LoadPack.CurrentCulture] = LoadPack.Translate("Quantité étiquette à sortir");
                fld.SQLField = new EMSQLField();
                fld.SQLField.SQLField = ConfigurationTravail.QtyString;
                //  Conversion de l'expression pour les étiquettes à sortir en BL...
                if (ConfigurationTravail.TypeGeneration == TypePlanche.BL)
                {
                    // A quantity starting with a quote is a literal such as '1'. For order and
                    // transfer BL sheets it is wrapped in a CASE so that lines with nothing left
                    // give 0 instead of the literal. Movement keeps the literal unchanged.
                    if (ConfigurationTravail.QtyString.StartsWith("'"))
                    {
                        string SQLcond = "";
                        switch (ConfigurationTravail.TypeBon)
                        {
                            case TypeBon.Commande: SQLcond = "(detcde.qt_cde - detcde.qt_ann) > 0"; break;
                            case TypeBon.Transfert: SQLcond = "(dettra.qt_t - dettra.qt_a) > 0"; break;
                        }
                        if (SQLcond != "") fld.SQLField.SQLField = "CASE WHEN " + SQLcond + " THEN " + ConfigurationTravail.QtyString + "ELSE 0 END";
                    }
                }
                fld.UID = "{ETIQ_QTE_ETIQUETTE}";
                // Typed as Money so the quantity is handled as a number and not as text.
                fld.Type = ElementFieldType.Money;
                EMCollection.Add(fld);
            }
            //
            // Ajoute les champs à utiliser pour la gestion de la planche et du rapport
            // On créé un rapport managé par rapport à ces éléments
            //
            report = new ManagedReport(Lieur, UserParams, EMCollection);
            report.LoadRights(WorkingTraitment);
            report.UseSolidView = false;
            // Permission loading and the money check bypass come before any column is added.
            report.MoneyChecksByPass = true;
            //
            // Ajoute les colonnes de formattage
            //
            report.Parametres.Columns.Add(new EMEditionColumn("{ETIQ_QTE_ETIQUETTE}"));
            //
            // Ajoute les colonnes pour l'étiquette
            //
            if (attributes.No_Addon != "")
            {
                // For Solde this gives the UID "{ETIQ_soldeprix.no_soldemagasin}", added as a
                // level before the {ETIQ_NO_OBJECT} level.
                string v = "{ETIQ_" + attributes.No_Addon + "}";
                if (EMCollection[v] == null)
                {
                    fld = new EMSQLElement();
                    fld.SQLField = new EMSQLField();
                    fld.SQLField.SQLField = attributes.No_Addon;
                    fld.UID = v;
                    fld.Type = ElementFieldType.Texte;
                    EMCollection.Add(fld);
                }
                report.Parametres.Levels.Add(new EMEditionLevel(v));
            }
            //
            if (ConfigurationTravail.TypeGeneration == TypePlanche.BL)
            {
                // BL sheets get four extra elements: document number, line number, document code
                // and line code. Their SQL depends on the document type.
                EMSQLElement noBon = new EMSQLElement();
                noBon.Title[LoadPack.CurrentCulture] = LoadPack.Translate("No de l'entête à sortir");
                noBon.SQLField = new EMSQLField();
                EMSQLElement NoLigne = new EMSQLElement();
                // The line element gets its labels from a row query, not from a quantity request.
                NoLigne.QuaRequest = "(none)";
                NoLigne.Title[LoadPack.CurrentCulture] = LoadPack.Translate("Infos sur la ligne à sortir");
                NoLigne.SQLField = new EMSQLField();
                NoLigne.SQLGetRowLibs = new EMSQLQuery[1] { new EMSQLQuery() };
                NoLigne.SQLGetRowLibs[0].UID = "{BASE}";
                //
                // Champs pour l'affichage en entête (e)
                //
                EMSQLElement code_ent = new EMSQLElement();
                code_ent.UID = "{ETIQ_CODE_ENTETE}";
                code_ent.Title[LoadPack.CurrentCulture] = LoadPack.Translate("Code de l'entête à sortir");
                code_ent.SQLField = new EMSQLField();
                code_ent.Type = ElementFieldType.Texte;
                //
                // Champs pour l'affichage en ligne (l)
                //
                EMSQLElement code_ligne = new EMSQLElement();
                code_ligne.UID = "{ETIQ_CODE_LIGNE}";
                code_ligne.Title[LoadPack.CurrentCulture] = LoadPack.Translate("Code de la ligne à sortir");
                code_ligne.SQLField = new EMSQLField();
                code_ligne.Type = ElementFieldType.Texte;
                //
                // Préparation des rapports
                //
                switch (ConfigurationTravail.TypeBon)
                {
                    case TypeBon.Commande:
                        code_ent.SQLField.SQLField = "entcde.code_ent";
                        code_ligne.SQLField.SQLField = "ligcde.code_ligne";
                        noBon.SQLField.SQLField = "entcde.no_entcde";
                        NoLigne.SQLField.SQLField = "ligcde.no_ligcde";
                        // The row label joins code_ent, code_ligne, no_collection and collection
                        // libelle with '|'. result_FormatEtiqIntercalaire splits the level text on
                        // that separator and reads parts 0, 1 and 3.
                        NoLigne.SQLGetRowLibs[0].SQLQuery = "SELECT l.no_ligcde, '', ADDSTR(e.code_ent, '|', ADDSTR(l.code_ligne, '|', ADDSTR(c.no_collection, '|', c.libelle))) FROM ligcde AS l LEFT JOIN entcde AS e ON (e.no_entcde = l.no_entcde) LEFT JOIN collection AS c ON (c.no_collection = e.no_collection)";
                        break;
                    case TypeBon.Mouvement:
                        code_ent.SQLField.SQLField = "entmvt.code_ent";
                        code_ligne.SQLField.SQLField = "ligmvt.code_ligne";
                        noBon.SQLField.SQLField = "entmvt.no_entmvt";
                        NoLigne.SQLField.SQLField = "ligmvt.no_ligmvt";
                        NoLigne.SQLGetRowLibs[0].SQLQuery = "SELECT l.no_ligmvt, '', ADDSTR(e.code_ent, '|', ADDSTR(l.code_ligne, '|', ADDSTR(c.no_collection, '|', c.libelle))) FROM ligmvt AS l LEFT JOIN entmvt AS e ON (e.no_entmvt = l.no_entmvt) LEFT JOIN collection AS c ON (c.no_collection = e.no_collection)";
                        break;
                    case TypeBon.Transfert:
                        code_ent.SQLField.SQLField = "enttra.code_ent";
                        code_ligne.SQLField.SQLField = "ligtra.code_ligne";
                        noBon.SQLField.SQLField = "enttra.no_enttra";
                        NoLigne.SQLField.SQLField = "ligtra.no_ligtra";
                        NoLigne.SQLGetRowLibs[0].SQLQuery = "SELECT l.no_ligtra, '', ADDSTR(e.code_ent, '|', ADDSTR(l.code_ligne, '|', ADDSTR(c.no_collection, '|', c.libelle))) FROM ligtra AS l LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra) LEFT JOIN collection AS c ON (c.no_collection = e.no_collection)";
                        break;
                    default: throw new NotSupportedException();
                }
                noBon.UID = "{ETIQ_NO_ENTETE}";
                noBon.Type = ElementFieldType.Texte;
                NoLigne.UID = "{ETIQ_NO_LIGNE}";
                NoLigne.Type = ElementFieldType.Texte;
                //
                // Ajoute les colonnes à l'édition
                //
                EMCollection.Add(noBon);
                EMCollection.Add(NoLigne);
                EMCollection.Add(code_ent);
                EMCollection.Add(code_ligne);
                //
                // Ajoute ces éléments à l'analyse si active
                //
                if ((ConfigurationTravail.CalculOptions & PlancheEtiquettesOptions.IntercalaireCommande) == PlancheEtiquettesOptions.IntercalaireCommande)
                {
                    EMEditionLevel level = new EMEditionLevel("{ETIQ_NO_ENTETE}");
                    report.Parametres.Levels.Add(level);
                    level = new EMEditionLevel("{ETIQ_NO_LIGNE}");
                    report.Parametres.Levels.Add(level);
                    report.Parametres.Columns.Add(new EMEditionColumn("{ETIQ_CODE_ENTETE}"));
                    report.Parametres.Columns[report.Parametres.Columns.Count - 1].Agregate = VReportAgregatMode.Invariant;
                    report.Parametres.Columns.Add(new EMEditionColumn("{ETIQ_CODE_LIGNE}"));
                    report.Parametres.Columns[report.Parametres.Columns.Count - 1].Agregate = VReportAgregatMode.Invariant;
                }
                //
                // Ajoute la clef des articles sous couvert d'un intercalaire pour les boutiques...
                //
                report.Parametres.Columns.Add(new EMEditionColumn("NO_ENTETE"));
                report.Parametres.Columns[report.Parametres.Columns.Count - 1].Agregate = VReportAgregatMode.Invariant;
            }
            //
            // Ajoute le séparateur
            //
            report.Parametres.Levels.Add(new EMEditionLevel("{ETIQ_NO_OBJECT}"));
            //
            // Ajoute les objets pour l'étiquette
            //
            ConfigurationTravail.Etiquette.ReIndex();
            foreach (EtiquetteField Fld in ConfigurationTravail.Etiquette.Fields)
            {
                // Only fields whose UID starts with "{" are library elements. Other fields get no
                // column from this loop.
                if (Fld.FieldUID.StartsWith("{"))
                {
                    //
                    // Spécifique au BL -- détection des libellés collection
                    //
                    if (ConfigurationTravail.TypeGeneration == TypePlanche.BL)
                    {
                        switch (ConfigurationTravail.TypeBon)
                        {
                            case TypeBon.Commande:
                            case TypeBon.Mouvement:
                            case TypeBon.Transfert:
                                {
                                    //
                                    // Optimiseur...
                                    //
                                    try
                                    {
                                        // On BL sheets, unless the field keeps the article
                                        // reference, the element's SQL is rewritten in place to
                                        // read price, purchase price, taxes and collection from
                                        // the document line and header instead of the article. The
                                        // rewrite stays in the shared library.
                                        EMElement Fldd = EMCollection[Fld.FieldUID];
                                        if (!Fld.KeepArticleRef)
                                        {
                                            TypeBon aBon = ConfigurationTravail.TypeBon;
                                            // On movements the collection comes from critmod when
                                            // flag_type is above the shown threshold, and from the
                                            // movement header otherwise.
                                            string mvtCollection = string.Format("CASE WHEN entmvt.flag_type > {0} THEN critmod.no_collection ELSE entmvt.no_collection END", 127);

                                            //
                                            // Remplace la collection par la collection du bon si demandé
                                            //
                                            foreach (EMSQLField Fildd in Fldd.SqlFields)
                                            {
                                                switch (aBon)
                                                {
                                                    case TypeBon.Commande:
                                                        Fildd.SQLField = Fildd.SQLField
                                                        .Replace("article.pva", "detcde.pv")
                                                        .Replace("article.pa", "detcde.pa")
                                                        .Replace("article.pa_hc", "detcde.pa_hc")
                                                        .Replace("_view_article_monnaie2.", "_view_detcde_monnaie2.")
                                                        .Replace("_view_u_art_taxes.taxe1", "detcde.taxe1")
                                                        .Replace("_view_u_art_taxes.taxe2", "detcde.taxe2")
                                                        .Replace("_view_u_art_taxes.no_article", "detcde.no_article")
                                                        .Replace("critmod.no_collection", "entcde.no_collection")
                                                        .Replace("collection.no_collection", "entcde.no_collection");
                                                        break;
                                                    case TypeBon.Mouvement:
                                                        Fildd.SQLField = Fildd.SQLField
                                                        .Replace("article.pva", "detmvt.pv")
                                                        .Replace("article.pa", "detmvt.pa")
                                                        .Replace("article.pa_hc", "detmvt.pa_hc")
                                                        .Replace("_view_article_monnaie2.", "_view_detmvt_monnaie2.")
                                                        .Replace("_view_u_art_taxes.taxe1", "detmvt.taxe1")
                                                        .Replace("_view_u_art_taxes.taxe2", "detmvt.taxe2")
                                                        .Replace("_view_u_art_taxes.no_article", "detmvt.no_article")
                                                        .Replace("critmod.no_collection", mvtCollection)
                                                        .Replace("collection.no_collection", mvtCollection);
                                                        break;
                                                    case TypeBon.Transfert:
                                                        Fildd.SQLField = Fildd.SQLField
                                                        .Replace("article.pva", "dettra.pvc")
                                                        .Replace("article.pa", "dettra.pac")
                                                        .Replace("_view_article_monnaie2.", "_view_dettra_monnaie2.")
                                                        .Replace("_view_u_art_taxes.taxe1", "dettra.taxec1")
                                                        .Replace("_view_u_art_taxes.taxe2", "dettra.taxec2")
                                                        .Replace("_view_u_art_taxes.no_article", "dettra.no_articlec")
                                                        .Replace("collection.no_collection", "enttra.no_collection");
                                                        // Transfer lines use the columns ending in c, so
                                                        // join conditions are rewritten through
                                                        // AlterCervoWork and Plan_JoinConditionEvent.
                                                        report.AlterCervoWork += new ManagedReport.AlterCervoWorkEventHandler(report_AlterCervoWork);
                                                        break;
                                                    default: throw new NotSupportedException();
                                                }
                                            }
                                        }
                                    }
                                    catch { };
                                    break;
                                }
                        }
                    }
                    //
                    // Ajoute le traitement des objets...
                    //
                    bool Fldsorted = false;
                    //
                    // Tri spécial pour la taille des articles
                    //
                    if ((ConfigurationTravail.CalculOptions & PlancheEtiquettesOptions.ArticleOrderedBySize) == PlancheEtiquettesOptions.ArticleOrderedBySize)
                    {
                        // When sorting by size, these three element UIDs are left out of the
                        // columns.
                        if (
                            (Fld.FieldUID == "{b58fc05d-5cce-4f40-9fa2-76524aaec39c}")
                         || (Fld.FieldUID == "{c691cae2-561a-4c08-b681-7ef0df2f9bdd}")
                         || (Fld.FieldUID == "{e129dac8-ae42-4aa5-a5b4-873268216fc4}")
                         )
                        {
                            Fldsorted = true;
                        }
                    }
                    //  Gestion de P.U.HC/TC
                    if ((ConfigurationTravail.CalculOptions & PlancheEtiquettesOptions.ArticleHTVAInsteadTVA) == PlancheEtiquettesOptions.ArticleHTVAInsteadTVA)
                    {
                        // When excluding tax is chosen, these two price UIDs are left out of the
                        // columns.
                        if ((Fld.FieldUID == "{a0abfd9f-52f4-4e7d-a1d8-daecc747ab43}") || (Fld.FieldUID == "{cefa60be-0f31-467d-9827-9b912ba47bed}"))
                        {
                            Fldsorted = true;
                        }
                    }
                    else
                    {
                        if ((ConfigurationTravail.CalculOptions & PlancheEtiquettesOptions.ArticleTVAIntercalDoubled) == PlancheEtiquettesOptions.ArticleTVAIntercalDoubled)
                        {
                            //
                            // Lorsque l'on demande explicitement le prix TTC sous la forme #txc1_p, on traite différement
                            //
                            bool IsPxTTC = false;
                            // Each of two UID pairs is swapped on the model field itself. Any swap
                            // marks the field as a price so its sign mode is swapped too.
                            switch (Fld.FieldUID)
                            {
                                case "{210071ad-74a9-4fc8-b63b-e0e7db0f2f6c}": { Fld.FieldUID = "{a0abfd9f-52f4-4e7d-a1d8-daecc747ab43}"; IsPxTTC = true; break; }
                                case "{a0abfd9f-52f4-4e7d-a1d8-daecc747ab43}": { Fld.FieldUID = "{210071ad-74a9-4fc8-b63b-e0e7db0f2f6c}"; IsPxTTC = true; break; }
                                case "{9b4351b5-cd33-4393-8609-673e84c6427e}": { Fld.FieldUID = "{cefa60be-0f31-467d-9827-9b912ba47bed}"; IsPxTTC = true; break; }
                                case "{cefa60be-0f31-467d-9827-9b912ba47bed}": { Fld.FieldUID = "{9b4351b5-cd33-4393-8609-673e84c6427e}"; IsPxTTC = true; break; }
                                default: break;
                            }
                            if (IsPxTTC)
                            {
                                // Only the two opposite sign modes are swapped; any other mode is
                                // left unchanged.
                                switch (Fld.Symbole)
                                {
                                    case EtiquetteMoneyMode.NoSignToTTCSignToHT: Fld.Symbole = EtiquetteMoneyMode.NoSignToHTSingToTTC; break;
                                    case EtiquetteMoneyMode.NoSignToHTSingToTTC: Fld.Symbole = EtiquetteMoneyMode.NoSignToTTCSignToHT; break;
                                    default: break;
                                }
                            }
                        }
                    }
                    if (!Fldsorted)
                    {
                        // Every remaining element field becomes an invariant primary column. It
                        // carries the field's label retriever, format and text transform, and the
                        // field itself in Tag for the later label layout.
                        EMEditionColumn col = new EMEditionColumn(Fld.FieldUID);
                        col.Relevance = DataRelevance.Primary;
                        col.Agregate = VReportAgregatMode.Invariant;
                        col.UID_LibRetriever = Fld.FieldUIDLibs;
                        col.LibFormat = Fld.LibFormat;
                        col.TTransform = Fld.TextTransformation;
                        col.Tag = Fld;
                        report.Parametres.Columns.Add(col);
                    }
                }
            }
            //
            // Gestion du tri
            //
            ManagedReports.Elements.EMSQLElement tri = null;
            // Article labels sort on an SQL key: size order for BL with separators, otherwise the
            // configured stock sort. Two invariant columns with label retrievers are added as
            // well.
            if (attributes.EtiquetteType == TypeEtiquette.Article)
            {
                if ((ConfigurationTravail.TypeGeneration == TypePlanche.BL) && ((ConfigurationTravail.CalculOptions & PlancheEtiquettesOptions.IntercalaireCommande) == PlancheEtiquettesOptions.IntercalaireCommande))
                {
                    //
                    // Dans ce cas l'utilisateur sort en mode intercalaire
                    // Force le tri sur la taille
                    //
                    tri = new EMSQLElement();
                    tri.SQLField = new EMSQLField();
                    tri.SQLField.SQLField = "TO_CHAR(libtaille.ordre, '999')";
                }
                else
                {
                    tri = new EMSQLElement();
                    tri.SQLField = new EMSQLField();
                    // With no sort attributes chosen, FormatSortAttributes also falls back to size
                    // order.
                    tri.SQLField.SQLField = PlancheEtiquettes.FormatSortAttributes(ConfigurationTravail.SortingStock);
                }
                //
                // Ajoute le libellé pour permettre le tri...
                //
                EMEditionColumn col = new EMEditionColumn("{5f546330-d907-4227-9ba5-1980110f9a88}");  // taille
                col.UID_LibRetriever = "{22126d71-45fd-4a7b-a175-e45c15d9afc4}";
                col.Relevance = DataRelevance.Primary;
                col.Agregate = VReportAgregatMode.Invariant;
                report.Parametres.Columns.Add(col);
                col = new EMEditionColumn("{15e2e0de-7562-40b4-a1c2-85ad5ead2109}");  // libellé,référence,code_couleur,libellé couleur
                col.Relevance = DataRelevance.Primary;
                col.UID_LibRetriever = "{97a8d72b-979b-4cc0-9110-2aa6dafe3b2c}";
                col.Agregate = VReportAgregatMode.Invariant;
                report.Parametres.Columns.Add(col);
            }
            else if (attributes.EtiquetteType == TypeEtiquette.Client)
            {
                tri = new EMSQLElement();
                tri.SQLField = new EMSQLField();
                // Client labels sort on the SQL field named by the chosen simple sort attribute.
                tri.SQLField.SQLField = (SortEtiquettesSimpleAttribute.ReturnAttribute(ConfigurationTravail.SortingClient)).SQLFieldToSort;
                //
                // Un peu d'optimisation si l'utilisateur n'a pas les droits, remplace le cp + ville par le cp + ville du courrier (caclul plus rapide)...
                //
                bool CanNotOpti = false;
                // If any element field of the model needs the delivery-address view, the sort key
                // is switched from the billing view to the delivery view. The three nested loops
                // stop at the first match.
                foreach (EtiquetteField Fld in ConfigurationTravail.Etiquette.Fields)
                {
                    if (Fld.FieldUID.StartsWith("{"))
                    {
                        EMElement Fldd = EMCollection[Fld.FieldUID];
                        foreach (EMSQLField Fildd in Fldd.SqlFields)
                        {
                            foreach (string tst in Fildd.NeededTables)
                            {
                                if (tst.ToLower() == "_view_u_adresses_livraison")
                                {
                                    tri.SQLField.SQLField = tri.SQLField.SQLField.Replace("_view_u_adresses_facturation", "_view_u_adresses_livraison");
                                    CanNotOpti = true;
                                    break;
                                }
                            }
                            if (CanNotOpti) break;
                        }
                    }
                    if (CanNotOpti) break;
                }

                //
                // Ajoute le libellé pour permettre le tri...
                //
				EMEditionColumn col = new EMEditionColumn("{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}");    // Titre+nom+prenom+SocInd
                col.Relevance = DataRelevance.Primary;
                col.Agregate = VReportAgregatMode.Invariant;
                report.Parametres.Columns.Add(col);
                col = new EMEditionColumn("{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}");
                col.Relevance = DataRelevance.Primary;
                col.Agregate = VReportAgregatMode.Invariant;
                report.Parametres.Columns.Add(col);
            }
            if (tri != null)
            {
                // Ajoute le champs de tri
                tri.UID = "{ETIQ_SORT}";
                tri.Type = ElementFieldType.Texte;
                EMCollection.Add(tri);
                //
                // Ajoute la colonne à la selection
                //
                EMEditionColumn col = new EMEditionColumn("{ETIQ_SORT}");
                col.Relevance = DataRelevance.Primary;
                col.Agregate = VReportAgregatMode.Invariant;
                report.Parametres.Columns.Add(col);
                //
                // Donne les critères de tri à la bdd ! 
                //
                if ((ConfigurationTravail.TypeGeneration == TypePlanche.BL) && ((ConfigurationTravail.CalculOptions & PlancheEtiquettesOptions.IntercalaireCommande) == PlancheEtiquettesOptions.IntercalaireCommande))
                {
                    // With separators on a BL sheet, rows are ordered by document code, then line
                    // code, then the sort key, so each document's labels stay together behind its
                    // separator.
                    report.Parametres.SortUID = new VReport.Configuration.DataSetSorter.Descriptor[] { 
						new VReport.Configuration.DataSetSorter.Descriptor("{ETIQ_CODE_ENTETE}", ReportSortOrder.Ascending),
						new VReport.Configuration.DataSetSorter.Descriptor("{ETIQ_CODE_LIGNE}", ReportSortOrder.Ascending),
						new VReport.Configuration.DataSetSorter.Descriptor(col.UID_Element, ReportSortOrder.Ascending) 
					};
                }
                else
                {
                    report.Parametres.SortUID = new VReport.Configuration.DataSetSorter.Descriptor[] { new VReport.Configuration.DataSetSorter.Descriptor(col.UID_Element, ReportSortOrder.Ascending) };
                }
            }
            //
            // Créé le filtre pour la select
            //
            if (Filters == null)
            {
                FilterComponent filtt = new UserFilterComponent(Lieur, UserParams, "");
                filtt.AddBuiltinCategories();
                Filters = filtt;
            }
            if ((ConfigurationTravail.TypeGeneration != TypePlanche.Solde))
            {
                // Except on Solde sheets, only validated shop sales are kept. The start-date
                // filter runs from DateTime.MinValue to now and the end-date filter from now to 1
                // January of DateTime.MaxValue's year. Only sales running at build time pass both.
                Filters.IncludeAll("SoldesValidesMag");
                Filters.Exclude("SoldesValidesMag", "false");
                //
                //Remet les filtres de date à jour pour éviter de prendre tout les solde jamais validés
                //
                Filters.ExcludeAll("Date.SoldeDeb");
                Filters.ExcludeAll("Date.SoldeFin");
                Filters.GetRawDateFilter("Date.SoldeDeb").DateMode = FilterDateData.Personalized;
                Filters.GetRawDateFilter("Date.SoldeDeb").FirstDate = DateTime.MinValue;
                Filters.GetRawDateFilter("Date.SoldeDeb").LastDate = DateTime.Now;
                Filters.GetRawDateFilter("Date.SoldeFin").DateMode = FilterDateData.Personalized;
                Filters.GetRawDateFilter("Date.SoldeFin").FirstDate = DateTime.Now;
                Filters.GetRawDateFilter("Date.SoldeFin").LastDate = new DateTime(DateTime.MaxValue.Year, 1, 1);
            }
        }

        /// <summary>
        /// Builds an SQL key that joins the uppercased sort fields with '-' through nested ADDSTR
        /// calls. No attributes, or an empty array, give the size order.
        /// </summary>
        public static string FormatSortAttributes(SortEtiquettesStock[] Attrs)
        {
            //
            // Tri sur chacun des champs
            //    
            if ((Attrs == null) || (Attrs.Length == 0)) return "TO_CHAR(libtaille.ordre, '999')";
            StringBuilder sb = new StringBuilder();
            int NbAdd = 0;
            foreach (SortEtiquettesStock Attr in Attrs)
            {
                SortEtiquettesAttribute att = SortEtiquettesAttribute.ReturnAttribute(Attr);
                foreach (string fld in att.SQLFieldToSort)
                {
                    // Each field opens one ADDSTR, so for fields f1 and f2 the buffer is
                    // "ADDSTR(UPPER(f1), '-', ADDSTR(UPPER(f2), '-', ".
                    sb.AppendFormat("ADDSTR(UPPER({0}), '-', ", fld);
                    NbAdd++;
                }
            }
            // Dropping the trailing separator of 7 characters and closing NbAdd - 1 calls gives
            // "ADDSTR(UPPER(f1), '-', ADDSTR(UPPER(f2))".
            sb.Remove(sb.Length - 7, 7);
            sb.Append(')', NbAdd - 1);
			string SortStr = sb.ToString();
            // Removing the innermost "ADDSTR(" leaves "ADDSTR(UPPER(f1), '-', UPPER(f2))". With
            // one field the result is just "UPPER(f1)".
            return SortStr.Remove(SortStr.LastIndexOf("ADDSTR("), "ADDSTR(".Length);
        }

        /// <summary>
        /// Subscribed only for transfer BL sheets; it hooks the query plan's join-condition event.
        /// </summary>
        void report_AlterCervoWork(ManagedReport Report, ManagedReports.QueryComputer.QueryPlan Plan)
        {
            Plan.JoinConditionEvent += new ManagedReports.QueryComputer.QueryPlan.AlterCervoJoinConditionEventHandler(Plan_JoinConditionEvent);
        }

        /// <summary>
        /// Rewrites the join condition between dettra and article, and between ligtra and magasin,
        /// in either order. For example, dettra as d with article as a gives "(d.no_articlec =
        /// a.no_article)". Other table pairs are left as they are.
        /// </summary>
        void Plan_JoinConditionEvent(ManagedReports.QueryComputer.QueryPlan QueryPlanner, string Table1, string Table2, string Alias1, string Alias2, ref string Condition)
        {
            if ((Table1 == "dettra") && (Table2 == "article"))
            {
                Condition = "(" + Alias1 + ".no_articlec = " + Alias2 + ".no_article)";
            }
            else
                if ((Table1 == "article") && (Table2 == "dettra"))
                {
                    Condition = "(" + Alias2 + ".no_articlec = " + Alias1 + ".no_article)";
                }
                else
                    if ((Table1 == "ligtra") && (Table2 == "magasin"))
                    {
                        Condition = "(" + Alias1 + ".no_magasinc = " + Alias2 + ".no_magasin)";
                    }
                    else
                        if ((Table1 == "magasin") && (Table2 == "ligtra"))
                        {
                            Condition = "(" + Alias2 + ".no_magasinc = " + Alias1 + ".no_magasin)";
                        }
        }

        /// <summary>
        /// Category "custom_no_art" on article.no_article. Its Id is the FilterName of the Article
        /// sheet type, so the factories' Include calls target it.
        /// </summary>
        private static ExtractCategory GetNoArticleExtraction()
        {
            return new ExtractCategory(new ExtractCategoryInfos()
            {
                bNeedCache = false,
                ConcernedFields = new ExtractFieldInfos[]
                {
                    new ExtractFieldInfos("article", "no_article")
                },
                Id = "custom_no_art",
                RetrieveDataSqlQuery = "SELECT no_article, no_article FROM article",
            });
        }

        /// <summary>
        /// Adds the article extraction and restricts it to the given numbers. With a null or empty
        /// list, no Include call follows the ExcludeAll.
        /// </summary>
        public static void RestrictFilterToArticles(FilterComponent Filter, string[] NoArticles)
        {
            Filter.AddPossibleExtraction(new ExtractCategory[] { GetNoArticleExtraction() });
            Filter.ExcludeAll("custom_no_art");
            if ((NoArticles != null) && (NoArticles.Length > 0))
            {
                foreach (string arti in NoArticles)
                    Filter.Include("custom_no_art", arti);
            }
        }

        /// <summary>
        /// Line-number category for one line table. For example, "ligcde" gives field
        /// ligcde.no_ligcde and "SELECT no_ligcde, no_ligcde FROM ligcde", under Id "no_ligne" as
        /// used by GetPlancheFromLigneBons.
        /// </summary>
        private static ExtractCategory GetNoLignesExtraction(string fichier)
        {
            ExtractCategoryInfos cati = new ExtractCategoryInfos()
            {
                bNeedCache = false,
                ConcernedFields = new ExtractFieldInfos[]
                {
                    new ExtractFieldInfos(fichier, "no_" + fichier)
                },
                Id = "no_ligne",
                RetrieveDataSqlQuery = "SELECT no_" + fichier + ", no_" + fichier + " FROM " + fichier
            };
            return new ExtractCategory(cati);
        }

        /// <summary>
        /// Permet d'optimiser la requête générale d'une planche étiquette type BL !
        /// </summary>
        /// Surtout en cas où le filtre possède des élements basiques : n° bon, une ligne, etc ...
        /// <param name="SQLLink"></param>
        protected void AcceleratorByFilters(ISqlConnectionsPool SQLLink, FilterComponent fc)
        {
            //
            // En cas d'étiquettes de BL
            // Si possible, limite la configuration à charger au modèle directement.
            // Si le nombre d'élements filtré est important, la page bloque (Insuffisant Memory)
            //
            if (ConfigurationTravail.TypeGeneration == TypePlanche.BL)
            {
                StringBuilder SQLListModele = new StringBuilder();
                //
                SQLListModele.Append("SELECT DISTINCT l.no_critmod FROM ");
                switch (ConfigurationTravail.TypeBon)
                {
                    case TypeBon.Commande: SQLListModele.Append("detcde AS d LEFT JOIN ligcde AS l ON (d.no_ligcde = l.no_ligcde) LEFT JOIN entcde AS e ON (e.no_entcde = l.no_entcde)"); break;
                    case TypeBon.Mouvement: SQLListModele.Append("detmvt AS d LEFT JOIN ligmvt AS l ON (d.no_ligmvt = l.no_ligmvt) LEFT JOIN entmvt AS e ON (e.no_entmvt = l.no_entmvt)"); break;
                    case TypeBon.Transfert: SQLListModele.Append("dettra AS d LEFT JOIN ligtra AS l ON (d.no_ligtra = l.no_ligtra) LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra)"); break;
                    default: throw new NotSupportedException();
                }
                // The filter is given the base FROM clause before SQLFilter is read. The WHERE
                // part is only added when SQLFilter is non-empty; otherwise nothing is narrowed.
                fc.FilterQuery(SQLListModele.ToString());
                //
                if ((fc.SQLFilter != null) && (fc.SQLFilter != ""))
                {
                    SQLListModele.Append(" WHERE ");
                    SQLListModele.Append(fc.SQLFilter);
                    //
                    // Récupère les identifiants de modèles à cibler...
                    //
                    List<string> noslist = new List<string>();
                    SQLDirectReader maxnb = new SQLDirectReader(SQLLink, SQLListModele.ToString());
                    maxnb.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                            noslist.Add(SqlDataResult.DataReader.GetString(0));
                    };
                    // Runs the model query without a progress tracker; the handler adds each first
                    // column to noslist.
                    maxnb.Execute();
                    //
                    // Remplace les critères de filtre si le nombre de modèles est raisonnable...
                    //
                    if ((noslist.Count > 0) && (noslist.Count < 1000))
                    {
                        fc.ExcludeAll("Modele");
                        foreach (string noo in noslist)
                            fc.Include("Modele", noo);
                    }
                }
            }
        }

        protected override VReport.ReportDatas.DataSet OnBuild(ISqlConnectionsPool SQLLink, TemplateObjet.ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
        {
            //
            // Prépare les objets et la requête...
            //
            ManagedReports.ManagedReport report;
            // PrepareSqlQuery must run first: it creates the report and may create this.Filters.
            PrepareSqlQuery(BuildTraitment, SQLLink, out report);
            if (report == null) return null;
            //
            // Gestion des filtres
            //
            report.PublishFilters = false;
            FilterComponent SelectionFilter;
            // The selection uses a new component copying the extraction and raw filter of Filters.
            // The accelerator's "Modele" change and the quarantine setting therefore only affect
            // this build.
            if (this.Filters != null)
            {
                SelectionFilter = new UserFilterComponent(SQLLink, UserParams, "");
                SelectionFilter.MakeSameExtractionThan(this.Filters);
                SelectionFilter.RAWFilter = this.Filters.RAWFilter;
            }
            else SelectionFilter = CreateFilter(UserParams, SQLLink);
            //
            // Il faut obligatoirement mettre les données en quarantaine ! 
            //
            SelectionFilter.IncludeQuarantineDatas = global::Filters.Extractor.Filters.QuarantineState.No;
            //
            // Accélerateur de requête
            //
            AcceleratorByFilters(SQLLink, SelectionFilter);
            //
            // Initialisation
            //
            SelectionFilter.Invalidate();
            // The filter is invalidated before it is handed to the report, after all changes
            // above.
            report.SetFilters(SelectionFilter);
            //
            // Progress
            //
            ProgressStats stats = new ProgressStats();
            // Five empty progress steps are prepared for Compute.
            for (int n = 0; n < 5; n++)
                stats.AddStep(new ProgressStep("", "", false));
            //
            // On compute nos datas...
            //
            report.CreateDataSet += new ManagedReports.ManagedReport.CreateDataSetEventHandler(report_CreateDataSet);
            VReport.Etiquette.PlancheEtiquettesDataSet result = (VReport.Etiquette.PlancheEtiquettesDataSet)report.Compute(BuildTraitment, new ManagedReports.ManagedReport.MngReportArgs(null), stats);
            if (result == null) return null;
            //
            // Configure le mode d'affichage de la bande en fonction de l'état courant
            //
            if ((ConfigurationTravail.CalculOptions & PlancheEtiquettesOptions.MarqueeInSelection) == PlancheEtiquettesOptions.MarqueeInSelection)
                result.ShowMarquee = true;
            else
                result.ShowMarquee = false;
            // 
            // Construit la mappe de l'analyse 
            //
            result.ConstructMappage();
            //
            // Active/désactive les intercalaires...
            //
            if ((ConfigurationTravail.CalculOptions & PlancheEtiquettesOptions.IntercalaireCommande) == PlancheEtiquettesOptions.IntercalaireCommande)
            {
                // The formatting handler is attached before separators are turned on, so separator
                // text can be produced through it.
                result.FormatEtiqIntercalaire += new PlancheEtiquettesDataSet.FormatEtiqIntercalaireEventHandler(result_FormatEtiqIntercalaire);
                result.ActiveEtiquetteIntercalaire();
            }
            return result;
        }

        /// <summary>
        /// LevelsDesc[1] is the {ETIQ_NO_LINE} level: BL sheets have no addon level, and separators
        /// also turn that level on. Its text is split on '|' following the row-label query layout.
        /// With four or more parts, the separator shows the document number, the line number and
        /// the uppercased collection label. Otherwise Formatage is left unchanged.
        /// </summary>
        void result_FormatEtiqIntercalaire(PlancheEtiquettesDataSet DataSet, VReport.ReportDatas.DataSetLine ResultLine, ref string Formatage)
        {
            //
            // Ajoute une sortie texte sur l'intercalaire. Voir l'option (premier niveau) dans le schemea
            // Génère les informations comme sortie sur l'intercalaire...
            //
            string[] Temp = DataSet.Report.LevelsDesc[1].Format(ResultLine.Key).Text.Split('|');
            if (Temp.Length > 3)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(LoadPack.StringLangFormat(DataSet.RenderCulture, "Bon n°{0}", DalvaFen.ProcedureFormatage.PCode(DataSet.Report.UserParams, Convert.ToInt64(Temp[0].Trim()))));
                sb.AppendLine(LoadPack.StringLangFormat(DataSet.RenderCulture, "Ligne n°{0}", DalvaFen.ProcedureFormatage.PCode(DataSet.Report.UserParams, Convert.ToInt64(Temp[1].Trim()))));
                sb.Append(LoadPack.StringLangFormat(DataSet.RenderCulture, "Collection «{0}»", Temp[3].Trim().ToUpper()));
                Formatage = sb.ToString();
            }
        }

        VReport.ReportDatas.DataSet report_CreateDataSet(ProgressTraitment Traitment, ISqlConnectionsPool DbLinker, VReport.VReport ParentReport, CultureInfo RenderCulture)
        {
            // The parent report takes this report's name in the rendering culture before the data
            // set is created.
            ParentReport.SetName(RenderCulture, GetName(RenderCulture));
            VReport.Etiquette.PlancheEtiquettesDataSet ds = new PlancheEtiquettesDataSet(Traitment, DbLinker, ParentReport, ConfigurationTravail.Etiquette, RenderCulture);
            // With NewPageAfterOrder, a page break happens whenever the {ETIQ_SORT} value changes;
            // otherwise no break key is set.
            if ((ConfigurationTravail.CalculOptions & PlancheEtiquettesOptions.NewPageAfterOrder) == PlancheEtiquettesOptions.NewPageAfterOrder)
                ds.PageBreakOn = "{ETIQ_SORT}";
            else
                ds.PageBreakOn = "";
            return ds;
        }

		/// <summary>
		/// Builds the sheet and counts labels and separators in NbEtq and NbIntercal. Returns null
		/// when no label has a positive quantity; otherwise renders a PDF at the requested format
		/// and returns it in base64 in a prepared job made from ConfigurationTravail.
		/// </summary>
		public TravailImpressionPreparee GetTravailPrepare(ProgressTraitment PrepareTraitment, ISqlConnectionsPool SQLLink, out int NbEtq, out int NbIntercal, TypeFormatPlanche Format)
		{
			OnCreateTraitment(PrepareTraitment);
			//
			// Créé la planche d'étiquettes !
			//
			VReport.Etiquette.PlancheEtiquettesFormater formater = (VReport.Etiquette.PlancheEtiquettesFormater)Build(SQLLink, PrepareTraitment, LoadPack.CurrentCulture, new VReportFormater[] { });
			//
			// Sets qté d'étiquettes sortis
			//
			VReport.Etiquette.PlancheEtiquettesDataSet datas = formater.ResultDataSet;

			// Every format other than A4 has no margins on the page, the sheet or the label.
			if (Format != TypeFormatPlanche.A4)
			{
				formater.PageMargins = new XMargins(0d, 0d, 0d, 0d);
				datas.Etiquette.PlancheMargins = new Margins(0, 0, 0, 0);
				datas.Etiquette.EtiquetteMargins = new Margins(0, 0, 0, 0);
			}

			int n = 0;
			int ni = 0;
			datas.Rewind();

			VReport.Etiquette.PlancheEtiquettesDataSet.CoupleEtiquetteData etq;
			VReport.Etiquette.PlancheEtiquettesDataSet.CoupleEtiquetteData etqeinter = null;
			// Label entries with Qty above 0 add one to n, whatever their quantity. A separator
			// entry counts only when such a label follows it. For example, Sep, L(2), L(0), Sep,
			// Sep, L(1) gives n = 2 and ni = 2.
			while ((etq = datas.Read()) != null)
			{

				if (etq.Etiquette == datas.Etiquette)
				{
				    if (etq.Data.Qty > 0)
				    {
				        if (etqeinter != null)
				        {
				            etqeinter = null;
				            ni++;
				        }
				        n++;
				    }
				}
				else
				    etqeinter = etq;

				if (!datas.Next()) break;
			}
			NbEtq = n;
			NbIntercal = ni;

			// The out counts are already set, so a caller still gets the zero counts alongside the
			// null result.
			if (n == 0) return null;

			PDF pdfrenderer = new PDF(formater);

			int forma_listing = 0;
			switch (Format)
			{
				case TypeFormatPlanche.A4:
					pdfrenderer.PageType = PdfSharp.PageSize.A4;
					break;

				case TypeFormatPlanche.Listing: forma_listing = 1; break;
				case TypeFormatPlanche.ListingDouble: forma_listing = 2; break;
				case TypeFormatPlanche.ListingTriple: forma_listing = 3; break;
				case TypeFormatPlanche.ListingQuadruple: forma_listing = 4; break;
				case TypeFormatPlanche.ListingQuintuple: forma_listing = 5; break;
				case TypeFormatPlanche.ListingSextuple: forma_listing = 6; break;
				default:
					throw new NotImplementedException("Type de format non implémenté ! ");
			}

			// Listing formats make a page one label high and N labels wide plus 3 mm per label.
			// For example, a 60 mm label in ListingTriple gives 60 * 3 + 3 * 3 = 189 mm. The size
			// comes from the label in the last pair etq held when the counting loop stopped.
			if (forma_listing > 0)
			{
				pdfrenderer.PageType = PdfSharp.PageSize.Undefined;
				pdfrenderer.PageHeight.Millimeter = etq.Etiquette.EtiquetteSize.Height;
				pdfrenderer.PageWidth.Millimeter = (etq.Etiquette.EtiquetteSize.Width * forma_listing) + forma_listing * 3;
			}
			//
			// Le PDF est renvoyé sous la forme d'un contenu en base64
			//
			var travailPrepare = TravailImpressionPreparee.CreateFromConfigurationPlanche(ConfigurationTravail);
			// The PDF is rendered into memory and stored in base64 on the prepared job.
			using (MemoryStream ms = new MemoryStream())
			{
				pdfrenderer.Render(UserParams, ms);
				byte[] pdf_data = ms.ToArray();
				travailPrepare.b64PDF = Convert.ToBase64String(pdf_data);
			}
			return travailPrepare;
		}

        #endregion
    }
}
