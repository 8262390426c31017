/*
 * XML-serializable list of name/value pairs, where each name is written as attribute N and each
 * value as element V.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using TemplateObjet;

namespace RepClient.RepMessaging
{
   [Serializable]
   public class DataField
   {
      [XmlAttribute("N")]
      public string  Name  = "";
      [XmlElement("V")]
      public string  Value = "";
   }

   [Serializable]
   public class DataFields : SerializableXml<DataFields>
   {
      public DataField[]  Fields;      
   }
}
