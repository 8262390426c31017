using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using RepGestionBase.Utilitaire;
using TemplateObjet.ParamsControl;
using TemplateObjet;
using TemplateObjet.API;
using VReport;
using VReport.Constantes;
using VReport.ReportDatas;
using VReport.Formaters;
using RepGestionBase.Utilitaire.TacheCron;
using System.Drawing;
using DalvaFen;
using logger;
using LoadResources;
using Filters;
using PdfSharp.Drawing;
using Db = RepGestionSQL;

namespace EditionsSpec.Facture
{
	/// <summary>Application permettant de mettre en forme des données pour les présenter sous la forme
	/// de facture client.</summary>
	public class Factures : VReport.VReport
	{
		/// <summary>Gestionnaire d'événement permettant de récupérer les données à l'aide de requêtes dans la base de données.</summary>
		/// <param name="LoadingTraitment">Processus de collecte des données dans la base de données.</param>
		/// <param name="SQLLink">Canal de connexion à la base de données permettant de récupérer les données.</param>
		/// <param name="ListesFactures">La liste des factures qui seront complétés.</param>
		public delegate void GetFactureDataEventHandler(ProgressTraitment LoadingTraitment, Db.ISqlConnectionsPool SQLLink, List<Facture> ListesFactures);

		#region GetFactureData
		private GetFactureDataEventHandler GetFactureData = null;
		/// <summary>Gestionnaire d'événement permettant de récupérer les données à l'aide de requêtes dans la base de données.</summary>
		public event GetFactureDataEventHandler GetFactureDatas { add { GetFactureData += value; } remove { GetFactureData -= value; } }
		#endregion

		/// <summary>
		/// Culture utilisé par le résultat sql originel.
		/// </summary>
		private CultureInfo _OriginalRenderCulture = LoadPack.CurrentCulture;

		/// <summary>Les options pour l'édition des factures.</summary>
		public CronArgsFactures OptionsFactures = null;

		/// <summary>Le filtre SQL</summary>
		public readonly FilterComponent Filter = null;

		/// <summary>Liste de toutes les factures à éditer.</summary>
		public readonly List<Facture> ListeFactures = new List<Facture>();

		/// <summary>Frais d'emballage et de port pour les livraisons en lots.</summary>
		public decimal FraisDePort = 0;

		/// <summary>Les numéros de facture dont il faut calculer chaque facture.</summary>
		private string[] _No_Debit_To_Render = null;

		/// <summary>Référence d'un destintaire de facture prédéfinie</summary>
		private Facture.ContactFacture _Destinataire = null;

		/// <summary>Indique s'il faut forcer le destinataire ou le contact par redéfinition</summary>
		private bool _ForceDestinataire = false;

		/// <summary>Permet de construire une édition de facture complète qui sera par la suite exportable.
		/// </summary>
		/// <param name="UserParam"> Params d'applications utilisateurs.</param>
		/// <param name="Filter">Filtre de requête SQL pour sélectionner les factur</param>
		/// <param name="Factures">Les factures à éditer.</param>
		public Factures(IParamsValues UserParam, FilterComponent Filter, params Facture[] Factures)
			: base(UserParam)
		{
			OptionsFactures = GetDefaultOptions(UserParam);

			this.Filter = Filter;
			ListeFactures.Clear();
			ListeFactures.AddRange(Factures);

			GetFactureDatas += new GetFactureDataEventHandler(Factures_GetFactureDatas);
		}
		/// <summary>Permet de construire une édition de facture déjà prête et sans besoins de requêtes.
		/// </summary>
		/// <param name="UserParam"> Params d'applications utilisateurs.</param>
		/// <param name="Factures">Factures complétées à éditer.</param>
		public Factures(IParamsValues UserParam, params Facture[] Factures)
			: base(UserParam)
		{
			OptionsFactures = GetDefaultOptions(UserParam);

			ListeFactures.Clear();
			ListeFactures.AddRange(Factures);
		}

		/// <summary>Permet de construire une édition de facture complète qui sera par la suite exportable.
		/// </summary>
		/// <param name="UserParam"> Params d'applications utilisateurs.</param>
		/// <param name="NoDebit">Le numéro de facture à rendre</param>
		/// <param name="Destinataire">La facture destinaitaire prédéfinie a mettre en destination du dit document, ou null.</param>
		/// <param name="Force">S'il faut forcer le le contact de la destinataire.</param>
		public Factures(IParamsValues UserParam, string NoDebit, Facture.ContactFacture Destinataire, bool Force)
			: this(UserParam, new string[] { NoDebit }, Destinataire, Force)
		{
		}

		/// <summary>Permet de construire une édition de facture complète qui sera par la suite exportable.
		/// </summary>
		/// <param name="UserParam"> Params d'applications utilisateurs.</param>
		/// <param name="NoDebit">Le numéro de facture à rendre</param>
		public Factures(IParamsValues UserParam, string NoDebit)
			: this(UserParam, new string[] { NoDebit })
		{
		}

		/// <summary>Permet de construire une édition de facture complète qui sera par la suite exportable.
		/// </summary>
		/// <param name="UserParam"> Params d'applications utilisateurs.</param>
		/// <param name="NoDebits">Les numéros de facture à rendre</param>
		/// <param name="Destinataire">La facture destinaitaire prédéfinie a mettre en destination du dit document, ou null.</param>
		/// <param name="Force">S'il faut forcer le le contact de la destinataire.</param>
		public Factures(IParamsValues UserParam, string[] NoDebits, Facture.ContactFacture Destinataire, bool Force)
			: base(UserParam)
		{
			OptionsFactures = GetDefaultOptions(UserParam);

			Filter = null;
			_No_Debit_To_Render = NoDebits;
			ListeFactures.Clear();

			GetFactureDatas += new GetFactureDataEventHandler(Factures_GetFactureDatas);

			_Destinataire = Destinataire;
			_ForceDestinataire = Force;
		}

		/// <summary>Permet de construire une édition de facture complète qui sera par la suite exportable.
		/// </summary>
		/// <param name="UserParam"> Params d'applications utilisateurs.</param>
		/// <param name="NoDebits">Les numéros de facture à rendre</param>
		public Factures(IParamsValues UserParam, string[] NoDebits)
			: base(UserParam)
		{
			OptionsFactures = GetDefaultOptions(UserParam);

			Filter = null;
			_No_Debit_To_Render = NoDebits;
			ListeFactures.Clear();

			GetFactureDatas += new GetFactureDataEventHandler(Factures_GetFactureDatas);

			_Destinataire = null;
			_ForceDestinataire = false;
		}

		/// <summary>Joindre les factures d'un autre rapport de facture au notre.</summary>
		/// <param name="factures">Le second rapport de facture.</param>
		public void Join(Factures factures)
		{
			Join(factures.ListeFactures);
		}

		/// <summary>Joindre les factures d'une autre liste.</summary>
		/// <param name="factures">La liste des factures à joindre.</param>
		public void Join(IEnumerable<Facture> factures)
		{
			ListeFactures.AddRange(factures);
		}

		/// <summary>Récupérer la culture de la facture spécifié.</summary>
		/// <param name="Facture">La facture à interroger,</param>
		/// <returns>Un CultureInfo.</returns>
		protected CultureInfo GetCulture(Facture Facture)
		{
			// The customer's culture is used only with the translate option on and a culture
			// found; otherwise the culture given to the build.
			if (Facture != null && OptionsFactures.Traduire)
				if (Facture.Client.RenderCulture != null)
					return Facture.Client.RenderCulture;
			return _OriginalRenderCulture;
		}

		/// <summary>Créer un dictionnaire de clé no magasin - contact facture</summary>
		/// <param name="ParentTraitment">Processus ancetre permettant de suivre l'état de l'opération en cours.</param>
		/// <param name="SqlLink">Canal de connexion à la base de données permettant de récupérer les données.</param>
		/// <param name="NoMags">La liste des enregistrement dont il faut récupérer le numéro</param>
		/// <returns>Un dictionnaire en fonction du numéro no dit</returns>		
		public Dictionary<string, Facture.ContactFacture> GetContactMagasins(ProgressTraitment ParentTraitment, Db.ISqlConnectionsPool SqlLink, IEnumerable<string> NoMags)
		{
			Dictionary<string, Facture.ContactFacture> datas = new Dictionary<string, Facture.ContactFacture>();
			StringBuilder builder = new StringBuilder();

			builder.Append("SELECT m.no_magasin, ");
			builder.Append(ProcedureFormatage.ChampSqlMagasin("m", "s"));

			builder.Append(", m.adresse1, m.adresse2, m.adresse3, m.code_postal, m.ville, m.tel1, m.fax, m.mail1, m.web1, p.pays, p.province, COALESCE(ph.data, '') ");
			builder.Append("FROM magasin AS m ");
			builder.Append("LEFT JOIN societe AS s ON (s.no_societe = m.no_societe) ");
			builder.Append("LEFT JOIN pays AS p ON (p.no_pays = m.no_pays) ");
			builder.Append("LEFT JOIN magasinphoto AS mp ON (mp.no_magasin = m.no_magasin AND mp.type = '");
			builder.Append(((int)LogoMagasin.Logo).ToString());
			builder.Append("') ");
			builder.Append("LEFT JOIN listesequencephoto AS lsp ON (lsp.no_sequencephoto = mp.no_sequencephoto) ");
			builder.Append("LEFT JOIN photo AS ph ON (ph.no_photo = lsp.no_photo)");

			builder.Append("WHERE {0}");


			Db.SQLDirectReader reader = new Db.SQLDirectReader(SqlLink, Db.SQLQuery.GetQueriesForWhere(builder.ToString(),
				"m.no_magasin", NoMags));
			reader.ContextData = datas;
			reader.DatasTraitment += new Db.SQLDirectReader.DataTraitmentEventHandler(reader_mag_DatasTraitment);
			reader.Execute(ParentTraitment);

			return datas;
		}

		/// <summary>Remplir le dictionnaire des factures avec les données du magasin</summary>
		/// <param name="Reader">Lecteur sql pour alimenter le dictionnaire des clients</param>
		/// <param name="SqlDataResult">La source de données</param>
		void reader_mag_DatasTraitment(Db.SQLDirectReader Reader, Db.SQLReaderResult SqlDataResult)
		{
			Dictionary<string, Facture.ContactFacture> dictionary = Reader.ContextData as Dictionary<string, Facture.ContactFacture>;

			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();

				int prop = 0;

				Facture.ContactFacture ctact = new Facture.ContactFacture();
				ctact.No = SqlDataResult.DataReader.GetString(prop++);
				// The first row for a shop wins; later rows for the same shop, for example from
				// several logos, are ignored.
				if (!dictionary.ContainsKey(ctact.No))
				{
					ctact.Titre = "";
					ctact.Nom = ProcedureFormatage.PMagasin(UserParams, ProcedureFormatage.ExtractObjects(SqlDataResult.DataReader, prop, ProcedureFormatage.NbSqlField_Magasin));
					prop += ProcedureFormatage.NbSqlField_Magasin;
					ctact.Adresse1 = SqlDataResult.DataReader.GetString(prop++);
					ctact.Adresse2 = SqlDataResult.DataReader.GetString(prop++);
					ctact.Adresse3 = SqlDataResult.DataReader.GetString(prop++);
					ctact.CP = SqlDataResult.DataReader.GetString(prop++);
					ctact.Ville = SqlDataResult.DataReader.GetString(prop++);
					ctact.Tel1 = SqlDataResult.DataReader.GetString(prop++);
					ctact.Fax = SqlDataResult.DataReader.GetString(prop++);
					ctact.Email = SqlDataResult.DataReader.GetString(prop++);
					ctact.WebSite = SqlDataResult.DataReader.GetString(prop++);
					ctact.Pays = SqlDataResult.DataReader.GetString(prop++);
					ctact.Province = SqlDataResult.DataReader.GetString(prop++);
					
					string logo = SqlDataResult.DataReader.GetString(prop++);
					// An empty string, from the COALESCE, means no logo.
					if (logo != "")
						ctact.Logo = XImageGdi.FromGdiPlusImage(StringSQL.ImgFromSQL(logo));

					dictionary.Add(ctact.No, ctact);
				}
			}
		}

		/// <summary>Créer un dictionnaire de clé no societe - contact facture</summary>
		/// <param name="ParentTraitment">Processus ancetre permettant de suivre l'état de l'opération en cours.</param>
		/// <param name="SqlLink">Canal de connexion à la base de données permettant de récupérer les données.</param>
		/// <param name="NoSocietes">La liste des enregistrement dont il faut récupérer le numéro</param>
		/// <returns>Un dictionnaire en fonction du numéro no dit</returns>
		public Dictionary<string, Facture.ContactFacture> GetContactSocietes(ProgressTraitment ParentTraitment, Db.ISqlConnectionsPool SqlLink, IEnumerable<string> NoSocietes)
		{
			Dictionary<string, Facture.ContactFacture> datas = new Dictionary<string, Facture.ContactFacture>();
			StringBuilder builder = new StringBuilder();

			builder.Append("SELECT s.no_societe, s.nom, ");
			builder.Append("s.adresse1, s.adresse2, s.adresse3, s.code_postal, s.ville, s.tel1, s.fax, s.mail1, s.web1, s.siret, p.pays, p.province, COALESCE(ph.data, '')");
			builder.Append("FROM societe AS s LEFT JOIN pays AS p ON (p.no_pays = s.no_pays) ");
			builder.Append("LEFT JOIN listesequencephoto AS lsp ON (lsp.no_sequencephoto = s.no_sequencephoto)");
			builder.Append("LEFT JOIN photo AS ph ON (ph.no_photo = lsp.no_photo)");
			builder.Append("WHERE {0}");

			Db.SQLDirectReader reader = new Db.SQLDirectReader(SqlLink, Db.SQLQuery.GetQueriesForWhere(builder.ToString(), "s.no_societe", NoSocietes));
			reader.ContextData = datas;
			reader.DatasTraitment += new Db.SQLDirectReader.DataTraitmentEventHandler(reader_soc_DatasTraitment);
			reader.Execute(ParentTraitment);

			return datas;
		}

		/// <summary>Remplir le dictionnaire des factures avec les données de la société</summary>
		/// <param name="Reader">Lecteur sql pour alimenter le dictionnaire des clients</param>
		/// <param name="SqlDataResult">La source de données</param>
		void reader_soc_DatasTraitment(Db.SQLDirectReader Reader, Db.SQLReaderResult SqlDataResult)
		{
			Dictionary<string, Facture.ContactFacture> dictionary = Reader.ContextData as Dictionary<string, Facture.ContactFacture>;

			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();

				int prop = 0;

				Facture.ContactFacture ctact = new Facture.ContactFacture();
				ctact.No = SqlDataResult.DataReader.GetString(prop++);
				if (!dictionary.ContainsKey(ctact.No))
				{
					ctact.Titre = "";
					ctact.Nom = SqlDataResult.DataReader.GetString(prop++);
					ctact.Adresse1 = SqlDataResult.DataReader.GetString(prop++);
					ctact.Adresse2 = SqlDataResult.DataReader.GetString(prop++);
					ctact.Adresse3 = SqlDataResult.DataReader.GetString(prop++);
					ctact.CP = SqlDataResult.DataReader.GetString(prop++);
					ctact.Ville = SqlDataResult.DataReader.GetString(prop++);
					ctact.Tel1 = SqlDataResult.DataReader.GetString(prop++);
					ctact.Fax = SqlDataResult.DataReader.GetString(prop++);
					ctact.Email = SqlDataResult.DataReader.GetString(prop++);
					ctact.WebSite = SqlDataResult.DataReader.GetString(prop++);
					ctact.Notes = SqlDataResult.DataReader.GetString(prop++);
					ctact.Pays = SqlDataResult.DataReader.GetString(prop++);
					ctact.Province = SqlDataResult.DataReader.GetString(prop++);
					
					string logo = SqlDataResult.DataReader.GetString(prop++);
					if (logo != "")
						ctact.Logo = XImageGdi.FromGdiPlusImage(StringSQL.ImgFromSQL(logo));

					dictionary.Add(ctact.No, ctact);
				}
			}
		}

		/// <summary>Créer un dictionnaire de clé no client - contact facture</summary>
		/// <param name="ParentTraitment">Processus ancetre permettant de suivre l'état de l'opération en cours.</param>
		/// <param name="SqlLink">Canal de connexion à la base de données permettant de récupérer les données.</param>
		/// <param name="NoClients">La liste des enregistrement dont il faut récupérer le numéro</param>
		/// <returns>Un dictionnaire en fonction du numéro no dit</returns>
		public Dictionary<string, Facture.ContactFacture> GetContactClients(ProgressTraitment ParentTraitment, Db.ISqlConnectionsPool SqlLink, IEnumerable<string> NoClients)
		{
			Dictionary<string, Facture.ContactFacture> datas = new Dictionary<string, Facture.ContactFacture>();

			StringBuilder builder = new StringBuilder();

			builder.Append("SELECT a.typeadresse, COALESCE(m.no_membre, '0'), m.ident, m.nom, m.prenom, a.raisonsociale, ");
			builder.Append("a.adresse1, a.adresse2, a.adresse3, a.code_postal, a.ville, a.tel1, a.fax, p.pays, p.province, p.codeiso ");
			builder.Append("FROM membre AS m LEFT JOIN familleclient AS fc ON (fc.no_familleclient = m.no_familleclient) ");
			builder.Append("LEFT JOIN adresses AS a ON (a.no_adresses = fc.no_adresses) ");
			builder.Append("LEFT JOIN pays AS p ON (p.no_pays = a.no_pays) ");
			builder.Append("WHERE {0}");

			StringBuilder builder2 = new StringBuilder();

			builder2.Append("SELECT a.typeadresse, COALESCE(m.no_membre, '0'), m.ident, m.nom, m.prenom, a.raisonsociale, ");
			builder2.Append("a.adresse1, a.adresse2, a.adresse3, a.code_postal, a.ville, a.tel1, a.fax, p.pays, p.province, p.codeiso ");
			builder2.Append("FROM adresses AS a LEFT JOIN membre AS m ON (a.no_membre = m.no_membre) ");
			builder2.Append("LEFT JOIN pays AS p ON (p.no_pays = a.no_pays) ");
			builder2.Append("WHERE {0}");

			List<Db.SQLQuery> query = new List<Db.SQLQuery>();
			query.AddRange(Db.SQLQuery.GetQueriesForWhere(builder.ToString(), "m.no_membre", NoClients));
			query.AddRange(Db.SQLQuery.GetQueriesForWhere(builder2.ToString(), "m.no_membre", NoClients));


			Db.SQLDirectReader reader = new Db.SQLDirectReader(SqlLink, query.ToArray());
			reader.ContextData = datas;
			reader.DatasTraitment += new Db.SQLDirectReader.DataTraitmentEventHandler(reader_cli_DatasTraitment);
			reader.Execute(ParentTraitment);

			return datas;
		}

		/// <summary>Remplir le dictionnaire des factures avec les données du client</summary>
		/// <param name="Reader">Lecteur sql pour alimenter le dictionnaire des clients</param>
		/// <param name="SqlDataResult">La source de données</param>
		void reader_cli_DatasTraitment(Db.SQLDirectReader Reader, Db.SQLReaderResult SqlDataResult)
		{
			Dictionary<string, Facture.ContactFacture> dictionary = Reader.ContextData as Dictionary<string, Facture.ContactFacture>;

			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();

				int prop = 0;
				Facture.ContactFacture ctact = new Facture.ContactFacture();
				TypeAdresses type = (TypeAdresses)SqlDataResult.DataReader.GetInt32(prop++);
				ctact.No = SqlDataResult.DataReader.GetString(prop++);
				// Rows with no member (number coalesced to "0") are ignored. Two queries feed the
				// same dictionary, so a member found by both gets the values of the row read last
				// written onto the same contact.
				if (ctact.No != "0")
				{
					if (dictionary.ContainsKey(ctact.No)) ctact = dictionary[ctact.No];
					ctact.Titre = SqlDataResult.DataReader.GetString(prop++).ToUpper();
					ctact.Nom = SqlDataResult.DataReader.GetString(prop++);
					ctact.Prenom = SqlDataResult.DataReader.GetString(prop++);
					ctact.Adresse1 = SqlDataResult.DataReader.GetString(prop++);
					ctact.Adresse2 = SqlDataResult.DataReader.GetString(prop++);
					// Company name and third address line are merged into the third line,
					// separated by a line break.
					ctact.Adresse3 = SqlDataResult.DataReader.GetString(prop++) + Environment.NewLine + SqlDataResult.DataReader.GetString(prop++);
					ctact.CP = SqlDataResult.DataReader.GetString(prop++);
					ctact.Ville = SqlDataResult.DataReader.GetString(prop++);
					ctact.Tel1 = SqlDataResult.DataReader.GetString(prop++);
					ctact.Fax = SqlDataResult.DataReader.GetString(prop++);
					ctact.Pays = SqlDataResult.DataReader.GetString(prop++);
					ctact.Province = SqlDataResult.DataReader.GetString(prop++);

					string region = SqlDataResult.DataReader.GetString(prop++);
					if (region != null && region != "")
					{
						try
						{
							// The country ISO code selects the culture used to translate this
							// customer's invoice; an unknown code is only logged as a warning and
							// the default culture stays.
							ctact.RenderCulture = CultureInfo.GetCultureInfoByIetfLanguageTag(region);
						}
						catch (Exception err) { RensarenLogs.logs.AddWarning(new Exception(LoadPack.Translate("Code région inconnu !"), err)); }
					}
					if (!dictionary.ContainsKey(ctact.No))
						dictionary.Add(ctact.No, ctact);
				}
			}
		}

		/// <summary>Obtient les données des facture de manière autonome, dans le cas où il n'y a pas d'autres
		/// rapports associés à cette instance.</summary>
		private void Factures_GetFactureDatas(ProgressTraitment LoadingTraitment, Db.ISqlConnectionsPool SQLLink, List<Facture> ListeFactures)
		{
			// Récupérer les entivtes
			string Query = GetFilterQuery(OptionsFactures.NoDevise);

			// A non-empty SQL filter takes precedence over the list of sale numbers; with neither,
			// every sale is read.
			if (Filter != null && Filter.SQLFilter != "")
			{
				Query += " WHERE " + Filter.SQLFilter;
			}
			else if (_No_Debit_To_Render != null)
			{
				Query += " WHERE l.no_ligvte IN (" + StringSQL.GenerationIN(_No_Debit_To_Render) + ")";
			}

			Dictionary<string, Facture> dictionary = new Dictionary<string, Facture>();

			Db.SQLDirectReader reader = new Db.SQLDirectReader(SQLLink, Query);
			reader.ContextData = dictionary;
			reader.DatasTraitment += new Db.SQLDirectReader.DataTraitmentEventHandler(facture_reader_DatasTraitment);
			reader.Execute(LoadingTraitment);

			if (dictionary.Count < 1)
				return;

			Dictionary<FactureTauxRemiseKey, decimal> remisesParFactureEtTauxTVA = new Dictionary<FactureTauxRemiseKey, decimal>();
			Dictionary<string, decimal> totalRemisesArticleParFacture = new Dictionary<string, decimal>();
			Dictionary<string, decimal> totalRemisesParFacture = new Dictionary<string, decimal>();
			// Récupérer les informations sur les clients
			List<object> Cols = new List<object>();
			List<string> NoMembre = new List<string>();
			foreach (var entry in dictionary.Values)
			{
				Facture Facture = entry;
				Cols.Add(Facture.NoDebit);
				// When the recipient is forced the customer contacts are not loaded, since the
				// given recipient replaces them.
				if (Facture.Client.No != null && Facture.Client.No != "" && !_ForceDestinataire)
					NoMembre.Add(Facture.Client.No);
			}
			if (NoMembre.Count > 0 && Cols.Count > 0)
			{
				Dictionary<string, Facture.ContactFacture> contacts = GetContactClients(LoadingTraitment, SQLLink, NoMembre.ToArray());
				foreach (var entry in dictionary.Values)
				{
					Facture Facture = entry;

					if (Facture.Client.No != null && Facture.Client.No != "")
					{
						if (contacts.ContainsKey(Facture.Client.No))
						{
							// Notes come from the sale, not the customer record, so they are kept
							// across the contact swap.
							string notes = Facture.Client.Notes;
							Facture.Client = (Facture.ContactFacture)AutoObject.StaticClone(contacts[Facture.Client.No]);
							Facture.Client.Notes = notes;
						}
					}
				}
			}
			if (_Destinataire != null)
			{
				foreach (var entry in dictionary.Values)
				{
					Facture Facture = entry;

					if (_ForceDestinataire || Facture.Client.No == null || Facture.Client.No == "")
					{
						string notes = Facture.Client.Notes;
						// Each invoice gets its own copy of the given recipient, so later changes
						// to one invoice do not affect the others; the given notes win unless they
						// are null.
						Facture.Client = (Facture.ContactFacture)AutoObject.StaticClone(_Destinataire);
						if (_Destinataire.Notes == null)
							Facture.Client.Notes = notes;
					}
				}
			}

			#region Details

			Query = "SELECT d.no_ligvte, d.no_sous_famille, COALESCE(d.no_article, '0'), d.code, ";
			Query += ProcedureFormatage.ChampModele("m", "c", "n1", "n2", "n3", "n4") + ", ";
			Query += ProcedureFormatage.ChampSqlSousFamille("rfs") + ", ";
			Query += "lt.libelle, d.pv, d.qt_vte, d.pvt, d.taxe1, d.taxe2, d.remise, c.no_sequencephoto, d.statutvte ";
			Query += "FROM detvte AS d LEFT JOIN sous_famille AS rfs ON (rfs.no_sous_famille = d.no_sous_famille) ";
			Query += "LEFT JOIN article AS a ON (a.no_article = d.no_article) LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) ";
			Query += "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1) ";
			Query += "LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2) LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3) ";
			Query += "LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4) WHERE {0}";

			Db.SQLDirectReader detailsReader = new Db.SQLDirectReader(SQLLink, Db.SQLQuery.GetQueriesForWhere(Query, "d.no_ligvte", Cols));
			detailsReader.DatasTraitment += new Db.SQLDirectReader.DataTraitmentEventHandler(delegate(Db.SQLDirectReader Reader, Db.SQLReaderResult SqlDataResult)
			{
				while (SqlDataResult.DataReader.Read())
				{
					Reader.CancelCheck();

					Facture Facture = null;
					int prop = 0;
					string NoDebit = SqlDataResult.DataReader.GetString(prop++);
					if (dictionary.ContainsKey(NoDebit))
					{
						Facture = dictionary[NoDebit];
					}
					else
					{
						Facture = new Facture();
						dictionary.Add(NoDebit, Facture);
					}
					string Made = SqlDataResult.DataReader.GetString(prop++);
					string NoArticle = SqlDataResult.DataReader.GetString(prop++);
					string Designation = SqlDataResult.DataReader.GetString(prop++);

					if (Designation == null)
						Designation = "";
					else
						Designation = Designation.Trim();

					String ObjetDesc;
					// A line with no article (number coalesced to "0") and a non-null department
					// field is described from its department: the model fields are skipped and the
					// designation is read from the first department column.
					if (NoArticle == "0" && SqlDataResult.DataReader.GetString(prop + ProcedureFormatage.NbSqlField_Modele) != null)
					{
						prop += ProcedureFormatage.NbSqlField_Modele;
						Designation = SqlDataResult.DataReader.GetString(prop);
						ObjetDesc = ProcedureFormatage.PSousFamille(UserParams, ProcedureFormatage.ExtractObjects(dr: SqlDataResult.DataReader, index: prop, nb: ProcedureFormatage.NbSqlField_RFS));
						// The extra 1 skips the size label column, so that in both branches prop
						// ends on the unit price.
						prop += ProcedureFormatage.NbSqlField_RFS + 1;
					}
					else
					{
						ObjetDesc = ProcedureFormatage.FormatModele(OptionsFactures.DesignationModele, true, ProcedureFormatage.ExtractObjects(dr: SqlDataResult.DataReader, index: prop, nb: ProcedureFormatage.NbSqlField_Modele));
						prop += ProcedureFormatage.NbSqlField_Modele;
						prop += ProcedureFormatage.NbSqlField_RFS;
						string oldObjDesc = ObjetDesc;
						// Article lines append the size label on a new line under the model
						// description, translated in the invoice's culture.
						ObjetDesc = oldObjDesc + Environment.NewLine + LoadPack.Translate(GetCulture(Facture), "Taille") + " " + SqlDataResult.DataReader.GetString(prop++);
					}
					decimal prix = SqlDataResult.DataReader.GetDecimal(prop++);
					int qt = SqlDataResult.DataReader.GetInt32(prop++);
					decimal PUTTC = SqlDataResult.DataReader.GetDecimal(prop++);
					decimal TauxTVA = SqlDataResult.DataReader.GetDecimal(prop++);
					decimal MontantTTC = SqlDataResult.DataReader.GetDecimal(prop++);
					decimal remise = SqlDataResult.DataReader.GetDecimal(prop++);
					// The tax column holds a multiplier such as 1.20, so subtracting 1 gives the
					// rate 0.20 used for the discount key and the line.
					decimal TxTVA = TauxTVA - 1;
					// Lines with zero quantity are dropped entirely, and their discount is not
					// counted either.
					if (qt != 0)
					{
						// Article discounts are summed both per invoice and VAT rate, to become
						// one discount line per rate, and per invoice, to be subtracted later from
						// the payment-side discount total so it is not counted twice.
						if (remise != 0)
						{
							FactureTauxRemiseKey key = new FactureTauxRemiseKey();
							key.NoFacture = NoDebit;
							key.Taux = TxTVA;

							if (remisesParFactureEtTauxTVA.ContainsKey(key))
								remisesParFactureEtTauxTVA[key] += remise;
							else
								remisesParFactureEtTauxTVA.Add(key, remise);

							if (totalRemisesArticleParFacture.ContainsKey(NoDebit))
								totalRemisesArticleParFacture[NoDebit] += remise;
							else
								totalRemisesArticleParFacture.Add(NoDebit, remise);
						}
						// The detail is built from the stored line total, not from price times
						// quantity, so promotions already appear in the amount.
						Facture.DetFacture det = Facture.DetFacture.CreateFromPVTttc(Designation, Made, ObjetDesc, PUTTC, TauxTVA - 1, qt);
						det.NoSequencePhoto = SqlDataResult.DataReader.GetString(prop++);

						StatutVte statut = (StatutVte)SqlDataResult.DataReader.GetInt32(prop++);

						// When the stored line total differs from unit price times quantity, the
						// rate shown is 1 - total / (price * qty); for price 50, qty 2 and total
						// 80 this is 1 - 80/100 = 20 %.
						if (PUTTC != prix * qt && prix != 0)
						{
							switch (statut)
							{
								case StatutVte.SOLDE:
									det.Designation = LoadPack.StringLangFormat(GetCulture(Facture),
										"{0}, promotion de {1:p0}",
										det.Designation, 1 - (PUTTC / (prix * qt)));
									break;

								case StatutVte.VENTE:
									det.Designation = LoadPack.StringLangFormat(GetCulture(Facture),
										"{0}, soldé à {1:p0}",
										det.Designation, 1 - (PUTTC / (prix * qt)));
									break;
							}
						}

						Facture.Details.Add(det);
					}
				}
			});
			detailsReader.Execute(LoadingTraitment);

			#endregion

			foreach (var entry in dictionary.Values)
			{
				ListeFactures.Add(entry);
			}

			#region Remises / Rabais / Ristournes

			{
				// Payments and discounts are read after the invoices have been added to the list;
				// they are attached to the same objects, so the list sees them.
				Query = "SELECT m.no_ligvte, r.libelle, m.rg, r.flag ";
				Query += "FROM modreg AS m LEFT JOIN reglement AS r ON (r.no_reglement = m.no_reglement)";
				Query += "WHERE ({0})";

				Db.SQLDirectReader readerDetReg = new Db.SQLDirectReader(SQLLink, Db.SQLQuery.GetQueriesForWhere(Query, "m.no_ligvte", Cols));
				readerDetReg.DatasTraitment += new Db.SQLDirectReader.DataTraitmentEventHandler(delegate(Db.SQLDirectReader Reader2, Db.SQLReaderResult SqlDataResult)
				{
					while (SqlDataResult.DataReader.Read())
					{
						Reader2.CancelCheck();

						Facture Facture = null;
						int prop = 0;
						string NoDebit = SqlDataResult.DataReader.GetString(prop++);
						if (dictionary.ContainsKey(NoDebit))
						{
							Facture = dictionary[NoDebit];
						}
						else
						{
							Facture = new Facture();
							dictionary.Add(NoDebit, Facture);
						}

						string DetailDesc = SqlDataResult.DataReader.GetString(prop++);
						decimal MontantReg = SqlDataResult.DataReader.GetDecimal(prop++);
						ComportementReglement Remise = (ComportementReglement)SqlDataResult.DataReader.GetInt32(prop++);

						if (MontantReg != 0)
						{
							// == Rabbais
							if ((Remise & ComportementReglement.Type_Reglement) == ComportementReglement.Remise ||
								(Remise & ComportementReglement.Type_Reglement) == ComportementReglement.RemiseAuto ||
								(Remise & ComportementReglement.Type_Reglement) == ComportementReglement.Remisefidelite)
							{
								if (totalRemisesParFacture.ContainsKey(NoDebit))
									totalRemisesParFacture[NoDebit] += MontantReg;
								else
									totalRemisesParFacture.Add(NoDebit, MontantReg);
								// Counted discounts must not also be added as payments.
								continue;
							}
							// == Ristournes
							else if ((Remise & ComportementReglement.Type_Reglement) == ComportementReglement.ChequeAuto)
							{
								// Ignorées
							}
							// == Remises et règlements
							else if (!((Remise & ComportementReglement.Type_Reglement) == ComportementReglement.BonCadeaux &&
										UserParams.Comportement.RbRemise && UserParams.Comportement.DateDActivation.Date <= Facture.DateCreation.Date))
								Facture.Reglements.Add(new Facture.DetailReg(Facture.DateCreation, String.Format(DetailDesc, Facture.Monnaie2ndLibelle), MontantReg));
						}

					}
				});
				readerDetReg.Execute(LoadingTraitment);
			}

			// Ajout des détails des remises par taux de TVA
			foreach (var entry in remisesParFactureEtTauxTVA)
			{
				var key = entry.Key;
				Facture facture = dictionary[key.NoFacture];
				var culture = GetCulture(facture);
				decimal remise = entry.Value;
				facture.Details.Add(Facture.DetFacture.CreateFromPVTttc(
					LoadPack.Translate(culture, "RE"),
					null,
					LoadPack.Translate(culture, "Remise"),
					-remise,
					key.Taux,
					1)
				);
			}

			// Ajout du total des remises articles s'il n'a pas été détaillé par taux de TVA
			foreach (var entry in dictionary.Values)
			{
				Facture Facture = entry;

				// Payment-side discounts (invoice discount, automatic invoice discount, invoice
				// promotion) are turned into a single zero-rate line, after removing the part
				// already shown per VAT rate; for 30 in payment discounts and 20 in article
				// discounts, a line of -10 is added.
				if (totalRemisesParFacture.ContainsKey(Facture.NoDebit))
				{
					decimal remise = 0;
					if (totalRemisesArticleParFacture.ContainsKey(Facture.NoDebit))
					{
						// Seule prise en compte de celles qui non pas été détaillé par taux de TVA
						remise = totalRemisesParFacture[Facture.NoDebit] - totalRemisesArticleParFacture[Facture.NoDebit];
					}
					else
						remise = totalRemisesParFacture[Facture.NoDebit];

					if (remise != 0)
					{
						var culture = GetCulture(Facture);
						Facture.Details.Add(Facture.DetFacture.CreateFromPVTttc(
							LoadPack.Translate(culture, "RE"),
							null,
							LoadPack.Translate(culture, "Remise"),
							-remise,
							0,
							1)
						);
					}
				}

				// Invalidate is called after every line has been added so that totals computed by
				// the invoice take the discount lines into account.
				Facture.Invalidate();

				// An invoice with no line gets an empty line, so it still produces at least one
				// row and its page.
				if (Facture.Details.Count == 0)
					Facture.Details.Add(new Facture.DetFacture("", ""));
			}

			#endregion

			#region SocieteEmmettrice
			BindFournisseurs(LoadingTraitment, SQLLink, ListeFactures);
			#endregion

		}

		/// <summary>Charger les données des fournisseurs</summary>
		/// <param name="LoadTraitment">Processus permettant de suivre l'état de l'opération en cours.</param>
		/// <param name="SqlPool">Les différents chemins d'accès possibles plateforme permettant d'accéder à la base de données.</param>
		/// <param name="ListeFactures">Le tableau de factures à charger d'un point de vue fournisseur.</param>
		public void BindFournisseurs(ProgressTraitment LoadTraitment, Db.ISqlConnectionsPool SqlPool, List<Facture> ListeFactures)
		{
			// A null list means this report's own list.
			if (ListeFactures == null)
				ListeFactures = this.ListeFactures;

			// Pour chaque facture, récupérer son fournisseur
			List<string> UniqueFournisseur = new List<string>();

			foreach (Facture Facture in ListeFactures)
			{
				if (Facture.Fournisseur.No != null && Facture.Fournisseur.No != "")
				{
					if (!UniqueFournisseur.Contains(Facture.Fournisseur.No))
						UniqueFournisseur.Add(Facture.Fournisseur.No);
				}
			}

			Dictionary<string, Facture.ContactFacture> Dictionary = null;
			switch (OptionsFactures.Emetteur)
			{
				case CronArgsFactures.FacturesAdrMethods.MagasinVendeur:
				case CronArgsFactures.FacturesAdrMethods.Magasin:
					Dictionary = GetContactMagasins(LoadTraitment, SqlPool, UniqueFournisseur.ToArray());
					break;

				case CronArgsFactures.FacturesAdrMethods.SocieteVendeuse:
				case CronArgsFactures.FacturesAdrMethods.Societe:
					Dictionary = GetContactSocietes(LoadTraitment, SqlPool, UniqueFournisseur.ToArray());
					break;
			}

			for (int i = 0; i < ListeFactures.Count; i++)
			{
				Facture Facture = ListeFactures[i];

				// Invoices with no issuer number keep their contact; for a custom issuer no
				// dictionary is loaded and the shared contact stays.
				if (Facture.Fournisseur.No != null && Facture.Fournisseur.No != "")
				{
					if (Dictionary != null && Dictionary.ContainsKey(Facture.Fournisseur.No))
						Facture.Fournisseur = Dictionary[Facture.Fournisseur.No];
				}
			}
		}

		/// <summary>Méthode static permettant de retourner un objet ContactFacture prérempli à partir
		/// des données contenues dans l'objet CronArgsFactures fournit.</summary>
		/// <param name="OptionsFactures">Les options d'édition des factures.</param>
		/// <returns>Un objet ContactFacture valide.</returns>
		public static Facture.ContactFacture CreateDefaultContact(CronArgsFactures OptionsFactures)
		{
			Facture.ContactFacture contact = new Facture.ContactFacture();

			// Only the custom issuer modes fill the contact; the shop and company modes return an
			// empty contact whose number is set per sale later.
			switch (OptionsFactures.Emetteur)
			{
				case CronArgsFactures.FacturesAdrMethods.Autre:
				case CronArgsFactures.FacturesAdrMethods.Magasin:
				case CronArgsFactures.FacturesAdrMethods.Societe:
					contact.No = OptionsFactures.CustomNo;
					contact.Nom = OptionsFactures.CustomNom;
					contact.Adresse1 = OptionsFactures.CustomAdr1;
					contact.Adresse2 = OptionsFactures.CustomAdr2;
					contact.CP = OptionsFactures.CustomCP;
					contact.Ville = OptionsFactures.CustomVille;
					contact.Pays = OptionsFactures.CustomPays;
					contact.Fax = OptionsFactures.CustomFax;
					contact.Tel1 = OptionsFactures.CustomTel;
					contact.Notes = OptionsFactures.CustomSIRET;
					contact.Email = OptionsFactures.CustomEmail;
					contact.WebSite = OptionsFactures.CustomSite;
					break;
			}

			return contact;
		}

		/// <summary>Remplir toutes les factures avec les données les concernant</summary>
		/// <param name="Reader">Objet permettant de suivre l'état d'une connexion ou requête SQL dans le cas d'un traitement necessitant l'utilisation d'une requête SQL.</param>
		/// <param name="SqlDataResult">Données réelles provenant du serveur SQL</param>
		private void facture_reader_DatasTraitment(Db.SQLDirectReader Reader, Db.SQLReaderResult SqlDataResult)
		{
			Dictionary<string, Facture> dictionary = Reader.ContextData as Dictionary<string, Facture>;
			
			// Destinataire
			Facture.ContactFacture destinataire = CreateDefaultContact(OptionsFactures);

			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();

				Facture Facture;
				int prop = 0;
				// obligatoires
				string NoDebit = SqlDataResult.DataReader.GetString(prop++);
				if (dictionary.ContainsKey(NoDebit))
				{
					Facture = dictionary[NoDebit];
				}
				else
				{
					Facture = new Facture();
					Facture.FraisDePort = FraisDePort;
					dictionary.Add(NoDebit, Facture);
				}
				long No = SqlDataResult.DataReader.GetInt64(prop++);
				DateTime DateVente = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(prop++));
				int Caisse = SqlDataResult.DataReader.GetInt32(prop++);
				int NoMagasin = SqlDataResult.DataReader.GetInt32(prop++);

				Facture.NoDebit = NoDebit;
				// The invoice number combines sale date, shop code on three digits, till on two
				// and the formatted sequence; for 5 March 2024, shop 12, till 3 this gives
				// "050324-012-03-" followed by the code.
				Facture.NoFacture = "" + DateVente.ToString("ddMMyy") + "-" + NoMagasin.ToString("000") + "-" + Caisse.ToString("00") + "-" + ProcedureFormatage.PCode(UserParams, No);
				Facture.DateCreation = DateVente;
				Facture.DateExigible = OptionsFactures.Exigibilite;

				Facture.Client.No = SqlDataResult.DataReader.GetString(prop++);

				// The query always returns shop code, shop number and company number in this
				// order. Each branch reads at most one of the last two and leaves prop on the
				// member code, so the column order of GetFilterQuery must not change.
				switch (OptionsFactures.Emetteur)
				{
					case CronArgsFactures.FacturesAdrMethods.Autre:
					case CronArgsFactures.FacturesAdrMethods.Magasin:
					case CronArgsFactures.FacturesAdrMethods.Societe:
						// With a custom issuer, every invoice shares the same contact object built
						// once before the loop.
						Facture.Fournisseur = destinataire;
						prop++;
						prop++;
						break;

					case CronArgsFactures.FacturesAdrMethods.MagasinVendeur:
						Facture.Fournisseur.No = SqlDataResult.DataReader.GetString(prop++);
						++prop;
						break;

					case CronArgsFactures.FacturesAdrMethods.SocieteVendeuse:
						// The pre-increment skips the shop number and reads the company number.
						Facture.Fournisseur.No = SqlDataResult.DataReader.GetString(++prop);
						++prop;
						break;
				}

				// Divers
				Facture.Client.Notes = SqlDataResult.DataReader.GetString(prop++);
				Facture.MonnaieLibelle = SqlDataResult.DataReader.GetString(prop++);
				Facture.Monnaie2ndLibelle = SqlDataResult.DataReader.GetString(prop++);
				// A store without a second currency has no second parity: it stays the neutral one.
				bool SansSeconde = SqlDataResult.DataReader.IsDBNull(prop + 2);
				Facture.PariteMonnaie = new Parite(SqlDataResult.DataReader.GetDecimal(prop++), SqlDataResult.DataReader.GetInt32(prop++),
															SansSeconde ? 1 : SqlDataResult.DataReader.GetDecimal(prop), SansSeconde ? (int)CalculParite.Multiplie : SqlDataResult.DataReader.GetInt32(prop + 1));
				prop += 2;
				Facture.MonnaieDeviseLibelle = SqlDataResult.DataReader.GetString(prop++);
				// Without a target currency the invoice currency is used and the currency rate and
				// its calculation mode are not read.
				if (Facture.MonnaieDeviseLibelle == null || Facture.MonnaieDeviseLibelle == "")
				{
					Facture.MonnaieDeviseLibelle = Facture.MonnaieLibelle;
				}
				else
				{
					Facture.PariteMonnaieDevise = SqlDataResult.DataReader.GetDecimal(prop++);
					Facture.CalculPariteDevise = (CalculParite)SqlDataResult.DataReader.GetInt32(prop++);
				}
			}
		}

		/// <summary>Obtenir le QUERY de base pour la liste des factures.</summary>
		/// <param name="NoDevise">Le numéro de devise pour utiliser ou pas la parité d'une seconde monnaie.</param>
		/// <returns>La requête de base, sans clause WHERE.</returns>
		public static string GetFilterQuery(String NoDevise)
		{
			StringBuilder builder = new StringBuilder();

			builder.Append("SELECT l.no_ligvte, l.n_debit, UPPER(e.date_vte), e.caisse, m.code_magasin, c.no_membre, e.no_magasin, m.no_societe, code.code, m1.nom ");
			builder.Append(", m2.nom, p1.parite, p1.flag, p2.parite, p2.flag, md.nom, p3.parite, p3.flag ");
			builder.Append(" FROM ligvte AS l LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) ");
			builder.Append("LEFT JOIN carte AS c ON (c.no_carte = l.no_carte) LEFT JOIN codecarte AS cc ON (cc.no_carte = c.no_carte) LEFT JOIN code ON (code.no_code = cc.no_code) ");

			builder.Append("LEFT JOIN monnaies AS m1 ON (m1.no_monnaies = m.no_monnaies) ");
			builder.Append("LEFT JOIN monnaies AS m2 ON (m2.no_monnaies = m.no_double_monnaie) ");
			// The target currency and its rate are joined on the given currency number; an empty
			// number joins them on no row, so md and p3 stay null.
			if (NoDevise != "")
				builder.Append(String.Format("LEFT JOIN monnaies AS md ON (md.no_monnaies = '{0}') ", (NoDevise ?? "").Replace("'", "''")));
			else
				builder.Append("LEFT JOIN monnaies AS md ON (1 = 0) ");
			// A rate applies when it starts on or before the sale date and ends strictly after it,
			// so a rate ending on the sale day is not used.
			builder.Append("LEFT JOIN parites AS p1 ON (p1.no_monnaies = m1.no_monnaies AND p1.date_debut <= e.date_vte AND p1.date_fin > e.date_vte) ");
			builder.Append("LEFT JOIN parites AS p2 ON (p2.no_monnaies = m2.no_monnaies AND p2.date_debut <= e.date_vte AND p2.date_fin > e.date_vte) ");
			if (NoDevise != "")
				builder.Append("LEFT JOIN parites AS p3 ON (p3.no_monnaies = md.no_monnaies AND p3.date_debut <= e.date_vte AND p3.date_fin > e.date_vte) ");
			else
				builder.Append("LEFT JOIN parites AS p3 ON (1 = 0) ");

			return builder.ToString();
		}

		/// <summary>Récupérer les options pour l'edition des factures depuis les paramètres de l'utilisateurs</summary>
		/// <param name="UserParams">Les paramètres à interroger</param>
		/// <returns>Un CronArgsFactures</returns>
		public static CronArgsFactures GetDefaultOptions(IParamsValues UserParams)
		{
			CronArgsFactures Option = new CronArgsFactures();
			try
			{
				// Récupérer les options de bases
				string Name = UserParams.GetString("FacturesC_EmetteurC_RS");
				// A company name in the settings switches to a custom issuer; otherwise a boolean
				// picks company or shop of the sale.
				if (Name != "")
				{
					Option.Emetteur = CronArgsFactures.FacturesAdrMethods.Autre;
					Option.CustomNom = Name;
					Option.CustomAdr1 = UserParams.GetString("FacturesC_EmetteurC_ADR1");
					Option.CustomAdr2 = UserParams.GetString("FacturesC_EmetteurC_ADR2");
					Option.CustomCP = UserParams.GetString("FacturesC_EmetteurC_CP");
					Option.CustomVille = UserParams.GetString("FacturesC_EmetteurC_VILLE");
					Option.CustomPays = UserParams.GetString("FacturesC_EmetteurC_PAYS");
					Option.CustomTel = UserParams.GetString("FacturesC_EmetteurC_TEL");
					Option.CustomFax = UserParams.GetString("FacturesC_EmetteurC_FAX");
					Option.CustomEmail = UserParams.GetString("FacturesC_EmetteurC_EMAIL");
					Option.CustomSite = UserParams.GetString("FacturesC_EmetteurC_SITE");
					Option.CustomSIRET = UserParams.GetString("FacturesC_EmetteurC_RCS");
				}
				else
				{
					Option.Emetteur = UserParams.GetBool("FacturesC_Emetteur") ?
						CronArgsFactures.FacturesAdrMethods.SocieteVendeuse :
						CronArgsFactures.FacturesAdrMethods.MagasinVendeur;
				}

				Option.UseTTC = UserParams.GetBool("FacturesC_ttc");
				Option.Traduire = UserParams.GetBool("FacturesC_Trad");
				Option.TitreMixe = UserParams.GetBool("FacturesC_Mixte");
				Option.EquivSecondeMonnaie = UserParams.GetBool("FacturesC_EqSM");
				Option.SeulementFactureAvecSoldeNonNul = false;
				Option.MontrerSIRET = true;
			}
			catch { }

			return Option;
		}

		public override void OnCreateTraitment(ProgressTraitment TraitmentToUpdate)
		{
			TraitmentToUpdate.Title = LoadPack.Translate("Edition Facture client");
			if (GetFactureData != null)
			{
				TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Collecte des données"),
					LoadPack.Translate("Les données à présenter sont recherchées sur le serveur de bases de données"),
					false));
			}

			TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mise en forme des données"),
				LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées"),
				false));
		}

		/// <summary>Méthode appelé lorsque l'objet doit créer les données
		/// brutes à partir des macro et autres élements non calculés</summary>
		/// <param name="SQLLink">le lien SQL de la base de données ouverte</param>
		/// <param name="BuildTraitment">Traitement utilisé pour le processus</param>
		/// <param name="RenderCulture">Information sur la culture en cours</param>
		protected override DataSet OnBuild(Db.ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
		{
			// The step counter must follow the steps declared in OnCreateTraitment; the data step
			// exists only when a loader is attached.
			BuildTraitment.Stats.ChangeToStep(0, 3);
			BuildTraitment.Stats.CurrentNbMade++;

			_OriginalRenderCulture = RenderCulture;

			#region (1/3)
			if (GetFactureData != null)
			{
				GetFactureData(BuildTraitment, SQLLink, this.ListeFactures);
				BuildTraitment.Stats.ChangeToStep(1, 3);
				BuildTraitment.Stats.CurrentNbMade++;
			}
			#endregion

			#region (2/3)

			// Déclaration du format de réponse pour la base du rapport.
			Options |= ReportOptions.USE_HEADER_no_border_bottom | ReportOptions.USE_SUBTITLE;
			SetName(LoadPack.Translate("Edition des factures clients"));

			// Optimisation des options
			Options &= ~ReportOptions.TREEVIEW_SHOW_ID;
			Options &= ~ReportOptions.USE_COUNTER;
			Options &= ~ReportOptions.REPORT_TITLE_CR_ON_FIRST_BAND_LEVEL;
			Options &= ~ReportOptions.LEVEL_MULTI_HEADER;
			Options |= ReportOptions.SUB_LEVEL_EACH_ON_NEW_PAGE;
			Options &= ~ReportOptions.REPORT_MULTI_HEADER;
			Options |= ReportOptions.LOGO_VISIBLE;

			ColumnsDesc.Clear();
			LevelsDesc.Clear();
			DetailsDesc.Clear();

			// Mise en forme des données pour l'affichage du tableau croisé.
			Description[RenderCulture] = LoadPack.Translate(RenderCulture, "Factures clients");
			RefTitle[RenderCulture] = LoadPack.Translate(RenderCulture, "Lg.");

			int NbColumn = 0;
			LevelsDesc.Add(new VReport.Configuration.LevelParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("No. Facture"), "", "", ElementFieldType.CodeBon));
			LevelsDesc.Add(new VReport.Configuration.LevelParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("No. Ligne"), "", "", ElementFieldType.Texte));

			NbColumn = 0;
			if (OptionsFactures.TypePhoto != CronArgsFactures.PhotoFacture.None)
			{
				ColumnsDesc.Add(new VReport.Configuration.ColumnParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("Photo"), "", "", ElementFieldType.Image, VReportAgregatMode.Invariant));
				string FixedSize = null;
				switch (OptionsFactures.TypePhoto)
				{
					case CronArgsFactures.PhotoFacture.Max: FixedSize = "WWWWWWWW"; break;
					case CronArgsFactures.PhotoFacture.Min: FixedSize = "WWWW"; break;
				}
				// A sample width sets the photo column size; other photo sizes leave it free.
				ColumnsDesc[ColumnsDesc.Count - 1].FixedSizeTo = FixedSize;
			}
			ColumnsDesc.Add(new VReport.Configuration.ColumnParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("Réf."), "", "", ElementFieldType.Texte, VReportAgregatMode.Invariant));
			ColumnsDesc[ColumnsDesc.Count - 1].NormalStyle.TextStyle |= FontStyle.Bold;
			if (UserParams.GetBool("FacturesC_RFS"))
			{
				VReport.Configuration.ColumnParameter Item = new VReport.Configuration.ColumnParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("Rayon"), "", "", ElementFieldType.Reference, VReportAgregatMode.Invariant);
				Item.LibRequest = "SELECT no_sous_famille::varchar, '', CONCAT(code_rfs::varchar, CONCAT(' - '::varchar, libelle::varchar)::varchar) FROM sous_famille";
				ColumnsDesc.Add(Item);
			}
			// The description column is the one widened to fill the page; it must be set before
			// NbColumn moves past it.
			AutoSizeableColumn = NbColumn;
			ColumnsDesc.Add(new VReport.Configuration.ColumnParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("Désignation"), "", "", ElementFieldType.Texte, VReportAgregatMode.Invariant));
			ColumnsDesc.Add(new VReport.Configuration.ColumnParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("%TVA"), "", LoadPack.Translate("Taux de TVA appliqué à cet article"), ElementFieldType.Percentage, VReportAgregatMode.Invariant));
			if (OptionsFactures.UseTTC) ColumnsDesc.Add(new VReport.Configuration.ColumnParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("P.U.TTC."), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
			else ColumnsDesc.Add(new VReport.Configuration.ColumnParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("P.U.HT."), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
			ColumnsDesc[ColumnsDesc.Count - 1].ClearZeros = false;
			ColumnsDesc.Add(new VReport.Configuration.ColumnParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("Qté."), "", "", ElementFieldType.Quantity, VReportAgregatMode.Invariant));
			ColumnsDesc[ColumnsDesc.Count - 1].ClearZeros = false;
			if (OptionsFactures.UseTTC) ColumnsDesc.Add(new VReport.Configuration.ColumnParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("Montant TTC."), "", LoadPack.Translate("Montant toutes taxes comprises"), ElementFieldType.Money, VReportAgregatMode.Invariant));
			else ColumnsDesc.Add(new VReport.Configuration.ColumnParameter(RenderCulture, NbColumn++, "", LoadPack.Translate("Montant HT."), "", LoadPack.Translate("Montant hors taxes"), ElementFieldType.Money, VReportAgregatMode.Invariant));
			ColumnsDesc[ColumnsDesc.Count - 1].ClearZeros = false;

			#endregion

			#region (3/3)

			BuildTraitment.Stats.CurrentNbMade++;

			DataSet datas = new DataSet(BuildTraitment, SQLLink, this, RenderCulture);

			BuildTraitment.Stats.CurrentNbMade++;
			
			#region Tri

			// Tri en fonction du critère dévloppé.
			switch (OptionsFactures.Sorting)
			{
				case CronArgsFactures.FacturesSortMethods.Nom:
					ListeFactures.Sort(new SortFactByName());
					break;
				case CronArgsFactures.FacturesSortMethods.CodePostaux:
					ListeFactures.Sort(new SortFactByCodePostal());
					break;
				case CronArgsFactures.FacturesSortMethods.Date:
					ListeFactures.Sort(new SortFactByDate());
					break;

				// Any unknown sort mode stops the build with an exception rather than leaving the
				// invoices in load order.
				default:
					throw new NotSupportedException(LoadPack.StringFormat("«{0}» n'est pas un tri implémenté !", OptionsFactures.Sorting));
			}

			#endregion

			// Ajout des données
			foreach (Facture Facture in ListeFactures)
			{
				// With this option, invoices with nothing left to pay are skipped.
				if (OptionsFactures.SeulementFactureAvecSoldeNonNul && Facture.NetAPayer == 0)
					continue;

				int Line = 1;
				foreach (Facture.DetFacture Det in Facture.Details)
				{
					// Montants
					decimal prixUnit, montantLigne;
					if (OptionsFactures.UseTTC)
					{
						prixUnit = Facture.ConvertToDevise(Det.PUTTC, UserParams.Comportement.TailleDecimal);
						montantLigne = Facture.ConvertToDevise(Det.MontantTTC, UserParams.Comportement.TailleDecimal);
					}
					else
					{
						prixUnit = Facture.ConvertToDevise(Det.PUHT, UserParams.Comportement.TailleDecimal);
						montantLigne = Facture.ConvertToDevise(Det.MontantHT, UserParams.Comportement.TailleDecimal);
					}
					
					// Values must follow the column order set above, including the optional photo
					// and department columns under the same conditions.
					List<object> Contenu = new List<object>();
					Contenu.Add(Facture.NoFacture);
					Contenu.Add(Line++);
					if (OptionsFactures.TypePhoto != CronArgsFactures.PhotoFacture.None)
						Contenu.Add(Det.NoSequencePhoto);
					Contenu.Add(Det.Ref);
					if (UserParams.GetBool("FacturesC_RFS"))
						Contenu.Add(Det.RFS);
					Contenu.Add(Det.Designation);
					Contenu.Add(Det.TauxTVA);
					Contenu.Add(prixUnit);
					Contenu.Add(Det.Qte);
					Contenu.Add(montantLigne);
					datas.AddData(Contenu.ToArray());
				}
			}
			
			#endregion

			return datas;
		}

		/// <summary>Méthode permettant de récupérer une description unique d'un formateur
		/// pour le rapport courrant. Le formateur retourné doit-être compatible avec la méthode
		/// Render de l'objet rapport.</summary>
		/// <returns>Un objet VReportFormater valide.</returns>
		public override VReport.Formaters.VReportFormater CreateDefaultFormater()
		{
			return new PFormatFacture(this);
		}

		/// <summary>Récupérer le nom du rapport en retour</summary>
		/// <returns>Un nom pour le rapport</returns>
		public override string ToString()
		{
			return LoadPack.Translate("Facture");
		}

		#region Trieurs de facture
		private class SortFactByName : IComparer<Facture>
		{
			public int Compare(Facture x, Facture y)
			{
				// Name then first name; both must be non-null or the compare throws.
				int retour = x.Client.Nom.CompareTo(y.Client.Nom);
				if (retour == 0)
					return x.Client.Prenom.CompareTo(y.Client.Prenom);
				else
					return retour;
			}
		}

		private class SortFactByDate : IComparer<Facture>
		{
			public int Compare(Facture x, Facture y)
			{
				if (x.DateCreation < y.DateCreation) return -1;
				else if (x.DateCreation > y.DateCreation) return +1;
				else return 0;
			}
		}

		private class SortFactByCodePostal : IComparer<Facture>
		{
			public int Compare(Facture x, Facture y)
			{
				return x.Client.CP.CompareTo(y.Client.CP);
			}
		}
		#endregion

		/// <summary>
		/// Key of the per-invoice, per-VAT-rate discount totals; a struct so two keys with the same
		/// invoice number and rate compare equal by value and land in the same dictionary entry.
		/// </summary>
		private struct FactureTauxRemiseKey
		{
			public decimal Taux;
			public string NoFacture;
		}
	}
}
