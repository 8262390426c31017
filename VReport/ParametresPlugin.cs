/*
 * Registers the drawing settings for paper reports and 2D charts with the parameter set, then
 * copies the twelve chart colours into the graph settings when values are applied. SetParamsList
 * builds a tree of categories keyed by string, and each parameter names the category it belongs
 * to, so every key passed as the first argument of a Param must match the key of a category.
 * ApplyParams reads the chart colours back by the same "color0" to "color11" keys and flattens any
 * transparency against white through AlphaToSolidColor, so the graph settings only receive colours
 * with alpha 255.
 */
namespace VReport
{
    using System;
    using System.Drawing;
    using TemplateObjet.ParamsControl;
    using LoadResources;

    /// <summary>
    /// Déclare les paramètres de rendu des éditions et des graphiques
    /// </summary>
    public class ParametresPlugin : PlugIns.Plugin
    {
        /// <summary>
        /// Each category's first argument matches either "Theme" or the second argument of an
        /// earlier category, and its second argument is the key its parameters or subcategories
        /// refer to: Theme holds VReport and Graph2D, and VReport holds VReportO, VReportCD and
        /// VReportB.
        /// </summary>
        public override void SetParamsList(ParamsSet Params)
        {
            // The base call runs first, so whatever the base class declares is added before these
            // entries.
            base.SetParamsList(Params);
            Params.AddCategory(new ParamCategory("Theme", "VReport", LoadPack.Translate("Editions"), ""));

            Params.AddCategory(new ParamCategory("VReport", "VReportO", LoadPack.Translate("Options de dessin"), ""));
            // Each Param here takes the category key, the parameter key used to read the value
            // back, a translated label, the value type, a default, the storage location and a
            // translated description.
            Params.AddParam(new Param("VReportO", "VReport_TextFont", LoadPack.Translate("Police de caractères"), ParamType.Font, new Font("arial", 11f), ParamLocation.User, LoadPack.Translate("Police de caractères utilisée pour le rendu des éditions papier")));
            Params.AddParam(new Param("VReportO", "VReport_TitleFont", LoadPack.Translate("Police du titre"), ParamType.Font, new Font("comic sans ms", 16f, FontStyle.Bold), ParamLocation.User, LoadPack.Translate("Police de caractères utilisée pour le rendu du titre de l'édition")));
            // Unlike the other report options this flag is stored at ParamLocation.COMPANY instead
            // of ParamLocation.User; it defaults to false, which keeps local time.
            Params.AddParam(new Param("VReportO", "VReport_UniDateTime", LoadPack.Translate("Indiquer l'heure UTC au lieu de l'heure locale"), ParamType.Bool, false, ParamLocation.COMPANY, LoadPack.Translate("Indique l'heure UTC pour les dates de générations des analyses, plutôt que l'heure GMT")));
            // Defaults to true, so the swap of header and footer mentions on even pages described
            // here is on unless the user turns it off.
            Params.AddParam(new Param("VReportO", "VReport_NoBookFormat", LoadPack.Translate("Format livre (pages paires et impaires inversées)"), ParamType.Bool, true, ParamLocation.User, LoadPack.Translate("Si vrai, les mentions de haut et bas de pages seront inversées sur les pages paires")));

            Params.AddCategory(new ParamCategory("VReport", "VReportCD", LoadPack.Translate("Couleurs de dessin"), ""));
            // None of the report colours in this category or the next passes through
            // AlphaToSolidColor in this class; only the Graph2D colours are flattened.
            Params.AddParam(new Param("VReportCD", "VReport_PenColorSep", LoadPack.Translate("Couleur séparateur"), ParamType.Color, Color.Gray, ParamLocation.User, LoadPack.Translate("Couleur du séparateur de colonnes/lignes")));
            Params.AddParam(new Param("VReportCD", "VReport_TextColorHeader", LoadPack.Translate("Couleur entêtes/pieds de page"), ParamType.Color, Color.Sienna, ParamLocation.User, LoadPack.Translate("Couleur du texte composant les entêtes et les pieds de page")));
            Params.AddParam(new Param("VReportCD", "VReport_TextColor", LoadPack.Translate("Texte de l'édition"), ParamType.Color, Color.Black, ParamLocation.User, LoadPack.Translate("Couleur du texte de l'édition")));
            Params.AddParam(new Param("VReportCD", "VReport_LegendColor", LoadPack.Translate("Couleur de la légende"), ParamType.Color, Color.Tomato, ParamLocation.User, LoadPack.Translate("Couleur du texte de la légende")));
            Params.AddParam(new Param("VReportCD", "VReport_LegendTColor", LoadPack.Translate("Couleur du titre légende"), ParamType.Color, Color.White, ParamLocation.User, LoadPack.Translate("Couleur du titre de la légende")));
            Params.AddParam(new Param("VReportCD", "VReport_SortsLegendColor", LoadPack.Translate("Couleur de la légende des tris"), ParamType.Color, Color.DarkGreen, ParamLocation.User, LoadPack.Translate("Couleur du texte de la légende des tris")));
            Params.AddParam(new Param("VReportCD", "VReport_SortsLegendTColor", LoadPack.Translate("Couleur du titre légende des tris"), ParamType.Color, Color.White, ParamLocation.User, LoadPack.Translate("Couleur du titre de la légende des tris")));
            Params.AddParam(new Param("VReportCD", "VReport_FilterColor", LoadPack.Translate("Couleur des filtres"), ParamType.Color, Color.ForestGreen, ParamLocation.User, LoadPack.Translate("Couleur du texte des filtres")));
            Params.AddParam(new Param("VReportCD", "VReport_FilterCompColor", LoadPack.Translate("Couleur des filtres comparatifs"), ParamType.Color, Color.Orange, ParamLocation.User, LoadPack.Translate("Couleur du texte des filtres")));
            Params.AddParam(new Param("VReportCD", "VReport_FilterTColor", LoadPack.Translate("Couleur du titre des filtres"), ParamType.Color, Color.White, ParamLocation.User, LoadPack.Translate("Couleur du titre des filtres")));

            Params.AddCategory(new ParamCategory("VReport", "VReportB", LoadPack.Translate("Couleurs de fonds"), ""));
            Params.AddParam(new Param("VReportB", "VReport_BackColorTitle", LoadPack.Translate("Couleur du titre"), ParamType.Color, Color.Tan, ParamLocation.User, LoadPack.Translate("Couleur de fond du titre de l'édition")));
            Params.AddParam(new Param("VReportB", "VReport_BackColorHeader", LoadPack.Translate("Couleur des entêtes"), ParamType.Color, Color.Peru, ParamLocation.User, LoadPack.Translate("Couleur de fond des entêtes")));
            Params.AddParam(new Param("VReportB", "VReport_BackColorSubHeader", LoadPack.Translate("Couleur des entêtes secondaires"), ParamType.Color, Color.Tan, ParamLocation.User, LoadPack.Translate("Couleur de fond des entêtes secondaires")));
            Params.AddParam(new Param("VReportB", "VReport_BackColorAltLine", LoadPack.Translate("Couleur des fonds d'alternance"), ParamType.Color, Color.Wheat, ParamLocation.User, LoadPack.Translate("Couleur de fond des colonnes/lignes d'alternance")));

            // Graph2D sits directly under Theme, beside the VReport category, and holds the twelve
            // chart colours.
            Params.AddCategory(new ParamCategory("Theme", "Graph2D", LoadPack.Translate("Graphiques en 2D"), ""));
            // These entries use an overload with an extra integer, 10 to 120 in steps of ten,
            // which the report entries do not pass; their keys color0 to color11 must stay in step
            // with the reads in ApplyParams.
            Params.AddParam(new Param("Graph2D", "color0", 10, LoadPack.Translate("Couleur 1"), ParamType.Color, Color.RoyalBlue, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color1", 20, LoadPack.Translate("Couleur 2"), ParamType.Color, Color.Red, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color2", 30, LoadPack.Translate("Couleur 3"), ParamType.Color, Color.Green, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color3", 40, LoadPack.Translate("Couleur 4"), ParamType.Color, Color.Orange, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color4", 50, LoadPack.Translate("Couleur 5"), ParamType.Color, Color.Violet, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color5", 60, LoadPack.Translate("Couleur 6"), ParamType.Color, Color.Maroon, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color6", 70, LoadPack.Translate("Couleur 7"), ParamType.Color, Color.Pink, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color7", 80, LoadPack.Translate("Couleur 8"), ParamType.Color, Color.Olive, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color8", 90, LoadPack.Translate("Couleur 9"), ParamType.Color, Color.Purple, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color9", 100, LoadPack.Translate("Couleur 10"), ParamType.Color, Color.Tan, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color10", 110, LoadPack.Translate("Couleur 11"), ParamType.Color, Color.Teal, ParamLocation.User, LoadPack.Translate("")));
            Params.AddParam(new Param("Graph2D", "color11", 120, LoadPack.Translate("Couleur 12"), ParamType.Color, Color.Yellow, ParamLocation.User, LoadPack.Translate("")));
        }

        protected override PlugIns.PluginEntry[] GetEntries()
        {
            // The plugin exposes no entries; it contributes only the parameters declared above and
            // the colour mapping in ApplyParams.
            return new PlugIns.PluginEntry[0];
        }

        /// <summary>
        /// Convertit une couleur transparente en couleur pleine, mélangée sur fond blanc
        /// </summary>
        public static Color AlphaToSolidColor(Color Alpha)
        {
            // Opaque colours come back unchanged, which skips the arithmetic for the usual case.
            if (Alpha.A == 255)
                return Alpha;
            // Each channel mixes white (255) and the colour's own channel, weighted by the
            // opacity, and the (int) casts truncate. Example: alpha 0 gives opacity 0, so every
            // channel becomes 255 and any fully transparent colour turns white.
            double Opacity = Alpha.A / 255d;
            int Red = (int)(255d * (1d - Opacity) + Alpha.R * Opacity);
            int Blue = (int)(255d * (1d - Opacity) + Alpha.B * Opacity);
            int Green = (int)(255d * (1d - Opacity) + Alpha.G * Opacity);
            // The result always has alpha 255; channels are passed in red, green, blue order even
            // though they are computed red, blue, green.
            return Color.FromArgb(255, Red, Green, Blue);
        }

        /// <summary>
        /// Each of the twelve keys declared in SetParamsList is read back and written, made opaque,
        /// to the matching property, colorN to ColorsN.
        /// </summary>
        public override void ApplyParams(IParamsValues ParamsValues)
        {
            ParamsValues.Graphs.Colors0 = AlphaToSolidColor(ParamsValues.GetColor("color0"));
            ParamsValues.Graphs.Colors1 = AlphaToSolidColor(ParamsValues.GetColor("color1"));
            ParamsValues.Graphs.Colors2 = AlphaToSolidColor(ParamsValues.GetColor("color2"));
            ParamsValues.Graphs.Colors3 = AlphaToSolidColor(ParamsValues.GetColor("color3"));
            ParamsValues.Graphs.Colors4 = AlphaToSolidColor(ParamsValues.GetColor("color4"));
            ParamsValues.Graphs.Colors5 = AlphaToSolidColor(ParamsValues.GetColor("color5"));
            ParamsValues.Graphs.Colors6 = AlphaToSolidColor(ParamsValues.GetColor("color6"));
            ParamsValues.Graphs.Colors7 = AlphaToSolidColor(ParamsValues.GetColor("color7"));
            ParamsValues.Graphs.Colors8 = AlphaToSolidColor(ParamsValues.GetColor("color8"));
            ParamsValues.Graphs.Colors9 = AlphaToSolidColor(ParamsValues.GetColor("color9"));
            ParamsValues.Graphs.Colors10 = AlphaToSolidColor(ParamsValues.GetColor("color10"));
            ParamsValues.Graphs.Colors11 = AlphaToSolidColor(ParamsValues.GetColor("color11"));
            // The base implementation runs only after all twelve graph colours are set.
            base.ApplyParams(ParamsValues);
        }
    }
}
