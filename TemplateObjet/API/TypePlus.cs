using System;

namespace TemplateObjet.API
{
    public static class TypePlus
    {
        /// <summary>
        /// Vrai si Type est Ancetre, en hérite ou l'implémente (Ancetre classe ou interface).
        /// </summary>
        public static bool Herites(Type Type, Type Ancetre)
        {
            if (Type == null || Ancetre == null) return false;
            return Ancetre.IsAssignableFrom(Type);
        }
    }
}
