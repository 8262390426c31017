/*
 * Pairs a RepProtocol answer with a progress percentage.
 */
using System.Xml.Serialization;

using RepClient;
using NetworkLayer.Comm;
using NetworkLayer;
using logger;
using TemplateObjet;

namespace RepClient.RepMessaging
{
   public class ExtendedRepProtocol
   {
      public RepProtocol Response;
      public int  Percent;

      public ExtendedRepProtocol(RepProtocol Response)
      {
         this.Response = Response;
         // A Percent of -1 marks an answer built without a progress value.
         this.Percent = -1;
      }

      public ExtendedRepProtocol(RepProtocol Response, int Percent)
      {
         this.Response = Response;
         this.Percent = Percent;
      }
   }
}
