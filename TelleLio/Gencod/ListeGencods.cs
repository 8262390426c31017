/*
 * Shows TypeGencod rows and registers a SaisieGencod as the input control. The row callback puts
 * the order and the size label in column 0 and the gencod in column 1. It keeps the row object in
 * the slot after the last column.
 */
using System.Collections.Generic;
using Listes;

namespace TelleLio.Gencod
{
	public partial class ListeGencods : BrowseMem<TypeGencod>
	{
		[System.ComponentModel.Browsable(false)]
		public SaisieGencod SaisieGencod { get { return _SaisieGencod; } }
		private SaisieGencod _SaisieGencod = new SaisieGencod();
		public ListeGencods()
		{
			InitializeComponent();
			AppelLigneParLigne += _AppelLigneParLigne;
			ControlSaisies.Add(_SaisieGencod);
		}

		private void _AppelLigneParLigne(List<TypeGencod> Liste, TypeGencod DonneeDansListe, BListViewItem Ligne)
		{
			Ligne.data[0].donnee = new object[] { DonneeDansListe.Ordre, DonneeDansListe.LibTaille };
			Ligne.data[1].donnee = DonneeDansListe.Gencod;
			// The index Columns.Count is one past the last visible column, so the row object is
			// stored without being displayed.
			Ligne.data[this.Columns.Count].donnee = DonneeDansListe;
		}

	}
}
