/*
 * Registers one scheduled task that imports passage counts. GetEntries fills the counter registry
 * first. TacheCompter.Run then looks up the configured counter name there, loads the class named
 * in its description by reflection, builds it with options, progress, environment and connection,
 * and runs Importation. Any failure, including an unknown name or class, ends with IsError true
 * and the exception text as the message.
 */
using System;
using System.Data;

namespace melnoZo
{
    using melnoZo.GestionCompter;

    using NetworkLayer.Utilitaires;

    using RepGestionBase.Utilitaire;
    using RepGestionBase.Utilitaire.TacheCron;

    using LoadResources;

    using melnoZo;

    using IOLicence;

    using PlugIns;

    using TemplateObjet;
    
    

    public class PlugInfos : Plugin
    {
        protected override string GetName()
        {
            return "pui-CompteurPassage";
        }

        protected override IOLicenceOptions[] GetLicenceNeed()
        {
            return new IOLicenceOptions[] { IOLicenceOptions.PluginDataImport };
        }

        protected override PluginEntry[] GetEntries()
        {
            TypeCompters.BuildinCompter();

            return new PluginEntry[] {
                new PluginCronTache(LoadResources.LoadPack.Translate("Compteurs de passages"),typeof(TacheCompter),"CompteurPassage.ArgsCompter, CompteurPassage",CSTRights.administration)
            };
        }
     
    }

    public class TacheCompter : CronTacheWithArgs<CronArgsCompter>
    {
        #region Constructeur
        public TacheCompter()
        { }
        #endregion Constructeur

        #region RepGestionBase.Utilitaire.TacheCron.CronTache - Vue d'ensemble


        /// <summary>
        /// trt de la tache
        /// </summary>
        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, RepGestionBase.Utilitaire.TacheCron.CronTache.CronTacheRunOutArgs OutArgs)
        {

            OutArgs.IsError = false;

            try
            {
                // An unknown counter name raises an error, which the catch below turns into
                // IsError.
                if (!TypeCompters.Compters.DicDonnee.ContainsKey(_Configuration.OptionCompter.Nom))
                    throw new logger.UEG_Exception(logger.Errors.ObjetNonEnregistre, _Configuration.OptionCompter.Nom);

                InfoCompter infocompter = TypeCompters.Compters.DicDonnee[_Configuration.OptionCompter.Nom];

                // The type lookup ignores case and throws if no type is found.
                Type t = Type.GetType(infocompter.Class, true, true);

                // The argument order must match the ACompter constructors; a type that is not an
                // ACompter yields null here, and the next call then fails into the catch.
                ACompter compter = Activator.CreateInstance(t, new object[] { _Configuration.OptionCompter, CronTraitment, Environment, SqlConnection }) as ACompter;

                // Importation already returns true when errors were logged, so its result is used
                // directly as the error flag.
                OutArgs.IsError = compter.Importation();
            }
            catch (Exception ex)
            {
                OutArgs.IsError = true;
                OutArgs.Message = ex.ToString();
            }


        }


        #endregion RepGestionBase.Utilitaire.TacheCron.CronTache - Vue d'ensemble

    }

}
