/*
 * Builds the MAJTRABAR command for a transfer barcode file straight from the entry number and
 * Force flag. For example, "MAJTRABAR 7 OFF " when Force is false, with no database access.
 */
using DesignProgress;
using LoadResources;

namespace SaisieCodeBarres.MajBar
{
    public class MAJTransfert : MiseAJourBar
    {
        protected override string TypeFichier
        {
            get { return LoadPack.Translate("de transfert"); }
        }

        protected override string ReturnCommande(Traitment Source, string No_Ent, bool Force)
        {
            string strCommande = "MAJTRABAR " + No_Ent.ToString() + " ";
            if (Force)
                strCommande += "ON ";
            else
                strCommande += "OFF ";

            return strCommande;
        }
    }
}
