/*
 * Wraps the packets of one reply: the last packet holds the answer code and status text, and the
 * packets before it hold the payload. The constructor reads the status and sets bSensible when any
 * packet is encrypted. The payload properties are built on first read and then reused. The content
 * methods join the payload strings into a reader or an XML tree, and GetException maps the answer
 * code to a UEG_Exception.
 */
using System;
using System.Xml;
using System.IO;

using logger;

using NetworkLayer;
using NetworkLayer.Comm;

using RepClient.RepMessaging;

namespace RepClient
{
   public class RepMessage
   {
      public readonly TALDABEXPacket[] NativeResponse     = null;
      public readonly RepClient.RepMessaging.RepProtocol AnswerCode;
      public readonly string Notice;
      public readonly string StrErr = "";
      public readonly bool   bSensible;

      private TALDABEXPacket[] _Cache_PacketDatas = null;
      /// <summary>
      /// Payload packets only, with the last packet dropped: 3 packets give 2 entries, and a single
      /// packet gives an empty array.
      /// </summary>
      public TALDABEXPacket[] PacketDatas
      {
         get
         {
            if (_Cache_PacketDatas == null)
            {
               int Max = NativeResponse.Length-1;
               _Cache_PacketDatas = new TALDABEXPacket[Max];
               int j = 0;
               foreach (TALDABEXPacket i in NativeResponse)
               {
                  if (j >= Max) break;
                  _Cache_PacketDatas[j] = i;                                    
                  j++;
               }
            }
            return _Cache_PacketDatas;
         }
      }

      private string[] _Cache_StringDatas = null;
      /// <summary>
      /// Uses the same slicing as PacketDatas but keeps each packet's Data string, in its own
      /// cache.
      /// </summary>
      public string[] StringDatas
      {
         get
         {
            if (_Cache_StringDatas == null)
            {
               int Max = NativeResponse.Length-1;
               _Cache_StringDatas = new string[Max];
               int j = 0;
               foreach (TALDABEXPacket i in NativeResponse)
               {
                  if (j >= Max) break;
                  _Cache_StringDatas[j] = i.Data;
                  j++;
               }
            }
            return _Cache_StringDatas;
         }
      }

      public RepMessage(TALDABEXPacket[] Packets)
      {
         // An empty array has no status packet, so it is rejected before any index is read.
         if (Packets.Length < 1) throw new ArgumentException();

         NativeResponse = Packets;
         AnswerCode = (RepProtocol)Packets[Packets.Length - 1].iResponse;
         bSensible  = false;

         // A lone Response packet carries the notice in its query, with the first character
         // dropped and the rest lowercased, and the error text in its data. bSensible stays false
         // in this case.
         if ((Packets.Length == 1) && (Packets[0].Type == TALDABEXTypePacket.Response))
         {
            Notice     = Packets[0].Query.Substring(1).ToLower();
            StrErr     = Packets[0].Data;
         }
         else
         {
            for (int i = 0; i < Packets.Length; i++)
            {
               if ((Packets[i].Properties & TALDABEXPacketProperties.Crypted)>0) bSensible = true;
               // StrErr comes from the last packet. The loop visits every packet only to look for
               // the Crypted flag.
               if (i == Packets.Length - 1) StrErr = Packets[i].Data;
            }
         }
      }

      /// <summary>
      /// Reads the progression from the second comma-separated field of StrErr. If that field is
      /// missing or not numeric, the value stays 0. Example: "x,42" gives 42. The value is stored
      /// in the exception's Data under "Progression".
      /// </summary>
      private Exception FormatProgressionException(RepMessage Msg, int NoException)
      {
         int iProgression = 0;
         string[] Fields = Msg.StrErr.Split(',');
         try { iProgression = Convert.ToInt32(Fields[1]); }
         catch { }

         UEG_Exception Exc = new UEG_Exception(NoException, iProgression);
         Exc.Data["Progression"] = iProgression;
         return Exc;
      }

      /// <summary>
      /// Every case throws instead of returning. Service states attach a progression, and codes not
      /// listed carry AnswerCode and StrErr.
      /// </summary>
      public Exception GetException()
      {
         switch (AnswerCode)
         {
            case RepProtocol.NotInstalled:
               throw new UEG_Exception(33554491);
            case RepProtocol.ServiceBaseMaintenance:
               throw FormatProgressionException(this, 33554592);
            case RepProtocol.ServiceDownloadingBase:
               throw FormatProgressionException(this, 33554608);
            case RepProtocol.ServiceRestoringBase:
               throw FormatProgressionException(this, 33554591);
            case RepProtocol.ServiceUnpackBase:
               throw FormatProgressionException(this, 33554609);
            case RepProtocol.ServiceUploadingBase:
               throw FormatProgressionException(this, 33554590);
            case RepProtocol.ServiceBaseUpdating:
               throw FormatProgressionException(this, 33554596);
            case RepProtocol.ServiceBaseConversionError:
               throw new UEG_Exception(33554607);
            case RepProtocol.ServiceBaseFatalError:
               throw new UEG_Exception(33554614);

            default:
               throw new UEG_Exception(33554494, AnswerCode, StrErr);
         }
      }

      public StringReader GetContentsStringReader()
      {
         StringWriter sw = new StringWriter();
         foreach (string i in StringDatas) sw.Write(i);                  
         return new StringReader(sw.ToString());
      }

      public XmlNode GetContentsXml()
      {
         XmlDocument Xml = null;
         string S = "";
         foreach (string i in StringDatas) S += i;

         Xml = new XmlDocument();
         // The null resolver keeps LoadXml from fetching external DTDs or entities.
         Xml.XmlResolver = null;
         // The wrapper root lets several top-level payload elements parse as one document. The
         // node returned is that netanswer element.
         Xml.LoadXml("<netanswer>" + S + "</netanswer>");
         return Xml.ChildNodes[0];         
      }

      public XmlDocument GetContentsXmlDocument()
      {
         XmlDocument Xml = null;
         string S = "";
         foreach (string i in StringDatas) S += i;

         Xml = new XmlDocument();
         Xml.XmlResolver = null;
         // Here the payload must already be one well-formed document, otherwise LoadXml throws
         // XmlException.
         Xml.LoadXml(S);
         return Xml;
      }

      public XmlReader GetContentsXmlReader()
      {
         return new XmlNodeReader(GetContentsXmlDocument());
      }
   }
}
