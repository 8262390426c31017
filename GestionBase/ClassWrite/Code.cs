/*
 * Barcode record whose constructor installs a single AutoCodeBarres calculator and the
 * Modele_Interne type; BCodes is its typed collection.
 */
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite {
    public class BCodes : TClassWrites<BCode> {}
    public class BCode : ACode {
        /// <summary>
        /// Obtained with an "as" cast, so this is null if _AutoCalCul[0] is replaced by another
        /// kind of calculator.
        /// </summary>
        public new AutoCodeBarres AutoCodeBarres { get { return _AutoCalCul[0] as AutoCodeBarres; } }
        public BCode() {
            _AutoCalCul = new AutoCalCul[] {new AutoCodeBarres("28<id>______<key>", new TTypeDeCode[] {TTypeDeCode.Modele_Interne, TTypeDeCode.EAN13, TTypeDeCode.EAN8}) };
            _C_Type = (int)TTypeDeCode.Modele_Interne;
        }
    }
}
