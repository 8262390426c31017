/*
 * Imports collections through IBaseGeneral, using the table collection and the columns libelle and
 * code_collection, plus an optional start date. For each line, ImportSuite parses that date into a
 * _DateCollection or returns null. GenerationField later reads the object back from the
 * _ImportBase's DonneeSup and adds a date_debut field when one is present.
 */
using System ;
using System.Data.SqlClient ;
using RepGestionSQL ;
using RepGestionBase ;
using RepGestionBase.Replication ;
using GestionBase ;
using DalvaFen ;
using System.Collections ;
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
	/// Résumé de ICollection.
	/// </summary>
	public class ICollection : IBaseGeneral
	{
		#region Classe
		
		/// <summary>
		/// Holds the parsed start date. The DateTime.MinValue default never reaches the database,
		/// because ImportSuite always sets DateDebut before returning the object.
		/// </summary>
		private class _DateCollection : _DonneeSup
		{
			public DateTime DateDebut = DateTime.MinValue;

			public _DateCollection()
			{
			}
		}

		#endregion


		public ICollection(mellaNia.Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, mellaNia.Common.OptionImp OptionImp, string No_Param_Referencier)
			:base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
		{
		}

		#region Override

		#region Propriétés
		public override mellaNia.Common.TImp TypeImport
		{
			get
			{
				return mellaNia.Common.TImp.Collection;
			}
		}
		public override string TitreTraitement
		{
			get
			{
				return LoadPack.Translate("Importation des collections");
			}
		}
		public override string ActionTraitement
		{
			get
			{
				return LoadPack.Translate("Traitement des collections");
			}
		}
		public override string Table
		{
			get
			{
				return "collection";
			}
		}
		public override string Nom
		{
			get
			{
				return "libelle";
			}
		}
		public override string Code
		{
			get
			{
				return "code_collection";
			}
		}
		#endregion


		protected override _DonneeSup ImportSuite(ProgressTraitment Source, int Cpt, string Ligne)
		{
			mellaNia.Common.InfoChamp dateDebut = this._InfoImportation[mellaNia.Common.ChampDImportation.DateDebutCollection];
			// Both an inactive mapping and an unparsable date produce null, so date_debut is left
			// out for that line.
			if (dateDebut.Actif)
			{
				try
				{
					DateTime DateFin = this.DeFormatDate(dateDebut.Champ, mellaNia.Common.OptionImportion.TypeDate);

					_DateCollection d = new _DateCollection();
					d.DateDebut = DateFin;
					return d;
				}
				catch
				{
					// Any exception from DeFormatDate is caught here. The raw field text is
					// reported, and null is returned instead of letting the exception escape.
					this.MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", dateDebut.Champ));
					return null;
				}
			}
			else
			{
				return null;
			}
		}

		protected override void GenerationField(_ImportBase ImportBase, Fields Fields)
		{
			// Null means ImportSuite found no usable date, and then no date_debut field is added.
			if (ImportBase.DonneeSup != null)
			{
				_DateCollection d = (_DateCollection)ImportBase.DonneeSup;

				Fields.Add(new Field("date_debut", d.DateDebut));
			}
		}
		#endregion

	}
}
