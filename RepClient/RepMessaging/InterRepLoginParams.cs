/*
 * XML-serializable connection parameters for one replicator logging in to another; LicenceMD5
 * alone starts as an empty string.
 */
using System.Xml.Serialization;

using TemplateObjet;

namespace RepClient.RepMessaging
{
   public class InterRepLoginParams : SerializableXml<InterRepLoginParams>
   {
      public string  LicenceSign;
      public int     NUR;
      public string  HostName;
      public string  BDDTag;
      public int     Port;
      public string  Certificat;
      public string  LicenceMD5 = "";
   }
}
