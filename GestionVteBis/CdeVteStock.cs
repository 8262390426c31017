/*
 * Builds a store-by-store grid of stock, last-order dates and ordered quantities per size for the
 * size columns of a list view. FillData turns the flat query rows, which it expects to arrive
 * grouped by store code, into up to three CdeVteStock lines per store and records the size ids it
 * meets in _noLibTailles. After the list is built, a background SQL read loads the labels of that
 * size grid and relabels, shows or hides the size columns. Each line is then drawn cell by cell,
 * and lines of the current store are highlighted. SetOptions must run before FillData, since it
 * decides which lines are emitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using RepGestionSQL;
using TemplateObjet;
using GestionBase;
using Listes;
using Filters;
using Clients;
using RepClient;
using InfosReaders;
using System.Windows.Forms;
using RepGestionBase;
using AvControl;
using Parametre;
using RepGestionBase.Utilitaires;
using DesignProgress;
using LienSGBDM;
using DalvaFen;

namespace GestionVteBis
{
    /// <summary>
    /// One display line for one store: the same store fields are repeated on the stock, date and
    /// order lines, and only Type and the size values differ.
    /// </summary>
    public class CdeVteStock
    {
        public Typeligne Type;
        public string Code_Mag = "";
        public string Nom_Mag = "";
        public string Ville_Mag = "";
        public string Societe = "";
        public int QteTotale = 0;
        /// <summary>
        /// Keyed by size id. Pos is the size position from the query, and the size cell sits at Pos
        /// + 2 (position 1 goes to column 3).
        /// </summary>
        public Dictionary<string, _Quantite> QteTailles = new Dictionary<string, _Quantite>();
		public string No_magasin = "";
        /// <summary>
        /// Holds a quantity for stock and order lines, or a date for the date line. Date stays
        /// DateTime.MinValue when no date was given, and the drawing code treats that value as
        /// empty.
        /// </summary>
        public class _Quantite
        {
            public int Qte = 0;
            public int Pos = 0;
            public DateTime Date = DateTime.MinValue;

            public _Quantite(int Qte, int Pos)
            {
                this.Qte = Qte;
                this.Pos = Pos;
            }

            public _Quantite(DateTime Date, int Pos)
            {
                this.Date = Date;
                this.Pos = Pos;
            }
        }
    }

    class BrowseCdeVteStock : BrowseMemLiveQuery<CdeVteStock, string>
    {
        /// <summary>
        /// Both flags are read by FillData when it decides whether a store also gets its order line
        /// and its last-order-date line.
        /// </summary>
        private bool _LigneCommande;
        private bool _LigneDateCommande;
        /// <summary>
        /// Size id mapped to its label and position, as first met in the query rows. FillData
        /// rebuilds it on every fill.
        /// </summary>
        private Dictionary<string, _Tailles> _noLibTailles;

        public void SetOptions(bool LigneCde, bool LigneDateCde)
        {
            _LigneCommande = LigneCde;
            _LigneDateCommande = LigneDateCde;
        }

        /// <summary>
        /// Takes the first size id found in the data and, in the background, loads every size label
        /// of the grid that contains it. On success, size columns are renamed from those labels,
        /// and every column from index 3 that matches no grid size is hidden.
        /// </summary>
        private void BrowseCdeVteStock_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            string no_lib = "";
            
            // On recupere le no_libtaille
            foreach (string item in _noLibTailles.Keys)
            {
                no_lib = item;
                break;
            }

            // An empty result leaves the columns untouched.
            if (no_lib == "")
                return;

            // Pour afficher les tailles
            List<_Tailles> ListeTailles = new List<_Tailles>();

            Traitment Traitement = new Traitment();
            Traitement.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                // The quote doubling keeps a quote inside the size id from breaking the SQL
                // literal.
                SQLDirectReader Query = new SQLDirectReader(SGBDM.ListeConnexions, string.Format(@"SELECT lt.libelle, lt.ordre FROM libtaille AS lt WHERE no_grille_taille IN(SELECT no_grille_taille FROM libtaille WHERE no_libtaille = '{0}' ORDER BY lt.ordre)", no_lib.Replace("'", "''")));
                Query.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        ListeTailles.Add(new _Tailles(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetInt32(1)));
                    }
                };

                // Executed inside the background job, so ListeTailles is filled before
                // TraitmentComplete reads it.
                Query.Execute(Source, new object[0]);
            };

            // On error nothing is changed, so the columns keep their previous labels and
            // visibility.
            Traitement.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                {
                    // BeginUpdate/EndUpdate wrap all column changes, and the finally block makes
                    // sure EndUpdate still runs if a change throws.
                    this.BeginUpdate();
                    try
                    {
                        // On masque les tailles ne qui ne sont pas utilisées!
                        Dictionary<int, bool> ColonnesNonMasquables = new Dictionary<int, bool>();
                        foreach (_Tailles item in ListeTailles)
                        {
                            // The grid order is shifted by 2 like the data positions, and orders
                            // that fall past the last column are skipped.
                            if (item.Order + 2 < Columns.Count)
                            {
                                Columns[item.Order + 2].Text = item.Libelle.ToUpper();
                                Columns[item.Order + 2].Montrer();
                                // Add throws on a repeated key, so each grid order is expected to
                                // be distinct.
                                ColonnesNonMasquables.Add(item.Order + 2, true);
                            }
                        }

                        // les autres, on masquent les colonnes
                        for (int i = 3; i < this.Columns.Count; i++)
                        {
                            if (!ColonnesNonMasquables.ContainsKey(i))
                                this.Columns[i].Cacher();
                        }

                        // A second pass over the sizes actually present in the data overwrites the
                        // grid labels for those columns. It also stores the size id in Tag.
                        foreach (string item in _noLibTailles.Keys)
                        {
                            if (_noLibTailles[item].Order + 2 < Columns.Count)
                            {
                                Columns[_noLibTailles[item].Order + 2].Text = _noLibTailles[item].Libelle.ToUpper();
                                Columns[_noLibTailles[item].Order + 2].Tag = item;
                                Columns[_noLibTailles[item].Order + 2].Montrer();
                            }
                        }
                    }
                    finally
                    {
                        this.EndUpdate();
                    }
                }
            };

            // Runs asynchronously with the form as owner, so the columns update only after the
            // read completes.
            Traitement.BeginExecute(this.FindForm(), new object[0]);
        }


        /// <summary>
        /// Fills the cells of one line: cell 0 holds the store fields, cell 1 the line type, cell 2
        /// the total, and the size cells come after them.
        /// </summary>
        private void BrowseCdeVteStock_AppelLigneParLigne(List<CdeVteStock> Liste, CdeVteStock DonneeDansListe, BListViewItem Ligne)
        {
            if (DonneeDansListe != null)
            {
				bool lAfficheColoration = false;

				// Lines of the store served by the current replication service get appearance 2 on
				// their fixed cells and on every size cell they fill.
				if (SGBDM.Replicateur.CurrentService.NoMagasin == DonneeDansListe.No_magasin)
				{
					lAfficheColoration = true;
					Ligne.data[0].Apparence = 2;
					Ligne.data[1].Apparence = 2;
					Ligne.data[2].Apparence = 2;
				}

                Ligne.data[0].donnee = new object[] { DonneeDansListe.Code_Mag, DonneeDansListe.Nom_Mag, DonneeDansListe.Ville_Mag, DonneeDansListe.Societe };
                Ligne.data[1].donnee = new object[] { DonneeDansListe.Type };
                Ligne.data[2].donnee = DonneeDansListe.QteTotale;

                foreach (KeyValuePair<string, CdeVteStock._Quantite> item in DonneeDansListe.QteTailles)
                {
                    if (DonneeDansListe.Type == Typeligne.Date)
                    {
                        // A date line shows each size's date in short format, and sizes without a
                        // date stay blank.
                        if(item.Value.Date > DateTime.MinValue)
                            Ligne.data[item.Value.Pos + 2].donnee = item.Value.Date.ToString("d");
                    }
                    else
                    {
                        // Zero quantities are left blank, so only sizes with stock or orders show
                        // a number.
                        if (item.Value.Qte != 0) // trous
                            Ligne.data[item.Value.Pos + 2].donnee = item.Value.Qte.ToString();
                    }

					if (lAfficheColoration)
        	            Ligne.data[item.Value.Pos + 2].Apparence = 2;
                }
                // The slot just past the last column keeps the source object for the line.
                Ligne.data[Columns.Count].donnee = DonneeDansListe;
            }
        }

        /// <summary>
        /// Uses the query argument unchanged as the single parameter of the stock and order query.
        /// </summary>
        protected override void FormatQuery(RepGestionBase.Utilitaires.LiveQuery Query, string Args)
        {
            Query.TypeRequete = LiveQuery.Queries.StockCdeCritMod;
            Query.Args = new string[] { Args };
        }

        /// <summary>
        /// Expected row layout: 0 code, 1 name, 2 city, 3 company, 4 stock qty, 5 order qty, 6 last
        /// order date, 7 size label, 8 size id, 9 store number, 10 size position. Rows of one store
        /// must be consecutive, because a change of code closes the current store.
        /// </summary>
        protected override void FillData(List<string[]> valeurs, ref CdeVteStock[] lignes)
        {
            _noLibTailles = new Dictionary<string, _Tailles>();
            // Each input row closes at most one store of at most three lines, so three slots per
            // row is an upper bound. Slots that are not used stay null.
            lignes = new CdeVteStock[valeurs.Count * 3];

            CdeVteStock Stock = new CdeVteStock();
            CdeVteStock Date = new CdeVteStock();
            CdeVteStock Commande = new CdeVteStock();

            int TotalStock = 0;
            int TotalCommande = 0;
            int Rows = 0;

            int pos = 0;
            int taille = 0;
            string StrQte = "0";
            
            foreach (string[] item in valeurs)
            {
                // When the code changes, the finished store is written out. For example, rows
                // A,A,B with both options set give Stock A, Date A, Cde A, and then B's three
                // lines after the loop.
                if (Stock.Code_Mag != "" && Stock.Code_Mag != item[0])
                {
                    Stock.QteTotale = TotalStock;
                    Commande.QteTotale = TotalCommande;

                    lignes[Rows++] = Stock;
                    if (_LigneDateCommande)
                        lignes[Rows++] = Date;
                    if (_LigneCommande)
                        lignes[Rows++] = Commande;

                    // Totals and line objects are reset so the next store starts from zero.
                    TotalStock = 0;
                    TotalCommande = 0;

                    Stock = new CdeVteStock();
                    Date = new CdeVteStock();
                    Commande = new CdeVteStock();
                }

				// Pos Tailles
				pos = Convert.ToInt32(item[10]);

                // LIGNE STOCK
				Stock.No_magasin = item[9];
                Stock.Code_Mag = item[0];
                Stock.Nom_Mag = item[1];
                Stock.Ville_Mag = item[2];
                Stock.Societe = item[3];
                Stock.Type = Typeligne.Stock;
                StrQte = "0";
                // A null stock adds nothing to the total. Convert.ToInt32 also returns 0 for null,
                // so the size cell gets 0.
                if (item[4] != null)
                {
                    StrQte = item[4];
                    TotalStock += int.Parse(item[4]);
                }
                // colonne taille
                if(!Stock.QteTailles.ContainsKey(item[8]))
                    Stock.QteTailles.Add(item[8], new CdeVteStock._Quantite(Convert.ToInt32(item[4]), pos));
                else
                    Stock.QteTailles[item[8]].Qte += Convert.ToInt32(item[4]);

                // LIGNE Date (derniere commande)
				Date.No_magasin = item[9];
                Date.Code_Mag = item[0];
                Date.Nom_Mag = item[1];
                Date.Ville_Mag = item[2];
                Date.Societe = item[3];
                Date.Type = Typeligne.Date;
                // Only the first date seen for a size is kept, because later rows for the same
                // size do not replace it.
                DateTime dte = DateTime.MinValue;
                if (item[6] != null)
                {
                    dte = StringSQL.FromSQLDateTime(item[6]);
                }
                // colonne taille
                if (!Date.QteTailles.ContainsKey(item[8]))
                    Date.QteTailles.Add(item[8], new CdeVteStock._Quantite(dte, pos));

                // LIGNE Commande
				Commande.No_magasin = item[9];
                Commande.Code_Mag = item[0];
                Commande.Nom_Mag = item[1];
                Commande.Ville_Mag = item[2];
                Commande.Societe = item[3];
                Commande.Type = Typeligne.Cde;
                // StrQte falls back to "0", so a null order quantity adds 0 to the size. Repeated
                // sizes for one store accumulate their quantities.
                StrQte = "0";
                if (item[5] != null)
                {
                    StrQte = item[5];
                    TotalCommande += int.Parse(item[5]);
                }
                // colonne taille
                if (!Commande.QteTailles.ContainsKey(item[8]))
                    Commande.QteTailles.Add(item[8], new CdeVteStock._Quantite(Convert.ToInt32(StrQte), pos));
                else
                    Commande.QteTailles[item[8]].Qte += Convert.ToInt32(StrQte);

                // Ajoute la colonne (grille de taille)
                if (!_noLibTailles.ContainsKey(item[8]))
                    _noLibTailles.Add(item[8], new _Tailles(item[7], pos));
               
            }

            // ajouter la ligne
            if (Stock.Code_Mag != "")
            {
                // Writes out the last store, which no later change of code would close. With no
                // input rows, Code_Mag stays empty and nothing is added.
                Stock.QteTotale = TotalStock;
                Commande.QteTotale = TotalCommande;

                lignes[Rows++] = Stock;
                if(_LigneDateCommande)
                    lignes[Rows++] = Date;
                if(_LigneCommande)
                    lignes[Rows++] = Commande;
            }
        }
        #region Owner definition

        /// <summary>
        /// Label and position of one size, used both for the grid read from the database and for
        /// the sizes found in the data.
        /// </summary>
        private class _Tailles
        {
            public string Libelle = "";
            public int Order = 0;

            public _Tailles(string Libelle, int Order)
            {
                this.Libelle = Libelle;
                this.Order = Order;
            }
        }
        #endregion
        private class texteColone
        {
            public int num_col;
            public string texte = "";
        }
    }
}
