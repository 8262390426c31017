/*
 * XML-serializable record of a client connected to the replicator: network identity, connection
 * time in UTC, user, profile and token details, and link flags. RepConnectedUsers wraps a list of
 * these. GetAttributes derives the profile flags from the store number and the profile flag word.
 */
using System;
using System.Xml.Serialization;

using TemplateObjet;
using NetworkLayer.Comm;
using IOLicence;

namespace RepClient.RepMessaging
{
   [Serializable]
   public class RepConnectedUser : SerializableXml<RepConnectedUser>
   {
      public int           Id   = 0;
      public string        Ip   = "";
      public string        Host = "";
      public DateTime      ConnectDate = DateTime.Now.ToUniversalTime();

      public string        Type = "";
      public string        Name = "";
      public string        Email = "";

      public RepProfilAttribute Properties = 0;
      public TokenKind     ProfilToken = default(TokenKind);
      public string        UsedToken = "";
      public string        macHash = "";
      public int           NUR = -1;
      public string        No_Profil = "";
      public bool          SecurizedLink = false;
      public bool          SureLink = false;
      public string        BaseParams = "";
      public string        Rights = "";
      public string        StartPlugin = "";
      public string        ProfilIcon = "";

      public RepConnectedUser() { }
      /// <summary>
      /// Copies only the slot's id, remote IP, DNS name and connection time, the last converted to
      /// UTC. All other fields keep their defaults.
      /// </summary>
      public RepConnectedUser(TALDABEXSlot Slot)
      {
         this.Id              = Slot.Id;
         this.Ip              = Slot.RemoteHostIP;
         this.Host            = Slot.RemoteDNSName;
         ConnectDate          = Slot.ConnectionDate.ToUniversalTime();
      }

      /// <summary>
      /// Sets LocalProfil when the profile's store number is non-null and equals the current one,
      /// and sets IsAGroup when bit 0 of profil_flag is set. Example: flag 3 adds IsAGroup, flag 2
      /// does not. Null store numbers never give LocalProfil.
      /// </summary>
      public static RepProfilAttribute GetAttributes(string no_current_mag, string profil_no_mag, int profil_flag)
      {
         RepProfilAttribute Flags = 0;
         if ((profil_no_mag != null) && (profil_no_mag == no_current_mag)) Flags |= RepProfilAttribute.LocalProfil;
         if ((profil_flag & 0x01) > 0) Flags |= RepProfilAttribute.IsAGroup;
         return Flags;
      }
   }

    [Serializable]
    public class RepConnectedUsers: SerializableXml<RepConnectedUsers>
    {
        public RepConnectedUser[] Users = null;
        public RepConnectedUsers()
        {
        }
    }
}
