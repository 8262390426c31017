namespace EditionsSpec.EditionsPhotos
{
	/// <summary>
	/// Identifiants des requêtes des éditions photos, relus à la lecture des résultats.
	/// </summary>
	enum SQLQueriesIds
	{
		defaut
	}
}
