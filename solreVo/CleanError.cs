namespace solreVo
{
	/// <summary>
	/// Numéros d'erreur des travaux de fin de saison (sans catalogue : numéros distincts). Levées
	/// pendant une lecture SQL, elles doivent rester au-dessus de 0x09000000 pour que le lecteur
	/// les transmette telles quelles.
	/// </summary>
	enum CleanError
	{
		/// <summary>Une collection choisie n'a pas de date de début</summary>
		DateCollectionNonValide = 0x09FF4801,
		/// <summary>La collection suivante a commencé il y a moins d'un an</summary>
		DateCollectionSuperieurA3ans = 0x09FF4802
	}
}
