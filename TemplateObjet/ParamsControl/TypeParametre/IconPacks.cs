using System;

namespace TemplateObjet.ParamsControl.TypeParametre
{
    /// <summary>
    /// Jeux d'icônes proposés par le paramètre "ParamsIconPack" ; chaque membre porte l'attribut
    /// IconPackDll qui nomme l'assembly des icônes. Aucun jeu n'est livré avec les sources :
    /// l'application garde alors son jeu par défaut.
    /// </summary>
    public enum IconPacks
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class IconPackDllAttribute : Attribute
    {
        private readonly string _Assembly;

        public IconPackDllAttribute(string Assembly)
        {
            _Assembly = Assembly ?? "";
        }

        public string Assembly { get { return _Assembly; } }
    }
}
