/*
 * Registers the Pririfen plugin set: it names the group, gives it priority 10000 and returns one
 * barcode-reading entry for each of the two scan handlers.
 */
using PlugIns;
using static PlugIns.Addons.PluginComportement;
using TemplateObjet.ParamsControl;
using DalvaFen;
using LectureCodeBarres;
using MelnoBex;



namespace Pririfen
{
    public class PluginParametrage: Plugin
    {
        #region Propriétés
        /// <summary>
        /// Building the parameter list and applying values are both left entirely to the base
        /// Plugin.
        /// </summary>
        public override void SetParamsList(ParamsSet Params)
        {
            base.SetParamsList(Params);
        }
        public override void ApplyParams(IParamsValues ParamsValues)
        {
            base.ApplyParams(ParamsValues);
        }
        #endregion
        
        #region Méthodes
        protected override string GetSpecificsNeed()
        {
            return "Pririfen";
        }
        protected override int GetPriority()
        {
            return 10000;
        }
        protected override string GetName()
        {
            return "Pririfen";
        }
        protected override PluginEntry[] GetEntries()
        {
            // Client codes are listed before voucher codes, and each entry wraps one handler type.
            PluginEntry[] tabplug = new PluginEntry [2]{
                    new PluginLectureCode(typeof(PluginCodeClient)),
                    new PluginLectureCode(typeof(PluginCodeBon))
            };
            return tabplug;
        }
        #endregion
    }
}
