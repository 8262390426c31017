using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using LoadResources;

namespace IOLicence
{
    /// <summary>
    /// Licence d'un service de réplication (licence.xml du répertoire de licence, ou chaîne XML
    /// transmise par le service). Forme du fichier :
    /// <code>
    /// &lt;licence&gt;
    ///   &lt;option name="Serial"&gt;...&lt;/option&gt;            (un élément par IOLicenceOptions accordée)
    ///   &lt;option name="OptionMobile" validuntil="2027-01-31"&gt;1&lt;/option&gt;   (OptionModifierType.ValidUntil)
    ///   &lt;jeton type="2"&gt;3,4,5&lt;/jeton&gt;                 (droits accordés par type de jeton, TokenKind en numéro)
    ///   &lt;signature&gt;...&lt;/signature&gt;                    (signature RSA/SHA1 de l'éditeur, en base64)
    /// &lt;/licence&gt;
    /// </code>
    /// Une licence n'est acceptée que si la signature de l'éditeur est vérifiée et si elle n'a pas
    /// expiré depuis plus de 15 jours. Une licence refusée lève une exception et ne change rien.
    /// Le constructeur sans paramètre donne la licence vide : aucune option, aucun droit.
    /// </summary>
    public class IOLicence
    {
        /// <summary>
        /// Jours de grâce après la date d'expiration (le poste client prévient pendant ce délai).
        /// </summary>
        private const int _JoursDeGrace = 15;

        /// <summary>
        /// Date rendue pour une licence sans expiration ; loin de DateTime.MaxValue pour que
        /// l'appelant puisse encore y ajouter les jours de grâce.
        /// </summary>
        private static readonly DateTime _SansExpiration = new DateTime(9999, 1, 1);

        /// <summary>
        /// Clés publiques RSA (format XML) de l'éditeur qui signe les licences. La clé de l'éditeur
        /// ne figure pas dans le code : tant qu'elle n'est pas ajoutée ici, aucune licence n'est
        /// acceptée.
        /// </summary>
        private static readonly string[] _ClesEditeur = new string[0];

        private Dictionary<IOLicenceOptions, string> _Options = new Dictionary<IOLicenceOptions, string>();
        private Dictionary<IOLicenceOptions, DateTime> _ValidUntil = new Dictionary<IOLicenceOptions, DateTime>();
        private Dictionary<TokenKind, string> _TokenRights = new Dictionary<TokenKind, string>();

        public IOLicence()
        {
        }

        public string LicenceID
        {
            get { return GetOption(IOLicenceOptions.Serial); }
        }

        public string Name
        {
            get { return GetOption(IOLicenceOptions.Name); }
        }

        public string Passphrase
        {
            get { return GetOption(IOLicenceOptions.Passphrase); }
        }

        /// <summary>
        /// Nombre de magasins accordés (0 si la licence n'en donne pas).
        /// </summary>
        public int Magasins
        {
            get
            {
                int nb;
                if (Int32.TryParse(GetOption(IOLicenceOptions.NbMagasins), NumberStyles.Integer, CultureInfo.InvariantCulture, out nb))
                    return nb;
                return 0;
            }
        }

        /// <summary>
        /// Valeur d'une option ; "" si la licence ne l'accorde pas ou si sa date de validité est
        /// passée.
        /// </summary>
        public string GetOption(IOLicenceOptions Option)
        {
            string value;
            if (!_Options.TryGetValue(Option, out value))
                return "";
            DateTime until;
            if (_ValidUntil.TryGetValue(Option, out until) && DateTime.Now.Date > until)
                return "";
            return value;
        }

        /// <summary>
        /// Une option est accordée si sa valeur n'est ni vide ni "0".
        /// </summary>
        public bool HaveOption(IOLicenceOptions Option)
        {
            string value = GetOption(Option).Trim();
            return value != "" && value != "0";
        }

        public bool ContainsAll(params IOLicenceOptions[] Options)
        {
            if (Options == null)
                return true;
            foreach (IOLicenceOptions option in Options)
                if (!HaveOption(option))
                    return false;
            return true;
        }

        /// <summary>
        /// Vrai si chacun des spécifiques client demandés figure dans l'option Specifics (liste
        /// séparée par des virgules ou des points-virgules).
        /// </summary>
        public bool ContainsAllSpecifics(string[] Specifics)
        {
            if (Specifics == null)
                return true;
            List<string> granted = new List<string>();
            foreach (string s in GetOption(IOLicenceOptions.Specifics).Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                granted.Add(s.Trim());
            foreach (string needed in Specifics)
                if (!granted.Contains((needed ?? "").Trim()))
                    return false;
            return true;
        }

        /// <summary>
        /// Date d'expiration (option ExpirationDate, format aaaa-mm-jj) ; le 1er janvier 9999 pour
        /// une licence sans expiration.
        /// </summary>
        public DateTime GetExpirationDate()
        {
            string value = GetOption(IOLicenceOptions.ExpirationDate).Trim();
            if (value == "")
                return _SansExpiration;
            return DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Vrai une fois passés les 15 jours de grâce qui suivent l'expiration.
        /// </summary>
        internal bool IsExpired()
        {
            DateTime expiration = GetExpirationDate();
            return DateTime.Now.Date.AddDays(-_JoursDeGrace) > expiration;
        }

        /// <summary>
        /// Droits que la licence accorde au type de jeton (aucun si elle n'en parle pas ou si elle
        /// a expiré depuis plus de 15 jours).
        /// </summary>
        internal Rights GetTokenRights(TokenKind Kind)
        {
            string rights;
            if (IsExpired() || !_TokenRights.TryGetValue(Kind, out rights))
                return new Rights(false);
            return Rights.FromString(rights, false);
        }

        /// <summary>
        /// Charge la licence depuis un fichier ; lève une exception si elle est refusée.
        /// </summary>
        public void LoadLicenceFromDisk(string FileName)
        {
            LoadFromXml(File.ReadAllText(FileName, Encoding.UTF8));
        }

        /// <summary>
        /// Licence transmise sous forme de chaîne XML ; lève une exception si elle est refusée.
        /// </summary>
        public static IOLicence CreateLicenceFromString(string Xml)
        {
            IOLicence licence = new IOLicence();
            licence.LoadFromXml(Xml);
            return licence;
        }

        private void LoadFromXml(string Xml)
        {
            if (String.IsNullOrEmpty(Xml))
                throw new Exception(LoadPack.Translate("Aucune licence !"));

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(Xml);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "licence")
                throw new Exception(LoadPack.Translate("Ce document n'est pas une licence !"));

            Dictionary<IOLicenceOptions, string> options = new Dictionary<IOLicenceOptions, string>();
            Dictionary<IOLicenceOptions, DateTime> validUntil = new Dictionary<IOLicenceOptions, DateTime>();
            Dictionary<TokenKind, string> tokenRights = new Dictionary<TokenKind, string>();
            StringBuilder signedText = new StringBuilder();
            string signature = "";

            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;
                switch (element.Name)
                {
                    case "option":
                        {
                            string name = element.GetAttribute("name");
                            string until = element.GetAttribute("validuntil");
                            signedText.Append("option:").Append(name).Append('=').Append(element.InnerText);
                            if (until != "")
                                signedText.Append('@').Append(until);
                            signedText.Append('\n');
                            IOLicenceOptions option = (IOLicenceOptions)Enum.Parse(typeof(IOLicenceOptions), name);
                            options[option] = element.InnerText;
                            if (until != "")
                                validUntil[option] = DateTime.ParseExact(until, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        }
                        break;
                    case "jeton":
                        {
                            string type = element.GetAttribute("type");
                            signedText.Append("jeton:").Append(type).Append('=').Append(element.InnerText).Append('\n');
                            tokenRights[(TokenKind)Int32.Parse(type, CultureInfo.InvariantCulture)] = element.InnerText;
                        }
                        break;
                    case "signature":
                        signature = element.InnerText.Trim();
                        break;
                    default:
                        throw new Exception(LoadPack.StringFormat("Elément «{0}» inconnu dans la licence !", element.Name));
                }
            }

            VerifySignature(Encoding.UTF8.GetBytes(signedText.ToString()), signature);

            IOLicence loaded = new IOLicence();
            loaded._Options = options;
            loaded._ValidUntil = validUntil;
            loaded._TokenRights = tokenRights;
            DateTime expiration = loaded.GetExpirationDate();
            if (loaded.IsExpired())
                throw new Exception(LoadPack.StringFormat("La licence a expiré le {0} !", expiration.ToShortDateString()));

            _Options = options;
            _ValidUntil = validUntil;
            _TokenRights = tokenRights;
        }

        internal static void VerifySignature(byte[] Data, string Signature)
        {
            if (Signature == "")
                throw new Exception(LoadPack.Translate("La licence n'est pas signée !"));
            byte[] signature = Convert.FromBase64String(Signature);
            byte[] hash;
            using (SHA1 sha1 = SHA1.Create())
                hash = sha1.ComputeHash(Data);
            foreach (string key in _ClesEditeur)
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(key);
                    if (rsa.VerifyHash(hash, CryptoConfig.MapNameToOID("SHA1"), signature))
                        return;
                }
            }
            throw new Exception(LoadPack.Translate("La signature de la licence n'est pas correcte, rien ne prouve que cette licence a été émise par l'éditeur !"));
        }
    }
}
