/*
 * Imports supplier lines into the rayon, famille and sous_famille tables, which form a three-level
 * hierarchy. Import runs once per source line. It reads the supplier code, lets ImportSuite
 * collect the three codes and their labels, and buffers the result in _DicBase. Enregistrement
 * must run after all lines are read. For each buffered entry it resolves or creates the rayon,
 * then the famille, then the sous-famille, in that order, because each insert needs its parent's
 * number. Every insert and update goes through _IExtracteur.SendToReplicateur.
 */
using System;
using LoadResources;
using logger;
using mellaNia.Common;
using TemplateObjet;
using RepGestionSQL;
using RepGestionBase.Replication;
using DalvaFen;
using TemplateObjet.ParamsControl;
using RepGestionBase;

namespace mellaNia.Importateur
{
    /// <summary>
    /// Classe permettant de gérer les sous-familles lors des opérations d'import.
    /// Note : les familles et rayons sont également importés
    /// </summary>
    public class ISous_Famille : IBaseGeneral
    {
        public ISous_Famille(Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
		}

		/// <summary>
		/// Per-line payload carried in _ImportBase.DonneeSup. Every field starts as "", so a label
		/// whose column is inactive is written as an empty string.
		/// </summary>
		protected class InfoRFS : _DonneeSup
		{
			public string Code_Rayon = "";
			public string LibelleRayon = "";
			public string Code_Famille = "";
			public string LibelleFamille = "";
			public string Code_SousFamille = "";
			public string LibelleSousFamille = "";
		}

        public override TImp TypeImport
        {
            get { return TImp.RFS; }
        }

		public override string TitreTraitement
		{
			get { return LoadPack.Translate("Importation des sous-familles"); }
		}

		public override string ActionTraitement
		{
			get { return LoadPack.Translate("Traitement des sous-familles"); }
		}

		/// <summary>
		/// Also used to build the name "ref_sous_famille", whose Code column sets the width the
		/// supplier code is cut to.
		/// </summary>
		public override string Table
        {
            get { return "sous_famille"; }
        }

        /// <summary>
        /// Column of sous_famille whose width limits a code_rfs that is read from the file rather
        /// than computed.
        /// </summary>
        public override string Nom
        {
            get { return "code_rfs"; }
        }

        public override string Code
        {
            get { return "code_sous_famille"; }
        }

		/// <summary>
		/// Import de la base dans la table qui va bien
		/// </summary>
		protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
		{
			_ImportBase ImportBase = new _ImportBase();

			// The supplier code is mandatory, and an inactive column aborts the line.
			InfoChamp InfoCodeFournisseur = _InfoImportation[ChampDImportation.Code_Fournisseur];
			if (InfoCodeFournisseur.Actif)
				ImportBase.Code_Fournisseur = InfoCodeFournisseur.Champ;
			else
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("Code Fournisseur"));

			// ImportSuite returns the InfoRFS built below, so the cast on the next line always
			// succeeds.
			ImportBase.DonneeSup = ImportSuite(Source, Cpt, Ligne);

			InfoRFS InfoRFS = (InfoRFS)ImportBase.DonneeSup;

			// A missing code_rfs column is accepted only when CalculRFS is on, because
			// Enregistrement then rebuilds Code_Rensaren from the rayon, famille and sous-famille
			// codes.
			InfoChamp InfoCodeRensaren = _InfoImportation[ChampDImportation.Code_Rensaren];
			if (InfoCodeRensaren.Actif)
				ImportBase.Code_Rensaren = InfoCodeRensaren.Champ;
			else if (_InfoImportation[OptionImportion.CalculRFS].TBool != TBool.True)
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("Code Rensaren"));

			// The key is supplier and code_rfs joined by a dash, for example "F01-R304". With no
			// code_rfs column it becomes "F01-".
			string Cle = string.Format("{0}-{1}", ImportBase.Code_Fournisseur, ImportBase.Code_Rensaren);
			if (!_DicBase.ContainsKey(Cle))
			{
				// An entry is buffered only while its supplier is absent from _DicBase2. After the
				// first stored line for supplier "F01", later lines for "F01" are not added, even
				// when their key differs.
				if (!_DicBase2.ContainsKey(ImportBase.Code_Fournisseur))
				{
					// il faut faire la distinction pour la remontée des erreurs
					_DicBase2.Add(ImportBase.Code_Fournisseur, true);
					_DicBase.Add(Cle, ImportBase);
				}
			}
		}

		/// <summary>
		/// The three codes must come from active columns and be non-empty. This is what lets
		/// Enregistrement index their first character without a length check. The labels are
		/// optional.
		/// </summary>
		protected override _DonneeSup ImportSuite(ProgressTraitment Source, int Cpt, string Ligne)
		{
			InfoRFS InfoRFS = new InfoRFS();

			InfoChamp InfoCodeRayon = _InfoImportation[ChampDImportation.Code_Rayon];
			if (InfoCodeRayon.Actif)
				InfoRFS.Code_Rayon = InfoCodeRayon.Champ;
			else
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("Code Rayon"));
			if (InfoCodeRayon.Champ.Length == 0)
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("Code Rayon nulle"));

			InfoChamp InfoCodeFAmille = _InfoImportation[ChampDImportation.Code_Famille];
			if (InfoCodeFAmille.Actif)
				InfoRFS.Code_Famille = InfoCodeFAmille.Champ;
			else
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("Code famille"));
			if (InfoCodeFAmille.Champ.Length == 0)
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("Code famille nulle"));

			InfoChamp InfoCodeSFamille = _InfoImportation[ChampDImportation.Code_Sous_Famille];
			if (InfoCodeSFamille.Actif)
				InfoRFS.Code_SousFamille = InfoCodeSFamille.Champ;
			else
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("Code sous-famille"));
			if (InfoCodeSFamille.Champ.Length == 0)
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("Code sous-famille nulle"));

			InfoChamp InfoLibRayon = _InfoImportation[ChampDImportation.LibelleRayon];
			if (InfoLibRayon.Actif)
				InfoRFS.LibelleRayon = InfoLibRayon.Champ;

			InfoChamp InfoLibFamille = _InfoImportation[ChampDImportation.LibelleFamille];
			if (InfoLibFamille.Actif)
				InfoRFS.LibelleFamille = InfoLibFamille.Champ;

			InfoChamp InfoLibSFamille = _InfoImportation[ChampDImportation.LibelleSousFamille];
			if (InfoLibSFamille.Actif)
				InfoRFS.LibelleSousFamille = InfoLibSFamille.Champ;
			return InfoRFS;
		}

		public override void Enregistrement(ProgressTraitment Source)
		{
			// La sous famille a des paramètres par défaut
			string No_Grille_Taille = _UserParams.GetString("ParamsGTSousFamille");
			if (No_Grille_Taille == "")
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("La grille de taille par défaut d'importation de sous-famille n'existe pas"));
			string No_Etiquette = _UserParams.GetString("ParamsEtipSousFamille");
			if (No_Etiquette == "")
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("L'étiquette par défaut d'importation de sous-famille n'existe pas"));
			string No_Saison = _UserParams.GetString("ParamsSaisonSousFamille");
			if (No_Saison == "")
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("La saison par défaut d'importation de sous-famille n'existe pas"));

			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(TitreTraitement, LoadPack.Translate("Ecriture dans la base"), true));
			// The progress step counts one unit per buffered entry.
			Source.Stats.ChangeToStep(0, _DicBase.Count);
			Source.Stats.Invalidate();
			InfoTable TableBase = _IExtracteur.InfoTables[Table];
			InfoTable TableRef = _IExtracteur.InfoTables["ref_" + Table];
			InfoTable TableRayon = _IExtracteur.InfoTables["rayon"];
			InfoTable TableRef_Rayon = _IExtracteur.InfoTables["rayon"];

			DescriptionChamp DespNom = TableBase.Champs[Nom];
			DescriptionChamp DespCode = TableRef.Champs[Code];
			DescriptionChamp DespLibelleRayon = TableRayon.Champs["libelle"];
			DescriptionChamp DespLibelleCodeRayon = TableRef_Rayon.Champs["libelle"];
			DescriptionChamp DespLibelleFamille = TableBase.Champs["libelle"];

			foreach (_ImportBase ChampVal in _DicBase.Values)
			{
				// Cut to the width of the code column of ref_sous_famille.
				ChampVal.Code_Fournisseur = ALaBonneTaille(ChampVal.Code_Fournisseur, DespCode);

				#region Variable de donnée

				InfoRFS InfoRFS = (InfoRFS)ChampVal.DonneeSup;

				InfoRFS.LibelleFamille = ALaBonneTaille(InfoRFS.LibelleFamille, DespLibelleRayon);
				InfoRFS.LibelleRayon = ALaBonneTaille(InfoRFS.LibelleRayon, DespLibelleCodeRayon);
				InfoRFS.LibelleSousFamille = ALaBonneTaille(InfoRFS.LibelleSousFamille, DespLibelleFamille);

				#endregion

				#region Verification des champs obligationnelle dans les bonne tables

				// Rayons are matched on the first character of the imported code only. Codes "HX"
				// and "H2" therefore share the rayon "H".
				string requete = string.Format("SELECT no_rayon FROM rayon WHERE code_rayon = '{0}'", EchappeSql(InfoRFS.Code_Rayon[0].ToString()));
				string No_Rayon = _IExtracteur.DonneeMoiLeNoDe(Source, requete);

				if (No_Rayon == "")
				{
					Fields fields = new Fields();
					fields.Add(new Field("libelle", InfoRFS.LibelleRayon));
					fields.Add(new Field("code_rayon", InfoRFS.Code_Rayon[0].ToString()));

					Instruction instruction = new InstructionInsert("rayon", fields);
					AddInsert(ChampVal, instruction);

					IExtracteur.Message(LoadPack.StringFormat("Création du rayon : {0}", InfoRFS.LibelleRayon));
					NoReturns renvoi = _IExtracteur.SendToReplicateur(Source, instruction);
					// The number returned for the new rayon becomes the no_rayon of a family
					// created below.
					No_Rayon = renvoi.ReturnNo_Interne("rayon");
				}
				else
				{
					Fields fields = new Fields();
					fields.Add(new Field("libelle", InfoRFS.LibelleRayon));

					Instruction instruction = new InstructionUpdate("rayon", fields, No_Rayon);

					NoReturns renvoi = _IExtracteur.SendToReplicateur(Source, instruction);
				}

				// This stays null unless a new family letter is assigned. In that case it carries
				// the imported family code into ref_famille.
				Instruction instr_ref_famille = null;
				if (_InfoImportation[OptionImportion.CalculRFS].TBool == TBool.True)
				{
					// A purely numeric code from 0 to 9 is used as-is, for example "7" gives "7".
					// A larger number such as "12", or any text such as "AB", is looked up through
					// ref_famille by its imported value.
					if (_InfoImportation[OptionImportion.ConvertFamille].TBool == TBool.True)
					{
						string No_Famille = "";

						bool IsAlphaFamille = false;
						try
						{
							int v = Convert.ToInt32(InfoRFS.Code_Famille);
							if (v > 9)
								IsAlphaFamille = true;
							else
								No_Famille = v.ToString();
						}
						catch 
						{
							IsAlphaFamille = true; 
						}

						if (IsAlphaFamille)
						{
							requete = string.Format("SELECT f.code_famille FROM famille AS f LEFT JOIN ref_famille AS rf ON(rf.no_famille = f.no_famille) WHERE rf.code_famille = '{0}'", EchappeSql(InfoRFS.Code_Famille));
							No_Famille = _IExtracteur.DonneeMoiLeNoDe(Source, requete);
						}

						if (No_Famille == "")
						{
							// When no family was found, the next free letter in this rayon is
							// taken from the highest existing code. A highest code of "c" gives
							// "d". An empty result, "%nil%" or a code starting with a digit gives
							// "a". A highest code of "z" raises an error.
							requete = string.Format("SELECT MAX(f.code_famille) FROM famille AS f LEFT JOIN rayon AS r ON(r.no_rayon = f.no_rayon) WHERE r.no_rayon = '{0}'", No_Rayon);
							string Code_Famille = _IExtracteur.DonneeMoiLeNoDe(Source, requete);
							if (Code_Famille == "" || Code_Famille == "%nil%" || (Code_Famille[0] >= '0' && Code_Famille[0] <= '9'))
								No_Famille = "a";
							else
							{
								if (Code_Famille == "z")
									throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.StringFormat("Plus de code de disponible dans le rayon {0}", InfoRFS.Code_Rayon[0]));
								No_Famille = ((char)(Code_Famille[0] + 1)).ToString();
							}

							// This insert is not sent on its own. It is nested inside the famille
							// insert below, and only when that insert happens.
							instr_ref_famille = new InstructionInsert("ref_famille", new Field[] { new Field("no_famille", ""), new Field("code_famille", InfoRFS.Code_Famille), new Field("no_param_referencier", _No_Param_Referencier) });
						}
						// From here on, the resolved code replaces the imported one. Both the
						// family lookup and code_rfs use it.
						InfoRFS.Code_Famille = No_Famille;
					}
					// Rayon first character, family first character, and at most two characters of
					// the sub-family code. Rayon "H", family "2" and sub-family "157" give "H215".
					ChampVal.Code_Rensaren = InfoRFS.Code_Rayon[0].ToString() + InfoRFS.Code_Famille[0].ToString() + InfoRFS.Code_SousFamille.Substring(0, Math.Min(2, InfoRFS.Code_SousFamille.Length));
				}
				else
					ChampVal.Code_Rensaren = ALaBonneTaille(ChampVal.Code_Rensaren, DespNom);

				// Families are keyed by code_rf, which joins the first characters of the rayon and
				// family codes, for example "H2".
				requete = string.Format("SELECT no_famille FROM famille WHERE code_rf = '{0}{1}'", EchappeSql(InfoRFS.Code_Rayon[0].ToString()), EchappeSql(InfoRFS.Code_Famille[0].ToString()));
				string No_Famille2 = _IExtracteur.DonneeMoiLeNoDe(Source, requete);

				// A new family is attached to No_Rayon, which comes from either the lookup or the
				// rayon insert above.
				if (No_Famille2 == "")
				{
					Fields fields = new Fields();
					fields.Add(new Field("libelle", InfoRFS.LibelleFamille));
					fields.Add(new Field("no_rayon", No_Rayon));
					fields.Add(new Field("code_famille", InfoRFS.Code_Famille[0].ToString()));
					fields.Add(new Field("code_rf", InfoRFS.Code_Rayon[0].ToString() + InfoRFS.Code_Famille[0].ToString()));
					Instruction instruction = new InstructionInsert("famille", fields);
					if (instr_ref_famille != null)
						instruction.Instructions.Add(instr_ref_famille);
					AddInsert(ChampVal, instruction);
					IExtracteur.Message(LoadPack.StringFormat("Création de la famille : {0}", InfoRFS.LibelleFamille));
					NoReturns renvoi = _IExtracteur.SendToReplicateur(Source, instruction);
					No_Famille2 = renvoi.ReturnNo_Interne("famille");
				}
				else
				{
					Fields fields = new Fields();
					fields.Add(new Field("libelle", InfoRFS.LibelleFamille));

					Instruction instruction = new InstructionUpdate("famille", fields, No_Famille2);

					NoReturns renvoi = _IExtracteur.SendToReplicateur(Source, instruction);
				}
				#endregion

				#region Gestion de la sous-famille

				// An existing sub-family is found by code_rfs. The update branch refreshes its
				// label and the four defaults but keeps its code and family.
				requete = string.Format("SELECT no_sous_famille FROM sous_famille WHERE code_rfs = '{0}'", EchappeSql(ChampVal.Code_Rensaren));
				string No_Table = _IExtracteur.DonneeMoiLeNoDe(Source, requete);

				if (No_Table == "")
				{
					Fields fields = new Fields();
					fields.Add(new Field("libelle", InfoRFS.LibelleSousFamille));
					// Only the first two characters of the sub-family code are stored, matching
					// the part used in code_rfs.
					fields.Add(new Field("code_sous_famille", InfoRFS.Code_SousFamille.Substring(0, Math.Min(2, InfoRFS.Code_SousFamille.Length))));
					fields.Add(new Field("no_famille", No_Famille2));
					fields.Add(new Field("code_rfs", ChampVal.Code_Rensaren));

					fields.Add(new Field("no_grille_taille", No_Grille_Taille));
					// The tax group comes from the user behaviour settings rather than from the
					// three checked defaults, so it is not validated here.
					fields.Add(new Field("no_groupe_taxe", _UserParams.Comportement.TaxeDefault));
					fields.Add(new Field("no_saison", No_Saison));
					fields.Add(new Field("no_etiquette", No_Etiquette));

					Instruction instruction = new InstructionInsert("sous_famille", fields);
					AddInsert(ChampVal, instruction);
					IExtracteur.Message(LoadPack.StringFormat("Création de la sous-famille : {0}", InfoRFS.LibelleSousFamille));
					NoReturns renvoi = _IExtracteur.SendToReplicateur(Source, instruction);
					No_Table = renvoi.ReturnNo_Interne("sous_famille");
				}
				else
				{
					Fields fields = new Fields();
					fields.Add(new Field("libelle", InfoRFS.LibelleSousFamille));
					fields.Add(new Field("no_grille_taille", No_Grille_Taille));
					fields.Add(new Field("no_groupe_taxe", _UserParams.Comportement.TaxeDefault));
					fields.Add(new Field("no_saison", No_Saison));
					fields.Add(new Field("no_etiquette", No_Etiquette));

					Instruction instruction = new InstructionUpdate("sous_famille", fields, No_Table);

					NoReturns renvoi = _IExtracteur.SendToReplicateur(Source, instruction);
				}

				// This runs for both branches, with the number either returned by the insert or
				// found by the lookup.
				MappageAuto(Source, ChampVal, No_Table);

				#endregion
			}
		}
    }
}
