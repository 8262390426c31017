/*
 * Imports stores through IBaseGeneral into the magasin table, using code_magasin for both Nom and
 * Code. The constructor looks up the magasin table description and its nom and ville columns from
 * the extractor. ImportSuite then copies each line's mapped name and city into a _Magasin, cut to
 * those columns' sizes. GenerationField adds nom and ville only when they were mapped, and
 * GenerationFieldInsert adds a default country, company and currency taken from the user
 * parameters.
 */
using System.Data.SqlClient ;
using RepGestionSQL ;
using RepGestionBase ;
using RepGestionBase.Replication ;
using GestionBase ;
using DalvaFen ;
using RepClient ;
using LoadResources ;
using TemplateObjet;
using TemplateObjet.ParamsControl ;
using PlugIns ;
using Parametre ;
using System.Windows.Forms;

using ralrifen_Ct = quaveZa;
namespace mellaNia.Importateur
{
	/// <summary>
	/// Résumé de IMagasin.
	/// </summary>
	public class IMagasin : IBaseGeneral
	{

		#region Classe
		
		/// <summary>
		/// The empty-string initial values never survive, because ImportSuite replaces each one
		/// with either a truncated value or null.
		/// </summary>
		protected class _Magasin : _DonneeSup
		{
			public string Nom = "";
			public string Ville = "";

			public _Magasin()
			{
			}
		}

		#endregion

		#region Propriétés
		
		private InfoTable _ITable = null;
		
		private DescriptionChamp _INom = null;
		private DescriptionChamp _IVille = null;

		#endregion

		public IMagasin(mellaNia.Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, mellaNia.Common.OptionImp OptionImp, string No_Param_Referencier)
			:base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
		{
			//pas de requete personnalisé
			
			//récupération des tables et des champs
			_ITable = this._IExtracteur.InfoTables.ReturnObject("magasin");
			
			// These lookups must run in the constructor, because ImportSuite passes _INom and
			// _IVille to ALaBonneTaille for every line.
			_INom = this._ITable.Champs.ReturnObject("nom");
			_IVille = this._ITable.Champs.ReturnObject("ville");
		}

		#region Override

		#region Propriétés
		public override mellaNia.Common.TImp TypeImport
		{
			get
			{
				return mellaNia.Common.TImp.Magasin;
			}
		}
		public override string TitreTraitement
		{
			get
			{
				return LoadPack.Translate("Importation des magasins");
			}
		}
		public override string ActionTraitement
		{
			get
			{
				return LoadPack.Translate("Traitement des magasins");
			}
		}
		public override string Table
		{
			get
			{
				return "magasin";
			}
		}
		public override string Nom
		{
			get
			{
				return "code_magasin";
			}
		}
		public override string Code
		{
			get
			{
				return "code_magasin";
			}
		}
		#endregion


		protected override _DonneeSup ImportSuite(ProgressTraitment Source, int Cpt, string Ligne)
		{
			_Magasin v = new _Magasin();

			mellaNia.Common.InfoChamp nom = this._InfoImportation[mellaNia.Common.ChampDImportation.NomMagasin];
			// Null, not an empty string, marks an unmapped field, so GenerationField leaves that
			// column out instead of writing an empty value.
			if (nom.Actif)
			{
				/*Réduction de la taille au nombre caractères maximum */
				v.Nom = ALaBonneTaille(nom.Champ, this._INom);
			}
			else
				v.Nom = null;

			mellaNia.Common.InfoChamp ville = this._InfoImportation[mellaNia.Common.ChampDImportation.VilleMagasin];
			if (ville.Actif)
			{
				/*Réduction de la taille au nombre caractères maximum */
				v.Ville = ALaBonneTaille(ville.Champ, this._IVille);
			}
			else
				v.Ville = null;

			return v;
		}

		protected override void GenerationField(_ImportBase ImportBase, Fields Fields)
		{
			// There is no null check here; the cast relies on DonneeSup being the _Magasin that
			// ImportSuite returns for every line.
			_Magasin t = (_Magasin)ImportBase.DonneeSup;

			if (t.Nom != null)
				Fields.Add(new Field("nom", t.Nom));
			if (t.Ville != null)
				Fields.Add(new Field("ville", t.Ville));
		}

		protected override void GenerationFieldInsert(_ImportBase ImportBase, Fields Fields)
		{
			// The country, company and currency defaults all come from the user's Comportement
			// settings.
			Fields.Add(new Field("no_pays", this._UserParams.Comportement.PaysDefaut));
			Fields.Add(new Field("no_societe", this._UserParams.Comportement.SocieteDefaut));
			Fields.Add(new Field("no_monnaies", this._UserParams.Comportement.MonnaieDefaut));

		}
		#endregion

	}
}
