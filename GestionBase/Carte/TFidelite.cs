using System;
using System.Collections.Generic;

namespace GestionBase.Carte
{
    [Serializable]
    public class TFidelite : TDeclancheur
    {
        private Avantage _Avantage = Avantage.Aucun;
        /// <summary>
        /// The tier lists are read-only references, so callers fill them in place.
        /// </summary>
        private List<decimal> _Paliers = new List<decimal>();  // Liste des paliers si déclenchement par tiroir.
        private List<decimal> _PointCadeaux = new List<decimal>();  // Liste des points de chaque palier.
        private List<decimal> _ListPourcentage = new List<decimal>();  // Liste des remises par palier.
        private List<decimal> _ListMontant = new List<decimal>();  // Liste des remises par palier.
        private string _MessageTicket = "";
        private bool _CompteurStrict = false;
        private bool _Reset = false;

        public Avantage Avantage { get { return _Avantage; } set { _Avantage = value; } }
        /// <summary>
        /// Liste des paliers si declenchement par tiroir en caisse seulement.
        /// </summary>
        public List<decimal> Paliers { get { return _Paliers; } }
        public List<decimal> PointCadeaux { get { return _PointCadeaux; } }
        /// <summary>
        /// Le pourcentage de remise par palier.
        /// </summary>
        public List<decimal> ListPourcentage { get { return _ListPourcentage; } }
        /// <summary>
        /// Le montant de remise par palier.
        /// </summary>
        public List<decimal> ListMontant { get { return _ListMontant; } }
        public string MessageTicket { get { return _MessageTicket; } set { _MessageTicket = value; } }
        public bool CompteurStrict { get { return _CompteurStrict; } set { _CompteurStrict = value; } }
        public bool Reset { get { return _Reset; } set { _Reset = value; } }

        /// <summary>
        /// Marks this option set as a loyalty card type.
        /// </summary>
        public TFidelite()
            : base()
        {
            ActionCarte = TypeCarte.CarteFidelite;
        }
        /// <summary>
        /// Returns the highest tier index whose threshold is at or below Ref, or -1 when Ref is
        /// under every threshold. With Paliers 100, 200, 500 and NbPalier 3, Ref 250 gives 1.
        /// </summary>
        public int ReturnPalier(decimal Ref)
        {
            // Only the first NbPalier entries are searched, so Paliers must hold at least NbPalier
            // values or indexing throws.
            for (int x = NbPalier - 1; x >= 0; x--)
                if (Paliers[x] <= Ref)
                    return x;
            return -1;
        }
    }
}
