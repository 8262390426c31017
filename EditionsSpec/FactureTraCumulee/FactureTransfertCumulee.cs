/*
 * Builds a cumulative transfer invoice report on the VReport engine from a set of invoice options.
 * OnBuild resets the report flags and calls ConstructQuery, which fills the level and column
 * descriptor lists and, in step with them, the text of one SQL SELECT. OnBuild then runs that
 * query through a SQLDirectReader, whose DatasTraitment handler pushes each row into the DataSet.
 * Each private _Constr_ helper adds one descriptor and one SELECT expression, so the order of
 * their calls sets both the grouping hierarchy and the column sequence. Label handlers such as
 * CodeEntCodeLigne_GetLibelle reformat raw values when the report asks for a label.
 */
using System;
using System.Text;
using System.Globalization;

using LoadResources;

using RepGestionBase.Utilitaire.TacheCron;

using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;
using VReport.ReportDatas;

using TemplateObjet;
using TemplateObjet.ParamsControl;

using RepGestionSQL;

using Filters;

namespace EditionsSpec.FactureTraCumulee
{
	/// <summary>
	/// Classe de représentation des factures de transferts cumulés
	/// </summary>
	public class FactureTransfertCumulee : VReport.VReport
	{
		/// <summary>
		/// Options de la facture à construire
		/// </summary>
		public readonly FactureTransfertCumuleeOptions FactureOptions;
		/// <summary>
		/// Composant de filtres supplémentaires (Export, incohérences...)
		/// </summary>
		private readonly FilterComponent _FilterComponent = null;

		/// <summary>
		/// Création d'une nouvelle édition de factures de transferts cumulés, avec l'objet de paramètres utilisateur qui servira à la génération de l'édition
		/// </summary>
		/// <param name="UserParam">Instance du l'objet de paramétres utilisateur pour la génération de la facture</param>
		/// <param name="Options">Options supplémentaire pour la facture</param>
        /// <param name="FilterComponent">Objet de filtres du composant des rapports</param>
		public FactureTransfertCumulee(IParamsValues UserParam, FactureTransfertCumuleeOptions Options, FilterComponent FilterComponent)
			: base(UserParam)
		{
			// ConstructQuery reads these options without a null test, so a build needs a non-null
			// instance; only ReturnTitre falls back to a default title when it is null.
			this.FactureOptions = Options;
            // May be null; ConstructQuery then appends no extra filter clause after its own WHERE
            // conditions.
            this._FilterComponent = FilterComponent;
		}

		/// <summary>
		/// Méthode directe pour la création d'un formateur par défaut attachée à l'instance du rapport, même si déjà attachée à un formateur ou un controle
		/// </summary>
		/// <returns>Le formateur père de tous les formateurs</returns>
		public override VReportFormater CreateDefaultFormater()
		{
			// Each call returns a new formatter bound to this report instance.
			return new PFormatFactureTraCumulee(this);
		}

		/// <summary>
		/// Retourne une chaine de caractère représentant le rapport dont le titre
		/// </summary>
		/// <returns>Chaine de caractère représentant le rapport dont le titre</returns>
		public override string ToString()
		{
			// Uses the current culture, whereas OnBuild names the report with the render culture;
			// both go through the same title rules in ReturnTitre.
			return this.ReturnTitre(LoadPack.CurrentCulture);
		}

		/// <summary>
		/// Evènement déclanché durant la finalisation de la barre de progression du traitement, pour que l'on puisse y ajouter des étapes personnalisées par exemple
		/// </summary>
		/// <param name="TraitmentToUpdate">Traitement en cours de génération, cela ne doit pas être ce traitement qui est utilisé</param>
		public override void OnCreateTraitment(ProgressTraitment TraitmentToUpdate)
		{
			// The three steps are added in a fixed order, and OnBuild later calls ChangeToStep
			// with 0 and then 1.
			TraitmentToUpdate.Title = LoadPack.Translate("Edition des factures de transferts cumulés");
			TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement des données"), LoadPack.Translate("Téléchargement des informations et construction des factures..."), false)); // ChargementDonnees
			TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Informations de factures"), LoadPack.Translate("Les informations complémentaires tels que les frais, les adresses et les noms sont téléchargées depuis serveur"), false)); // Facture
			TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mise en forme des données"), LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées"), false)); // Assemblage
		}

		/// <summary>
		/// Every _Constr_ helper keeps the same contract: add one descriptor numbered with the
		/// current Ordre, post-increment Ordre through the ref, and append exactly one SELECT
		/// expression followed by ", ". The descriptors and the SELECT list grow one for one, and
		/// the trailing comma is harmless because ConstructQuery always appends more expressions
		/// after any helper.
		/// </summary>
		private void _Constr_Col_CodeLigne(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			// The {CODE_LIGNE} key is the one named in the sort descriptors that ConstructQuery
			// sets on the last level.
			this.ColumnsDesc.Add(new ColumnParameter(RenderCulture, Ordre++, "{CODE_LIGNE}", LoadPack.Translate(RenderCulture, "Lg. trsf."), LoadPack.Translate(RenderCulture, "Code de la ligne du bon de transfert"), "", ElementFieldType.CodeBon));
			sqlQuery.Append("l.code_ligne, ");
		}
		private void _Constr_Col_Date(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			// Selects the same expression as _Constr_Lvl_Date, so in the Date_Modele sort
			// e.date_ent appears twice in the SELECT list, once for the level and once for the
			// column.
			this.ColumnsDesc.Add(new ColumnParameter(RenderCulture, Ordre++, "", LoadPack.Translate(RenderCulture, "Date"), LoadPack.Translate(RenderCulture, "Date du bon de transfert"), "", ElementFieldType.Date));
			sqlQuery.Append("e.date_ent, ");
		}
		/// <summary>
		/// Shared label lookup for the model level and the model column, keyed on no_critmod. The
		/// label is the upper-cased model code joined by '-' to the four niveau labels joined with
		/// spaces; the LEFT JOINs keep a row even when a niveau is absent.
		/// </summary>
		private string _GetLibCodeModele()
		{
			return "SELECT no_critmod, '', " + "ADDSTR(UPPER(m.code_modele), '-', " + "ADDSTR(n1.libelle,' ', " + "ADDSTR(n2.libelle, ' ', " + "ADDSTR(n3.libelle, ' ', n4.libelle))))" + " FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " + "LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1) " + "LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2) " + "LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3) " + "LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4)";
		}
		private void _Constr_Lvl_Date(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			this.LevelsDesc.Add(new LevelParameter(RenderCulture, Ordre++, "", LoadPack.Translate(RenderCulture, "Date"), LoadPack.Translate(RenderCulture, "Date du bon de transfert"), "", ElementFieldType.Date));
			sqlQuery.Append("e.date_ent, ");
		}
		/// <summary>
		/// {MODELE} is the key used by the sort descriptors; its label comes from the shared
		/// _GetLibCodeModele lookup, while the query itself only selects the no_critmod number.
		/// </summary>
		private void _Constr_Col_Modele(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			ColumnParameter md = new ColumnParameter(RenderCulture, Ordre++, "{MODELE}", LoadPack.Translate(RenderCulture, "Modèle"), LoadPack.Translate(RenderCulture, "Désignation du modèle"), "");
			this.ColumnsDesc.Add(md);
			md.LibRequest = this._GetLibCodeModele();
			sqlQuery.Append("c.no_critmod, ");
		}
		/// <summary>
		/// Selects c.no_critmod again, so the model and label columns share one key and differ only
		/// in their lookups.
		/// </summary>
		private void _Constr_Col_Libelle(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			ColumnParameter cp = new ColumnParameter(RenderCulture, Ordre++, "", LoadPack.Translate(RenderCulture, "Libellé"), LoadPack.Translate(RenderCulture, "Libellé du modèle"), "");
			cp.LibRequest = "SELECT no_critmod, '', EMPILESTR(m.libelle, c.libelle) FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)";
			this.ColumnsDesc.Add(cp);
			sqlQuery.Append("c.no_critmod, ");
			// Ordre was already post-incremented, so Ordre - 1 is this column's own number: in the
			// Bons_transfert sort the columns run CodeLigne 0 to Libelle 5, Ordre becomes 6 and
			// AutoSizeableColumn is 5.
			this.AutoSizeableColumn = Ordre - 1;
		}
		/// <summary>
		/// The lookup returns '' as its second field, while the marque level's lookup returns the
		/// raw nom there.
		/// </summary>
		private void _Constr_Col_Marque(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			ColumnParameter cp = new ColumnParameter(RenderCulture, Ordre++, "", LoadPack.Translate(RenderCulture, "Marque"), LoadPack.Translate(RenderCulture, "Marque du modèle"), "");
			cp.LibRequest = "SELECT no_marque, '', UCFirst(nom) FROM marque";
			this.ColumnsDesc.Add(cp);
			sqlQuery.Append("m.no_marque, ");
		}
		/// <summary>
		/// Keyed on c.no_critmod like the model column, with the same label lookup.
		/// </summary>
		private void _Constr_Lvl_Modele(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			this.LevelsDesc.Add(new LevelParameter(RenderCulture, Ordre++, "", LoadPack.Translate(RenderCulture, "Modèle"), LoadPack.Translate(RenderCulture, "Modèle"), "", ElementFieldType.Reference, this._GetLibCodeModele()));
			sqlQuery.Append("c.no_critmod, ");
		}
		private void _Constr_Lvl_Marque(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			this.LevelsDesc.Add(new LevelParameter(RenderCulture, Ordre++, "", LoadPack.Translate(RenderCulture, "Marque"), LoadPack.Translate(RenderCulture, "Marque du modèle"), "", ElementFieldType.Reference, "SELECT no_marque, nom, UCFirst(nom) FROM marque"));
			sqlQuery.Append("m.no_marque, ");
		}
		/// <summary>
		/// Every sort case adds this level last, so the LevelsDesc.Count - 1 index used for
		/// SortDescription and ProvideTotal right after it refers to it. The level is keyed on
		/// l.no_ligtra; its lookup returns e.code_ent, and the GetLibelle handler then reformats
		/// the label.
		/// </summary>
		private void _Constr_Lvl_EntLig(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			LevelParameter lp = new LevelParameter(RenderCulture, Ordre++, "", LoadPack.Translate(RenderCulture, "Bon"), "", "", ElementFieldType.Reference
				, "SELECT l.no_ligtra, '', e.code_ent FROM ligtra AS l LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra)");
			lp.GetLibelle += this.CodeEntCodeLigne_GetLibelle;
			this.LevelsDesc.Add(lp);
			// Copies this level's title for the render culture into RefTitle.
			this.RefTitle[RenderCulture] = lp.Title[RenderCulture];
			sqlQuery.Append("l.no_ligtra, ");
		}
		/// <summary>
		/// The key selected is the model's sub-family number, not a rayon number; the lookup walks
		/// sous_famille to famille to rayon and returns code_rayon plus "CODE-Libellé".
		/// </summary>
		private void _Constr_Lvl_Rayon(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			this.LevelsDesc.Add(new LevelParameter(RenderCulture, Ordre++, "", LoadPack.Translate(RenderCulture, "Rayon"), LoadPack.Translate(RenderCulture, "Rayon"), "", ElementFieldType.Reference
				, "SELECT rfs.no_sous_famille, r.code_rayon, ADDSTR(UPPER(r.code_rayon), '-', UCFirst(r.libelle)) "
				+ "FROM sous_famille AS rfs "
				+ "LEFT JOIN famille AS f ON (f.no_famille = rfs.no_famille) "
				+ "LEFT JOIN rayon AS r ON (r.no_rayon = f.no_rayon)"));
			sqlQuery.Append("m.no_sous_famille, ");
		}
		/// <summary>
		/// Also keyed on m.no_sous_famille, with a "CODE-Libellé" label taken directly from
		/// sous_famille.
		/// </summary>
		private void _Constr_Lvl_RFS(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			this.LevelsDesc.Add(new LevelParameter(RenderCulture, Ordre++, "", LoadPack.Translate(RenderCulture, "RFS"), LoadPack.Translate(RenderCulture, "Code RFS"), "", ElementFieldType.Reference
				, "SELECT no_sous_famille, code_rfs, ADDSTR(UPPER(code_rfs), '-', UCFirst(libelle)) FROM sous_famille"));
			sqlQuery.Append("m.no_sous_famille, ");
		}
		/// <summary>
		/// Unlike the RFS level, the column label is only the upper-cased code.
		/// </summary>
		private void _Constr_Col_RFS(CultureInfo RenderCulture, StringBuilder sqlQuery, ref int Ordre)
		{
			ColumnParameter md = new ColumnParameter(RenderCulture, Ordre++, "", LoadPack.Translate(RenderCulture, "RFS"), LoadPack.Translate(RenderCulture, "Sous-famille du modèle"), "",
				ElementFieldType.Reference);
			md.LibRequest = "SELECT no_sous_famille, code_rfs, UPPER(code_rfs) FROM sous_famille";
			this.ColumnsDesc.Add(md);
			sqlQuery.Append("m.no_sous_famille, ");
		}

		/// <summary>
		/// Définition dynamique des colonnes de la requête SQL
		/// </summary>
		private void ConstructQuery(CultureInfo RenderCulture, StringBuilder sqlQuery)
		{
			// Clearing all three lists lets the same instance be built again without descriptors
			// from an earlier build piling up.
			this.ColumnsDesc.Clear();
			this.LevelsDesc.Clear();
			this.DetailsDesc.Clear();

			int i = 0; // Tout ce qui est rajouté au départ ne doit pas incrementer l'ordre pour que le critère de tri par défaut ne change pas

			// 1) Emetteur, destinataire et monnaie : doivent être passés en premiers car cela genère (souvent) une nouvelle page

			sqlQuery.Append("SELECT ");
			// ImportSql is the one label lookup shared by the sender and receiver levels.
			// OptionSociete decides both which keys are selected (société or magasin numbers) and
			// which table the lookup reads, so the two choices always agree.
			String ImportSql = "";
			if (this.FactureOptions.OptionSociete)
			{
				sqlQuery.Append("magd.no_societe, ");
				sqlQuery.Append("magc.no_societe, ");
				// The translated "SIRET : " prefix has its quotes doubled before being placed
				// inside a SQL string literal, so a translation containing an apostrophe stays a
				// single literal.
				ImportSql = "SELECT no_societe, nom, EMPILESTR(UCFIRST(e.ville), EMPILESTR(UPPER(e.nom), EMPILESTR(e.adresse1, EMPILESTR(e.adresse2, "
								+ "EMPILESTR(e.adresse3, EMPILESTR(ADDSTR(e.code_postal, ' ', UPPER(e.ville)), EMPILESTR(UCFirst(p.province), "
								+ "EMPILESTR(UPPER(p.pays),EMPILESTR(e.mail1, ADDSTR('" + (LoadPack.Translate(RenderCulture, "SIRET : ") + "").Replace("'", "''") + "', ' ',e.siret)))))))))) FROM societe AS e "
								+ "LEFT JOIN pays AS p ON (p.no_pays = e.no_pays)";
			}
			else
			{
				sqlQuery.Append("magd.no_magasin, ");
				sqlQuery.Append("magc.no_magasin, ");
				ImportSql = "SELECT no_magasin, code_magasin, EMPILESTR(UCFIRST(e.ville), EMPILESTR(UPPER(e.nom), EMPILESTR(e.adresse1, EMPILESTR(e.adresse2, "
								+ "EMPILESTR(e.adresse3, EMPILESTR(ADDSTR(e.code_postal,' ', UPPER(e.ville)), EMPILESTR(UCFIRST(p.province), "
								+ "EMPILESTR(UPPER(p.pays), e.mail1)))))))) FROM magasin AS e "
								+ "LEFT JOIN pays AS p ON (p.no_pays = e.no_pays)";
			}

			// Niveau magasin expéditeur (unique)
			this.LevelsDesc.Add(new LevelParameter(RenderCulture, i++, "{FACTURE_EXP}", "entitéExp", "", "", ElementFieldType.Reference));
			// The sender level takes order 0 and never shows a total.
			this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
			this.LevelsDesc[this.LevelsDesc.Count - 1].LibRequest = ImportSql;
			
			// Niveau magasin destinataire (unique)
			this.LevelsDesc.Add(new LevelParameter(RenderCulture, i++, "{FACTURE_DST}", "entitéDst", "", "", ElementFieldType.Reference));
			// The receiver level takes order 1 and uses the same lookup as the sender.
			this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
			this.LevelsDesc[this.LevelsDesc.Count - 1].LibRequest = ImportSql;

			// Niveaux monnaie (unique)
			this.LevelsDesc.Add(new LevelParameter(RenderCulture, i++, "{FACTURE_MON}", "monnaie", "", "", ElementFieldType.Reference, "SELECT no_monnaies, nom, UCFirst(nom) FROM monnaies"));
			// The currency level takes order 2 and starts a new page. Together with the two
			// previous levels, it is one of three header levels whose totals are suppressed.
			this.LevelsDesc[this.LevelsDesc.Count - 1].BreakPage = true;
			this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
			// Takes the currency from the sender store for sender purchase, cession and sender
			// sale prices, and from the receiver store otherwise. This split matches the
			// d.pad/d.pvd versus d.pac/d.pvc choice made in the later price switch.
			switch (this.FactureOptions.MethodPrix)
			{
				case FactureTraCumuleePrix.AchatHTMagExpediteur:
				case FactureTraCumuleePrix.CessionHT:
				case FactureTraCumuleePrix.VenteHTMagExpediteur:
					sqlQuery.Append("magd.no_monnaies, "); // Expéditeur
					break;
				case FactureTraCumuleePrix.AchatHTMagDestinataire:
				case FactureTraCumuleePrix.VenteHTMagDestinataire:
					sqlQuery.Append("magc.no_monnaies, "); // Destinataire
					break;
				default:
					// Any other price method stops the build here, before any line level or column
					// is added.
					throw new NotImplementedException(LoadPack.StringFormat("La méthode «{0}» pour le prix n'est pas gérée !", EnumDescription.ReturnDescription(this.FactureOptions.MethodPrix)));
			}

			// 2) niveaux de lignes (emplacements variants)
			ColumnParameter cp;
			// Each case adds its grouping levels from order 3 onward, then the EntLig level, then
			// resets i so that the columns are numbered from 0.
			switch (this.FactureOptions.Tri)
			{
				case FactureTraCumuleeTris.Bons_transfert:
					this._Constr_Lvl_EntLig(RenderCulture, sqlQuery, ref i);
					// For example, in this case the levels are 0 sender, 1 receiver, 2 currency
					// and 3 EntLig; the columns then run 0 CodeLigne to 5 Libelle, and the final
					// columns take 6 to 9.
					i = 0; // RAZ pour les colonnes.

					this._Constr_Col_CodeLigne(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Date(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Marque(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_RFS(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Modele(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Libelle(RenderCulture, sqlQuery, ref i);

					// Sets the sort on the EntLig level: {CODE_LIGNE} comes before {MODELE} only
					// in this case.
					this.LevelsDesc[this.LevelsDesc.Count - 1].SortDescription = new DataSetSorter(
						  new DataSetSorter.Descriptor("", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("{CODE_LIGNE}", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("{MODELE}", ReportSortOrder.Ascending)
						);
					break;

				case FactureTraCumuleeTris.Date_Modele:
					this._Constr_Lvl_Date(RenderCulture, sqlQuery, ref i);
                    // The date level never shows a total, whatever the option flags say.
                    this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_EntLig(RenderCulture, sqlQuery, ref i);
					i = 0; // RAZ pour les colonnes.

					this._Constr_Col_CodeLigne(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Date(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Marque(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_RFS(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Modele(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Libelle(RenderCulture, sqlQuery, ref i);

					// In this case, and in the brand and RFS cases, the sort starts with {MODELE}.
					this.LevelsDesc[this.LevelsDesc.Count - 1].SortDescription = new DataSetSorter(
						  new DataSetSorter.Descriptor("{MODELE}", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("{CODE_LIGNE}", ReportSortOrder.Ascending)
						);
					break;

				case FactureTraCumuleeTris.Modele:
					// The model level never shows a total.
					this._Constr_Lvl_Modele(RenderCulture, sqlQuery, ref i);
                    this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_EntLig(RenderCulture, sqlQuery, ref i);
					i = 0; // RAZ pour les colonnes.
					this._Constr_Col_CodeLigne(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Date(RenderCulture, sqlQuery, ref i);

					this._Constr_Col_Marque(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_RFS(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Modele(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Libelle(RenderCulture, sqlQuery, ref i);

					// This sort has no {MODELE} key, because the model is already a grouping
					// level.
					this.LevelsDesc[this.LevelsDesc.Count - 1].SortDescription = new DataSetSorter(
						  new DataSetSorter.Descriptor("", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("{CODE_LIGNE}", ReportSortOrder.Ascending)
						);
					break;

				case FactureTraCumuleeTris.Marque_Modele:
					this._Constr_Lvl_Marque(RenderCulture, sqlQuery, ref i);
					// Brand totals follow TotalMarque. In this case the brand column is always
					// added, whatever that flag says.
					if (!this.FactureOptions.TotalMarque)
						this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_EntLig(RenderCulture, sqlQuery, ref i);
					i = 0; // RAZ pour les colonnes.
					this._Constr_Col_CodeLigne(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Date(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Marque(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_RFS(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Modele(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Libelle(RenderCulture, sqlQuery, ref i);

					this.LevelsDesc[this.LevelsDesc.Count - 1].SortDescription = new DataSetSorter(
						  new DataSetSorter.Descriptor("{MODELE}", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("{CODE_LIGNE}", ReportSortOrder.Ascending)
						);
					break;

				case FactureTraCumuleeTris.RFS_Modele:
					// The rayon and RFS levels each follow their own total flag.
					this._Constr_Lvl_Rayon(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalRayon)
						this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_RFS(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalRFS)
						this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_EntLig(RenderCulture, sqlQuery, ref i);
					i = 0; // RAZ pour les colonnes.
					this._Constr_Col_CodeLigne(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Date(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Marque(RenderCulture, sqlQuery, ref i);
					// When TotalRFS is true the RFS column is dropped, so Modele takes 3 and
					// Libelle 4, and every later column number shifts down by one.
					if (!this.FactureOptions.TotalRFS)
						this._Constr_Col_RFS(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Modele(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Libelle(RenderCulture, sqlQuery, ref i);
					
					this.LevelsDesc[this.LevelsDesc.Count - 1].SortDescription = new DataSetSorter(
						  new DataSetSorter.Descriptor("{MODELE}", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("{CODE_LIGNE}", ReportSortOrder.Ascending)
						);
					break;
				case FactureTraCumuleeTris.Marque_RFS_Modele:
					this._Constr_Lvl_Marque(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalMarque)
						this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_Rayon(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalRayon)
						this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_RFS(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalRFS)
						this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_EntLig(RenderCulture, sqlQuery, ref i);
					i = 0; // RAZ pour les colonnes.
					this._Constr_Col_CodeLigne(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Date(RenderCulture, sqlQuery, ref i);
					// The brand column is kept only without brand totals. With TotalMarque and
					// TotalRFS both true, the columns are CodeLigne 0, Date 1, Modele 2, Libelle
					// 3, and the final columns start at 4.
					if (!this.FactureOptions.TotalMarque)
						this._Constr_Col_Marque(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalRFS)
						this._Constr_Col_RFS(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Modele(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Libelle(RenderCulture, sqlQuery, ref i);

					this.LevelsDesc[this.LevelsDesc.Count - 1].SortDescription = new DataSetSorter(
						  new DataSetSorter.Descriptor("{MODELE}", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("{CODE_LIGNE}", ReportSortOrder.Ascending)
						);
					break;
				// Same rules as the previous case, but the rayon and RFS levels come before the
				// brand level.
				case FactureTraCumuleeTris.RFS_Marque_Modele:
					this._Constr_Lvl_Rayon(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalRayon)
						this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_RFS(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalRFS)
						this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_Marque(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalMarque)
						this.LevelsDesc[this.LevelsDesc.Count - 1].ProvideTotal = false;
					this._Constr_Lvl_EntLig(RenderCulture, sqlQuery, ref i);
					i = 0; // RAZ pour les colonnes.
					this._Constr_Col_CodeLigne(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Date(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalMarque)
						this._Constr_Col_Marque(RenderCulture, sqlQuery, ref i);
					if (!this.FactureOptions.TotalRFS)
						this._Constr_Col_RFS(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Modele(RenderCulture, sqlQuery, ref i);
					this._Constr_Col_Libelle(RenderCulture, sqlQuery, ref i);
					
					this.LevelsDesc[this.LevelsDesc.Count - 1].SortDescription = new DataSetSorter(
						  new DataSetSorter.Descriptor("{MODELE}", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("", ReportSortOrder.Ascending)
						, new DataSetSorter.Descriptor("{CODE_LIGNE}", ReportSortOrder.Ascending)
						);
					break;
				default:
					// Any other sort value stops the build after the header levels have already
					// been added.
					throw new NotImplementedException(LoadPack.StringFormat("Tri «{0}» non implémenté !", EnumDescription.ReturnDescription(this.FactureOptions.Tri)));
			}

			// qte and prix hold SQL expression text that is reused in the SELECT list, in the
			// total product and, for qte, in the WHERE clause; prixüaffichage holds the column
			// title.
			string qte, prixüaffichage, prix;

			// 3) Colonnes de l'état «final»
			cp = new ColumnParameter(RenderCulture, i++, "{TAUX_TAXE}", LoadPack.Translate("Taxes"), "", "", ElementFieldType.Percentage, VReportAgregatMode.Invariant);
			// The hidden tax column always selects d.taxed1, whatever the price method, and is not
			// summed.
			cp.Visible = false;
			this.ColumnsDesc.Add(cp);
			sqlQuery.Append("d.taxed1, ");

			cp = new ColumnParameter(RenderCulture, i++, "{QTY}", LoadPack.Translate(RenderCulture, "Qté."), LoadPack.Translate(RenderCulture, "Quantité"), "", ElementFieldType.Quantity, VReportAgregatMode.Sum);
			this.ColumnsDesc.Add(cp);

			// The size detail is attached to the quantity column, and its lt.ordre expression is
			// appended before the quantity expression itself.
			if (this.FactureOptions.DetailTaille)
			{
				this.Options |= ReportOptions.DetailsAsSubColumn; // Sinon on n'aura jamais de Details.Tables comportant des données, seul un tableau vide sera généré !
				cp.DetailsElement = new DetailParameter();
				cp.DetailsElement.UID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
				cp.DetailsElement.Title[RenderCulture] = LoadPack.Translate(RenderCulture, "Taille");
				cp.DetailsElement.Type = ElementFieldType.Texte;
				sqlQuery.Append("lt.ordre, ");
			}
			// The quantity expression is chosen once here and drives three places: the quantity
			// column, the product in the total column, and the filter that drops zero rows.
			if (this.FactureOptions.DemandesTransfert)
				qte = "(d.qt_d - d.qt_a)";
			else
				qte = "d.qt_t";
			sqlQuery.Append(qte);
			sqlQuery.Append(" AS qte, ");

			// When this flag is set, the generic title replaces the method-specific ones below.
			if (this.FactureOptions.UtiliserLibellePrix)
			{ // Il faut choisir un prix plus vraisemblable
				prixüaffichage = LoadPack.Translate(RenderCulture, "Prix HT");
			}
			else
			{
				// Any other value falls back to the generic title here, although the earlier
				// currency switch already rejects every value outside these five.
				switch (this.FactureOptions.MethodPrix)
				{ // Le libellé du prix est à priori ce que l'on souhaite masquer pour ces factures!
					case FactureTraCumuleePrix.AchatHTMagDestinataire:
						prixüaffichage = LoadPack.Translate(RenderCulture, "PAC HT");
						break;
					case FactureTraCumuleePrix.AchatHTMagExpediteur:
						prixüaffichage = LoadPack.Translate(RenderCulture, "PAD HT");
						break;
					case FactureTraCumuleePrix.CessionHT:
						prixüaffichage = LoadPack.Translate(RenderCulture, "PC HT");
						break;
					case FactureTraCumuleePrix.VenteHTMagDestinataire:
						prixüaffichage = LoadPack.Translate(RenderCulture, "PVC HT");
						break;
					case FactureTraCumuleePrix.VenteHTMagExpediteur:
						prixüaffichage = LoadPack.Translate(RenderCulture, "PVD HT");
						break;
					default:
						prixüaffichage = LoadPack.Translate(RenderCulture, "Prix HT");
						break;
				}
			}
			// The unit price column is not summed, unlike the quantity and total columns.
			cp = new ColumnParameter(RenderCulture, i++, "", prixüaffichage, prixüaffichage, "", ElementFieldType.UnitPrice, VReportAgregatMode.Invariant);
			this.ColumnsDesc.Add(cp);
			// The method-to-price mapping uses d.pac or d.pvc for receiver prices and d.pad or
			// d.pvd for sender prices. The two sale prices go through SDIV with the matching tax
			// field.
			switch (this.FactureOptions.MethodPrix)
			{
				case FactureTraCumuleePrix.AchatHTMagDestinataire:
					prix = "d.pac";
					break;
				case FactureTraCumuleePrix.VenteHTMagDestinataire:
					prix = "SDIV(d.pvc, d.taxec1)";
					break;
				case FactureTraCumuleePrix.AchatHTMagExpediteur:
					prix = "d.pad";
					break;
				case FactureTraCumuleePrix.VenteHTMagExpediteur:
					prix = "SDIV(d.pvd, d.taxed1)";
					break;
				case FactureTraCumuleePrix.CessionHT:
					prix = "(d.pad * e.coef_pa)";
					// For example, with CessionHT and without DemandesTransfert, the total column
					// below becomes "(d.pad * e.coef_pa) * d.qt_t".
					break;
				default:
					throw new NotImplementedException(LoadPack.StringFormat("La méthode «{0}» pour le prix n'est pas gérée !", EnumDescription.ReturnDescription(this.FactureOptions.MethodPrix)));
			}
			sqlQuery.Append(prix);
			sqlQuery.Append(" AS prix, ");

			cp = new ColumnParameter(RenderCulture, i++, "{PVHT}", LoadPack.Translate(RenderCulture, "Total"), LoadPack.Translate(RenderCulture, "Total de la ligne")
				, "", ElementFieldType.Money
				, VReportAgregatMode.Sum);
			this.ColumnsDesc.Add(cp);

			// This is the last SELECT expression, so it has no trailing comma and FROM follows
			// directly.
			sqlQuery.Append(prix);
			sqlQuery.Append(" * ");
			sqlQuery.Append(qte);
			sqlQuery.Append(" ");

			// 4) Clauses utilisateurs
			sqlQuery.Append("FROM dettra AS d ");
			// dettra drives the result, and every join is a LEFT JOIN. magc is joined on
			// l.no_magasinc and magd on l.no_magasind, and these are the aliases used by the
			// header levels and the currency switch.
			sqlQuery.Append("LEFT JOIN ligtra AS l ON (d.no_ligtra = l.no_ligtra) ");
			sqlQuery.Append("LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra) ");
			sqlQuery.Append("LEFT JOIN critmod AS c ON (c.no_critmod = l.no_critmod) ");
			sqlQuery.Append("LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");
			sqlQuery.Append("LEFT JOIN article AS art ON (art.no_article = d.no_articled) ");
			sqlQuery.Append("LEFT JOIN magasin AS magc ON (magc.no_magasin = l.no_magasinc) ");
			sqlQuery.Append("LEFT JOIN magasin AS magd ON (magd.no_magasin = l.no_magasind) ");
			sqlQuery.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = art.no_libtaille) ");

			// 5) Conditions de filtre par défaut :
			sqlQuery.Append("WHERE " + qte + " <> 0 ");// on ne garde que les lignes ayant une quantité envoyée
			// Drops transfers whose two sides share the same société or magasin. This uses the
			// same key kind as the sender and receiver levels.
			if (this.FactureOptions.OptionSociete)
			{ // l'export est "inter-société"
				sqlQuery.Append("AND magd.no_societe <> magc.no_societe ");
			}
			else
			{ // l'export est "inter-magasins"
				sqlQuery.Append("AND magd.no_magasin <> magc.no_magasin ");
			}
			// A null or empty CodeBons array adds no code filter at all, not even the collection
			// test.
			if (this.FactureOptions.CodeBons != null && this.FactureOptions.CodeBons.Length > 0)
			{ // Il y a filtre sur une collection de codes bons
				string Filter = "";
				string Selector = "e.code_ent";
				// Each range adds " OR " plus its SQL; Substring(4) then removes the first " OR ".
				// For example, " OR A OR B" becomes "A OR B".
				foreach (CronArgsBon.PlageBon Plage in this.FactureOptions.CodeBons)
					Filter += " OR " + Plage.GetSQL(Selector);

				sqlQuery.Append("AND e.no_collection = '");
				// A null NoCollection becomes an empty string through the concatenation, and
				// quotes are doubled to stay inside the literal.
				sqlQuery.Append((this.FactureOptions.NoCollection + "").Replace("'", "''"));
				sqlQuery.Append("' AND (");
				sqlQuery.Append(Filter.Substring(4));
				sqlQuery.Append(") ");
			}

			// 5) Ajouts au filtre des filtres supplémentaires (observateurs externes) ![à positionner en dernier]
            if (this._FilterComponent != null)
            {
                // FilterQuery receives the query as built so far, WHERE clause included. XMLFilter
                // is assigned only after that call, and a non-empty SQLFilter is then appended
                // with AND, which works because a WHERE clause is always present.
                this._FilterComponent.FilterQuery(sqlQuery.ToString());
                this._FilterComponent.XMLFilter = this.FactureOptions.XMLFilters;
                if (this._FilterComponent.SQLFilter != "")
                {
                    sqlQuery.Append("AND ");
                    sqlQuery.Append(this._FilterComponent.SQLFilter);
                }
            }
		}
		private void CodeEntCodeLigne_GetLibelle(ElementParameter Source, Object Data, ref ElementParameter.ElementLib Libelle)
		{
			try
			{
				// Parses the incoming label text as a 64-bit number. The label becomes the low 14
				// bits, then "-", then the remaining high bits padded to six digits. For example,
				// 49157 gives 49157 & 0x3fff = 5 and 49157 >> 14 = 3, so the label is "5-000003";
				// the sort order uses the same text.
				Int64 EnttraColligNoLigtra = Convert.ToInt64(Libelle.Libelle);
				Libelle.Libelle = String.Format("{0}-{1:000000}", EnttraColligNoLigtra & 0x3fff, EnttraColligNoLigtra >> 14);
				Libelle.Order = Libelle.Libelle;
			}
			catch { }
		}
		private void Date_GetLibelle(ElementParameter Source, Object Data, ref ElementParameter.ElementLib Libelle)
		{
			// Formats the value as a short date in the element's render culture. The sort order
			// uses the DateTime itself, so dates sort by time and not by their text.
			DateTime dt = Convert.ToDateTime(Libelle.Libelle);
			Libelle.Libelle = dt.ToString("d", Source.RenderCulture);
			Libelle.Order = dt;
		}
		private String ReturnTitre(CultureInfo RenderCulture)
		{
			// A null options object gives "Facture". DemandesTransfert takes precedence over
			// Titre, and any Titre value not listed falls through to "Facture".
			if (this.FactureOptions == null)
				return LoadPack.Translate(RenderCulture, "Facture");
			else if (this.FactureOptions.DemandesTransfert)
				return LoadPack.Translate(RenderCulture, "Demandes de transferts");
			else switch (this.FactureOptions.Titre)
				{
					case FactureTraCumuleeTitres.Facture: return LoadPack.Translate(RenderCulture, "Facture");
					case FactureTraCumuleeTitres.Avoir: return LoadPack.Translate(RenderCulture, "Avoir");
					case FactureTraCumuleeTitres.Normal: return LoadPack.Translate(RenderCulture, "Relevé de facture");
				}
			return LoadPack.Translate(RenderCulture, "Facture");
		}
        /// <summary>
        /// Construction des données de l'état à partir du SQL Server demandé
        /// </summary>
        /// <param name="SQLLink">Connectivité à un SQL Server</param>
        /// <param name="BuildTraitment">Instance du traitement (pour contrôle de stats et autres)</param>
        /// <param name="RenderCulture">Culture voulue pour les libellés</param>
        /// <returns>Données de l'état</returns>
        protected override DataSet OnBuild(ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
        {
            #region OnBuild
            // The first of the three steps added in OnCreateTraitment.
            BuildTraitment.Stats.ChangeToStep(0, 3);
            base.SetName(this.ReturnTitre(RenderCulture));

            #region Définition et construction des données du rapport

            // Définition du rapport
            this.Options |= ReportOptions.NoGrid;
            // Each build adds these two flags and clears the next four before ConstructQuery runs.
            this.Options |= ReportOptions.RemoveDescendantIDColumnInQuery;
            this.Options &= ~ReportOptions.ShowColumnError;
            this.Options &= ~ReportOptions.AppendLevelsRepeatWithoutTitle;
            this.Options &= ~ReportOptions.AppendLevelsLibelle;
            // Clearing this flag here means ConstructQuery sets it again only when DetailTaille is
            // true. Without the clear, a setting from an earlier build on the same instance would
            // remain.
            this.Options &= ~ReportOptions.DetailsAsSubColumn;
            this.Description[RenderCulture] = "";

            StringBuilder sqlQuery = new StringBuilder();
            // Runs before the DataSet is created, so the descriptor lists are complete when the
            // report instance is handed to it.
            this.ConstructQuery(RenderCulture, sqlQuery);

            //Définition des données de sortie
            DataSet Datas = new DataSet(BuildTraitment, SQLLink, this, RenderCulture);

            #region 1) Instanciations (ajoutées à la collection des traitements)

            // Données de base
            BuildTraitment.Stats.CurrentNbMade++;
            // ContextData carries the DataSet to the DatasTraitment handler, which reads it back
            // by casting.
            SQLDirectReader DataReader = new SQLDirectReader(SQLLink, sqlQuery.ToString());
            DataReader.ContextData = Datas;
            DataReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.DataReader_DatasTraitment);

            #endregion
            #region 2) Execution des traitements (bloquant)

            // Données de base
            DataReader.Execute(BuildTraitment);
            // Execute blocks until every row has gone through the handler; progress then moves on
            // with ChangeToStep(1, 2).
            BuildTraitment.Stats.ChangeToStep(1, 2);
            BuildTraitment.Stats.CurrentNbMade++;

            #endregion
            
            #endregion

            // Returns the DataSet that the handler filled.
            return Datas;
            #endregion
        }
        #region Traitements parallèles des collections et autres

        /// <summary>
        /// Evènement de données transmises par le lecteur SqlDataReader des données de bases (factures)
        /// </summary>
        private void DataReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Recovers the DataSet that OnBuild stored in ContextData.
            DataSet Datas = (DataSet)Reader.ContextData;
            // One buffer sized to NbDataWaited is reused for every row of this result; GetValues
            // overwrites it each time and copies at most as many fields as it holds.
            Object[] DataArray = new Object[Datas.NbDataWaited];
            while (SqlDataResult.DataReader.Read()) {
                // Checked once per row, so a cancellation takes effect between rows.
                Reader.CancelCheck();
                SqlDataResult.DataReader.GetValues(DataArray);
                Datas.AddData(DataArray);
            }
        }
        #endregion
	}
}
