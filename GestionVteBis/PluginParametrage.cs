/*
 * Registers the GestionVteBis plugin with the host by giving its name, its menu entries, a
 * geolocation parameter and its priority. GetEntries builds translated menu paths whose levels are
 * joined by '|'. Each entry binds a form or scheduled-task type to the rights needed to open it.
 * SetParamsList adds a Géolocalisation category under OptionsGenerales, holding the geocoder
 * address as a company-level string.
 */
using PlugIns;
using IOLicence;
using LoadResources;
using ObnoTor;
using GestionVteBis.Cartepaiement;
using LectureCodeBarres;
using GestionVteBis.Reservation;
using GestionVteBis.GeoVentes;
using System.Windows.Forms;

namespace GestionVteBis
{
	/// <summary>Plugin GestionVteBis</summary>
	public class PluginParametrage : Plugin
	{
		protected override string GetName()
		{
			return "GestionVteBis";
		}
		protected override PluginEntry[] GetEntries()
		{
            // Each prefix carries its own trailing '|' so prefixes concatenate straight into a
            // path, e.g. "&Ventes|" + "&Cartes pre-payées|" + the entry label.
            string _Ventes = LoadPack.Translate("&Ventes") + "|";
            string _Analyses = LoadPack.Translate("&Analyses") + "|";
            string _cartePrepaClient = LoadPack.Translate("&Cartes pre-payées") + "|";

            // Where two rights are passed, the read right comes before the write right. The
            // geolocation analysis entry takes only CaGeneral, and the city creation entry and the
            // city localisation cron task take only Params_WriteCP.
            return new PluginEntry[] {new VFormPluginEntry("", _Ventes + _cartePrepaClient+ LoadPack.Translate("Paramètrage des &cartes pre-payées"), "", typeof(TCartePaiement),IOLicence.CSTRights.Params_ReadCartePaie, CSTRights.Params_WriteCartePaie),
                                      new VFormPluginEntry("", _Ventes + _cartePrepaClient + LoadPack.Translate("&Liste des cartes pre-payées"), "", typeof(ListCarteInterne),IOLicence.CSTRights.Params_ReadCartePaie, CSTRights.Params_WriteCartePaie),
                                      new PluginLectureCode(typeof(PluginCodeCarteInterne)),
                                      new VFormPluginEntry("", _Ventes + LoadPack.Translate("&Réservations/Devis/Commandes Clients"), "", typeof(ListeReservation),IOLicence.CSTRights.Params_ReadReservation, CSTRights.Params_WriteReservation),
                                      new VFormPluginEntry("", _Analyses + LoadPack.Translate("Géolocalisation des &ventes"), "", typeof(GeoVentes.GeoVentes),IOLicence.CSTRights.CaGeneral),
                                      new VFormPluginEntry("", LoadPack.Translate("&Base de travail") + "|" + LoadPack.Translate("&Zones") + "|" + LoadPack.Translate("Création des &villes"), "", typeof(GeoVentes.CreationVilles.CreationVilles), CSTRights.Params_WriteCP),
                                      new PluginCronTache(LoadPack.Translate("Localisation des villes"), typeof(norteRo.TacheCronCoordonnees), "", LoadPack.Translate("Administration"), CSTRights.Params_WriteCP)
                                      };
		}

        /// <summary>
        /// L'adresse du géocodeur que demandent la création et la localisation des villes (norteRo.GeoLocalisation)
        /// </summary>
        public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
        {
            base.SetParamsList(Params);
            // The category is added first, so the parameter's category key OptionsGeolocalisation
            // names an existing category.
            Params.AddCategory(new TemplateObjet.ParamsControl.ParamCategory("OptionsGenerales", "OptionsGeolocalisation", LoadPack.Translate("Géolocalisation"), ""));
            // The key is the constant GeoLocalisation.Reglage, so this entry and any code using
            // that constant share one name.
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsGeolocalisation", norteRo.GeoLocalisation.GeoLocalisation.Reglage, LoadPack.Translate("Adresse du géocodeur"), TemplateObjet.ParamsControl.ParamType.String, "http://maps.google.com",
                TemplateObjet.ParamsControl.ParamLocation.COMPANY, LoadPack.Translate("Adresse du service qui donne les coordonnées des villes")));
        }

        protected override int GetPriority()
        {
            return 5000;
        }

    }
}
