using System;
using System.Collections.Generic;
using System.IO;

namespace VReport.Utilitaires
{
    #region Classes

    /// <summary>
    /// Gestion des données dans un fichier temporaire
    /// </summary>
    public class TmpDataFile : IDisposable
    {
        #region class TmpDataFileEntry

        /// <summary>
        /// Entrée d'élement dans le fichier de stockage
        /// </summary>
        private class TmpDataFileEntry
        {
            /// <summary>
            /// Position du stockage dans le fichier de données
            /// </summary>
            public Int64 Offset;
            /// <summary>
            /// Taille de l'élement stocké dans le fichier de données
            /// </summary>
            public Int64 Size;
        }

        #endregion

        #region class NotFoundException

        /// <summary>
        /// Exception pour le typage des erreurs de valeur non trouvée
        /// </summary>
        public class NotFoundException : Exception
        {
            /// <summary>
            /// Référence de la valeur à chercher
            /// </summary>
            public String SearchRef;

            /// <summary>
            /// Constructeur
            /// </summary>
            /// <param name="Data"></param>
            public NotFoundException(String Data)
                : base(LoadResources.LoadPack.Translate("L'élement n'a pas été trouvé dans les données temporaires"))
            {
                // Keeps the Id that was looked up, so callers can tell which value is missing.
                SearchRef = Data;
            }
        }

        #endregion
        
        #region Properties

        // Table de correspondance entre une référence et sa position dans le fichier
        private readonly Dictionary<String, TmpDataFileEntry> _Refs = new Dictionary<string, TmpDataFileEntry>();
        // Fichier des données stockées
        private FileStream _DataFile = null;

        #endregion

        #region Constructeurs/Destructeurs

        /// <summary>
        /// Constructeur
        /// </summary>
        public TmpDataFile()
        {
            // GetTempFileName creates an empty file with a unique name; FileMode.Create opens that
            // same file, truncating it, so the store starts empty.
            _DataFile = new FileStream(Path.GetTempFileName(), FileMode.Create);
        }

        /// <summary>
        /// Destructeur
        /// </summary>
        ~TmpDataFile()
        {
            // Fermeture du fichier de données
            Dispose();
        }

        #endregion

        #region Méthodes

        #region - IDisposable implementation -

        /// <summary>
        /// Lancer la fermeture et la suppression du cache
        /// </summary>
        public void Dispose()
        {
            // Fermeture du fichier de données
            lock (_Refs)
            {
                // Vidage de la table de référence
                _Refs.Clear();

                // Fermeture du fichier
                if (_DataFile != null)
                {
                    // Récupération du nom du fichier
                    String File = _DataFile.Name;

                    // Fermeture du fichier de données
                    _DataFile.Close();
                    // Setting the field to null makes a second Dispose call, including the one
                    // from the finalizer, skip this block.
                    _DataFile.Dispose();
                    _DataFile = null;

                    // Suppression du fichier de l'espace disque
                    System.IO.File.Delete(File);
                }
            }
        }

        #endregion

        /// <summary>
        /// Indique si une valeur est stockée pour la référence donnée
        /// </summary>
        /// <param name="Id">ID de la valeur à chercher</param>
        /// <returns>Vrai si la valeur est présente dans les données temporaires</returns>
        public Boolean Exists(String Id)
        {
            // Reads the table under the same lock as the writers.
            lock (_Refs)
            {
                return _Refs.ContainsKey(Id);
            }
        }
        
        /// <summary>
        /// Lecture d'une valeur stockée dans un tableau de valeurs
        /// </summary>
        /// <param name="Id">ID de la valeur à récupérer</param>
        /// <returns>Objet stocké dans le fichier sous forme d'un tableau d'octets</returns>
        public Byte[] GetValue(String Id)
        {
            // The lookup runs inside the lock that StoreValue and Dispose take, and after Dispose
            // the table is empty, so any Id raises NotFoundException.
            lock (_Refs)
            {
                if (!_Refs.ContainsKey(Id)) throw new NotFoundException(Id);
                
                // Récupération de l'entrée
                TmpDataFileEntry Entry = _Refs[Id];

                // Placement au début de la zone de stockage de la valeur
                _DataFile.Seek(Entry.Offset, SeekOrigin.Begin);
                
                // Lecture de la valeur dans le fichier
                Byte[] Image = new Byte[Entry.Size];
                // A single Read call is used; the byte count it returns is not checked against
                // Entry.Size.
                _DataFile.Read(Image, 0, Image.Length);

                // Renvoi de la valeur
                return Image;
            }
        }

        /// <summary>
        /// Ajoute une entrée de valeur écrite dans le fichier temporaire des valeurs appelées
        /// </summary>
        /// <param name="Id">ID de la valeur à stocker</param>
        /// <param name="Value">Valeur à stocker</param>
        public void StoreValue(String Id, Byte[] Value)
        {
            // Seek, offset capture, index update and write share the file position, so they have
            // to run together inside this lock.
            lock (_Refs)
            {
                // Placement à la fin du fichier
                _DataFile.Seek(0, SeekOrigin.End);

                // Création de l'entrée
                TmpDataFileEntry Entry = new TmpDataFileEntry();
                // Offset is taken after seeking to the end, so each value is appended after all
                // earlier ones and offsets never overlap.
                Entry.Offset = _DataFile.Position;
                Entry.Size = Value.Length;

                // Ajout de la référence dans la table d'index
                _Refs.Add(Id, Entry);

                // Écriture de la valeur dans le fichier de données
                _DataFile.Write(Value, 0, Value.Length);
            }
        }

        #endregion
    }

    #endregion
}
