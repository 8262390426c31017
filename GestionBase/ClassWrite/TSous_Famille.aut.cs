using GestionBase.ClassWrite.StuctureTable;

namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Description résumée de TSous_Famille
	/// </summary>
	public partial class TSous_Famille : ASous_Familles
	{
	}
}
