using System.Windows.Forms;

namespace TelleLio.Lieur
{
    /// <summary>
    /// Décrit une fiche applicative pour lire d'une autre fiche applicative.
    /// </summary>
	public interface IFormLier
	{
        /// <summary>
        /// Sélectionne le modèle, ne doit pas être callback par une appli tierce !
        /// </summary>
        /// <param name="No_CritMod">No critarmod</param>
        void SelectModele(string No_CritMod);

        /// <summary>
        /// Lets a caller check that a linked form is still open before using it.
        /// </summary>
        bool IsDisposed
        {
            get;
        }
    }

    /// <summary>
    /// Décrit une fiche applicative linker pour un type de fiche lier.
    /// </summary>
    public interface IFormLierFiche:IFormLier
    {
        string NoCritModSelected
        {
            get;
        }

        string NoModeleSelected
        {
            get;
        }

        /// <summary>
        /// Starts model selection from the form's own side, unlike SelectModele, which is for
        /// internal use.
        /// </summary>
        void ActiveSelectModele();
    }
}
