/*
 * Shows stores in a BrowseMem list. The constructor hooks a per-row callback that puts the store's
 * label in the first cell and sets that cell's checkbox from ActifR or ActifE, depending on MagR.
 */
using System.Collections.Generic ;
using Listes ;
using norteRo.StockMini ;

namespace StockIdeal
{
	public class BrowseMag : BrowseMem <Magasin>
	{
		/// <summary>
		/// Defaults to false, so rows take their check state from ActifE until MagR is set to true.
		/// </summary>
		bool	_MagR = false ;

		public bool MagR	// Permet de définir si la liste est de mag réel (true) ou de mag emetteur (false)
		{
			get {return _MagR ;}
			set {_MagR = value ;}
		}

		public BrowseMag ()
			: base ()
		{
			AppelLigneParLigne += new TAppelLigneParLigne (BrowseMag_AppelLigneParLigne) ;
		}
		private void	BrowseMag_AppelLigneParLigne (List <Magasin> Liste, Magasin DonneeDansListe, BListViewItem Ligne)
		{
			Ligne.data [0].donnee = DonneeDansListe.Libelle ;
			Ligne.data [this.Columns.Count].donnee = DonneeDansListe ;	// La donnee supplémentaire = l'objet lui-meme.
			// MagR is read each time a row is filled, so set it before the list is filled.
			if (_MagR)	Ligne.data [0].Check = (DonneeDansListe.ActifR ? System.Windows.Forms.CheckState.Checked
			                                                            : System.Windows.Forms.CheckState.Unchecked ) ;
			else		Ligne.data [0].Check = (DonneeDansListe.ActifE ? System.Windows.Forms.CheckState.Checked
			                                                            : System.Windows.Forms.CheckState.Unchecked ) ;
		}
	}
}
