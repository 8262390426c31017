namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Base for envelope levels that write an opening segment and a closing one.
    /// </summary>
    abstract class UN : IWriteEDI
    {
        /// <summary>
        /// a surcharger, cela existe selon le UN
        /// </summary>
        public abstract string WriteEDI();

        /// <summary>
        /// a surcharger, cela existe selon le UN
        /// </summary>
        public abstract string FinUN();
        
        protected UNA _UNA = new UNA();
        public UNA UNA { get { return _UNA; } }

        public UN(UNA UNA)
        {
            // This replaces the default UNA built by the field initializer; a null argument makes
            // derived writers return null.
            _UNA = UNA;
        }

        public void SetUNA(UNA UNA)
        {
            _UNA = UNA;
        }
    }
}
