namespace EditionsSpec.Brouillard
{
	/// <summary>
	/// Identifiants des requêtes du brouillard de caisse, relus à la lecture des résultats.
	/// </summary>
	enum PK_Requetes
	{
		RefMagasin,
		DatesCaisseMagasin,
		DetailVendeur,
		NumeroBrouillards,
		InfoBrouillard,
		InfoReglements,
		DocumentComptable1,
		DocumentComptable2
	}
}
