using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Collection of card-type to store links.
    /// </summary>
    public class TCarteMagasins : TClassWrites<TCarteMagasin>
    {
        /// <summary>
        /// Linear scan that compares No_Interne, not No_Magasin, with ordinal string equality. It
        /// returns false on an empty collection.
        /// </summary>
        public bool MagasinExist(string No_Magasin)
        {
            foreach (TCarteMagasin CarteMag in this)
                if (CarteMag.No_Interne == No_Magasin)
                    return true;
            return false;
        }
    }

    public class TCarteMagasin : TClassWrite
    {
        internal string _C_No_TypeCarte;
        internal string _I_No_Magasin;

        public string No_TypeCarte { get { return _C_No_TypeCarte; } set { if (_C_No_TypeCarte != value) { _C_No_TypeCarte = value; _Modifier = true; } } }
        public string No_Magasin { get { return _I_No_Magasin; } set { if (_I_No_Magasin != value) { _I_No_Magasin = value; _Modifier = true; } } }

        public TCarteMagasin()
            : base()
        {
            Jointure = "RIGHT";
        }
        /// <summary>
        /// Queues one link insert of the two keys on this table, whether or not the modified mark
        /// is set. TTypeCarte.InstructionWrite queues the removal of a stored type's old links
        /// before its base write.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions x = new Instructions();
            x.Add(new InstInsLien(GetNameTable(), new Field[] {
                new Field("No_TypeCarte", _C_No_TypeCarte),
                new Field("No_Magasin", _I_No_Magasin) }
                ));
            return x;
        }
    }
}
