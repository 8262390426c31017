using System;

namespace RepClient.Utilitaires
{
	/// <summary>
	/// Cette classe décrit les paramètres de mise à jour d'une application
	/// </summary>
  [Serializable]
  public class UpdateParams
  {
    /// <summary>
    /// Méthode d'exécution
    /// </summary>
    public enum ExecutingMethod
    {
      FrontEnd = 0,
      Console = 1,
      Service = 2,
    }

    public string[]  Patcher
          {
            get {
              return Patches.ToArray();
            }
            set {
              Patches.Clear();
              Patches.AddRange (value);
            }
          } // Patches à appliquer...

    public string      WorkingDir = "";
    public ExecutingMethod ExeMode = ExecutingMethod.FrontEnd;
    public string      ExeFullFile = ""; // Le chemin relatif du programme a exécuté APRES MAJ
    public string      ServiceName = ""; // Le nom du service à exécuter
    public string      ConfFile = ""; // Le fichier de configuration
    public int         ProcessId = System.Diagnostics.Process.GetCurrentProcess().Id; // L'ID de notre progam
    public string      Host = "";
    public int         Port = 3000;
    public string      User = "";
    public string      Password = "";

    public System.Collections.Generic.List<string> Patches = new System.Collections.Generic.List<string>();

      public UpdateParams ()
          {

          }

      public string CreateParams ()
      {
       System.IO.StringWriter OutF = new System.IO.StringWriter();
       try
         {
          // On serialize l'objet dans un flux de sortie
          System.Xml.Serialization.XmlSerializer Serializer = new System.Xml.Serialization.XmlSerializer(typeof(UpdateParams));
          Serializer.Serialize (OutF, this);

          return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes (OutF.GetStringBuilder().ToString()));
         }
       finally
         {
          OutF.Close();
         }
      }

      public static UpdateParams ReadFromArgsFile (string Filename)
        {
            try
              {
               System.IO.StreamReader reader = new System.IO.StreamReader(Filename, System.Text.Encoding.UTF8);

               try
                 {
                   // chargement des données
                   string URI = reader.ReadLine();

                   return GetFrom (URI);
                 }
              finally
                 {
                   reader.Close();
                 }
             } // try
           finally
             {
               // Suppression !
               System.IO.File.Delete (Filename);
             }
        }


      /// <summary>
      /// Creer un fichier temporaire avec les paramètres pour update
      /// </summary>
      /// <returns>Le nom du fichier contenant les paramètres (Il faut le detruire ensuite !!)</returns>
      public string SaveIntoArgsFile()
        {
            string outputFile = System.IO.Path.GetTempFileName();
            try
              {
                System.IO.StreamWriter writer = new System.IO.StreamWriter(outputFile, false, System.Text.Encoding.UTF8);
                try
                  {
                    writer.Write (CreateParams());
                  }
                finally
                  {
                    writer.Close();
                  }
              }
          catch (Exception EX)
              {
                System.IO.File.Delete (outputFile);
                throw EX;
              }


          return outputFile;
        }

      public static UpdateParams GetFrom (string args)
      {
       System.IO.StringReader InF = new System.IO.StringReader(System.Text.Encoding.UTF8.GetString (Convert.FromBase64String (args)));
       try
         {
          // On désérialise l'objet depuis le flux d'entrée
          System.Xml.Serialization.XmlSerializer Serializer = new System.Xml.Serialization.XmlSerializer(typeof(UpdateParams));

          System.Xml.XmlReaderSettings ReaderSettings = new System.Xml.XmlReaderSettings();
          ReaderSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
          ReaderSettings.XmlResolver = null;

          return (UpdateParams) Serializer.Deserialize (System.Xml.XmlReader.Create (InF, ReaderSettings));
         }
       finally
         {
          InF.Close();
         }
      }
  }

}
