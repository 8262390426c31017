/*
 * Defines a list column that carries the SQL field text it shows, the enumeration of formats that
 * can be forced on such a column, a column collection whose indexer returns these columns, and a
 * callback signature that receives an IDataReader together with added columns and list items.
 */
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using Listes;

namespace Browse
{
	public class BrowseColumnHeader : Listes.BColumnHeader
	{
		/// <summary>
		/// One more than the value DalvaFen.StringSQL.AnalytiqueVirgule returns for ChampSQL; the
		/// setter updates both together.
		/// </summary>
		internal int NBChamp = 0;
		private string _ChampSQL = "";

		[Browsable(true)]
		[DefaultValue("")]
		[Description("Retourne ou définit le ou les champs SQL affichés par la colonne")]
		public string ChampSQL
		{
			get
			{
				return _ChampSQL;
			}
			set
			{
				// When the column belongs to a Browse list, both fields change under that list's
				// _MutexSQL so code holding the mutex never sees one without the other; a detached
				// column is updated without locking. If AnalytiqueVirgule returns 2, NBChamp
				// becomes 3.
				Browse o = ListView as Browse;
				if (o != null)
				{
                    lock (o._MutexSQL)
					{
						_ChampSQL = value;
						NBChamp = DalvaFen.StringSQL.AnalytiqueVirgule(_ChampSQL) + 1;
					}
				}
				else
				{
					_ChampSQL = value;
					NBChamp = DalvaFen.StringSQL.AnalytiqueVirgule(_ChampSQL) + 1;
				}
			}
		}

		public BrowseColumnHeader()
			:
			base()
		{
		}

		/// <summary>
		/// Force le formatage de la colonne (voir AutoFormat.ForceFormat).
		/// </summary>
		public void ForceFormat(FormatHeaderType HType, params string[] alias)
		{
			AutoFormat.ForceFormat(this, HType, alias);
		}
	}

	/// <summary>
	/// The values are explicit and continuous from 0 to 55.
	/// </summary>
	public enum FormatHeaderType
	{
		Categorie1=0,
		Categorie2=1,
		Categorie3=2,
		Categorie4=3,
		Code_Ent=4,
		Code_Ligne=5,
		Critere=6,
		Famille=7,
		Fax=8,
		LibelleReglement=9,
		LibelleCourtReglement=10,
		Magasin=11,
		Membre=12,
		Modele=13,
		ModeleCritmod=14,
		MoyPonderee=15,
		N_Debit=16,
		Niveau1=17,
		Niveau2=18,
		Niveau3=19,
		Niveau4=20,
		OpTra=21,
		Pays=22,
		Prix=23,
		Rayon=24,
		Saison=25,
		Sous_famille=26,
		Sexe=27,
		TarificationA=28,
		TarificationB=29,
		TarificationC=30,
		TarificationD=31,
		TarificationE=32,
		TarificationF=33,
		Telephone1=34,
		Telephone2=35,
		Telephone3=36,
		Theme=37,
		TypeCde=38,
		TypeRecep=39,
		TypeReglement=40,
		TypeTra=41,
        Vendeur=42,
        Collection=43,
        Marque=44,
        Code_Modele=45,
        Taille=46,
        EtatCdeInternet=47,
        Code_CommandeInternet=48,
        TyepDeclencheurGuelte=49,
        AddSymboleMonnaies=50,
        SymboleMonnaies=51,
        Fournisseur=52,
        UTypeMvt=53,
        IntNoLiaison=54,
        _type_string_fleche=55
	}

	public class BrowseColumnHeaderCollection : Listes.ListColumnHeader
	{
		public Listes.PIcone procIcone=null;
		public int SubCount=0;

		public BrowseColumnHeaderCollection(Browse owner) : base(owner)
		{
		}

		/// <summary>
		/// Hides the base indexer; the as cast gives null for an entry that is not a
		/// BrowseColumnHeader instead of throwing.
		/// </summary>
		public new virtual BrowseColumnHeader this[int index] 
		{
			get 
			{
				return base[index] as BrowseColumnHeader;
			}
		}
	}

	public delegate void PTransformeGT(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, Listes.BListViewItemCollection items, Listes.BListViewItem Item);
}
