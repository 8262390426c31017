using System;
using System.Globalization;
using System.Security;
using System.Xml;

namespace IOLicence
{
    /// <summary>
    /// Jeton d'origine, tel qu'il est enregistré dans rep_token.xml_def :
    /// <code>&lt;orgtoken type="2" uid="..." expire="2027-12-31T00:00:00" /&gt;</code>
    /// (type = TokenKind en numéro).
    /// </summary>
    public class OriginalToken
    {
        private readonly TokenKind _Kind;
        private readonly string _Uid;
        private readonly DateTime _DateExpire;

        private OriginalToken(TokenKind Kind, string Uid, DateTime DateExpire)
        {
            _Kind = Kind;
            _Uid = Uid;
            _DateExpire = DateExpire;
        }

        public TokenKind Kind
        {
            get { return _Kind; }
        }

        public string Uid
        {
            get { return _Uid; }
        }

        public DateTime DateExpire
        {
            get { return _DateExpire; }
        }

        public static OriginalToken LoadFromXml(string Xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(Xml);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "orgtoken")
                throw new Exception(LoadResources.LoadPack.Translate("Ce document n'est pas un jeton !"));
            return new OriginalToken(
                (TokenKind)Int32.Parse(root.GetAttribute("type"), CultureInfo.InvariantCulture),
                root.GetAttribute("uid"),
                DateTime.ParseExact(root.GetAttribute("expire"), "s", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Définition XML du jeton, relue par LoadFromXml.
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "<orgtoken type=\"{0}\" uid=\"{1}\" expire=\"{2}\" />",
                (int)_Kind, SecurityElement.Escape(_Uid), _DateExpire.ToString("s", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Droits maximum d'un jeton de ce type : ceux que la licence lui accorde. Sans licence,
        /// aucun droit. Les droits d'un utilisateur sont ceux de son profil ET ceux-ci.
        /// </summary>
        public static Rights GetMasterRights(IOLicence Licence, TokenKind Kind)
        {
            if ((object)Licence == null)
                return new Rights(false);
            return Licence.GetTokenRights(Kind);
        }
    }
}
