using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase.Replication;
using DalvaFen;
using TemplateObjet.ParamsControl;
using RepGestionBase;
using TemplateObjet;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    public class TCodes : TClassWrites<TCode>
    {

    }

    public class TCode : ACode
    {
        public AutoCodeBarres AutoCodeBarres { get { return _AutoCalCul[0] as AutoCodeBarres; } }

        public TCode()
            : base()
        {
            // Barcodes are built from the pattern with the 29 prefix; EAN13 is the default type,
            // with UPCA and CODE128 also accepted.
            _AutoCalCul = new AutoCalCul[] { new AutoCodeBarres("29<id>______<key>", TTypeDeCode.EAN13, TTypeDeCode.UPCA, TTypeDeCode.CODE128) };
            _C_Type = (int)TTypeDeCode.EAN13;
        }
    }
}
