/*
 * Associates a lookup key with a semicolon-separated list of allowed codes; ToInfoSegment copies
 * both.
 */
namespace mellaNia.NextGenEDI.Structure
{
    public class InfoSegment
    {
        public string Code = "";
        public string Codes;
        internal InfoSegment ToInfoSegment()
        {
            return new InfoSegment()
            {
                Code = this.Code,
                Codes = this.Codes
            };

        }
    }
}
