/*
 * Defines a base pusher for tables that have a per-site companion table, plus the four category
 * pushers built on it. The base adds a LEFT JOIN to that companion under alias si, limited to the
 * site in placeholder {1}. Mapped columns can then read site-specific text such as libelle,
 * description and smart_url next to the master row under alias t.
 */
using System.Linq;
using System.Text;
using LoadResources ;

namespace sydaZo.IPSIO.ipsPushers
{
	internal abstract class ipsPusherSiTable : ipsPusher
	{
		/// <summary>
		/// Null means the companion table is named si_ followed by TableName; set this when the
		/// companion does not follow that pattern.
		/// </summary>
		protected string SiTableName = null;

		public ipsPusherSiTable(string ipsName, string TableName, string Alias, int Limit, string HumanName)
			: base(ipsName, TableName, Alias, Limit, HumanName)
		{
		}

		/// <summary>
		/// Example with TableName categorie1 and alias t: LEFT JOIN si_categorie1 AS si ON
		/// (si.no_categorie1 = t.no_categorie1 AND si.no_si_site = {1}).
		/// </summary>
		protected override void ComputeAdditionalGetDataQueryJoins(System.Text.StringBuilder StringToComplete, ipsSite Config)
		{
			StringToComplete.Append("LEFT JOIN ");
			if (SiTableName != null)
			{
				StringToComplete.Append(SiTableName);
			}
			else
			{
				StringToComplete.Append("si_");
				StringToComplete.Append(TableName);
			}
			StringToComplete.Append(" AS si ON (si.");
			StringToComplete.Append("no_" + TableName);
			// The equality with the master alias is written only when TableAlias is non-empty.
			if (TableAlias != "")
				StringToComplete.Append(" = " + TableAlias + ".");
			StringToComplete.Append("no_" + TableName);
			// {1} is left as a placeholder for later formatting, like the other query parts.
			StringToComplete.Append(" AND si.no_si_site = {1})");
		}
	}

	internal class ipsPusherCategorie1 : ipsPusherSiTable
	{
		public ipsPusherCategorie1()
			: base("categorie1", "categorie1", "t", 50, LoadPack.PseudoTranslate("Catégories n°1"))
		{
			// COALESCE sends an empty smart_url when the site has no companion row or no value;
			// the four category classes differ only in table number and label.
			_Maps = new ipsPusherMap[]{
				ipsPusherMap.Create("t.no_categorie1"),
				ipsPusherMap.Create("libelle", "si.libelle", "t.libelle"),
				ipsPusherMap.Create("si.no_sequencephoto"),
				ipsPusherMap.Create("si.description"),
				ipsPusherMap.Create("smart_url", "COALESCE(si.smart_url, '')"),
				ipsPusherMap.Create("si.summary")
			};
		}
	}

	internal class ipsPusherCategorie2 : ipsPusherSiTable
	{
		public ipsPusherCategorie2()
			: base("categorie2", "categorie2", "t", 50, LoadPack.PseudoTranslate("Catégories n°2"))
		{
			_Maps = new ipsPusherMap[]{
				ipsPusherMap.Create("t.no_categorie2"),
				ipsPusherMap.Create("libelle", "si.libelle", "t.libelle"),
				ipsPusherMap.Create("si.no_sequencephoto"),
				ipsPusherMap.Create("si.description"),
				ipsPusherMap.Create("smart_url", "COALESCE(si.smart_url, '')"),
				ipsPusherMap.Create("si.summary")
			};
		}
	}

	internal class ipsPusherCategorie3 : ipsPusherSiTable
	{
		public ipsPusherCategorie3()
			: base("categorie3", "categorie3", "t", 50, LoadPack.PseudoTranslate("Catégories n°3"))
		{
			_Maps = new ipsPusherMap[]{
				ipsPusherMap.Create("t.no_categorie3"),
				ipsPusherMap.Create("libelle", "si.libelle", "t.libelle"),
				ipsPusherMap.Create("si.no_sequencephoto"),
				ipsPusherMap.Create("si.description"),
				ipsPusherMap.Create("smart_url", "COALESCE(si.smart_url, '')"),
				ipsPusherMap.Create("si.summary")
			};
		}
	}

	internal class ipsPusherCategorie4 : ipsPusherSiTable
	{
		public ipsPusherCategorie4()
			: base("categorie4", "categorie4", "t", 50, LoadPack.PseudoTranslate("Catégories n°4"))
		{
			_Maps = new ipsPusherMap[]{
				ipsPusherMap.Create("t.no_categorie4"),
				ipsPusherMap.Create("libelle", "si.libelle", "t.libelle"),
				ipsPusherMap.Create("si.no_sequencephoto"),
				ipsPusherMap.Create("si.description"),
				ipsPusherMap.Create("smart_url", "COALESCE(si.smart_url, '')"),
				ipsPusherMap.Create("si.summary")
			};
		}
	}
}
