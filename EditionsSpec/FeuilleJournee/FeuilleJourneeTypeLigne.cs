using System.ComponentModel;

namespace EditionsSpec.FeuilleJournee
{
	/// <summary>
	/// Nature d'une ligne de vente de la feuille de journée ; Normale, Solde et Promotion suivent
	/// le statut de vente 0, 1 et 2.
	/// </summary>
	public enum FeuilleJourneeTypeLigne
	{
		[Description("Normale")]
		Normale = 0,
		[Description("Solde")]
		Solde = 1,
		[Description("Promotion")]
		Promotion = 2,
		[Description("Retour")]
		Retour = 3,
		[Description("Défectueux")]
		Defectueux = 4,
		[Description("Gratuit")]
		Gratuit = 5,
		[Description("Annulé")]
		Annule = 6
	}
}
