namespace RepClients.Utilitaires
{
    using LoadResources;

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Xml.Serialization;

    /// <summary>
    /// XmlSerializer writes public fields and read-write properties, so each public member below is
    /// carried to the relaunch helper.
    /// </summary>
    [Serializable]
    public class UpdateParams
    {
        /// <summary>Le nom du service</summary>
        public static string SERVICE_NAME = LoadPack.StringFormat("Service de réplication {0}", LoadPack.ProductName);

        public enum ExecutingMethod
        {
            /// <summary>Via l'interface grapgique</summary>
            FrontEnd,
            
            /// <summary>En tant que programme de la console</summary>
            Console,

            /// <summary>En tant que service</summary>
            Service
        }

        /// <summary>Liste des programmes devant être mis à jour.</summary>
        public string[] Patcher
        {
            // Returns a copy, so changing the array leaves Patches as it was.
            get { return Patches.ToArray(); }
            set
            {
                // Replaces the list rather than appending; a null value throws once the list is
                // already cleared.
                Patches.Clear();
                Patches.AddRange(value);
            }
        }

        /// <summary>Le répertoire de travail du relanceur</summary>
        public string WorkingDir = "";

        /// <summary>Le mode d'éléxecution du relanceur</summary>
        public ExecutingMethod ExeMode = ExecutingMethod.Console;

        /// <summary>Chemin vers le fichier à exécuter</summary>
        public string ExeFullFile = "";

        /// <summary>Le identificateur du service à éxécuter</summary>
        public string ServiceName = "";

        /// <summary>Le fichier de configuration</summary>
        public string ConfFile = "";

        /// <summary>L'identificateur du processus à surveiller</summary>
        public int ProcessId = Process.GetCurrentProcess().Id;

        /// <summary>
        /// Serialized with the user and password, so the encoded text holds login details
        /// unencrypted, only Base64-encoded.
        /// </summary>
        public string Host = "";

        /// <summary>Le port de réplication</summary>
        public int Port = 3000;

        /// <summary>L'utilisateur</summary>
        public string User = "";

        /// <summary>Le mot de passe.</summary>
        public string Password = "";

        /// <summary>Liste des programmes devant être mis à jour.</summary>
        public List<string> Patches = new List<string>();

        /// <summary>
        /// Créer les paramètres par défaut
        /// </summary>
        public UpdateParams()
        {
            // The service name is always reset to SERVICE_NAME, here and again after reading, so a
            // value taken from the text never lasts.
            this.ServiceName = UpdateParams.SERVICE_NAME;
        }

        /// <summary>Créer une chaine décrivant la config.</summary>
        /// <returns>La chaine des paramètres</returns>
        public string CreateParams()
        {
            var stringWriter = new StringWriter();
            try
            {
                XmlSerializer format = new XmlSerializer(typeof(UpdateParams));
                format.Serialize(stringWriter, this);
                // Base64 keeps the XML on one line with no quotes or spaces, so it fits in a
                // command argument and is read back with a single ReadLine.
                byte[] bytes = Encoding.UTF8.GetBytes(stringWriter.GetStringBuilder().ToString());
                return Convert.ToBase64String(bytes);
            }
            finally
            {
                stringWriter.Close();
            }
        }

        /// <summary>Lire le fichier et supprimmer le.</summary>
        /// <param name="Filename">Fichier a utiliser puis delete.</param>
        /// <returns>Retourne la config contenue dans le fichier.</returns>
        public static UpdateParams ReadFromArgsFile(string Filename)
        {
            try
            {
                // Only the first line is read; SaveIntoArgsFile writes the whole encoded text on
                // that one line.
                var reader = new StreamReader(Filename, Encoding.UTF8);
                try
                {
                    var cnf = reader.ReadLine();
                    return GetFrom(cnf);
                }
                finally
                {
                    reader.Close();
                }
            }

                // sur delete le fichier de config pour pas que les mots de passe restent stocke en clair sur le disque.
            finally
            {
                // Runs even when reading or decoding fails, so the file is deleted in every case,
                // and it can be read only once.
                File.Delete(Filename);
            }
        }

        /// <summary>Sauvegarder les paramètres dans un fichier.</summary>
        /// <returns>Retourne le chemin complet du fichier.</returns>
        public string SaveIntoArgsFile()
        {
            // comme c'est un fichier où il va y avoir tous les paramètres de configuration,
            // génération a partir d'ici pour stocker les infos le moins possible
            var Filename = Path.GetTempFileName();
            try
            {
                // Overwrites the empty file that GetTempFileName has just created.
                var writer = new StreamWriter(Filename, false, Encoding.UTF8);
                try
                {
                    writer.WriteLine(CreateParams());
                }
                finally
                {
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                // If writing fails, the temporary file is removed so no partial settings stay on
                // disk.
                File.Delete(Filename);
                throw e;
            }
            return Filename;
        }

        /// <summary>Extrait les param depuis un string.</summary>
        /// <param name="args">Donnée a base de BASE64 a decoder ensuite.</param>
        /// <returns>Retourne les parametres contenu dans la chaine.</returns>
        public static UpdateParams GetFrom(string args)
        {
            // Throws FormatException when the text is not valid Base64, and a null args also
            // throws, before any XML is read.
            var stringReader = new StringReader(Encoding.UTF8.GetString(Convert.FromBase64String(args)));
            try
            {
                XmlSerializer format = new XmlSerializer(typeof(UpdateParams));
                UpdateParams config = (UpdateParams)format.Deserialize(stringReader);
                config.ServiceName = UpdateParams.SERVICE_NAME;
                return config;
            }
            finally
            {
                stringReader.Close();
            }
        }
    }

}
