// norroZo.Parametre.MetierParametre : valeurs, fichier local (Local/parametres.xml) et options de
// l'utilisateur. La lecture et l'écriture en base (contextes, réplicateur) sont dans
// MetierParametre.Base.cs.
// Valeurs écrites en texte avec le TypeConverter du type de la valeur par défaut, comme
// Parametrage.ThemeFileContent ; Arrondi et les autres SerializableXml en XML.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using LoadResources;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;

namespace norroZo.Parametre
{
    /// <summary>
    /// Paramètres d'un magasin et d'un profil : valeurs lues dans les lieux demandés (fichier local,
    /// base société, magasin, profil), modifiables puis sauvegardées là où chaque paramètre est rangé.
    /// </summary>
    public partial class MetierParametre : IParamsValues
    {
        /// <summary>
        /// Lieux à lire et à écrire.
        /// </summary>
        public class ParamLocationParam
        {
            /// <summary>
            /// Bit flags start empty and are combined with OR. For example, (COMPANY, DataBase)
            /// sets both bits.
            /// </summary>
            private readonly ParamLocation _Locations = ParamLocation.None;

            public ParamLocationParam(params ParamLocation[] Locations)
            {
                // A null array, from an explicit null argument, leaves the set empty, so every
                // Contains check returns false.
                if (Locations != null)
                    foreach (ParamLocation l in Locations) _Locations |= l;
            }

            public bool Contains(ParamLocation Location)
            {
                // Returns true when any bit of Location is set, so testing a combined mask
                // succeeds if just one of its locations is present.
                return (_Locations & Location) != 0;
            }
        }

        private readonly IOLicence.IOLicence _Licence;
        private readonly ParamsSet _Set;
        private readonly ParamLocationParam _Locations;
        private readonly bool _Specifique;
        private string _No_Magasin;
        private readonly string _No_Profil;
        /// <summary>Nom de l'utilisateur du profil, lu en base avec ses paramètres</summary>
        private string _Utilisateur = "";
        /// <summary>
        /// Keys are matched without case, so "Prix" and "prix" share one entry. Values are stored
        /// as objects of the default's type, or as raw text for keys unknown to _Set.
        /// </summary>
        private readonly Dictionary<string, object> _Valeurs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds the keys changed since the last save. It also serves as the lock that guards
        /// _Valeurs in GetValue and SetValue.
        /// </summary>
        private readonly HashSet<string> _Modifies = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly PreParamsComportement _Comportement = new PreParamsComportement();
        private readonly PreParamsTheme _Theme = new PreParamsTheme();
        private readonly PreParamsGraphs _Graphs = new PreParamsGraphs();

        /// <summary>
        /// Specifique : les valeurs sont propres au lieu (vrai) ou de la base commune (faux).
        /// </summary>
        public MetierParametre(IOLicence.IOLicence Licence, ParamsSet Set, ParamLocationParam Locations, string No_Magasin, string No_Profil, bool Specifique)
        {
            // Set is required because every read, conversion and save looks parameters up in it.
            if (Set == null) throw new ArgumentNullException("Set");
            _Licence = Licence;
            _Set = Set;
            // Without locations, only IniFile is requested, which allows the local file read and
            // no base read.
            _Locations = Locations ?? new ParamLocationParam(ParamLocation.IniFile);
            // Null numbers become "" because the base reads and writes test for "" to skip the
            // store and profile tables.
            _No_Magasin = No_Magasin ?? "";
            _No_Profil = No_Profil ?? "";
            _Specifique = Specifique;
        }

        #region Création et lecture
        /// <summary>
        /// Paramètres sans connexion : seuls les lieux locaux demandés sont lus (fichier local).
        /// </summary>
        public static MetierParametre CreateFromMagasinProfil(IOLicence.IOLicence Licence, ParamsSet Set, ParamLocationParam Locations, string No_Magasin, string No_Profil)
        {
            MetierParametre m = new MetierParametre(Licence, Set, Locations, No_Magasin, No_Profil, false);
            // The user options are read after the local file, so for the same key the user option
            // replaces the file value.
            m.LireFichierLocal();
            m.LireOptionsUtilisateur();
            return m;
        }

        #endregion

        #region Valeurs
        public ParamsSet Set { get { return _Set; } }
        /// <summary>
        /// Unlike No_Profil, the store number can change after construction; null is normalized to
        /// "" for the same "" checks.
        /// </summary>
        public string No_Magasin { get { return _No_Magasin; } set { _No_Magasin = value ?? ""; } }
        public string No_Profil { get { return _No_Profil; } }

        /// <summary>
        /// Valeur lue ou modifiée, sinon la valeur par défaut du paramètre, sinon null.
        /// </summary>
        public object GetValue(string Params_Key)
        {
            object v;
            lock (_Modifies)
                if (Params_Key != null && _Valeurs.TryGetValue(Params_Key, out v)) return v;
            Param p = _Set[Params_Key];
            return p == null ? null : p.DefaultValue;
        }

        public void SetValue(string Params_Key, object Value)
        {
            if (Params_Key == null) throw new ArgumentNullException("Params_Key");
            // The controls set values on the window's thread while Sauvegarde may run on its own
            lock (_Modifies)
            {
                // The value is stored as given, with no conversion to the default's type.
                // Sauvegarde converts it to text only when saving.
                _Valeurs[Params_Key] = Value;
                _Modifies.Add(Params_Key);
            }
        }

        /// <summary>
        /// A missing value gives false. A string value goes through Convert.ToBoolean, which
        /// accepts "True" or "False".
        /// </summary>
        public bool GetBool(string Params_Key) { object v = GetValue(Params_Key); return v != null && Convert.ToBoolean(v, CultureInfo.InvariantCulture); }
        /// <summary>
        /// Only a real Color is returned; anything else, including color text stored under an
        /// undeclared key, gives Color.Empty.
        /// </summary>
        public Color GetColor(string Params_Key) { object v = GetValue(Params_Key); return v is Color ? (Color)v : Color.Empty; }
        public DateTime GetDateTime(string Params_Key) { object v = GetValue(Params_Key); return v == null ? DateTime.MinValue : Convert.ToDateTime(v, CultureInfo.InvariantCulture); }
        public decimal GetDecimal(string Params_Key) { object v = GetValue(Params_Key); return v == null ? 0m : Convert.ToDecimal(v, CultureInfo.InvariantCulture); }
        /// <summary>A font of its own to the caller, who disposes it (VReport's styles do): the setting's, or its declared default, shared by every reader, stays whole</summary>
        public Font GetFont(string Params_Key) { Font f = GetValue(Params_Key) as Font; return f == null ? null : (Font)f.Clone(); }
        /// <summary>
        /// A missing value gives 0. Stored text is parsed with the invariant culture, so
        /// "1.5"-style separators never depend on the user's culture.
        /// </summary>
        public int GetInt32(string Params_Key) { object v = GetValue(Params_Key); return v == null ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture); }
        public long GetInt64(string Params_Key) { object v = GetValue(Params_Key); return v == null ? 0L : Convert.ToInt64(v, CultureInfo.InvariantCulture); }
        public string GetString(string Params_Key) { object v = GetValue(Params_Key); return v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture); }

        /// <summary>
        /// The culture comes from the loaded resource pack, not from the profile's parameters.
        /// </summary>
        public CultureInfo ProfilCulture { get { return LoadPack.CurrentCulture; } }
        public PreParamsComportement Comportement { get { return _Comportement; } }
        public PreParamsTheme Theme { get { return _Theme; } }
        public PreParamsGraphs Graphs { get { return _Graphs; } }
        public IOLicence.IOLicence Licence { get { return _Licence; } }
        public bool Drafting { get; set; }
        /// <summary>
        /// Values never expire: the validity date is always the maximum date.
        /// </summary>
        public DateTime ValidityDate { get { return DateTime.MaxValue; } }
        public string Username { get { return _Utilisateur; } }
        public string XmlFilter { get { return ""; } }
        #endregion

        #region Texte des valeurs
        /// <summary>
        /// The target type is taken from the declared default, not from the text. Example: with a
        /// default of 10 and the text "25", Int32Converter returns 25. With a null or string
        /// default, the text is kept as is.
        /// </summary>
        private object DepuisTexte(Param p, string Texte)
        {
            object defaut = p.DefaultValue;
            if (defaut == null || defaut is string) return Texte;
            Type t = defaut.GetType();
            // Only the default's direct base type is checked. A type two levels below
            // SerializableXml<> falls through to the TypeConverter path.
            if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(SerializableXml<>))
                return t.BaseType.GetMethod("LoadFromXML", new Type[] { typeof(string) }).Invoke(null, new object[] { Texte });
            return TypeDescriptor.GetConverter(t).ConvertFromInvariantString(Texte);
        }

        /// <summary>
        /// This is the reverse of DepuisTexte: null gives "", a string is kept, and a value with a
        /// public parameterless ToXml is written as XML that LoadFromXML reads back. Any other
        /// value uses its TypeConverter with the invariant culture.
        /// </summary>
        private static string VersTexte(object Valeur)
        {
            if (Valeur == null) return "";
            if (Valeur is string) return (string)Valeur;
            System.Reflection.MethodInfo toXml = Valeur.GetType().GetMethod("ToXml", Type.EmptyTypes);
            if (toXml != null) return (string)toXml.Invoke(Valeur, null);
            return TypeDescriptor.GetConverter(Valeur.GetType()).ConvertToInvariantString(Valeur);
        }

        /// <summary>
        /// An undeclared key keeps its raw text under the key as read. A declared key is stored
        /// under p.Name, so the key's case follows the declaration.
        /// </summary>
        private void Lire(string Cle, string Texte)
        {
            Param p = _Set[Cle];
            if (p == null) { _Valeurs[Cle] = Texte; return; }
            // When the conversion throws, the value already held stays: a value from an earlier
            // location, or else the declared default.
            try { _Valeurs[p.Name] = DepuisTexte(p, Texte); }
            catch { /* valeur illisible : la valeur par défaut reste */ }
        }
        #endregion

        #region Fichier local (ParamLocation.IniFile, Xml) : Local/parametres.xml
        private static string FichierLocal
        {
            // The file sits under the application's base directory and is shared by every instance
            // that runs from it. The path is recomputed on each access.
            get { return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Local"), "parametres.xml"); }
        }

        private bool EstLocal(Param p)
        {
            // XMLIMPORT parameters are written to the local file, but LireFichierLocal reads it
            // only when IniFile or Xml is requested.
            return (p.SaveMethod & (ParamLocation.IniFile | ParamLocation.Xml | ParamLocation.XMLIMPORT)) != 0;
        }

        private void LireFichierLocal()
        {
            if (!(_Locations.Contains(ParamLocation.IniFile) || _Locations.Contains(ParamLocation.Xml)) || !File.Exists(FichierLocal)) return;
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources the file refers to are not fetched while it
            // loads.
            doc.XmlResolver = null;
            doc.Load(FichierLocal);
            // Only direct param children of the root are read. A missing key attribute gives "",
            // which goes through Lire as an undeclared key.
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("param"))
                Lire(e.GetAttribute("key"), e.InnerText);
        }

        /// <summary>
        /// Entries already in the file are kept, including keys this instance never declared.
        /// Modified local parameters overwrite their entries, and the whole file is then rewritten
        /// from the merged dictionary.
        /// </summary>
        private void EcrireFichierLocal(string[] Modifies)
        {
            Dictionary<string, string> valeurs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (File.Exists(FichierLocal))
            {
                XmlDocument ancien = new XmlDocument();
                ancien.XmlResolver = null;
                ancien.Load(FichierLocal);
                foreach (XmlElement e in ancien.DocumentElement.SelectNodes("param"))
                    valeurs[e.GetAttribute("key")] = e.InnerText;
            }
            foreach (string cle in Modifies)
            {
                Param p = _Set[cle];
                // An existing entry whose key differs only in case is replaced, because the
                // dictionary ignores case, and the entry takes the declared name.
                if (p != null && EstLocal(p)) valeurs[p.Name] = VersTexte(GetValue(cle));
            }
            // Creates the Local folder on the first save, so Save does not fail when it is
            // missing.
            Directory.CreateDirectory(Path.GetDirectoryName(FichierLocal));
            XmlDocument doc = new XmlDocument();
            XmlElement racine = doc.CreateElement("parametres");
            doc.AppendChild(racine);
            foreach (KeyValuePair<string, string> kv in valeurs)
            {
                XmlElement e = doc.CreateElement("param");
                e.SetAttribute("key", kv.Key);
                e.InnerText = kv.Value;
                racine.AppendChild(e);
            }
            doc.Save(FichierLocal);
        }
        #endregion

        #region Options de l'utilisateur (ParamLocation.UserOption)
        /// <summary>
        /// All UserOption parameters share this one section in the user's options.
        /// </summary>
        private const string SectionOptions = "Params";

        private void LireOptionsUtilisateur()
        {
            TemplateObjet.UtilisateurParam confort = global::Parametre.CurrentUser.ConfortParams;
            // Reads only when UserOption is requested and the current user has options. Both the
            // read and Sauvegarde use the current user, whatever No_Profil holds.
            if (!_Locations.Contains(ParamLocation.UserOption) || confort == null) return;
            foreach (Param p in _Set)
                if ((p.SaveMethod & ParamLocation.UserOption) != 0)
                {
                    // A null default marks a missing option, which is skipped so the value already
                    // held stays. A present option must be a string for the cast.
                    object texte = confort.GetParam(SectionOptions, p.Name, null);
                    if (texte != null) Lire(p.Name, (string)texte);
                }
        }
        #endregion

    }
}
