namespace SqlPhotosCollection.MiniPhoto
{
	/// <summary>
	/// Diaporama des photos d'un modèle : la séquence est liée au critmod donné par SetCritmodReference.
	/// </summary>
	public class DiaporamaModele : Diaporama
	{
	}
}
