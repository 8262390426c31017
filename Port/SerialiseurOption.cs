using System;
using System.Xml.Serialization;
using TemplateObjet;

namespace Port
{
    /// <summary>
    /// Enveloppe XML de l'option d'un port (valeur d'un paramètre ptPort, options d'un compteur) :
    /// le type réel de l'option (LPT, USB, série) est conservé par XmlInclude.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TOptionLPT)), XmlInclude(typeof(TOptionUSB)), XmlInclude(typeof(TOptionRS232))]
    public class SerialiseurOption : SerializableXml<SerialiseurOption>
    {
        public TOptionPort OptionPort = new TOptionPort();

        /// <summary>
        /// Option sans port (TypeDePort.Aucun) ; une nouvelle instance à chaque appel.
        /// </summary>
        public static SerialiseurOption Default
        {
            get { return new SerialiseurOption(); }
        }
    }
}
