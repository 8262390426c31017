/*
 * Base for EDIFACT segments that write themselves with WriteEDI. It stores the UNA whose
 * separators and terminator the subclass reads via _UNA, and a ListUNA created with that same UNA.
 */
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    abstract class SegmentEDIFACT : IWriteEDIs, IWriteEDI
    {
        private ListUNA<IWriteEDIs> _WriteEDIs;
        protected UNA _UNA;

        public abstract string WriteEDI();

        public SegmentEDIFACT(UNA UNA)
        {
            _UNA = UNA;
            _WriteEDIs = new ListUNA<IWriteEDIs>(_UNA);
        }

        public void SetUNA(UNA UNA)
        {
            _UNA = UNA;
        }

        public ListUNA<IWriteEDIs> WriteEDIs 
        { 
            get 
            {
                return _WriteEDIs; 
            } 
        }


    }
}
