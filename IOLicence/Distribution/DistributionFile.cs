using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace IOLicence.Distribution
{
    /// <summary>
    /// Fichier de distribution : enveloppe les données d'un objet (paramètres d'une édition,
    /// formats d'étiquettes...) pour les échanger entre installations.
    /// Sur disque : &lt;distribution&gt;&lt;data&gt;(T en XML)&lt;/data&gt;&lt;signature&gt;(base64)&lt;/signature&gt;&lt;/distribution&gt;.
    /// Le fichier n'est authentifié que si sa signature des données vérifie avec une clé de l'éditeur.
    /// </summary>
    /// <typeparam name="T">Type des données distribuées</typeparam>
    public class DistributionFile<T> where T : new()
    {
        /// <summary>
        /// Les données distribuées
        /// </summary>
        public T Data;

        private bool _IsAuthentified = false;

        /// <summary>
        /// Vrai si le fichier lu porte une signature de l'éditeur sur ses données
        /// </summary>
        public bool IsAuthentified
        {
            get { return _IsAuthentified; }
        }

        /// <summary>
        /// Fichier de distribution vide, prêt à être rempli
        /// </summary>
        public DistributionFile()
        {
            Data = new T();
        }

        /// <summary>
        /// Fichier de distribution des données passées
        /// </summary>
        public DistributionFile(T Data)
        {
            this.Data = Data;
        }

        /// <summary>
        /// Lit un fichier de distribution ; sans signature valide il est lu mais non authentifié
        /// </summary>
        public static DistributionFile<T> ImportFromStdAuthArchiveXml(Stream Source)
        {
            XmlDocument Doc = new XmlDocument();
            Doc.Load(Source);
            XmlElement Donnees = Doc.DocumentElement["data"];
            if (Doc.DocumentElement.Name != "distribution" || Donnees == null)
                throw new Exception(LoadResources.LoadPack.Translate("Ce fichier n'est pas un fichier de distribution !"));

            DistributionFile<T> Result = new DistributionFile<T>();
            using (StringReader Reader = new StringReader(Donnees.InnerText))
                Result.Data = (T)new XmlSerializer(typeof(T)).Deserialize(Reader);
            XmlElement Signature = Doc.DocumentElement["signature"];
            if (Signature != null && Signature.InnerText.Trim() != "")
            {
                // Une signature qui ne vérifie avec aucune clé de l'éditeur laisse le fichier non authentifié
                try
                {
                    IOLicence.VerifySignature(Encoding.UTF8.GetBytes(Donnees.InnerText), Signature.InnerText.Trim());
                    Result._IsAuthentified = true;
                }
                catch (Exception) { }
            }
            return Result;
        }

        /// <summary>
        /// Ecrit le fichier de distribution des données (sans signature : seul l'éditeur signe)
        /// </summary>
        public void Save(string FileName)
        {
            StringBuilder Texte = new StringBuilder();
            using (StringWriter Writer = new StringWriter(Texte))
                new XmlSerializer(typeof(T)).Serialize(Writer, Data);
            XmlDocument Doc = new XmlDocument();
            XmlElement Racine = Doc.CreateElement("distribution");
            Doc.AppendChild(Racine);
            Racine.AppendChild(Doc.CreateElement("data")).InnerText = Texte.ToString();
            Doc.Save(FileName);
        }
    }
}
