using System;

using LoadResources;

namespace RepClient
{
   /// <summary>
   /// Le service demande de lier ce poste à une caisse : aucun numéro de caisse n'a été donné
   /// (OpenConfig.no_caisse), ou la caisse demandée est déjà liée à un autre poste.
   /// </summary>
   public class RepCaisseBindException : Exception
   {
      public RepCaisseBindException() : base(LoadPack.Translate("Ce poste doit être lié à une caisse"))
      {
      }

      public RepCaisseBindException(string Message) : base(Message)
      {
      }
   }
}
