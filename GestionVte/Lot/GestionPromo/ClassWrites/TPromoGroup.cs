/*
 * Holds one promotion group record: percentage, label, lot plan number, VteRFS and Solde flags,
 * fixed-price settings, and the collection of its units. Each setter marks the record modified
 * only when the new value differs, so assigning the same value again changes nothing to save.
 * CreatePromoGroup reads one group by its number through a given reader. Delete returns a
 * quarantine instruction on the promogroup table for a number.
 */
using System;
using GestionBase.ClassWrite;
using RepGestionBase.Replication;
using RepGestionSQL;
using DalvaFen;

namespace GestionVte.Lot.GestionPromo.ClassWrites
{
    public class TPromoGroup : TClassWrite
    {
        internal string _C_No_LotPlan = null;
        internal decimal _C_Pourcentage = 0;
        internal string _C_Libelle = null;
        internal string _I_No_PromoGroup = "";
        internal bool _C_VteRFS = true;
        internal bool _C_Solde = false;
        internal bool _C_IsFixe = false;
        internal decimal _C_PvFixe = 0;
        /// <summary>
        /// Created with the record and exposed only through a getter, so callers fill this
        /// collection rather than replace it.
        /// </summary>
        TPromoUnites _PromoUnites = new TPromoUnites();

        public TPromoUnites PromoUnites { get { return _PromoUnites; } }

        public bool IsFixe
        {
            get { return _C_IsFixe; }

            set
            {
                if (_C_IsFixe != value)
                {
                    _C_IsFixe = value;
                    _Modifier = true;
                }
            }
        }

        public decimal PvFixe
        {
            get { return _C_PvFixe; }

            set
            {
                if (_C_PvFixe != value)
                {
                    _C_PvFixe = value;
                    _Modifier = true;
                }
            }
        }

        public string Libelle
        {
            get { return _C_Libelle; }

            set
            {
                if (_C_Libelle != value)
                {
                    _C_Libelle = value;
                    _Modifier = true;
                }
            }
        }

        public string No_LotPlan
        {
            get { return _C_No_LotPlan; }

            set
            {
                if (_C_No_LotPlan != value)
                {
                    _C_No_LotPlan = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Pourcentage
        {
            get { return _C_Pourcentage; }

            set
            {
                if (_C_Pourcentage != value)
                {
                    _C_Pourcentage = value;
                    _Modifier = true;
                }
            }
        }

        public bool VteRFS
        {
            get { return _C_VteRFS; }

            set
            {
                if (_C_VteRFS != value)
                {
                    _C_VteRFS = value;
                    _Modifier = true;
                }
            }
        }

        public bool Solde
        {
            get { return _C_Solde; }

            set
            {
                if (_C_Solde != value)
                {
                    _C_Solde = value;
                    _Modifier = true;
                }
            }
        }

        public static TPromoGroup CreatePromoGroup(string No_PromoGroup, SQLDirectReader Source)
        {
            TPromoGroup tpg = new TPromoGroup();
            tpg.Traitment = Source;
            // Doubles single quotes so the number stays inside one SQL string literal; a null
            // number becomes the empty string.
            tpg.Read(string.Format("promogroup.no_promogroup = '{0}'", (No_PromoGroup ?? "").Replace("'", "''")));
            return tpg;
        }

        /// <summary>
        /// Any quarantine value other than "0" maps to TypeQuarantaine.DeQuarantaine. Only "0" maps to Oui.
        /// </summary>
        public static InstructionDelete Delete(string numero, string Quarantaine)
        {
            // Starts as Quarantaine; only the exact string "0" keeps it, while null or any other
            // text, such as "1", gives DeQuarantaine.
            TypeQuarantaine quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("promogroup", numero, quarantaine);
        }
    }
}
