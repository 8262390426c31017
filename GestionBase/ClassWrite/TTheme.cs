using RepGestionBase;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Description résumée de TTheme.cs
    /// </summary>
    public partial class TTheme : TClassWrite
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        public TTheme() : base() { }
    }
}
