/*
 * Defines the enumerated settings of the report engine: calendar units, field, border and text
 * formats, totals placement, sort order, aggregation modes and the report option bit set. In most
 * enums each member carries a DescriptionAttribute with its French label. ReportRelativeOp members
 * also carry behaviour and calculation attributes that tie a value to a data set calculation
 * class. ReportOptions, ReportPageType and ReportRenderMode are bit sets, combined with | and
 * tested with &. The other enums hold one value at a time, and default(T) is their member with
 * value 0, which is the first member everywhere except Months, where 0 has no name.
 */
using System.ComponentModel;
using System;
using VReport.Configuration;

namespace VReport.Constantes
{
    /// <summary>
    /// Members run from 0 (Dimanche) to 6 (Samedi), the same numbering as System.DayOfWeek, so
    /// casting a DayOfWeek value to this type gives the matching day.
    /// </summary>
    public enum DaysOfWeeks
    { 
        [Description("Dimanche")]
        Dimanche,
        [Description("Lundi")]
        Lundi,
        [Description("Mardi")]
        Mardi,
        [Description("Mercredi")]
        Mercredi,
        [Description("Jeudi")]
        Jeudi,
        [Description("Vendredi")]
        Vendredi,
        [Description("Samedi")]
        Samedi
    }

    /// <summary>
    /// None is 0, so an unset border style reads as no border.
    /// </summary>
    public enum ElementBorderStyle
    { 
        [Description("Aucune")]
        None,
        [Description("Légère")]
        Fine,
        [Description("Marquée")]
        Fat,
        [Description("Double")]
        Double
    }

    /// <summary>
    /// Values are implicit, from 0 for Reference to 17 for RefPhoto. Inserting a member anywhere
    /// but the end renumbers every member after it, which changes the meaning of any value stored
    /// as a number.
    /// </summary>
    public enum ElementFieldType
    { 
        [Description("Référence")]
        Reference,
        [Description("Texte")]
        Texte,
        [Description("Date")]
        Date,
        [Description("Monétaire")]
        Money,
        [Description("Prix unitaire")]
        UnitPrice,
        [Description("Quantité")]
        Quantity,
        [Description("Pourcentage")]
        Percentage,
        [Description("Multiplicateur")]
        Multiplic,
        [Description("Oui/Non")]
        Bool,
        [Description("Code Bon")]
        CodeBon,
        [Description("Enumération")]
        Enum,
        [Description("Semaine")]
        Semaine,
        [Description("Quinzaine")]
        Quinzaine,
        [Description("Mois")]
        Mois,
        [Description("Trimestre")]
        Trimestre,
        [Description("Heure")]
        Heure,
        [Description("Image")]
        Image,
        [Description("Réf. de photo")]
        RefPhoto
    }

    /// <summary>
    /// Numbering starts at 1 so that a value equals DateTime.Month; for example, (Months)8 is Aout,
    /// while default(Months) is 0 and matches no member.
    /// </summary>
    public enum Months
    { 
        [Description("Janvier")]
        Janvier = 1,
        [Description("Février")]
        Fevrier = 2,
        [Description("Mars")]
        Mars = 3,
        [Description("Avril")]
        Avril = 4,
        [Description("Mai")]
        Mai = 5,
        [Description("Juin")]
        Juin = 6,
        [Description("Juillet")]
        Juillet = 7,
        [Description("Août")]
        Aout = 8,
        [Description("Septembre")]
        Septembre = 9,
        [Description("Octobre")]
        Octobre = 10,
        [Description("Novembre")]
        Novembre = 11,
        [Description("Décembre")]
        Decembre = 12
    }

    /// <summary>
    /// This is not a flag set: Haut is 0, Bas 1 and LesDeux 2, so Haut | Bas gives 1, which is Bas,
    /// and both positions can only be asked for with LesDeux.
    /// </summary>
    public enum PositionTotal
    { 
        [Description("En haut")]
        Haut,
        [Description("En bas")]
        Bas,
        [Description("En haut et en bas")]
        LesDeux
    }

    public enum ReportLibFormat
    {
        [Description("Utiliser un format court, si existant")]
        Shortest,
        [Description("Utiliser un format long, si existant")]
        Longest,
        [Description("Libellé complet au lieu de oui/non")]
        Complete
    }

    /// <summary>
    /// Each described option owns one bit, so options combine with |; for example, Legends |
    /// Filters | Landscape is 0x1 | 0x4 | 0x400 = 0x405, and one option is tested with (options
    /// &amp; ReportOptions.Filters) != 0.
    /// </summary>
    [Flags]
    public enum ReportOptions 
    {
        [Description("Afficher les légendes des colonnes")]
        Legends = 0x1,
        [Description("Afficher la description")]
        Description = 0x2,
        [Description("Afficher les filtres s'il y en a")]
        Filters = 0x04,
        [Description("Tri désactivé")]
        NoSort = 0x0010,
        [Description("Références en majuscules")]
        UpCaseRef = 0x0020,
        [Description("Sortie FAX")]
        Fax = 0x0040,			// Produit une sortie pour Fax
        [Description("Pas de lignes vides")]
        ClearEmptyLines = 0x0080,
        [Description("Pas de ligne de totalisation")]
        NoMainTotalLine = 0x0100,
        [Description("Pas de colonne de référence")]
        NoRefColumn = 0x0200,
        [Description("Mode paysage")]
        Landscape = 0x0400,
        [Description("Légende des tris")]
        SortLegend = 0x0800,
        [Description("Pas de sigle sur les colonnes")]
        NoColumnTotalizationSigle = 0x1000,

        PrimaryHistogramme = 0x02000,
        PrimaryCourbe = 0x04000,
        PrimaryCamembert = 0x08000,
        /// <summary>
        /// This is the union of the three chart bits, 0x2000 | 0x4000 | 0x8000 = 0xE000. A test of
        /// (options &amp; PrimaryGraph) != 0 tells whether any primary chart kind is set, and
        /// options &amp; ~PrimaryGraph clears all three at once.
        /// </summary>
        PrimaryGraph = PrimaryHistogramme | PrimaryCourbe | PrimaryCamembert,

        Brouillon = 0x010000,
        NoSpecialFirstPage = 0x020000,
        SkipPagesHeader = 0x040000,
        // Trait de séparation seul entre les lignes du dernier niveau, sans ombrage alterné
        LotusMode = 0x080000,
        // La première ligne des données (entêtes de colonnes importées) n'est pas imprimée
        OmitFirstLine = 0x100000,
        // La ligne de total général n'entre pas dans la mesure des plus grandes valeurs
        LevelsOnlyInHierarchicView = 0x200000,
        // Pas de colonne de total général
        DoNotHaveGlobalTotalColumn = 0x400000,
        // Affichage des totaux et des sous-totaux de niveaux, décimales étendues (rapports de gueltes)
        AfficheTotal = 0x800000,
        AfficheSousTotaux = 0x1000000,
        /// <summary>
        /// ExtendedDouble is the highest bit, 0x2000000, well inside the range of the int
        /// underlying type.
        /// </summary>
        ExtendedDouble = 0x2000000,
        // Options that the editions (051) set or clear and that the engine has no handling for:
        // they hold no bit, so setting or clearing one changes nothing and testing one reads unset.
        ALLOW_EXCEED_SIZE = 0,
        /// <summary>
        /// Because these members are 0, Enum.HasFlag returns true for any of them on any value,
        /// while a mask test (options &amp; X) != 0 returns false. They also all equal one another
        /// and the empty set, so ToString of 0 cannot show which one was meant.
        /// </summary>
        ALLOW_TREE_COLLAPSE = 0,
        AddAsFirstPage = 0,
        AddColumnsGroupsFooter = 0,
        AddFootnotes = 0,
        AddHeaders = 0,
        AddNumbers = 0,
        AppendLevelsLibelle = 0,
        AppendLevelsRepeatWithoutTitle = 0,
        COLUMNS_HEADERS_NO_BG = 0,
        CategroiesFournisseurOnly = 0,
        ClippedOuput = 0,
        CombinedOutput = 0,
        ConserveAspect = 0,
        CreateCSVExtra = 0,
        DetailsAsSubColumn = 0,
        DoGroupRender = 0,
        DrawAllDatasLines = 0,
        DrawEntete = 0,
        DrawFooterMaxLines = 0,
        DrawPartiesCommandes = 0,
        ENABLE_COLLAPSED_TREE = 0,
        ENLARGE_COLUMNS = 0,
        ExtraQuaranteColumns = 0,
        FoldedOuput = 0,
        GroupByFirstSubLevel = 0,
        HideDetails = 0,
        HideFooters = 0,
        HideHeaders = 0,
        IgnoreMOA = 0,
        IgnoreSamePage = 0,
        KeepConnectionAlive = 0,
        LEVEL_MULTI_HEADER = 0,
        LOGO_VISIBLE = 0,
        LinearListing = 0,
        MiseEnLigne_Agrafee = 0,
        MiseEnLigne_Classeur = 0,
        MonoLineOuput = 0,
        NoExpandDataSet = 0,
        NoGrid = 0,
        NoHeaderAligned = 0,
        NoLines = 0,
        NormalizedOutput = 0,
        PRETTY_OUTPUT = 0,
        Paged_NoNot = 0,
        PagesIndexes = 0,
        PrintAsShop = 0,
        REPORT_MULTI_HEADER = 0,
        REPORT_TITLE_CR_ON_FIRST_BAND_LEVEL = 0,
        RO_EMPTY_VALUES = 0,
        ReferencedOuput = 0,
        RemoveDescendantIDColumnInQuery = 0,
        RepeatedOuput = 0,
        ReportTitleCantBePages = 0,
        SUB_LEVEL_EACH_ON_NEW_PAGE = 0,
        ScriptDrivenWithWarning = 0,
        ShowColumnError = 0,
        ShrinkGrayCells = 0,
        SpecialStatsCollection = 0,
        SubValueColumns = 0,
        SwitchSchemaBeforeFooterMes = 0,
        SwitchSchemaBeforeStatistics = 0,
        SynchronizeFormater = 0,
        TREEVIEW_SHOW_ID = 0,
        USE_COUNTER = 0,
        USE_HEADER_no_border_bottom = 0,
        USE_SUBTITLE = 0,
        WITHOUT_SUB_TOTAL = 0,
        vrHideClassicTitles = 0,
        vrHideHeadTitles = 0,
        vrReportHaveHidenColumns = 0,
        vrShowPageNoDecorations = 0,
        // Same kind, set or cleared by the customer slips (056) only: no bit either.
        Agregat = 0,
        AllowFieldDuplication = 0,
        ColumnTotals = 0,
        EnableAutomaticAgregate = 0,
        EnableBusiness = 0,
        EnableCalculStats = 0,
        EnablePrimarySort = 0,
        NoBeginingSpace = 0,
        ROP_DONT_REGROUP_SESSIONS_DIRECTLY = 0
    };

    /// <summary>
    /// Paire and Garde are separate bits, so a page can be both (0x03); a value of 0 means neither
    /// and has no name.
    /// </summary>
    [Flags]
    public enum ReportPageType
    {
        Paire = 0x01,
        Garde = 0x02
    }

    /// <summary>
    /// Values run implicitly from 0 (Normal) to 10 (PercentageEcartMoyenneFromLevel). The three
    /// booleans of ReportRelativeOpComportement follow a pattern: the first is true for the cumul
    /// and écart members, the second for the relative and percentage ones, and the third only for
    /// the écart ones. Normal and the three Relative* members carry no DataSetCalculInfos, so no
    /// calculation class is attached to them.
    /// </summary>
    public enum ReportRelativeOp
    { 
        [Description("Normale")]
        [ReportRelativeOpComportement (false, false, false)]
        Normal,

        [Description("En relatif du total général")]
        [ReportRelativeOpComportement(false, true, false)]
        RelativeFromTotal,
        
        [Description("En relatif du niveau supérieur")]
        [ReportRelativeOpComportement(false, true, false)]
        RelativeFromLevel,
        
        [Description("En relatif du total de colonne")]
        [ReportRelativeOpComportement(false, true, false)]
        RelativeFromColumn,
        
        /// <summary>
        /// Cumul and CumulForEachLevel share DataSetCalculCumul and differ only in the method,
        /// FromTotal against FromLevel. The two EcartMoyenne members and the two
        /// PercentageEcartMoyenne members are paired the same way.
        /// </summary>
        [Description("Données cumulées")]
        [ReportRelativeOpComportement(true, false, false)]
        [global::VReport.ReportDatas.DataSetCalculInfos(typeof(global::VReport.ReportDatas.DataSetCalculCumul), global::VReport.ReportDatas.DataSetCalculInfosAttribute.DataSetCalculMethod.FromTotal)]
        Cumul,
        
        [Description("Données cumulées en relatif du total général")]
        [ReportRelativeOpComportement(true, true, false)]
        [global::VReport.ReportDatas.DataSetCalculInfos(typeof(global::VReport.ReportDatas.DataSetCalculCumulRelFromTotal), global::VReport.ReportDatas.DataSetCalculInfosAttribute.DataSetCalculMethod.FromTotal)]
        PercentageCumulFromTotal,
        
        [Description("Données cumulées par niveau")]
        [ReportRelativeOpComportement(true, false, false)]
        [global::VReport.ReportDatas.DataSetCalculInfos(typeof(global::VReport.ReportDatas.DataSetCalculCumul), global::VReport.ReportDatas.DataSetCalculInfosAttribute.DataSetCalculMethod.FromLevel)]
        CumulForEachLevel,
        
        /// <summary>
        /// The relative cumul members use two distinct classes, one for FromTotal and one for
        /// FromLevel, in contrast with plain cumul, which uses one class for both.
        /// </summary>
        [Description("Données cumulées en relatif du niveau supérieur")]
        [ReportRelativeOpComportement(true, true, false)]
        [global::VReport.ReportDatas.DataSetCalculInfos(typeof(global::VReport.ReportDatas.DataSetCalculCumulRelFromLevel), global::VReport.ReportDatas.DataSetCalculInfosAttribute.DataSetCalculMethod.FromLevel)]
        PercentageCumulFromLevel,

        /// <summary>
        /// The plain écart members use DataSetCalculEcartMoyenneAbs, and the percentage ones use
        /// DataSetCalculEcartMoyenneRel.
        /// </summary>
        [Description("Ecart avec la moyenne du total général")]
        [ReportRelativeOpComportement(true, false, true)]
        [global::VReport.ReportDatas.DataSetCalculInfos(typeof(global::VReport.ReportDatas.DataSetCalculEcartMoyenneAbs), global::VReport.ReportDatas.DataSetCalculInfosAttribute.DataSetCalculMethod.FromTotal)]
        EcartMoyenneFromTotal,

        [Description("Ecart avec la moyenne du niveau supérieur")]
        [ReportRelativeOpComportement(true, false, true)]
        [global::VReport.ReportDatas.DataSetCalculInfos(typeof(global::VReport.ReportDatas.DataSetCalculEcartMoyenneAbs), global::VReport.ReportDatas.DataSetCalculInfosAttribute.DataSetCalculMethod.FromLevel)]
        EcartMoyenneFromLevel,

        [Description("% d'écart avec la moyenne du total général")]
        [ReportRelativeOpComportement(true, true, true)]
        [global::VReport.ReportDatas.DataSetCalculInfos(typeof(global::VReport.ReportDatas.DataSetCalculEcartMoyenneRel), global::VReport.ReportDatas.DataSetCalculInfosAttribute.DataSetCalculMethod.FromTotal)]
        PercentageEcartMoyenneFromTotal,

        [Description("% d'écart avec la moyenne du niveau supérieur")]
        [ReportRelativeOpComportement(true, true, true)]
        [global::VReport.ReportDatas.DataSetCalculInfos(typeof(global::VReport.ReportDatas.DataSetCalculEcartMoyenneRel), global::VReport.ReportDatas.DataSetCalculInfosAttribute.DataSetCalculMethod.FromLevel)]
        PercentageEcartMoyenneFromLevel
    }

    /// <summary>
    /// Render (0x01) is the only named bit, and 0 means no flag is set.
    /// </summary>
    [Flags]
    public enum ReportRenderMode
    {
        Render = 0x01
    }

    /// <summary>
    /// NotSorted is 0, so a default sort order means no sorting.
    /// </summary>
    public enum ReportSortOrder
    { 
        [Description("Pas de tri")]
        NotSorted,
        [Description("Ordre croissant")]
        Ascending,
        [Description("Ordre décroissant")]
        Descending
    }

    /// <summary>
    /// These values are exclusive, not flags: with implicit values 0 to 10, Upper | Lower gives 1 |
    /// 2 = 3, which is Capitalize, so values must not be combined.
    /// </summary>
    public enum TextTransformations
    { 
        [Description("Aucune")]
        None,
        [Description("Majuscules")]
        Upper,
        [Description("Minuscules")]
        Lower,
        [Description("Capitaliser")]
        Capitalize,
        [Description("Capitaliser tout")]
        CapitalizeAllWords,
        [Description("Code-barres EAN13")]
        EAN13,
        [Description("Prix d'achat codé")]
        EncodedPrice,
        [Description("Icônes, si disponibles")]
        Iconize,
        [Description("'Oui' coché, 'Non' caché")]
        IconizeYes,
        [Description("'Non' marqué, 'Oui' caché")]
        IconizeNo,
        [Description("'Oui' coché, 'Non' marqué")]
        IconizeYesNo
    }

    /// <summary>
    /// Explicit 0 and 1 keep the stored numbers fixed whatever the member order.
    /// </summary>
    public enum TypeMag
    { 
        [Description ("Normal")]
        Normal = 0, 
        [Description ("Dépôt")]
        Depot = 1 
    }

    /// <summary>
    /// Enumère les opérations possibles par agrégat sur un ensemble de valeurs pour 1 champ
    /// </summary>
    public enum VReportAgregatMode
    { 
        /// <summary>
        /// Explicit numbers 0 to 10 keep each mode's stored value fixed, and Invariant, as 0, is
        /// the default. According to their labels, values 7 to 10 are date granularities from year
        /// down to hour.
        /// </summary>
        [Description("Donnée invariante")]
        Invariant = 0, 
        [Description("Somme")]
        Sum = 1, 
        [Description("Maximum")]
        Maximum = 2, 
        [Description("Minimum")]
        Minimum = 3, 
        [Description("Moyenne arithmétique")]
        Average = 4, 
        [Description("Mise en liste")]
        List = 5,
        [Description("Nombre")]
        Count = 6,
        [Description("Par année")]
        Year = 7,
        [Description("Par mois")]
        YearMonth = 8,
        [Description("Par jour")]
        YearMonthDay = 9,
        [Description("Par heure")]
        Hour = 10
    }
}
