using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;

using TemplateObjet;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite;

namespace InfosReaders
{
	/// <summary>
	/// Charge les informations essentielles pour un client donnÃ©, il ne charge pas les coordonnÃ©es complÃ¨tes, juste son numÃ©ro interne, son Ã©ventuel titre, son nom, prÃ©nom et mail.
	/// </summary>
	public class InfosClient
	{
		#region Variables privÃ©es
		private string _NoMembre = "";
		private string _Prenom = "";
		private string _Titre = "";
		private string _Nom = "";
		private string _Email = "";
		#endregion

		#region Variables publiques
		/// <summary>
		/// Retourne le no interne du client.
		/// </summary>
		public string NoMembre
		{
			get { return _NoMembre; }
		}

		/// <summary>
		/// Retourne le titre du client.
		/// </summary>
		public string Titre
		{
			get { return _Titre; }
		}

		/// <summary>
		/// Retourne le nom du client.
		/// </summary>
		public string Nom
		{
			get { return _Nom; }
		}

		/// <summary>
		/// Retourne le prÃ©nom du client.
		/// </summary>
		public string Prenom
		{
			get { return _Prenom; }
		}

		/// <summary>
		/// Retourne le mail du client.
		/// </summary>
		public string Email
		{
			get { return _Email; }
		}

		/// <summary>
		/// Retourne une instance vide.
		/// </summary>
		public static InfosClient Empty
		{
			get { return new InfosClient(); }
		}
		#endregion

		private InfosClient()
		{
		}

		#region Fonctions
		/// <summary>
		/// Retourne le squelette pour les champs Ã  prÃ©parer avant l'appele au DataReader.
		/// </summary>
		/// <param name="membre_alias">Alias pour la table membre</param>
		public static string GetSqlFields(string membre_alias)
		{
			// The ident column is exported as alias_ident and read back as the title.
			return string.Format("{0}.no_membre AS {0}_no_membre, {0}.nom AS {0}_nom, {0}.prenom AS {0}_prenom, {0}.ident AS {0}_ident, {0}.mail AS {0}_mail",
								 membre_alias);
		}

		/// <summary>
		/// CrÃ©er un client sur base d'un no interne (pointeur Ã  chargement immÃ©diat).
		/// </summary>
		public static InfosClient CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
		{
			// Returns null when no member matches.
			InfosClient[] Array = CreateFromNos(LoadingTraitment, SqlPool, No);
			if(Array.Length < 1)
				return null;
			return Array[0];
		}

		/// <summary>
		/// CrÃ©er un tableau de client sur base d'un ou plusieurs no interne (pointeur Ã  chargement immÃ©diat).
		/// </summary>
		public static InfosClient[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
		{
			SQLDirectReader LoadingQuery = new SQLDirectReader(SqlPool,
															   "SELECT " + InfosClient.GetSqlFields("m") + " FROM membre AS m WHERE no_membre IN (" + StringSQL.GenerationIN(Nos) + ")");
			List<InfosClient> Result = new List<InfosClient>();
			LoadingQuery.ContextData = Result;
			LoadingQuery.DatasTraitment += loadFromNo_DatasTraitment;
			LoadingQuery.Execute(LoadingTraitment);
			return Result.ToArray();
		}

		private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			List<InfosClient> Dest = (List<InfosClient>)Reader.ContextData;
			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				Dest.Add(InfosClient.CreateFromDataReader("m", SqlDataResult.DataReader));
			}
		}

		/// <summary>
		/// CrÃ©er un client Ã  partir d'un DataReader dÃ©jÃ  actif.
		/// </summary>
		public static InfosClient CreateFromDataReader(string alias, IDataReader DataReader)
		{
			// Every column is read with GetString, so alias must match the one given to
			// GetSqlFields.
			return new InfosClient() {
										 _NoMembre = DataReader.GetString(DataReader.GetOrdinal(alias + "_no_membre")),
										 _Titre = DataReader.IsDBNull(DataReader.GetOrdinal(alias + "_ident")) ? "" : DataReader.GetString(DataReader.GetOrdinal(alias + "_ident")),
										 _Nom = DataReader.GetString(DataReader.GetOrdinal(alias + "_nom")),
										 _Prenom = DataReader.GetString(DataReader.GetOrdinal(alias + "_prenom")),
										 _Email = DataReader.IsDBNull(DataReader.GetOrdinal(alias + "_mail")) ? "" : DataReader.GetString(DataReader.GetOrdinal(alias + "_mail"))
									 };
		}

		/// <summary>
		/// Retourne les cartes de la famille client du membre, le rÃ©sultat peut Ãªtre nul (si aucune famille client n'est trouvÃ©e).
		/// </summary>
		/// <param name="SqlConnection">Connexion Ã  la base de donnÃ©es contenant les cartes et membres.</param>
		public LCartes GetCartesFidelite(ProgressTraitment ReadCarteTraitment, IDbConnection SqlConnection)
		{
			// First pass: fetch the member's client family number. The member number is
			// quote-escaped before going into the literal.
			SQLDirectReader LoadingQuery = new SQLDirectReader(SqlConnection,
															   string.Format("SELECT no_familleclient FROM membre WHERE no_membre = '{0}'", EscapeSql(NoMembre)));
			LoadingQuery.DatasTraitment += readCarte_DatasTraitment;
			LoadingQuery.Execute(ReadCarteTraitment);

			string CardID = (string)LoadingQuery.ContextReturnData;
			// readCarte_DatasTraitment leaves an empty string when no member row exists. In that
			// case the method returns null and no second query runs.
			if(CardID != "")
			{
				// No SQL text here. The raw handler gives the reader to
				// LCartes.CreateToFamilleClient, with the family number taken from ContextData.
				SQLDirectReader Readers = new SQLDirectReader(SqlConnection);
				Readers.ContextData = CardID;
				Readers.RawTraitement += readCartes_RawTraitement;
				Readers.Execute(ReadCarteTraitment);
				return (LCartes)Readers.ContextReturnData;
			}
			else
				return null;
		}

		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		private void readCartes_RawTraitement(SQLDirectReader Reader)
		{
			Reader.ContextReturnData = LCartes.CreateToFamilleClient((string)Reader.ContextData, Reader);
		}

		private void readCarte_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			// Reset before reading so a query without rows yields an empty string. If several rows
			// come back, the last one wins.
			Reader.ContextReturnData = "";
			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				Reader.ContextReturnData = SqlDataResult.DataReader.IsDBNull(SqlDataResult.DataReader.GetOrdinal("no_familleclient")) ? "" : SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_familleclient"));
			}
		}

		/// <summary>
		/// Retourne la carte par dÃ©faut, elle peut Ãªtre nulle (si aucune carte n'appartient Ã  la famille client du membre).
		/// </summary>
		/// <param name="SqlConnection">Connexion Ã  la base de donnÃ©es contenant les cartes et membres.</param>
		/// <param name="NoMagasin">Permet de rÃ©cupÃ©rer la carte rattachÃ©e au magasin en prioritÃ© (s'il y en a une seule).</param>
		public LCarte SelectCarteFidelite(ProgressTraitment SelectTraitment, IDbConnection SqlConnection, string NoMagasin, string NoPreferedCarte)
		{
			// Read once so every card is judged against the same instant.
			DateTime Now = DateTime.Now;
			List<LCarte> BadValidityDatecards = new List<LCarte>();
			List<LCarte> Matchcards = new List<LCarte>();
			List<LCarte> OtherStorecards = new List<LCarte>();
			LCarte x;
			LCartes Cartes = GetCartesFidelite(SelectTraitment, SqlConnection);
			if(Cartes == null)
				return null;
			// Cards whose type lists NoMagasin are split by expiry. All others are kept as a last
			// resort.
			foreach(LCarte item in Cartes)
			{
				x = item;
				if(x.TypeCarte.CarteMagasins.MagasinExist(NoMagasin))
				{
					// A Date_Validite equal to DateTime.MinValue means no end date and always
					// counts as valid. For example, a card ending yesterday goes to the expired
					// group, while one with MinValue stays a match.
					if((x.Date_Validite < Now) && (x.Date_Validite != DateTime.MinValue))
						BadValidityDatecards.Add(x);
					else
						Matchcards.Add(x);
				}
				else
					OtherStorecards.Add(x);
			}

			// Priority order: valid cards of this shop, then expired cards of this shop, then
			// cards of other shops. In the first non-empty group, a single card wins outright.
			// With several cards, the one numbered NoPreferedCarte wins; otherwise the highest
			// No_Interne wins. With no cards at all the result is null.
			if(Matchcards.Count == 1)
				return Matchcards[0];
			else if(Matchcards.Count > 1)
			{
				foreach(LCarte item in Matchcards)
				{
					x = item;
					if(x.No_Interne == NoPreferedCarte)
						return x;
				}
					Matchcards.Sort(new CarteDescComparer());
					return Matchcards[0];
			}
			//Sinon le premiers résultats dans l'ordre sont les mauvaises cartes (date dépassée)
			else if(BadValidityDatecards.Count == 1)
				return BadValidityDatecards[0];
			else if(BadValidityDatecards.Count > 1)
			{
				foreach(LCarte item in BadValidityDatecards)
				{
					x = item;
					if(x.No_Interne == NoPreferedCarte)
						return x;
				}
					BadValidityDatecards.Sort(new CarteDescComparer());
					return BadValidityDatecards[0];
			}
			//En dernier recours on force n'importe quel carte
			else if(OtherStorecards.Count == 1)
				return OtherStorecards[0];
			else if(OtherStorecards.Count > 1)
			{
				foreach(LCarte item in OtherStorecards)
				{
					x = item;
					if(x.No_Interne == NoPreferedCarte)
						return x;
				}
					OtherStorecards.Sort(new CarteDescComparer());
					return OtherStorecards[0];
			}
			return null;
		}

		/// <summary>
		/// Reverses the natural No_Interne order, so after Sort the highest number is at index 0.
		/// </summary>
		private class CarteDescComparer : IComparer<LCarte>
		{

			public int Compare(LCarte x, LCarte y)
			{
				return -x.No_Interne.CompareTo(y.No_Interne);
			}
		}
		#endregion
	}
}
