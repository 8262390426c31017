namespace FicheStock
{
	/// <summary>
	/// Critères (coloris) du modèle choisi dans la fiche : collection, saison, première livraison
	/// et stock par taille de chacun, au magasin choisi dans la fiche.
	/// </summary>
	internal class Critere : ListePiecesModele
	{
		public Critere() : base("Critères", "c0.no_critmod", "a.no_magasin = '{0}'")
		{
			browse2.SqlAddTable = "critmod AS c0 JOIN critmod AS cr ON (cr.no_modele = c0.no_modele) LEFT JOIN article AS a ON (a.no_critmod = cr.no_critmod)" +
				" LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) LEFT JOIN collection AS col ON (col.no_collection = cr.no_collection)" +
				" LEFT JOIN saison AS s ON (s.no_saison = cr.no_saison)";
			browse2.SqlChampDeReference = "cr.no_critmod";
			browse2.SqlChampDonneeGT = "a.stock";
			browse2.SqlAddOrder = "cr.libelle, cr.no_critmod";
			Colonne("Critère", "cr.libelle", 120, Listes.ColumnCasing.Style);
			Colonne("Collection", "col.libelle", 110, Listes.ColumnCasing.Style);
			Colonne("Saison", "s.libelle", 90, Listes.ColumnCasing.Style);
			Colonne("1re livraison", "cr.premiere_date_liv", 75, Listes.ColumnCasing.Date);
		}
	}
}
