/*
 * Extends TLigMvt with a No_Magasin string, empty until set, and declares PLigMvts as its typed
 * collection.
 */
namespace GestionVte.Lot.ClassWrites
{
    public class PLigMvts : GestionBase.ClassWrite.TClassWrites<PLigMvt>
    {
    }

    public class PLigMvt : GestionBase.ClassWrite.TLigMvt
    {
        string _No_Magasin = "";

        public string No_Magasin
        {
            get { return _No_Magasin; }
            set { _No_Magasin = value; }
        }
    }
}
