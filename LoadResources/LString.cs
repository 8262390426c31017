using System;
using System.Globalization;

namespace LoadResources
{
    /// <summary>
    /// Texte français (éventuellement un format et ses arguments) dont la traduction est faite au
    /// moment du rendu, dans la langue demandée. Se crée par StringAddons.ToLString.
    /// </summary>
    public class LString : ILString
    {
        public static readonly LString Empty = new LString("", new object[0]);

        private readonly string _FrText;
        private readonly object[] _Args;

        internal LString(string frText, object[] args)
        {
            _FrText = frText ?? "";
            _Args = args ?? new object[0];
        }

        public string Translate()
        {
            return Translate(LoadPack.CurrentLangage);
        }

        public string Translate(CultureInfo culture)
        {
            if (_Args.Length == 0)
                return LoadPack.Translate(culture, _FrText);
            return LoadPack.StringLangFormat(culture, _FrText, _Args);
        }

        public override string ToString()
        {
            return Translate();
        }
    }
}
