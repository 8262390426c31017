/*
 * Code record whose single auto-calculator builds EAN-13 barcodes from the constructor's pattern.
 * AutoEan13 exposes that calculator, and the stored type defaults to EAN-13.
 */
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase.Replication;
using DalvaFen;
using TemplateObjet;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    public class CCode : ACode
    {
        public AutoCodeBarres AutoEan13 { get { return _AutoCalCul[0] as AutoCodeBarres; } }

        public CCode()
            : base()
        {
            _AutoCalCul = new AutoCalCul[] { new AutoCodeBarres("00<id>______<key>", TTypeDeCode.EAN13) };
            _C_Type = (int)TTypeDeCode.EAN13;
        }
    }
}
