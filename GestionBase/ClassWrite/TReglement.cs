using System;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Description résumée de TReglement.cs
    /// </summary>
    public partial class TReglement : TClassWrite
    {
        #region Variables privées ...
        internal string _I_No_Reglement = "";
        /// <summary>
        /// Bit field behind ComportementReglement; 0 means no behaviour bit is set.
        /// </summary>
        internal int _C_flag = 0;
        #endregion

        #region Variables privées en lecture uniquement
        /// <summary>
        /// Filled only through reading; Parites.Date_Ref must be set before Read to get rates for
        /// the right date.
        /// </summary>
        internal LMonnaies _Monnaies = new LMonnaies();
        #endregion


        /// <summary>
        /// Constructeur
        /// </summary>
        public TReglement() : base() { }

        /// <summary>
        /// Permet de charger un réglement à partir de son identifiant d'instance
        /// </summary>
        /// <param name="No_Reglement">Identifiant d'instance (no_interne)</param>
        /// <param name="DateParite">Date de reférence pour la parité</param>
        /// <param name="Source">Source</param>
        /// <returns></returns>
        public static TReglement CreateOnReglement(string No_Reglement, DateTime DateParite, SQLDirectReader Source)
        {
            // The reading source and parity date must be set before Read, which uses both.
            TReglement Reg = new TReglement();
            Reg.Traitment = Source;
            Reg.Monnaies.Parites.Date_Ref = DateParite;
            // Quotes are doubled so an id like O'1 becomes 'O''1' in the SQL filter; null is read
            // as an empty id.
            Reg.Read("reglement.no_reglement = '" + (No_Reglement ?? "").Replace("'", "''") + "'");
            return Reg;
        }

        /// <summary>
        /// Permet de charger un réglement à partir  de son type de règlement
        /// </summary>
        /// <param name="Type_Reg">Type de réglement</param>
        /// <param name="DateParite">Date de reférence pour la parité</param>
        /// <param name="Source">Source</param>
        /// <returns></returns>
        public static TReglement CreateOnTypeReg(string Type_Reg, DateTime DateParite, SQLDirectReader Source)
        {
            TReglement Reg = new TReglement();
            Reg.Traitment = Source;
            Reg.Monnaies.Parites.Date_Ref = DateParite;
            // Same quoting as CreateOnReglement; if several rows share the type, which one is
            // loaded depends on Read.
            Reg.Read("reglement.type_reg = '" + (Type_Reg ?? "").Replace("'", "''") + "'");
            return Reg;
        }

        /// <summary>
        /// Permet de charger un réglement à partir  de son type de règlement
        /// </summary>
        /// <param name="CR">Type de réglement</param>
        /// <param name="DateParite">Date de reférence pour la parité</param>
        /// <param name="Source">Source</param>
        /// <returns></returns>
        public static TReglement CreateOnCR(ComportementReglement CR, DateTime DateParite, SQLDirectReader Source)
        {
            TReglement Reg = new TReglement();
            Reg.Traitment = Source;
            Reg.Monnaies.Parites.Date_Ref = DateParite;
            // Matches on the mode bits only; for example a flag of IsMode-bits plus other bits
            // still matches if its masked part equals CR.
            Reg.Read(string.Format("reglement.flag & {0} = '{1}'", (int)ComportementReglement.Type_Reglement, (int)CR));
            return Reg;
        }

        /// <summary>
        /// Permet de charger un réglement à partir  de son type de règlement
        /// </summary>
        /// <param name="CR">Type de réglement</param>
        /// <param name="Autre">Autre type de réglement</param>
        /// <param name="DateParite">Date de reférence pour la parité</param>
        /// <param name="Source">Source</param>
        /// <returns></returns>
        public static TReglement CreateOnCR(ComportementReglement CR, ComportementReglement Autre, DateTime DateParite, SQLDirectReader Source)
        {
            TReglement Reg = new TReglement();
            Reg.Traitment = Source;
            Reg.Monnaies.Parites.Date_Ref = DateParite;
            // Second test requires every bit of Autre to be set on top of the mode match; Autre =
            // 0 makes that test always true.
            Reg.Read(string.Format("reglement.flag & {0} = '{1}' AND reglement.flag & {2} = '{2}'", (int)ComportementReglement.Type_Reglement, (int)CR, (int)Autre));
            return Reg;
        }
    }
}
