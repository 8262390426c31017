/*
 * Models a customer order in memory, loads it from the database and turns its edits into
 * replication instructions, internal messages and customer emails. Loading goes through
 * CreateFromCondition, which reads the headers, then the lines with their size details, then the
 * parcels and payments, all into the same instances. Edits to quantities, addresses, parcels,
 * payments and state change a current header copy, while a second copy keeps the loaded values.
 * Saving compares the two copies to build either one nested insert or a set of updates. Mails
 * produced by state changes wait in a locked list until Sauvegarde(ContexteMetier) enqueues them
 * after sending the instructions, and then the list is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using EditionsSpec.Facture;
using VReport;
using VReport.Formaters;
using VReport.Renderer;
using norroZo.IMail;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionSQL;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using sydaZo.Bons;
using sydaZo.GestionCdes.Enums;
using sydaZo.GestionFP;
using LoadResources;
using sydaZo.Parametrage;
using GestionBase.ClassWrite;
using GestionBase;
using DalvaFen;
using TemplateObjet;
using sydaZo.GestionCdes.FIAnet;
using InfosReaders;

namespace sydaZo.GestionCdes
{
	/// <summary>
	/// The order enumerates its lines, one per product critmod number, so a foreach over an order
	/// yields LigneCommandeClient items, and each line in turn enumerates its size details.
	/// </summary>
	public class CommandeClient : System.Collections.Generic.IEnumerable<LigneCommandeClient>
	{
		#region Données Internes privées

		/// <summary>
		/// Stays empty until the order is loaded or stored. After an insert,
		/// Sauvegarde(ContexteMetier) fills it from the replication result.
		/// </summary>
		private string _NoCdeClient = "";
		/// <summary>
		/// Only the loading constructor sets this to true, and only for a non-empty number. It
		/// decides between an insert (_Creation) and an update (_Modification). ForceNoCdeCli and
		/// PasseEnNewCde set it back to false.
		/// </summary>
		private bool	_Exists = false;
		/// <summary>
		/// "0" means there is no external number. FormatNoCde then falls back to the internal
		/// number, and _Creation converts this text with Convert.ToInt32, so it must stay numeric.
		/// </summary>
		private string _ExternalNoCdeClient = "0";
		/// <summary>
		/// Key of the delivery-address link row. _Modification uses it as the target of the update
		/// when the delivery address changes.
		/// </summary>
		private string _NoCdeClientAdrLiv = "";
		private DateTime _DateCde = System.DateTime.Now;
		/// <summary>
		/// Edited header values; every setter and state change writes here.
		/// </summary>
		private readonly EnteteCde _CurrentData = new EnteteCde();
		/// <summary>
		/// Header values as loaded. _Modification writes a column only when the current value
		/// differs from this copy, so clearing NoProfil here forces the assignment message at the
		/// next save.
		/// </summary>
		private readonly EnteteCde _OriginData = new EnteteCde();
		/// <summary>
		/// Lines keyed by product critmod number, so a product has at most one line and its sizes
		/// are kept as details inside that line.
		/// </summary>
		private Dictionary<string,LigneCommandeClient> _LignesCommande = new Dictionary<string,LigneCommandeClient>();
		private readonly List<Colis> _Colis = new List<Colis>();
		/// <summary>
		/// Saved parcels removed by CancelColis. At the next update, _Modification issues a delete
		/// only for those not yet sent.
		/// </summary>
		private readonly List<Colis> _ColisToDelete = new List<Colis>();
		/// <summary>
		/// Customer mails queued by SendMail, guarded by a lock on this list.
		/// Sauvegarde(ContexteMetier) enqueues them and then empties the list.
		/// </summary>
		private readonly List<RepEMail> _Mails = new List<RepEMail>();
		private readonly List<Colis> _ColisToWarn = new List<Colis>();
		/// <summary>
		/// Barcode index filled by LoadBarCodes and read by GetInfosBarCode; the key is the trimmed
		/// barcode text.
		/// </summary>
		private Dictionary<string,InfosCodeBarres> _CodesBarres =
			new System.Collections.Generic.Dictionary<string, InfosCodeBarres>();
		private InfosClient _InfosClient = InfosClient.Empty;
		private ConfigSiteInternet _SiteInternet = ConfigSiteInternet.Empty;
		private InfosReaders.InfosAdresse _AdresseLivraison = InfosReaders.InfosAdresse.Empty;
		private InfosReaders.InfosAdresse _AdresseFacturation = InfosReaders.InfosAdresse.Empty;
		private InfosProfil _ProfilAffecte = InfosProfil.Empty;
		/// <summary>
		/// Working profile set only through SetProfilDeTravail. It stays null until then, unlike
		/// the other info fields, which start at their Empty value.
		/// </summary>
		private InfosProfil _CurrentProfil = null;
		private InfosTransporteur _Transporteur = InfosTransporteur.Empty;
		/// <summary>
		/// Payments of the order. Each one carries its own flag telling whether it has already been
		/// put into a sale.
		/// </summary>
		private List<InfosCdeCliReglement> _Reglements = new List<InfosCdeCliReglement>();
		/// <summary>
		/// Kept for the HTML summary and the placeholders, which take their decimal count from it.
		/// </summary>
		private IParamsValues _UserParams;
		#endregion

		#region Constructeur(s)
		/// <summary>
		/// Commande Client par défaut, portant le site internet par défaut et le profil par defaut
		/// </summary>
		/// <param name="Site">Site d'internet devant porter la commande</param>
		/// <param name="NoProfil">Profil devant être associé par défaut à ce site</param>
		public CommandeClient(ConfigSiteInternet Site, string NoProfil, IParamsValues UserParams) : this(UserParams)
		{
			// The header type defaults to CdeInternet, so SetSiteInternet does not skip the site
			// here. It also copies the site's shop number into the header.
			this._CurrentData.NoProfil = NoProfil;
			SetSiteInternet(Site);
		}

		/// <summary>
		/// Shared by every constructor. It only stores the user parameters and leaves every other
		/// field at its default.
		/// </summary>
		private CommandeClient(IParamsValues UserParams)
		{
			this._UserParams = UserParams;
		}

		/// <summary>
		/// Constructeur complet de la commande
		/// </summary>
		/// <param name="NoCde">Numéro de la commande</param>
		/// <param name="ExternalNoCde">Numéro de la commande par système externe</param>
		/// <param name="Site">Site effectuant cette commande</param>
		/// <param name="AdresseFact">Adresse de facturation</param>
		/// <param name="Membre">Membre effectuant cette commande</param>
		/// <param name="ProfilAffecte">Profil initialement affecté</param>
		/// <param name="NoCdeClientAdrLiv">Numéro de liaison entre la commande et l'adresse de livraison</param>
		/// <param name="AdresseLiv">Adresse de livraison</param>
		/// <param name="DateCde">Date de la commande</param>
		/// <param name="EtatCde">Etat de la commande</param>
		/// <param name="Remise">Total des remises TTC</param>
		/// <param name="Fdp">Total des frais de port TTC</param>
		/// <param name="TTC">Total TTC</param>
		/// <param name="Texte">Texte associé par l'utilisateur</param>
		/// <param name="CdeClient">Type de la commande</param>
		/// <param name="No_Magasin">Numéro du magasin qui portera ses écritures</param>
		/// <param name="Date_Annulation">Date d'annulation</param>
		/// <param name="Code_Ent">Code de l'entete sur les magasins</param>
		/// <param name="FIANetSAC">Evaluation Du FIAnet SAC</param>
		/// <param name="FIANetSACInfo">Informations complémentaires sur le FIAnet SAC</param>
		/// <param name="IP">Adresse IP de l'internaute</param>
		internal CommandeClient(
			string NoCde, string ExternalNoCde, ConfigSiteInternet Site, 
			InfosAdresse AdresseFact, InfosClient Membre, InfosProfil ProfilAffecte, string NoCdeClientAdrLiv, InfosAdresse AdresseLiv, 
			System.DateTime DateCde, CdeClientState EtatCde, InfosTransporteur Transporteur,
			Decimal Remise, Decimal Fdp, Decimal TTC, string Texte, TypeCdeClient CdeClient, string No_Magasin, DateTime Date_Annulation, long Code_Ent,
			int FIANetSAC, string FIANetSACInfo, string IP, IParamsValues UserParams) : this(UserParams)
		{
			// Builds an order read from the database. The setters fill the current header keys and
			// the info objects, and the same values are copied into _OriginData, so a freshly
			// loaded order shows no difference at save.
			this._NoCdeClient = NoCde;
			// An order that has a number is treated as stored, so its next save updates it instead
			// of inserting it.
			this._Exists =
				(_NoCdeClient != "") &&
				(_NoCdeClient != null);
			this._ExternalNoCdeClient = ExternalNoCde;
			this._DateCde = DateCde;
			this._NoCdeClientAdrLiv = NoCdeClientAdrLiv;
			// SetClient and the two address setters throw ArgumentException when the object has no
			// number, so a loaded order needs a member and both addresses.
			SetClient(Membre);
			SetAdresseFacturation(AdresseFact);
			SetAdresseLivraison(AdresseLiv);
			// The Transporteur setter also writes the carrier number into the current header.
			this.Transporteur = Transporteur;
			this._ProfilAffecte = ProfilAffecte;
			// A site without a number is recorded as %nil% in the origin copy only. %nil% is the
			// marker this class writes for absent keys.
			string CurNoSite = Site.NoSite;
			if (Site.NoSite == null || Site.NoSite == "") CurNoSite = "%nil%";
			this._CurrentData.NoProfil = ProfilAffecte.NoProfil;
			this._CurrentData.EtatCde = EtatCde;
			this._CurrentData.TotalRemise = Remise;
			this._CurrentData.TotalFraisDePortTTC = Fdp;
			this._CurrentData.TotalTTC = TTC;
			this._CurrentData.Texte = Texte;
			this._CurrentData.CdeClient = CdeClient;
			this._CurrentData.No_Magasin = No_Magasin;
			this._CurrentData.Date_Annulation = Date_Annulation;
			this._CurrentData.Code_Ent = Code_Ent;
			// The stored integer is cast directly to the FIAnet state enum, with no range check.
			this._CurrentData.FIAnetSAC = (FIAnet_SAC.CtrlState)FIANetSAC;
			this._CurrentData.FIAnetSACInfo = FIANetSACInfo;
			this._CurrentData.InternauteIP = IP;
			this._OriginData.NoSite = CurNoSite;
			this._OriginData.NoAdresseFacturation = AdresseFact.NoAdresse;
			this._OriginData.NoMembre = Membre.NoMembre;
			this._OriginData.NoProfil = ProfilAffecte.NoProfil;
			this._OriginData.NoAdresseLivraison = AdresseLiv.NoAdresse;
			this._OriginData.EtatCde = EtatCde;
			this._OriginData.TotalRemise = Remise;
			this._OriginData.TotalFraisDePortTTC = Fdp;
			this._OriginData.TotalTTC = TTC;
			this._OriginData.Texte = Texte;
			// Read back through the property, so it holds the carrier number the setter has just
			// copied.
			this._OriginData.NoTransporteur = this.Transporteur.NoTransporteur;
			this._OriginData.CdeClient = CdeClient;
			this._OriginData.No_Magasin = No_Magasin;
			this._OriginData.Date_Annulation = Date_Annulation;
			this._OriginData.FIAnetSAC = (FIAnet_SAC.CtrlState)FIANetSAC;
			this._OriginData.FIAnetSACInfo = FIANetSACInfo;
			this._OriginData.InternauteIP = IP;
			// Called last because it returns early unless the type set above is CdeInternet. For
			// other types, neither the site nor its shop number is taken into the current header.
			SetSiteInternet(Site);
		}
		#endregion
		#region Méthodes public statiques
		/// <summary>
		/// Méthode de creation d'une commande simple
		/// </summary>
		/// <param name="Date_Cde">Date de la commande</param>
		/// <returns>Commande renvoyée</returns>
		public static CommandeClient CreateCommande(System.DateTime Date_Cde, IParamsValues UserParams)
		{
			// Skips the site and profile setup. The order starts in EnPreparation rather than the
			// header default Nouvelle, with no lines, number or site.
			CommandeClient NewDoc = new CommandeClient(UserParams);
			NewDoc._CurrentData.EtatCde = CdeClientState.EnPreparation;
			NewDoc._DateCde = Date_Cde;
			return NewDoc;
		}
		#endregion

		#region Méthodes publiques
		/// <summary>
		/// Méthode de création de commande client par défaut
		/// </summary>
		/// <param name="TypeCdeClient">Type de commande client</param>
		/// <param name="No_Magasin">Numéro de magasin comptable</param>
		/// <param name="No_Membre">Numéro de membre</param>
		/// <param name="No_Adresses">Numéro de l'adresse d'expedition et de facturation</param>
		/// <param name="Date_Cde">Date de la commande</param>
		/// <param name="Texte">Texte de la commande</param>
		/// <param name="Date_Annulation">Date d'annulation de la commande</param>
		/// <param name="No_Profil">Numéro du profil associé</param>
		public void SetCommandeClient(
			TypeCdeClient TypeCdeClient, string No_Magasin, string No_Membre,
			string No_Adresses, System.DateTime Date_Cde, string Texte, DateTime Date_Annulation, string No_Profil)
		{
			// Resets the header of a manually created order: site and carrier become %nil%, and
			// both addresses take the same number.
			this._CurrentData.EtatCde = CdeClientState.Nouvelle;
			this._CurrentData.NoSite = "%nil%";
			// A null or empty profile becomes %nil%.
			if (No_Profil != null && No_Profil != "")
				this._CurrentData.NoProfil = No_Profil;
			else
				this._CurrentData.NoProfil = "%nil%";
			this._CurrentData.NoAdresseFacturation = No_Adresses;
			this._CurrentData.NoAdresseLivraison = No_Adresses;
			this._CurrentData.NoMembre = No_Membre;
			this._DateCde = Date_Cde;
			this._CurrentData.NoTransporteur = "%nil%";
			this._CurrentData.Texte = Texte;
			this._CurrentData.No_Magasin = No_Magasin;
			this._CurrentData.Date_Annulation = Date_Annulation;
			// The type changes only on orders not yet stored; a stored order keeps its type.
			if (!this._Exists)
				this._CurrentData.CdeClient = TypeCdeClient;
		}

		/// <summary>
		/// Petit utilitaire permettant d'attribuer une commande externe
		/// </summary>
		/// <param name="NoCde">Commande venue de l'exterieur du magasin</param>
		public void SetExternalNo(int NoCde)
		{
			// Stored as the decimal text of the number, which keeps it convertible back by
			// _Creation.
			this._ExternalNoCdeClient = NoCde.ToString();
		}
		
		/// <summary>
		/// Force le no de commande à être différent du numéro actuel
		/// </summary>
		/// <param name="NoCde">No de la commande projeté</param>
		public void ForceNoCdeCli(string NoCde)
		{
			// Marks the order as new, so the next save inserts it with this explicit number;
			// _Creation writes no_si_entcdecli whenever the number is not empty.
			_NoCdeClient = NoCde;
			_Exists = false;
		}

		public void SetCodeEnt(string CodeEnt)
		{
			// Convert.ToInt64 throws FormatException on non-numeric text and returns 0 for null. A
			// value of 0 makes _Creation leave code_ent to the numbering generator.
			this._CurrentData.Code_Ent = System.Convert.ToInt64(CodeEnt);
		}

		/// <summary>
		/// Obtenir une chaine permettant d'afficher le numéro de la commande.
		/// Note : Le magasin sera éliminé si non conforme.
		/// </summary>
		/// <param name="No">Numéro de la commande spécifiée</param>
		/// <param name="No_External">Numéro de la commande vue par le destinataire</param>
		/// <param name="DateCde">Date de la validation de la commande</param>
		/// <param name="TypeCdeClient">Type de la commande, utilisée si on saisie le code formaté</param>
		/// <returns>Chaine mettant en forme le numéro donné</returns>
		public static string FormatNoCde(string No, string No_External, long Code_Ent, System.DateTime DateCde, TypeCdeClient TypeCdeClient)
		{
			// The external number is used unless it is null, empty or "0"; otherwise the internal
			// number is used. An empty internal number then gives an empty result.
			string Tmp = No_External;
			if (Tmp == null || Tmp == "" || Tmp == "0") Tmp = No;
			if (Tmp == "") return "";
			// Without a header code, the number itself is split: the low 14 bits (mask 0x3fff,
			// that is 16383), then the rest padded to six digits. For example, 16385 gives 16385 &
			// 16383 = 1 and 16385 >> 14 = 1, so the result is "1-000001". With a header code, the
			// result is the type's integer, the last two digits of the order year, the code's low
			// 14 bits on four digits and the rest on six. For example, code 49155 gives 3 and 3,
			// so it ends in "0003000003".
			if (Code_Ent == 0)
			{
				long Value = System.Convert.ToInt64(Tmp);
				return string.Format("{0}-{1:000000}", Value & 0x3fff, Value >> 14);
			}
			else
				return ((int)TypeCdeClient).ToString() + DateCde.Year.ToString().Substring(2,2) +  string.Format("{0:0000}{1:000000}", (Code_Ent & 0x3fff), (Code_Ent >> 14));
		}

		#region Lecteurs
		#region Create Commandes

		/// <summary>
		/// Loads one order by internal number. It returns null when nothing matches, and otherwise
		/// the first element of the array.
		/// </summary>
		public static CommandeClient CreateFromNoCdeClient(TemplateObjet.ProgressTraitment LoadingTraitment,
			ISqlConnectionsPool SqlPool, IParamsValues UserParam, string NoCdeClient)
		{
			// EscapeSql doubles any quotes inside the number before it enters the WHERE text.
			CommandeClient[] Colls = CreateFromCondition(LoadingTraitment,SqlPool,string.Format("e.no_si_entcdecli = '{0}'",EscapeSql(NoCdeClient)),UserParam);
			if (Colls.Length > 0) return Colls[0]; else return null;
		}

		/// <summary>
		/// Same lookup on the external number column, with the same null result when nothing
		/// matches.
		/// </summary>
		public static CommandeClient CreateFromExternalNoCdeClient(TemplateObjet.ProgressTraitment LoadingTraitment,
			ISqlConnectionsPool SqlPool, IParamsValues UserParam, string NoExternalCdeClient)
		{
			CommandeClient[] Colls = CreateFromCondition(LoadingTraitment,SqlPool,string.Format("e.no_external = '{0}'",EscapeSql(NoExternalCdeClient)), UserParam);
			if (Colls.Length > 0) return Colls[0]; else return null;
		}

		/// <summary>
		/// Loads several orders by number in a single pass. The list text comes from
		/// StringSQL.GenerationINCote, and the results follow dictionary order, not the order of
		/// the arguments.
		/// </summary>
		public static CommandeClient[] CreateFromNoCdesClient(TemplateObjet.ProgressTraitment LoadingTraitment,
			ISqlConnectionsPool SqlPool, IParamsValues UserParam, params string[] NoCdesClient)
		{
			return CreateFromCondition(LoadingTraitment,SqlPool,string.Format("e.no_si_entcdecli IN ({0})",
				StringSQL.GenerationINCote(NoCdesClient)), UserParam);
		}

		/// <summary>
		/// Double les apostrophes d'une valeur insérée dans une requête
		/// </summary>
		private static string EscapeSql(string Value)
		{
			// A null value stays null; otherwise each quote becomes two quotes.
			return Value == null ? null : Value.Replace("'", "''");
		}
		
		/// <summary>
		/// Shared loader. One pooled connection serves the header query, the line query, and the
		/// parcel and payment loads, and it is released in finally even on an exception or a
		/// cancel. Results accumulate in a dictionary keyed by order number, which reaches each
		/// reader handler through ContextData.
		/// </summary>
		private static CommandeClient[] CreateFromCondition(TemplateObjet.ProgressTraitment LoadingTraitment,
			ISqlConnectionsPool SqlPool, string Condition, IParamsValues UserParam)
		{
			IDbConnection Connection = SqlPool.GetConnection(LoadingTraitment);
			try
			{
				Dictionary<string,CommandeClient> CdesCli = new Dictionary<string,CommandeClient>();
				// Handler for the header result set; it builds one CommandeClient per row. A
				// single AntiDouble instance is shared by the site and address readers across the
				// rows of this result set.
				SQLDirectReader.DataTraitmentEventHandler TraitementCdes = delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				{
					Dictionary<string,CommandeClient> DicCol = (Dictionary<string,CommandeClient>)Reader.ContextData;
					InfosReaderAntiDoubleInstance AntiDouble = new InfosReaderAntiDoubleInstance();
					while (SqlDataResult.DataReader.Read())
					{
						// Calling CancelCheck on every row lets the progress treatment abort a
						// long read.
						Reader.CancelCheck();
						DateTime Dt = DateTime.MinValue;
						// Column 16 is date_annulation. A null maps to DateTime.MinValue, which
						// _Modification later writes as no date.
						if (!SqlDataResult.DataReader.IsDBNull(16)) Dt = SqlDataResult.DataReader.GetDateTime(16);
						ConfigSiteInternet Site = ConfigSiteInternet.Empty;
						// Column 1 is no_si_site. Without a site, the order keeps
						// ConfigSiteInternet.Empty and the site columns are not read.
						if (!SqlDataResult.DataReader.IsDBNull(1))
							Site = ConfigSiteInternet.CreateFromDataReader("sic","sicmag","sicpays","sicmon","sicsoc","sicsocpays", 
								SqlDataResult.DataReader,AntiDouble);
						long Code_Ent = 0;
						// Column 17 is code_ent. A null gives 0, and FormatNoCde then formats the
						// plain number instead.
						if (!SqlDataResult.DataReader.IsDBNull(17)) Code_Ent = SqlDataResult.DataReader.GetInt64(17);
						// Positional reads follow the SELECT list built below: 0 is the order
						// number, 5 the delivery link, 6 the date text, 7 the state name parsed
						// with Enum.Parse, 8 to 10 the discount, shipping and total, 11 the text,
						// 14 the type, 15 the shop, and 18 to 20 the FIAnet values and IP. Adding
						// a column before these shifts every index. The external number alone is
						// read by its alias.
						CommandeClient NewCdeClient = new CommandeClient(
							SqlDataResult.DataReader.GetString(0),
							SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_external")), 
							Site,
							InfosAdresse.CreateFromDataReader("adr_f", "pays_f", SqlDataResult.DataReader, AntiDouble),
							InfosClient.CreateFromDataReader("m", SqlDataResult.DataReader),
							InfosProfil.CreateFromDataReader("pr", SqlDataResult.DataReader),
							SqlDataResult.DataReader.GetString(5),
							InfosAdresse.CreateFromDataReader("adr_l", "pays_l",SqlDataResult.DataReader,AntiDouble),
							DalvaFen.StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(6)),
							(CdeClientState)System.Enum.Parse(typeof(CdeClientState),SqlDataResult.DataReader.GetString(7)),
							InfosTransporteur.CreateFromDataReader("trp",SqlDataResult.DataReader),
							SqlDataResult.DataReader.GetDecimal(8),
							SqlDataResult.DataReader.GetDecimal(9),
							SqlDataResult.DataReader.GetDecimal(10),
							SqlDataResult.DataReader.GetString(11),
							(TypeCdeClient)SqlDataResult.DataReader.GetInt32(14),
							SqlDataResult.DataReader.GetString(15),
							Dt,
							Code_Ent,
							SqlDataResult.DataReader.GetInt32(18),
							SqlDataResult.DataReader.GetString(19),
							SqlDataResult.DataReader.GetString(20),
							UserParam);
						// Dictionary.Add throws ArgumentException if two rows carry the same order
						// number.
						DicCol.Add(NewCdeClient.NoCde,NewCdeClient);
					}
				};
				StringBuilder Fields = new StringBuilder();
				// The column order here fixes the indexes used by the handler above. The prefixed
				// field lists of the info readers follow, and those are read by alias.
				Fields.Append("SELECT e.no_si_entcdecli, e.no_si_site, e.no_adresses, e.no_membre, e.no_profil, e.no_si_entcde_adr_liv, UPPER(e.date_cde), e.etat, e.remise_client, e.frais_de_port, e.totalttc, e.texte, a.no_adresses, e.no_external AS e_external, e.typecommande, e.no_magasin, e.date_annulation, e.code_ent, e.fianet_sac, e.fianet_sac_info, ip, ");
				Fields.Append(ConfigSiteInternet.GetSqlFields("sic","sicmag","sicpays","sicmon","sicsoc","sicsocpays"));
				Fields.Append(", ");
				Fields.Append(InfosClient.GetSqlFields("m"));
				Fields.Append(", ");
				Fields.Append(InfosAdresse.GetSqlFields("adr_l", "pays_l"));
				Fields.Append(", ");
				Fields.Append(InfosAdresse.GetSqlFields("adr_f", "pays_f"));
				Fields.Append(", ");
				Fields.Append(InfosProfil.GetSqlFields("pr"));
				Fields.Append(", ");
				Fields.Append(InfosTransporteur.GetSqlFields("trp"));
				// Every join is LEFT, so an order with a missing site, member, address, profile or
				// carrier still yields a row, with nulls in those columns.
				Fields.Append(" FROM si_entcdecli AS e LEFT JOIN si_entcde_adr_liv AS a ON (e.no_si_entcde_adr_liv = a.no_si_entcde_adr_liv) " +
					"LEFT JOIN si_site AS sic ON (sic.no_si_site = e.no_si_site) " +
					"LEFT JOIN magasin AS sicmag ON (sicmag.no_magasin = sic.no_magasin) " +
					"LEFT JOIN monnaies AS sicmon ON (sicmon.no_monnaies = sicmag.no_monnaies) " +
					"LEFT JOIN pays AS sicpays ON (sicpays.no_pays = sicmag.no_pays) " +
					"LEFT JOIN societe AS sicsoc ON (sicsoc.no_societe = sicmag.no_societe) " +
					"LEFT JOIN pays AS sicsocpays ON (sicsocpays.no_pays = sicsoc.no_pays) " +
					"LEFT JOIN membre AS m ON (m.no_membre = e.no_membre) " +
					"LEFT JOIN adresses AS adr_f ON (adr_f.no_adresses = e.no_adresses) " +
					"LEFT JOIN adresses AS adr_l ON (adr_l.no_adresses = a.no_adresses) " +
					"LEFT JOIN pays AS pays_f ON (pays_f.no_pays = adr_f.no_pays) " +
					"LEFT JOIN pays AS pays_l ON (pays_l.no_pays = adr_l.no_pays) " +
					"LEFT JOIN profil AS pr ON (pr.no_profil = e.no_profil) " +
					"LEFT JOIN si_transporteur AS trp ON (trp.no_si_transporteur = e.no_si_transporteur) " +
					"WHERE ");
				// The condition is appended as is after WHERE, so callers pass a complete
				// predicate with its values already escaped.
				Fields.Append(Condition);
				SQLDirectReader ReaderCdes = new SQLDirectReader(Connection,Fields.ToString());
				ReaderCdes.DatasTraitment += TraitementCdes;
				ReaderCdes.ContextData = CdesCli;
				ReaderCdes.Execute(LoadingTraitment);
				// The IN list is built from the loaded order numbers. When no header was found,
				// the list is empty and the line query is skipped.
				string NoIn = StringSQL.GenerationIN(CdesCli.Keys);
				if (NoIn != "")
				{
					StringBuilder Fields2 = new StringBuilder();
					Fields2.Append("SELECT l.no_si_entcdecli, ");
					Fields2.Append(LigneCommandeClient.GetSqlFields("l","c","m","n1","n2","n3","n4","sicrit","simod"));
					Fields2.Append(", ");
					Fields2.Append(DetailLigneCommandeClient.GetSqlFields("d","lt"));
					Fields2.Append(" FROM si_ligcdecli AS l LEFT JOIN si_detcdecli AS d ON (l.no_si_ligcdecli = d.no_si_ligcdecli) " +
						" LEFT JOIN si_entcdecli AS e ON (e.no_si_entcdecli = l.no_si_entcdecli) " +
						" LEFT JOIN article AS a ON (a.no_article = d.no_article) " +
						" LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) " +
						" LEFT JOIN critmod AS c ON (c.no_critmod = l.no_critmod) " +
						" LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " +
						" LEFT JOIN niveau1 AS n1 ON (c.no_niveau1 = n1.no_niveau1) " +
						" LEFT JOIN niveau2 AS n2 ON (c.no_niveau2 = n2.no_niveau2) " +
						" LEFT JOIN niveau3 AS n3 ON (c.no_niveau3 = n3.no_niveau3) " +
						" LEFT JOIN niveau4 AS n4 ON (c.no_niveau4 = n4.no_niveau4) " +
						" LEFT JOIN si_critmod AS sicrit ON (sicrit.no_critmod = c.no_critmod AND sicrit.no_si_site = e.no_si_site) " +
						" LEFT JOIN si_modele AS simod ON (simod.no_modele = c.no_modele AND simod.no_si_site = e.no_si_site) ");
					// Sorting by order and then by product keeps the rows of one order
					// consecutive. This lets the handler reuse the last order found instead of
					// looking it up on every row.
					Fields2.AppendFormat("WHERE l.no_si_entcdecli IN ({0}) ORDER BY l.no_si_entcdecli, l.no_critmod", NoIn);
					SQLDirectReader ReaderLigne = new SQLDirectReader(Connection,Fields2.ToString());
					ReaderLigne.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
						{
							Dictionary<string,CommandeClient> DicCol = (Dictionary<string,CommandeClient>)Reader.ContextData;
							CommandeClient NewCdeClient = null;
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();
								string CurNoCdeClient = SqlDataResult.DataReader.GetString(0);
								// The handler switches to another order only when the number
								// changes. Rows whose order is not in the dictionary are skipped.
								if (NewCdeClient == null || NewCdeClient.NoCde != CurNoCdeClient)
								{
									if (DicCol.ContainsKey(CurNoCdeClient))
										NewCdeClient	= DicCol[CurNoCdeClient];
									else
										continue;
								}
								// A line object is built from every row, but only the first one
								// per product is stored. Later rows of the same product reuse the
								// stored line and each contributes one more size detail.
								LigneCommandeClient LigneCommandeClient = LigneCommandeClient.CreateFromDataReader(NewCdeClient,"l","c","m","n1","n2","n3","n4","sicrit","simod", SqlDataResult.DataReader);
								if (NewCdeClient._LignesCommande.ContainsKey(LigneCommandeClient.Produit.NoCritmod))
									LigneCommandeClient = NewCdeClient._LignesCommande[LigneCommandeClient.Produit.NoCritmod];
								else
									NewCdeClient._LignesCommande.Add(LigneCommandeClient.Produit.NoCritmod,LigneCommandeClient);
								DetailLigneCommandeClient Detail = DetailLigneCommandeClient.CreateFromDataReader(LigneCommandeClient,"d","lt", SqlDataResult.DataReader);
								LigneCommandeClient.AddDetail(Detail);
							}
						};
					ReaderLigne.ContextData = CdesCli;
					ReaderLigne.Execute(LoadingTraitment);
				}
				if (CdesCli.Count > 0)
				{
					// Parcels are loaded for all orders at once and attached by order number. A
					// parcel whose order is not in the set is dropped.
					foreach (Colis NewColis in Colis.CreateFromCde(LoadingTraitment, new SqlDirectConnection(SqlPool,Connection),
						CdesCli.Values))
					{
						if (CdesCli.ContainsKey(NewColis.Commande.NoCde))
						{
							CdesCli[NewColis.Commande.NoCde]._Colis.Add(NewColis);
						}
					}
					// Payments are then loaded per order, one query each, through a wrapper that
					// reuses the connection already held.
					foreach (CommandeClient CdeCli in CdesCli.Values)
						CdeCli.LoadReglements(LoadingTraitment, new SqlDirectConnection(SqlPool,Connection));
					// Returned in dictionary order. An empty result gives an empty array rather
					// than null.
					return new List<CommandeClient>(CdesCli.Values).ToArray();
				}
				else
					return new CommandeClient[] { };
			}
			finally
			{
				SqlPool.Delock(Connection);
			}
		}
		#endregion
		#endregion

		#region Reglements
		/// <summary>
		/// Remplit la liste de reglements effectuée sur cette commande
		/// </summary>
		public void LoadReglements(TemplateObjet.ProgressTraitment LoadRegTraitment, ISqlConnectionsPool SqlPool)
		{
			// Replaces the whole list, so any payment added in memory and not yet saved is lost.
			_Reglements.Clear();
			_Reglements.AddRange(InfosCdeCliReglement.CreateFromNoCde(LoadRegTraitment, SqlPool, _NoCdeClient));
		}
		#endregion

		#region Sauvegardes

		#region Structure sauvegarde

		/// <summary>
		/// Result of building a save without sending it: the replication instructions, and the
		/// internal messages for the caller to send.
		/// </summary>
		public class SaveResults
		{
			public Instructions Instructions = new Instructions();
			public List<MetierMsg> IMsgToSend = new List<MetierMsg>();
		}

		#endregion

		/// <summary>
		/// Methode de sauvegarde de la commande client
		/// </summary>
		/// <param name="Context">Contexte de travaille de la sauvegarde</param>
		/// <returns>Numero de la sauvegarde</returns>
		public NoReturns Sauvegarde(ContexteMetier Context)
		{
			// Builds the save, sends the instructions to the replicator with high priority, then
			// sends the messages and enqueues the pending mails. It returns null when there was
			// nothing to replicate.
			NoReturns Nreturn = null;
			SaveResults ToSave = Sauvegarde(Context.ProgressTraitment, Context.UserParam, Context.Pool);
			if (ToSave.Instructions.Count > 0)
			{
				Nreturn = Context.SendToReplicateur(ToSave.Instructions, DalvaFen.Constantes.RepPriorities.HighPriority, 
					DalvaFen.Constantes.JobTypes.Replication, null);
				// After an insert, the new number is read back from the return for table
				// si_entcdecli, so CodeCdeFormated and later loads work on this instance.
				if (_NoCdeClient == "")
					_NoCdeClient = Nreturn.ReturnNo_Interne("si_entcdecli");
			}
			if (ToSave.IMsgToSend.Count > 0)
			{
				foreach (MetierMsg Msg in ToSave.IMsgToSend) Msg.Send(Context);
			}
			foreach (RepEMail MailToSend in GetMailsToSend())
				Context.EnqueueWork(MailToSend);
			// The mails are cleared only after all of them were enqueued. An exception earlier
			// leaves them pending for the next call.
			lock (_Mails) { _Mails.Clear(); }
			return Nreturn;
		}

		/// <summary>
		/// Construit les instructions et messages de sauvegarde de la commande client
		/// </summary>
		/// <returns>Instructions et messages à envoyer</returns>
		public SaveResults Sauvegarde(ProgressTraitment SaveTraitment, IParamsValues UserParams, ISqlConnectionsPool SqlPool)
		{
			// Each empty address key is filled from the other one, so a single address can serve
			// both. If both are empty, the check below still fails.
			if (_CurrentData.NoAdresseFacturation == "") _CurrentData.NoAdresseFacturation = _CurrentData.NoAdresseLivraison;
			if (_CurrentData.NoAdresseLivraison == "") _CurrentData.NoAdresseLivraison = _CurrentData.NoAdresseFacturation;
			// Required keys are checked before anything is built. The site is required only for
			// internet orders.
			if (_CurrentData.NoSite == "" && _CurrentData.CdeClient == TypeCdeClient.CdeInternet)
				throw new ArgumentException(LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "NoSite");
			if (_CurrentData.NoMembre == "")
				throw new ArgumentException(LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "NoMembre");
			if (_CurrentData.No_Magasin == "")
				throw new ArgumentException(LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "No_Magasin");
			if (_CurrentData.NoAdresseFacturation == "")
				throw new ArgumentException(LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "NoAdresseFacturation");
			// A chosen carrier must belong to the order's site. An empty carrier number skips this
			// check.
			if (Transporteur.NoTransporteur != "" && Transporteur.NoSite != SiteInternet.NoSite)
				throw new ArgumentException(LoadPack.Translate("Le transporteur choisi ne livre pas les marchandises provenant du site de la commande !"));
			SaveResults Ret = null;
			// Totals are recomputed from the lines before they are compared or written, whatever
			// the invalidation flag says.
			CalculTotal();
			if (!_Exists)
				Ret = _Creation(SaveTraitment, UserParams, SqlPool);
			else
				Ret = _Modification(SaveTraitment, UserParams, SqlPool);
			return Ret;
		}
		
		#region Fonctions Sauvegardes privées

		/// <summary>
		/// Evaluation de l'état du FIAnet SAC
		/// </summary>
		private void FIAnetSACCtrl()
		{
			// Requests a FIAnet evaluation once, and only when four conditions hold: the order is
			// an internet order, the site has a FIAnet id, there is no evaluation yet, and the
			// payment is complete. Any other situation leaves the value as it is.
			if (
				(_CurrentData.CdeClient == TypeCdeClient.CdeInternet) &&
				(SiteInternet.ExtendedConfig.FIAnet_Id != "") &&
				(_CurrentData.FIAnetSAC == FIAnet_SAC.CtrlState.Aucun) &&
				(Etat == CdeClientState.PaiementComplet)
			   )
			   {
				_CurrentData.FIAnetSAC = FIAnet_SAC.CtrlState.Demande;
			   }
		}

		/// <summary>
		/// Construit l'instruction de création de la commande
		/// </summary>
		/// <returns>Instruction permettant de sauvegarder cette commande</returns>
		private SaveResults _Creation(ProgressTraitment SaveTraitment, IParamsValues UserParams, ISqlConnectionsPool SqlPool)
		{
			// An empty carrier is written as %nil%.
			string No_SiTransporteur = _CurrentData.NoTransporteur;
			if (No_SiTransporteur == "") No_SiTransporteur = "%nil%";

			Fields FieldsCde = new Fields();
			// An explicit number, coming from ForceNoCdeCli or from loading, is written. Otherwise
			// the replication assigns one.
			if ((_NoCdeClient != "") && (_NoCdeClient != null))
				FieldsCde.Add(new Field("no_si_entcdecli", _NoCdeClient));
			// code_ent is written only when it is positive. Otherwise the AutoNumFacture generator
			// attached to the insert builds it from the type and the order date.
			if (_CurrentData.Code_Ent > 0)
				FieldsCde.Add(new Field("code_ent",_CurrentData.Code_Ent));
			// Runs before the field list is built, so that a new Demande state is written with the
			// insert.
			FIAnetSACCtrl();
			FieldsCde.Add(new Field[] {
				new Field("no_si_site", _CurrentData.NoSite),
				new Field("no_magasin", No_Magasin),
				new Field("no_adresses", _CurrentData.NoAdresseFacturation),
				new Field("no_membre", _CurrentData.NoMembre),
				new Field("no_profil", _CurrentData.NoProfil),
				new Field("date_cde", StringSQL.FormatSQLDateTime(_DateCde)),
				new Field("etat", Convert.ToInt32(_CurrentData.EtatCde)),
				new Field("remise_client", _CurrentData.TotalRemise),
				new Field("frais_de_port", _CurrentData.TotalFraisDePortTTC),
				new Field("no_external", Convert.ToInt32(_ExternalNoCdeClient)),
				new Field("totalttc", _CurrentData.TotalTTC),
				new Field("no_si_transporteur", No_SiTransporteur),
				new Field("texte", _CurrentData.Texte),
				new Field("typecommande", (int)_CurrentData.CdeClient),
				new Field("date_annulation", _CurrentData.Date_Annulation),
				new Field("fianet_sac", (int)_CurrentData.FIAnetSAC),
				new Field("fianet_sac_info", _CurrentData.FIAnetSACInfo),
				new Field("ip", _CurrentData.InternauteIP) });
			// The header insert is nested under the delivery-address link insert, which is the
			// root. Lines, parcels, the sale and payments are nested under the header, and this
			// nesting gives the order in which the replication runs them.
			InstructionInsert InstrEnt = new InstructionInsert("si_entcdecli", FieldsCde,
					new AutoNumFacture("code_ent", "typecommande", "date_cde"));
			InstructionInsert InstrEntAdrLiv = new InstructionInsert("si_entcde_adr_liv", new Field[] { 
				new Field("no_adresses",_CurrentData.NoAdresseLivraison)});
			InstrEntAdrLiv.Instructions.Add(InstrEnt);
			
			foreach (LigneCommandeClient Ligne in _LignesCommande.Values)
			{
				// A line returns null when it has nothing to write; null results are skipped
				// throughout.
				Instructions InstrLigne = Ligne.Sauvegarde(No_Magasin);
				if (InstrLigne != null) InstrEnt.Instructions.Add(InstrLigne);
			}
			foreach (Colis Colis in _Colis)
			{
				Instructions InstrColis = Colis.Sauvegarde(SaveTraitment, SqlPool, UserParams);
				if (InstrColis != null) InstrEnt.Instructions.Add(InstrColis);
			}
			// Sale and payment instructions are built only for internet orders.
			if (_CurrentData.CdeClient == TypeCdeClient.CdeInternet)
			{
				Instructions InstrVente = LinkVte(SaveTraitment, SqlPool, UserParams);
				if (InstrVente != null) InstrEnt.Instructions.Add(InstrVente);
				foreach (InfosCdeCliReglement Reg in _Reglements)
				{
					Instruction InstrReg = Reg.GetInstructionSave();
					if (InstrReg != null) InstrEnt.Instructions.Add(InstrReg);
				}
			}
			SaveResults Ret = new SaveResults();
			// On creation, the assignment message is built only when the state is past Nouvelle
			// and is neither Annulee nor PaiementPartiel.
			if ((_CurrentData.EtatCde != CdeClientState.Nouvelle)
				&& (_CurrentData.EtatCde != CdeClientState.Annulee) && (_CurrentData.EtatCde != CdeClientState.PaiementPartiel))
			{
				MetierMsg Msg = _AffecteMsg(SaveTraitment,UserParams,SqlPool);
				if (Msg != null) Ret.IMsgToSend.Add(Msg);
			}
			// The tree is returned only if the header has at least one child. A header with no
			// line, parcel, sale or payment yields no instruction, and Sauvegarde(ContexteMetier)
			// then returns null and assigns no number.
			if (InstrEnt.Instructions.Count > 0) Ret.Instructions.Add(InstrEntAdrLiv);
			return Ret;
		}

		/// <summary>
		/// Builds the updates for a stored order. The first is the delivery link row, when its
		/// address changed. The second is one header update carrying only the columns that differ
		/// from _OriginData, with line, parcel, deletion, sale and payment instructions nested
		/// under it.
		/// </summary>
		private SaveResults _Modification(ProgressTraitment SaveTraitment, IParamsValues UserParams, ISqlConnectionsPool SqlPool)
		{
			Instructions InstrMod = new Instructions();
			// The link row keeps its key; only its address number is rewritten.
			if (_OriginData.NoAdresseLivraison != _CurrentData.NoAdresseLivraison)
				InstrMod.Add(new RepGestionBase.Replication.InstructionUpdate("si_entcde_adr_liv",
					new RepGestionBase.Replication.Field[] {
					new Field("no_adresses",_CurrentData.NoAdresseLivraison) },_NoCdeClientAdrLiv));
			Fields Fields = new RepGestionBase.Replication.Fields();
			// Runs before the comparisons, so a newly requested evaluation shows up as a changed
			// fianet_sac.
			FIAnetSACCtrl();
			if (_CurrentData.EtatCde != _OriginData.EtatCde)
				Fields.Add(new Field("etat", Convert.ToInt32(_CurrentData.EtatCde)));
			if (_CurrentData.NoAdresseFacturation != _OriginData.NoAdresseFacturation)
				Fields.Add(new Field("no_adresses", _CurrentData.NoAdresseFacturation));
			if (_CurrentData.NoMembre != _OriginData.NoMembre)
				Fields.Add(new Field("no_membre", _CurrentData.NoMembre));
			if (_CurrentData.NoProfil != _OriginData.NoProfil)
				Fields.Add(new Field("no_profil", _CurrentData.NoProfil));
			if (_CurrentData.NoSite != _OriginData.NoSite)
				Fields.Add(new Field("no_si_site", _CurrentData.NoSite));
			if (_CurrentData.NoTransporteur != _OriginData.NoTransporteur)
				Fields.Add(new Field("no_si_transporteur", _CurrentData.NoTransporteur));
			if (_CurrentData.Texte != _OriginData.Texte)
				Fields.Add(new Field("texte", _CurrentData.Texte));
			if (_CurrentData.TotalFraisDePortTTC != _OriginData.TotalFraisDePortTTC)
				Fields.Add(new Field("frais_de_port", _CurrentData.TotalFraisDePortTTC));
			if (_CurrentData.TotalTTC != _OriginData.TotalTTC)
				Fields.Add(new Field("totalttc", _CurrentData.TotalTTC));
			if (_CurrentData.TotalRemise != _OriginData.TotalRemise)
				Fields.Add(new Field("remise_client", _CurrentData.TotalRemise));
			if (_CurrentData.FIAnetSAC != _OriginData.FIAnetSAC)
				Fields.Add(new Field("fianet_sac", (int)_CurrentData.FIAnetSAC));
			if (_CurrentData.FIAnetSACInfo != _OriginData.FIAnetSACInfo)
				Fields.Add(new Field("fianet_sac_info",_CurrentData.FIAnetSACInfo));
			if (_CurrentData.InternauteIP != _OriginData.InternauteIP)
				Fields.Add(new Field("ip",_CurrentData.InternauteIP));
			if (_CurrentData.CdeClient	!= _OriginData.CdeClient)
				Fields.Add(new Field("typecommande",(int)_CurrentData.CdeClient));
			if (_CurrentData.No_Magasin != _OriginData.No_Magasin)
				Fields.Add(new Field("no_magasin", _CurrentData.No_Magasin));
			// A changed cancellation date is written as is, while DateTime.MinValue, which means
			// no date, is written as %nil%.
			if (_CurrentData.Date_Annulation != _OriginData.Date_Annulation)
				if (_CurrentData.Date_Annulation != DateTime.MinValue)
					Fields.Add(new Field("date_annulation", _CurrentData.Date_Annulation));
				else
					Fields.Add(new Field("date_annulation", "%nil%"));
			// The header update is added even when no column changed, because the child
			// instructions are nested under it.
			InstructionUpdate InstrEntC = new InstructionUpdate("si_entcdecli", Fields, _NoCdeClient);
			InstrMod.Add(InstrEntC);
			// The order counts as modified when the customer's part of the header (addresses,
			// carrier, text, amounts) or any line changed; only then may the customer get a change
			// mail. State, profile and FIAnet changes have their own mails or stay internal.
			bool Modified = (_OriginData.NoAdresseLivraison != _CurrentData.NoAdresseLivraison) || (_CurrentData.NoAdresseFacturation != _OriginData.NoAdresseFacturation)
				|| (_CurrentData.NoTransporteur != _OriginData.NoTransporteur) || (_CurrentData.Texte != _OriginData.Texte) || (_CurrentData.TotalFraisDePortTTC != _OriginData.TotalFraisDePortTTC)
				|| (_CurrentData.TotalTTC != _OriginData.TotalTTC) || (_CurrentData.TotalRemise != _OriginData.TotalRemise);
			foreach (LigneCommandeClient Ligne in _LignesCommande.Values)
			{
				Instructions InstrLigne = Ligne.Sauvegarde(No_Magasin);
				// A line counts as modified through its own flag, which is read after its
				// Sauvegarde call.
				Modified |= Ligne.HasBeenModified;
				if (InstrLigne != null) InstrEntC.Instructions.Add(InstrLigne);
			}

			if (Modified)
			{
				// No change mail is sent for an order that was, or now is, Nouvelle or Annulee.
				if ((_OriginData.EtatCde != DalvaFen.CdeClientState.Annulee) &&
					(_CurrentData.EtatCde != DalvaFen.CdeClientState.Annulee) && 
					(_OriginData.EtatCde != DalvaFen.CdeClientState.Nouvelle) && 
					(_CurrentData.EtatCde != DalvaFen.CdeClientState.Nouvelle))
				{
					SendMail(sydaZo.Parametrage.TypeMailSiteInternet.ModificationCde);
				}
			}
			foreach (Colis ToInstr in _Colis)
			{
				Instructions InstrColis = ToInstr.Sauvegarde(SaveTraitment, SqlPool, UserParams);
				if (InstrColis != null) InstrEntC.Instructions.Add(InstrColis);
			}
			foreach (Colis Del in _ColisToDelete)
			{
				// Cancelled parcels already sent stay in the database; only unsent ones are
				// deleted, by number.
				if (!Del.IsSent)
					InstrEntC.Instructions.Add(new InstructionDelete("si_colis",Del.NoColis));
			}
			if (_CurrentData.CdeClient == TypeCdeClient.CdeInternet)
			{
				Instructions InstrVente = LinkVte(SaveTraitment, SqlPool, UserParams);
				if (InstrVente != null) InstrEntC.Instructions.Add(InstrVente);
				foreach (InfosCdeCliReglement Reg in _Reglements)
				{
					Instruction InstrReg = Reg.GetInstructionSave();
					if (InstrReg != null) InstrEntC.Instructions.Add(InstrReg);
				}
			}
			SaveResults Ret = new SaveResults();
			// On update, the assignment message is built only when two conditions hold. The
			// profile must differ from the origin copy, which happens after AffecteCommande, after
			// ForceAffecteCommande, or after a completed payment on a site with a preparer
			// profile. The state must also be past Nouvelle and neither Annulee nor
			// PaiementPartiel.
			if (_CurrentData.NoProfil != _OriginData.NoProfil
				&& ((_CurrentData.EtatCde != CdeClientState.Nouvelle) && (_CurrentData.EtatCde != CdeClientState.Annulee)
				&& (_CurrentData.EtatCde != CdeClientState.PaiementPartiel)))
			{
				MetierMsg Msg = _AffecteMsg(SaveTraitment,UserParams,SqlPool);
				if (Msg != null) Ret.IMsgToSend.Add(Msg);
			}
			Ret.Instructions.Add(InstrMod);
			return Ret;
		}

		/// <summary>
		/// Builds an internal message to the assigned profile, sent under the site name and quoting
		/// the formatted order number. It returns null when no profile is set. A preparation slip
		/// is rendered to a temporary PDF and attached; any failure there is swallowed, and the
		/// message then goes without the attachment or the sentence that announces it.
		/// </summary>
		private MetierMsg _AffecteMsg(ProgressTraitment SaveTraitment,IParamsValues UserParams, ISqlConnectionsPool SqlConnectionPool)
		{
			if (_CurrentData.NoProfil != "" && _CurrentData.NoProfil != null)
			{
				string CurName = _SiteInternet.Nom;
				string Txt = "La commande client n°{0} vient de vous être affectée !";
				MetierMsg NewMsg = new MetierMsg(CurName, LoadPack.StringFormat(Txt, CodeCdeFormated));
				NewMsg.AddDestinataireNos(new string[] { _CurrentData.NoProfil });
				string EqTxt = "";
				try
				{
					BonsPreparation Bons = new BonsPreparation(UserParams,this);
					PrintableFormater Format = (PrintableFormater)Bons.Build(SqlConnectionPool,SaveTraitment,LoadPack.CurrentCulture);
					string TmpFile = Path.GetTempFileName();
					try
					{
						PDF Rdr = new PDF(Format);
						Bons.OnCreateTraitment(SaveTraitment);
						Rdr.Render(SaveTraitment,UserParams,TmpFile);
					}
					catch
					{
						// On a render failure, the temporary file is removed before the exception
						// reaches the outer catch.
						File.Delete(TmpFile);
						throw;
					}
					NewMsg.AddAttachment(new MetierMsgAttachement[] 
						{ MetierMsgAttachement.CreateFromFile(TmpFile,LoadPack.Translate("Bon de préparation") + ".pdf", true) });
					// The sentence is set only once the attachment has been added.
					EqTxt = "<p>" + LoadPack.StringFormat("Le bon de préparation associé à cette commande a été joint à ce message.") + "</p>";
				}
				catch {}
				NewMsg.AppendSalutation(LoadPack.Translate("Bonjour,"));
				Txt = "Vous recevez ce message pour vous prévenir que la commande client n°{0} vient de vous être affectée.";
				NewMsg.AppendLine(LoadPack.StringFormat(Txt, CodeCdeFormated));
				NewMsg.AppendLine(LoadPack.Translate("Vous pouvez vous occuper de cette commande en allant dans la gestion des commandes clients."));
				NewMsg.Append(EqTxt);
				NewMsg.AppendSignature(LoadPack.ProductName);
				return NewMsg;
			}
			else
				return null;
		}
		#endregion

		#endregion

		/// <summary>
		/// Renvoie les emails à envoyer concernant cette commande
		/// </summary>
		public RepEMail[] GetMailsToSend()
		{
			// Returns a copy of the pending mails; the list itself is cleared by
			// Sauvegarde(ContexteMetier).
			return _Mails.ToArray();
		}

		#region Gestion Colis
		/// <summary>
		/// Recherche un colis par son numéro
		/// </summary>
		public Colis FindColisByNo(string NoColis)
		{
			// Linear search that returns the first parcel with this number, or null.
			foreach (Colis Colis in _Colis)
			{
				if (Colis.NoColis == NoColis) return Colis;
			}
			return null;
		}

		/// <summary>
		/// Recherche si une instance de colis existe
		/// </summary>
		/// <param name="Colis">Colis recherché</param>
		/// <returns>null si le colis n'existe pas, l'instance si il existe</returns>
		public Colis FindColis(Colis Colis)
		{
			foreach (Colis ColisAfter in _Colis)
			{
				// Returns the stored parcel that is equal to the argument under ==. CancelColis
				// uses it for parcels that have no number yet.
				if (ColisAfter == Colis) return ColisAfter;
			}
			return null;
		}

		/// <summary>
		/// Recherche un colis par son identifiant transporteur
		/// </summary>
		public Colis FindColisById(string IdColis)
		{
			foreach (Colis Colis in _Colis)
			{
				// Linear search on the carrier identifier; returns the first match or null.
				if (Colis.IdColis == IdColis) return Colis;
			}
			return null;
		}

		/// <summary>
		/// Renvoie la liste de colis de cette commande
		/// </summary>
		public IEnumerable<Colis> GetColis()
		{
			// Returns the list itself rather than a copy, so callers see later additions and
			// removals.
			return _Colis;
		}

		/// <summary>
		/// Ajout d'un colis dans les colis sur cette commande, change l'état de la commande
		/// </summary>
		public void AddColis(Colis colis)
		{
			// The state is moved to AttenteEnvoi before the parcel is added. ChangeEtatCde ignores
			// the move if the order is already further along.
			ChangeEtatCde(CdeClientState.AttenteEnvoi);
			_Colis.Add(colis);
		}

		/// <summary>
		/// Annulation d'une liste de colis sur cette commande
		/// </summary>
		/// <param name="Colis">Liste de colis à annuler</param>
		public void CancelColis(List<Colis> Colis)
		{
			// For each parcel, each detail's quantity is lowered by its delivered amount. A saved
			// parcel, one with a number, is found by number, moved to the delete list, and sets
			// the order to PartiellementEnvoyee, which ChangeEtatCde always accepts. An unsaved
			// parcel is only taken off the list. Parcels not found are ignored.
			Colis curColis;
			foreach (Colis ColisItem in Colis)
			{
				foreach (DetailColis Detail in ColisItem)
					Detail.ChangeQty(-Detail.QteLiv);
				if (ColisItem.NoColis != "")
				{
					curColis = FindColisByNo(ColisItem.NoColis);
					if (curColis != null)
					{
						_ColisToDelete.Add(curColis);
						_Colis.Remove(curColis);
						ChangeEtatCde(CdeClientState.PartiellementEnvoyee);
					}
				}
				else
				{
					curColis = FindColis(ColisItem);
					if (curColis != null)
					{
						_Colis.Remove(curColis);
					}
				}
			}
		}
		
		/// <summary>
		/// Construit un email prêt à être envoyé pour avertir l'internaute de l'envoi des marchandises
		/// </summary>
		/// <param name="SendTraitment">Traitment utilisé pour la generation</param>
		/// <param name="UserParams">Paramètres Utilisateurs</param>
		/// <param name="SqlPool">Pool permettant d'obtenir des connexions</param>
		/// <param name="Colis">Colis utilisé pour l'esemble du mail</param>
		/// <returns>Email prêt à être envoyé pour ecrire</returns>
		public RepEMail MailForColis(ProgressTraitment SendTraitment, IParamsValues UserParams, ISqlConnectionsPool SqlPool,
			Colis Colis)
		{
			// Returns null unless site mails are enabled and the parcel is sent. It tries to
			// attach the parcel's invoice and its delivery note as PDFs; either failure is
			// swallowed, and the mail goes without that attachment.
			if ((SiteInternet.Options & FlagsConfigSite.MailEnabled) == FlagsConfigSite.MailEnabled)
			{
				if (Colis.IsSent)
				{
					List<RepEMail.Attachment> Attachments = new List<RepEMail.Attachment>();
					try
					{
						Factures Facture = Colis.GetFactures(SendTraitment,UserParams,SqlPool);
						PrintableFormater PrintFact = (PrintableFormater)Facture.Build(SqlPool,SendTraitment,LoadPack.CurrentCulture);
						// The invoice is attached only when at least one invoice exists, and it is
						// named after the first one.
						if (Facture.ListeFactures.Count > 0)
						{
							string TmpFile = Path.GetTempFileName();
							try
							{
								PDF TmpRdr = new PDF(PrintFact);
								TmpRdr.Render(SendTraitment,UserParams,TmpFile);
								Attachments.Add(new RepEMail.Attachment(LoadPack.StringFormat("Facture n° {0}.pdf",
									Facture.ListeFactures[0].NoFacture), "application/pdf",TmpFile));
							}
							catch (Exception ex)
							{
								throw new Exception(LoadPack.Translate("Erreur lors du rendu de la facture"), ex);
							}
							finally
							{
								File.Delete(TmpFile);
							}
						}
					}
					catch {}
					try
					{
						Bons.BonsLivraisonClient Bon =
							new Bons.BonsLivraisonClient(UserParams,this.SiteInternet.Magasin,Colis);
						PrintableFormater PrintFact = (PrintableFormater)Bon.Build(SqlPool,SendTraitment,LoadPack.CurrentCulture);
						string TmpFile = Path.GetTempFileName();
						try
						{
							PDF TmpRdr = new PDF(PrintFact);
							TmpRdr.Render(SendTraitment,UserParams,TmpFile);
							Attachments.Add(new RepEMail.Attachment(LoadPack.StringFormat("Bon de Livraison n° {0}.pdf",
								Colis.CodeColisFormated), "application/pdf",TmpFile));
						}
						catch (Exception ex)
						{
							throw new Exception(LoadPack.Translate("Erreur lors du rendu de la facture"), ex);
						}
						finally
						{
							File.Delete(TmpFile);
						}
					}
					catch {}
					RepEMail NewMail = null;
					{
						// The full shipping mail is used when nothing remains to deliver;
						// otherwise the partial shipping mail is used.
						if (PlusRienALivrer())
						{
							// On ferme la commande
							NewMail = GetMail(TypeMailSiteInternet.Expedition,Attachments.ToArray());
						}
						else
						{
							// Expédition partielle
							NewMail = GetMail(TypeMailSiteInternet.ExpeditionPartielle,Attachments.ToArray());
						}
					}
					// Parcel placeholders are filled after the order placeholders filled by
					// GetMail. The result is null when GetMail skips a client without email.
					if (NewMail != null) PrepareEmailColis(this,Colis,NewMail);
					return NewMail;
				}
			}
			return null;
		}

		/// <summary>
		/// Marquer comme envoyé un colis
		/// </summary>
		public void ConfirmationEnvoiColis(ProgressTraitment SendTraitment, IParamsValues UserParams, ISqlConnectionsPool SqlPool,
			Colis Colis)
		{
			// The parcel is marked as sent first, so that PlusRienALivrer counts it. The order
			// becomes Finie when nothing remains, and PartiellementEnvoyee otherwise.
			Colis.ConfirmationEnvoi();
			if (PlusRienALivrer())
				ChangeEtatCde(CdeClientState.Finie);
			else
				ChangeEtatCde(CdeClientState.PartiellementEnvoyee);
		}
			
		/// <summary>
		/// True only when every size detail has no remaining quantity and every parcel is sent. An
		/// order with no lines and no parcels gives true.
		/// </summary>
		public bool PlusRienALivrer()
		{
			foreach (LigneCommandeClient CurLigne in _LignesCommande.Values)
			{
				foreach (DetailLigneCommandeClient CurDetail in CurLigne)
				{
					if (CurDetail.Qte_restante != 0)
					{
						return false;
					}
				}
			}
			foreach (Colis CurColis in _Colis)
				if (!CurColis.IsSent)
					return false;
			return true;
		}
		#endregion

		/// <summary>
		/// Charge les codes barres d'une commande avec les infos de la commande pour le pesage
		/// </summary>
		public void LoadBarCodes(TemplateObjet.ProgressTraitment LoadingTraitment, RepGestionSQL.ISqlConnectionsPool SqlPool)
		{
			// Reads the barcodes of all products in the order and keeps, for each barcode, the
			// product and the matching order size. Barcodes of sizes not in the order are skipped,
			// and for a barcode seen twice the first row wins. The connection is released in
			// finally.
			IDbConnection SqlConnection = SqlPool.GetConnection(LoadingTraitment);
			try
			{
			StringBuilder Fields = new StringBuilder();
			Fields.Append("SELECT c.code, cc.no_libtaille, cc.no_critmod FROM code AS c LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
			Fields.AppendFormat("WHERE cc.no_critmod IN ({0})", DalvaFen.StringSQL.GenerationIN(_LignesCommande.Keys));
			SQLDirectReader ReaderCodes = new SQLDirectReader(SqlConnection, Fields.ToString());
			ReaderCodes.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				{
					while (SqlDataResult.DataReader.Read())
					{
						Reader.CancelCheck();
						string CodeBarre = SqlDataResult.DataReader.GetString(0).Trim();
						string CurNoLibTaille = SqlDataResult.DataReader.GetString(1);
						string CurNoCritmod = SqlDataResult.DataReader.GetString(2);
						if (!_CodesBarres.ContainsKey(CodeBarre))
						{
							// The critmod key is always present here, because the query is
							// filtered on the line keys.
							DetailLigneCommandeClient Det = _LignesCommande[CurNoCritmod].FindDetailByNoLibTaille(CurNoLibTaille);
							if (Det != null)
							{
								_CodesBarres.Add(CodeBarre, new InfosCodeBarres(CodeBarre, _LignesCommande[CurNoCritmod].Produit, Det.Taille));
							}
						}
					}
				};
			ReaderCodes.Execute(LoadingTraitment);
			}
			finally
			{
				SqlPool.Delock(SqlConnection);
			}
		}
		
		/// <summary>
		/// Retourne les infos sur le code barres, null si le code barre est inconnu
		/// </summary>
		/// <param name="cb">Code Barre du produit</param>
		/// <returns>Infos du code barre ou null si le code barre n'est pas connu</returns>
		public InfosCodeBarres GetInfosBarCode(string cb)
		{
			// Exact match on the trimmed barcode, so LoadBarCodes must have run first; an unknown
			// code gives null.
			if (_CodesBarres.ContainsKey(cb)) return _CodesBarres[cb];
			else return null;
		}

		/// <summary>
		/// Rempli le no d'adresse par défautl du membre dans l'adresse de la commande
		/// </summary>
		/// <param name="SetTraitment">Traitement associé</param>
		/// <param name="SqlPool">Pools de connections</param>
		public void SetDefaultClientAdresse(TemplateObjet.ProgressTraitment SetTraitment,
			RepGestionSQL.ISqlConnectionsPool SqlPool)
		{
			// Reads the member's billing address numbers from the view. The handler overwrites
			// ContextData on every row, so the last row read wins; that address is then loaded and
			// set as the billing address. Throws when no client is set.
			if (_InfosClient.NoMembre == "") throw new Exception(LoadPack.Translate("Le client n'a pas été renseigné !"));
			SQLDirectReader Reader = new SQLDirectReader(SqlPool,
				"SELECT no_adresses FROM _view_u_adresses_facturation WHERE no_membre = '" + EscapeSql(_InfosClient.NoMembre) + "' AND no_adresses IS NOT NULL");
			Reader.DatasTraitment += this.findDefaultAdr_DatasTraitment;
			Reader.Execute(SetTraitment);
			string NoAdr = (string)Reader.ContextData;
			SetAdresseFacturation(InfosAdresse.CreateFromNo(SetTraitment,SqlPool,NoAdr));
		}

		private void findDefaultAdr_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				// Each row replaces the previous value.
				Reader.ContextData = SqlDataResult.DataReader.GetString(0);
			}
		}

		/// <summary>
		/// Met à jour l'adresse de livraison de la commande
		/// </summary>
		/// <param name="Adresse"></param>
		public void SetAdresseLivraison(InfosReaders.InfosAdresse Adresse)
		{
			// Throws on a null address or one without a number. The same number leaves the order
			// unchanged, so a refreshed object with that number does not replace the stored one.
			if (Adresse == null || Adresse.NoAdresse == "") throw new ArgumentException(LoadPack.Translate("L'adresse de livraison est inconnue!"), "Adresse");
			if (Adresse.NoAdresse == _AdresseLivraison.NoAdresse) return;
			_AdresseLivraison = Adresse; _CurrentData.NoAdresseLivraison = Adresse.NoAdresse;
		}

		/// <summary>
		/// Met à jour l'adresse de facturation de la commande
		/// </summary>
		/// <param name="Adresse"></param>
		public void SetAdresseFacturation(InfosReaders.InfosAdresse Adresse)
		{
			// Same rules as the delivery address; the current header key follows the stored
			// object.
			if (Adresse == null || Adresse.NoAdresse == "") throw new ArgumentException(LoadPack.Translate("L'adresse de facturation est inconnue!"), "Adresse");
			if (Adresse.NoAdresse == _AdresseFacturation.NoAdresse) return;
			_AdresseFacturation = Adresse; _CurrentData.NoAdresseFacturation = Adresse.NoAdresse;
		}

		/// <summary>
		/// Met à jour le client de la commande
		/// </summary>
		/// <param name="Client"></param>
		public void SetClient(InfosReaders.InfosClient Client)
		{
			// Throws on a null client or one without a member number. The same number keeps the
			// stored object.
			if (Client == null || Client.NoMembre == "") throw new ArgumentException(LoadPack.Translate("Le client est inconnu!"), "Client");
			if (Client.NoMembre == _InfosClient.NoMembre) return;
			_InfosClient = Client; _CurrentData.NoMembre = Client.NoMembre;
		}
		
		/// <summary>
		/// Met à jour le site internet source de la commande
		/// </summary>
		/// <param name="Site"></param>
		public void SetSiteInternet(ConfigSiteInternet Site)
		{
			// Ignored for non-internet orders. Otherwise it also moves the accounting shop to the
			// site's shop.
			if (_CurrentData.CdeClient != TypeCdeClient.CdeInternet) return;
			if (Site == null || Site.NoSite == "") throw new ArgumentException(LoadPack.Translate("Le site Internet est inconnu!"), "Site");
			if (Site.NoSite == _SiteInternet.NoSite) return;
			_SiteInternet = Site; _CurrentData.NoSite = Site.NoSite; _CurrentData.No_Magasin = Site.Magasin.NoMagasin;
		}

		/// <summary>
		/// Fixe le profil utilisateur de travail
		/// </summary>
		/// <param name="profil">Profil inscrit</param>
		public void SetProfilDeTravail(InfosReaders.InfosProfil profil)
		{
			// Stored without any check; a null profile is accepted.
			_CurrentProfil = profil;
		}
		#endregion

		#region Public API

		#region Modification directe
		/// <summary>
		/// Permet de confirmer la commande client
		/// </summary>
		public void Confirme()
		{
			// Only a Nouvelle order moves to AttentePaiement and queues a confirmation mail. In
			// any other state, the call does nothing.
			if (this.Etat == CdeClientState.Nouvelle)
			{
				this.ChangeEtatCde(CdeClientState.AttentePaiement);
				SendMail(TypeMailSiteInternet.ConfirmationCde);
			}
		}

		/// <summary>
		/// Ajoute une quantité en rapprochant les quantités par tailles
		/// </summary>
		/// <param name="Produit">Produit qui doit être vendu</param>
		/// <param name="Taille">Taille du produit</param>
		/// <param name="qte">Quantité pour cette taille</param>
		/// <returns>Répartition des tailles ayant été commandées</returns>
		public DetailLigneCommandeClient AddQte(InfosReaders.InfosProduit Produit,
			InfosReaders.InfosTaille Taille, int qte, DetailLigneCommandeClient.DetailCommandeClientArgs Args)
		{
			// Finds or creates the product's line, then lets it add the quantity to the size.
			// Invalidate makes the next total read recompute.
			if (Produit == null || Produit.NoCritmod == "")
				throw new ArgumentException(LoadPack.Translate("Le produit est introuvable !"),"Produit");
			LigneCommandeClient OpenedLigne = null;
			if (_LignesCommande.ContainsKey(Produit.NoCritmod))
			{
				OpenedLigne = _LignesCommande[Produit.NoCritmod];
			}
			else
			{
				OpenedLigne = new LigneCommandeClient(this, Produit);
				_LignesCommande.Add(Produit.NoCritmod,OpenedLigne);
			}
			DetailLigneCommandeClient Ret = OpenedLigne.AddQte(Taille, qte, Args);
			Invalidate();
			return Ret;
		}

		/// <summary>
		/// Fixe une quantité en rapprochant les quantités par tailles
		/// </summary>
		/// <param name="Produit">Produit qui doit être vendu</param>
		/// <param name="Taille">Taille du produit</param>
		/// <param name="qte">Quantité pour cette taille</param>
		/// <returns>Répartition des tailles ayant été commandées</returns>
		public DetailLigneCommandeClient FixeQte(InfosReaders.InfosProduit Produit,
			InfosReaders.InfosTaille Taille, int qte, DetailLigneCommandeClient.DetailCommandeClientArgs Args)
		{
			// Same path as AddQte, but the line sets the size quantity instead of adding to it.
			if (Produit == null || Produit.NoCritmod == "")
				throw new ArgumentException(LoadPack.Translate("Le produit est introuvable !"),"Produit");
			LigneCommandeClient OpenedLigne = null;
			if (_LignesCommande.ContainsKey(Produit.NoCritmod))
			{
				OpenedLigne = _LignesCommande[Produit.NoCritmod];
			}
			else
			{
				OpenedLigne = new LigneCommandeClient(this, Produit);
				_LignesCommande.Add(Produit.NoCritmod,OpenedLigne);
			}
			DetailLigneCommandeClient Ret = OpenedLigne.FixedQte(Taille, qte, Args);
			Invalidate();
			return Ret;
		}

		/// <summary>
		/// Change la quantité en enlevant toute les tailles déjà existantes
		/// </summary>
		/// <param name="Produit">Produit qui doit être vendu</param>
		/// <param name="Taille">Taille du produit</param>
		/// <param name="qte">Quantité pour cette taille</param>
		public void ChangeQte(InfosReaders.InfosProduit Produit,
			InfosReaders.InfosTaille Taille, int qte, Decimal Pv)
		{
			// Same path again, passing a unit price that the line applies with the new quantity.
			if (Produit == null || Produit.NoCritmod == "")
				throw new System.ArgumentException(LoadPack.Translate("Le produit est introuvable !"),"Produit");
			LigneCommandeClient OpenedLigne = null;
			if (_LignesCommande.ContainsKey(Produit.NoCritmod))
			{
				OpenedLigne = _LignesCommande[Produit.NoCritmod];
			}
			else
			{
				OpenedLigne = new LigneCommandeClient(this, Produit);
				_LignesCommande.Add(Produit.NoCritmod,OpenedLigne);
			}
			OpenedLigne.ChangeQte(Taille, qte, Pv);
			Invalidate();
		}

		/// <summary>
		/// Annule des quantités sur une ligne de commande
		/// </summary>
		/// <param name="NoCritmod">Numéro du produit</param>
		/// <param name="NoLibTaille">Numéro du libtaille</param>
		/// <param name="qte_annulation">Quantité annulée</param>
		public void Annulation(string NoCritmod, string NoLibTaille, int qte_annulation)
		{
			// An unknown product number is ignored and the totals stay valid.
			if (_LignesCommande.ContainsKey(NoCritmod))
			{
				LigneCommandeClient Ligne = _LignesCommande[NoCritmod];
				Ligne.Annulation(NoLibTaille, qte_annulation);
				Invalidate();
			}
		}
			
		/// <summary>
		/// Annule la totalité de la commande
		/// </summary>
		public void Annulation(TemplateObjet.ProgressTraitment Traitment,
			IDbConnection SqlConnection, IParamsValues UserParams)
		{
			// Refused once shipping has started, or when the order is already finished or
			// cancelled. Otherwise shipping is reset to zero, every line is cancelled, the state
			// becomes Annulee and a cancellation mail is queued.
			if (this.Etat == CdeClientState.PartiellementEnvoyee
				|| this.Etat == CdeClientState.Finie
				|| this.Etat == CdeClientState.Annulee)
				throw new Exception(LoadPack.Translate("Impossible d'annuler cette commande : elle a déjà commencée à être traitée !"));

			_CurrentData.TotalFraisDePortTTC = 0;
			foreach (KeyValuePair<string, LigneCommandeClient> Pos in _LignesCommande)
				Pos.Value.Annulation();
			ChangeEtatCde(DalvaFen.CdeClientState.Annulee);
			SendMail(sydaZo.Parametrage.TypeMailSiteInternet.AnnulationCde);
			Invalidate();
		}

		/// <summary>
		/// Marque la commande client comme étant de nouveau affectée à son préparateur initial
		/// </summary>
		public void ForceAffecteCommande(InfosProfil Profil)
		{
			// Clearing the origin profile makes the next save see a profile change, so the
			// assignment message is rebuilt even for the same profile.
			this._OriginData.NoProfil = "";
			AffecteCommande(Profil);
		}

		/// <summary>
		/// Affecte la commande client au bon profil
		/// </summary>
		public void AffecteCommande(InfosProfil Profil)
		{
			// Changes only the current copy; _Modification compares it with the origin copy and
			// writes no_profil.
			this._CurrentData.NoProfil = Profil.NoProfil;
			this._ProfilAffecte = Profil;
		}
		
		#endregion

		#region Gestion interne commande
		/// <summary>
		/// Rechercher la ligne ayant les caracteristque du produit donné
		/// </summary>
		/// <param name="no_critmod">Numéro du produit utilisé pour la recherche</param>
		/// <returns></returns>
		public LigneCommandeClient FindLigneByNoCritmod(string no_critmod)
		{
			// Returns null for a product that has no line.
			if (_LignesCommande.ContainsKey(no_critmod))
				return _LignesCommande[no_critmod];
			else
				return null;
		}

		/// <summary>
		/// Calcul des frais de port en fonction des articles et de l'adresse de livraison de cette commande
		/// </summary>
		/// <returns>Montant des frais de port</returns>
		public Decimal CalculFraisDePort(TemplateObjet.ProgressTraitment Traitment, RepGestionSQL.ISqlConnectionsPool SqlPool)
		{
			// Returns 0 when there is no carrier or no delivery address, or when no rate exists
			// for that carrier and the delivery country. Otherwise the rate computes the fee from
			// this order. The result is not stored in the header.
			FraisDePort FraisChoisit = null;
			if (_CurrentData.NoTransporteur != "" && _CurrentData.NoAdresseLivraison != "")
			{
				FraisChoisit = FraisDePort.LoadFromBase(Traitment, SqlPool,_CurrentData.NoTransporteur, AdresseLivraison.Pays.NoPays);
			}
			if (FraisChoisit == null) return 0;
			return FraisChoisit.CalculFrais(this);
		}

		#region Variables Internes privées
		/// <summary>
		/// Invalide les totaux de la commande
		/// </summary>
		private void Invalidate()
		{
			// Only sets a flag. Totals are recomputed on the next read of TotalHT, TotalTVA,
			// TotalRemise or TotalTTC, or at save.
			this._CurrentData.TotalInvalidated = true;
		}
		
		/// <summary>
		/// Recalcul le total de la commande
		/// </summary>
		private void CalculTotal()
		{
			// Sums the lines' TTC and VAT, and HT is their difference. For example, lines of 120
			// TTC with 20 VAT and 60 TTC with 10 VAT give TTC 180, TVA 30 and HT 150. Discount and
			// shipping are not touched here.
			this._CurrentData.TotalTTC = 0;
			this._CurrentData.TotalTVA = 0;
			foreach (LigneCommandeClient Ligne in _LignesCommande.Values)
			{
				this._CurrentData.TotalTTC += Ligne.TotalGeneralTTC;
				this._CurrentData.TotalTVA += Ligne.TotalTVA;
			}
			this._CurrentData.TotalHT = this._CurrentData.TotalTTC - this._CurrentData.TotalTVA;
			this._CurrentData.TotalInvalidated = false;
		}

		/// <summary>
		/// Builds the HTML table used for the %RESUME_CDE% placeholder, with one row per size
		/// detail. The product reference and the size label are HTML-encoded. With a null order it
		/// returns a table with fixed sample figures.
		/// </summary>
		public static string GetResumeCde(CommandeClient CdeCli)
		{
			StringBuilder Str = new StringBuilder();
			Str.AppendLine("<table class=\"infos_cde\">");
			Str.AppendLine("<thead>");
			Str.AppendLine("<tr>");
			Str.AppendLine("<th>Photo</th>");
			Str.AppendLine("<th>Réf.</th>");
			Str.AppendLine("<th>Libellé</th>");
			Str.AppendLine("<th>Taille</th>");
			Str.AppendLine("<th>P.U.T.T.C.</th>");
			Str.AppendLine("<th>Qté.</th>");
			Str.AppendLine("<th>TVA</th>");
			Str.AppendLine("<th>Montant</th>");
			Str.AppendLine("</tr>");
			Str.AppendLine("</thead>");
			if (CdeCli != null)
			{
				IParamsValues UserParam = CdeCli._UserParams;
				foreach (LigneCommandeClient Ligne in CdeCli)
				{
					foreach (DetailLigneCommandeClient Detail in Ligne)
					{
						Str.AppendLine("<tr>");
						Str.AppendLine("<td class=\"l_photo\">&nbsp;</td>");
						Str.AppendLine("<td class=\"l_ref\">" + System.Net.WebUtility.HtmlEncode(Ligne.Produit.CodeModele.ToUpper()) + "</td>");
						Str.AppendLine("<td class=\"l_libelle\">&nbsp;</td>");
						Str.AppendLine("<td class=\"l_taille\">" + System.Net.WebUtility.HtmlEncode(Detail.Taille.Libelle.ToUpper()) + "</td>");
						// The decimal count from the user parameters goes into the format: with
						// TailleDecimal 2 the format is {0:F2}, so 12.5 prints as 12.50, using the
						// current culture's separator.
						Str.AppendFormat("<td class=\"l_pv\">{0:F" + UserParam.Comportement.TailleDecimal + "}</td>", Detail.Pvuttc);
						// The quantity shown is the ordered quantity minus the cancelled quantity.
						Str.AppendFormat("<td class=\"l_qty\">{0}</td>", Detail.Qte_cde - Detail.Qte_annul);
						// Taxe1 is a multiplier: 1.2 minus 1 gives 0.2, which P2 prints as 20.00
						// %, laid out according to the culture.
						Str.AppendFormat("<td class=\"l_tva\">{0:P2}</td>", Detail.Taxe1 - 1);
						Str.AppendFormat("<td class=\"l_total\">{0:F" + UserParam.Comportement.TailleDecimal + "}</td>", Detail.TotalGeneralTTC);
						Str.AppendLine("</tr>");
					}
				}
				// The discount row appears only when the discount is non-zero; the payments row
				// below follows the same rule.
				if (CdeCli.TotalRemise != 0)
				{
					Str.AppendLine("<tr>");
					Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Remises</td>");
					Str.AppendFormat("<td class=\"l_remise\" colspan=\"7\">{0:F" + UserParam.Comportement.TailleDecimal + "}</td>", CdeCli.TotalRemise);
					Str.AppendLine("</tr>");
				}
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Frais de port</td>");
				Str.AppendFormat("<td class=\"l_fdp\" colspan=\"7\">{0:F" + UserParam.Comportement.TailleDecimal + "}</td>", CdeCli.TotalFraisDePortTTC);
				Str.AppendLine("</tr>");
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Total général</td>");
				Str.AppendFormat("<td class=\"l_totalgeneral\" colspan=\"7\">{0:F" + UserParam.Comportement.TailleDecimal + "}</td>", CdeCli.TotalGeneralTTC);
				Str.AppendLine("</tr>");
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Dont taxes</td>");
				Str.AppendFormat("<td class=\"l_taxes\" colspan=\"7\">{0:F" + UserParam.Comportement.TailleDecimal + "}</td>", CdeCli.TotalTVA);
				Str.AppendLine("</tr>");
				if (CdeCli.TotalReglement != 0)
				{
					Str.AppendLine("<tr>");
					Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Règlements</td>");
					Str.AppendFormat("<td class=\"l_reglements\" colspan=\"7\">{0:F" + UserParam.Comportement.TailleDecimal + "}</td>", CdeCli.TotalReglement);
					Str.AppendLine("</tr>");
				}
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Reste à payer</td>");
				Str.AppendFormat("<td class=\"l_resteapayer\" colspan=\"7\">{0:F" + UserParam.Comportement.TailleDecimal + "}</td>",
					CdeCli.ResteAPayer);
				Str.AppendLine("</tr>");
			}
			else
			{
				// The sample figures are consistent: 2 × 200 = 400, minus 100 of discount plus 10
				// of shipping gives 310, and 310 minus 110 paid leaves 200.
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_photo\">&nbsp;</td>");
				Str.AppendLine("<td class=\"l_ref\">REFPRODUIT</td>");
				Str.AppendLine("<td class=\"l_libelle\">Mon produit internet</td>");
				Str.AppendLine("<td class=\"l_taille\">TU</td>");
				Str.AppendFormat("<td class=\"l_pv\">{0:F2}</td>", 200);
				Str.AppendFormat("<td class=\"l_qty\">{0}</td>", 2);
				Str.AppendFormat("<td class=\"l_tva\">{0:P2}</td>", 0.196);
				Str.AppendFormat("<td class=\"l_total\">{0:F2}</td>", 400);
				Str.AppendLine("</tr>");
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Remises</td>");
				Str.AppendFormat("<td class=\"l_remise\" colspan=\"7\">{0:F2}</td>", 100);
				Str.AppendLine("</tr>");
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Frais de port</td>");
				Str.AppendFormat("<td class=\"l_fdp\" colspan=\"7\">{0:F2}</td>", 10);
				Str.AppendLine("</tr>");
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Total général</td>");
				Str.AppendFormat("<td class=\"l_totalgeneral\" colspan=\"7\">{0:F2}</td>", 310);
				Str.AppendLine("</tr>");
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Dont taxes</td>");
				Str.AppendFormat("<td class=\"l_taxes\" colspan=\"7\">{0:F2}</td>", 50.8);
				Str.AppendLine("</tr>");
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Règlements</td>");
				Str.AppendFormat("<td class=\"l_reglements\" colspan=\"7\">{0:F2}</td>", 110);
				Str.AppendLine("</tr>");
				Str.AppendLine("<tr>");
				Str.AppendLine("<td class=\"l_titre\" colspan=\"7\">Reste à payer</td>");
				Str.AppendFormat("<td class=\"l_resteapayer\" colspan=\"7\">{0:F2}</td>", 200);
				Str.AppendLine("</tr>");
			}
			Str.AppendLine("</table>");
			return Str.ToString();
		}

		/// <summary>
		/// Adds one entry per order placeholder. Dictionary.Add throws if a key is already present,
		/// so the dictionary must start without these keys. With an order, the values are raw text
		/// and callers handle encoding. Without one, each placeholder maps to a translated
		/// description, including the parcel placeholders that only PrepareEmailColis fills.
		/// </summary>
		public static void FillBalise(CommandeClient CdeCli, Dictionary<string,string> Balises)
		{
			if (CdeCli != null)
			{
				// Format string built from the decimal count, for example {0:F2}.
				string Taille = "{0:F" + CdeCli._UserParams.Comportement.TailleDecimal + "}";
				Balises.Add("%CDE_NO%", CdeCli.CodeCdeFormated);
				Balises.Add("%CDE_DATE%", CdeCli.DateCde.ToLongDateString());
				Balises.Add("%CDE_SHORTDATE%", CdeCli.DateCde.ToShortDateString());
				Balises.Add("%CDE_NOTES%", CdeCli.Texte);
				Balises.Add("%CDE_RESTE_A_PAYER%", String.Format(Taille,CdeCli.ResteAPayer));
				Balises.Add("%CDE_TOTALGENERAL%", String.Format(Taille,CdeCli.TotalGeneralTTC));
				Balises.Add("%RESUME_CDE%", CommandeClient.GetResumeCde(CdeCli));
				Balises.Add("%SITE_NAME%", CdeCli._SiteInternet.Nom);
				Balises.Add("%CLIENT_EMAIL%",CdeCli.Client.Email);
				Balises.Add("%CLIENT_NOM%",CdeCli.Client.Nom.ToUpper());
				Balises.Add("%CLIENT_PRENOM%", FormatString.StylePrenom(CdeCli.Client.Prenom));
				InfosCdeCliReglement LastReg = null;
				// Only the last payment in the list feeds the %REG_…% placeholders; without
				// payments they are empty.
				if (CdeCli._Reglements.Count > 0) LastReg = CdeCli._Reglements[CdeCli._Reglements.Count-1];
				if (LastReg == null)
				{
					Balises.Add("%REG_TYPE%","");
					Balises.Add("%REG_MONTANT%","");
					Balises.Add("%REG_DATE%","");
				}
				else
				{
					Balises.Add("%REG_TYPE%",LastReg.Libelle);
					Balises.Add("%REG_MONTANT%",String.Format(Taille,LastReg.Montant));
					Balises.Add("%REG_DATE%",LastReg.DateReg.ToShortDateString());
				}
			}
			else
			{
				Balises.Add("%CDE_NO%", LoadPack.Translate("Référence de la commande"));
				Balises.Add("%CDE_DATE%", LoadPack.Translate("Date de la commande"));
				Balises.Add("%CDE_SHORTDATE%", LoadPack.Translate("Date au format court de la commande"));
				Balises.Add("%CDE_NOTES%", LoadPack.Translate("Notes que l'internaute souhaite faire figurer sur les BL"));
				Balises.Add("%CDE_RESTE_A_PAYER%", LoadPack.Translate("Reste à payer sur la commande"));
				Balises.Add("%CDE_TOTALGENERAL%", LoadPack.Translate("Total général TTC de la commande"));
				Balises.Add("%RESUME_CDE%", LoadPack.Translate("Détail de la commande"));
				Balises.Add("%SITE_NAME%", LoadPack.Translate("Nom du site Internet"));
				Balises.Add("%CLIENT_EMAIL%",LoadPack.Translate("Email du client"));
				Balises.Add("%CLIENT_NOM%",LoadPack.Translate("Nom du client"));
				Balises.Add("%CLIENT_PRENOM%",LoadPack.Translate("Prénom du client"));
				Balises.Add("%REG_TYPE%",LoadPack.Translate("En cas de règlement, type du réglement"));
				Balises.Add("%REG_MONTANT%",LoadPack.Translate("En cas de règlement, montant du réglement"));
				Balises.Add("%REG_DATE%",LoadPack.Translate("En cas de règlement, date du réglement"));
				Balises.Add("%COLIS_ID%",LoadPack.Translate("En cas d'envoi de colis, numéro transporteur de colis"));
				Balises.Add("%COLIS_TRANSPORTEUR%",LoadPack.Translate("En cas d'envoi de colis, nom du transporteur"));
				Balises.Add("%COLIS_DATE_ENVOI%",LoadPack.Translate("En cas d'envoi de colis, date de l'envoi"));
				Balises.Add("%COLIS_ADRESSE_EXPEDITION%",LoadPack.Translate("En cas d'envoi de colis, adresse d'expédition"));
			}
		}
		
		/// <summary>
		/// Prépare un email de colis
		/// </summary>
		/// <param name="CdeCli">Commande concernée</param>
		/// <param name="Colis">Colis utilisé pour permettre la génération</param>
		/// <param name="MailToPrepare">Email a prépare avec le corps en question</param>
		public static void PrepareEmailColis(CommandeClient CdeCli, Colis Colis, RepEMail MailToPrepare)
		{
			// Replaces the parcel placeholders in the subject and body of a mail already filled by
			// PrepareEmail. Does nothing when the order or the parcel is null.
			if (CdeCli != null && Colis != null)
			{
				Dictionary<string,string> Blanks = new Dictionary<string,string>();
				Blanks.Add("%COLIS_ID%",Colis.IdColis);
				Blanks.Add("%COLIS_TRANSPORTEUR%",Colis.Transporteur.Nom.ToUpper());
				Blanks.Add("%COLIS_DATE_ENVOI%",Colis.DateEnvoi.ToShortDateString());
				StringBuilder Adresse = new StringBuilder();
				// Address lines are encoded one by one and empty ones are skipped. The city and
				// the country always appear.
				if (Colis.AdresseExpedition.Adresse1 != "") Adresse.AppendLine(System.Net.WebUtility.HtmlEncode(FormatString.StylePrenom(Colis.AdresseExpedition.Adresse1)));
				if (Colis.AdresseExpedition.Adresse2 != "") Adresse.AppendLine(System.Net.WebUtility.HtmlEncode(FormatString.StylePrenom(Colis.AdresseExpedition.Adresse2)));
				if (Colis.AdresseExpedition.Adresse3 != "") Adresse.AppendLine(System.Net.WebUtility.HtmlEncode(FormatString.StylePrenom(Colis.AdresseExpedition.Adresse3)));
				if (Colis.AdresseExpedition.CodePostal != "")
				{
					Adresse.Append(System.Net.WebUtility.HtmlEncode(Colis.AdresseExpedition.CodePostal.ToUpper()));
					Adresse.Append(" ");
				}
				Adresse.AppendLine(System.Net.WebUtility.HtmlEncode(Colis.AdresseExpedition.Ville.ToUpper()));
				Adresse.AppendLine(System.Net.WebUtility.HtmlEncode(Colis.AdresseExpedition.Pays.Nom.ToUpper()));
				// Line breaks become <br/>, so the address shows on several lines in the HTML
				// body.
				Adresse.Replace("\n", "<br/>");
				Blanks.Add("%COLIS_ADRESSE_EXPEDITION%",Adresse.ToString());
				foreach (KeyValuePair<string,string> KeyVal in Blanks)
				{
					MailToPrepare.Subject = MailToPrepare.Subject.Replace(KeyVal.Key, KeyVal.Value);
					// Body values are HTML-encoded, except the address, which was already encoded
					// above. The subject takes raw values.
					MailToPrepare.MsgBody = MailToPrepare.MsgBody.Replace(KeyVal.Key,
						KeyVal.Key == "%COLIS_ADRESSE_EXPEDITION%" ? KeyVal.Value : System.Net.WebUtility.HtmlEncode(KeyVal.Value));
				}
			}
		}

		/// <summary>
		/// Takes the site's template and subject for the mail type, replaces every order
		/// placeholder, and sets the BCC from the site's settings. %RESUME_CDE% goes in unencoded
		/// because it is already HTML; other body values are encoded, and subject values are not.
		/// </summary>
		private void PrepareEmail(sydaZo.Parametrage.TypeMailSiteInternet TypeMail, RepEMail MailToPrepare)
		{
			string Template = this._SiteInternet.ParametreMails.GetTemplate(TypeMail);
			string Sujet = this._SiteInternet.ParametreMails.GetSubject(TypeMail);
			Dictionary<string,string> Blanks = new Dictionary<string,string>();
			FillBalise(this,Blanks);
			foreach (KeyValuePair<string,string> KeyVal in Blanks)
			{
				Sujet = Sujet.Replace(KeyVal.Key, KeyVal.Value);
				Template = Template.Replace(KeyVal.Key,
					KeyVal.Key == "%RESUME_CDE%" ? KeyVal.Value : System.Net.WebUtility.HtmlEncode(KeyVal.Value));
			}
			MailToPrepare.Bcc = this._SiteInternet.ParametreMails.GetBCC(TypeMail);
			MailToPrepare.Subject = Sujet;
			MailToPrepare.MsgBody = Template;
		}

		/// <summary>
		/// When true, a client without email makes GetMail return null, so nothing is queued. When
		/// false, GetMail throws ArgumentException instead.
		/// </summary>
		public bool ByPassEmail = true;
		/// <summary>
		/// Récupère le mail préparé à envoyer à un internaute
		/// </summary>
		/// <param name="TypeMail">Type configuré de mail</param>
		/// <returns>Mail prêt à être envoyé</returns>
		private RepEMail GetMail(TypeMailSiteInternet TypeMail, params RepEMail.Attachment[] Attachments)
		{
			// The client email is checked before any template work.
			if (_InfosClient.Email == "")
			{
				if (ByPassEmail) return null;
				throw new System.ArgumentException(LoadPack.Translate("L'adresse email du client n'a pas été renseignée !"),"Client.EMail");
			}
			RepEMail Envoi = new RepEMail();
			PrepareEmail(TypeMail,Envoi);
			// Both the sender and the recipient address take the client's email; the sender name
			// is the styled site name.
			Envoi.FromEmail = Client.Email;
			Envoi.FromName = FormatString.Style(_SiteInternet.Nom);
			Envoi.ToEmail = Client.Email;
			Envoi.ToName = FormatString.StylePrenom(Client.Prenom);
			foreach (RepEMail.Attachment Attach in Attachments)
				Envoi.AddAttachment(Attach);
			return Envoi;
		}

		/// <summary>
		/// Prépare un email pour être envoyé à un internaute concernant cette commande
		/// </summary>
		/// <param name="Type">Type de mail à envoyer</param>
		private void SendMail(sydaZo.Parametrage.TypeMailSiteInternet Type, params RepEMail.Attachment[] Attachments)
		{
			// Does nothing unless the site has MailEnabled. The mail is built under the lock, so
			// concurrent calls add to _Mails one at a time. A null from GetMail queues nothing.
			if ((SiteInternet.Options & FlagsConfigSite.MailEnabled) == FlagsConfigSite.MailEnabled)
			{
				lock (_Mails)
				{
					RepEMail Msg = GetMail(Type, Attachments);
					if (Msg != null) _Mails.Add(Msg);
				}
			}
		}

		private void ChangeEtatCde(DalvaFen.CdeClientState etatCde)
		{
			// Moves the state forward only, comparing enum order. A lower state is ignored, with
			// two exceptions: PartiellementEnvoyee is always accepted, and PaiementComplet is
			// accepted from AttenteEnvoi or EnPreparation. An equal or higher state is always set.
			if (etatCde < Etat && etatCde != CdeClientState.PartiellementEnvoyee)
			{
				if (etatCde != CdeClientState.PaiementComplet ||
					(Etat != CdeClientState.AttenteEnvoi && Etat != CdeClientState.EnPreparation))
					return;
			}
			this._CurrentData.EtatCde = etatCde;
		}
		#endregion

		#endregion

		#endregion

		#region Accesseurs
		/// <summary>
		/// Accesseur du numero de commande
		/// </summary>
		public string NoCde { get { return this._NoCdeClient; } }
		/// <summary>
		/// Accesseur du numero de commande externe
		/// </summary>
		public string ExternalNoCde { get { return this._ExternalNoCdeClient; } }
		/// <summary>
		/// Accesseur du no commande formatté
		/// </summary>
		public string CodeCdeFormated
		{
			// Recomputed on every read from the current numbers, header code, date and type.
			get { return FormatNoCde(_NoCdeClient, _ExternalNoCdeClient, _CurrentData.Code_Ent, DateCde, CdeClient); }
		}
		/// <summary>
		/// Accesseur indiquant si un colis de la commande a été débité
		/// </summary>
		public bool HavingFacture
		{
			get
			{
				// True as soon as one parcel carries a debit.
				foreach (Colis CurColis in _Colis)
				{
					if (CurColis.HaveDebit) return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Accesseur du client final
		/// </summary>
		public InfosReaders.InfosClient Client
		{
			get { return _InfosClient; }
		}
		
		/// <summary>
		/// Accesseur associé à la propriété Transporteur
		/// </summary>
		public InfosReaders.InfosTransporteur Transporteur
		{
			get { return _Transporteur; }
			// Keeps the header carrier number in step with the carrier object.
			set { _Transporteur = value; _CurrentData.NoTransporteur = _Transporteur.NoTransporteur; }
		}

		/// <summary>
		/// Returns a copy, so callers cannot change the list through it.
		/// </summary>
		public InfosCdeCliReglement[] Reglements { get { return _Reglements.ToArray(); } }

		/// <summary>
		/// Accesseur de l'état actuel de la commande
		/// </summary>
		public CdeClientState Etat
		{
			get { return _CurrentData.EtatCde; }
		}

		/// <summary>
		/// Accesseur du total HT de la commmande
		/// </summary>
		public decimal TotalHT
		{
			get
			{
				// Recomputes lazily when an edit has invalidated the totals.
				if (_CurrentData.TotalInvalidated) CalculTotal();
				return _CurrentData.TotalHT;
			}
		}

		/// <summary>
		/// Accesseur du montant des TVA de la commmande
		/// </summary>
		public decimal TotalTVA
		{
			get
			{
				if (_CurrentData.TotalInvalidated) CalculTotal();
				return _CurrentData.TotalTVA;
			}
		}

		/// <summary>
		/// Accesseur du montant des remises de la commmande
		/// </summary>
		public decimal TotalRemise
		{
			get
			{
				if (_CurrentData.TotalInvalidated) CalculTotal();
				// Recomputes the line totals if they are stale, then returns the discount as
				// stored. The setter does not invalidate.
				return _CurrentData.TotalRemise;
			}
			set { _CurrentData.TotalRemise = value; }
		}

		/// <summary>
		/// Accesseur du montant des frais de port de la commmande
		/// </summary>
		public decimal TotalFraisDePortTTC
		{
			get
			{
				return _CurrentData.TotalFraisDePortTTC;
			}
			// Setting shipping marks the totals as stale.
			set { _CurrentData.TotalFraisDePortTTC = value; Invalidate(); }
		}

		/// <summary>
		/// Accesseur du total TTC de la commmande
		/// </summary>
		public decimal TotalTTC
		{
			get
			{
				if (_CurrentData.TotalInvalidated) CalculTotal();
				return _CurrentData.TotalTTC;
			}
		}
		
		/// <summary>
		/// Accesseur du total général TTC de la commmande
		/// </summary>
		public decimal TotalGeneralTTC
		{
			get
			{
				// Lines TTC minus discount plus shipping; for example, 180 − 10 + 5 = 175.
				return TotalTTC - TotalRemise + TotalFraisDePortTTC;
			}
		}

		/// <summary>
		/// Accesseur du total réglé sur la commmande
		/// </summary>
		public decimal TotalReglement
		{
			get
			{
				decimal Val = 0;
				// Sums every payment, so negative refunds lower the total.
				foreach (InfosCdeCliReglement CurReg in _Reglements) Val += CurReg.Montant;
				return Val;
			}
		}

		public bool IsModifiable
		{
			// Cancelled and finished orders are the only ones reported as not modifiable.
			get { return Etat != CdeClientState.Annulee && Etat != CdeClientState.Finie; }
		}

		/// <summary>
		/// Accesseur du reste à payer sur la commande
		/// </summary>
		public decimal ResteAPayer
		{
			get
			{
				// For example, 175 due with 100 paid leaves 75. An overpayment gives a negative
				// value.
				return TotalGeneralTTC - TotalReglement;
			}
		}

		/// <summary>
		/// Accesseur du texte associé
		/// </summary>
		public string Texte
		{
			get { return _CurrentData.Texte; }
			set { _CurrentData.Texte = value; }
		}

		/// <summary>
		/// Accesseur de l'affectation actuelle de cette commande
		/// </summary>
		public InfosReaders.InfosProfil ProfilAffecte { get { return _ProfilAffecte; } }

		/// <summary>
		/// Accesseur de l'adresse de facturation
		/// </summary>
		public InfosReaders.InfosAdresse AdresseFacturation { get { return _AdresseFacturation; } }

		/// <summary>
		/// Accesseur de l'adresse de livraison
		/// </summary>
		public InfosReaders.InfosAdresse AdresseLivraison { get { return _AdresseLivraison; } }

		/// <summary>
		/// Accesseur du site Internet responsable de la commande
		/// </summary>
		public ConfigSiteInternet SiteInternet { get { return _SiteInternet; } }

		/// <summary>
		/// Gestion de la date de la commande
		/// </summary>
		public System.DateTime DateCde { get { return _DateCde; } set { _DateCde = value; } }

		/// <summary>
		/// Gestion de la date d'annulation de la commande
		/// </summary>
		public System.DateTime Date_Annulation { get { return _CurrentData.Date_Annulation; } }

		/// <summary>
		/// Numéro du magasin comptable de la commande
		/// </summary>
		public string No_Magasin { get { return _CurrentData.No_Magasin; } }
		
		/// <summary>
		/// Gestion de l'IP de l'internaute
		/// </summary>
		public string InternauteIP { get { return _CurrentData.InternauteIP; } set { _CurrentData.InternauteIP = value; } }
		
		/// <summary>
		/// Gestion des informations complementaires sur le fIAnet
		/// </summary>
		public string FIANetSACInfo { get { return _CurrentData.FIAnetSACInfo; } }
		
		/// <summary>
		/// Evaluation FIAnet SAC de la commande
		/// </summary>
		public FIAnet_SAC.CtrlState FIANetSACEval { get { return _CurrentData.FIAnetSAC; } }

		/// <summary>
		/// Accesseur du profil de travail actuel
		/// </summary>
		public InfosReaders.InfosProfil CurrentProfil { get { return _CurrentProfil; } }

		/// <summary>
		/// Accesseur du type de la commande
		/// </summary>
		public DalvaFen.TypeCdeClient CdeClient { get { return _CurrentData.CdeClient; } }
		#endregion

        #region IEnumerable<LigneCommandeClient> Membres

        /// <summary>
        /// Enumerates the line dictionary's values, whose order is not specified by Dictionary.
        /// </summary>
        public IEnumerator<LigneCommandeClient> GetEnumerator()
        {
            return this._LignesCommande.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Membres

        /// <summary>
        /// Non-generic form that returns the same enumerator over the lines.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _LignesCommande.Values.GetEnumerator();
        }

        #endregion

		#region Gestion Comptable

		/// <summary>
		/// Generation des factures pour cette commande
		/// </summary>
		/// <returns>Factures Prête à être lue pour la generation</returns>
        public Factures GetFactures(TemplateObjet.ProgressTraitment GetTraitment,
			IParamsValues UserParams, ISqlConnectionsPool SqlPool, params Colis[] colis)
		{
			// Builds invoices for the debited parcels, using a free contact made from the client
			// and the billing address. It uses the given parcels, or all parcels when none are
			// given, and returns null when no parcel is debited.
			EditionsSpec.Facture.Facture.ContactFacture ContactLibre = new EditionsSpec.Facture.Facture.ContactFacture();
			ContactLibre.Titre = Client.Titre;
			ContactLibre.Nom = Client.Nom;
			ContactLibre.Prenom = Client.Prenom;
			ContactLibre.Adresse1 = AdresseFacturation.Adresse1;
			ContactLibre.Adresse2 = AdresseFacturation.Adresse2;
			ContactLibre.Adresse3 = AdresseFacturation.Adresse3;
			ContactLibre.CP = AdresseFacturation.CodePostal;
			ContactLibre.Ville = AdresseFacturation.Ville;
			ContactLibre.Tel1 = AdresseFacturation.Telephone;
			ContactLibre.Email = Client.Email;
			ContactLibre.Fax = AdresseFacturation.Fax;
			ContactLibre.Email = Client.Email;
			ContactLibre.Notes = null;
			// Province and country name are joined and then trimmed, so an empty province leaves
			// no leading space.
			ContactLibre.Pays = AdresseFacturation.Pays.Province + " " + AdresseFacturation.Pays.Nom;
			ContactLibre.Pays = ContactLibre.Pays.Trim();
			List<string> NoLigVtes = new List<string>();
			if (colis == null || colis.Length == 0) colis = _Colis.ToArray();
			foreach (Colis CurColis in colis)
			{
				if (CurColis.HaveDebit)
				{
					NoLigVtes.Add(CurColis.NoLigVte);
				}
			}
			if (NoLigVtes.Count > 0)
			{
				// Options: no photo, no translation, and no filtering on purchases or on a
				// non-zero balance.
				return new Factures(UserParams, NoLigVtes.ToArray(),ContactLibre, true)
				{
					OptionsFactures =
					{
						TypePhoto = RepGestionBase.Utilitaire.TacheCron.CronArgsFactures.PhotoFacture.None,
						Traduire = false, SeulementClientAvecAchat = false, SeulementFactureAvecSoldeNonNul = false
					}
				};
			}
			else
				return null;
		}

		/// <summary>
		/// Lorsque acompte par bon, les bons sont créées sur le lien vente de la commande client
		/// </summary>
		public void AddReglementBon(TemplateObjet.ProgressTraitment AddTraitment, IDbConnection SqlConnection,
			IParamsValues UserParams, string NoBon)
		{
			// Runs addRegBon_RawTraitement on the given connection. UserParams and NoBon reach the
			// handler as ContextDatas[0] and ContextDatas[1].
			SQLDirectReader Reader = new SQLDirectReader(SqlConnection);
			Reader.RawTraitement += this.addRegBon_RawTraitement;
			Reader.Execute(AddTraitment, UserParams, NoBon);
		}

		/// <summary>
		/// Records a voucher as a payment. Throws when the voucher is not found, when it was
		/// already used, or when its type is not one of the five handled.
		/// </summary>
		private void addRegBon_RawTraitement(SQLDirectReader Reader)
		{
			// récupération des paramètres d'appel
			IParamsValues UserParams = (IParamsValues)(Reader.ContextDatas[0]);
			TBon Bon = TBon.CreateOnBon((string)(Reader.ContextDatas[1]), Reader);
			if (Bon == null) throw new Exception(LoadPack.Translate("Bon non trouvé !"));
			if (Bon.N_Retour > 0) throw new Exception(LoadPack.Translate("Ce bon a déjà été utilisé !"));
			TReglement Reg = null;
			// Détermination du mode de règlement
			bool CalcRbRemise = true;
			// The excess is computed before the voucher is added. A voucher of 50 with 30 left to
			// pay gives 20; a voucher of 20 with 30 left gives 0, because the value is clamped.
			decimal ClientCredit = Bon.Montant - ResteAPayer; if (ClientCredit < 0) ClientCredit = 0;
			switch (Bon.Type_Bon)
			{
				case TType_Bon.Carte_Cadeaux:
					Reg = TReglement.CreateOnCR(ComportementReglement.Carte_Cadeaux, ComportementReglement.Encaissement,
						System.DateTime.Now, Reader);
					break;
				case TType_Bon.Carte_Fidelite:
					Reg = TReglement.CreateOnCR(ComportementReglement.BonCadeaux, ComportementReglement.Encaissement,
						System.DateTime.Now, Reader);
					break;
				case TType_Bon.Avoirs:
					Reg = TReglement.CreateOnCR(ComportementReglement.Avoir, ComportementReglement.Encaissement,
						System.DateTime.Now, Reader);
					break;
				case TType_Bon.Tickets_Restos:
					Reg = TReglement.CreateOnCR(ComportementReglement.Tickets_Restos, ComportementReglement.Encaissement,
						System.DateTime.Now, Reader);
					// For restaurant tickets and gift cheques, CalcRbRemise is false, which
					// selects the other payment number for the give-back below.
					CalcRbRemise = false;
					break;
				case TType_Bon.ChequeCadeaux:
					Reg = TReglement.CreateOnCR(ComportementReglement.ChequeCadeaux, ComportementReglement.Encaissement,
						System.DateTime.Now, Reader);
					CalcRbRemise = false;
					break;
				default:
					throw new NotSupportedException(
						LoadPack.Translate("Ce type de bon n'est pas supporté pour le règlement d'une commande de vente à distance !"));
			}

			// The full voucher amount is recorded, then any excess is recorded as a negative
			// payment, so the net equals what was due: 50 − 20 = 30.
			_AddReglement(Reader,Reader.SQLConnection,UserParams,Reg.No_Interne,Bon.No_Interne,Bon.Montant,"",false);
			if (ClientCredit > 0)
			{
				if (CalcRbRemise) _AddReglement(Reader,Reader.SQLConnection,UserParams,"32768","",-ClientCredit,"rmb",false);
				else _AddReglement(Reader,Reader.SQLConnection,UserParams,"196608","",-ClientCredit,"",false);
			}
		}

		/// <summary>
		/// Ajoute un reglement client via TPE
		/// </summary>
		public void AddReglement(TemplateObjet.ProgressTraitment AddTraitment, IDbConnection SqlConnection,
			IParamsValues UserParams, string NoReglement, decimal Montant, string TransacId)
		{
			// Recorded as not yet taken into account, so the next save puts it into a sale.
			this._AddReglement(AddTraitment,SqlConnection,UserParams,NoReglement,"",Montant,TransacId,false);
		}

		/// <summary>
		/// Ajoute un reglement client
		/// </summary>
		public void RecordReglement(ProgressTraitment AddTraitment, IDbConnection SqlConnection,
			IParamsValues UserParams, string NoSiModReg, string NoReglement, string NoBon, decimal Montant, string TransacId, bool DejaPrisEnCompte)
		{
			// An optional site payment mode can be set. DejaPrisEnCompte set to true keeps the
			// payment out of the next sale.
			InfosCdeCliReglement NewReg = new InfosCdeCliReglement(AddTraitment,SqlConnection,NoReglement,_NoCdeClient,NoBon,Montant,TransacId);
			if (NoSiModReg != null && NoSiModReg != "") NewReg.FixeNoSiModReg(NoSiModReg);
			NewReg._DejaPrisEnCompte = DejaPrisEnCompte;
			this._AddReglement(AddTraitment, SqlConnection, UserParams, NewReg);
		}
		
		/// <summary>
		/// Ajoute un reglement client
		/// </summary>
		private void _AddReglement(TemplateObjet.ProgressTraitment AddTraitment, IDbConnection SqlConnection,
			IParamsValues UserParams, string NoReglement, string NoBon, decimal Montant, string TransacId, bool DejaPrisEnCompte)
		{
			InfosCdeCliReglement NewReg = new InfosCdeCliReglement(AddTraitment,SqlConnection,NoReglement,_NoCdeClient,NoBon,Montant,TransacId);
			NewReg._DejaPrisEnCompte = DejaPrisEnCompte;
			this._AddReglement(AddTraitment, SqlConnection, UserParams, NewReg);
		}
		
		/// <summary>
		/// Ajoute un reglement client
		/// </summary>
		private void _AddReglement(TemplateObjet.ProgressTraitment AddTraitment, IDbConnection SqlConnection,
			IParamsValues UserParams, InfosCdeCliReglement newReg)
		{
			// After the payment is added, a non-zero remainder sets PaiementPartiel and, while it
			// is still positive, queues a payment confirmation. An overpaid order, with a negative
			// remainder, gets the state but no mail. A zero remainder sets PaiementComplet and
			// queues the preparation mail. For example, with a total of 100, a payment of 60
			// leaves 40 (partial), and a later payment of 40 leaves 0 (complete).
			_Reglements.Add(newReg);
			if (ResteAPayer != 0)
			{
				ChangeEtatCde(CdeClientState.PaiementPartiel);
				if (ResteAPayer >= 0) SendMail(sydaZo.Parametrage.TypeMailSiteInternet.ConfirmationPaiement);
			}
			else
			{
				ChangeEtatCde(CdeClientState.PaiementComplet);
				SendMail(sydaZo.Parametrage.TypeMailSiteInternet.EnPreparation);
				// With a preparer profile on the site, clearing the origin profile makes the next
				// save send the assignment message.
				if	(this.SiteInternet.No_Profil_Preparateur != null && this.SiteInternet.No_Profil_Preparateur != "" && this.SiteInternet.No_Profil_Preparateur != "%nil%")
					_OriginData.NoProfil = "";
			}
		}

		/// <summary>
		/// Creation de l'instruction de création d'une entvte
		/// </summary>
		/// <returns>Instruction génerée</returns>
		public Instruction CreateEntVte()
		{
			// New sale header dated now, on the site's shop and till.
			return Add.EntVte(System.DateTime.Now, this.SiteInternet.Magasin.NoMagasin, this.SiteInternet.Caisse, "", new List<ChampsFondCaisse>());
		}

		/// <summary>
		/// Permet de savoir si une entvte est déjà présente à la date du jour
		/// </summary>
		public string LookForEntVte(TemplateObjet.ProgressTraitment LookTraitment, IDbConnection SqlConnection)
		{
			// Looks for a sale header matching the order's shop, the site's till and today's date.
			// Returns the last number read, or null when there is none.
			SQLDirectReader Reader = new SQLDirectReader(SqlConnection,
				String.Format("SELECT no_entvte FROM entvte WHERE no_magasin = '{0}' AND caisse = '{1}' AND date_vte = '{2}'",
				this.No_Magasin, SiteInternet.Caisse, StringSQL.FormatSQLDate(System.DateTime.Now)));
			Reader.DatasTraitment += readerEntVte_DatasTraitment;
			Reader.Execute(LookTraitment);
			return (string)Reader.ContextReturnData;
		}
		
		private void readerEntVte_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			// Reset first, so that a result with no rows leaves null.
			Reader.ContextReturnData = null;
			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
			}
		}

		/// <summary>
		/// Construit les instructions de vente liées aux règlements non encore pris en compte
		/// </summary>
		/// <returns>Instructions de vente, null si aucun règlement nouveau</returns>
		private Instructions LinkVte(ProgressTraitment SaveTraitment, ISqlConnectionsPool SqlPool, IParamsValues UserParams)
		{
			// Prepares a sale line for the site's shop and till, with update options taken from
			// the user parameters, then fills it from payments not yet taken into account. Returns
			// null when there are none. Otherwise the fidelity card is checked and computed. The
			// line is written under a new sale header when none exists for today, and alone
			// otherwise.
			TLigVte LigVte = new TLigVte(new TLigVte.TInfoEntete(System.DateTime.Now,
				this.SiteInternet.Magasin.NoMagasin, this.SiteInternet.Caisse, this.SiteInternet.Magasin.CodeMagasin, this.SiteInternet.No_Profil_Preparateur),
				new TLigVte.TOptionMaj(UserParams.GetBool("ParamsMajVenteAuto"), UserParams.GetBool("ParamsMajNegatif"),
					UserParams.GetBool("ParamsRbRemise"), UserParams.GetDateTime("ParamsRbRemiseDate"), UserParams.GetInt32("ParamTailleDecimal")));
			SQLDirectReader Reader = new SQLDirectReader(SqlPool);
			Reader.RawTraitement += this.DoVte_RawTraitement;
			// The handler sets this to true as soon as it adds one new payment.
			Reader.ContextReturnData = false;
			Reader.Execute(SaveTraitment, UserParams, LigVte);
			if (!(bool)Reader.ContextReturnData) return null;
			DateTime CurDate = System.DateTime.Now;
			LigVte.ListeControleCarte(SaveTraitment, SqlPool, UserParams,
				LigVte.Carte, SiteInternet.Magasin.NoMagasin, CurDate);
			LigVte.CalCulCarte(LigVte.Carte, SiteInternet.Magasin.NoMagasin, CurDate, null, 2);
			if (LigVte.No_EntVte == null || LigVte.No_EntVte == "")
			{
				// No header exists for today, so the line is nested under a freshly created one.
				LigVte.No_EntVte = "";
				Instruction InsrEnt = CreateEntVte();
				InsrEnt.Instructions.Add(LigVte.InstructionWrite());
				return new Instructions() { InsrEnt };
			}
			return LigVte.InstructionWrite();
		}

		/// <summary>
		/// Runs inside the reader, on its connection. It finds today's sale header, sets the seller
		/// and the fidelity card, and turns each payment not yet taken into account into a payment
		/// row, marking it as taken. The marking happens while building, so a second save of the
		/// same instance does not include those payments again.
		/// </summary>
		private void DoVte_RawTraitement(SQLDirectReader Reader)
		{
			IParamsValues UserParams = (IParamsValues)Reader.ContextDatas[0];
			TLigVte LigVte = (TLigVte)Reader.ContextDatas[1];
			LigVte.No_EntVte = this.LookForEntVte(Reader, Reader.SQLConnection);
			LigVte.VenteInternet = true;
			LigVte.DebitEnAttente = false;
			// A seller is set only when the site has one.
			LigVte.SetVendeur(this.SiteInternet.No_Vendeur != "" ? LVendeur.CreateOnVendeur(this.SiteInternet.No_Vendeur, Reader) : null);
			LigVte.SetCarte(Client.SelectCarteFidelite(Reader, Reader.SQLConnection, SiteInternet.Magasin.NoMagasin, ""));
			decimal nouveaudebit = 0;
			decimal nouveaucredit = 0;
			foreach (InfosCdeCliReglement CurReg in _Reglements)
			{
				if (!CurReg.DejaPrisEnCompte)
				{
					TModReg NewModReg = new TModReg();

					NewModReg.No_LigVte = LigVte.No_Interne;
					NewModReg.Date_Reg = CurReg.DateReg;
					NewModReg.Rg = CurReg.Montant;
					NewModReg.ValeurDevise = CurReg.ValeurDevise;
					NewModReg.TransacId = CurReg.TransacID;
					if (CurReg.NoBon != null && CurReg.NoBon != "")
					{
						TBon NewBonRet = TBon.CreateOnBon(CurReg.NoBon, Reader);
						NewModReg.SetBonRetour(NewBonRet);
					}
					NewModReg.SetReglement(TReglement.CreateOnReglement(CurReg.NoReglement, CurReg.DateReg, Reader));
					CurReg._DejaPrisEnCompte = true;
					LigVte.ModRegs.Add(NewModReg);
					Reader.ContextReturnData = true;
					// Negative amounts add to the debit total and positive ones to the credit
					// total; for example, payments of 80 and −20 give a credit of 80 and a debit
					// of 20.
					if (CurReg.Montant < 0)
					{
						nouveaudebit -= CurReg.Montant;
					}
					else
						nouveaucredit += CurReg.Montant;
					// A negative credit-note payment issues a new credit note for its absolute
					// amount. The note is valid for ParamsAvoirsJour days when that value is
					// positive, and for one year otherwise, and it is tied to the sale's card.
					if (((NewModReg.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Avoir) && NewModReg.Rg < 0)
					{
						TBon NewBonSaved = new TBon();
						NewBonSaved.Quarantaine = TypeQuarantaine.DeQuarantaine;
						NewBonSaved.Date_Emis = System.DateTime.Now;
						if (UserParams.GetInt32("ParamsAvoirsJour") > 0)
						{
							NewBonSaved.Date_Validite = System.DateTime.Now;
							NewBonSaved.Date_Validite = NewBonSaved.Date_Validite.AddDays(UserParams.GetInt32("ParamsAvoirsJour"));
						}
						else
							NewBonSaved.Date_Validite = System.DateTime.Now.AddYears(1);
						NewBonSaved.Montant = -NewModReg.Rg;
						NewBonSaved.SetCarte(LigVte.Carte);
						NewBonSaved.Type_Bon = TType_Bon.Avoirs;
						NewBonSaved.Libelle = LoadPack.StringFormat("Avoir commande internet n°{0}", this.CodeCdeFormated);
						NewBonSaved.No_Monnaies = SiteInternet.Magasin.Monnaie.NoMonnaie;
						LigVte.Bons.Add(NewBonSaved);
					}
				}
			}
			// The credit total is balanced by one row of opposite sign on a fixed payment number,
			// labelled as a deposit; for example, 80 gives a −80 row.
			if (nouveaucredit > 0)
			{
				TModReg NewModReg = new TModReg();
				NewModReg.No_LigVte = LigVte.No_Interne;
				NewModReg.Date_Reg = System.DateTime.Now;
				NewModReg.Rg = -nouveaucredit;
				NewModReg.SetReglement(TReglement.CreateOnReglement("376832", System.DateTime.Now, Reader));
				LigVte.ModRegs.Add(NewModReg);
				LigVte.Libelle = LoadPack.StringFormat("Acompte commande internet n°{0}", this.CodeCdeFormated);
			}
			// The debit total gives a positive row on another fixed number, labelled as a refund.
			// When both totals exist, the refund label replaces the deposit label.
			if (nouveaudebit > 0)
			{
				TModReg NewModReg = new TModReg();
				NewModReg.No_LigVte = LigVte.No_Interne;
				NewModReg.Date_Reg = System.DateTime.Now;
				NewModReg.Rg = nouveaudebit;
				NewModReg.SetReglement(TReglement.CreateOnReglement("393216", System.DateTime.Now, Reader));
				LigVte.ModRegs.Add(NewModReg);
				LigVte.Libelle = LoadPack.StringFormat("Remboursement commande internet n°{0}", this.CodeCdeFormated);
			}
		}

		public decimal CalculAvantages(ProgressTraitment ComputeTraitment, ISqlConnectionsPool SqlPool,
			string NoPreferedCarte)
		{
			return 0;
		}

		/// <summary>
		/// Turns this instance into a new, unsaved order that keeps the same lines. The number and
		/// header code are cleared, so the next save inserts it and numbers it anew. The state
		/// becomes Nouvelle with the given type and dates. Parcels, pending deletions and payments
		/// are dropped, and each line is reset through PasseEnNewLigne.
		/// </summary>
		public void PasseEnNewCde(TypeCdeClient TypeClient, string ExternalNoCdeClient, System.DateTime DateCde, System.DateTime DateAnnulation)
		{
			_NoCdeClient = "";
			this._Exists = false;
			_ExternalNoCdeClient = ExternalNoCdeClient;
			this._CurrentData.Code_Ent = 0;
			this._CurrentData.EtatCde = CdeClientState.Nouvelle;
			this._CurrentData.CdeClient = TypeClient;
			_DateCde = DateCde;
			this._CurrentData.Date_Annulation = DateAnnulation;
			_Colis.Clear();
			_ColisToDelete.Clear();
			this._Reglements.Clear();
			foreach (LigneCommandeClient Lign in _LignesCommande.Values)
			{
				Lign.PasseEnNewLigne();
			}
		}

		#endregion

		/// <summary>
		/// Header values, held twice per order as the current and origin copies. The defaults
		/// describe a new internet order in state Nouvelle, with empty keys and totals flagged as
		/// stale.
		/// </summary>
		private class EnteteCde
		{
			public DalvaFen.CdeClientState EtatCde = DalvaFen.CdeClientState.Nouvelle;
			/// <summary>
			/// Starts as true, so the first total read computes from the lines.
			/// </summary>
			public bool TotalInvalidated = true;
			public string NoProfil = "";
			public Decimal TotalHT = 0,
				TotalTVA = 0,
				TotalRemise = 0,
				TotalFraisDePortTTC = 0,
				TotalTTC = 0;
			public string Texte = "";
			public string NoAdresseFacturation = "";
			public string NoAdresseLivraison = "";
			public string NoMembre = "";
			public string NoSite = "";
			public string NoTransporteur = "";
			public TypeCdeClient CdeClient = TypeCdeClient.CdeInternet;
			public string No_Magasin = "";
			public DateTime Date_Annulation = DateTime.MinValue;
			public long Code_Ent = 0;
			public FIAnet_SAC.CtrlState FIAnetSAC = FIAnet_SAC.CtrlState.Aucun;
			public string FIAnetSACInfo = "";
			public string InternauteIP = "";
		}
	}
}
