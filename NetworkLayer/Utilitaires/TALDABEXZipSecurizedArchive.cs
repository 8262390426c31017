namespace NetworkLayer.Utilitaires
{
    #region ZipSecurizedArchiveReader

    /// <summary>
    /// Stream used to decrompress a zip archive, with secure hash generation
    /// </summary>
    public sealed class ZipSecurizedArchiveReader : ICSharpCode.SharpZipLib.Zip.ZipInputStream
    {
        private bool _SansDossier = false;
        /// <summary>
        /// Valeur indiquant s'il faut ou non enlever les dossiers dans les archives décompressées
        /// </summary>
        public bool SansDossier
        {
            get { return _SansDossier; }
            set { _SansDossier = value; }
        }

        System.Security.Cryptography.RSACryptoServiceProvider[] _publicKeys = null;

        /// <summary>
        /// Constructor of a simple non crypted zip archive,
        /// with a secure hash check of all non crypted archived files.
        /// </summary>
        /// <param name="stream">Stream on a zip archive</param>
        /// <param name="publicKey">Clé publique pour vérification de la signature du hash de l'archive</param>
        public ZipSecurizedArchiveReader(System.IO.Stream stream, params System.Security.Cryptography.RSACryptoServiceProvider[] publicKey)
            : base(stream)
        {
            this.Password = "";
            _publicKeys = publicKey;
            if (_publicKeys == null)
                _publicKeys = new System.Security.Cryptography.RSACryptoServiceProvider[0];
        }

        /// <summary>
        /// Constructor of a simple non crypted zip archive,
        /// with a secure hash check of all non crypted archived files.
        /// </summary>
        /// <param name="stream">Stream on a zip archive</param>
        public ZipSecurizedArchiveReader(System.IO.Stream stream)
            : this(stream, null) { }

        /// <summary>
        /// Open an archive by decompressing it to a given directory
        /// </summary>
        /// <param name="Pathdir">Directory to expand to</param>
        public void ExpandTo(string Pathdir)
        {
            Pathdir = Pathdir.TrimEnd('/', '\\');
            string rootFull = System.IO.Path.GetFullPath(Pathdir + "/");
            byte[] hashOriginelb = null;

            System.Security.Cryptography.HashAlgorithm hasher = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            hasher.Initialize();
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, byte[]>> pending = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, byte[]>>();
            ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
            while ((theEntry = this.GetNextEntry()) != null)
            {
                string directoryName = "";
                string pathToCreate = "";
                if (_SansDossier)
                {
                    pathToCreate = System.IO.Path.GetFileName(theEntry.Name);
                    directoryName = Pathdir;
                }
                else
                {
                    directoryName = Pathdir + "/" + System.IO.Path.GetDirectoryName(theEntry.Name);
                    pathToCreate = System.IO.Path.GetFileName(theEntry.Name);
                }

                // create directory
                if (directoryName.Length > 0)
                {
                    _AssertInside(rootFull, directoryName + "/");
                    System.IO.Directory.CreateDirectory(directoryName);
                }
                if (pathToCreate != "")
                {
                    // Buffer for extracted data
                    if (pathToCreate == "hash.md5")
                    {
                        using (System.IO.MemoryStream outLelb = new System.IO.MemoryStream())
                        {
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = this.Read(data, 0, data.Length);
                                if (size > 0) outLelb.Write(data, 0, size);
                                else break;
                            }
                            string hashBase64 = System.Text.Encoding.ASCII.GetString(outLelb.GetBuffer(), 0, (int)outLelb.Length);
                            hashOriginelb = System.Convert.FromBase64String(hashBase64);
                        }
                    }
                    else
                    {
                        string fileName = "";
                        if (_SansDossier)
                        {
                            fileName = Pathdir + "/" + pathToCreate;
                        }
                        else
                        {
                            fileName = Pathdir + "/" + theEntry.Name;
                        }
                        _AssertInside(rootFull, fileName);
                        using (System.IO.Stream streamWriter = _publicKeys.Length > 0 ? new System.IO.MemoryStream() : System.IO.File.Create(fileName))
                        {
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = this.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                    hasher.TransformBlock(data, 0, size, data, 0);
                                }
                                else break;
                            }
                            if (streamWriter is System.IO.MemoryStream)
                                pending.Add(new System.Collections.Generic.KeyValuePair<string, byte[]>(fileName, ((System.IO.MemoryStream)streamWriter).ToArray()));
                        }
                    }
                }
            }

            hasher.TransformFinalBlock(new byte[1], 0, 0); //simuler une fin de bloc hashé
            if ((_publicKeys != null) && (_publicKeys.Length > 0))
            {
                if (hashOriginelb == null)
                    throw new System.Exception(LoadResources.LoadPack.Translate("Aucune signature dans l'archive ?"));
                foreach (var pk in _publicKeys)
                {
                    if (pk.VerifyHash(hasher.Hash, System.Security.Cryptography.CryptoConfig.MapNameToOID("SHA1"), hashOriginelb))
                    {
                        _WriteAll(pending);
                        return;
                    }
                }
                throw new System.Exception(LoadResources.LoadPack.Translate("La signature fournie avec l'archive n'est pas correcte, rien ne prouve que cette archive a été émise par un prestataire de confiance !"));
            }
        }

        private static void _WriteAll(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, byte[]>> pending)
        {
            foreach (var item in pending)
                System.IO.File.WriteAllBytes(item.Key, item.Value);
        }

        private static void _AssertInside(string rootFull, string path)
        {
            if (!System.IO.Path.GetFullPath(path).StartsWith(rootFull, System.StringComparison.OrdinalIgnoreCase))
                throw new System.Exception(LoadResources.LoadPack.Translate("L'archive contient un chemin sortant du dossier de destination !"));
        }
    }

    #endregion

    /// <summary>
    /// Stream used to compress an archive, with secure hash generation
    /// </summary>
    public sealed class ZipSecurizedArchive : ICSharpCode.SharpZipLib.Zip.ZipOutputStream
    {
        private System.Security.Cryptography.HashAlgorithm hasher = new System.Security.Cryptography.SHA1CryptoServiceProvider();

        /// <summary>
        /// Constructor of a simple non crypted zip archive,
        /// with a secure hash of all non crypted archived files.
        /// </summary>
        /// <param name="stream">Stream on a zip archive</param>
        public ZipSecurizedArchive(System.IO.Stream stream)
            : base(stream)
        {
            this.Password = "";
            this.SetLevel(5);
            hasher.Initialize();
        }

        /// <summary>
        /// Add a new file into the archive
        /// </summary>
        /// <param name="SourceFilename">Source file path</param>
        /// <param name="NameIntoArchive">Zip name</param>
        public void AddFile(string SourceFilename, string NameIntoArchive)
        {
            using (System.IO.FileStream fs = new System.IO.FileStream(SourceFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                AddStream(NameIntoArchive, fs);
            }
        }

        /// <summary>
        /// Ajoute un flux de données dans l'archive crypté
        /// </summary>
        /// <param name="NameIntoArchive">Nom du nouveau fichier dans l'archive</param>
        /// <param name="StreamToAdd">Flux à ajouter dans l'archive</param>
        public void AddStream(string NameIntoArchive, System.IO.Stream StreamToAdd)
        {
            byte[] data = new byte[4096];
            NameIntoArchive = NameIntoArchive.Replace(System.IO.Path.DirectorySeparatorChar, '/');
            if (NameIntoArchive.StartsWith("./")) NameIntoArchive = NameIntoArchive.Substring(2);
            this.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(NameIntoArchive));
            int length = 0;
            do
            {
                length = StreamToAdd.Read(data, 0, data.Length);
                if (length > 0)
                    this.Write(data, 0, length);
            } while (length > 0);
        }

        /// <summary>
        /// Ajoute un flux non hashé dans l'archive
        /// </summary>
        /// <param name="NameIntoArchive">Nom du nouveau fichier dans l'archive</param>
        /// <param name="StreamToAdd">Flux à ajouter dans l'archive</param>
        public void AddNonProtectedStream(string NameIntoArchive, System.IO.Stream StreamToAdd)
        {
            byte[] data = new byte[4096];
            this.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(NameIntoArchive));
            int length = 0;
            do
            {
                length = StreamToAdd.Read(data, 0, data.Length);
                if (length > 0)
                    base.Write(data, 0, length);
            } while (length > 0);
        }

        /// <summary>
        /// Write all processed zip datas into output stream
        /// </summary>
        /// <param name="buffer">Source datas</param>
        /// <param name="offset">Source offset</param>
        /// <param name="count">Source length to write</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            base.Write(buffer, offset, count);
            hasher.TransformBlock(buffer, offset, count, buffer, offset);   //Calculer le hash
        }

        /// <summary>
        /// Close and save archive
        /// </summary>
        public void Close(System.Security.Cryptography.RSACryptoServiceProvider rsa)
        {
            hasher.TransformFinalBlock(new byte[1], 0, 0); //simuler une fin de bloc hashé

            //Construire le hachage signé
            string hashSigne = System.Convert.ToBase64String(rsa.SignHash(hasher.Hash, System.Security.Cryptography.CryptoConfig.MapNameToOID("SHA1"))).Replace("-", "");
            //Convertir le hash en tableau d'octets
            byte[] hashbin = System.Text.Encoding.ASCII.GetBytes(hashSigne);
            //Ouvrir un flux sur ces octets
            System.IO.MemoryStream msHash = new System.IO.MemoryStream(hashbin);
            //Ajouter le hash signé au fichier .vcnw
            this.AddNonProtectedStream("hash.md5", msHash);
            //Finir l'opération
            base.Close();
        }
    }
}
