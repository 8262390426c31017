/*
 * Loads a message structure from an embedded XML resource. It then walks the tree depth-first,
 * numbering each Segment in order and expanding it from the help tables.
 */
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

using TemplateObjet;

namespace mellaNia.NextGenEDI.Structure
{
    public class Messages : SerializableXml<Messages>
    {
        public static Messages LoadFromRecourceXML(string DonneeXML)
        {
            Messages Messages = null;
            string Chemin = NextGenEDI.CheminMessage + DonneeXML;

            Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(Chemin);

            using (StreamReader reader = new StreamReader(stream, Encoding.Default))
                Messages = LoadFromXML(reader);

            // The counter starts at -3, so the first three segments get -2, -1 and 0 (all read as
            // 0 through OrdreEDI), and the fourth gets 1.
            int OrderSeg = -3;
            foreach (BloqueSegment segment in Messages.Segments)
                Messages._CalculSegment(segment, ref OrderSeg);

            return Messages;
        }

        /// <summary>
        /// The walk is pre-order: a segment is numbered and built before its children, and plain
        /// blocks are traversed without taking a number.
        /// </summary>
        private void _CalculSegment(BloqueSegment BloqueSegment, ref int Ordre)
        {
            if (BloqueSegment is Segment)
            {
                ((Segment)BloqueSegment)._OrdreEDI = Ordre = Ordre + 1;
                ((Segment)BloqueSegment).Construction();
            }
            foreach (BloqueSegment segment in BloqueSegment.Segments)
                _CalculSegment(segment, ref Ordre);
        }

        public Segments Segments = new Segments();
    }
}
