/*
 * Holds the trigger settings shared by the card option types: which trigger fires, whether it
 * repeats, how many tiers there are, and whether gifts or vouchers follow.
 */
using System;

namespace GestionBase.Carte
{
    [Serializable]
    public class TDeclancheur : TOptionCarte
    {
        // Classe des options de déclenchement de la carte fidélité.
        private Declancheur _Declancheur = Declancheur.Aucun;
        private bool _Repeat = false;
        /// <summary>
        /// Starts at one tier. ReturnPalier in TFidelite and TPoint reads Paliers from index
        /// NbPalier - 1 downwards, so Paliers must hold at least this many entries.
        /// </summary>
        private int _NbPalier = 1;
        private bool _Cadeaux = false;
        private bool _Cheque = false;

        public Declancheur Declancheur { get { return _Declancheur; } set { _Declancheur = value; } }
        public bool Repeat { get { return _Repeat; } set { _Repeat = value; } }
        public int NbPalier { get { return _NbPalier; } set { _NbPalier = value; } }
        public bool Cadeau { get { return _Cadeaux; } set { _Cadeaux = value; } }
        public bool Cheque { get { return _Cheque; } set { _Cheque = value; } }
    }
}
