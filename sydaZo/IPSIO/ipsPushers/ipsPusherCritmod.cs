/*
 * Pushes model variants together with their site text, the labels of levels 1 to 4 and their
 * model's flags. Mapped columns, the delete detector and the flags expression all rely on the
 * extra joins, including modele under alias m.
 */
using LoadResources;
using System;
using System.Linq;
using System.Text;
using RepGestionSQL;
using TemplateObjet;

namespace sydaZo.IPSIO.ipsPushers
{
	class ipsPusherCritmod : ipsPusherSiTable
	{
		public ipsPusherCritmod()
			: base("critmod", "critmod", "t", 100, LoadPack.PseudoTranslate("Déclinaisons des produits"))
		{
			// The flags map sets bit 1 when the low four bits of m.flag equal 2: 18 & 15 = 2 adds
			// 1, while 3 & 15 = 3 adds 0.
			_Maps = new ipsPusherMap[] {
				ipsPusherMap.Create("t.no_critmod"),
				ipsPusherMap.Create("t.no_modele"),
				ipsPusherMap.Create("t.no_collection"),
				ipsPusherMap.Create("t.no_sequencephoto"),
				ipsPusherMap.Create("t.no_niveau1"),
				ipsPusherMap.Create("t.no_niveau2"),
				ipsPusherMap.Create("t.no_niveau3"),
				ipsPusherMap.Create("t.no_niveau4"),
				ipsPusherMap.Create("si.summary"),
				ipsPusherMap.Create("libelle", "si.libelle", "t.libelle", "ADDSTR(niveau1.libelle, ' ', ADDSTR(niveau2.libelle, ' ', ADDSTR(niveau3.libelle, ' ', niveau4.libelle)))"),
				ipsPusherMap.Create("si.description"),
				ipsPusherMap.Create("si.date_first_publish"),
				ipsPusherMap.Create("si.new_until"),
				ipsPusherMap.Create("flags", String.Format("si.flags | CASE WHEN (m.flag & {0} = {1}) THEN 1 ELSE 0 END", 15, 2))
			};
		}

		/// <summary>
		/// A row passes only when neither the model nor the variant is quarantined and the site has
		/// published it.
		/// </summary>
		protected override void DeleteDetector(System.Text.StringBuilder StringToComplete, ipsSite Config)
		{
			StringToComplete.Append("(m.quarantaine = 0 AND t.quarantaine = 0 AND si.published > 0)");
		}

		protected override void ComputeAdditionalGetDataQueryJoins(System.Text.StringBuilder StringToComplete, ipsSite Config)
		{
			base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
			// The base si join must come first; these joins add the level tables and the m alias
			// used by flags and the delete detector.
			StringToComplete.Append(" LEFT JOIN niveau1 USING (no_niveau1) LEFT JOIN niveau2 USING (no_niveau2) LEFT JOIN niveau3 USING (no_niveau3) LEFT JOIN niveau4 USING (no_niveau4) LEFT JOIN modele m USING (no_modele)");
		}
	}
}
