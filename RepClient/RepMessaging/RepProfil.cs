/*
 * XML-serializable profile description: number, full name, attribute flags, token kind and whether
 * a token is held, site name and icon.
 */
using System.Xml.Serialization;

using TemplateObjet;
using IOLicence;

namespace RepClient.RepMessaging
{
   public class RepProfil : SerializableXml<RepProfil>
   {
      public string        No_Profil = "";
      public string        CompleteName = "";
      public RepProfilAttribute    Properties = 0;
      public TokenKind     TokenKind = default(TokenKind);
      public bool          HaveToken = true;
      public string         SiteName = "";
      public string        ProfilIcon = "";
   }
}
