/*
 * Base for the entries of a segment, either an element or a composite, carrying its code, type and
 * the position counter Cpt set by Segment.ToSegment. That counter is built into the entry's key.
 */
using System;
using System.Xml.Serialization;

namespace mellaNia.NextGenEDI.Structure
{
    public class CodeUtilise
    {
        public string Code = "";
        public string Type = "";

        protected string _Cle = "";

        private string Cle { get { return _Cle; } }

        internal int Cpt = 0;
        

        internal virtual CodeUtilise ToCodeUtilise()
        {
            return new CodeUtilise()
                      {
                          Code = this.Code,
                          Type = this.Type
                      };
        }

        internal virtual void _CalCulCleSegmentDeDonnee(string Cle)
        {
            // Example: parent key "MSG-LIN", Cpt 2 and code "C212" give "MSG-LIN-2-C212".
            this._Cle = Cle + '-' + Cpt.ToString()  + '-' + this.Code;
        }
    }
}
