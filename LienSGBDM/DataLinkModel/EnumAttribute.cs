using System;
using System.Reflection;

namespace LienSGBDM.DataLinkModel
{
    /// <summary>
    /// Lecture d'un attribut posé sur une valeur d'énumération
    /// (par exemple TicketFieldPositionArgs sur TicketFieldPosition).
    /// </summary>
    public static class EnumAttribute
    {
        /// <summary>
        /// Attribut de type T porté par la valeur, ou null si elle n'en porte pas (ou si la valeur
        /// n'est pas un membre déclaré de l'énumération).
        /// </summary>
        public static T GetAttribute<T>(Enum Valeur) where T : Attribute
        {
            FieldInfo Champ = Valeur.GetType().GetField(Valeur.ToString());
            if (Champ == null) return null;
            object[] Attributs = Champ.GetCustomAttributes(typeof(T), false);
            return Attributs.Length > 0 ? (T)Attributs[0] : null;
        }
    }
}
