using DalvaFen;
using RepGestionBase;

namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Description résumée de TReglement
	/// </summary>
	public partial class TReglement : TClassWrite
	{
        /// <summary>
        /// Foreign key to the currency; Monnaies holds the loaded currency list read with the
        /// payment method.
        /// </summary>
        internal string _C_No_Monnaies;
        internal string _C_Type_Reg;
        internal string _C_Libelle;
        internal string _C_LibelleCourt;

        /// <summary>
        /// Read-only; the factory methods set Parites.Date_Ref on it before reading, so exchange
        /// rates are looked up at that date.
        /// </summary>
        public LMonnaies Monnaies { get { return _Monnaies; } }

        /// <summary>
        /// Identifiant de monnaie
        /// </summary>
        public new string No_Monnaies
        {
            // Changing the id does not reload Monnaies; the loaded currency list can then differ
            // from the id.
            get { return _C_No_Monnaies; } set { if (_C_No_Monnaies != value) { _C_No_Monnaies = value; _Modifier = true; } }
        }
        /// <summary>
        /// Type du réglement
        /// </summary>
        public new string Type_Reg
        {
            get { return _C_Type_Reg; } set { if (_C_Type_Reg != value) { _C_Type_Reg = value; _Modifier = true; } }
        }
        /// <summary>
        /// Libellé long du moyen de réglement
        /// </summary>
        public new string Libelle
        {
            get { return _C_Libelle; } set { if (_C_Libelle != value) { _C_Libelle = value; _Modifier = true; } }
        }
        /// <summary>
        /// Libellé court du moyen de réglement
        /// </summary>
        public new string LibelleCourt
        {
            get { return _C_LibelleCourt; } set { if (_C_LibelleCourt != value) { _C_LibelleCourt = value; _Modifier = true; } }
        }
        /// <summary>
        /// Comportement du moyen de réglement
        /// </summary>
        public ComportementReglement ComportementReglement
        {
            // Stored as the raw int flag column; CreateOnCR masks it with TypesReglement.IsMode to
            // select a payment method.
            get { return (ComportementReglement)_C_flag; }
            // Writing a combined value replaces every bit of the flag, including bits outside the
            // mode mask.
            set { if (_C_flag != (int)value) { _C_flag = (int)value; _Modifier = true; } }
        }

	}
}
