namespace DesignProgress
{
	/// <summary>
	/// Suite de travaux exécutés l'un après l'autre dans un même traitement ; Execute(Fin) les lance
	/// et appelle Fin à la terminaison.
	/// </summary>
	public class ProgressTasks : Traitment
	{
		/// <summary>
		/// Ajoute un travail à la suite.
		/// </summary>
		public void AddWork(TraitmentEventHandler Travail)
		{
			Work(Travail);
		}
	}
}
