/*
 * Loads purchase lines from a live query into Achat objects and shows them in a list view.
 * FormatQuery chooses the family-wide or the single-member purchase query from FamilleClient.
 * FillData turns each result row of strings into an Achat, and the handler registered in the
 * constructor copies each Achat into the cells of its list row. FamilleClient must be set before
 * the query is formatted.
 */
using AvControl;
using Listes;
using RepGestionBase.Utilitaires;
using Templates;
using System.Collections.Generic;

namespace Clients
{
	public class Achat
	{
		public string No_membre = "", Nom = "", Prenom = "", No_detvte = "", No_critmod = "";
		public System.DateTime Date_Vte;
		public int Qte_Vte = 0;
		public decimal Pv = 0, Pvt = 0;
		/// <summary>
		/// Holds three consecutive result columns (28 to 30), kept together as one cell value.
		/// </summary>
		public string[] Vendeur;
		public string Symbole_Monnaie = "", Code_Rfs = "", Lib_Rfs = "", Code_Magasin = "", Nom_Magasin = "", Ville_Magasin = "", Nom_Societe = "";
		public string Lib_Taille = "", Code_Modele = "", Crit1 = "", Crit2 = "", Crit3 = "", Crit4 = "", Lib_Modele = "", Lib_Ctit = "";
		public string Nom_Marque = "", Caisse = "", N_Debit = "", Code = "";
	}

	class BrowseMemAchats : BrowseMemLiveQuery<Achat, string>
	{
		public bool FamilleClient = false;

		public BrowseMemAchats()
			: base()
		{
			AppelLigneParLigne += new BrowseMem<Achat>.TAppelLigneParLigne(BrowseMemAchats_AppelLigneParLigne);
		}

		/// <summary>
		/// Cell indexes are list columns. Prices are paired with the currency symbol, store fields
		/// are grouped, and N_Debit is wrapped in a one-element array, so those cells receive
		/// arrays.
		/// </summary>
		void BrowseMemAchats_AppelLigneParLigne(List<Achat> Liste, Achat DonneeDansListe, BListViewItem Ligne)
		{
			Ligne.data[0].donnee = DonneeDansListe.Date_Vte;
			Ligne.data[1].donnee = DonneeDansListe.Qte_Vte;
			Ligne.data[2].donnee = new object[] { DonneeDansListe.Pv, DonneeDansListe.Symbole_Monnaie };
			Ligne.data[3].donnee = new object[] { DonneeDansListe.Pvt, DonneeDansListe.Symbole_Monnaie };
			Ligne.data[4].donnee = DonneeDansListe.Vendeur;
			Ligne.data[5].donnee = new object[] { DonneeDansListe.Code_Rfs, DonneeDansListe.Lib_Rfs };
			Ligne.data[6].donnee = new object[] { DonneeDansListe.Code_Magasin, DonneeDansListe.Nom_Magasin, DonneeDansListe.Ville_Magasin, DonneeDansListe.Nom_Societe };
			Ligne.data[7].donnee = DonneeDansListe.Lib_Taille;
			Ligne.data[8].donnee = DonneeDansListe.Code_Modele;
			Ligne.data[9].donnee = DonneeDansListe.Crit1;
			Ligne.data[10].donnee = DonneeDansListe.Crit2;
			Ligne.data[11].donnee = DonneeDansListe.Crit3;
			Ligne.data[12].donnee = DonneeDansListe.Crit4;
			Ligne.data[13].donnee = DonneeDansListe.Lib_Modele;
			Ligne.data[14].donnee = DonneeDansListe.Lib_Ctit;
			Ligne.data[15].donnee = DonneeDansListe.Nom_Marque;
			Ligne.data[16].donnee = DonneeDansListe.Caisse;
			Ligne.data[17].donnee = new object[] { DonneeDansListe.N_Debit };
			Ligne.data[18].donnee = DonneeDansListe.Nom;
			Ligne.data[19].donnee = DonneeDansListe.Prenom;
			Ligne.data[20].donnee = DonneeDansListe.Code;
		}

		protected override void FormatQuery(LiveQuery Query, string Args)
		{
			// True selects the family-wide purchase query and false the single-member query; Args
			// becomes the query's only argument.
			if (FamilleClient)
				Query.TypeRequete = LiveQuery.Queries.AchatsFamilleClient;
			else
				Query.TypeRequete = LiveQuery.Queries.AchatsMembre;
			Query.Args = new string[] { Args };
		}

		/// <summary>
		/// Each row needs at least 31 columns and lignes needs a slot for every row, otherwise
		/// indexing throws; rows are stored in result order from index 0.
		/// </summary>
		protected override void FillData(List<string[]> resultat, ref Achat[] lignes)
		{
			int i = 0;
			foreach (string[] s in resultat)
			{
				Achat achat = new Achat();
				achat.No_membre = s[0];
				achat.Nom = s[1];
				achat.Prenom = s[2];
				achat.No_detvte = s[3];
				achat.No_critmod = s[4];
				// Only the first ten characters are parsed, which drops any time part. A short or
				// null value leaves Date_Vte at its default, and unparseable text makes
				// DateTime.Parse throw.
				if (s[5] != null && s[5].Length >= 10)
					achat.Date_Vte = System.DateTime.Parse(s[5].Substring(0, 10));
				int q;
				// A null or non-numeric quantity or price keeps its zero default instead of
				// throwing.
				if (s[6] != null && int.TryParse(s[6], out q))
					achat.Qte_Vte = q;
				decimal n;
				if (s[7] != null && decimal.TryParse(s[7], out n))
					achat.Pv = n;
				if (s[8] != null && decimal.TryParse(s[8], out n))
					achat.Pvt = n;
				achat.Symbole_Monnaie = s[9];
				achat.Code_Rfs = s[10];
				achat.Lib_Rfs = s[11];
				achat.Code_Magasin = s[12];
				achat.Nom_Magasin = s[13];
				achat.Ville_Magasin = s[14];
				achat.Nom_Societe = s[15];
				achat.Lib_Taille = s[16];
				achat.Code_Modele = s[17];
				achat.Crit1 = s[18];
				achat.Crit2 = s[19];
				achat.Crit3 = s[20];
				achat.Crit4 = s[21];
				achat.Lib_Modele = s[22];
				achat.Lib_Ctit = s[23];
				achat.Nom_Marque = s[24];
				achat.Caisse = s[25];
				achat.N_Debit = s[26];
				achat.Code = s[27];
				achat.Vendeur = new string[] { s[28], s[29], s[30] };
				lignes[i++] = achat;
			}
		}
	}
}
