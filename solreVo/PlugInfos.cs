/*
 * Declares the CleanBase plugin, which offers one scheduled task running TacheTFS and limited to
 * the Admin_TFS right.
 */
using PlugIns;
using IOLicence;
using LoadResources;

namespace solreVo
{
   public class PlugInfos : Plugin  
   {
      protected override string GetName()
      {
         return "CleanBase";
      }

      protected override PluginEntry[] GetEntries()
      {
         // The options type is passed as a type-and-assembly name string rather than a Type, and
         // both labels go through translation.
         return new PluginEntry[] { new PluginCronTache(LoadPack.Translate("Travaux de fin de saison"),
                                                      typeof(TacheTFS),
                                                      "CleanBase.CleanOptions, CleanBase",
                                                      LoadPack.Translate("Historiques"), 
                                                      new CSTRights[] { CSTRights.Admin_TFS }) };
      }
   }
}
