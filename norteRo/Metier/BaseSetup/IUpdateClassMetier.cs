/*
 * Contract for adding or removing an entry keyed by its No_Interne string.
 */
namespace norteRo.Metier.BaseSetup
{
    public interface IUpdateClassMetier
    {
        void Add(string No_Interne);

        void Remove(string No_Interne);
    }
}
