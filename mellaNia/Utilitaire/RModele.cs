/*
 * RModele builds, for one import line, the SQL condition that identifies an existing model and a
 * matching composite key returned through Code_Modele. Its constructor looks up the tables and
 * code/label fields it needs from the extractor's schema once. RetourWhere then reads the
 * extractor's _InfoImportation settings field by field. Active code fields are sized against their
 * field descriptions and turned into internal numbers through the extractor's _CalculNo, with each
 * lookup's query template, cache and message. Finally, the criteria whose control option is False
 * become conditions on the alias m, the level aliases n1 to n4 and the size alias lt.
 */
using System;
using System.Text;


using mellaNia.Common;

using LoadResources;
using logger;

using DalvaFen;
using DalvaFen.Constantes;

using TemplateObjet;

namespace mellaNia.Utilitaire
{
	internal class RModele
	{
		#region Variables
			
			/// <summary>
			/// The shared extractor provides the schema, the import settings, the lookup caches and
			/// the helper methods this class relies on.
			/// </summary>
			private Extracteur _Extracteur = null;
			/// <summary>
			/// Table descriptions, resolved once in the constructor so each RetourWhere call reuses
			/// them.
			/// </summary>
			private InfoTable infomodele = null;
			private InfoTable inforfs = null;
			private InfoTable infomarque = null;
		
			private InfoTable infocategorie1 = null;
			private InfoTable infocategorie2 = null;
			private InfoTable infocategorie3 = null;
			private InfoTable infocategorie4 = null;
		
			private InfoTable infolniveau1 = null;
			private InfoTable infolniveau2 = null;
			private InfoTable infolniveau3 = null;
			private InfoTable infolniveau4 = null;
			private InfoTable infolgrtaille = null;

			/// <summary>
			/// Field descriptions, passed with the raw values to ALaBonneTaille; infocoderfs also
			/// gives the length limit of the combined RFS code.
			/// </summary>
			private DescriptionChamp infocodemodele = null;
			private DescriptionChamp infocoderfs = null;
			private DescriptionChamp infocodemarque = null;
		
			private DescriptionChamp infocodecat1 = null;
			private DescriptionChamp infocodecat2 = null;
			private DescriptionChamp infocodecat3 = null;
			private DescriptionChamp infocodecat4 = null;
		
			private DescriptionChamp infon1 = null;
			private DescriptionChamp infon2 = null;
			private DescriptionChamp infon3 = null;
			private DescriptionChamp infon4 = null;
			private DescriptionChamp infotaille = null;
		
			/// <summary>
			/// Brand number used whenever the Marque import field is inactive.
			/// </summary>
			private string _No_Marque = "";
		#endregion
		#region Constructeur
			public RModele (Extracteur Extracteur, string No_Marque)
			{
				this._Extracteur = Extracteur;
				this._No_Marque = No_Marque;

				// Every named table and field must exist in the schema, because each returned
				// table's Champs is used directly below.
				this.infomodele = _Extracteur._IExtracteur.InfoTables.ReturnObject("modele");
				this.inforfs = _Extracteur._IExtracteur.InfoTables.ReturnObject("ref_sous_famille");
				this.infomarque = _Extracteur._IExtracteur.InfoTables.ReturnObject("ref_marque");
		
				this.infocategorie1 = _Extracteur._IExtracteur.InfoTables.ReturnObject("ref_categorie1");
				this.infocategorie2 = _Extracteur._IExtracteur.InfoTables.ReturnObject("ref_categorie2");
				this.infocategorie3 = _Extracteur._IExtracteur.InfoTables.ReturnObject("ref_categorie3");
				this.infocategorie4 = _Extracteur._IExtracteur.InfoTables.ReturnObject("ref_categorie4");
		
				this.infolniveau1 = _Extracteur._IExtracteur.InfoTables.ReturnObject("niveau1");
				this.infolniveau2 = _Extracteur._IExtracteur.InfoTables.ReturnObject("niveau2");
				this.infolniveau3 = _Extracteur._IExtracteur.InfoTables.ReturnObject("niveau3");
				this.infolniveau4 = _Extracteur._IExtracteur.InfoTables.ReturnObject("niveau4");
				this.infolgrtaille = _Extracteur._IExtracteur.InfoTables.ReturnObject("libtaille");

				this.infocodemodele = this.infomodele.Champs.ReturnObject("code_modele");
				this.infocoderfs = this.inforfs.Champs.ReturnObject("code_sous_famille");
				this.infocodemarque = this.infomarque.Champs.ReturnObject("code_marque");
		
				this.infocodecat1 = this.infocategorie1.Champs.ReturnObject("code_categorie1");
				this.infocodecat2 = this.infocategorie2.Champs.ReturnObject("code_categorie2");
				this.infocodecat3 = this.infocategorie3.Champs.ReturnObject("code_categorie3");
				this.infocodecat4 = this.infocategorie4.Champs.ReturnObject("code_categorie4");
		
				this.infon1 = this.infolniveau1.Champs.ReturnObject("libelle");
				this.infon2 = this.infolniveau2.Champs.ReturnObject("libelle");
				this.infon3 = this.infolniveau3.Champs.ReturnObject("libelle");
				this.infon4 = this.infolniveau4.Champs.ReturnObject("libelle");
				this.infotaille = this.infolgrtaille.Champs.ReturnObject("libelle");
			}
		#endregion
		#region Fonctions

			/// <summary>
			/// Returns the WHERE text and sets Code_Modele. Erreur collects values through "-"
			/// separators and is also passed by reference into every _CalculNo lookup.
			/// </summary>
			public string RetourWhere (ProgressTraitment Source, int Cpt, string Ligne, ref string Code_Modele)
			{
				string Erreur = "";
				string RFSactuel = "";
				string RFS="", marqueactuel="", marque="";
				string cat1actuel="", cat2actuel="", cat3actuel="", cat4actuel="";
				string cat1="", cat2="", cat3= "" , cat4="";
				string taillea;
				string codmactuel, n1="", n2="", n3="", n4="";
				string champschaines;
				int NBChamps=0;
				StringBuilder Where = new StringBuilder();
				InfoChamp ChampCodemodele = _Extracteur._InfoImportation[ChampDImportation.Code_modele];
				// The model code is mandatory: if it is inactive, UEG_Exception 16777319 is raised
				// with the translated "Modèles" label.
				if (ChampCodemodele.Actif)
				{
					codmactuel = _Extracteur.ALaBonneTaille(ChampCodemodele.Champ, this.infocodemodele);
				}
				else throw new UEG_Exception( 16777319, new object[] {LoadPack.Translate("Modèles")});

				// RFS
				if (_Extracteur._InfoImportation[OptionImportion.RFSRensaren].TBool == TBool.True)
				{
					// With this option on, only Groupe3 is used, looked up by code_rfs in
					// sous_famille; that template has a single {0} placeholder.
					InfoChamp ChampGroupe3 = _Extracteur._InfoImportation[ChampDImportation.Groupe3];
					if (ChampGroupe3.Actif)
					{
						RFS = _Extracteur._CalculNo(Source, ChampGroupe3.Champ, _Extracteur._ErrSous_Famille, "SELECT no_sous_famille FROM sous_famille WHERE code_rfs = '{0}' AND quarantaine = 0", ref _Extracteur._OpenSous_Famille, ref RFSactuel, "ref_sous_famille", "code_sous_famille", LoadPack.Translate("Le code RFS fournisseur ({0}) n'est pas défini"), ref Erreur);
					}
					else throw new UEG_Exception( 16777319, new object[] {LoadPack.Translate("Sous-Famille")});
				}
				else
				{
					InfoChamp ChampGroupe0 = _Extracteur._InfoImportation[ChampDImportation.Groupe0];
					InfoChamp ChampGroupe1 = _Extracteur._InfoImportation[ChampDImportation.Groupe1];
					InfoChamp ChampGroupe2 = _Extracteur._InfoImportation[ChampDImportation.Groupe2];
					InfoChamp ChampGroupe3 = _Extracteur._InfoImportation[ChampDImportation.Groupe3];
					champschaines="";
					NBChamps=0;
					// Active group fields are joined in order 0 to 3, so "AB", "12" and "X" give
					// "AB12X" with NBChamps 3.
					if (ChampGroupe0.Actif) {champschaines += ChampGroupe0.Champ; NBChamps++;}
					if (ChampGroupe1.Actif) {champschaines += ChampGroupe1.Champ; NBChamps++;}
					if (ChampGroupe2.Actif) {champschaines += ChampGroupe2.Champ; NBChamps++;}
					if (ChampGroupe3.Actif) {champschaines += ChampGroupe3.Champ; NBChamps++;}
					// A combined code longer than the code_sous_famille field size raises
					// UEG_Exception 16777331 before any lookup.
					if (champschaines.Length>this.infocoderfs.Taille) throw new UEG_Exception(16777331, new object[0]);
					
					// If no group field is active, RFS stays "". If fields are active but all
					// their values are empty, an exception is raised instead.
					if (champschaines!="")
					{
						RFS = _Extracteur._CalculNo(Source, champschaines, _Extracteur._ErrSous_Famille, "SELECT no_sous_famille FROM ref_sous_famille WHERE code_sous_famille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenSous_Famille, ref RFSactuel, "ref_sous_famille", "code_sous_famille", LoadPack.Translate("Le code RFS fournisseur ({0}) n'est pas défini"), ref Erreur);
					}
					else if (NBChamps!=0)
						throw new UEG_Exception(16777319, new object[] {LoadPack.Translate("Sous-Famille")});
				}

				InfoChamp ChampMarque = _Extracteur._InfoImportation[ChampDImportation.Marque];
				if (ChampMarque.Actif)
				{
					marque = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(ChampMarque.Champ, this.infocodemarque), _Extracteur._ErrMarque, "SELECT no_marque FROM ref_marque WHERE code_marque = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenMarque, ref marqueactuel, "ref_marque", "code_marque", LoadPack.Translate("Le code marque ({0}) n'est pas défini"), ref Erreur);
				}
				else
				{
					// Without an imported brand, the constructor's brand number is used and added
					// to Erreur.
					marque = this._No_Marque;
					Erreur += "-" + marque;
				}

				// Inactive categories leave their number as "", which is what _AModifier is given
				// below.
				InfoChamp ChampCat1 = _Extracteur._InfoImportation[ChampDImportation.Categorie1];
				if (ChampCat1.Actif)
				{
					cat1 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(ChampCat1.Champ, this.infocodecat1), _Extracteur._ErrCategorie1, "SELECT no_categorie1 FROM ref_categorie1 WHERE code_categorie1 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenCategorie1, ref cat1actuel, "ref_categorie1", "code_categorie1", LoadPack.Translate("Le code categorie1 ({0}) n'est pas défini"), ref Erreur);
				}
				InfoChamp ChampCat2 = _Extracteur._InfoImportation[ChampDImportation.Categorie2];
				if (ChampCat2.Actif)
				{
					cat2 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(ChampCat2.Champ, this.infocodecat2), _Extracteur._ErrCategorie2, "SELECT no_categorie2 FROM ref_categorie2 WHERE code_categorie2 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenCategorie2, ref cat2actuel, "ref_categorie2", "code_categorie2", LoadPack.Translate("Le code categorie2 ({0}) n'est pas défini"), ref Erreur);
				}
				InfoChamp ChampCat3 = _Extracteur._InfoImportation[ChampDImportation.Categorie3];
				if (ChampCat3.Actif)
				{
					cat3 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(ChampCat3.Champ, this.infocodecat3), _Extracteur._ErrCategorie3, "SELECT no_categorie3 FROM ref_categorie3 WHERE code_categorie3 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenCategorie3, ref cat3actuel, "ref_categorie3", "code_categorie3", LoadPack.Translate("Le code categorie3 ({0}) n'est pas défini"), ref Erreur);
				}
				InfoChamp ChampCat4 = _Extracteur._InfoImportation[ChampDImportation.Categorie4];
				if (ChampCat4.Actif)
				{
					cat4 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(ChampCat4.Champ, this.infocodecat4), _Extracteur._ErrCategorie4, "SELECT no_categorie4 FROM ref_categorie4 WHERE code_categorie4 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenCategorie4, ref cat4actuel, "ref_categorie4", "code_categorie4", LoadPack.Translate("Le code categorie4 ({0}) n'est pas défini"), ref Erreur);
				}
				
				InfoChamp IChampNiveau1 = _Extracteur._InfoImportation[ChampDImportation.Niveau1];
				if (IChampNiveau1.Actif)
				{
					// Level labels are only sized, not looked up, and each active one is added to
					// Erreur.
					n1 = _Extracteur.ALaBonneTaille(IChampNiveau1.Champ, this.infon1);
					Erreur += "-" + n1;
				}

				InfoChamp IChampNiveau2 = _Extracteur._InfoImportation[ChampDImportation.Niveau2];
				if (IChampNiveau2.Actif)
				{
					n2 = _Extracteur.ALaBonneTaille(IChampNiveau2.Champ, this.infon2);
					Erreur += "-" + n2;
				}

				InfoChamp IChampNiveau3 = _Extracteur._InfoImportation[ChampDImportation.Niveau3];
				if (IChampNiveau3.Actif)
				{
					n3 = _Extracteur.ALaBonneTaille(IChampNiveau3.Champ, this.infon3);
					Erreur += "-" + n3;
				}

				InfoChamp IChampNiveau4 = _Extracteur._InfoImportation[ChampDImportation.Niveau4];
				if (IChampNiveau4.Actif)
				{
					n4 = _Extracteur.ALaBonneTaille(IChampNiveau4.Champ, this.infon4);
					Erreur += "-" + n4;
				}
				
				InfoChamp IChampTaille = _Extracteur._InfoImportation[ChampDImportation.Taille];
				if (IChampTaille.Actif)
				{
					// Without an imported size, the translated "tu" label is used, so a size value
					// always exists and is always added to Erreur.
					taillea = _Extracteur.ALaBonneTaille(IChampTaille.Champ, this.infotaille);
				}
				else taillea = _Extracteur.ALaBonneTaille(LoadPack.Translate("tu"), this.infotaille);
				Erreur += "-" + taillea;
				
				// The model code and brand are always part of the condition, and both pass through
				// Echappe.
				Where.AppendFormat("m.code_modele = '{0}' AND m.no_marque = '{1}'", Echappe(codmactuel), Echappe(marque));
				// The key starts as code-brand with quotes escaped, so code "AB'1" and brand "42"
				// give "AB\'1-42".
				Code_Modele = codmactuel.Replace("'","\\'") + '-' + marque;

				// A category is added to both the WHERE text and the key only when _AModifier
				// accepts its number and its control option is False. For example, "M1", brand
				// "7", cat1 "3" and size "XL" give the key "M1-7-3-XL".
				if ((_Extracteur._AModifier(cat1))&&(_Extracteur._InfoImportation[OptionImportion.CrontroleCat1].TBool==TBool.False))
				{
					Where.AppendFormat(" AND m.no_categorie1 = '{0}'", cat1);
					Code_Modele += '-' + cat1;
				}
				if ((_Extracteur._AModifier(cat2))&&(_Extracteur._InfoImportation[OptionImportion.CrontroleCat2].TBool==TBool.False))
				{
					Where.AppendFormat(" AND m.no_categorie2 = '{0}'", cat2);
					Code_Modele += '-' + cat2;
				}
				if ((_Extracteur._AModifier(cat3))&&(_Extracteur._InfoImportation[OptionImportion.CrontroleCat3].TBool==TBool.False))
				{
					Where.AppendFormat(" AND m.no_categorie3 = '{0}'", cat3);
					Code_Modele += '-' + cat3;
				}
				if ((_Extracteur._AModifier(cat4))&&(_Extracteur._InfoImportation[OptionImportion.CrontroleCat4].TBool==TBool.False))
				{
					Where.AppendFormat(" AND m.no_categorie4 = '{0}'", cat4);
					Code_Modele += '-' + cat4;
				}
				if ((_Extracteur._AModifier(RFS))&&(_Extracteur._InfoImportation[OptionImportion.CrontroleRFS].TBool==TBool.False))
				{
					Where.AppendFormat(" AND m.no_sous_famille = '{0}'", RFS);
					Code_Modele += '-' + RFS;
				}

				// Level conditions depend only on the control option, so an inactive level leaves
				// n1 as "" and the condition then requires an empty libelle.
				if (_Extracteur._InfoImportation[OptionImportion.CrontroleNiv1].TBool==TBool.False)
				{
					Where.AppendFormat(" AND n1.libelle = '{0}' ", Echappe(n1));
					Code_Modele += '-' + n1.Replace("'","\\'");
				}

				if (_Extracteur._InfoImportation[OptionImportion.CrontroleNiv2].TBool==TBool.False)
				{
					Where.AppendFormat(" AND n2.libelle = '{0}' ", Echappe(n2));
					Code_Modele += '-' + n2.Replace("'","\\'");
				}
				
				if (_Extracteur._InfoImportation[OptionImportion.CrontroleNiv3].TBool==TBool.False)
				{
					Where.AppendFormat(" AND n3.libelle = '{0}' ", Echappe(n3));
					Code_Modele += '-' + n3.Replace("'","\\'");
				}
				
				if (_Extracteur._InfoImportation[OptionImportion.CrontroleNiv4].TBool==TBool.False)
				{
					Where.AppendFormat(" AND n4.libelle = '{0}' ", Echappe(n4));
					Code_Modele += '-' + n4.Replace("'","\\'");
				}
				
				// The size condition is always the last one added, matching the final segment of
				// the key.
				Where.AppendFormat("AND lt.libelle = '{0}'", Echappe(taillea));
				Code_Modele += '-' + taillea;
				return Where.ToString();
			}

			/// <summary>
			/// Null is returned unchanged. Backslashes are doubled before quotes are escaped, so
			/// a\b becomes a\\b and O'Neil becomes O\'Neil, and the added backslash is not doubled
			/// again.
			/// </summary>
			private static string Echappe(string Valeur)
			{
				if (Valeur == null) return Valeur;
				return Valeur.Replace("\\","\\\\").Replace("'","\\'");
			}

		#endregion

	}
}
