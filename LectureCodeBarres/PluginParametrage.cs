/*
 * Declares three per-user boolean settings for barcode reading and copies their values into the
 * static ParamCodeBarres options. SetParamsList registers the settings with translated labels and
 * defaults, and ApplyParams reads them back by the same keys.
 */
using System;
using PlugIns;
using TemplateObjet.ParamsControl;
using LoadResources;

namespace LectureCodeBarres
{
    /// <summary>
    /// Plugin de paramétrage
    /// Rajoute de nouveaux paramétres
    /// </summary>
    public class PluginParametrage : Plugin
    {
        public override void SetParamsList(ParamsSet Params)
        {
            base.SetParamsList(Params);
            // The defaults here (key check on, alphanumeric off, partial off) match the field
            // initialisers of ParamCodeBarres.
            Params.AddParam(new Param("System", "ParamsVerifeCle", LoadPack.Translate("Vérifier la clé des codes barres"), ParamType.Bool, true, ParamLocation.User, LoadPack.Translate("Vérifie la clé de contôle lors de la lecture d'un code barres"), new object[0]));
            Params.AddParam(new Param("System", "ParamsVerifeAlpha", LoadPack.Translate("Autorise les codes barres alpha-numériques"), ParamType.Bool, false, ParamLocation.User, LoadPack.Translate("Autorise les codes barres alpha-numériques lors des ventes"), new object[0]));
            Params.AddParam(new Param("System", "ParamsCodeBarresparciel", LoadPack.Translate("Recherche de codes barres partiel"), ParamType.Bool, false, ParamLocation.User, LoadPack.Translate("Recherche de codes barres partiel"), new object[0]));

        }

        public override void ApplyParams(IParamsValues ParamsValues)
        {
            base.ApplyParams(ParamsValues);
            // The keys must match those registered in SetParamsList, or the values are not found.
            ParamCodeBarres.OptionCodeBarres.VerifeCle = ParamsValues.GetBool("ParamsVerifeCle");
            ParamCodeBarres.OptionCodeBarres.VerifeAlpha = ParamsValues.GetBool("ParamsVerifeAlpha");
            ParamCodeBarres.OptionCodeBarres.Partiel = ParamsValues.GetBool("ParamsCodeBarresparciel");

        }

        protected override string GetName()
        {
           return "LectureCodeBarres";
        }

        protected override PluginEntry[] GetEntries()
        {
            // The plugin exposes no entries; it only adds and applies settings.
            return new PluginEntry[0];

        }
        
    }
}
