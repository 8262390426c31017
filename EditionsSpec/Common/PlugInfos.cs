/*
 * Describes an editions plugin to its host framework: a fixed name, five scheduled tasks and a set
 * of configuration parameters. GetName and GetEntries return constant data. SetParamsList first
 * lets the Plugin base register its own entries, then adds categories and parameters for invoice
 * layout, stock voucher content, loyalty card printing and a default order voucher report. Each
 * parameter names its parent category, its type, its default value and where its value is kept:
 * database, XML or ini file. ApplyParams only passes the chosen values on to the base class, and
 * the class keeps no state of its own.
 */
using System;
using PlugIns;
using IOLicence;
using System.Drawing;
using ManagedReports.Elements;
using web_ui.Connectors;
using CustomReports;
using CustomReports.Description;
using LoadResources;
using web_ui.Common;
using DalvaFen.Formats;
using TemplateObjet.ParamsControl;

namespace EditionsSpec.Common
{
    /// <summary>
    /// Plugin subclass made only of overrides and with no fields, so every call rebuilds its result
    /// from constants and translated labels.
    /// </summary>
    public class PlugInfos : Plugin
    {
        /// <summary>
        /// Returns the plugin identifier; the same literal is also the root namespace of the task
        /// types listed in GetEntries.
        /// </summary>
        protected override string GetName()
        {
			// Kept as an untranslated literal, whereas every label below goes through
			// LoadPack.Translate.
			return "EditionsSpec";
        }

        /// <summary>
        /// Builds a new array on each call, so labels are translated at call time and callers never
        /// share entry instances.
        /// </summary>
        protected override PluginEntry[] GetEntries()
		{
			// Five scheduled tasks. Each gets a translated label, the task class as a Type, the
			// configuration control as a fully qualified type name string and a translated group.
			// Because that name is a plain string, a typo in it still compiles. Four tasks sit
			// under Editions and the photo export sits under Import - Export. Only the client
			// balance and photo export tasks pass a CSTRights value; the other three pass none.
			return new PluginEntry[]
                {
                    new PluginCronTache(
                        LoadPack.Translate("Brouillard/Feuille de journée"),
                        typeof(EditionsSpec.Cron.EditBrouillard),
                        "CronDesigner.CronTabConfControls.ArgsBrouillardConf",
                        LoadPack.Translate("Editions")),
					new PluginCronTache(
                        LoadPack.Translate("Générer des bons de mouvements de stock"),
                        typeof(EditionsSpec.Cron.EditBon),
                        "CronDesigner.CronTabConfControls.ArgsBonsConf",
                        LoadPack.Translate("Editions")),
                    new PluginCronTache(
                        LoadPack.Translate("Générer des factures de transferts cumulés"),
                        typeof(EditionsSpec.Cron.EditFactureTraCumulee),
                        "CronDesigner.CronTabConfControls.ArgsFactureTraConf",
                        LoadPack.Translate("Editions")),
                    new PluginCronTache(
                        LoadPack.Translate("Générer la balance clients"),
                        typeof(EditionsSpec.Cron.EditBalanceClients),
                        "CronDesigner.CronTabConfControls.ArgsBalanceClientsConf",
                        LoadPack.Translate("Editions"),
                        CSTRights.Client_Balance),
					new PluginCronTache(
                        LoadPack.Translate("Exportation des photos des modeles"),
                        typeof(EditionsSpec.Cron.ExportPhotosModele),
                        "CronDesigner.CronTabConfControls.ArgsExportPhotosModeleConf",
                        LoadPack.Translate("Import - Export"),
                        CSTRights.Photo_Read),
                };
        }

        /// <summary>
        /// Registers categories and then parameters. Each parameter's first argument names a
        /// category, either one created here or a parent such as Client or OptionsGenerales that
        /// this method references without creating.
        /// </summary>
        public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
        {
		    // Called first so that the base class's registrations come before this plugin's
		    // additions in Params.
		    base.SetParamsList(Params);

			// Factures hangs under Client; its own parameters are added further down, after the
			// Facturateur sub-category and its fields.
			Params.AddCategory(new ParamCategory("Client", "Factures", LoadPack.Translate("Edition des factures"), ""));
			// Facturateur nests inside Factures. Like the loyalty card category, it passes an
			// extra integer 1 that the other categories leave out.
			Params.AddCategory(new ParamCategory("Factures", "Facturateur", 1, LoadPack.Translate("Emetteur par défaut des factures"), ""));
			// Defaults to true, which per its label issues invoices under the company's identity
			// rather than the shop's.
			Params.AddParam(new Param("Facturateur", "FacturesC_Emetteur", LoadPack.Translate("Emettre les factures via la société plutôt que par le magasin"), ParamType.Bool, true, ParamLocation.DataBase, LoadPack.Translate("Spécifie que le programme doit émettre les factures avec le nom de la société et non celui du magasin")));
			// Third-party issuer identity: name, two address lines, postal code, city, country,
			// phone, fax, email, website and registration number. All eleven are strings
			// defaulting to empty, are stored in the database and share the FacturesC_EmetteurC_
			// key prefix.
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_RS", LoadPack.Translate("Emission perso., raison sociale"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec la raison sociale si vous souhaitez émettre vos factures par un organisme tiers")));
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_ADR1", LoadPack.Translate("Emission perso., adresse 1"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec l'adresse dans le cas de facturation par un organisme tiers")));
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_ADR2", LoadPack.Translate("Emission perso., adresse 2"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec l'adresse dans le cas de facturation par un organisme tiers")));
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_CP", LoadPack.Translate("Emission perso., code postal"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec le code postal dans le cas de facturation par un organisme tiers")));
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_VILLE", LoadPack.Translate("Emission perso., ville"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec la ville dans le cas de facturation par un organisme tiers")));
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_PAYS", LoadPack.Translate("Emission perso., pays"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec le pays dans le cas de facturation par un organisme tiers")));
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_TEL", LoadPack.Translate("Emission perso., téléphone"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec le numéro de téléphone dans le cas de facturation par un organisme tiers")));
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_FAX", LoadPack.Translate("Emission perso., fax"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec le numéro de fax dans le cas de facturation par un organisme tiers")));
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_EMAIL", LoadPack.Translate("Emission perso., Email"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec l'email de contact dans le cas de facturation par un organisme tiers")));
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_SITE", LoadPack.Translate("Emission perso., Site internet"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec le site internet dans le cas de facturation par un organisme tiers")));
			Params.AddParam(new Param("Facturateur", "FacturesC_EmetteurC_RCS", LoadPack.Translate("Emission perso., RCS/Siret"), ParamType.String, "", ParamLocation.DataBase, LoadPack.Translate("Renseignez ce champ avec le numéro de siret ou rcs dans le cas de facturation par un organisme tiers")));
			
			// Invoice display switches. Unknown title, recipient language and tax-inclusive output
			// default to on; the second currency equivalence and the shelving column default to
			// off.
			Params.AddParam(new Param("Factures", "FacturesC_Mixte", LoadPack.Translate("Titre inconnu mixte"), ParamType.Bool, true, ParamLocation.DataBase, LoadPack.Translate("Utilise M./Mme dans le cas où le titre du destinataire est inconnu")));
			Params.AddParam(new Param("Factures", "FacturesC_Trad", LoadPack.Translate("Facture dans la langue du destinataire"), ParamType.Bool, true, ParamLocation.DataBase, LoadPack.Translate("Le programme traduira la facture dans la langue de son destinataire, si l'information est disponible")));
            Params.AddParam(new Param("Factures", "FacturesC_EqSM", LoadPack.Translate("Faire figurer l'équivalence 2nde monnaie"), ParamType.Bool, false, ParamLocation.DataBase, LoadPack.Translate("Si le magasin dispose d'une seconde monnaie, sortir une équivalence dans cette monnaie")));
            // When on, invoices for individuals are issued tax-inclusive with the VAT shown, per
            // the parameter's help text.
            Params.AddParam(new Param("Factures", "FacturesC_ttc", LoadPack.Translate("Sortir une facture TTC"), ParamType.Bool, true, ParamLocation.DataBase, LoadPack.Translate("Sortir les factures pour particulier en TTC, y faire figurer la TVA")));
			// The only enum-typed parameter in this method; its default is a TypeModele member
			// rather than a literal, so that enum defines the available designation formats.
			Params.AddParam(new Param("Factures", "FacturesC_Design", LoadPack.Translate("Designation des articles"), ParamType.Enum, TypeModele.ModeleLibModele, ParamLocation.DataBase, LoadPack.Translate("Format des désignations pour les références articles")));
            Params.AddParam(new Param("Factures", "FacturesC_RFS", LoadPack.Translate("Présenter la RFS sur les factures clients"), ParamType.Bool, false, ParamLocation.DataBase, LoadPack.Translate("Ajoute une colonne de rayonnage sur les factures")));

			// Voucher settings sit under OptionsGenerales, with one sub-category for general
			// content and one for transfer-specific content.
			Params.AddCategory(new ParamCategory("OptionsGenerales", "Bons", LoadPack.Translate("Edition des bons"), ""));
			Params.AddCategory(new ParamCategory("Bons", "BonsInfos", LoadPack.Translate("Informations présentées"), ""));
			Params.AddCategory(new ParamCategory("Bons", "BonsTInfos", LoadPack.Translate("Informations des bons de transfert"), ""));
			// Voucher content toggles stored in XML. Most default to true; theoretical sale total,
			// weighted average cost, delivery dates and category labels default to false.
			Params.AddParam(new Param("BonsInfos", "BI_PAUHT", LoadPack.Translate("Afficher le prix d'achat unitaire"), ParamType.Bool, true, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_PVUHT", LoadPack.Translate("Afficher le prix de vente unitaire"), ParamType.Bool, true, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_PAHT", LoadPack.Translate("Présenter le total d'achat"), ParamType.Bool, true, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_PVTTC", LoadPack.Translate("Présenter le total vente théorique"), ParamType.Bool, false, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_PAMP", LoadPack.Translate("Utiliser le prix d'achat moyen pondéré au lieu du prix d'achat"), ParamType.Bool, false, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_DateLiv", LoadPack.Translate("Afficher les dates de livraisons"), ParamType.Bool, false, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_Mult", LoadPack.Translate("Présenter le coefficient multiplicateur"), ParamType.Bool, true, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_LibMod", LoadPack.Translate("Inclure le libellé modèle dans la présentation"), ParamType.Bool, true, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_LibCrit", LoadPack.Translate("Inclure le libellé critère dans la présentation"), ParamType.Bool, true, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_LibCats", LoadPack.Translate("Inclure les libellés des catégories si existants"), ParamType.Bool, false, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_Marque", LoadPack.Translate("Inclure les informations fournisseur"), ParamType.Bool, true, ParamLocation.Xml, ""));
			Params.AddParam(new Param("BonsInfos", "BI_FullRFS", LoadPack.Translate("Utiliser le libellé complet des sous-familles"), ParamType.Bool, true, ParamLocation.Xml, ""));
			// Transfer voucher options. The first two are stored in XML, while the
			// purchase-price-on-proof flag is the only voucher option kept in the database. Here
			// the help text is passed as a raw string instead of through Translate.
			Params.AddParam(new Param("BonsTInfos", "BTI_PrixRec", LoadPack.Translate("Considérer le prix du récepteur au lieu de l'émetteur"), ParamType.Bool, false, ParamLocation.Xml, "Les prix présentés sont ceux du magasin qui réceptionne la marchandise quand cette case est cochée"));
			// Switches transfer vouchers from tax-inclusive to pre-tax sale prices; the default of
			// false keeps them tax-inclusive.
			Params.AddParam(new Param("BonsTInfos", "BTI_MPPV", LoadPack.Translate("Utiliser les PVHT au lieu de PVTTC"), ParamType.Bool, false, ParamLocation.Xml, LoadPack.Translate("Lorsque sélectionné, les bons de transfert afficheront leur prix de vente en hors-taxe au lieu de toutes taxes")));
			Params.AddParam(new Param("BonsTInfos", "BTI_PAsurPreuve", LoadPack.Translate("Faire figurer les PA sur les preuves de transfert"), ParamType.Bool, true, ParamLocation.DataBase, LoadPack.Translate("Lorsque sélectionné, les preuves de transfert afficheront les informations relatives aux prix d'achats des marchandises")));
			// These last three voucher options live in the ini file, unlike the XML and database
			// voucher settings above, even though they share the BonsInfos category.
			Params.AddParam(new Param("BonsInfos", "BI_COMMENTS", LoadPack.Translate("Zone de commentaire sur les bons"), ParamType.Bool, false, ParamLocation.IniFile, ""));
			// Integer line count defaulting to 10; per its label it sizes the comment area enabled
			// by the preceding flag.
			Params.AddParam(new Param("BonsInfos", "BI_COMMENTS_SIZE", LoadPack.Translate("Zone de commentaire : taille (en lignes)"), ParamType.Integer, 10, ParamLocation.IniFile, ""));
			// Integer defaulting to 8, applied per its label to the header information text.
			Params.AddParam(new Param("BonsInfos", "BI_ADRESSE_FONTSIZE", LoadPack.Translate("Taille des caractères pour les informations de l'entête"), ParamType.Integer, 8, ParamLocation.IniFile, ""));

			// Loyalty card printing; every parameter in this category is stored in the ini file.
			Params.AddCategory(new ParamCategory("Client", "Cartes PEEBLE", 1, LoadPack.Translate("Configuration des cartes de fidélité PEEBLE"), ""));
			// Card printer output is off by default, and the printer name stays empty until it is
			// configured.
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-use-printer", LoadPack.Translate("Sortir les cartes de fidélité sur imprimante Peeble"), ParamType.Bool, false, ParamLocation.IniFile, ""));
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-printer", LoadPack.Translate("Nom de l'imprimante sur laquelle sortir les cartes"), ParamType.String, "", ParamLocation.IniFile, ""));
			// Selects the unit for the position strings below: millimetres when true, thousandths
			// of an inch otherwise, per its label.
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-use-mm", LoadPack.Translate("Les mesures sont en mm. plutôt qu'en 1/1000 de pouces"), ParamType.Bool, false, ParamLocation.IniFile, ""));
			// Visibility flags for the four card fields (client name, validity date, warning text
			// and card code), each shown by default.
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-nom-show", LoadPack.Translate("Afficher nom client"), ParamType.Bool, true, ParamLocation.IniFile, LoadPack.Translate("Afficher le nom du client sur la carte")));
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-valid-show", LoadPack.Translate("Afficher date de validité"), ParamType.Bool, true, ParamLocation.IniFile, LoadPack.Translate("Afficher la date de validité sur la carte")));
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-avert-show", LoadPack.Translate("Afficher texte d'avertissement"), ParamType.Bool, true, ParamLocation.IniFile, LoadPack.Translate("Afficher le texte d'avertissement")));
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-codecarte-show", LoadPack.Translate("Afficher code carte"), ParamType.Bool, true, ParamLocation.IniFile, LoadPack.Translate("Afficher le code de la carte")));
			// Each font default is a new 12-point generic sans serif Font, so each call to this
			// method allocates four Font objects.
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-nom-font", LoadPack.Translate("Police pour le nom du client"), ParamType.Font, new Font(FontFamily.GenericSansSerif, 12.0f), ParamLocation.IniFile, ""));
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-valid-font", LoadPack.Translate("Police pour la date de validité"), ParamType.Font, new Font(FontFamily.GenericSansSerif, 12.0f), ParamLocation.IniFile, ""));
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-avert-font", LoadPack.Translate("Police pour l'avertissement"), ParamType.Font, new Font(FontFamily.GenericSansSerif, 12.0f), ParamLocation.IniFile, ""));
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-codecarte-font", LoadPack.Translate("Police pour le code carte"), ParamType.Font, new Font(FontFamily.GenericSansSerif, 12.0f), ParamLocation.IniFile, ""));
			// Positions are plain strings of four comma-separated numbers rather than a structured
			// type, so nothing here checks their format. The warning default has no space after
			// its second comma.
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-nom-pos", LoadPack.Translate("Position du nom du client"), ParamType.String, "21, 500, 3286, 271", ParamLocation.IniFile, ""));
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-valid-pos", LoadPack.Translate("Position de la date de validité"), ParamType.String, "104, 1583, 3104, 208", ParamLocation.IniFile, ""));
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-avert-pos", LoadPack.Translate("Position de l'avertissement"), ParamType.String, "21, 333,3286, 260", ParamLocation.IniFile, ""));
			Params.AddParam(new Param("Cartes PEEBLE", "cf-peeble-codecarte-pos", LoadPack.Translate("Position du code de la carte"), ParamType.String, "21, 896, 3286, 583", ParamLocation.IniFile, ""));

			// Default layout for the BON_CDE custom report, keyed on entcde.no_entcde. The first
			// group reads order headers joined to shop and supplier and has a header block and a
			// footer block. The added levelable group reads order detail lines joined to line,
			// criterion, model and article tables, and it breaks on two levels, sub-family then
			// size label, each with a block of two fields. Both queries filter with the same
			// ##FILTRE0## token, so a single selection restricts both headers and lines.
			Params.AddParam(CustomReport.CreateDefaultForReport("BON_CDE",
				new CustomReportDesc("entcde.no_entcde",
					new CustomReportGroupDesc(null,
						new ConnectorDesc.From("1", "entcde LEFT JOIN magasin ON (magasin.no_magasin = entcde.no_magasin) LEFT JOIN fournisseur ON (fournisseur.no_fournisseur = entcde.no_fournisseur)", "entcde.no_entcde IN (##FILTRE0##)"),
						new CustomReportBlock().SetBackColor(System.Drawing.Color.IndianRed).SetColor(System.Drawing.Color.Black).AddItem(
							new CRItem().SetPosition(0, 0).SetFontSizeModifier(4).SetDimension(-1, 10).SetFont("times new roman").SetText("Toto").SetAlign(CRTextAlign.BottomRight)
						).AddItem(
							new CRItem().SetPosition(0, 30).SetDimension(-1, 10).SetText("pas de magasin ?").SetField(new ConnectorDesc.Field("{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}", "", "{13f24ae4-f89f-4190-ad40-dc7a1efc9c11}")).SetAlign(CRTextAlign.MiddleLeft)
						),
						new CustomReportBlock().SetBackColor(System.Drawing.Color.LightBlue).SetColor(System.Drawing.Color.Black).AddItem(
							new CRItem().SetPosition(0, 0).SetDimension(-1, 10).SetText("pied de page").SetAlign(CRTextAlign.MiddleLeft)
						)
					)
				).AddGroup(
					new CustomReportLevelableGroupDesc(
						new ConnectorDesc.From(null, "detcde LEFT JOIN ligcde ON (ligcde.no_ligcde = detcde.no_ligcde) LEFT JOIN critmod ON (critmod.no_critmod = ligcde.no_critmod) LEFT JOIN modele ON (modele.no_modele = critmod.no_modele) LEFT JOIN article ON (article.no_article = detcde.no_article)", "ligcde.no_entcde IN (##FILTRE0##)"),
						null,
						null
					).AddLevel(
						new CustomReportLevelDesc("sous_famille.no_sous_famille"
						   , new CustomReportBlock().SetBackColor(System.Drawing.Color.YellowGreen).AddItem(
								new CRItem().SetPosition(0, 0).SetDimension(-1, 10).SetText("RFS !").SetField(new ConnectorDesc.Field("{c89dca8f-b44e-46be-ac46-c83b59352965}", "", "{6a587953-0832-40a8-bf1f-cd2d1f952d24}")).SetAlign(CRTextAlign.MiddleLeft)
							).AddItem(
								new CRItem().SetPosition(0, 0).SetDimension(-1, 10).SetText("Stock !").SetField(new ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}")).SetAlign(CRTextAlign.MiddleLeft)
							)
						   , null
						)
					).AddLevel(
						new CustomReportLevelDesc("libtaille.no_libtaille"
						   , new CustomReportBlock().SetBackColor(System.Drawing.Color.YellowGreen).AddItem(
								new CRItem().SetPosition(0, 0).SetDimension(-1, 10).SetText("Stock !").SetField(new ConnectorDesc.Field("{dcecab28-3815-4fa6-a0a7-80f4707cdf34}")).SetAlign(CRTextAlign.MiddleLeft)
							).AddItem(
								new CRItem().SetPosition(0, 0).SetDimension(-1, 10).SetText("Stock !").SetField(new ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}")).SetAlign(CRTextAlign.MiddleLeft)
							)
						   , null
						)
					)
				)
			)
			);
		}

		/// <summary>
		/// Passes the option values to the base class unchanged; none of the parameters registered
		/// above are read here.
		/// </summary>
		public override void ApplyParams(TemplateObjet.ParamsControl.IParamsValues Options)
		{
			base.ApplyParams(Options);
		}



	}

}
