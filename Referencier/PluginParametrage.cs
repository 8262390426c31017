/*
 * Registers the Referencier module in the host's plug-in menu and lists the windows it opens.
 * GetEntries builds twelve entries whose menu paths are translated labels joined with "|": nine
 * mapping windows under a mappings submenu, then the referencier settings list, the import window
 * and the EDI analyser. Each entry pairs a title with the window type to open and the rights it
 * requires. The first four titles include category names from the current user's settings, so each
 * gets a ReloadTitle handler that rebuilds its title from those settings when the host asks.
 */
using System.Windows.Forms;
using ObnoTor;
using IOLicence;
using Listes;
using PlugIns;
using Parametre;
using LoadResources;
using Referencier.Parametrages;
using Referencier.Importateur;
using Referencier.EDI;
using Referencier.TableRef;

namespace Referencier
{
	/// <summary>
	/// This plug-in handles any entry into the Parameterization area.
	/// </summary>
	public class PluginParametrage : Plugin
	{
		/// <summary>
		/// Adds nothing to the base behaviour; it only forwards the parameter set to Plugin.
		/// </summary>
		public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
		{
			base.SetParamsList(Params);
		}

		/// <summary>
		/// Forwards the values to Plugin unchanged.
		/// </summary>
		public override void ApplyParams(TemplateObjet.ParamsControl.IParamsValues ParamsValues)
		{
			base.ApplyParams(ParamsValues);
		}

		/// <summary>
		/// Überladung des Prioritäts-Levels.
		/// </summary>
		protected override int GetPriority()
		{
			return 10000;
		}

		protected override string GetName()
		{
			return "Referencier";
		}

		protected override PluginEntry[] GetEntries()
		{
			// The "|" separates menu levels, and each prefix ends with one so the next label nests
			// under it. For example, the first entry's path is "&Base de travail|&Référencier et
			// importation|&Gestion des mappages de référence et importation|&Mappage " followed by
			// the Categorie1 name.
			string ArborescenceBase = LoadPack.Translate("&Base de travail") + @"|" +
				LoadPack.Translate("&Référencier et importation") + @"|";
			string ArborescenceMappages = LoadPack.Translate("&Gestion des mappages de référence et importation") + @"|";
			// The mapping entries and the settings list accept three rights, while the import and
			// EDI entries pass only Ref_Importation. In the four category titles the ampersand
			// moves one letter further along each time, so these sibling menu items get distinct
			// access keys.
			PluginEntry[] PluginEnter = new PluginEntry[]
			{
				new VFormPluginEntry("", ArborescenceBase + ArborescenceMappages +
					LoadPack.StringFormat("&Mappage {0}", CurrentUser.Params.Comportement.Categorie1), "", typeof(Referencier.TableRef.RefCategorie1),
					CSTRights.Ref_Importation, CSTRights.Ref_Write,
					CSTRights.Ref_Read),

				new VFormPluginEntry("", ArborescenceBase + ArborescenceMappages +
					LoadPack.StringFormat("M&appage {0}", CurrentUser.Params.Comportement.Categorie2), "", typeof(Referencier.TableRef.RefCategorie2), 
					CSTRights.Ref_Importation, CSTRights.Ref_Write, 
					CSTRights.Ref_Read),

				new VFormPluginEntry("", ArborescenceBase + ArborescenceMappages +
					LoadPack.StringFormat("Ma&ppage {0}", CurrentUser.Params.Comportement.Categorie3), "", typeof(Referencier.TableRef.RefCategorie3), 
					CSTRights.Ref_Importation, CSTRights.Ref_Write, 
					CSTRights.Ref_Read),

				new VFormPluginEntry("", ArborescenceBase + ArborescenceMappages +
					LoadPack.StringFormat("Mappa&ge {0}", CurrentUser.Params.Comportement.Categorie4), "", typeof(Referencier.TableRef.RefCategorie4), 
					CSTRights.Ref_Importation, CSTRights.Ref_Write, 
					CSTRights.Ref_Read),

				new VFormPluginEntry("", ArborescenceBase + ArborescenceMappages +
					LoadPack.Translate("Mappage &collection"), "", typeof(Referencier.TableRef.RefCollection), 
					CSTRights.Ref_Importation, CSTRights.Ref_Write, 
					CSTRights.Ref_Read),

				new VFormPluginEntry("", ArborescenceBase + ArborescenceMappages +
					LoadPack.Translate("Mappage maga&sin"), "", typeof(Referencier.TableRef.RefMagasin),
					CSTRights.Ref_Importation, CSTRights.Ref_Write,
					CSTRights.Ref_Read),

				new VFormPluginEntry("", ArborescenceBase + ArborescenceMappages +
					LoadPack.Translate("Mappage ma&rque"), "", typeof(Referencier.TableRef.RefMarque),
					CSTRights.Ref_Importation, CSTRights.Ref_Write,
					CSTRights.Ref_Read),

				new VFormPluginEntry("", ArborescenceBase + ArborescenceMappages +
					LoadPack.Translate("Mappage sous-&famille"), "", typeof(Referencier.TableRef.RefRFS),
					CSTRights.Ref_Importation, CSTRights.Ref_Write,
					CSTRights.Ref_Read),

				new VFormPluginEntry("", ArborescenceBase + ArborescenceMappages +
					LoadPack.Translate("Mappage sai&son"), "", typeof(Referencier.TableRef.RefSaison),
					CSTRights.Ref_Importation, CSTRights.Ref_Write,
					CSTRights.Ref_Read),

				new VFormPluginEntry("", ArborescenceBase + LoadPack.Translate("&Paramétrage des référenciers et importation"),
					"Referencier", typeof(Referencier.Parametrages.ListeReferencier), 
					CSTRights.Ref_Importation, CSTRights.Ref_Write, CSTRights.Ref_Read),

				new VFormPluginEntry("", ArborescenceBase + LoadPack.Translate("&Importation de référenciers et importation"),
					"Referencier", typeof(Referencier.Importateur.InterfaceImportation), CSTRights.Ref_Importation),

				new VFormPluginEntry("", ArborescenceBase + LoadPack.Translate("&Analyseur EDI"),
					"Referencier", typeof(Referencier.EDI.ParametrageEDI), CSTRights.Ref_Importation)
			};
			// These handlers are bound by array position, so indexes 0 to 3 must stay the
			// Categorie1 to Categorie4 entries. Reordering the array would attach a title to the
			// wrong window.
			PluginEnter[0].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleCat1);
			PluginEnter[1].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleCat2);
			PluginEnter[2].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleCat3);
			PluginEnter[3].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleCat4);
			return PluginEnter;
		}

		/// <summary>
		/// Reads Categorie1 again each time it is called, so a renamed category shows up on reload.
		/// The format string must match the one used for entry 0 in GetEntries.
		/// </summary>
		private void ReloadTitleCat1(PluginEntry Source, out string Title)
		{
			Title = LoadPack.StringFormat("&Mappage {0}", CurrentUser.Params.Comportement.Categorie1);
		}
		/// <summary>
		/// Same rebuild for entry 1, keeping its "M&amp;appage" accelerator position.
		/// </summary>
		private void ReloadTitleCat2(PluginEntry Source, out string Title)
		{
			Title = LoadPack.StringFormat("M&appage {0}", CurrentUser.Params.Comportement.Categorie2);
		}
		/// <summary>
		/// Same rebuild for entry 2 with Categorie3.
		/// </summary>
		private void ReloadTitleCat3(PluginEntry Source, out string Title)
		{
			Title = LoadPack.StringFormat("Ma&ppage {0}", CurrentUser.Params.Comportement.Categorie3);
		}
		/// <summary>
		/// Same rebuild for entry 3 with Categorie4.
		/// </summary>
		private void ReloadTitleCat4(PluginEntry Source, out string Title)
		{
			Title = LoadPack.StringFormat("Mappa&ge {0}", CurrentUser.Params.Comportement.Categorie4);
		}
	} // class

} // namespace
