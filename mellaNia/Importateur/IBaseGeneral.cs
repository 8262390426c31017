using System;
using System.Collections.Generic;
using LoadResources;
using logger;
using TemplateObjet;
using RepGestionSQL;
using RepGestionBase.Replication;
using DalvaFen;
using TemplateObjet.ParamsControl;
using RepGestionBase;
using mellaNia.Common;

namespace mellaNia.Importateur
{
	/// <summary>
	/// Classe général d'importation des tables de bases.
	/// Note : toutes les variables _Info représente les informations de la base de données 
	/// Note : toutes les variables Info représente les informations du fichier importé
	/// </summary>
	public abstract class IBaseGeneral : Utilitaire.Extracteur
	{
		#region Variable de donnée

		public abstract string Table{get;}
		public abstract string Nom{get;}
		public abstract string Code{get;}
		public abstract string TitreTraitement{get;}
		public abstract string ActionTraitement{get;}

        protected string _No_Fournisseur = "";
		protected Dictionary<string, _ImportBase> _DicBase = new Dictionary<string, _ImportBase>();
		protected Dictionary<string, bool> _DicBase2 = new Dictionary<string, bool>();

        #endregion Variable de donnée

        public IBaseGeneral(Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", false, "")
        {
		}

		protected class _ImportBase
		{
			public string Code_Fournisseur = ""; // code externe de l'article
			public string Code_Rensaren = "";
			public _DonneeSup DonneeSup = null;
		}

		protected class _DonneeSup
		{
		}

		/// <summary>
		/// Echappe une valeur avant de l'insérer dans une requête
		/// </summary>
		protected static string EchappeSql(string Valeur)
		{
			if (string.IsNullOrEmpty(Valeur))
				return Valeur;
			return Valeur.Replace("\\", "\\\\").Replace("'", "''");
		}

		/// <summary>
		/// Ici, il ne faut pas toucher à l'objet ImportBase car il aura une instance dans le _DicBase
		/// </summary>
		protected virtual _DonneeSup ImportSuite(ProgressTraitment Source, int Cpt, string Ligne)
		{
			return null;
		}

		/// <summary>
		/// Champs ajoutés lors de la génération du field
		/// </summary>
		protected virtual void GenerationField(_ImportBase ImportBase, Fields Fields)
		{
		}

		/// <summary>
		/// Champs ajoutés lors de la génération du field uniquement dans le cas d'un insert
		/// </summary>
		protected virtual void GenerationFieldInsert(_ImportBase ImportBase, Fields Fields)
		{
		}

		/// <summary>
		/// Instructions ajoutées après la génération du field uniquement dans le cas d'un insert
		/// </summary>
		protected virtual void AddInsert(_ImportBase ImportBase, Instruction Instruction)
		{
		}

		#region Fonctions général

		protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
		{
			_ImportBase ImportBase = new _ImportBase();

			InfoChamp InfoCodeFournisseur = _InfoImportation[ChampDImportation.Code_Fournisseur];
			if (InfoCodeFournisseur.Actif)
				ImportBase.Code_Fournisseur = InfoCodeFournisseur.Champ;
			else
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("Code Fournisseur"));

			InfoChamp InfoCodeRensaren = _InfoImportation[ChampDImportation.Code_Rensaren];
			if (InfoCodeRensaren.Actif)
				ImportBase.Code_Rensaren = InfoCodeRensaren.Champ;
			else
				throw new UEG_Exception(Errors.ERR_DEFAULT, LoadPack.Translate("Code Rensaren"));

			string Cle = string.Format("{0}-{1}", ImportBase.Code_Fournisseur, ImportBase.Code_Rensaren);
			if (!_DicBase.ContainsKey(Cle))
			{
				if (!_DicBase2.ContainsKey(ImportBase.Code_Fournisseur))
				{
					// il faut faire la distinction pour la remontée des erreurs
					_DicBase2.Add(ImportBase.Code_Fournisseur, true);
					_DicBase.Add(Cle, ImportBase);

					ImportBase.DonneeSup = ImportSuite(Source, Cpt, Ligne);
				}
			}
		}

		protected override void Init(ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(TitreTraitement, LoadPack.Translate("Traitement du fichier"), false));
			Source.Stats.Invalidate();
			IExtracteur.Message(ActionTraitement);
			_DicBase.Clear();
			_DicBase2.Clear();
            _No_Fournisseur = IExtracteur.DonneeMoiLeNoDe(Source, string.Format("SELECT no_fournisseur FROM param_referencier WHERE no_param_referencier = '{0}'", _No_Param_Referencier));
        }

		protected override void Fin(ProgressTraitment Source)
		{
			if (CptError != 0)
			{
				// s'il a eu des erreurs, il ne continue pas l'importation
				_ToBeContinue = false;
			}
			else
			{
				if (_IExtracteur.Graphique)
					Enregistrement(Source);
			}
		}

		/// <summary>
		/// Ici on suppose que les classes filles ont à gérer le champ lien
		/// </summary>
		public override void Enregistrement(ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(TitreTraitement, LoadPack.Translate("Ecriture dans la base"), true));
			Source.Stats.ChangeToStep(0, _DicBase.Count);
			Source.Stats.Invalidate();
			InfoTable TableBase = _IExtracteur.InfoTables[Table];
			InfoTable TableRef = _IExtracteur.InfoTables["ref_" + Table];

			DescriptionChamp DespNom = TableBase.Champs[Nom];
			DescriptionChamp DespCode = TableRef.Champs[Code];

			foreach (_ImportBase ChampVal in _DicBase.Values)
			{
				//On verifie si nos chaine ont la bonne longueur
                ChampVal.Code_Fournisseur = ALaBonneTaille(ChampVal.Code_Fournisseur, DespCode);
				ChampVal.Code_Rensaren = ALaBonneTaille(ChampVal.Code_Rensaren, DespNom);

				//On s'assure de l'existence dans la table de base
				string requete = string.Format("SELECT no_{0} FROM {0} WHERE {1} = '{2}'", Table, Nom, EchappeSql(ChampVal.Code_Rensaren));
				string No_Table = _IExtracteur.DonneeMoiLeNoDe(Source, requete);

				Fields fields = new Fields();
				GenerationField(ChampVal, fields);
				if (No_Table == "")
				{
					GenerationFieldInsert(ChampVal, fields);
					fields.Add(new Field(Nom, ChampVal.Code_Rensaren));
					Instruction instruction = new InstructionInsert(Table, fields);
					AddInsert(ChampVal, instruction);
					IExtracteur.Message(LoadPack.StringFormat("Création de : {0}", ChampVal.Code_Rensaren));
					NoReturns renvoi = _IExtracteur.SendToReplicateur(Source, instruction);
					No_Table = renvoi.ReturnNo_Interne(Table);
				}
				else
				{
					if (fields.Count != 0)
					{
						fields.Add(new Field(Nom, ChampVal.Code_Rensaren));
						Instruction instruction = new InstructionUpdate(Table, fields, No_Table);
						NoReturns renvoi = _IExtracteur.SendToReplicateur(Source, instruction);
					}
				}
				MappageAuto(Source, ChampVal, No_Table);

				Source.Stats.CurrentNbMade++;
			}
		}

        protected void MappageAuto(ProgressTraitment Source, _ImportBase ImportBase, string No_Table)
        {
            string requete = string.Format("SELECT no_ref_{0}, no_{0} FROM ref_{0} WHERE no_param_referencier = {3} AND {1} = '{2}'", Table, Code, EchappeSql(ImportBase.Code_Fournisseur), _No_Param_Referencier);
            SQLDirectReader Reader = new SQLDirectReader(_IExtracteur.SqlConnection, requete);
            Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
            Reader.Execute(Source);

            string No_Ref_Interne = (string)Reader.ContextReturnDatas[0];
            string No_Interne = (string)Reader.ContextReturnDatas[1];

            Instruction instruction = null;
            if (No_Ref_Interne == "")
                instruction = new InstructionInsert("ref_" + Table, new Field[] { new Field(Code, ImportBase.Code_Fournisseur), new Field("no_" + Table, No_Table), new Field("no_param_referencier", _No_Param_Referencier) });
            else
                if (No_Interne != No_Table)
                    instruction = new InstructionUpdate("ref_" + Table, new Field[] { new Field(Code, ImportBase.Code_Fournisseur), new Field("no_" + Table, No_Table) }, No_Ref_Interne);
            if (instruction != null)
                _IExtracteur.SendToReplicateur(Source, instruction);
        }
        void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            string No_Ref = "";
            string No_Obj = "";
            while (SqlDataResult.DataReader.Read())
            {
                No_Ref = SqlDataResult.DataReader.GetString(0);
                No_Obj = SqlDataResult.DataReader.GetString(1);
            }
            Reader.ContextReturnData = new object[] { No_Ref, No_Obj };
        }

		#endregion Fonction général
	}
}
