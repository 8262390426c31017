/*
 * Registers the "Analyses" plugin with its host and sets up article-creation settings. GetEntries
 * builds menu entries, model-selection entries and extra tabs for the FSMere window's
 * "conteneurTabForm1" container and the ParamModeleModif window's "vTabControlMain" container,
 * each paired with the rights it requires. SetParamsList declares four company-level settings in
 * an "OptionsArticles" category. ApplyParams reads those settings back by the same key strings and
 * copies them onto ParamsValues.Comportement, so each key must match in both methods.
 */
namespace FicheStock
{
    using ObnoTor;
    using FicheStock.FichesPhoto;
    using FicheStock.Masse;
    using FicheStock.Modele;
    using FicheStock.TabForms;
    using IOLicence;
    using LoadResources;
    using PlugIns;
    using TemplateObjet.ParamsControl;

    public class PlugInfos : Plugin
    {
        protected override string GetName()
        {
            // Returned as the plugin's name; it matches the untranslated "Analyses" label rather
            // than going through LoadPack.Translate.
            return "Analyses";
        }

        protected override PluginEntry[] GetEntries()
        {
            // Each translated label ends with "|" so that concatenating labels, as in str2 + str3
            // + "Modification modèles", yields one string whose segments stay separated.
            string str = LoadPack.Translate("&Analyses") + "|";
            string str2 = LoadPack.Translate("&Base de travail") + "|";
            string str3 = LoadPack.Translate("&Robots de modification de masse") + "|";
            // Every addon tab uses "-" and needs no rights except the Analyses tab, which requires
            // ApercuAnalyses. FSMere is reachable both from the menu and through model selection
            // with the same Connected and Params_ReadFicheStock rights. ModificationMassif is
            // reachable both ways with Params_WriteFicheStock. The last tab targets
            // ParamModeleModif instead of FSMere.
            PluginEntry[] args = new PluginEntry[] { new PluginMenuEntry("", str + LoadPack.Translate("&Fiche Stock"), "fstock", typeof(FSMere), new CSTRights[] { CSTRights.Connected, CSTRights.Params_ReadFicheStock }), new PluginMenuEntry(str + LoadPack.Translate("&Gestionnaire d'analyses"), str + LoadPack.Translate("Editions &photos"), typeof(EditionsPhotoMenu), true, new CSTRights[] { CSTRights.Connected }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(GeneralMagasin), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(Detail), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(Commande), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(Reception), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(CodeArticle), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(Transfert), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(Vente), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(PrixSolde), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(Magasin), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(Critere), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(Ecoulement), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(Lots), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(FicheStock.TabForms.Analyses), new CSTRights[] { CSTRights.ApercuAnalyses }), new PluginSelectModele(LoadPack.Translate("Modification massive des modèles"), typeof(ModificationMassif), new CSTRights[] { CSTRights.Params_WriteFicheStock }), new PluginSelectModele(LoadPack.Translate("Fiche Stock"), typeof(FSMere), new CSTRights[] { CSTRights.Connected, CSTRights.Params_ReadFicheStock }), new PluginMenuEntry("", str2 + str3 + LoadPack.Translate("Modification modèles"), "", typeof(ModificationMassif), new CSTRights[] { CSTRights.Params_WriteFicheStock }), new PluginWindowsAddonTab(typeof(FSMere).ToString(), "conteneurTabForm1", "-", typeof(VisioCdesClient), new CSTRights[] { CSTRights.NoRightsNeeded }), new PluginWindowsAddonTab(typeof(ParamModeleModif).ToString(), "vTabControlMain", "-", typeof(TabFormPhoto), new CSTRights[] { CSTRights.NoRightsNeeded }) };
            return args;
        }

        protected override int GetPriority()
        {
            return 300;
        }

        /// <summary>
        /// Création des articles et des codes barres d'un modèle (RepGestionBase.Replication.InstArticle, DupliqueArticle).
        /// </summary>
        public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
        {
            // The base call comes first so inherited parameters are registered before this plugin
            // adds its category and keys.
            base.SetParamsList(Params);
            // Creates the "OptionsArticles" category under "OptionsGenerales"; the AddParam calls
            // below attach to it through that same category key.
            Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionsArticles", 4, LoadPack.Translate("Création des articles"), ""));
            // Each of the three boolean settings defaults to false and is stored at company level.
            Params.AddParam(new Param("OptionsArticles", "ParamsGenerationAllArticle", LoadPack.Translate("Créer les articles de toutes les tailles"), ParamType.Bool, false, ParamLocation.COMPANY));
            Params.AddParam(new Param("OptionsArticles", "ParamsGenerationAllPrix", LoadPack.Translate("Créer les prix de toutes les tailles"), ParamType.Bool, false, ParamLocation.COMPANY));
            Params.AddParam(new Param("OptionsArticles", "ParamsGenerationGencod", LoadPack.Translate("Générer les codes barres"), ParamType.Bool, false, ParamLocation.COMPANY));
            // The mask is a free string defaulting to empty; the translated hint documents the
            // pattern used when it is left empty.
            Params.AddParam(new Param("OptionsArticles", "ParamsMaskGencod", LoadPack.Translate("Masque des codes barres"), ParamType.String, "", ParamLocation.COMPANY,
                LoadPack.Translate("Vide : 20<id>______<key>")));
        }

        public override void ApplyParams(TemplateObjet.ParamsControl.IParamsValues ParamsValues)
        {
            base.ApplyParams(ParamsValues);
            // The keys read here must be exactly those declared in SetParamsList, or the setting
            // is never picked up.
            ParamsValues.Comportement.GenerationAllArticle = ParamsValues.GetBool("ParamsGenerationAllArticle");
            ParamsValues.Comportement.GenerationAllPrix = ParamsValues.GetBool("ParamsGenerationAllPrix");
            ParamsValues.Comportement.GenerationGencod = ParamsValues.GetBool("ParamsGenerationGencod");
            // The mask is copied as read, so an empty value reaches Comportement.MaskGencod
            // unchanged.
            ParamsValues.Comportement.MaskGencod = ParamsValues.GetString("ParamsMaskGencod");
        }
    }
}
