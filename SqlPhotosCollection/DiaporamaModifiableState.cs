namespace SqlPhotosCollection
{
	/// <summary>
	/// Indique si l'utilisateur final peut modifier un diaporama (voir Diaporama.IsModifiable).
	/// </summary>
	public enum DiaporamaModifiableState
	{
		/// <summary>Jamais modifiable (lecture seule).</summary>
		Never,
		/// <summary>Toujours modifiable.</summary>
		Always,
		/// <summary>Modifiable si le paramètre utilisateur DiaporamaModificationEnLigne l'autorise.</summary>
		OnlineSQLState
	}
}
