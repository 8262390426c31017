using System.Data;

using DalvaFen;
using RepGestionBase;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;

using sydaZo.GestionCdes;

using InfosReaders;

using LoadResources;

namespace sydaZo.Importation.Requests
{
	public class SOAPRequestConfirmCde : SOAPRequestWithinCde
	{
		public override string HumanName()
		{
			return LoadPack.Translate("Confirmation d'une commande");
		}

		public override void ProcessWithinCde(CommandeClient CurrentCde, ContexteMetier Context, IDbConnection SqlConnection)
		{
			// confirme la commande pour générer le BL de commande
            // on le fait en premier, car avant, la commande n'est pas dans _cdmasque_reservation
			CurrentCde.Confirme();

			// affecte la commande au préparateur web
			CurrentCde.ForceAffecteCommande(
				InfosProfil.CreateFromNo(
					Context.ProgressTraitment, 
					new SqlDirectConnection(Context.Pool, SqlConnection), 
					CurrentCde.SiteInternet.No_Profil_Preparateur));
		}
	}
}
