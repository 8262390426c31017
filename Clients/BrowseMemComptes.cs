/*
 * Loads account movements from a live query into Compte objects and shows them in a list view.
 * FormatQuery picks the family or member query from FamilleClient, FillData converts the result
 * rows, and the registered row handler copies each Compte into its list row's cells.
 */
using System;
using System.Collections.Generic;
using Listes;
using AvControl;
using RepGestionBase.Utilitaires;
using Templates;

namespace Clients
{
	public class Compte
	{
		public DateTime Date;
		public string Type = "", Libelle = "";
		public decimal Montant = 0;
		public string Symbole_Monnaie = "";
		public string Code_Magasin = "", Nom_Magasin = "", Ville_Magasin = "", Nom_Societe = "";
		public string Code = "", Date_Dif = "", Caisse = "", N_Debit = "";
		public string Nom = "", Prenom = "";
		public string No_Compte = "", No_Membre = "", No_Modreg = "";
	}

	class BrowseMemComptes : BrowseMemLiveQuery<Compte, string>
	{
		public bool FamilleClient = false;

		public BrowseMemComptes()
			: base()
		{
			AppelLigneParLigne += new BrowseMem<Compte>.TAppelLigneParLigne(BrowseMemComptes_AppelLigneParLigne);
		}

		/// <summary>
		/// Libelle and N_Debit are wrapped in one-element arrays, the amount is paired with its
		/// currency symbol and the store fields are grouped, so those cells receive arrays.
		/// </summary>
		void BrowseMemComptes_AppelLigneParLigne(List<Compte> Liste, Compte DonneeDansListe, BListViewItem Ligne)
		{
			Ligne.data[0].donnee = DonneeDansListe.Date;
			Ligne.data[1].donnee = DonneeDansListe.Type;
			Ligne.data[2].donnee = new object[] { DonneeDansListe.Libelle };
			Ligne.data[3].donnee = new object[] { DonneeDansListe.Montant, DonneeDansListe.Symbole_Monnaie };
			Ligne.data[4].donnee = new object[] { DonneeDansListe.Code_Magasin, DonneeDansListe.Nom_Magasin, DonneeDansListe.Ville_Magasin, DonneeDansListe.Nom_Societe };
			Ligne.data[5].donnee = DonneeDansListe.Code;
			Ligne.data[6].donnee = DonneeDansListe.Date_Dif;
			Ligne.data[7].donnee = DonneeDansListe.Caisse;
			Ligne.data[8].donnee = new object[] { DonneeDansListe.N_Debit };
			Ligne.data[9].donnee = DonneeDansListe.Nom;
			Ligne.data[10].donnee = DonneeDansListe.Prenom;
		}

		protected override void FormatQuery(LiveQuery Query, string Args)
		{
			// True selects the family-wide account query and false the single-member query.
			if (FamilleClient)
				Query.TypeRequete = LiveQuery.Queries.ComptesFamilleClient;
			else
				Query.TypeRequete = LiveQuery.Queries.ComptesMembre;
			Query.Args = new string[] { Args };
		}

		/// <summary>
		/// Each row needs at least 18 columns and lignes needs a slot for each row. No_Compte,
		/// No_Membre and No_Modreg are filled but no cell shows them.
		/// </summary>
		protected override void FillData(List<string[]> resultat, ref Compte[] lignes)
		{
			int i = 0;
			foreach (string[] s in resultat)
			{
				Compte compte = new Compte();
				// Only the first ten characters are parsed. A short or null value leaves Date at
				// its default, and unparseable text throws.
				if (s[0] != null && s[0].Length >= 10)
					compte.Date = DateTime.Parse(s[0].Substring(0, 10));
				compte.Type = s[1];
				compte.Libelle = s[2];
				decimal m;
				// TryParse returns false on null or non-numeric text, so Montant stays at zero.
				if (decimal.TryParse(s[3], out m))
					compte.Montant = m;
				compte.Symbole_Monnaie = s[4];
				compte.Code_Magasin = s[5];
				compte.Nom_Magasin = s[6];
				compte.Ville_Magasin = s[7];
				compte.Nom_Societe = s[8];
				compte.Code = s[9];
				compte.Date_Dif = s[10];
				compte.Caisse = s[11];
				compte.N_Debit = s[12];
				compte.Nom = s[13];
				compte.Prenom = s[14];
				compte.No_Compte = s[15];
				compte.No_Membre = s[16];
				compte.No_Modreg = s[17];
				lignes[i++] = compte;
			}
		}
	}
}
