/*
 * Accumulates, for each beneficiary number, a running total gain and the list of every detail gain
 * recorded for it. AddGain creates both dictionary entries together the first time it sees a key,
 * so the two dictionaries always hold the same keys, and lookups test only one of them. The total
 * either sums the details or is overwritten by the latest one, and SetFinalGain can replace it
 * later. The sum getters recompute from the detail lists and never read the totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace piu_Gueltes
{
    public class GuelteResults
    {
        /// <summary>
        /// Gain accumulates DetailGain.Recompense, while GainPercent accumulates DetailGain.Gain.
        /// </summary>
        public class TotalGain
        {
            public decimal   Gain;
            public decimal  GainPercent;

            public void Add(DetailGain gain)
            {
                Gain += gain.Recompense;
                GainPercent += gain.Gain;
            }

            /// <summary>
            /// Overwrites rather than adds, so the total reflects only the detail passed last.
            /// </summary>
            public void Set(DetailGain gain)
            {
                Gain = gain.Recompense;
                GainPercent = gain.Gain;
            }
        }

        public class DetailGain
        {
            public decimal Gain;
            public decimal Base;
            public decimal Recompense;
            public decimal BaseRecompenseCA;
            public decimal BaseRecompenseMarge;
            public decimal PalierAtteint;

            //champ optionnel
            public object no_ligvte = "";
            /// <summary>
            /// Set to the creation time unless the caller assigns another value.
            /// </summary>
            public DateTime Date = DateTime.Now;
        }

        //dictionnaire noBeneficiaire - gain total
        Dictionary<string, TotalGain> _noBeneficiaire_gain = new Dictionary<string, TotalGain>();

        public bool Detailed { get { return _Detailed; } }

        //dictionnaire noBeneficiaire - détails des gains
        Dictionary<string, List<DetailGain>> _noBeneficiaire_detailsGains = new Dictionary<string, List<DetailGain>>();

        bool _Detailed = false;
        public GuelteResults(bool detailed)
        {
            _Detailed = detailed;
        }
        
        /// <summary>
        /// With iteratif true the totals sum: Recompense 10 then 5 gives Gain 15. With false, Gain
        /// ends at 5. In both cases the detail is appended, so the sum getters still count both
        /// entries.
        /// </summary>
        public void AddGain(string noBeneficiaire, DetailGain gain, bool iteratif)
        {

            if (!_noBeneficiaire_gain.ContainsKey(noBeneficiaire))
            {
                _noBeneficiaire_gain.Add(noBeneficiaire, new TotalGain());
                _noBeneficiaire_detailsGains.Add(noBeneficiaire, new List<DetailGain>());
            }

            if (iteratif)
                _noBeneficiaire_gain[noBeneficiaire].Add(gain);
            else
                _noBeneficiaire_gain[noBeneficiaire].Set(gain);

            _noBeneficiaire_detailsGains[noBeneficiaire].Add(gain);

        }
        
        /// <summary>
        /// Does nothing for an unknown beneficiary and leaves the detail list untouched, so
        /// GetBaseGains and the other sums are unaffected.
        /// </summary>
        public void SetFinalGain(string noBeneficiaire, DetailGain finalGain)
        {
            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire))
                _noBeneficiaire_gain[noBeneficiaire].Set(finalGain);
        }

        public decimal GetBaseGains(string noBeneficiaire)
        {
            decimal baseGain = 0;

            // Checking the totals dictionary is enough because AddGain always adds a key to both
            // dictionaries together.
            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire))
            {                                
                foreach(DetailGain gain in _noBeneficiaire_detailsGains[noBeneficiaire])
                    baseGain += gain.Base;                
            }
            return baseGain;
        }

        public decimal GetTotalGainsCA(string noBeneficiaire)
        {
            decimal baseGain = 0;

            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire))
            {
                foreach (DetailGain gain in _noBeneficiaire_detailsGains[noBeneficiaire])
                    baseGain += gain.BaseRecompenseCA;
            }
            return baseGain;
        }


        public decimal GetTotalGainsMarge(string noBeneficiaire)
        {
            decimal baseGain = 0;

            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire))
            {
                foreach (DetailGain gain in _noBeneficiaire_detailsGains[noBeneficiaire])
                    baseGain += gain.BaseRecompenseMarge;
            }
            return baseGain;
        }


        public string[] GetNoBeneficiaires()
        {
            List<string> results = new List<string>();
            // The order follows dictionary enumeration, which is not guaranteed to match insertion
            // order.
            foreach (string noBeneficiaire in _noBeneficiaire_gain.Keys)
                results.Add(noBeneficiaire);

            return results.ToArray();
        }

        public TotalGain GetGain(string noBeneficiaire)
        {
            // A known beneficiary gets the stored instance, so changes to it persist. An unknown
            // one gets a fresh zero total that is never stored.
            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire))
                return _noBeneficiaire_gain[noBeneficiaire];
            else
                return new TotalGain();
        }

        public IEnumerable<DetailGain> GetDetailGainsFor(string noBeneficiaire)
        {
            // Returns the stored list itself rather than a copy. An unknown beneficiary yields an
            // empty array.
            if (_noBeneficiaire_detailsGains.ContainsKey(noBeneficiaire))
                return _noBeneficiaire_detailsGains[noBeneficiaire];
            else
                return new DetailGain[0];
        }

    }
}
