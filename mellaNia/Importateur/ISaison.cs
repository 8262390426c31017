/*
 * Describes the import of seasons to IBaseGeneral by property overrides only: the import type
 * Saison, two translated captions, the table saison, and the column names libelle and code_saison.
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
	/// Résumé de ISaison.
	/// </summary>
	public class ISaison : IBaseGeneral
	{
		/// <summary>
		/// The constructor body is empty, so every argument is handled by the base constructor
		/// alone.
		/// </summary>
		public ISaison(mellaNia.Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, mellaNia.Common.OptionImp OptionImp, string No_Param_Referencier)
			:base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
		{
			
		}

		#region Override

		#region Propriétés
		public override mellaNia.Common.TImp TypeImport
		{
			get
			{
				return mellaNia.Common.TImp.Saison;
			}
		}
		public override string TitreTraitement
		{
			get
			{
				return LoadPack.Translate("Importation des saisons");
			}
		}
		public override string ActionTraitement
		{
			get
			{
				return LoadPack.Translate("Traitement des saisons");
			}
		}
		public override string Table
		{
			get
			{
				return "saison";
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
		/// This column name belongs to the saison table returned by Table, alongside libelle from
		/// Nom.
		/// </summary>
		public override string Code
		{
			get
			{
				return "code_saison";
			}
		}
		#endregion

		#endregion
	}
}
