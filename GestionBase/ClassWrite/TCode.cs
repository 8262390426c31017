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
            // Barcodes are built from the pattern with the 29 prefix; a card code is written as
            // UPCA, a customer type (ConditionCode.RetourWhereClient); the next one follows the
            // UPCA, EAN13 and CODE128 codes.
            _AutoCalCul = new AutoCalCul[] { new AutoCodeBarres("29<id>______<key>", TTypeDeCode.UPCA, TTypeDeCode.EAN13, TTypeDeCode.CODE128) };
            _C_Type = (int)TTypeDeCode.UPCA;
        }
    }
}
