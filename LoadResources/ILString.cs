using System;
using System.Globalization;

namespace LoadResources
{
    /// <summary>
    /// Texte que l'on peut rendre dans la langue d'une culture.
    /// </summary>
    public interface ILString
    {
        string Translate(CultureInfo culture);
    }
}
