using System;

namespace TemplateObjet.API
{
    /// <summary>
    /// Sens d'application d'une parité (colonne parites.flag) : pour passer de la monnaie de
    /// référence à la monnaie, on multiplie ou on divise par la parité.
    /// </summary>
    public enum CalculParite
    {
        Divise = 0,
        Multiplie = 1
    }

    /// <summary>
    /// Parités de deux monnaies par rapport à la monnaie de référence, pour convertir un montant de la
    /// monnaie 1 vers la monnaie de référence ou vers la monnaie 2.
    /// </summary>
    public class Parite
    {
        private decimal _Parite1 = 1;
        private CalculParite _CalculParite1 = CalculParite.Multiplie;
        private decimal _Parite2 = 1;
        private CalculParite _CalculParite2 = CalculParite.Multiplie;

        /// <summary>
        /// Parités neutres : 1 par multiplication pour les deux monnaies.
        /// </summary>
        public Parite() { }

        public Parite(decimal Parite1, CalculParite CalculParite1, decimal Parite2, CalculParite CalculParite2)
        {
            _Parite1 = Parite1;
            _CalculParite1 = CalculParite1;
            _Parite2 = Parite2;
            _CalculParite2 = CalculParite2;
        }

        /// <summary>
        /// Les sens sont les valeurs de parites.flag.
        /// </summary>
        public Parite(decimal Parite1, int Flag1, decimal Parite2, int Flag2)
            : this(Parite1, (CalculParite)Flag1, Parite2, (CalculParite)Flag2)
        { }

        public CalculParite CalculParite1
        {
            get { return _CalculParite1; }
        }

        /// <summary>
        /// Montant de la monnaie 1 exprimé en monnaie de référence, arrondi à Decimales chiffres.
        /// Une parité nulle donne 0.
        /// </summary>
        public decimal Monnaie1ToMonnaieRef(decimal Montant, int Decimales)
        {
            return Math.Round(VersReference(Montant, _Parite1, _CalculParite1), Decimales);
        }

        /// <summary>
        /// Montant de la monnaie 1 exprimé en monnaie 2 (en passant par la monnaie de référence),
        /// arrondi à Decimales chiffres. Une parité nulle donne 0.
        /// </summary>
        public decimal Monnaie1ToMonnaie2(decimal Montant, int Decimales)
        {
            decimal reference = VersReference(Montant, _Parite1, _CalculParite1);
            return Math.Round(DepuisReference(reference, _Parite2, _CalculParite2), Decimales);
        }

        private static decimal DepuisReference(decimal Montant, decimal Parite, CalculParite Calcul)
        {
            if (Calcul == CalculParite.Multiplie) return Montant * Parite;
            return Parite == 0 ? 0 : Montant / Parite;
        }

        private static decimal VersReference(decimal Montant, decimal Parite, CalculParite Calcul)
        {
            if (Calcul == CalculParite.Multiplie) return Parite == 0 ? 0 : Montant / Parite;
            return Montant * Parite;
        }
    }
}
