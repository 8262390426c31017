/*
 * Registers the PlanAchat plugin. It adds two menu entries under Stock › Commandes: one opens the
 * purchase plan list (PlanDAchat) and the other opens AffichagePlan, and both require
 * PLanAchat_read. It also declares a database-stored setting for the default plan, which
 * ApplyParams copies into InfoPlan before signalling the change.
 */
namespace PlanAchat
{
    public class PluginInfos : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "PlanAchat";
        }

        protected override int GetPriority()
        {
            return 9999;
        }

        /// <summary>
        /// La liste des plans d'achats, sous Stock › Commandes.
        /// </summary>
        protected override PlugIns.PluginEntry[] GetEntries()
        {
            // Each translated path segment ends with a trailing separator, so every entry only
            // appends its own label to land in the same submenu.
            string str = LoadResources.LoadPack.Translate("&Stock") + "|" + LoadResources.LoadPack.Translate("&Commandes") + "|";
            return new PlugIns.PluginEntry[]
            {
                new ObnoTor.VFormPluginEntry("", str + LoadResources.LoadPack.Translate("&Plans d'achats"), "", typeof(PlanDAchat), new IOLicence.CSTRights[] { IOLicence.CSTRights.PLanAchat_read }),
                new ObnoTor.VFormPluginEntry("", str + LoadResources.LoadPack.Translate("&Budget et Achats"), "", typeof(AffichagePlan), new IOLicence.CSTRights[] { IOLicence.CSTRights.PLanAchat_read })
            };
        }

        /// <summary>
        /// Le plan d'achats que montre « Budget et Achats » (InfoPlan.PlanAchatDefaut), choisi parmi les plans (ptPlanAchat).
        /// </summary>
        public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
        {
            base.SetParamsList(Params);
            // ApplyParams reads this value back under the same key, ParamsPlanAchatDefaut, and
            // ParamLocation.DataBase keeps it in the database rather than locally.
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsGeneralesSaisies", "ParamsPlanAchatDefaut", LoadResources.LoadPack.Translate("Plan d'achats par défaut"),
                TemplateObjet.ParamsControl.ParamType.ptPlanAchat, "", TemplateObjet.ParamsControl.ParamLocation.DataBase));
        }

        public override void ApplyParams(TemplateObjet.ParamsControl.IParamsValues ParamsValues)
        {
            base.ApplyParams(ParamsValues);
            // The default is assigned before OnEvChangeDefaut runs, so the notification already
            // works with the new value.
            InfoPlan.PlanAchatDefaut = ParamsValues.GetString("ParamsPlanAchatDefaut");
            InfoPlan.OnEvChangeDefaut();
        }
    }
}
