/*
 * Builds the MAJINVBAR command for an inventory barcode file straight from its arguments. For
 * example, "MAJINVBAR 42 ON " when Force is true, trailing space included.
 */
using DesignProgress;

namespace SaisieCodeBarres.MajBar
{
    public class MAJInventaire : MiseAJourBar
    {
        protected override string TypeFichier
        {
            get { return LoadResources.LoadPack.Translate("d'inventaire"); }
        }

        protected override string ReturnCommande(Traitment Source, string No_Ent, bool Force)
        {
            string Return = "MAJINVBAR " + No_Ent.ToString() + " ";
            if (Force)
                Return += "ON ";
            else
                Return += "OFF ";

            return Return;
        }
    }
}
