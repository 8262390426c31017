/*
 * Shows LienGrilleNiveau items in a single-column list headed "Libellé". The constructor builds
 * that column and hooks the AppelLigneParLigne callback, whose handler fills each line with the
 * item's label and keeps the item itself in an extra slot.
 */
using System.Collections.Generic;
using System.Drawing;

using Listes;
using static norteRo.Metier.BaseSetup.MetierGrilleNiveau;
using IOLicence;
using LoadResources;

namespace BaseSetup.AideSaisie
{
	public class BrowseGrilleNiveau : BrowseMem<LienGrilleNiveau>
	{
		private BColumnHeader bColumnHeader1;

		public BrowseGrilleNiveau() :  base ()
		{
			bColumnHeader1 = new BColumnHeader();
			Columns.AddRange(new BColumnHeader[] { bColumnHeader1 });
			// 
			// bColumnHeader1
			// 
			bColumnHeader1.AutoTrie = false;
			bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			bColumnHeader1.IconPackImg = null;
			bColumnHeader1.ListView = this;
			bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			bColumnHeader1.PosIndex = 0;
			bColumnHeader1.Text = "Libellé";
			bColumnHeader1.Width = 312;

			this.AppelLigneParLigne += new TAppelLigneParLigne(_AppelLigneParLigne);
		}

		private void _AppelLigneParLigne(List<LienGrilleNiveau> Liste, LienGrilleNiveau DonneeDansListe, BListViewItem Ligne)
		{
			Ligne.data[0].donnee = DonneeDansListe.Libelle;

			// Columns.Count is 1 here, so index 1 is the slot just past the last shown column, and
			// the whole item is kept there next to its text.
			Ligne.data[this.Columns.Count].donnee = DonneeDansListe;
		}
	}
}
