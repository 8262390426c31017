/*
 * Holds the settings for a cumulative transfer invoice: which transfer bons, collection and XML
 * filters to use, which subtotals to print, how VAT and the clothing tax are applied, and which
 * title, price basis and sort order to use. Its only behaviour beyond field defaults comes from
 * the generic SerializableXml base, which it names as its own type.
 */
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace EditionsSpec.FactureTraCumulee
{
	public enum FactureTraCumuleeTitres { Normal, Variante1, Variante2, Variante3, Variante4, Facture, Avoir }
	public enum FactureTraCumuleePrix { PVHT, CessionHT, AchatHTMagExpediteur, AchatHTMagDestinataire, VenteHTMagExpediteur, VenteHTMagDestinataire }
	public enum FactureTraCumuleeTris { Date_Modele, Modele_Date, Bons_transfert, Modele, Marque_Modele, RFS_Modele, Marque_RFS_Modele, RFS_Marque_Modele }

	public class FactureTransfertCumuleeOptions : SerializableXml<FactureTransfertCumuleeOptions>
	{
		/// <summary>
		/// Being const, this FROM clause is shared by every instance rather than stored with each
		/// set of options.
		/// </summary>
		public const string FilterQuery = "FROM enttra, ligtra, dettra";
		/// <summary>
		/// Starts as an empty array, not null.
		/// </summary>
		public CronArgsBon.PlageBon[] CodeBons = new CronArgsBon.PlageBon[0];
		public string NoCollection = "";
		public string XMLFilters = "";

		public bool OptionSociete = false;

		public bool TotalRayon = false;
		public bool TotalMarque = false;
		public bool TotalRFS = false;
		public bool DetailTaille = false;

		public bool PasDeTVA = false;
		public bool TaxeHabillement = false;
		public decimal ValeurTaxeHabillement = 0.11m;
		public bool UtiliserLibellePrix = false;

		/// <summary>
		/// The defaults select the Normal title, the CessionHT price and the Date_Modele sort.
		/// </summary>
		public FactureTraCumuleeTitres Titre = FactureTraCumuleeTitres.Normal;
		public FactureTraCumuleePrix MethodPrix = FactureTraCumuleePrix.CessionHT;
		public FactureTraCumuleeTris Tri = FactureTraCumuleeTris.Date_Modele;

		// Paramètre non modifiable par l'utilisateur
		public bool DemandesTransfert = false;

		// Utilisé par l'automate pour aider à nommer les fichiers à mettre au format PDF
		public string NoFacture = "";
		public string Txt = "";
	}
}
