/*
 * Imports a web order. It reuses an existing modifiable order found by internal or external
 * number, or builds a new one for the site with its date, code, external number and client. Then
 * it sets the IP, the delivery and billing addresses, the delivery text, shipping, discount and
 * carrier. Next it runs the line, voucher and card sub-requests against one pooled connection, in
 * that order. Last it saves the order and appends its number to ReturnMsg.
 */
using System;
using System.Text;
using System.Data;
using System.Xml.Serialization;

using DalvaFen;
using RepGestionBase;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;

using sydaZo.GestionCdes;

using InfosReaders;

using LoadResources;
using TemplateObjet;
using VReport;

namespace sydaZo.Importation.Requests
{
	public class SOAPRequestCreateCde : SOAPRequest
	{
		public string IdCde = "";
		public string IdSite = "";
		public string IdClient = "";
		public string EmailClient = "";
		public string IdAdresseLivraison = "";
		public string IdAdresseFacturation = "";
		public string LibelleAdresseLivraison = "";
		public string LibelleAdresseFacturation = "";
		public string IdTransporteur = "";
		public string IP = "";
		/// <summary>
		/// These nested sub-requests are not processed on their own. Process hands each of them the
		/// current order and a shared connection.
		/// </summary>
		public SOAPRequestCdeDetail[] Details = new SOAPRequestCdeDetail[0];
		public SOAPRequestUseBon[] Bons = new SOAPRequestUseBon[0];
		public SOAPRequestUseCC[] CCs = new SOAPRequestUseCC[0];
		public string CodeEnt = "";

		public string TexteBL = "";
		/// <summary>
		/// Shipping and discount come in hundredths; 1250 becomes 12.50.
		/// </summary>
		public int FraisDePortx100 = 0;
		public int RemiseClientx100 = 0;
		public string SQLDateTime = "";
		/// <summary>
		/// When true, IdCde is an external order number. It is looked up as such, and a new order
		/// stores it after Convert.ToInt32.
		/// </summary>
		public bool IsIdExternal = false;

		public override void SetIdSite(string IdSite)
		{
			this.IdSite = IdSite;
		}
		public override string HumanName()
		{
			return LoadPack.Translate("Commande internet");
		}

		/// <summary>
		/// An address number takes priority. Without one, the first address of IdClient with the
		/// given label is used, and any miss throws.
		/// </summary>
		private InfosAdresse AssureAdresseLivraison(ContexteMetier Context)
		{
			InfosAdresse InfoAdresseLivraison = null;

			if (IdAdresseLivraison != "")
			{
				_AssureIsANo("IdAdresseLivraison", IdAdresseLivraison);
				
				InfoAdresseLivraison = InfosAdresse.CreateFromNo(Context.ProgressTraitment, Context.Pool, IdAdresseLivraison);
			}
			else
			{
				InfoAdresseLivraison = InfosAdresse.CreateFromFirstMembreLibelle(Context.ProgressTraitment, Context.Pool, IdClient, LibelleAdresseLivraison);
			}

			if (InfoAdresseLivraison == null)
				throw new Exception(LoadPack.Translate("L'adresse de livraison spécifiée n'a pas pu être trouvée !"));

			return InfoAdresseLivraison;
		}

		private InfosAdresse AssureAdresseFacturation(ContexteMetier Context)
		{
			InfosAdresse InfoAdresseFacturation = null;

			if (IdAdresseFacturation != "")
			{
				_AssureIsANo("IdAdresseFacturation", IdAdresseFacturation);
				
				InfoAdresseFacturation = InfosAdresse.CreateFromNo(Context.ProgressTraitment, Context.Pool, IdAdresseFacturation);
			}
			else
			{
				InfoAdresseFacturation = InfosAdresse.CreateFromFirstMembreLibelle(Context.ProgressTraitment, Context.Pool, IdClient, LibelleAdresseFacturation);
			}

			if (InfoAdresseFacturation == null)
				throw new SOAPException(LoadPack.Translate("L'adresse de facturation spécifiée n'a pas pu être trouvée !"));

			return InfoAdresseFacturation;
		}

		public override void Process(ContexteMetier Context, StringBuilder ReturnMsg)
		{
			bool CreateCommande = true;
			CommandeClient CurrentCde = null;

			// la commande existe déjà ?
			
			// si numéro normal
			if (IdCde != "")
			{
				// par numéro
				_AssureIsANo("IdCde", IdCde);
				// An internal number that is not found is an error, except for a push, where the
				// order is created under that number. An external number that is not found always
				// leads to creation.
				if (!IsIdExternal)
				{
					CurrentCde = CommandeClient.CreateFromNoCdeClient(Context.ProgressTraitment, Context.Pool, Context.UserParam, IdCde);
					if ((CurrentCde == null) && !IsFromPush)
						throw new SOAPException(LoadPack.StringFormat("La commande client {0} est introuvable dans la base !", IdCde));
				}
				else
				{
					// par numéro externe
					CurrentCde = CommandeClient.CreateFromExternalNoCdeClient(Context.ProgressTraitment, Context.Pool, Context.UserParam, IdCde);
				}

				// en cas de souci, impossible de modifier
				if (CurrentCde != null)
				{
					// An existing order must still be modifiable. It then skips the creation
					// block, so its site, date and client are kept.
					if (!CurrentCde.IsModifiable)
						throw new SOAPException(LoadPack.StringFormat("La commande client {0} n'est plus modifiable !", IdCde));

					CreateCommande = false;
				}
			}
			// création
			if (CreateCommande)
			{
				// Only a new order needs the site, which supplies the store, the preparer profile
				// and the order's context.
				_AssureIsANo("IdSite", IdSite);

                ConfigSiteInternet Site = ConfigSiteInternet.CreateFromNo(
					Context.ProgressTraitment, 
					Context.Pool, 
					IdSite);
				if (Site == null)
					throw new SOAPException(LoadPack.StringFormat("Le site {0} n'existe pas !", IdSite));

				// créé commande
				CurrentCde = new CommandeClient(Site, Site.No_Profil_Preparateur, Context.UserParam);

				// conserve le numéro de la commande depuis l'extérieur
				if ((IdCde != "") && IsFromPush)
					CurrentCde.ForceNoCdeCli(IdCde);

				// conserve l'id externe
				if (IsIdExternal)
					CurrentCde.SetExternalNo(Convert.ToInt32(IdCde));

				// conserve le code entreprise
				if ((CodeEnt != null) && (CodeEnt != ""))
					CurrentCde.SetCodeEnt(CodeEnt);

				// gére dates
				DateTime dt = StringSQL.FromSQLDateTime(SQLDateTime);
				// The date must parse to a year of 2008 or later; "2007-12-31" is rejected and
				// "2008-01-01" is accepted.
				if (dt.Year < 2008)
					throw new SOAPException(LoadPack.StringFormat("La date de la commande doit être correctement renseignée (> 2008, au format YYYY-MM-DD) : vous avez renseigné {0} !", SQLDateTime));
				CurrentCde.DateCde = dt;

				// affecte client
				if (IdClient == "")
				{
					// via email
					if (EmailClient == "")
						throw new SOAPException(LoadPack.Translate("Ni l'email, ni le numéro de client ne sont renseigné !"));
					// The email is lowercased and only members with a password match; the last
					// matching row wins. If none matches, IdClient stays empty and the error below
					// quotes the email.
					SQLDirectReader SqlReader = new SQLDirectReader(Context.Pool, String.Format("SELECT m.no_membre FROM membre AS m WHERE m.mail = '{0}' AND m.motdepasse <> ''", StringSQL.AddSlash(EmailClient.ToLower())));
                    SqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
					{
						while (SqlDataResult.DataReader.Read())
						{
                            Reader.CancelCheck();
							IdClient = SqlDataResult.DataReader.GetString(0);
						}
					};
					SqlReader.Execute(Context.ProgressTraitment);

					// récupère client
					InfosClient CurrentCli = InfosClient.CreateFromNo(Context.ProgressTraitment, Context.Pool, IdClient);
					if (CurrentCli == null)
						throw new SOAPException(LoadPack.StringFormat("Le client {0} est introuvable !", EmailClient));
					CurrentCde.SetClient(CurrentCli);
				}
				else
				{
					// via numéro
					_AssureIsANo("IdClient", IdClient);
					InfosClient CurrentCli = InfosClient.CreateFromNo(Context.ProgressTraitment, Context.Pool, IdClient);
					if (CurrentCli == null)
						throw new SOAPException(LoadPack.StringFormat("Le client {0} est introuvable !", IdClient));
					CurrentCde.SetClient(CurrentCli);
				}
			}

			// IP
			if (IP != "")
				CurrentCde.InternauteIP = IP;

			// adresse de livraison
			InfosAdresse AdresseLivraison = AssureAdresseLivraison(Context);

			// adresse de facturation
			InfosAdresse AdresseFacturation = AssureAdresseFacturation(Context);

			// affecte adresses client
			CurrentCde.SetAdresseLivraison(AdresseLivraison);
			CurrentCde.SetAdresseFacturation(AdresseFacturation);

			// textes
			if (TexteBL != "")
				CurrentCde.Texte = TexteBL;

			// conserve les frais de ports depuis l'exterieur
			decimal FraisDePort = ((decimal)this.FraisDePortx100) / 100;
			// Zero means "keep the order's own shipping". For example, 0 leaves it unchanged,
			// while 1250 replaces it with 12.50 when it differs.
			if ((FraisDePort != CurrentCde.TotalFraisDePortTTC) && (FraisDePort != 0))
				CurrentCde.TotalFraisDePortTTC = FraisDePort;

			// remise client depuis l'exterieur
			decimal Remise = ((decimal)this.RemiseClientx100) / 100;
			// The same rule applies to the discount: only a non-zero, different value overrides
			// it.
			if ((Remise != CurrentCde.TotalRemise) && (Remise != 0))
				CurrentCde.TotalRemise = Remise;

			// transporteur
			InfosTransporteur InfosT;
			// The carrier is optional, but an unknown number rejects the order.
			if ((IdTransporteur != null) && (IdTransporteur != ""))
			{
				InfosT = InfosTransporteur.CreateFromNo(Context.ProgressTraitment, Context.Pool, IdTransporteur);
				if (InfosT == null)
					throw new SOAPException(LoadPack.StringFormat("Le transporteur {0} est inconnu !", IdTransporteur));
				CurrentCde.Transporteur = InfosT;
			}

			// détails
			IDbConnection SqlConnection = Context.Pool.GetConnection(Context.ProgressTraitment);
			try 
			{
				foreach (SOAPRequestCdeDetail d in Details)
					d.ProcessWithinCde(CurrentCde, Context, SqlConnection);

				// bons
				foreach (SOAPRequestUseBon d in Bons)
					d.ProcessWithinCde(CurrentCde, Context, SqlConnection);

				// cc
				foreach (SOAPRequestUseCC d in CCs)
					d.ProcessWithinCde(CurrentCde, Context, SqlConnection);
			}
			finally
			{
				Context.Pool.Delock(SqlConnection);
			}

			// sauvegarde (hors transaction, la commande est réservée)
			CurrentCde.Sauvegarde(Context);

			// renvois numero de commande
			ReturnMsg.Append("<NewCdeCli>");
			// The reply carries the order number, new or existing, inside a NewCdeCli element.
			ReturnMsg.Append(CurrentCde.NoCde);
			ReturnMsg.Append("</NewCdeCli>");

		}
	}
}
