namespace sydaZo.GestionCdes.FIAnet
{
	/// <summary>
	/// Type de produit transmis à FIAnet (attribut type de chaque produit de la commande).
	/// Seul le type par défaut est utilisé : toutes les lignes partent avec VETEMENT_AUTRES.
	/// </summary>
	public enum FIAnetTypeProduits
	{
		VETEMENT_AUTRES
	}
}
