using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace mellaNia.NextGenEDI.Structure
{
    /// <summary>
    /// A composite entry holding an ordered list of elements. It is built from composite help,
    /// copied in full by ToSousSegment (element values not copied) or as an empty shell by
    /// ToCodeUtiliseBase, which Segment.ToSegment fills element by element. Its key is computed
    /// first, then each element is keyed under it.
    /// </summary>
    public class SousSegment : CodeUtilise
    {
        public readonly List<Element> Elements = new List<Element>();

        public SousSegment()
            : base()
        {
        }

        internal SousSegment(AideSousSegment AideSousSegment)
            : this()
        {
            this.Code = AideSousSegment.Code;
            Construction( AideSousSegment );
        }

        internal  SousSegment ToSousSegment()
        {
            SousSegment SousSegment = new SousSegment();

            SousSegment.Code = this.Code;
            SousSegment.Type = this.Type;
            foreach(Element Element in this.Elements)
            {
                SousSegment.Elements.Add( Element.ToElement());
            }
            return SousSegment;
        }

        internal override CodeUtilise ToCodeUtilise()
        {
            return ToSousSegment();
        }

        internal SousSegment ToCodeUtiliseBase()
        {
            // Carries only Code and Type, with no elements.
            return new SousSegment()
                        {
                            Code = this.Code,
                            Type = this.Type
                        };
        }

        internal override void _CalCulCleSegmentDeDonnee( string Cle)
        {
            // Example: the composite key "MSG-LIN-1-C212" becomes the prefix for its elements,
            // giving e.g. "MSG-LIN-1-C212-3-7140" when the element Cpt is 3.
            base._CalCulCleSegmentDeDonnee( Cle);

            foreach (Element Element in this.Elements)
                Element._CalCulCleSegmentDeDonnee(this._Cle);
        }

        internal void Construction( AideSousSegment AideSousSegment)
        {
            foreach( string s in AideSousSegment.Elements)
            {
                // Codes missing from the element help are skipped, so the composite can be shorter
                // than its help list.
                if (NextGenEDI._AideElements.DicElements.ContainsKey(s))
                {
                    Element Element = new Element(NextGenEDI._AideElements.DicElements[s]);
                    this.Elements.Add(Element);
                }
            }
        }
    }
}
