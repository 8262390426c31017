/*
 * Describes the plugin to its host: it adds an import-options parameter category with three
 * parameters, gives the plugin name, lists the licence options it needs and registers three
 * scheduled tasks. The host calls these overrides; the methods here only build and return the
 * descriptions.
 */
using TemplateObjet.ParamsControl;
using PlugIns;

using RepGestionBase;
using LoadResources;
using Parametre;

using DalvaFen;
using IOLicence;
using quaveZa;
using GestionBase;
using logger;

namespace mellaNia
{
    public class PlugInfos : Plugin
    {
        public override void SetParamsList( ParamsSet Params )
        {
            // The base parameters are added first, then the new category and its parameters.
            base.SetParamsList(Params);
            // Creates the "OptionImportation" category under "OptionsGenerales"; the parameters
            // below refer to it by that identifier.
            Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionImportation", LoadPack.Translate("Options Importation"), ""));

            // Three company-level parameters for sub-family import (size grid, labels, season)
            // follow, each with its own ParamType and with 5020, 5030 and 5040 passed in the same
            // argument slot.
            Params.AddParam(new Param("OptionImportation", "ParamsGTSousFamille", 5020, LoadPack.Translate("Grille de taille pour l'importation des sous-familles"), ParamType.ptGrilleTaille, "", ParamLocation.COMPANY, LoadPack.Translate("Grille de taille pour l'importation des sous-familles")));
            Params.AddParam(new Param("OptionImportation", "ParamsEtipSousFamille", 5030, LoadPack.Translate("Etiquettes pour l'importation des sous-familles"), ParamType.ptEtiquette, "", ParamLocation.COMPANY, LoadPack.Translate("Etiquettes pour l'importation des sous-familles")));
            Params.AddParam(new Param("OptionImportation", "ParamsSaisonSousFamille", 5040, LoadPack.Translate("Saison pour l'importation des sous-familles"), ParamType.ptSaison, "", ParamLocation.COMPANY, LoadPack.Translate("Saison pour l'importation des sous-familles")));
        }

        protected override string GetName()
        {

            return "ralrifen-Referencier";
        }

        protected override IOLicenceOptions[] GetLicenceNeed()
        {
            // Both the data import and the data export licence options are requested.
            return new IOLicenceOptions[] { IOLicenceOptions.PluginDataImport, IOLicenceOptions.PluginDataExport };
        }

        protected override PluginEntry[] GetEntries()
        {
            // Each task gets a translated label, its task type, its argument class given as a
            // "Type, Assembly" string, the "Import - Export" group and two rights. Because the
            // string names are not checked at compile time, renaming those classes or their
            // assembly is not caught by the compiler.
            PluginEntry[] pe =
			{
                new PluginCronTache( LoadPack.Translate("Importations") ,
                                typeof(mellaNia.TacheCron.TacheCronImportation) , 
                                "Referencier.Utilitaires.ArgsImportations, Referencier", LoadPack.Translate("Import - Export"), 
                                CSTRights.Ref_Importation, CSTRights.Ref_Read),

                new PluginCronTache( LoadPack.Translate("Exportation EDI") ,
                                typeof(mellaNia.TacheCron.TacheCronExportEDI ) , 
                                "Referencier.Utilitaires.ArgsExportationEDI, Referencier", LoadPack.Translate("Import - Export"), 
                                CSTRights.DataExport, CSTRights.Ref_Read),

                new PluginCronTache( LoadPack.Translate("Importation de photos"),
                                typeof(mellaNia.TacheCron.TacheCronPhotoParDossier),
                                "Referencier.Utilitaires.ArgsPhotoParDossier, Referencier", LoadPack.Translate("Import - Export"), 
                                CSTRights.Ref_Importation, CSTRights.Ref_Read),
			};
			return pe;
        }
    }
}
