/*
 * XML-serializable progress of attachment transfers, one PJProfil per profile wrapping one
 * PJProgress. Block counts track how far an attachment has gone.
 */
using System;
using System.Xml.Serialization;

using TemplateObjet;

namespace RepClient.RepMessaging
{
   public class PJProgress
   {
      public string No_PieceJointe = "";
      public int NbBlockTotal = -1;
      public int NbBlockDone  = 0;
      public string Erreur    = "";

      public PJProgress() { }
   }

   public class PJProfil : SerializableXml<PJProfil>
   {
      public PJProgress  PieceJointe = null;
      /// <summary>
      /// Fields marked XmlIgnore are skipped by XmlSerializer, so retry count, error wait and error
      /// date stay local.
      /// </summary>
      [XmlIgnore]
      public string      No_Profil = "";
      public bool        Pause = false;

      [XmlIgnore]
      public int         Tries = 0;

      [XmlIgnore]
      public bool        ErrorWait = false;
      [XmlIgnore]
      public DateTime    ErrorDate = DateTime.Now;

      public PJProfil() { }
   }

   public class PJProgression : SerializableXml<PJProgression>
   {
      public PJProfil[]  Progressions = null;
      public PJProgression() { }
   }
}
