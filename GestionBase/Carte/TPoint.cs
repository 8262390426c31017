/*
 * Describes a points card: tier thresholds with per-tier amount or percentage discounts, reset
 * flags and a default point count. The constructor tags the option as a points card, and
 * ReturnPalier finds the highest tier reached.
 */
using System;
using System.Collections.Generic;

namespace GestionBase.Carte
{
    [Serializable]
    public class TPoint : TDeclancheur
    {
        private bool _Montant = false;
        private bool _Pourcentage = false;
        /// <summary>
        /// Each inner list stands for one tier. ReturnPalier reads only its first element, as the
        /// threshold.
        /// </summary>
        private List<List<decimal>> _Paliers = new List<List<decimal>>();  // Liste des paliers si déclenchement par tiroir . uniquement
        private List<List<decimal>> _ListMontant = new List<List<decimal>>();  // Liste des remises par palier.
        private List<List<decimal>> _ListPourcentage = new List<List<decimal>>();  // Liste des remises par palier.
        private bool _Reset = false;
        private bool _ResetPoint = false;
        private int _PointDefaut;

        public bool ResetPoint { get { return _ResetPoint; } set { _ResetPoint = value; } }
        public bool Reset { get { return _Reset; } set { _Reset = value; } }
        public bool Montant { get { return _Montant; } set { _Montant = value; } }
        public bool Pourcentage { get { return _Pourcentage; } set { _Pourcentage = value; } }
        public List<List<decimal>> Paliers { get { return _Paliers; } }
        public List<List<decimal>> ListMontant { get { return _ListMontant; } }
        public List<List<decimal>> ListPourcentage { get { return _ListPourcentage; } }
        public int PointDefaut { get { return _PointDefaut; } set { _PointDefaut = value; } }

        public TPoint()
            : base()
        {
            ActionCarte = TypeCarte.CartePoint;
        }
        /// <summary>
        /// Scans from the top tier down and returns the first index whose threshold is at or below
        /// Ref, so thresholds should rise with the index. With thresholds 0, 100 and 250 and Ref
        /// 180, it returns 1. It returns -1 when Ref is below every threshold. An empty inner list
        /// makes the indexing throw.
        /// </summary>
        public int ReturnPalier(decimal Ref)
        {
            for (int x = NbPalier - 1; x >= 0; x--)
                if (Paliers[x][0] <= Ref)                
                    return x;
            return -1;
        }
    }
}
