using System;

namespace TemplateObjet.ParamsControl.TypeParametre
{
    /// <summary>
    /// Jeux d'icônes proposés par le paramètre "ParamsIconPack" ; chaque membre porte l'attribut
    /// IconPackDll qui nomme l'assembly des icônes. Aucun autre jeu n'est livré avec les sources :
    /// l'application garde son jeu par défaut (assembly vide).
    /// </summary>
    public enum IconPacks
    {
        [System.ComponentModel.Description("Jeu par défaut"), IconPackDll("")]
        Defaut = 0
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
