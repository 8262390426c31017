namespace SaisieCodeBarres.Communication
{
    /// <summary>
    /// Enumeration des types de portables supportés
    /// </summary>
    public enum TypePortableInv
    {
        /// <summary>
        /// Aucun
        /// </summary>
        [System.ComponentModel.Description("Aucun portable")]
        Aucun = 0,
        /// <summary>
        /// Opl 97xx
        /// </summary>
        [System.ComponentModel.Description("Opl 97xx")]
        OPL_97xx = 1,
        /// <summary>
        /// Phl 1700
        /// </summary>
        [System.ComponentModel.Description("PHL 1700")]
        PHL1700 = 2,
        /// <summary>
        /// Phl 2700
        /// </summary>
        [System.ComponentModel.Description("PHL 2700")]
        PHL2700 = 3,
        /// <summary>
        /// Phl 1700 IRDA
        /// </summary>
        [System.ComponentModel.Description("PHL 1700 IRDA")]
        PHL1700IRDA = 4,
        /// <summary>
        /// CPT 711
        /// </summary>
        [System.ComponentModel.Description("CPT711")]
        CPT711 = 5,
        /// <summary>
        /// CPT 720
        /// </summary>
        [System.ComponentModel.Description("CPT720")]
        CPT720 = 6,
        /// <summary>
        /// OPH 10xx
        /// </summary>
        [System.ComponentModel.Description("OPH 10xx")]
        OPH_10xx = 7,
    }
}
