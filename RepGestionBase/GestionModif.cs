namespace RepGestionBase
{
	/// <summary>
	/// Valeurs des colonnes de suivi des modifications des lignes de vente.
	/// </summary>
	public static class GestionModif
	{
		/// <summary>
		/// Bits de la colonne flag d'une ligne de vente (ligvte.flag, TLigVte)
		/// </summary>
		[System.Flags]
		public enum MajFlag
		{
			/// <summary>Débit en attente</summary>
			Attente = 1
		}
	}
}
