using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace LoadResources
{
    /// <summary>
    /// Texte saisi en français avec, pour chaque langue, un texte propre éventuel. Sans texte
    /// propre pour une langue, le français est traduit dans cette langue. Sérialisable en XML
    /// (les éditions enregistrent leurs titres avec).
    /// </summary>
    [Serializable]
    public class LocalizableString : ILString, ICloneable
    {
        /// <summary>
        /// Texte propre à une langue (code ISO à deux lettres).
        /// </summary>
        [Serializable]
        public class Localized
        {
            [XmlAttribute("lang")]
            public string Lang = "";

            [XmlText]
            public string Text = "";
        }

        private string _FrText = "";
        private readonly List<Localized> _Localized = new List<Localized>();

        public LocalizableString()
        {
        }

        public LocalizableString(string frText)
        {
            _FrText = frText ?? "";
        }

        /// <summary>
        /// Texte français source.
        /// </summary>
        [XmlAttribute("fr")]
        public string Source
        {
            get { return _FrText; }
            set { _FrText = value ?? ""; }
        }

        /// <summary>
        /// Textes propres aux autres langues.
        /// </summary>
        [XmlElement("Text")]
        public List<Localized> Texts
        {
            get { return _Localized; }
        }

        /// <summary>
        /// Texte dans la langue de la culture. Le français écrit la source ; les autres langues
        /// écrivent leur texte propre (vide ou null l'efface, la traduction du français revient).
        /// </summary>
        public string this[CultureInfo culture]
        {
            get
            {
                string lang = culture.TwoLetterISOLanguageName;
                if (lang == "fr")
                    return _FrText;
                Localized l = _Localized.Find(delegate(Localized x) { return x.Lang == lang; });
                if (l != null)
                    return l.Text;
                return LoadPack.Translate(culture, _FrText);
            }
            set
            {
                string lang = culture.TwoLetterISOLanguageName;
                if (lang == "fr")
                {
                    _FrText = value ?? "";
                    return;
                }
                _Localized.RemoveAll(delegate(Localized x) { return x.Lang == lang; });
                if (!string.IsNullOrEmpty(value))
                    _Localized.Add(new Localized { Lang = lang, Text = value });
            }
        }

        /// <summary>
        /// Ajoute Text à la fin du texte de chaque langue (le même ajout pour toutes).
        /// </summary>
        public void Append(string Text)
        {
            _FrText += Text;
            foreach (Localized l in _Localized)
                l.Text += Text;
        }

        public string Translate()
        {
            return this[LoadPack.CurrentLangage];
        }

        public string Translate(CultureInfo culture)
        {
            return this[culture];
        }

        public override string ToString()
        {
            return Translate();
        }

        public object Clone()
        {
            LocalizableString copy = new LocalizableString(_FrText);
            foreach (Localized l in _Localized)
                copy._Localized.Add(new Localized { Lang = l.Lang, Text = l.Text });
            return copy;
        }

        /// <summary>
        /// Même texte français et mêmes textes propres, dans n'importe quel ordre.
        /// </summary>
        public bool IsSame(LocalizableString other)
        {
            if (other == null || other._FrText != _FrText || other._Localized.Count != _Localized.Count)
                return false;
            foreach (Localized l in _Localized)
            {
                Localized o = other._Localized.Find(delegate(Localized x) { return x.Lang == l.Lang; });
                if (o == null || o.Text != l.Text)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Texte localisable dont le français est le texte (rempli) de l'LString ; null donne null.
        /// </summary>
        public static LocalizableString FromLString(LString text)
        {
            if (text == null)
                return null;
            return new LocalizableString(text.Translate(CultureInfo.GetCultureInfo("fr")));
        }
    }
}
