/*
 * Declares two plugins for the plugin framework. Each one reports a fixed priority of 9000, a name
 * and an array of entries that open forms. The first plugin asks for the element-export licence
 * option and offers two element managers, a separator and the export form. The second plugin does
 * not override the licence need, so it keeps whatever the base class returns, and offers only the
 * import form. Entry paths are built from translated segments joined by "|", and every entry
 * requires the same element-management right.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using VReport;
using RepGestionBase;

using IOLicence;
using ObnoTor;

namespace ManagedReports
{
	public class PluginInfosElement : PlugIns.Plugin
	{
		protected override int GetPriority()
		{
			return 9000;
		}

		protected override string GetName()
		{
			return "MReportDesignerE";
		}

        /// <summary>
        /// Only this plugin names a licence option, so its export and manager entries depend on
        /// OptionExportEditionElements.
        /// </summary>
        protected override IOLicenceOptions[] GetLicenceNeed()
        {
            return new IOLicenceOptions[]{IOLicenceOptions.OptionExportEditionElements}; 
        }

        protected override PlugIns.PluginEntry[] GetEntries()
		{
            // The segments are translated one at a time and then joined. This keeps each "|"
            // separator outside the translated text, with a trailing "|" ready for the entry's own
            // label.
            string dstr = LoadResources.LoadPack.Translate("&Base de travail") + "|" + LoadResources.LoadPack.Translate("&Configuration des analyses") + "|";
            string dstr1 = dstr + LoadResources.LoadPack.Translate("&Eléments d'édition") + "|";
			// The two managers sit one level deeper, under dstr1. The separator and the export
			// entry sit directly under dstr.
			return new PlugIns.PluginEntry[]{
                //Elements
                new VFormPluginEntry("", dstr1 + LoadResources.LoadPack.Translate("&Briques élémentaires"),"", typeof(MReportDesigner.UI.SQLElementsManager),new CSTRights[]{CSTRights.ManagedReport_ManageReportElements}),
                new VFormPluginEntry("", dstr1 + LoadResources.LoadPack.Translate("&Calculs d'édition"),"",typeof(MReportDesigner.UI.OperationElementsManager),new CSTRights[]{CSTRights.ManagedReport_ManageReportElements}),


				new PluginMenuSeparator(dstr,new CSTRights[]{CSTRights.ManagedReport_ManageReportElements}),
				//Exportation
				new VFormPluginEntry("", dstr + LoadResources.LoadPack.Translate("&Exporter des éléments"),"", typeof(MReportDesigner.UI.ElementExportForm),new CSTRights[]{CSTRights.ManagedReport_ManageReportElements}),
			};
		}
	}
    /// <summary>
    /// The import entry lives in its own plugin without a licence override. This lets it be offered
    /// separately from the licensed export entries.
    /// </summary>
    public class PluginPUInfosElement : PlugIns.Plugin
    {
        protected override int GetPriority()
        {
            return 9000;
        }

        protected override string GetName()
        {
            return "MReportDesignerEP";
        }

        protected override PlugIns.PluginEntry[] GetEntries()
        {
            string dstr = LoadResources.LoadPack.Translate("&Base de travail") + "|" + LoadResources.LoadPack.Translate("&Configuration des analyses") + "|";
            string dstr1 = dstr + LoadResources.LoadPack.Translate("&Eléments d'édition") + "|";
            return new PlugIns.PluginEntry[]{                
                //Importation
				new VFormPluginEntry("", dstr + LoadResources.LoadPack.Translate("&Importer des éléments"),"", typeof(MReportDesigner.UI.ElementImportForm),new CSTRights[]{CSTRights.ManagedReport_ManageReportElements}),
			};
        }
    }
}
