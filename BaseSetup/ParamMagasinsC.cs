/*
 * Browses the _view_magasinc view joined to countries, currencies and companies, limited to the
 * stores an AvMagasin filter marks active.
 */
using System.Windows.Forms;
using InfosReaders;
using AvTextBox;

namespace BaseSetup
{
	public class ParamMagasinsc : ParamMagasins
	{
		public ParamMagasinsc()
		{
			NomDeSauveGarde = "transfertmagasinc";		
			browse.SqlAddTable = "_view_magasinc AS m LEFT JOIN pays AS p ON (p.no_pays = m.no_pays) LEFT JOIN monnaies AS s ON (s.no_monnaies = m.no_monnaies) LEFT JOIN societe AS o ON (o.no_societe = m.no_societe)";
			browse.SqlChampDeReference = "m.no_magasinc";
		}

		public override void Filtre(object Filtre)
		{
			// A null or non-AvMagasin filter leaves the previous where clause unchanged.
			if (Filtre != null)
			{
				AvMagasin Mag = (Filtre as AvMagasin);
				if (Mag != null)
				{
					string Magasins = "";

					foreach (InfosMagasin info in Mag.MagasinsDispo)
					{
						if (Mag.IsActif(info))
						{
							Magasins += ", " + info.NoMagasin;
						}
					}
					if (Magasins != "")
					{
						// Drops the leading ", ", so active stores 3 and 7 give "3, 7".
						Magasins = Magasins.Substring(2);
						browse.SqlAddWhere = string.Format("m.no_magasinc IN ({0})", Magasins);
					}
					else
					{
						// With no active store, the list is limited to store 0 instead of left
						// unfiltered.
						browse.SqlAddWhere = "m.no_magasinc = '0'";
					}
				}
			}
		}
	}
}
