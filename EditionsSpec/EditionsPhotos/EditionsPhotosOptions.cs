using System.ComponentModel;

namespace EditionsSpec.EditionsPhotos
{
	/// <summary>
	/// Nombre de photos par ligne dans les éditions photos
	/// </summary>
	public enum EditionsPhotosPresentations
	{
		[Description("Une photo de front")]
		UneDeFront,
		[Description("Deux photos de front")]
		DeuxDeFront,
		[Description("Quatre photos de front")]
		QuatreDeFront
	}

	/// <summary>
	/// Regroupement des lignes des éditions photos
	/// </summary>
	public enum EditionsPhotosRegroupement
	{
		[Description("Automatique")]
		Auto,
		[Description("Par critère")]
		Critere,
		[Description("Par modèle")]
		Modele
	}
}
