/*
 * Builds the MAJCHGPRIXBAR command for a price-change barcode file with no query. For example,
 * No_Ent "42" and Force false give "MAJCHGPRIXBAR 42 OFF ", trailing space included.
 */
using DesignProgress;

namespace SaisieCodeBarres.MajBar
{
    public class MAJChangPrix : MiseAJourBar
    {
        protected override string TypeFichier
        {
            get { return LoadResources.LoadPack.Translate("de changement de prix"); }
        }

        protected override string ReturnCommande(Traitment Source, string No_Ent, bool Force)
        {
            string Return = "MAJCHGPRIXBAR " + No_Ent.ToString() + " ";
            if (Force)
                Return += "ON ";
            else
                Return += "OFF ";

            return Return;
        }
    }
}
