/*
 * Represents one row of the regech table as a business object with a single text field, libelle.
 * NewClass creates the root row and stores it in _RegEch, which the getter and setter both use.
 * LoadFromRegEch builds an instance and loads it filtered by number, and ListCheckData reports
 * code 1 when libelle is empty.
 */
using System;
using System.Collections.Generic;

using RepGestionBase;
using RepGestionSQL;

using IOLicence;

using DalvaFen;

using RepMetier;

namespace norteRo.Metier.BaseSetup
{
    public class MetierRegEch : CMetier
    {
        /// <summary>
        /// Null until NewClass runs, so GetRegEchLibelle and SetRegEchLibelle throw if called
        /// earlier.
        /// </summary>
        private TClassTable _RegEch = null;

        public MetierRegEch()
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Normal;
        }

        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _RegEch = new TClassTable(Parent, new Ref_RegEch(), ContexteCMetier);
            return new TClassTable[] { _RegEch };
        }

        #region /// propriétés de la classe         
        public String GetRegEchLibelle()
        {
            return (String)_RegEch["libelle"];
        }
        public void SetRegEchLibelle(String Nom)
        {
            // The label is stored trimmed and lowercased, so " Nord " becomes "nord"; a null
            // argument throws at Trim.
            _RegEch["libelle"] = Nom.Trim().ToLower();
        }
        #endregion

        #region /// LOAD
        public static MetierRegEch LoadFromRegEch(ContexteMetier Contexte, String No_RegEch)
        {
            MetierRegEch MetierRegEch = new MetierRegEch();
            // An unparsable number becomes 0 through ToNumero, so the filter reads
            // "regech.no_regech = 0".
            MetierRegEch.Load(Contexte, new ChampWhere("regech", String.Format("regech.no_regech = {0}", ToNumero(No_RegEch))));
            return MetierRegEch;
        }
        private static long ToNumero(String Numero)
        {
            long Res;
            // When parsing fails, Res is left at 0: "7" gives 7, "x" gives 0.
            long.TryParse(Numero, out Res);
            return Res;
        }
        #endregion

        #region /// En sortie
        public override List<int> ListCheckData()
        {
            List<int> Errors = new List<int>();

            // Only the empty string is flagged; a null libelle is not equal to "" and passes.
            if (GetRegEchLibelle() == "")
                Errors.Add(1);

            return Errors;
        }
        #endregion

        #region /// Les classes du métier
        /// table 'regech'
        private class Ref_RegEch : TRefTable
        {
            public Ref_RegEch()
                : base("regech")
            {
                EvConstruction += (sender, e) =>
                {
                    // The "flag" column is forced to TypeRW.Aucun on each loaded row.
                    e.Parent.Comportement.Force(DalvaFen.TypeRW.Aucun, "flag");
                };
            }
        }
        #endregion
    }
}
