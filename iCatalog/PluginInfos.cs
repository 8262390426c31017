/*
 * Declares the iCatalog plugin to its host: its name, a priority value, the licence option it
 * needs, the menu entries and form add-on tabs it contributes, and two user settings.
 * SetParamsList registers those settings under categories, and ApplyParams later reads back the
 * default-website one by the same key and copies it into the current user's behaviour settings.
 */
namespace iCatalog
{
	using IOLicence;
	using ObnoTor;
	using PlugIns;
	using Templates;
	using LoadResources;
	using TemplateObjet.ParamsControl;


	#region PluginInfos
	/// <summary>
	/// Each override returns a fixed answer, so the plugin's contribution depends only on this
	/// class and on the translations LoadPack returns.
	/// </summary>
	public class PluginInfos : Plugin
	{
		#region PluginInfos.GetName()
		protected override string GetName()
		{
			return "iCatalog";
		}
		#endregion


		#region PluginInfos.GetPriority()
		protected override int GetPriority()
		{
			// Fixed value returned to the base class; it does not vary with licence or user.
			return 7001;
		}
		#endregion


		#region PluginInfos.GetLicenceNeed()
		protected override IOLicenceOptions[] GetLicenceNeed()
		{
			// One licence option only: every entry below is offered under OptionSiteInternet
			// alone.
			return new IOLicenceOptions[] { IOLicenceOptions.OptionSiteInternet };
		}
		#endregion


		#region PluginInfos.GetEntries()
		protected override PluginEntry[] GetEntries()
		{
			// Menu paths are pipe-separated levels, so each prefix ends in "|"; for example
			// "&Ventes|" plus "Gestion des commandes internet" gives a two-level path.
			string TranslatedSalle = LoadPack.Translate("&Ventes") + "|";
            string TranslatedInternetBT = LoadPack.Translate("&Base de travail") + "|" + LoadPack.Translate("&Sites Internet") + "|";

            // The array length must match the highest index used plus one (26 + 1 = 27); adding an
            // entry without growing it throws IndexOutOfRangeException, and a skipped index would
            // leave a null slot.
            PluginEntry[] Plugins = new PluginEntry[27];

			// The separator uses the same path prefix and right as the first sales entry.
			Plugins[0] = new PluginMenuSeparator(TranslatedSalle, CSTRights.SIListeCommandesClient);
            Plugins[1] = new VFormPluginEntry("", TranslatedSalle + LoadPack.Translate("Gestion des commandes internet"), "", typeof(iCatalog.UserInterface.ListeCdeInternet), CSTRights.SIListeCommandesClient);
            Plugins[2] = new VFormPluginEntry("", TranslatedSalle + LoadPack.Translate("Gestion des commentaires internet"), "", typeof(iCatalog.UserInterface.ListeUserRating), CSTRights.SICatalogue_write);
			Plugins[3] = new VFormPluginEntry("", TranslatedSalle + LoadPack.Translate("Gestion des c&olis internet"), "", typeof(iCatalog.UserInterface.SendColis), CSTRights.SIListeColisClient);            
			// This separator sits on the "&Base de travail" level only, not under "&Sites
			// Internet", so it is built from that single translated segment.
			Plugins[4] = new PluginMenuSeparator(LoadPack.Translate("&Base de travail") + "|", CSTRights.SITemplate_write);
			Plugins[5] = new VFormPluginEntry("", TranslatedInternetBT + LoadPack.Translate("Gestion des &canevas"), "", typeof(iCatalog.WindowsAdded.TemplatesList), CSTRights.SITemplate_write);
            Plugins[6] = new VFormPluginEntry("", TranslatedInternetBT + LoadPack.Translate("Gestion des sites &Internet"), "", typeof(iCatalog.ManageWebsites.WebsitesList), CSTRights.SITemplate_write);
			Plugins[7] = new VFormPluginEntry("", TranslatedInternetBT + LoadPack.Translate("Gestion des &transporteurs"), "", typeof(iCatalog.ManageWebsites.TransporteursList), CSTRights.SITemplate_write);
			Plugins[8] = new VFormPluginEntry("", TranslatedInternetBT + LoadPack.Translate("Publication en masse des &produits"), "", typeof(iCatalog.ManageWebsites.PublishCritmod), CSTRights.SICatalogue_write);            
			// Each add-on tab names a target form by string, the container control it goes into,
			// and the user control type to insert; a typo in either string is not caught at
			// compile time.
			Plugins[9] = new PluginWindowsAddonTab("BaseSetup.ParamCategorie1Modif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Categorie1), CSTRights.SICatalogue_write);
			Plugins[10] = new PluginWindowsAddonTab("BaseSetup.ParamCategorie2Modif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Categorie2), CSTRights.SICatalogue_write);
			Plugins[11] = new PluginWindowsAddonTab("BaseSetup.ParamCategorie3Modif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Categorie3), CSTRights.SICatalogue_write);
			Plugins[12] = new PluginWindowsAddonTab("BaseSetup.ParamCategorie4Modif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Categorie4), CSTRights.SICatalogue_write);
			Plugins[13] = new PluginWindowsAddonTab("BaseSetup.ParamNiveau1Modif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Niveau1), CSTRights.SICatalogue_write);
			Plugins[14] = new PluginWindowsAddonTab("BaseSetup.ParamNiveau2Modif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Niveau2), CSTRights.SICatalogue_write);
			Plugins[15] = new PluginWindowsAddonTab("BaseSetup.ParamNiveau3Modif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Niveau3), CSTRights.SICatalogue_write);
			Plugins[16] = new PluginWindowsAddonTab("BaseSetup.ParamNiveau4Modif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Niveau4), CSTRights.SICatalogue_write);
			Plugins[17] = new PluginWindowsAddonTab("BaseSetup.ParamMagasinsModif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Magasin), CSTRights.SICatalogue_write);
			Plugins[18] = new PluginWindowsAddonTab("BaseSetup.ParamMarquesModif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Marque), CSTRights.SICatalogue_write);
			Plugins[19] = new PluginWindowsAddonTab("BaseSetup.ParamRFSRayonModif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Rayon), CSTRights.SICatalogue_write);
			Plugins[20] = new PluginWindowsAddonTab("BaseSetup.ParamRFSFamilleModif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Famille), CSTRights.SICatalogue_write);
			Plugins[21] = new PluginWindowsAddonTab("BaseSetup.ParamRFSRFSModif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.SousFamille), CSTRights.SICatalogue_write);
			Plugins[22] = new PluginWindowsAddonTab("BaseSetup.ParamThemesModif", "vContainer", "-", "", typeof(iCatalog.PluginsBaseSetup.Theme), CSTRights.SICatalogue_write);
			// Entries 23 and 24 target the same form but different containers, so both tabs land
			// on FicheStock.ParamModeleModif.
			Plugins[23] = new PluginWindowsAddonTab("FicheStock.ParamModeleModif", "vContainerModele", "-", "", typeof(iCatalog.PluginsBaseSetup.Modele), CSTRights.SICatalogue_write);
			Plugins[24] = new PluginWindowsAddonTab("FicheStock.ParamModeleModif", "vContainerInfoComp", "-", "", typeof(iCatalog.PluginsBaseSetup.Critmod), CSTRights.SICatalogue_write);
			// Here the target name comes from typeof(...).ToString(), the full type name, so it
			// follows the type if renamed; this overload takes one string fewer and only needs the
			// read right.
			Plugins[25] = new PluginWindowsAddonTab(typeof(FicheStock.FSMere).ToString(), "conteneurTabForm1", "-", typeof(iCatalog.VisioSiteInternetCritere), CSTRights.SICatalogue_read);                                    
			Plugins[26] = new PluginSelectModele(LoadPack.Translate("Publication en masse des produits"), typeof(iCatalog.PublishCritmodDirect), CSTRights.SICatalogue_write);

			return Plugins;
		}
		#endregion


		#region PluginInfos.SetParamsList
		/// <summary>
		/// The base registration runs first, then this plugin adds its own categories and
		/// parameters.
		/// </summary>
		public override void SetParamsList(ParamsSet Params)
		{
			// Call base class implementation.
			base.SetParamsList(Params);

			// Options de saisie par défaut
			Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionsGeneralesSaisies", 1, LoadPack.Translate("Options de saisie par défaut"), ""));
			// Default value is an empty string and the setting is stored in the database; its key
			// must match the one read in ApplyParams.
			Params.AddParam	(new Param	("OptionsGeneralesSaisies",
										 "ParamsWebsiteDefaut",
										 LoadPack.Translate("Site Internet par défaut"),
										 ParamType.String,
										 "",
										 ParamLocation.DataBase,
										 LoadPack.Translate("Site Internet par défaut")
										 ));

			// Options des sites Internet
			Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionsSitesInternet", 0, LoadPack.Translate("Options des sites Internet"), ""));
			// Boolean setting defaulting to true, placed in a category with order value 0, ahead
			// of the category above, which uses 1.
			Params.AddParam	(new Param	("OptionsSitesInternet",
										 "ParamsShowIPSIndicator",
										 LoadPack.Translate("Indicateur de progression d'envoi"),
										 ParamType.Bool,
										 true,
										 ParamLocation.DataBase,
										 LoadPack.Translate("Cochez pour afficher un indicateur de progression de l'envoi sur les sites internet")
										));
		}
		#endregion


		#region PluginInfos.ApplyParams()
		/// <summary>
		/// Copies the stored default-website string into
		/// Parametre.CurrentUser.Params.Comportement.NoWebsiteDefaut after the base class has
		/// applied its own values.
		/// </summary>
		public override void ApplyParams(IParamsValues ParamsValues)
		{
			// Call base class implementation.
			base.ApplyParams(ParamsValues);

			// Options de saisie par défaut
			Parametre.CurrentUser.Params.Comportement.NoWebsiteDefaut = ParamsValues.GetString("ParamsWebsiteDefaut");			
		}
		#endregion
	}
	#endregion
}
