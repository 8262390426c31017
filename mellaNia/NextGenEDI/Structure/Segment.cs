/*
 * A segment definition that can also act as a filled instance. Construction expands the template
 * from the help tables into ordered entries, either elements or composites. ToSegment numbers
 * those entries once, then builds a new Segment from a row of data, copying values into elements
 * and indexing each one by position and by code occurrence. Info-segment lookups are shared
 * between a template and its copies, and CptSegment counts only segments whose file exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;



namespace mellaNia.NextGenEDI.Structure
{
    public class Segment : BloqueSegment
    {
        public List<InfoSegment> InfoSegments = new List<InfoSegment>();

        internal void CalculInfoSegments()
        {
            // Built once on first call; later edits to InfoSegments are not reflected, and a
            // duplicate Code throws.
            if (this.DicInfoSegments == null)
            {
                DicInfoSegments = new Dictionary<string, InfoSegment>();
                foreach (InfoSegment InfoSegment in this.InfoSegments)
                {
                    DicInfoSegments.Add(InfoSegment.Code, InfoSegment);
                }
            }
        }


        /// <summary>
        /// Null until CalculInfoSegments runs; copies from ToSegment share the template's
        /// dictionary.
        /// </summary>
        internal Dictionary<string, InfoSegment> DicInfoSegments = null;

        [NonSerialized]
        [XmlIgnore]
        public readonly SousSegments SousSegments = new SousSegments();

        /// <summary>
        /// DicElements is keyed by the counter from the numbering pass. DicSElements is keyed by
        /// composite code, element code and occurrence, e.g. "C212-7140-1", or "7140-1" for an
        /// element outside a composite.
        /// </summary>
        internal Dictionary<int, Element> DicElements = new Dictionary<int, Element>();
        internal Dictionary<string, Element> DicSElements = new Dictionary<string, Element>();

        /// <summary>
        /// Zero and negative orders, such as the first three from Messages, are reported as 0.
        /// </summary>
        public int OrdreEDI { get { if (_OrdreEDI > 0) return _OrdreEDI; else return 0; } }

        [NonSerialized]
        [XmlIgnore]
        internal int _OrdreEDI = 0;

        /// <summary>
        /// Makes the numbering pass below run only once per template.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        private bool _CodageSegment = false;

        


        internal Segment ToSegment(NextGenEDI NextGenEDI, List<NextGenEDI._Segment> Donnes)
        {

            // Numbering follows document order, with a composite's elements right after it: for
            // E1, C(a, b), E2 this gives E1=0, C=1, a=2, b=3, E2=4.
            if (!_CodageSegment)
            {

                int Cpt = 0;

                foreach (CodeUtilise codeUtilise in this.SousSegments)
                {
                    CodeUtilise codeU = codeUtilise;
                    codeU.Cpt = Cpt++;
                    if (codeU is Element)
                    { }
                    else
                    {
                        foreach (Element element in ((SousSegment) codeU).Elements)
                        {
                            element.Cpt = Cpt++;
                        }
                    }
                }

                _CodageSegment = true;
            }

            // Without data the template itself is returned, after numbering.
            if ( Donnes == null)
                return this;

            Segment Segment = new Segment();
            Segment.Code = this.Code;
            Segment.CptMax = this.CptMax;
            Segment._OrdreEDI = this._OrdreEDI;
            Segment.Type = this.Type;
            Segment.NextGenEDI = NextGenEDI;

            // Data is read from index 1: Donnes[0] feeds no entry, and each entry after that takes
            // one data item in order.
            int IDonnee = 1;
            // Counts each code so repeats get -1, -2 suffixes in DicSElements.
            Dictionary<string, int> DCount = new Dictionary<string, int>();
            foreach (CodeUtilise Item in this.SousSegments)
            {
                CodeUtilise codeUtilise = Item;

                // When _SansSousSeg is set, entries beyond the data are dropped; otherwise they
                // are kept unfilled.
                if ( IDonnee >= Donnes.Count && NextGenEDI._SansSousSeg)
                {
                    break;
                }

                if (codeUtilise is Element)
                {
                    CodeUtilise Element2 = null;                        
                    // An element with data gets a fresh copy holding the first field. Otherwise
                    // the template's own Element is added, and AddElement repoints that shared
                    // object's Segment and PosSegment to the new segment.
                    if (IDonnee < Donnes.Count  && Donnes[IDonnee].ChampSegments.Count > 0 )
                    {
                        Element2 = codeUtilise.ToCodeUtilise();
                        Element Element = (Element)Element2;
                        Element.Valeur = Donnes[IDonnee].ChampSegments[0].Champ;
                    }
                    else
                        Element2 = codeUtilise;

                    Segment.SousSegments.Add(Element2);

                    // The position comes from the template's counter, because the copy's own Cpt
                    // is 0.
                    Segment.AddElement("", (Element)Element2, codeUtilise.Cpt, DCount);
                        

                }
                else
                {
                    SousSegment SousSegment2 = null;
                    int Pos = 0;
                    // Each field of the data item fills the composite element at the same
                    // position.
                    if (IDonnee < Donnes.Count && Donnes[IDonnee].ChampSegments.Count > 0)
                    {
                        foreach (Element Element in ((SousSegment)codeUtilise).Elements)
                        {
                            Element codeUE = Element;
                            if (Pos < Donnes[IDonnee].ChampSegments.Count)
                            {
                                Element Element2 = codeUE.ToElement();
                                Element2.Valeur = Donnes[IDonnee].ChampSegments[Pos].Champ;

                                // The composite copy is created at its first filled element.
                                if (SousSegment2 == null)
                                {
                                    SousSegment2 = ((SousSegment)codeUtilise).ToCodeUtiliseBase();
                                    Segment.SousSegments.Add(SousSegment2);
                                }
                                SousSegment2.Elements.Add(Element2);

                                Segment.AddElement(Item.Code, Element2, codeUE.Cpt, DCount);
                            }
                            else
                            {
                                if (SousSegment2 == null)
                                {
                                    break;
                                }
                                // Elements beyond the fields, e.g. the third of three when only
                                // two fields exist, are either dropped under _SansSousSeg or added
                                // as the unfilled template element.
                                if (Pos >= Donnes[IDonnee].ChampSegments.Count && NextGenEDI._SansSousSeg)
                                {
                                    break;
                                }
                                SousSegment2.Elements.Add(codeUE);
                                Segment.AddElement(Item.Code, codeUE, codeUE.Cpt, DCount);
                            }
                            Pos++;
                        }
                    }

                    // Composite with no data: the template composite and its own elements are used
                    // and indexed.
                    if (SousSegment2 == null)
                    {
                        Segment.SousSegments.Add(codeUtilise);
                        foreach (Element Element in ((SousSegment)codeUtilise).Elements)
                        {
                            Element codeUE = Element;
                            Segment.AddElement(Item.Code, codeUE, codeUE.Cpt, DCount);
                        }
                    }
                }

                IDonnee++;
            }

            // Builds the template's dictionary if needed, then shares both the list and the
            // dictionary with the copy.
            CalculInfoSegments();
            Segment.InfoSegments = this.InfoSegments;
            Segment.DicInfoSegments = this.DicInfoSegments;

            return Segment;
        }



        /// <summary>
        /// Registers an element under its position and its occurrence key, e.g. a second "7140" in
        /// "C212" becomes "C212-7140-2", then links it back to this segment. A repeated position
        /// makes DicElements.Add throw.
        /// </summary>
        private void AddElement(string Code_SousSegment, Element Element, int ISeg, Dictionary<string, int> DCount)
        {
            string NextCode = "";
            if (Code_SousSegment != "")
                NextCode = string.Format("{0}-{1}", Code_SousSegment, Element.Code);
            else
                NextCode = string.Format("{0}", Element.Code);


            if (DCount.ContainsKey(NextCode))
            {
                DCount[NextCode] = DCount[NextCode] + 1;
            }
            else
            {
                DCount.Add(NextCode, 1);
            }
            NextCode += string.Format("-{0}", DCount[NextCode]);

            DicElements.Add(ISeg, Element);
            DicSElements.Add(NextCode, Element);
            Element.Segment = this;
            Element.PosSegment = ISeg;
        }

        internal Segment ToSegment(NextGenEDI NextGenEDI, bool SegmentFilsAussi)
        {
            // True returns this instance; false goes through ToSegment with null data, which
            // numbers this template's entries and returns it.
            if (SegmentFilsAussi)
                return this;
            else
                return ToSegment(NextGenEDI, null);
        }

        internal override BloqueSegment ToBloqueSegment(NextGenEDI NextGenEDI)
        {
            return ToSegment(NextGenEDI, null);
        }

        internal override void _CalCulCleSegmentDeDonnee(string Cle)
        {
            // The base call sets this key and keys the child blocks; the entries are then keyed
            // under this segment.
            base._CalCulCleSegmentDeDonnee(Cle);

            foreach (CodeUtilise codeUtilise in this.SousSegments)
                codeUtilise._CalCulCleSegmentDeDonnee(this._Cle);
        }

        /// <summary>
        /// Relies on the help tables held by NextGenEDI. Each child code is tried as an element
        /// first, then as a composite; an unknown segment or child code throws.
        /// </summary>
        internal void Construction()
        {
            if (NextGenEDI._AideSegments.DicSegments.ContainsKey(this.Code))
            {
                AideSegment aideSegment = NextGenEDI._AideSegments.DicSegments[this.Code];
                foreach (string s in aideSegment.SousSegment)
                {
                    if (NextGenEDI._AideElements.DicElements.ContainsKey(s))
                    {
                        Element Element = new Element(NextGenEDI._AideElements.DicElements[s]);
                        this.SousSegments.Add(Element);

                    }
                    else if (NextGenEDI._AideSousSegments.DicSousSegments.ContainsKey(s))
                    {
                        SousSegment SousSegment = new SousSegment( NextGenEDI._AideSousSegments.DicSousSegments[s]);
                        this.SousSegments.Add(SousSegment);

                    }
                    else
                    {
                        throw new Exception("Code existant " + this.Code + " " + s);
                    }
                }

            }
            else
            {
                throw new Exception("Code existant " + this.Code);
            }

        }

        public override int CptSegment()
        {
            int Cpt = 0;
            // A segment whose file does not exist counts 0 for its whole subtree; otherwise it
            // counts 1 plus its children.
            if (FileExist)
            {
                Cpt++;
                foreach (BloqueSegment segment in this.Segments)
                    Cpt += segment.CptSegment();
            }
            return Cpt;
        }
    }

}
