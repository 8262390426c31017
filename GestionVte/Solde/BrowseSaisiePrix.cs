/*
 * Shows one grid row per price group, filling the store, four level, size and sale price columns
 * from the row's SoldePrix, then a percentage and a sold-price column for each markdown slot up to
 * MetierSolde._MaxDemarque. A value typed into a markdown cell is parsed and written into the
 * row's SoldePrix through the numbered setters. The row's markdown cells are then refilled from
 * that object, so the cells show what the object now holds rather than the raw entry. _NDemarque,
 * _SaisieP100 and _SaisieValeur are shared state that _AppliqueDemarque turns into column
 * visibility and editability, and each public method that changes them reapplies it and repaints.
 */
using System;
using System.Collections.Generic;
using Listes;
using LoadResources;
using norteRo.Metier.Mouvement;

namespace GestionVte.Solde
{
    /// <summary>
    /// Grille de saisie des prix soldés d'un modèle (BSoldePrix) : une ligne par groupe de prix
    /// (MetierSolde.GetPrix), le prix de vente puis, par démarque, le pourcentage et le prix soldé.
    /// Une valeur saisie est écrite dans le SoldePrix de la ligne, qui recalcule l'autre colonne.
    /// </summary>
    public class BrowseSaisiePrix : BrowseMem<MetierSolde.SoldePrix>
    {
        private BColumnHeader bMagasin = new BColumnHeader();
        /// <summary>
        /// Four level columns, matched to Niveau1 to Niveau4; the row filler writes exactly indices
        /// 0 to 3.
        /// </summary>
        private BColumnHeader[] bNiveaux = new BColumnHeader[4];
        private BColumnHeader bTaille = new BColumnHeader();
        private BColumnHeader bPv = new BColumnHeader();
        /// <summary>
        /// Percentage column per markdown slot: index i holds markdown i + 1, the same numbering
        /// _GetP and _SetP use.
        /// </summary>
        private BColumnHeader[] bP = new BColumnHeader[MetierSolde._MaxDemarque];
        /// <summary>
        /// Sold-price column per markdown slot, indexed like bP.
        /// </summary>
        private BColumnHeader[] bPvs = new BColumnHeader[MetierSolde._MaxDemarque];
        /// <summary>
        /// Number of markdowns in the current plan; slots at or above it are hidden and not
        /// editable. It starts at the maximum, so every slot shows until Metier_EvChangedNDemarque
        /// narrows it.
        /// </summary>
        private int _NDemarque = MetierSolde._MaxDemarque;
        /// <summary>
        /// Whether the percentage columns of active slots accept input.
        /// </summary>
        private bool _SaisieP100 = true;
        /// <summary>
        /// Whether the sold-price columns of active slots accept input.
        /// </summary>
        private bool _SaisieValeur = false;

        /// <summary>
        /// Se produit pour chaque colonne de niveau que la restauration des colonnes rend visible.
        /// </summary>
        public event EventHandler EvRestaureColonne = null;

        public BrowseSaisiePrix()
        {
            Quarantaine = false;
            _AddColonne(bMagasin, "Magasins", ColumnCasing.Normal, 120);
            // Columns are added in the order they appear: store, levels, sizes, PV, then the
            // markdown pairs.
            for (int i = 0; i < bNiveaux.Length; i++)
            {
                bNiveaux[i] = new BColumnHeader();
                _AddColonne(bNiveaux[i], string.Format("Niveau {0}", i + 1), ColumnCasing.Normal, 90);
            }
            _AddColonne(bTaille, "Tailles", ColumnCasing.Normal, 120);
            _AddColonne(bPv, "PV", ColumnCasing.Monetaire, 70);
            // Percentage and sold-price columns are added in pairs, so with two slots the order
            // after PV is %1, PVS 1, %2, PVS 2.
            for (int i = 0; i < MetierSolde._MaxDemarque; i++)
            {
                bP[i] = new BColumnHeader();
                _AddColonne(bP[i], string.Format("%{0}", i + 1), ColumnCasing.Pourcentage, 60);
                bPvs[i] = new BColumnHeader();
                _AddColonne(bPvs[i], string.Format("PVS {0}", i + 1), ColumnCasing.Monetaire, 70);
            }
            // Sets the default mode, percentages editable and sold prices read-only, which also
            // runs _AppliqueDemarque; the header arrays must already be filled here.
            SelectSaisie(true, false);

            AppelLigneParLigne += (Liste, Prix, Ligne) =>
                {
                    Ligne.data[bMagasin.Index].donnee = Prix.NomMagasin;
                    Ligne.data[bNiveaux[0].Index].donnee = Prix.Niveau1;
                    Ligne.data[bNiveaux[1].Index].donnee = Prix.Niveau2;
                    Ligne.data[bNiveaux[2].Index].donnee = Prix.Niveau3;
                    Ligne.data[bNiveaux[3].Index].donnee = Prix.Niveau4;
                    Ligne.data[bTaille.Index].donnee = Prix.Taille;
                    Ligne.data[bPv.Index].donnee = Prix.Pv;
                    // The markdown cells go through the same helper the edit path uses, so the
                    // first fill and later refreshes write identical cells.
                    _RemplirPrix(Prix, Ligne);
                };

            // La saisie est validée ici : le pourcentage se saisit en points (30 pour 30 %).
            ValideChampSaisie += (sender, e) =>
                {
                    // A row index outside Items ends the handler without touching e.Valide.
                    if (e.Ligne < 0 || e.Ligne >= Items.Count)
                        return;
                    MetierSolde.SoldePrix prix = GetChampDeReference(e.Ligne);
                    decimal valeur;
                    // A missing reference, unreadable text or a negative amount rejects the entry;
                    // zero is accepted.
                    if (prix == null || !_LitValeur(e.ControlSaisie.Donnee, out valeur) || valeur < 0)
                    {
                        e.Valide = false;
                        return;
                    }
                    // Each lookup gives -1 for a column outside its array, so at most one branch
                    // runs; for the PVS 2 column, pvs is 1 and the value goes to Pvs2.
                    int p = Array.IndexOf(bP, e.Column);
                    int pvs = Array.IndexOf(bPvs, e.Column);
                    // A percentage typed as 30 is stored as 0.30, while a sold price is stored as
                    // typed.
                    if (p >= 0)
                        _SetP(prix, p + 1, valeur / 100m);
                    else if (pvs >= 0)
                        _SetPvs(prix, pvs + 1, valeur);
                    // Refills every markdown cell of the row from the SoldePrix after the write.
                    _RemplirPrix(prix, Items[e.Ligne]);
                    // The editor receives the refreshed cell content, so a typed 30 is left as the
                    // stored 0.30 rather than the raw text.
                    if (p >= 0)
                        e.ControlSaisie.Donnee = Items[e.Ligne].data[bP[p].Index].donnee;
                    else if (pvs >= 0)
                        e.ControlSaisie.Donnee = Items[e.Ligne].data[bPvs[pvs].Index].donnee;
                    Invalidate();
                };

            // After saved column settings are restored, visibility and editability of the markdown
            // slots are set again from the current state. EvRestaureColonne is then raised, with
            // the column as sender, for each level column left visible.
            ApresRestaureColonnes += (sender, e) =>
                {
                    _AppliqueDemarque();
                    foreach (BColumnHeader c in bNiveaux)
                        if (!c.IsCacher() && EvRestaureColonne != null)
                            EvRestaureColonne(c, EventArgs.Empty);
                };
        }

        /// <summary>
        /// Translates the title, sets format and width, attaches the header to this grid and
        /// appends it.
        /// </summary>
        private void _AddColonne(BColumnHeader Colonne, string Titre, ColumnCasing Format, int Largeur)
        {
            Colonne.Text = LoadPack.Translate(Titre);
            Colonne.FormatChamp = Format;
            Colonne.Width = Largeur;
            Colonne.ListView = this;
            Columns.Add(Colonne);
        }

        /// <summary>
        /// Strings lose any % sign and are parsed with the application's current culture, so "30 %"
        /// reads as 30. Other objects go through Convert.ToDecimal, and any exception there gives
        /// false; Valeur is 0 whenever false is returned.
        /// </summary>
        private static bool _LitValeur(object Donnee, out decimal Valeur)
        {
            Valeur = 0;
            if (Donnee == null)
                return false;
            if (Donnee is string)
                return decimal.TryParse(((string)Donnee).Replace("%", "").Trim(), System.Globalization.NumberStyles.Number, LoadPack.CurrentCulture, out Valeur);
            try
            {
                Valeur = Convert.ToDecimal(Donnee);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes every slot, hidden ones included, so revealing a slot later needs no refill.
        /// </summary>
        private void _RemplirPrix(MetierSolde.SoldePrix Prix, BListViewItem Ligne)
        {
            for (int i = 0; i < MetierSolde._MaxDemarque; i++)
            {
                Ligne.data[bP[i].Index].donnee = _GetP(Prix, i + 1);
                Ligne.data[bPvs[i].Index].donnee = _GetPvs(Prix, i + 1);
            }
        }

        /// <summary>
        /// N counts from 1; any value other than 1 to 5 reads P6.
        /// </summary>
        private static decimal _GetP(MetierSolde.SoldePrix Prix, int N)
        {
            switch (N)
            {
                case 1: return Prix.P1;
                case 2: return Prix.P2;
                case 3: return Prix.P3;
                case 4: return Prix.P4;
                case 5: return Prix.P5;
                default: return Prix.P6;
            }
        }

        /// <summary>
        /// Same mapping as _GetP for the sold prices: any N other than 1 to 5 reads Pvs6.
        /// </summary>
        private static decimal _GetPvs(MetierSolde.SoldePrix Prix, int N)
        {
            switch (N)
            {
                case 1: return Prix.Pvs1;
                case 2: return Prix.Pvs2;
                case 3: return Prix.Pvs3;
                case 4: return Prix.Pvs4;
                case 5: return Prix.Pvs5;
                default: return Prix.Pvs6;
            }
        }

        /// <summary>
        /// Same mapping as _GetP: any N other than 1 to 5 writes P6.
        /// </summary>
        private static void _SetP(MetierSolde.SoldePrix Prix, int N, decimal Valeur)
        {
            switch (N)
            {
                case 1: Prix.P1 = Valeur; break;
                case 2: Prix.P2 = Valeur; break;
                case 3: Prix.P3 = Valeur; break;
                case 4: Prix.P4 = Valeur; break;
                case 5: Prix.P5 = Valeur; break;
                default: Prix.P6 = Valeur; break;
            }
        }

        /// <summary>
        /// Same mapping for the sold prices: any N other than 1 to 5 writes Pvs6.
        /// </summary>
        private static void _SetPvs(MetierSolde.SoldePrix Prix, int N, decimal Valeur)
        {
            switch (N)
            {
                case 1: Prix.Pvs1 = Valeur; break;
                case 2: Prix.Pvs2 = Valeur; break;
                case 3: Prix.Pvs3 = Valeur; break;
                case 4: Prix.Pvs4 = Valeur; break;
                case 5: Prix.Pvs5 = Valeur; break;
                default: Prix.Pvs6 = Valeur; break;
            }
        }

        /// <summary>
        /// Ne montre que les démarques du plan (1 à NDemarque).
        /// </summary>
        public void Metier_EvChangedNDemarque(int NDemarque)
        {
            // A count above _MaxDemarque shows all slots; zero or less hides them all.
            _NDemarque = NDemarque;
            _AppliqueDemarque();
            Invalidate();
        }

        /// <summary>
        /// Choisit les colonnes saisissables : les pourcentages, les prix soldés ou les deux.
        /// </summary>
        public void SelectSaisie(bool Pourcentage, bool Valeur)
        {
            // Both flags may be true; both false makes every markdown column read-only.
            _SaisieP100 = Pourcentage;
            _SaisieValeur = Valeur;
            _AppliqueDemarque();
            Invalidate();
        }

        /// <summary>
        /// With _NDemarque 3 and only percentage entry, slots 1 to 3 show with % editable and PVS
        /// read-only, and slots 4 and up are hidden and not editable.
        /// </summary>
        private void _AppliqueDemarque()
        {
            for (int i = 0; i < MetierSolde._MaxDemarque; i++)
            {
                bool active = i < _NDemarque;
                bP[i].NonVisible = !active;
                bPvs[i].NonVisible = !active;
                bP[i].ColonneEdit = active && _SaisieP100;
                bPvs[i].ColonneEdit = active && _SaisieValeur;
            }
        }

        public void MagasinHide()
        {
            bMagasin.NonVisible = true;
        }

        public void MagasinUnHide()
        {
            bMagasin.NonVisible = false;
        }

        /// <summary>
        /// Hides all four level columns; no event is raised.
        /// </summary>
        public void NiveauHide()
        {
            foreach (BColumnHeader c in bNiveaux)
                c.NonVisible = true;
        }

        public void NiveauUnHide()
        {
            foreach (BColumnHeader c in bNiveaux)
                c.NonVisible = false;
        }
    }
}
