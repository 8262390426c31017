namespace RepClient.RepMessaging
{
   /// <summary>
   /// Codes de réponse du service de réplication (protocole TALDABEX : "=code - texte").
   /// Une réponse à plusieurs paquets envoie N lignes Data (200) puis une ligne finale portant le code.
   /// Les codes 500 à 505 sont les erreurs de protocole du démon (TALDABEXDaemon.Code*),
   /// 506 à 515 les états du service dans l'ordre où RepMessage.GetException les traite.
   /// </summary>
   public enum RepProtocol
   {
      /// <summary>Ligne de données d'une réponse à plusieurs paquets</summary>
      Data = 200,

      /// <summary>Commande exécutée</summary>
      OK = 250,
      /// <summary>Commande exécutée, le service redémarre pour l'appliquer (restauration de la base)</summary>
      OKRestartRequired = 251,

      /// <summary>Commande inconnue</summary>
      UnknowedCmd = 500,
      /// <summary>Commande mal formée</summary>
      BadFormattedCmd = 501,
      /// <summary>Arguments incorrects</summary>
      BadArgs = 502,
      /// <summary>Erreur interne du service</summary>
      UnknowedErr = 503,
      /// <summary>Trop de messages incorrects, la liaison est fermée</summary>
      TooBadMsgNumber = 504,
      /// <summary>Perte de paquets, la liaison est fermée</summary>
      PacketLoose = 505,

      /// <summary>Service non installé : pas de licence (ou licence non attachée à la machine)</summary>
      NotInstalled = 506,
      /// <summary>Service en maintenance de sa base ("x,pourcentage")</summary>
      ServiceBaseMaintenance = 507,
      /// <summary>Service en train de télécharger sa base depuis son parent ("x,pourcentage")</summary>
      ServiceDownloadingBase = 508,
      /// <summary>Service en train de restaurer sa base ("x,pourcentage")</summary>
      ServiceRestoringBase = 509,
      /// <summary>Service en train de décompresser sa base ("x,pourcentage")</summary>
      ServiceUnpackBase = 510,
      /// <summary>Service en train d'envoyer sa base ("x,pourcentage")</summary>
      ServiceUploadingBase = 511,
      /// <summary>Service en train de convertir sa base ("x,pourcentage")</summary>
      ServiceBaseUpdating = 512,
      /// <summary>La conversion de la base du service a échoué</summary>
      ServiceBaseConversionError = 513,
      /// <summary>Zone d'échange de fichiers du service pleine</summary>
      ServiceDownloadFull = 514,
      /// <summary>Base de données du service endommagée</summary>
      ServiceBaseFatalError = 515,

      /// <summary>Le poste doit être lié à une caisse (numéro absent ou déjà pris)</summary>
      CaisseBindNeeded = 517,

      /// <summary>Connexion refusée (utilisateur, mot de passe, horaires ou accès extérieur)</summary>
      LoginRefused = 530,
   }
}
