namespace RepClient
{
   /// <summary>
   /// Réglages d'une ouverture de liaison (RepStream.Open / OpenMultiHosts), modifiés par l'appelant
   /// entre deux tentatives et complétés par le service quand il n'est pas installé.
   /// </summary>
   public class OpenConfig
   {
      /// <summary>Accepter le certificat du service sans le chercher dans les certificats connus</summary>
      public bool ignore_certificate = false;

      /// <summary>Enregistrer dans les certificats connus un certificat approuvé pendant l'ouverture</summary>
      public bool register_certificate = true;

      /// <summary>Lier ce poste à la caisse no_caisse même si elle est déjà liée à un autre poste</summary>
      public bool force_register = false;

      /// <summary>Numéro de caisse demandé (0 : aucun)</summary>
      public int no_caisse = 0;

      /// <summary>Sel de licence donné par un service non installé (réponse 506 au hello)</summary>
      public string MagicNumber = "";

      /// <summary>NUR connu du service non installé (-1 : aucun)</summary>
      public int KnownNUR = -1;
   }
}
