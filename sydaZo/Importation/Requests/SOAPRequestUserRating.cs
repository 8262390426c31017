/*
 * Creates, updates or quarantines a user's rating of a model on a site. The model, member and site
 * numbers are checked first. For an update, any field not sent is filled from the stored rating.
 * The site's options must allow ratings. One insert, update or quarantine instruction is then
 * built and run.
 */
using System;
using System.Data;
using System.Text;
using System.Xml.Serialization;

using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;

using GestionBase;
using GestionBase.ClassWrite;
using InfosReaders;

using TemplateObjet;
using LoadResources;
using VReport;

namespace sydaZo.Importation.Requests
{
	public class SOAPRequestUserRating : SOAPRequest
	{
		public override void SetIdSite(string IdSite)
		{
			this.IdSite = IdSite;
		}

		public override string HumanName()
		{
			return LoadPack.Translate("Avis internaute");
		}

		public string IdModele = "";
		public string IdMembre = "";
		public string IdSite = "";
		public string IdUserRating = "";
		/// <summary>
		/// Defaults to the current time. At write time it is parsed and formatted again, so the
		/// stored value goes through the StringSQL format.
		/// </summary>
		public string Date = StringSQL.FormatSQLDateTime(System.DateTime.Now);
		public string Libelle = "";
		public string Texte = "";
		/// <summary>
		/// -1 means "not sent"; when updating, any negative note takes the stored rate.
		/// </summary>
		public int Note = -1;
		public bool Remove = false;

		public override void Process(ContexteMetier Context, StringBuilder ReturnMsg)
		{
			SQLDirectReader SqlReader;

			_AssureIsANo("IdModele", IdModele);
			_AssureIsANo("IdMembre", IdMembre);
			_AssureIsANo("IdSite", IdSite);

			// Only empty fields are filled from the stored row. The check after the read tests
			// Libelle alone, so it fires when no label was sent and no row supplied one.
			if (IdUserRating != "")
			{
				_AssureIsANo("IdUserRating", IdUserRating);
				SqlReader = new SQLDirectReader(Context.Pool, String.Format("SELECT * FROM si_userrating WHERE no_si_userrating = '{0}'", IdUserRating));
				SqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult) 
				{
					while (SqlDataResult.DataReader.Read())
					{
						Reader.CancelCheck();

						if (Libelle == null || Libelle == "")
							Libelle = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("libelle"));

						if (Texte == null || Texte == "")
						Texte = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("avis"));

						if (Note < 0)
							Note = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("rate"));
					}
				};
				SqlReader.Execute(Context.ProgressTraitment);

				if (Libelle == "")
					throw new SOAPException(LoadPack.StringFormat("L'avis internaute {0} n'a pas été trouvé !", IdUserRating));
			}
			else
			{
				if (Remove)
					_AssureIsANo("IdUserRating", IdUserRating);

				// A new rating needs both a label and a text.
				if (Texte == "" || Libelle == "")
					throw new SOAPException(LoadPack.StringFormat("Le libellé ou le texte de l'avis n'a pas été renseigné !"));
			}

			// vérification de la conf site
			GestionCdes.ConfigSiteInternet ConfSite = GestionCdes.ConfigSiteInternet.CreateFromNo(Context.ProgressTraitment, Context.Pool, IdSite);
			if (ConfSite == null)
				throw new SOAPException(LoadPack.StringFormat("Le site {0} n'a pas été trouvé !", IdSite));
			// Ratings are refused unless the site's options have RatingEnabled set.
			if ((ConfSite.Options & GestionCdes.Enums.FlagsConfigSite.RatingEnabled) == 0)
				throw new SOAPException(LoadPack.Translate("La configuration du site n'accepte pas les avis utilisateurs !"));

			// création des instructions
			Instructions ins = new Instructions();

			if (Remove)
				ins.Add(new InstructionQuarantaine("si_userrating", IdUserRating, TypeQuarantaine.Quarantaine));
			else
			{
				// published is 1 when RatingPostModeration is set, so the rating shows at once and
				// is moderated afterwards. Otherwise it is 0.
				Field[] FieldsToInsert = new Field[] 
					{
						new Field("no_si_site", IdSite),
						new Field("no_modele", IdModele),
						new Field("no_membre", IdMembre),
						new Field("date_rating", DalvaFen.StringSQL.FormatSQLDateTime(DalvaFen.StringSQL.FromSQLDateTime(Date))),
						new Field("rate", Note),
						new Field("libelle", Libelle),
						new Field("avis", Texte),
						new Field("published", Convert.ToInt32((ConfSite.Options & GestionCdes.Enums.FlagsConfigSite.RatingPostModeration) == GestionCdes.Enums.FlagsConfigSite.RatingPostModeration)),
					};

				// A given rating number updates that row; without one, a new row is inserted.
				if (IdUserRating != "")
					ins.Add(new InstructionUpdate("si_userrating", FieldsToInsert, IdUserRating));
				else
					ins.Add(new InstructionInsert("si_userrating", FieldsToInsert));
			}

			// traitement des instructions
			TraitmentInstruction(Context, ins);
		}
	}
}
