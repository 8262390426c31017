/*
 * A data element inside a segment or composite, holding its value, its EDIFACT format and a link
 * to the Segment that indexed it. OptionDisponible finds the allowed codes for the element by
 * deriving lookup keys from its computed key and searching the segment's InfoSegments. GetKeyLong
 * extends the key with the one produced by NextGenEDI.TagOptions.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace mellaNia.NextGenEDI.Structure
{
    public class Element : CodeUtilise, IBloque
    {
        public string Format = "";

        [XmlIgnore]
        public string Valeur
        {
            get { return _Valeur; }
            set
            {
                _Valeur = value;
                // Only the empty string clears Donnee; any other value, including null, sets it.
                if (_Valeur != "")
                    _Donnee = true;
                else
                    _Donnee = false;
            }
        }

        [XmlIgnore]
        public bool Donnee { get { return _Donnee; } }

        private string _Valeur = "";
        private bool _Donnee = false;

        [NonSerialized]
        [XmlIgnore]
        public Segment Segment = null;

        [XmlIgnore]
        public int PosSegment = 0;

        public Element()
            : base()
        { 
        }

        /// <summary>
        /// Only the code and EDIFACT format come from the help entry; Type stays empty.
        /// </summary>
        internal Element(AideElement AideElement)
            : this()
        {
            this.Code = AideElement.Code;
            this.Format = AideElement.FormatEDIFACT;
        }

        internal Element ToElement()
        {
            // The copy has no value, no Segment link and a Cpt of 0.
            return new Element()
                        {
                            Code = this.Code,
                            Format = this.Format,
                            Type = this.Type
                        };
        }

        internal override CodeUtilise ToCodeUtilise()
        {
            return ToElement();
        }

        public string[] OptionDisponible() 
        {
            if (this.Segment != null)
            {
                // For an element inside a composite the key ends "...-composite-counter-element",
                // e.g. "MSG-LIN-2-C212-3-7140".
                string[] Cles = this._Cle.Split('-');
                if (Cles.Length > 2)
                {
                    string Cle = "";
                    // From that example key this builds "C212-7140", the composite code plus the
                    // element code.
                    Cle = string.Format("{0}-{1}", Cles[Cles.Length - 3], Cles[Cles.Length - 1]);
                    // Builds the segment's lookup dictionary on first use.
                    this.Segment.CalculInfoSegments();
                    if (this.Segment.DicInfoSegments.ContainsKey(Cle))
                    {
                        return this.Segment.DicInfoSegments[Cle].Codes.Split(';');

                    }
                    else
                    {
                        // Fallback: find this element's occurrence key in DicSElements, e.g.
                        // "C212-7140-1", and try that key instead.
                        foreach( KeyValuePair<string, Element> Kp in this.Segment.DicSElements )
                        {
                            if ( Kp.Value == this)
                            {
                                if (this.Segment.DicInfoSegments.ContainsKey(Kp.Key))
                                {
                                    return this.Segment.DicInfoSegments[Kp.Key].Codes.Split(';');

                                }
                                break;
                            }
                        }
                    }
                } 
                // Reached also when the lookups above find nothing; the last try uses the element
                // code alone, e.g. "7140".
                if ( Cles.Length > 1)
                {
                    string Cle = Cles[Cles.Length - 1];
                    this.Segment.CalculInfoSegments();
                    if (this.Segment.DicInfoSegments.ContainsKey(Cle))
                    {
                        return this.Segment.DicInfoSegments[Cle].Codes.Split(';');
                    }
                }
            }
            // An unlinked element, or one with no match, has no options.
            return new string[0];
        }

        public string GetKeyShort()
        {
            return this._Cle;
        }

        public string GetKeyLong()
        {
            if (this.Segment != null)
            {
                // The suffix comes from TagOptions and is appended only when it is not empty.
                string Cle = (new NextGenEDI.TagOptions(this)).GetKey();
                if (Cle != "")
                {
                    return this._Cle + "-" + Cle;
                }
            }
            return this._Cle;
        }
    }
}
