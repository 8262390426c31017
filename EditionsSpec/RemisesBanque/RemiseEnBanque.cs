using System;
using System.Collections.Generic;
using InfosReaders;

namespace EditionsSpec.RemisesBanque
{
    /// <summary>
    /// Edition des remises en banque : en-têtes des remises lues, par numéro de remise
    /// (PFormatRemiseEnBanque y prend l'en-tête de chaque rupture).
    /// </summary>
    public class RemiseEnBanque
    {
        internal readonly Dictionary<string, InfosRemiseEnBanque> _Infos = new Dictionary<string, InfosRemiseEnBanque>();
    }
}
