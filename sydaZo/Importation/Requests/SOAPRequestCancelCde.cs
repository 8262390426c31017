/*
 * Cancels an order inside an order-level request. If the cancellation leaves a negative remainder
 * to pay, a settlement of that negative amount is recorded to match the payments.
 */
using System.Data;

using DalvaFen;
using RepGestionBase;

using sydaZo.GestionCdes;

using LoadResources;


namespace sydaZo.Importation.Requests
{
	public class SOAPRequestCancelCde : SOAPRequestWithinCde
	{
		public override string HumanName()
		{
			return LoadPack.Translate("Annulation d'une commande");
		}

		public override void ProcessWithinCde(CommandeClient CurrentCde, ContexteMetier Context, IDbConnection SqlConnection)
		{
			CurrentCde.Annulation(Context.ProgressTraitment, SqlConnection, Context.UserParam);

			// A negative remainder means more was paid than is now due. For example, -25.00 is
			// recorded as a -25.00 settlement with code "32768" and label "rmb".
			decimal dueAmount = CurrentCde.ResteAPayer;

			// lettrage paiements
			if (dueAmount < 0)
				CurrentCde.AddReglement(Context.ProgressTraitment, SqlConnection, Context.UserParam, "32768", dueAmount, "rmb");
		}
	}
}
