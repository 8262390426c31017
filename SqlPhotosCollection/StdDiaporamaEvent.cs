namespace SqlPhotosCollection
{
	/// <summary>
	/// Evènement d'un diaporama (DiaporamaBinded, DiaporamaLoaded) : la source est le diaporama.
	/// </summary>
	public delegate void StdDiaporamaEvent(Diaporama Source);
}
