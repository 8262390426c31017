using RepGestionBase;

namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Description résumée de TTheme
	/// </summary>
	public partial class TTheme : TClassWrite
	{

        /// <summary>
        /// Key of the theme row; empty until the record is read or created.
        /// </summary>
        internal string _I_No_Theme = "";
        internal string _C_Libelle = "";

        /// <summary>
        /// Libellé du thème
        /// </summary>
        public new string Libelle
        {
            // Changes mark the theme for writing only when the text really differs.
            get { return _C_Libelle; }
            set { if (_C_Libelle != value) { _C_Libelle = value; _Modifier = true; } }
        }

	}
}
