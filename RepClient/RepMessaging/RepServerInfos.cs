/*
 * XML-serializable description of a replicator server: host and port, identity numbers, build
 * tags, licence, certificate and mode flags.
 */
using System;
using System.Xml.Serialization;

using TemplateObjet;

namespace RepClient.RepMessaging
{
   [Serializable]
   public class RepServerInfos : SerializableXml<RepServerInfos>
   {
      /// <summary>
      /// HostName, ListenPort and RemoteHostName have no initialiser, so they stay null or 0 until
      /// set, unlike the other strings, which start empty.
      /// </summary>
      public string  HostName;
      public int     ListenPort;
      public string  RemoteHostName;

      public string  AliasName = "";

      public bool    IsSureNetwork        = false;
      public bool    IsMasterRep          = false;
      public string  CompilationTag       = "";
      public string  ProductRevision      = "";
      public string  SGBDMVersion         = "";
      public string  ReleaseTag           = "";
      public string  NoMagasin            = "";
      public string  NoReplicateur        = "";
      public int     NUR                  = -1;
      public int     BaseNUR              = -1;
      public string  CompressionLayer     = "";
      public int     ZipPoint             = 0;
      public int     RemoteNUR            = -1;
      public string  LicenceString        = "";
      /// <summary>
      /// The default is the creation time in UTC.
      /// </summary>
      public DateTime StartDate            = DateTime.Now.ToUniversalTime();
      public string  PEMCertificate       = "";
      public bool    IsolatedMode         = false;
      public bool    RepFiltreMagasin     = false;
      public int     FileProtocolHandled  = 0;
   }
}
