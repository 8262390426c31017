using System;
using System.Drawing;
using System.Globalization;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Valeurs des paramètres de l'utilisateur connecté (Parametre.CurrentUser.Params), lues par
    /// nom, et réglages qui en découlent (comportement, thème, graphiques).
    /// Ce contrat est compilé avec Rensaren.Core et non avec TemplateObjet.dll : il expose la
    /// licence (IOLicence.IOLicence), que TemplateObjet.dll ne peut pas référencer.
    /// </summary>
    public interface IParamsValues
    {
        CultureInfo ProfilCulture { get; }
        PreParamsComportement Comportement { get; }
        PreParamsTheme Theme { get; }
        PreParamsGraphs Graphs { get; }
        IOLicence.IOLicence Licence { get; }
        /// <summary>Mode brouillon : les éditions sont marquées comme telles.</summary>
        bool Drafting { get; set; }
        /// <summary>Date jusqu'à laquelle les valeurs lues restent valables.</summary>
        DateTime ValidityDate { get; }
        string No_Magasin { get; }
        string No_Profil { get; }
        string Username { get; }
        string XmlFilter { get; }

        bool GetBool(string Params_Key);
        Color GetColor(string Params_Key);
        DateTime GetDateTime(string Params_Key);
        decimal GetDecimal(string Params_Key);
        Font GetFont(string Params_Key);
        Int32 GetInt32(string Params_Key);
        Int64 GetInt64(string Params_Key);
        string GetString(string Params_Key);
        object GetValue(string Params_Key);
    }
}
