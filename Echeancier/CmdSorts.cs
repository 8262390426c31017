namespace Echeancier
{
	/// <summary>
	/// Repères de placement (RefPriority) des entrées de menu du plugin Echeancier.
	/// </summary>
	public enum CmdSorts
	{
		TitreStocks,
		TitreEcheances
	}
}
