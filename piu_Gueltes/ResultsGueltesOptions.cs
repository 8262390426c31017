/*
 * Options for the results report, defaulting to detailed output with Vendeur as beneficiary.
 */
namespace piu_Gueltes
{
	public class ResultsGueltesOptions
	{
		public bool Detailed = true;
		public BeneficiaireGueltes Beneficiaire = BeneficiaireGueltes.Vendeur;
		public bool UnePageParEntite = false;
	}
}
