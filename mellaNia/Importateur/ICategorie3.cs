/*
 * Describes the import of level-3 categories to IBaseGeneral by overriding its properties only:
 * the import type Cat3, two translated captions, the table categorie3, and the column names
 * libelle and code_categorie3.
 */
using System.Data.SqlClient ;
using RepGestionSQL ;
using RepGestionBase ;
using GestionBase ;
using DalvaFen ;
using RepClient ;
using LoadResources ;
using TemplateObjet;
using TemplateObjet.ParamsControl ;
using PlugIns ;
using Parametre ;
using System.Windows.Forms ;

using ralrifen_Ct = quaveZa;
namespace mellaNia.Importateur
{
	/// <summary>
	/// Résumé de ICategorie3.
	/// </summary>
	public class ICategorie3 : IBaseGeneral
	{
		/// <summary>
		/// The constructor forwards every argument to the base constructor and does no setup of its
		/// own.
		/// </summary>
		public ICategorie3(mellaNia.Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, mellaNia.Common.OptionImp OptionImp, string No_Param_Referencier)
			:base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
		{
			//pas de requete personnalisé
		}

		#region Override

		#region Propriétés
		public override mellaNia.Common.TImp TypeImport
		{
			get
			{
				return mellaNia.Common.TImp.Cat3;
			}
		}
		public override string TitreTraitement
		{
			get
			{
				return LoadPack.Translate("Importation des catégories 3");
			}
		}
		public override string ActionTraitement
		{
			get
			{
				return LoadPack.Translate("Traitement des catégories 3");
			}
		}
		public override string Table
		{
			get
			{
				return "categorie3";
			}
		}
		public override string Nom
		{
			get
			{
				return "libelle";
			}
		}
		/// <summary>
		/// This column name pairs with the categorie3 table from Table; Nom supplies libelle from
		/// the same table.
		/// </summary>
		public override string Code
		{
			get
			{
				return "code_categorie3";
			}
		}
		#endregion

		#endregion

	}
}
