using System;
using System.Collections.Generic;
using Listes;
using AvTextBox;
using TemplateObjet.ParamsControl.TypeParametre;

namespace GestionVte.Lot
{
    /// <summary>
    /// Grille de saisie des lots d'un plan (SaisiePlanLot) : une ligne par magasin et taille
    /// (DonneeSaisieQte), les colonnes que le concepteur lui donne dans cet ordre : magasin,
    /// taille, prix d'achat et prix de vente du lot, pourcentage de remise, nouveau prix de vente,
    /// quantité maximum et quantité de lots. Ce qui est saisi va dans DicSaisieLot, sous la clé
    /// « magasin-quantité du lot-taille » que TLotPlan.GenerationInstruction lit.
    /// En vente quantitative (Quantitatif) un lot est QteLot fois l'article de la ligne ; sinon
    /// il est fait des articles de la ligne, chacun en sa quantité.
    /// </summary>
    public class BrowseSaisieQte : BrowseMem<DonneeSaisieQte>
    {
        private const int _Magasin = 0, _Taille = 1, _Pa = 2, _Pv = 3, _P100 = 4, _NewPv = 5, _QteMax = 6, _Qte = 7;

        private Dictionary<string, DonneeSaisieLot> _DicSaisieLot = new Dictionary<string, DonneeSaisieLot>();

        /// <summary>
        /// Report d'une saisie de prix sur la même taille des autres magasins (_AutoMag), sur les
        /// autres tailles du magasin (_AutoTaille), et quantité de lots mise au maximum (_AutoQteMax).
        /// </summary>
        public bool _AutoMag = false;
        public bool _AutoTaille = false;
        public bool _AutoQteMax = false;

        /// <summary>Nombre d'articles d'un lot quantitatif.</summary>
        public int QteLot { get; set; }

        public bool Quantitatif { get; set; }

        /// <summary>Vrai dès qu'une case est saisie.</summary>
        public bool Modification { get; set; }

        /// <summary>Arrondi des prix calculés d'après un pourcentage.</summary>
        public Arrondi Arrondi { get; set; } = Arrondi.Empty();

        public Dictionary<string, DonneeSaisieLot> DicSaisieLot
        {
            get { return _DicSaisieLot; }
            set { _DicSaisieLot = value ?? new Dictionary<string, DonneeSaisieLot>(); }
        }

        public BrowseSaisieQte()
        {
            Liste = new List<DonneeSaisieQte>();
            // Contrôles de saisie après la zone de texte de la liste (0) : prix (1), pourcentage (2), quantité (3)
            ControlSaisies.Add(new AvRControlNumerique(Parametre.CurrentUser.Params.Comportement.TailleDecimal));
            ControlSaisies.Add(new AvRControlNumerique(2));
            ControlSaisies.Add(new AvRControlNumerique(0));

            AppelLigneParLigne += (Liste, Donnee, Ligne) => _Remplir(Donnee, Ligne);

            ValideChampSaisie += (sender, e) =>
                {
                    if (e.Ligne < 0 || e.Ligne >= Items.Count)
                        return;
                    DonneeSaisieQte Donnee = GetChampDeReference(e.Ligne);
                    decimal Valeur = Convert.ToDecimal(e.ControlSaisie.Donnee);
                    if (Donnee == null || Valeur < 0 || (e.Colonne == _P100 && Valeur > 100))
                    {
                        e.Valide = false;
                        return;
                    }
                    foreach (DonneeSaisieQte Autre in _Concernees(Donnee, e.Colonne != _Qte))
                    {
                        DonneeSaisieLot Saisie = _Saisie(Autre, true);
                        if (e.Colonne == _P100)
                            Saisie.NewPv = Arrondi.Round(CalculQtePv(Autre, QteLot, Quantitatif) * (1 - Valeur / 100m), Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                        else if (e.Colonne == _NewPv)
                            Saisie.NewPv = Valeur;
                        if (e.Colonne == _Qte)
                            Saisie.NewQte = Convert.ToInt32(Valeur);
                        else if (_AutoQteMax)
                            Saisie.NewQte = _QteMaximum(Autre, Saisie);
                    }
                    Modification = true;
                    foreach (BListViewItem Ligne in Items)
                        _Remplir(GetChampDeReference(Ligne), Ligne);
                    e.ControlSaisie.Donnee = Items[e.Ligne].data[Columns[e.Colonne].Index].donnee;
                    Invalidate();
                };
        }

        /// <summary>La ligne saisie et, pour un prix, celles où les options la reportent.</summary>
        private IEnumerable<DonneeSaisieQte> _Concernees(DonneeSaisieQte Donnee, bool Prix)
        {
            foreach (DonneeSaisieQte Autre in Liste)
            {
                bool MemeMagasin = Autre.No_Magasin == Donnee.No_Magasin, MemeTaille = Autre.No_LibTaille == Donnee.No_LibTaille;
                if (Autre == Donnee || (Prix && ((_AutoMag && MemeTaille) || (_AutoTaille && MemeMagasin) || (_AutoMag && _AutoTaille))))
                    yield return Autre;
            }
        }

        private string _Cle(DonneeSaisieQte Donnee)
        {
            return string.Format("{0}-{1}-{2}", Donnee.No_Magasin, QteLot, Donnee.No_LibTaille);
        }

        /// <summary>La saisie du lot de la ligne ; Creer en fait une nouvelle quand il n'y en a pas.</summary>
        private DonneeSaisieLot _Saisie(DonneeSaisieQte Donnee, bool Creer)
        {
            DonneeSaisieLot Saisie;
            if (!_DicSaisieLot.TryGetValue(_Cle(Donnee), out Saisie) && Creer)
            {
                Saisie = new DonneeSaisieLot();
                Saisie.No_Magasin = Donnee.No_Magasin;
                Saisie.No_LibTaille = Donnee.No_LibTaille;
                Saisie.QteLot = QteLot;
                Saisie.Pa_HC = CalculQtePa_HC(Donnee, QteLot, Quantitatif);
                Saisie.Pamp = CalculQtePamp(Donnee, QteLot, Quantitatif);
                _DicSaisieLot.Add(_Cle(Donnee), Saisie);
            }
            return Saisie;
        }

        /// <summary>Lots déjà en stock plus ceux que le stock des articles permet de faire.</summary>
        private int _QteMaximum(DonneeSaisieQte Donnee, DonneeSaisieLot Saisie)
        {
            int Max = int.MaxValue;
            foreach (DonneeArticle Article in Donnee.DonneeArticle)
            {
                int Unites = Article.Qte * (Quantitatif ? QteLot : 1);
                if (Unites > 0)
                    Max = Math.Min(Max, Math.Max(0, Article.Stock) / Unites);
            }
            return (Saisie == null ? 0 : Saisie.Qte) + (Max == int.MaxValue ? 0 : Max);
        }

        private void _Remplir(DonneeSaisieQte Donnee, BListViewItem Ligne)
        {
            DonneeSaisieLot Saisie = _Saisie(Donnee, false);
            decimal Pv = CalculQtePv(Donnee, QteLot, Quantitatif);
            Ligne.data[Columns[_Magasin].Index].donnee = new object[] { Donnee.Code_Magasin, Donnee.NomMagasin, Donnee.Ville, Donnee.Societe };
            Ligne.data[Columns[_Taille].Index].donnee = new object[] { Donnee.Postaille, Donnee.Taille };
            Ligne.data[Columns[_Pa].Index].donnee = CalculQtePa_HC(Donnee, QteLot, Quantitatif);
            Ligne.data[Columns[_Pv].Index].donnee = Pv;
            Ligne.data[Columns[_QteMax].Index].donnee = _QteMaximum(Donnee, Saisie);
            Ligne.data[Columns[_NewPv].Index].donnee = Saisie == null ? 0m : Saisie.NewPv;
            Ligne.data[Columns[_P100].Index].donnee = Saisie == null || Saisie.NewPv == 0 || Pv == 0 ? 0m : Math.Round((1 - Saisie.NewPv / Pv) * 100m, 2);
            Ligne.data[Columns[_Qte].Index].donnee = Saisie == null ? 0 : Saisie.NewQte;
        }

        private static decimal _Somme(DonneeSaisieQte Donnee, int QteLot, bool Quantitatif, Func<DonneeArticle, decimal> Prix)
        {
            decimal Total = 0;
            foreach (DonneeArticle Article in Donnee.DonneeArticle)
                Total += Prix(Article) * Article.Qte;
            return Quantitatif ? Total * QteLot : Total;
        }

        /// <summary>Prix de vente des articles d'un lot vendus séparément.</summary>
        public static decimal CalculQtePv(DonneeSaisieQte Donnee, int QteLot, bool Quantitatif)
        {
            return _Somme(Donnee, QteLot, Quantitatif, a => a.Pv);
        }

        /// <summary>Prix d'achat hors charges d'un lot : celui de ses articles.</summary>
        public static decimal CalculQtePa_HC(DonneeSaisieQte Donnee, int QteLot, bool Quantitatif)
        {
            return _Somme(Donnee, QteLot, Quantitatif, a => a.Pa_HC);
        }

        /// <summary>Prix d'achat moyen pondéré d'un lot : celui de ses articles.</summary>
        public static decimal CalculQtePamp(DonneeSaisieQte Donnee, int QteLot, bool Quantitatif)
        {
            return _Somme(Donnee, QteLot, Quantitatif, a => a.Pamp);
        }
    }
}
