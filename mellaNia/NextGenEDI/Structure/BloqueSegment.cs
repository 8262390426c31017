/*
 * Base node of a message tree: a block has definition fields (Code, Type, CptMax) and child blocks
 * in Segments, plus runtime state for file presence, a counter, a first error and a computed key.
 * Keys are built top-down by _CalCulCleSegmentDeDonnee, and CptSegment sums counts over the
 * subtree. Segment overrides copying, key computation and counting.
 */
using System;
using System.Xml.Serialization;

namespace mellaNia.NextGenEDI.Structure
{
    public class BloqueSegment : IBloque
    {
        public bool FileExist { get { return _FileExist; } }
        public int Cpt { get { return _Cpt; } }
        public bool Erreur { get { return _Erreur; } }
        public string MessageErreur { get { return _MessageErreur; } }
        public string Cle { get { return _Cle; } }

        public string Code = "";
        public string Type = "";
        public int CptMax = 0;

        internal bool _FileExist = false;

        internal int _Cpt = 0;

        private bool _Erreur = false;
        private string _MessageErreur = "";

        protected string _Cle = "";

        [NonSerialized]
        [XmlIgnore]
        internal NextGenEDI NextGenEDI = null;

        public readonly Segments Segments = new Segments();

        internal virtual BloqueSegment ToBloqueSegment(NextGenEDI NextGenEDI)
        {
            // Only the definition fields are copied; children, counters, error state and key all
            // start empty.
            return new BloqueSegment()
                        {
                            Code = this.Code,
                            Type = this.Type,
                            CptMax = this.CptMax,
                            NextGenEDI = NextGenEDI
                        };
        }

        /// <summary>
        /// With SegmentFilsAussi true the same instance comes back, shared with its children;
        /// otherwise the result is a childless copy.
        /// </summary>
        internal virtual BloqueSegment ToBloqueSegment(NextGenEDI NextGenEDI, bool SegmentFilsAussi)
        {
            if (!SegmentFilsAussi)
                return ToBloqueSegment( NextGenEDI );
            else
                return this;
        }

        internal void AddMessageErr( string Info )
        {
            // Only the first message is recorded; once _Erreur is set, later calls change nothing.
            if (!this._Erreur)
            {
                if (_MessageErreur.Length > 0)
                    _MessageErreur += "\n";
                _MessageErreur += Info;
                this._Erreur = true;
            }
        }

        internal virtual void _CalCulCleSegmentDeDonnee( string Cle)
        {
            // The key chains codes from the root, e.g. parent key "MSG" and code "LIN" give
            // "MSG-LIN", and a child "QTY" then gets "MSG-LIN-QTY".
            this._Cle = Cle + '-' + this.Code;

            foreach (BloqueSegment segment in this.Segments)
                segment._CalCulCleSegmentDeDonnee(this._Cle);
        }

        public string GetKeyShort()
        {
            return Cle;
        }

        public string GetKeyLong()
        {
            return Cle;
        }

        public virtual int CptSegment()
        {
            // A plain block counts nothing itself; it only sums its children.
            int Cpt = 0;
            foreach (BloqueSegment segment in this.Segments)
                Cpt += segment.CptSegment();
            return Cpt;
        }
    }
}
