/*
 * XML-serializable set of known server certificates, each stored as the Base64 text of its raw
 * bytes. Contains compares that exact text.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using TemplateObjet;

namespace RepClient
{
   public class RepServerCerts : SerializableXml<RepServerCerts>
   {
      private string GetCertificatTxt(X509Certificate2 Certificate)
      {
         return Convert.ToBase64String(Certificate.RawData);
      }

      public bool Contains(X509Certificate2 Certificate)
      {
         string ToFind = GetCertificatTxt(Certificate);

         foreach (string i in Certificates)
            if (i == ToFind) return true;         
         return false;
      }

      /// <summary>
      /// Copies the list into an array one longer and appends the new certificate. It does not
      /// check Contains, so the same certificate can be stored twice.
      /// </summary>
      public void Add(X509Certificate2 Certificate)
      {
         string[] NewArray = new string[Certificates.Length + 1];
         int i = 0;
         foreach (string j in Certificates) NewArray[i++] = j;
         NewArray[i] = GetCertificatTxt(Certificate);

         Certificates = NewArray;
      }

      public string[]   Certificates = new string[0];
   }
}
