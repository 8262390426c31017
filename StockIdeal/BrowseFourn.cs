/*
 * Shows suppliers in a BrowseMem list. The constructor hooks a per-row callback that puts the
 * supplier's name in the first cell and sets that cell's checkbox from Actif.
 */
using System.Collections.Generic ;
using Listes ;
using norteRo.StockMini ;

namespace StockIdeal
{
	public class BrowseFourn : BrowseMem <Fournisseur>
	{
		public BrowseFourn()
			: base()
		{
			AppelLigneParLigne += new TAppelLigneParLigne (BrowseFour_AppelLigneParLigne) ;
		}
		private void	BrowseFour_AppelLigneParLigne (List <Fournisseur> Liste, Fournisseur DonneeDansListe, BListViewItem Ligne)
		{
			Ligne.data [0].donnee = DonneeDansListe.Nom ;
			Ligne.data [this.Columns.Count].donnee = DonneeDansListe ;	// La donnee supplémentaire = l'objet lui-meme.
			// The box is Checked for an active supplier and Unchecked otherwise; no other check
			// state is used.
			Ligne.data [0].Check = (DonneeDansListe.Actif ? System.Windows.Forms.CheckState.Checked
			                                              : System.Windows.Forms.CheckState.Unchecked ) ;
		}
	}
}
