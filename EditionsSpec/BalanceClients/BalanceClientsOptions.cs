using System;
using System.ComponentModel;

namespace EditionsSpec.BalanceClients
{
	/// <summary>
	/// Options de la balance clients
	/// </summary>
	[Flags]
	public enum BalanceClientsOptions
	{
		[Description("Exclure les soldes nuls")]
		ExclureSoldeNul = 0x01,
		[Description("Exclure les soldes créditeurs")]
		ExclureSoldeCrediteur = 0x02,
		[Description("Soldes en couleur")]
		AvecCouleur = 0x04,
		[Description("Afficher les soldes à zéro")]
		SoldeAvecZero = 0x08
	}

	/// <summary>
	/// Tri de la balance clients
	/// </summary>
	public enum BalanceClientsSorts
	{
		[Description("Par nom")]
		ParNom,
		[Description("Par solde créditeur")]
		ParSoldeCrediteur,
		[Description("Par solde débiteur")]
		ParSoldeDebiteur
	}
}
