/*
 * Registers the sales plugin's settings, copies their saved values into the analysis window, the
 * sales behaviour and the till options, and lists the sales menu entries. SetParamsList declares
 * each setting under a string key, and ApplyParams reads the same keys back, so a key renamed in
 * one method must be renamed in the other. ApplyParams writes to shared static objects and calls
 * AnalyseCA.Config only after all three analysis values are set. The two day-based analysis
 * entries open their window on today's takings for the session's store, across all tills.
 */
using PlugIns;
using ObnoTor;
using LoadResources;

namespace Ventes
{
	public class PluginParametrage : Plugin
	{
		public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
		{
			base.SetParamsList(Params);

            Params.AddCategory(new TemplateObjet.ParamsControl.ParamCategory("OptionsVente", "OptionsCA", 0, LoadPack.Translate("Analyse C.A."), ""));
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsCA", "ParamsCATjsVisible", LoadPack.Translate("Toujours visible"), TemplateObjet.ParamsControl.ParamType.Bool, true, TemplateObjet.ParamsControl.ParamLocation.User, LoadPack.Translate("La fenêtre est toujours visible")));
            // The refresh default of 2000 ms goes unchanged into AnalyseCA.Delay. The transparency
            // default of 80 is a percentage and lands in P100Visible.
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsCA", "ParamsCATime", LoadPack.Translate("Rafraichir tous les "), TemplateObjet.ParamsControl.ParamType.Integer, 2000, TemplateObjet.ParamsControl.ParamLocation.User, LoadPack.Translate("Temps entre de analyse (en ms)")));
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsCA", "ParamsCATransparance", LoadPack.Translate("Transparence"), TemplateObjet.ParamsControl.ParamType.Integer, 80, TemplateObjet.ParamsControl.ParamLocation.User, LoadPack.Translate("Transparence de la fenêtre (en pourcentage)")));
            // Remises des règlements (bons cadeaux) déduites à partir d'une date (TLigVte.TOptionMaj, tickets) ; 056 lit ces noms
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsVente", "ParamsRbRemise", LoadPack.Translate("Chèques cadeaux comptés en remise"), TemplateObjet.ParamsControl.ParamType.Bool, false, TemplateObjet.ParamsControl.ParamLocation.DataBase));
            // This date and the flag above are stored in the database rather than per user.
            // ApplyParams copies them into Comportement.
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsVente", "ParamsRbRemiseDate", LoadPack.Translate("A partir du"), TemplateObjet.ParamsControl.ParamType.ptDate, new System.DateTime(2000, 1, 1), TemplateObjet.ParamsControl.ParamLocation.DataBase));
            // Mise à jour du stock des ventes (TLigVte.TOptionMaj : caisse, colis et commandes de 056, ventes importées de 046, inventaires de 053)
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsVente", "ParamsMajVenteAuto", LoadPack.Translate("Mise à jour automatique du stock"), TemplateObjet.ParamsControl.ParamType.Bool, true, TemplateObjet.ParamsControl.ParamLocation.DataBase,
                LoadPack.Translate("Chaque vente met aussitôt à jour le stock de ses articles")));
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsVente", "ParamsMajNegatif", LoadPack.Translate("Stock négatif autorisé"), TemplateObjet.ParamsControl.ParamType.Bool, true, TemplateObjet.ParamsControl.ParamLocation.DataBase));
            // Claviers tactiles de la caisse (ParamVente : TactileBas, TactileDroite), choisis dans la table clavierstactile
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsVente", "ParamsTactileBas", LoadPack.Translate("Clavier tactile en bas"), TemplateObjet.ParamsControl.ParamType.Bool, false, TemplateObjet.ParamsControl.ParamLocation.User));
            // Keyboard settings are stored per user and default to an empty string. ApplyParams
            // compares them as strings with the values already held, so an empty value counts as a
            // choice of its own.
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsVente", "ParamsNoTactileBas", LoadPack.Translate("Clavier du bas"), TemplateObjet.ParamsControl.ParamType.ptTactile, "", TemplateObjet.ParamsControl.ParamLocation.User));
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsVente", "ParamsTactileDroite", LoadPack.Translate("Clavier tactile à droite"), TemplateObjet.ParamsControl.ParamType.Bool, false, TemplateObjet.ParamsControl.ParamLocation.User));
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsVente", "ParamsNoTactileDroite", LoadPack.Translate("Clavier de droite"), TemplateObjet.ParamsControl.ParamType.ptTactile, "", TemplateObjet.ParamsControl.ParamLocation.User));
		}
		
		public override void ApplyParams(TemplateObjet.ParamsControl.IParamsValues ParamsValues)
		{
			base.ApplyParams(ParamsValues);

            // Delay, TjsVisible and P100Visible are all assigned before Config runs at the end, so
            // the analysis window is reconfigured with the three new values together.
            Statistiques.AnalyseCA.Delay = ParamsValues.GetInt32("ParamsCATime");
            Statistiques.AnalyseCA.TjsVisible = ParamsValues.GetBool("ParamsCATjsVisible");
            Statistiques.AnalyseCA.P100Visible = ParamsValues.GetInt32("ParamsCATransparance");
            ParamsValues.Comportement.RbRemise = ParamsValues.GetBool("ParamsRbRemise");
            ParamsValues.Comportement.DateDActivation = ParamsValues.GetDateTime("ParamsRbRemiseDate");
            // Les options de la caisse qui ont un réglage ; un changement de clavier est signalé à la caisse ouverte
            quaveZa.ParamVente Option = quaveZa.ParamVente.OptionVente;
            Option.MajAuto = ParamsValues.GetBool("ParamsMajVenteAuto");
            Option.Negatif = ParamsValues.GetBool("ParamsMajNegatif");
            // This test must run before the four assignments below. Once they overwrite the
            // options, every comparison is equal and a keyboard change would never be signalled.
            // For example, changing only ParamsNoTactileDroite from "" to a keyboard makes this
            // true.
            bool Claviers = Option.TactileBas != ParamsValues.GetBool("ParamsTactileBas") || Option.No_TactileBas != ParamsValues.GetString("ParamsNoTactileBas")
                || Option.TactileDroite != ParamsValues.GetBool("ParamsTactileDroite") || Option.No_TactileDroite != ParamsValues.GetString("ParamsNoTactileDroite");
            Option.TactileBas = ParamsValues.GetBool("ParamsTactileBas");
            Option.No_TactileBas = ParamsValues.GetString("ParamsNoTactileBas");
            Option.TactileDroite = ParamsValues.GetBool("ParamsTactileDroite");
            Option.No_TactileDroite = ParamsValues.GetString("ParamsNoTactileDroite");
            // Fired only when at least one of the four keyboard values differs, so saving
            // unchanged settings leaves the open till alone.
            if (Claviers) quaveZa.ParamVente.OnChangementDeClavier();
            Statistiques.AnalyseCA.Config();
		}

		protected override string GetName()
		{
			return "Ventes";
		}

		protected override PluginEntry[] GetEntries()
		{
            // The trailing '|' joins this translated prefix to each entry name, so every entry
            // shares the same leading segment.
            string V = LoadPack.Translate("&Ventes") + "|";

            // Selling and the sales list each pass two rights, while the analyses pass only
            // Ventes_CA. The turnover analysis uses a plain entry, so it does not receive the day
            // parameters that EntreeAnalyse supplies.
            return new PluginEntry[]
			{
				new VFormPluginEntry("", V + LoadPack.Translate("&Vendre"), "ventes", typeof(AutoVente), IOLicence.CSTRights.Ventes_Write, IOLicence.CSTRights.Params_WriteReservation),
				new VFormPluginEntry("", V + LoadPack.Translate("&Liste des ventes"), "listeventes", typeof(ListeVentes), IOLicence.CSTRights.Ventes_Write, IOLicence.CSTRights.Params_WriteReservation),
                new VFormPluginEntry("", V + LoadPack.Translate("&Analyse du C.A."), "", typeof(Statistiques.AnalyseCA), IOLicence.CSTRights.Ventes_CA),
                new EntreeAnalyse(V + LoadPack.Translate("C.A. par &rayon/famille/sous-famille/vendeur/marque"), typeof(Statistiques.AnalyseRFS)),
                new EntreeAnalyse(V + LoadPack.Translate("C.A. par &tranches horaires et indices de passages"), typeof(Statistiques.AnalyseCaTrancheHoraire)),
			};
		}

        /// <summary>
        /// Entrée d'une analyse des ventes parcourue par son BlockDePassage : la fenêtre s'ouvre sur la journée du
        /// magasin de la session, toutes caisses (ses boutons Précédent et Suivant passent d'une journée à l'autre).
        /// </summary>
        private class EntreeAnalyse : VFormPluginEntry
        {
            /// <summary>
            /// Every analysis entry gets empty first and third arguments and the Ventes_CA right,
            /// so only its name and window type vary.
            /// </summary>
            public EntreeAnalyse(string EntryName, System.Type Fenetre) : base("", EntryName, "", Fenetre, IOLicence.CSTRights.Ventes_CA) { }

            public override object CreatePluginObject()
            {
                // Start and end are both today, so the period is a single day. The store number is
                // converted to a string because ListMagasin holds strings.
                DalvaFen.ParameCaisse Journee = new DalvaFen.ParameCaisse { DateDeb = System.DateTime.Today, DateFin = System.DateTime.Today, AllCaisse = true,
                    ListMagasin = new System.Collections.Generic.List<string> { System.Convert.ToString(LienSGBDM.SGBDM.Replicateur.CurrentService.NoMagasin) } };
                // The window type in CallEntry needs a public constructor that accepts a
                // ParameCaisse; otherwise Activator.CreateInstance throws MissingMethodException.
                return System.Activator.CreateInstance(CallEntry, Journee);
            }
        }
	}
}
