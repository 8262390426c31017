namespace solreVo
{
	/// <summary>
	/// Numéros d'erreur des travaux de fin de saison (sans catalogue : numéros distincts).
	/// </summary>
	enum CleanError
	{
		/// <summary>Une collection choisie n'a pas de date de début</summary>
		DateCollectionNonValide = 0x01FF4801,
		/// <summary>La collection suivante a commencé il y a moins d'un an</summary>
		DateCollectionSuperieurA3ans = 0x01FF4802
	}
}
